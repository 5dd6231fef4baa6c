using MIROVIA.SView.Base;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// 面板的命令监听者：PaneBar用AddListener登记后，命令事件经LayoutManager.ExcuteListener转给它
    /// </summary>
    public abstract class PanelListener
    {
        public abstract void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs);
    }
}
