/*
 * Sets the process bar text when a roam or same-colour selection command changes state, choosing
 * the command by exact runtime type.
 */
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Plugin.ViewCommand;

namespace MIROVIA.SView.Plugin
{
    class ProcessBar : PluginProcessBar
    {
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            // The base handler is not called here; only this update runs.
            UpdateProcessBar(sCommand, commandEventArgs.CommandEvent);
        }

        private void UpdateProcessBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand != null)
            {
                if (sCommand.GetType() == typeof(SRoamCommand))
                {
                    // Only STARTED matters for roam: with the walk-through open the localized
                    // WalkingDescription string is shown, otherwise the text is cleared; later
                    // roam events leave the text as it is.
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        SRoamCommand roam = (sCommand as SRoamCommand);
                        if (roam != null)
                        {
                            if (roam.WalkThroughOpened)
                            {
                                Show(ControlResource.FindString("WalkingDescription"));
                            }
                            else
                            {
                                Show("");
                            }
                        }
                    }
                }
                else if (sCommand.GetType() == typeof(SSelectSameColorModelCommand))
                {
                    // Any event but STARTED clears the text; STARTED itself leaves it unchanged.
                    if (commandEvent != SCommandEvent.STARTED)
                    {
                        Show("");
                    }
                }
            }

        }
    }
}
