/*
 * Shows a tree of groups and assembly nodes (PropertyModelItemG items in a GroupDataG bound as
 * DataContext) and keeps it in step with a view control's model manager and selector.
 * UpdatePanelData(viewControl) or SetInitData must run first: they store the view control, attach
 * a GroupListener and rebuild the data, and the model-manager delete and before-replace events
 * then remove or reinsert tree items by model ID. A right-button release records the item under
 * the pointer as CurItem and rebuilds one shared context menu for it. The nested
 * ModelContextMenuManager then turns the chosen entry into plugin-manager commands, mostly
 * "GroupEdit" with a parameter dictionary. The tree also supports in-place renaming through a
 * TextBox laid over the item's label, drag start with a collected selection, search and lookups by
 * ID or name, and expanding or collapsing everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using System.Windows.Threading;

using Xceed.Wpf.Toolkit.PropertyGrid;
using System.Collections.ObjectModel;

using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Base.Extern;

using M3DCLI;
using UnDoCLI;

using MIROVIA.SView.SViewExtension.Group;
using MIROVIA.SView.Base.Utils;



namespace MIROVIA.SView.Plugin.FileCommand
{
    public partial class GroupPage : UserControl, IPane
    {
        /// <summary>
        /// The tree item found under the pointer at the last right-button release, stored after the
        /// menu is built; null when the click was not inside an item. ModelContextMenuManager reads
        /// it to decide which item a menu command acts on, so it can differ from the tree's own
        /// selected item.
        /// </summary>
        public TreeViewItem CurItem
        {
            get { return _curSelectedItem; }
        }

        /// <summary>
        /// The view control handed to UpdatePanelData(viewControl) or SetInitData; it stays null
        /// until one of them has run, and most handlers return early or hide the menu while it is
        /// null.
        /// </summary>
        public SViewControl ViewControl
        {
            get { return _viewControl; }
        }

        #region define

        private bool _bInitEventHandler;
        /// <summary>
        /// Records that DeleteModelHandler is subscribed to the model manager's deleteEvent, so
        /// repeated UpdatePanelData calls subscribe only once and the finalizer knows whether to
        /// unsubscribe.
        /// </summary>
        private bool _bDeleteModelHandler;
        /// <summary>
        /// Same role as the flag above, for BeforeReplaceModelHandler on beforeReplaceEvent.
        /// </summary>
        private bool _bBeforeReplaceEventHandler;

        /// <summary>
        /// The data object bound as DataContext. Every update replaces it with a new instance, and
        /// the selector listener is then pointed at that same instance.
        /// </summary>
        private GroupDataG _data;

        /// <summary>
        /// Created lazily on the first update and reused afterwards, so the same listener object is
        /// registered with the selector each time.
        /// </summary>
        private GroupListener _listner;
        /// <summary>
        /// Returned by GetListener. Its ViewControl is set in both UpdatePanelData overloads, and
        /// its undo-restore handler is unsubscribed in the finalizer.
        /// </summary>
        private GroupPageListener _pageListener;

        private SViewControl _viewControl;
        private TreeViewItem _curSelectedItem;
        private List<string> _beforeReplacedModelPath;
        /// <summary>
        /// Tree items collected on left-button down as drag candidates. The list is handed to the
        /// drag data under "draggedItems" and cleared after a drag or on button release.
        /// </summary>
        private List<TreeViewItem> _draggedItemList;
        /// <summary>
        /// Pointer position at left-button down, relative to the tree. A later move is compared
        /// with it to decide whether a drag has started.
        /// </summary>
        private Point _startPosition;
        private Dictionary<TreeViewItem, List<TreeViewItem>> _deletingParentChildMap;

        /// <summary>
        /// Base resource URI of this component; menu icons append an image path to it and load it
        /// as an absolute URI.
        /// </summary>
        private const string Urlpath = @"pack://application:,,,/FileCommand;" + "component";//图片的路径

        /// <summary>
        /// Reset to zero whenever the tree selection changes.
        /// </summary>
        private int _mouseCount = 0;
        /// <summary>
        /// Set to true once ReNameTreeViewItem has opened the rename box.
        /// </summary>
        private bool bRenameState = false;
        /// <summary>
        /// Gate for GetSearchItem. While true, the first item whose name contains the search text
        /// is returned. While false, matches are ignored until the walk passes the previously
        /// selected item, which sets it back to true, so the search continues after the current
        /// selection.
        /// </summary>
        private bool _bfindSelectItem = true;
        #endregion

        /// <summary>
        /// The context menu is created once, empty, and attached to the tree here; its entries are
        /// filled in on each right-click by InsertMenuItem.
        /// </summary>
        public GroupPage()
        {
            InitializeComponent();
            _pageListener = new GroupPageListener(this);
            _contextMenu = new ContextMenu();
            ModelTree.ContextMenu = _contextMenu;
            _bInitEventHandler = false;
            _draggedItemList = new List<TreeViewItem>();
            _beforeReplacedModelPath = new List<string>();
            _deletingParentChildMap = new Dictionary<TreeViewItem, List<TreeViewItem>>();
        }

        /// <summary>
        /// Removes the undo-restore subscription and, when the flags show they were added, the
        /// model-manager delete and before-replace handlers.
        /// </summary>
        ~GroupPage()
        {
            if (_viewControl != null)
            {
                _viewControl.UnDoManager.RestoreEvent -= _pageListener.UndoRestoreEventHandler;
                if (_bDeleteModelHandler)
                {
                    _viewControl.ModelManager.deleteEvent -= DeleteModelHandler;
                }
            }
            if (_bBeforeReplaceEventHandler)
            {
                _viewControl.ModelManager.beforeReplaceEvent -= BeforeReplaceModelHandler;
                _bBeforeReplaceEventHandler = false;
            }
        }

        #region ContextMenu
        /// <summary>
        /// One menu instance for the whole page. It is cleared on right-button down and repopulated
        /// on right-button up for the clicked item.
        /// </summary>
        private ContextMenu _contextMenu;

        /// <summary>
        /// 右键菜单命令的管理类
        /// </summary>
        private GroupPage.ModelContextMenuManager _contextMenuManager;

        /// <summary>
        /// 右键菜单的管理类
        /// </summary>
        private GroupPage.ModelContextMenuManager ContextMenuManager
        {
            // Creates the manager on first use so that it holds a reference to this page.
            get
            {
                if (_contextMenuManager == null)
                {
                    _contextMenuManager = new GroupPage.ModelContextMenuManager(this);
                }
                return _contextMenuManager;
            }
        }

        /// <summary>
        /// 右键菜单的绑定命令
        /// </summary>
        public ICommand MenuCommand
        {
            get
            {
                // Every menu entry built in InsertMenuItem binds its Command to this; the
                // CommandParameter strings it sets are the names ExcuteCmd compares against.
                return ContextMenuManager.MenuCommand;
            }
        }

        /// <summary>
        /// 右键菜单命令的管理类
        /// </summary>
        private class ModelContextMenuManager : ContextMenuManager
        {
            /// <summary>
            /// Owning page, used to reach CurItem, the view control and the page's rename and
            /// selection helpers.
            /// </summary>
            private GroupPage _pGroupPage;

            /// <summary>
            /// 构造函数
            /// </summary>
            public ModelContextMenuManager(GroupPage pGroupPage)
            {
                // Keeps the page so that commands can act on the item under the last right-click.
                _pGroupPage = pGroupPage;
            }

            /// <summary>
            /// 右键菜单链接的命令
            /// </summary>
            protected override void ExcuteCmd(string commandName)
            {
                // Without an owning page no command can resolve its target, so the call does
                // nothing.
                if (_pGroupPage == null)
                {
                    return;
                }

                // Plain model commands go straight to the plugin manager under the same name
                // without the underscore, so Model_SaveAs runs ModelSaveAs and Model_Copy runs
                // ModelCopy.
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
                    // Deleting is handled here rather than forwarded directly, because the command
                    // sent depends on the Mark of the clicked item.
                    ModelDelete();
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
                    // Turns on the visibility of every PMI in the view at once, whatever item was
                    // clicked.
                    _pGroupPage.ViewControl.SetAllPMISVisible(true);
                }
                else if (commandName == "Model_Refresh")
                {
                    // Rebuilds the tree data from the current view control; nothing happens while
                    // no view control is set.
                    _pGroupPage?.UpdatePanelData();
                }
                else if (commandName == "Model_Edit")
                {
                    ModelEdit();
                }
                else if (commandName == "Model_Add" || commandName == "Model_AddCamera")
                {
                }
                else if (commandName == "Model_UpdateView")
                {
                    PropertyModelItemG modelItem = this.GetSelectedModelItem();
                    if(modelItem == null)
                    {
                        return;
                    }
                }
                else if (commandName == "Model_DefaultView")
                {
                    PropertyModelItemG modelItem = this.GetSelectedModelItem();
                    if (modelItem == null)
                    {
                        return;
                    }
                }
                else if (commandName == "Model_Rename")
                {
                    // Opens the in-place rename box on the first selected item, when its Mark is
                    // CustomView or SModel.
                    _pGroupPage.RenameTreeViewItem();
                }
                else if (commandName == "Delete_Seletion_rolo")
                {
                    // Sends GroupEdit with edit type 6 and a one-element list holding the group of
                    // the right-clicked item.
                    PropertyModelItemG selectedItem = this.GetSelectedModelItem();
                    List<SGroup> pList = new List<SGroup>();
                    pList.Add(selectedItem.Group);
                    Dictionary<string, object> paramm = new Dictionary<string, object>();
                    paramm.Add("GroupList", pList);
                    paramm.Add("EditeType", 6);
                    GetPluginManager().ExecuteCmd("GroupEdit", paramm);
                }
                else if (commandName == "Add_Seletion_rolo")
                {
                    // Same shape as the branch above, with edit type 5.
                    PropertyModelItemG selectedItem = this.GetSelectedModelItem();
                    List<SGroup> pList = new List<SGroup>();
                    pList.Add(selectedItem.Group);
                    Dictionary<string, object> paramm = new Dictionary<string, object>();
                    paramm.Add("GroupList", pList);
                    paramm.Add("EditeType", 5);
                    GetPluginManager().ExecuteCmd("GroupEdit", paramm);
                }
                else if (commandName == "Model_Selection_SetBaseAssembleNode")
                {
                    // Marks the clicked assembly node as the base model. Items without an assembly
                    // node are ignored.
                    PropertyModelItemG selectedItem = this.GetSelectedModelItem();
                    if (selectedItem.AssemblyNode != null)
                    {
                        //首先清除以前的BaseAssembleNode标记
                        SGroup parentGroup = _pGroupPage.ViewControl.GroupManager.GetGroup(selectedItem.AssemblyNode.ParentID);
                        if (parentGroup != null)
                        {
                            var assembleNodeList = parentGroup.AssemblyNodeArray;
                            if (assembleNodeList != null)
                            {
                                foreach (var n in assembleNodeList.Values)
                                {
                                    n.IsBaseModel = false;
                                }
                            }
                        }

                        selectedItem.AssemblyNode.IsBaseModel = true;
                    }
                }
                else if (commandName == "ShowHide_Group")
                {
                    // Collects every selected item under the parent of the right-clicked item, so
                    // a multi-selection of sibling groups is handled together. Items without a
                    // group are skipped, and the list goes out as GroupEdit with edit type 7.
                    List<TreeViewItem> itemList = new List<TreeViewItem>();
                    TreeViewItem parent = _pGroupPage.GetParentObjectEx<TreeViewItem>(_pGroupPage.CurItem);
                    _pGroupPage.GetSelectedItems((ItemsControl)parent, ref itemList);

                    List<SGroup> pList = new List<SGroup>();
                    for (int itemIndex = 0; itemIndex < itemList.Count; itemIndex++)
                    {
                        PropertyModelItemG item = itemList[itemIndex].DataContext as PropertyModelItemG;
                        if (item != null && item.Group != null)
                        {
                            pList.Add(item.Group);
                        }
                    }
                    Dictionary<string, object> paramm = new Dictionary<string, object>();
                    paramm.Add("GroupList", pList);
                    paramm.Add("EditeType", 7);
                    GetPluginManager().ExecuteCmd("GroupEdit", paramm);
                }
                else if (commandName == "Selection_Rename")
                {
                    // Opens the rename box on the first selected Group item. The new name is
                    // committed later, in RenameTextBox_LostFous, when the box loses focus.
                    _pGroupPage.ReNameTreeViewItem("Group");
                }
                else if (commandName == "Selection_New")
                {
                    // Runs GroupNew with CreateGroupType set to true.
                    GetPluginManager().ExecuteCmd("GroupNew", new Dictionary<string, object> { { "CreateGroupType", true } });
                }
            }

            /// <summary>
            /// Returns the data of the item under the last right-click, not the tree's selection.
            /// It is null when there is no such item or its data is not a PropertyModelItemG.
            /// </summary>
            private PropertyModelItemG GetSelectedModelItem()
            {
                if (_pGroupPage.CurItem == null)
                {
                    return null;
                }
                return _pGroupPage.CurItem.DataContext as PropertyModelItemG;
            }

            /// <summary>
            /// 删除模型
            /// </summary>
            private void ModelDelete()
            {
                // Nothing happens without a right-clicked item.
                PropertyModelItemG selectedItem = this.GetSelectedModelItem();
                if (selectedItem == null)
                {
                    return;
                }
                // The item is hidden before any delete command runs, whatever its Mark; marks
                // other than the three below are only hidden.
                selectedItem.IsVisible = false;

                var mark = selectedItem.Mark;
                // SModel forwards ModelDelete. Group sends GroupEdit with edit type 1 for all
                // selected siblings, gathered as in ShowHide_Group. SAssemblyNode sends GroupEdit
                // with edit type 4, its parent's group and the node itself.
                switch (mark)
                {
                    case "SModel":
                        GetPluginManager().ExecuteCmd("ModelDelete");
                        break;
                    case "Group":
                        List<TreeViewItem> itemList = new List<TreeViewItem>();
                        TreeViewItem parent = _pGroupPage.GetParentObjectEx<TreeViewItem>(_pGroupPage.CurItem);
                        _pGroupPage.GetSelectedItems((ItemsControl)parent, ref itemList);

                        List<SGroup> pList = new List<SGroup>();
                        for (int itemIndex = 0; itemIndex < itemList.Count; itemIndex++)
                        {
                            PropertyModelItemG item = itemList[itemIndex].DataContext as PropertyModelItemG;
                            if (item != null && item.Group != null)
                            {
                                pList.Add(item.Group);
                            }
                        }
                        Dictionary<string, object> paramm = new Dictionary<string, object>();
                        paramm.Add("GroupList", pList);
                        paramm.Add("EditeType", 1);
                        GetPluginManager().ExecuteCmd("GroupEdit", paramm);
                        break;
                    case "SAssemblyNode":
                        List<SGroup> groups = new List<SGroup>();
                        groups.Add(selectedItem.Parent.Group);
                        Dictionary<string, object> param = new Dictionary<string, object>();
                        // The node is stamped with its owning group's ID before it is put into the
                        // parameter dictionary, so it carries that ID when handed over.
                        selectedItem.AssemblyNode.ParentID = selectedItem.Parent.Group.ID;
                        param.Add("AssemblyNode", selectedItem.AssemblyNode);
                        param.Add("GroupList", groups);
                        param.Add("EditeType", 4);
                        GetPluginManager().ExecuteCmd("GroupEdit", param);
                        break;
                }
            }

            private void ModelEdit()
            {
                // Only Annotation items have an edit command, run through ExcuteNewCmd; other
                // marks, or no clicked item, do nothing.
                PropertyModelItemG selectedItem = this.GetSelectedModelItem();
                if (selectedItem == null)
                {
                    return;
                }

                var mark = selectedItem.Mark;
                switch (mark)
                {
                    case "Annotation":
                        ExcuteNewCmd("AnnotationEdit");
                        break;
                }
            }
        }
        #endregion

        public System.Windows.DragDropEffects AllowedEffects
        {
            get
            {
                // The effects offered to DragDrop.DoDragDrop when a drag starts from the tree.
                return DragDropEffects.Move | DragDropEffects.Link;
            }
        }

        public void InitData()
        {
            // Binds data built without a view control, for use before any view control has been
            // supplied.
            _data = new GroupDataG(null, this) { };
            this.DataContext = _data;
        }
        /// <summary>
        /// Rebuilds the tree from the already stored view control and does nothing if none has been
        /// set. Unlike the overload taking a view control, it removes the selector listener before
        /// adding it again.
        /// </summary>
        public void UpdatePanelData()
        {
            if (_viewControl != null)
            {
                if (_listner == null)
                {
                    _listner = new GroupListener();
                }

                _pageListener.ViewControl = _viewControl;

                //Attach listener
                _viewControl.Selector.RemoveListener(_listner);
                _viewControl.Selector.AddListener(_listner);

                // A new data object replaces the old one, and the selector listener is pointed at
                // that same instance.
                _data = new GroupDataG(_viewControl, this);
                this.DataContext = _data;

                _listner.assemblyViewModel = _data;

                // The flags make each model-manager subscription happen only once per page,
                // however often this runs.
                if (!_bDeleteModelHandler)
                {
                    _viewControl.ModelManager.deleteEvent += DeleteModelHandler;
                    _bDeleteModelHandler = true;
                }
                if (!_bBeforeReplaceEventHandler)
                {
                    _viewControl.ModelManager.beforeReplaceEvent += BeforeReplaceModelHandler;
                    _bBeforeReplaceEventHandler = true;
                }
            }
        }

        #region Drag Event Handler
        private void RegisterDragEvent()
        {
            // Hooks the preview mouse handlers that detect when a drag starts from the tree.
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

        private void RegisterDropEvent()
        {
            // Hooks the handlers that accept a drop onto the tree.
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

        private void ModelTree_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //Initialize the drag & drop operation
            if (_draggedItemList == null)
            {
                return;
            }

            // Clicks that are not inside a tree item do not start a drag.
            TreeViewItem nodeItem = GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (nodeItem == null)
            {
                return;
            }

            // Ctrl is read through Windows Forms ModifierKeys. With Ctrl held, earlier candidates
            // stay and the current selection is appended; without it the list starts fresh.
            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != System.Windows.Forms.Keys.Control)
            {
                //Clean the _draggedItems if Ctrl key is not pressed
                _draggedItemList.Clear();
            }

            _startPosition = e.GetPosition(sender as IInputElement);

            // Gathers the selected items using the level rules of GetSelectedModelItems.
            GetSelectedModelItems(this.ModelTree, ref _draggedItemList);
        }

        private void DelTopModel()
        {
        }

        /// <summary>
        /// Depth-first walk over realized containers. A selected item is added and its subtree is
        /// not walked further. An item whose data is not a PropertyModelItemG ends its branch, and
        /// children with no generated container (for example inside a collapsed node) are skipped.
        /// </summary>
        private void GetSelectedItems(ItemsControl node, ref List<TreeViewItem> selectedItems)
        {
            if (node == null)
            {
                return;
            }

            PropertyModelItemG item = null;
            TreeViewItem treeitem = null;

            // The tree control itself has no item data, so the walk goes straight to its top-level
            // items.
            if (node != ModelTree)
            {
                treeitem = node as TreeViewItem;
                if (treeitem != null)
                {
                    item = treeitem.DataContext as PropertyModelItemG;
                    if (item == null)
                    {
                        return;
                    }
                }
            }

            if (item != null && item.IsSelected)
            {
                selectedItems.Add(treeitem);
            }
            else
            {
                for (int itemIndex = 0; itemIndex < node.Items.Count; itemIndex++)
                {
                    TreeViewItem childNode = (TreeViewItem)node.ItemContainerGenerator.ContainerFromIndex(itemIndex);
                    if (childNode != null)
                    {
                        GetSelectedItems(childNode, ref selectedItems);
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as GetSelectedItems, with level rules. A level-1 item is skipped with its
        /// whole subtree unless its SMark is "Assembly", and only selected items deeper than level
        /// 1 are collected. For example, a selected level-2 group under the Assembly root is added,
        /// while anything under a level-1 Group root is never looked at.
        /// </summary>
        private void GetSelectedModelItems(ItemsControl node, ref List<TreeViewItem> selectedItems)
        {
            if (node == null)
            {
                return;
            }

            PropertyModelItemG item = null;
            TreeViewItem treeitem = null;

            if (node != ModelTree)
            {
                treeitem = node as TreeViewItem;
                if (treeitem != null)
                {
                    item = treeitem.DataContext as PropertyModelItemG;
                    if (item == null)
                    {
                        return;
                    }

                    if (item.SelectedLevel == 1 && !item.SMark.Equals("Assembly"))
                    {
                        return;
                    }
                }
            }

            if (item != null && item.SelectedLevel > 1 && item.IsSelected)
            {
                selectedItems.Add(treeitem);
            }
            else
            {
                for (int itemIndex = 0; itemIndex < node.Items.Count; itemIndex++)
                {
                    TreeViewItem childNode = (TreeViewItem)node.ItemContainerGenerator.ContainerFromIndex(itemIndex);
                    if (childNode != null)
                    {
                        GetSelectedModelItems(childNode, ref selectedItems);
                    }
                }
            }
        }

        #endregion

        #region Drag & Drop Event Handler

        private void ModelTree_DragLeave(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Starts the drag once the pointer has moved past the system minimum drag distance on
        /// either axis. If the horizontal threshold were 4 pixels, a move of 5 pixels sideways from
        /// the press point would start it.
        /// </summary>
        private void ModelTree_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            //Check whether the draggedItem is still there
            if (_draggedItemList != null && _draggedItemList.Count > 0)
            {
                Point position = e.GetPosition(sender as IInputElement);

                if (Math.Abs(position.X - _startPosition.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(position.Y - _startPosition.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    DoDragDrop_Start(e);

                    // DoDragDrop has returned by this point, so clearing the list stops the next
                    // mouse move from starting another drag, and the override cursor is reset.
                    _draggedItemList.Clear();
                    Mouse.OverrideCursor = null;
                }
            }
        }

        /// <summary>
        /// Puts the candidate list under the "draggedItems" key and runs the blocking DoDragDrop.
        /// Any exception is swallowed and None is returned.
        /// </summary>
        private DragDropEffects DoDragDrop_Start(MouseEventArgs e)
        {
            DragDropEffects effects = DragDropEffects.None;
            DataObject data = new DataObject();

            // The list itself is stored, not a copy. The drop handler reads it during the blocking
            // call, before the caller clears it.
            data.SetData("draggedItems", _draggedItemList);
            try
            {
                effects = DragDrop.DoDragDrop(ModelTree, data, AllowedEffects);
            }
            catch { }

            return effects;
        }

        private void ModelTree_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A press and release without enough movement leaves no drag pending.
            _draggedItemList.Clear();
        }

        private void ModelTree_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts every effect the drag source offers.
            e.Effects = e.AllowedEffects;
        }

        private void ModelTree_DragOver(object sender, DragEventArgs e)
        {
        }

        private void ModelTree_Drop(object sender, DragEventArgs e)
        {
            // The drop target is the nearest TreeViewItem above the element under the pointer; a
            // drop outside any item only sets the effect.
            TreeViewItem targetItem = GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (targetItem != null)
            {
                List<TreeViewItem> sourceItems = e.Data.GetData("draggedItems") as List<TreeViewItem>;

                this.DragDropItems(ref sourceItems, targetItem);
            }

            // The drop is always reported as a handled move.
            e.Effects = DragDropEffects.Move;
            e.Handled = true;
        }

        private void DragDropItems(ref List<TreeViewItem> sourceItems, TreeViewItem targetItem)
        {
        }


        #endregion
        /// <summary>
        /// Stores the given view control and rebuilds the data for it. It then attaches the
        /// selector listener (add only, no removal) and subscribes the model-manager handlers once.
        /// This must run before the event handlers, which use ViewControl.
        /// </summary>
        public void UpdatePanelData(SViewControl viewControl)
        {
            if (_listner == null)
            {
                _listner = new GroupListener();
            }
            _viewControl = viewControl;

            //Attach listener
            _viewControl.Selector.AddListener(_listner);

            _pageListener.ViewControl = _viewControl;
            _data = new GroupDataG(_viewControl, this);
            this.DataContext = _data;

            _listner.assemblyViewModel = _data;

            if (!_bDeleteModelHandler)
            {
                _viewControl.ModelManager.deleteEvent += DeleteModelHandler;
                _bDeleteModelHandler = true;
            }
            if (!_bBeforeReplaceEventHandler)
            {
                _viewControl.ModelManager.beforeReplaceEvent += BeforeReplaceModelHandler;
                _bBeforeReplaceEventHandler = true;
            }
        }

        /// <summary>
        /// Applies one tree change given by the parent item's display name. Type 1 inserts the
        /// object at the end of the parent's children, only when node is an empty string. Type 2
        /// renames a child, type 3 removes one, type 4 sets the parent's visibility from a bool,
        /// and any other type is ignored.
        /// </summary>
        public void EditItemNode(string parent, string node, object addnode, int OperateType)
        {
            if (_viewControl == null || addnode == null)
            {
                return;
            }
            if (OperateType == 1)
            {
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
        }

        /// <summary>
        /// Finds the parent by display name anywhere in the tree, then renames the direct child
        /// whose SModelID equals the group's ID. Only an SGroup gives an ID; for anything else, or
        /// for ID 0, no child matches and nothing changes.
        /// </summary>
        private void EditNode(object parent, object item)
        {
            if (parent == null || item == null)
            {
                return;
            }

            PropertyModelItemG parentItem = null;
            PropertyModelItemG propertyModelItem = null;

            if (parent is string)
            {
                var nodeName = parent as string;
                parentItem = FindItemByName(null, nodeName);
            }

            if (parentItem == null || parentItem.Children.Count == 0)
            {
                return;
            }

            ulong nodeID = 0;
            string strName = "";
            if (item is SGroup)
            {
                nodeID = (item as SGroup).ID;
                strName = (item as SGroup).Name;
            }

            foreach (PropertyModelItemG modelItem in parentItem.Children)
            {
                if (modelItem.SModelID == nodeID && nodeID != 0)
                {
                    propertyModelItem = modelItem;
                    break;
                }
            }
            if (propertyModelItem != null)
            {
                propertyModelItem.Name = strName;
            }
        }

        /// <summary>
        /// Removes the direct child of the named parent whose SModelID equals the ID of the SGroup
        /// (ID) or SAssemblyNode (NodeID). A zero or missing ID matches nothing.
        /// </summary>
        private void DeleteNode(object parent, object item)
        {
            if (parent == null || item == null)
            {
                return;
            }

            PropertyModelItemG parentItem = null;

            if (parent is string)
            {
                var nodeName = parent as string;
                parentItem = FindItemByName(null, nodeName);
            }

            if (parentItem == null || parentItem.Children.Count == 0)
            {
                return;
            }

            ulong nodeID = 0;
            if (item is SGroup)
            {
                nodeID = (item as SGroup).ID;
            }
            else if (item is SAssemblyNode)
            {
                nodeID = (item as SAssemblyNode).NodeID;
            }

            foreach (PropertyModelItemG modelItem in parentItem.Children)
            {
                if (modelItem.SModelID == nodeID && nodeID != 0)
                {
                    // The loop breaks right after the removal, so the foreach never continues over
                    // the collection it has just changed.
                    parentItem.Children.Remove(modelItem);
                    break;
                }
                parentItem.UpdateVisiale();
            }
        }

        /// <summary>
        /// Item must be a boxed bool; any other type makes the unboxing cast throw. A parent with
        /// no children is left unchanged.
        /// </summary>
        private void RefreshenNode(object parent, object item)
        {
            if (parent == null || item == null)
            {
                return;
            }

            PropertyModelItemG parentItem = null;

            if (parent is string)
            {
                var nodeName = parent as string;
                parentItem = FindItemByName(null, nodeName);
            }

            if (parentItem == null || parentItem.Children.Count == 0)
            {
                return;
            }

            // Sets the parent's visibility, then clears the selection on the parent and on its
            // direct children.
            bool value = (bool)item;
            parentItem.IsVisible = value;
            if (parentItem.IsSelected)
            {
                parentItem.IsSelected = false;
            }
            foreach (PropertyModelItemG modelItem in parentItem.Children)
            {
                if (modelItem.IsSelected)
                {
                    modelItem.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Depth-first search by SModelID. A null list means starting from the source collection
        /// behind the tree's ItemsSource, which must be an ObservableCollection of items. A null
        /// ItemsSource searches an empty list, and ID 0 never matches.
        /// </summary>
        private PropertyModelItemG FindModelItemByID(ObservableCollection<PropertyModelItemG> targetList, ulong ID)
        {
            PropertyModelItemG foundItem = null;
            if (targetList == null)
            {
                targetList = new ObservableCollection<PropertyModelItemG>();
                if (ModelTree.ItemsSource != null)
                {
                    var view = CollectionViewSource.GetDefaultView(ModelTree.ItemsSource);
                    targetList = (ObservableCollection<PropertyModelItemG>)view?.SourceCollection;
                }
            }

            foreach (PropertyModelItemG item in targetList)
            {
                // A hit from a child subtree is returned here on the next iteration, or at the
                // end. With top-level items [A, B] and a match under A, the match found while
                // visiting A is returned as soon as the loop reaches B.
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
        /// Same depth-first search as FindModelItemByID, by display name. A null or empty name
        /// never matches, and with duplicate names the first item met in depth-first order wins.
        /// </summary>
        private PropertyModelItemG FindItemByName(ObservableCollection<PropertyModelItemG> targetList, string name)
        {
            PropertyModelItemG foundItem = null;
            if (targetList == null)
            {
                targetList = new ObservableCollection<PropertyModelItemG>();
                if (ModelTree.ItemsSource != null)
                {
                    var view = CollectionViewSource.GetDefaultView(ModelTree.ItemsSource);
                    targetList = (ObservableCollection<PropertyModelItemG>)view?.SourceCollection;
                }
            }

            foreach (PropertyModelItemG item in targetList)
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

        private void SetModelIcon(PropertyModelItemG item)
        {

        }

        /// <summary>
        /// The parent item is found by ID when parent is an SModel, or by display name when it is a
        /// string; other parent types, or no match, do nothing. Only SGroup and SAssemblyNode
        /// objects produce a new item, placed one level deeper than the parent.
        /// </summary>
        private void InsertModelNode(object parent, object item, int iIndex, bool bPasting)
        {
            if (parent == null || item == null)
            {
                return;
            }

            PropertyModelItemG parentItem = null;
            PropertyModelItemG propertyModelItem = null;

            if (parent is SModel)
            {
                var model = parent as SModel;
                parentItem = FindModelItemByID(null, model.GetID());
            }
            else if (parent is string)
            {
                var nodeName = parent as string;
                parentItem = FindItemByName(null, nodeName);
            }

            if (parentItem == null)
            {
                return;
            }

            if (item is SGroup)
            {
                propertyModelItem = new PropertyModelItemG(item as SGroup, _viewControl, parentItem, parentItem.SelectedLevel + 1);
            }
            else if (item is SAssemblyNode)
            {
                propertyModelItem = new PropertyModelItemG(item as SAssemblyNode, _viewControl, parentItem, parentItem.SelectedLevel + 1);
            }

            if (propertyModelItem != null)
            {
                // The index is used only when it is within range. With three children, 1 inserts
                // as the second child, while 5 or -1 appends at the end.
                if (iIndex >= 0 && iIndex < parentItem.Children.Count)
                {
                    parentItem.Children.Insert(iIndex, propertyModelItem);
                }
                else
                {
                    parentItem.Children.Add(propertyModelItem);
                }
            }


            if (propertyModelItem != null && propertyModelItem.Parent != null)
                propertyModelItem.UpdateVisiale();

            // With one argument this calls SetScrollPosition(object), since the overload with no
            // omitted optional parameter is chosen. It makes the new item, or the parent when
            // nothing was created, the data's selected item once layout has run.
            if (propertyModelItem != null)
            {
                SetScrollPosition(propertyModelItem);
            }
            else
            {
                SetScrollPosition(parentItem);
            }

            SetModelIcon(parentItem);
        }

        /// <summary>
        /// Only locates the parent's tree item and moves the selection to it. Nothing happens when
        /// either argument is null or the parent has no item in the tree.
        /// </summary>
        private void InsertModelNode(SModel parent, List<SModel> Items)
        {
            if (parent == null || Items == null)
            {
                return;
            }

            PropertyModelItemG parentItem = FindModelItemByID(null, parent.GetID());

            if (parentItem == null)
            {
                return;
            }

            SetModelIcon(parentItem);
            SetScrollPosition(parentItem);
        }

        /// <summary>
        /// Walks the tree depth-first and places pending items at the Index given by each ItemInfo,
        /// or at the end when the index is out of range. Each placed info is removed from the list,
        /// and true goes back up through the recursion once the list is empty. A null or empty list
        /// returns false at once.
        /// </summary>
        private bool InsertModelNode(ObservableCollection<PropertyModelItemG> targetList, List<ItemInfo> InfoList, bool bPasting)
        {
            if (InfoList == null || InfoList.Count == 0)
            {
                return false;
            }

            if (targetList == null)
            {
                targetList = new ObservableCollection<PropertyModelItemG>();
                if (ModelTree.ItemsSource != null)
                {
                    var view = CollectionViewSource.GetDefaultView(ModelTree.ItemsSource);
                    targetList = (ObservableCollection<PropertyModelItemG>)view?.SourceCollection;
                }
            }
            PropertyModelItemG tempItem = null;
            bool forceBreak = false;
            foreach (PropertyModelItemG item in targetList)
            {
                // The infos are visited from last to first, so removing one does not shift the
                // entries still to be visited.
                for (int itemIndex = InfoList.Count - 1; itemIndex >= 0; itemIndex--)
                {
                    ItemInfo node = InfoList[itemIndex];
                    if (tempItem != null)
                    {
                        int index = node.Index;
                        if (index >= 0 && index < item.Children.Count)
                        {
                            item.Children.Insert(index, tempItem);
                        }
                        else
                        {
                            item.Children.Add(tempItem);
                        }
                        SetModelIcon(item);
                        InfoList.Remove(node);
                        SetScrollPosition(tempItem);
                        tempItem = null;
                        if (InfoList.Count <= 0)
                        {
                            forceBreak = true;
                            break;
                        }
                    }
                }
                if (forceBreak)
                {
                    return true;
                }
                if (item.Children != null && item.Children.Count > 0)
                {
                    if (InsertModelNode(item.Children, InfoList, bPasting))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds an item for an SGroup or SAssemblyNode one level below the parent node, with its
        /// visibility copied from the object, and expands the parent. For a group it also becomes
        /// the GroupManager's current group. The exact-type checks mean subclasses of either type
        /// produce no item.
        /// </summary>
        private void InsertNode(TreeViewItem parentNode, TreeViewItem preNode, object node)
        {
            PropertyModelItemG parentData = parentNode.DataContext as PropertyModelItemG;
            if (parentData != null)
            {
                // The index stays -1, so the new item is always appended.
                int index = -1;
                ulong ModelID = 0;
                int selectedLevel = parentData.SelectedLevel;
                PropertyModelItemG propertyModelItem = null;
                if (node.GetType() == typeof(SGroup))
                {
                    var group = node as SGroup;
                    propertyModelItem = new PropertyModelItemG(group, _viewControl, parentData, selectedLevel + 1);
                    propertyModelItem.IsVisible = group.isVisible;
                    parentData.IsExpanded = true;
                    ModelID = group.ID;
                    _viewControl.GroupManager.SetCurrentGroup(group);
                }
                else if (node.GetType() == typeof(SAssemblyNode))
                {
                    var assemblyNode = node as SAssemblyNode;
                    propertyModelItem = new PropertyModelItemG(assemblyNode, _viewControl, parentData, selectedLevel + 1);
                    propertyModelItem.IsVisible = assemblyNode.IsVisible;
                    parentData.IsExpanded = true;
                    ModelID = assemblyNode.NodeID;
                }

                List<PropertyModelItemG> childList = new List<PropertyModelItemG>();
                // The child list comes from the node's ItemsSource when it has one. Otherwise a
                // new list is filled and set as the ItemsSource.
                if (parentNode.ItemsSource != null)
                {
                    var view = CollectionViewSource.GetDefaultView(parentNode.ItemsSource);
                    childList = (List<PropertyModelItemG>)view?.SourceCollection;
                    if (index >= 0 && index < childList.Count)
                    {
                        childList?.Insert(index, propertyModelItem);
                    }
                    else
                    {
                        childList?.Add(propertyModelItem);
                    }
                }
                else
                {
                    if (index >= 0 && index < childList.Count)
                    {
                        childList?.Insert(index, propertyModelItem);
                    }
                    else
                    {
                        childList?.Add(propertyModelItem);
                    }

                    parentNode.ItemsSource = childList;
                }

                parentNode.Items?.Refresh();
                // The data model gets the new child too, unless it already contains it, so the
                // view list and the Children collection do not hold it twice.
                if (parentData.Children == null || !parentData.Children.Contains(propertyModelItem))
                {
                    parentData.InsertItems(index, propertyModelItem);
                }

                // Expanding and laying out the parent first generates the child containers, which
                // GetSelectItem needs in order to find and scroll to the new item.
                parentNode.IsExpanded = true;
                parentNode.UpdateLayout();

                TreeViewItem selectItem = GetSelectItem(parentNode, ModelID);
                selectItem?.BringIntoView();
                if (node.GetType() == typeof(SGroup))
                {
                    SetCurrentSelectionNode(node as SGroup);
                }

            }
        }

        /// <summary>
        /// Renames the first direct child whose SModelID equals the group's ID and refreshes the
        /// node's items. Only exact SGroup objects are handled.
        /// </summary>
        private void EditNode(TreeViewItem parentNode, object node)
        {
            PropertyModelItemG parentData = parentNode.DataContext as PropertyModelItemG;
            if (parentData != null && parentData.Children != null)
            {
                if (node.GetType() == typeof(SGroup))
                {
                    SGroup group = node as SGroup;
                    foreach (PropertyModelItemG childData in parentData.Children)
                    {
                        if (childData.SModelID == group.ID)
                        {
                            childData.Name = group.Name;
                            parentNode.Items?.Refresh();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first direct child whose SModelID equals the group's ID. It returns straight
        /// after the removal, so the foreach never continues over the changed collection.
        /// </summary>
        private void DeleteNode(TreeViewItem parentNode, object node)
        {
            PropertyModelItemG parentData = parentNode.DataContext as PropertyModelItemG;
            if (parentData != null && parentData.Children != null)
            {
                if (node.GetType() == typeof(SGroup))
                {
                    SGroup group = node as SGroup;

                    foreach (PropertyModelItemG childData in parentData.Children)
                    {
                        if (childData.SModelID == group.ID)
                        {
                            parentData.Children.Remove(childData);
                            parentNode.Items?.Refresh();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the node whose name equals the localized "Model_Group" string. Among its realized
        /// children, the one whose group ID matches is made bold and every other one normal, so
        /// exactly one current group stands out.
        /// </summary>
        public void SetCurrentSelectionNode(SGroup group)
        {
            TreeViewItem rootNode = GetNode(ModelTree, ControlResource.FindString("Model_Group"));
            if (rootNode == null)
            {
                return;
            }
            for (int childIndex = 0; childIndex < rootNode.Items.Count; childIndex++)
            {
                TreeViewItem childNode = (TreeViewItem)rootNode.ItemContainerGenerator.ContainerFromIndex(childIndex);
                if (childNode != null)
                {
                    if ((childNode.DataContext as PropertyModelItemG).Group.ID == group.ID)
                    {
                        childNode.FontWeight = FontWeights.Bold;
                    }
                    else
                    {
                        childNode.FontWeight = FontWeights.Normal;
                    }
                }
            }
        }

        /// <summary>
        /// Bolds the child whose SModelID, cast to long, equals the view's ID, first under the
        /// custom-view root and then under the base-view root, each found by its localized name.
        /// The other realized children are set back to normal weight.
        /// </summary>
        public void SetCurrentViewNode(SModelView modelView)
        {
            TreeViewItem rootNode = GetNode(ModelTree, ControlResource.FindString("Model_CustomView"));
            if (rootNode != null)
            {
                for (int childIndex = 0; childIndex < rootNode.Items.Count; childIndex++)
                {
                    TreeViewItem childNode = (TreeViewItem)rootNode.ItemContainerGenerator.ContainerFromIndex(childIndex);
                    if (childNode != null)
                    {
                        if ((long)(childNode.DataContext as PropertyModelItemG).SModelID == modelView.GetID())
                        {
                            childNode.FontWeight = FontWeights.Bold;
                        }
                        else
                        {
                            childNode.FontWeight = FontWeights.Normal;
                        }
                    }
                }
            }

            rootNode = GetNode(ModelTree, ControlResource.FindString("Model_BaseView"));
            if (rootNode != null)
            {
                for (int childIndex = 0; childIndex < rootNode.Items.Count; childIndex++)
                {
                    TreeViewItem childNode = (TreeViewItem)rootNode.ItemContainerGenerator.ContainerFromIndex(childIndex);
                    if (childNode != null)
                    {
                        if ((long)(childNode.DataContext as PropertyModelItemG).SModelID == modelView.GetID())
                        {
                            childNode.FontWeight = FontWeights.Bold;
                        }
                        else
                        {
                            childNode.FontWeight = FontWeights.Normal;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches by display name, level by level. All direct children are checked before any is
        /// searched deeper. Collapsed children that have items are expanded and laid out so their
        /// containers exist, and nodes on the path to a hit stay expanded.
        /// </summary>
        private TreeViewItem GetNode(ItemsControl Node, string node)
        {
            TreeViewItem El = null;

            if (Node != null)
            {
                for (int i = 0; i < Node.Items.Count; i++)
                {
                    TreeViewItem Item = (TreeViewItem)Node.ItemContainerGenerator.ContainerFromIndex(i);
                    if (Item != null)
                    {
                        PropertyModelItemG propertyModelItem = Item.DataContext as PropertyModelItemG;
                        if (propertyModelItem != null && propertyModelItem.Name.Equals(node))
                        {
                            El = Item;
                            return El;
                        }
                    }
                }

                for (int i = 0; i < Node.Items.Count; i++)
                {
                    TreeViewItem Item = (TreeViewItem)Node.ItemContainerGenerator.ContainerFromIndex(i);
                    if (Item != null)
                    {
                        if (!Item.IsExpanded && Item.Items.Count > 0)
                        {
                            Item.IsExpanded = true;
                            Item.UpdateLayout();
                        }

                        El = GetNode(Item, node);
                        if (El != null)
                        {
                            return El;
                        }
                        if (Item != null)
                        {
                            Item.IsExpanded = false;
                        }
                    }
                }
            }
            return El;
        }

        /// <summary>
        /// Like GetNode, but looks only at the direct children and never expands anything.
        /// </summary>
        private TreeViewItem GetChildNode(ItemsControl Node, string node)
        {
            TreeViewItem El = null;

            if (Node != null)
            {
                for (int i = 0; i < Node.Items.Count; i++)
                {
                    TreeViewItem Item = (TreeViewItem)Node.ItemContainerGenerator.ContainerFromIndex(i);
                    PropertyModelItemG propertyModelItem = Item?.DataContext as PropertyModelItemG;
                    if (propertyModelItem != null && propertyModelItem.Name.Equals(node))
                    {
                        El = Item;
                        return El;
                    }
                }
            }

            return El;
        }

        public PanelListener GetListener()
        {
            return _pageListener;
        }

        /// <summary>
        /// Stores the view control, attaches the selector listener and binds fresh data. Unlike
        /// UpdatePanelData(viewControl), it does not set the page listener's view control or
        /// subscribe the model-manager handlers.
        /// </summary>
        public void SetInitData(SViewControl viewControl)
        {
            if (_listner == null)
            {
                _listner = new GroupListener();
            }
            _viewControl = viewControl;

            //Attach listener
            _viewControl.Selector.AddListener(_listner);

            _data = new GroupDataG(_viewControl, this);
            this.DataContext = _data;

            _listner.assemblyViewModel = _data;
        }

        /// <summary>
        /// Rebinds fresh data for the given control and leaves the stored view control and the
        /// listeners untouched.
        /// </summary>
        public void SetCloseData(SViewControl viewControl)
        {
            _data = new GroupDataG(viewControl, this);
            this.DataContext = _data;
        }

        public void SetScrollPosition(ulong ID)
        {
            // Layout is updated first so the containers exist before the search by ID and the
            // scroll into view.
            ModelTree.UpdateLayout();
            TreeViewItem selectItem = GetSelectItem(ModelTree, ID);
            selectItem?.BringIntoView();
        }

        public void SetScrollPosition(object obj)
        {
            // Deferred to Loaded priority so that it runs after the tree has produced containers
            // for just-added items. Objects that are not PropertyModelItemG are ignored.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                PropertyModelItemG item = obj as PropertyModelItemG;
                if (item != null)
                {
                    _data.TreeSelctionT.MySelectedItem = item;
                }
            }), DispatcherPriority.Loaded);
        }

        /// <summary>
        /// Depth-first search over the Items and their generated containers, returning the
        /// container whose data has the given SModelID. An item without a generated container is
        /// skipped together with its subtree.
        /// </summary>
        public TreeViewItem GetSelectItem(ItemsControl parentContainer, ulong ID)
        {
            foreach (var item in parentContainer.Items)
            {
                TreeViewItem tvItem = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                PropertyModelItemG modelItem = item as PropertyModelItemG;
                if (tvItem != null && modelItem != null && modelItem.SModelID == ID)
                {
                    return tvItem;
                }

                if (tvItem != null && tvItem.Items.Count > 0)
                {
                    TreeViewItem selectItem = GetSelectItem(tvItem, ID);
                    if (selectItem != null)
                    {
                        return selectItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same walk as GetSelectItem, returning the data item instead of its container.
        /// </summary>
        private PropertyModelItemG GetPropertyModelItem(ItemsControl parentContainer, ulong ID)
        {
            foreach (var item in parentContainer.Items)
            {
                TreeViewItem tvItem = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                PropertyModelItemG modelItem = item as PropertyModelItemG;
                if (tvItem != null && modelItem != null && modelItem.SModelID == ID)
                {
                    return modelItem;
                }

                if (tvItem != null && tvItem.Items.Count > 0)
                {
                    PropertyModelItemG selectItem = GetPropertyModelItem(tvItem, ID);
                    if (selectItem != null)
                    {
                        return selectItem;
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

        private void OnPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Without a view control the menu stays hidden.
            if (_viewControl == null)
            {
                _contextMenu.Visibility = Visibility.Hidden;
                return;
            }


            PropertyModelItemG selectItem = ModelTree.SelectedItem as PropertyModelItemG;
            TextBlock textBlock = e.OriginalSource as TextBlock;
            if (textBlock != null)
            {
                PropertyModelItemG clickedItem = textBlock.DataContext as PropertyModelItemG;
                // Right-clicking the text of another item moves the selection to it, except for
                // Group items, which leave the current selection as it is.
                if (clickedItem != null && selectItem != null && selectItem.SModelID != clickedItem.SModelID && "Group" != clickedItem.SMark)
                {
                    selectItem.IsSelected = false;
                    clickedItem.IsSelected = true;
                }
            }


            //选定item  右键只对给定的TreeViewItem有效
            TreeViewItem currentItem = VisualUpwardSeach<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            // Outside the Simple version every item gets a menu; in the Simple version SModel
            // items get none.
            if (_viewControl.VersionType != VersionType.Simple)
            {
                InsertMenuItem(currentItem);
            }
            else if (currentItem != null)
            {
                PropertyModelItemG dataContext = currentItem.DataContext as PropertyModelItemG;
                if (dataContext != null && !dataContext.SMark.Equals("SModel"))
                {
                    InsertMenuItem(currentItem);
                }
            }

            // An empty menu is hidden, so marks and levels without entries in InsertMenuItem show
            // nothing.
            if (_contextMenu.Items.Count >= 1)
            {
                _contextMenu.Visibility = Visibility.Visible;
            }
            else
            {
                _contextMenu.Visibility = Visibility.Hidden;
            }

            // Stored last; the menu command that follows reads it through CurItem.
            _curSelectedItem = currentItem;
        }

        /// <summary>
        /// On an item's text, the event is marked handled exactly when that item's
        /// IsContextMenuShow is false. Anywhere else it is always marked handled.
        /// </summary>
        private void OnMouseRightButtonUp(object sender, MouseEventArgs e)
        {
            TextBlock textBlock = e.OriginalSource as TextBlock;
            if (textBlock != null)
            {
                PropertyModelItemG dataContext = textBlock.DataContext as PropertyModelItemG;
                if (dataContext != null)
                {
                    e.Handled = !dataContext.IsContextMenuShow;
                    return;
                }
            }
            e.Handled = true;
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click opens the rename box on the first selected item.
            RenameTreeViewItem();
            e.Handled = true;

        }

        /// <summary>
        /// Takes the first selected item in depth-first order. Only CustomView and SModel marks can
        /// be renamed here, and the first TextBox and TextBlock in its template are used.
        /// </summary>
        public void RenameTreeViewItem()
        {
            TreeViewItem treeItem = null;
            GetFirstSelectedItem(ModelTree, ref treeItem);
            if (treeItem == null)
            {
                return;
            }

            bool bCanRename = false;
            PropertyModelItemG modelItem = treeItem.DataContext as PropertyModelItemG;
            if (modelItem == null)
            {
                return;
            }
            var mark = modelItem.Mark;
            switch (mark)
            {
                case "CustomView":
                    bCanRename = true;
                    break;
                case "SModel":
                    bCanRename = true;
                    break;
            }

            if (!bCanRename)
            {
                return;
            }

            TextBox textBox = this.FindVisualChild<TextBox>(treeItem);
            if (textBox == null)
            {
                return;
            }

            TextBlock label = this.FindVisualChild<TextBlock>(treeItem);
            if (label == null)
            {
                return;
            }

            textBox.Text = label.Text;
            // The box is laid over the label. Its minimum width is the label's width, and a
            // negative left margin of the same size shifts it back onto the label; an 80-pixel
            // label gives MinWidth 80 and a left margin of -80.
            textBox.MinWidth = label.ActualWidth;
            Thickness thickness = textBox.Margin;
            thickness.Left = -label.ActualWidth;
            textBox.Margin = thickness;
            textBox.Visibility = Visibility.Visible;
            textBox.Focus();
            textBox.SelectAll();
        }

        /// <summary>
        /// Commits a rename when the box loses focus: the box is collapsed and its text taken as
        /// the new name. Only Group items apply it, through GroupEdit with edit type 2; the group
        /// then becomes current and is shown in bold. Other marks only get the box hidden.
        /// </summary>
        private void RenameTextBox_LostFous(object sender, RoutedEventArgs e)
        {
            TreeViewItem treeItem = GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (treeItem == null)
            {
                return;
            }

            string newName = null;
            TextBox textBox = this.FindVisualChild<TextBox>(treeItem);
            if (textBox != null)
            {
                newName = textBox.Text;
                textBox.Visibility = Visibility.Collapsed;
            }
            else
            {
                return;
            }

            TextBlock label = this.FindVisualChild<TextBlock>(treeItem);
            if (label == null)
            {
                return;
            }

            PropertyModelItemG itemModel = treeItem.DataContext as PropertyModelItemG;
            if (itemModel == null)
            {
                return;
            }

            string strItemMark = itemModel.Mark;
            if (strItemMark == "Group")
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                List<SGroup> pList = new List<SGroup>();
                pList.Add(itemModel.Group);
                param.Add("NewName", newName);
                param.Add("GroupList", pList);
                param.Add("EditeType", 2);
                PluginManager.GetInstance().ExecuteCmd("GroupEdit", param);
                _viewControl.GroupManager.SetCurrentGroup(itemModel.Group);
                SetCurrentSelectionNode(itemModel.Group);
            }

        }

        /// <summary>
        /// Depth-first pre-order search over realized containers. It stops at the first item whose
        /// data is selected and leaves firstSelectedItem unchanged when none is found.
        /// </summary>
        private void GetFirstSelectedItem(ItemsControl node, ref TreeViewItem firstSelectedItem)
        {
            if (node == null)
            {
                return;
            }

            for (int itemIndex = 0; itemIndex < node.Items.Count; itemIndex++)
            {
                TreeViewItem childNode = (TreeViewItem)node.ItemContainerGenerator.ContainerFromIndex(itemIndex);
                if (childNode != null)
                {
                    PropertyModelItemG item = childNode.DataContext as PropertyModelItemG;

                    if (item != null && item.IsSelected)
                    {
                        firstSelectedItem = childNode;
                        return;
                    }
                    else
                    {
                        GetFirstSelectedItem(childNode, ref firstSelectedItem);
                        if (firstSelectedItem != null)
                        {
                            return;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Depth-first search of the visual tree. Each child is tested before its own descendants,
        /// and the first element of the requested type is returned, or null when there is none.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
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

        /// <summary>
        /// The type parameter is named TreeViewItem, so inside this method the name means any
        /// FrameworkElement type. The walk starts at the parent of obj, so obj itself is never
        /// returned: from a TextBlock inside an item it returns that item, and from an item it
        /// returns the item that contains it.
        /// </summary>
        private TreeViewItem GetParentObjectEx<TreeViewItem>(DependencyObject obj)
            where TreeViewItem : FrameworkElement
        {
            DependencyObject curObj = obj;

            while (curObj != null)
            {
                curObj = VisualTreeHelper.GetParent(curObj);
                if (curObj is TreeViewItem)
                {
                    return (TreeViewItem)curObj;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes the tree items of the parent's current children by ID, then locates the parent's
        /// item and selects it. Nothing happens when parentID does not resolve to an SModel.
        /// </summary>
        public void ReplaceChildrenHandler(ulong parentID, List<SModel> models)
        {
            SModel parent = ViewControl.NativeShapeManager.GetShape(parentID) as SModel;
            if (parent == null)
            {
                return;
            }

            ArrayList childList = parent.GetChildren();
            if (childList != null && childList.Count > 0)
            {
                List<ulong> modelIDs = new List<ulong>();
                foreach (SModel child in childList)
                {
                    if (child != null)
                    {
                        modelIDs.Add(child.GetID());
                    }
                }
                DeleteItem(null, modelIDs);
            }

            InsertModelNode(parent, models);


        }

        /// <summary>
        /// Subscribed to the model manager's beforeReplaceEvent; removes the tree item of the model
        /// about to be replaced.
        /// </summary>
        public void BeforeReplaceModelHandler(ulong modelID)
        {
            List<ulong> deleteModelIDs = new List<ulong>();
            deleteModelIDs.Add(modelID);
            DeleteItem(null, deleteModelIDs);
        }

        /// <summary>
        /// Adds the model's path and then, in pre-order, the paths of every SModel below it.
        /// </summary>
        private void GetChildPath(SModel model, ref List<string> childPaths)
        {
            if (model == null)
            {
                return;
            }

            childPaths.Add(model.GetPath());
            ArrayList childList = model.GetChildren();
            if (childList == null)
            {
                return;
            }

            for (int childIndex = 0; childIndex < childList.Count; childIndex++)
            {
                SModel child = childList[childIndex] as SModel;
                if (child != null)
                {
                    GetChildPath(child, ref childPaths);
                }
            }
        }

        /// <summary>
        /// Builds an ItemInfo holding the replaced model's index within its parent and passes it to
        /// the list-based InsertModelNode. A model without a parent yields an empty list, which
        /// inserts nothing.
        /// </summary>
        public void AfterReplaceModelHandler(ulong modelID)
        {
            List<ItemInfo> InfoList = new List<ItemInfo>();
            SModel model = ViewControl.NativeShapeManager.GetShape(modelID) as SModel;
            if (model != null && model.GetParent() != null)
            {
                ItemInfo info = new ItemInfo(model, model.GetParent().GetIndex(model));
                InfoList.Add(info);
            }
            InsertModelNode(null, InfoList, false);
        }

        /// <summary>
        /// For each path present before but not after a replacement, cleans up the model's
        /// children, PMI and hotspots. Each path is checked against the whole after-list, so the
        /// cost is the product of the two lengths.
        /// </summary>
        private void DeleteExtraModel(ref List<string> beforeReplaced, ref List<string> afterReplaced)
        {
            if (beforeReplaced.Count <= 0)
            {
                return;
            }

            for (int n = 0; n < beforeReplaced.Count; n++)
            {
                string strPath = beforeReplaced[n];
                bool found = false;
                for (int m = 0; m < afterReplaced.Count; m++)
                {
                    string tempPath = afterReplaced[m];
                    if (strPath == tempPath)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    DeleteChild(strPath);
                    DeletePMI(strPath);
                    DeleteHotspot(strPath);
                }
            }
        }

        public void BeforeMoveModelHandler(List<ulong> modelPaths)
        {
        }

        /// <summary>
        /// Records each moved model's index in its new parent, removes the old items by ID and
        /// inserts them again. Models without a parent are removed but not reinserted.
        /// </summary>
        public void AfterMoveModelHandler(List<ulong> modelIDs)
        {
            // DeleteItem removes IDs from the list it is given, so working on a copy leaves the
            // caller's list intact.
            List<ulong> modelIDsCopy = new List<ulong>();
            foreach (ulong item in modelIDs)
            {
                modelIDsCopy.Add(item);
            }
            List<ItemInfo> itemInfos = new List<ItemInfo>();
            foreach (ulong modelID in modelIDsCopy)
            {
                SModel model = ViewControl.NativeShapeManager.GetShape(modelID) as SModel;
                if (model != null)
                {
                    ItemInfo info = new ItemInfo(model, -1);
                    if (model.GetParent() != null)
                    {
                        info.Index = model.GetParent().GetIndex(model);
                        itemInfos.Add(info);
                    }
                }
            }

            DeleteItem(null, modelIDsCopy);
            InsertModelNode(null, itemInfos, false);
        }

        private bool DeleteModelItem(TreeViewItem item, string strModelPath, string strParentPath)
        {
            return false;
        }

        /// <summary>
        /// Every pasted model that resolves gets an ItemInfo with index -1, which makes the insert
        /// append it.
        /// </summary>
        public void PasteModelHandler(List<ulong> modelIDs)
        {
            List<ulong> modelIDsCopy = new List<ulong>();
            foreach (ulong item in modelIDs)
            {
                modelIDsCopy.Add(item);
            }
            List<ItemInfo> itemList = new List<ItemInfo>();
            foreach (ulong modelID in modelIDsCopy)
            {
                SModel model = ViewControl.NativeShapeManager.GetShape(modelID) as SModel;

                if (model != null)
                {
                    ItemInfo info = new ItemInfo(model, -1);
                    itemList.Add(info);
                }
            }
            InsertModelNode(null, itemList, false);
        }

        private void InsertModelHandler(int iIndex, ulong modelId)
        {
            InsertModel(iIndex, modelId, false);
        }

        /// <summary>
        /// Resolves the model and its parent and inserts the model's item under the parent's item
        /// at iIndex; models without a parent are skipped.
        /// </summary>
        private void InsertModel(int iIndex, ulong modelId, bool bPasting)
        {
            SModel model = ViewControl.NativeShapeManager.GetShape(modelId) as SModel;
            if (model != null && model.GetParent() != null)
            {
                SModel parent = model.GetParent();
                InsertModelNode(parent, model, iIndex, bPasting);
            }
        }

        /// <summary>
        /// Walks realized children recursively. A collapsed node with children is expanded and laid
        /// out so its child containers exist, and collapsed again while nothing is found beneath
        /// it.
        /// </summary>
        private TreeViewItem GetTreeViewItemByModelPath_H(TreeViewItem viewItem, string strModelPath)
        {
            TreeViewItem item = null;
            if (viewItem == null)
            {
                return item;
            }

            bool bChanegdExpaned = false;
            if (!viewItem.IsExpanded && viewItem.Items.Count > 0)
            {
                viewItem.IsExpanded = true;
                viewItem.UpdateLayout();
                bChanegdExpaned = true;
            }

            for (int childIndex = 0; childIndex < viewItem.Items.Count; childIndex++)
            {
                TreeViewItem childItem = (TreeViewItem)viewItem.ItemContainerGenerator.ContainerFromIndex(childIndex);
                if (childItem != null)
                {
                    item = GetTreeViewItemByModelPath_H(childItem, strModelPath);
                    if (item != null)
                    {
                        break;
                    }

                    if (bChanegdExpaned)
                    {
                        viewItem.IsExpanded = false;
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Same walk as GetTreeViewItemByModelPath_H.
        /// </summary>
        private TreeViewItem GetTreeViewItemByModelPath(TreeViewItem viewItem, string strModelPath)
        {
            TreeViewItem item = null;
            if (viewItem == null)
            {
                return item;
            }

            bool bChanegdExpaned = false;
            if (!viewItem.IsExpanded && viewItem.Items.Count > 0)
            {
                viewItem.IsExpanded = true;
                viewItem.UpdateLayout();
                bChanegdExpaned = true;
            }

            for (int childIndex = 0; childIndex < viewItem.Items.Count; childIndex++)
            {
                TreeViewItem childItem = (TreeViewItem)viewItem.ItemContainerGenerator.ContainerFromIndex(childIndex);
                if (childItem != null)
                {
                    item = GetTreeViewItemByModelPath(childItem, strModelPath);
                    if (item != null)
                    {
                        break;
                    }

                    if (bChanegdExpaned)
                    {
                        viewItem.IsExpanded = false;
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Searches from the view's top model and returns null when there is no view control or top
        /// model.
        /// </summary>
        private SModel GetModelByPath(string strPath)
        {
            SModel model = null;

            if (_viewControl == null)
            {
                return model;
            }

            SModel rootModel = _viewControl.GetTopModel();
            if (rootModel == null)
            {
                return model;
            }

            model = GetModelByPath(rootModel, strPath);

            return model;
        }

        /// <summary>
        /// Pre-order search by path, where the first model met wins. Every child is cast to SModel,
        /// so a child of any other type would throw.
        /// </summary>
        private SModel GetModelByPath(SModel model, string strPath)
        {
            SModel resultModel = null;
            if (model == null)
            {
                return resultModel;
            }

            if (model.GetPath() == strPath)
            {
                resultModel = model;
                return resultModel;
            }

            ArrayList children = model.GetChildren();
            if (children == null)
            {
                return resultModel;
            }

            for (int i = 0; i < children.Count; i++)
            {
                SModel childModel = (SModel)children[i];
                if (childModel != null)
                {
                    resultModel = GetModelByPath(childModel, strPath);
                    if (resultModel != null)
                    {
                        break;
                    }
                }
            }

            return resultModel;
        }

        /// <summary>
        /// Copies the event's ID list, because DeleteItem removes entries from the list it
        /// receives.
        /// </summary>
        private void DeleteModelHandler(List<ulong> modelIDs)
        {
            List<ulong> modelIDsCopy = new List<ulong>();
            foreach (ulong modelID in modelIDs)
            {
                modelIDsCopy.Add(modelID);
            }
            DeleteModel(modelIDsCopy);
        }

        private void DeleteModel(List<ulong> modelIDs)
        {
            DeleteItem(null, modelIDs);
        }

        /// <summary>
        /// Removes the tree items whose SModelID is in the list, starting at the tree's source
        /// collection when Items is null. Each match also removes its ID from the list, and the
        /// walk stops as soon as the list is empty.
        /// </summary>
        private void DeleteItem(ObservableCollection<PropertyModelItemG> Items, List<ulong> modelIDs)
        {
            if (Items == null)
            {
                Items = new ObservableCollection<PropertyModelItemG>();
                if (ModelTree.ItemsSource != null)
                {
                    var view = CollectionViewSource.GetDefaultView(ModelTree.ItemsSource);
                    Items = (ObservableCollection<PropertyModelItemG>)view?.SourceCollection;
                }
            }

            // Walking backwards means removing the current item does not shift the items still to
            // be visited. With top-level items [A(5), B] and IDs {5, 9}, B's subtree is searched
            // first and 9 is removed there, then A is removed.
            for (int itemIndex = Items.Count - 1; itemIndex >= 0; itemIndex--)
            {
                PropertyModelItemG item = Items[itemIndex];
                if (modelIDs.Count == 0)
                {
                    return;
                }

                // A matched item is removed with its whole subtree, which is therefore not
                // searched. Once an ID is used up, later items with the same ID stay.
                if (modelIDs.Contains(item.SModelID))
                {
                    modelIDs.Remove(item.SModelID);
                    Items.Remove(item);
                }
                else if (item.Children != null && item.Children.Count > 0)
                {
                    DeleteItem(item.Children, modelIDs);
                }
            }
        }

        /// <summary>
        /// Cleans up everything tied to the model's path: its children's PMI and hotspots, then its
        /// own.
        /// </summary>
        private void DeleteModelRelation(SModel model)
        {
            if (model == null)
            {
                return;
            }

            string modelPath = model.GetPath();
            DeleteChild(modelPath);
            DeletePMI(modelPath);
            DeleteHotspot(modelPath);
        }

        /// <summary>
        /// Finds the model by path under the top model and processes only its children, not the
        /// model itself.
        /// </summary>
        private void DeleteChild(string strModelPath)
        {
            SModel topModel = _viewControl.GetTopModel();
            if (topModel == null)
            {
                return;
            }

            SModel model = FindModelByPath(strModelPath, topModel);
            if (model == null)
            {
                return;
            }

            ArrayList childs = model.GetChildren();
            if (childs != null)
            {
                foreach (SModel child in childs)
                {
                    if (child != null)
                    {
                        DeleteChild(child);
                    }
                }
            }
        }

        /// <summary>
        /// Post-order: every descendant is handled before the model's own PMI and hotspots.
        /// </summary>
        private void DeleteChild(SModel model)
        {
            if (model == null)
            {
                return;
            }

            ArrayList childs = model.GetChildren();
            if (childs != null)
            {
                foreach (SModel child in childs)
                {
                    if (child != null)
                    {
                        DeleteChild(child);
                    }
                }
            }

            string modelPath = model.GetPath();
            DeletePMI(modelPath);
            DeleteHotspot(modelPath);
        }

        /// <summary>
        /// Pre-order search by path through SModel children, returning null when nothing matches.
        /// </summary>
        private SModel FindModelByPath(string strModelPath, SModel model)
        {
            SModel foundModel = null;
            if (model == null)
            {
                return foundModel;
            }

            if (model.GetPath() == strModelPath)
            {
                return model;
            }

            ArrayList childList = model.GetChildren();
            if (childList == null || childList.Count <= 0)
            {
                return foundModel;
            }

            foreach (SModel child in childList)
            {
                if (child != null)
                {
                    foundModel = FindModelByPath(strModelPath, child);
                    if (foundModel != null)
                    {
                        break;
                    }
                }
            }

            return foundModel;
        }

        private void DeletePMI(string strModelPath)
        {
        }

        private void DeleteHotspot(string strModelPath)
        {
        }

        /// <summary>
        /// Walks the tree under the top-level "Assembly" item with the data's UpdateVisible flag
        /// set, and clears the flag afterwards. Nothing happens without that root item.
        /// </summary>
        public void UpdateModelTreeCheck()
        {
            TreeViewItem treeItem = FindModelTreeRoot("Assembly");
            if (treeItem == null)
            {
                return;
            }

            _data.UpdateVisible = true;
            UpdateModelItem(treeItem);
            _data.UpdateVisible = false;
        }

        /// <summary>
        /// Visits realized child containers recursively and stops at any item whose data is not a
        /// PropertyModelItemG.
        /// </summary>
        private void UpdateModelItem(TreeViewItem item)
        {
            if (item == null)
            {
                return;
            }

            if (!(item.DataContext is PropertyModelItemG))
            {
                return;
            }

            for (int childIndex = 0; childIndex < item.Items.Count; childIndex++)
            {
                TreeViewItem childItem = (TreeViewItem)item.ItemContainerGenerator.ContainerFromIndex(childIndex);
                if (childItem != null)
                {
                    UpdateModelItem(childItem);
                }
            }
        }

        /// <summary>
        /// Checks top-level items only, matching on Mark rather than on display name.
        /// </summary>
        private TreeViewItem FindModelTreeRoot(string strNodeName)
        {
            TreeViewItem item = null;
            for (int n = 0; n < ModelTree.Items.Count; n++)
            {
                TreeViewItem viewItem = (TreeViewItem)ModelTree.ItemContainerGenerator.ContainerFromIndex(n);
                if (viewItem != null)
                {
                    PropertyModelItemG modelItem = viewItem.DataContext as PropertyModelItemG;
                    if (modelItem != null && modelItem.Mark == strNodeName)
                    {
                        item = viewItem;
                        break;
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Finds the next item whose name contains the search text, using string.IndexOf, so the
        /// match depends on case and culture. Each item is expanded so that its children get
        /// containers, and its previous expansion is restored when nothing is found beneath it. An
        /// empty search text returns null.
        /// </summary>
        private TreeViewItem GetSearchItem(ItemsControl parentContainer, PropertyModelItemG selectItem, string searchValue)
        {
            if (String.IsNullOrEmpty(searchValue))
            {
                return null;
            }

            foreach (var item in parentContainer.Items)
            {
                TreeViewItem tvItem = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                PropertyModelItemG modelItem = item as PropertyModelItemG;

                bool bExpand = false;
                if (tvItem != null && modelItem != null)
                {
                    bExpand = modelItem.IsExpanded;
                    if (!bExpand)
                    {
                        modelItem.IsExpanded = true;
                        tvItem.UpdateLayout();
                    }

                    if (_bfindSelectItem && modelItem.Name.IndexOf(searchValue) > -1)
                    {
                        return tvItem;
                    }
                    else
                    {
                        if (selectItem != null)
                        {
                            if (!_bfindSelectItem && modelItem.SModelID == selectItem.SModelID && modelItem.Name == selectItem.Name)
                            {
                                _bfindSelectItem = true;
                            }
                        }
                    }
                }

                if (tvItem != null && tvItem.Items.Count > 0)
                {
                    TreeViewItem childItem = GetSearchItem(tvItem, selectItem, searchValue);
                    if (childItem != null)
                    {
                        return childItem;
                    }
                    else
                    {
                        modelItem.IsExpanded = bExpand;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Collapses every item through the data model rather than the containers, so items not yet
        /// generated are collapsed as well.
        /// </summary>
        private void unExpanded_Click(object sender, RoutedEventArgs e)
        {
            if (ModelTree.DataContext is GroupDataG data)
            {
                if (data.FirstGeneration == null)
                {
                    return;
                }

                foreach (PropertyModelItemG item in data.FirstGeneration)
                {
                    this.SetIsExpanded(item, false);
                }
            }
        }

        /// <summary>
        /// Writes IsExpanded only when the value differs, then recurses into all children.
        /// </summary>
        private void SetIsExpanded(PropertyModelItemG model, bool value)
        {
            if (model.IsExpanded != value)
            {
                model.IsExpanded = value;
            }

            if (model.Children != null && model.Children.Count > 0)
            {
                foreach (PropertyModelItemG tempModel in model.Children)
                {
                    this.SetIsExpanded(tempModel, value);
                }
            }
        }

        /// <summary>
        /// Expands every item recursively through the data model.
        /// </summary>
        private void expanded_Click(object sender, RoutedEventArgs e)
        {
            if (ModelTree.DataContext is GroupDataG data)
            {
                if (data.FirstGeneration == null)
                {
                    return;
                }

                foreach (PropertyModelItemG item in data.FirstGeneration)
                {
                    this.SetIsExpanded(item, true);
                }
            }
        }

        /// <summary>
        /// Builds the menu for one item according to its level and Mark. A level-1 Group gets New.
        /// A level-3 SAssemblyNode gets a remove entry that sends Model_Delete. A level-2 Group
        /// gets delete, rename, a separator, add-selection and show/hide. Every other combination
        /// leaves the menu empty, so the caller hides it.
        /// </summary>
        private void InsertMenuItem(TreeViewItem treeItem)
        {
            _contextMenu.Items.Clear();
            if (treeItem == null)
            {
                return;
            }

            PropertyModelItemG dataContext = treeItem.DataContext as PropertyModelItemG;
            if (dataContext == null)
            {
                return;
            }

            if (dataContext.SelectedLevel == 1 && dataContext.Mark.Equals("Group"))
            {
                MenuItem newItem = new MenuItem();
                newItem.Header = ControlResource.FindString("Model_Selection_New");
                newItem.Command = MenuCommand;
                newItem.CommandParameter = "Selection_New";
                _contextMenu.Items.Add(newItem);
            }
            else if (dataContext.SelectedLevel == 3 && dataContext.Mark.Equals("SAssemblyNode"))
            {
                MenuItem deleteItem = new MenuItem();
                deleteItem.Header = ControlResource.FindString("Remove_Seletion_Rolo");
                deleteItem.Command = MenuCommand;
                deleteItem.CommandParameter = "Model_Delete";
                deleteItem.Icon = new Image
                {
                    Source = new BitmapImage(new Uri(Urlpath + @"/Images/menu_delete.png", UriKind.Absolute))
                };
                _contextMenu.Items.Add(deleteItem);
            }
            else if (dataContext.SelectedLevel == 2 && dataContext.Mark.Equals("Group"))
            {
                MenuItem deleteItem = new MenuItem();
                deleteItem.Header = ControlResource.FindString("Seletion_delete");
                deleteItem.Command = MenuCommand;
                deleteItem.CommandParameter = "Model_Delete";
                deleteItem.Icon = new Image
                {
                    Source = new BitmapImage(new Uri(Urlpath + @"/Images/menu_delete.png", UriKind.Absolute))
                };
                _contextMenu.Items.Add(deleteItem);


                MenuItem renameItem = new MenuItem();
                renameItem.Header = ControlResource.FindString("Model_Rename");
                renameItem.Command = MenuCommand;
                renameItem.CommandParameter = "Selection_Rename";
                renameItem.Icon = new Image
                {
                    Source = new BitmapImage(new Uri(Urlpath + @"/Images/menu_rename.png", UriKind.Absolute))
                };
                _contextMenu.Items.Add(renameItem);

                Separator separator = new Separator();
                _contextMenu.Items.Add(separator);


                MenuItem addSelectionToGroupItem = new MenuItem();
                addSelectionToGroupItem.Header = ControlResource.FindString("Add_Seletion_rolo");
                addSelectionToGroupItem.Command = MenuCommand;
                addSelectionToGroupItem.CommandParameter = "Add_Seletion_rolo";
                _contextMenu.Items.Add(addSelectionToGroupItem);

                MenuItem visibleItem = new MenuItem();
                visibleItem.Header = ControlResource.FindString("showHide");
                visibleItem.Command = MenuCommand;
                visibleItem.CommandParameter = "ShowHide_Group";
                _contextMenu.Items.Add(visibleItem);
            }
        }
        #region helper method

        /// <summary>
        /// Walks up from the source itself and stops at the first element whose type is exactly T,
        /// so subclasses of T are passed over. Returns null if none is found.
        /// </summary>
        static DependencyObject VisualUpwardSeach<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T)) source = VisualTreeHelper.GetParent(source);

            return source;
        }

        /// <summary>
        /// Clearing on press means a menu left over from an earlier item never shows for a click
        /// that adds no entries.
        /// </summary>
        private void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            //清除菜单项，提高右键菜单效率。
            _contextMenu.Items.Clear();
        }



        /// <summary>
        /// Shows the copy effect while something is dragged over the rename box, and marks the
        /// event handled.
        /// </summary>
        private void RenameTextBox_PreviewDragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }

        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }


        /// <summary>
        /// Like RenameTreeViewItem, but searches for the first selected item with the given Mark
        /// and also allows Group items. Sets bRenameState once the box is open.
        /// </summary>
        public void ReNameTreeViewItem(String strItemMark = "Group")
        {
            TreeViewItem treeItem = null;
            GetFirstSelectedItem(ModelTree, strItemMark, ref treeItem);
            if (treeItem == null)
            {
                return;
            }

            bool bCanRename = false;
            PropertyModelItemG modelItem = treeItem.DataContext as PropertyModelItemG;
            if (modelItem == null)
            {
                return;
            }
            var mark = modelItem.Mark;
            switch (mark)
            {
                case "CustomView":
                    bCanRename = true;
                    break;
                case "SModel":
                    bCanRename = true;
                    break;
                case "Group":
                    bCanRename = true;
                    break;
            }

            if (!bCanRename)
            {
                return;
            }

            TextBox textBox = this.FindVisualChild<TextBox>(treeItem);
            if (textBox == null)
            {
                return;
            }

            TextBlock label = this.FindVisualChild<TextBlock>(treeItem);
            if (label == null)
            {
                return;
            }

            textBox.Text = label.Text;
            textBox.MinWidth = label.ActualWidth;
            Thickness thickness = textBox.Margin;
            thickness.Left = -label.ActualWidth;
            textBox.Margin = thickness;
            textBox.Visibility = Visibility.Visible;
            textBox.Focus();
            textBox.SelectAll();

            bRenameState = true;
        }

        /// <summary>
        /// Same pre-order search as the other overload, but an item counts only when it is selected
        /// and its Mark equals strItemMark.
        /// </summary>
        private void GetFirstSelectedItem(ItemsControl node, String strItemMark, ref TreeViewItem firstSelectedItem)
        {
            if (node == null)
            {
                return;
            }

            for (int itemIndex = 0; itemIndex < node.Items.Count; itemIndex++)
            {
                TreeViewItem childNode = (TreeViewItem)node.ItemContainerGenerator.ContainerFromIndex(itemIndex);
                if (childNode != null)
                {
                    PropertyModelItemG item = childNode.DataContext as PropertyModelItemG;

                    if (item != null && item.IsSelected && item.Mark == strItemMark)
                    {
                        firstSelectedItem = childNode;
                        return;
                    }
                    else
                    {
                        GetFirstSelectedItem(childNode, strItemMark, ref firstSelectedItem);
                        if (firstSelectedItem != null)
                        {
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        private void ModelTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _mouseCount = 0;
        }

        public void SetScrollPosition(object obj, bool autoScroll = true)
        {

            // Runs at Loaded priority, after layout. Only SAssemblyNode items are selected; this
            // overload is picked only when both arguments are given.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() =>
            {
                PropertyModelItemG item = obj as PropertyModelItemG;

                if (item != null && item.Mark == "SAssemblyNode")
                {
                    item.IsSelected = true;
                }


            }));
        }

        /// <summary>
        /// Selects every descendant whose SModelID, cast to long, equals the given ID, at any
        /// depth, so several items sharing an ID are all selected.
        /// </summary>
        private static void FindAndSetSelected(int itemModelID, PropertyModelItemG propertyModelItem)
        {
            foreach (PropertyModelItemG item in propertyModelItem.Children)
            {
                if ((long)item.SModelID == itemModelID)
                {
                    item.IsSelected = true;
                }
                FindAndSetSelected(itemModelID, item);
            }
        }
    }
}
