/*
 * Keeps a WPF model tree in step with a view control's model hierarchy: each node is a
 * PropertyModelItem in an ObservableCollection bound through ModelData. UpdatePanelData attaches
 * the page to a control: it sets a fresh ModelData as DataContext, registers a selection listener
 * and subscribes to the model manager's delete, insert, paste, move, replace, replace-children and
 * rename events. Those handlers patch the bound collections by model ID instead of rebuilding the
 * tree, so the page must be attached before the events fire. Mouse and drag handlers turn tree
 * drags into a plugin "ModelDrag" command. A right-click rebuilds a context menu whose command
 * names the nested ModelContextMenuManager forwards to plugin commands, and a rename text box
 * records model renames for undo.
 */
namespace MIROVIA.SView.Plugin.FileCommand
{
    using System;
    using System.Text.RegularExpressions;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Automation.Peers;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using M3DCLI;
    using UnDoCLI;
    using Base;
    using Base.Utils;
    using MIROVIA.SView.SViewExtension.HotSpot;
    using PluginBase;
    using AnimationDesignerCLI;
    using MIROVIA.SView.Base.Extern;

    /// <summary>
    /// ModelPage.xaml 的交互逻辑
    /// </summary>
    public partial class ModelPage : UserControl,MIROVIA.SView.PluginBase.IPane
    {   
        /// <summary>
        /// Each _b...Handler flag records whether the matching handler is attached, so
        /// UpdatePanelData can run many times without subscribing twice. The flags for view-control
        /// events are reset when the page moves to a different control, and the finalizer removes
        /// only flagged handlers. This one guards the undo manager's RestoreEvent subscription,
        /// which only the overload taking a view control adds.
        /// </summary>
        private bool _bInitEventHandler = false;
        private bool _bDeleteModelHandler = false;
        private bool _bInsertModelHandler = false;
        private bool _bPasteModelHandler = false;

        /// <summary>
        /// Guards the preview mouse and drag-drop handlers on ModelTree itself. They do not belong
        /// to the view control, so this flag is never reset when the control changes and they are
        /// registered at most once per page.
        /// </summary>
        private bool _bInitDragEventHandler = false;
        private bool _bBeforeDragEventHandler = false;
        private bool _bAfterDragEventHandler = false;

        /// <summary>
        /// Guard flags for the replace, replace-children and rename subscriptions, following the
        /// same pattern as the delete, insert and move flags above.
        /// </summary>
        private bool _bAfterReplaceEventHandler = false;
        private bool _bBeforeReplaceEventHandler = false;
        private bool _bReplaceChildrenEvent = false;
        private bool _bRenameEventHandler = false;

        /// <summary>
        /// 树资源载入
        /// </summary>
        private ModelData _data;
        /// <summary>
        /// Selection listener added to the view control's Selector. Its assemblyViewModel is
        /// pointed at each new ModelData, so selection changes in the view reach the data the tree
        /// is currently bound to.
        /// </summary>
        private ModelListener _listner;
        /// <summary>
        /// Created once in the constructor and returned by GetListener. Its ViewControl is updated
        /// on every attach, and its UndoRestoreEventHandler is the handler placed on the undo
        /// manager's RestoreEvent.
        /// </summary>
        private ModelPageListener _pageListener;

        /// <summary>
        /// 视图控件
        /// </summary>
        private MIROVIA.SView.Base.SViewControl _viewControl;
        /// <summary>
        /// Tree item under the cursor at the last right-button release, set after the menu is
        /// rebuilt. The context menu manager reads it through CurItem, so menu commands act on the
        /// right-clicked item and not necessarily on the tree's selection.
        /// </summary>
        private TreeViewItem _curSelectedItem;
        private List<string> _beforeReplacedModelPath;
        /// <summary>
        /// TreeViewItems gathered at mouse down as the drag payload. The same list instance is put
        /// into the drag DataObject under "draggedItems", and it is cleared after the drag
        /// finishes, on button release, or at the next mouse down without Ctrl.
        /// </summary>
        private List<TreeViewItem> _draggedItemList;
        /// <summary>
        /// Mouse-down point relative to ModelTree. Mouse move compares it with the system minimum
        /// drag distances to decide when a press becomes a drag.
        /// </summary>
        private Point _startPosition;
        ///保存当前将要删除的模型节点的父节点路径
        private Dictionary<TreeViewItem, List<TreeViewItem>> _deletingParentChildMap;

        private const string Urlpath = "pack://application:,,,/FileCommand;component";

        /// <summary>
        /// True while the rename text box is open. Mouse move checks it so that dragging to select
        /// text inside the box does not start a tree drag; the focus-loss handler sets it back to
        /// false.
        /// </summary>
        private bool bRenameState;

        /// <summary>
        /// One menu instance shared by every right-click. It is cleared on right-button down and
        /// refilled by InsertMenuItem on right-button up, so its entries always match the last item
        /// clicked.
        /// </summary>
        private ContextMenu _contextMenu;

        /// <summary>
        /// 菜单管理器
        /// </summary>
        private MIROVIA.SView.Plugin.FileCommand.ModelPage.ModelContextMenuManager _contextMenuManager;

        /// <summary>
        /// Search cursor for searchItem_Click. When false, SearchItem skips every match until it
        /// passes the previously selected item, so repeated searches step to the next match. It
        /// starts true, so the first search takes the first match in tree order.
        /// </summary>
        private bool _bfindSelectItem = true;

        /// <summary>
        /// 当前选点的Item
        /// </summary>
        public TreeViewItem CurItem
        {
            get{ return _curSelectedItem; }
        }

        /// <summary>
        /// SView视图控件
        /// </summary>
        public MIROVIA.SView.Base.SViewControl ViewControl
        {
            get{ return _viewControl; }
        }

        
        /// <summary>
        /// 菜单管理器
        /// </summary>
        private ModelContextMenuManager ContextMenuManager
        {
            get
            {
                // The manager is created on first use and then reused, so every menu item shares
                // one manager and one MenuCommand instance.
                if (_contextMenuManager == null)
                {
                    _contextMenuManager = new ModelContextMenuManager(this);
                }

                return _contextMenuManager;
            }
        }

        /// <summary>
        /// 菜单命令接口
        /// </summary>
        public ICommand MenuCommand
        {
            // Every menu item built in InsertMenuItem binds this same command and differs only in
            // its CommandParameter string, such as "Model_New". ExcuteCmd in the nested manager
            // compares command names of that same form.
            get { return ContextMenuManager.MenuCommand; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ModelPage()
        {
            InitializeComponent();

            // The page listener exists before any view control is attached. Both UpdatePanelData
            // overloads and the finalizer assume it is non-null.
            _pageListener = new ModelPageListener(this);

			//! Create context menu for model tree
			_contextMenu = new ContextMenu();
			// The tree starts with an empty menu. Right-button handlers fill it on demand and hide
			// it when it ends up with no entries.
			ModelTree.ContextMenu = _contextMenu;
            _bInitEventHandler = false;

            _draggedItemList = new List<TreeViewItem>();

            _beforeReplacedModelPath = new List<string>();
            _deletingParentChildMap = new Dictionary<TreeViewItem, List<TreeViewItem>>();


            // Debounce for visibility re-sync. Each vertical scroll change stops and restarts the
            // timer, so UpdateModelTreeCheck runs once, 500 ms after scrolling has been still for
            // that long.
            _scrollViewerScollTimer.Interval = TimeSpan.FromMilliseconds(500);
            _scrollViewerScollTimer.Tick += ModelTreeViewScrollTimer;
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~ModelPage()
        {
            // Detaches from the current view control every event handler whose flag says it is
            // attached, then removes the tree's own mouse and drag handlers. The undo RestoreEvent
            // handler is removed without checking a flag.
            if (_viewControl != null)
            {
                _viewControl.UnDoManager.RestoreEvent -= _pageListener.UndoRestoreEventHandler;
                if (_bDeleteModelHandler)
                {
                    _viewControl.ModelManager.deleteEvent -= DeleteModelHandler;
                }
                if (_bInsertModelHandler)
                {
                    _viewControl.ModelManager.insertEvent -= InsertModelHandler;
                }
                if (_bPasteModelHandler)
                {
                    _viewControl.ModelManager.pasteEvent -= PasteModelHandler;
                }
            }

            if (_bInitDragEventHandler)
            {
                UnregisterDragEvent();
                UnregisterDropEvent();
                _bInitDragEventHandler = false;
            }

            if (_bBeforeDragEventHandler)
            {
                _viewControl.ModelManager.beforeMoveEvent -= BeforeMoveModelHandler;
                _bBeforeDragEventHandler = false;
            }

            if (_bAfterDragEventHandler)
            {
                _viewControl.ModelManager.afterMoveEvent -= AfterMoveModelHandler;
                _bAfterDragEventHandler = false;
            }

            if (_bBeforeReplaceEventHandler)
            {
                _viewControl.ModelManager.beforeReplaceEvent -= BeforeReplaceModelHandler;
                _bBeforeReplaceEventHandler = false;
            }
            if (_bAfterReplaceEventHandler)
            {
                _viewControl.ModelManager.afterReplaceEvent -= AfterReplaceModelHandler;
                _bAfterReplaceEventHandler = false;
            }

            if (_bReplaceChildrenEvent)
            {
                _viewControl.ModelManager.replaceChildrenEvent -= ReplaceChildrenHandler;
                _bReplaceChildrenEvent = false;
            }
            if (_bRenameEventHandler)
            {
                _viewControl.ModelManager.renameModelEvent -= RenameModelHandler;
                _bRenameEventHandler = false;
            }
        }
        /// <summary>
        /// 拖拽敏感性
        /// </summary>
        public DragDropEffects AllowedEffects
        {
            // Effects offered to DragDrop.DoDragDrop when a drag starts. DragEnter echoes whatever
            // the source allows, so drops over the tree accept Move or Link.
            get { return DragDropEffects.Move | DragDropEffects.Link; }
        }

        /// <summary>
        /// 数据初始化
        /// </summary>
        public void InitData()
        {
            // Gives the tree a ModelData built with no view control, so bindings have a data
            // context before any control is attached.
            _data = new ModelData(null, this);

            this.DataContext = _data;
        }

        /// <summary>
        /// 更新数据源
        /// </summary>
        public void UpdatePanelData()
        {
            // Refreshes the page against the control it already holds and does nothing when none
            // is attached. Unlike the overload taking a control, it never adds the undo
            // RestoreEvent handler and never looks up the tree's ScrollViewer. The context menu's
            // "Model_Refresh" command calls it.
            if (_viewControl != null)
            {
                if (_listner == null)
                {
                    _listner = new ModelListener();
                }

                _pageListener.ViewControl = _viewControl;
                // The listener is removed before it is added again, around the switch to the new
                // ModelData that it will point at.
                _viewControl.Selector.RemoveListener(_listner);
                _viewControl.Selector.AddListener(_listner);
                // A new ModelData replaces the old one, so the whole tree is rebuilt from the
                // control's current model. Event handlers below are only added where their flag is
                // still false.
                _data = new ModelData(_viewControl, this);
                this.DataContext = _data;
                _listner.assemblyViewModel = _data;

                if (!_bDeleteModelHandler)
                {
                    _viewControl.ModelManager.deleteEvent += DeleteModelHandler;
                    _bDeleteModelHandler = true;
                }
                if (!_bInsertModelHandler)
                {
                    _viewControl.ModelManager.insertEvent += InsertModelHandler;
                    _bInsertModelHandler = true;
                }

                if (!_bPasteModelHandler)
                {
                    _viewControl.ModelManager.pasteEvent += PasteModelHandler;
                    _bPasteModelHandler = true;
                }

                if (!_bInitDragEventHandler)
                {
                    RegisterDragEvent();
                    RegisterDropEvent();

                    _bInitDragEventHandler = true;
                }

                if (!_bBeforeDragEventHandler)
                {
                    _viewControl.ModelManager.beforeMoveEvent += BeforeMoveModelHandler;
                    _bBeforeDragEventHandler = true;
                }

                if (!_bAfterDragEventHandler)
                {
                    _viewControl.ModelManager.afterMoveEvent += AfterMoveModelHandler;
                    _bAfterDragEventHandler = true;
                }

                if (!_bBeforeReplaceEventHandler)
                {
                    _viewControl.ModelManager.beforeReplaceEvent += BeforeReplaceModelHandler;
                    _bBeforeReplaceEventHandler = true;
                }
                if (!_bAfterReplaceEventHandler)
                {
                    _viewControl.ModelManager.afterReplaceEvent += AfterReplaceModelHandler;
                    _bAfterReplaceEventHandler = true;
                }
                if (!_bReplaceChildrenEvent)
                {
                    _viewControl.ModelManager.replaceChildrenEvent += ReplaceChildrenHandler;
                    _bReplaceChildrenEvent = true;
                }

                if (!_bRenameEventHandler)
                {
                    _viewControl.ModelManager.renameModelEvent += RenameModelHandler;
                    _bRenameEventHandler = true;
                }
            }
        }

        /// <summary>
        /// These preview handlers on ModelTree see mouse input before the items do. Down gathers
        /// the payload, move starts the drag, and up discards an unused payload.
        /// </summary>
        private void RegisterDragEvent()
        {
            this.ModelTree.PreviewMouseLeftButtonDown += ModelTree_PreviewMouseLeftButtonDown;
            this.ModelTree.PreviewMouseMove += ModelTree_PreviewMouseMove;
            this.ModelTree.PreviewMouseLeftButtonUp += ModelTree_PreviewMouseLeftButtonUp;
        }
        private void UnregisterDragEvent()
        {
            this.ModelTree.PreviewMouseLeftButtonDown -= ModelTree_PreviewMouseLeftButtonDown;
            this.ModelTree.PreviewMouseMove -= ModelTree_PreviewMouseMove;
            this.ModelTree.PreviewMouseLeftButtonUp -= ModelTree_PreviewMouseLeftButtonUp;
        }
        /// <summary>
        /// Drop-side handlers: DragEnter accepts the offered effects, and Drop passes the payload
        /// and the target item to DragDropItems.
        /// </summary>
        private void RegisterDropEvent()
        {
            this.ModelTree.DragEnter += ModelTree_DragEnter;
            this.ModelTree.DragOver += ModelTree_DragOver;
            this.ModelTree.Drop += ModelTree_Drop;
            this.ModelTree.DragLeave += ModelTree_DragLeave;
        }
        private void UnregisterDropEvent()
        {
            this.ModelTree.DragEnter -= ModelTree_DragEnter;
            this.ModelTree.DragOver -= ModelTree_DragOver;
            this.ModelTree.Drop -= ModelTree_Drop;
            this.ModelTree.DragLeave -= ModelTree_DragLeave;
        }


        /// <summary>
        /// Starts a possible drag. Without Ctrl held, the previous payload is cleared. With Ctrl
        /// held, the currently selected items are appended to it, so items already in the list can
        /// be added again. The Ctrl state is read through Windows Forms ModifierKeys.
        /// </summary>
        private void ModelTree_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_draggedItemList == null)
            {
                return;
            }
            // Clicks that land inside no TreeViewItem, such as empty space below the last item,
            // leave the payload untouched and start nothing.
            TreeViewItem treeViewItem = this.GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (treeViewItem == null)
            {
                return;
            }
            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != System.Windows.Forms.Keys.Control)
            {
                _draggedItemList.Clear();
            }
            _startPosition = e.GetPosition(sender as IInputElement);
            // GetSelectedModelItems appends to the existing list. DelTopModel then empties it when
            // the only dragged item is the top model.
            GetSelectedModelItems(this.ModelTree, ref _draggedItemList);
            DelTopModel();
        }

        /// <summary>
        /// If exactly one item is being dragged and its model is the view control's top model, the
        /// payload is emptied so the root cannot be dragged. With two or more items, nothing is
        /// removed even if the top model is among them.
        /// </summary>
        private void DelTopModel()
        {
            if (_draggedItemList.Count == 1)
            {
                PropertyModelItem draggedItem = _draggedItemList[0].DataContext as PropertyModelItem;
                if (draggedItem != null && draggedItem.Model != null)
                {
                    if (this._viewControl.GetTopModel() != null && draggedItem.Model == this._viewControl.GetTopModel())
                    {
                        _draggedItemList.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// 获取选点的ModelItem
        /// </summary>
        /// <param name="node"></param>
        /// <param name="selectedItems"></param>
        private void GetSelectedModelItems(ItemsControl node, ref List<TreeViewItem> selectedItems)
        {
            if (node == null)
            {
                return;
            }
            PropertyModelItem modelItem = null;
            TreeViewItem tvItem = null;

            if (node != this.ModelTree)
            {
                tvItem = node as TreeViewItem;
                if (tvItem != null)
                {
                    modelItem = tvItem.DataContext as PropertyModelItem;
                    if (modelItem == null)
                    {
                        return;
                    }
                    //只有一个model！
                    //只有一个model,却是个assembly的情况除外
                    if (modelItem.SelectedLevel == 1 && !modelItem.SMark.Equals("Assembly"))
                    {
                        return;
                    }
                }
            }

            // modelItem is still null when node is ModelTree itself, so the root control is never
            // added and the walk goes straight to its children.
            if (modelItem != null && modelItem.SelectedLevel > 1 && modelItem.IsSelected)
            {
                selectedItems.Add(tvItem);
                return;
            }

            for (int i = 0; i < node.Items.Count; i++)
            {
                // ContainerFromIndex returns null for items whose container has not been
                // generated, and those subtrees are not searched.
                TreeViewItem childItem = node.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (childItem != null)
                {
                    GetSelectedModelItems(childItem, ref selectedItems);
                }
            }
        }

        private void ModelTree_DragLeave(object sender, DragEventArgs e)
        {

        }


        /// <summary>
        /// Once the pointer has moved more than the system minimum drag distance on either axis
        /// since mouse down, the gathered items are dragged. For example, with a horizontal minimum
        /// of 4 pixels, moving 5 pixels right starts the drag even with no vertical movement.
        /// </summary>
        private void ModelTree_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_draggedItemList != null && _draggedItemList.Count > 0)
            {
                if (bRenameState == true)
                {
                    return;
                }
                Point position = e.GetPosition(sender as IInputElement);
                if (Math.Abs(position.X - _startPosition.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(position.Y - _startPosition.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // DragDrop.DoDragDrop runs the drag loop synchronously, so Drop reads the
                    // shared list before the lines below clear it and reset any cursor override.
                    DoDragDrop_Start(e);
                    _draggedItemList.Clear();
                    Mouse.OverrideCursor = null;
                }
            }
        }
        /// <summary>
        /// Wraps the payload list in a DataObject under the custom format "draggedItems", which is
        /// the key ModelTree_Drop reads. Any exception from the drag loop is swallowed, and None is
        /// then returned.
        /// </summary>
        private DragDropEffects DoDragDrop_Start(MouseEventArgs e)
        {
            DragDropEffects result = DragDropEffects.None;
            DataObject draggedItems = new DataObject();
            draggedItems.SetData("draggedItems", _draggedItemList);
            try
            {
                result = DragDrop.DoDragDrop(ModelTree, draggedItems, AllowedEffects);
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Releasing the button without enough movement discards the payload, so a plain click does
        /// not leave a pending drag for the next mouse move.
        /// </summary>
        private void ModelTree_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _draggedItemList.Clear();
        }

        private void ModelTree_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts whatever effects the source offers, which for drags started here are Move
            // and Link.
            e.Effects = e.AllowedEffects;
        }
        private void ModelTree_DragOver(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Finds the tree item under the drop point, starting from the element's parent, and passes
        /// the payload to DragDropItems. A drop over empty space does nothing, but the effect is
        /// still reported as Move and the event is marked handled.
        /// </summary>
        private void ModelTree_Drop(object sender, DragEventArgs e)
        {
            TreeViewItem targetItem = this.GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (targetItem != null)
            {
                List<TreeViewItem> sourceItems = e.Data.GetData("draggedItems") as List<TreeViewItem>;
                DragDropItems(ref sourceItems, targetItem);
            }
            e.Effects = DragDropEffects.Move;
            e.Handled = true;
        }
        /// <summary>
        /// Turns the dragged tree items into their SModels, skipping items without a model, and
        /// requires a target node with a model. It then calls the plugin command "ModelDrag" with
        /// "SourceModels" and "TargetModel" in the parameter map. The tree itself is not edited
        /// here.
        /// </summary>
        private void DragDropItems(ref List<TreeViewItem> sourceItems, TreeViewItem targetItem)
        {
            if (sourceItems == null || sourceItems.Count <= 0 || targetItem == null)
            {
                return;
            }
            List<SModel> sourceModelItems = new List<SModel>();
            for (int i = 0; i < sourceItems.Count; i++)
            {
                TreeViewItem item = sourceItems[i];
                if (item != null)
                {
                    PropertyModelItem pmi = item.DataContext as PropertyModelItem;
                    if (pmi != null && pmi.Model != null)
                    {
                        sourceModelItems.Add(pmi.Model);
                    }
                }
            }

            PropertyModelItem targetPMI = targetItem.DataContext as PropertyModelItem;
            if (targetPMI == null || targetPMI.Model == null)
            {
                return;
            }
            PluginManager pMgr = PluginManager.GetInstance();
            Dictionary<string, Object> parameterMap = new Dictionary<string, Object>();
            parameterMap.Add("SourceModels", sourceModelItems);
            parameterMap.Add("TargetModel", targetPMI.Model);
            // While the command manager holds a command named "ReferenceAnimation", the drag
            // command is not issued, so drops have no effect.
            if (_viewControl.GetCommandManager().FindCommandByName("ReferenceAnimation") == null)
            {
                pMgr.ExecuteCmd("ModelDrag", parameterMap);
            }
        }

        /// <summary>
        /// 底层窗体调用接口
        /// </summary>
        /// <param name="viewControl"></param>
        public void UpdatePanelData(MIROVIA.SView.Base.SViewControl viewControl)
		{
            if (_listner == null)
            {
                _listner = new ModelListener();
            }

            if (_viewControl != null && _viewControl != viewControl)
            {
                _viewControl.Selector.RemoveListener(_listner);
                _viewControl.UnDoManager.RestoreEvent -= _pageListener.UndoRestoreEventHandler;
                _viewControl.ModelManager.deleteEvent -= DeleteModelHandler;
                _viewControl.ModelManager.insertEvent -= InsertModelHandler;
                _viewControl.ModelManager.pasteEvent -= PasteModelHandler;
                _viewControl.ModelManager.beforeMoveEvent -= BeforeMoveModelHandler;
                _viewControl.ModelManager.afterMoveEvent -= AfterMoveModelHandler;
                _viewControl.ModelManager.beforeReplaceEvent -= BeforeReplaceModelHandler;
                _viewControl.ModelManager.afterReplaceEvent -= AfterReplaceModelHandler;
                _viewControl.ModelManager.replaceChildrenEvent -= ReplaceChildrenHandler;
                _viewControl.ModelManager.renameModelEvent -= RenameModelHandler;
                _bInitEventHandler = false;
                _bDeleteModelHandler = false;
                _bInsertModelHandler = false;
                _bPasteModelHandler = false;
                _bBeforeDragEventHandler = false;
                _bAfterDragEventHandler = false;
                _bBeforeReplaceEventHandler = false;
                _bAfterReplaceEventHandler = false;
                _bReplaceChildrenEvent = false;
                _bRenameEventHandler = false;
            }

            _viewControl = viewControl;
            // The listener is added on every call, including repeated calls with the same control.
            _viewControl.Selector.AddListener(_listner);
            _pageListener.ViewControl = _viewControl;
            // Rebuilds the tree from the new control and points the listener at the new data, as
            // the parameterless overload does.
            _data = new ModelData(_viewControl, this);

            this.DataContext = _data;
			
            _listner.assemblyViewModel = _data;

            if (!_bInitEventHandler)
            {
                // Only this overload subscribes the page listener to undo restores.
                _viewControl.UnDoManager.RestoreEvent += _pageListener.UndoRestoreEventHandler;
                _bInitEventHandler = true;
            }

            if (!_bDeleteModelHandler)
            {
                _viewControl.ModelManager.deleteEvent += DeleteModelHandler;
                _bDeleteModelHandler = true;
            }

            if (!_bInsertModelHandler)
            {
                _viewControl.ModelManager.insertEvent += InsertModelHandler;
                _bInsertModelHandler = true;
            }
            if (!_bPasteModelHandler)
            {
                _viewControl.ModelManager.pasteEvent += PasteModelHandler;
                _bPasteModelHandler = true;
            }
            if (!_bInitDragEventHandler)
            {
                RegisterDragEvent();
                RegisterDropEvent(); 

                _bInitDragEventHandler = true;
            }
            if (!_bBeforeDragEventHandler)
            {
                _viewControl.ModelManager.beforeMoveEvent += BeforeMoveModelHandler;
                _bBeforeDragEventHandler = true;
            }
            if (!_bAfterDragEventHandler)
            {   
                _viewControl.ModelManager.afterMoveEvent += AfterMoveModelHandler;
                _bAfterDragEventHandler = true;
            }

            if (!_bBeforeReplaceEventHandler)
            {
                _viewControl.ModelManager.beforeReplaceEvent += BeforeReplaceModelHandler;
                _bBeforeReplaceEventHandler = true;
            }
            if (!_bAfterReplaceEventHandler)
            {
                _viewControl.ModelManager.afterReplaceEvent += AfterReplaceModelHandler;
                _bAfterReplaceEventHandler = true;
            }

            if (!_bReplaceChildrenEvent)
            {
                _viewControl.ModelManager.replaceChildrenEvent += ReplaceChildrenHandler;
                _bReplaceChildrenEvent = true;
            }
            if (!_bRenameEventHandler)
            {
                _viewControl.ModelManager.renameModelEvent += RenameModelHandler;
                _bRenameEventHandler = true;
            }
            // The tree's internal ScrollViewer is located once, through the scroll pattern of a
            // TreeViewAutomationPeer, and its ScrollChanged event drives the debounce timer. If
            // the pattern is not available, scroll-driven re-sync is simply not set up.
            if (_modelTreeViewScrollViewer == null)
            {
                TreeViewAutomationPeer treeViewAutomationPeer = new TreeViewAutomationPeer(ModelTree);
                if (treeViewAutomationPeer != null)
                {
                    ScrollViewerAutomationPeer peer = treeViewAutomationPeer.GetPattern(PatternInterface.Scroll) as ScrollViewerAutomationPeer;
                    if (peer != null)
                    {
                        _modelTreeViewScrollViewer = peer.Owner as ScrollViewer;
                        _modelTreeViewScrollViewer.ScrollChanged += ModelTreeViewScrollChangedEventHandler;
                    }
                }
            }
        }

        /// <summary>
        /// 编辑树节点
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="node"></param>
        /// <param name="addnode"></param>
        /// <param name="OperateType"></param>
        public void EditItemNode(string parent, string node, object addnode, int OperateType)
        {
            if (_viewControl == null)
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
                // addnode must be a boxed ulong here. Unboxing any other type throws
                // InvalidCastException.
                UpdateName((ulong)addnode);
            }
            else if (OperateType == 5)
            {
                UpdateModelTreeCheck();
            }
        }

        /// <summary>
        /// Finds the parent by name, among grouping nodes only, then renames its direct child whose
        /// SModelID matches the item's ID. The ID and text come from SModel, SAnnotation,
        /// SModelView or SHotSpot. Any other type leaves the ID at 0, which never matches, so
        /// nothing changes.
        /// </summary>
        private void EditNode(object parent, object item)
        {
            if (parent == null || item == null)
            {
                return;
            }
            PropertyModelItem parentItem = null;
            PropertyModelItem editingItem = null;
            if (parent is string)
            {
                string parentName = parent as string;
                parentItem = FindItemByName(null, parentName);
            }
            if (parentItem == null || parentItem.Children.Count == 0)
            {
                return;
            }
            ulong itemID = 0;
            string itemName = "";
            if (item is SModel)
            {
                itemID = (item as SModel).GetID();
                itemName = (item as SModel).GetName();
            }
            else if (item is SAnnotation)
            {
                itemID = (item as SAnnotation).GetID();
                itemName = (item as SAnnotation).GetText();
                // Annotation text goes through the parent's GetCorrectName before it is shown.
                itemName = parentItem.GetCorrectName(itemName);
            }
            else if (item is SModelView)
            {
                // The view's ID is cast to ulong to compare with SModelID. Elsewhere the same
                // comparison is made by casting SModelID to long.
                itemID = (ulong)(item as SModelView).GetID();
                itemName = (item as SModelView).GetName();
            }
            else if (item is SHotSpot)
            {
                itemID = (item as SHotSpot).GetID();
                itemName = (item as SHotSpot).GetName();
            }
            foreach (PropertyModelItem child in parentItem.Children)
            {
                if (child.SModelID == itemID && itemID != 0)
                {
                    editingItem = child;
                    break;
                }
            }
            if (editingItem != null)
            {
                editingItem.Name = itemName;
            }
        }

        /// <summary>
        /// Finds the parent by name and removes the direct child whose SModelID equals the item's
        /// ID. It returns right after the removal, because continuing a foreach over a collection
        /// that has just been modified throws.
        /// </summary>
        private void DeleteNode(object parent, object item)
        {
            if (parent == null || item == null)
            {
                return;
            }
            PropertyModelItem parentItem = null;
            if (parent is string)
            {
                string parentName = parent as string;
                parentItem = FindItemByName(null, parentName);
            }
            if (parentItem == null || parentItem.Children.Count == 0)
            {
                return;
            }
            ulong itemID = 0;
            // These shape types are all read through SShape.GetID. Views and hot spots have their
            // own GetID calls below.
            if (item is SModel || item is SAnnotation || item is SMeasureDistance || item is SMeasureAngle || item is SMeasureDiametre || item is SSectionPlane)
            {
                itemID = (item as SShape).GetID();
            }
            else if (item is SModelView)
            {
                itemID = (ulong)(item as SModelView).GetID();
            }
            else if (item is SHotSpot)
            {
                itemID = (item as SHotSpot).GetID();
            }
            foreach (PropertyModelItem child in parentItem.Children)
            {
                if (child.SModelID == itemID && itemID != 0)
                {
                    parentItem.Children.Remove(child);
                    return;
                }
                parentItem.UpdateVisiale();
            }
        }

        /// <summary>
        /// Depth-first search of the data tree by SModelID. With a null targetList it starts from
        /// the tree's bound root collection. ID 0 never matches, so items without a model are never
        /// returned. A result found in a child list is returned at the next loop check, or at the
        /// end after the last sibling.
        /// </summary>
        private PropertyModelItem FindModelItemByID(ObservableCollection<PropertyModelItem> targetList, ulong ID)
        {
            PropertyModelItem result = null;
            if (targetList == null)
            {
                targetList = new ObservableCollection<PropertyModelItem>();
                if (ModelTree.ItemsSource != null)
                {
                    ICollectionView view = CollectionViewSource.GetDefaultView(ModelTree.ItemsSource);
                    // The root collection is taken from the default view's SourceCollection. It is
                    // only found when ModelTree.ItemsSource is an
                    // ObservableCollection<PropertyModelItem>.
                    targetList = view != null ? view.SourceCollection as ObservableCollection<PropertyModelItem> : null;
                }
            }
            foreach (PropertyModelItem item in targetList)
            {
                if (result != null)
                {
                    return result;
                }
                if (item.SModelID == ID && ID != 0)
                {
                    return item;
                }
                if (item.Children != null && item.Children.Count > 0)
                {
                    result = FindModelItemByID(item.Children, ID);
                }
            }
            return result;
        }

        /// <summary>
        /// Searches only items whose Model is null, both for matching and for descending.
        /// Model-backed nodes and everything below them are never visited. A null or empty name
        /// never matches, and the first match in depth-first order wins.
        /// </summary>
        private PropertyModelItem FindItemByName(ObservableCollection<PropertyModelItem> targetList, string name)
        {
            PropertyModelItem result = null;
            if (targetList == null)
            {
                targetList = new ObservableCollection<PropertyModelItem>();
                if (ModelTree.ItemsSource != null)
                {
                    ICollectionView view = CollectionViewSource.GetDefaultView(ModelTree.ItemsSource);
                    targetList = view != null ? view.SourceCollection as ObservableCollection<PropertyModelItem> : null;
                }
            }
            foreach (PropertyModelItem item in targetList)
            {
                if (result != null)
                {
                    return result;
                }
                if (item.Model == null)
                {
                    if (item.Name == name && !string.IsNullOrEmpty(name))
                    {
                        return item;
                    }
                    if (item.Children != null && item.Children.Count > 0)
                    {
                        result = FindItemByName(item.Children, name);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Chooses the icon from the child count: the assembly image when the node has children,
        /// the part image otherwise. Callers run it on a parent after adding or removing children,
        /// so deleting the last child of a node switches it to the part icon. Items without a model
        /// keep their icon.
        /// </summary>
        private void SetModelIcon(PropertyModelItem item)
        {
            if (item == null || item.Model == null)
            {
                return;
            }
            if (item.Children.Count > 0)
            {
                item.Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/icon_asm.png", UriKind.Absolute));
            }
            else
            {
                item.Icon = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/icon_part.png", UriKind.Absolute));
            }
        }

        /// <summary>
        /// Adds a node for an SModel under a parent given either as an SModel, found by ID, or as a
        /// grouping-node name. The new node sits one level below its parent. Items that are not
        /// SModels create no node, and the parent is then scrolled to instead.
        /// </summary>
        private void InsertModelNode(object parent, object item, int iIndex, bool bPasting)
        {
            if (parent == null || item == null)
            {
                return;
            }
            PropertyModelItem parentItem = null;
            PropertyModelItem newItem = null;
            if (parent is SModel)
            {
                SModel parentModel = parent as SModel;
                parentItem = FindModelItemByID(null, parentModel.GetID());
            }
            else if (parent is string)
            {
                string parentName = parent as string;
                parentItem = FindItemByName(null, parentName);
            }
            if (parentItem == null)
            {
                return;
            }
            if (item is SModel)
            {
                newItem = new PropertyModelItem(item as SModel, _viewControl, parentItem, parentItem.SelectedLevel + 1);
            }
            if (newItem != null)
            {
                // Any index from 0 to Count-1 inserts there, and anything else appends. With 3
                // children, index 1 puts the node second, while 3 or -1 puts it last.
                if (iIndex >= 0 && iIndex < parentItem.Children.Count)
                {
                    parentItem.Children.Insert(iIndex, newItem);
                }
                else
                {
                    parentItem.Children.Add(newItem);
                }
            }
            if (newItem != null && newItem.Parent != null)
            {
                newItem.UpdateVisiale();
            }
            if (newItem != null)
            {
                // Selection is queued through SetScrollPosition(object), which runs after layout
                // so the new node's container exists.
                SetScrollPosition(newItem);
            }
            else
            {
                SetScrollPosition(parentItem);
            }
            SetModelIcon(parentItem);
        }

        /// <summary>
        /// Appends a node for each model, in list order, under the node found by the parent's ID,
        /// then refreshes the parent's icon and selects it. ReplaceChildrenHandler uses it after
        /// clearing the old children. If the parent node is not found, nothing is added.
        /// </summary>
        private void InsertModelNode(SModel parent, List<SModel> Items)
        {
            if (parent == null || Items == null)
            {
                return;
            }
            PropertyModelItem parentItem = FindModelItemByID(null, parent.GetID());
            PropertyModelItem newItem = null;
            if (parentItem == null)
            {
                return;
            }
            foreach (SModel model in Items)
            {
                newItem = new PropertyModelItem(model, _viewControl, parentItem, parentItem.SelectedLevel + 1);
                parentItem.Children.Add(newItem);
            }
            SetModelIcon(parentItem);
            SetScrollPosition(parentItem);
        }

        /// <summary>
        /// Places each ItemInfo's model under the node whose SModelID equals the model's current
        /// parent ID, searching the tree depth-first from targetList, or from the bound root when
        /// that is null. Matched entries are removed from InfoList, and true is returned as soon as
        /// it is empty. Entries whose parent node never appears stay in the list, and the call
        /// returns false.
        /// </summary>
        private bool InsertModelNode(ObservableCollection<PropertyModelItem> targetList, List<ItemInfo> InfoList, bool bPasting)
        {
            if (InfoList == null || InfoList.Count == 0)
            {
                return false;
            }
            if (targetList == null)
            {
                targetList = new ObservableCollection<PropertyModelItem>();
                if (ModelTree.ItemsSource != null)
                {
                    ICollectionView view = CollectionViewSource.GetDefaultView(ModelTree.ItemsSource);
                    targetList = view != null ? view.SourceCollection as ObservableCollection<PropertyModelItem> : null;
                }
            }
            PropertyModelItem newItem = null;
            bool bFinished = false;
            foreach (PropertyModelItem targetItem in targetList)
            {
                // Iterating backwards lets entries be removed during the loop without skipping
                // any. For InfoList [a, b], b is handled at i=1 and removed, and a is still
                // visited at i=0.
                for (int i = InfoList.Count - 1; i >= 0; i--)
                {
                    ItemInfo info = InfoList[i];
                    if (info.ChildModel is SModel)
                    {
                        SModel childModel = info.ChildModel as SModel;
                        SModel parentModel = childModel.GetParent();
                        if (parentModel != null && targetItem.SModelID != 0 && targetItem.SModelID == parentModel.GetID())
                        {
                            newItem = new PropertyModelItem(childModel, _viewControl, targetItem, targetItem.SelectedLevel + 1);
                        }
                    }
                    if (newItem != null)
                    {
                        int index = info.Index;
                        // info.Index is the model's position in its parent, as reported by
                        // GetIndex. An index of -1, or one beyond the current child count,
                        // appends.
                        if (index >= 0 && index < targetItem.Children.Count)
                        {
                            targetItem.Children.Insert(index, newItem);
                        }
                        else
                        {
                            targetItem.Children.Add(newItem);
                        }
                        SetModelIcon(targetItem);
                        InfoList.Remove(info);
                        SetScrollPosition(newItem);
                        newItem = null;
                        // Once every entry is placed, the outer loop stops, and the recursive
                        // calls return true up the chain.
                        if (InfoList.Count <= 0)
                        {
                            bFinished = true;
                            break;
                        }
                    }
                }
                if (bFinished)
                {
                    return true;
                }
                if (targetItem.Children != null && targetItem.Children.Count > 0 && InsertModelNode(targetItem.Children, InfoList, bPasting))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a node for an SModel directly through the parent's container. The child list behind
        /// the container's ItemsSource is extended, or a new list becomes its source, and the data
        /// parent's Children gets the item if it is not already there. The parent is then expanded
        /// and laid out so the new node's container exists and can be brought into view.
        /// insertIndex stays -1, so the node is appended.
        /// </summary>
        private void InsertNode(TreeViewItem parentNode, TreeViewItem preNode, object node)
        {
            PropertyModelItem parentItem = parentNode.DataContext as PropertyModelItem;
            if (parentItem == null)
            {
                return;
            }
            int insertIndex = -1;
            ulong newItemID = 0;
            int level = parentItem.SelectedLevel;
            PropertyModelItem newItem = null;
            // Exact type comparison, so a subclass of SModel creates no node.
            if (node.GetType() == typeof(SModel))
            {
                SModel model = node as SModel;
                newItem = new PropertyModelItem(model, _viewControl, parentItem, level + 1);
                newItem.IsVisible = model.Visible();
                newItemID = model.GetID();
            }
            List<PropertyModelItem> childList = new List<PropertyModelItem>();
            if (parentNode.ItemsSource != null)
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(parentNode.ItemsSource);
                childList = view != null ? (List<PropertyModelItem>)view.SourceCollection : null;
                if (childList != null)
                {
                    if (insertIndex >= 0 && insertIndex < childList.Count)
                    {
                        childList.Insert(insertIndex, newItem);
                    }
                    else
                    {
                        childList.Add(newItem);
                    }
                }
            }
            else
            {
                if (insertIndex >= 0 && insertIndex < childList.Count)
                {
                    childList.Insert(insertIndex, newItem);
                }
                else
                {
                    childList.Add(newItem);
                }
                // A container that had no ItemsSource gets a new list holding only the new item.
                parentNode.ItemsSource = childList;
            }
            parentNode.Items.Refresh();
            // The data parent is updated only if the list change above did not already place the
            // item in its Children.
            if (parentItem.Children == null || !parentItem.Children.Contains(newItem))
            {
                parentItem.InsertItems(insertIndex, newItem);
            }
            parentNode.IsExpanded = true;
            parentNode.UpdateLayout();
            TreeViewItem newNode = GetSelectItem(parentNode, newItemID);
            if (newNode != null)
            {
                newNode.BringIntoView();
            }
        }

        /// <summary>
        /// Updates a node after its object changed. For an SModel, the node is found anywhere in
        /// the realized tree by ID, and its name and visibility are copied from the model.
        /// Annotations, views and hot spots are matched only among parentNode's direct children.
        /// Every check uses the exact type.
        /// </summary>
        private void EditNode(TreeViewItem parentNode, object node)
        {
            PropertyModelItem parentItem = parentNode.DataContext as PropertyModelItem;
            if (parentItem == null || parentItem.Children == null)
            {
                return;
            }
            if (node.GetType() == typeof(SModel))
            {
                SModel model = node as SModel;
                PropertyModelItem modelItem = GetPropertyModelItem(ModelTree, model.GetID());
                if (modelItem != null)
                {
                    string modelName = model.GetName();
                    if (modelItem.Name != modelName)
                    {
                        modelItem.Name = modelName;
                    }
                    modelItem.IsVisible = model.Visible();
                }
            }
            if (node.GetType() == typeof(SAnnotation))
            {
                SAnnotation annotation = node as SAnnotation;
                foreach (PropertyModelItem child in parentItem.Children)
                {
                    if (child.SModelID == annotation.GetID())
                    {
                        child.GetCorrectName(annotation.GetText());
                        parentNode.Items.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(SModelView))
            {
                SModelView modelView = node as SModelView;
                foreach (PropertyModelItem child in parentItem.Children)
                {
                    if ((long)child.SModelID == modelView.GetID())
                    {
                        child.Name = modelView.GetName();
                        parentNode.Items.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(SHotSpot))
            {
                SHotSpot hotSpot = node as SHotSpot;
                foreach (PropertyModelItem child in parentItem.Children)
                {
                    if (child.SModelID == hotSpot.GetID())
                    {
                        child.Name = hotSpot.GetName();
                        parentNode.Items.Refresh();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Removes parentNode's direct child whose SModelID matches the object's ID, for each
        /// supported exact type, and refreshes the container. Each branch returns right after the
        /// removal so the enumeration does not continue over a modified collection. Section planes
        /// are also dropped from the parent's tmpSectionCheckedList.
        /// </summary>
        private void DeleteNode(TreeViewItem parentNode, object node)
        {
            PropertyModelItem parentItem = parentNode.DataContext as PropertyModelItem;
            if (parentItem == null || parentItem.Children == null)
            {
                return;
            }
            if (node.GetType() == typeof(SModel))
            {
                SModel model = node as SModel;
                foreach (PropertyModelItem child in parentItem.Children)
                {
                    if (child.SModelID == model.GetID())
                    {
                        parentItem.Children.Remove(child);
                        parentNode.Items.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(SAnnotation))
            {
                SAnnotation annotation = node as SAnnotation;
                foreach (PropertyModelItem child in parentItem.Children)
                {
                    if (child.SModelID == annotation.GetID())
                    {
                        parentItem.Children.Remove(child);
                        parentNode.Items.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(SModelView))
            {
                SModelView modelView = node as SModelView;
                foreach (PropertyModelItem child in parentItem.Children)
                {
                    if ((long)child.SModelID == modelView.GetID())
                    {
                        parentItem.Children.Remove(child);
                        parentNode.Items.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(SHotSpot))
            {
                SHotSpot hotSpot = node as SHotSpot;
                foreach (PropertyModelItem child in parentItem.Children)
                {
                    if (child.SModelID == hotSpot.GetID())
                    {
                        parentItem.Children.Remove(child);
                        parentNode.Items.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(SMeasureDistance) || node.GetType() == typeof(SMeasureAngle) || node.GetType() == typeof(SMeasureDiametre))
            {
                SMeasure measure = node as SMeasure;
                foreach (PropertyModelItem child in parentItem.Children)
                {
                    if (child.SModelID == measure.GetID())
                    {
                        parentItem.Children.Remove(child);
                        parentNode.Items.Refresh();
                        return;
                    }
                }
            }
            if (node.GetType() == typeof(SSectionPlane))
            {
                SSectionPlane sectionPlane = node as SSectionPlane;
                foreach (PropertyModelItem child in parentItem.Children)
                {
                    if (child.SModelID == sectionPlane.GetID())
                    {
                        parentItem.Children.Remove(child);
                        parentItem.tmpSectionCheckedList.Remove(child);
                        parentNode.Items.Refresh();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 设置当前视图节点
        /// </summary>
        /// <param name="modelView"></param>
        public void SetCurrentViewNode(SModelView modelView)
        {
            TreeViewItem viewNode = GetNode(ModelTree, ControlResource.FindString("Model_CustomView"));
            if (viewNode != null)
            {
                for (int i = 0; i < viewNode.Items.Count; i++)
                {
                    TreeViewItem childItem = viewNode.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                    if (childItem != null)
                    {
                        // View IDs are compared as signed values, so SModelID is cast to long
                        // here.
                        if ((long)(childItem.DataContext as PropertyModelItem).SModelID == modelView.GetID())
                        {
                            childItem.FontWeight = FontWeights.Bold;
                        }
                        else
                        {
                            childItem.FontWeight = FontWeights.Normal;
                        }
                    }
                }
            }
            viewNode = GetNode(ModelTree, ControlResource.FindString("Model_BaseView"));
            if (viewNode != null)
            {
                for (int i = 0; i < viewNode.Items.Count; i++)
                {
                    TreeViewItem childItem = viewNode.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                    if (childItem != null)
                    {
                        if ((long)(childItem.DataContext as PropertyModelItem).SModelID == modelView.GetID())
                        {
                            childItem.FontWeight = FontWeights.Bold;
                        }
                        else
                        {
                            childItem.FontWeight = FontWeights.Normal;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for a node whose Name equals node. All direct children are checked first, then
        /// each child is searched recursively. A collapsed child with items is expanded, and
        /// UpdateLayout forces its containers to be generated before the search. A child searched
        /// without a match is collapsed afterwards, even one that was expanded before, while the
        /// branch holding the match stays open.
        /// </summary>
        private TreeViewItem GetNode(ItemsControl Node, string node)
        {
            TreeViewItem result = null;
            if (Node == null)
            {
                return result;
            }
            for (int i = 0; i < Node.Items.Count; i++)
            {
                TreeViewItem childItem = Node.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (childItem != null)
                {
                    PropertyModelItem modelItem = childItem.DataContext as PropertyModelItem;
                    if (modelItem != null && modelItem.Name.Equals(node))
                    {
                        result = childItem;
                        return result;
                    }
                }
            }
            for (int i = 0; i < Node.Items.Count; i++)
            {
                TreeViewItem childItem = Node.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (childItem != null && !childItem.IsExpanded && childItem.Items.Count > 0)
                {
                    childItem.IsExpanded = true;
                    childItem.UpdateLayout();
                }
                // A null childItem, for an item without a container, returns null here, and the
                // loop moves on.
                result = GetNode(childItem, node);
                if (result != null)
                {
                    return result;
                }
                if (childItem != null)
                {
                    childItem.IsExpanded = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Same name match as GetNode, but only among generated direct children, and with no
        /// expansion.
        /// </summary>
        private TreeViewItem GetChildNode(ItemsControl Node, string node)
        {
            TreeViewItem result = null;
            if (Node != null)
            {
                for (int i = 0; i < Node.Items.Count; i++)
                {
                    TreeViewItem childItem = Node.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                    if (childItem == null)
                    {
                        continue;
                    }
                    PropertyModelItem modelItem = childItem.DataContext as PropertyModelItem;
                    if (modelItem != null && modelItem.Name.Equals(node))
                    {
                        result = childItem;
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取PanelListener
        /// </summary>
        /// <returns></returns>
        public MIROVIA.SView.PluginBase.PanelListener GetListener()
        {
            return _pageListener;
        }
        
        

        /// <summary>
        /// Attaches a control and rebuilds the data without subscribing any model-manager events
        /// and without detaching anything from a previous control.
        /// </summary>
        public void SetInitData(MIROVIA.SView.Base.SViewControl viewControl)
        {
            if (_listner == null)
            {
                _listner = new ModelListener();
            }

            _viewControl = viewControl;
            _viewControl.Selector.AddListener(_listner);
            _data = new ModelData(_viewControl, this);

            this.DataContext = _data;

            _listner.assemblyViewModel = _data;
        }

        /// <summary>
        /// Rebuilds the data from the given control, which may be null, without changing
        /// _viewControl, the listener or any subscription.
        /// </summary>
        public void SetCloseData(MIROVIA.SView.Base.SViewControl viewControl)
        {
            _data = new ModelData(viewControl, this);

            this.DataContext = _data;
        }


       /// <summary>
       /// Forces layout so containers are up to date, finds the container for ID among generated
       /// items, and brings it into view. If that container has not been generated, nothing
       /// scrolls. A ulong argument binds to this overload, while a PropertyModelItem argument
       /// binds to the object overload below.
       /// </summary>
       public void SetScrollPosition(ulong ID)
       {
            this.ModelTree.UpdateLayout();

           TreeViewItem targetItem = this.GetSelectItem(ModelTree, ID);

            if (targetItem != null)
                targetItem.BringIntoView(); 
       }

       public void SetScrollPosition(object obj)
       {
           // Deferred to Loaded priority so that items added just before this call have their
           // containers before the selection changes. Objects that are not PropertyModelItems, and
           // null, are ignored.
           Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() =>
           {
               PropertyModelItem modelItem = obj as PropertyModelItem;
               if (modelItem != null)
               {
                   _data.TreeSelction.MySelectedItem = modelItem;
               }
           }));
       }

       /// <summary>
       /// Depth-first over generated containers, returning the first whose item has the given
       /// SModelID. An item without a container is skipped together with its whole subtree.
       /// </summary>
       public TreeViewItem GetSelectItem(ItemsControl parentContainer, ulong ID)
        {
            foreach (object item in parentContainer.Items)
            {
                TreeViewItem childItem = (parentContainer.ItemContainerGenerator.ContainerFromItem(item)) as TreeViewItem;
                PropertyModelItem model = item as PropertyModelItem;
                if (childItem != null && model != null && model.SModelID == ID)
                {
                    return childItem;
                }

                if (childItem != null && childItem.Items.Count > 0)
                {
                    TreeViewItem result = this.GetSelectItem(childItem, ID);
                    if (result != null)
                        return result;
                }
            }

            return null;
        }

       /// <summary>
       /// Same walk as GetSelectItem, but it returns the data item instead of its container.
       /// </summary>
       private PropertyModelItem GetPropertyModelItem(ItemsControl parentContainer, ulong ID)
       {
           foreach (object item in parentContainer.Items)
           {
               TreeViewItem childItem = (parentContainer.ItemContainerGenerator.ContainerFromItem(item)) as TreeViewItem;
               PropertyModelItem model = item as PropertyModelItem;
               if (childItem != null && model != null && model.SModelID == ID)
               {
                   return model;
               }

               if (childItem != null && childItem.Items.Count > 0)
               {
                   PropertyModelItem result = this.GetPropertyModelItem(childItem, ID);
                   if (result != null)
                       return result;
               }
           }

           return null;
       }
        
        /// <summary>
        /// 获取树结构数据
        /// </summary>
        public void GetData()
        {
            foreach (object item in ModelTree.Items)
            {
            }
        }
        
        /// <summary>
        /// 响应鼠标右击消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_viewControl == null)
            {
                _contextMenu.Visibility = Visibility.Hidden;
                return;
            }
            // 根据用户SelectedItem判断，加载contextMenu。
            PropertyModelItem pModuleItem = ModelTree.SelectedItem as PropertyModelItem;
            TextBlock textBlock = e.OriginalSource as TextBlock;
            if (textBlock != null)
            {
                PropertyModelItem tmp = textBlock.DataContext as PropertyModelItem;
            }
            // Walks up from the clicked element, including the element itself, to the nearest
            // exact TreeViewItem. Clicking outside any item gives null, and InsertMenuItem then
            // leaves the menu empty.
            TreeViewItem treeItem = VisualUpwardSeach<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            if (_viewControl.VersionType != VersionType.RCPVersion)
            {
                InsertMenuItem(treeItem);
            }
            else if (treeItem != null)
            {
                PropertyModelItem childItem = treeItem.DataContext as PropertyModelItem;
                if (childItem != null && !childItem.SMark.Equals("SModel"))
                {
                    InsertMenuItem(treeItem);
                }
            }
            if (_contextMenu.Items.Count >= 1)
            {
                _contextMenu.Visibility = Visibility.Visible;
            }
            else
            {
                _contextMenu.Visibility = Visibility.Hidden;
            }
            // Recorded last, so the menu manager's commands act on this item.
            _curSelectedItem = treeItem;
        }

        /// <summary>
        /// Marking the right-button release as handled stops the tree's context menu from opening.
        /// The menu opens only over a text block whose item has IsContextMenuShow set; anywhere
        /// else it stays closed.
        /// </summary>
        private void OnMouseRightButtonUp(object sender, MouseEventArgs e)
        {
            TextBlock textBlock = e.OriginalSource as TextBlock;
            if (textBlock != null)
            {
                PropertyModelItem node = textBlock.DataContext as PropertyModelItem;
                if (node != null)
                {
                    e.Handled = !node.IsContextMenuShow;
                    return;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Only a double click on a label, meaning a TextBlock found at or above the clicked
        /// element, starts renaming. Renaming itself works from the first selected item, not from
        /// the clicked one.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
           if (!(VisualUpwardSeach<TextBlock>(e.OriginalSource as DependencyObject) is TextBlock))
            {
                return;
            }
            TreeViewItem node = ModelTree.SelectedItem as TreeViewItem;
            if (node != null)
            {
                object item = node.DataContext as PropertyModelItem;
            }
            else
            {
                object item = ModelTree.SelectedItem;
            }
            RenameTreeViewItem();
            e.Handled = true;
        }

        /// <summary>
        /// Opens in-place rename for the first selected item, and only when its Mark is
        /// "CustomView" or "SModel". The first TextBox and TextBlock in the item's visual subtree
        /// are taken as the editor and the label. The box gets the label's text, is at least as
        /// wide as the label, and is shifted left by the label's width so it covers it. Its text is
        /// then selected and rename state is set.
        /// </summary>
        public void RenameTreeViewItem()
        {
            TreeViewItem selectItem = null;
            GetFirstSelectedItem(ModelTree, ref selectItem);
            if (selectItem == null)
            {
                return;
            }
            bool bEnabled = false;
            PropertyModelItem curSelectItem = selectItem.DataContext as PropertyModelItem;
            if (curSelectItem == null)
            {
                return;
            }
            switch (curSelectItem.Mark)
            {
                case "CustomView":
                    bEnabled = true;
                    break;
                case "SModel":
                    bEnabled = true;
                    break;
                default:
                     bEnabled = false;
                    break;
            }
            if (!bEnabled)
            {
                return;
            }
            TextBox renameTextBox = this.FindVisualChild<TextBox>(selectItem);
            if (renameTextBox == null)
            {
                return;
            }
            TextBlock renameTextBlock = this.FindVisualChild<TextBlock>(selectItem);
            if (renameTextBlock == null)
            {
                return;
            }
            renameTextBox.Text = renameTextBlock.Text;
            renameTextBox.MinWidth = renameTextBlock.ActualWidth;
            Thickness margin = renameTextBox.Margin;
            // For a label 80 pixels wide, the box gets MinWidth 80 and a left margin of -80, so it
            // starts where the label starts.
            margin.Left = 0 - renameTextBlock.ActualWidth;
            renameTextBox.Margin = margin;
            renameTextBox.Visibility = Visibility.Visible;
            renameTextBox.Focus();
            renameTextBox.SelectAll();
            bRenameState = true;
        }

        /// <summary>
        /// Commits a rename when the box loses focus. The box is hidden, and for "SModel" items the
        /// change is recorded as one undo step before the tree name and the model name are both
        /// set. Other marks such as "CustomView" only close the box, and the typed text is not
        /// applied.
        /// </summary>
        private void RenameTextBox_LostFous(object sender, RoutedEventArgs e)
        {
            TreeViewItem selectItem = this.GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (selectItem == null)
            {
                return;
            }
            string newName = null;
            TextBox renameTextBox = this.FindVisualChild<TextBox>(selectItem);
            if (renameTextBox != null)
            {
                newName = renameTextBox.Text;
                renameTextBox.Visibility = Visibility.Collapsed;
            }
            else
            {
                return;
            }
            TextBlock renameTextBlock = this.FindVisualChild<TextBlock>(selectItem);
            if (renameTextBlock == null)
            {
                return;
            }
            PropertyModelItem curSelectItem = selectItem.DataContext as PropertyModelItem;
            if (curSelectItem == null)
            {
                return;
            }
            string markType = curSelectItem.Mark;
            switch (markType)
            {
                case "SModel":
                    {
                        CLIUnDoRecorder unDoRecorder = ViewControl.GetUnDoRecorder();
                        // The undo label is the resource prefix, a hyphen and the model's old
                        // name, since GetName runs before SetName. For a part named Bracket, that
                        // gives "<prefix>-Bracket".
                        unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_ModelRename") + "-" + curSelectItem.Model.GetName());
                        unDoRecorder.EditInstance(curSelectItem.Model);
                        curSelectItem.Name = newName;
                        curSelectItem.Model.SetName(newName);
                        unDoRecorder.EndRecord(true);
                        break;
                    }
            }
            bRenameState = false;
        }

        /// <summary>
        /// Pre-order search of generated containers. The first selected item wins, and the result
        /// comes back through the ref argument, which callers pass as null. The loop breaks as soon
        /// as a recursive call has set it.
        /// </summary>
        private void GetFirstSelectedItem(ItemsControl node, ref TreeViewItem firstSelectedItem)
        {
            if (node == null)
            {
                return;
            }
            for (int i = 0; i < node.Items.Count; i++)
            {
                TreeViewItem item = node.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (item != null)
                {
                    PropertyModelItem modelItem = item.DataContext as PropertyModelItem;
                    if (modelItem != null && modelItem.IsSelected)
                    {
                        firstSelectedItem = item;
                        return;
                    }

                    GetFirstSelectedItem(item, ref firstSelectedItem);
                    if (firstSelectedItem != null)
                    {
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Depth-first search of the visual subtree that returns the first element of type
        /// childItem, subclasses included. Which TextBox or TextBlock is found therefore depends on
        /// the order of elements in the item template.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
           return null;
        }

        /// <summary>
        /// The type parameter is named TreeViewItem, so inside this method that name means the
        /// requested type, and callers pass the WPF TreeViewItem. The search starts at obj's
        /// parent, so obj itself is never returned, and obj must be an element of the visual tree.
        /// </summary>
        private TreeViewItem GetParentObjectEx<TreeViewItem>(DependencyObject obj) where TreeViewItem : FrameworkElement
        {
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                if (parent is TreeViewItem)
                {
                    return parent as TreeViewItem;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        /// <summary>
        /// Handles replaceChildrenEvent. The parent model is looked up by ID, the nodes of the
        /// children it reports now are removed by ID, and nodes for the given models are appended
        /// under it. If the parent ID does not resolve to an SModel, nothing changes.
        /// </summary>
        public void ReplaceChildrenHandler(ulong parentID, List<SModel> models)
        {
            SModel parentModle = _viewControl.NativeShapeManager.GetShape(parentID) as SModel;
            if (parentModle == null)
            {
                return;
            }
            ArrayList childrenList = parentModle.GetChildren();
            if (childrenList != null && childrenList.Count > 0)
            {
                List<ulong> childrenIDList = new List<ulong>();
                foreach (SModel childModel in childrenList)
                {
                    if (childModel != null)
                    {
                        childrenIDList.Add(childModel.GetID());
                    }
                }
                // DeleteItem removes IDs from the list as it finds them, so this list is built
                // here and passed only once.
                DeleteItem(null, childrenIDList);
            }
            InsertModelNode(parentModle, models);
        }

        /// <summary>
        /// Handles renameModelEvent by copying the model's current name onto its node. An ID with
        /// no node is ignored.
        /// </summary>
        public void RenameModelHandler(ulong modelID)
        {
            PropertyModelItem modelItem = FindModelItem(null, modelID);
            if (modelItem == null)
            {
                return;
            }
            if (modelItem.Model != null)
            {
                modelItem.Name = modelItem.Model.GetName();
            }
        }

        /// <summary>
        /// Searches each level back to front. All items at a level are checked first, then each
        /// item's children are searched recursively, last sibling first. With null Items it starts
        /// from the tree's bound root collection.
        /// </summary>
        private PropertyModelItem FindModelItem(ObservableCollection<PropertyModelItem> Items, ulong modelID)
        {
            PropertyModelItem result = null;
            if (Items == null)
            {
                Items = new ObservableCollection<PropertyModelItem>();
                Items = CollectionViewSource.GetDefaultView(ModelTree.ItemsSource).SourceCollection as ObservableCollection<PropertyModelItem>;
            }

            for (int i = Items.Count - 1; i >= 0; i--)
            {
                PropertyModelItem modelItem = Items[i] as PropertyModelItem;
                if (modelID == modelItem.SModelID)
                {
                    result = modelItem;
                    break;
                }
            }
            if (result != null)
            {
                return result;
            }

            for (int i = Items.Count - 1; i >= 0; i--)
            {
                PropertyModelItem modelItem = Items[i] as PropertyModelItem;
                
                    result = FindModelItem(modelItem.Children, modelID);
                    if (result != null)
                    {
                        break;
                    }
                
            }
            return result;
        }


        /// <summary>
        /// First half of a replace: the node of the model about to be replaced is removed by ID.
        /// AfterReplaceModelHandler adds the new node afterwards.
        /// </summary>
        public void BeforeReplaceModelHandler(ulong modelID)
        {

            List<ulong> IDs = new List<ulong>();
            IDs.Add(modelID);
            DeleteItem(null, IDs);
        }
        /// <summary>
        /// Pre-order collection of the path of model and of every descendant into childPaths.
        /// </summary>
        private void GetChildPath(SModel model, ref List<string> childPaths)
        {
            if (model == null)
            {
                return;
            }

            childPaths.Add(model.GetPath());

            ArrayList children = model.GetChildren();
            if (children == null)
            {
                return;
            }

            for (int i = 0; i < children.Count; i++)
            {
                SModel childItem = children[i] as SModel;
                if (childItem != null)
                {
                    GetChildPath(childItem,ref childPaths);
                }
            }
        }

        /// <summary>
        /// Second half of a replace. The replacement is looked up by ID and inserted under its
        /// parent's node at the index the parent reports. A model with no parent gets no node.
        /// </summary>
        public void AfterReplaceModelHandler(ulong modelID)
        {

            List<ItemInfo> itemlist = new List<ItemInfo>();
            SModel model = _viewControl.NativeShapeManager.GetShape(modelID) as SModel;
            if (model != null && model.GetParent() != null)
            {
                ItemInfo info = new ItemInfo(model, model.GetParent().GetIndex(model));
                itemlist.Add(info);
            }

            InsertModelNode(null, itemlist, false);
        }
        /// <summary>
        /// For each path in beforeReplaced that does not appear in afterReplaced, the related data
        /// is cleared through DeleteChild, DeletePMI and DeleteHotspot. Paths present in both lists
        /// are kept. The comparison is a nested scan, so it costs the product of the two list
        /// lengths.
        /// </summary>
        private void DeleteExtraModel(ref List<string> beforeReplaced,ref List<string> afterReplaced)
        {
            if (beforeReplaced.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < beforeReplaced.Count; i++)
            {
                string beforeReplacedPath = beforeReplaced[i];
                bool hasItem = false;
                for (int j = 0; j < afterReplaced.Count; j++)
                {
                    string afterReplacedPath = afterReplaced[j];
                    if (beforeReplacedPath == afterReplacedPath)
                    {
                        hasItem = true;
                        break;
                    }
                }
                if (!hasItem)
                {
                    DeleteChild(beforeReplacedPath);
                    DeletePMI(beforeReplacedPath);
                    DeleteHotspot(beforeReplacedPath);
                }
            }
        }

        
        /// <summary>
        /// No preparation happens before a move. The tree is fixed up entirely in
        /// AfterMoveModelHandler.
        /// </summary>
        public void BeforeMoveModelHandler(List<ulong> modelPaths)
        {
        }

        /// <summary>
        /// Reconciles the tree after models were moved. For each model that still has a parent, its
        /// new index is recorded. All old nodes are then removed by ID, and nodes are inserted at
        /// the new positions. Removal must come first, or the search in InsertModelNode would add a
        /// second node next to the old one. Moved models with no parent are removed and not shown
        /// again.
        /// </summary>
        public void AfterMoveModelHandler(List<ulong> modelIDs)
        {
            // DeleteItem consumes its ID list, so it gets a copy and the event's list is left
            // intact.
            List<ulong> sourceIDs = new List<ulong>();

            foreach (ulong modelID in modelIDs)
            {
                sourceIDs.Add(modelID);
            }

            List<ItemInfo> itemlist = new List<ItemInfo>();
            foreach (ulong modelID in sourceIDs)
            {
                SModel model = _viewControl.NativeShapeManager.GetShape(modelID) as SModel;
                if (model != null)
                {
                    ItemInfo info = new ItemInfo(model, -1);
                    
                    if (model.GetParent() != null)
                    {
                        info.Index = model.GetParent().GetIndex(model);
                        itemlist.Add(info);
                    }
                }
            }

            DeleteItem(null, sourceIDs);

            InsertModelNode(null, itemlist, false);
        }

        /// <summary>
        /// Recursive over generated containers. It deletes, through ModelData.DeleteModelItem, the
        /// first item whose model path equals strModelPath and whose parent's model path equals
        /// strParentPath, and returns true then. An item that matches on path but has no
        /// model-backed parent stops the search of its branch with false.
        /// </summary>
        private bool DeleteModelItem(TreeViewItem item, string strModelPath, string strParentPath)
        {
            bool result = false;
            if (item == null)
            {
                return result;
            }
            PropertyModelItem pmItem = item.DataContext as PropertyModelItem;
            if (pmItem == null)
            {
                return result;
            }
            if (pmItem.Model != null)
            {
                string temp = pmItem.Model.GetPath();
            }
            if (pmItem.Model != null && pmItem.Model.GetPath() == strModelPath)
            {
                if (pmItem.Parent == null || pmItem.Parent.Model == null)
                {
                    return result;
                }
                if (pmItem.Parent.Model.GetPath() == strParentPath)
                {
                    _data.DeleteModelItem(_viewControl, pmItem,pmItem.Parent);
                    return true;
                }
            }
            for (int i=0; i<item.Items.Count; ++i)
            {
                TreeViewItem childItem = item.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (childItem != null)
                {
                    result = DeleteModelItem(childItem, strModelPath, strParentPath);
                    if (result == true)
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Handles pasteEvent by adding a node for each pasted model at its index in its parent. A
        /// model without a parent gets index -1, and InsertModelNode cannot place it because no
        /// parent node matches.
        /// </summary>
        public void PasteModelHandler(List<ulong> modelIDs)
        {
            List<ItemInfo> itemlist = new List<ItemInfo>();
            foreach (ulong modelID in modelIDs)
            {
                SModel pasteModel = _viewControl.NativeShapeManager.GetShape(modelID) as SModel;
                if (pasteModel != null)
                {
                    ItemInfo info = new ItemInfo(pasteModel, pasteModel.GetParent() != null ? pasteModel.GetParent().GetIndex(pasteModel) : -1);
                    itemlist.Add(info);
                }
            }

            InsertModelNode(null, itemlist, false);
        }

        private void InsertModelHandler(int iIndex, ulong modelId)
        {
            InsertModel(iIndex, modelId, false);
        }

        /// <summary>
        /// Resolves the inserted model by ID and adds it under its parent's node at iIndex. A model
        /// with no parent, or an ID that is not an SModel, adds nothing.
        /// </summary>
        private void InsertModel(int iIndex, ulong modelId,bool bPasting)
        {
            SModel insertingModel = _viewControl.NativeShapeManager.GetShape(modelId) as SModel;
            if (insertingModel != null && insertingModel.GetParent() != null)
            {
                SModel Item = insertingModel.GetParent();

                InsertModelNode(Item, insertingModel, iIndex,bPasting);
            }
        }

        /// <summary>
        /// Searches viewItem's descendants, not viewItem itself, for a model path. Direct children
        /// are checked first, then each child recursively. A collapsed viewItem is expanded and
        /// laid out so its containers exist, and it is collapsed again when it does not hold the
        /// match.
        /// </summary>
        private TreeViewItem GetTreeViewItemByModelPath_H(TreeViewItem viewItem, string strModelPath)
        {
            TreeViewItem result = null;
            if (viewItem == null)
            {
                return result;
            }
            bool bIsExpanded = false;
            if (!viewItem.IsExpanded && viewItem.Items.Count>0)
            {
                viewItem.IsExpanded = true;
                viewItem.UpdateLayout();
                bIsExpanded = true;
            }
            for (int i = 0; i < viewItem.Items.Count; ++i)
            {
                TreeViewItem curItem = viewItem.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (curItem != null)
                {
                    PropertyModelItem pMItem = curItem.DataContext as PropertyModelItem;
                    if (pMItem != null && pMItem.Model != null && pMItem.Model.GetPath() == strModelPath)
                    {
                        result = curItem;
                        if (bIsExpanded)
                        {
                            viewItem.IsExpanded = false;
                        }
                        return result;
                    }
                }
            }
            for (int i = 0; i < viewItem.Items.Count; ++i)
            {
                TreeViewItem childItem = viewItem.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (childItem != null)
                {
                    result = GetTreeViewItemByModelPath_H(childItem,strModelPath);
                    if (result != null)
                    { 
                        break;
                    }
                    if (bIsExpanded)
                    {
                        viewItem.IsExpanded = false;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Like the variant above, but viewItem itself is checked first, and matching is
        /// depth-first in child order.
        /// </summary>
        private TreeViewItem GetTreeViewItemByModelPath(TreeViewItem viewItem, string strModelPath)
        {
            TreeViewItem result = null;
            if (viewItem == null)
            {
                return result;
            }
            PropertyModelItem pMItem = viewItem.DataContext as PropertyModelItem;
            if (pMItem != null && pMItem.Model != null && pMItem.Model.GetPath() == strModelPath)
            {
                result = viewItem;
                return result;
            }
            bool bIsExpanded = false;
            if (!viewItem.IsExpanded && viewItem.Items.Count > 0)
            {
                viewItem.IsExpanded = true;
                viewItem.UpdateLayout();
                bIsExpanded = true;
            }
            for (int i = 0; i < viewItem.Items.Count; ++i)
            {
                 TreeViewItem childItem = viewItem.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                 if (childItem != null)
                 {
                     result = GetTreeViewItemByModelPath(childItem, strModelPath);
                     if (result != null)
                     {
                         break;
                     }
                     if (bIsExpanded)
                     {
                         viewItem.IsExpanded = false;
                     }
                 }
            }
            return result;
        }
        /// <summary>
        /// Finds a model by path in the model hierarchy, starting from the top model, so collapsed
        /// or ungenerated tree branches do not matter. Returns null when no control or top model
        /// exists.
        /// </summary>
        private SModel GetModelByPath(string strPath)
        {
            SModel result = null;
            if (_viewControl == null)
            {
                return result;
            }
            SModel topModel = _viewControl.GetTopModel();
            if (topModel == null)
            {
                return result;
            }
            result = GetModelByPath(topModel, strPath);
            return result;
        }
        private SModel GetModelByPath(SModel model, string strPath)
        {
            SModel result = null;
            if (model == null)
            {
                return result;
            }
            if (model.GetPath() == strPath)
            {
                result = model;
                return result;
            }
            ArrayList children = model.GetChildren();
            if (children == null)
            {
                return result;
            }
            for (int i = 0; i < children.Count; ++i)
            {
                SModel childItem = children[i] as SModel;
                if (childItem != null)
                {
                    result = GetModelByPath(childItem, strPath);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The handler copies the event's IDs because DeleteItem removes each ID from the list it
        /// is given.
        /// </summary>
        private void DeleteModelHandler(List<ulong> modelIDs)
        {
            List<ulong> IDs = new List<ulong>();
            foreach (ulong ID in modelIDs)
            {
                IDs.Add(ID);
            }


            DeleteModel(IDs);
        }

        private void DeleteModel(List<ulong> modelIDs)
        {
            DeleteItem(null, modelIDs);
        }

        /// <summary>
        /// Walks each level back to front, removing nodes whose SModelID is in modelIDs and taking
        /// those IDs out of the list. Non-matching nodes are searched recursively. When the list
        /// empties, a neighbour is selected: the previous sibling, else the item now at the same
        /// index, else the parent. IDs that never match stay in the list, and nothing is selected.
        /// </summary>
        private void DeleteItem(ObservableCollection<PropertyModelItem> Items, List<ulong> modelIDs)
        {
            if (Items == null)
            {
                Items = new ObservableCollection<PropertyModelItem>();
                Items = CollectionViewSource.GetDefaultView(ModelTree.ItemsSource).SourceCollection as ObservableCollection<PropertyModelItem>;
            }

            // Going backwards keeps the indexes of unvisited items valid after Items.Remove.
            for (int i = Items.Count -1 ; i >= 0; i--)
            {
                PropertyModelItem modelItem = Items[i] as PropertyModelItem;
                if (modelIDs.Count == 0)
                {
                    return;
                }
                if (modelIDs.Contains(modelItem.SModelID))
                { 
                    modelIDs.Remove(modelItem.SModelID);
                    
                    Items.Remove(modelItem);

                    SModel _model = modelItem.Model;
                    if (_model != null)
                    {
                        DeleteModelRelation(_model);//清除相应的PMI,Hotspot
                    }

                    // The parent's child count just changed, so its icon may need to switch
                    // between assembly and part.
                    SetModelIcon(modelItem.Parent);

                    //是否已删完(IDs删完列表删完)
                    if (modelIDs.Count <= 0)
                    {
                        PropertyModelItem ItemToFoucus = null;
                        // With siblings [A, B, C], deleting C (i=2) selects B. Deleting A (i=0)
                        // selects B, which now sits at index 0. Deleting an only child selects the
                        // parent.
                        if (i >= 1)
                        {
                            ItemToFoucus = Items[i - 1];
                        }
                        else if ( i == 0 && Items.Count >= 1)
                        {
                            ItemToFoucus = Items[i];
                        }
                        else
                        {
                            ItemToFoucus = modelItem.Parent;
                        }
                        this.SetScrollPosition(ItemToFoucus);
                        return;
                    }
                }
                else 
                {
                    if (modelItem.Children != null && Items[i].Children.Count > 0)
                    {
                        this.DeleteItem(modelItem.Children, modelIDs);
                    }
                }
            }
        }

        /// <summary>
        /// Passes the removed model's path to DeleteChild, DeletePMI and DeleteHotspot. DeleteChild
        /// finds the model again by path from the top model, so a model that is no longer in the
        /// hierarchy leads to no descendant clean-up.
        /// </summary>
        private void DeleteModelRelation(SModel model)
        {
            if (model == null)
            {
                return;
            }
            string strModelPath = model.GetPath();
            DeleteChild(strModelPath);
            DeletePMI(strModelPath);
            DeleteHotspot(strModelPath);
        }
        /// <summary>
        /// 在删除模型或者剖切后删除与之属于父子关系的PMI/Hotspot
        /// </summary>
        /// <param name="strModelPath"></param>
        private void DeleteChild(string strModelPath)
        {
            SModel topModel = _viewControl.GetTopModel();
            if (topModel == null)
            {
                return;
            }
            SModel deletedModel = FindModelByPath(strModelPath, topModel);
            if (deletedModel == null)
            {
                return;
            }
            ArrayList children = deletedModel.GetChildren();
            if (children != null)
            {
                foreach (SModel child in children)
                {
                    if (child != null)
                    {
                        DeleteChild(child);
                    }
                }
            }
        }
        
        /// <summary>
        ///在删除模型或者剖切后删除与之属于父子关系的PMI/Hotspot
        /// </summary>
        /// <param name="model"></param>
        private void DeleteChild(SModel model)
        {
            if (model == null)
            {
                return;
            }
            ArrayList children = model.GetChildren();
            if (children != null )
            {
                foreach (SModel child in children)
                {
                    if (child != null)
                    {
                        DeleteChild(child);
                    }
                }
            }
            string strModelPath = model.GetPath();
            DeletePMI(strModelPath);
            DeleteHotspot(strModelPath);
        }

        /// <summary>
        /// Depth-first search of the model hierarchy for a path, returning the first match. A model
        /// whose children list is null or empty ends its branch.
        /// </summary>
        private SModel FindModelByPath(string strModelPath, SModel model)
        {
            SModel result = null;
            if (model == null)
            {
                return result;
            }
            if (model.GetPath() == strModelPath)
            {
                return  model;
            }
            ArrayList children = model.GetChildren();
            if (children == null || children.Count <= 0)
            {
                return result;
            }
            foreach (SModel child in children)
            {
                if (child != null)
                {
                    result = FindModelByPath(strModelPath, child);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }
        private void DeletePMI(string strModelPath)
        {
        }
        private void DeleteHotspot(string strModelPath)
        {
            if (_viewControl != null)
            {
                MIROVIA.SView.SViewExtension.HotSpot.SHotSpotManager hotspotManager = _viewControl.SHotSpotManager;
            }
        }

        /// <summary>
        /// Copies the model's current name onto its node. EditItemNode uses it for OperateType 4,
        /// with the same lookup as RenameModelHandler.
        /// </summary>
        public void UpdateName(ulong modelID)
        {
            PropertyModelItem modelItem = FindModelItem(null, modelID);
            if (modelItem == null)
            {
                return;
            }
            if (modelItem.Model != null)
            {
                modelItem.Name = modelItem.Model.GetName();
            }
        }

        /// <summary>
        /// Pushes each model's visibility onto its node, starting from the top-level item whose
        /// Mark is "Assembly". _data.UpdateVisible is true only while the walk runs. Only items
        /// with generated containers are reached, and nothing happens if no such root is found.
        /// </summary>
        public void UpdateModelTreeCheck()
        {
            TreeViewItem rootItem = FindModelTreeRoot("Assembly");
            if (rootItem == null)
            {
                return;
            }
            _data.UpdateVisible = true;
            UpdateModelItem(rootItem);
            _data.UpdateVisible = false;
        }
        /// <summary>
        /// Post-order over generated containers: children are updated before their parent, and only
        /// items with a model get a visibility value.
        /// </summary>
        private void UpdateModelItem(TreeViewItem item)
        {
            if (item == null)
            {
                return;
            }
            PropertyModelItem modelItem = item.DataContext as PropertyModelItem;
            if (modelItem == null)
            {
                return;
            }
            for (int i = 0; i < item.Items.Count; ++i)
            {
                TreeViewItem childItem = item.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (childItem != null)
                {
                    UpdateModelItem(childItem);
                }
            }
            if (modelItem.Model != null)
            { 
                    modelItem.IsVisible = modelItem.Model.Visible();
            }
        }

        private TreeViewItem FindModelTreeRoot(string strNodeName)
        {
            TreeViewItem result = null;
            for (int i = 0; i < ModelTree.Items.Count; ++i)
            {
                TreeViewItem item = ModelTree.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (item != null)
                {
                    PropertyModelItem modelItem = item.DataContext as PropertyModelItem;
                    if (modelItem != null)
                    {
                        if (modelItem.Mark == strNodeName)
                        {
                            result = item;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Runs a wildcard search over the data tree. If an item is selected, it is deselected, and
        /// the search resumes after it by skipping matches until it is passed. If nothing matches
        /// after it, a second pass starts from the top. For example, with matches X then Y and Y
        /// selected, the first pass fails after Y and the second pass selects X.
        /// </summary>
        private void searchItem_Click(object sender, RoutedEventArgs e)
        {
            _bfindSelectItem = true;
            PropertyModelItem selectItem = null;
            if (ModelTree.SelectedItem != null)
            {
                selectItem = ModelTree.SelectedItem as PropertyModelItem;
                if (selectItem != null)
                {
                    _bfindSelectItem = false;
                    selectItem.IsSelected = false;
                }
            }
            if (_viewControl != null)
            {
                // The view's selection is cleared too, so only the match found below ends up
                // selected.
                _viewControl.Selector.Clear();
            }
           
            Dispatcher.Invoke(new Action(() =>
           {
                bool bFound = SearchItem(_data.Root, selectItem, searchText.Text);
                if (!bFound && selectItem != null)
                {
                    bFound = SearchItem(_data.Root, selectItem, searchText.Text);
                }
                if (bFound)
                {
                    ModelTree.UpdateLayout();
                }
           }));
        }

        /// <summary>
        /// Depth-first, pre-order search of the data items, so collapsed branches are searched as
        /// well. The search text is escaped for regex, then * becomes .* and ? becomes a single
        /// dot. The pattern is unanchored and case-sensitive: "bolt*" becomes "bolt.*" and matches
        /// "M6 bolt 20", but not "Bolt". An empty search text returns false.
        /// </summary>
        private bool SearchItem(PropertyModelItem parentModelItem, PropertyModelItem selectItem, string searchValue)
        {
            if (string.IsNullOrEmpty(searchValue))
            {
                return false;
            }
            foreach (PropertyModelItem item in parentModelItem.Children)
            {
                if (item != null)
                {
                    string childValue = Regex.Escape(searchValue);
                    childValue = childValue.Replace("\\*", ".*");
                    childValue = childValue.Replace("\\?", ".");
                    if (_bfindSelectItem && Regex.IsMatch(item.Name, childValue))
                    {
                        item.IsSelected = true;
                        return true;
                    }
                    else if (selectItem != null && !_bfindSelectItem && item.SModelID == selectItem.SModelID && item.Name == selectItem.Name)
                    {
                        _bfindSelectItem = true;
                    }
                }
                if (item.Children.Count > 0)
                {
                    if (SearchItem(item, selectItem, searchValue))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collapses every node by walking each first-generation item and its subtree through the
        /// data items rather than containers.
        /// </summary>
        private void unExpanded_Click(object sender, RoutedEventArgs e)
        {
                ModelData data = ModelTree.DataContext as ModelData;
                if (data == null || data.FirstGeneration == null)
                {
                    return;
                }
                foreach (PropertyModelItem item in data.FirstGeneration)
                {
                    this.SetIsExpanded(item, false);
                }
        }

        /// <summary>
        /// Applies value to model and then to every descendant. The property is written only where
        /// it differs from value.
        /// </summary>
        private void SetIsExpanded(PropertyModelItem model, bool value)
        {

            if (model.IsExpanded != value)
            {
                model.IsExpanded = value;
            }
            if (model.Children != null && model.Children.Count > 0)
            {

                foreach (PropertyModelItem item in model.Children)
                {
                    this.SetIsExpanded(item, value);
                    
                }
            }
        }

        /// <summary>
        /// Expands every node, using the same data walk as unExpanded_Click.
        /// </summary>
        private void expanded_Click(object sender, RoutedEventArgs e)
        {
                ModelData data = ModelTree.DataContext as ModelData;
                if (data == null || data.FirstGeneration == null)
                {
                    return;
                }
                foreach (PropertyModelItem item in data.FirstGeneration)
                {
                    this.SetIsExpanded(item, true);
                }
        }

        /// <summary>
        /// Found lazily by the overload of UpdatePanelData that takes a view control, through the
        /// tree's automation peer.
        /// </summary>
        private ScrollViewer _modelTreeViewScrollViewer;
        private System.Windows.Threading.DispatcherTimer _scrollViewerScollTimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Only vertical movement restarts the timer. UpdateModelTreeCheck reaches only items that
        /// have containers, so running it once scrolling settles also covers items that may have
        /// been realized during the scroll.
        /// </summary>
        private void ModelTreeViewScrollChangedEventHandler(object sender, ScrollChangedEventArgs e)
        {
            if (Math.Abs(e.VerticalChange) > 0)
            {
                _scrollViewerScollTimer.Stop();
                _scrollViewerScollTimer.Start();
            }
        }

        /// <summary>
        /// One-shot: the timer stops itself after re-syncing and waits for the next scroll change
        /// to start it again.
        /// </summary>
        private void ModelTreeViewScrollTimer(object sender, EventArgs e)
        {
            UpdateModelTreeCheck();
            _scrollViewerScollTimer.Stop();
        }

        //contextmenu
        private void InsertMenuItem(TreeViewItem treeItem)
        {
		    //! Clear items in context menu
			_contextMenu.Items.Clear();
            if (treeItem == null)
            {
                return;
            }
            PropertyModelItem childItem = treeItem.DataContext as PropertyModelItem;
            if (childItem == null)
            {
                return;
            }

            //! Context menu for SModel object
            if (childItem.SelectedLevel == 2 && childItem.SMark.Equals("SModel"))
            {
                MenuItem menuItemNew = new MenuItem();
                menuItemNew.Header = ControlResource.FindString("Model_New");
                menuItemNew.Command = MenuCommand;
                menuItemNew.CommandParameter = "Model_New";
                menuItemNew.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/menu_new.png", UriKind.Absolute)) };
                _contextMenu.Items.Add(menuItemNew);
                MenuItem menuItemInsert = new MenuItem();
                menuItemInsert.Header = ControlResource.FindString("Model_Insert");
                menuItemInsert.Command = MenuCommand;
                menuItemInsert.CommandParameter = "Model_Insert";
                _contextMenu.Items.Add(menuItemInsert);
                // Paste is offered only when the view clipboard holds a model list under
                // "ModelsCopy", or otherwise under "ModelsCut", with at least one model, and the
                // clicked model has at least one child.
                List<SModel> items = _viewControl.Clipboard.GetData("ModelsCopy") as List<SModel>;
                if (items == null)
                {
                    items = _viewControl.Clipboard.GetData("ModelsCut") as List<SModel>;
                }
                if (items != null && items.Count >= 1 && childItem.Model != null && childItem.Model.GetChildren() != null && childItem.Model.GetChildren().Count >= 1)
                {
                    MenuItem menuItemPaste = new MenuItem();
                    menuItemPaste.Header = ControlResource.FindString("Model_Paste");
                    menuItemPaste.Command = MenuCommand;
                    menuItemPaste.CommandParameter = "Model_Paste";
                    menuItemPaste.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/menu_paste.png", UriKind.Absolute)) };
                    _contextMenu.Items.Add(menuItemPaste);
                }
                
                    MenuItem menuItemSave = new MenuItem();
                    menuItemSave.Header = ControlResource.FindString("Model_SaveAs");
                    menuItemSave.Command = MenuCommand;
                    menuItemSave.CommandParameter = "Model_SaveAs";
                    _contextMenu.Items.Add(menuItemSave);
            }
            else if (childItem.SelectedLevel > 2 && childItem.SMark.Equals("SModel"))
            {
                MenuItem menuItemIsolate = new MenuItem();
                menuItemIsolate.Header = ControlResource.FindString("Model_Isolate");
                menuItemIsolate.Command = MenuCommand;
                menuItemIsolate.CommandParameter = "Model_Isolate";
                _contextMenu.Items.Add(menuItemIsolate);

                MenuItem menuItemSelectionNew = new MenuItem();
                menuItemSelectionNew.Header = ControlResource.FindString("Model_Selection_New");
                menuItemSelectionNew.Command = MenuCommand;
                menuItemSelectionNew.CommandParameter = "Selection_New";
                _contextMenu.Items.Add(menuItemSelectionNew);

                Separator sperator = new Separator();
                _contextMenu.Items.Add(sperator);

                MenuItem menuItem = new MenuItem();
                menuItem.Header = ControlResource.FindString("Model_New");
                menuItem.Command = MenuCommand;
                menuItem.CommandParameter = "Model_New";
                menuItem.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/menu_new.png", UriKind.Absolute)) };
                _contextMenu.Items.Add(menuItem);

                MenuItem menuItemInsert = new MenuItem();
                menuItemInsert.Header = ControlResource.FindString("Model_Insert");
                menuItemInsert.Command = MenuCommand;
                menuItemInsert.CommandParameter = "Model_Insert";
                _contextMenu.Items.Add(menuItemInsert); 

                MenuItem menuItemSave = new MenuItem();
                menuItemSave.Header = ControlResource.FindString("Model_SaveAs");
                menuItemSave.Command = MenuCommand;
                menuItemSave.CommandParameter = "Model_SaveAs";
                _contextMenu.Items.Add(menuItemSave);


                MenuItem menuItemReplace = new MenuItem();
                menuItemReplace.Header = ControlResource.FindString("Model_Replace");
                menuItemReplace.Command = MenuCommand;
                menuItemReplace.CommandParameter = "Model_Replace";
                _contextMenu.Items.Add(menuItemReplace);

                Separator sperator2 = new Separator();
                _contextMenu.Items.Add(sperator2);

                MenuItem menuItemCut = new MenuItem();
                menuItemCut.Header = ControlResource.FindString("Model_Cut");
                menuItemCut.Command = MenuCommand;
                menuItemCut.CommandParameter = "Model_Cut";
                menuItemCut.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/menu_cut.png", UriKind.Absolute)) };
                _contextMenu.Items.Add(menuItemCut);

                MenuItem menuItemCopy = new MenuItem();
                menuItemCopy.Header = ControlResource.FindString("Model_Copy");
                menuItemCopy.Command = MenuCommand;
                menuItemCopy.CommandParameter = "Model_Copy";
                menuItemCopy.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/menu_copy.png", UriKind.Absolute)) };
                _contextMenu.Items.Add(menuItemCopy);

                List<SModel> items = _viewControl.Clipboard.GetData("ModelsCopy") as List<SModel>;
                if (items == null)
                {
                    items = _viewControl.Clipboard.GetData("ModelsCut") as List<SModel>;
                }
                if (items != null && items.Count >= 1 && childItem.Model != null && childItem.Model.GetChildren() != null && childItem.Model.GetChildren().Count >= 1)
                {
                    MenuItem menuItemPaste = new MenuItem();
                    menuItemPaste.Header = ControlResource.FindString("Model_Paste");
                    menuItemPaste.Command = MenuCommand;
                    menuItemPaste.CommandParameter = "Model_Paste";
                    menuItemPaste.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/menu_paste.png", UriKind.Absolute)) };
                    _contextMenu.Items.Add(menuItemPaste);
                }

                MenuItem menuItemDelete = new MenuItem();
                menuItemDelete.Header = ControlResource.FindString("Model_Delete");
                menuItemDelete.Command = MenuCommand;
                menuItemDelete.CommandParameter = "Model_Delete";
                menuItemDelete.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/menu_delete.png", UriKind.Absolute)) };
                _contextMenu.Items.Add(menuItemDelete);

                MenuItem menuItemRename = new MenuItem();
                menuItemRename.Header = ControlResource.FindString("Model_Rename");
                menuItemRename.Command = MenuCommand;
                menuItemRename.CommandParameter = "Model_Rename";
                menuItemRename.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/FileCommand;component/Images/menu_rename.png", UriKind.Absolute)) };
                _contextMenu.Items.Add(menuItemRename);
                // The animation import, export and create entries depend only on GetChildren
                // returning a list. An empty list still shows them.
                if (childItem.Model.GetChildren() != null)
                {
                    Separator menuItemSpacer = new Separator();
                    _contextMenu.Items.Add(menuItemSpacer); 
                    MenuItem menuItemImport = new MenuItem();
                    menuItemImport.Header = ControlResource.FindString("Model_ImportAnimation");
                    menuItemImport.Command = MenuCommand;
                    menuItemImport.CommandParameter = "Model_ImportChildAnimation";
                    _contextMenu.Items.Add(menuItemImport);

                    MenuItem menuItemExport = new MenuItem();
                    menuItemExport.Header = ControlResource.FindString("Model_ExportAnimation");
                    menuItemExport.Command = MenuCommand;
                    menuItemExport.CommandParameter = "Model_ExportChildAnimation";
                    _contextMenu.Items.Add(menuItemExport);

                    MenuItem menuItemCreateNewAnim = new MenuItem();
                    menuItemCreateNewAnim.Header = ControlResource.FindString("Model_CreateAnimation");
                    menuItemCreateNewAnim.Command = MenuCommand;
                    menuItemCreateNewAnim.CommandParameter = "Model_CreateChildAnimation";
                    _contextMenu.Items.Add(menuItemCreateNewAnim);
                }
            }
        }
        /// <summary>
        /// Walks up the visual tree until an element's exact type is T, so subclasses of T are
        /// passed over. The starting element itself can match, and null is returned when the top is
        /// reached.
        /// </summary>
        private static DependencyObject VisualUpwardSeach<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            return source;
        }
         /// <summary>
         /// The menu is emptied at button down, so if the rebuild at button up adds nothing, the
         /// entries of the previous item are not shown again.
         /// </summary>
         private void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this._contextMenu.Items.Clear();
        }

        /// <summary>
        /// Reports Copy over the rename box and marks the event handled, so tree drag handling does
        /// not set the effect while the pointer is over the editor.
        /// </summary>
        private void RenameTextBox_PreviewDragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }
        /// <summary>
        /// 右键菜单自定义管理器
        /// </summary>
        class ModelContextMenuManager : MIROVIA.SView.PluginBase.ContextMenuManager
        {
            private ModelPage _pModelPage;

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="pModelPage"></param>
            public ModelContextMenuManager(ModelPage pModelPage)
            {
                _pModelPage = pModelPage;
            }

            /// <summary>
            /// 外部调用执行命令
            /// </summary>
            /// <param name="commandName"></param>
            protected override void ExcuteCmd(string commandName)
            {
                if (_pModelPage == null)
                {
                    return;
                }

                
                if (commandName == "Model_SaveAs")
                {
                    this.GetPluginManager().ExecuteCmd("ModelSaveAs");
                    return;
                }

                if (commandName == "Model_New")
                {
                    this.GetPluginManager().ExecuteCmd("ModelNew");
                    return;
                }

                if (commandName == "Model_Insert")
                {
                    this.GetPluginManager().ExecuteCmd("ModelInsert");
                    return;
                }

                if (commandName == "Model_Isolate")
                {
                    this.GetPluginManager().ExecuteCmd("ModelIsolate");
                    return;
                }

                if (commandName == "Model_Delete")
                {
                    this.ModelDelete();
                    return;
                }

                 if (commandName == "Model_Copy")
                 {
                     this.GetPluginManager().ExecuteCmd("ModelCopy");
                     return;
                 }

                 if (commandName == "Model_Paste")
                 {
                     this.GetPluginManager().ExecuteCmd("ModelPaste");
                     return;
                 }
                 if (commandName == "Model_Cut")
                 {
                     this.GetPluginManager().ExecuteCmd("ModelCut");
                     return;
                 }

                 if (commandName == "Model_Replace")
                 {
                     this.GetPluginManager().ExecuteCmd("ModelReplace");
                     return;
                 }

                if (commandName == "Model_ShowPMI")
                {
                    // Shows all PMIs on the page's view control directly, without going through a
                    // plugin command.
                    _pModelPage.ViewControl.SetAllPMISVisible(true);
                    return;
                }

                if (commandName == "Model_Refresh")
                {
                    if (_pModelPage != null)
                    {
                        _pModelPage.UpdatePanelData();
                    }

                    return;
                }

                if (commandName == "Model_Edit")
                {
                    this.ModelEdit();
                    return;
                }

                // Adding a view is allowed only when the right-clicked item's Mark is "SelfView".
                // It then runs "CreateView" through ExcuteNewCmd, while the camera variant below
                // runs "CreateCameraView".
                if (commandName == "Model_Add")
                {
                    PropertyModelItem selectedItem = this.GetSelectedModelItem();
                    if (selectedItem == null)
                    {
                        return;
                    }
                    string itemType = selectedItem.Mark;
                    if (itemType == "SelfView")
                    {
                        this.ExcuteNewCmd("CreateView");
                    }

                    return;
                }

                if (commandName == "Model_AddCamera")
                {
                    PropertyModelItem selectedItem = this.GetSelectedModelItem();
                    if (selectedItem == null)
                    {
                        return;
                    }
                    string itemType = selectedItem.Mark;
                    if (itemType == "SelfView")
                    {
                        this.ExcuteNewCmd("CreateCameraView");
                    }

                    return;
                }

                if (commandName == "Model_Rename")
                {
                    _pModelPage.RenameTreeViewItem();
                    return;
                }

                if (commandName == "Model_ImportChildAnimation")
                {
                    this.GetPluginManager().ExecuteCmd("ImportChildAnimation");
                }
                else if (commandName == "Model_ExportChildAnimation")
                {
                    this.GetPluginManager().ExecuteCmd("ExportChildAnimation");
                }
                else if (commandName == "Model_CreateChildAnimation")
                {
                    this.GetPluginManager().ExecuteCmd("CreateChildAnimation");
                }
                else if (commandName == "Selection_New")
                {
                    this.GetPluginManager().ExecuteCmd("GroupNew");
                }
            }

            /// <summary>
            /// 获取选中模型
            /// </summary>
            /// <returns></returns>
            private PropertyModelItem GetSelectedModelItem()
            {
                if (_pModelPage.CurItem == null)
                {
                    return null;
                }

                return _pModelPage.CurItem.DataContext as PropertyModelItem;
            }

            /// <summary>
            /// 模型删除命令
            /// </summary>
            private void ModelDelete()
            {
                PropertyModelItem selectedItem = this.GetSelectedModelItem();
                if (selectedItem == null)
                {
                    return;
                }
                
                string itemType = selectedItem.Mark;
                if (itemType == "SModel")
                {
                    this.GetPluginManager().ExecuteCmd("ModelDelete");
                }

                return;
            }

            /// <summary>
            /// Editing is routed to "AnnotationEdit" only when the right-clicked item's Mark is
            /// "Annotation". Other items are ignored.
            /// </summary>
            private void ModelEdit()
            {
                PropertyModelItem selectedItem = this.GetSelectedModelItem();
                if (selectedItem == null)
                {
                    return;
                }

                string itemType = selectedItem.Mark;
                if (itemType == "Annotation")
                {
                    this.ExcuteNewCmd("AnnotationEdit");
                }
            }
        }
    }
}
