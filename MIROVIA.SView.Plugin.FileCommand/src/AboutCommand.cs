/*
 * Shows the about window as a modal dialog owned by the window that hosts the SView control, then
 * closes the command once the dialog is dismissed.
 */
using System.Windows.Controls;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using System.Windows;
using MIROVIA.SView.Base.Extern;
using M3DCLI;
using MIROVIA.SView.SViewUserControl;
using AnimationDesignerCLI;
using System.Windows.Threading;
using MIROVIA.SView.ControlData;
using MIROVIA.SView.SViewExtension;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public class AboutCommand : MIROVIA.SView.Base.SAsyncCommand
    {

        private MIROVIA.SView.Base.SViewControl sviewControl;

        private AboutWindow _aboutWindow = null;
        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            InitControl();
            // Runs only after the modal dialog has returned.
            this.Close();
        }

        /// <summary>
        /// 初始化窗口
        /// </summary>
        private void InitControl()
        {
            // The window is created once per command instance and reused on later executions.
            if (_aboutWindow == null)
            {
                _aboutWindow = new AboutWindow(sviewControl);
            }
            _aboutWindow.Owner = Window.GetWindow(sviewControl);
            // ShowDialog blocks until the user closes the window.
            bool result = _aboutWindow.ShowDialog().Value;

            return;
        }
    }
}
