/*
 * Connects the process bar's Show method to the sign commands so they can push prompt text to it.
 * Unlike the pane and tool bars, it does not call the base handler. The annotation command gets
 * the hook when it starts and has its text cleared on any other event. The component-name and
 * serial-number commands get the hook on every event they raise.
 */
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Base;
namespace MIROVIA.SView.Plugin
{
    class ProcessBar : PluginProcessBar
    {
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            UpdateProcessBar(sCommand, commandEventArgs.CommandEvent);
        }
        private void UpdateProcessBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand != null)
            {
                if (sCommand.GetType() == typeof(SignCommand.AnnotationCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        // After the exact type check above, this cast cannot yield null for a
                        // non-null command.
                        SignCommand.AnnotationCommand cmd = sCommand as SignCommand.AnnotationCommand;
                        if (cmd != null)
                        {
                            // AddEditProcessHandle assigns rather than adds, so each start
                            // replaces the earlier handler instead of stacking a second one.
                            cmd.AddEditProcessHandle(new SignCommand.AnnotationCommand.EditProcessHandle(Show));
                        }
                    }
                    else
                    {
                        // Show with an empty string clears the prompt once the annotation command
                        // stops.
                        this.Show("");
                    }
                }
                else if (sCommand.GetType() == typeof(SignCommand.SSignComponentNameCommand))
                {
                    SignCommand.SSignComponentNameCommand cmd = sCommand as SignCommand.SSignComponentNameCommand;
                    if (cmd != null)
                    {
                        cmd.AddEditProcessHandle(new SignCommand.SSignComponentNameCommand.EditProcessHandle(Show));
                    }
                }
                else if (sCommand.GetType() == typeof(SignCommand.SSignSerialNumberCommand))
                {
                    SignCommand.SSignSerialNumberCommand cmd = sCommand as SignCommand.SSignSerialNumberCommand;
                    if (cmd != null)
                    { 
                        cmd.AddEditProcessHandle(new SignCommand.SSignSerialNumberCommand.EditProcessHandle(Show));
                    }
                }
            }
        }
    }
}
