/*
 * Edits the animations of the current behavior action in a WPF pane: a tree of animation items
 * bound to a BehaviorActionData view model sits beside a timeline control, and the two are kept in
 * step for selection and vertical scrolling. UpdatePanelData is the central refresh. It reloads
 * the behavior action from the current process, redraws the timeline, rebinds the data context and
 * refreshes toolbar state, and on its first run subscribes to animation, undo and model-structure
 * events. When models are deleted, moved, pasted or replaced, the handlers find the affected model
 * paths in the model tree, remove the animations that target them, then call UpdatePanelData and
 * auto-save the animation file. Toolbar buttons and context-menu items are enabled by
 * EnableCommand, keyed by each item's CommandParameter string, and play begin/end callbacks are
 * sent to the dispatcher to swap the play button's icon.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using M3DCLI;
using AnimationDesignerCLI;
using System.Collections;
using System.Data;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base.Extern;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// KeyFrameEditPage.xaml 的交互逻辑
    /// </summary>
    public partial class KeyFrameEditPage : UserControl, IPane
    {
        /// <summary>
        /// View model bound as DataContext. InitData and UpdatePanelData replace it with a new
        /// instance each time and hook ItemPropertyChanged on that new instance.
        /// </summary>
        private BehaviorActionData _data;

        /// <summary>
        /// Returned by GetListener; its UndoRestoreEventHandler is attached to the undo manager on
        /// the first UpdatePanelData call.
        /// </summary>
        private KeyFrameEditPageListener _pageListener;
        /// <summary>
        /// Base pack URI of this assembly's resources; image paths such as
        /// "/Images/menu_delete.png" are appended to it when the context menu icons are built.
        /// </summary>
        private const string Urlpath = "pack://application:,,,/AnimationCommand;component";
        private BehaviorActionContextMenuManager _contextMenuManager;
        /// <summary>
        /// Creates the manager on first access and reuses it afterwards, so every menu item shares
        /// the single MenuCommand of one manager bound to this page.
        /// </summary>
        private BehaviorActionContextMenuManager ContextMenuManager
        {
            get
            {
                if (_contextMenuManager == null)
                {
                    _contextMenuManager = new BehaviorActionContextMenuManager(this);
                }
                return _contextMenuManager;
            }
        }
        /// <summary>
        /// Command assigned to every context menu item; the item's CommandParameter string tells
        /// the manager which operation to run.
        /// </summary>
        public ICommand MenuCommand
        {
            get { return ContextMenuManager.MenuCommand; }
        }

        private SViewControl _viewControl;
        /// <summary>
        /// Set directly or by UpdatePanelData. The model and animation handlers below dereference
        /// it without checking, so it must be assigned before any of those events can fire.
        /// </summary>
        public SViewControl ViewControl
        {
            get { return _viewControl; }
            set { _viewControl = value; }
        }

        /// <summary>
        /// UpdatePanelData runs on every refresh; this flag makes sure RecordEvent,
        /// CurrentTickChangedEvent and RestoreEvent are subscribed only once.
        /// </summary>
        private bool _bInitEventHandler = false;

        /// <summary>
        /// Kept in fields so that RemoveAnimationCB can pass the same delegate instances that
        /// AddAnimationCB registered; a non-null field also means registration already happened.
        /// </summary>
        private CLIPlayBeginCB _playBeginCB;
        private CLIPlayEndCB _playEndCB;

        private ScrollViewer _behaviorActionTreeViewScrollViewer;
        /// <summary>
        /// Finds the tree view's internal ScrollViewer through UI automation: the
        /// TreeViewAutomationPeer's Scroll pattern is a ScrollViewerAutomationPeer whose Owner is
        /// that ScrollViewer. On the first success it also hooks ScrollChanged so that tree
        /// scrolling drives the timeline. If the template is not applied yet it returns null and
        /// tries again on the next access. It shares the field with BehaviorActionTree_SizeChanged,
        /// so whichever runs first attaches the handler and the other skips it.
        /// </summary>
        public ScrollViewer BehaviorActionTreeViewScrollViewer
        {
            get
            {
                if (_behaviorActionTreeViewScrollViewer == null)
                {
                    TreeViewAutomationPeer peer = new TreeViewAutomationPeer(BehaviorActionTree);
                    if (peer != null)
                    {
                        ScrollViewerAutomationPeer scrollView = peer.GetPattern(PatternInterface.Scroll) as ScrollViewerAutomationPeer;
                        if (scrollView != null)
                        {
                            _behaviorActionTreeViewScrollViewer = scrollView.Owner as ScrollViewer;
                            _behaviorActionTreeViewScrollViewer.ScrollChanged += BehaviorActionTreeViewScrollChangedEventHandler;
                        }
                    }
                }
                return _behaviorActionTreeViewScrollViewer;
            }
        }

        /// <summary>
        /// Wires the timeline's scroll, selection and drag events and builds the menu and toolbar.
        /// ViewControl is still null here, so the UpdateToolBarState call reached through
        /// InitToolBar disables every button: EnableCommand returns false without a view control.
        /// The real data and the event subscriptions come later, from UpdatePanelData.
        /// </summary>
        public KeyFrameEditPage()
        {
            InitializeComponent();

            this.Name = "KeyFrameEdit";
            _pageListener = new KeyFrameEditPageListener(this);

            behaviorActionControl.scrollViewer.ScrollChanged += behaviorActionControl_ScrollChanged;
            behaviorActionControl.Selector.AnimationSelectedEvent += AnimationSelectedEventHandler;
            behaviorActionControl.AnimationDragEvent += new BehaviorActionControl.AnimationDragEventDelegate(AnimationDragEventHandler);

            SetBehaviorActionControlContextMenu();
            InitToolBar();

            _beforeReplacedModelPath = new List<string>();
        }

        /// <summary>
        /// Detaches the timeline events and the model-manager subscriptions guarded by the flags,
        /// then unregisters the play callbacks. It runs on the garbage collector's finalizer
        /// thread, not the UI thread.
        /// </summary>
        ~KeyFrameEditPage()
        {
            behaviorActionControl.Selector.AnimationSelectedEvent -= AnimationSelectedEventHandler;
            behaviorActionControl.AnimationDragEvent -= new BehaviorActionControl.AnimationDragEventDelegate(AnimationDragEventHandler);

            // The flags are only set by UpdatePanelData after _viewControl has been assigned, so
            // checking them avoids touching a view control that was never bound.
            if (_bInitEventHandler)
            {
                _viewControl.AnimationAPI.RecordEvent -= RecordEventHandler;
                _viewControl.AnimationAPI.CurrentTickChangedEvent -= CurrentTickChangedEventHandler;
                _viewControl.UnDoManager.RestoreEvent -= _pageListener.UndoRestoreEventHandler;
            }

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
            if (_bBeforeMoveModelHandler)
            {
                _viewControl.ModelManager.beforeMoveEvent -= BeforeMoveModelHandler;
            }
            if (_bAfterMoveModelHandler)
            {
                _viewControl.ModelManager.afterMoveEvent -= AfterMoveModelHandler;
            }
            if (_bBeforeMoveModelHandler)
            {
                _viewControl.ModelManager.beforeReplaceEvent -= BeforeReplaceModelHandler;
            }
            if (_bAfterReplaceModelHandler)
            {
                _viewControl.ModelManager.afterReplaceEvent -= AfterReplaceModelHandler;
            }

            // RemoveAnimationCB returns early by itself when there is no view control, animation
            // manager or callback object.
            RemoveAnimationCB();
        }

        /// <summary>
        /// Builds one ContextMenu that the timeline control and the tree share. Each item's
        /// CommandParameter doubles as the resource key for its header text, and EnableCommand uses
        /// the same string to decide whether the item is enabled when the menu opens.
        /// </summary>
        private void SetBehaviorActionControlContextMenu()
        {
            ContextMenu contextMenu = new ContextMenu();
            MenuItem reversionItem = new MenuItem();
            reversionItem.Header = ControlResource.FindString("KeyFrameEdit_Reversion");
            reversionItem.Command = MenuCommand;
            reversionItem.CommandParameter = "KeyFrameEdit_Reversion";
            contextMenu.Items.Add(reversionItem);

            MenuItem mirrorImageItem = new MenuItem();
            mirrorImageItem.Header = ControlResource.FindString("KeyFrameEdit_MirrorImage");
            mirrorImageItem.Command = MenuCommand;
            mirrorImageItem.CommandParameter = "KeyFrameEdit_MirrorImage";
            contextMenu.Items.Add(mirrorImageItem);

            MenuItem sliceItem = new MenuItem();
            sliceItem.Header = ControlResource.FindString("KeyFrameEdit_Slice");
            sliceItem.Command = MenuCommand;
            sliceItem.CommandParameter = "KeyFrameEdit_Slice";
            contextMenu.Items.Add(sliceItem);

            MenuItem spliceItem = new MenuItem();
            spliceItem.Header = ControlResource.FindString("KeyFrameEdit_Splice");
            spliceItem.Command = MenuCommand;
            spliceItem.CommandParameter = "KeyFrameEdit_Splice";
            contextMenu.Items.Add(spliceItem);

            // 添加锁定菜单
            MenuItem lockItem = new MenuItem();
            lockItem.Header = ControlResource.FindString("KeyFrameEdit_Lock");
            lockItem.Command = MenuCommand;
            lockItem.CommandParameter = "KeyFrameEdit_Lock";
            contextMenu.Items.Add(lockItem);

            MenuItem deleteItem = new MenuItem();
            deleteItem.Header = ControlResource.FindString("KeyFrameEdit_Delete");
            deleteItem.Command = MenuCommand;
            deleteItem.CommandParameter = "KeyFrameEdit_Delete";
            // Icons are loaded from the assembly's Images folder through the Urlpath base; only
            // Delete, Copy and Paste have one.
            deleteItem.Icon = new Image() { Source = new BitmapImage(new System.Uri(Urlpath + "/Images/menu_delete.png", System.UriKind.Absolute)) };
            contextMenu.Items.Add(deleteItem);

            MenuItem copyItem = new MenuItem();
            copyItem.Header = ControlResource.FindString("KeyFrameEdit_Copy");
            copyItem.Command = MenuCommand;
            copyItem.CommandParameter = "KeyFrameEdit_Copy";
            copyItem.Icon = new Image() { Source = new BitmapImage(new System.Uri(Urlpath + "/Images/menu_copy.png", System.UriKind.Absolute)) };
            contextMenu.Items.Add(copyItem);

            MenuItem pasteItem = new MenuItem();
            pasteItem.Header = ControlResource.FindString("KeyFrameEdit_Paste");
            pasteItem.Command = MenuCommand;
            pasteItem.CommandParameter = "KeyFrameEdit_Paste";
            pasteItem.Icon = new Image() { Source = new BitmapImage(new System.Uri(Urlpath + "/Images/menu_paste.png", System.UriKind.Absolute)) };
            contextMenu.Items.Add(pasteItem);

            // Both controls get the same menu instance and the same opening handler, so enablement
            // is evaluated again every time the menu opens, whichever control opened it.
            behaviorActionControl.ContextMenu = contextMenu;
            behaviorActionControl.ContextMenuOpening += OnContextMenuOpening;

            BehaviorActionTree.ContextMenu = contextMenu;
            BehaviorActionTree.ContextMenuOpening += OnContextMenuOpening;
        }

        /// <summary>
        /// 初始化工具栏
        /// </summary>
        public void InitToolBar()
        {
            // Tooltips come from the resource string keyed by each button's CommandParameter; a
            // null lookup leaves the tooltip set in XAML. Button and ToggleButton need separate
            // branches because ToggleButton derives from ButtonBase, not Button.
            for (int i = 0; i < behaviorActionToolBar.Items.Count; i++)
            {
                if (behaviorActionToolBar.Items[i] is Button)
                {
                    Button btn = behaviorActionToolBar.Items[i] as Button;
                    if (btn != null)
                    {
                        string strToolTip = ControlResource.FindString(btn.CommandParameter.ToString());
                        if (strToolTip != null)
                        {
                            btn.ToolTip = strToolTip;
                        }
                    }
                }
                else if (behaviorActionToolBar.Items[i] is ToggleButton)
                {
                    ToggleButton btn = behaviorActionToolBar.Items[i] as ToggleButton;
                    if (btn != null)
                    {
                        string strToolTip = ControlResource.FindString(btn.CommandParameter.ToString());
                        if (strToolTip != null)
                        {
                            btn.ToolTip = strToolTip;
                        }
                    }
                }
            }

            // Applies enablement once the tooltips are set.
            UpdateToolBarState();
        }

        /// <summary>
        /// 更新工具栏命令按钮的状态
        /// </summary>
        public void UpdateToolBarState()
        {
            // Walks the toolbar in the same way as InitToolBar, but sets IsEnabled from
            // EnableCommand using each button's CommandParameter.
            for (int i = 0; i < behaviorActionToolBar.Items.Count; i++)
            {
                if (behaviorActionToolBar.Items[i] is Button)
                {
                    Button btn = behaviorActionToolBar.Items[i] as Button;
                    if (btn != null)
                    {
                        btn.IsEnabled = EnableCommand(btn.CommandParameter.ToString());
                    }
                }
                else if (behaviorActionToolBar.Items[i] is ToggleButton)
                {
                    ToggleButton btn = behaviorActionToolBar.Items[i] as ToggleButton;
                    if (btn != null)
                    {
                        btn.IsEnabled = EnableCommand(btn.CommandParameter.ToString());
                    }
                }
            }

            // The auto-key toggle mirrors the animation API's auto-key flag. Without a view
            // control or API, the toggle keeps whatever checked state it already had.
            if(ViewControl != null)
            {
                CCLIAnimationAPI animAPI = ViewControl.AnimationAPI;
                if(animAPI != null)
                {
                    if(animAPI.GetAutoKey())
                    {
                        btn_AutoKey.IsChecked = true;
                    }
                    else
                    {
                        btn_AutoKey.IsChecked = false;
                    }
                }
            }

        }

        /// <summary>
        /// 上下文菜单打开时，设置菜单中的可使用性
        /// </summary>
        public void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The sender decides which control's ContextMenu is read. Both branches reach the same
            // shared menu built in SetBehaviorActionControlContextMenu.
            if (sender is BehaviorActionControl)
            {
                BehaviorActionControl behaviorActionControl = sender as BehaviorActionControl;
                if (behaviorActionControl != null)
                {
                    ContextMenu contextMenu = behaviorActionControl.ContextMenu;
                    this.EnableContextMenu(contextMenu);
                }

            }
            else if (sender is TreeView)
            {
                TreeView treeView = sender as TreeView;
                if (treeView != null)
                {
                    ContextMenu contextMenu = treeView.ContextMenu;
                    EnableContextMenu(contextMenu);
                }
            }
        }
        /// <summary>
        /// 左侧行为树的右键菜单,使菜单项使能
        /// </summary>
        /// <param name="contextMenu"></param>
        public void EnableContextMenu(ContextMenu contextMenu)
        {
            if (contextMenu == null)
            {
                return;
            }
            // The as-cast skips entries that are not MenuItems, such as separators.
            for (int i = 0; i < contextMenu.Items.Count; i++)
            {
                MenuItem menuItem = contextMenu.Items[i] as MenuItem;
                if (menuItem != null)
                {
                    menuItem.IsEnabled = EnableCommand(menuItem.CommandParameter.ToString());
                }
            }
        }
        /// <summary>
        /// 鼠标右键菜单及工具栏菜单的使能控制函数
        /// </summary>
        /// <param name="strCommandName"></param>
        /// <returns></returns>
        public bool EnableCommand(string strCommandName)
        {
            // Checks run in order. An empty name, a missing view control, a missing SA manager or
            // no animations at all disable every command. After that come the rules for specific
            // commands. Any command not named below stays enabled by default whenever animations
            // exist.
            bool bEnable = true;

            if (strCommandName == "")
            {
                return false;
            }

            if(this.ViewControl == null)
            {
                return false;
            }

            if(this.ViewControl.SAManager == null)
            {
                return false;
            }

            if(!this.ViewControl.SAManager.HasAnimations())
            {
                return false;
            }

            // Save is disabled when the current animation file is the one derived from the opened
            // model file. For "part.svlx", the first Replace gives "part.animation" and the second
            // finds nothing. For "part.svl", only the second Replace applies. Replacing ".svlx"
            // first matters: doing ".svl" first would turn "part.svlx" into "part.animationx".
            if (strCommandName == "KeyFrameEdit_Save")
            {
                // 当前动画路径与模型文件对应的动画路径相同时，保存按钮无效
                string currentSAPath = ViewControl.SAManager.GetSAFilePath();
                string strRPath = ViewControl.ReadFilePath;
                if (strRPath == null || strRPath == "") return false;
                string calculatedAnimationPath = strRPath.Replace(".svlx", ".animation");
                calculatedAnimationPath = calculatedAnimationPath.Replace(".svl", ".animation");
                if (currentSAPath == calculatedAnimationPath)
                {
                    return false;
                }
            }

            // With nothing selected on the timeline, the selection-based commands listed here are
            // disabled. Commands not listed, such as Paste and Save, fall through to the later
            // checks.
            if (behaviorActionControl.Selector.SelectedControls.Count <= 0)
            {
                if (strCommandName == "KeyFrameEdit_Reversion"
                    || strCommandName == "KeyFrameEdit_MirrorImage"
                    || strCommandName == "KeyFrameEdit_Slice"
                    || strCommandName == "KeyFrameEdit_Splice"
                    || strCommandName == "KeyFrameEdit_Lock"
                    || strCommandName == "KeyFrameEdit_Delete"
                    || strCommandName == "KeyFrameEdit_Copy"
                    || strCommandName == "KeyFrameEdit_CopyPreKeyFrame"
                    || strCommandName == "KeyFrameEdit_CopyNextKeyFrame"
                    || strCommandName == "KeyFrameEdit_Collision"
                    || strCommandName == "KeyFrameEdit_Loop")
                {
                    bEnable = false;
                    return bEnable;
                }
            }
            else if (strCommandName == "KeyFrameEdit_Slice")
            {
                bool bSliceEnable = false;

                for (int i = 0; i < behaviorActionControl.Selector.SelectedControls.Count; i++)
                {
                    CLISAnimation animation = null;
                    UserControl userControl = (UserControl)behaviorActionControl.Selector.SelectedControls[i];
                    if (userControl != null)
                    {
                        if (userControl is AnimationControl)
                        {
                            animation = ((AnimationControl)userControl).SAnimation;
                        }
                        else if (userControl is TimeLineRangeControl)
                        {
                            animation = ((TimeLineRangeControl)userControl).GetAnimation();
                        }
                        else if (userControl is KeyFrameControl)
                        {
                            animation = ((KeyFrameControl)userControl).GetAnimation();
                        }

                        if (animation != null)
                        {
                            bSliceEnable = animation.IsCanSlice();
                            if (bSliceEnable)
                            {
                                break;
                            }
                        }
                    }
                }
                if (!bSliceEnable)
                {
                    bEnable = false;
                }
            }

            // Paste needs a non-empty timeline clipboard, whatever the selection.
            if (behaviorActionControl.ClipBoard.Content.Count <= 0 && strCommandName == "KeyFrameEdit_Paste")
            {
                bEnable = false;
                return bEnable;
            }

            return bEnable;
        }

        /// <summary>
        /// 界面初始化数据
        /// </summary>
        public void InitData()
        {
            // Binds a view model with no behavior action and no view control, so the tree stays
            // empty until UpdatePanelData supplies real data.
            _data = new BehaviorActionData(null, null);
            _data.ItemPropertyChanged += TreeViewItemPropertyChangedEventHandler;

            this.DataContext = _data;
        }

        /// <summary>
        /// Forwards to UpdatePanelData; the two entry points do the same work.
        /// </summary>
        public void SetInitData(SViewControl viewControl)
        {
            UpdatePanelData(viewControl);
        }

        /// <summary>
        /// 获取监听类
        /// </summary>
        /// <returns></returns>
        public PanelListener GetListener()
        {
            return _pageListener;
        }

        /// <summary>
        /// Order matters. GetBehaviorAction must run before Draw, because Draw renders
        /// behaviorActionControl.SBehaviorAction, and the new BehaviorActionData is then built from
        /// that same value. The model-change and record handlers call this method again, so it runs
        /// many times; the _b flags keep each subscription single.
        /// </summary>
        public void UpdatePanelData(SViewControl viewControl)
        {
            _viewControl = viewControl;

            // 先动态刷新得到动画数据
            GetBehaviorAction();

            // 刷新layout
            behaviorActionControl.ViewControl = _viewControl;
            behaviorActionControl.Clear();
            behaviorActionControl.Draw();

            // Registers the play callbacks only on the first successful call, because the delegate
            // fields stay non-null after that.
            AddAnimationCB();

            // On the first call AnimationAPI and UnDoManager must be non-null, because they are
            // dereferenced here without checks.
            if (!_bInitEventHandler)
            {
                _viewControl.AnimationAPI.RecordEvent += RecordEventHandler;
                _viewControl.AnimationAPI.CurrentTickChangedEvent += CurrentTickChangedEventHandler;
                _viewControl.UnDoManager.RestoreEvent += _pageListener.UndoRestoreEventHandler;
                _bInitEventHandler = true;
            }

            // 与获取到的动画数据进行绑定
            _data = new BehaviorActionData(behaviorActionControl.SBehaviorAction, viewControl);
            // The handler goes onto the new view model. The previous instance keeps its handler
            // but is no longer the DataContext.
            _data.ItemPropertyChanged += TreeViewItemPropertyChangedEventHandler;
            this.DataContext = _data;

            // 更新工具栏状态
            UpdateToolBarState();

            // 模型结构改变事件统一处理：删除模型时删除动画
            if (!_bDeleteModelHandler)
            {
                // Each model-structure event is hooked once. The handlers remove animations for
                // the models involved and then call back into this method.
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
            if (!_bBeforeMoveModelHandler)
            {
                _viewControl.ModelManager.beforeMoveEvent += BeforeMoveModelHandler;
                _bBeforeMoveModelHandler = true;
            }
            if (!_bAfterMoveModelHandler)
            {
                _viewControl.ModelManager.afterMoveEvent += AfterMoveModelHandler;
                _bAfterMoveModelHandler = true;
            }
            if (!_bBeforeReplaceModelHandler)
            {
                _viewControl.ModelManager.beforeReplaceEvent += BeforeReplaceModelHandler;
                _bBeforeReplaceModelHandler = true;
            }
            if (!_bAfterReplaceModelHandler)
            {
                _viewControl.ModelManager.afterReplaceEvent += AfterReplaceModelHandler;
                _bAfterReplaceModelHandler = true;
            }
        }

        #region 动画播放以及播放停止

        private void AddAnimationCB()
        {
            // Returns quietly when there is no view control, animation manager or callback object.
            // The delegate fields then stay null, so a later call can still register.
            if (_viewControl == null || _viewControl.GetAnimationManager() == null)
				return;

			CCLIAnimationCallBack callback = _viewControl.GetAnimationManager().GetCLIAnimationCallBack();
			if (callback == null)
                return;

            if (_playBeginCB == null)
            {
                _playBeginCB = new CLIPlayBeginCB(AnimationPlayBegin);
                callback.AddPlayBeginCB(_playBeginCB);
            }
            if (_playEndCB == null)
            {
                _playEndCB = new CLIPlayEndCB(AnimationPlayEnd);
                callback.AddPlayEndCB(_playEndCB);
            }
        }

        private void RemoveAnimationCB()
        {
            if (_viewControl == null || _viewControl.GetAnimationManager() == null)
                return;

            CCLIAnimationCallBack callback = _viewControl.GetAnimationManager().GetCLIAnimationCallBack();
            if (callback == null)
                return;

            // Removes the same delegate instances that AddAnimationCB registered. The fields are
            // not cleared afterwards, so AddAnimationCB will not register them again.
            if (_playBeginCB != null)
            {
                callback.RemovePlayBeginCB(_playBeginCB);
            }
            if (_playEndCB != null)
            {
                callback.RemovePlayEndCB(_playEndCB);
            }
        }

        /// <summary>
        /// Parameterless delegate type used to post the icon updates through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateView();

        /// <summary>
        /// Finds the first Image inside the play button's visual tree and switches it to the stop
        /// icon. It returns if the button has no Image yet. The string comparison avoids creating a
        /// new BitmapImage when the icon is already showing.
        /// </summary>
        private void UpdateView_PlayBegin()
        {
            var image = FindVisualChild<Image>(btn_Play);
            if (image == null)
                return;

            if (image.Source.ToString() != "pack://application:,,,/AnimationCommand;Component/Images/KeyFrameEdit_Stop.png")
            {
                image.Source = new BitmapImage(new System.Uri("pack://application:,,,/AnimationCommand;Component/Images/KeyFrameEdit_Stop.png", System.UriKind.Absolute));
            }
        }
        /// <summary>
        /// Counterpart of UpdateView_PlayBegin that puts the play icon back.
        /// </summary>
        private void UpdateView_PlayEnd()
        {
            var image = FindVisualChild<Image>(btn_Play);
            if (image == null)
                return;

            if (image.Source.ToString() != "pack://application:,,,/AnimationCommand;Component/Images/KeyFrameEdit_Play.png")
            {
                image.Source = new BitmapImage(new System.Uri("pack://application:,,,/AnimationCommand;Component/Images/KeyFrameEdit_Play.png", System.UriKind.Absolute));
            }
        }

        /// <summary>
        /// Called by the animation manager's callback object when playback starts. It does not
        /// touch controls directly; it posts UpdateView_PlayBegin to the timeline control's
        /// dispatcher so the icon change runs on that control's thread. Both arguments are ignored.
        /// </summary>
        private void AnimationPlayBegin(IntPtr pBehaviorAction, IntPtr pInstance)
        {
            behaviorActionControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                                    new UpdateView(UpdateView_PlayBegin));
        }
        /// <summary>
        /// Playback-end counterpart; posts UpdateView_PlayEnd the same way, ignoring its arguments.
        /// </summary>
        private void AnimationPlayEnd(CLISBehaviorAction pBehaviorAction, IntPtr pInstance)
        {
            behaviorActionControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                                    new UpdateView(UpdateView_PlayEnd));
        }
        #endregion

        #region 动画跟随模型的动态变化 增删改
        //模型替换事件：替换模型后，替换前的模型的所有动画都要删除
        //获取替换前的模型路径，由于替换后模型的模型ID发生了变换，所以替换后的模型结构依然代表着新模型的结构，把所有路径都统一了
        private List<string> _beforeReplacedModelPath = new List<string>();
        /// <summary>
        /// One flag per model-manager event. UpdatePanelData sets it when it subscribes, and the
        /// finalizer reads it to decide what to detach.
        /// </summary>
        private bool _bDeleteModelHandler = false;
        private bool _bInsertModelHandler = false;
        private bool _bPasteModelHandler = false;
        private bool _bBeforeMoveModelHandler = false;
        private bool _bAfterMoveModelHandler = false;
        private bool _bBeforeReplaceModelHandler = false;
        private bool _bAfterReplaceModelHandler = false;
        

        /// <summary>
        /// Before a replace, records the paths of every descendant of the model, depth-first and
        /// without the model's own path, in _beforeReplacedModelPath so that
        /// AfterReplaceModelHandler can compare against them. If the ID is not in the current model
        /// tree, nothing is recorded and the refresh is skipped. Otherwise it resets the active
        /// animation folder, refreshes the pane and auto-saves.
        /// </summary>
        private void BeforeReplaceModelHandler(UInt64 modelID)
        {
            M3DCLI.SModel model = GetModelByID(modelID);
            if (model == null)
            {
                return;
            }
            string strPath = model.GetPath();

            List<string> childPaths = new List<string>();
            ArrayList childs = model.GetChildren();
            if (childs != null)
            {
                for (int i = 0; i < childs.Count; i++)
                {
                    SModel childModel = childs[i] as SModel;
                    if (childModel != null)
                    {
                        GetChildPath(childModel, ref childPaths);
                    }
                }
            }

            // Clears the list first so it holds only this replace's paths, not leftovers from an
            // earlier one.
            _beforeReplacedModelPath.Clear();
            _beforeReplacedModelPath.AddRange(childPaths);

            // 一定一定一定要记得清空list，否则后续的add都在原来的东西上面增加
            childPaths.Clear();

            _viewControl.AnimationAPI.SetActiveAnimationFolder(null);

            //更新动画编辑界面
            UpdatePanelData(_viewControl);

            //动画跟随模型的变化
            _viewControl.AnimationAPI.AutoSaveSAFile();
        }
        /// <summary>
        /// Pre-order walk: it adds the model's path, then recurses into each child in order. A
        /// model A with children B and C, where B has child D, yields A, B, D, C. Null children and
        /// entries that are not SModel are skipped.
        /// </summary>
        private void GetChildPath(SModel model, ref List<string> childPaths)
        {
            if (model == null)
            {
                return;
            }
            childPaths.Add(model.GetPath());
            ArrayList childs = model.GetChildren();
            if (childs == null)
            {
                return;
            }
            for (int i = 0; i < childs.Count; i++)
            {
            	SModel childModel = childs[i] as SModel;
                if (childModel != null)
                {
                    GetChildPath(childModel, ref childPaths);
                }
            }
        }
        
        /// <summary>
        /// Copies the IDs so the event's own list is not touched, then removes the animations that
        /// target the moved models' current paths, before the move happens.
        /// </summary>
        private void BeforeMoveModelHandler(List<UInt64> modelIDs)
        {
            List<UInt64> ids = new List<ulong>();
            foreach(UInt64 i in modelIDs)
            {
                ids.Add(i);
            }
            DeleteModel(ids);
        }

        /// <summary>
        /// Passes each moved ID, in order, to InsertModel once the move has finished.
        /// </summary>
        private void AfterMoveModelHandler(List<UInt64> modelIDs)
        {
            for (int i = 0; i < modelIDs.Count ; i++)
            {
                InsertModel(modelIDs[i]);
            }
        }

        /// <summary>
        /// After the replace, collects the descendant paths of the new model in the same way as
        /// BeforeReplaceModelHandler. Paths that existed before and are now missing lose their
        /// animations; paths present in both keep theirs. Both lists are then cleared, the folder
        /// reset, the pane refreshed and the file auto-saved.
        /// </summary>
        private void AfterReplaceModelHandler(UInt64 modelID)
        {
            M3DCLI.SModel model = GetModelByID(modelID);
            if (model == null)
            {
                return;
            }
            string strPath = model.GetPath();

            List<string> childPaths = new List<string>();
            ArrayList childs = model.GetChildren();
            if (childs != null)
            {
                for (int i = 0; i < childs.Count; i++)
                {
                    SModel childModel = childs[i] as SModel;
                    if (childModel != null)
                    {
                        GetChildPath(childModel, ref childPaths);
                    }
                }
            }

            DeleteExtraModel(ref _beforeReplacedModelPath, ref childPaths);

            // 一定一定一定要记得清空list，否则后续的add都在原来的东西上面增加
            childPaths.Clear();
            _beforeReplacedModelPath.Clear();

            _viewControl.AnimationAPI.SetActiveAnimationFolder(null);

            //更新动画编辑界面
            UpdatePanelData(_viewControl);

            //动画跟随模型的变化
            _viewControl.AnimationAPI.AutoSaveSAFile();
        }

        //beforeReplaced     afterReplaced 
        //  a                       a
        //  b                       b
        //  c                       c
        //  walk
        //  hello
        //与替换前相比，部分模型的路径是相同的，只有删除替换掉的模型即可
        private void DeleteExtraModel(ref List<string> beforeReplaced, ref List<string> afterReplaced)
        {
            // Computes "before minus after" by exact string comparison, checking each before-path
            // against every after-path. In the diagram above, before = a, b, c, walk, hello and
            // after = a, b, c, so only walk and hello are deleted. If a path no longer resolves in
            // the current tree, DeleteChildAnimation finds nothing, and only that path's own
            // animation is removed. An empty before-list does nothing.
            if (beforeReplaced.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < beforeReplaced.Count; i++)
            {
                string strPathBefore = beforeReplaced[i];
                bool bIsContains = false;
                for (int j = 0; j < afterReplaced.Count; j++)
                {
                    string strPathAfter = afterReplaced[j];
                    if (strPathBefore == strPathAfter)
                    {
                        bIsContains = true;
                        break;
                    }
                }
                if (!bIsContains)
                {
                    DeleteChildAnimation(strPathBefore);
                    DeleteAnimationByModelPath(strPathBefore);
                }
            }
        }

        /// <summary>
        /// Passes each pasted ID, in order, to InsertModel.
        /// </summary>
        private void PasteModelHandler(List<UInt64> modelIDs)
        {
            for (int i = 0; i < modelIDs.Count; i++)
            {
                InsertModel(modelIDs[i]);
            }
        }

        /// <summary>
        /// The insert position iIndex is ignored; only the ID is passed on.
        /// </summary>
        private void InsertModelHandler(int iIndex, UInt64 modelId)
        {
            InsertModel(modelId);
        }
        private void InsertModel(UInt64 modelID)
        {
            if (_viewControl == null)
                return;
        }

        /// <summary>
        /// Starts the search at the top model. Returns null when there is no view control or top
        /// model.
        /// </summary>
        private M3DCLI.SModel GetModelByPath(string strPath)
        {
            SModel refModel = null;
            if (_viewControl == null)
                return refModel;

            M3DCLI.SModel model = _viewControl.GetTopModel();
            if (model == null)
            {
                return refModel;
            }
            refModel = GetModelByPath(model, strPath);
            return refModel;
        }
        /// <summary>
        /// Depth-first pre-order search by exact GetPath equality; the first match in child order
        /// wins. Children are cast with (SModel), so every entry of GetChildren is expected to be
        /// an SModel.
        /// </summary>
        private M3DCLI.SModel GetModelByPath(M3DCLI.SModel model, string strPath) 
        {
            SModel refModel = null;
            if (model == null)
            {
                return refModel;
            }
            if (model.GetPath() == strPath)
            {
                refModel = model;
                return refModel;
            }
            else
            {
                ArrayList childs = model.GetChildren();
                if (childs == null)
                {
                    return refModel;
                }
                for (int i = 0; i < childs.Count; i++)
                {
                    SModel childModel = (SModel)childs[i];
                    if (childModel != null)
                    {
                        refModel = GetModelByPath(childModel, strPath);
                        if (refModel != null)
                        {
                            break;
                        }
                    }
                }
            }
            return refModel;
        }

        /// <summary>
        /// Starts the search at the top model. Returns null when there is no view control or top
        /// model.
        /// </summary>
        private M3DCLI.SModel GetModelByID(UInt64 modelID)
        {
            SModel refModel = null;
            if (_viewControl == null)
                return refModel;

            M3DCLI.SModel model = _viewControl.GetTopModel();
            if (model == null)
            {
                return refModel;
            }
            refModel = GetModelByID(model, modelID);
            return refModel;
        }
        /// <summary>
        /// Same search as GetModelByPath, but matching GetID instead of the path.
        /// </summary>
        private M3DCLI.SModel GetModelByID(M3DCLI.SModel model, UInt64 modelID)
        {
            SModel refModel = null;
            if (model == null)
            {
                return refModel;
            }
            if (model.GetID() == modelID)
            {
                refModel = model;
                return refModel;
            }
            else
            {
                ArrayList childs = model.GetChildren();
                if (childs == null)
                {
                    return refModel;
                }
                for (int i = 0; i < childs.Count; i++)
                {
                    SModel childModel = (SModel)childs[i];
                    if (childModel != null)
                    {
                        refModel = GetModelByID(childModel, modelID);
                        if (refModel != null)
                        {
                            break;
                        }
                    }
                }
            }
            return refModel;
        }

        /// <summary>
        /// Copies the IDs so the event's list is left untouched, then runs the shared deletion.
        /// </summary>
        private void DeleteModelHandler(List<UInt64> modelIDs)
        {
            List<UInt64> ids = new List<UInt64>();
            foreach (UInt64 i in modelIDs)
            {
                ids.Add(i);
            }
            DeleteModel(ids);
        }

        /// <summary>
        /// Resolves the IDs to model paths. For each path it removes the animations of the model's
        /// descendants and of the model itself, then resets the active folder, refreshes the pane
        /// and auto-saves. An empty list returns before _viewControl is touched; otherwise
        /// _viewControl must be set.
        /// </summary>
        private void DeleteModel(List<UInt64> modelIDs)
        {
            if (modelIDs.Count <= 0)
            {
                return;
            }
            //先根据模型ID找到模型的路径
            //再删除模型下的动画
            M3DCLI.SModel model = _viewControl.GetTopModel();
            if (model == null)
            {
                return;
            }
            // Copies the IDs because GetModelPathByID removes each ID from the list it receives as
            // soon as that ID is found.
            List<UInt64> ids = new List<UInt64>();
            foreach (UInt64 i in modelIDs)
            {
                ids.Add(i);
            }
            List<string> modelPaths = new List<string>();

            GetModelPathByID(model, ref ids, ref modelPaths);

            //遍历所有路径 删除路径对应的动画
            for (int i = 0; i < modelPaths.Count; i++)
			{
                string strPath = modelPaths[i];
                DeleteChildAnimation(strPath);
                DeleteAnimationByModelPath(strPath);
			}

            _viewControl.AnimationAPI.SetActiveAnimationFolder(null);

            //更新动画编辑界面
            UpdatePanelData(_viewControl);

            //动画跟随模型的变化
            _viewControl.AnimationAPI.AutoSaveSAFile();
        }
        /// <summary>
        /// Searches one level at a time. It first scans the model's direct children, recording the
        /// path of each matching ID and removing that ID. Then it recurses into each child.
        /// Example: with IDs {5, 9} and a top-level child with ID 5, that child's path is added and
        /// {9} remains; when 9 is found deeper, the list becomes empty and true is returned up
        /// through every level. The starting model is never matched, only its descendants. IDs that
        /// are never found leave the result false, but any paths already found are kept.
        /// </summary>
        private bool GetModelPathByID(M3DCLI.SModel model, ref List<UInt64> modelIDs, ref List<string> modelPaths)
        {
            if (modelIDs == null || modelIDs.Count <= 0)
            {
                return false;
            }
            if (modelPaths == null)
            {
                // Assigned through ref, so the caller receives the new list.
                modelPaths = new List<string>();
            }
            if (model.GetChildren() != null)
            {
                foreach (M3DCLI.SModel childModel in model.GetChildren())
                {
                    if (modelIDs.Contains(childModel.GetID()))
                    {
                        modelPaths.Add(childModel.GetPath());
                        modelIDs.Remove(childModel.GetID());
                        if (modelIDs.Count <= 0)
                        {
                            return true;
                        }
                    }
                }
                foreach (M3DCLI.SModel childModel in model.GetChildren())
                {
                    if (GetModelPathByID(childModel, ref modelIDs, ref modelPaths))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void InsertModel(string strModelPath)
        {
            if (_viewControl == null)
                return;

            var animationManager = _viewControl.GetAnimationManager();
        }

        /// <summary>
        /// Same deletion, folder reset, refresh and auto-save as the ID-based overload, but it
        /// starts from known paths. It still refreshes and saves when the list is empty.
        /// </summary>
        private void DeleteModel(List<string> modelPaths)
        {
            //遍历所有路径 删除路径对应的动画
            for (int i = 0; i < modelPaths.Count; i++)
            {
                string strPath = modelPaths[i];
                DeleteChildAnimation(strPath);
                DeleteAnimationByModelPath(strPath);
            }

            _viewControl.AnimationAPI.SetActiveAnimationFolder(null);

            //更新动画编辑界面
            UpdatePanelData(_viewControl);

            //动画跟随模型的变化
            _viewControl.AnimationAPI.AutoSaveSAFile();
        }

        /// <summary>
        /// Finds the model at the path and removes the animations of all its descendants, but not
        /// the model's own. Callers then call DeleteAnimationByModelPath for the path itself.
        /// Returns when there is no top model or the path does not resolve.
        /// </summary>
        private void DeleteChildAnimation(string strModelPath)
        {
            M3DCLI.SModel model = _viewControl.GetTopModel();
            if (model == null)
            {
                return;
            }
            M3DCLI.SModel findModel = FindModelByPath(strModelPath, model);
            if (findModel == null)
            {
                return;
            }
            ArrayList childs = findModel.GetChildren();
            if (childs != null)
            {
                foreach (M3DCLI.SModel childModel in childs)
                {
                    if (childModel != null)
                    {
                        DeleteChildAnimation(childModel);
                    }
                }
            }
        }

        /// <summary>
        /// Post-order: children first, then the model's own path. A model B with child D removes
        /// D's animation and then B's.
        /// </summary>
        private void DeleteChildAnimation(M3DCLI.SModel model)
        {
            if (model == null)
            {
                return;
            }
            ArrayList childs = model.GetChildren();
            if (childs != null)
            {
                foreach (M3DCLI.SModel childModel in childs)
                {
                    if (childModel != null)
                    {
                        DeleteChildAnimation(childModel);
                    }
                }
            }
            string strModelPath = model.GetPath();
            DeleteAnimationByModelPath(strModelPath);
        }

        /// <summary>
        /// Same search as GetModelByPath(SModel, string), also returning null when a model has an
        /// empty child list.
        /// </summary>
        private M3DCLI.SModel FindModelByPath(string strModelPath, M3DCLI.SModel model)
        {
            SModel retModel = null;
            if (model == null)
            {
                return retModel;
            }
            if (model.GetPath() == strModelPath)
            {
                return model;
            }
            else
            {
                ArrayList childs = model.GetChildren();
                if (childs == null || childs.Count <= 0)
                {
                    return retModel;
                }
                foreach (M3DCLI.SModel childModel in childs)
                {
                    if (childModel != null)
                    {
                        retModel = FindModelByPath(strModelPath, childModel);
                        if (retModel != null)
                        {
                            break;
                        }
                    }
                }
            }
            return retModel;
        }

        /// <summary>
        /// Calls DelInitIns for the path with the instance component type, even when no animation
        /// is found afterwards. It then converts the model path to an SA path and looks for an
        /// animation in the current behavior action. If one exists, it clears the timeline
        /// clipboard and selection before the deletion, so neither still holds the animation
        /// afterwards. It also stops playback, deletes the animation and rewinds the current tick
        /// to 0.
        /// </summary>
        private void DeleteAnimationByModelPath(string strModelPath)
        {
            if (_viewControl == null || _viewControl.AnimationAPI == null || behaviorActionControl == null)
                return;

            _viewControl.AnimationAPI.DelInitIns(strModelPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE);

            // The target object type is passed as the enum's default value.
            string strSAPLCPath = _viewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(
                strModelPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, default(CLITargetObjectType));

            var behaviorAction = _viewControl.AnimationAPI.GetCurBehaviorAction();
            if (behaviorAction == null)
                return;

            var animation = behaviorAction.FindAnimation(strSAPLCPath, null, false);
            if (animation == null)
			{
				return;
			}

            behaviorActionControl.ClipBoard.Clear();
            behaviorActionControl.Selector.DeselectAll();

            if (behaviorAction.IsPlaying())
            {
                behaviorAction.Stop();
            }

            DeleteSelectAni(animation);

            behaviorAction.SetCurrentTick(0);
        }

        /// <summary>
        /// Fetches the current behavior action again instead of taking one from the caller, and
        /// deletes the animation from it. It returns without acting when the control, animation,
        /// API or behavior action is missing.
        /// </summary>
        private void DeleteSelectAni(CLISAnimation animation)
        {
            if (behaviorActionControl == null || animation == null || _viewControl.AnimationAPI == null)
            {
                return;
            }
            CLISBehaviorAction sBehaviorAction = _viewControl.AnimationAPI.GetCurBehaviorAction();
            if (sBehaviorAction == null)
            {
                return;
            }
            sBehaviorAction.DeleteAnimation(animation);
        }

        #endregion


        //动态构造行为编辑界面的数据
        private void GetBehaviorAction()
        {
            // Clears SBehaviorAction first, so when there is no process or no current process the
            // timeline draws empty. Otherwise it takes the behavior action of the current process.
            behaviorActionControl.SBehaviorAction = null;
            var animationManager = _viewControl.SAManager;
            if (animationManager.GetAnimationStepManager().GetCLIProcessManagerCount() <= 0)
            {
                return;
            }
            CCLIProcess process = animationManager.GetAnimationStepManager().GetCurrentCLIProcess();
            if (process == null)
            {
                return;
            }
            behaviorActionControl.SBehaviorAction = process.GetBehaviorAction();
        }


        public void EditItemNode(string parent, string node, Object addnode, int OperateType)
        {
        }

        private void TreeViewItemPropertyChangedEventHandler(object sender, PropertyChangedEventArgs    e)
        {
            // Redraws the timeline whenever a tree item's IsExpanded changes; other property
            // changes are ignored.
            if(e.PropertyName == "IsExpanded")
            { 
                behaviorActionControl.Draw();
            }
        }

        private void BehaviorActionTreeViewScrollChangedEventHandler(object sender, ScrollChangedEventArgs e)
        {
            // Tree to timeline: only vertical changes are mirrored, by copying the tree's vertical
            // offset. behaviorActionControl_ScrollChanged does the reverse. The echoed event stops
            // there because the offsets then match.
            if (Math.Abs(e.VerticalChange) > 0)
            {
                behaviorActionControl.scrollViewer.ScrollToVerticalOffset(_behaviorActionTreeViewScrollViewer.VerticalOffset);
            }
        }

        /// <summary>
        /// After a record, refreshes the pane. If the current tick lies past the visible area, it
        /// then scrolls horizontally. The tick's x position is tick × 8 × Scale. Example: tick 200
        /// at Scale 1 gives 1600; with offset 0 and width 1000, 1592 &gt; 1000, so the view scrolls
        /// to 1520, leaving the tick 80 px from the left edge.
        /// </summary>
        public void RecordEventHandler(SRecordEventArgs e)
        {
            //更新动画编辑界面
            UpdatePanelData(_viewControl);

            if (behaviorActionControl.SBehaviorAction != null)
            {
                double retX = behaviorActionControl.SBehaviorAction.GetCurrentTick() * 8f * behaviorActionControl.Scale;
                if (retX - 8 > behaviorActionControl.scrollViewer.HorizontalOffset + behaviorActionControl.ActualWidth)
                {
                    behaviorActionControl.scrollViewer.ScrollToHorizontalOffset(retX - 80);
                }
            }
        }

        //同步界面和行为树的控件选择
        public void AnimationSelectedEventHandler(object sender, AnimationSelectedEventArgs args)
        {
            // Runs SearchCommand once with ExecuteType 2 and no animation. It then runs it again
            // for each selected control with ExecuteType 0 and that control's animation. A
            // selected control of another type repeats the search with the animation set last. The
            // toolbar is refreshed because the selection changes what EnableCommand allows.
            _data.ExecuteType = 2;
            _data.SearchAnimation = null;
            _data.SearchCommand.Execute(null);

            _data.ExecuteType = 0;
            for (int i = 0; i < behaviorActionControl.Selector.SelectedControls.Count; i++)
            {
                UserControl userControl = (UserControl)behaviorActionControl.Selector.SelectedControls[i];
                if (userControl is AnimationControl)
                {
                    _data.SearchAnimation = ((AnimationControl)userControl).SAnimation;
                }
                else if (userControl is TimeLineRangeControl)
                {
                    _data.SearchAnimation = ((TimeLineRangeControl)userControl).GetAnimation();
                }
                else if (userControl is KeyFrameControl)
                {
                    _data.SearchAnimation = ((KeyFrameControl)userControl).GetAnimation();
                }
                _data.SearchCommand.Execute(null);
            }

            UpdateToolBarState();
        }

        //拖动动画、时间范围或关键帧结束后，按设置自动保存动画文件
        private void AnimationDragEventHandler(object sender, BehaviorActionControl.AnimationDragEventArgs args)
        {
            // Auto-saves only when a drag ends, not on each drag step, and only when a view
            // control is bound.
            if (args.DragEvent == BehaviorActionControl.AnimationDragEventType.END && _viewControl != null)
            {
                _viewControl.AnimationAPI.AutoSaveSAFile();
            }
        }

        public void CurrentTickChangedEventHandler(SCurrentTickChangedEventArgs args)
        {
            // Moves the timeline's current-tick display whenever the animation API reports a new
            // tick.
            behaviorActionControl.UpdateCurrentTick();
        }

        private void BehaviorActionTree_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Same lookup as the BehaviorActionTreeViewScrollViewer getter, run when the tree is
            // resized so the internal ScrollViewer is found once the template exists. The shared
            // field keeps the ScrollChanged handler from being attached twice.
            if (_behaviorActionTreeViewScrollViewer == null)
            {
                TreeViewAutomationPeer peer = new TreeViewAutomationPeer(BehaviorActionTree);
                if (peer != null)
                {
                    ScrollViewerAutomationPeer scrollView = peer.GetPattern(PatternInterface.Scroll) as ScrollViewerAutomationPeer;
                    if (scrollView != null)
                    {
                        _behaviorActionTreeViewScrollViewer = scrollView.Owner as ScrollViewer;
                        _behaviorActionTreeViewScrollViewer.ScrollChanged += BehaviorActionTreeViewScrollChangedEventHandler;
                    }
                }
            }
        }

        private void behaviorActionControl_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Timeline to tree, going through the lazy property. Both offsets are truncated to
            // Int32 before the comparison, so offsets of 100.4 and 100.9 count as equal and no
            // scroll is triggered; this stops the two handlers from bouncing scrolls back and
            // forth.
            if (BehaviorActionTreeViewScrollViewer != null)
            {
                if (Math.Abs((Int32)e.VerticalOffset - (Int32)BehaviorActionTreeViewScrollViewer.VerticalOffset) > 0)
                {
                    BehaviorActionTreeViewScrollViewer.ScrollToVerticalOffset(e.VerticalOffset);
                }
            }
        }

        private void BehaviorActionTree_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // SelectedItem can be the data item itself or a TreeViewItem container, and both are
            // resolved to a PropertySAnimationItem. Without Ctrl the timeline selection is
            // replaced; with Ctrl the item is added to it. The timeline then scrolls to that
            // animation's first tick.
            TreeView treeView = (TreeView)sender;
            PropertySAnimationItem selectedItem = treeView.SelectedItem as PropertySAnimationItem;
            TreeViewItem treeViewItem = treeView.SelectedItem as TreeViewItem;
            if (treeViewItem != null)
            {
                selectedItem = treeViewItem.DataContext as PropertySAnimationItem;
            }
            if (selectedItem != null)
            {
                if(((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control))
                {
                    behaviorActionControl.Selector.DeselectAll();
                }
                behaviorActionControl.Selector.Select(selectedItem.AnimationObject);
                behaviorActionControl.ScrollToAnimationFistTick(selectedItem.AnimationObject);
            }
        }

        private void BehaviorActionTree_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the right button applies the same selection as a left click.
            BehaviorActionTree_MouseLeftButtonUp(sender, e);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Makes ContentGrid fill the control's width and the height left below Top. Example: a
            // new height of 500 with Top at 40 gives 460. A new height smaller than Top's leaves
            // the grid height unchanged.
            if (e.NewSize.Width > 0)
            {
                ContentGrid.Width = e.NewSize.Width;
            }
            if (e.NewSize.Height - Top.Height >= 0)
            {
                ContentGrid.Height = e.NewSize.Height- Top.Height;
            }
        }

		private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
		{
			// Depth-first pre-order search. Each child is tested, and if it does not match, its
			// subtree is searched before the next sibling. The first match is returned, or null if
			// there is none.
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
	}
}
