/*
 * Builds and drives a tree of display nodes: fixed category nodes come from init data, and an
 * assembly node gets one node for each scene model, each PropertyModelItem mirroring an SModel's
 * name, visibility and selection. ModelData owns the root item and exposes its first-level
 * children. It also runs a search command that walks the tree depth-first for a model ID, stepping
 * through the matches on repeated calls or clearing all selection. A visibility change cascades
 * down to the children, and up to the parent once every sibling is visible, unless the static
 * ModelData._bUpdateVisible flag is set. Property notifications are pushed down through every
 * descendant so that bound views re-read their state.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections;
using System.Windows.Input;

using System.Windows.Media.Imaging;
using System.Windows;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// Wraps one string as DisplayName.
    /// </summary>
    class ItemT
    {
        public string DisplayName { get; set; }
        public ItemT(string value)
        {
            DisplayName = value;
        }


    }
    /// <summary>
    /// Describes one node of a fixed category tree: a name, an icon, visibility flags, a Mark
    /// string that keys the category, and child nodes in ItemList.
    /// </summary>
    public class TeamworkInitData
    {

        bool _isVisible;
        bool _isShow;
        bool _isExpanded;
        /// <summary>
        /// Prefix for pack URIs; SetIcon appends a relative path such as "/Images/icon_note.bmp" to
        /// it to form an absolute URI.
        /// </summary>
        string imageUrl = "pack://application:,,,/FileCommand;Component";
        public string Name
        {
            get;
            set;
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public bool IsShow
        {
            get { return _isShow; }
            set
            {
                _isShow = value;
            }
        }


        BitmapImage _iconImage;
        /// <summary>
        /// Set only through SetIcon, so it stays null for nodes that never call it.
        /// </summary>
        public object Icon
        {
            get { return _iconImage; }
        }
        /// <summary>
        /// Child nodes in the order they were added; the getter hands out the list itself, so
        /// callers can change it directly.
        /// </summary>
        List<TeamworkInitData> itemList = new List<TeamworkInitData>();
        public List<TeamworkInitData> ItemList
        {
            get
            {
                return itemList;
            }
            set
            {
                itemList = value;
            }
        }
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }
        public string Mark { get; set; }


        /// <summary>
        /// The visible flag goes into IsShow, not IsVisible; IsVisible and IsExpanded stay false
        /// and Mark stays empty until the caller sets them.
        /// </summary>
        public TeamworkInitData(string name, bool visible)
        {
            this.Name = name;
            this.IsShow = visible;
            this.Mark = "";
        }
        public void Add(TeamworkInitData InitData)
        {
            this.itemList.Add(InitData);
        }
        /// <summary>
        /// Builds the whole default tree: this root plus nine direct children. The view category
        /// holds base and custom views, and the note category holds component and number nodes.
        /// </summary>
        public TeamworkInitData()
        {

            this.Name = "模型";
            this.Mark = "";

            this.IsExpanded = true;
            this.SetIcon("/Images/icon_asm.png");
            // Display names come from ControlResource.FindString, while the Mark values are fixed
            // keys that PropertyModelItem copies into its mark.
            TeamworkInitData viewInit = new TeamworkInitData(ControlResource.FindString("Model_View"), false);
            viewInit.SetIcon("/Images/icon_viewmanager.bmp");
            viewInit.Mark = "View";
            viewInit.IsExpanded = true;
            #region 视图
            TeamworkInitData baseViewInit = new TeamworkInitData(ControlResource.FindString("Model_BaseView"), false);
            baseViewInit.SetIcon("/Images/icon_baseview.bmp");
            baseViewInit.Mark = "BaseView";
            TeamworkInitData customViewInit = new TeamworkInitData(ControlResource.FindString("Model_CustomView"), false);
            customViewInit.SetIcon("/Images/icon_define.bmp");
            customViewInit.Mark = "SelfView";
            TeamworkInitData pmiInit = new TeamworkInitData(ControlResource.FindString("Model_PMI"), false);
            pmiInit.SetIcon("/Images/icon_PMI.png");
            pmiInit.Mark = "ALLPMI";

            viewInit.Add(baseViewInit);
            viewInit.Add(customViewInit);

            #endregion
            #region 注释
            TeamworkInitData pnoteInit = new TeamworkInitData(ControlResource.FindString("Model_Note"), false);
            pnoteInit.SetIcon("/Images/icon_note.bmp");
            pnoteInit.Mark = "Note";
            pnoteInit.IsExpanded = true;
            pnoteInit.IsShow = true;

            TeamworkInitData componentInit = new TeamworkInitData(ControlResource.FindString("Model_Component"), false);
            componentInit.SetIcon("/Images/icon_component.png");
            componentInit.Mark = "Component";
            componentInit.IsExpanded = true;
            TeamworkInitData noteNumberInit = new TeamworkInitData(ControlResource.FindString("Model_Number"), false);
            noteNumberInit.SetIcon("/Images/icon_number.png");
            noteNumberInit.Mark = "NoteNumber";
            noteNumberInit.IsExpanded = true;
            pnoteInit.Add(componentInit);
            pnoteInit.Add(noteNumberInit);

            TeamworkInitData annotationInit = new TeamworkInitData(ControlResource.FindString("Model_Annotation"), false);
            annotationInit.SetIcon("/Images/icon_comment.bmp");
            annotationInit.Mark = "Annotations";

            TeamworkInitData geoModelInit = new TeamworkInitData(ControlResource.FindString("GeoModel"), false);
            geoModelInit.SetIcon("/Images/icon_comment.bmp");
            geoModelInit.Mark = "BaseGeoRoot";
            geoModelInit.IsExpanded = true;

            #endregion
            #region 剖视
            TeamworkInitData pCutInit = new TeamworkInitData(ControlResource.FindString("Sectioning"), false);
            pCutInit.SetIcon("/Images/toolbar_ClipPlane_small.png");
            pCutInit.Mark = "ClipPlane";
            #endregion
            #region 测量
            TeamworkInitData pmeasureInit = new TeamworkInitData(ControlResource.FindString("Model_Measure"), false);
            pmeasureInit.SetIcon("/Images/icon_measure.png");
            pmeasureInit.Mark = "Measures";
            #endregion
            #region 图层
            TeamworkInitData pLayerInit = new TeamworkInitData(ControlResource.FindString("Model_Layer"), false);
            pLayerInit.SetIcon("/Images/SmallIcon.png");
            pLayerInit.Mark = "Layer";
            #endregion
            #region 热点
            TeamworkInitData pHotspoInit = new TeamworkInitData(ControlResource.FindString("Model_HotSpot"), false);
            pHotspoInit.SetIcon("/Images/icon_hotspot.bmp");
            pHotspoInit.Mark = "ALLHotspot";
            #endregion
            #region 光源
            TeamworkInitData pLightInit = new TeamworkInitData(ControlResource.FindString("Model_Light"), false);
            pLightInit.SetIcon("/Images/icon_light.png");
            pLightInit.Mark = "Light";

            #endregion
            // The order of these Add calls is the order of the children in the tree.
            this.Add(viewInit);
            this.Add(pmiInit);
            this.Add(pnoteInit);
            this.Add(annotationInit);
            this.Add(geoModelInit);
            this.Add(pCutInit);
            this.Add(pmeasureInit);
            this.Add(pHotspoInit);
            this.Add(pLightInit);
        }
        /// <summary>
        /// Replaces the icon with a new BitmapImage built from imageUrl plus the given relative
        /// path.
        /// </summary>
        public void SetIcon(string ImageUri)
        {
            this._iconImage = new BitmapImage(new Uri(imageUrl + ImageUri, UriKind.Absolute));
        }
    }

    /// <summary>
    /// Owns the root PropertyModelItem and the search state; callers set SearchID and ExecuteType,
    /// then execute SearchCommand.
    /// </summary>
    class ModelData
    {

        #region Fields

        /// <summary>
        /// The same collection instance as _root.Children, taken after the root has built its
        /// subtree, so changes to the root's children show up here.
        /// </summary>
        readonly ObservableCollection<PropertyModelItem> _firstGeneration;
        readonly PropertyModelItem _root;
        readonly ICommand _searchCommand;
        private UInt64 _searchID;
        private UInt32 _executetype;
        private ModelPage _userControl;

        /// <summary>
        /// Static, so every tree shares one flag; while it is true, setting
        /// PropertyModelItem.IsVisible changes only that node and its SModel, with no cascade to
        /// children or parent.
        /// </summary>
        public static bool _bUpdateVisible = false;//控制只更新当前点击的node节点而不影响其他节点 

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Walks the matches for SearchID lazily and is rebuilt only when missing or exhausted, so
        /// a SearchID changed mid-walk yields matches for the old ID until that walk ends.
        /// </summary>
        IEnumerator<PropertyModelItem> _matchingSModelEnumerator;
        private NodeTreeSelection _treeSelection;
        /// <summary>
        /// When true, a type-0 search also scrolls the page to the found node.
        /// </summary>
        private bool _bUpdateNodePosition = true;   //控制是否需要自动调整视图
        /// <summary>
        /// The root is built from ModelInitData with no parent at level 0, and its constructor
        /// builds the whole tree below it at once.
        /// </summary>
        public ModelData(SViewControl sviewControl, ModelPage userControl)
        {
            ModelInitData initData = new ModelInitData();

            _userControl = userControl;
            _root = new PropertyModelItem(initData, sviewControl);
            _firstGeneration = _root.Children;
            
           
            _searchCommand = new SearchFamilyTreeCommand(this);
            _treeSelection = new NodeTreeSelection();
        }

        #endregion // Constructors

        #region Public Interface

        /// <summary>
        /// Instance access to the static flag; setting it through any ModelData affects every tree.
        /// </summary>
        public bool UpdateVisible
        {
            get { return _bUpdateVisible; }
            set { _bUpdateVisible = value; }
        }
        public ObservableCollection<PropertyModelItem> FirstGeneration
        {
            get { return _firstGeneration; }
        }

        public PropertyModelItem Root
        {
            get
            {
                return _root;
            }
        }

        public NodeTreeSelection TreeSelction
        {
            get { return _treeSelection; }
            set { _treeSelection = value; }
        }

        public UInt64 SearchID
        {
            get
            {
                return _searchID;
            }
            set
            {
                _searchID = value;
            }
        }

        public UInt32 ExecuteType
        {
            get
            {
                return _executetype;
            }
            set
            {
                _executetype = value;
            }
        }
        public bool UpdateNodePosition
        {
            get { return _bUpdateNodePosition; }
            set { _bUpdateNodePosition = value; }
        }
        public ICommand SearchCommand
        {
            get { return _searchCommand; }
        }

        #endregion // Public Interface

        #region Presentation Members

        /// <summary>
        /// ExecuteType 0 steps to the next node whose SModelID equals SearchID, expands its
        /// ancestors, raises its IsSelected change and may scroll to it. Type 1 steps the same way
        /// but only raises IsSelected. Type 2 clears selection through the whole tree. Other values
        /// do nothing, and obj is not read.
        /// </summary>
        public void PerformSearch(object obj)
        {
            if (ExecuteType == (uint)Selector.EventType.EVT_ADD_TREE)
            {
                // A null or exhausted enumerator is replaced by a fresh one already moved to the
                // first match, so repeated calls cycle: with matches A and B the results run A, B,
                // A, B.
                if (_matchingSModelEnumerator == null || !_matchingSModelEnumerator.MoveNext())
                {
                    RestartMatchingSModelEnumerator();
                }
                PropertyModelItem curItem = _matchingSModelEnumerator.Current;
                // When nothing matches, the fresh enumerator never yields, Current stays null and
                // the search stops here.
                if (curItem == null) return;
                if (curItem.Parent != null)
                    curItem.Parent.IsExpanded = true;
                curItem.UpdateSelected();
                
                if (UpdateNodePosition)
                {
                    curItem.SetPosition(_userControl);
                }
            
            }
            else if (ExecuteType == (uint)Selector.EventType.EVT_REMOVE_TREE)   //跳到下一个被选中的
            {
                if (_matchingSModelEnumerator == null || !_matchingSModelEnumerator.MoveNext())
                {
                    RestartMatchingSModelEnumerator();
                }

                PropertyModelItem curItem = _matchingSModelEnumerator.Current;
                if (curItem == null)
                    return;
                curItem.UpdateSelected();
            }
            else  if (ExecuteType == (uint)Selector.EventType.EVT_CLEAR_TREE) //清空
            {
                // The clear action expands the root, then visits each first-level item and its
                // subtree, setting IsSelected false and raising IsSelected so bindings re-read it.
                _root.IsExpanded = true;
                _root.UpdateSelected();
                if (_root.Children != null)
                {
                    foreach (PropertyModelItem item in _root.Children)
                    {
                       SetIsExpandedFalse(item);
                       item.UpdateSelected();
                     }
                }

            }
        }

        /// <summary>
        /// Recursively sets IsSelected false on this node and every descendant and raises an
        /// IsSelected change for each; expansion state is left as it is.
        /// </summary>
        private void SetIsExpandedFalse(PropertyModelItem model)
        {
            // The IsSelected getter refreshes from the SModel, so this tests the scene's current
            // selection rather than a cached flag.
            if (model.IsSelected == true)
            {
                model.IsSelected = false;
            }
            model.UpdateSelected();
            if (model.Children != null && model.Children.Count > 0)
            {
                foreach (PropertyModelItem modelItem in model.Children)
                {
                    SetIsExpandedFalse(modelItem);
                }
            }
        }

        /// <summary>
        /// Restarts the search from the root and advances once, so Current is the first match, or
        /// null if there is none.
        /// </summary>
        private void RestartMatchingSModelEnumerator()
        {
            IEnumerable<PropertyModelItem> enumerable = FindMatches(_searchID, _root);
            _matchingSModelEnumerator = enumerable.GetEnumerator();
            _matchingSModelEnumerator.MoveNext();
        }

        /// <summary>
        /// A lazy depth-first, pre-order search: a node is yielded before its descendants, and
        /// siblings come in Children order. Items without an SModel report SModelID 0, so a
        /// searchID of 0 matches every category node.
        /// </summary>
        public IEnumerable<PropertyModelItem> FindMatches(UInt64 searchID, PropertyModelItem smodel)
        {
            if (searchID == smodel.SModelID)
            {
                yield return smodel;
            }

            if (smodel.Children != null)
            {
                // Children are copied to an array when the walk reaches this node, so adding or
                // removing items while the walk is paused does not disturb the iteration of this
                // level.
                PropertyModelItem[] children = smodel.Children.ToArray();
                for (int i = 0; i < children.Length; ++i)
                {
                    PropertyModelItem childFamilyTree = children[i];
                    foreach (PropertyModelItem matchingChild in FindMatches(searchID, childFamilyTree))
                    {
                        yield return matchingChild;
                    }
                }
            }
            #endregion // Presentation Members
        }

        /// <summary>
        /// Removes aniItem from parentItem's Children only; any null argument makes the call a
        /// no-op, and the scene model is not changed here.
        /// </summary>
        public void DeleteModelItem(SViewControl sviewControl, PropertyModelItem aniItem, PropertyModelItem parentItem)
        {
            if (sviewControl == null || aniItem == null || parentItem == null)
                return;
            parentItem.Children.Remove(aniItem);
            return;
        }
    }

    /// <summary>
    /// 执行search功能的Command类
    /// </summary>
    class SearchFamilyTreeCommand : ICommand
    {
        /// <summary>
        /// The ModelData whose PerformSearch runs on Execute.
        /// </summary>
        private readonly ModelData _familyTree;

        public SearchFamilyTreeCommand(ModelData familyTree)
        {
            _familyTree = familyTree;
        }

        #region ICommand Members

        /// <summary>
        /// Always executable, so this command never disables the controls bound to it.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        // Unused
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Passes the parameter through; PerformSearch acts on SearchID and ExecuteType instead.
        /// </summary>
        public void Execute(object parameter)
        {
            _familyTree.PerformSearch(parameter);
        }

        #endregion // ICommand Members
    }


    /// <summary>
    /// Holds the current tree selection and raises PropertyChanged for MySelectedItem on every
    /// assignment, even when the value is unchanged.
    /// </summary>
    class NodeTreeSelection : INotifyPropertyChanged
    {
        private PropertyModelItem _selectedItem;
        public PropertyModelItem MySelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("MySelectedItem"));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public NodeTreeSelection()
        {
        }
    }

    /// <summary>
    /// One tree node: either a category built from ModelInitData or a wrapper around an SModel. For
    /// wrapped models, Name, IsVisible and IsSelected write through to the SModel, and IsSelected
    /// also reads from it.
    /// </summary>
    public class PropertyModelItem : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Starts non-null; the constructors replace it when they build children, and InsertItems
        /// and AddItems recreate it if it is null.
        /// </summary>
        ObservableCollection<PropertyModelItem> _children = new ObservableCollection<PropertyModelItem>();

        private object _Icon;
        private string _name = "";
        private bool _isSelected;
        private bool _isExpanded;
        private PropertyModelItem _parent;
        private SViewControl sviewControl;
        private bool _isVisible = true;
        private bool _isContextMenuShow = true; //控制树的右键菜单
        public List<PropertyModelItem> tmpSectionCheckedList = new List<PropertyModelItem>();//附件剖视需要用

        SModel _smodel;
        private const string Urlpath = "pack://application:,,,/FileCommand;component";

        /// <summary>
        /// Assigning the current value does nothing; otherwise the name goes to the SModel only
        /// when it differs from the model's own name, and then Name is raised.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                 {
                    _name = value;
                    if (_smodel !=null&& value != _smodel.GetName())
                    {
                        _smodel.SetName(_name);
                    }
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Name"));
                }
            }
        }
        public object Icon
        {
            get { return _Icon; }
            set
            {
                _Icon = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Icon"));
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // The field is set before any cascade, which ends the recursion: when a parent is
                // switched on below and pushes true back down, each child's parent check already
                // sees it visible.
                _isVisible = value;
                if (_smodel != null&& value != _smodel.Visible())
                {
                    _smodel.SetVisible(value);
                }
                if (ModelData._bUpdateVisible == false)//控制不更改父节点和下级节点
                {
                    //Count children,Hide/Show children's visible
                    if (_children != null && IsVisible == true)
                    {
                        foreach (PropertyModelItem item in _children)
                        {
                            // Each child's own setter runs, so the change reaches the whole
                            // subtree and every SModel in it.
                            item.IsVisible = true;
                        }
                    }
                    if (_children != null && IsVisible == false)
                    {
                        foreach (PropertyModelItem item in _children)
                        {
                            item.IsVisible = false;
                        }
                    }
                    //显示父置节点的显示框
                    if (_parent != null && IsVisible == true && _parent.Name != "剖切")
                    {
                        // Only showing a node can change its parent, which is switched on once
                        // every sibling is visible. Example: with siblings A hidden and B visible
                        // under a hidden parent, showing A makes all children visible, so the
                        // parent is set visible. Hiding a node never hides its parent, and a
                        // parent with that fixed name is skipped.
                        bool allSiblingsVisible = true;
                        foreach (PropertyModelItem item in _parent._children)
                        {
                            if (item.IsVisible == false)
                            {
                                allSiblingsVisible = false;
                            }
                        }
                        if (allSiblingsVisible == true)
                        {
                            if (_parent.IsVisible == false)
                            {
                                _parent.IsVisible = true;
                            }
                        }
                    }
                }
                // Refreshes the scene and raises IsVisible on this node and on every descendant.
                OnPropertyChanged("IsVisible", value);
            }
        }

        /// <summary>
        /// With a model, sets its visibility when it differs; with null, applies the value to every
        /// model returned by the scene's Selector, skipping those that already match.
        /// </summary>
        private void ChangeVisibility(SModel model,Boolean bVisible)
        {
             if (model != null && bVisible != model.Visible())
            {
                model.SetVisible(bVisible);
            }
             else if (model == null)//全选显示需要
             {
                 if (sviewControl == null)
                     return;
                 List<M3DCLI.SModel> childsmodels = sviewControl.Selector?.GetModels();
                 if (childsmodels == null)
                     return;
                 M3DCLI.SModel[] childList = childsmodels.ToArray();
                 foreach (M3DCLI.SModel childModel in childList)
                 {
                     if (childModel != null && childModel.Visible() != bVisible)
                     {
                         childModel.SetVisible(bVisible);
                     }
                 }
             }
        }
        public bool IsShow
        {
            get;
            set;
        }
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // The change is raised only when the value differs, but an expanded node always
                // pushes true to its parent, so expanding any node opens every ancestor.
                // OnPropertyChanged also re-raises IsExpanded on all descendants.
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded", _isExpanded);
                }

                // Expand all the way up to the root.
                if (_isExpanded && _parent != null)                  
                    _parent.IsExpanded = true;
            }
        }

        public bool IsSelected
        {
            get
            {
                // For model-backed items the state is pulled from the SModel on every read, so
                // UpdateSelected alone makes a binding show the scene's current selection.
                if (_smodel != null)
                {
                    _isSelected = _smodel.IsSelected();
                }
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected", _isSelected);
                }
                // SelectModel runs only when the requested value differs from the SModel's current
                // state.
                if (_smodel != null && value != _smodel.IsSelected())
                {
                    SelectModel(_smodel);
                }
            }
        }
        /// <summary>
        /// The plain mode adds the one shape to the Selector. By-name is tested before by-color, so
        /// when both flags are true only the name mode is used; both modes collect shapes under the
        /// scene's top model and add them as a batch.
        /// </summary>
        private void SelectModel(SModel curModel)
        {
            if (sviewControl == null||curModel == null)
                return;
            if(sviewControl.IsSelectByName == false &&sviewControl.IsSelectByColor == false)
            {
                sviewControl.Selector.AddShape(curModel);
                return;
            }
            if (sviewControl.IsSelectByName == true)//按元件选择
            {
                SelectShapeByName(curModel);
            }
            else  if (sviewControl.IsSelectByColor == true)//按材料颜色选择
            {
                SelectShapeByColor(curModel);
            }
        }

        /// <summary>
        /// SelectChildShapesByName fills childList from under the top model relative to curModel,
        /// and the whole list is then added to the Selector.
        /// </summary>
        private void SelectShapeByName(SModel curModel)
        {
            if (curModel == null)
                return;
            SModel rootModel = sviewControl.GetTopModel();
            if (rootModel == null)
                return;
            List<SShape> childList = new List<SShape>();
            sviewControl.SelectChildShapesByName(rootModel, curModel, ref childList);
            sviewControl.Selector.AddShapes(childList.ToArray());
        }

        /// <summary>
        /// Same flow as the by-name selection, but the list is filled by SelectChildShapeByColor.
        /// </summary>
        private void SelectShapeByColor(SModel curModel)
        {
            if (curModel == null)
                return;
            SModel rootModel = sviewControl.GetTopModel();
            if (rootModel == null)
                return;
            List<SShape> childList = new List<SShape>();
            sviewControl.SelectChildShapeByColor(rootModel, curModel, ref childList);
            sviewControl.Selector.AddShapes(childList.ToArray());
        }
        public SModel Model
        {
            get { return _smodel; }
        }

        public PropertyModelItem Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public ObservableCollection<PropertyModelItem> Children
        {
            get
            {
                return _children;
            }
        }

        /// <summary>
        /// An index from 0 to Count-1 inserts at that position, and any other index appends.
        /// Example: with 3 children, index 1 inserts as the second child, while 3 or -1 both
        /// append.
        /// </summary>
        public void InsertItems(int iIndex, PropertyModelItem item)
        {
            if (_children == null)
            {
                _children = new ObservableCollection<PropertyModelItem>();
            }
            if (iIndex >= 0 && iIndex <= _children.Count - 1)
            {
                _children.Insert(iIndex, item);
            }
            else
            {
                _children.Add(item);
            }
        }
        public void AddItems(PropertyModelItem item)
        {
            if (_children == null)
            {
                _children = new ObservableCollection<PropertyModelItem>();
            }
            _children.Add(item);
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Root constructor: no parent, level 0.
        /// </summary>
        public PropertyModelItem(ModelInitData Data, SViewControl viewControl)
            : this(Data, viewControl, null, 0)
        {
        }

        /// <summary>
        /// Builds a category node and, recursively, its whole subtree. Children come from the init
        /// data's ItemList when it has entries; otherwise a non-root node marked "Assembly" gets
        /// one child wrapping the scene's top model.
        /// </summary>
        public PropertyModelItem(ModelInitData Data, SViewControl viewControl, PropertyModelItem parent, int level)
        {
            _smodel = null;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetInitData(Data);
            if (Data != null && Data.ItemList.Count > 0)
            {
                _children = new ObservableCollection<PropertyModelItem>(
                                                        (from item in Data.ItemList
                                                         select new PropertyModelItem(item, viewControl, this, level + 1))
                                                         .ToList<PropertyModelItem>());
            }
            else if (parent != null)
            {
                if (sMark.Equals("Assembly"))
                {
                    IsShow = true;
                    ArrayList childList = new ArrayList();
                    // With no SViewControl or no top model, the assembly node gets no children and
                    // starts hidden.
                    SModel curModel = sviewControl?.GetTopModel();
                    if (curModel != null)
                        childList.Add(curModel);
                    if (childList.Count > 0)
                        IsVisible = true;
                    else
                        IsVisible = false;

                    _children = new ObservableCollection<PropertyModelItem>(
                                                           (from child in childList.Cast<SModel>().ToList()
                                                            select new PropertyModelItem(child, viewControl, this, level + 1))
                                                             .ToList<PropertyModelItem>());
                }
            }
        }

        /// <summary>
        /// Wraps an SModel and recursively builds child items for all of its non-SImage children,
        /// so the whole model hierarchy is mirrored at construction. A node created without a
        /// parent gets no children here.
        /// </summary>
        public PropertyModelItem(SModel smodel, SViewControl viewControl, PropertyModelItem parent, int level)
        {
            _smodel = smodel;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetModelData(_smodel);
            if ((parent != null) && smodel != null && sMark.Equals("SModel"))
            {
                ArrayList childList = smodel.GetChildren();
                if (childList != null)
                {
                    _children = new ObservableCollection<PropertyModelItem>(
                                                            (from child in childList.Cast<SModel>().ToList().Where(child => !(child is SImage))
                                                             select new PropertyModelItem(child, viewControl, this, level + 1))
                                                             .ToList<PropertyModelItem>());
                }
            }
        }
        #endregion // Constructors

        #region Events
        /// <summary>
        /// 初始成员函数
        /// </summary>
        /// <param name="data">初始化数据</param>
        private void SetInitData(ModelInitData data)
        {
            // Copies values into the fields directly, bypassing the setters, so building the tree
            // neither pushes values to an SModel nor raises notifications.
            if (data != null)
            {
                _smodel = null;
                _name = data.Name;
                _Icon = data.Icon;
                _isVisible = data.IsVisible;
                IsShow = data.IsShow;
                _isExpanded = data.IsExpanded;
                sMark = data.Mark;
            }
        }

        private void SetModelData(SModel data)
        {
            if (data != null)
            {
                _name = data.GetName();
                _isVisible = data.Visible();
                IsShow = true;
                // Levels 0 and 1 start expanded and deeper levels start collapsed, so a model at
                // level 2 starts closed.
                _isExpanded = SelectedLevel < 2 ? true : false;
                sMark = "SModel";
                // The assembly icon is chosen whenever the model has any children, SImage ones
                // included, even though those get no item.
                if (data.GetChildren() != null && data.GetChildren().Count > 0)
                {
                    this._Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/icon_asm.png", UriKind.Absolute));
                }
                else
                {
                    this._Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/icon_part.png", UriKind.Absolute));
                }
            }

        }
        /// <summary>
        /// Removes Environment.NewLine sequences, then keeps the first 10 characters and adds "..."
        /// when the name is longer. Example: "Bracket_Assembly_01" becomes "Bracket_As...", while a
        /// 10-character name comes back unchanged.
        /// </summary>
        public string GetCorrectName(string name)
        {
            name = name.Replace(Environment.NewLine, "");
            if (name.Length > 10)
            {
                name = name.Substring(0, 10);
                name = name + "...";
            }
            return name;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Walks the subtree: for IsVisible each node forces a scene refresh, and each node raises
        /// the notification on all its descendants before itself. newValue is passed along but not
        /// read.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName, bool newValue)
        {
            if (propertyName.Equals("IsVisible"))
            {
                sviewControl?.Refresh();    //强制刷新
            }
            if (_children != null)
            {
                //set children
                foreach (PropertyModelItem item in _children)
                {
                    item.OnPropertyChanged(propertyName, newValue);
                }
            }
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Raises IsSelected without changing any state, so bindings call the getter and pick up
        /// the SModel's current selection.
        /// </summary>
        public void UpdateSelected()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }
        /// <summary>
        /// Sets the parent's visibility to true only if every sibling, this node included, is
        /// visible. It writes the field directly, so no cascade or SModel change happens, and then
        /// raises IsVisible on the parent's subtree.
        /// </summary>
        public void UpdateVisiale()
        {
            if (_parent != null)
            {
                foreach (PropertyModelItem item in _parent._children)
                {
                    _parent._isVisible = true;
                    if (item.IsVisible == false)
                    {
                        _parent._isVisible = false;
                        break;
                    }
                }
                _parent.OnPropertyChanged("IsVisible", _isVisible);
            }
        }
        /// <summary>
        /// Scrolls only for model-backed items; category nodes are ignored.
        /// </summary>
        public void SetPosition(ModelPage page)
        {
            if (_smodel != null)
            {
                if (page != null)
                    page.SetScrollPosition(this);
            }
        }

        public int SelectedLevel { get; set; }

        /// <summary>
        /// SMark and Mark return the same key: the init data's Mark for category nodes and "SModel"
        /// for wrapped models.
        /// </summary>
        public string SMark
        {
            get { return sMark; }
        }
        public bool IsContextMenuShow
        {
            get { return _isContextMenuShow; }
            set { _isContextMenuShow = value; }
        }
        public string Mark
        {
            get { return sMark; }
        }


        /// <summary>
        /// Returns 0 for nodes without an SModel; FindMatches compares this value against SearchID.
        /// </summary>
        public UInt64 SModelID
        {
            get
            {
                if (_smodel != null)
                    return _smodel.GetID();
                return 0;
            }
        }

        /// <summary>
        /// 获取三维
        /// </summary>
        /// <returns></returns>
        public SViewControl GetSViewControl()
        {
            return sviewControl;
        }
        #endregion
        private string sMark;//标识
    }

    /// <summary>
    /// Wraps one string as DisplayName, the same shape as ItemT.
    /// </summary>
    class Item
    {
        public string DisplayName { get; set; }
        public Item(string value)
        {
            DisplayName = value;
        }


    }
}
