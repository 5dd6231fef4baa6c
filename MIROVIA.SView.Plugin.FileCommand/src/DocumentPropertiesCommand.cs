/*
 * Runs when the command executes: it takes the viewer control from the manager, shows a document
 * properties window as a modal dialog owned by that control's window, and then closes the command.
 */
using System;
using MIROVIA.SView.Base;
using System.Windows;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public class DocumentPropertiesCommand : SAsyncCommand
    {
        private SViewControl sviewControl = null;
        private DocumentPropertiesWindow _documentPropertiesWindow = null;

        protected override void OnAsyncExecute(String[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            InitControl();
            this.Close();
        }

        private void InitControl()
        {
            // The window is created once per command object and reused on later executions.
            if (_documentPropertiesWindow == null)
            {
                _documentPropertiesWindow = new DocumentPropertiesWindow(sviewControl);
            }
            _documentPropertiesWindow.Owner = Window.GetWindow(sviewControl);
            // ShowDialog blocks until the window closes, so Close runs only after the dialog is
            // dismissed.
            bool result = (bool)_documentPropertiesWindow.ShowDialog();
        }
    }
}
