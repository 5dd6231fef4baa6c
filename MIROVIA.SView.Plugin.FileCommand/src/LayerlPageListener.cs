/*
 * Refreshes a ModelLayerPage's panel data whenever a command completes, running the update
 * synchronously on the page's dispatcher. ViewControl is stored for callers, but the shown handler
 * does not read it.
 */
using System;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.SViewExtension.HotSpot;
using M3DCLI;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// PanelListener监听
    /// </summary>
    internal class LayerlPageListener : PanelListener
    {
        private ModelLayerPage _page;

        private SViewControl _viewControl;
        public SViewControl ViewControl
        {
            get
            {
                return _viewControl;
            }
            set
            {
                _viewControl = value;
            }
        }
        public LayerlPageListener(ModelLayerPage page)
        {
            this._page = page;
        }
        /// <summary>
        /// 命令相关事件处理
        /// </summary>
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            // Events other than COMPLETED are ignored.
            if (commandEventArgs.CommandEvent == SCommandEvent.COMPLETED)
            {
                _page.Dispatcher.Invoke((Action)(() => { _page.UpdatePanelData(sCommand.GetManager().GetSView()); }));
            }
        }

       
    }
}
