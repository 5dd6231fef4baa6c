/*
 * Implements a WPF tree panel that mirrors the contents of an SViewControl: model views, hotspots,
 * annotations, measures, section planes, lights, PMI and geometry groups, each shown as a
 * PropertyModelItemT node inside a TeamworkData object bound as DataContext. The page binds to a
 * view control through UpdatePanelData(SViewControl) or SetInitData, and every later operation
 * reads the shared _viewControl and _data fields. External code reports changes through
 * EditItemNode and the replace, move and paste handlers, which patch the bound node collections in
 * place rather than rebuilding them. On a right-click, _curSelectedItem is set and a context menu
 * is built for that node's Mark and level. The nested ModelContextMenuManager turns the chosen
 * menu string into plugin-manager commands or direct edits of the geometry model. Drag and drop,
 * inline renaming, text search and expand/collapse all work on the same ModelTree control.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Threading;

using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.SViewExtension.HotSpot;

using MessageBox = System.Windows.MessageBox;
using Keys = System.Windows.Forms.Keys;
using ModifierKeys = System.Windows.Input.ModifierKeys;
using SPMIData = M3DCLI.SPMIData;
using SAnnotation = M3DCLI.SAnnotation;

using Ionic.Zip;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// TeamworkPage.xaml 的交互逻辑
    /// </summary>
    public partial class TeamworkPage : UserControl, IPane
    {
        #region 内部类

        /// <summary>
        /// ModelPage右键菜单Manager
        /// </summary>
        private class ModelContextMenuManager : ContextMenuManager
        {
            /// <summary>
            /// Owning page; every command reads its CurItem (the right-clicked node) and its
            /// ViewControl, so the page must be bound to a view control before a menu command runs.
            /// </summary>
            private TeamworkPage _pTeamworkPage;

            #region 构造函数

            /// <summary>
            /// Keeps a back-reference only; the manager is created lazily by the page's
            /// ContextMenuManager property, so there is one per page.
            /// </summary>
            public ModelContextMenuManager(TeamworkPage pTeamworkPage)
            {
                _pTeamworkPage = pTeamworkPage;
            }

            #endregion

            #region 执行命令

            /// <summary>
            /// Receives the CommandParameter string of the menu item built in InsertMenuItem and
            /// maps it to a plugin-manager command or to a direct edit. A name with no matching
            /// branch does nothing. Most branches act on the node returned by GetSelectedModelItem,
            /// which is the node under the last right-click.
            /// </summary>
            protected override void ExcuteCmd(string commandName)
            {
                if (_pTeamworkPage == null)
                {
                    return;
                }

                // These branches forward a fixed command name with no parameters, so each plugin
                // command works from its own state rather than from anything passed here.
                if (commandName == "Model_SaveAs")
                {
                    GetPluginManager().ExecuteCmd("ModelSaveAs");
                }
                else if (commandName == "Model_New")
                {
                    GetPluginManager().ExecuteCmd("ModelNew");
                }
                else if (commandName == "Model_Insert")
                {
                    GetPluginManager().ExecuteCmd("ModelInsert");
                }
                else if (commandName == "Model_Isolate")
                {
                    GetPluginManager().ExecuteCmd("ModelIsolate");
                }
                else if (commandName == "Model_Delete")
                {
                    this.ModelDelete();
                }
                else if (commandName == "Model_Copy")
                {
                    GetPluginManager().ExecuteCmd("ModelCopy");
                }
                else if (commandName == "Model_Paste")
                {
                    GetPluginManager().ExecuteCmd("ModelPaste");
                }
                else if (commandName == "Model_Cut")
                {
                    GetPluginManager().ExecuteCmd("ModelCut");
                }
                else if (commandName == "Model_Replace")
                {
                    GetPluginManager().ExecuteCmd("ModelReplace");
                }
                else if (commandName == "Model_ShowPMI")
                {
                    // Makes every PMI item visible through the view control, whatever node was
                    // clicked.
                    _pTeamworkPage.ViewControl.SetAllPMISVisible(true);
                }
                else if (commandName == "Model_Refresh")
                {
                    if (_pTeamworkPage != null)
                    {
                        // Rebuilds the whole TeamworkData from the view control, so expansion and
                        // selection state held in the old node objects is lost.
                        _pTeamworkPage.UpdatePanelData();
                    }
                }
                else if (commandName == "Model_Edit")
                {
                    this.ModelEdit();
                }
                else if (commandName == "Model_Add")
                {
                }
                else if (commandName == "Model_AddCamera")
                {
                }
                else if (commandName == "Model_UpdateView")
                {
                    // Only CustomView nodes are acted on; their SModelView goes under the key
                    // "CurrentSModelView", the same key used by SetDefaultView, ChangeView and
                    // RenameView elsewhere in this page.
                    PropertyModelItemT selectedItem = GetSelectedModelItem();
                    if (selectedItem == null)
                    {
                        return;
                    }

                    string strMark = selectedItem.Mark;
                    if (strMark == "CustomView")
                    {
                        Dictionary<string, object> paramDic = new Dictionary<string, object>();
                        paramDic.Add("CurrentSModelView", selectedItem.ModelView);
                        GetPluginManager().ExecuteCmd("UpdateView", paramDic);
                    }
                }
                else if (commandName == "Model_DefaultView")
                {
                    // Same lookup and key as Model_UpdateView, but sends SetDefaultView; nodes of
                    // any other Mark are ignored.
                    PropertyModelItemT selectedItem = GetSelectedModelItem();
                    if (selectedItem == null)
                    {
                        return;
                    }

                    string strMark = selectedItem.Mark;
                    if (strMark == "CustomView")
                    {
                        Dictionary<string, object> paramDic = new Dictionary<string, object>();
                        paramDic.Add("CurrentSModelView", selectedItem.ModelView);
                        GetPluginManager().ExecuteCmd("SetDefaultView", paramDic);
                    }
                }
                else if (commandName == "Model_Rename")
                {
                    // Starts the inline edit; the new name is committed later in
                    // RenameTextBox_LostFous when the text box loses focus.
                    _pTeamworkPage.RenameTreeViewItem();
                }
                else if ("Geo_Group_New" == commandName)
                {
                    // Creates an empty geometry group under the clicked root or group. The tree
                    // node is inserted before the group is added to the geometry manager, so the
                    // child count read for the name and the index does not yet include the new
                    // group.
                    PropertyModelItemT selectedItem = GetSelectedModelItem();
                    if (selectedItem == null)
                    {
                        return;
                    }
                    M3DCLI.SGeoGroup geoGroup = null;
                    // The BaseGeoRoot node carries no geometry data of its own, so its parent
                    // group comes from the manager's root instead.
                    if(selectedItem.SMark == "BaseGeoRoot")
                    {
                        geoGroup = _pTeamworkPage.ViewControl.GetGeometryModelManager().GetRoot();                        
                    }
                    else if(selectedItem.BaseGeoData != null)
                    {
                        // The cast relies on the menu offering this command only on BaseGeoRoot
                        // and BaseGeoGroup nodes, whose BaseGeoData is a group.
                        geoGroup = (M3DCLI.SGeoGroup)selectedItem.BaseGeoData;
                    }
                    
                    if (geoGroup == null)
                    {
                        return;
                    }
                    M3DCLI.SGeoGroup newGroup = new M3DCLI.SGeoGroup();
                    // The name is the localized "GeoGrounp" text followed by the existing
                    // child-group count plus one; with 2 groups already present the new one ends
                    // in 3.
                    newGroup.SetName(Base.Utils.ControlResource.FindString("GeoGrounp") + (_pTeamworkPage.ViewControl.GetGeometryModelManager().getGroupCount(geoGroup) + 1));
                    newGroup.SetID(_pTeamworkPage.ViewControl.GetUUID());
                    newGroup.SetID(Convert.ToUInt64(DateTime.Now.Ticks));
                    // Mark decides which menu InsertMenuItem shows and which branch ModelDelete
                    // takes for this node later.
                    newGroup.Mark = "BaseGeoGroup";
                    // Expands the clicked node so the inserted child is realized and visible.
                    selectedItem.IsExpanded = true;
                    // The parent node is found by name through FindItemByName, so with duplicate
                    // names the first match in tree order gets the child. The index equals the
                    // current group count, which places the new group after the existing groups.
                    _pTeamworkPage.InsertModelNode(geoGroup.GetName(), newGroup, _pTeamworkPage.ViewControl.GetGeometryModelManager().getGroupCount(geoGroup), false);
                    if (selectedItem.SMark == "BaseGeoRoot")
                    {
                        // Root-level groups are attached with AddGeoDataTreeRoot; nested ones are
                        // attached under their parent group's ID.
                        _pTeamworkPage.ViewControl.GetGeometryModelManager().AddGeoDataTreeRoot(newGroup);
                    }
                    else
                    {
                        _pTeamworkPage.ViewControl.GetGeometryModelManager().AddGeoDataByID(geoGroup.GetID(), newGroup);
                    }
                }
                else if("GeoData_Edit" == commandName)
                {
                    // Picks the update command from the shape type of the clicked node. The
                    // parameter dictionary is passed empty, and shape types not listed here send
                    // nothing.
                    PropertyModelItemT selectedItem = GetSelectedModelItem();
                    if (selectedItem == null)
                    {
                        return;
                    }
                    Dictionary<string, object> paramDic = new Dictionary<string, object>();
                    if(selectedItem.BaseGeoData != null)
                    {
                        M3DCLI.SBaseGeoData geoData = selectedItem.BaseGeoData;
                        if(geoData.GetType() == M3DCLI.ShapeType.SHAPE_POINT)
                        {
                            GetPluginManager().ExecuteCmd("UpdateGeoPoint", paramDic);
                        }
                        else if(geoData.GetType() == M3DCLI.ShapeType.CURVE_LINE)
                        {
                            GetPluginManager().ExecuteCmd("UpdateGeoLine", paramDic);
                        }
                        else if(geoData.GetType() == M3DCLI.ShapeType.CURVE_POLYLINE)
                        {
                            GetPluginManager().ExecuteCmd("UpdateGeoPolyLine", paramDic);
                        }
                        else if(geoData.GetType() == M3DCLI.ShapeType.CURVE_NURBSCURVE)
                        {
                            GetPluginManager().ExecuteCmd("UpdateGeoCurve", paramDic);
                        }
                    }
                    else if(selectedItem.ScanBodyData != null)
                    {
                        // Scan bodies are checked only when the node has no BaseGeoData, and they
                        // use their own command.
                        M3DCLI.ScanBody scanData = selectedItem.ScanBodyData;
                        GetPluginManager().ExecuteCmd("UpdateGeoScanBody", paramDic);
                    }
                }
                else if ("GeoData_Marge" == commandName)
                {
                    // Merges the viewer's current selection, not the clicked node, into a new
                    // group.
                    MargeGeoData();
                }
                else if ("Light_Edit" == commandName)
                {
                    // Only directional lights are editable; this matches InsertMenuItem, which
                    // offers Light_Edit only for SDirectionalLight nodes.
                    PropertyModelItemT selectedItem = GetSelectedModelItem();
                    if (selectedItem == null)
                    {
                        return;
                    }
                    if (!(selectedItem.Light is M3DCLI.SDirectionalLight))
                    {
                        return;
                    }
                    GetPluginManager().ExecuteCmd("LightEdit");
                }
            }

            /// <summary>
            /// Creates a new root-level group and moves every selected shape whose parent group can
            /// be found into it. Each moved shape is updated in the geometry manager and removed
            /// from its old tree node, then appended under the new one. The viewer selection is
            /// cleared at the end.
            /// </summary>
            private void MargeGeoData()
            {
                // The selector's shapes are copied into a separate list before anything is moved;
                // an empty or null selection still creates the empty group.
                List<object> selectedShapes = new List<object>();
                List<M3DCLI.SShape> shapes = _pTeamworkPage.ViewControl.Selector.GetShapes();
                if(shapes != null && shapes.Count > 0)
                {
                    foreach(M3DCLI.SShape shape in shapes)
                    {
                        selectedShapes.Add(shape);
                    }
                }
                M3DCLI.SGeoGroup geoGroup = _pTeamworkPage.ViewControl.GetGeometryModelManager().GetRoot();
                M3DCLI.SGeoGroup newGroup = new M3DCLI.SGeoGroup();
                // Unlike Geo_Group_New, the suffix here is the root's group count without adding
                // one; with 2 groups already present the name ends in 2.
                newGroup.SetName(Base.Utils.ControlResource.FindString("MergeGroup") + _pTeamworkPage.ViewControl.GetGeometryModelManager().getGroupCount(geoGroup));
                newGroup.SetID(Convert.ToUInt64(DateTime.Now.Ticks));
                newGroup.Mark = "BaseGeoGroup";
                // Inserted at the index equal to the current group count, before the group exists
                // in the manager, so the tree node and the data entry are created in the same
                // order as in Geo_Group_New.
                _pTeamworkPage.InsertModelNode(geoGroup.GetName(), newGroup, _pTeamworkPage.ViewControl.GetGeometryModelManager().getGroupCount(geoGroup), false);
                _pTeamworkPage.ViewControl.GetGeometryModelManager().AddGeoDataTreeRoot(newGroup);
                foreach(Object selectedShape in selectedShapes)
                {
                    // Shapes that are neither ScanBody nor SBaseGeoData keep parent ID 0.
                    UInt64 parentID = 0;
                    if(selectedShape is M3DCLI.ScanBody)
                    {
                        parentID = ((M3DCLI.ScanBody)selectedShape).GetParentID();
                    }
                    else if(selectedShape is M3DCLI.SBaseGeoData)
                    {
                        parentID = ((M3DCLI.SBaseGeoData)selectedShape).GetParentID();
                    }
                    // A shape is moved only when its parent resolves to a group; otherwise it
                    // stays where it is and its tree node is left untouched.
                    M3DCLI.SGeoGroup parentGroup = (M3DCLI.SGeoGroup)_pTeamworkPage.ViewControl.GetGeometryModelManager().GetGeoDataByID(parentID);
                    if(parentGroup != null)
                    {
                        // The model move happens first; then the node is removed from the old
                        // parent (found by name) and appended under the new group with index -1.
                        _pTeamworkPage.ViewControl.GetGeometryModelManager().MoveTo(newGroup.GetID(), selectedShape);
                        _pTeamworkPage.DeleteNode(parentGroup.GetName(), selectedShape);
                        _pTeamworkPage.InsertModelNode(newGroup.GetName(), selectedShape, -1, false);
                    }
                }
                // Clears the selection that drove the merge.
                _pTeamworkPage.ViewControl.Selector.Clear();
            }

            /// <summary>
            /// Returns the data item of the node under the last right-click, or null when no node
            /// was clicked or its DataContext is not a PropertyModelItemT.
            /// </summary>
            private PropertyModelItemT GetSelectedModelItem()
            {
                if (_pTeamworkPage.CurItem == null)
                {
                    return null;
                }
                return _pTeamworkPage.CurItem.DataContext as PropertyModelItemT;
            }

            /// <summary>
            /// Deletes the clicked item by dispatching on its Mark to the matching plugin command;
            /// the command itself removes the object, and tree updates arrive later through
            /// EditItemNode.
            /// </summary>
            private void ModelDelete()
            {
                PropertyModelItemT pPropertyModelItem = GetSelectedModelItem();
                if (pPropertyModelItem == null)
                {
                    return;
                }

                // The node is hidden before the dispatch, so even a Mark with no delete branch
                // ends up hidden in the tree.
                pPropertyModelItem.IsVisible = false;
               
                string strMark = pPropertyModelItem.Mark;
                if (strMark == "SModel")
                {
                    GetPluginManager().ExecuteCmd("ModelDelete");
                }
                else if (strMark == "Hotspot")
                {
                    GetPluginManager().ExecuteCmd("HotspotDelete");
                }
                else if (strMark == "Annotation" || strMark == "CompAnnotation" || strMark == "SerialNumberAnnotation")
                {
                    // The three annotation kinds share one delete command, sent through
                    // ExcuteNewCmd of the base manager instead of the plugin manager directly.
                    ExcuteNewCmd("AnnotationDelete");
                }
                else if(strMark == "CustomView")
                {
                    // For views, every selected view node under the same parent TreeViewItem is
                    // collected, so a multi-selection is deleted in one DeleteView call.
                    List<TreeViewItem> viewItemList = new List<TreeViewItem>();
                    // GetParentObjectEx starts at the parent of CurItem, so this is the folder
                    // TreeViewItem that holds the clicked view.
                    TreeViewItem pViewItem = _pTeamworkPage.GetParentObjectEx<TreeViewItem>(_pTeamworkPage.CurItem);
                    _pTeamworkPage.GetSelectedModelItems(pViewItem, ref viewItemList);

                    List<M3DCLI.SModelView> delViewList = new List<M3DCLI.SModelView>();
                    for(int i=0; i<viewItemList.Count; i++)
                    {
                        PropertyModelItemT item = viewItemList[i].DataContext as PropertyModelItemT;
                        if(item != null)
                        {
                            if(item.ModelView != null)
                            {
                                delViewList.Add(item.ModelView);
                            }
                        }                   
                    }
                    
                    // Nothing is sent when none of the selected nodes carries a model view.
                    if(delViewList.Count > 0)
                    {
                        Dictionary<string, object> paramDic = new Dictionary<string, object>();
                        paramDic.Add("SModelViewList", delViewList);
                        GetPluginManager().ExecuteCmd("DeleteView", paramDic);
                    }
                }
                else if (strMark == "Measure")
                {
                    ExcuteNewCmd("MeasureDelete");
                }
                else if (strMark == "SectionPlane")
                {
                    // Section planes pass their plane object under "CurrentSSectionPlane" so the
                    // command knows which plane to remove.
                    Dictionary<string, object> paramDic = new Dictionary<string, object>();
                    paramDic.Add("CurrentSSectionPlane", pPropertyModelItem.SsecitonPlane);
                    GetPluginManager().ExecuteCmd("ClipPlaneDelete", paramDic);
                }
                else if (strMark == "Light")
                {
                    GetPluginManager().ExecuteCmd("LightDelete");
                }
                else if (strMark == "PMI")
                {
                    ExcuteNewCmd("PMIDelete");
                }
                else if (strMark == "BaseGeoGroup" || strMark == "BaseGeoData")
                {
                    // Geometry groups and data share one command; EditeType 3 selects deletion,
                    // while RenameTextBox_LostFous sends 2 for a rename.
                    Dictionary<string, object> paramDic = new Dictionary<string, object>();
                    paramDic.Add("EditeType", 3);
                    GetPluginManager().ExecuteCmd("GeoDataEdit", paramDic);
                }
            }

            /// <summary>
            /// Only plain Annotation nodes can be edited; the menu offers Model_Edit only for
            /// level-2 Annotation nodes.
            /// </summary>
            private void ModelEdit()
            {
                PropertyModelItemT pPropertyModelItem = GetSelectedModelItem();
                if (pPropertyModelItem == null)
                {
                    return;
                }

                string strMark = pPropertyModelItem.Mark;
                if (strMark == "Annotation")
                {
                    ExcuteNewCmd("AnnotationEdit");
                }
            }
           
            #endregion
        }

        #endregion

        #region 私有变量

        //是否初始化事件处理器
        private bool _bInitEventHandler = false;
        //是否注册删除模型处理函数
        private bool _bDeleteModelHandler = false;
        //是否注册插入模型处理函数
        private bool _bInsertModelHandler = false;
        //是否注册粘贴模型处理函数
        private bool _bPasteModelHandler = false;
        //是否初始化拖动事件处理器
        private bool _bInitDragEventHandler = false;
        //是否需要前置替换模型处理函数
        private bool _bBeforeDragEventHandler = false;
        //是否注册后置替换模型处理函数
        private bool _bAfterDragEventHandler = false;
        //是否需要后置替换模型处理函数
        private bool _bAfterReplaceEventHandler = false;
        //是否需要前置替换模型处理函数
        private bool _bBeforeReplaceEventHandler = false;
        //是否需要替换子节点
        private bool _bReplaceChildrenEvent = false;
        //数据源
        private TeamworkData _data = null;        
        /// <summary>
        /// Selector listener reused across rebuilds; its assemblyViewModel is reassigned to each
        /// new TeamworkData so selection changes in the viewer reach the current tree.
        /// </summary>
        private TeamworkListener _listner = null;
        /// <summary>
        /// Returned by GetListener; it gets the view control in each UpdatePanelData call and
        /// receives undo-restore events.
        /// </summary>
        private TeamworkPageListener _pageListener = null;
        //模型控件
        private SViewControl _viewControl = null;
        //当前选中节点
        private TreeViewItem _curSelectedItem = null;
        //替换模型之前的路径列表
        private List<string> _beforeReplacedModelPath;
        //拖动节点集合
        private List<TreeViewItem> _draggedItemList;
        //拖动开始位置
        private Point _startPosition;
        //删除父子节点映射表
        private Dictionary<TreeViewItem, List<TreeViewItem>> _deletingParentChildMap;
        private const string Urlpath = "pack://application:,,,/FileCommand;component";
        /// <summary>
        /// Search state for searchItem_Click and GetSearchItem: true returns the next name match,
        /// false skips matches until the search has passed the currently selected node.
        /// </summary>
        private bool _bfindSelectItem = true;
        #endregion

        #region 公共属性

        /// <summary>
        /// 当前选中节点（窗体）
        /// </summary>
        public TreeViewItem CurItem
        {
            // Set at the end of OnPreviewMouseRightButtonUp and read by ModelContextMenuManager
            // commands; it stays at the last right-clicked node until the next right-click.
            get { return _curSelectedItem; }
        }

        /// <summary>
        /// 模型控件
        /// </summary>
        public SViewControl ViewControl
        {
            // Null until UpdatePanelData(SViewControl) or SetInitData runs; many methods return
            // early or do nothing while it is null.
            get { return _viewControl; }
        }

        #endregion

        #region 构造函数
        //右键菜单
        private ContextMenu _contextMenu = null;
        //ModelContextMenuManager
        private ModelContextMenuManager _contextMenuManager = null;

        /// <summary>
        /// ModelPage类的构造函数
        /// </summary>
        public TeamworkPage()
        {
            // One ContextMenu is created here and reused; InsertMenuItem clears and refills it on
            // every right-click.
            InitializeComponent();
            _pageListener = new TeamworkPageListener(this);
            _contextMenu = new ContextMenu();
            ModelTree.ContextMenu = _contextMenu;

            // The list and map fields are created here so the drag handlers can use them without
            // null checks.
            _bInitEventHandler = false;
            _draggedItemList = new List<TreeViewItem>();
            _beforeReplacedModelPath = new List<string>();
            _deletingParentChildMap = new Dictionary<TreeViewItem, List<TreeViewItem>>();
        }

        ~TeamworkPage()
        {
            if (_viewControl != null)
            {
                _viewControl.UnDoManager.RestoreEvent -= _pageListener.UndoRestoreEventHandler;
            }

           
            //取消拖动和放下事件
            if (_bInitDragEventHandler)
            {
                UnregisterDragEvent();
                UnregisterDropEvent();
                _bInitDragEventHandler = false;
            }
        }

        /// <summary>
        /// Creates the nested manager on first use so MenuCommand always comes from one manager
        /// bound to this page.
        /// </summary>
        private ModelContextMenuManager ContextMenuManager
        {
            get
            {
                if (_contextMenuManager == null)
                {
                    _contextMenuManager = new ModelContextMenuManager(this);
                }
                return _contextMenuManager;
            }
        }

        /// <summary>
        /// 右键菜单命令ICommand
        /// </summary>
        public ICommand MenuCommand
        {
            // Every menu item built in InsertMenuItem binds to this single command, and its
            // CommandParameter string selects the branch in ModelContextMenuManager.ExcuteCmd.
            get
            {
                return ContextMenuManager.MenuCommand;
            }
        }
        #endregion
       
        #region 拖动操作

        /// <summary>
        /// Effects offered when a drag starts from the tree in DoDragDrop_Start.
        /// </summary>
        public DragDropEffects AllowedEffects
        {
            get
            {
                return DragDropEffects.Move | DragDropEffects.Link;
            }
        }
        #endregion

        #region 公共函数
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            // Builds data without a view control, so the tree shows whatever TeamworkData produces
            // for a null control until a control is bound.
            _data = new TeamworkData(null, this);
            DataContext = _data;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public void UpdatePanelData()
        {
            // Rebuilds the tree for the view control already bound; without one there is nothing
            // to show and the call is ignored.
            if (_viewControl == null)
            {
                return;
            }
            if (_listner == null)
            {
                _listner = new TeamworkListener();
            }

            _pageListener.ViewControl = _viewControl;
            // Removing before adding keeps repeated refreshes from adding the same listener again.
            _viewControl.Selector.RemoveListener(_listner);
            _viewControl.Selector.AddListener(_listner);
            // The new data replaces the DataContext, and the listener is pointed at it so viewer
            // selection updates the new nodes instead of the old ones.
            _data = new TeamworkData(_viewControl, this);
            DataContext = _data;
            _listner.assemblyViewModel = _data;

            //增加拖动和放下事件
            if (!_bInitDragEventHandler)
            {
                RegisterDragEvent();
                RegisterDropEvent();
                _bInitDragEventHandler = true;
            }
        }

        /// <summary>
        /// The three preview handlers work together: button down records the start point and the
        /// items, move starts the drag past the system threshold, and button up clears the pending
        /// items.
        /// </summary>
        private void RegisterDragEvent()
        {
            ModelTree.PreviewMouseLeftButtonDown += ModelTree_PreviewMouseLeftButtonDown;
            ModelTree.PreviewMouseMove += ModelTree_PreviewMouseMove;
            ModelTree.PreviewMouseLeftButtonUp += ModelTree_PreviewMouseLeftButtonUp;
        }

        private void UnregisterDragEvent()
        {
            ModelTree.PreviewMouseLeftButtonDown -= ModelTree_PreviewMouseLeftButtonDown;
            ModelTree.PreviewMouseMove -= ModelTree_PreviewMouseMove;
            ModelTree.PreviewMouseLeftButtonUp -= ModelTree_PreviewMouseLeftButtonUp;
        }

        /// <summary>
        /// Drop handlers on the same tree; only DragEnter and Drop do work.
        /// </summary>
        private void RegisterDropEvent()
        {
            ModelTree.DragEnter += ModelTree_DragEnter;
            ModelTree.DragOver += ModelTree_DragOver;
            ModelTree.Drop += ModelTree_Drop;
            ModelTree.DragLeave += ModelTree_DragLeave;
        }

        private void UnregisterDropEvent()
        {
            ModelTree.DragEnter -= ModelTree_DragEnter;
            ModelTree.DragOver -= ModelTree_DragOver;
            ModelTree.Drop -= ModelTree_Drop;
            ModelTree.DragLeave -= ModelTree_DragLeave;
        }

        /// <summary>
        /// Records where a possible drag starts and which selected model nodes it would carry.
        /// </summary>
        private void ModelTree_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_draggedItemList == null)
            {
                return;
            }

            // Presses outside any tree item leave the pending list as it is.
            TreeViewItem treeItem = this.GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (treeItem == null)
            {
                return;
            }

            // Reads the WinForms static ModifierKeys; unless Ctrl is held the previous list is
            // cleared, so Ctrl-clicks add to the set.
            if((Keys.Control & System.Windows.Forms.Control.ModifierKeys) != Keys.Control)
            {
                _draggedItemList.Clear();
            }
            
            // The position is taken relative to the tree so PreviewMouseMove can compare distances
            // in the same coordinates.
            _startPosition = e.GetPosition(sender as IInputElement);
            // Appends the currently selected model nodes by walking the whole tree from ModelTree.
            GetSelectedModelItems(ModelTree, ref _draggedItemList);
        }
       
        //删除顶层模型
        private void DelTopModel()
        {
           
        }
        
        /// <summary>
        /// Depth-first collection of selected TreeViewItems whose data is a PropertyModelItem. A
        /// selected node is added and its children are not searched. Only generated containers are
        /// visited, because ContainerFromIndex returns null for items in collapsed, unrealized
        /// branches.
        /// </summary>
        private void GetSelectedItems(ItemsControl node, ref List<TreeViewItem> selectedItems)
        {
            if (node == null)
            {
                return;
            }

            PropertyModelItem pPropertyModelItem = null;
            TreeViewItem pTreeViewItem = null;
            if (node != ModelTree)
            {
                pTreeViewItem = node as TreeViewItem;
                if (pTreeViewItem != null)
                {
                    // A TreeViewItem with other data stops the walk for that whole branch.
                    pPropertyModelItem = pTreeViewItem.DataContext as PropertyModelItem;
                    if (pPropertyModelItem == null)
                    {
                        return;
                    }
                }
            }

            if (pPropertyModelItem != null && pPropertyModelItem.IsSelected)
            {
                selectedItems.Add(pTreeViewItem);
                return;
            }

            for (int i = 0; i < node.Items.Count; i++)
            {
                TreeViewItem pItem = (TreeViewItem)node.ItemContainerGenerator.ContainerFromIndex(i);
                if (pItem != null)
                {
                    GetSelectedItems(pItem, ref selectedItems);
                }
            }
        }

        /// <summary>
        /// Same walk as GetSelectedItems, for PropertyModelItemT data with a level filter. A
        /// level-0 node other than "Assembly" prunes its whole branch. Only nodes at level 1 or
        /// deeper are collected, and a collected node's children are skipped. For example, a
        /// selected level-2 view under a level-1 folder is added, and any selected children beneath
        /// it are not.
        /// </summary>
        private void GetSelectedModelItems(ItemsControl node, ref List<TreeViewItem> selectedItems)
        {
            if (node == null)
            {
                return;
            }

            PropertyModelItemT pPropertyModelItem = null;
            TreeViewItem pTreeViewItem = null;
            if (node != ModelTree)
            {
                pTreeViewItem = node as TreeViewItem;
                if (pTreeViewItem != null)
                {
                    pPropertyModelItem = pTreeViewItem.DataContext as PropertyModelItemT;
                    if (pPropertyModelItem == null)
                    {
                        return;
                    }

                    // SMark must not be null on level-0 nodes, since Equals is called on it.
                    if(pPropertyModelItem.SelectedLevel == 0 && !pPropertyModelItem.SMark.Equals("Assembly"))
                    {
                        return;
                    }
                }
            }

            if (pPropertyModelItem != null && pPropertyModelItem.SelectedLevel >= 1 && pPropertyModelItem.IsSelected)
            {
                selectedItems.Add(pTreeViewItem);
                return;
            }
            
            for (int i = 0; i < node.Items.Count; i++)
            {
                TreeViewItem pItem = (TreeViewItem)node.ItemContainerGenerator.ContainerFromIndex(i);
                if (pItem != null)
                {
                    GetSelectedModelItems(pItem, ref selectedItems);
                }
            }
        }

        private void ModelTree_DragLeave(object sender, DragEventArgs e)
        {

        }

        /// <summary>
        /// Starts a drag only when items are pending and the pointer has moved past the system
        /// minimum on either axis. For example, if the minimum were 4 pixels, a 5-pixel horizontal
        /// move with no vertical move starts the drag.
        /// </summary>
        private void ModelTree_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_draggedItemList == null || _draggedItemList.Count <= 0)
            {
                return;
            }

            Point position = e.GetPosition(sender as IInputElement);
            if ((Math.Abs(position.X - _startPosition.X) > SystemParameters.MinimumHorizontalDragDistance) || (Math.Abs(position.Y - _startPosition.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                // DoDragDrop blocks until the drop finishes. Clearing the list afterwards stops
                // further mouse moves from starting a second drag, and the cursor override is
                // reset.
                DoDragDrop_Start(e);
                _draggedItemList.Clear();
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Packages the pending TreeViewItem list under the "draggedItems" format that
        /// ModelTree_Drop reads back. The list object itself is placed in the data, and any
        /// exception from DoDragDrop is swallowed and reported as None.
        /// </summary>
        private DragDropEffects DoDragDrop_Start(MouseEventArgs e)
        {
            DragDropEffects resultDragDropEffect = DragDropEffects.None;
            DataObject dragData = new DataObject();
            dragData.SetData("draggedItems", _draggedItemList);
            try
            {
                resultDragDropEffect = DragDrop.DoDragDrop(ModelTree, dragData, AllowedEffects);
            }
            catch
            {
                return resultDragDropEffect;
            }

            return resultDragDropEffect;
        }

        /// <summary>
        /// A click without enough movement leaves nothing pending for the next move.
        /// </summary>
        private void ModelTree_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _draggedItemList.Clear();
        }

        private void ModelTree_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts every effect the source allows, which for drags from this tree is Move or
            // Link.
            e.Effects = e.AllowedEffects;
        }

        private void ModelTree_DragOver(object sender, DragEventArgs e)
        {
           
        }

        /// <summary>
        /// Finds the TreeViewItem under the drop point and hands the dragged items to
        /// DragDropItems. The drop is always reported as a handled Move, even when no target item
        /// was found.
        /// </summary>
        private void ModelTree_Drop(object sender, DragEventArgs e)
        {
            TreeViewItem treeItem = this.GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (treeItem != null)
            {
                List<TreeViewItem> sourceItems = e.Data.GetData("draggedItems") as List<TreeViewItem>;
                DragDropItems(ref sourceItems, treeItem);
            }
            e.Effects = DragDropEffects.Move;
            e.Handled = true;
        }

        /// <summary>
        /// Turns a tree drag into one GeoDataDrag command. Only sources carrying geometry data or a
        /// scan body are kept, and others are dropped silently. The target is the geometry root
        /// when dropping on the BaseGeoRoot node; otherwise it is the target's own BaseGeoData,
        /// which is null for nodes that hold none.
        /// </summary>
        private void DragDropItems(ref List<TreeViewItem> sourceItems, TreeViewItem targetItem)
        {
            if(sourceItems == null || sourceItems.Count <= 0 || targetItem == null)
            {
                return;
            }
            List<Object> datas = new List<Object>();
            for(int i=0;i<sourceItems.Count;i++)
            {
                TreeViewItem sourceItem = sourceItems[i];
                if(sourceItem != null)
                {
                    PropertyModelItemT sourceData = sourceItem.DataContext as PropertyModelItemT;
                    if(sourceData != null)
                    {
                        if(sourceData.BaseGeoData != null)
                        {
                            datas.Add(sourceData.BaseGeoData);
                        }
                        else if(sourceData.ScanBodyData != null)
                        {
                            datas.Add(sourceData.ScanBodyData);
                        }
                    }
                    
                }
            }
            PropertyModelItemT targetData = targetItem.DataContext as PropertyModelItemT;
            if (targetData == null)
            {
                return;
            }
            PluginManager mgr = PluginManager.GetInstance();
            Dictionary<string, object> paramsDic = new Dictionary<string, object>();
            paramsDic.Add("SourceModels", datas);
            // The root node has no geometry data, so the manager's root group stands in as the
            // target.
            if(targetData.SMark.Equals("BaseGeoRoot"))
            {
                paramsDic.Add("TargetModel", _viewControl.GetGeometryModelManager().GetRoot());
            }
            else
            {
                paramsDic.Add("TargetModel", targetData.BaseGeoData);
            }
            mgr.ExecuteCmd("GeoDataDrag", paramsDic);
        }
        #endregion
        #region PanelListener接口

        /// <summary>
        /// 更新面板数据（供外部调用）
        /// </summary>
        public void UpdatePanelData(SViewControl viewControl)
        {
            // Main binding entry: attaches the view control, the selector listener, the page
            // listener and new tree data. On the first call it subscribes to undo restore; it also
            // registers drag handlers once.
            if (_listner == null)
            {
                _listner = new TeamworkListener(); ;
            }
            _viewControl = viewControl;
            _viewControl.Selector.AddListener(_listner);
            _pageListener.ViewControl = _viewControl;

            _data = new TeamworkData(_viewControl, this);
            DataContext = _data;
            _listner.assemblyViewModel = _data; 

            //增加事件处理
            if (!_bInitEventHandler)
            {               
                // Subscribed once per page, guarded by _bInitEventHandler, so later rebinds keep
                // the handler on the first view control's UnDoManager.
                _viewControl.UnDoManager.RestoreEvent += _pageListener.UndoRestoreEventHandler;                
                _bInitEventHandler = true;
            }
          
            //增加拖动和放下事件
            if(!_bInitDragEventHandler)
            {
                RegisterDragEvent();
                RegisterDropEvent();
                _bInitDragEventHandler = true;
            }
        }

        /// <summary>
        /// 更新选中项
        /// </summary>
        public void EditItemNode(string parent, string node, Object addnode, int OperateType)
        {
            // Applies one change reported from outside, chosen by OperateType: 1 inserts, 2
            // renames, 3 deletes, 4 sets visibility, 5 syncs check states. Any other value is
            // ignored, and nothing happens before a view control is bound. In every case parent is
            // the display name of the parent node.
            if (_viewControl == null)
            {
                return;
            }
           
            if (OperateType == 1)
            {
                // Insertion happens only when node is the empty string; node must not be null here
                // because Equals is called on it.
                if (node.Equals("")) 
                {
                    InsertModelNode(parent, addnode, -1, false);
                }
            }
            else if (OperateType == 2) 
            {
                EditNode(parent, addnode);
            }
            else if (OperateType == 3) 
            {
                DeleteNode(parent, addnode);
            }
            else if (OperateType == 4)
            {
                RefreshenNode(parent, addnode);
            }
            else if(OperateType == 5)
            {
                // An empty parent name refreshes the four fixed folders; otherwise only the named
                // folder is synchronized with item.
                if(string.IsNullOrEmpty(parent))
                {
                    UpdateModelTreeCheck();
                }
                else
                {
                    UpdateModelTreeCheck(parent, addnode);
                }
                
            }
        }

        /// <summary>
        /// 编辑节点(WPF Binding Data)
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="item"></param>
        private void EditNode(Object parent, Object item)
        {
            // Renames one direct child of the named parent. The child is matched by ID taken from
            // item, and an ID of 0 never matches. Types not listed leave the ID at 0, so nothing
            // changes.
            if (parent == null || item == null)
            {
                return;
            }

            PropertyModelItemT parentItem = null;
            PropertyModelItemT targetModelItem = null;
            if(parent is String)
            {
                String strParent = parent as String;
                parentItem = FindItemByName(null, strParent);
            }
            // A parent name not found, or a parent with no children, ends the call.
            if (parentItem == null || parentItem.Children.Count == 0)
            {
                return;
            }
            
            ulong ID = 0;
            string strName = "";
            if (item is M3DCLI.SModel)
            {
                ID = (item as M3DCLI.SModel).GetID();
                strName = (item as M3DCLI.SModel).GetName();
            }
            else if (item is M3DCLI.SAnnotation)
            {
                ID = (item as M3DCLI.SAnnotation).GetID();
                strName = (item as M3DCLI.SAnnotation).GetText();
                // Annotation names go through the parent's GetCorrectName before being shown.
                strName = parentItem.GetCorrectName(strName);
            }
            else if (item is M3DCLI.SModelView)
            {
                ID = (ulong)(item as M3DCLI.SModelView).GetID();
                strName = (item as M3DCLI.SModelView).GetName();
            }
            else if (item is SHotSpot)
            {
                ID = (item as SHotSpot).GetID();
                strName = (item as SHotSpot).GetName();
            }
            else if (item is M3DCLI.SBaseGeoData)
            {
                ID = (item as M3DCLI.SBaseGeoData).GetID();
                strName = (item as M3DCLI.SBaseGeoData).GetName();
            }

            // Only direct children are searched, and the first with a matching ID is renamed.
            foreach (PropertyModelItemT node in parentItem.Children)
            {
                if (node.SModelID == ID && ID != 0)
                {
                    targetModelItem = node;
                    break;
                }
            }

            if(targetModelItem != null)
            {
                targetModelItem.Name = strName;
            }
        }
        
        /// <summary>
        /// 删除节点(WPF Binding Data)
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="item"></param>
        private void DeleteNode(Object parent, Object item)
        {
            // Removes one direct child of the named parent by ID. Before that, it deletes any
            // animation in the current behavior action that refers to the item.
            if (parent == null || item == null)
            {
                return;
            }

            PropertyModelItemT parentItem = null;            
            if (parent is String)
            {
                String strParent = parent as String;
                parentItem = FindItemByName(null, strParent);
            }
            if (parentItem == null || parentItem.Children.Count == 0)
            {
                return;
            }

            ulong ID = 0;
            if (item is M3DCLI.SModel || item is M3DCLI.SAnnotation
                || item is M3DCLI.SMeasureDistance || item is M3DCLI.SMeasureAngle
                || item is M3DCLI.SMeasureDiametre || item is M3DCLI.SMeasureProperty || item is M3DCLI.SSectionPlane
                || item is M3DCLI.SLight || item is M3DCLI.SBaseGeoData || item is SHotSpot || item is M3DCLI.SModelView || item is M3DCLI.SPMIData)
            {
                // Lights never have an animation lookup. Section planes use "CLIP:" plus their
                // create ID with type "Normal"; annotations and measures use "PMI:" plus their
                // create ID; models use their path. Other types keep an empty ID and skip the
                // lookup.
                if(!(item is M3DCLI.SLight))
                {
                    String AnimateID = "";
                    String AnmateType = "";
                    if (item is M3DCLI.SSectionPlane)
                    {
                        AnimateID = "CLIP:" + ((M3DCLI.SSectionPlane)item).GetCreateId().ToString();
                        AnmateType = "Normal";
                    }
                    else if (item is M3DCLI.SAnnotation)
                    {
                        AnimateID = "PMI:" + ((M3DCLI.SAnnotation)item).GetCreateID().ToString();
                    }
                    else if (item is M3DCLI.SModel)
                    {
                        AnimateID = ((M3DCLI.SModel)item).GetPath();
                    }
                    else if(item is M3DCLI.SMeasureDistance || item is M3DCLI.SMeasureAngle || item is M3DCLI.SMeasureDiametre || item is M3DCLI.SMeasureProperty)
                    {
                        AnimateID = "PMI:" + ((M3DCLI.SMeasure)item).GetCreateID();
                    }
                    // The animation is looked up only when an ID was built and a current behavior
                    // action exists.
                    if (AnimateID != "" && _viewControl != null && _viewControl.AnimationAPI != null && _viewControl.AnimationAPI.GetCurBehaviorAction() != null)
                    {
                        AnimationDesignerCLI.CLISAnimation anmation = _viewControl.AnimationAPI.GetCurBehaviorAction().FindAnimation(AnimateID, AnmateType, false);
                        if(anmation != null)
                        {
                            this._viewControl.AnimationAPI.GetCurBehaviorAction().DeleteAnimation(anmation);
                            // Fires the record event after the animation is removed.
                            _viewControl.AnimationAPI.FireRecordEvent();
                        }
                    }
                }

                // Models, annotations, measures and section planes all take their ID through the
                // common SShape base.
                if (item is M3DCLI.SModel || item is M3DCLI.SAnnotation
                    || item is M3DCLI.SMeasureDistance || item is M3DCLI.SMeasureAngle
                    || item is M3DCLI.SMeasureDiametre || item is M3DCLI.SMeasureProperty || item is M3DCLI.SSectionPlane)
                {
                    ID = (item as M3DCLI.SShape).GetID();
                }
                else if (item is M3DCLI.SModelView)
                {
                    ID = (ulong)(item as M3DCLI.SModelView).GetID();
                }
                else if (item is SHotSpot)
                {
                    ID = (item as SHotSpot).GetID();
                }
                else if(item is M3DCLI.SPMIData)
                {
                    ID = (item as M3DCLI.SPMIData).GetID();
                }
                else if(item is M3DCLI.SBaseGeoData)
                {
                    ID = (item as M3DCLI.SBaseGeoData).GetID();
                }
            }
            
            foreach (PropertyModelItemT node in parentItem.Children)
            {
                if (node.SModelID == ID && ID != 0)
                {
                    // Returning right after Remove keeps the foreach from continuing over a
                    // collection that has just changed, which would throw.
                    parentItem.Children.Remove(node);
                    return;
                }
                parentItem.UpdateVisiale();
            }
        }

        /// <summary>
        /// 刷新节点(WPF Binding Data)
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="item"></param>
        private void RefreshenNode(Object parent, Object item)
        {
            // Sets the named parent's visibility from item, which must be a boxed bool, and clears
            // the selection on the parent and its direct children. As with the other by-name
            // edits, a parent with no children is skipped.
            if (parent == null || item == null)
            {
                return;
            }

            PropertyModelItemT parentItem = null;
            if (parent is String)
            {
                String strParent = parent as String;
                parentItem = FindItemByName(null, strParent);
            }
            if (parentItem == null || parentItem.Children.Count == 0)
            {
                return;
            }

            bool bVisible = (bool)item;
            parentItem.IsVisible = bVisible;
            if(parentItem.IsSelected)
            {
                parentItem.IsSelected = false;
            }
            foreach(PropertyModelItemT modelItem in parentItem.Children)
            {
                if(modelItem.IsSelected)
                {
                    modelItem.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Depth-first search by SModelID over the bound node collections. A null list starts from
        /// the tree's root ItemsSource, and ID 0 never matches. A match found inside a child's
        /// subtree is held in foundItem and returned at the start of the next iteration, or after
        /// the loop if that child was the last.
        /// </summary>
        private PropertyModelItemT FindModelItemByID(ObservableCollection<PropertyModelItemT> targetList, ulong ID)
        {
            PropertyModelItemT foundItem = null;
            if (targetList == null)
            {
                targetList = new ObservableCollection<PropertyModelItemT>();
                if (ModelTree.ItemsSource != null)
                {
                    // The root collection is taken from the default collection view, so
                    // ItemsSource is expected to be an ObservableCollection of PropertyModelItemT.
                    targetList = (ObservableCollection<PropertyModelItemT>)CollectionViewSource.GetDefaultView(ModelTree.ItemsSource)?.SourceCollection;
                }
            }
            foreach (PropertyModelItemT item in targetList)
            {
                if (foundItem != null)
                {
                    return foundItem;
                }
                if (item.SModelID == ID && ID != 0)
                {
                    return item;
                }

                if (item.Children != null && item.Children.Count > 0)
                {
                    foundItem = FindModelItemByID(item.Children, ID);
                }
            }
            return foundItem;
        }

        /// <summary>
        /// Same walk as FindModelItemByID, keyed on display Name; an empty name never matches.
        /// Nodes are checked before their children, so with duplicate names the earliest node in
        /// tree order wins. Callers pass localized folder names, so a lookup depends on the current
        /// resources.
        /// </summary>
        private PropertyModelItemT FindItemByName(ObservableCollection<PropertyModelItemT> targetList, string name)
        {
            PropertyModelItemT foundItem = null;
            if (targetList == null)
            {
                targetList = new ObservableCollection<PropertyModelItemT>();
                if (ModelTree.ItemsSource != null)
                {
                    targetList = (ObservableCollection<PropertyModelItemT>)CollectionViewSource.GetDefaultView(ModelTree.ItemsSource)?.SourceCollection;
                }
            }
            foreach (PropertyModelItemT item in targetList)
            {
                if (foundItem != null)
                {
                    return foundItem;
                }
                if (item.Name == name && !String.IsNullOrEmpty(name))
                {
                    return item;
                }

                if (item.Children != null && item.Children.Count > 0)
                {
                    foundItem = FindItemByName(item.Children, name);
                }
            }
            return foundItem;
        }


        private void SetModelIcon(PropertyModelItemT item)
        {
        }

        /// <summary>
        /// 插入节点：parent为节点名称或模型，item为热点、批注、视图、测量、剖切面、光源、PMI或几何对象
        /// </summary>
        private void InsertModelNode(Object parent, Object item, int iIndex, bool bPasting)
        {
            // Adds a child node for item under a parent found either by model ID (when parent is
            // an SModel) or by display name (when it is a string). Each supported item type gets a
            // PropertyModelItemT one level deeper than the parent; types not listed leave
            // newModelItem null and nothing is added.
            if (parent == null || item == null)
            {
                return;
            }

            PropertyModelItemT parentItem = null;
            if (parent is M3DCLI.SModel)
            {
                parentItem = FindModelItemByID(null, (parent as M3DCLI.SModel).GetID());
            }
            else if (parent is String)
            {
                parentItem = FindItemByName(null, parent as String);
            }
            if (parentItem == null)
            {
                return;
            }

            // Levels drive the menus: a child of a level-1 folder becomes level 2, which is the
            // level most menu branches in InsertMenuItem test.
            int level = parentItem.SelectedLevel + 1;
            PropertyModelItemT newModelItem = null;
            if (item is SHotSpot)
            {
                newModelItem = new PropertyModelItemT(item as SHotSpot, _viewControl, parentItem, level);
            }
            else if (item is M3DCLI.SAnnotation)
            {
                newModelItem = new PropertyModelItemT(item as M3DCLI.SAnnotation, _viewControl, parentItem, level);
            }
            else if (item is M3DCLI.SModelView)
            {
                newModelItem = new PropertyModelItemT(item as M3DCLI.SModelView, _viewControl, parentItem, level);
            }
            else if (item is M3DCLI.SMeasure)
            {
                newModelItem = new PropertyModelItemT(item as M3DCLI.SMeasure, _viewControl, parentItem, level);
            }
            else if (item is M3DCLI.SSectionPlane)
            {
                newModelItem = new PropertyModelItemT(item as M3DCLI.SSectionPlane, _viewControl, parentItem, level);
            }
            else if (item is M3DCLI.SPMIData)
            {
                newModelItem = new PropertyModelItemT(item as M3DCLI.SPMIData, _viewControl, parentItem, level);
            }
            else if (item is M3DCLI.ScanBody)
            {
                newModelItem = new PropertyModelItemT(item as M3DCLI.ScanBody, _viewControl, parentItem, level);
            }
            else if (item is M3DCLI.SLight)
            {
                newModelItem = new PropertyModelItemT(item as M3DCLI.SLight, _viewControl, parentItem, level);
            }
            else if (item is M3DCLI.SBaseGeoData)
            {
                newModelItem = new PropertyModelItemT(item as M3DCLI.SBaseGeoData, _viewControl, parentItem, level);
            }
            if (newModelItem == null)
            {
                return;
            }

            // After insertion the parent is expanded so the child can be realized, and
            // SetScrollPosition selects the new node once layout has run.
            parentItem.InsertItems(iIndex, newModelItem);
            parentItem.IsExpanded = true;
            newModelItem.UpdateVisiale();
            SetScrollPosition(newModelItem);
            SetModelIcon(parentItem);
        }

        private void InsertModelNode(M3DCLI.SModel parent, List<M3DCLI.SModel> Items)
        {
            // Looks up the tree node of parent by ID and makes it the selected item after layout.
            if (parent == null || Items == null)
            {
                return;
            }

            PropertyModelItemT node = FindModelItemByID(null, parent.GetID());
            if (node == null)
            {
                return;
            }
            SetModelIcon(node);
            SetScrollPosition(node);
        }

        private bool InsertModelNode(ObservableCollection<PropertyModelItemT> targetList, List<ItemInfo> InfoList, bool bPasting)
        {
            if (InfoList == null || InfoList.Count == 0)
            {
                return false;
            }
            if (targetList == null)
            {
                targetList = new ObservableCollection<PropertyModelItemT>();
                if (ModelTree.ItemsSource != null)
                {
                    targetList = (ObservableCollection<PropertyModelItemT>)CollectionViewSource.GetDefaultView(ModelTree.ItemsSource)?.SourceCollection;
                }
            }
            PropertyModelItemT newNode = null;
            bool breakFor = false;
            foreach (PropertyModelItemT parentNode in targetList)
            {
                for (int j = InfoList.Count - 1; j >= 0; j--)
                {
                    ItemInfo newItem = InfoList[j];
                    if (newNode != null)
                    {
                        int iIndex = newItem.Index;
                        if (iIndex >= 0 && iIndex < parentNode.Children.Count)
                        {
                            parentNode.Children.Insert(iIndex, newNode);
                        }
                        else
                        {
                            parentNode.Children.Add(newNode);
                        }
                        SetModelIcon(parentNode);
                        InfoList.Remove(newItem);
                        SetScrollPosition(newNode);
                        newNode = null;
                        if (InfoList.Count <= 0)
                        {
                            breakFor = true;
                            break;
                        }
                    }
                }

                if (breakFor)
                {
                    return true;
                }

                if (parentNode.Children != null && parentNode.Children.Count > 0)
                {
                    if (InsertModelNode(parentNode.Children, InfoList, bPasting))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 插入节点(WPF Binding Data)
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="preNode"></param>
        /// <param name="node"></param>
        private void InsertNode(TreeViewItem parentNode, TreeViewItem preNode, Object node)
        {
            // Adds a node for a hotspot, annotation, view, measure, section plane or directional
            // light directly under a given container and scrolls to it. Type checks use exact
            // runtime types, so subclasses of these types are not matched.
            PropertyModelItemT parentItem = parentNode.DataContext as PropertyModelItemT;
            if (parentItem != null)
            {
                int iIndex = -1;

                ulong ID = 0;
                int SelectLevel = parentItem.SelectedLevel;
                PropertyModelItemT newModelItem = null;
                if (node.GetType() == typeof(SHotSpot))
                {
                    SHotSpot pHotSpot = node as SHotSpot;
                    newModelItem = new PropertyModelItemT(pHotSpot, _viewControl, parentItem, SelectLevel + 1);
                    newModelItem.IsVisible = pHotSpot.IsVisible();
                    ID = pHotSpot.GetID();
                }
                else if (node.GetType() == typeof(M3DCLI.SAnnotation))
                {
                    M3DCLI.SAnnotation pAnnotation = node as M3DCLI.SAnnotation;                    
                    newModelItem = new PropertyModelItemT(pAnnotation, _viewControl, parentItem, SelectLevel + 1);
                    newModelItem.IsVisible = pAnnotation.Visible();
                    ID = pAnnotation.GetID();
                }
                else if (node.GetType() == typeof(M3DCLI.SModelView))
                {
                    M3DCLI.SModelView pModelView = node as M3DCLI.SModelView;                    
                    newModelItem = new PropertyModelItemT(pModelView, _viewControl, parentItem, SelectLevel + 1);
                    ID = (ulong)pModelView.GetID();
                    parentItem.IsSelected = false;
                    newModelItem.IsSelected = true;
                    // A new view is inserted at its position in the view manager's list and takes
                    // over the selection from its parent.
                    iIndex = _viewControl.ModelViewManager.GetViews().IndexOf(pModelView);                    
                }
                else if (node.GetType() == typeof(M3DCLI.SMeasureDistance) || node.GetType() == typeof(M3DCLI.SMeasureAngle) || node.GetType() == typeof(M3DCLI.SMeasureDiametre))
                {
                    M3DCLI.SMeasure pMeasure = node as M3DCLI.SMeasure;                    
                    newModelItem = new PropertyModelItemT(pMeasure, _viewControl, parentItem, SelectLevel+1);
                    newModelItem.IsVisible = pMeasure.Visible();
                    ID = pMeasure.GetID();
                }
                else if (node.GetType() == typeof(M3DCLI.SSectionPlane))
                {
                    newModelItem = new PropertyModelItemT(node as M3DCLI.SSectionPlane, _viewControl, parentItem, SelectLevel+1);
                }
                else if (node.GetType() == typeof(M3DCLI.SDirectionalLight))
                {
                    M3DCLI.SLight pLight = node as M3DCLI.SLight;                    
                    newModelItem = new PropertyModelItemT(pLight, _viewControl, parentItem, SelectLevel+1);
                    newModelItem.IsVisible = pLight.Visible();
                    ID = pLight.GetID();
                }

                List<PropertyModelItemT> cacheCollection = new List<PropertyModelItemT>();
                if (parentNode.ItemsSource != null)
                {
                    cacheCollection = (List<PropertyModelItemT>)CollectionViewSource.GetDefaultView(parentNode.ItemsSource)?.SourceCollection;
                    if (iIndex >= 0 && iIndex < cacheCollection.Count)
                    {
                        cacheCollection?.Insert(iIndex, newModelItem);
                    }
                    else
                    {
                        cacheCollection?.Add(newModelItem);
                    }
                }
                else
                {
                    if (iIndex >= 0 && iIndex < cacheCollection.Count)
                    {
                        cacheCollection?.Insert(iIndex, newModelItem);
                    }
                    else
                    {
                        cacheCollection?.Add(newModelItem);
                    }
                    parentNode.ItemsSource = cacheCollection;
                }
                // After the collection changes, the parent data's Children gets the node if it is
                // not already there, so the bound tree and the data model agree.
                parentNode.Items?.Refresh();

                if(parentItem.Children == null || !parentItem.Children.Contains(newModelItem))
                { 
                    parentItem.InsertItems(iIndex, newModelItem);
                }

                // Expanding and updating layout generates the child containers, so GetSelectItem
                // can find the new node by ID and bring it into view.
                parentNode.IsExpanded = true;
                parentNode.UpdateLayout();
                TreeViewItem newItem = GetSelectItem(parentNode, ID);
                newItem?.BringIntoView();
            }
        }

        /// <summary>
        /// 编辑节点(WPF Binding Data)
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="node"></param>
        private void EditNode(TreeViewItem parentNode, Object node)
        {
            // Updates an existing node from a changed object. A model's node is searched in the
            // whole tree by ID, and its name and visibility are copied. Views and hotspots are
            // matched only among direct children of parentNode.
            PropertyModelItemT parentItem = parentNode.DataContext as PropertyModelItemT;
            if (parentItem == null || parentItem.Children == null)
            {
                return;
            }
            if (node.GetType() == typeof(M3DCLI.SModel))
            {
                M3DCLI.SModel pModel = node as M3DCLI.SModel;
                PropertyModelItemT currentModelItem = GetPropertyModelItem(ModelTree, pModel.GetID());
                if(currentModelItem != null)
                {
                    String strName = pModel.GetName();
                    if(currentModelItem.Name != strName)
                    {
                        currentModelItem.Name = strName;

                    }
                    if (pModel.Visible())
                    {
                        currentModelItem.IsVisible = true;
                    }
                    else
                    {
                        currentModelItem.IsVisible = false;
                    }
                }
            }
            if (node.GetType() == typeof(M3DCLI.SAnnotation))
            {
                M3DCLI.SAnnotation pAnnotation = node as M3DCLI.SAnnotation;
                foreach (PropertyModelItemT item in parentItem.Children)
                {
                    if (item.SModelID == pAnnotation.GetID())
                    {
                        String resName = item.GetCorrectName(pAnnotation.GetText());
                        parentNode.Items?.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(M3DCLI.SModelView))
            {
                M3DCLI.SModelView pModelView = node as M3DCLI.SModelView;
                foreach (PropertyModelItemT item in parentItem.Children)
                {
                    // View IDs are long, so the stored SModelID is cast to long before comparing.
                    if ((long)item.SModelID == pModelView.GetID())
                    {
                        item.Name = pModelView.GetName();
                        parentNode.Items?.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(SHotSpot))
            {
                SHotSpot pHotSpot = node as SHotSpot;
                foreach (PropertyModelItemT item in parentItem.Children)
                {
                    if (item.SModelID == pHotSpot.GetID())
                    {
                        item.Name = pHotSpot.GetName();
                        parentNode.Items?.Refresh();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 删除节点(WPF Binding Data)
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="node"></param>
        private void DeleteNode(TreeViewItem parentNode, Object node)
        {
            // Removes the first direct child whose ID matches node. Each branch returns right
            // after Remove so the foreach does not continue over a changed collection. Type checks
            // are on exact runtime types.
            PropertyModelItemT parentItem = parentNode.DataContext as PropertyModelItemT;
            if (parentItem == null || parentItem.Children == null)
            {
                return;
            }
            if (node.GetType() == typeof(M3DCLI.SModel))
            {
                M3DCLI.SModel pModel = node as M3DCLI.SModel;
                foreach (PropertyModelItemT item in parentItem.Children)
                {
                    if (item.SModelID == pModel.GetID())
                    {
                        parentItem.Children.Remove(item);
                        parentNode.Items?.Refresh();
                        return;
                    }
                }
            }

            if (node.GetType() == typeof(M3DCLI.SAnnotation))
            {
                M3DCLI.SAnnotation PAnnotation = node as M3DCLI.SAnnotation;
                foreach (PropertyModelItemT item in parentItem.Children)
                {
                    if (item.SModelID == PAnnotation.GetID())
                    {
                        parentItem.Children.Remove(item);
                        parentNode.Items?.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(M3DCLI.SModelView))
            {
                M3DCLI.SModelView pModelView = node as M3DCLI.SModelView;
                foreach (PropertyModelItemT item in parentItem.Children)
                {
                    if ((long)item.SModelID == pModelView.GetID())
                    {
                        parentItem.Children.Remove(item);
                        parentNode.Items?.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(SHotSpot))
            {
                SHotSpot pHotSpot = node as SHotSpot;
                foreach (PropertyModelItemT item in parentItem.Children)
                {
                    if (item.SModelID == pHotSpot.GetID())
                    {
                        parentItem.Children.Remove(item);
                        parentNode.Items?.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(M3DCLI.SMeasureDistance) || node.GetType() == typeof(M3DCLI.SMeasureAngle) || node.GetType() == typeof(M3DCLI.SMeasureDiametre))
            {
                M3DCLI.SMeasure pMeasure = node as M3DCLI.SMeasure;
                foreach (PropertyModelItemT item in parentItem.Children)
                {
                    if (item.SModelID == pMeasure.GetID())
                    {
                        parentItem.Children.Remove(item);
                        parentNode.Items?.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(M3DCLI.SSectionPlane))
            {
                M3DCLI.SSectionPlane pPlane = node as M3DCLI.SSectionPlane;
                foreach (PropertyModelItemT item in parentItem.Children)
                {
                    if (item.SModelID == pPlane.GetID())
                    {
                        parentItem.Children.Remove(item);
                        // Section planes are also removed from the parent's tmpSectionCheckedList
                        // so that list no longer holds the removed node.
                        parentItem.tmpSectionCheckedList.Remove(item);
                        parentNode.Items?.Refresh();
                        return;
                    }
                }
            }

        }

        #endregion
        /// <summary>
        /// Marks the active view in bold inside both view folders and sets every other view there
        /// back to normal weight. Folders are found by localized name through GetNode, which may
        /// expand nodes during its search. Only generated containers are restyled.
        /// </summary>
        public void SetCurrentViewNode(M3DCLI.SModelView modelView)
        {
            TreeViewItem itemNode = GetNode(ModelTree, Base.Utils.ControlResource.FindString("Model_CustomView"));     
            if (itemNode != null)
            {               
                for (int i = 0; i < itemNode.Items.Count; i++)
                {
                    TreeViewItem pItem = (TreeViewItem)itemNode.ItemContainerGenerator.ContainerFromIndex(i);
                    if(pItem != null)
                    {
                        PropertyModelItemT modelItem = pItem.DataContext as PropertyModelItemT;
                        // View IDs are long, so the node's SModelID is compared after a cast.
                        if ((long)modelItem.SModelID == modelView.GetID())
                        {
                            pItem.FontWeight = FontWeights.Bold;
                        }
                        else
                        {
                            pItem.FontWeight = FontWeights.Normal;
                        }
                    }                    
                }
            }
            itemNode = GetNode(ModelTree, Base.Utils.ControlResource.FindString("Model_BaseView"));
            if (itemNode != null)
            {
                
                for (int i = 0; i < itemNode.Items.Count; i++)
                {
                    TreeViewItem pItem = (TreeViewItem)itemNode.ItemContainerGenerator.ContainerFromIndex(i);
                    if(pItem != null)
                    {
                        PropertyModelItemT modelItem = pItem.DataContext as PropertyModelItemT;
                        if ((long)modelItem.SModelID == modelView.GetID())
                        {
                            pItem.FontWeight = FontWeights.Bold;
                        }
                        else
                        {
                            pItem.FontWeight = FontWeights.Normal;
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// 获取一个节点
        /// </summary>
        /// <param name="Node"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private TreeViewItem GetNode(ItemsControl Node, String node)
        {
            // Finds a TreeViewItem by display name. All direct children are checked first, then
            // each child's subtree in turn. Collapsed children with items are expanded and laid
            // out so their containers exist. A child whose subtree has no match is collapsed
            // afterwards, even if it was expanded before the search, while the path to a match
            // stays expanded.
            TreeViewItem Item = null;
            if (Node != null)
            {
                for (int i = 0; i < Node.Items.Count; i++)
                {
                    TreeViewItem pItem = (TreeViewItem)Node.ItemContainerGenerator.ContainerFromIndex(i);
                    if(pItem != null)
                    {
                        PropertyModelItemT modelItem = pItem.DataContext as PropertyModelItemT;
                        if (modelItem != null && modelItem.Name.Equals(node))
                        {
                            Item = pItem;
                            return Item;
                        }
                    }
                }

                for (int i = 0; i < Node.Items.Count; i++)
                {
                    TreeViewItem pItem = (TreeViewItem)Node.ItemContainerGenerator.ContainerFromIndex(i);
                    if (pItem != null)
                    {
                        if (!pItem.IsExpanded)
                        {
                            if (pItem.Items.Count > 0)
                            {
                                pItem.IsExpanded = true;
                                pItem.UpdateLayout();
                            }
                        }
                    }
                    Item = GetNode(pItem, node);
                    if (Item != null)
                    {
                        return Item;
                    }
                    if(pItem != null)
                    {
                        pItem.IsExpanded = false;
                    }
                }
            }
            return Item;
        }

        /// <summary>
        /// 获取一个子节点
        /// </summary>
        /// <param name="Node"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private TreeViewItem GetChildNode(ItemsControl Node, String node)
        {
            // Checks only the direct children of Node, without expanding anything, and returns the
            // first whose name equals node.
            TreeViewItem Item = null;
            if (Node != null)
            {
                for (int i = 0; i < Node.Items.Count; i++)
                {
                    TreeViewItem pItem = (TreeViewItem)Node.ItemContainerGenerator.ContainerFromIndex(i);
                    PropertyModelItemT modelItem = pItem.DataContext as PropertyModelItemT;
                    if (modelItem != null && modelItem.Name.Equals(node))
                    {
                        Item = pItem;
                        return Item;
                    }
                }
            }
            return Item;
        }
        #region PanelListener接口
        /// <summary>
        /// 获得面板监听器
        /// </summary>
        public PanelListener GetListener()
        {
            // The page listener returned here is the same object wired to undo restore and given
            // the view control.
            return _pageListener;
        }
      

        /// <summary>
        /// 设置初始化时数据(供外部调用,除第一次加载外都会调用)
        /// </summary>
        /// <param name="viewControl"></param>
        public void SetInitData(SViewControl viewControl)
        {
            // Rebinds to a view control and rebuilds the data, like UpdatePanelData(SViewControl),
            // but subscribes no undo handler and registers no drag handlers.
            if (_listner == null)
            {
                _listner = new TeamworkListener(); ;
            }
            _viewControl = viewControl;
            _viewControl.Selector.AddListener(_listner);
            _data = new TeamworkData(_viewControl, this);
            DataContext = _data;
            _listner.assemblyViewModel = _data;         
        }

        /// <summary>
        /// 设置关闭时的数据(供外部调用,有文件关闭时调用)
        /// </summary>
        /// <param name="viewControl"></param>
        public void SetCloseData(SViewControl viewControl)
        {
            // Rebuilds the data from the given control while _viewControl keeps pointing at the
            // previously bound control.
            _data = new TeamworkData(viewControl, this);
            DataContext = _data;
        }

        public void SetScrollPosition(UInt64 ID)
        {
            // Layout runs first so containers exist for any new items; then the node with the
            // given ID is found and scrolled into view.
            ModelTree.UpdateLayout();
            TreeViewItem newItem = GetSelectItem(ModelTree, ID);
            newItem?.BringIntoView();
        }

        /// <summary>
        /// Runs at Loaded priority so the tree has generated containers for items just added before
        /// the selection moves. Selection goes through TeamworkData's TreeSelctionT rather than a
        /// container, and objects that are not PropertyModelItemT are ignored.
        /// </summary>
        public void SetScrollPosition(Object obj)
        {
            //设置选中
            Dispatcher?.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                PropertyModelItemT newItem = obj as PropertyModelItemT;
                if (newItem != null)
                {
                    _data.TreeSelctionT.MySelectedItem = newItem;
                }
            }));
        }

        public TreeViewItem GetSelectItem(ItemsControl parentContainer, UInt64 ID)
        {
            // Depth-first search over generated containers for the item whose SModelID equals ID.
            // Unlike the Find methods, there is no guard against ID 0. Collapsed branches with no
            // generated containers are not searched.
            foreach (Object item in parentContainer.Items)
            {
                TreeViewItem pTreeViewItem = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                PropertyModelItemT pPropertyModelItem = item as PropertyModelItemT;
                if (pTreeViewItem != null && pPropertyModelItem != null && pPropertyModelItem.SModelID == ID)
                {
                    return pTreeViewItem;
                }

                if (pTreeViewItem != null && pTreeViewItem.Items.Count > 0)
                {
                    TreeViewItem resultItem = GetSelectItem(pTreeViewItem, ID);
                    if (resultItem != null)
                    {
                        return resultItem;
                    }
                }
            }
            return null;
        }

        private PropertyModelItemT GetPropertyModelItem(ItemsControl parentContainer, UInt64 ID)
        {
            // Same walk as GetSelectItem but returns the data item, so an item is found only while
            // its container is generated.
            foreach (Object item in parentContainer.Items)
            {
                TreeViewItem pTreeViewItem = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                PropertyModelItemT pPropertyModelItem = item as PropertyModelItemT;
                if (pTreeViewItem != null && pPropertyModelItem != null && pPropertyModelItem.SModelID == ID)
                {
                    return pPropertyModelItem;
                }

                if (pTreeViewItem != null && pTreeViewItem.Items.Count > 0)
                {
                    PropertyModelItemT resultModelItem = GetPropertyModelItem(pTreeViewItem, ID);
                    if (resultModelItem != null)
                    {
                        return resultModelItem;
                    }
                }
            }
            return null;
        }

        public void GetData()
        {
            foreach (object item in ModelTree.Items)
            {
            }
        }

        #endregion

        /// <summary>
        /// 鼠标右键按下触发显示ContextMenu
        /// 包括：展开/折叠菜单和节点菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Builds and shows the context menu for the node under the pointer. Without a view
            // control the menu is simply hidden.
            if (_viewControl == null)
            {
                _contextMenu.Visibility = Visibility.Hidden;
                return;
            }
            List<TreeViewItem> selectedModels = new List<TreeViewItem>();
            TreeViewItem clickedItem = this.GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            // Counts the selected model nodes under the container of the clicked item, to tell a
            // single selection from a multi-selection.
            GetSelectedModelItems(this.GetParentObjectEx<TreeViewItem>(clickedItem), ref selectedModels);
            // With at most one node selected, right-clicking another node's text moves the
            // selection to it, so the menu and its command act on the clicked node.
            if (selectedModels.Count <= 1)
            {
                PropertyModelItemT selectedItem = ModelTree.SelectedItem as PropertyModelItemT;
                TextBlock pTextBlock = e.OriginalSource as TextBlock;
                if (pTextBlock != null)
                {
                    PropertyModelItemT dataItem = pTextBlock.DataContext as PropertyModelItemT;
                    if (dataItem != null && (selectedItem == null || selectedItem.SModelID != dataItem.SModelID))
                    {
                        if (selectedItem != null)
                        selectedItem.IsSelected = false;
                        dataItem.IsSelected = true;
                    }
                }
            }

            // Unlike GetParentObjectEx, this search includes the original source itself and needs
            // the exact TreeViewItem type.
            TreeViewItem item = VisualUpwardSeach<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            // In the CAT version, SModel nodes get no menu, so the menu is hidden below when it
            // stays empty.
            if (_viewControl.VersionType != VersionType.CAT)
            {
                //菜单的插入
                InsertMenuItem(item);
            }
            else
            {
                if (item != null)
                {
                    PropertyModelItemT model = item.DataContext as PropertyModelItemT;
                    if (model != null && !model.SMark.Equals("SModel"))
                    {
                        //菜单的插入
                        InsertMenuItem(item);
                    }
                }
            }

            if (item != null)
            {
                _contextMenu.PlacementTarget = item;
                _contextMenu.Placement = PlacementMode.MousePoint;
                _contextMenu.IsOpen = true;
            }
            // An empty menu is closed and hidden, so clicks on blank space or unsupported nodes
            // show nothing.
            if (_contextMenu.Items.Count >= 1)
            {
                _contextMenu.Visibility = Visibility.Visible;
            }
            else
            {
                _contextMenu.Visibility = Visibility.Hidden;
                _contextMenu.IsOpen = false;
            }
            
            // Stored last, so ModelContextMenuManager commands act on this node until the next
            // right-click.
            _curSelectedItem = item;
        }

        private void OnMouseRightButtonUp(object sender, MouseEventArgs e)
        {
            // Marks the event handled, which suppresses further handling, unless the clicked
            // node's IsContextMenuShow allows the menu. Clicks outside a node's TextBlock are
            // always handled.
            TextBlock pTextBlock = e.OriginalSource as TextBlock;
            if (pTextBlock != null)
            {
                PropertyModelItemT node = pTextBlock.DataContext as PropertyModelItemT;
                if (node != null)
                {
                    if (!node.IsContextMenuShow)
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = false;
                    }
                    return;
                }
            }
            e.Handled = true;
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PropertyModelItemT selectItem = null;

            // SelectedItem is normally the data item; the TreeViewItem branch covers containers
            // placed in the tree directly.
            TreeViewItem selectTreeItem = ModelTree.SelectedItem as TreeViewItem;
            if (selectTreeItem != null)
            {
                selectItem = selectTreeItem.DataContext as PropertyModelItemT;
            }
            else
            {
                selectItem = ModelTree.SelectedItem as PropertyModelItemT;
            }
           
            // Only view nodes react: ChangeView switches the viewer and SetCurrentViewNode bolds
            // that view in the folders. The event is always marked handled, so double-click expand
            // and collapse is suppressed.
            if (selectItem != null && selectItem.ModelView != null)
            {
                Dictionary<string, object> paramDic = new Dictionary<string, object>();
                paramDic.Add("CurrentSModelView", selectItem.ModelView);
                PluginManager.GetInstance().ExecuteCmd("ChangeView", paramDic);
                SetCurrentViewNode(selectItem.ModelView);
            }
            e.Handled = true;
        }

        public void RenameTreeViewItem()
        {
            TreeViewItem pItem = null;
            // Takes the first selected generated node in tree order, not CurItem.
            GetFirstSelectedItem(ModelTree, ref pItem);
            if (pItem == null)
            {
                return;
            }

            bool bCanUse = false;
            PropertyModelItemT item = pItem.DataContext as PropertyModelItemT;
            if (item == null)
            {
                return;
            }
            // Only CustomView, SModel and BaseGeoGroup nodes can enter rename mode.
            switch (item.Mark)
            {
                case "CustomView":
                    bCanUse = true;
                    break;
                case "SModel":
                    bCanUse = true;
                    break;
                case "BaseGeoGroup":
                    bCanUse = true;
                    break;
                default:
                    break;
            }
            if (!bCanUse)
            {
                return;
            }

            // The item template is expected to contain a TextBox and a TextBlock; FindVisualChild
            // returns the first of each in depth-first order.
            TextBox Renametxt = this.FindVisualChild<TextBox>(pItem);
            if (Renametxt == null)
            {
                return;
            }
            TextBlock pTextBlock = this.FindVisualChild<TextBlock>(pItem);
            if (pTextBlock == null)
            {
                return;
            }
            // The box is overlaid on the text by a negative left margin equal to the text width.
            // For text 80 px wide, MinWidth becomes 80 and Margin.Left becomes -80, so the box
            // starts where the text starts and covers it.
            Renametxt.Text = pTextBlock.Text;
            Renametxt.MinWidth = pTextBlock.ActualWidth;
            Thickness thickness = Renametxt.Margin;
            thickness.Left = -pTextBlock.ActualWidth;
            Renametxt.Margin = thickness;
            Renametxt.Visibility = Visibility.Visible;
            Renametxt.Focus();
            Renametxt.SelectAll();
        }

        private void RenameTextBox_LostFous(object sender, RoutedEventArgs e)
        {
            // Commits the inline rename when the text box loses focus. The box is collapsed first,
            // whatever the outcome, and the new name is sent as a command for the node's Mark.
            TreeViewItem pItem = this.GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (pItem == null)
            {
                return;
            }

            string NewName = null;
            TextBox Renametxt = this.FindVisualChild<TextBox>(pItem);
            if (Renametxt != null)
            {
                NewName = Renametxt.Text;
                Renametxt.Visibility = Visibility.Collapsed;
            }
            else
            {
                return;
            }

            TextBlock pTextBlock = this.FindVisualChild<TextBlock>(pItem);
            if (pTextBlock == null)
            {
                return;
            }
            PropertyModelItemT model = pItem.DataContext as PropertyModelItemT;
            if (model == null)
            {
                return;
            }
            switch (model.Mark)
            {
                case "CustomView":
                    {
                        // Views are renamed through RenameView with the view object and the new
                        // text.
                        Dictionary<string, object> paramDic = new Dictionary<string, object>();
                        paramDic.Add("CurrentSModelView", model.ModelView);
                        paramDic.Add("Name", NewName);
                        PluginManager.GetInstance().ExecuteCmd("RenameView", paramDic);
                        break;
                    }
                case "BaseGeoGroup":
                    {
                        // Groups are renamed through GeoDataEdit with EditeType 2; ModelDelete
                        // uses 3 on the same command for deletion.
                        Dictionary<string, object> paramDic = new Dictionary<string, object>();
                        paramDic.Add("EditeType", 2);
                        paramDic.Add("BaseGeoData", model.BaseGeoData);
                        paramDic.Add("Name", NewName);
                        PluginManager.GetInstance().ExecuteCmd("GeoDataEdit", paramDic);
                        break;
                    }                    
                default:
                    break;
            }
        }

        private void GetFirstSelectedItem(ItemsControl node, ref TreeViewItem firstSelectedItem)
        {
            // Depth-first search over generated containers; the first node with IsSelected set
            // wins, and the break stops both the loop and the callers above it.
            if (node == null)
            {
                return;
            }
            for (int i = 0; i < node.Items.Count; i++)
            {
                TreeViewItem pItem = (TreeViewItem)node.ItemContainerGenerator.ContainerFromIndex(i);
                if(pItem != null)
                {
                    PropertyModelItemT modelItem = pItem.DataContext as PropertyModelItemT;
                    if (modelItem != null)
                    {
                        if (modelItem.IsSelected)
                        {
                            firstSelectedItem = pItem;
                            break;
                        }
                    }
                    GetFirstSelectedItem(pItem, ref firstSelectedItem);
                    if (firstSelectedItem != null)
                    {
                        break;
                    }
                }
            }
        }

        #region 辅助函数
        private childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            // Depth-first: each child is tested and, if it does not match, its own descendants are
            // searched before the next sibling, so the first match in that order is returned.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    return (childItem)child;
                }
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return null;
        }

        private TreeViewItem GetParentObjectEx<TreeViewItem>(DependencyObject obj) where TreeViewItem : FrameworkElement
        {
            // Walks up from the parent of obj, never from obj itself, and returns the nearest
            // ancestor assignable to the type parameter, or null.
            if (obj == null)
            {
                return null;
            }

            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                if (parent is TreeViewItem)
                {
                    return (TreeViewItem)parent;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        /// <summary>
        /// 替换子模型
        /// </summary>
        /// <param name="parentID"></param>
        /// <param name="models"></param>
        public void ReplaceChildrenHandler(UInt64 parentID, List<M3DCLI.SModel> models)
        {
            // Removes the tree nodes of the parent model's current children by ID, then hands the
            // parent and the new model list to InsertModelNode. An unknown parent ID ends the
            // call.
            M3DCLI.SModel pParentModel = ViewControl.NativeShapeManager.GetShape(parentID) as M3DCLI.SModel;
            if (pParentModel == null)
            {
                return;
            }

            ArrayList pChildModelList = pParentModel.GetChildren();
            if (pChildModelList != null && pChildModelList.Count > 0)
            {
                List<UInt64> childIDList = new List<UInt64>();
                //删除子模型
                foreach (M3DCLI.SModel pModel in pChildModelList)
                {
                    if (pModel != null)
                    {
                        childIDList.Add(pModel.GetID());
                    }
                }
                // DeleteItem removes entries from childIDList as it finds them, which is why a
                // fresh list is built here.
                DeleteItem(null, childIDList);
            }

            //插入新模型
            InsertModelNode(pParentModel, models);
        }

        /// <summary>
        /// 替换模型之前的相应响应函数
        /// </summary>
        /// <param name="modelID"></param>
        public void BeforeReplaceModelHandler(UInt64 modelID)
        {      
            //删除模型节点
            List<UInt64> modelIDList = new List<UInt64>();
            // The node of the model about to be replaced is removed; AfterReplaceModelHandler adds
            // the replacement back at its index under its parent.
            modelIDList.Add(modelID);        
            DeleteItem(null, modelIDList);
        }

        /// <summary>
        /// 获取模型及其子模型的路径
        /// </summary>
        /// <param name="model"></param>
        /// <param name="childPaths"></param>
        private void GetChildPath(M3DCLI.SModel model, ref List<string> childPaths)
        {
            // Collects the path of model and of every descendant in pre-order; for A with children
            // B and C, where C has child D, the list becomes A, B, C, D.
            if(model == null)
            {
                return;
            }

            childPaths.Add(model.GetPath());
            ArrayList childModels = model.GetChildren();
            if(childModels == null)
            {
                return;
            }
            for(int i=0; i<childModels.Count; i++)
            {
                M3DCLI.SModel childModel = childModels[i] as M3DCLI.SModel;
                if(childModel != null)
                {
                    GetChildPath(childModel, ref childPaths);
                }
            }
        }

        /// <summary>
        /// 替换模型之后的响应函数
        /// </summary>
        /// <param name="modelID"></param>
        public void AfterReplaceModelHandler(UInt64 modelID)
        {
            // Re-adds the replaced model's node at the model's index within its parent. A model
            // without a parent yields an empty list, for which InsertModelNode returns at once.
            List<ItemInfo> infoList = new List<ItemInfo>();
            M3DCLI.SModel pModel = ViewControl.NativeShapeManager.GetShape(modelID) as M3DCLI.SModel;
            if(pModel != null)
            {
                if (pModel.GetParent() != null)
                {
                    ItemInfo info = new ItemInfo(pModel, pModel.GetParent().GetIndex(pModel));
                    infoList.Add(info);
                }
            }
            InsertModelNode(null, infoList, false);
        }

        /// <summary>
        /// 删除替换前存在但替换后没有的模型节点
        /// </summary>
        /// <param name="beforeReplaced"></param>
        /// <param name="afterReplaced"></param>
        private void DeleteExtraModel(ref List<string> beforeReplaced, ref List<string> afterReplaced)
        {
            // Every path present before a replace and absent after it has its child, PMI and
            // hotspot nodes removed. Each path is compared against the whole after-list; for
            // before [a, b] and after [a], only b is handled.
            if(beforeReplaced.Count <= 0)
            {
                return;
            }
            for(int i=0; i<beforeReplaced.Count; i++)
            {
                string path = beforeReplaced[i];
                bool found = false;
                for(int j=0; j<afterReplaced.Count; j++)
                {
                    string item = afterReplaced[j];
                    if(path == item)
                    {
                        found = true;
                        break;
                    }
                }
                if(!found)
                {
                    //删除子模型节点
                    this.DeleteChild(path);
                    //删除PMI节点
                    this.DeletePMI(path);
                    //删除批注/测量/截面/视图/热点节点
                    this.DeleteHotspot(path);                    
                }
            }
        }

        public void BeforeMoveModelHandler(List<UInt64> modelPaths)
        {

        }

        /// <summary>
        /// 移动模型之后响应函数
        /// </summary>
        /// <param name="modelIDs"></param>
        public void AfterMoveModelHandler(List<UInt64> modelIDs)
        {
            //删除模型节点
            List<UInt64> delModelIDList = new List<UInt64>();
            // The IDs are copied because DeleteItem consumes the list it is given, which leaves
            // the caller's list intact.
            foreach(UInt64 id in modelIDs)
            {
                delModelIDList.Add(id);
            }

            // Insert positions are read from the models' new parents before the old nodes are
            // deleted. Models without a parent are deleted from the tree but not re-added.
            List<ItemInfo> infoList = new List<ItemInfo>();
            foreach (UInt64 modelPath in delModelIDList)
            {
                M3DCLI.SModel pModel = ViewControl.NativeShapeManager.GetShape(modelPath) as M3DCLI.SModel;
                if(pModel != null)
                {
                    ItemInfo info = new ItemInfo(pModel, -1);
                    if(pModel.GetParent() != null)
                    {
                        info.Index = pModel.GetParent().GetIndex(pModel);
                        infoList.Add(info);
                    }                    
                }
            }
            DeleteItem(null, delModelIDList);
            //插入模型节点
            InsertModelNode(null, infoList, false);
        }

        private bool DeleteModelItem(TreeViewItem item, string strModelPath, string strParentPath)
        {
            return false;
        }

        /// <summary>
        /// 粘贴模型之后响应函数
        /// </summary>
        /// <param name="modelIDs"></param>
        public void PasteModelHandler(List<UInt64> modelIDs)
        {
            // Pasted models are queued with index -1; unknown IDs are skipped.
            List<ItemInfo> infoList = new List<ItemInfo>();
            foreach(UInt64 id in modelIDs)
            {
                M3DCLI.SModel pModel = ViewControl.NativeShapeManager.GetShape(id) as M3DCLI.SModel;
                if(pModel != null)
                {
                    ItemInfo info = new ItemInfo(pModel, -1);
                    infoList.Add(info);
                }
            }
            InsertModelNode(null, infoList, false);
        }

        /// <summary>
        /// 插入模型之后的响应过程
        /// </summary>
        /// <param name="iIndex"></param>
        /// <param name="modelId"></param>
        private void InsertModelHandler(int iIndex, UInt64 modelId)
        {
            //插入一个模型
            InsertModel(iIndex, modelId, false);
           
        }

        /// <summary>
        /// 插入模型
        /// </summary>
        /// <param name="iIndex"></param>
        /// <param name="modelId"></param>
        /// <param name="bPasting"></param>
        private void InsertModel(int iIndex, UInt64 modelId, bool bPasting)
        {
            // Top-level models, which have no parent, are not inserted.
            M3DCLI.SModel pModel = ViewControl.NativeShapeManager.GetShape(modelId) as M3DCLI.SModel;
            if (pModel != null && pModel.GetParent() != null)
            {
                M3DCLI.SModel parentModel = pModel.GetParent();
                InsertModelNode(parentModel, pModel, iIndex, bPasting);
            }
        }
    
        private TreeViewItem GetTreeViewItemByModelPath_H(TreeViewItem viewItem, string strModelPath)
        {
            TreeViewItem item = null;
            if (viewItem == null)
            {
                return item;
            }

            bool bNeedCollspase = false;
            if (!viewItem.IsExpanded)
            {
                if (viewItem.Items.Count > 0)
                {
                    viewItem.IsExpanded = true;
                    viewItem.UpdateLayout();
                    bNeedCollspase = true;
                }
            }

            for (int i = 0; i < viewItem.Items.Count; i++)
            {
                TreeViewItem pItem = (TreeViewItem)viewItem.ItemContainerGenerator.ContainerFromIndex(i);
                if(pItem != null)
                {
                    PropertyModelItemT modelItem = pItem.DataContext as PropertyModelItemT;
                }
            }

            for (int i = 0; i < viewItem.Items.Count; i++)
            {
                TreeViewItem pItem = (TreeViewItem)viewItem.ItemContainerGenerator.ContainerFromIndex(i);
                if (pItem != null)
                {
                    item = GetTreeViewItemByModelPath_H(pItem, strModelPath);
                    if (item != null)
                    {
                        break;
                    }

                    if (bNeedCollspase)
                    {
                        viewItem.IsExpanded = false;
                    }
                }
            }

            return item;
        }

        private TreeViewItem GetTreeViewItemByModelPath(TreeViewItem viewItem, string strModelPath)
        {
            TreeViewItem item = null;
            if (viewItem == null)
            {
                return item;
            }

            PropertyModelItemT modelItem = viewItem.DataContext as PropertyModelItemT;

            bool bNeedCollspase = false;
            if (!viewItem.IsExpanded)
            {
                if (viewItem.Items.Count > 0)
                {
                    viewItem.IsExpanded = true;
                    viewItem.UpdateLayout();
                    bNeedCollspase = true;
                }
            }

            for (int i = 0; i < viewItem.Items.Count; i++)
            {
                TreeViewItem pItem = (TreeViewItem)viewItem.ItemContainerGenerator.ContainerFromIndex(i);
                if (pItem != null)
                {
                    item = GetTreeViewItemByModelPath(pItem, strModelPath);
                    if (item != null)
                    {
                        break;
                    }

                    if (bNeedCollspase)
                    {
                        viewItem.IsExpanded = false;
                    }
                }
            }

            return item;
        }

        private M3DCLI.SModel GetModelByPath(string strPath)
        {
            // Resolves a path by searching from the viewer's top model; it returns null when no
            // control or top model exists.
            M3DCLI.SModel pModel = null;
            if (_viewControl == null)
            {
                return pModel;
            }
            M3DCLI.SModel mainModel = _viewControl.GetTopModel();
            if (mainModel == null)
            {
                return pModel;
            }

            pModel= GetModelByPath(mainModel, strPath);
            return pModel;
        }

        private M3DCLI.SModel GetModelByPath(M3DCLI.SModel model, string strPath)
        {
            // Pre-order search by path; the model itself is checked before its children, and the
            // first match stops the walk.
            M3DCLI.SModel pModel = null;
            if (model == null)
            {
                return pModel;
            }
            if (model.GetPath() == strPath)
            {
                pModel = model;
                return pModel;
            }

            ArrayList childModels = model.GetChildren();
            if (childModels == null)
            {
                return pModel;
            }

            for (int i = 0; i < childModels.Count; i++)
            {
                M3DCLI.SModel childModel = (M3DCLI.SModel)childModels[i];
                if (childModel != null)
                {
                    pModel = GetModelByPath(childModel, strPath);
                    if (pModel != null)
                    {
                        break;
                    }
                }
            }

            return pModel;
        }

        private void DeleteModelHandler(List<ulong> modelIDs)
        {
            //删除模型及与模型关联的其他项
            List<UInt64> delModelIDList = new List<UInt64>();
            // Copied so DeleteItem can consume the list without changing the caller's list.
            foreach (UInt64 modelID in modelIDs)
            {
                delModelIDList.Add(modelID);
            }
            DeleteModel(delModelIDList);
        }

        private void DeleteModel(List<UInt64> modelIDs)
        {
            DeleteItem(null, modelIDs);
        }

        /// <summary>
        /// 递归遍历删除树控件中的节点
        /// </summary>
        /// <param name="Items"></param>
        /// <param name="modelIDs"></param>
        private void DeleteItem(ObservableCollection<PropertyModelItemT> Items, List<UInt64> modelIDs)
        {
            // Removes every node whose SModelID is in modelIDs, anywhere in the tree. A null Items
            // starts from the root ItemsSource. Each removed ID is also taken out of modelIDs, so
            // the walk stops once all are found and a duplicated ID removes only one node. A
            // removed node's subtree is not searched.
            if (Items == null)
            {
                Items = new ObservableCollection<PropertyModelItemT>();
                Items = (ObservableCollection<PropertyModelItemT>)CollectionViewSource.GetDefaultView(ModelTree.ItemsSource)?.SourceCollection;
            }
            //反向迭代操作列表
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                PropertyModelItemT item = Items[i];
                if (modelIDs.Count == 0)
                {
                    return;
                }
                if (modelIDs.Contains(item.SModelID))
                {
                    modelIDs.Remove(item.SModelID);
                    Items.Remove(item);
                    continue;
                }
                else
                {
                    if (Items[i].Children != null && Items[i].Children.Count > 0)
                    {
                        DeleteItem(item.Children, modelIDs);
                    }
                }
            }
        }

        /// <summary>
        /// 删除模型引用的其他项
        /// 包括模型的子模型、PMI、热点、测量、截面、相机等
        /// </summary>
        /// <param name="model"></param>
        private void DeleteModelRelation(M3DCLI.SModel model)
        {
            if(model == null)
            {
                return;
            }

            // Cleans up everything tied to model through its path: descendants, PMI and
            // hotspot-type nodes.
            string modelPath = model.GetPath();
            //删除模型的子模型
            DeleteChild(modelPath);
            //删除模型关联的PMI
            DeletePMI(modelPath);
            //删除模型关联的热点/测量/截面/相机
            DeleteHotspot(modelPath);
        }

        /// <summary>
        /// 删除子模型
        /// </summary>
        /// <param name="strModelPath"></param>
        private void DeleteChild(string strModelPath)
        {
            //获得树控件子模型集合,删除子模型
            M3DCLI.SModel pMainModel = _viewControl.GetTopModel();
            if (pMainModel == null)
            {
                return;
            }
            //根据路径匹配需要删除的模型
            M3DCLI.SModel pModel = FindModelByPath(strModelPath, pMainModel);
            if (pModel == null)
            {
                return;
            }
            ArrayList childModels = pModel.GetChildren();
            if (childModels != null)
            {
                foreach (M3DCLI.SModel pModel_2 in childModels)
                {
                    if (pModel_2 != null)
                    {
                        this.DeleteChild(pModel_2);
                    }
                }
            }
        }

        /// <summary>
        /// 删除模型及其子模型
        /// </summary>
        /// <param name="model"></param>
        private void DeleteChild(M3DCLI.SModel model)
        {
            // Post-order: descendants are handled before the model's own PMI and hotspot cleanup.
            if (model == null)
            {
                return;
            }
            ArrayList pModelChildList = model.GetChildren();
            if (pModelChildList != null)
            {
                foreach (M3DCLI.SModel pModel in pModelChildList)
                {
                    if (pModel != null)
                    {
                        this.DeleteChild(pModel);
                    }
                }
            }
            string strModelPath = model.GetPath();
            this.DeletePMI(strModelPath);
            this.DeleteHotspot(strModelPath);
        }

        /// <summary>
        /// 根据路径寻找模型
        /// </summary>
        /// <returns></returns>
        private M3DCLI.SModel FindModelByPath(string strModelPath, M3DCLI.SModel model)
        {
            // Pre-order search by path from model; a node with no children ends its branch.
            M3DCLI.SModel pModel = null;
            if (model == null)
            {
                return pModel;
            }
            if (model.GetPath() == strModelPath)
            {
                return model;
            }

            ArrayList childList = model.GetChildren();
            if (childList == null || childList.Count <= 0)
            {
                return pModel;
            }

            foreach (M3DCLI.SModel pChildModel in childList)
            {
                if (pChildModel != null)
                {
                    pModel = FindModelByPath(strModelPath, pChildModel);
                    if (pModel != null)
                    {
                        break;
                    }
                }
            }
            return pModel;
        }

        private void DeletePMI(string strModelPath)
        {
        }

        private void DeleteHotspot(string strModelPath)
        {
            if (_viewControl != null)
            {
                SHotSpotManager pHotspotManage = _viewControl.SHotSpotManager;
            }
        }

        #region 功能菜单

        /// <summary>
        /// 更新选中节点的选中状态
        /// </summary>
        public void UpdateModelTreeCheck()
        {
            // Synchronizes the four fixed folders, found by localized name, with the current
            // visibility in the viewer.
            UpdateModelTreeCheck(Base.Utils.ControlResource.FindString("Model_PMI"), null);
            UpdateModelTreeCheck(Base.Utils.ControlResource.FindString("Model_Note"), null);
            UpdateModelTreeCheck(Base.Utils.ControlResource.FindString("Model_Annotation"), null);
            UpdateModelTreeCheck(Base.Utils.ControlResource.FindString("Model_Measure"), null);
        }

        /// <summary>
        /// 只更新对应item模型的显示状态
        /// </summary>
        public void UpdateModelTreeCheck(object parent, Object item)
        {            
            // Copies visibility from the viewer into tree nodes under the named folder. An item
            // updates only the direct child with the same ID; a null item refreshes the whole
            // folder recursively. UpdateVisible is set on the data for the span of these writes
            // and cleared afterwards.
            PropertyModelItemT parentItem = null;
            if (parent is String)
            {
                String strParent = parent as String;
                if(string.IsNullOrEmpty(strParent))
                {
                    return;
                }
                parentItem = FindItemByName(null, strParent);
            }
            if (parentItem == null || parentItem.Children.Count == 0)
            {
                return;
            }
            _data.UpdateVisible = true;
            if(item != null)
            {
                // Annotations and PMI are matched on exact type; any SMeasure subtype is accepted.
                // Each loop stops at the first child with a matching ID.
                if(item.GetType() == typeof(M3DCLI.SAnnotation))
                {
                    M3DCLI.SAnnotation pAnnotation = item as M3DCLI.SAnnotation;
                    foreach (PropertyModelItemT pmiItem in parentItem.Children)
                    {
                        if(pmiItem.Annotation.GetID() == pAnnotation.GetID())
                        {
                            pmiItem.IsVisible = pAnnotation.Visible();
                            break;
                        }
                    }
                }
                else if(item is M3DCLI.SMeasure)
                {
                    M3DCLI.SMeasure pMeasure = item as M3DCLI.SMeasure;
                    foreach (PropertyModelItemT pmiItem in parentItem.Children)
                    {
                        if (pmiItem.Measure.GetID() == pMeasure.GetID())
                        {
                            pmiItem.IsVisible = pMeasure.Visible();
                            break;
                        }
                    }
                }
                else if(item.GetType() == typeof(M3DCLI.SPMIData))
                {
                    M3DCLI.SPMIData pPMI = item as M3DCLI.SPMIData;
                    foreach (PropertyModelItemT pmiItem in parentItem.Children)
                    {
                        if (pmiItem.PMI.GetID() == pPMI.GetID())
                        {
                            pmiItem.IsVisible = pPMI.Visible();
                            break;
                        }
                    }
                }
            }
            else
            {
                UpdateModelItemCheck(parentItem);                
            }
            _data.UpdateVisible = false;
        }

        private void UpdateModelItemCheck(PropertyModelItemT modelItem)
        {
            // Post-order: children are refreshed first. A node takes its visibility from whichever
            // of Annotation, Measure and PMI it holds; if it holds several, the PMI value, set
            // last, wins.
            if(modelItem == null)
            {
                return;
            }
            for(int i=0; i<modelItem.Children.Count; i++)
            {
                PropertyModelItemT childItem = modelItem.Children[i];
                if(childItem != null)
                {
                    this.UpdateModelItemCheck(childItem);
                }
            }

            if(modelItem.Annotation != null)
            {
                modelItem.IsVisible = modelItem.Annotation.Visible();
            }
            if(modelItem.Measure != null)
            {
                modelItem.IsVisible = modelItem.Measure.Visible();
            }
            if(modelItem.PMI != null)
            {
                modelItem.IsVisible = modelItem.PMI.Visible();
            }
        }

        private TreeViewItem FindModelTreeRoot(string strNodeName)
        {
            // Returns the first generated top-level node whose Mark equals the given string, or
            // null.
            TreeViewItem pSelectItem = null;
            for (int k = 0; k < ModelTree.Items.Count; k++)
            {
                TreeViewItem pRootItem = (TreeViewItem)ModelTree.ItemContainerGenerator.ContainerFromIndex(k);
                if(pRootItem != null)
                {
                    PropertyModelItemT modelItem = pRootItem.DataContext as PropertyModelItemT;
                    if (modelItem != null && modelItem.Mark == strNodeName)
                    {
                        pSelectItem = pRootItem;
                        break;
                    }
                }
            }
            return pSelectItem;
        }

        #endregion

        private void searchItem_Click(object sender, RoutedEventArgs e)
        {
            // Implements find-next. With a node selected, the flag starts false so the search
            // skips matches until it passes that node, then returns the next one. The viewer
            // selection is cleared first.
            _bfindSelectItem = true;
            PropertyModelItemT selectItem = null;
            if (ModelTree.SelectedItem != null)
            {
                selectItem = ModelTree.SelectedItem as PropertyModelItemT;
                if (selectItem != null)
                {
                    _bfindSelectItem = false;
                    selectItem.IsSelected = false;                   
                }
            }
            if(_viewControl != null)
            {
                _viewControl.Selector.Clear();
            }
            // Invoke runs the search synchronously on the UI thread.
            Dispatcher.Invoke(new Action(() =>
            {
                TreeViewItem item = GetSearchItem(ModelTree, selectItem, searchText.Text);
                if (item == null)
                {
                    // A second pass wraps around: if the first pass passed the selection without a
                    // later match, the flag is now true and the search restarts from the top. For
                    // matches X and Z with Z selected, pass one returns nothing and pass two
                    // returns X.
                    if(selectItem != null)
                    {
                        item = GetSearchItem(ModelTree, selectItem, searchText.Text);
                    }
                }
                if (item != null)
                {
                    selectItem = item.DataContext as PropertyModelItemT;
                    if (selectItem != null)
                    {
                        selectItem.IsSelected = true;
                    }
                    // Both the data item and its container are selected so the binding and the
                    // visual state agree.
                    item.IsSelected = true;
                    item.BringIntoView();
                }
                else
                {
                    ModelTree.UpdateLayout();
                }
            }));
        }
        /// <summary>
        /// 递归查找控件树中的节点
        /// </summary>
        /// <param name="parentContainer"></param>
        /// <param name="selectItem"></param>
        /// <param name="searchValue"></param>
        /// <returns></returns>
        private TreeViewItem GetSearchItem(ItemsControl parentContainer, PropertyModelItemT selectItem, string searchValue)
        {
            // Visits nodes in pre-order, expanding each one so its children have containers. A
            // match is a substring test on Name, using IndexOf, which is case-sensitive and
            // culture-sensitive. A subtree without a match gets its original expansion restored;
            // nodes on the path to a match stay expanded. An empty search text finds nothing.
            if (string.IsNullOrEmpty(searchValue))
            {
                return null;
            }
            foreach (Object item in parentContainer.Items)
            {
                TreeViewItem pTreeViewItem = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                PropertyModelItemT pPropertyModelItem = item as PropertyModelItemT;
                bool isExpanded = false;
                if (pTreeViewItem != null && pPropertyModelItem != null)
                {
                    isExpanded = pPropertyModelItem.IsExpanded;
                    if (!isExpanded)
                    {
                        pPropertyModelItem.IsExpanded = true;
                        pTreeViewItem.UpdateLayout();
                    }
                    // The match test comes before the selection test, so the selected node itself
                    // is never returned while skipping; reaching it only turns matching back on
                    // for the nodes after it.
                    if (_bfindSelectItem && pPropertyModelItem.Name.IndexOf(searchValue) > -1)
                    {
                        return pTreeViewItem;
                    } else if(selectItem != null && !_bfindSelectItem)
                    {
                        if (pPropertyModelItem.SModelID == selectItem.SModelID && pPropertyModelItem.Name == selectItem.Name)
                        {
                            _bfindSelectItem = true;
                        }
                    }
                }

                if (pTreeViewItem != null && pTreeViewItem.Items.Count > 0)
                {
                    TreeViewItem resultItem = GetSearchItem(pTreeViewItem, selectItem, searchValue);
                    if (resultItem != null)
                    {
                        return resultItem;
                    }
                    pPropertyModelItem.IsExpanded = isExpanded;
                }
            }
            return null;
        }

        private void unExpanded_Click(object sender, RoutedEventArgs e)
        {
            // Collapses every node, starting from the data's top-level nodes, by setting
            // IsExpanded on the data items rather than on containers.
            TeamworkData modelTreeT = ModelTree.DataContext as TeamworkData;
            if (modelTreeT == null)
            {
                return;
            }
            if (modelTreeT.FirstGeneration == null)
            {
                return;
            }
            foreach (PropertyModelItemT model in modelTreeT.FirstGeneration)
            {
                SetIsExpanded(model, false);
            }
        }

        private void SetIsExpanded(PropertyModelItemT model, bool value)
        {
            // Writes only when the value differs, then recurses into all children.
            if (model.IsExpanded != value)
            {
                model.IsExpanded = value;
            }
            if (model.Children != null && model.Children.Count > 0)
            {
                foreach (PropertyModelItemT model_2 in model.Children)
                {
                    SetIsExpanded(model_2, value);
                }
            }
        }

        private void expanded_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of unExpanded_Click: expands every node in the data tree.
            TeamworkData modelTreeT = ModelTree.DataContext as TeamworkData;
            if (modelTreeT == null)
            {
                return;
            }
            if (modelTreeT.FirstGeneration == null)
            {
                return;
            }
            foreach (PropertyModelItemT model in modelTreeT.FirstGeneration)
            {
                SetIsExpanded(model, true);
            }
        }

        /// <summary>
        /// 插入菜单选项
        /// </summary>
        /// <param name="treeItem"></param>
        private void InsertMenuItem(TreeViewItem treeItem)
        {
            // Rebuilds the shared menu for one node; the first matching branch decides the items.
            // The view and PMI folders are recognized by their localized names. Other nodes are
            // recognized by Mark, most of them with an exact SelectedLevel, so a node at another
            // level gets no items.
            _contextMenu.Items.Clear();
            if (treeItem == null)
            {
                return;
            }
            PropertyModelItemT modelNode = treeItem.DataContext as PropertyModelItemT;
            if (modelNode == null)
            {
                return;
            }

            if (modelNode.Name != null)
            {
                // The base-view and PMI folders offer only Show PMI and Refresh.
                if (modelNode.Name.Equals(Base.Utils.ControlResource.FindString("Model_BaseView")) || modelNode.Name.Equals(Base.Utils.ControlResource.FindString("Model_PMI")))
                {
                    MenuItem menuItemShowPmi = new MenuItem();
                    menuItemShowPmi.Header = Base.Utils.ControlResource.FindString("Model_ShowPMI");
                    menuItemShowPmi.Command = MenuCommand;
                    menuItemShowPmi.CommandParameter = "Model_ShowPMI";
                    _contextMenu.Items.Add(menuItemShowPmi);

                    MenuItem menuItemRefresh = new MenuItem();
                    menuItemRefresh.Header = Base.Utils.ControlResource.FindString("Model_Refresh");
                    menuItemRefresh.Command = MenuCommand;
                    menuItemRefresh.CommandParameter = "Model_Refresh";
                    _contextMenu.Items.Add(menuItemRefresh);
                    return;
                }
            }

            if ((modelNode.Name != null) && (modelNode.Name.Equals(Base.Utils.ControlResource.FindString("Model_CustomView"))))
            {
                MenuItem menuItemAdd = new MenuItem();
                menuItemAdd.Header = Base.Utils.ControlResource.FindString("Model_Add");
                menuItemAdd.Command = MenuCommand;
                menuItemAdd.CommandParameter = "Model_Add";
                _contextMenu.Items.Add(menuItemAdd);

                MenuItem menuItemAddCamera = new MenuItem();
                menuItemAddCamera.Header = Base.Utils.ControlResource.FindString("Model_AddCamera");
                menuItemAddCamera.Command = MenuCommand;
                menuItemAddCamera.CommandParameter = "Model_AddCamera";
                _contextMenu.Items.Add(menuItemAddCamera);

                MenuItem menuItemShowPmi = new MenuItem();
                menuItemShowPmi.Header = Base.Utils.ControlResource.FindString("Model_ShowPMI");
                menuItemShowPmi.Command = MenuCommand;
                menuItemShowPmi.CommandParameter = "Model_ShowPMI";
                _contextMenu.Items.Add(menuItemShowPmi);

                MenuItem menuItemRefresh = new MenuItem();
                menuItemRefresh.Header = Base.Utils.ControlResource.FindString("Model_Refresh");
                menuItemRefresh.Command = MenuCommand;
                menuItemRefresh.CommandParameter = "Model_Refresh";
                _contextMenu.Items.Add(menuItemRefresh);
            }
            else if (modelNode.SelectedLevel > 2 && modelNode.Mark.Equals("CustomView"))
            {
                if (modelNode.ModelView != null)
                {
                    if (modelNode.ModelView.GetViewType() == M3DCLI.SModelView.VIEW_TYPE_MODELVIEW ||
                        modelNode.ModelView.GetSvlUseType() == M3DCLI.SModelViewSvlUseType.VIEW_USAGE_SV_OTHER_VIEW ||
                        modelNode.ModelView.GetSvlUseType() == M3DCLI.SModelViewSvlUseType.VIEW_USAGE_SV_USER_CLIPVIEW ||
                         modelNode.ModelView.GetSvlUseType() == M3DCLI.SModelViewSvlUseType.VIEW_USAGE_UNKNOWN ||
                         modelNode.ModelView.GetSvlUseType() == M3DCLI.SModelViewSvlUseType.VIEW_USAGE_SV_USER_VIEW||
                         modelNode.ModelView.GetSvlUseType() == M3DCLI.SModelViewSvlUseType.VIEW_USAGE_SV_BASE_VIEW ||
                         modelNode.ModelView.GetSvlUseType() == M3DCLI.SModelViewSvlUseType.VIEW_USAGE_USER_CLIPPLANE)
                    {
                        MenuItem menuItemDelete = new MenuItem();
                        menuItemDelete.Header = Base.Utils.ControlResource.FindString("Model_Delete");
                        menuItemDelete.Command = MenuCommand;
                        menuItemDelete.CommandParameter = "Model_Delete";
                        menuItemDelete.Icon = new System.Windows.Controls.Image
                        {
                            Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_delete.png"))
                        };
                        _contextMenu.Items.Add(menuItemDelete);

                        MenuItem menuItemRename = new MenuItem();
                        menuItemRename.Header = Base.Utils.ControlResource.FindString("Model_Rename");
                        menuItemRename.Command = MenuCommand;
                        menuItemRename.CommandParameter = "Model_Rename";
                        menuItemRename.Icon = new System.Windows.Controls.Image
                        {
                            Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_rename.png"))
                        };
                        _contextMenu.Items.Add(menuItemRename);

                        MenuItem menuItemUpdateView = new MenuItem();
                        menuItemUpdateView.Header = Base.Utils.ControlResource.FindString("Model_UpdateView");
                        menuItemUpdateView.Command = MenuCommand;
                        menuItemUpdateView.CommandParameter = "Model_UpdateView";
                        _contextMenu.Items.Add(menuItemUpdateView);
                    }

                    MenuItem menuItemShowPmi = new MenuItem();
                    menuItemShowPmi.Header = Base.Utils.ControlResource.FindString("Model_ShowPMI");
                    menuItemShowPmi.Command = MenuCommand;
                    menuItemShowPmi.CommandParameter = "Model_ShowPMI";
                    _contextMenu.Items.Add(menuItemShowPmi);

                    MenuItem menuItemRefresh = new MenuItem();
                    menuItemRefresh.Header = Base.Utils.ControlResource.FindString("Model_Refresh");
                    menuItemRefresh.Command = MenuCommand;
                    menuItemRefresh.CommandParameter = "Model_Refresh";
                    _contextMenu.Items.Add(menuItemRefresh);

                    MenuItem menuItemDefaultView = new MenuItem();
                    menuItemDefaultView.Header = Base.Utils.ControlResource.FindString("Model_DefaultView");
                    menuItemDefaultView.Command = MenuCommand;
                    menuItemDefaultView.CommandParameter = "Model_DefaultView";
                    _contextMenu.Items.Add(menuItemDefaultView);
                }                
            }
            else if (modelNode.SelectedLevel == 2 && modelNode.Mark.Equals("Hotspot"))
            {             
               {
                        MenuItem menuItemDelete = new MenuItem();
                        menuItemDelete.Header = Base.Utils.ControlResource.FindString("Model_Delete");
                        menuItemDelete.Command = MenuCommand;
                        menuItemDelete.CommandParameter = "Model_Delete";
                        menuItemDelete.Icon = new System.Windows.Controls.Image
                        {
                            Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_delete.png"))
                        };
                        _contextMenu.Items.Add(menuItemDelete);
                        return;
                }
            }
            else if (modelNode.SelectedLevel == 2 && modelNode.Mark.Equals("Annotation"))
            {
                MenuItem menuItemEdit = new MenuItem();
                menuItemEdit.Header = Base.Utils.ControlResource.FindString("Model_Edit");
                menuItemEdit.Command = MenuCommand;
                menuItemEdit.CommandParameter = "Model_Edit";
                menuItemEdit.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_edit.png"))
                };
                _contextMenu.Items.Add(menuItemEdit);

                MenuItem menuItemDelete = new MenuItem();
                menuItemDelete.Header = Base.Utils.ControlResource.FindString("Model_Delete");
                menuItemDelete.Command = MenuCommand;
                menuItemDelete.CommandParameter = "Model_Delete";
                menuItemDelete.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_delete.png"))
                };
                _contextMenu.Items.Add(menuItemDelete); 
            }
            else if (modelNode.SelectedLevel == 2 && modelNode.Mark.Equals("Measure"))
            {
                MenuItem menuItemDelete = new MenuItem();
                menuItemDelete.Header = Base.Utils.ControlResource.FindString("Model_Delete");
                menuItemDelete.Command = MenuCommand;
                menuItemDelete.CommandParameter = "Model_Delete";
                menuItemDelete.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_delete.png"))
                };
                _contextMenu.Items.Add(menuItemDelete); 
            }
            else if (modelNode.SelectedLevel == 3 && modelNode.Mark.Equals("CompAnnotation"))
            {
                MenuItem menuItemDelete = new MenuItem();
                menuItemDelete.Header = Base.Utils.ControlResource.FindString("Model_Delete");
                menuItemDelete.Command = MenuCommand;
                menuItemDelete.CommandParameter = "Model_Delete";
                menuItemDelete.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_delete.png"))
                };
                _contextMenu.Items.Add(menuItemDelete);
            }
            else if (modelNode.SelectedLevel == 3 && modelNode.Mark.Equals("SerialNumberAnnotation"))
            {
                MenuItem menuItemDelete = new MenuItem();
                menuItemDelete.Header = Base.Utils.ControlResource.FindString("Model_Delete");
                menuItemDelete.Command = MenuCommand;
                menuItemDelete.CommandParameter = "Model_Delete";
                menuItemDelete.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_delete.png"))
                };
                _contextMenu.Items.Add(menuItemDelete);
            }
            else if (modelNode.SelectedLevel == 2 && modelNode.Mark.Equals("SectionPlane"))
            {
                MenuItem menuItemDelete = new MenuItem();
                menuItemDelete.Header = Base.Utils.ControlResource.FindString("Model_Delete");
                menuItemDelete.Command = MenuCommand;
                menuItemDelete.CommandParameter = "Model_Delete";
                menuItemDelete.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_delete.png"))
                };
                _contextMenu.Items.Add(menuItemDelete); 
            }
            else if (modelNode.SelectedLevel == 2 && modelNode.Mark.Equals("Light"))
            {
                // Edit is offered only for directional lights, matching the check in Light_Edit;
                // Delete is always added.
                if (modelNode.Light != null && modelNode.Light is M3DCLI.SDirectionalLight)
                {
                    MenuItem menuItemEditLight = new MenuItem();
                    menuItemEditLight.Header = Base.Utils.ControlResource.FindString("Model_Edit");
                    menuItemEditLight.Command = MenuCommand;
                    menuItemEditLight.CommandParameter = "Light_Edit";
                    menuItemEditLight.Icon = new System.Windows.Controls.Image
                    {
                        Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_edit.png"))
                    };
                    _contextMenu.Items.Add(menuItemEditLight);
                }
                {
                    MenuItem menuItemDelete = new MenuItem();
                    menuItemDelete.Header = Base.Utils.ControlResource.FindString("Model_Delete");
                    menuItemDelete.Command = MenuCommand;
                    menuItemDelete.CommandParameter = "Model_Delete";
                    menuItemDelete.Icon = new System.Windows.Controls.Image
                    {
                        Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_delete.png"))
                    };
                    _contextMenu.Items.Add(menuItemDelete);
                }
            }
            else if (modelNode.SelectedLevel == 2 && modelNode.Mark.Equals("PMI"))
            {
                MenuItem menuItemDelete = new MenuItem();
                menuItemDelete.Header = Base.Utils.ControlResource.FindString("Model_Delete");
                menuItemDelete.Command = MenuCommand;
                menuItemDelete.CommandParameter = "Model_Delete";
                menuItemDelete.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_delete.png"))
                };
                _contextMenu.Items.Add(menuItemDelete);
            }
            else if(modelNode.SelectedLevel == 1 && modelNode.Mark.Equals("BaseGeoRoot"))
            {
                MenuItem menuItemNewGeoGroup = new MenuItem();
                menuItemNewGeoGroup.Header = Base.Utils.ControlResource.FindString("GeoGrounp_New");
                menuItemNewGeoGroup.Command = MenuCommand;
                menuItemNewGeoGroup.CommandParameter = "Geo_Group_New";
                _contextMenu.Items.Add(menuItemNewGeoGroup);
            }
            else if(modelNode.Mark.Equals("BaseGeoGroup"))
            {
                MenuItem menuItemNewGeoGroup = new MenuItem();
                menuItemNewGeoGroup.Header = Base.Utils.ControlResource.FindString("GeoGrounp_New");
                menuItemNewGeoGroup.Command = MenuCommand;
                menuItemNewGeoGroup.CommandParameter = "Geo_Group_New";
                _contextMenu.Items.Add(menuItemNewGeoGroup);

                MenuItem menuItemRename = new MenuItem();
                menuItemRename.Header = Base.Utils.ControlResource.FindString("Model_Rename");
                menuItemRename.Command = MenuCommand;
                menuItemRename.CommandParameter = "Model_Rename";
                menuItemRename.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_rename.png"))
                };
                _contextMenu.Items.Add(menuItemRename);

                MenuItem menuItemDelete = new MenuItem();
                menuItemDelete.Header = Base.Utils.ControlResource.FindString("Model_Delete");
                menuItemDelete.Command = MenuCommand;
                menuItemDelete.CommandParameter = "Model_Delete";
                menuItemDelete.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_delete.png"))
                };
                _contextMenu.Items.Add(menuItemDelete);
            }
            else if(modelNode.Mark.Equals("BaseGeoData"))
            {
                MenuItem menuItemEditGeoData = new MenuItem();
                menuItemEditGeoData.Header = Base.Utils.ControlResource.FindString("Model_Edit");
                menuItemEditGeoData.Command = MenuCommand;
                menuItemEditGeoData.CommandParameter = "GeoData_Edit";
                menuItemEditGeoData.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_edit.png"))
                };
                _contextMenu.Items.Add(menuItemEditGeoData);

                MenuItem menuItemMergeGeoData = new MenuItem();
                menuItemMergeGeoData.Header = Base.Utils.ControlResource.FindString("GeoGrounp_Marge");
                menuItemMergeGeoData.Command = MenuCommand;
                menuItemMergeGeoData.CommandParameter = "GeoData_Marge";
                _contextMenu.Items.Add(menuItemMergeGeoData);

                MenuItem menuItemDelete = new MenuItem();
                menuItemDelete.Header = Base.Utils.ControlResource.FindString("Model_Delete");
                menuItemDelete.Command = MenuCommand;
                menuItemDelete.CommandParameter = "Model_Delete";
                menuItemDelete.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/FileCommand;component/Images/menu_delete.png"))
                };
                _contextMenu.Items.Add(menuItemDelete);
            }
        }

        /// <summary>
        /// 向上查找父控件
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static DependencyObject VisualUpwardSeach<T>(DependencyObject source)
        {
            // Includes source itself, needs an exact type match (a subclass of T is not accepted)
            // and returns null when no ancestor matches.
            while (source != null && source.GetType() != typeof(T))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            return source;
        }

        private void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clears and closes the menu on right-button down, so the right-button up handler
            // starts from an empty menu.
            _contextMenu.Items.Clear();
            if (_contextMenu.Visibility == Visibility.Visible)
            {
                _contextMenu.Visibility = Visibility.Hidden;
                _contextMenu.IsOpen = false;
            }
        }
        private void RenameTextBox_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Accepts copy while dragging over the rename box and marks the event handled so it
            // does not bubble up to ModelTree.
            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }
        #endregion

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left click anywhere in the panel clears and closes an open context menu.
            _contextMenu.Items.Clear();
            if (_contextMenu.Visibility == Visibility.Visible)
            {
                _contextMenu.Visibility = Visibility.Hidden;
                _contextMenu.IsOpen = false;
            }
        }
    }
}
