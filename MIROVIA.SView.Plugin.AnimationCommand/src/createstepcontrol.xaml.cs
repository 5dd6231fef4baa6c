/*
 * Panel for creating an animation step. It proposes a default step name and passes OK or Cancel to
 * the host through ResultEvent, which must be subscribed before either button is clicked. OK is
 * passed on only when a view, its animation API and a non-empty step name are present. The option
 * to record only selected instances can be used only while instance recording is checked.
 */
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using AnimationDesignerCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public partial class CreateStepControl : System.Windows.Controls.UserControl
    {
        public event PassResultHandler ResultEvent;
        SViewControl _sviewControl;
        public CreateStepControl(MIROVIA.SView.Base.SViewControl sviewControl)
        {
            InitializeComponent();
            _sviewControl = sviewControl;
            InitControl();
        }

        /// <summary>
        /// Builds the default name from the "Step" resource string plus one more than the value
        /// RegisterProcessID returns. A return of 4 gives the resource text followed by 5. The text
        /// box is left unchanged if there is no animation manager or no active process.
        /// </summary>
        private void InitControl()
        {
            if (_sviewControl.GetAnimationManager() == null)
                return;
            if (_sviewControl.GetAnimationManager().GetCurrentActiveProcess() == null)
                return;
            int id =_sviewControl.GetAnimationManager().GetCurrentActiveProcess().RegisterProcessID();
            string defaultStepName = ControlResource.FindString("Step");
            id += 1;
            defaultStepName += id.ToString();
            this.StepNameTextBox.Text = defaultStepName;
        }

        private void OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_sviewControl == null || _sviewControl.AnimationAPI == null)
                return;
            _sviewControl.AnimationAPI.GetSAManager().GetAnimationStepManager().GetCurrentCLIProcess();
            // An empty name shows a prompt and does not raise ResultEvent, so the panel stays
            // open.
            if (this.StepNameTextBox.Text == "")
            {
                System.Windows.MessageBox.Show(ControlResource.FindString("InputNewStepName"), "SViewDesigner", MessageBoxButton.OK);
                return;
            }
            ResultEvent(sender, (int)ReturnCode.OK);
        }
        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ResultEvent(sender, (int)ReturnCode.Cancel);
        }

        /// <summary>
        /// Keeps the only-selected-instances box enabled exactly when the record-instance box is
        /// checked.
        /// </summary>
        private void cbRecordInstance_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.cbRecordInstance.IsChecked.Value)
            {
                this.cbOnlyRecordSelectedInstance.IsEnabled = true;
            }
            else
            {
                this.cbOnlyRecordSelectedInstance.IsEnabled = false;
            }
        }
    }
}
