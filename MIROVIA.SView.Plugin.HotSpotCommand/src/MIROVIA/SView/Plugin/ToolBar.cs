/*
 * Toolbar that sends each command event to the base handler and then to UpdateToolBar.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;

namespace MIROVIA.SView.Plugin
{
    public class ToolBar : PluginToolBar
    {
        public ToolBar()
        {
        }
        public override void SCommandEventHandler(SCommand sCommand,
            SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdateToolBar(sCommand, commandEventArgs.CommandEvent);
        }
        /// <summary>
        /// Empty body, so only the base handling affects the toolbar.
        /// </summary>
        private void UpdateToolBar(SCommand sCommand, SCommandEvent commandEvent)
        {
        }
    }
}
