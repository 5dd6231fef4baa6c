using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using M3DCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Native;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.ControlData;
using MIROVIA.SView.PluginBase;
using MIROVIA.SViewDesigner.Frame;
using MIROVIA.SViewDesigner.Frame.Net;
using SyriNex;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using Color = SyriNex.Color;
using MIROVIA.SView.License;

namespace MIROVIA.SViewDesigner
{
    /// <summary>
    /// 设计器主界面：Ribbon菜单、停靠面板和三维视图。启动时读取选项、插件命令、菜单和面板配置，
    /// 各功能通过视图控件、它的管理器和按名称执行的插件命令完成。
    /// </summary>
    public partial class SViewDesignerFrame : UserControl
    {
        #region 成员变量

        /// <summary>
        /// 插件管理
        /// </summary>
        public PluginManager pluginManager = null;

        /// <summary>
        /// 菜单命令的执行
        /// </summary>
        private SViewCommandManager commandManager = null;

        /// <summary>
        /// 面板布局的保存与载入
        /// </summary>
        private DockPaneControl dockPaneControl = null;

        /// <summary>
        /// 三维视图的右键菜单
        /// </summary>
        private ContextMenu contextMenu = new ContextMenu();

        /// <summary>
        /// 网络文件下载
        /// </summary>
        private DownLoadManager downLoadManager = null;

        /// <summary>
        /// 显示/隐藏面板的菜单项与面板Id
        /// </summary>
        private Dictionary<ControlData, string> mapControl2Pane = new Dictionary<ControlData, string>();

        /// <summary>
        /// 隐藏的面板页原来所在的面板
        /// </summary>
        private Dictionary<LayoutAnchorable, LayoutAnchorablePane> mapHidden2Pane = new Dictionary<LayoutAnchorable, LayoutAnchorablePane>();

        /// <summary>
        /// 全屏前窗口的样式
        /// </summary>
        private WindowStyle windowStyle = WindowStyle.SingleBorderWindow;
        private WindowState windowState = WindowState.Normal;
        private bool isFullScreen = false;

        /// <summary>
        /// 三维视图所在面板页的Id
        /// </summary>
        private const string ViewContentId = "SViewControl";

        /// <summary>
        /// 全屏状态改变
        /// </summary>
        public event FullScreenDelegate FullScreenEvent;

        #endregion

        #region 属性

        /// <summary>
        /// 菜单命令：命令参数为命令名
        /// </summary>
        public ICommand MenuCommand { get; set; }

        /// <summary>
        /// 停靠面板管理
        /// </summary>
        public DockingManager DockManager
        {
            get { return dockManager; }
        }

        /// <summary>
        /// 三维视图所在的布局，进度条等加在其中
        /// </summary>
        public Grid SViewLayout
        {
            get { return sviewLayout; }
        }

        #endregion

        public SViewDesignerFrame()
        {
            InitializeComponent();

            InitFrame();
        }

        #region 初始化

        /// <summary>
        /// 启动：选项、插件命令、语言、菜单、面板、右键菜单
        /// </summary>
        private void InitFrame()
        {
            //选项
            SViewDesignerParameters.LoadStaticParameters(SViewDesignerConfig.OptionFile);
            viewControl.IsDesigner = true;

            //插件和命令
            pluginManager = PluginManager.GetInstance();
            pluginManager.sCommandManager = viewControl.GetCommandManager();
            commandManager = new SViewCommandManager(this);
            //授权：版本只在授权通过时取授权中的版本
            SingleLicenseManager licenseManager = SingleLicenseManager.GetInstance();
            if (licenseManager.CheckLicense())
            {
                viewControl.VersionType = licenseManager.SViewVersion;
            }
            SViewDesignerConfig.LoadCommandAndMenuConfig(pluginManager, viewControl.VersionType);

            //语言
            ChangeLanguage();

            //菜单
            InitRibbon();
            PluginToolBar.MainRibbonMenu = ribbon;
            pluginManager.LoadRecentDocument(ribbon);

            //面板
            SViewDesignerConfig.LoadPaneConfig(pluginManager);
            InitDockPane(pluginManager.paneData);
            LayoutManager layoutManager = pluginManager.GetLayoutManager();
            layoutManager.DockLayoutRoot = dockManager.Layout;
            layoutManager.currentSViewControl = viewControl;
            layoutManager.InsertPane(pluginManager.initPaneList);
            layoutManager.InitPaneData();
            dockPaneControl = new DockPaneControl(this);
            dockPaneControl.LoadLayout();
            //载入的布局替换了布局根
            layoutManager.DockLayoutRoot = dockManager.Layout;
            Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;

            //右键菜单
            contextMenu.LoadContextMenu();
            viewControl.RightMouseDownEvent += ViewControl_RightMouseDown;

            viewControl.FullScreenEvent += SetFullScreen;
            PluginProcessBar.ProcessChanged += ProcessBar_ProcessChanged;
            OcxHelper.SetSViewDesignerFrame(this);
            downLoadManager = new DownLoadManager(this);
        }

        /// <summary>
        /// 插件进度条改变：在状态栏显示说明和进度
        /// </summary>
        private void ProcessBar_ProcessChanged(PluginProcessBar processBar)
        {
            processDescription.Text = processBar.Description;
            processProgress.Value = processBar.ProcessValue;
            processProgress.Visibility = processBar.IsShowing ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 程序退出时保存面板布局
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            if (dockPaneControl != null)
            {
                dockPaneControl.SaveLayout();
            }
        }

        /// <summary>
        /// 切换语言：SViewBase的基础资源、设计器的资源、各插件的资源
        /// </summary>
        public void ChangeLanguage()
        {
            int iLanguage = SViewDesignerParameters.strLanguage;
            SViewParameters.ChangeLanguage(iLanguage);

            string strResourceName = iLanguage == 0 ? "zh_CN" : "en_US";
            try
            {
                ResourceDictionary languageDictionary = Application.LoadComponent(
                    new Uri("/SViewDesigner;component/lang/" + strResourceName + ".xaml", UriKind.Relative)) as ResourceDictionary;
                if (languageDictionary != null && Application.Current != null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(languageDictionary);
                }
            }
            catch (Exception)
            {
            }

            pluginManager.ChangeLanguage();
        }

        #endregion

        #region Ribbon菜单

        /// <summary>
        /// 按菜单配置生成应用程序菜单、选项卡和快速访问工具栏
        /// </summary>
        private void InitRibbon()
        {
            RibbonApplicationMenu applicationMenu = new RibbonApplicationMenu();
            foreach (LocalApplication application in pluginManager.applicationList)
            {
                if (application.ChildMenuItem.Count > 0)
                {
                    foreach (LocalApplication child in application.ChildMenuItem)
                    {
                        applicationMenu.Items.Add(CreateApplicationMenuItem(child));
                    }
                }
                else
                {
                    applicationMenu.Items.Add(CreateApplicationMenuItem(application));
                }
            }
            ribbon.ApplicationMenu = applicationMenu;

            foreach (LocalControl tabControl in pluginManager.controlList)
            {
                RibbonTab tab = new RibbonTab();
                tab.Header = ControlResource.FindString(tabControl.label);
                tab.IsEnabled = tabControl.IsEnabled;
                SetControlName(tab, tabControl.name);
                foreach (LocalControl groupControl in tabControl.subControlList)
                {
                    RibbonGroup group = new RibbonGroup();
                    group.Header = ControlResource.FindString(groupControl.label);
                    SetControlName(group, groupControl.name);
                    foreach (LocalControl itemControl in groupControl.subControlList)
                    {
                        group.Items.Add(CreateRibbonControl(itemControl));
                    }
                    tab.Items.Add(group);
                }
                ribbon.Items.Add(tab);
            }

            RibbonQuickAccessToolBar quickAccessToolBar = new RibbonQuickAccessToolBar();
            foreach (LocalControl quickControl in pluginManager.qucikAccessControlList)
            {
                foreach (LocalControl itemControl in quickControl.subControlList)
                {
                    quickAccessToolBar.Items.Add(CreateRibbonControl(itemControl));
                }
            }
            ribbon.QuickAccessToolBar = quickAccessToolBar;
        }

        private RibbonApplicationMenuItem CreateApplicationMenuItem(LocalApplication application)
        {
            RibbonApplicationMenuItem menuItem = new RibbonApplicationMenuItem();
            MenuItemData data = new MenuItemData
            {
                Label = ControlResource.FindString(application.label),
                SmallImage = GetImageUri(application.SmallImage),
                CommandName = application.Command
            };
            menuItem.Header = data.Label;
            menuItem.ImageSource = GetImage(data.SmallImage);
            menuItem.IsEnabled = application.IsEnabled;
            menuItem.DataContext = data;
            SetControlName(menuItem, application.name);
            if (!string.IsNullOrEmpty(application.Command))
            {
                menuItem.Command = commandManager.GetControlCommander(application.Command);
                menuItem.CommandParameter = data;
            }
            foreach (LocalApplication child in application.ChildMenuItem)
            {
                menuItem.Items.Add(CreateApplicationMenuItem(child));
            }
            return menuItem;
        }

        /// <summary>
        /// 按类型生成一个菜单控件，点击时执行配置的命令
        /// </summary>
        private Control CreateRibbonControl(LocalControl localControl)
        {
            ControlData data;
            if (localControl.type == "MenuItem" || localControl.type == "ToggleButton")
            {
                data = new MenuItemData();
            }
            else
            {
                data = new ButtonData();
            }
            data.Label = ControlResource.FindString(localControl.label);
            data.SmallImage = GetImageUri(localControl.SmallImage);
            data.CommandName = localControl.Command;
            if (localControl.Command == "ShowOrHidePane")
            {
                mapControl2Pane[data] = localControl.CommandParameter;
            }

            Control control;
            switch (localControl.type)
            {
                case "Separator":
                    return new RibbonSeparator();
                case "Slider":
                    Slider slider = new Slider { Minimum = 0, Maximum = 255, Width = 100, ToolTip = data.Label };
                    //用户拖动滑块时执行命令，命令中设置的值不再执行
                    slider.ValueChanged += (sender, e) =>
                    {
                        if (slider.IsMouseOver || slider.IsKeyboardFocusWithin)
                        {
                            commandManager.ExecuteSliderCmd(data, slider.Value);
                        }
                    };
                    control = slider;
                    break;
                case "ToggleButton":
                    control = new RibbonToggleButton
                    {
                        Label = data.Label,
                        IsChecked = localControl.IsChecked,
                        SmallImageSource = GetImage(data.SmallImage),
                        LargeImageSource = GetImage(GetImageUri(localControl.LargeImage))
                    };
                    break;
                case "MenuItem":
                    control = new RibbonMenuItem
                    {
                        Header = data.Label,
                        IsCheckable = localControl.IsCheckable,
                        IsChecked = localControl.IsChecked,
                        ImageSource = GetImage(data.SmallImage)
                    };
                    break;
                case "SplitButton":
                    RibbonSplitButton splitButton = new RibbonSplitButton
                    {
                        Label = data.Label,
                        SmallImageSource = GetImage(data.SmallImage),
                        LargeImageSource = GetImage(GetImageUri(localControl.LargeImage))
                    };
                    if (localControl.subControlList.Count == 0)
                    {
                        //没有子项的分割按钮下拉一个画廊（如印章库），命令参数为画廊数据，插件工具栏填充并读取选中项
                        GalleryData<object> galleryData = new GalleryData<object>();
                        galleryData.CategoryDataCollection.Add(new GalleryCategoryData<object>());
                        RibbonGallery gallery = new RibbonGallery { DataContext = galleryData };
                        gallery.Items.Add(new RibbonGalleryCategory { ItemsSource = galleryData.CategoryDataCollection[0].GalleryItemDataCollection, ItemTemplate = (DataTemplate)FindResource("SealItemTemplate") });
                        gallery.SelectionChanged += (sender, e) =>
                        {
                            galleryData.SelectedItem = gallery.SelectedItem;
                            commandManager.ExcuteCmd(data);
                        };
                        splitButton.Items.Add(gallery);
                        splitButton.CommandParameter = galleryData;
                        splitButton.Click += (sender, e) => commandManager.ExcuteCmd(data);
                    }
                    control = splitButton;
                    break;
                case "MenuButton":
                    control = new RibbonMenuButton
                    {
                        Label = data.Label,
                        SmallImageSource = GetImage(data.SmallImage),
                        LargeImageSource = GetImage(GetImageUri(localControl.LargeImage))
                    };
                    break;
                default:
                    control = new RibbonButton
                    {
                        Label = data.Label,
                        SmallImageSource = GetImage(data.SmallImage),
                        LargeImageSource = GetImage(GetImageUri(localControl.LargeImage))
                    };
                    break;
            }

            control.DataContext = data;
            control.IsEnabled = localControl.IsEnabled;
            control.Visibility = localControl.IsVisible ? Visibility.Visible : Visibility.Collapsed;
            if (!string.IsNullOrEmpty(localControl.tooltip))
            {
                control.ToolTip = ControlResource.FindString(localControl.tooltip);
            }
            if (localControl.width > 0)
            {
                control.Width = localControl.width;
            }
            if (localControl.height > 0)
            {
                control.Height = localControl.height;
            }
            SetControlName(control, localControl.name);

            if (!string.IsNullOrEmpty(localControl.Command))
            {
                ICommand command = commandManager.GetControlCommander(localControl.Command);
                if (control is RibbonButton)
                {
                    ((RibbonButton)control).Command = command;
                    ((RibbonButton)control).CommandParameter = data;
                }
                else if (control is RibbonToggleButton)
                {
                    ((RibbonToggleButton)control).Command = command;
                    ((RibbonToggleButton)control).CommandParameter = data;
                }
                else if (control is RibbonSplitButton && ((RibbonSplitButton)control).CommandParameter == null)
                {
                    ((RibbonSplitButton)control).Command = command;
                    ((RibbonSplitButton)control).CommandParameter = data;
                }
                else if (control is RibbonMenuItem)
                {
                    ((RibbonMenuItem)control).Command = command;
                    ((RibbonMenuItem)control).CommandParameter = data;
                }
            }

            ItemsControl itemsControl = control as ItemsControl;
            if (itemsControl != null)
            {
                foreach (LocalControl subControl in localControl.subControlList)
                {
                    itemsControl.Items.Add(CreateRibbonControl(subControl));
                }
            }

            return control;
        }

        /// <summary>
        /// 菜单控件的名称：插件工具栏按名称查找（FindName）
        /// </summary>
        private void SetControlName(FrameworkElement element, string name)
        {
            if (string.IsNullOrEmpty(name) || !Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$"))
            {
                return;
            }
            element.Name = name;
            if (FindName(name) == null)
            {
                RegisterName(name, element);
            }
        }

        private Uri GetImageUri(string strImage)
        {
            if (string.IsNullOrEmpty(strImage))
            {
                return null;
            }
            return new Uri(strImage, UriKind.RelativeOrAbsolute);
        }

        private ImageSource GetImage(Uri uri)
        {
            if (uri == null)
            {
                return null;
            }
            try
            {
                if (!uri.IsAbsoluteUri)
                {
                    uri = new Uri("pack://application:,,," + uri.OriginalString, UriKind.Absolute);
                }
                return new BitmapImage(uri);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 显示或隐藏菜单项对应的面板页
        /// </summary>
        public void SetLayoutPaneVisiblity(ControlData data)
        {
            string paneId;
            if (data == null || !mapControl2Pane.TryGetValue(data, out paneId))
            {
                return;
            }

            LayoutRoot root = dockManager.Layout;
            LayoutAnchorable anchorable = root.Descendents().OfType<LayoutAnchorable>().FirstOrDefault(a => a.ContentId == paneId);
            if (anchorable != null)
            {
                LayoutAnchorablePane pane = anchorable.Parent as LayoutAnchorablePane;
                if (pane != null)
                {
                    pane.Children.Remove(anchorable);
                    mapHidden2Pane[anchorable] = pane;
                }
                root.Hidden.Add(anchorable);
                return;
            }

            anchorable = root.Hidden.FirstOrDefault(a => a.ContentId == paneId);
            if (anchorable != null)
            {
                LayoutAnchorablePane pane = null;
                mapHidden2Pane.TryGetValue(anchorable, out pane);
                if (pane == null)
                {
                    pane = root.Descendents().OfType<LayoutAnchorablePane>().FirstOrDefault(p => !p.Children.Any(a => a.ContentId == ViewContentId));
                }
                if (pane != null)
                {
                    root.Hidden.Remove(anchorable);
                    pane.Children.Add(anchorable);
                    anchorable.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// 显示或隐藏Ribbon菜单
        /// </summary>
        public void SetToolBarVisible(bool bVisible)
        {
            ribbon.Visibility = bVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region 停靠面板

        /// <summary>
        /// 按面板配置在三维视图的左、右、下加入面板组，每个Anchor为一个面板页
        /// </summary>
        private void InitDockPane(PaneData paneData)
        {
            if (paneData.LeftPane != null)
            {
                centerPanel.Children.Insert(0, CreatePaneGroup(paneData.LeftPane, true));
            }
            if (paneData.RightPane != null)
            {
                centerPanel.Children.Add(CreatePaneGroup(paneData.RightPane, true));
            }
            if (paneData.BottomPane != null)
            {
                rootPanel.Children.Add(CreatePaneGroup(paneData.BottomPane, false));
            }
        }

        private LayoutAnchorablePaneGroup CreatePaneGroup(PaneGroup paneGroup, bool bSide)
        {
            LayoutAnchorablePaneGroup group = new LayoutAnchorablePaneGroup();
            if (bSide)
            {
                group.Orientation = Orientation.Vertical;
                if (paneGroup.DockWidth > 0)
                {
                    group.DockWidth = new GridLength(paneGroup.DockWidth);
                }
                group.DockMinWidth = paneGroup.DockMinWidth;
            }
            else
            {
                group.Orientation = Orientation.Horizontal;
                if (paneGroup.DockHeight > 0)
                {
                    group.DockHeight = new GridLength(paneGroup.DockHeight);
                }
                group.DockMinHeight = paneGroup.DockMinHeight;
            }

            foreach (Pane pane in paneGroup.Panes)
            {
                LayoutAnchorablePane anchorablePane = new LayoutAnchorablePane();
                foreach (Anchor anchor in pane.Anchors)
                {
                    LayoutAnchorable anchorable = new LayoutAnchorable();
                    anchorable.ContentId = anchor.Id;
                    anchorable.Title = ControlResource.FindString(anchor.Title);
                    if (anchor.IsVisible)
                    {
                        anchorablePane.Children.Add(anchorable);
                    }
                    else
                    {
                        dockManager.Layout.Hidden.Add(anchorable);
                        mapHidden2Pane[anchorable] = anchorablePane;
                    }
                }
                if (anchorablePane.Children.Count > 0)
                {
                    anchorablePane.Children[0].IsSelected = true;
                }
                group.Children.Add(anchorablePane);
            }
            return group;
        }

        #endregion

        #region 右键菜单

        /// <summary>
        /// 三维视图右键：有选中对象时显示Model菜单，否则显示View菜单
        /// </summary>
        private void ViewControl_RightMouseDown(object sender, string x, string y)
        {
            string strType = viewControl.Selector.IsEmpty() ? "View" : "Model";
            MenuRecord record = contextMenu.ContextMenus.FirstOrDefault(m => m.Type == strType);
            if (record == null || record.ItemRecords.Count == 0)
            {
                return;
            }

            System.Windows.Controls.ContextMenu menu = new System.Windows.Controls.ContextMenu();
            foreach (ItemRecord item in record.ItemRecords)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = item.MenuName;
                menuItem.Command = MenuCommand;
                menuItem.CommandParameter = item.Command;
                menu.Items.Add(menuItem);
            }
            menu.PlacementTarget = viewControl;
            menu.IsOpen = true;
        }

        #endregion

        #region 文件

        public SViewControl GetViewControl()
        {
            return viewControl;
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        public void OpenFile(string strFilePath)
        {
            if (string.IsNullOrEmpty(strFilePath))
            {
                return;
            }
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("RecentFile", strFilePath);
            pluginManager.ExecuteCmd("menu_FileOpen", paras);
        }

        /// <summary>
        /// 下载网络文件后打开
        /// </summary>
        public void OpenUrls(string[] urls)
        {
            if (urls == null || urls.Length == 0)
            {
                return;
            }
            downLoadManager.CheckTempFolder();
            downLoadManager.DownloadFile(urls);
        }

        /// <summary>
        /// 关闭文件
        /// </summary>
        /// <param name="bSaveFile">关闭前是否保存</param>
        public void CloseFile(bool bSaveFile)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("SaveFile", bSaveFile);
            pluginManager.ExecuteCmd("API_Close", paras);
        }

        /// <summary>
        /// 关闭：执行关闭命令，命令事件（完成或取消）通知调用者
        /// </summary>
        public void CloseControl(SCommandEventHandlerDelegate closeCommandEventHandler)
        {
            pluginManager.ExecuteCmd("menu_Close", closeCommandEventHandler);
        }

        public void CloseControl()
        {
            pluginManager.ExecuteCmd("menu_Close");
            downLoadManager.ClearCacheFiles();
        }

        /// <summary>
        /// 退出程序
        /// </summary>
        public void windowsQuit()
        {
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.Close();
            }
        }

        /// <summary>
        /// 删除本进程的临时目录和下载缓存
        /// </summary>
        public void DeleteTmpDirectory()
        {
            string strTempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                "TalraTo", "SView Designer Temp", System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
            try
            {
                if (Directory.Exists(strTempPath))
                {
                    Directory.Delete(strTempPath, true);
                }
            }
            catch (Exception)
            {
            }
            downLoadManager.ClearCacheFiles();
        }

        public bool SaveFile(string strFileName)
        {
            return viewControl.SaveFile(strFileName);
        }

        public bool SaveSinglePart(string strPlcPath, string strFilePath)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("PlcPath", strPlcPath);
            paras.Add("FilePath", strFilePath);
            return ExecuteResultCmd("SaveSingleAssemble", paras);
        }

        public bool SaveMultipleParts(List<string> plcPaths, string strFolderPath, string strFileType)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("PlcPaths", plcPaths);
            paras.Add("FolderPath", strFolderPath);
            paras.Add("FileType", strFileType);
            return ExecuteResultCmd("SaveMultipleAssembles", paras);
        }

        public bool ImportFile(int type, string filePath)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("Type", type);
            paras.Add("FilePath", filePath);
            return ExecuteResultCmd("API_Import", paras);
        }

        public bool ExportFile(int type, string filePath)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("Type", type);
            paras.Add("FilePath", filePath);
            return ExecuteResultCmd("API_Export", paras);
        }

        #endregion

        #region 命令执行

        /// <summary>
        /// 执行命令，返回命令的输出参数
        /// </summary>
        private object ExecuteOutCmd(string strCmdName, Dictionary<string, object> paras, string strOutName)
        {
            Dictionary<string, object> outParas = new Dictionary<string, object>();
            outParas.Add(strOutName, null);
            pluginManager.ExecuteCmd(strCmdName, paras, ref outParas);
            return outParas[strOutName];
        }

        /// <summary>
        /// 执行命令，返回命令的Result
        /// </summary>
        private bool ExecuteResultCmd(string strCmdName, Dictionary<string, object> paras)
        {
            object result = ExecuteOutCmd(strCmdName, paras, "Result");
            return result is bool && (bool)result;
        }

        private string ExecuteStringCmd(string strCmdName, Dictionary<string, object> paras, string strOutName)
        {
            object result = ExecuteOutCmd(strCmdName, paras, strOutName);
            return result == null ? "" : result.ToString();
        }

        public void Undo()
        {
            pluginManager.ExecuteCmd("Undo");
        }

        public void Redo()
        {
            pluginManager.ExecuteCmd("Redo");
        }

        #endregion

        #region 全屏

        public void SetFullScreen(bool bFullScreen)
        {
            if (isFullScreen == bFullScreen)
            {
                return;
            }
            isFullScreen = bFullScreen;

            Window window = Window.GetWindow(this);
            LayoutAnchorable viewAnchorable = dockManager.Layout.Descendents().OfType<LayoutAnchorable>().FirstOrDefault(a => a.ContentId == ViewContentId);
            if (bFullScreen)
            {
                if (viewAnchorable != null)
                {
                    viewAnchorable.Content = null;
                }
                fullScreenHost.Children.Add(sviewLayout);
                fullScreenHost.Visibility = Visibility.Visible;
                mainPanel.Visibility = Visibility.Collapsed;
                if (window != null)
                {
                    windowStyle = window.WindowStyle;
                    windowState = window.WindowState;
                    window.WindowStyle = WindowStyle.None;
                    window.WindowState = WindowState.Maximized;
                }
            }
            else
            {
                fullScreenHost.Children.Remove(sviewLayout);
                fullScreenHost.Visibility = Visibility.Collapsed;
                if (viewAnchorable != null)
                {
                    viewAnchorable.Content = sviewLayout;
                }
                mainPanel.Visibility = Visibility.Visible;
                if (window != null)
                {
                    window.WindowStyle = windowStyle;
                    window.WindowState = windowState;
                }
            }

            if (FullScreenEvent != null)
            {
                FullScreenEvent(this, bFullScreen);
            }
        }

        #endregion

        #region 模型

        /// <summary>
        /// 零件路径（PLC路径）对应的模型
        /// </summary>
        private SModel GetModel(string strPlcPath)
        {
            if (string.IsNullOrEmpty(strPlcPath))
            {
                return null;
            }
            return viewControl.GetModelByPath("M3D|MAIN|" + strPlcPath);
        }

        /// <summary>
        /// 模型的PLC路径（去掉M3D|MAIN|）
        /// </summary>
        private string GetPlcPath(SModel model)
        {
            string strPath = model.GetPath();
            if (strPath != null && strPath.StartsWith("M3D|MAIN|"))
            {
                strPath = strPath.Substring("M3D|MAIN|".Length);
            }
            return strPath;
        }

        public void RenamePart(string strPlcPath, string strNewName)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("PlcPath", strPlcPath);
            paras.Add("NewName", strNewName);
            pluginManager.ExecuteCmd("ModelRename", paras);
        }

        /// <summary>
        /// 还原零件的原始位置
        /// </summary>
        public void RestoreOrigin(List<string> plcPaths)
        {
            foreach (string strPlcPath in plcPaths)
            {
                SModel model = GetModel(strPlcPath);
                if (model != null)
                {
                    model.SetPlcMatrix(model.GetOrigPlcMartirx());
                }
            }
            viewControl.Refresh();
        }

        /// <summary>
        /// 坐标轴方向
        /// </summary>
        private Vector3 GetAxis(short axial, float value)
        {
            Vector3 axis = new Vector3();
            axis.m_x = axial == 0 ? value : 0;
            axis.m_y = axial == 1 ? value : 0;
            axis.m_z = axial == 2 ? value : 0;
            return axis;
        }

        /// <summary>
        /// 平移零件
        /// </summary>
        /// <param name="coordinateType">1=WORLD，2=PARENT，4=RELATIVE</param>
        public void TranslateModel(string strModelPath, short coordinateType, short axial, float offset)
        {
            SModel model = GetModel(strModelPath);
            if (model == null)
            {
                return;
            }
            Vector3 move = GetAxis(axial, offset);
            if (coordinateType == 1)
            {
                Matrix3x4 worldMatrix = model.GetWorldTransform();
                worldMatrix.LeftMultiTranslate(move);
                model.SetWorldTransform(worldMatrix);
            }
            else
            {
                Matrix3x4 plcMatrix = model.GetPlcMatrix();
                if (coordinateType == 2)
                {
                    plcMatrix.LeftMultiTranslate(move);
                }
                else
                {
                    plcMatrix.MultiTranslate(move);
                }
                model.SetPlcMatrix(plcMatrix);
            }
            viewControl.Refresh();
        }

        /// <summary>
        /// 旋转零件
        /// </summary>
        /// <param name="coordinateType">1=WORLD，2=PARENT，4=RELATIVE</param>
        public void RotateModel(string strModelPath, short coordinateType, short axial, float angle)
        {
            SModel model = GetModel(strModelPath);
            if (model == null)
            {
                return;
            }
            Quaternion rotation = new Quaternion(angle, GetAxis(axial, 1.0f));
            if (coordinateType == 1)
            {
                Matrix3x4 worldMatrix = model.GetWorldTransform();
                worldMatrix.LeftMultiRotatiton(rotation);
                model.SetWorldTransform(worldMatrix);
            }
            else
            {
                Matrix3x4 plcMatrix = model.GetPlcMatrix();
                if (coordinateType == 2)
                {
                    plcMatrix.LeftMultiRotatiton(rotation);
                }
                else
                {
                    plcMatrix.MultiRotatiton(rotation);
                }
                model.SetPlcMatrix(plcMatrix);
            }
            viewControl.Refresh();
        }

        public void ModelChangeHierarchy(List<string> sourcePlcPaths, string strDesPlcPath)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("SourcePlcPaths", sourcePlcPaths);
            paras.Add("DesPlcPath", strDesPlcPath);
            pluginManager.ExecuteCmd("ModelChangeHierarchy", paras);
        }

        public string ModelCreateEmptyAssembly(string strNewAssemblyName, string strParentPath)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("ModelName", strNewAssemblyName);
            paras.Add("ParentPath", strParentPath);
            return ExecuteStringCmd("ModelCreateEmptyAssembly", paras, "NewModelPath");
        }

        public string InsertChildModel(string strFileName, string strParentPath)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("FileName", strFileName);
            paras.Add("ParentPlcPath", strParentPath);
            return ExecuteStringCmd("InsertChildModel", paras, "InsertedModelPath");
        }

        public bool ModelCopyModel(List<string> modelPaths)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("OCXAPI", true);
            paras.Add("ModelPaths", modelPaths);
            return ExecuteResultCmd("API_ModelCopy", paras);
        }

        public bool ModelCutModel(List<string> modelPaths)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("OCXAPI", true);
            paras.Add("ModelPaths", modelPaths);
            return ExecuteResultCmd("API_ModelCut", paras);
        }

        public List<string> ModelPasteModel(string strParentPath)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("ParentPlcPath", strParentPath);
            return ExecuteOutCmd("API_PasteModel", paras, "NewPlcPaths") as List<string>;
        }

        /// <summary>
        /// 子零件的PLC路径，用;分割
        /// </summary>
        public string ModelGetSubModel(string strModelPath)
        {
            SModel model = GetModel(strModelPath);
            if (model == null)
            {
                return "";
            }
            List<string> subPaths = new List<string>();
            foreach (object child in model.GetChildren())
            {
                SModel subModel = child as SModel;
                if (subModel != null)
                {
                    subPaths.Add(GetPlcPath(subModel));
                }
            }
            return string.Join(";", subPaths);
        }

        public bool ModelSetModelMaterial(List<string> modelPaths, string strMaterialName)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("ModelPaths", modelPaths);
            paras.Add("MaterialName", strMaterialName);
            return ExecuteResultCmd("SetModelMaterial", paras);
        }

        /// <summary>
        /// 反选：选中的零件取消选中，未选中的选中
        /// </summary>
        public void ModelReverseSelectModels(List<string> modelPaths)
        {
            foreach (string strPath in modelPaths)
            {
                SModel model = GetModel(strPath);
                if (model == null)
                {
                    continue;
                }
                if (model.IsSelected())
                {
                    viewControl.Selector.RemoveShape(model);
                }
                else
                {
                    viewControl.Selector.AddShape(model);
                }
            }
            viewControl.Refresh();
        }

        public void ModelFitZoom(string strModelPath)
        {
            OcxHelper.FocusModel(strModelPath);
        }

        public void SetModelVisible(string strPaths, bool bShow)
        {
            if (strPaths == null)
            {
                return;
            }
            foreach (string strPath in Regex.Split(strPaths, ";", RegexOptions.IgnoreCase))
            {
                SModel model = GetModel(OcxHelper.PathToLower(strPath));
                if (model != null)
                {
                    model.SetVisible(bShow);
                }
            }
        }

        public string GetPathByName(string strModelName)
        {
            List<string> paths = new List<string>();
            List<SShape> shapes = viewControl.GetShapeByName(strModelName);
            if (shapes != null)
            {
                foreach (SShape shape in shapes)
                {
                    SModel model = shape as SModel;
                    if (model != null)
                    {
                        paths.Add(GetPlcPath(model));
                    }
                }
            }
            return string.Join(";", paths);
        }

        /// <summary>
        /// 零件的局部坐标系原点，"x y z"
        /// </summary>
        public string GetRelativeCoordinate(string strModelPath)
        {
            SModel model = GetModel(strModelPath);
            if (model == null)
            {
                return "";
            }
            return GetVectorString(model.GetPlcMatrix().Translation(), " ");
        }

        /// <summary>
        /// 零件在世界坐标系中的原点，"x y z"
        /// </summary>
        public string GetWorldCoordinate(string strModelPath)
        {
            SModel model = GetModel(strModelPath);
            if (model == null)
            {
                return "";
            }
            return GetVectorString(model.GetWorldTransform().Translation(), " ");
        }

        /// <summary>
        /// 零件局部坐标系下的包围盒，"x1,y1,z1,x2,y2,z2"
        /// </summary>
        public string GetRelativeBoundingBox(string strModelPath)
        {
            SModel model = GetModel(strModelPath);
            if (model == null)
            {
                return "";
            }
            BoundingBox box = model.GetWorldBoudingBox();
            if (box == null)
            {
                return "";
            }
            return GetBoxString(box.Transformed(model.GetWorldTransform().Inverse()));
        }

        /// <summary>
        /// 零件世界坐标系下的包围盒，"x1,y1,z1,x2,y2,z2"
        /// </summary>
        public string GetWorldBoundingBox(string strModelPath)
        {
            SModel model = GetModel(strModelPath);
            if (model == null)
            {
                return "";
            }
            return GetBoxString(model.GetWorldBoudingBox());
        }

        /// <summary>
        /// 包围盒：路径为空时为整个场景
        /// </summary>
        public string GetBoundingBox(string strModelPath)
        {
            SModel model = string.IsNullOrEmpty(strModelPath) ? viewControl.GetTopModel() : GetModel(strModelPath);
            if (model == null)
            {
                return "";
            }
            return GetBoxString(model.GetWorldBoudingBox());
        }

        private string GetVectorString(Vector3 vector, string separator)
        {
            if (vector == null)
            {
                return "";
            }
            return vector.m_x + separator + vector.m_y + separator + vector.m_z;
        }

        private string GetBoxString(BoundingBox box)
        {
            if (box == null)
            {
                return "";
            }
            return GetVectorString(box.m_min, ",") + "," + GetVectorString(box.m_max, ",");
        }

        public bool MergePart(string modelPath, string name, bool bMergeBody, bool bMergeFace, bool bEliminateBorderLine)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("ModelPath", modelPath);
            paras.Add("Name", name);
            paras.Add("MergeBody", bMergeBody);
            paras.Add("MergeFace", bMergeFace);
            paras.Add("EliminateBorderLine", bEliminateBorderLine);
            return ExecuteResultCmd("API_MergePart", paras);
        }

        public bool DecomposePart(string modelPath)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("ModelPath", modelPath);
            return ExecuteResultCmd("API_DecomposePart", paras);
        }

        /// <summary>
        /// 随机颜色
        /// </summary>
        public bool RandomColor()
        {
            return ExecuteResultCmd("FreeColor", null);
        }

        public bool SetDrawMode(int drawMode)
        {
            viewControl.SetDrawMode(drawMode);
            return true;
        }

        #endregion

        #region 视图

        /// <summary>
        /// 换视图：FRONT、BACK、LEFT、RIGHT、TOP、BOTTOM、ISO为预设视角，其他为模型视图名称
        /// </summary>
        public void ChangeView(string strViewName, bool bAni)
        {
            string[] presetViews = { "FRONT", "BACK", "LEFT", "RIGHT", "TOP", "BOTTOM", "ISO" };
            int viewType = Array.IndexOf(presetViews, strViewName.ToUpper());
            if (viewType >= 0)
            {
                viewControl.SetPerspective(viewType);
                return;
            }

            SModelView modelView = viewControl.ModelViewManager.GetViewByName(strViewName);
            if (modelView != null)
            {
                viewControl.ModelViewManager.SetCurrentModelView(modelView, bAni);
            }
        }

        /// <summary>
        /// 创建模型视图
        /// </summary>
        /// <param name="strViewType">自定义（CUSTOM），爆炸（EXPLODE），方案（SCHEME）</param>
        public void ModelViewCreateView(string strViewType, string strViewName, bool bUndo)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            //方案只记录模型状态，自定义和爆炸视图记录相机和模型
            paras.Add("UpdateModel", strViewType.ToUpper() == "SCHEME" ? 2 : 1);
            paras.Add("ViewName", strViewName);
            paras.Add("Undo", bUndo);
            pluginManager.ExecuteCmd("API_CreateView", paras);
        }

        public void ModelViewDeleteView(List<string> viewIDs, bool bUndo)
        {
            List<SModelView> views = new List<SModelView>();
            foreach (string strID in viewIDs)
            {
                int id;
                if (int.TryParse(strID, out id))
                {
                    SModelView view = viewControl.ModelViewManager.GetView(id);
                    if (view != null)
                    {
                        views.Add(view);
                    }
                }
            }
            if (views.Count == 0)
            {
                return;
            }
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("SModelViewList", views);
            paras.Add("Undo", bUndo);
            pluginManager.ExecuteCmd("API_DeleteView", paras);
        }

        /// <summary>
        /// 视图页放映模型视图
        /// </summary>
        public void ModelViewPlayView()
        {
            pluginManager.GetLayoutManager().EditObjectToPane("ViewPage", "", "", null, 4, true);
        }

        public void ModelViewStopView()
        {
            pluginManager.GetLayoutManager().EditObjectToPane("ViewPage", "", "", null, 5, false);
        }

        /// <summary>
        /// 整个场景的最佳视觉范围
        /// </summary>
        public void ModelViewFitZoom()
        {
            SModel topModel = viewControl.GetTopModel();
            if (topModel != null)
            {
                viewControl.FocusModel(topModel);
            }
        }

        public string ModelViewFromJson(string modelviewJson)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("ViewJson", modelviewJson);
            return ExecuteStringCmd("API_ViewFromJson", paras, "Result");
        }

        #endregion

        #region 标注、测量、热点

        public string NoteFromJson(string noteJson)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("NoteJson", noteJson);
            return ExecuteStringCmd("API_NoteFromJson", paras, "Result");
        }

        /// <summary>
        /// 由json创建测量，返回测量的ID，用;分割
        /// </summary>
        public string MeasureFromJson(string measureJson)
        {
            MeasureReader reader = new MeasureReader(viewControl);
            reader.CreateMasuresFromJson(measureJson);
            List<string> ids = new List<string>();
            foreach (SMeasure measure in reader.TempAddMeasureList)
            {
                if (measure != null)
                {
                    ids.Add(measure.GetCreateID().ToString());
                }
            }
            viewControl.Refresh();
            return string.Join(";", ids);
        }

        public bool CreateNote(SActionAnnotation annotation, bool bUndo)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("Type", annotation.Type);
            paras.Add("Text", annotation.Text);
            paras.Add("LeaderLine", annotation.LeaderLine);
            paras.Add("Envelope", annotation.Envelope);
            paras.Add("Stub", annotation.Stub);
            paras.Add("Fixed", annotation.Fixed);
            paras.Add("FrameColor", annotation.FrameColor);
            paras.Add("FillColor", annotation.FillColor);
            paras.Add("AnnotationPos", annotation.AnnotationPos);
            paras.Add("CenterPos", annotation.CenterPos);
            paras.Add("BroadPos", annotation.BroadPos);
            paras.Add("Undo", bUndo);
            return ExecuteResultCmd("API_CreateNote", paras);
        }

        public bool EditNote(int id, string text, Color frameColor, Color fillColor, bool bUndo)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("ID", id);
            paras.Add("Text", text);
            paras.Add("FrameColor", frameColor);
            paras.Add("FillColor", fillColor);
            paras.Add("Undo", bUndo);
            return ExecuteResultCmd("API_EditNote", paras);
        }

        public bool DeleteNote(string ids, bool bUndo)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("NoteIDs", ids);
            paras.Add("Undo", bUndo);
            return ExecuteResultCmd("API_DeleteNote", paras);
        }

        /// <summary>
        /// 删除测量：选中这些测量后执行删除测量命令
        /// </summary>
        /// <param name="ids">测量ID，用;分割</param>
        public bool DeleteMeasure(string ids)
        {
            MeasureManager measureManager = viewControl.GetMeasureManager();
            if (ids == null || measureManager == null)
            {
                return false;
            }
            List<SMeasure> measures = new List<SMeasure>();
            foreach (string strID in Regex.Split(ids, ";", RegexOptions.IgnoreCase))
            {
                ulong id;
                if (ulong.TryParse(strID, out id))
                {
                    SMeasure measure = measureManager.GetMeasureById(id);
                    if (measure != null)
                    {
                        measures.Add(measure);
                    }
                }
            }
            if (measures.Count == 0)
            {
                return false;
            }
            viewControl.Selector.Clear();
            foreach (SMeasure measure in measures)
            {
                viewControl.Selector.AddShape(measure);
            }
            return pluginManager.ExecuteCmd("MeasureDelete") == 0;
        }

        public string HotspotFromJson(string hotspotJson)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("HotspotJson", hotspotJson);
            return ExecuteStringCmd("API_HotspotFromJson", paras, "Result");
        }

        /// <summary>
        /// 在屏幕位置创建热点，返回热点ID
        /// </summary>
        public string HotSpotCreate(string locationX, string locationY, string name, string des)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("Type", 0);
            paras.Add("LocationX", locationX);
            paras.Add("LocationY", locationY);
            paras.Add("Name", name);
            paras.Add("Description", des);
            return ExecuteStringCmd("API_CreateHotSpot", paras, "HotspotID");
        }

        /// <summary>
        /// 在场景位置创建热点
        /// </summary>
        public bool CreateHotspot(SActionHotspot hotspot)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("Type", 1);
            paras.Add("Name", hotspot.Name);
            paras.Add("Description", hotspot.Description);
            paras.Add("Visible", hotspot.Visible);
            paras.Add("ModelViewID", hotspot.ModelViewID);
            paras.Add("AnimationProcessID", hotspot.AnimationProcessID);
            paras.Add("AnimationStepID", hotspot.AnimationStepID);
            paras.Add("VoiceFileName", hotspot.VoiceFileName);
            paras.Add("Position", hotspot.Position);
            paras.Add("CameraProjectType", hotspot.CameraProjectType);
            paras.Add("Camera", hotspot.Camera);
            return ExecuteResultCmd("API_CreateHotSpot", paras);
        }

        public bool HotSpotRemove(string hotspotID)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("HotspotID", hotspotID);
            return ExecuteResultCmd("API_DeleteHotspot", paras);
        }

        #endregion

        #region 灯光、剖切

        /// <summary>
        /// 创建灯光，返回灯光ID
        /// </summary>
        public string CreateLights(string strLightsJson)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("LightJson", strLightsJson);
            return ExecuteStringCmd("API_LightCreate", paras, "LightId");
        }

        public bool RemoveLights(string strLightIds)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("LightIDs", strLightIds);
            return ExecuteResultCmd("API_LightDelete", paras);
        }

        public bool CreateClipPlane(string name, Vector3 direction, Vector3 position, bool bShowClipPlane, bool bShowCutPlane)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("Name", name);
            paras.Add("Direction", direction);
            paras.Add("Position", position);
            paras.Add("ShowClipPlane", bShowClipPlane);
            paras.Add("ShowCutPlane", bShowCutPlane);
            return ExecuteResultCmd("API_CreateClipPlane", paras);
        }

        public bool DeleteClipPlane(ArrayList clipIDList)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("ClipIDList", clipIDList);
            return ExecuteResultCmd("API_DeleteClipPlane", paras);
        }

        #endregion

        #region 几何图元

        private Dictionary<string, object> GetGeometryParas(SActionGeometryData geometryData)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("Size", geometryData.Size);
            paras.Add("Name", geometryData.Name);
            paras.Add("Style", geometryData.Style);
            paras.Add("Color", geometryData.Color);
            return paras;
        }

        public bool CreatePoint(SActionPoint point)
        {
            Dictionary<string, object> paras = GetGeometryParas(point);
            paras.Add("Position", point.Position);
            return ExecuteResultCmd("API_CreatePoint", paras);
        }

        public bool CreateLine(SActionLine line)
        {
            Dictionary<string, object> paras = GetGeometryParas(line);
            paras.Add("StartPos", line.StartPos);
            paras.Add("EndPos", line.EndPos);
            return ExecuteResultCmd("API_CreateLine", paras);
        }

        public bool CreatePolyline(SActionPolyline polyline)
        {
            Dictionary<string, object> paras = GetGeometryParas(polyline);
            paras.Add("Points", polyline.Points);
            return ExecuteResultCmd("API_CreatePolyline", paras);
        }

        public bool CreateCurve(SActionCurve curve)
        {
            Dictionary<string, object> paras = GetGeometryParas(curve);
            paras.Add("Points", curve.Points);
            return ExecuteResultCmd("API_CreateCurve", paras);
        }

        #endregion

        #region 动画

        public void SetCurStep(string stepID)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("StepID", stepID);
            pluginManager.ExecuteCmd("API_SetCurStep", paras);
        }

        public void AnimationRemoveStep(string stepID)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("StepID", stepID);
            pluginManager.ExecuteCmd("RemoveStep", paras);
        }

        /// <summary>
        /// 创建步骤，返回新步骤的ID
        /// </summary>
        public string CreateStep(string aniName, bool bRecCamState, bool bRecInsState, bool bRecOnlySelectedInsState)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("AnimationName", aniName);
            paras.Add("RecCamState", bRecCamState);
            paras.Add("RecInsState", bRecInsState);
            paras.Add("RecOnlySelInsState", bRecOnlySelectedInsState);
            return ExecuteStringCmd("API_CreateStep", paras, "NewStepStepID");
        }

        /// <summary>
        /// 动画播放选项：执行对应的播放设置命令
        /// </summary>
        private bool SetPlayOption(string strCmdName, string strParaName, bool bValue)
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add(strParaName, bValue);
            paras.Add("API", true);
            return ExecuteResultCmd(strCmdName, paras);
        }

        public bool SetPlayScene(bool bPlayScene)
        {
            return SetPlayOption("PlayScene", "PlayScene", bPlayScene);
        }

        public bool SetPlayPosition(bool bPlayPosition)
        {
            return SetPlayOption("PlayPosition", "PlayPosition", bPlayPosition);
        }

        public bool SetPlayVisibility(bool bPlayVisibility)
        {
            return SetPlayOption("PlayVisible", "PlayVisible", bPlayVisibility);
        }

        public bool SetPlayColor(bool bPlayColor)
        {
            return SetPlayOption("PlayColor", "PlayColor", bPlayColor);
        }

        public bool SetPlayImage(bool bPlayImage)
        {
            return SetPlayOption("PlayPicture", "PlayImage", bPlayImage);
        }

        public bool SetPlayClip(bool bPlayClip)
        {
            return SetPlayOption("PlaySectioning", "PlayClip", bPlayClip);
        }

        #endregion
    }
}
