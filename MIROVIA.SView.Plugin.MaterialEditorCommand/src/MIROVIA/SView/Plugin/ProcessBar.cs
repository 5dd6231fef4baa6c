/*
 * Listens to command events and, for a command whose runtime type is exactly
 * MaterialTransparentCommand, registers the plugin progress bar's Show method as that command's
 * edit-progress handler.
 */
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin
{
    internal class ProcessBar : PluginProcessBar
    {
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            UpdateProcessBar(sCommand, commandEventArgs.CommandEvent);
        }
        private void UpdateProcessBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand != null)
            {
                // Exact type comparison means subclasses are not matched; the event kind is not
                // checked, so any event from such a command triggers the registration.
                if (sCommand.GetType() == typeof(MaterialEditorCommand.MaterialTransparentCommand))
                {
                    MaterialEditorCommand.MaterialTransparentCommand materialTransparentCommand = sCommand as MaterialEditorCommand.MaterialTransparentCommand;
                    if (materialTransparentCommand != null)
                    {
                        materialTransparentCommand.AddEditProcessHandle(base.Show);
                    }
                }
            }
        } 
    }
}
