using System;
using System.IO;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;

namespace MIROVIA.SViewDesigner
{
    /// <summary>
    /// 设计器启动时读取的配置文件：放在程序目录（Config目录和选项文件），插件程序集放在程序目录的Plugins目录，
    /// 配置中的DLL路径相对程序目录。
    /// </summary>
    public static class SViewDesignerConfig
    {
        /// <summary>
        /// 插件命令配置
        /// </summary>
        public static string CommandConfigFile
        {
            get { return GetAppFile("Config", "CommandConfig.xml"); }
        }

        /// <summary>
        /// 菜单配置
        /// </summary>
        public static string MenuConfigFile
        {
            get { return GetAppFile("Config", "Menu.xml"); }
        }

        /// <summary>
        /// 面板布局配置
        /// </summary>
        public static string PaneConfigFile
        {
            get { return GetAppFile("Config", "PaneLayout.xml"); }
        }

        /// <summary>
        /// 面板初始化配置
        /// </summary>
        public static string PaneInitConfigFile
        {
            get { return GetAppFile("Config", "PaneInit.xml"); }
        }

        /// <summary>
        /// 用户的设计器选项文件，不存在时SViewDesignerParameters从程序目录复制默认的SViewDesignerOption.cfg
        /// </summary>
        public static string OptionFile
        {
            get
            {
                string optionDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TalraTo", "SView Designer");
                FileHelper.CreateDir(optionDirectory);
                return Path.Combine(optionDirectory, "SViewDesignerOption.cfg");
            }
        }

        private static string GetAppFile(string directory, string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, directory, fileName);
        }

        /// <summary>
        /// 读取命令配置和菜单配置（按版本过滤菜单项）；命令先于菜单读取，菜单项执行的命令都由命令配置给出
        /// </summary>
        public static bool LoadCommandAndMenuConfig(PluginManager pluginManager, VersionType edition)
        {
            bool bCommand = pluginManager.loadCommandConfig(CommandConfigFile);
            pluginManager.LoadMenuConfig(MenuConfigFile, edition);
            return bCommand && File.Exists(MenuConfigFile);
        }

        /// <summary>
        /// 读取面板布局和面板初始化配置
        /// </summary>
        public static bool LoadPaneConfig(PluginManager pluginManager)
        {
            pluginManager.LoadPaneConfig(PaneConfigFile);
            pluginManager.LoadPaneInitConfig(PaneInitConfigFile);
            return File.Exists(PaneConfigFile) && File.Exists(PaneInitConfigFile);
        }
    }
}
