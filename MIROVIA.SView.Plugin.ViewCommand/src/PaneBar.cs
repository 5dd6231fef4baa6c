/*
 * Reacts to command lifecycle events by showing or hiding the pane named WorkshopsPage. The
 * overridden handler lets the base class process the event first and then applies its own
 * visibility rule. Commands are matched by exact runtime type, so subclasses of the listed
 * commands are ignored.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Plugin.ViewCommand;

namespace MIROVIA.SView.Plugin
{
    public class PaneBar: PluginPaneBar
    {
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            // Runs after the base handler, so the visibility set here is the last one this method
            // applies.
            UpdatePaneBar(sCommand, commandEventArgs.CommandEvent);
        }

        private void UpdatePaneBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand != null)
            {
                // For roam, search and the four commands in the group below, STARTED shows the
                // pane and every other event hides it.
                if (sCommand.GetType() == typeof(SRoamCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        SetPaneVisibly("WorkshopsPage", true);
                    }
                    else
                    {
                        SetPaneVisibly("WorkshopsPage", false);
                    }
                }
         
                if (sCommand.GetType() == typeof(SSearchCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        SetPaneVisibly("WorkshopsPage", true);
                    }
                    else
                    {
                        SetPaneVisibly("WorkshopsPage", false);
                    }
                }
                if (sCommand.GetType() == typeof(StatisticsCommand)|| 
                    sCommand.GetType() == typeof(SLightCreateCommand)|| 
                    sCommand.GetType() == typeof(SLightEditCommand)|| 
                    sCommand.GetType()==typeof(SCameraStateCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        SetPaneVisibly("WorkshopsPage", true);
                    }
                    else
                    {
                        SetPaneVisibly("WorkshopsPage", false);
                    }
                }
                // Snapshot can only hide the pane: its STARTED event leaves the current visibility
                // unchanged, so a pane shown by another command stays visible.
                if (sCommand.GetType() == typeof(SnapshotCommand))
                {
                    if (commandEvent != SCommandEvent.STARTED)
                    {
                        SetPaneVisibly("WorkshopsPage", false);
                    }
                }
            }
        }
    }
}
