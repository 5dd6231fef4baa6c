using System;

namespace MIROVIA.SView.ControlData
{
    /// <summary>
    /// 菜单控件数据：标签、图标和要执行的命令名
    /// </summary>
    public class ControlData
    {
        /// <summary>
        /// 显示的标签
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// 小图标
        /// </summary>
        public Uri SmallImage { get; set; }

        /// <summary>
        /// 点击时执行的命令名
        /// </summary>
        public string CommandName { get; set; }
    }

    /// <summary>
    /// 按钮数据
    /// </summary>
    public class ButtonData : ControlData
    {
    }

    /// <summary>
    /// 菜单项数据
    /// </summary>
    public class MenuItemData : ControlData
    {
    }
}
