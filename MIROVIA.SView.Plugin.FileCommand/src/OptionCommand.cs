/*
 * Shows a modal options dialog over the window hosting the SView control, then closes the command
 * after the dialog is dismissed.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using System;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public class OptionCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        private OptionsWindow _optionWindow;
        public OptionCommand() : base()
        {
        }

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = this.GetManager().GetSView();

            InitControl();
            this.Close();
        }

        private void InitControl()
        {
            try
            {
                // Built once per command instance and reused on later runs.
                if (_optionWindow == null)
                {
                    _optionWindow = new OptionsWindow(sviewControl);
                }
                // Owner is reset on each run to the window currently hosting the control.
                _optionWindow.Owner = System.Windows.Window.GetWindow(sviewControl);
                var dialogResult = _optionWindow?.ShowDialog();
            }
            catch (Exception ex)
            {
                // Failures in creating or showing the dialog are reported rather than propagated.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }




    }
}
