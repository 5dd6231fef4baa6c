/*
 * Shows the "WorkshopsPage" pane when a CreateHotSpotCommand starts and hides it on any other
 * event from that command. Events from other commands, or a null command, leave the pane
 * unchanged.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;

namespace MIROVIA.SView.Plugin
{
    public class PaneBar : PluginPaneBar
    {
        public override void SCommandEventHandler(SCommand sCommand, 
            SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdatePaneBar(sCommand, commandEventArgs.CommandEvent);
        }
        /// <summary>
        /// 更新PaneBar
        /// </summary>
        private void UpdatePaneBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand != null)
            {
                // Exact type match, so subclasses of CreateHotSpotCommand do not toggle the pane.
                if (sCommand.GetType() == typeof(HotSpotCommand.CreateHotSpotCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        // The listener list is cleared on every event from this command, before
                        // the visibility changes.
                        ClearListenerList();
                        SetPaneVisibly("WorkshopsPage", true);                       
                    }
                    else
                    {
                        ClearListenerList();
                        SetPaneVisibly("WorkshopsPage", false);
                    }
                }
            }
        }
    }
}
