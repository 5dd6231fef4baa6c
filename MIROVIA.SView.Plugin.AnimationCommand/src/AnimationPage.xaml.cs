/*
 * Shows the animation of the current view as a tree of processes and steps, and lets the user
 * build, edit, reorder, copy, delete and play it. The tree is bound to an AnimationData model used
 * as the DataContext, while the real objects live in the native animation step manager. Each edit
 * changes the engine first, then the tree model, then autosaves and raises the record event. A
 * context menu is rebuilt on every right click from the item's type and the product edition, and
 * its command strings are routed by the nested AnimationContextMenuManager to page methods or
 * plugin commands. UpdatePanelData must run with a view control before most operations work,
 * because it sets the animation manager and attaches the undo, drag/drop, model-delete and native
 * playback callbacks. Those callbacks post their UI work to the tree's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Text.RegularExpressions;

using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;


using MIROVIA.SView.SViewUserControl;
using MIROVIA.SView.PluginBase;

using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Utils;

using AnimationDesignerCLI;
using UnDoCLI;

using M3DCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// AnimationPage.xaml 的交互逻辑
    /// </summary>
    public partial class AnimationPage : System.Windows.Controls.UserControl, IPane
    {
        /// <summary>
        /// Tree model bound as DataContext. InitData, SetInitData and UpdatePanelData each replace
        /// it with a new instance, so any PropertyAnimationItem held from before a replacement
        /// belongs to the old model.
        /// </summary>
        private AnimationData _data;
        /// <summary>
        /// Created once per page. GetListener returns it, and its UndoRestoreEventHandler is
        /// attached to the undo manager's RestoreEvent in UpdatePanelData and detached in the
        /// finalizer.
        /// </summary>
        private AnimationPageListener _pageListener;
        /// <summary>
        /// Host view. Most methods use it without a null check, so SetInitData or UpdatePanelData
        /// must have set it first.
        /// </summary>
        private Base.SViewControl _viewControl = null;
        
        /// <summary>
        /// One ContextMenu is attached to the tree in the constructor and reused; the menu builders
        /// clear and refill its items on each right click.
        /// </summary>
        private ContextMenu _contextMenu = null;
        /// <summary>
        /// Created lazily by the ContextMenuManager property on first use; the manager holds a back
        /// reference to this page.
        /// </summary>
        private AnimationPage.AnimationContextMenuManager _contextMenuManager = null;
        private AnimationContextMenuManager ContextMenuManager
        {
            get
            {
                if (null == this._contextMenuManager)
                {
                    this._contextMenuManager = new AnimationContextMenuManager(this);
                }

                return this._contextMenuManager;
            }
        }

        /// <summary>
        /// Every menu item binds to this command, and its string CommandParameter selects the
        /// action in AnimationContextMenuManager.ExcuteCmd.
        /// </summary>
        public ICommand MenuCommand
        {
            get
            {
                return this.ContextMenuManager.MenuCommand;
            }
        }

        public Base.SViewControl ViewControl
        {
            get
            {
                return this._viewControl;
            }
            set
            {
                this._viewControl = value;
            }
        }

        /// <summary>
        /// Raised at the end of each left-button release on the tree, after the viewer selection
        /// has been synchronised.
        /// </summary>
        public event SetRefAnimationHandler SetRefAnimationEvent;
        
        /// <summary>
        /// On-canvas description overlay. It is created when playback begins on a step that has a
        /// description and removed when playback ends; null means no overlay is shown.
        /// </summary>
        private AnimationStepDesc _aniStepDesc = null;

        /// <summary>
        /// Set when the full context menu is built for a process item. ChildAnimationSaveAs later
        /// uses it for the default file name and the save, so Save As acts on the process last
        /// right-clicked.
        /// </summary>
        private CCLIProcessManager _processManager = null;

        /// <summary>
        /// Pack URI prefix that the menu icon paths under /Images are appended to.
        /// </summary>
        private const string Urlpath = "pack://application:,,,/AnimationCommand;component";
        /// <summary>
        /// Keeps the undo RestoreEvent subscription to one; set in UpdatePanelData and checked by
        /// the finalizer.
        /// </summary>
        private bool _bInitEventHandler = false;
        /// <summary>
        /// Set only after the drag and drop handlers are attached, which happens only for non-Edu
        /// versions.
        /// </summary>
        private bool _bInitDragEventHandler = false;

        /// <summary>
        /// Obtained from the view control in UpdatePanelData and null before then. Playback, menus,
        /// drag/drop and editing all depend on it.
        /// </summary>
        Base.AnimationManager _aniManager = null;
        /// <summary>
        /// The tree item last marked as the active step or process. UpdateStep clears the
        /// IsSelected of the previous one before marking a new one.
        /// </summary>
        PropertyAnimationItem _curActiveItem = null;
        /// <summary>
        /// The four callback delegates are kept in fields so that RemoveAnimationCB can pass the
        /// same instances back to the native callback object. A non-null field also means that
        /// callback is already registered.
        /// </summary>
        CLIUpdateViewCB _updateViewCB = null;
        CLIPlayBeginCB _playBeginCB = null;
        CLISetTargetStateCB _setTargetStateCB = null;
        CLIPlayEndCB _playEndCB = null;

        //记录复制的动画项
        private List<PropertyAnimationItem> _copiedItemList;

        //记录拖动的动画项
        Point _startPosition;
        /// <summary>
        /// Tree items picked up on left-button down, handed to the drag as data once the pointer
        /// moves far enough, and cleared after the drag or on button release.
        /// </summary>
        private List<TreeViewItem> _draggedItemList = null;
        /// <summary>
        /// Builds the page, context menu, copy buffer and drag list. AllowDrop is set here, but the
        /// drag and drop handlers are attached later by UpdatePanelData.
        /// </summary>
        public AnimationPage()
        {
            this.InitializeComponent();
            // The pane is identified by this name.
            this.Name="Animation";
            this._pageListener = new AnimationPageListener(this);

            // The menu starts empty and is filled in the right-button handler just before it
            // opens.
            this._contextMenu = new ContextMenu();
            this.AnimationTree.ContextMenu = this._contextMenu;

            this._copiedItemList = new List<PropertyAnimationItem>();

            //drag operation initialize
            this.AnimationTree.AllowDrop = true;
            this._draggedItemList = new List<TreeViewItem>();
        }

        //destroy
        ~AnimationPage()
        {
            // The finalizer undoes what UpdatePanelData attached: the undo RestoreEvent handler,
            // the drag/drop handlers and the native playback callbacks.
            if (this._bInitEventHandler)
            {
                this._viewControl.UnDoManager.RestoreEvent -= new CLIUnDoManager.RestoreEventHandler(this._pageListener.UndoRestoreEventHandler);
                this._bInitEventHandler = false;
            }

            if (this._bInitDragEventHandler)
            {
                // CheckAccess is true only on the thread that owns the tree. On any other thread
                // the drag handlers are left attached and the flag stays set.
                if (this._viewControl.VersionType != Base.VersionType.Edu && this.AnimationTree.CheckAccess())
                {
                    this.UnregisterDragEvent();
                    this.UnregisterDropEvent();
                    this._bInitDragEventHandler = false;
                }
                
            }

            this.RemoveAnimationCB();
        }
        #region event registry
        /// <summary>
        /// Detaches exactly the three preview handlers that RegisterDragEvent attaches.
        /// </summary>
        private void UnregisterDragEvent()
        {
            AnimationTree.PreviewMouseLeftButtonDown -= AnimationTree_PreviewMouseLeftButtonDown;
            AnimationTree.PreviewMouseMove -= AnimationTree_PreviewMouseMove;
            AnimationTree.PreviewMouseLeftButtonUp -= AnimationTree_PreviewMouseLeftButtonUp;
        }

        /// <summary>
        /// Detaches the four drop-side handlers that RegisterDropEvent attaches.
        /// </summary>
        private void UnregisterDropEvent()
        {
            AnimationTree.DragEnter -= AnimationTree_DragEnter;
            AnimationTree.DragOver -= AnimationTree_DragOver;
            AnimationTree.Drop -= AnimationTree_Drop;
            AnimationTree.DragLeave -= AnimationTree_DragLeave;
        }

        /// <summary>
        /// Uses the tunnelling Preview events, so the tree sees mouse input before the TreeViewItem
        /// under the pointer handles it. This lets the drag start even on items that would
        /// otherwise consume the click.
        /// </summary>
        private void RegisterDragEvent()
        {
            AnimationTree.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(AnimationTree_PreviewMouseLeftButtonDown);
            AnimationTree.PreviewMouseMove += new MouseEventHandler(AnimationTree_PreviewMouseMove);
            AnimationTree.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(AnimationTree_PreviewMouseLeftButtonUp);
        }
         
        /// <summary>
        /// Drop-target handlers on the same tree, so items can only be dragged within this pane.
        /// </summary>
        private void RegisterDropEvent()
        {
            AnimationTree.DragEnter += new DragEventHandler(AnimationTree_DragEnter);
            AnimationTree.DragOver += new DragEventHandler(AnimationTree_DragOver);
            AnimationTree.Drop += new DragEventHandler(AnimationTree_Drop);
            AnimationTree.DragLeave += new DragEventHandler(AnimationTree_DragLeave);
        }

        /// <summary>
        /// Rebuilds the context menu before it opens. With no view control the menu is hidden
        /// instead. The tree item under the pointer is found by walking up the visual tree;
        /// clicking empty space gives null, which produces the root-level menu.
        /// </summary>
        private void AnimationTree_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (null == this._viewControl)
            {
                this._contextMenu.Visibility = System.Windows.Visibility.Hidden;
                return;
            }
            this._contextMenu.Visibility = System.Windows.Visibility.Visible;

            // VisualUpwardSearch starts at the hit element itself and matches only the exact
            // TreeViewItem type.
            TreeViewItem TreeItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            // The Edu edition gets the reduced, play-only menu; every other edition gets the full
            // editing menu.
            if (_viewControl.VersionType != Base.VersionType.Edu)
            {
                InsertMenuItem(TreeItem);
            }
            else
            {
                InsertMenuItem_Lite(TreeItem);
            }            
        }
        #endregion

        #region event handler
        /// <summary>
        /// Records where the press happened and which items would be dragged. An unselected item is
        /// dragged alone, unless Ctrl or Shift is held, in which case every currently selected item
        /// is added after it. Pressing on an already selected item drags the whole selection.
        /// </summary>
        private void AnimationTree_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (null == _draggedItemList)
                return;

            // GetParentObjectEx starts from the parent of the hit element, so pressing anywhere
            // inside an item's template resolves to that item.
            TreeViewItem draggedItem = GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (draggedItem == null)
                return;

            this._draggedItemList.Clear();
            this._startPosition = e.GetPosition(sender as IInputElement);
            if (!draggedItem.IsSelected)
            {
                this._draggedItemList.Add(draggedItem);
                // Modifier state is read through Windows Forms Control.ModifierKeys, not through
                // the WPF Keyboard class.
                if (((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control) ||
               ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift))
                {
                    // Example: A and C are selected and the user Ctrl-presses unselected B. The
                    // list becomes B, then A and C in tree order.
                    GetSelectedItems(AnimationTree, ref this._draggedItemList);
                }
            }
            else
            {
                GetSelectedItems(AnimationTree, ref this._draggedItemList);
            }
        }

        /// <summary>
        /// Starts the drag only when the pointer has moved past the system minimum drag distance on
        /// either axis. With a threshold of 4 px, a 5 px horizontal move starts it and a 3 px move
        /// does not.
        /// </summary>
        private void AnimationTree_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (null == _draggedItemList || _draggedItemList.Count <= 0)
                return;

            Point position = e.GetPosition(sender as IInputElement);
            if ((Math.Abs(position.X - this._startPosition.X) > SystemParameters.MinimumHorizontalDragDistance) ||
                (Math.Abs(position.Y - this._startPosition.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                // DragDrop.DoDragDrop blocks until the drop finishes or is cancelled. The cleanup,
                // autosave, record event and refresh below therefore run after every drag attempt,
                // whether or not anything moved.
                DoDragDrop_Start(e);
                _draggedItemList.Clear();
                Mouse.OverrideCursor = null;

                //save to file
                this._viewControl.AnimationAPI.AutoSaveSAFile();
                this._viewControl.AnimationAPI.FireRecordEvent();

                this.AnimationTree.Items.Refresh();
            }
        }
        /// <summary>
        /// Wraps the dragged item list in a DataObject under the key "draggedItems", which the Drop
        /// handler reads back. Any exception during the drag is swallowed and reported as
        /// DragDropEffects.None.
        /// </summary>
        private DragDropEffects DoDragDrop_Start(MouseEventArgs e)
        {
            DragDropEffects effect = DragDropEffects.None;
            DataObject data = new DataObject();
            data.SetData("draggedItems", _draggedItemList);

            try
            {
                effect = DragDrop.DoDragDrop(AnimationTree, data, AllowedEffects);
            }
            catch
            {
            }

            return effect;
        }

        /// <summary>
        /// Effects offered to the drag; the drop handler always reports Move.
        /// </summary>
        public DragDropEffects AllowedEffects
        {
            get { return DragDropEffects.Move | DragDropEffects.Link; }
        }

         /// <summary>
         /// Syncs the 3D viewer selection with the tree on release. For a child animation, its
         /// instance placement path is converted to a display path and the matching model becomes
         /// the only selected shape. Any other selected item clears the viewer selection. The drag
         /// list is then cleared, so a click without movement leaves no pending drag.
         /// </summary>
         void AnimationTree_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PropertyAnimationItem AniItem = null;
            // SelectedItem can be either a TreeViewItem container or the bound data item itself,
            // so both forms are tried.
            TreeViewItem SelectItem = this.AnimationTree.SelectedItem as TreeViewItem;
            if (null != SelectItem)
            {
                AniItem = SelectItem.DataContext as PropertyAnimationItem;
            }
            else
            {
                AniItem = this.AnimationTree.SelectedItem as PropertyAnimationItem;
            }
            if (null != AniItem)
            {
                if (AniItem.AnimationObject is CCLIChildAnimation)
                {
                    CCLIChildAnimation pChildAni = (CCLIChildAnimation)AniItem.AnimationObject;
                    string strPlcPath = pChildAni.GetInstancePlcPath();
                    strPlcPath = this._viewControl.AnimationAPI.ConvertSAPlcPathToDisPlcPath(strPlcPath, true);
                    M3DCLI.SModel pParentModel = this._viewControl.GetModelBySVLPath(strPlcPath);
                    this._viewControl.Selector.Clear();
                    this._viewControl.Selector.AddShape(pParentModel);
                }
                else
                {
                    this._viewControl.Selector.Clear();
                }
            }

            this._draggedItemList.Clear();

            //delegate
            if (null != this.SetRefAnimationEvent)
            {
                this.SetRefAnimationEvent();
            }
        }
        

         /// <summary>
         /// Leaving the tree during a drag needs no cleanup here.
         /// </summary>
         void AnimationTree_DragLeave(object sender, DragEventArgs e)
         {

         }

         /// <summary>
         /// The drop target is the nearest TreeViewItem above the element under the pointer. A drop
         /// on empty space moves nothing but is still reported as a handled Move.
         /// </summary>
         void AnimationTree_Drop(object sender, DragEventArgs e)
        {
            TreeViewItem item = GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);

            if (null != item)
            {
                List<TreeViewItem> sourceItems = e.Data.GetData("draggedItems") as List<TreeViewItem>;
                DragDropItem(ref sourceItems, item);
            }

            e.Effects = DragDropEffects.Move;
            e.Handled = true;
        }

        /// <summary>
        /// Chooses one move strategy for the whole set, in a fixed order. If every source shares
        /// the target's parent, each source is placed after the target. If every source's parent is
        /// the target itself, each source goes to the head of the target. If every source is a
        /// step, the target's type decides. Otherwise an information message is shown. Playback is
        /// stopped first so the engine is not playing while its structure changes.
        /// </summary>
        private void DragDropItem(ref List<TreeViewItem> sourceItems, TreeViewItem targetItem)
        {
            if (null == this._aniManager || null == sourceItems || sourceItems.Count <= 0 || (null == targetItem))
                return;
            if (this._aniManager.IsPlaying())
            {
                this._aniManager.StopAnimation();
            }

            if (IsSiblingItem(ref sourceItems, targetItem))
            {
                // Sources are processed from last to first. If each move places an item right
                // after the target, this keeps their original order: for [S1, S2] onto T, S2 gives
                // T,S2 and then S1 gives T,S1,S2.
                for (int i = 0; i < sourceItems.Count; i++)
                {
                    MoveItem(sourceItems[sourceItems.Count - i - 1], targetItem);
                }
                return;
            }

            if (IsParentItem(ref sourceItems, targetItem))
            {
                for (int i = 0; i < sourceItems.Count; i++)
                {
                    MoveItemIntoItem(sourceItems[sourceItems.Count - i - 1], targetItem);
                }
                return;
            }

            // Steps dropped onto a step are placed after it; steps dropped onto a process go to
            // its head. A target of any other type leaves everything unchanged without a message.
            if (IsStepItems(ref sourceItems))
            {
                PropertyAnimationItem targetProperty = targetItem.DataContext as PropertyAnimationItem;
                if (targetProperty == null)
                    return;
                if (targetProperty._animationType == AnimationData.AnimationType.AnimationType_Step)
                {
                    for (int i = 0; i < sourceItems.Count; i++)
                    {
                        MoveItem(sourceItems[sourceItems.Count - i - 1], targetItem); 
                    }
                    return;
                }
                else if (targetProperty._animationType == AnimationData.AnimationType.AnimationType_Process)
                {
                    for (int i = 0; i < sourceItems.Count; i++)
                    {
                        MoveItemIntoItem(sourceItems[sourceItems.Count - i - 1], targetItem);
                    }
                    return;
                }
            }
            else
                MessageBox.Show(ControlResource.FindString("AnimationPane_DragInfo"));
        }

        /// <summary>
        /// Moves one item next to the target. CopyItem changes the engine and inserts a new tree
        /// item; only when that succeeds is the old tree item removed from the model. Steps and
        /// processes pass their previous parent so the model can detach them from it.
        /// </summary>
        private void MoveItem(TreeViewItem sourceItem, TreeViewItem targetItem)
        {
            if (sourceItem == null || (null == targetItem))
                return;

            if (CopyItem(sourceItem, targetItem))
            {
                PropertyAnimationItem pSourceItem = (PropertyAnimationItem)sourceItem.DataContext;

                PropertyAnimationItem pPreParentItem = null;
                if (pSourceItem._animationType == AnimationData.AnimationType.AnimationType_Step ||
                    pSourceItem._animationType == AnimationData.AnimationType.AnimationType_Process)
                {
                    pPreParentItem = pSourceItem.Parent;
                }

                // The engine object is already in its new place at this point; this only removes
                // the stale tree entry.
                this._data.DeleteAnimationItem(this._viewControl, pSourceItem, pSourceItem._animationType, pPreParentItem);
            }
        }

        /// <summary>
        /// Moves one step to the head of a target process: the engine and the new tree item come
        /// first, then the old tree item is removed. On failure a "WrongMove" message is shown and
        /// the tree is left unchanged.
        /// </summary>
        private void MoveItemIntoItem(TreeViewItem sourceItem, TreeViewItem targetItem)
        {
            if ((null == sourceItem) || (null == targetItem))
                return;

            if (CopyItemIntoItem(sourceItem, targetItem))
            {
                PropertyAnimationItem pSourceItem = (PropertyAnimationItem)sourceItem.DataContext;
                PropertyAnimationItem pPreParentItem = null;
                if (pSourceItem._animationType == AnimationData.AnimationType.AnimationType_Step)
                    pPreParentItem = pSourceItem.Parent;

                this._data.DeleteAnimationItem(this._viewControl, pSourceItem, pSourceItem._animationType, pPreParentItem);
            }
            else
                MessageBox.Show(ControlResource.FindString("WrongMove"), "SViewDesigner", MessageBoxButton.OK);
        }

        /// <summary>
        /// Moves an item in the engine to follow the target and inserts a matching tree item after
        /// the target's item. It returns true only if both the engine move and the tree insertion
        /// succeed. The target's object is cast to the same kind as the source's, so source and
        /// target are expected to be of the same type.
        /// </summary>
        private bool CopyItem(TreeViewItem sourceItem, TreeViewItem targetItem)
        {
            bool bRet = false;
            if ((null == sourceItem) || (null == targetItem))
                return bRet;
            CCLIAnimationStepManager pManager = GetAniStepManager();
            if (null == pManager)
                return bRet;
            PropertyAnimationItem pSourceItem = sourceItem.DataContext as PropertyAnimationItem;
            if (null == pSourceItem)
                return bRet;
            PropertyAnimationItem pTargetItem = targetItem.DataContext as PropertyAnimationItem;
            if (null == pTargetItem)
                return bRet;

            AnimationData.AnimationType sourceType = pSourceItem._animationType;
            if (sourceType == AnimationData.AnimationType.AnimationType_Process)
            {
                CCLIProcessManager sourceProcessManager = (CCLIProcessManager)pSourceItem.AnimationObject;
                if (null == sourceProcessManager)
                    return bRet;
                CCLIProcessManager targetProcessManager = (CCLIProcessManager)pTargetItem.AnimationObject;
                if (null == targetProcessManager)
                    return bRet;

                // The new parent is read from the source after the move, so the tree item is
                // inserted under wherever the engine placed it.
                if (pManager.MoveProcessManager(sourceProcessManager, targetProcessManager))
                {
                    CCLIProcessManager parentManager = sourceProcessManager.GetParentProcessManager();
                    if (null != this.InsertAnimationItem(sourceProcessManager, AnimationData.AnimationType.AnimationType_Process, parentManager, pTargetItem))
                    {
                        bRet = true;
                    }
                }

            }
            else if (sourceType == AnimationData.AnimationType.AnimationType_Step)
            {
                CCLIProcess sourceStep = (CCLIProcess)pSourceItem.AnimationObject;
                if (null == sourceStep)
                    return bRet;
                CCLIProcess targetStep = (CCLIProcess)pTargetItem.AnimationObject;
                if (null == targetStep)
                    return bRet;

                // The step's new process manager is resolved from the target step's manager ID. A
                // failed engine move shows "WrongMove"; a failed process move returns false
                // silently.
                if (pManager.MoveProcess(sourceStep, targetStep))
                {
                    CCLIProcessManager targetProcessManager = pManager.GetCLIProcessManagerByID(targetStep.GetProcessManagerID());
                    if ((null != targetProcessManager) && (null != this.InsertAnimationItem(sourceStep, AnimationData.AnimationType.AnimationType_Step, targetProcessManager, pTargetItem)))
                    {
                        bRet = true;
                    }
                }
                else
                    MessageBox.Show(ControlResource.FindString("WrongMove"), "SViewDesigner", MessageBoxButton.OK);
            }

            return bRet;
        }

        /// <summary>
        /// Reports whether every dragged item is a step; a null or empty list is false. Scanning
        /// stops at the first item whose data context is not a PropertyAnimationItem and keeps the
        /// result found so far.
        /// </summary>
        private bool IsStepItems(ref List<TreeViewItem> itemList)
        {
            bool bRet = true;
            if (itemList == null || itemList.Count <= 0)
                return false;

            for (int i = 0; i < itemList.Count; i++)
            {
                PropertyAnimationItem sourceItem = itemList[i].DataContext as PropertyAnimationItem;
                if (null == sourceItem)
                    break;
                if (sourceItem._animationType != AnimationData.AnimationType.AnimationType_Step)
                {
                    bRet = false;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Moves a step into a process at its head, in both the engine and the tree. Only a step
        /// source and a process target are accepted.
        /// </summary>
        private bool CopyItemIntoItem(TreeViewItem sourceItem, TreeViewItem targetItem)
        {
            bool bRet = false;
            if ((null == sourceItem) || (null == targetItem))
                return bRet;
            CCLIAnimationStepManager pManager = GetAniStepManager();
            if (null == pManager)
                return bRet;
            PropertyAnimationItem pSourceItem = sourceItem.DataContext as PropertyAnimationItem;
            if ((null == sourceItem) || (pSourceItem._animationType != AnimationData.AnimationType.AnimationType_Step))
                return bRet;
            PropertyAnimationItem pTargetItem = targetItem.DataContext as PropertyAnimationItem;
            if ((null == targetItem) || (pTargetItem._animationType != AnimationData.AnimationType.AnimationType_Process))
                return bRet;
            CCLIProcess pStep = (CCLIProcess)pSourceItem.AnimationObject;
            if (null == pStep)
                return bRet;
            CCLIProcessManager pParentProcessMgr = (CCLIProcessManager)pTargetItem.AnimationObject;
            if (null == pParentProcessMgr)
                return bRet;

            CCLIProcessManager pTempParentMgr = pManager.GetCLIProcessManagerByID(pStep.GetProcessManagerID());
            if (null == pTempParentMgr)
                return bRet;

            // A step already in the target process is moved to the front of that same process. A
            // step from another process is moved across with MoveProcess.
            if (pTempParentMgr == pParentProcessMgr)
            {
                bRet = pParentProcessMgr.MoveProcessToHead(pStep, true); 
            }
            else
            {
                bRet = pManager.MoveProcess(pStep, pParentProcessMgr);
            }

            // When the engine move fails the tree is not touched, so the tree and engine stay
            // consistent.
            if (false == bRet)
                return bRet;

            bRet = false;
            if (null != InsertAnimationItemToHead(pStep, AnimationData.AnimationType.AnimationType_Step, pParentProcessMgr))
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// True when every dragged item's parent is the target's own data item, meaning the items
        /// were dropped onto their container. Items without a data item are ignored. Example: steps
        /// S1 and S2 under process P dropped on P return true; dropped on another process they
        /// return false.
        /// </summary>
        bool IsParentItem(ref List<TreeViewItem> itemsList, TreeViewItem targetItem)
        {
            bool bRet = true;

            if (itemsList == null || itemsList.Count <= 0)
                return false;

            PropertyAnimationItem targetParent = null;

            if (null != targetItem)
            {
                targetParent = targetItem.DataContext as PropertyAnimationItem;
            }

            for (int i = 0; i < itemsList.Count; i++)
            {
                //获取数据
                PropertyAnimationItem sourceItem = itemsList[i].DataContext as PropertyAnimationItem;
                if (null != sourceItem)
                {
                    if (sourceItem.Parent != targetParent)
                    {
                        bRet = false;
                        break;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// True when every dragged item has the same parent as the target. Top-level processes all
        /// have a null parent, so dragging one top-level process onto another counts as a sibling
        /// move. Example: S1 and S2 under P dropped on S3 under P return true.
        /// </summary>
        private bool IsSiblingItem(ref List<TreeViewItem> sourceItems,  TreeViewItem targetItem)
        {
            bool bRet = true;

            if (sourceItems == null || sourceItems.Count <= 0 || (null == targetItem))
                return false;

            PropertyAnimationItem targetProperty = targetItem.DataContext as PropertyAnimationItem;
            if (null == targetProperty)
                return false;
            PropertyAnimationItem targetParent = targetProperty.Parent;
            for (int i = 0; i < sourceItems.Count; i++)
            {
                //获取数据
                PropertyAnimationItem sourceItem = sourceItems[i].DataContext as PropertyAnimationItem;
                if (null != sourceItem)
                {
                    PropertyAnimationItem sourceParent = sourceItem.Parent;
                    if (targetParent != sourceParent)
                    {
                        bRet = false;
                        break;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Accepts whatever effects the drag source offers.
        /// </summary>
        void AnimationTree_DragEnter(object sender, DragEventArgs e)
        {
            e.Effects = e.AllowedEffects;
        }

        /// <summary>
        /// No per-position feedback is computed while dragging over the tree.
        /// </summary>
        void AnimationTree_DragOver(object sender, DragEventArgs e)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Walks up visual parents starting with source itself and stops at the first element whose
        /// runtime type is exactly T; derived types do not match. Returns null when no such
        /// ancestor exists.
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        /// <summary>
        /// Builds the reduced, play-only menu. Empty space gives Play All. A process gives
        /// play-current and play-from-current, plus Stop while the manager is playing. A step gives
        /// play or stop depending on its own behavior action, and always Play Range. The menu is
        /// cleared first, so any early return leaves it empty.
        /// </summary>
        private void InsertMenuItem_Lite(TreeViewItem treeItem)
        {
            if (null == this._aniManager)
                return;
            this._contextMenu.Items.Clear();

            if (null == treeItem)
            {
                MenuItem playAllAnimationItem = new MenuItem();
                playAllAnimationItem.Header = ControlResource.FindString("AnimationPaneMenu_PlayAll");
                playAllAnimationItem.Command = MenuCommand;
                playAllAnimationItem.CommandParameter = "AnimationPaneMenu_PlayAll";

                this._contextMenu.Items.Add(playAllAnimationItem);
            }
            else
            {
                PropertyAnimationItem item = treeItem.DataContext as PropertyAnimationItem;
                if (null == item)
                    return;

                AnimationData.AnimationType aniType = item._animationType;
                if (aniType == AnimationData.AnimationType.AnimationType_Process)
                {
                    MenuItem playCurProcessItem = new MenuItem();
                    playCurProcessItem.Header = ControlResource.FindString("AnimationPaneMenu_PlayCurProcess");
                    playCurProcessItem.Command = MenuCommand;
                    playCurProcessItem.CommandParameter = "AnimationPaneMenu_PlayCurProcess";

                    MenuItem playFromCurProcessItem = new MenuItem();
                    playFromCurProcessItem.Header = ControlResource.FindString("AnimationPaneMenu_PlayFromCurProcess");
                    playFromCurProcessItem.Command = MenuCommand;
                    playFromCurProcessItem.CommandParameter = "AnimationPaneMenu_PlayFromCurProcess";

                    this._contextMenu.Items.Add(playCurProcessItem);
                    this._contextMenu.Items.Add(playFromCurProcessItem);

                    if (this._aniManager.IsPlaying())
                    {
                         MenuItem stopAnimationItem = new MenuItem();
                        stopAnimationItem.Header = ControlResource.FindString("AnimationPaneMenu_Stop");
                        stopAnimationItem.Command = MenuCommand;
                        stopAnimationItem.CommandParameter = "AnimationPaneMenu_Stop";

                        this._contextMenu.Items.Add(stopAnimationItem);

                    }

                }
                else if (aniType == AnimationData.AnimationType.AnimationType_Step)
                {
                        CCLIProcess pStep = item.AnimationObject as CCLIProcess;
                        if (null == pStep)
                        {
                            return;
                        }
                        CLISBehaviorAction pAction = pStep.GetBehaviorAction();
                        if (null == pAction) 
                        {
                            return;
                        }
                        // Uses the step's own behavior action, not the global manager, to choose
                        // between the play entries and Stop.
                        if (!pAction.IsPlaying())
                        {
                            MenuItem playCurStepItem = new MenuItem();
                            playCurStepItem.Header = ControlResource.FindString("AnimationPaneMenu_PlayCurStep");
                            playCurStepItem.Command = MenuCommand;
                            playCurStepItem.CommandParameter = "AnimationPaneMenu_PlayCurStep";

                            MenuItem playFromCurStepItem = new MenuItem();
                            playFromCurStepItem.Header = ControlResource.FindString("AnimationPaneMenu_PlayFromCurStep");
                            playFromCurStepItem.Command = MenuCommand;
                            playFromCurStepItem.CommandParameter = "AnimationPaneMenu_PlayFromCurStep";

                            this._contextMenu.Items.Add(playCurStepItem);
                            this._contextMenu.Items.Add(playFromCurStepItem);
                        }
                        else
                        {
                            MenuItem stopAnimationItem = new MenuItem();
                            stopAnimationItem.Header = ControlResource.FindString("AnimationPaneMenu_Stop");
                            stopAnimationItem.Command = MenuCommand;
                            stopAnimationItem.CommandParameter = "AnimationPaneMenu_Stop";

                            this._contextMenu.Items.Add(stopAnimationItem);
                        }

                        MenuItem playStepRange = new MenuItem();
                        playStepRange.Header = ControlResource.FindString("AnimationPaneMenu_PlayRange");
                        playStepRange.Command = MenuCommand;
                        playStepRange.CommandParameter = "AnimationPaneMenu_PlayRange";

                        this._contextMenu.Items.Add(playStepRange);


                }

            }
        }
        /// <summary>
        /// Builds the full editing menu. Empty space offers New Process and Play All. Process and
        /// step items each get their own grouped entries, with separators between creation,
        /// editing, playback and properties.
        /// </summary>
        private void InsertMenuItem(TreeViewItem treeItem)
        {
            if (null == this._aniManager)
                return;
            this._contextMenu.Items.Clear();

            if (null == treeItem)
            {
                MenuItem newProcessItem = new MenuItem();
                newProcessItem.Header = ControlResource.FindString("AnimationPaneMenu_NewProcess");
                newProcessItem.Command = MenuCommand;
                newProcessItem.CommandParameter = "AnimationPaneMenu_NewProcess";
                newProcessItem.Icon=new System.Windows.Controls.Image
                {
                    Source=new BitmapImage(new Uri(Urlpath+ @"/Images/menu_new.png", UriKind.Absolute))
                };
                MenuItem playAllAnimationItem = new MenuItem();
                playAllAnimationItem.Header = ControlResource.FindString("AnimationPaneMenu_PlayAll");
                playAllAnimationItem.Command = MenuCommand;
                playAllAnimationItem.CommandParameter = "AnimationPaneMenu_PlayAll";
                playAllAnimationItem.Icon = null;

                this._contextMenu.Items.Add(newProcessItem);
                this._contextMenu.Items.Add(playAllAnimationItem);
            }
            else
            {
                PropertyAnimationItem item = treeItem.DataContext as PropertyAnimationItem;
                if (null == item)
                    return;

                AnimationData.AnimationType aniType = item._animationType;
                if (aniType == AnimationData.AnimationType.AnimationType_Process)
                {
                    // Stored for ChildAnimationSaveAs. It becomes null when the process item's
                    // object is not a process manager.
                    _processManager = item.AnimationObject as CCLIProcessManager;

                    // A child animation process gets its own New Process command string and a Save
                    // As entry instead of New Step.
                    if (_processManager is CCLIChildAnimation)
                    {
                        MenuItem newProcessItem = new MenuItem();
                        newProcessItem.Header = ControlResource.FindString("AnimationPaneMenu_NewProcess");
                        newProcessItem.Command = MenuCommand;
                        newProcessItem.CommandParameter = "AnimationPaneMenu_NewProcess_ChildAnimation";
                        newProcessItem.Icon = new System.Windows.Controls.Image
                        {
                            Source = new BitmapImage(new Uri(Urlpath + @"/Images/menu_new.png", UriKind.Absolute))
                        };
                        this._contextMenu.Items.Add(newProcessItem);

                        MenuItem childAnimationSaveAsItem = new MenuItem();
                        childAnimationSaveAsItem.Header = ControlResource.FindString("ChildAnimation_SaveAs");
                        childAnimationSaveAsItem.Command = MenuCommand;
                        childAnimationSaveAsItem.CommandParameter = "ChildAnimation_SaveAs";
                        this._contextMenu.Items.Add(childAnimationSaveAsItem);
                    }
                    else
                    {
                        MenuItem newStepItem = new MenuItem();
                        newStepItem.Header = ControlResource.FindString("AnimationPaneMenu_NewStep");
                        newStepItem.Command = MenuCommand;
                        newStepItem.CommandParameter = "AnimationPaneMenu_NewStep";
                        newStepItem.Icon = new System.Windows.Controls.Image
                        {
                            Source = new BitmapImage(new Uri(Urlpath + @"/Images/menu_new.png", UriKind.Absolute))
                        };

                        this._contextMenu.Items.Add(newStepItem);
                    }

                    Separator separatorEx = new Separator();
                    this._contextMenu.Items.Add(separatorEx);
                    // Paste is offered only when the copy buffer holds something and the target is
                    // not a child animation.
                    if (_copiedItemList.Count >= 1 && !(_processManager is CCLIChildAnimation))
                    {
                        MenuItem pasteAnimationItem = new MenuItem();
                        pasteAnimationItem.Header = ControlResource.FindString("AnimationPaneMenu_Paste");
                        pasteAnimationItem.Command = MenuCommand;
                        pasteAnimationItem.CommandParameter = "AnimationPaneMenu_Paste";
                        pasteAnimationItem.Icon = new Image
                        {
                            Source = new BitmapImage(new Uri(Urlpath + @"/Images/menu_paste.png", UriKind.Absolute))
                        };

                        this._contextMenu.Items.Add(pasteAnimationItem);
                    }

                    MenuItem deleteItem1 = new MenuItem();
                    deleteItem1.Header = ControlResource.FindString("AnimationPaneMenu_Delete");
                    deleteItem1.Command = MenuCommand;
                    deleteItem1.CommandParameter = "AnimationPaneMenu_Delete";
                    deleteItem1.Icon = new System.Windows.Controls.Image
                    {
                        Source = new BitmapImage(new Uri(Urlpath + @"/Images/menu_delete.png", UriKind.Absolute))
                    };
                    this._contextMenu.Items.Add(deleteItem1);
                    MenuItem renameProcessItem = new MenuItem();
                    renameProcessItem.Header = ControlResource.FindString("AnimationPaneMenu_Rename");
                    renameProcessItem.Command = MenuCommand;
                    renameProcessItem.CommandParameter = "AnimationPaneMenu_Rename";
                    this._contextMenu.Items.Add(renameProcessItem);
                    Separator separator1 = new Separator();
                    this._contextMenu.Items.Add(separator1);
                    MenuItem playCurProcessItem = new MenuItem();
                    playCurProcessItem.Header = ControlResource.FindString("AnimationPaneMenu_PlayCurProcess");
                    playCurProcessItem.Command = MenuCommand;
                    playCurProcessItem.CommandParameter = "AnimationPaneMenu_PlayCurProcess";

                    MenuItem playFromCurProcessItem = new MenuItem();
                    playFromCurProcessItem.Header = ControlResource.FindString("AnimationPaneMenu_PlayFromCurProcess");
                    playFromCurProcessItem.Command = MenuCommand;
                    playFromCurProcessItem.CommandParameter = "AnimationPaneMenu_PlayFromCurProcess";
                    this._contextMenu.Items.Add(playCurProcessItem);
                    this._contextMenu.Items.Add(playFromCurProcessItem);

                    // Stop appears only while the global animation manager is playing.
                    if (this._aniManager.IsPlaying())
                    {
                        MenuItem stopItem1 = new MenuItem();
                        stopItem1.Header = ControlResource.FindString("AnimationPaneMenu_Stop");
                        stopItem1.Command = MenuCommand;
                        stopItem1.CommandParameter = "AnimationPaneMenu_Stop";
                        this._contextMenu.Items.Add(stopItem1);
                    }
                    Separator separatorEx1 = new Separator();
                    this._contextMenu.Items.Add(separatorEx1);
                    MenuItem propertyItem = new MenuItem();
                    propertyItem.Header = ControlResource.FindString("AnimationPaneMenu_Property");
                    propertyItem.Command = MenuCommand;
                    propertyItem.CommandParameter = "AnimationPaneMenu_Property";
                    this._contextMenu.Items.Add(propertyItem);
                }
                else if (aniType == AnimationData.AnimationType.AnimationType_Step)
                {
                    // Step menus need both the step and its behavior action; if either is missing
                    // the menu stays empty.
                    CCLIProcess pStep = item.AnimationObject as CCLIProcess;
                    if (null == pStep)
                    {
                        return;
                    }
                    CLISBehaviorAction pAction = pStep.GetBehaviorAction();
                    if (null == pAction)
                    {
                        return;
                    }
                    MenuItem copyItem = new MenuItem();
                    copyItem.Header = ControlResource.FindString("AnimationPaneMenu_Copy");
                    copyItem.Command = MenuCommand;
                    copyItem.CommandParameter = "AnimationPaneMenu_Copy";
                    copyItem.Icon = new Image
                    {
                        Source = new BitmapImage(new Uri(Urlpath + @"/Images/menu_copy.png", UriKind.Absolute))
                    };
                    this._contextMenu.Items.Add(copyItem);
                    MenuItem deleteItem = new MenuItem();
                    deleteItem.Header = ControlResource.FindString("AnimationPaneMenu_Delete");
                    deleteItem.Command = MenuCommand;
                    deleteItem.CommandParameter = "AnimationPaneMenu_Delete";
                    deleteItem.Icon = new Image
                    {
                        Source = new BitmapImage(new Uri(Urlpath + @"/Images/menu_delete.png", UriKind.Absolute))
                    };
                    this._contextMenu.Items.Add(deleteItem);
                    MenuItem renameItem = new MenuItem();
                    renameItem.Header = ControlResource.FindString("AnimationPaneMenu_Rename");
                    renameItem.Command = MenuCommand;
                    renameItem.CommandParameter = "AnimationPaneMenu_Rename";
                    renameItem.Icon = new Image
                    {
                        Source = new BitmapImage(new Uri(Urlpath + @"/Images/menu_rename.png", UriKind.Absolute))
                    };
                    //插入重命名图标
                    this._contextMenu.Items.Add(renameItem);

                    Separator separatorA = new Separator();
                    this._contextMenu.Items.Add(separatorA);
                    MenuItem updateStepItem = new MenuItem();
                    updateStepItem.Header = ControlResource.FindString("AnimationPaneMenu_UpdateStep");
                    updateStepItem.Command = MenuCommand;
                    updateStepItem.CommandParameter = "AnimationPaneMenu_UpdateStep";
                    this._contextMenu.Items.Add(updateStepItem);
                    // A playing step offers Stop instead of the two play entries.
                    if (!pAction.IsPlaying())
                    {
                        MenuItem playCurStepItem = new MenuItem();
                        playCurStepItem.Header = ControlResource.FindString("AnimationPaneMenu_PlayCurStep");
                        playCurStepItem.Command = MenuCommand;
                        playCurStepItem.CommandParameter = "AnimationPaneMenu_PlayCurStep";

                        MenuItem playFromCurStepItem = new MenuItem();
                        playFromCurStepItem.Header = ControlResource.FindString("AnimationPaneMenu_PlayFromCurStep");
                        playFromCurStepItem.Command = MenuCommand;
                        playFromCurStepItem.CommandParameter = "AnimationPaneMenu_PlayFromCurStep";

                        this._contextMenu.Items.Add(playCurStepItem);
                        this._contextMenu.Items.Add(playFromCurStepItem);
                    }
                    else
                    {
                        MenuItem stopItem1 = new MenuItem();
                        stopItem1.Header = ControlResource.FindString("AnimationPaneMenu_Stop");
                        stopItem1.Command = MenuCommand;
                        stopItem1.CommandParameter = "AnimationPaneMenu_Stop";
                        this._contextMenu.Items.Add(stopItem1);
                    }
                    Separator separator = new Separator();
                    this._contextMenu.Items.Add(separator);
                    MenuItem propertyItem = new MenuItem();
                    propertyItem.Header = ControlResource.FindString("AnimationPaneMenu_Property");
                    propertyItem.Command = MenuCommand;
                    propertyItem.CommandParameter = "AnimationPaneMenu_Property";
                    this._contextMenu.Items.Add(propertyItem);
                }

            }
        }


        #endregion

        #region IPane 实现

        /// <summary>
        /// Init Animation Data
        /// </summary>
        public void InitData()
        {
            // Creates a model with no view control.
            this._data = new AnimationData(null);
            this.DataContext = this._data;
        }

        /// <summary>
        /// Binds a model for the given view and stores the view, but does not obtain the animation
        /// manager or attach any handlers; only UpdatePanelData does that.
        /// </summary>
        public void SetInitData(Base.SViewControl viewControl)
        {
            this._data = new AnimationData(viewControl);
            this.DataContext = this._data;
            this._viewControl = viewControl;
        }

        /// <summary>
        /// Get Listener
        /// </summary>
        /// <returns></returns>
        public MIROVIA.SView.PluginBase.PanelListener GetListener()
        {
            return this._pageListener;
        }

        /// <summary>
        /// Update Animation Data
        /// </summary>
        /// <param name="viewControl"></param>
        public void UpdatePanelData(Base.SViewControl viewControl)
        {
            // Rebuilds the model for the given view. If the view has no animation manager, it
            // returns after binding the model, and no callbacks or handlers are attached.
            this._viewControl = viewControl;
            this._data = new AnimationData(viewControl);
            this.DataContext = this._data;

            this._aniManager = (viewControl == null) ? null : viewControl.GetAnimationManager();
            if (null == this._aniManager)
                return;
            // Registers the native playback callbacks; their fields make repeat calls harmless.
            this.AddAnimationCB();

            // Reads the active item from AnimationData's static ActiveItem, so it does not depend
            // on this page's earlier state.
            this._curActiveItem = AnimationData.ActiveItem;
            // When the designer is set to auto-record instance state, the manager captures the
            // current object info at this point.
            if (this._viewControl.GetDesignerParameters().IsSAAutoRecordInsState)
            {
                this._aniManager.GetCurrentObjectsInfo();
            }

            // The flags make the undo and drag/drop subscriptions happen once even though this
            // method runs on every panel update.
            if (!this._bInitEventHandler)
            {
                this._viewControl.UnDoManager.RestoreEvent += new CLIUnDoManager.RestoreEventHandler(this._pageListener.UndoRestoreEventHandler);
                this._bInitEventHandler = true;
            }

            this._viewControl.AnimationAPI.FireRecordEvent();

            if (!this._bInitDragEventHandler)
            {
                if (this._viewControl.VersionType != Base.VersionType.Edu)
                {
                    this.RegisterDragEvent();
                    this.RegisterDropEvent();
                    this._bInitDragEventHandler = true;
                }

            }

            // Removing before adding keeps exactly one subscription. A new delegate with the same
            // target and method compares equal, so the removal finds the earlier one.
            this._viewControl.ModelManager.deleteEvent -= new Base.Extern.DeleteModelHandler(this.DeleteModelHandler);
            this._viewControl.ModelManager.deleteEvent += new Base.Extern.DeleteModelHandler(this.DeleteModelHandler);
        }

        /// <summary>
        /// Forwards each deleted model ID in order; an empty list does nothing.
        /// </summary>
        void DeleteModelHandler(List<ulong> modelIDs)
        {
            for (int i = 0; i < modelIDs.Count; i++)
            {
                this.DeleteAnimationByModelPath(modelIDs[i]);
            }
        }

        void DeleteAnimationByModelPath(ulong modelID)
        {
        }
        #endregion

        #region event handler
        /// <summary>
        /// Stops the context menu when the selected item's IsContextMenuShow is false. With no
        /// selected item the event passes through and the menu can open.
        /// </summary>
        private void OnMouseRightButtonUp(object sender, MouseEventArgs e)
        {
            

            PropertyAnimationItem AniItem = null;
            TreeViewItem SelectItem = this.AnimationTree.SelectedItem as TreeViewItem;
            if (null != SelectItem)
            {
                AniItem = SelectItem.DataContext as PropertyAnimationItem;
            }
            else
            {
                AniItem = this.AnimationTree.SelectedItem as PropertyAnimationItem;
            }

            if (null != AniItem)
            {
                e.Handled = !AniItem.IsContextMenuShow;
            }
            else
            {
                e.Handled = false;
            }
        }
        #endregion //event handler


        /// <summary>
        /// Applies an outside change to the tree; OperateType picks the branch. Values 1 and 2
        /// relabel a step or a process in place. Value 3 adds a tree item for a new step and clears
        /// the selection. Value 4 removes a step's tree item after choosing another step to mark
        /// active. Value 5 selects a step from an ID string. Every branch ends with a refresh.
        /// </summary>
        public void EditItemNode(string parent, string node,  object obj, int OperateType)
        {
            if (null == this._viewControl || null == obj)
                return;

            if (OperateType == 1)
            {
                CCLIProcess pProcess = (CCLIProcess)obj;
                int stepID = pProcess.GetID();
                int processID = pProcess.GetProcessManagerID();
                // The step's container is found through its owning process ID plus its own ID,
                // because step IDs are compared only inside their parent process.
                TreeViewItem item = GetTreeViewItem(this.AnimationTree, processID, stepID);
                if (null != item)
                {
                    // Takes the first TextBlock found depth-first in the item's template as its
                    // name label.
                    TextBlock displayText = this.FindVisualChild<TextBlock>(item);
                    displayText.Text = pProcess.GetName();
                }
            }
            else if (OperateType == 2)
            {
                CCLIProcessManager pProcessManager = (CCLIProcessManager)obj;
                int processID = pProcessManager.GetID();
                // A step ID of -1 asks GetTreeViewItem for the process container itself.
                TreeViewItem item = GetTreeViewItem(this.AnimationTree, processID,  -1);
                if (null != item)
                {
                    TextBlock displayText = this.FindVisualChild<TextBlock>(item);
                    displayText.Text = pProcessManager.GetName();
                }
            }
            else if(OperateType == 3)
            {
                CCLIProcess pProcess = (CCLIProcess)obj;
                CCLIProcessManager pManager = this._viewControl.SAManager.GetAnimationStepManager().GetCLIProcessManagerByID(pProcess.GetProcessManagerID());
                if (null == this.AddAnimationItem(pProcess, AnimationData.AnimationType.AnimationType_Step, pManager))
                    return;

                // Clears IsSelected on every realized tree item after the new step has been added.
                this.DeselectAllItems(this.AnimationTree);
                
            }
            else if (OperateType == 4)
            {
                CCLIProcess pProcess = (CCLIProcess)obj;
                CCLIProcessManager pManager = this._viewControl.SAManager.GetAnimationStepManager().GetCLIProcessManagerByID(pProcess.GetProcessManagerID());
                PropertyAnimationItem pParentItem = null;
                PropertyAnimationItem deletedItem=null;

                // Searches the data model, not the containers, so it also finds steps under
                // collapsed processes.
                foreach (PropertyAnimationItem rootItem in this._data.RootList)
                {
                    deletedItem = this.GetPropertyAnimationItem(rootItem, pManager.GetID(), pProcess.GetID());
                    if (null != deletedItem)
                        break;
                }
                if (null != deletedItem)
                {
                    pParentItem = deletedItem.Parent;
                }
                // GetNextCurProcess picks a step outside this list to become current. The newly
                // constructed objects are replaced through the ref parameters when a candidate
                // exists; otherwise the active item is cleared.
                List<PropertyAnimationItem> selectedItemList = new List<PropertyAnimationItem>();
                selectedItemList.Add(deletedItem);
                CCLIProcessManager curProcessMgr = new CCLIProcessManager(this._viewControl.SAManager.GetAnimationStepManager());
                CCLIProcess curProcess = new CCLIProcess();
                if (false == this.GetNextCurProcess(ref curProcessMgr, ref curProcess, ref selectedItemList))
                {
                    this._curActiveItem = null; 
                }
                else
                {
                    TreeViewItem currentItem = GetTreeViewItem(this.AnimationTree, curProcessMgr.GetID(), curProcess.GetID());
                    if (null != currentItem)
                    {
                        PropertyAnimationItem currentProperty = currentItem.DataContext as PropertyAnimationItem;
                        if (null != currentProperty)
                        {
                            currentProperty.IsSelected = true;
                        }
                        this._curActiveItem = currentProperty;
                    }
                }
               
                // The tree entry is removed only when the step and its parent were found in the
                // model.
                if (null != pParentItem)
                {
                    this._data.DeleteAnimationItem(this._viewControl, deletedItem, AnimationData.AnimationType.AnimationType_Step, pParentItem);
                }
            }
            else if (OperateType == 5)
            {
                // For this branch obj is a string holding both IDs.
                string strStepID = (string)obj;
                this.UpdateStep(strStepID);
            }
            this.AnimationTree.Items.Refresh();
        }

        /// <summary>
        /// Selects the tree item for an ID string of the form "managerID|stepID". Example: "3|7"
        /// searches every root for step 7 inside process 3. The previous active item is deselected,
        /// and the active item becomes the match, or null when nothing matches.
        /// </summary>
        private void UpdateStep(string strStepID)
        {
            if (this._viewControl.SAManager == null  || (null == this._viewControl.SAManager.GetAnimationStepManager()))
                return;

            // The pattern [|] matches a literal pipe character.
            string[] split = Regex.Split(strStepID, @"[|]", RegexOptions.IgnoreCase);
            if (split.Length < 2)
                return;

            // int.Parse throws FormatException for a non-numeric part; a string with fewer than
            // two parts has already returned above.
            int processManagerID = int.Parse(split[0]);
            int processID = int.Parse(split[1]);

            // Negative IDs are ignored rather than searched.
            if ((processManagerID < 0) || (processID < 0))
                return;

            PropertyAnimationItem pSelectedItem = null;
            foreach (PropertyAnimationItem rootItem in this._data.RootList)
            {
                pSelectedItem = this.GetPropertyAnimationItem(rootItem, processManagerID, processID);
                if (pSelectedItem != null)
                    break;
            }

            if (this._curActiveItem != null)
            {
                this._curActiveItem.IsSelected = false;
            }
            if (pSelectedItem != null)
            {
                pSelectedItem.IsSelected = true;
            }
            this._curActiveItem = pSelectedItem;
        }

        /// <summary>
        /// Play Animation
        /// </summary>
        void PlayAllAnimation()
        {
            // Does nothing before UpdatePanelData has provided a manager.
            if (this._aniManager == null)
                return;

            this._aniManager.PlayAllAnimation();
        }

        /// <summary>
        /// Forwards the mode and flags to the manager unchanged; does nothing without a manager.
        /// </summary>
        void PlayAnimation(CLIAnimationPlayMode aniPlayMode, bool bReverse, bool bChangeProcess)
        {
            if (this._aniManager == null)
                return;

            this._aniManager.PlayAnimation(aniPlayMode, bReverse, bChangeProcess);
        }

        /// <summary>
        /// Stop Animation
        /// </summary>
        void StopAnimation()
        {
            // Does nothing without a manager.
            if (this._aniManager == null)
                return;

            this._aniManager.StopAnimation();
        }

        /// <summary>
        /// AniCallback
        /// </summary>
        void AddAnimationCB()
        {
            // Each delegate is created and registered only while its field is null, so repeated
            // UpdatePanelData calls do not register a callback twice. If the manager has no
            // callback object, nothing is registered and the fields stay null.
            CCLIAnimationCallBack pAniCB = this._aniManager.GetCLIAnimationCallBack();
            if (null == pAniCB)
                return;
            if (null == this._updateViewCB)
            {
                this._updateViewCB += new CLIUpdateViewCB(this.AnimationUpdateViewCB);
                pAniCB.AddUpdateViewCB(this._updateViewCB);
            }
            if (null == this._playBeginCB)
            {
                this._playBeginCB += new CLIPlayBeginCB(this.AnimationPlayBegin);
                pAniCB.AddPlayBeginCB(this._playBeginCB);
            }
            if (null == this._setTargetStateCB)
            {
                this._setTargetStateCB += new CLISetTargetStateCB(this.AnimationSetTargetStateCB);
                pAniCB.AddSetTargetStateCB(this._setTargetStateCB);
            }
            if (null == this._playEndCB)
            {
                this._playEndCB += new CLIPlayEndCB(this.AnimationPlayEnd);
                pAniCB.AddPlayEndCB(this._playEndCB);
            }
        }
        void RemoveAnimationCB()
        {
            // Unregisters each delegate that was created, using the same instance that was added.
            if (null == this._aniManager)
                return;
            CCLIAnimationCallBack pAniCB = this._aniManager.GetCLIAnimationCallBack();
            if (null == pAniCB)
                return;
            if (null!=this._updateViewCB)
            {
                pAniCB.RemoveUpdateViewCB(this._updateViewCB);
            }
            if (null!=this._playBeginCB)
            {
                pAniCB.RemovePlayBeginCB(this._playBeginCB);
            }
            if (null!=this._setTargetStateCB)
            {
                pAniCB.RemoveSetTargetStateCB(this._setTargetStateCB);
            }
            if (null!=this._playEndCB)
            {
                pAniCB.RemovePlayEndCB(this._playEndCB);
            }
        }

        /// <summary>
        /// Runs on the UI thread when playback begins. It shows the current step's description
        /// while the step manager is playing, and switches the play button image to the pause image
        /// unless it already shows it.
        /// </summary>
        private void UpdateView_PlayBegin()
        {
            if (this._viewControl.SAManager.GetAnimationStepManager().IsPlaying())
            {
                //display
                this.ShowAnimationStepDesc();
            }

            // The button's image is the first Image found depth-first in its visual tree, so the
            // button must already be rendered.
            System.Windows.Controls.Image img = this.FindVisualChild<System.Windows.Controls.Image>(this.btn_Play);
            if (null == img)
                return;

            // Compares by URI text so the image is not reloaded when it is already correct.
            if (img.Source.ToString() != @"pack://application:,,,/AnimationCommand;Component/Images/animation_pause.png")
            {
                img.Source = new BitmapImage(new Uri(@"pack://application:,,,/AnimationCommand;Component/Images/animation_pause.png", UriKind.Absolute));
            }
        }

        /// <summary>
        /// Sets the play button to pause while playing and to start otherwise, without checking the
        /// current image.
        /// </summary>
        private void UpdatePlayImage(bool bPlaying)
        {
            System.Windows.Controls.Image img = this.FindVisualChild<System.Windows.Controls.Image>(this.btn_Play);
            if (null == img)
                return;
            if (bPlaying)
            {
                img.Source = new BitmapImage(new Uri(@"pack://application:,,,/AnimationCommand;Component/Images/animation_pause.png", UriKind.Absolute));
            }
            else
            {
                img.Source = new BitmapImage(new Uri(@"pack://application:,,,/AnimationCommand;Component/Images/animation_start.png", UriKind.Absolute));
            }
        }

        /// <summary>
        /// On each view update, notifies listeners of the new tick, but only when any animation
        /// exists.
        /// </summary>
        void UpdateView_UpdateView()
        {
            if (this._viewControl.SAManager.HasAnimations())
            {
                this._viewControl.AnimationAPI.FireCurrentTickChangedEvent();
            }
        }

        /// <summary>
        /// Moves the tree selection to the step the engine just made active. Child animation
        /// wrappers are skipped by descending through each one's first child manager. When nothing
        /// is playing and the selected item is a process, it returns early so that process stays
        /// selected.
        /// </summary>
        void UpdateView_SetTargetState()
        {
            if (this._viewControl.SAManager.HasAnimations())
            {
                CCLIProcessManager processManager = this._aniManager.GetCurrentActiveProcess();
                if (null == processManager)
                    return;
                while ((null != processManager) && processManager is CCLIChildAnimation)
                {
                    processManager = processManager.GetChildProcessManagerByIndex(0);
                }

                if (null == processManager)
                    return;

                PropertyAnimationItem item = this.AnimationTree.SelectedItem as PropertyAnimationItem;
                //播放动画不能跳转动画过程
                if (!this._viewControl.SAManager.IsPlaying())
                {
                    if (null != item)
                    {
                        //双击动画过程不能跳转动画过程
                        if (item._animationType == AnimationData.AnimationType.AnimationType_Process)
                            return;
                    }
                }

                // The IDs are filled by the manager through ref parameters before the play-begin
                // event is raised with them.
                int processID = 0, stepID = 0;

                this._aniManager.GetCurrentActiveStep(ref processID, ref stepID);
                this._viewControl.FirePlayBeginEvent(processID, stepID);
                this.SetCurrentActiveItem();
                this._viewControl.AnimationAPI.FireRecordEvent();
            }
        }

        /// <summary>
        /// Runs when one behavior finishes. The description overlay is always removed. The play
        /// image goes back to start only if the manager is no longer playing, so moving on to a
        /// following step keeps the pause image.
        /// </summary>
        void UpdateView_PlayEnd()
        {
            this.HideAnimationStepDesc();

            if (this._viewControl.GetAnimationManager().IsPlaying())
                return;

            System.Windows.Controls.Image img = this.FindVisualChild<System.Windows.Controls.Image>(this.btn_Play);
            if (null == img)
                return;

            if (img.Source.ToString() != @"pack://application:,,,/AnimationCommand;Component/Images/animation_start.png")
            {
                img.Source = new BitmapImage(new Uri(@"pack://application:,,,/AnimationCommand;Component/Images/animation_start.png", UriKind.Absolute));
            }
        }

        /// <summary>
        /// Removes the overlay only when one exists.
        /// </summary>
        void HideAnimationStepDesc()
        {
            if (null != this._aniStepDesc)
            {
                this.DestroyAnimationStepDescControl();
            }
        }

        /// <summary>
        /// Shows the description of the current step of the active process. Steps with an empty
        /// description show nothing, and the overlay is created the first time it is needed.
        /// </summary>
        void ShowAnimationStepDesc()
        {
            CCLIProcessManager processManager = this._aniManager.GetCurrentActiveProcess();
            if (null == processManager)
                return;
            CCLIProcess step = processManager.GetCurrentProcess();
            if (null == step)
                return;

            if (step.GetDesc() == "")
                return;

           
            if (null == this._aniStepDesc)
            { 
                //创建动画步骤描述对象
                this.CreateAnimationStepDescControl();
            }
            
            // SetDescription takes a list, so the single description is wrapped in a one-element
            // list.
            List<string> desList = new List<string>();
            desList.Add(step.GetDesc());
            this._aniStepDesc.SetDescription(desList);

        }

        /// <summary>
        /// Places a new overlay on the viewer's canvas, 10 units above the canvas bottom.
        /// </summary>
        void CreateAnimationStepDescControl()
        {
            System.Windows.Controls.Canvas viewCanvas = this._viewControl.GetCanvas();
            this._aniStepDesc = new AnimationStepDesc();
            viewCanvas.Children.Add(this._aniStepDesc);
            this._aniStepDesc.SetValue(Canvas.BottomProperty, 10.0);
        }

        /// <summary>
        /// Removes the overlay by reference from the canvas children and clears the field once it
        /// is found.
        /// </summary>
        void DestroyAnimationStepDescControl()
        {
            System.Windows.Controls.Canvas viewCanvas = this._viewControl.GetCanvas();
            if (viewCanvas.Children.Count > 1)
            {
                for (int i = 0; i < viewCanvas.Children.Count; i++)
                {
                    if ((viewCanvas.Children[i]) == this._aniStepDesc)
                    {
                        viewCanvas.Children.RemoveAt(i);
                        this._aniStepDesc = null;
                        break;
                    }
                }
            }
        }


        #region Callback
        /// <summary>
        /// Native callbacks only log and queue the matching UpdateView_ method on the tree's
        /// dispatcher with BeginInvoke, so the UI work runs later on the tree's thread and the
        /// callback returns at once. This one also refreshes the viewer directly before queuing.
        /// </summary>
        void AnimationUpdateViewCB(IntPtr pBehaviorAction, IntPtr pInstance)
        {
            System.Diagnostics.Debug.WriteLine("AnimationUpdateView");
            this._viewControl.Refresh();
            this.AnimationTree.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateView(this.UpdateView_UpdateView));
        }

        /// <summary>
        /// Queues the tree-selection update for the step the engine has just moved to.
        /// </summary>
        void AnimationSetTargetStateCB(IntPtr pTargetList, IntPtr pInstance)
        {
            System.Diagnostics.Debug.WriteLine("AnimationSetTargetState");
            this.AnimationTree.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateView(this.UpdateView_SetTargetState));
        }

        /// <summary>
        /// Queues the play-begin UI update (description overlay and pause image).
        /// </summary>
        void AnimationPlayBegin(IntPtr pBehaviorAction, IntPtr pInstance)
        {
            System.Diagnostics.Debug.WriteLine("AnimationPlayBegin");
            this.AnimationTree.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateView(this.UpdateView_PlayBegin));
        }

        /// <summary>
        /// Queues the play-end UI update (overlay removal and start image).
        /// </summary>
        void AnimationPlayEnd(CLISBehaviorAction pBehaviorAction, IntPtr pInstance)
        {
            System.Diagnostics.Debug.WriteLine("AnimationPlayEnd");
            this.AnimationTree.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateView(this.UpdateView_PlayEnd));
        }
        #endregion

        //delegate
        private delegate void UpdateView();

        
        /// <summary>
        /// Depth-first search of the realized containers for a step (iStep is a step ID) or a
        /// process (iStep is -1). ContainerFromIndex returns null for items whose containers were
        /// not generated, so those items and their subtrees are skipped. Example for (2, 5): no
        /// root child matches, the search recurses into process 2, and step 5 matches there because
        /// the Node being scanned holds process 2.
        /// </summary>
        TreeViewItem GetTreeViewItem(ItemsControl Node, int iProcess, int iStep)
        {
            if (null == Node)
                return null;

            TreeViewItem item = null;
            bool bFind = false;
            for (int i = 0; i < Node.Items.Count; i++)
            {
                TreeViewItem child = (TreeViewItem)Node.ItemContainerGenerator.ContainerFromIndex(i);
                if (null != child)
                {
                    PropertyAnimationItem property = child.DataContext as PropertyAnimationItem;
                    if (null != property)
                    {
                        if (property._animationType == AnimationData.AnimationType.AnimationType_Step)
                        {
                            CCLIProcess step = (CCLIProcess)property.AnimationObject;
                            step.GetID();
                            if (step.GetID() == iStep)
                            {
                                PropertyAnimationItem parent = Node.DataContext as PropertyAnimationItem;
                                // A step matches only when the Node being scanned is its owning
                                // process with ID iProcess.
                                if ((null != parent) && (((CCLIProcessManager)parent.AnimationObject).GetID() == iProcess))
                                {
                                    item = child;
                                    bFind = true;
                                }
                            }
                        }
                        else if (iStep == -1 && property._animationType == AnimationData.AnimationType.AnimationType_Process)
                        {
                            if (((CCLIProcessManager)property.AnimationObject).GetID() == iProcess)
                            {
                                item = child;
                                bFind = true;
                            }
                        }
                    }

                    // Stops at the first match, whether it was found at this level or inside a
                    // child.
                    if (bFind)
                        break;
                    item = GetTreeViewItem(child, iProcess, iStep);
                    if (null != item)
                        break;
                }
            }

            return item;
        }

        /// <summary>
        /// Searches the data model, so collapsed branches are included. It descends only through
        /// process items. When the process ID matches, it returns that process for iStep -1 or
        /// looks for the step among its direct children, returning null when that step is not there
        /// without searching other processes.
        /// </summary>
        PropertyAnimationItem GetPropertyAnimationItem(PropertyAnimationItem aniItem, int iProcess, int iStep)
        {
            if (aniItem == null)
                return null;

            if (aniItem._animationType != AnimationData.AnimationType.AnimationType_Process)
                return null;

            PropertyAnimationItem item = null;

            if (((CCLIProcessManager)aniItem.AnimationObject).GetID() == iProcess)
            {
                if(iStep == -1) 
                {
                    return aniItem;
                }

                int iCount = aniItem.Children.Count;
                for (int i = 0; i < iCount; i++)
                {
                    PropertyAnimationItem child = aniItem.Children[i];
                    if (((CCLIProcess)child.AnimationObject).GetID() == iStep)
                    {
                        item = child;
                        break;
                    }
                }

                return item;
            }


            for (int i = 0; i < aniItem.Children.Count; i++)
            {
                PropertyAnimationItem child = aniItem.Children[i];
                item = this.GetPropertyAnimationItem(child, iProcess, iStep);
                if (item != null)
                {
                    break;
                }
            }

            return item;
        }

        /// <summary>
        /// Resolves the manager's current process and step IDs to their realized tree container, or
        /// null.
        /// </summary>
        private TreeViewItem GetCurrentActiveStep()
        {
            int iProcessID = 0, iStepID = 0 ;

            this._aniManager.GetCurrentActiveStep(ref iProcessID, ref iStepID);

            return GetTreeViewItem(this.AnimationTree, iProcessID, iStepID);
        }

        /// <summary>
        /// Clears IsSelected on every realized item, depth-first; unrealized items keep their
        /// state.
        /// </summary>
        public  void DeselectAllItems(ItemsControl Node)
        {
            if (null == Node)
                return;

            for (int i = 0; i < Node.Items.Count; i++)
            {
                TreeViewItem child = (TreeViewItem)Node.ItemContainerGenerator.ContainerFromIndex(i);
                if (null != child)
                {
                    PropertyAnimationItem pAniItem = child.DataContext as PropertyAnimationItem;
                    if (null != pAniItem)
                    {
                        if (pAniItem.IsSelected)
                        {
                            pAniItem.IsSelected = false;
                        }
                    }

                    this.DeselectAllItems(child);
                }
            }
        }


        /// <summary>
        /// Marks the engine's active step in the tree. Other items are deselected while playing, or
        /// when nothing plays and neither Ctrl nor Shift is held. Holding Ctrl or Shift while
        /// stopped adds the active step to the existing selection.
        /// </summary>
        private void SetCurrentActiveItem()
        {
            //以双击的方式选择CurrentProcess
            TreeViewItem pCurrentItem = GetCurrentActiveStep();
            if (null != pCurrentItem)
            {
                if (this._aniManager.IsPlaying() || ((!this._aniManager.IsPlaying()) && ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control) && ((Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)))
                    this.DeselectAllItems(this.AnimationTree);
                PropertyAnimationItem pCurrentProperty = pCurrentItem.DataContext as PropertyAnimationItem;
                pCurrentProperty.IsSelected = true;
                this._curActiveItem = pCurrentProperty;
            }
        }

        /// <summary>
        /// Plays everything from a routed UI event; does nothing without a manager.
        /// </summary>
        private void PlayAllAnimation(object sender, RoutedEventArgs e)
        {
            if (this._aniManager == null)
                return;

            this._aniManager.PlayAllAnimation();
        }

        /// <summary>
        /// Creates a new process under the last selected item when that item is a process, or at
        /// top level when it is a step or nothing is selected. The engine object is added first,
        /// then its tree item, then autosave and record, and finally one undo entry named after the
        /// new process.
        /// </summary>
        private void CreateProcess()
        {
            if (null == this._aniManager)
                return;

            if (this._aniManager.IsPlaying())
            {
                this._aniManager.StopAnimation();
            }

            List<PropertyAnimationItem> selectedList = new List<PropertyAnimationItem>();
            GetSelectedItems(this.AnimationTree, ref selectedList);
            CCLIProcessManager pParentProcessManager = null;
            if (selectedList.Count >= 1)
            {
                pParentProcessManager = selectedList[selectedList.Count - 1].AnimationObject as CCLIProcessManager;
            }

            string strProcessName = ControlResource.FindString("Process");
            // The name comes from the "Process" resource string; the engine returns null on
            // failure, and then nothing else changes.
            CCLIProcessManager pProcessMgr = this._aniManager.AddProcess(-1, strProcessName, pParentProcessManager);
            if (null == pProcessMgr)
                return;

            this.AddAnimationItem(pProcessMgr, AnimationData.AnimationType.AnimationType_Process, null);

            this._viewControl.AnimationAPI.AutoSaveSAFile();
            this._viewControl.AnimationAPI.FireRecordEvent();

            //记录新建过程操作
            CLIUnDoRecorder pUnDoRecorder = this.ViewControl?.GetUnDoRecorder();
            // BeginRecord, CreateSAProcessManager and EndRecord must run in this order to produce
            // one undoable entry.
            pUnDoRecorder.BeginRecord(ControlResource.FindString("AnimationPaneMenu_NewProcess") + "-" + pProcessMgr.GetName());
            pUnDoRecorder.CreateSAProcessManager(pProcessMgr, this.GetAniStepManager());
            pUnDoRecorder.EndRecord(true);
        }

        //新建子动作
        private void CreateProcessForChildAnimation()
        {
            // Same sequence as CreateProcess for processes inside a child animation, with a null
            // name. The tree parent is the process manager of the tree's SelectedItem.
            if (null == this._aniManager)
                return;

            if (this._aniManager.IsPlaying())
            {
                this._aniManager.StopAnimation();
            }

            List<PropertyAnimationItem> selectedList = new List<PropertyAnimationItem>();
            GetSelectedItems(this.AnimationTree, ref selectedList);
            CCLIProcessManager pParentProcessManager = null;
            if (selectedList.Count >= 1)
            {
                pParentProcessManager = selectedList[selectedList.Count - 1].AnimationObject as CCLIProcessManager;
            }

            CCLIProcessManager pProcessMgr = this._aniManager.AddProcess(-1, null, pParentProcessManager);
            if (null == pProcessMgr)
                return;



            PropertyAnimationItem pSelectedItem = this.AnimationTree.SelectedItem as PropertyAnimationItem;
            if (null == pSelectedItem)
                return;
            CCLIProcessManager pActiveProcessMgr = pSelectedItem.AnimationObject as CCLIProcessManager;
            if (null == pActiveProcessMgr)
                return;

            // Adds the tree item under the selected process, which is then deselected in favour of
            // the new one.
            this.AddAnimationItem(pProcessMgr, AnimationData.AnimationType.AnimationType_Process, pActiveProcessMgr);

            this._viewControl.AnimationAPI.AutoSaveSAFile();
            this._viewControl.AnimationAPI.FireRecordEvent();

            //记录新建过程操作
            CLIUnDoRecorder pUnDoRecorder = this.ViewControl?.GetUnDoRecorder();
            pUnDoRecorder.BeginRecord(ControlResource.FindString("AnimationPaneMenu_NewProcess") + "-" + pProcessMgr.GetName());
            pUnDoRecorder.CreateSAProcessManager(pProcessMgr, this.GetAniStepManager());
            pUnDoRecorder.EndRecord(true);
        }
        //子动作文件另存为
        string _strInsertedPath = "";
        /// <summary>
        /// Writes the process last right-clicked to a file picked in a Windows Forms save dialog,
        /// offering its name as the default file name. Nothing is written if the dialog is
        /// cancelled.
        /// </summary>
        private void ChildAnimationSaveAs()
        {
            //获取插入的子动作文件名
            string filter = "";
            filter = ControlResource.FindString("ExportAnimation_Filter");

            System.Windows.Forms.SaveFileDialog openFileDlg = new System.Windows.Forms.SaveFileDialog();
            string title = ControlResource.FindString("ExportAnimation");
            // Keeps everything up to and including the last backslash. Example: "dir\\file.ext"
            // gives "dir\\".
            string path = _strInsertedPath.Substring(0, _strInsertedPath.LastIndexOf('\\') + 1);
            openFileDlg.Title = title;
            openFileDlg.InitialDirectory = path;
            openFileDlg.Filter = filter;
            openFileDlg.RestoreDirectory = false;
            openFileDlg.FilterIndex = 1;
            openFileDlg.FileName = _processManager.GetName();
            if (System.Windows.Forms.DialogResult.OK == openFileDlg.ShowDialog())
            {
                string strFileName = openFileDlg.FileName;
                _processManager.SaveAs(strFileName);
            }
        }


        /// <summary>
        /// Receives the result of the CreateStep plugin command. It removes its own subscription
        /// first, so each CreateStep call creates at most one step. Cancel stops here. Otherwise
        /// the step is added to the active process, its recording options are applied, and its tree
        /// item is added, followed by autosave, record and one undo entry.
        /// </summary>
        private void CreateStepByInfo(string strName, bool bRecCamState, bool bRecInsState, bool bRecOnlySelInsState, int result)
        {
            //取消步骤插入事件关联
            CreateStepCommand.CreateStepResultEvent -= new PassCreateStepResultHandler(this.CreateStepByInfo);

            if (result == (int)ReturnCode.Cancel)
                return;
            CCLIProcess pStep = null;
            CCLIProcessManager pActiveProcessManager = this._aniManager.GetCurrentActiveProcess();
            pStep = pActiveProcessManager.AddStep(-1, strName, true);
            if (null == pStep)
                return;
            //更新步骤记录状态
            this._aniManager.UpdateStepTargetList(pStep, bRecCamState, bRecInsState, bRecOnlySelInsState);
            pStep.SetRecordState(bRecCamState, bRecInsState, bRecOnlySelInsState);

            if (null == this.AddAnimationItem(pStep, AnimationData.AnimationType.AnimationType_Step, pActiveProcessManager))
                return;

            // Clears the tree selection after the new step's item has been added.
            DeselectAllItems(this.AnimationTree);

            this._viewControl.AnimationAPI.AutoSaveSAFile();
            this._viewControl.AnimationAPI.FireRecordEvent();

            //记录新建步骤操作
            CLIUnDoRecorder pUnDoRecorder = this._viewControl?.GetUnDoRecorder();
            pUnDoRecorder.BeginRecord(ControlResource.FindString("AnimationPaneMenu_NewStep") + "-" + pStep.GetName());
            pUnDoRecorder.CreateSAProcess(pStep, pActiveProcessManager);
            pUnDoRecorder.EndRecord(true);
           
        }

        /// <summary>
        /// Stops playback and, when a process is active, subscribes CreateStepByInfo and runs the
        /// "CreateStep" plugin command, which reports back through CreateStepResultEvent. With no
        /// active process nothing happens and no subscription is left behind.
        /// </summary>
        internal void CreateStep()
        {
            if (null == this._aniManager)
                return;

            if (this._aniManager.IsPlaying())
            {
                this._aniManager.StopAnimation();
            }
            if (null != this._aniManager.GetCurrentActiveProcess())
            {
                //插入动画步骤
                CreateStepCommand.CreateStepResultEvent += new PassCreateStepResultHandler(this.CreateStepByInfo);
                this.GetPluginManager().ExecuteCmd("CreateStep");

            }
        }
        /// <summary>
        /// 以object 插入
        /// </summary>
        /// <param name="aniObject"></param>
        /// <param name="aniType"></param>
        /// <param name="parentObj"></param>
        public PropertyAnimationItem AddAnimationItem(object aniObject, AnimationData.AnimationType aniType, object parentObj)
        {
            // Appends a tree item for an engine object already created. A step needs its parent
            // process manager, and the parent item is found by ID in the data model. A process
            // with a null parent goes to the top level. Otherwise the new item is selected and
            // becomes active, and a process's parent is deselected. Returns null when the object
            // or the model is missing.
            PropertyAnimationItem retItem = null;
            if (aniObject == null || this._data == null)
                return retItem;

            PropertyAnimationItem item = null;
            if (aniType == AnimationData.AnimationType.AnimationType_Step)
            {
                if (parentObj == null)
                    return retItem;

                CCLIProcessManager pParentProcessManager = (CCLIProcessManager)parentObj;
                PropertyAnimationItem pParentItem = null;

                foreach (PropertyAnimationItem rootItem in this._data.RootList)
                {
                    pParentItem = this.GetPropertyAnimationItem(rootItem, pParentProcessManager.GetID(), -1);
                    if (null != pParentItem)
                        break;
                }

                // If no parent item was found, the model receives a null parent for the step.
                item = this._data.AddAnimationItem(this._viewControl, aniObject, aniType, pParentItem);
                if (item != null)
                {
                    item.IsSelected = true;
                    this._curActiveItem = item;
                }
                //update CurrentActiveItem
                if (null != this.AnimationTree )
                    this.AnimationTree.Items.Refresh();

            }
            else if (aniType == AnimationData.AnimationType.AnimationType_Process)
            {
                if (parentObj == null)
                {
                    // Top-level processes are added without changing the selection.
                    item = this._data.AddAnimationItem(this._viewControl, aniObject, aniType, null);
                    if (null != this.AnimationTree )
                    this.AnimationTree.Items.Refresh();
                }
                else
                {
                    CCLIProcessManager pParentProcessManager = (CCLIProcessManager)parentObj;
                    PropertyAnimationItem pParentItem = null;
                    foreach( PropertyAnimationItem rootItem in this._data.RootList)
                    {
                        pParentItem = this.GetPropertyAnimationItem(rootItem, pParentProcessManager.GetID(),  -1);
                        if (null != pParentItem)
                            break;
                    }

                    item = this._data.AddAnimationItem(this._viewControl, aniObject, aniType, pParentItem);
                    if (item != null)
                    {
                        pParentItem.IsSelected = false;
                        item.IsSelected = true;
                        this._curActiveItem = item;
                    }
                    if (null != this.AnimationTree )
                    this.AnimationTree.Items.Refresh();
                }
            }

            retItem = item;

            return retItem;
        }



        /// <summary>
        /// Inserts a tree item after preItem instead of appending. The parent is found through
        /// realized containers, so a parent whose container was not generated yields null. Inserted
        /// steps are selected and become active; inserted processes are not selected.
        /// </summary>
        private PropertyAnimationItem InsertAnimationItem(object aniObject, AnimationData.AnimationType aniType, object parentObj, PropertyAnimationItem preItem)
        {
            PropertyAnimationItem retItem = null;
            if (aniObject == null || this._data == null)
                return retItem;
            if (null == preItem)
                return retItem;

            PropertyAnimationItem insertedItem = null;
            if (aniType == AnimationData.AnimationType.AnimationType_Step)
            {
                if (parentObj == null)
                    return retItem;

                CCLIProcessManager pParentProcessManager = (CCLIProcessManager)parentObj;
                TreeViewItem parentTreeItem = GetTreeViewItem(this.AnimationTree, pParentProcessManager.GetID(), -1);
                if (null != parentTreeItem)
                {
                    PropertyAnimationItem parentItem = (PropertyAnimationItem)parentTreeItem.DataContext;
                    insertedItem = this._data.InsertAnimationItem(this._viewControl, aniObject, aniType, parentItem, preItem);
                    if (insertedItem != null)
                    {
                        insertedItem.IsSelected = true;
                        this._curActiveItem = insertedItem;
                    }
                }
            }
            else if (aniType == AnimationData.AnimationType.AnimationType_Process)
            {
                if (parentObj == null)
                {
                    insertedItem = this._data.InsertAnimationItem(this._viewControl, aniObject, aniType, null, preItem);
                }
                else
                {
                    CCLIProcessManager pParentProcessManager = (CCLIProcessManager)parentObj;
                    TreeViewItem parentTreeItem = this.GetTreeViewItem(this.AnimationTree, pParentProcessManager.GetID(),  -1);
                    if (null != parentTreeItem)
                    {
                        PropertyAnimationItem parentItem = (PropertyAnimationItem)parentTreeItem.DataContext;
                        insertedItem = this._data.InsertAnimationItem(this._viewControl, aniObject, aniType, parentItem, preItem);
                    }
                }
            }

            retItem = insertedItem;
            return retItem;
        }

        /// <summary>
        /// Puts a step's tree item first under its parent process; only steps are accepted. The
        /// parent is found through realized containers, and the inserted item is selected and
        /// becomes active.
        /// </summary>
        private PropertyAnimationItem InsertAnimationItemToHead(object aniObject, AnimationData.AnimationType aniType, object parentObj)
        {
            PropertyAnimationItem retItem = null;
            if (aniObject == null || aniType != AnimationData.AnimationType.AnimationType_Step || parentObj == null || this._data == null)
                return retItem;

            PropertyAnimationItem insertedItem = null;
            CCLIProcessManager pParentProcessManager = (CCLIProcessManager)parentObj;
            TreeViewItem parentTreeItem = GetTreeViewItem(this.AnimationTree, pParentProcessManager.GetID(),  -1);
            if (null != parentTreeItem)
            {
                PropertyAnimationItem parentItem = (PropertyAnimationItem)parentTreeItem.DataContext;
                insertedItem = this._data.InsertAnimationItemToHead(this._viewControl, aniObject, aniType, parentItem);
                if (insertedItem != null)
                {
                    insertedItem.IsSelected = true;
                    this._curActiveItem = insertedItem;
                }
            }

            retItem = insertedItem;

            return retItem;
        }

        /// <summary>
        /// Re-reads the bound items so model changes appear; safe to call before the tree exists.
        /// </summary>
        public void AnimationTreeRefresh()
        {
            if (this.AnimationTree == null)
                return;

            this.AnimationTree.Items.Refresh();
        }

        /// <summary>
        /// Deletes the selected steps and processes. A replacement current step is chosen first,
        /// while the deleted items still exist. Then playback stops, the engine objects are removed
        /// inside one undo entry, the tree items are removed, and the page autosaves, records and
        /// refreshes.
        /// </summary>
        public void DeleteAnimation()
        {
            CCLIAnimationStepManager pAniStepMgr = this.GetAniStepManager();
            if (null == pAniStepMgr)
                return;
            List<PropertyAnimationItem> deleteList = new List<PropertyAnimationItem>();
            GetSelectedItems(this.AnimationTree, ref deleteList);

            // The newly constructed objects are replaced through the ref parameters when a
            // replacement step exists.
            CCLIProcessManager curProcessMgr = new CCLIProcessManager(pAniStepMgr);
            CCLIProcess curProcess = new CCLIProcess();
            if (false == this.GetNextCurProcess(ref curProcessMgr, ref curProcess, ref deleteList))
            {
                this._curActiveItem = null;
            }
            else
            {
                TreeViewItem currentItem = GetTreeViewItem(this.AnimationTree, curProcessMgr.GetID(), curProcess.GetID());
                if (null != currentItem)
                {
                    PropertyAnimationItem currentProperty = currentItem.DataContext as PropertyAnimationItem;
                    if (null != currentProperty)
                    {
                        currentProperty.IsSelected = true;
                    }
                    this._curActiveItem = currentProperty;
                }
            }

            if (this._aniManager.IsPlaying())
            {
                this._aniManager.StopAnimation();
            }


            // Splits the selection by type, because steps and processes are deleted through
            // different engine calls.
            List<CCLIProcessManager> pDelProcessMgrList = new List<CCLIProcessManager>();
            List<CCLIProcess> pDelProcessList = new List<CCLIProcess>();
            for (int i = 0; i < deleteList.Count; i++)
            {
                PropertyAnimationItem delItem = deleteList[i];
                if (null == delItem)
                    continue;
                if (delItem._animationType == AnimationData.AnimationType.AnimationType_Step)
                {
                    CCLIProcess pDeleteStep = (CCLIProcess)delItem.AnimationObject;
                    pDelProcessList.Add(pDeleteStep);
                }
                else if (delItem._animationType == AnimationData.AnimationType.AnimationType_Process)
                {
                    CCLIProcessManager pDeleteProcessManager = (CCLIProcessManager)delItem.AnimationObject;
                    pDelProcessMgrList.Add(pDeleteProcessManager);
                }
            }
            
            //记录删除步骤或过程操作
            CLIUnDoRecorder pUnDoRecorder = this.ViewControl?.GetUnDoRecorder();
            // Undo entry name: the first step's name, plus "..." when more than one step or any
            // process is included. Example: steps A and B give "A..."; only processes give "...".
            string name = "";
            if (pDelProcessList.Count > 0)
            {
                name = pDelProcessList[0].GetName();
            }
            if (pDelProcessList.Count > 1 || pDelProcessMgrList.Count > 0)
            {
                name += "...";
            }
            pUnDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_DeleteStep") + "-" + name);

            //步骤比过程先删除
            for (int i = 0; i < pDelProcessList.Count; i++)
            { 
                CCLIProcess pDeleteStep = (CCLIProcess)pDelProcessList[i];

                if (null == pDeleteStep)
                    continue;


                // Each step is recorded for undo before the engine deletes it from its owning
                // process manager, which is found by ID.
                CCLIProcessManager pParentProcessMgr = pAniStepMgr.GetCLIProcessManagerByID(pDeleteStep.GetProcessManagerID());
                if (null == pParentProcessMgr)
                    continue;

                CCLIProcessManager pTopParentPrcMgr = pParentProcessMgr.GetParentProcessManager();
                if ((null != pTopParentPrcMgr) && (pTopParentPrcMgr is CCLIChildAnimation))
                {
                    pUnDoRecorder.DeleteSAProcess(pDeleteStep, pParentProcessMgr);
                }
                else
                {
                    pUnDoRecorder.DeleteSAProcess(pDeleteStep, pParentProcessMgr);
                }
                pParentProcessMgr.DeleteProcess(pDeleteStep, true);
            }

            for (int i = 0; i < pDelProcessMgrList.Count; i++)
            {
                CCLIProcessManager pDeleteProcessMgr = (CCLIProcessManager)pDelProcessMgrList[i];

                if (null == pDeleteProcessMgr)
                    continue;
                // A nested process is removed through its parent and also from the parent's
                // process list; a top-level process is removed through the step manager. Each is
                // recorded for undo before deletion.
                CCLIProcessManager pParentprocessMgr = pDeleteProcessMgr.GetParentProcessManager();
                if (null != pParentprocessMgr)
                {
                    //记录删除动作操作
                    pUnDoRecorder.DeleteSAProcessManager(pDeleteProcessMgr, pAniStepMgr);
                    pParentprocessMgr.DeleteChildProcessManager(pDeleteProcessMgr, true);
                    pParentprocessMgr.GetProcessList().Remove(pDeleteProcessMgr);
                }
                else
                {
                    //记录删除动作操作
                    pUnDoRecorder.DeleteSAProcessManager(pDeleteProcessMgr, pAniStepMgr);
                    pAniStepMgr.DeleteProcessManager(pDeleteProcessMgr, true);
                }
            }


            pUnDoRecorder.EndRecord(true);


            // Tree removal is done in the same order as the engine: steps first, then processes.
            List<PropertyAnimationItem> deletedStepItemList = new List<PropertyAnimationItem>();
            List<PropertyAnimationItem> deletedProcItemList = new List<PropertyAnimationItem>();
            for (int i = 0; i < deleteList.Count; i++)
            {
                PropertyAnimationItem delItem = deleteList[i];
                if (null == delItem)
                    continue;
                if (delItem._animationType == AnimationData.AnimationType.AnimationType_Step)
                {
                    deletedStepItemList.Add(delItem);
                }
                else if (delItem._animationType == AnimationData.AnimationType.AnimationType_Process)
                {
                    deletedProcItemList.Add(delItem);
                }
            }

            //adjust data
            for (int i = 0; i < deletedStepItemList.Count; i++)
            {
                PropertyAnimationItem delItem = deletedStepItemList[i];
                if (null == delItem)
                    continue;
                PropertyAnimationItem pParent = null;
                if (delItem._animationType == AnimationData.AnimationType.AnimationType_Step)
                {
                    CCLIProcess pDeleteStep = (CCLIProcess)delItem.AnimationObject;
                    if (null != pDeleteStep)
                    {
                        // A step's tree parent is found through the realized container of its
                        // owning process.
                        TreeViewItem parentItem = this.GetTreeViewItem(this.AnimationTree, pDeleteStep.GetProcessManagerID(), -1);
                        if (null != parentItem)
                        {
                            pParent = (PropertyAnimationItem)parentItem.DataContext;
                        }
                        else
                        {
                            // When the parent container is not found, a message box is shown and
                            // the method returns, skipping the remaining tree removals, autosave,
                            // record event and refresh.
                            MessageBox.Show("不正确的数据!");
                            return;
                        }
                    }
                }

                this._data.DeleteAnimationItem(this._viewControl, delItem, delItem._animationType, pParent);
            }
            for (int i = 0; i < deletedProcItemList.Count; i++)
            {
                PropertyAnimationItem delItem = deletedProcItemList[i];
                if(null == delItem)
                    continue;
                PropertyAnimationItem pParent =  null;
                // A process item is removed from the parent recorded in the model.
                pParent =  delItem.Parent;
                this._data.DeleteAnimationItem(this._viewControl, delItem, delItem._animationType, pParent);
            }

            this._viewControl.AnimationAPI.AutoSaveSAFile();

            //clear cache

            deletedStepItemList.Clear();
            deletedProcItemList.Clear();
            pDelProcessList.Clear();
            pDelProcessMgrList.Clear();
            deleteList.Clear();

            this._viewControl.AnimationAPI.FireRecordEvent();

            this.AnimationTree.Items.Refresh();
        }
        /// <summary>
        /// Appends every selected data item of the realized containers in pre-order (parent before
        /// children). The list is not cleared first.
        /// </summary>
        private void GetSelectedItems(ItemsControl node, ref List<PropertyAnimationItem> selectedItems)
        {
            if (node == null)
                return;

            for (int i = 0; i < node.Items.Count; i++)
            {
                TreeViewItem child = (TreeViewItem)node.ItemContainerGenerator.ContainerFromIndex(i);
                if (null != child)
                {
                    PropertyAnimationItem item = child.DataContext as PropertyAnimationItem;
                    if (null != item)
                    {
                        if (item.IsSelected)
                        {
                            selectedItems.Add(item);
                        }
                    }

                    GetSelectedItems(child, ref selectedItems);
                }
            }

            return;
        }

        /// <summary>
        /// Container version of the same pre-order walk. It appends without clearing, so the
        /// left-button handler's clicked item stays first.
        /// </summary>
        private void GetSelectedItems(ItemsControl node, ref List<TreeViewItem> selectedItems)
        {
            if (node == null)
                return;

            for (int i = 0; i < node.Items.Count; i++)
            {
                TreeViewItem child = (TreeViewItem)node.ItemContainerGenerator.ContainerFromIndex(i);
                if (null != child)
                {
                    PropertyAnimationItem item = child.DataContext as PropertyAnimationItem;
                    if (null != item)
                    {
                        if (item.IsSelected)
                        {
                            selectedItems.Add(child);
                        }
                    }

                    GetSelectedItems(child, ref selectedItems);
                }
            }
        }


        /// <summary>
        /// Finds the first selected realized container in pre-order; the ref value stays null when
        /// nothing is selected. Recursion stops as soon as it is found.
        /// </summary>
        private void GetFirstSelectedItem(ItemsControl node, ref TreeViewItem firstSelectedItem)
        {
            if (node == null)
                return;

            for (int i = 0; i < node.Items.Count; i++)
            {
                TreeViewItem child = (TreeViewItem)node.ItemContainerGenerator.ContainerFromIndex(i);
                if (null != child)
                {
                    PropertyAnimationItem item = child.DataContext as PropertyAnimationItem;
                    if (null != item)
                    {
                        if (item.IsSelected)
                        {
                            firstSelectedItem = child;
                            break;
                        }
                    }

                    GetFirstSelectedItem(child, ref firstSelectedItem);
                    if (firstSelectedItem != null)
                        break;
                }
            }

            return;
        }

        /// <summary>
        /// Returns the step manager through the simulation manager, or null when the view or the
        /// simulation manager is missing.
        /// </summary>
        private CCLIAnimationStepManager GetAniStepManager()
        {
            CCLIAnimationStepManager pAniStepMgr = null;
            if (null == this._viewControl)
                return pAniStepMgr;

            CCLISimulationAnimationManager pSimulationManager = this._viewControl?.SAManager;
            if (null == pSimulationManager)
                return pAniStepMgr;

             pAniStepMgr = pSimulationManager.GetAnimationStepManager();

             return pAniStepMgr;
        }

        /// <summary>
        /// Finds the step that should become current once selectedItems are deleted. It first looks
        /// in the engine's current process, unless that process is itself selected. Then it tries
        /// the following process managers, skipping selected ones, and finally the preceding ones.
        /// On success it writes the manager owning the step and the step through the ref parameters
        /// and returns true. An empty selection returns false.
        /// </summary>
        private bool GetNextCurProcess(ref CCLIProcessManager processManager, ref CCLIProcess process, ref List<PropertyAnimationItem> selectedItems)
        {
            if (null == this._viewControl || selectedItems.Count<=0)
                return false;
            CCLIAnimationStepManager pAniStepMgr = this.GetAniStepManager();
            if (null == pAniStepMgr)
                return false;

            CCLIProcessManager pCurPrcMgr = pAniStepMgr.GetCurrentCLIProcessManager();
            if (null == pCurPrcMgr)
                return false;

            bool bRet = false;
            //查找当前过程
            TreeViewItem curTreeItem = GetTreeViewItem(this.AnimationTree, pCurPrcMgr.GetID(),  -1);
            if (null != curTreeItem)
            {
                PropertyAnimationItem curItem = curTreeItem.DataContext as PropertyAnimationItem;
                bool bExisted = false;
                for (int i = 0; i < selectedItems.Count; i++)
                {
                    if (selectedItems[i] == curItem)
                    {
                        bExisted = true;
                        break;
                    }
                }
                if (false == bExisted)
                {
                    // The step search inside one manager is done by the overload below.
                    CCLIProcess nextStep = GetNextCurProcess(pCurPrcMgr, ref selectedItems);
                    if (null != nextStep)
                    {
                        processManager = pCurPrcMgr;
                        process = (CCLIProcess)nextStep;
                        bRet = true;
                    }
                }
                if (bRet)
                    return bRet;
            }
            //遍历后序过程
            CCLIProcessManager nextPrcMgr = null;
            // The first lookup passes false and every later step of the walk passes true to
            // GetNextProcessManager.
            nextPrcMgr = pAniStepMgr.GetNextProcessManager(pCurPrcMgr, false, null);
            while (null != nextPrcMgr)
            {
                TreeViewItem nextTreeItem = GetTreeViewItem(this.AnimationTree, nextPrcMgr.GetID(), -1);
                if (null != nextTreeItem)
                {
                    PropertyAnimationItem nextItem = nextTreeItem.DataContext as PropertyAnimationItem;
                    bool bExisted = false;
                    for (int i = 0; i < selectedItems.Count; i++)
                    {
                        if (selectedItems[i] == nextItem)
                        {
                            bExisted = true;
                            break;
                        }
                    }
                    if (bExisted)
                    {
                        nextPrcMgr = pAniStepMgr.GetNextProcessManager(nextPrcMgr, true, null);
                        continue;
                    }
                }
                CCLIProcess nextStep = GetNextCurProcess(nextPrcMgr, ref selectedItems);
                if (null != nextStep)
                {
                    // The manager reported is re-resolved from the step's own manager ID, so it is
                    // always the step's owner.
                    nextPrcMgr = pAniStepMgr.GetCLIProcessManagerByID(nextStep.GetProcessManagerID());
                    processManager = nextPrcMgr;
                    process = (CCLIProcess)nextStep;
                    bRet = true;
                    break;
                }
                nextPrcMgr = pAniStepMgr.GetNextProcessManager(nextPrcMgr, true, null);
            }
            //如果后序没有则遍历前序过程
            if (false == bRet)
            {
                // Preceding managers are searched only when no following manager yielded a step.
                CCLIProcessManager prePrcMgr = null;
                prePrcMgr = pAniStepMgr.GetPreProcessManager(pCurPrcMgr, true, null);
                while (null != prePrcMgr)
                {
                    TreeViewItem nextTreeItem = GetTreeViewItem(this.AnimationTree, prePrcMgr.GetID(), -1);
                    if (null != nextTreeItem)
                    {
                        PropertyAnimationItem nextItem = nextTreeItem.DataContext as PropertyAnimationItem;
                        bool bExisted = false;
                        for (int i = 0; i < selectedItems.Count; i++)
                        {
                            if (selectedItems[i] == nextItem)
                            {
                                bExisted = true;
                                break;
                            }
                        }
                        if (bExisted)
                        {
                            prePrcMgr = pAniStepMgr.GetPreProcessManager(prePrcMgr, true, null);
                            continue;
                        }
                    }
                    CCLIProcess nextStep = GetNextCurProcess(prePrcMgr, ref selectedItems);
                    if (null != nextStep)
                    {
                        prePrcMgr = pAniStepMgr.GetCLIProcessManagerByID(nextStep.GetProcessManagerID());
                        processManager = prePrcMgr;
                        process = (CCLIProcess)nextStep;
                        bRet = true;
                        break;
                    }
                    prePrcMgr = pAniStepMgr.GetPreProcessManager(prePrcMgr, true, null);
                }
            }

            return bRet; 
        }

        /// <summary>
        /// 从后序开始查找非选择的动画步骤
        /// </summary>
        /// <param name="processManager"></param>
        /// <param name="selectedItems"></param>
        /// <returns></returns>
        private CCLIProcess GetNextCurProcess(CCLIProcessManager processManager, ref List<PropertyAnimationItem> selectedItems)
        {
            // Picks a step of this manager that is neither the step manager's current step nor
            // selected. It first scans forward from the manager's current step, then backward from
            // that step's index. Example: steps [A, B, C, D], B current, C selected gives D; with
            // D also selected, the backward scan from B gives A. A manager with no current step is
            // scanned from index 0. Returns null when every step is excluded.
            CCLIProcess process = null;
            if (null == processManager)
                return process;

            CCLIAnimationStepManager pAniStepMgr = this.GetAniStepManager();
            if (null == pAniStepMgr)
                return process;

            CCLIProcess curProcess = null;//当前步骤
            CCLIProcess tempStep = null;
            curProcess = processManager.GetCurrentProcess();
            tempStep = curProcess;
            if (null != curProcess)
            {
                bool bExisted = false;
                
                while(null!=curProcess)
                {
                    // The step manager's current step is excluded even when it is not in the
                    // selection.
                    if (pAniStepMgr.GetCurrentCLIProcess() == curProcess)
                    {//跳过已经删除的动画步骤
                        curProcess = processManager.GetNextProcess(curProcess);
                        continue;
                    }
                    //搜寻后续的非删除步骤
                    bExisted = false;
                    for (int i = 0; i < selectedItems.Count; i++)
                    {
                        PropertyAnimationItem item = selectedItems[i];
                        if ((item._animationType == AnimationData.AnimationType.AnimationType_Step) && (item.AnimationObject) == curProcess)
                        {
                            bExisted = true;
                            break;
                        }
                    }
                    if (false == bExisted)
                    {
                        break;
                    }
                    else
                    {
                        curProcess = processManager.GetNextProcess(curProcess);
                    }
                }

                if ((false == bExisted) && (null!=curProcess))
                {
                    process = curProcess;
                }
                else
                {
                    //搜寻前序的非删除步骤
                    bExisted = false;
                    CCLIProcess step = null;
                    int processIndex = processManager.GetProcessIdxByID(tempStep.GetID());
                    // Moves backward one index at a time; if every earlier step is selected, the
                    // loop ends with bExisted true and no step is returned.
                    while (processIndex > 0)
                    {
                        processIndex--;
                        step = processManager.GetProcessByIndex(processIndex);
                        bExisted = false;
                        for (int i = 0; i < selectedItems.Count; i++)
                        {
                            PropertyAnimationItem item = selectedItems[i];
                            if ((item._animationType == AnimationData.AnimationType.AnimationType_Step) && (item.AnimationObject) == step)
                            {
                                bExisted = true;
                                break;
                            }
                        }
                        if (false == bExisted)
                        {
                            break;
                        }
                    }
                    if ((false == bExisted) && (null != step))
                    {
                        process = step;
                    }
                }
            }
            else
            {
                bool bExisted = false;
                // GetProcessByIndex(0) on a manager with no steps gives null, which ends the loop
                // and yields no step.
                CCLIProcess step = processManager.GetProcessByIndex(0);
                do 
                {
                    bExisted = false;
                    for (int i = 0; i < selectedItems.Count; i++)
                    {
                        PropertyAnimationItem item = selectedItems[i];
                        if ((item._animationType == AnimationData.AnimationType.AnimationType_Step) && (item.AnimationObject) == step)
                        {
                            bExisted = true;
                            break;
                        }
                    }
                    if (false == bExisted)
                        break;
                    CCLIProcess tempProcess = processManager.GetNextProcess(step);
                    step = tempProcess;
                } while (null != step);

                if ((false == bExisted) && (null != step))
                {
                    process = step;
                }           
            }

            return process;
        }


        /// <summary>
        /// Commits an in-place rename when the edit box loses focus. A step name must be unique
        /// within its own process manager, and a process name within the whole step manager;
        /// keeping the current name is allowed. A rejected name resets the box, swaps back to the
        /// label and shows a message. An accepted name is set on the engine object and copied to
        /// the label, then the record event is raised.
        /// </summary>
        void Renametextbox_LostFocus(object sender, RoutedEventArgs e)
        {
            //得到model 重命名
            CCLIAnimationStepManager pAniStepMgr = this.GetAniStepManager();
            if (null == pAniStepMgr)
                return;

            TreeViewItem item = GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (null == item)
                return;
            String newName = null;
            // The item's template is expected to hold a TextBox for editing and a TextBlock for
            // display; the first of each found depth-first is used.
            TextBox nameTextBox = this.FindVisualChild<TextBox>(item);
            if (null != nameTextBox)
            {
                newName = nameTextBox.Text;
            }
            else
                return;
            TextBlock nameTextBlock = this.FindVisualChild<TextBlock>(item);
            if (null == nameTextBlock)
                return;

            PropertyAnimationItem pItem = item.DataContext as PropertyAnimationItem;
            if (null == pItem)
                return;

            if (pItem._animationType == AnimationData.AnimationType.AnimationType_Step)
            {
                CCLIProcess pProcess = (CCLIProcess)pItem.AnimationObject;
                if (null == pProcess)
                    return;

                // When the step's manager cannot be found, it returns with the edit box still
                // visible.
                CCLIProcessManager pProcessMgr = pAniStepMgr.GetCLIProcessManagerByID(pProcess.GetProcessManagerID());
                if (null != pProcessMgr)
                {
                    if ((null != pProcessMgr.FindProcessByName(newName)) && (pProcess.GetName() != newName))
                    {
                        MessageBox.Show("含有同名动画步骤");
                        if (null != nameTextBox)
                        {
                            nameTextBox.Visibility = System.Windows.Visibility.Hidden;
                            nameTextBox.Text = pProcess.GetName();
                        }
                        if (null != nameTextBlock)
                        {
                            nameTextBlock.Visibility = System.Windows.Visibility.Visible;
                        }
                        return;
                    }

                    pProcess.SetName(newName);
                }
                else
                {
                    return;
                }
            }
           
           
            else if (pItem._animationType == AnimationData.AnimationType.AnimationType_Process)
            {
                CCLIProcessManager pPrcMgr = (CCLIProcessManager)pItem.AnimationObject;
                if (null == pPrcMgr)
                    return;

                if ((null != pAniStepMgr.FindProcessManagerByName(newName)) && (pPrcMgr.GetName() != newName))
                {
                    MessageBox.Show("含有同名动画过程");
                    if (null != nameTextBox)
                    {
                        nameTextBox.Visibility = System.Windows.Visibility.Hidden;
                        nameTextBox.Text = pPrcMgr.GetName();
                    }
                    if (null != nameTextBlock)
                    {
                        nameTextBlock.Visibility = System.Windows.Visibility.Visible;
                    }
                    return;
                }

                pPrcMgr.SetName(newName);
                
            }

            if (null != nameTextBox)
            {
                nameTextBox.Visibility = System.Windows.Visibility.Hidden;
            }
            if (null != nameTextBlock)
            {
                nameTextBlock.Visibility = System.Windows.Visibility.Visible;
                nameTextBlock.Text = newName;
            }
            this._viewControl.AnimationAPI.FireRecordEvent();
        }

        /// <summary>
        /// 得到插件管理器的实例
        /// </summary>
        /// <returns></returns>
        public PluginManager GetPluginManager()
        {
            // All plugin commands go through the PluginManager singleton.
            return PluginManager.GetInstance();
        }

        /// <summary>
        /// 重命名动画事件
        /// </summary>
        public void RenameAnimation()
        {
            // Starts an in-place rename of the first selected item by hiding its label and showing
            // its edit box. The caret is placed after the last character with nothing selected.
            // The new name is committed in Renametextbox_LostFocus.
            TreeViewItem firstSelectItem = null;

            GetFirstSelectedItem(this.AnimationTree, ref firstSelectItem);
            if (null == firstSelectItem)
                return;

            PropertyAnimationItem property = firstSelectItem.DataContext as PropertyAnimationItem;
            TextBlock nameTextBlock = this.FindVisualChild<TextBlock>(firstSelectItem);
            if (null != nameTextBlock)
            {
                nameTextBlock.Visibility = System.Windows.Visibility.Hidden;
            }

            TextBox nameTextBox = this.FindVisualChild<TextBox>(firstSelectItem);
            if (null != nameTextBox)
            {
                nameTextBox.Visibility = System.Windows.Visibility.Visible;
                nameTextBox.Focus();
                nameTextBox.Select(nameTextBox.Text.Length, 0);
            }



        }

        /// <summary>
        /// Depth-first search of obj's visual descendants, returning the first one of type
        /// childItem or of a derived type. Returns null when none exists.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for( int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++ )
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if( child != null && child is childItem )
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if( childOfChild != null )
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// The type parameter here is named TreeViewItem but can be any FrameworkElement type. The
        /// search starts at obj's visual parent, so obj itself is never returned; null when no
        /// ancestor matches.
        /// </summary>
        private TreeViewItem GetParentObjectEx<TreeViewItem>(DependencyObject obj) where TreeViewItem : FrameworkElement
        {
            DependencyObject parent = VisualTreeHelper.GetParent( obj );
            while( parent !=null )
            {
                if( parent is TreeViewItem )
                    return (TreeViewItem)parent;
                else
                    parent = VisualTreeHelper.GetParent( parent );
            }
            return null;
        }

        private void Renametextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
        }

        /// <summary>
        /// Runs the "UpdateStep" plugin command; the page passes no step, so the command works from
        /// its own context.
        /// </summary>
        public void UpdateStepObject()
        {
            this.GetPluginManager().ExecuteCmd("UpdateStep");
        }

        public void EditAnimationPropery()
        {
            // Opens the property editor for the first selected item through the
            // "EditAnimationProperty" command. The layout manager, the item's animation type and
            // its engine object are passed by name. Without a layout manager or a selection
            // nothing happens.
            LayoutManager layoutManager = this.GetPluginManager().GetLayoutManager();
            if (null == layoutManager)
                return;

            TreeViewItem firstSelectItem = null;

            GetFirstSelectedItem(this.AnimationTree, ref firstSelectItem);
            if (null == firstSelectItem)
                return;
            PropertyAnimationItem itemProperty = firstSelectItem.DataContext as PropertyAnimationItem;
            if (null == itemProperty)
                return;
            PluginManager pluginMgr = this.GetPluginManager();
            Dictionary<string, object> paramsDic = new Dictionary<string, object>();
            paramsDic.Add("LayoutManager", layoutManager);
            paramsDic.Add("AnimationType", itemProperty._animationType);
            paramsDic.Add("AnimationObject", itemProperty.AnimationObject);

            pluginMgr.ExecuteCmd("EditAnimationProperty", paramsDic);
        }

        public void SetPlayRange()
        {
            // Sends the first selected step with the layout manager to the "SetPlayRange" command;
            // a process selection is ignored.
            LayoutManager layoutManager = this.GetPluginManager().GetLayoutManager();
            if (null == layoutManager)
                return;

            TreeViewItem firstSelectItem = null;

            GetFirstSelectedItem(this.AnimationTree, ref firstSelectItem);
            if (null == firstSelectItem)
                return;
            PropertyAnimationItem itemProperty = firstSelectItem.DataContext as PropertyAnimationItem;
            if (null == itemProperty)
                return;
            if (itemProperty._animationType != AnimationData.AnimationType.AnimationType_Step)
                return;
            CCLIProcess pStep = (CCLIProcess)itemProperty.AnimationObject;
            PluginManager pluginMgr = this.GetPluginManager();
            Dictionary<string, object> paramsDic = new Dictionary<string, object>();
            paramsDic.Add("LayoutManager", layoutManager);
            paramsDic.Add("AnimationStep", pStep);

            pluginMgr.ExecuteCmd("SetPlayRange", paramsDic);
        }

        public void CopyAnimation()
        {
            // Fills the copy buffer with the selected step items only. The buffer is cleared
            // first, so an empty selection leaves it empty. The items are held by reference and
            // cloned only at paste time, so a paste uses the steps as they are then.
            if (null == this._copiedItemList)
                return;

            this._copiedItemList.Clear();

            if (this._aniManager.IsPlaying())
            {
                this._aniManager.StopAnimation();
            }

            List<PropertyAnimationItem> selectItems = new List<PropertyAnimationItem>();
            GetSelectedItems(this.AnimationTree, ref selectItems);

            if (selectItems.Count <= 0)
                return;

            for (int i = 0; i < selectItems.Count; i++)
            {
                PropertyAnimationItem item = selectItems[i];
                if ( item._animationType == AnimationData.AnimationType.AnimationType_Step)
                {
                    this._copiedItemList.Add(item);
                }
            }

        }

        public void PasteAnimation()
        {
            // Clones the buffered items into the first selected item, which must be a process. The
            // selection is cleared, each item is cloned and its tree item added, then the page
            // autosaves, records and refreshes once.
            if ((null == this._copiedItemList) || this._copiedItemList.Count <= 0)
                return;

            if (this._aniManager.IsPlaying())
            {
                this._aniManager.StopAnimation();
            }

            TreeViewItem item = null;

            GetFirstSelectedItem(this.AnimationTree, ref item);

            if (null == item)
                return;
            PropertyAnimationItem ItemProperty = item.DataContext as PropertyAnimationItem;
            if (ItemProperty._animationType != AnimationData.AnimationType.AnimationType_Process)
                return;

            this.DeselectAllItems(this.AnimationTree);

            for (int i = 0; i < this._copiedItemList.Count; i++)
            {
                PropertyAnimationItem copiedItem = this._copiedItemList[i];
                // A process is not pasted into itself or into one of its own child process
                // managers. CopyAnimation stores only steps, so this branch applies only if the
                // buffer holds processes.
                if (copiedItem._animationType == AnimationData.AnimationType.AnimationType_Process)
                {
                    CCLIProcessManager parentManager = (CCLIProcessManager)ItemProperty.AnimationObject;
                    CCLIProcessManager copiedManager = (CCLIProcessManager)copiedItem.AnimationObject;
                    if (parentManager == copiedManager || copiedManager.IsChildProcessManager(parentManager))
                        continue;

                    CCLIProcessManager pClonedManager = this._aniManager.Clone(copiedManager, parentManager);
                    if (null == pClonedManager)
                        continue;

                    //insert animation item
                    this.AddAnimationItem(pClonedManager, AnimationData.AnimationType.AnimationType_Process, parentManager);

                }
                else if (copiedItem._animationType == AnimationData.AnimationType.AnimationType_Step)
                {
                    // Both the copied step and the target are followed up to their root items. If
                    // either root is a child animation, both must share the same root, so steps
                    // cannot be copied into or out of a child animation.
                    PropertyAnimationItem tempPItem = copiedItem;
                    PropertyAnimationItem tempPParent = ItemProperty;
                    while (null != tempPItem.Parent)
                    {
                        tempPItem = tempPItem.Parent;
                    }
                    while (null != tempPParent.Parent)
                    {
                        tempPParent = tempPParent.Parent;
                    }
                    // Roots are compared by the runtime type name of their engine object.
                    string CopiedTypeName = tempPItem.AnimationObject.GetType().Name;
                    string ParentTypeName = tempPParent.AnimationObject.GetType().Name;

                    if ((CopiedTypeName == "CCLIChildAnimation") || (ParentTypeName == "CCLIChildAnimation"))
                    {
                        if (tempPItem.AnimationObject != tempPParent.AnimationObject)
                        {
                            MessageBox.Show(ControlResource.FindString("WrongCopy"), "SViewDesigner", MessageBoxButton.OK);
                            continue;
                        }
                    }

                    CCLIProcess pStep = (CCLIProcess)copiedItem.AnimationObject;
                    CCLIProcessManager pParent = (CCLIProcessManager)ItemProperty.AnimationObject;
                    // The clone is made by the manager inside the target process; a null result
                    // skips this item.
                    CCLIProcess pClonedStep = this._aniManager.Clone(pStep, pParent);

                    if (null == pClonedStep)
                        continue;

                    //insert animation item
                    this.AddAnimationItem(pClonedStep, AnimationData.AnimationType.AnimationType_Step, ItemProperty.AnimationObject);
                }
            }

            this._viewControl.AnimationAPI.AutoSaveSAFile();
            this._viewControl.AnimationAPI.FireRecordEvent();
            this.AnimationTreeRefresh();
        }

        /// <summary>
        /// Translates the command strings set on the context menu items into actions: page methods
        /// for editing, and plugin commands for playback. Each play entry passes its own PlayMode
        /// value, from 1 for play-all to 5 for play-from-current-step.
        /// </summary>
        private class AnimationContextMenuManager : MIROVIA.SView.PluginBase.ContextMenuManager
        {
            /// <summary>
            /// Back reference set once in the constructor; every command runs against this page.
            /// </summary>
            private AnimationPage _pAnimationPage;

            public AnimationContextMenuManager(AnimationPage pAnimationPage)
            {
                this._pAnimationPage = pAnimationPage;
            }

            /// <summary>
            /// Runs the action for one menu command string; a string that matches no entry does
            /// nothing.
            /// </summary>
            protected override void ExcuteCmd(string commandName)
            {
                if (null == this._pAnimationPage)
                    return;

                if (commandName == "AnimationPaneMenu_NewProcess")
                {
                    this._pAnimationPage.CreateProcess();
                }
                else if (commandName == "AnimationPaneMenu_NewProcess_ChildAnimation")
                {
                    this._pAnimationPage.CreateProcessForChildAnimation();
                }
                else if (commandName == "ChildAnimation_SaveAs")
                {
                    this._pAnimationPage.ChildAnimationSaveAs();
                }
                else if (commandName == "AnimationPaneMenu_PlayAll")
                {
                    // Play-all goes to the "Play" plugin command with PlayMode 1 instead of
                    // calling the manager directly.
                    PluginManager pluginMgr = base.GetPluginManager();
                    Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                    paramsDic.Add("PlayMode", 1);
                    pluginMgr.ExecuteCmd("Play", paramsDic);
                }
                else if (commandName == "AnimationPaneMenu_Stop")
                {
                    // Stop also goes through the plugin command, not the page's StopAnimation.
                    base.GetPluginManager().ExecuteCmd("Stop");
                }
                else if (commandName == "AnimationPaneMenu_Delete")
                {
                    this._pAnimationPage.DeleteAnimation();
                }
                else if (commandName == "AnimationPaneMenu_NewStep")
                {
                    this._pAnimationPage.CreateStep();
                }
                else if (commandName == "AnimationPaneMenu_Rename")
                {
                    this._pAnimationPage.RenameAnimation();
                }
                else if (commandName == "AnimationPaneMenu_PlayCurProcess")
                {
                    // Play-current-process passes PlayMode 2 to the "Play" command.
                    PluginManager pluginMgr = base.GetPluginManager();
                    Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                    paramsDic.Add("PlayMode", 2);
                    pluginMgr.ExecuteCmd("Play", paramsDic);
                }
                else if (commandName == "AnimationPaneMenu_PlayFromCurProcess")
                {
                    // Play-from-current-process passes PlayMode 3.
                    PluginManager pluginMgr = base.GetPluginManager();
                    Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                    paramsDic.Add("PlayMode", 3);
                    pluginMgr.ExecuteCmd("Play", paramsDic);
                }
                else if (commandName == "AnimationPaneMenu_PlayCurStep")
                {
                    // Play-current-step passes PlayMode 4.
                    PluginManager pluginMgr = base.GetPluginManager();
                    Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                    paramsDic.Add("PlayMode", 4);
                    pluginMgr.ExecuteCmd("Play", paramsDic);
                }
                else if (commandName == "AnimationPaneMenu_PlayFromCurStep")
                {
                    // Play-from-current-step passes PlayMode 5.
                    PluginManager pluginMgr = base.GetPluginManager();
                    Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                    paramsDic.Add("PlayMode", 5);
                    pluginMgr.ExecuteCmd("Play", paramsDic);
                }
                else if (commandName == "AnimationPaneMenu_Property")
                {
                    this._pAnimationPage.EditAnimationPropery();
                }
                else if (commandName == "AnimationPaneMenu_UpdateStep")
                {
                    this._pAnimationPage.UpdateStepObject();
                }
                else if (commandName == "AnimationPaneMenu_PlayRange")
                {
                    this._pAnimationPage.SetPlayRange();
                }
                else if (commandName == "AnimationPaneMenu_Copy")
                {
                    this._pAnimationPage.CopyAnimation();
                }
                else if (commandName == "AnimationPaneMenu_Paste")
                {
                    this._pAnimationPage.PasteAnimation();
                }
            }
        }

    }
}
