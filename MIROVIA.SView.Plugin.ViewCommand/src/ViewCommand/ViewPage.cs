/*
 * Hosts the view panel, a list of saved model views shown as PropertyViewItem rows, plus buttons
 * and a context menu. These turn user actions into plugin commands such as CreateView, UpdateView,
 * RenameView and DeleteView, run through PluginManager. UpdatePanelData has to run first: it
 * stores the SViewControl, registers the selector listener, attaches the change-view and
 * undo-restore handlers once, and rebuilds the list from the top model's view list. The plugin
 * side then calls back through EditItemNode to add, refresh or remove single rows, or to start and
 * stop playback. Playback hooks a play-end callback on the animation callback object, and each end
 * hops to the UI thread to advance to the next view in model order, while drag and drop reorders
 * views through ModelViewManager.Move and mirrors each move in the bound list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AnimationDesignerCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Interop;
using Image = System.Windows.Controls.Image;
using System.Windows.Controls.Primitives;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// ViewPage.xaml 的交互逻辑
    /// </summary> 
    public partial class ViewPage : UserControl, IPane
    {
        /// <summary>
        /// Selector listener, created once in UpdatePanelData and added to the view control's
        /// selector on every call of that method; its mViewPage points back to this page.
        /// </summary>
        private ViewListener _listner;
        /// <summary>
        /// Listener returned by GetListener. It is created in the constructor, so it exists before
        /// UpdatePanelData sets its ViewControl and subscribes its undo-restore handler.
        /// </summary>
        private ViewPageListener _PageListener;
        /// <summary>
        /// Item taken from SelectedItem on the last left or right mouse release. The row that is
        /// actually renamed comes from the IsSelected scan in GetFirstSelectedItem, not from this
        /// field.
        /// </summary>
        private PropertyViewItem modelSelectItem = null;
        /// <summary>
        /// 右键菜单
        /// </summary>
        private ContextMenu _contextMenu;
        /// <summary>
        /// Set by the rename menu command and cleared when the name box loses focus. While it is
        /// true, mouse moves start no drag, so dragging inside the name box is not turned into a
        /// reorder.
        /// </summary>
        private bool isRenameNow = false;
        /// <summary>
        /// ID of the view that playback and the next/previous lookups start from; -1 until first
        /// set. Inside GetNextView and GetLastView, 0 means there is no current view, so the
        /// selection or the first view is used instead.
        /// </summary>
        private int itemID = -1;
        /// <summary>
        /// Pack URI root of this plugin assembly's resources; the menu icon URIs in InsertMenuItem
        /// spell out the same prefix.
        /// </summary>
        private const string Urlpath = "pack://application:,,,/ViewCommand;component";
        /// <summary>
        /// 右键菜单管理类
        /// </summary>
        private ViewContextMenuManager _contextMenuManager;
        /// <summary>
        /// Raised from ItemPropertyChangedEventHandler with the view and its new IsSelected value
        /// whenever a listed item's IsSelected property changes.
        /// </summary>
        public event SelectedModelViewHandler SelectedModelViewEvent;
        /// <summary>
        /// 右键菜单管理
        /// </summary>
        private ViewContextMenuManager ContextMenuManager
        {
            get
            {
                // Created on first access and reused afterwards, so every context menu item binds
                // to the same manager and command object.
                if (_contextMenuManager == null) _contextMenuManager = new ViewContextMenuManager(this);
                return _contextMenuManager;
            }
        }
        /// <summary>
        /// 公用命令菜单
        /// </summary>
        public ICommand MenuCommand
        {
            // Bound to every context menu item; the manager tells the items apart by the
            // CommandParameter string that InsertMenuItem sets.
            get { return ContextMenuManager.MenuCommand; }
        }
        /// <summary>
        /// Row containers captured on left mouse down. The mouse-move handler puts this list into
        /// the drag data under the key draggedItems and clears it after the drag, and listView_Drop
        /// reads it back by that key.
        /// </summary>
        List<ListBoxItem> _draggedItemList = new List<ListBoxItem>();

        /// <summary>
        /// Running click count, increased by e.ClickCount on every left release. It is reset to 0
        /// by a double click and after a rename ends; two or more counted clicks on a row already
        /// marked IssingleClick open the rename box.
        /// </summary>
        private int _mouseCount;
        /// <summary>
        /// Null until UpdatePanelData runs. Most handlers below use it directly, so they depend on
        /// that call having happened.
        /// </summary>
        public SViewControl _viewControl;
        /// <summary>
        /// After InitPhoto this same instance is the ItemsSource of listView, so adding to it or
        /// removing from it changes the visible rows once Items.Refresh is called.
        /// </summary>
        public List<PropertyViewItem> viewItemList = new List<PropertyViewItem>(); //视图本身的数据集合
        /// <summary>
        /// Kept in a field so the same delegate instance is passed to AddPlayEndCB and later to
        /// RemovePlayEndCB; the field also keeps the delegate reachable for as long as the page is.
        /// </summary>
        private AnimationDesignerCLI.CLIPlayEndCB _playEndCB = null;

        public ViewPage()
        {
            InitializeComponent();
            // The menu starts empty; InsertMenuItem rebuilds its items on each right-button
            // release.
            _contextMenu = new ContextMenu();
            listView.ContextMenu = _contextMenu;
            // Created here so GetListener returns a listener even before UpdatePanelData has run.
            _PageListener = new ViewPageListener(this);
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~ViewPage()
        {
            // Detaches the undo-restore handler that UpdatePanelData attached, but only if a view
            // control was ever set.
            if (_viewControl != null)
            {
                _viewControl.UnDoManager.RestoreEvent -= _PageListener.UndoRestoreEventHandler;
            }
        }

        //首次导入数据
        public void InitData() { InitPhoto(); }

        #region

        /// <summary>
        /// 首次导入数据
        /// </summary>
        private void InitPhoto()
        {
            // The list is emptied before the early return below, so a page with no control or no
            // top model ends up showing no rows from the earlier bind.
            viewItemList.Clear();
            listView.Items.Refresh();
            // Both lookups are null-propagated, so the check below covers a missing control and a
            // missing top model alike.
            var topModel = _viewControl?.GetTopModel();
            var viewList = topModel != null ? topModel.GetModelViewList() : null;

            if (_viewControl == null || topModel == null)
                return;
            if (viewList != null && viewList.Count > 0)
            {
                // The model returns an untyped list; ToArray(typeof(SModelView)) turns it into a
                // typed array, and the complete list goes to ModelViewManager before any
                // filtering.
                var SModelViewList = new List<SModelView>((SModelView[])viewList.ToArray(typeof(SModelView)));
                _viewControl.ModelViewManager.SetModleViews(SModelViewList);
                foreach (SModelView smview in SModelViewList)
                {
                    // Only views whose GetViewType() returns 2, or whose usage type is
                    // VIEW_USAGE_SV_USER_VIEW, become rows; other views stay known to
                    // ModelViewManager but get no row.
                    if (smview.GetViewType() == 2 || smview.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_SV_USER_VIEW)
                    {
                        var smViewItem = new PropertyViewItem(_viewControl, smview);
                        // Lets ItemPropertyChangedEventHandler forward each IsSelected change as
                        // SelectedModelViewEvent.
                        smViewItem.PropertyChanged += ItemPropertyChangedEventHandler;
                        this.viewItemList.Add(smViewItem);
                    }
                }
            }

            // Binds the same list instance that the add, update and delete methods edit, so those
            // methods only need a Refresh afterwards.
            listView.ItemsSource = viewItemList;

            listView.UpdateLayout();
            listView.Items.Refresh();
            // ButtonAvailableOrNot reads viewItemList.Count itself; the value passed in does not
            // change the result.
            ButtonAvailableOrNot(viewItemList.Count()); //按钮高亮设置
        }

        /// <summary>
        /// Entry point for the plugin side. OperateType is compared with SPaneEditType ADD, UPDATE
        /// and REMOVE, and the values 4 and 5 start and stop playback. For 4 and 5 addnode may be
        /// null; for every other type a null addnode ends the call. Nothing happens before
        /// UpdatePanelData has set the view control.
        /// </summary>
        public void EditItemNode(string parent, string node, object addnode, int OperateType)
        {
            if (_viewControl == null)
                return;
            if ((OperateType != 4) && (OperateType != 5))
            {
                if (addnode == null)
                    return;
            }
            if ((int)SPaneEditType.ADD == OperateType)
            {
                InsertListItem(addnode);
            }
            else if ((int)SPaneEditType.UPDATE == OperateType)
            {
                updateListItem(addnode);
            }
            else if ((int)SPaneEditType.REMOVE == OperateType)
            {
                deleteListItem(addnode);
            }
            else if (OperateType == 4) // 视图放映
            {
                PlayView();
            }
            else if (OperateType == 5)
            {
                StopView();
            }
        }

        /// <summary>
        /// Removes the stored play-end callback, so the end of the current animation no longer
        /// advances to another view. If playback was never started, _playEndCB is null and nothing
        /// is removed.
        /// </summary>
        private void StopView()
        {
            CCLIAnimationCallBack pCLIAnimationCallBack = _viewControl.SAManager.GetCLIAnimationCB();
            if (_playEndCB != null && pCLIAnimationCallBack != null)
            {
                pCLIAnimationCallBack.RemovePlayEndCB(_playEndCB);
            }
        }

        //视图播放
        private void PlayView()
        {
            // Same steps as the start button: choose the first view to show, hook the play-end
            // callback, then show that view so the end of its animation moves playback on.
            var modelView = _viewControl?.ModelViewManager.GetCurrentModelView();
            var viewList = _viewControl?.GetTopModel()?.GetModelViewList();

            if (viewList == null)
                return;
            else
            {
                // Starts again from the first panel row when there is no current view, or when the
                // current one is last in the model list. Example: with 3 views and the current one
                // at index 2, 2 >= 3 - 1, so playback begins at viewItemList[0].
                if (modelView == null || viewList.IndexOf(modelView) >= (viewList.Count - 1))
                    if (viewItemList.Count > 0)
                        modelView = viewItemList[0].ModelView;
            }
            if (modelView != null)
            {
                itemID = modelView.GetID();
                CCLIAnimationCallBack pCLIAnimationCallBack = _viewControl.SAManager.GetCLIAnimationCB();
                if (pCLIAnimationCallBack != null)
                {
                    // The delegate is created once and reused, so RemovePlayEndCB later receives
                    // the same instance that was added.
                    if (_playEndCB == null)
                        _playEndCB = AnimationPlayEnd;
                    pCLIAnimationCallBack.AddPlayEndCB(_playEndCB);
                }
                // GetNextView returns null when the current view is the last one or cannot be
                // found; in that case playback jumps back to the first panel row.
                if (GetNextView() == null && viewItemList.Count > 0)
                {
                    modelView = viewItemList[0].ModelView;
                    this.itemID = modelView.GetID();
                    _viewControl.ModelViewManager.SetCurrentModelView(modelView, true);
                }
                else
                {
                    SModelView tempview = _viewControl.ModelViewManager.GetCurrentModelView();
                    // When the chosen view is already current, it is shown again by ID through
                    // ShowModelView; otherwise the manager makes it current.
                    if (tempview != null && tempview.GetID() == modelView.GetID())
                    {
                        _viewControl.ShowModelView(modelView.GetID(), true);
                    }
                    else
                        _viewControl.ModelViewManager.SetCurrentModelView(modelView, true);
                }
            }
        }

        #endregion

        #region

        /// <summary>
        /// 按钮高亮设置(可用还是不可用)，根据视图数量进行二次更改
        /// </summary> 
        public void ButtonAvailableOrNot(int count)
        {
            // Three states based on viewItemList.Count. With 0 views only button, button1 and
            // button_signPart can be enabled, and only if a top model exists. With 1 view, button2
            // to button4 are enabled as well. With 2 or more, all buttons are enabled. Every
            // disabled button is dimmed to opacity 0.5.
            if (viewItemList.Count() == 0)//视图数量为0
            {
                if (_viewControl?.GetTopModel() == null)
                {
                    button.IsEnabled = false;
                    button.Opacity = 0.5;
                    button1.IsEnabled = false;
                    button1.Opacity = 0.5;
                    button_signPart.IsEnabled = false;
                    button_signPart.Opacity = 0.5;
                }
                else
                {
                    button.IsEnabled = true;
                    button.Opacity = 1;
                    button1.IsEnabled = true;
                    button1.Opacity = 1;
                    button_signPart.IsEnabled = true;
                    button_signPart.Opacity = 1;
                }
                // With no views these buttons are disabled whether or not a model is loaded.
                button2.IsEnabled = false;
                button2.Opacity = 0.5;
                button3.IsEnabled = false;
                button3.Opacity = 0.5;
                button4.IsEnabled = false;
                button4.Opacity = 0.5;
                button5.IsEnabled = false;
                button5.Opacity = 0.5;
                button6.IsEnabled = false;
                button6.Opacity = 0.5;
                button7.IsEnabled = false;
                button7.Opacity = 0.5;
                button8.IsEnabled = false;
                button8.Opacity = 0.5;
            }
            else if (viewItemList.Count() == 1)//视图数量为1
            {
                button.IsEnabled = true;
                button.Opacity = 1;
                button1.IsEnabled = true;
                button1.Opacity = 1;
                button_signPart.IsEnabled = true;
                button_signPart.Opacity = 1;
                button2.IsEnabled = true;
                button2.Opacity = 1;
                button3.IsEnabled = true;
                button3.Opacity = 1;
                button4.IsEnabled = true;
                button4.Opacity = 1;

                // Buttons 5 to 8 stay disabled until there are at least two views.
                button5.IsEnabled = false;
                button5.Opacity = 0.5;
                button6.IsEnabled = false;
                button6.Opacity = 0.5;
                button7.IsEnabled = false;
                button7.Opacity = 0.5;
                button8.IsEnabled = false;
                button8.Opacity = 0.5;
            }
            else if (viewItemList.Count() > 1)
            {
                button.IsEnabled = true;
                button.Opacity = 1;
                button1.IsEnabled = true;
                button1.Opacity = 1;
                button_signPart.IsEnabled = true;
                button_signPart.Opacity = 1;
                button2.IsEnabled = true;
                button2.Opacity = 1;
                button3.IsEnabled = true;
                button3.Opacity = 1;
                button4.IsEnabled = true;
                button4.Opacity = 1;
                button5.IsEnabled = true;
                button5.Opacity = 1;
                button6.IsEnabled = true;
                button6.Opacity = 1;
                button7.IsEnabled = true;
                button7.Opacity = 1;
                button8.IsEnabled = true;
                button8.Opacity = 1;
            }

        }

        /// <summary>
        /// 删除放映器中某项
        /// </summary>
        public void deleteListItem(object node)
        {
            if (node == null)
                return;
            PropertyViewItem modelPropertyNodeItem = null;
            // Rows are matched by view ID, not by reference, so a different SModelView object for
            // the same view still finds its row. Every item in listView is cast to
            // PropertyViewItem.
            for (int i = 0; i < listView.Items.Count; i++)
            {
                if (((PropertyViewItem)listView.Items[i]).ModelView.GetID() == ((SModelView)node).GetID())
                {
                    modelPropertyNodeItem = (PropertyViewItem)listView.Items[i];
                    break;
                }
            }
            if (modelPropertyNodeItem == null)
                return;

            modelPropertyNodeItem.ViewImage = null;
            modelPropertyNodeItem.Name = null;
            // Removing the item from viewItemList removes the row, because that list is the
            // ItemsSource; Refresh makes the control read it again.
            viewItemList.Remove(modelPropertyNodeItem);
            listView.Items.Refresh();
            ButtonAvailableOrNot(viewItemList.Count());
        }

        /// <summary>
        /// 更新放映器中某项
        /// </summary>
        public void updateListItem(object node)
        {
            if (node == null)
                return;

            // An argument that is not an SModelView becomes null, GetViewItem returns null for it,
            // and the call ends without a change.
            PropertyViewItem modelPropertyNodeItem = GetViewItem(node as SModelView);

            if (modelPropertyNodeItem == null)
                return;
            // Only the item's ViewImage is reset; the layout update and refresh then make the row
            // re-read its bindings.
            modelPropertyNodeItem.ViewImage = null;
            listView.UpdateLayout();
            listView.Items.Refresh();
        }

        /// <summary>
        /// Linear scan of listView.Items by view ID. It returns the first match, or null for a null
        /// view or when no row matches.
        /// </summary>
        public PropertyViewItem GetViewItem(SModelView modelView)
        {
            PropertyViewItem modelPropertyNodeItem = null;
            if (modelView == null)
                return modelPropertyNodeItem;

            for (int i = 0; i < listView.Items.Count; i++)
            {
                if (((PropertyViewItem)listView.Items[i]).ModelView.GetID() == modelView.GetID())
                {
                    modelPropertyNodeItem = (PropertyViewItem)listView.Items[i];
                    break;
                }
            }
            return modelPropertyNodeItem;
        }

        /// <summary>
        /// 增加放映器某项
        /// </summary>
        public void InsertListItem(object node)
        {

            // Works on the list bound as ItemsSource, which is viewItemList once InitPhoto has
            // bound it, so it expects InitPhoto to have run.
            var viewItems = listView.ItemsSource as List<PropertyViewItem>;
            SModelView smodelView = node as SModelView;
            var smView = new PropertyViewItem(_viewControl, smodelView);
            smView.PropertyChanged += ItemPropertyChangedEventHandler;
            // The new row is appended at the end, whatever the view's position in the model list.
            viewItems.Add(smView);
            listView.ItemsSource = viewItems;
            listView.UpdateLayout();
            listView.Items.Refresh();
            var itemCount = viewItems.Count();
            ButtonAvailableOrNot(itemCount);
        }
        #endregion

        /// <summary>
        /// Returns the page listener created in the constructor.
        /// </summary>
        public PanelListener GetListener() { return _PageListener; }
        public PluginManager GetPluginManager() { return PluginManager.GetInstance(); }
        #region

        /// <summary>
        /// These two flags make the change-view and undo-restore handlers attach only once,
        /// although UpdatePanelData can run many times (the redraw button calls it).
        /// </summary>
        private bool _isRegisterChangeViewEvent = false;
        private bool _bInitEventHandler = false; //是否初始化了事件

        /// <summary>
        /// 更新视图面板数据
        /// </summary>
        public void UpdatePanelData(SViewControl viewControl)
        {
            //初始条件下，视图面板处在可操作状态
            button.IsEnabled = true;
            button1.IsEnabled = true;
            //放映控制可操作
            button4.IsEnabled = true;
            button5.IsEnabled = true;
            button6.IsEnabled = true;
            button7.IsEnabled = true;
            button8.IsEnabled = true;
            // The listener is created once, but AddListener runs on every call of this method.
            if (_listner == null)
            {
                _listner = new ViewListener(this);
                _listner.mViewPage = this;
            }
            _viewControl = viewControl;
            _viewControl.Selector.AddListener(_listner);

            _PageListener.ViewControl = _viewControl;

            // The handlers stay attached to the control passed on the first call; later calls with
            // a different control do not move them.
            if (!_isRegisterChangeViewEvent)
            {
                if (_viewControl != null)
                {
                    _viewControl.ModelViewManager.ChangeCurrentViewEvent += ChangeCurrentViewHandler;
                }
                _isRegisterChangeViewEvent = true;
            }
            if (!_bInitEventHandler)
            {
                _viewControl.UnDoManager.RestoreEvent += _PageListener.UndoRestoreEventHandler;
                _bInitEventHandler = true;
            }
            // If there is no top model, InitPhoto returns early and the buttons stay enabled as
            // set above; otherwise ButtonAvailableOrNot inside InitPhoto replaces these states.
            InitPhoto();
        }

        /// <summary>
        /// Refreshes the rows of both the old and the new current view; either may be null, and
        /// updateListItem ignores a null.
        /// </summary>
        private void ChangeCurrentViewHandler(SModelView oldCurView, SModelView newCurView)
        {
            updateListItem(oldCurView);
            updateListItem(newCurView);
        }
        #endregion

        #region 右侧按钮控制事件
        /// <summary>
        /// 视图面板创建视图函数
        /// </summary>
        private void Image_MouseLeftButtonDown_CreateView(object sender, MouseButtonEventArgs e)
        {
            // Runs the named plugin command, then marks ViewPage as selected in the layout
            // manager. The two create handlers below follow the same pattern.
            GetPluginManager().ExecuteCmd("CreateView");
            MIROVIA.SView.PluginBase.PluginManager.GetInstance().GetLayoutManager().SetSelected("ViewPage", true);
        }

        /// <summary>
        /// 视图面板创建零件视图函数
        /// </summary>
        private void Image_MouseLeftButtonDown_CreatePartView(object sender, MouseButtonEventArgs e)
        {
            GetPluginManager().ExecuteCmd("CreatePartView");
            MIROVIA.SView.PluginBase.PluginManager.GetInstance().GetLayoutManager().SetSelected("ViewPage", true);
        }

        /// <summary>
        /// 视图面板创建相机视图函数
        /// </summary>
        private void Image_MouseLeftButtonDown_CreateCameraView(object sender, MouseButtonEventArgs e)
        {
            GetPluginManager().ExecuteCmd("CreateCameraView");
            MIROVIA.SView.PluginBase.PluginManager.GetInstance().GetLayoutManager().SetSelected("ViewPage", true);
        }

        /// <summary>
        /// 视图更新函数
        /// </summary>
        private void Image_MouseLeftButtonDown_UpdateView(object sender, MouseButtonEventArgs e)
        {

            // Acts on the single SelectedItem and does nothing without a selection. The view is
            // passed under the key CurrentSModelView, the key every view command in this page
            // uses.
            PropertyViewItem curSelectedItem = GetSelectedModelItem();
            if (curSelectedItem == null) return;
            Dictionary<string, object> paraDic = new Dictionary<string, object>();
            paraDic.Add("CurrentSModelView", curSelectedItem.ModelView);
            GetPluginManager().ExecuteCmd("UpdateView", paraDic);

        }

        /// <summary>
        /// 获取当前视图项
        /// </summary>
        /// <returns></returns>
        private PropertyViewItem GetSelectedModelItem()
        {
            return listView.SelectedItem as PropertyViewItem;
        }

        /// <summary>
        /// 特殊视图更新
        /// </summary>
        private void Image_MouseLeftButtonDown_SpecialUpdateView(object sender, MouseButtonEventArgs e)
        {
            PropertyViewItem curSelectedItem = GetSelectedModelItem();
            if (curSelectedItem == null) return;
            Dictionary<string, object> paraDic = new Dictionary<string, object>();
            paraDic.Add("CurrentSModelView", curSelectedItem.ModelView);
            GetPluginManager().ExecuteCmd("UpdateSpecialView", paraDic);
        }

        /// <summary>
        /// 重绘函数
        /// </summary>
        private void Image_MouseLeftButtonDown_ReDraw(object sender, MouseButtonEventArgs e)
        { UpdatePanelData(_viewControl); }

        /// <summary>
        /// 上一视图
        /// </summary>
        private void Image_MouseLeftButtonDown_LastView(object sender, MouseButtonEventArgs e)
        {
            // Steps back one view in model order. GetLastView wraps from the first view to the
            // last; with no current view the first panel row is used.
            var modelView = _viewControl?.ModelViewManager.GetCurrentModelView();
            var viewList = _viewControl?.GetTopModel()?.GetModelViewList();

            if (viewList == null)
                return;
            else
            {
                if (modelView == null)
                {
                    if (viewItemList.Count > 0)
                        modelView = viewItemList[0].ModelView;
                }
                else
                    modelView = GetLastView();
            }
            // Covers an empty or unmatched model list, where GetLastView returns null; the first
            // panel row is used instead.
            if (modelView == null)
                modelView = viewItemList[0].ModelView;
            listView.ScrollIntoView(modelView);
            _viewControl.ModelViewManager.SetCurrentModelView(modelView, true);

        }

        /// <summary>
        /// 开始放映
        /// </summary>
        private void Image_MouseLeftButtonDown_StartView(object sender, MouseButtonEventArgs e)
        {
            // Start button for playback; the steps match PlayView. Example: with views at model
            // indexes 0 to 3 and the current one at 3, playback restarts from the first panel row.
            var modelView = _viewControl?.ModelViewManager.GetCurrentModelView();
            var viewList = _viewControl?.GetTopModel()?.GetModelViewList();

            if (viewList == null)
                return;
            else
            {
                if (modelView == null || viewList.IndexOf(modelView) >= (viewList.Count - 1))
                    if (viewItemList.Count > 0)
                        modelView = viewItemList[0].ModelView;
            }
            if (modelView != null)
            {
                itemID = modelView.GetID();
                CCLIAnimationCallBack pCLIAnimationCallBack = _viewControl.SAManager.GetCLIAnimationCB();
                if (pCLIAnimationCallBack != null)
                {
                    if (_playEndCB == null)
                        _playEndCB = AnimationPlayEnd;
                    // Each start adds the same stored delegate to the callback object.
                    pCLIAnimationCallBack.AddPlayEndCB(_playEndCB);
                }
                if (GetNextView() == null && viewItemList.Count > 0)
                {
                    modelView = viewItemList[0].ModelView;
                    this.itemID = modelView.GetID();
                    _viewControl.ModelViewManager.SetCurrentModelView(modelView, true);
                }
                else
                {
                    var tempview = _viewControl.ModelViewManager.GetCurrentModelView();
                    if (tempview != null && tempview.GetID() == modelView.GetID())
                    {
                        _viewControl.ShowModelView(modelView.GetID(), true);
                    }
                    else
                        _viewControl.ModelViewManager.SetCurrentModelView(modelView, true);
                }
            }
        }


        /// <summary>
        /// Delegate type matching AnimationPlayEnd, so BeginInvoke can pass both arguments on to
        /// UpdateView_PlayEnd.
        /// </summary>
        private delegate void PlayEnd(CLISBehaviorAction pBehaviorAction, IntPtr pInstance);

        /// <summary>
        /// 视图连续动画播放结束委托事件
        /// </summary>
        private void AnimationPlayEnd(CLISBehaviorAction pBehaviorAction, IntPtr pInstance)
        {
            // BeginInvoke queues UpdateView_PlayEnd on the list's dispatcher, so the next view is
            // chosen and set on the UI thread, whatever thread raised the callback.
            this.listView.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new PlayEnd(UpdateView_PlayEnd), pBehaviorAction, pInstance);
        }

        /// <summary>
        /// 播放结束事件
        /// </summary>
        /// <param name="pBehaviorAction"></param>
        /// <param name="pInstance"></param>
        private void UpdateView_PlayEnd(CLISBehaviorAction pBehaviorAction, IntPtr pInstance)
        {
            // Each animation end moves to the next view in model order. When there is none, the
            // callback is removed, so the sequence ends after the last view.
            SModelView modelView = GetNextView();
            if (modelView == null)
            {
                ModelViewStopView();
                return;
            }
            itemID = modelView.GetID();
            _viewControl.ModelViewManager.SetCurrentModelView(modelView, true);
        }

        /// <summary>
        /// 获取当前视图列表下的下一视图(按照表格顺序播放)
        /// </summary>
        /// <returns></returns>
        private SModelView GetNextView()
        {
            // Finds the current view's position in the model's full view list and returns the view
            // after it. It returns null when the current view is last, not found, or the list is
            // empty, and it overwrites itemID as a side effect. Example: with IDs [7, 9, 12] and
            // current 9, the index is 1 and the view with ID 12 is returned; with current 12 the
            // result is null.
            SModelView nextViewItem = null;
            var viewList = _viewControl?.GetTopModel()?.GetModelViewList();
            if (viewList == null)
                return null;

            var curView = _viewControl?.ModelViewManager.GetCurrentModelView();
            // 0 marks "no current view". The selected row is then used as the starting point, or
            // else the first model view.
            if (curView == null)
                itemID = 0;
            else
                itemID = curView.GetID();

            var total = viewList.Count;

            if (itemID == 0)
            {
                var listViewItem = listView.SelectedItem as PropertyViewItem;
                if (listViewItem != null)
                {
                    itemID = listViewItem.ModelView.GetID();
                }
                else
                {
                    if (viewList.Count > 0)
                    {
                        itemID = ((SModelView)viewList[0]).GetID();
                    }
                }
            }
            // The model list holds every view, including those InitPhoto does not list, so the
            // returned view may have no row in the panel.
            if (total > 0)
            {
                foreach (SModelView curViewItem in viewList)
                {
                    var index = viewList.IndexOf(curViewItem);
                    var viewItemID = curViewItem.GetID();
                    if (itemID == viewItemID)
                    {
                        // Both branches stop the loop at the first ID match; for the last view
                        // nextViewItem stays null.
                        if (index + 1 < total)
                            nextViewItem = (SModelView)viewList[index + 1];
                        else
                            break;//for last one
                        break;
                    }
                }
            }
            return nextViewItem;
        }

        private SModelView GetLastView()
        {
            // Counterpart of GetNextView that returns the view before the current one and wraps
            // around, so the first view yields the last. Example: with IDs [7, 9, 12], current 9
            // returns ID 7 and current 7 returns ID 12. The result is null only for a missing or
            // empty list, or when the ID is not found.
            SModelView nextViewItem = null;
            var viewList = _viewControl?.GetTopModel()?.GetModelViewList();
            if (viewList == null)
                return null;

            var curView = _viewControl?.ModelViewManager.GetCurrentModelView();
            if (curView == null)
                itemID = 0;
            else
                itemID = curView.GetID();

            var total = viewList.Count;

            if (itemID == 0)
            {
                var listViewItem = listView.SelectedItem as PropertyViewItem;
                if (listViewItem != null)
                {
                    itemID = listViewItem.ModelView.GetID();
                }
                else
                {
                    if (viewList.Count > 0)
                    {
                        itemID = ((SModelView)viewList[0]).GetID();
                    }
                }
            }
            if (total > 0)
            {
                foreach (SModelView curViewItem in viewList)
                {
                    var index = viewList.IndexOf(curViewItem);
                    var viewItemID = curViewItem.GetID();
                    if (itemID == viewItemID)
                    {
                        if (index - 1 >= 0)
                        {
                            nextViewItem = (SModelView)viewList[index - 1];
                            break;
                        }
                        else
                        {
                            nextViewItem = (SModelView)viewList[total - 1];
                            break;
                        }
                    }
                }
            }

            return nextViewItem;
        }

        /// <summary>
        /// 视图放映停止函数
        /// </summary>
        private void Image_MouseLeftButtonDown_ModelViewStopView(object sender, MouseButtonEventArgs e)
        { ModelViewStopView(); }

        private void ModelViewStopView()
        {
            // Same removal as StopView, used by the stop button and by the end of a playback
            // sequence.
            CCLIAnimationCallBack pCLIAnimationCallBack = _viewControl.SAManager.GetCLIAnimationCB();
            if (_playEndCB != null && pCLIAnimationCallBack!=null)
            {
                pCLIAnimationCallBack.RemovePlayEndCB(_playEndCB);
            }
        }

        /// <summary>
        /// 下一视图
        /// </summary>
        private void Image_MouseLeftButtonDown_NextView(object sender, MouseButtonEventArgs e)
        {
            // Moves forward one view. When there is no current view, or the current one is last,
            // it wraps to the first panel row instead of using GetNextView's null.
            var modelView = _viewControl?.ModelViewManager.GetCurrentModelView();
            var viewList = _viewControl?.GetTopModel()?.GetModelViewList();

            if (viewList == null)
                return;
            else
            {
                if (modelView == null || viewList.IndexOf(modelView) >= viewList.Count - 1)
                {
                    if (viewItemList.Count > 0)
                        modelView = viewItemList[0].ModelView;
                }
                else
                    modelView = GetNextView();
            }
            if (modelView == null)
                modelView = viewItemList[0].ModelView;
            listView.ScrollIntoView(modelView);
            _viewControl.ModelViewManager.SetCurrentModelView(modelView, true);
        }
        #endregion

        /// <summary>
        /// 插入放映器项
        /// </summary>
        public void InsertListViewItem()
        {
            // Fills listView.Items directly with Image controls, one per file in the temp
            // ViewImages folder, each 270 by 200 and stretched to fill. An empty or null
            // ReadFilePath clears the items instead.
            string sourcePath = _viewControl.ReadFilePath;
            if (sourcePath == null || sourcePath.Length == 0)
            {
                listView.Items.Clear();
                return;
            }
            string configPath = _viewControl.GetSViewDesignerTempPath() + "\\ViewImages";
            if (Directory.Exists(configPath))
            {
                string[] folderFilePaths = System.IO.Directory.GetFiles(configPath);
                foreach (string imagePath in folderFilePaths)
                {
                    ListViewItem itemView = new ListViewItem();
                    Image image = new Image();
                    // Create source.
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    // With OnLoad and Freeze, the bitmap decodes the whole stream during EndInit,
                    // so disposing the MemoryStream when the using block ends does not affect it,
                    // and the file stays unlocked because only its bytes were read.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    var imageBytes = File.ReadAllBytes(imagePath);//按图片多次作标尺报错，按字节读取

                    using (Stream stream = new MemoryStream(imageBytes))
                    {
                        bitmapImage.StreamSource = stream;
                        bitmapImage.EndInit();
                        bitmapImage.Freeze();

                        // Set the image source.
                        image.Source = bitmapImage;
                        image.Height = 200;
                        image.Width = 270;
                        image.Stretch = System.Windows.Media.Stretch.Fill;
                        listView.Items.Add(image);
                    }
                }
            }
        }

        #region 右键菜单

        /// <summary>
        /// 放映器鼠标按下事件
        /// </summary>
        private void listView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 放映器首击事件
        /// </summary>
        private void listView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records the row under the pointer and the press position; the move handler measures
            // drag distance from _startPosition. A press outside any row returns early and keeps
            // the previous capture.
            if (_draggedItemList == null) return;
            ListBoxItem clickedListViewItem = GetParentObjectEx<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (clickedListViewItem == null) return;

            _draggedItemList.Clear();
            _startPosition = e.GetPosition(sender as IInputElement);
            _draggedItemList.Add(clickedListViewItem);
        }

        /// <summary>
        /// 放映器鼠标释放事件
        /// </summary>
        private void listView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Rename by a second, separate click. The first release on a row gives a count of 1
            // and marks the row IssingleClick; a later release on that row gives a count of 2 or
            // more with the mark set, so the rename box opens. A quick double click resets both
            // values in listView_MouseDoubleClick.
            var currentSelectedItem = listView.SelectedItem as PropertyViewItem;
            modelSelectItem = currentSelectedItem;
            if (currentSelectedItem == null)
                return;
            _mouseCount += e.ClickCount;
            if (currentSelectedItem.IssingleClick == true && _mouseCount >= 2)
            {
                ReNameTreeViewItem();
            }
            currentSelectedItem.IssingleClick = true;
            // Any selected row enables button2, whatever the view count.
            button2.IsEnabled = true;
            var imagePath = currentSelectedItem.ImagePath;
        }

        /// <summary>
        /// 放映器打开事件
        /// </summary>
        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click makes the row's view current through the ChangeView command, after
            // unbinding the box dragger. It also resets the click tracking, so this click does not
            // count toward a rename.
            var doubleClickItem = listView.SelectedItem as PropertyViewItem;
            if (doubleClickItem == null)
                return;
            doubleClickItem.IssingleClick = false;
            _mouseCount = 0;
            if (doubleClickItem != null)
            {
                _viewControl.ScreenUILayerManager.UnBindBoxDragger();
                itemID = doubleClickItem.ModelView.GetID();
                SModelView modelView = doubleClickItem.ModelView;
                if (modelView != null)
                {
                    Dictionary<string, object> paraDic = new Dictionary<string, object>();
                    paraDic.Add("CurrentSModelView", modelView);
                    PluginManager.GetInstance().ExecuteCmd("ChangeView", paraDic);
                }
                MIROVIA.SView.PluginBase.PluginManager.GetInstance().GetLayoutManager().SetSelected("ViewPage", true);
            }
        }

        /// <summary>
        /// 查询层级关系函数
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Walks up the visual tree, starting with the element itself, until it reaches an
            // element whose type is exactly T (derived types do not match). It returns null if
            // there is none.
            while (source != null && source.GetType() != typeof(T))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            return source;
        }

        /// <summary>
        /// 放映器右击按下事件
        /// </summary>
        private void listView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 放映器右击释放事件
        /// </summary>
        private void listView_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Rebuilds the context menu on every right-button release; for the Viewer version type
            // the menu is not filled here.
            if (_viewControl == null)
                return;

            var curSelectedItem = listView.SelectedItem as PropertyViewItem;
            modelSelectItem = curSelectedItem;

            ListViewItem clikListViewItem = VisualUpwardSearch<ListViewItem>(e.OriginalSource as DependencyObject) as ListViewItem;

            if (_viewControl.VersionType != VersionType.Viewer)//查看器隐藏右键菜单
            {
                InsertMenuItem(clikListViewItem);
            }
        }
        /// <summary>
        /// 插入菜单项
        /// </summary>
        private void InsertMenuItem(ListViewItem listViewItem)
        {
            // Clears and rebuilds the whole menu each time. Every item shares MenuCommand and
            // passes its resource key as CommandParameter, and ControlResource looks up each
            // header by that same key.
            _contextMenu.Items.Clear();
            MenuItem unDoNameDeleteView = new MenuItem();
            unDoNameDeleteView.Header = ControlResource.FindString("UnDoName_DeleteView");
            unDoNameDeleteView.Command = this.MenuCommand;
            unDoNameDeleteView.CommandParameter = "UnDoName_DeleteView";
            unDoNameDeleteView.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/ViewCommand;component/Images/menu_delete.png", UriKind.Absolute)) };

            _contextMenu.Items.Add(unDoNameDeleteView);
            MenuItem unDoNameDeleteAllView = new MenuItem();
            unDoNameDeleteAllView.Header = ControlResource.FindString("Delete_AllView");
            unDoNameDeleteAllView.Command = this.MenuCommand;
            unDoNameDeleteAllView.CommandParameter = "Delete_AllView";
            _contextMenu.Items.Add(unDoNameDeleteAllView);
            Separator itemSeparatorTop = new Separator();
            _contextMenu.Items.Add(itemSeparatorTop);
            MenuItem unDoNameReNameView = new MenuItem();
            unDoNameReNameView.Header = ControlResource.FindString("UnDoName_ReNameView");
            unDoNameReNameView.Command = this.MenuCommand;
            // InputGestureText only shows F2 in the menu; the key itself is handled in
            // listView_KeyDown.
            unDoNameReNameView.InputGestureText = "F2";
            unDoNameReNameView.CommandParameter = "UnDoName_ReNameView";
            unDoNameReNameView.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/ViewCommand;component/Images/menu_rename.png", UriKind.Absolute)) };
            _contextMenu.Items.Add(unDoNameReNameView);

            Separator itemSeparatorMiddle = new Separator();
            _contextMenu.Items.Add(itemSeparatorMiddle);

            MenuItem unDoNameEditView = new MenuItem();
            unDoNameEditView.Header = ControlResource.FindString("UnDoName_EditView");
            unDoNameEditView.Command = this.MenuCommand;
            unDoNameEditView.CommandParameter = "UnDoName_EditView";
            _contextMenu.Items.Add(unDoNameEditView);
            MenuItem specialPartUpdateView = new MenuItem();
            specialPartUpdateView.Header = ControlResource.FindString("SpecialPart_UpdateView");
            specialPartUpdateView.Command = this.MenuCommand;
            specialPartUpdateView.CommandParameter = "SpecialPart_UpdateView";
            _contextMenu.Items.Add(specialPartUpdateView);
            MenuItem unDoNameInitView = new MenuItem();
            unDoNameInitView.Header = ControlResource.FindString("SetInitView");
            unDoNameInitView.Command = this.MenuCommand;
            unDoNameInitView.CommandParameter = "SetInitView";
            _contextMenu.Items.Add(unDoNameInitView);

            _contextMenu.Items.Add(new Separator());
            // These six entries differ only in their key, so they are built in a loop; the array
            // order is the menu order.
            foreach (string commandName in new string[] { "Create_ViewLink", "FullHDResolutionJpeg",
                "AnimationPaneMenu_PlayCurProcess", "AnimationPaneMenu_PlayFromCurProcess",
                "AnimationPaneMenu_PlayCurStep", "AnimationPaneMenu_PlayFromCurStep" })
            {
                MenuItem item = new MenuItem();
                item.Header = ControlResource.FindString(commandName);
                item.Command = this.MenuCommand;
                item.CommandParameter = commandName;
                _contextMenu.Items.Add(item);
            }
        }

        /// <summary>
        /// Returns the first realized row whose PropertyViewItem has IsSelected true. Rows that are
        /// not generated return null from ContainerFromIndex and are skipped, and firstSelectedItem
        /// is left unchanged when no row is found.
        /// </summary>
        private void GetFirstSelectedItem(ItemsControl node, ref ListBoxItem firstSelectedItem)
        {
            if (node == null) return;
            for (int i = 0; i < node.Items.Count; i++)
            {
                ListBoxItem listViewItem = (ListBoxItem)node.ItemContainerGenerator.ContainerFromIndex(i);
                if (listViewItem != null)
                {
                    PropertyViewItem modelPropertyNodeItem = listViewItem.DataContext as PropertyViewItem;
                    if (modelPropertyNodeItem != null)
                    {
                        if (modelPropertyNodeItem.IsSelected == true)
                        {
                            firstSelectedItem = listViewItem;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 右键菜单_重命名函数
        /// </summary>
        public void ReNameTreeViewItem()
        {
            string curViewName = modelSelectItem?.Name;
            ListBoxItem firstSelectedItem = null;
            // Starts in-place editing on the first selected row by swapping its TextBlock for its
            // TextBox. RenameTextBox_LostFous commits the edit; it is attached here and detached
            // there. A missing row, item, box or label ends the call with no change.
            GetFirstSelectedItem(listView, ref firstSelectedItem);
            if (firstSelectedItem == null) return;
            PropertyViewItem firstSelectedViewItem = firstSelectedItem.DataContext as PropertyViewItem;
            if (firstSelectedViewItem == null)
                return;
            TextBox nameTextBox = this.FindVisualChild<TextBox>(firstSelectedItem);
            if (nameTextBox == null)
                return;
            TextBlock textBlock = this.FindVisualChild<TextBlock>(firstSelectedItem);
            if (textBlock == null)
                return;

            nameTextBox.LostFocus += new RoutedEventHandler(RenameTextBox_LostFous);
            nameTextBox.Text = textBlock.Text;
            // The box is given at least the label's width, so it is not narrower than the text it
            // replaces.
            nameTextBox.MinWidth = textBlock.ActualWidth;
            Thickness thick = nameTextBox.Margin;
            nameTextBox.Margin = thick;
            nameTextBox.Visibility = Visibility.Visible;
            textBlock.Visibility = Visibility.Collapsed;

            // Focus plus SelectAll lets typing replace the whole old name at once.
            nameTextBox.Focus();
            nameTextBox.SelectAll();
        }

        /// <summary>
        /// 查找同类子对象
        /// </summary>
        /// <typeparam name="childItem"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            // Depth-first search: each child is tested, then its subtree, before the next sibling,
            // and the first match in that order is returned. The rename code relies on the first
            // TextBox and TextBlock found in a row being the name box and the name label.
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
                    if (childOfChild != null) return childOfChild;
                }
            }
            return null;
        }

        #endregion
        /// <summary>
        /// 右键菜单_重命名文本框失去焦点事件
        /// </summary>
        private void RenameTextBox_LostFous(object sender, RoutedEventArgs e)
        {
            // Commits an inline rename: hides the box, shows the label with the new text, and
            // sends RenameView with the selected row's view and the typed name. It also runs for
            // the Return key, with the focused element as the event source. With an empty list
            // nothing is done.
            if (viewItemList.Count <= 0)
            {
                return;
            }
            // The row is found from the element that raised the event, so the box and label come
            // from the row being edited.
            ListBoxItem listBoxItem = GetParentObjectEx<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (listBoxItem == null) return;
            string nameText = null;
            TextBox nameTextBox = this.FindVisualChild<TextBox>(listBoxItem);
            if (null != nameTextBox)
            {
                nameText = nameTextBox.Text;
                nameTextBox.Visibility = Visibility.Collapsed;
            }
            else
                return;

            var textBlock = this.FindVisualChild<TextBlock>(listBoxItem);
            if (textBlock == null)
                return;
            textBlock.Visibility = Visibility.Visible;
            textBlock.Text = nameText;

            var selectedItem = listView.SelectedItem as PropertyViewItem;

            Dictionary<string, object> paraDic = new Dictionary<string, object>();
            paraDic.Add("CurrentSModelView", selectedItem.ModelView);
            paraDic.Add("Name", nameText);
            PluginManager.GetInstance().ExecuteCmd("RenameView", paraDic);
            MIROVIA.SView.PluginBase.PluginManager.GetInstance().GetLayoutManager().SetSelected("ViewPage", true);

            // Removing with a new delegate instance works, because delegates compare equal by
            // target and method.
            nameTextBox.LostFocus -= new RoutedEventHandler(RenameTextBox_LostFous);
            isRenameNow = false;

            // Resets the click tracking so the next click on this row does not reopen the rename
            // box at once.
            selectedItem.IssingleClick = false;
            _mouseCount = 0;
        }

        /// <summary>
        /// 获得父级DependencyObject
        /// </summary>
        private ListBoxItem GetParentObjectEx<ListBoxItem>(DependencyObject obj) where ListBoxItem : FrameworkElement
        {
            // The type parameter is named ListBoxItem and hides the WPF type inside this method,
            // so the test below checks against the type argument. The search starts at the parent,
            // never the element itself, and returns the nearest ancestor of that type (derived
            // types match), or null.
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                if (parent is ListBoxItem)
                    return (ListBoxItem)parent;

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        #region 视图拖拽排序

        /// <summary>
        /// Press position relative to the list, set on left mouse down and compared on each mouse
        /// move.
        /// </summary>
        private Point _startPosition;
        ///<summary>
        /// MouseMove触发拖拽事件
        ///<param name="sender"></param>
        /// <param name="e"></param>
        /// </summary>
        private void listView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only while the left button is held, a row was captured on press, and
            // the pointer has moved past the system drag threshold on either axis. Example: with a
            // 4 px threshold, a move from (10,10) to (16,11) is 6 px horizontally and starts the
            // drag.
            if (isRenameNow)
                return;
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (_draggedItemList == null || _draggedItemList.Count <= 0) return;
                Point currentPosition = e.GetPosition(sender as IInputElement);
                if (Math.Abs(currentPosition.X - _startPosition.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(currentPosition.Y - _startPosition.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    if (listView.SelectedItem is PropertyViewItem)
                    {
                        DataObject dragData = new DataObject();
                        dragData.SetData("draggedItems", _draggedItemList);
                        try
                        {
                            // DoDragDrop returns only when the drag ends, so the captured list is
                            // cleared after listView_Drop has already read it.
                            DragDrop.DoDragDrop(listView, dragData, DragDropEffects.Move);
                        }
                        catch
                        {

                        }
                    }
                    _draggedItemList.Clear();
                    Mouse.OverrideCursor = null;
                }
            }

        }

        /// <summary>
        /// 拖拽进入事件
        /// </summary> 
        private void listView_DragEnter(object sender, DragEventArgs e)
        { e.Effects = e.AllowedEffects; }

        /// <summary>
        /// 放下事件
        /// </summary>
        private void listView_Drop(object sender, DragEventArgs e)
        {
            // Hit-tests the drop point to find the target row. If the point falls between rows, it
            // tries again 50 px to the right. With no target after the retry, the dragged rows
            // move to the end.
            Point pt = e.GetPosition(listView);
            HitTestResult result = VisualTreeHelper.HitTest(listView, pt);
            if (result == null)
                return;

            ListBoxItem listViewItem = GetParentObjectEx<ListBoxItem>(result.VisualHit);
            if (listViewItem == null)
            {
                pt.X = pt.X + 50;
                result = VisualTreeHelper.HitTest(listView, pt);
                if (result == null)
                    return;
                listViewItem = GetParentObjectEx<ListBoxItem>(result.VisualHit);
            }
            var sourceItems = e.Data.GetData("draggedItems") as List<ListBoxItem>;
            if (sourceItems == null) return;
            DragDropItems(ref sourceItems, listViewItem);
        }

        private void DragDropItems(ref List<ListBoxItem> sourceItems, ListBoxItem targetItem)
        {
            // Moves each dragged view in ModelViewManager relative to the target view, then
            // mirrors the move in the bound list: the row is removed and reinserted at the
            // target's index, which pushes the target down; with no target it goes to the end. A
            // negative index from Move leaves the row where it was. After each move the moved view
            // becomes the target for the next, so several rows keep their order.
            if (sourceItems == null || sourceItems.Count <= 0)
                return;
            SModelView parent = null;
            if (targetItem != null)
            {
                // The target's Content is its bound PropertyViewItem; a row with other content
                // cancels the drop.
                var targetModelItem = targetItem.Content as PropertyViewItem;
                if (targetModelItem == null)
                    return;
                parent = targetModelItem.ModelView;
                if (parent == null)
                    return;
            }
            List<SModel> modelList = new List<SModel>();
            for (int i = 0; i < sourceItems.Count; i++)
            {
                ListBoxItem sourceItem = sourceItems[i];
                if (sourceItem != null)
                {
                    var modelItem = sourceItem.DataContext as PropertyViewItem;
                    if (modelItem != null && modelItem.ModelView != null)
                    {
                        var nIndex = _viewControl.ModelViewManager.Move(modelItem.ModelView, parent);
                        if (nIndex >= 0)
                        {
                            (listView.ItemsSource as List<PropertyViewItem>).Remove(modelItem);
                            if (parent != null)
                            {
                                // The index is looked up after the removal, so the moved row takes
                                // the target's place. Example: with rows A, B, C, D and D dropped
                                // on B, removing D leaves A, B, C; B is at index 1, so D is
                                // inserted there, giving A, D, B, C.
                                for (int j = 0; j < viewItemList.Count; j++)
                                {
                                    if (viewItemList[j].ModelView.GetID() == parent.GetID())
                                    {
                                        nIndex = j;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                nIndex = viewItemList.Count;
                            }

                            (listView.ItemsSource as List<PropertyViewItem>).Insert(nIndex, modelItem);
                            parent = modelItem.ModelView;
                        }
                    }
                }
            }
            listView.Items.Refresh();
        }
        #endregion

        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            // Return commits a rename by running the lost-focus handler with this key event, F2
            // opens one, and Delete sends every selected view to DeleteView in one command.
            if (e.Key == Key.Return)
            {
                RenameTextBox_LostFous(sender, e);
                return;
            }
            else if (e.Key == Key.F2)
            {
                ReNameTreeViewItem();
                return;
            }
            else if (e.Key == Key.Delete)
            {
                var selectedItems = listView.SelectedItems.OfType<PropertyViewItem>().ToList();
                var SModelViewList = new List<SModelView>();
                for (int i = 0; i < selectedItems.Count; i++)
                {
                    PropertyViewItem modelItem = selectedItems[i];
                    if (modelItem != null && modelItem.ModelView != null)
                        SModelViewList.Add(modelItem.ModelView);
                }
                if (SModelViewList.Count > 0)
                {
                    var paraDic = new Dictionary<string, object>();
                    paraDic.Add("SModelViewList", SModelViewList);
                    GetPluginManager().ExecuteCmd("DeleteView", paraDic);
                }

                MIROVIA.SView.PluginBase.PluginManager.GetInstance().GetLayoutManager().SetSelected("ViewPage", true);
            }
        }

        private void ItemPropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only IsSelected changes are forwarded. The sender is a PropertyViewItem, because
            // only those items subscribe, in InitPhoto and InsertListItem.
            if (e.PropertyName == "IsSelected")
            {
                if (SelectedModelViewEvent != null)
                {
                    PropertyViewItem viewitem = sender as PropertyViewItem;
                    SelectedModelViewEvent(viewitem.ModelView, viewitem.IsSelected);
                }
            }
        }

        #region 右侧菜单命令
        /// <summary>
        /// Nested so it can reach the page's private list, rename flag and selection helper.
        /// ExcuteCmd receives the keys that InsertMenuItem sets as CommandParameter.
        /// </summary>
        private class ViewContextMenuManager : ContextMenuManager
        {
            private ViewPage _pViewPage;
            public ViewContextMenuManager(ViewPage pViewPage)
            {
                _pViewPage = pViewPage;
            }

            protected override void ExcuteCmd(string commandName)
            {
                // Each menu key is mapped to a plugin command; any other key does nothing.
                if (_pViewPage == null) return;
                if (commandName == "UnDoName_DeleteView")
                {
                    // Deletes only the selected rows, in a single DeleteView command.
                    var selectedItems = _pViewPage.listView.SelectedItems.OfType<PropertyViewItem>().ToList();
                    var SModelViewList = new List<SModelView>();
                    for(int i=0;i<selectedItems.Count;i++)
                    {
                        PropertyViewItem modelItem = selectedItems[i];
                        if (modelItem != null && modelItem.ModelView!=null)
                            SModelViewList.Add(modelItem.ModelView);
                    }
                    if (SModelViewList.Count > 0)
                    {
                        var paraDic = new Dictionary<string, object>();
                        paraDic.Add("SModelViewList", SModelViewList);
                        GetPluginManager().ExecuteCmd("DeleteView", paraDic);
                    }

                    MIROVIA.SView.PluginBase.PluginManager.GetInstance().GetLayoutManager().SetSelected("ViewPage", true);
                }
                else if (commandName == "UnDoName_ReNameView")
                {
                    // The flag blocks drag starts while the name box is open;
                    // RenameTextBox_LostFous clears it.
                    _pViewPage.isRenameNow = true;
                    _pViewPage.ReNameTreeViewItem();
                }
                else if (commandName == "UnDoName_EditView") /*编辑*/
                {
                    PropertyViewItem curSelectedItem = _pViewPage.GetSelectedModelItem();
                    if (curSelectedItem == null) return;
                    Dictionary<string, object> paraDic = new Dictionary<string, object>();
                    paraDic.Add("CurrentSModelView", curSelectedItem.ModelView);
                    GetPluginManager().ExecuteCmd("UpdateView", paraDic);
                }
                else if (commandName == "SpecialPart_UpdateView")
                {
                    PropertyViewItem curSelectedItem = _pViewPage.GetSelectedModelItem();
                    if (curSelectedItem == null) return;
                    Dictionary<string, object> paraDic = new Dictionary<string, object>();
                    paraDic.Add("CurrentSModelView", curSelectedItem.ModelView);
                    GetPluginManager().ExecuteCmd("UpdateSpecialView", paraDic);
                }
                else if (commandName == "SetInitView")
                {
                    PropertyViewItem curSelectedItem = _pViewPage.GetSelectedModelItem();
                    if (curSelectedItem == null) return;
                    Dictionary<string, object> paraDic = new Dictionary<string, object>();
                    paraDic.Add("CurrentSModelView", curSelectedItem.ModelView);
                    GetPluginManager().ExecuteCmd("SetDefaultView", paraDic);
                }
                else if (commandName == "Delete_AllView")
                {
                    // Collects every row in the list, not only the selected ones, and sends them
                    // all in one DeleteView command.
                    var itemcount = _pViewPage.listView.Items.Count;
                    var SModelViewList = new List<SModelView>();
                    for (int i = 0; i < itemcount; i++)
                    {
                        var item = _pViewPage.listView.Items[i] as PropertyViewItem;
                        if (item != null && item.ModelView != null)
                            SModelViewList.Add(item.ModelView);
                    }

                    if (SModelViewList.Count > 0)
                    {
                        var paraDic = new Dictionary<string, object>();
                        paraDic.Add("SModelViewList", SModelViewList);
                        GetPluginManager().ExecuteCmd("DeleteView", paraDic);
                    }

                    MIROVIA.SView.PluginBase.PluginManager.GetInstance().GetLayoutManager().SetSelected("ViewPage", true);
                }
                else if (commandName == "Create_ViewLink")
                {
                    PropertyViewItem curSelectedItem = _pViewPage.GetSelectedModelItem();
                    Dictionary<string, object> paraDic = new Dictionary<string, object>();
                    paraDic.Add("CurrentSModelView", curSelectedItem.ModelView);
                    PluginManager pluginMgr = GetPluginManager();
                    GetPluginManager().ExecuteCmd("ShowLinkModels", paraDic);
                }
                else if (commandName == "AnimationPaneMenu_PlayCurProcess")
                {
                    // The four animation entries differ only in the PlayMode number passed to the
                    // Play command; none of them passes a view.
                    GetPluginManager().ExecuteCmd("Play", new Dictionary<string, object>() { { "PlayMode", 2 } });
                }
                else if (commandName == "AnimationPaneMenu_PlayFromCurProcess")
                {
                    GetPluginManager().ExecuteCmd("Play", new Dictionary<string, object>() { { "PlayMode", 3 } });
                }
                else if (commandName == "AnimationPaneMenu_PlayCurStep")
                {
                    GetPluginManager().ExecuteCmd("Play", new Dictionary<string, object>() { { "PlayMode", 4 } });
                }
                else if (commandName == "AnimationPaneMenu_PlayFromCurStep")
                {
                    GetPluginManager().ExecuteCmd("Play", new Dictionary<string, object>() { { "PlayMode", 5 } });
                }
                else if (commandName == "FullHDResolutionJpeg")
                {
                    PropertyViewItem curSelectedItem = _pViewPage.GetSelectedModelItem();
                    Dictionary<string, object> paraDic = new Dictionary<string, object>();
                    paraDic.Add("CurrentSModelView", curSelectedItem.ModelView);

                    GetPluginManager().ExecuteCmd("FullHDResolutioinView", paraDic);
                }
            }
        }
        #endregion
    }

}
