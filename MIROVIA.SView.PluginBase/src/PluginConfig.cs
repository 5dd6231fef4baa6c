/*
 * Loads a plugin's assembly on demand and creates its toolbar, process bar and pane bar from it,
 * alongside plain configuration holders for panes, commands and command parameters. Plugin and
 * InitPane each resolve their assembly file against the application base directory and cache the
 * loaded assembly, so later calls reuse it. The three bar getters go through GetAssembly, look up
 * a fixed type name inside that assembly, instantiate it once and cache the result. Command
 * configurations are stored in a private list that only AddCommandConfig and GetCommandConfig read
 * or change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// 插件中自定义面板
    /// </summary>
    public class InitPane
    {
        public string Name;
        public string AssebmlyName;
        public string FullName;

        private Assembly assemblyObject = null;
        /// <summary>
        /// Returns the cached assembly or loads it on first use; the result is null while the file
        /// is absent, and because the field stays null the load is retried on every call.
        /// </summary>
        public Assembly GetAssembly()
        {
            if(this.assemblyObject == null)
            {
                // The base directory and the file name are joined by plain string concatenation,
                // so AssebmlyName must be a path relative to the base directory.
                string strPath = System.AppDomain.CurrentDomain.BaseDirectory + this.AssebmlyName;
                if(File.Exists(strPath))
                {
                    this.assemblyObject = Assembly.LoadFrom(strPath);
                }
            }
            return this.assemblyObject;
        }
    }

    /// <summary>
    /// 命令配置
    /// </summary>
    public class CommandConfig
    {
        public string Name { get; set; }
        public string Undo { get; set; }
        public bool DoOther{get;set;}
        public string FullClassName{ get; set; }
        public string AssemblyName{ get; set; }
        /// <summary>
        /// Starts as an empty list so callers can add parameters without a null check; the setter
        /// can still replace it with null.
        /// </summary>
        private List<CommandParameterConfig> _paraList = new List<CommandParameterConfig>();
        public List<CommandParameterConfig> ParaList
        {
            get { return _paraList; }
            set { _paraList = value; }
        }

        private List<string> whitelist = new List<string>();
        public List<string> WhiteList
        {
            get { return whitelist; }
            set { whitelist = value; }
        }
    }

    /// <summary>
    /// 命令配置参数
    /// </summary>
    public class CommandParameterConfig
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// 插件
    /// </summary>
    public class Plugin
    {
        /// <summary>
        /// Backs AddCommandConfig and GetCommandConfig.
        /// </summary>
        private List<CommandConfig> _commandConfigs = new List<CommandConfig>();
        private System.Reflection.Assembly _assemblyObject;
        private PluginToolBar _toolBarObject;
        private PluginProcessBar _processBarObject;
        private PluginPaneBar _paneBarObject;

        /// <summary>
        /// 插件名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 插件Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 命令列表
        /// </summary>
        public List<CommandConfig> Commands { get; set; }

        /// <summary>
        /// 添加命令配置
        /// </summary>
        /// <param name="cmdConfig">命令配置</param>
        /// <returns>true为添加成功，false为添加失败</returns>
        public bool AddCommandConfig(CommandConfig cmdConfig)
        {
            // Contains compares references here, since CommandConfig does not override Equals:
            // adding the same object twice returns false, but two separate objects both named
            // "Open" are both stored.
            if ((cmdConfig == null) || (_commandConfigs.Contains(cmdConfig)))
            {
                return false;
            }

            _commandConfigs.Add(cmdConfig);
            return true;
        }

        /// <summary>
        /// 获取命令配置
        /// </summary>
        /// <param name="strCmdName">命令名字</param>
        /// <returns>非null为获取成功，null为获取失败</returns>
        public CommandConfig GetCommandConfig(string strCmdName)
        {
            CommandConfig cmdConfig = null;

            // Scans in insertion order and returns the first config whose Name matches, so with
            // duplicate names the earliest added one wins; a null name matches a config whose Name
            // is null.
            for (int i = 0; i < _commandConfigs.Count; i++)
            {
                if (_commandConfigs[i].Name == strCmdName)
                {
                    cmdConfig = _commandConfigs[i];
                    break;
                }
            }

            return cmdConfig;
        }
        /// <summary>
        /// 用户客户定义菜单布局库文件，实现用户自定义菜单布局。
        /// </summary>
        public string RibbonMenuLayout { get; set; }
        public string AssebmlyName
        {
            get;
            set;
        }

        /// <summary>
        /// 获取程序集
        /// </summary>
        /// <returns>程序集</returns>
        public System.Reflection.Assembly GetAssembly()
        {
            // Same lazy load as InitPane.GetAssembly; a missing file yields null and the load is
            // retried on the next call.
            if (_assemblyObject == null)
            {
                string strPath = System.AppDomain.CurrentDomain.BaseDirectory + this.AssebmlyName;
                if (File.Exists(strPath))
                {
                    _assemblyObject = System.Reflection.Assembly.LoadFrom(strPath);
                }
            }
            
            return _assemblyObject;
        }

       
        /// <summary>
        /// Creates the plugin's toolbar on first call and caches it; returns null if the assembly
        /// or the type cannot be found.
        /// </summary>
        public PluginToolBar GetToolBar()
        {
            if (_toolBarObject == null)
            {
                System.Reflection.Assembly asm = GetAssembly();
                if (asm == null)
                {
                    return _toolBarObject;
                }

                // GetType returns null when the assembly has no type with this exact full name.
                Type type = asm.GetType("MIROVIA.SView.Plugin.ToolBar");
                if (type == null)
                {
                    return _toolBarObject;
                }

                // CreateInstance needs a public parameterless constructor; if the type does not
                // derive from PluginToolBar, "as" gives null, so nothing is cached and a new
                // instance is built on each later call.
                _toolBarObject = System.Activator.CreateInstance(type) as PluginToolBar;
            }

            return _toolBarObject;
        }

        /// <summary>
        /// Works like GetToolBar, but for the process bar type.
        /// </summary>
        public PluginProcessBar GetProcessBar()
        {
            if (_processBarObject == null)
            {
                System.Reflection.Assembly asm = GetAssembly();
                if (asm == null)
                {
                    return _processBarObject;
                }

                Type type = asm.GetType("MIROVIA.SView.Plugin.ProcessBar");
                if (type == null)
                {
                    return _processBarObject;
                }

                _processBarObject = System.Activator.CreateInstance(type) as PluginProcessBar;
            }

            return _processBarObject;
        }

        /// <summary>
        /// Works like GetToolBar, but for the pane bar type.
        /// </summary>
        public PluginPaneBar GetPaneBar()
        {
            if (_paneBarObject == null)
            {
                System.Reflection.Assembly asm = GetAssembly();
                if (asm == null)
                {
                    return _paneBarObject;
                }

                Type type = asm.GetType("MIROVIA.SView.Plugin.PaneBar");
                if (type == null)
                {
                    return _paneBarObject;
                }

                _paneBarObject = System.Activator.CreateInstance(type) as PluginPaneBar;
            }

            return _paneBarObject;
        }
    }
}
