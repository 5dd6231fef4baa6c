/*
 * Keeps the "Signet" ribbon split button in step with the signet command. On start, it passes the
 * gallery's selected item to the command and checks the button; on completion or cancel, it
 * unchecks it. Other events and other commands leave the button as it is.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.ControlData;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Plugin.SignCommand;

namespace MIROVIA.SView.Plugin
{
    class ToolBar : PluginToolBar
    {
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdateToolBar(sCommand, commandEventArgs.CommandEvent);
        }

        private void UpdateToolBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            // Exact type match, so subclasses of the signet command are not handled here.
            if (sCommand != null && sCommand.GetType() == typeof(SignetCommand))
            {
                System.Windows.Controls.Ribbon.RibbonSplitButton galleryCombo = PluginToolBar.MainRibbonMenu.FindName("Signet") as System.Windows.Controls.Ribbon.RibbonSplitButton;
                if (commandEvent == SCommandEvent.STARTED)
                {
                    // An item is passed only when the button's CommandParameter is a
                    // GalleryData<object>; otherwise the command gets no selection from the
                    // gallery.
                    GalleryData<object> gallery = (galleryCombo.CommandParameter) as GalleryData<object>;
                    if (gallery != null)
                    {
                        (sCommand as SignetCommand).SetSelectItem(gallery.SelectedItem);
                    }
                    galleryCombo.IsChecked = true;
                }
                else if (commandEvent == SCommandEvent.COMPLETED || commandEvent == SCommandEvent.CANCLED)
                {
                    galleryCombo.IsChecked = false;
                }
            }
        }
    }
}
