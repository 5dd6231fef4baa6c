/*
 * Opens the viewport settings page. Each time it runs, it takes the current view from the manager
 * and binds that view and the command to a settings control. It then initialises the control and
 * adds it to the workshops pane.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class ViewportCommand : SAsyncCommand
    {
        private ViewportSettingControl _viewportSettingControl;
        SViewControl sviewControl;

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            InitControl();
        }

        private void InitControl()
        {
            // The control is created once and reused on later runs, but it is rebound and
            // reinitialised every time.
            if (_viewportSettingControl == null)
            {
                _viewportSettingControl = new ViewportSettingControl();
            }

            _viewportSettingControl?.SetSViewControl(sviewControl);
            _viewportSettingControl?.SetCommand(this);
            _viewportSettingControl?.InitControl();
            AddPageToPane(_viewportSettingControl, "WorkshopsPage");
        }
    }
}
