/*
 * Hosts the designer's ribbon window. On construction it publishes a weak reference to
 * DesignerFrame in the application properties, and once the view control reports it has loaded, it
 * opens the path held by the App object. On closing, it asks the frame to close its control
 * through CloseCommandEventHandler, which records the resulting command event. A cancelled result
 * keeps the window open; otherwise the frame's temporary directory is deleted. After the first
 * render, the plugin manager runs the InitLicense command, and registry helpers map the .svlx
 * extension to a program entry or check whether an extension key exists.
 */
using System.Windows;
using MIROVIA.SView.Base;
using System.Windows.Input;
using System.ComponentModel.Design;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Controls.Ribbon;
using System.Windows.Controls.Primitives;
using System;
using System.Windows.Markup;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace MIROVIA.SViewDesigner
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Holds the last command event reported by CloseCommandEventHandler; Window_Closing reads
        /// it to decide whether to cancel the close.
        /// </summary>
        private SCommandEvent _closeCommandEvent;

        #region 记录SHChangeNotify函数

        /// <summary>
        /// Imports the Windows shell function that FileTypeRegister calls to announce its registry
        /// changes.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // A weak reference lets other code find the frame through
            // Application.Current.Properties without keeping it from being collected.
            Application.Current.Properties["DesignerFrame"] = new WeakReference(DesignerFrame);

            var sViewControl = DesignerFrame.GetViewControl();
            if (sViewControl != null)
            {
                // The file is opened only from this handler, so it always goes into a view control
                // that has finished loading.
                sViewControl.ControlLoadedEvent += SViewBase_LoadedEvent;
            }
        }

        /// <summary>
        /// 加载控件后执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="routedEventArgs"></param>
        public void SViewBase_LoadedEvent(object sender, RoutedEventArgs routedEventArgs)
        {
            global::SViewDesigner.App app = Application.Current as global::SViewDesigner.App;
            // Skips opening when the application object is not the App type or its path is the
            // empty string.
            if (app != null && DesignerFrame != null && app.Path != "")
            {
                DesignerFrame.OpenFile(app.Path);
            }
        }

        /// <summary>
        /// 菜单项点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RibbonMenuItem_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 热键响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 关闭程序的指令回调
        /// </summary>
        public void CloseCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            // Stores the outcome instead of acting on it; Window_Closing inspects the field after
            // CloseControl returns.
            _closeCommandEvent = commandEventArgs.CommandEvent;
        }

        /// <summary>
        /// 关闭程序事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //发送指令关闭程序
            DesignerFrame.CloseControl(CloseCommandEventHandler);
            // Read right after CloseControl, so it holds whatever the callback stored by that
            // point; CANCLED leaves the window open and keeps the temporary directory.
            if (_closeCommandEvent == SCommandEvent.CANCLED)
            {
                e.Cancel = true;
                return;
            }
            //删除临时目录下的lua文件，放在此处的原因是：防止关闭时还有lua文件在运行加载
            DesignerFrame.DeleteTmpDirectory();
        }

        #region 初始化

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        private void RibbonWindow_ContentRendered(object sender, EventArgs e)
        {
            // Runs after the window has first rendered, so the licensing command starts with the
            // UI already on screen.
            DesignerFrame.pluginManager.ExecuteCmd("InitLicense");
        }

        #region 文件类型注册程序

        /// <summary>
        /// 文件类型注册
        /// </summary>
        private void FileTypeRegister()
        {
            String sName = "SViewDesigner";
            String sExtend = ".svlx";

            //创建指定目录
            RegistryKey extendKey = Registry.ClassesRoot.CreateSubKey(sExtend);
            try
            {
                // An empty value name writes the key's default value, which points the extension
                // at the program entry named sName.
                extendKey.SetValue("", sName);
            }
            finally
            {
                // The finally block closes the key even when SetValue throws.
                extendKey.Close();
            }

            //设置扩展名相关的应用程序名称
            RegistryKey nameKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(sName);
            try
            {
                nameKey.SetValue("", "SView");

                // The running executable's path becomes the DefaultIcon value, so files of this
                // type show the program's icon.
                String sIconPath = Process.GetCurrentProcess().MainModule.FileName;
                using (RegistryKey iconKey = nameKey.CreateSubKey("DefaultIcon"))
                {
                    iconKey.SetValue("", sIconPath);
                }
            }
            finally
            {
                nameKey.Close();
            }
            // Called only after both keys are written and closed, so the shell is notified of the
            // finished registration.
            SHChangeNotify(0x08000000, 0, IntPtr.Zero, IntPtr.Zero);
        }

        #region 文件类型 -- 判断是否已注册

        /// <summary>
        /// 判断文件类型是否已注册
        /// </summary>
        /// <param name="extendName">文件扩展名</param>
        /// <returns>true:已注册;false:未注册</returns>
        public bool FileTypeRegistered(String extendName)
        {
            // Only the key's existence is tested; its values, such as the program name it points
            // to, are never read.
            RegistryKey extendKey = Registry.ClassesRoot.OpenSubKey(extendName);
            if (extendKey != null)
            {
                extendKey.Close();
                return true;
            }
            return false;
        }
        #endregion
        #endregion


    }
}
