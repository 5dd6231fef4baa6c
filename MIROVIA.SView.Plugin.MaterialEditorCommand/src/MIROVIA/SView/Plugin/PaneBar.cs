/*
 * Shows or hides the "WorkshopsPage" pane as material-editor commands start and stop.
 * SCommandEventHandler lets the base pane bar process the event first, then UpdatePaneBar compares
 * the command's exact runtime type against seven material-editor command types. For each match it
 * clears the listener list, then makes the pane visible on STARTED or hides it on any other event.
 */
using MIROVIA.SView.Base;
using System.Windows.Controls;
using System.Windows;
using MIROVIA.SView.PluginBase;
using SyriNex;
using M3DCLI;

namespace MIROVIA.SView.Plugin
{
    public class PaneBar : PluginPaneBar
    {
        /// <summary>
        /// The base handler runs before the pane update, so the visibility set here comes after
        /// anything the base class does for the same event.
        /// </summary>
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdatePaneBar(sCommand, commandEventArgs.CommandEvent);
        }
        private void UpdatePaneBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            // A null command is ignored. Types are compared with GetType() == typeof(...), so a
            // subclass of one of these commands does not match any branch.
            if (sCommand != null)
            {
                //textureLibraryCommand
                if (sCommand.GetType() == typeof(MaterialEditorCommand.MaterialLibraryCommand))
                {
                    // STARTED shows the pane, and every other event, including COMPLETED and
                    // CANCLED, hides it. Both paths clear the listener list before changing
                    // visibility.
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        this.ClearListenerList();                        
                        base.SetPaneVisibly("WorkshopsPage", true);
                    }
                    else
                    {
                        this.ClearListenerList();
                        base.SetPaneVisibly("WorkshopsPage", false);
                    }
                }
                if (sCommand.GetType() == typeof(MaterialEditorCommand.MaterialModelColorCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        this.ClearListenerList();                        
                        base.SetPaneVisibly("WorkshopsPage", true);
                    }
                    else
                    {
                        this.ClearListenerList();
                        base.SetPaneVisibly("WorkshopsPage", false);
                    }
                }
                if (sCommand.GetType() == typeof(MaterialEditorCommand.MaterialTransparentCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        this.ClearListenerList();                        
                        base.SetPaneVisibly("WorkshopsPage", true);
                    }
                    else
                    {
                        this.ClearListenerList();
                        base.SetPaneVisibly("WorkshopsPage", false);
                    }
                }
                // These four command types share one branch with the same show-on-STARTED,
                // hide-otherwise behaviour as the three single-type branches above.
                if (sCommand.GetType() == typeof(MaterialEditorCommand.ViewportBackgroundCommand) ||
                    sCommand.GetType() == typeof(MaterialEditorCommand.MaterialTextureCommand) ||
                    sCommand.GetType() == typeof(MaterialEditorCommand.DecalCommand) ||
                    sCommand.GetType() == typeof(MaterialEditorCommand.ViewportCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        this.ClearListenerList();                        
                        base.SetPaneVisibly("WorkshopsPage", true);
                    }
                    else
                    {
                        this.ClearListenerList();
                        base.SetPaneVisibly("WorkshopsPage", false);
                    }
                }
            }
        }
    }
}
