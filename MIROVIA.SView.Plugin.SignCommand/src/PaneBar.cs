/*
 * Adjusts the side pane as commands start and stop, after the base handler has seen each event.
 * When an annotation create or annotation edit command starts, it clears the listener list and
 * shows "WorkshopsPage". On any other event from those commands it clears the list and hides the
 * page. When the component-name or serial-number command starts, it fires a begin event on the
 * current view control.
 */
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Base;
namespace MIROVIA.SView.Plugin
{
    public class PaneBar : PluginPaneBar
    {
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdatePaneBar(sCommand, commandEventArgs.CommandEvent);
        }
        private void UpdatePaneBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand != null)
            {
                // Matching uses the exact runtime type, so a subclass of one of these commands
                // does not enter these branches.
                if (sCommand.GetType() == typeof(SignCommand.AnnotationCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        ClearListenerList();
                        this.SetPaneVisibly("WorkshopsPage", true);
                    }
                    else
                    {
                        // Every event other than STARTED lands here, whether it is completion or
                        // cancel, and hides the page.
                        ClearListenerList();
                        this.SetPaneVisibly("WorkshopsPage", false);
                    }
                }
                if (sCommand.GetType() == typeof(SignCommand.AnnotationEditCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        ClearListenerList();
                        this.SetPaneVisibly("WorkshopsPage", true);
                    }
                    else
                    {
                        ClearListenerList();
                        this.SetPaneVisibly("WorkshopsPage", false);
                    }
                }

                // These two commands affect only the view control and only on start; the pane is
                // left unchanged and their other events are ignored.
                if (sCommand.GetType() == typeof(SignCommand.SSignComponentNameCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        layoutManager.currentSViewControl.FireCreateCompNameBeginEvent();
                    }
                }
                if (sCommand.GetType() == typeof(SignCommand.SSignSerialNumberCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        layoutManager.currentSViewControl.FireCreateSerialNumberBeginEvent();
                    }
                }
            }
        }
    }
}
