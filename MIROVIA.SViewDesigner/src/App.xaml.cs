using System.Windows;

namespace SViewDesigner
{
    /// <summary>
    /// 设计器程序：命令行第一个参数为要打开的文件，主窗口加载视图控件后打开它
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 命令行给出的文件路径，没有时为空串
        /// </summary>
        public string Path { get; private set; }

        public App()
        {
            Path = "";
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            if (e.Args.Length > 0 && e.Args[0] != null)
            {
                Path = e.Args[0];
            }

            MIROVIA.SViewDesigner.MainWindow mainWindow = new MIROVIA.SViewDesigner.MainWindow();
            MainWindow = mainWindow;
            mainWindow.Show();
        }
    }
}
