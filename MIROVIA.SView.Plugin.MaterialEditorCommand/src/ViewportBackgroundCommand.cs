/*
 * Opens the viewport background settings page. Each time it runs, it takes the current view from
 * the manager and passes that view and the command to a settings control. It then reloads the
 * control from the view's parameters and adds it to the workshops pane.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class ViewportBackgroundCommand : SAsyncCommand
    {
        private ViewportBackgroundSettingControl _viewportBackgroundSettingControl;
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
            // The control is created once and kept, so later runs reuse the same instance but
            // still rebind and reload it.
            if (_viewportBackgroundSettingControl == null)
            {
                _viewportBackgroundSettingControl = new ViewportBackgroundSettingControl();
            }

            _viewportBackgroundSettingControl?.SetSViewControl(sviewControl);
            _viewportBackgroundSettingControl?.SetCommand(this);
            _viewportBackgroundSettingControl?.InitControl();
            AddPageToPane(_viewportBackgroundSettingControl, "WorkshopsPage");
        }
    }
}
