using System.Collections.Generic;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// 应用程序菜单项（菜单配置中的ApplicationMenu结点）
    /// </summary>
    public class LocalApplication
    {
        public string type { get; set; }
        public string name { get; set; }
        public string label { get; set; }
        public string tooltip { get; set; }
        public string SmallImage { get; set; }
        public string Command { get; set; }
        public string CommandParameter { get; set; }
        public string KeyBinding { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// 打开文件后是否可用
        /// </summary>
        public bool IsEnabledAfterOpen { get; set; }

        private List<LocalApplication> _childMenuItem = new List<LocalApplication>();
        /// <summary>
        /// 子菜单项
        /// </summary>
        public List<LocalApplication> ChildMenuItem
        {
            get { return _childMenuItem; }
        }
    }

    /// <summary>
    /// Ribbon控件（菜单配置中的Control和QuickAccessToolBar结点）
    /// </summary>
    public class LocalControl
    {
        public string name { get; set; }
        public string label { get; set; }
        public string tooltip { get; set; }
        public string SmallImage { get; set; }
        public string LargeImage { get; set; }
        public double height { get; set; }
        public double width { get; set; }
        public string margin { get; set; }
        public string type { get; set; }
        public bool IsCheckable { get; set; }
        public bool IsChecked { get; set; }
        public string CommandParameter { get; set; }
        public string Command { get; set; }
        /// <summary>
        /// 控件所在的插件程序集
        /// </summary>
        public string AssemblyName { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsVisible { get; set; }
        public string KeyBinding { get; set; }
        /// <summary>
        /// 打开文件后是否可用
        /// </summary>
        public bool IsEnabledAfterOpen { get; set; }
        /// <summary>
        /// 有选中对象时是否可用
        /// </summary>
        public bool IsEnabledWithSelector { get; set; }

        private List<LocalControl> _subControlList = new List<LocalControl>();
        /// <summary>
        /// 子控件
        /// </summary>
        public List<LocalControl> subControlList
        {
            get { return _subControlList; }
        }
    }
}
