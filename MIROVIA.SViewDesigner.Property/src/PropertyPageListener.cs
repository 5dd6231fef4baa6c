/*
 * Relays command completion to the property page: when a command reports COMPLETED, the page's
 * UpdatePanelData runs on the page's dispatcher thread with the command's view.
 */
using System;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Base;
using MIROVIA.SView.SViewUserControl;
using M3DCLI;
using System.Windows.Controls;
using System.Windows;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// 属性窗体监听器
    /// </summary>
    class PropertyPageListener : PanelListener
    {
        /// <summary>
        /// 属性页
        /// </summary>
        private PropertyPage _page;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="page">属性页</param>
        public PropertyPageListener(PropertyPage page)
        {
            _page = page;
        }

        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            if (commandEventArgs.CommandEvent == SCommandEvent.COMPLETED)
            {
                // Invoke blocks the calling thread until the update has run on the page's
                // dispatcher thread.
                _page.Dispatcher.Invoke(new Action(() =>
                        _page.UpdatePanelData(sCommand.GetManager().GetSView())
                        ));
            }
        }
    }
}
