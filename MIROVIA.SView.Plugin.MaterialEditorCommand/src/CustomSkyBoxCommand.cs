/*
 * Opens a CustomSkyBoxWindow as a modal dialog owned by the viewer's window and closes the command
 * once that dialog is dismissed.
 */
using MIROVIA.SView.Base;
using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class CustomSkyBoxCommand : SAsyncCommand
    {
        private SViewControl sviewControl = null;

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = this.GetManager().GetSView();
            InitControl();
            Close();
        }

        public void InitControl()
        {
            var dlg = new CustomSkyBoxWindow();
            dlg.Owner = Window.GetWindow(sviewControl);
            // ShowDialog blocks until the window closes, so the Close call in OnExecute runs only
            // afterwards.
            dlg.ShowDialog();
        }
    }
}
