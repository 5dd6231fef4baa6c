/*
 * Base for plugin pane bars: it forwards command events to the listeners registered with the
 * LayoutManager singleton. It also shows or hides named pane pages on the dock layout's UI thread.
 */
using System;
using MIROVIA.SView.Base;
using Xceed.Wpf.AvalonDock.Layout;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// 插件面板栏基类：插件程序集中的MIROVIA.SView.Plugin.PaneBar继承它，命令事件转给登记的面板监听者，并显示或隐藏面板
    /// </summary>
    public class PluginPaneBar
    {
        protected LayoutManager layoutManager = LayoutManager.GetInstance();

        /// <summary>
        /// 把命令事件转给AddListener登记的面板监听者
        /// </summary>
        public virtual void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            layoutManager.ExcuteListener(sCommand, commandEventArgs);
        }

        /// <summary>
        /// 显示（选中）或隐藏名为paneName的面板页
        /// </summary>
        public void SetPaneVisibly(string paneName, bool isVisibly)
        {
            LayoutRoot root = layoutManager.DockLayoutRoot;
            if (root == null)
                return;

            // Invoke runs synchronously on the layout root's dispatcher, so the caller waits until
            // the pane is selected or hidden; without a root nothing happens.
            root.Dispatcher.Invoke(new Action(() =>
            {
                layoutManager.SetSelected(paneName, isVisibly);
            }));
        }

        /// <summary>
        /// 登记名为name的面板的监听者
        /// </summary>
        public void AddListener(string name)
        {
            layoutManager.AddListener(name);
        }

        /// <summary>
        /// 清除登记的监听者
        /// </summary>
        public void ClearListenerList()
        {
            layoutManager.ClearListenerList();
        }
    }
}
