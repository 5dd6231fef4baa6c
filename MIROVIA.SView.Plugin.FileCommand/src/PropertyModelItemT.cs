/*
 * Wraps either one scene object (a saved view, PMI entry, hotspot, light, annotation, measurement,
 * section plane, geometry item or scan body) or a group described by TeamworkInitData as a
 * bindable tree node. The TeamworkInitData constructor reads the group's mark and fills Children
 * by querying the matching manager on the view control. Each per-object constructor stores one
 * backing reference and calls its Set...Data helper to copy name, icon and visibility from that
 * object. Name, IsVisible and IsSelected write through to whichever backing reference is set, and
 * IsVisible also cascades down to children and rolls up to the parent. OnPropertyChanged recurses
 * through the subtree and refreshes the view on visibility changes, while section plane nodes
 * share their parent's tmpSectionCheckedList to cap the shown planes at three.
 */
using M3DCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Imaging;
using MIROVIA.SView.SViewExtension.HotSpot;
using MIROVIA.SView.PluginBase;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// Raises PropertyChanged so WPF bindings follow Name, Icon, IsVisible, IsExpanded and
    /// IsSelected; a group node has none of the scene-object fields set and keeps only its own
    /// cached state.
    /// </summary>
    public class PropertyModelItemT : INotifyPropertyChanged
    {
        private string? _name = "";

        private object? _Icon;

        /// <summary>
        /// Supplies the selector, refresh, managers and top model used below; every constructor
        /// stores it before any Set...Data helper runs, so visibility changes made there can
        /// already refresh the view.
        /// </summary>
        private SViewControl? sviewControl;
        /// <summary>
        /// At most one of these nine references is set per node, by the matching constructor; Name,
        /// IsVisible, IsSelected, SModelID and SetPosition each test them in their own order, so
        /// the first non-null one decides the behaviour.
        /// </summary>
        private SPMIData? _sPMI;
        private SHotSpot? _sHotspot;
        private SModelView? _smodelView;
        private SLight? _slight;
        private SAnnotation? _annotation;
        private SMeasure? _measure;
        private SSectionPlane? _secitonPlane;
        private SBaseGeoData? _geoData;
        private ScanBody? _scanBody;

        /// <summary>
        /// Base pack URI of the FileCommand assembly's resources; the Set...Data helpers append an
        /// Images path to it, while GetClipPlaneName and GetMeasureName write the same prefix out
        /// in full.
        /// </summary>
        private const string Urlpath = "pack://application:,,,/FileCommand;component";

        /// <summary>
        /// The setter returns early on an unchanged value, so no SetName call or notification is
        /// repeated; the new name is pushed only to a saved view, annotation, geometry item or scan
        /// body, and the other kinds keep the rename on the node alone.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                if (_smodelView != null)
                    _smodelView.SetName(_name);
                if (_annotation != null)
                    _annotation.SetName(_name);
                if (_geoData != null)
                    _geoData.SetName(_name);
                if (_scanBody != null)
                    _scanBody.SetName(_name);
                // Raised directly rather than through OnPropertyChanged, so descendants get no
                // Name event and the view is not refreshed.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Name"));
                }
            }
        }

        /// <summary>
        /// No equality check: every assignment raises Icon, even with the same image.
        /// </summary>
        public object? Icon
        {
            get { return _Icon; }
            set
            {
                _Icon = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Icon"));
                }
            }
        }

        private bool _isVisible = true;   // 模型可视性
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                // The field is stored before the cascade below; a child hidden by this call then
                // sees this node already hidden when it checks _parent.IsVisible, so it does not
                // set the parent again and recurse back up.
                _isVisible = value;

                // Each scene object is touched only when its own visibility differs, so
                // re-applying the current value makes no call into the scene; a hotspot is shown
                // or hidden through its hotspotImage.
                if (_sHotspot != null && value != _sHotspot.hotspotImage.Visible())
                {
                    _sHotspot.hotspotImage.SetVisible(value);
                }
                if (_measure != null && value != _measure.Visible())
                {
                    _measure.SetVisible(value);
                }
                if (_annotation != null && value != _annotation.Visible())
                {
                    _annotation.SetVisible(value);
                }
                if (_sPMI != null && value != _sPMI.Visible())
                {
                    _sPMI.SetVisible(value);
                }
                if (_slight != null && value != _slight.Visible())
                {
                    _slight.SetVisible(value);
                }
                // Geometry is cast to its shape subtype (point, line, or curve for both polyline
                // and curve) so that subtype's SetVisible runs; a group uses the base call, and
                // any other shape type gets no call at all.
                if (_geoData != null && value != _geoData.Visible())
                {
                    if (_geoData.GetType() == M3DCLI.ShapeType.SHAPE_POINT)
                    {
                        SPoint geodata = (SPoint)_geoData;
                        geodata.SetVisible(value);
                    }
                    else if (M3DCLI.ShapeType.CURVE_LINE == _geoData.GetType())
                    {
                        SLine geodata = (SLine)_geoData;
                        geodata.SetVisible(value);
                    }
                    else if (ShapeType.VIRTUAL_GROUP == _geoData.GetType())
                    {
                        _geoData.SetVisible(value);
                    }
                    else if (M3DCLI.ShapeType.CURVE_POLYLINE == _geoData.GetType() ||
                        M3DCLI.ShapeType.CURVE_NURBSCURVE == _geoData.GetType())
                    {
                        SCurve geodata = (SCurve)_geoData;
                        geodata.SetVisible(value);
                    }
                }
                if (_scanBody != null && value != _scanBody.Visible())
                {
                    _scanBody.SetVisible(value);
                }
                // Keeps at most three section planes listed as shown on the parent. Showing a
                // plane not yet listed while the list already holds three hides every listed plane,
                // clears the list, then adds this one; with A, B and C shown, showing D leaves only D shown.
                // Hiding a plane just removes it from the list.
                if (_secitonPlane != null)
                {
                    if (_isVisible)
                    {
                        if (!_parent.tmpSectionCheckedList.Contains(this) && _parent.tmpSectionCheckedList.Count >= 3)
                        {
                            foreach (PropertyModelItemT item in _parent.tmpSectionCheckedList)
                            {
                                item._secitonPlane.SetVisible(false);
                                item._isVisible = false;
                                // Uses OnPropertyChanged instead of the IsVisible setter, so
                                // hiding the older planes runs neither the cascade nor this cap
                                // logic again.
                                item.OnPropertyChanged("IsVisible", false);
                            }
                            _parent.tmpSectionCheckedList.Clear();
                        }
                        if (!_parent.tmpSectionCheckedList.Contains(this))
                            _parent.tmpSectionCheckedList.Add(this);
                    }
                    else
                    {
                        _parent.tmpSectionCheckedList.Remove(this);
                    }
                    _secitonPlane.SetVisible(_isVisible);
                }
                // While the static TeamworkData._bUpdateVisible flag is set, only this node
                // changes; the push to children and the roll-up to the parent are both skipped.
                if (!TeamworkData._bUpdateVisible)
                {
                    // The new value is assigned to every child through its own setter, so it
                    // spreads through the whole subtree and reaches each child's scene object.
                    if (_children != null && _children.Count > 0 && IsVisible)
                    {
                        foreach (PropertyModelItemT childNode in _children)
                        {
                            childNode.IsVisible = true;

                        }
                    }
                    if (_children != null && _children.Count > 0 && !IsVisible)
                    {
                        foreach (PropertyModelItemT childNode in _children)
                        {
                            childNode.IsVisible = false;
                        }
                    }
                    // Roll-up on hide: unless the parent's name matches the localized "Model"
                    // string, the parent is hidden once no sibling is visible. Siblings [hidden,
                    // hidden] hide the parent; [hidden, shown] leave it as it is.
                    if (_parent != null && _parent.Name != ControlResource.FindString("Model") && !IsVisible && _parent._children?.Contains(this) == true)
                    {
                        bool isParentVisible = false;
                        foreach (var p in _parent._children)
                        {
                            if (p.IsVisible)
                            {
                                isParentVisible = true;
                            }
                        }
                        if (isParentVisible == false && _parent.IsVisible == true)
                        {
                            _parent.IsVisible = false;
                        }
                    }
                    // Roll-up on show: the parent is shown only when every sibling is visible, so
                    // with one of three siblings still hidden it stays hidden; this is skipped for
                    // the "Model" parent and for a parent with the literal name compared here.
                    if (_parent != null && _parent.Name != ControlResource.FindString("Model") && IsVisible && _parent.Name != "剖切")
                    {
                        bool isParentVisible = true;
                        foreach (var p in _parent._children)
                        {
                            if (!p.IsVisible)
                            {
                                isParentVisible = false;
                            }
                        }
                        if (isParentVisible == true && _parent.IsVisible == false)
                        {
                            _parent.IsVisible = true;
                        }
                    }
                }
                // Notifies through OnPropertyChanged, which refreshes the view and raises
                // IsVisible on this node and all its descendants.
                OnPropertyChanged("IsVisible", value);
            }
        }

        /// <summary>
        /// Plain flag filled in by the Set...Data helpers and the group constructor; changing it
        /// raises no notification.
        /// </summary>
        public bool IsShow { get; set; }

        private bool _isExpanded;
        /// <summary>
        /// Notifies only on a real change but always pushes expansion upward, so expanding a deep
        /// node opens every ancestor; collapsing leaves the ancestors untouched.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (value != this._isExpanded)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded", _isExpanded);
                }
                if (_isExpanded && _parent != null)
                {
                    _parent.IsExpanded = true;
                }
            }
        }

        private bool _isSelected;
        /// <summary>
        /// The getter reads the live selection from the first non-null scene object, in the order
        /// written, and caches it in _isSelected. Saved views, group nodes and hotspots without an
        /// image fall back to the cached value.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                if (_sPMI != null)
                {
                    _isSelected = _sPMI.IsSelected();
                    return _isSelected;
                }
                else if (_sHotspot != null)
                {
                    if (_sHotspot.hotspotImage != null)
                    {
                        _isSelected = _sHotspot.hotspotImage.IsSelected();
                        return _isSelected;
                    }
                }
                else if (_slight != null)
                {
                    _isSelected = _slight.IsSelected();
                    return _isSelected;
                }
                else if (_annotation != null)
                {
                    _isSelected = _annotation.IsSelected();
                    return _isSelected;
                }
                else if (_measure != null)
                {
                    _isSelected = _measure.IsSelected();
                    return _isSelected;
                }
                else if (_secitonPlane != null)
                {
                    _isSelected = _secitonPlane.IsSelected();
                    return _isSelected;
                }
                else if (_geoData != null)
                {
                    _isSelected = _geoData.IsSelected();
                    return _isSelected;
                }
                else if (_scanBody != null)
                {
                    _isSelected = _scanBody.IsSelected();
                    return _isSelected;
                }
                return _isSelected;
            }
            // The cache is updated and notified first. Then only the first matching branch runs,
            // and only when the scene object's selection differs from the requested value; that
            // object is passed to the view control's Selector.AddShape.
            set
            {
                if (value != this._isSelected)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected", _isSelected);
                }
                if (_sPMI != null && value != _sPMI.IsSelected())
                {
                    sviewControl.Selector.AddShape(_sPMI);
                    _isSelected = value;
                }
                else if (_sHotspot != null && value != _sHotspot.hotspotImage.IsSelected())
                {
                    sviewControl.Selector.AddShape(_sHotspot.hotspotImage);
                    _isSelected = value;
                }
                else if (_smodelView != null)
                {
                    if (value)
                    {
                        Dictionary<string, object?> dicsviewTest = new Dictionary<string, object?>();
                        dicsviewTest.Add("CurrentSModelView", _smodelView);
                        PluginManager.GetInstance().ExecuteCmd("ChangeView", dicsviewTest);
                        _isSelected = value;
                    }
                }
                else if (_slight != null && value != _slight.IsSelected())
                {
                    sviewControl.Selector.AddShape(_slight);
                    _isSelected = value;
                }
                else if (_annotation != null && value != _annotation.IsSelected())
                {
                    sviewControl.Selector.AddShape(_annotation);
                    _isSelected = value;
                }
                else if (_measure != null && value != _measure.IsSelected())
                {
                    sviewControl.Selector.AddShape(_measure);
                    _isSelected = value;
                }
                else if (_secitonPlane != null && value != _secitonPlane.IsSelected())
                {
                    sviewControl.Selector.AddShape(_secitonPlane);
                    _isSelected = value;
                }
                else if (_geoData != null && value != _geoData.IsSelected())
                {
                    sviewControl.Selector.AddShape(_geoData);
                    _isSelected = value;
                }
                else if (_scanBody != null && value != _scanBody.IsSelected())
                {
                    sviewControl.Selector.AddShape(_scanBody);
                    _isSelected = value;
                }
            }
        }

        public SPMIData? PMI { get { return _sPMI; } }

        /// <summary>
        /// Meaningful on a section-plane group node: it holds the child plane nodes currently
        /// shown, and the IsVisible setter keeps it at no more than three entries.
        /// </summary>
        public List<PropertyModelItemT> tmpSectionCheckedList = new List<PropertyModelItemT>();

        public SBaseGeoData? BaseGeoData { get { return _geoData; } }

        public ScanBody? ScanBodyData { get { return _scanBody; } }

        public SModelView? ModelView { get { return _smodelView; } }

        public SLight? Light { get { return _slight; } }

        public SAnnotation? Annotation { get { return _annotation; } }

        public SMeasure? Measure { get { return _measure; } }

        public SSectionPlane? SsecitonPlane { get { return _secitonPlane; } }

        /// <summary>
        /// Set by every constructor; the visibility roll-up, upward expansion, the section-plane
        /// list and UpdateVisiale all work through it.
        /// </summary>
        private PropertyModelItemT? _parent;
        public PropertyModelItemT? Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Starts as an empty collection; group constructors replace it with a new instance once
        /// all children are built, and InsertItems and AddItems recreate it if it is null.
        /// </summary>
        private ObservableCollection<PropertyModelItemT>? _children = new ObservableCollection<PropertyModelItemT>();

        public ObservableCollection<PropertyModelItemT>? Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Inserts only for an index in 0..Count-1 and appends otherwise; with three children,
        /// index 1 goes before the current second item, while 3, 7 or -1 all append at the end.
        /// </summary>
        public void InsertItems(int iIndex, PropertyModelItemT item)
        {
            if (_children == null)
                _children = new ObservableCollection<PropertyModelItemT>();
            if (iIndex >= 0 && iIndex <= _children.Count - 1)
            {
                _children.Insert(iIndex, item);
            }
            else
                _children.Add(item);
        }

        public void AddItems(PropertyModelItemT item)
        {
            if (_children == null)
                _children = new ObservableCollection<PropertyModelItemT>();
            _children.Add(item);
        }

        private bool _isContextMenuShow = true;

        /// <summary>
        /// Root node: level 0 and no parent, so the mark-based queries in the main constructor
        /// never run for it.
        /// </summary>
        public PropertyModelItemT(TeamworkInitData Data, SViewControl viewControl) : this(Data, viewControl, null, 0)
        {
        }

        /// <summary>
        /// SetInitData copies name, icon, visibility, expansion and mark straight into fields.
        /// Items given in Data are built recursively one level deeper, and the constructor then
        /// stops. Otherwise, for a node with a parent, sMark selects the manager whose objects
        /// become the children.
        /// </summary>
        public PropertyModelItemT(TeamworkInitData Data, SViewControl viewControl, PropertyModelItemT? parent, int level)
        {
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetInitData(Data);

            if (Data != null && Data.ItemList.Count > 0)  //  处理child iterm
            {
                _children = new ObservableCollection<PropertyModelItemT>(Data.ItemList.Select(item => new PropertyModelItemT(item, viewControl, this, level + 1)).ToList());
                return;
            }

            if (parent != null)
            {

                // Every saved view from the top model is handed to ModelViewManager, but only the
                // three assembly use types become children under this mark.
                if (sMark.Equals("BaseView"))
                {
                    // The as-cast yields null when there is no top model or the list is not an
                    // ArrayList, and the branch then leaves Children untouched.
                    ArrayList? modelViewlist = sviewControl?.GetTopModel()?.GetModelViewList() as ArrayList;
                    if (modelViewlist != null && modelViewlist.Count > 0)
                    {
                        List<SModelView> listModelView = new List<SModelView>(modelViewlist.ToArray(typeof(SModelView)) as SModelView[]);
                        sviewControl.ModelViewManager.SetModleViews(listModelView);
                        _children = new ObservableCollection<PropertyModelItemT>();
                        foreach (var childNode in listModelView)
                        {
                            if (childNode.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_SV_BASE_VIEW ||
                                childNode.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_PROE_BASE_VIEW ||
                                childNode.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_DEFAULT_VIEW)
                            {
                                _children.Add(new PropertyModelItemT(childNode, viewControl, this, level + 1));
                            }
                        }
                    }
                }
                else if (sMark.Equals("SelfView"))
                {
                    ArrayList? modelViewlist = sviewControl?.GetTopModel()?.GetModelViewList() as ArrayList;
                    if (modelViewlist != null && modelViewlist.Count > 0)
                    {
                        List<SModelView> listModelView = new List<SModelView>(modelViewlist.ToArray(typeof(SModelView)) as SModelView[]);
                        sviewControl.ModelViewManager.SetModleViews(listModelView);
                        _children = new ObservableCollection<PropertyModelItemT>();
                        foreach (var childNode in listModelView)
                        {
                            if (childNode.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_GENERAL_VIEW ||
                                childNode.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_SV_USER_VIEW ||
                                childNode.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_SV_USER_CLIPVIEW ||
                                childNode.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_SV_OTHER_VIEW ||
                                childNode.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_PROE_USER_VIEW ||
                                childNode.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_USER_CLIPPLANE)
                            {
                                _children.Add(new PropertyModelItemT(childNode, viewControl, this, level + 1));
                            }
                        }
                    }
                }
                else if (sMark.Equals("Component"))//component
                {
                    IsShow = true;
                    var annotations = sviewControl?.AnnotationManager.Annotations;
                    if (annotations != null && annotations.Count > 0)
                    {
                        _children = new ObservableCollection<PropertyModelItemT>();
                        foreach (var childNode in annotations)
                        {
                            if (childNode.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_COMPONENTNAME)
                            {
                                PropertyModelItemT child = new PropertyModelItemT(childNode, viewControl, this, level + 1);
                                _children.Add(child);
                            }
                        }
                    }

                }
                else if (sMark.Equals("NoteNumber"))//serial number
                {
                    IsShow = true;
                    var annotations = sviewControl?.AnnotationManager.Annotations;
                    if (annotations != null && annotations.Count > 0)
                    {
                        _children = new ObservableCollection<PropertyModelItemT>();
                        foreach (var childNode in annotations)
                        {
                            if (childNode.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_ORDER)
                            {
                                PropertyModelItemT child = new PropertyModelItemT(childNode, viewControl, this, level + 1);
                                _children.Add(child);
                            }
                        }
                    }
                }

                else if (sMark.Equals("ALLPMI"))//ALL PMI
                {
                    IsShow = true;
                    IsVisible = false;
                    var pmis = sviewControl?.PMIManager.Pmis;
                    if (pmis != null && pmis.Count > 0)
                    {
                        _children = new ObservableCollection<PropertyModelItemT>(pmis.Select(child => new PropertyModelItemT(child, viewControl, this, level + 1)).ToList());
                        return;
                    }
                }
                else if (sMark.Equals("ALLHotspot"))//Hotspot
                {
                    IsShow = true;
                    var hotSpotList = sviewControl?.SHotSpotManager.GetAllHotSpotList();
                    if (hotSpotList != null && hotSpotList.Count > 0)
                    {
                        IsVisible = hotSpotList.FindIndex(p => p.IsVisible().Equals(true)) == -1 ? false : true;
                        _children = new ObservableCollection<PropertyModelItemT>(hotSpotList.Select(child => new PropertyModelItemT(child, viewControl, this, level + 1)).ToList());
                        return;
                    }
                    else
                    {
                        IsVisible = false;
                    }
                }
                else if (sMark.Equals("Light"))//Light
                {
                    IsShow = true;
                    var lights = sviewControl?.LightManager.Lights;
                    if (lights != null && lights.Count > 0)
                    {
                        IsVisible = lights.FindIndex(p => p.Visible().Equals(true)) == -1 ? false : true;
                        _children = new ObservableCollection<PropertyModelItemT>(lights.Select(child => new PropertyModelItemT(child, viewControl, this, level + 1)).ToList());
                        return;
                    }
                    else
                    {
                        IsVisible = false;
                    }
                }
                else if (sMark.Equals("Annotations"))//Base Note
                {
                    IsShow = true;
                    var annotations = sviewControl?.AnnotationManager.Annotations;

                    if (annotations != null && annotations.Count > 0)
                    {
                        _children = new ObservableCollection<PropertyModelItemT>();
                        foreach (var childNode in annotations)
                        {
                            if (childNode.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_BASE)
                            {
                                PropertyModelItemT child = new PropertyModelItemT(childNode, viewControl, this, level + 1);
                                _children.Add(child);
                            }
                        }
                    }
                }

                else if (sMark.Equals("BaseGeoRoot"))//BaseGeoData
                {
                    IsShow = true;
                    List<object>? geolist = sviewControl?.GetGeometryModelManager().GetChildList(sviewControl?.GetGeometryModelManager().GetRoot());
                    if (geolist != null && geolist.Count > 0)
                    {
                        _children = new ObservableCollection<PropertyModelItemT>();
                        foreach (var childNode in geolist)
                        {
                            if (childNode is ScanBody)
                            {
                                IsVisible = ((ScanBody)childNode).Visible();
                                _children.Add(new PropertyModelItemT((ScanBody)childNode, viewControl, this, level + 1));
                            }
                            else if (childNode is SBaseGeoData)
                            {
                                IsVisible = ((SBaseGeoData)childNode).Visible();
                                _children.Add(new PropertyModelItemT((SBaseGeoData)childNode, viewControl, this, level + 1));
                            }

                        }
                    }
                    else
                    {
                        IsVisible = false;
                        return;
                    }

                }
                else if (sMark.Equals("Measures"))//Measures
                {
                    IsShow = true;
                    var measures = sviewControl?.GetMeasureManager().GetMeasures();
                    if (measures != null && measures.Count > 0)
                    {
                        IsVisible = measures.FindIndex(p => p.Visible().Equals(true)) == -1 ? false : true;
                        _children = new ObservableCollection<PropertyModelItemT>(measures.Select(child => new PropertyModelItemT(child, viewControl, this, level + 1)).ToList());
                        return;
                    }
                    else
                    {
                        IsVisible = false;
                        return;
                    }
                }
                else if (sMark.Equals("ClipPlane"))//ClipPlane
                {
                    IsShow = true;
                    var clipPlanes = sviewControl?.SectionManager.SectionPlanes;
                    if (clipPlanes != null && clipPlanes.Count > 0)
                    {
                        IsVisible = clipPlanes.FindIndex(p => p.Visible().Equals(true)) == -1 ? false : true;
                        _children = new ObservableCollection<PropertyModelItemT>(clipPlanes.Select(child => new PropertyModelItemT(child, viewControl, this, level + 1)).ToList());
                        return;
                    }
                    else
                    {
                        IsVisible = false;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Chosen by SetInitData or a Set...Data helper; the main constructor dispatches on it, and
        /// it is exposed through both SMark and Mark.
        /// </summary>
        private string sMark;

        /// <summary>
        /// Saved-view nodes start hidden, not shown and collapsed; see SetViewData.
        /// </summary>
        public PropertyModelItemT(SModelView sview, SViewControl viewControl, PropertyModelItemT? parent, int level)
        {
            _smodelView = sview;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetViewData(sview);
        }

        /// <summary>
        /// The backing reference is stored before SetPMIData, so that helper's IsVisible assignment
        /// compares against the PMI itself and only calls it when its visibility differs.
        /// </summary>
        public PropertyModelItemT(SPMIData pmi, SViewControl viewControl, PropertyModelItemT? parent, int level)
        {
            _sPMI = pmi;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetPMIData(pmi);
        }

        public PropertyModelItemT(SHotSpot hotspot, SViewControl viewControl, PropertyModelItemT? parent, int level)
        {
            _sHotspot = hotspot;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetHotSpotData(hotspot);
        }

        public PropertyModelItemT(SLight light, SViewControl viewControl, PropertyModelItemT? parent, int level)
        {
            _slight = light;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetLightData(light);
        }

        public PropertyModelItemT(SAnnotation? annotation, SViewControl viewControl, PropertyModelItemT? parent, int level)
        {
            _annotation = annotation;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetAnnotationData(annotation);
        }

        /// <summary>
        /// Before taking its own visibility, this hides every visible node in parent.Children.
        /// While the ClipPlane group is still building its list, Children is still the collection
        /// it held before, so nothing is hidden then. The parent must be non-null here.
        /// </summary>
        public PropertyModelItemT(SSectionPlane? sectionPlane, SViewControl viewControl, PropertyModelItemT? parent, int level)
        {
            _secitonPlane = sectionPlane;
            sviewControl = viewControl;
            _parent = parent;
            foreach (PropertyModelItemT data in parent.Children)
            {
                if (data.IsVisible)
                {
                    data.IsVisible = false;
                }
            }
            SelectedLevel = level;
            SetClipPlaneData(sectionPlane);
        }

        /// <summary>
        /// A geometry group (ST_GEOGROUP) expands its own children from the geometry manager, using
        /// the same scan-body-first test and last-item-wins visibility as the BaseGeoRoot branch.
        /// </summary>
        public PropertyModelItemT(SBaseGeoData? geoData, SViewControl viewControl, PropertyModelItemT parent, int level)
        {
            _geoData = geoData;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetGeoData(geoData);
            if (parent != null && geoData != null &&geoData.GetType() == ShapeType.VIRTUAL_GROUP)
            {
                List<object>? scanlist =  sviewControl?.GetGeometryModelManager().GetChildList((SGeoGroup)geoData);
                _children = new ObservableCollection<PropertyModelItemT>();
                {
                    foreach (var childNode in scanlist)
                    {
                        if (childNode is ScanBody)
                        {
                            IsVisible = ((ScanBody)childNode).Visible();
                            _children.Add(new PropertyModelItemT((ScanBody)childNode, viewControl, this, level + 1));
                        }
                        else if (childNode is SBaseGeoData)
                        {
                            IsVisible = ((SBaseGeoData)childNode).Visible();
                            _children.Add(new PropertyModelItemT((SBaseGeoData)childNode, viewControl, this, level + 1));
                        }
                    }
                }
            }
        }

        public PropertyModelItemT(ScanBody body, SViewControl viewControl, PropertyModelItemT? parent, int level)
        {
            _scanBody = body;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetScanBodyData(body);
        }

        public PropertyModelItemT(SMeasure measure, SViewControl viewControl, PropertyModelItemT? parent, int level)
        {
            _measure = measure;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetMeasureData(measure);
        }

        /// <summary>
        /// Tree depth: 0 for the root and one more per level; SetModelData expands nodes above
        /// depth 2.
        /// </summary>
        public int SelectedLevel { get; set; }

        public string SMark { get { return sMark; } }
        /// <summary>
        /// Writes fields directly, so no notification, cascade or scene call happens while the
        /// group node is built.
        /// </summary>
        private void SetInitData(TeamworkInitData? data)
        {
            if (data != null)
            {
                _name = data.Name;
                _Icon = data.Icon;
                _isVisible = data.IsVisible;
                IsShow = data.IsShow;
                _isExpanded = data.IsExpanded;
                sMark = data.Mark;
            }
        }
        /// <summary>
        /// A model with children gets the assembly icon and one without gets the part icon;
        /// expansion follows depth, so level 1 is expanded and level 2 is collapsed.
        /// </summary>
        private void SetModelData(SModel? data)
        {
            if (data != null)
            {
                _name = data.GetName();
                _isVisible = data.Visible();
                IsShow = true;
                _isExpanded = SelectedLevel < 2 ? true : false;
                sMark = "SModel";
                if (data.GetChildren() != null && data.GetChildren().Count > 0)
                    _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_asm.png", UriKind.Absolute));
                else
                    _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_part.png", UriKind.Absolute));
            }
        }
        /// <summary>
        /// The icon depends on GetUpDataModelState: one image when it is true and another when it
        /// is false.
        /// </summary>
        private void SetViewData(SModelView? data)
        {
            if (data != null)
            {
                _name = data.GetName();
                _isVisible = false;
                IsShow = false;
                _isExpanded = false;
                sMark = "CustomView";
                if (data.GetUpDataModelState())
                    _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_snapshot.bmp", UriKind.Absolute));
                else
                    _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_define.bmp", UriKind.Absolute));
            }
        }
        /// <summary>
        /// Unlike SetInitData, this assigns visibility through the IsVisible setter, so the parent
        /// roll-up and notification run as soon as the node exists.
        /// </summary>
        private void SetPMIData(SPMIData? data)
        {
            if (data != null)
            {
                _name = data.GetName();
                IsShow = true;
                _isExpanded = false;
                IsVisible = data.Visible();
                sMark = "PMI";
                _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_PMI.png", UriKind.Absolute));
            }
        }
        private void SetHotSpotData(SHotSpot? data)
        {
            if (data != null)
            {
                _name = data.GetName();
                IsVisible = data.IsVisible();
                IsShow = true;
                _isExpanded = false;
                sMark = "Hotspot";
                _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_hotspot.bmp", UriKind.Absolute));
            }
        }
        private void SetLightData(SLight? data)
        {
            if (data != null)
            {
                _name = data.GetName();
                IsVisible = data.Visible();
                IsShow = true;
                _isExpanded = false;
                sMark = "Light";
                _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_light.png", UriKind.Absolute));
            }
        }
        /// <summary>
        /// A null text returns early, leaving the name empty and no mark or icon. Annotation types
        /// other than base, component name and order get a name and visibility but no mark or icon.
        /// </summary>
        private void SetAnnotationData(SAnnotation? data)
        {
            if (data != null)
            {
                if (data.GetText() == null)
                    return;
                _name = data.GetText();
                IsVisible = data.Visible();
                IsShow = true;
                _isExpanded = true;
                if (data.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_BASE)
                {
                    sMark = "Annotation";
                    _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_comment.bmp", UriKind.Absolute));
                }
                else if (data.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_COMPONENTNAME)
                {
                    sMark = "CompAnnotation";
                    _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_component.png", UriKind.Absolute));

                }
                else if (data.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_ORDER)
                {
                    sMark = "SerialNumberAnnotation";
                    _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_number.png", UriKind.Absolute));
                }


            }
        }
        /// <summary>
        /// Name and icon come from GetMeasureName, which needs _measure set beforehand.
        /// </summary>
        private void SetMeasureData(SMeasure? data)
        {
            if (data != null)
            {
                GetMeasureName();
                IsVisible = data.Visible();
                IsShow = true;
                _isExpanded = false;
                sMark = "Measure";
            }
        }
        /// <summary>
        /// The mark and expansion are taken from the geometry object itself. Point, line, polyline
        /// and curve get icons; groups and other shapes keep a null icon.
        /// </summary>
        private void SetGeoData(SBaseGeoData? data)
        {
            if (data != null)
            {
                _name = data.GetName();
                IsVisible = data.Visible();
                IsShow = true;
                _isExpanded = data.IsExpanded;
                sMark = data.Mark;
                if (data.GetType() == M3DCLI.ShapeType.SHAPE_POINT)
                    _Icon = new BitmapImage(new Uri(Urlpath + "/Images/geo_point_x16.png", UriKind.Absolute));
                else if (data.GetType() == M3DCLI.ShapeType.CURVE_LINE)
                    _Icon = new BitmapImage(new Uri(Urlpath + "/Images/geo_line_x16.png", UriKind.Absolute));
                else if (data.GetType() == ShapeType.CURVE_POLYLINE)
                    _Icon = new BitmapImage(new Uri(Urlpath + "/Images/geo_polyline_x16.png", UriKind.Absolute));
                else if (data.GetType() == ShapeType.CURVE_NURBSCURVE)
                    _Icon = new BitmapImage(new Uri(Urlpath + "/Images/geo_curve_x16.png", UriKind.Absolute));
            }
        }
        /// <summary>
        /// Scan bodies share the mark "BaseGeoData" and a single icon.
        /// </summary>
        private void SetScanBodyData(ScanBody? data)
        {
            if (data != null)
            {
                _name = data.GetName();
                IsVisible = data.Visible();
                IsShow = true;
                _isExpanded = false;
                sMark = "BaseGeoData";
                _Icon = new BitmapImage(new Uri(Urlpath + "/Images/geo_scanbody_x16.png", UriKind.Absolute));
            }
        }
        /// <summary>
        /// The name and icon are set before visibility, so the IsVisible setter's three-plane cap
        /// runs with the node already named.
        /// </summary>
        private void SetClipPlaneData(SSectionPlane? data)
        {
            if (data != null)
            {
                GetClipPlaneName();
                IsVisible = data.Visible();
                IsShow = true;
                _isExpanded = false;
                sMark = "SectionPlane";
            }
        }

        /// <summary>
        /// Removes Environment.NewLine sequences and then cuts to 10 characters plus "...";
        /// "Section plane 12" becomes "Section pl...", and anything of 10 characters or fewer is
        /// returned whole.
        /// </summary>
        public string GetCorrectName(string name)
        {
            string shortName = name.Replace(Environment.NewLine, "");
            if (shortName.Length > 10)
            {
                shortName = shortName.Substring(0, 10);
                shortName += "...";
            }
            return shortName;
        }
        /// <summary>
        /// Reads the name from _secitonPlane, so the section plane must be set first.
        /// </summary>
        public void GetClipPlaneName()
        {
            _name = _secitonPlane.GetName();
            _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/toolbar_ClipPlane_small.png", UriKind.Absolute));
        }
        /// <summary>
        /// Maps the measurement type to a localized label and icon, with any unmatched type getting
        /// the generic "Length" label. The node name becomes label, colon, measurement name: a
        /// point-to-point distance named M1 gives the Pnt2PntDistance string followed by ":M1".
        /// Radius reuses the arc-length icon.
        /// </summary>
        public void GetMeasureName()
        {
            string measureName = "";
            if (_measure == null)
            {
                return;
            }
            int type = _measure.GetMeasureType();
            if (type == SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE)
            {
                measureName = ControlResource.FindString("Pnt2PntDistance");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/distance_pp16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE)
            {
                measureName = ControlResource.FindString("Pnt2LineDistance");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/distance_pl16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE)
            {
                measureName = ControlResource.FindString("Line2LineDistance");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/distance_ll16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE)
            {
                measureName = ControlResource.FindString("Pnt2FaceDistance");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/distance_pf16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE)
            {
                measureName = ControlResource.FindString("Line2FaceDistance");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/distance_fl16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE)
            {
                measureName = ControlResource.FindString("Face2FaceDistance");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/distance_ff16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE)
            {
                measureName = ControlResource.FindString("Axis2AxisDistance");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/distance_Axle16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE)
            {
                measureName = ControlResource.FindString("Center2CenterDistance");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/distance_Centre16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_LENGTH)
            {
                measureName = ControlResource.FindString("LineLength");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/Length_ll16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_ARC)
            {
                measureName = ControlResource.FindString("ArcLength");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/Length_Arc16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE)
            {
                measureName = ControlResource.FindString("Line2LineAngle");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/Angle16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE)
            {
                measureName = ControlResource.FindString("Line2FaceAngle");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/angle_lf16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE)
            {
                measureName = ControlResource.FindString("Face2FaceAngle");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/angle_ff16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_DIAMETRE)
            {
                measureName = ControlResource.FindString("Diametre");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/Diametre16.png", UriKind.Absolute));
            }
            else if (type == SMeasure.MEASURE_TYPE_RADIUS)
            {
                measureName = ControlResource.FindString("Radii");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/Length_Arc16.png", UriKind.Absolute));
            }
            else
            {
                measureName = ControlResource.FindString("Length");
                _Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/Length_ll16.png", UriKind.Absolute));
            }
            measureName = measureName + ":" + _measure.GetName();
            _name = measureName;
        }
        /// <summary>
        /// Self propery changed
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Refreshes the view only for IsVisible, then raises the same property on every descendant
        /// before this node. A node with two leaf children therefore raises three events and
        /// refreshes three times per call, and the IsVisible cascade repeats this at each level.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName, bool newValue)
        {

            if (propertyName.Equals("IsVisible"))
            {
                sviewControl?.Refresh();
            }
            if (_children != null)
            {
                foreach (PropertyModelItemT childNode in _children)
                {
                    childNode.OnPropertyChanged(propertyName, newValue);
                }
            }
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises IsSelected so bindings read the getter again, which polls the current selection
        /// from the scene object.
        /// </summary>
        public void UpdateSelected()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }
        /// <summary>
        /// Recomputes the parent's visibility field as the AND of all siblings without its setter,
        /// so there is no cascade and no scene call; siblings [shown, hidden, shown] give false. An
        /// empty sibling list leaves the field unchanged. The parent's subtree is then notified.
        /// </summary>
        public void UpdateVisiale()
        {
            if (_parent != null)
            {
                foreach (PropertyModelItemT data in _parent._children)
                {
                    _parent._isVisible = true;
                    if (data.IsVisible == false)
                    {
                        _parent._isVisible = false;
                        break;
                    }
                }
                _parent.OnPropertyChanged("IsVisible", _isVisible);
            }
        }

        /// <summary>
        /// Scrolls the page to the ID of each set object among hotspot, PMI, light, geometry and
        /// scan body; other kinds and a null page do nothing.
        /// </summary>
        public void SetPosition(TeamworkPage page)
        {
            if (_sHotspot != null)
            {
                page?.SetScrollPosition(_sHotspot.ID);
            }
            if (_sPMI != null)
            {
                page?.SetScrollPosition(_sPMI.GetID());
            }
            if (_slight != null)
            {
                page?.SetScrollPosition(_slight.GetID());
            }
            if (_geoData != null)
            {
                page?.SetScrollPosition(_geoData.GetID());
            }
            if (_scanBody != null)
            {
                page?.SetScrollPosition(_scanBody.GetID());
            }
        }

        public string Mark
        {
            get { return sMark; }
        }

        /// <summary>
        /// Returns the ID of the first set object in the order shown, converted to ulong where
        /// needed; group nodes return 0.
        /// </summary>
        public ulong SModelID
        {
            get
            {
                if (_sHotspot != null)
                    return _sHotspot.GetID();
                else if (_smodelView != null)
                    return (ulong)_smodelView.GetID();
                else if (_sPMI != null)
                    return _sPMI.GetID();
                else if (_annotation != null)
                    return _annotation.GetID();
                else if (_measure != null)
                    return _measure.GetID();
                else if (_secitonPlane != null)
                    return _secitonPlane.GetID();
                else if (_slight != null)
                    return _slight.GetID();
                else if (_geoData != null)
                    return _geoData.GetID();
                else if (_scanBody != null)
                    return _scanBody.GetID();
                else return 0;
            }
        }
        /// <summary>
        /// Plain flag, true by default; changing it raises no notification.
        /// </summary>
        public bool IsContextMenuShow
        {

            get { return _isContextMenuShow; }
            set
            {
                _isContextMenuShow = value;
            }
        }

        /// <summary>
        /// 获取SView3D Control
        /// </summary>
        /// <returns></returns>
        public SViewControl? GetSViewControl()
        {
            return sviewControl;
        }
    }

}
