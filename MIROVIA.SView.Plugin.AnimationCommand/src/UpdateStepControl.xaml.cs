/*
 * Dialog for updating an animation step: Record camera, instances, PMI and images, each with an
 * "only selected" option. OK reads the current step from the animation step manager and reports OK
 * through resultEvent. Cancel reports Cancel. Only the instance option's enabled state is tied to
 * its parent checkbox.
 */
using System.Windows;
using System.Windows.Controls;
using AnimationDesignerCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// UpdateStepControl.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateStepControl : UserControl
    {
        public event PassResultHandler resultEvent;

        private SViewControl _sviewControl;

        public UpdateStepControl(SViewControl sviewControl)
        {
            InitializeComponent();
            _sviewControl = sviewControl;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // When the control or its animation API is missing, OK returns without raising
            // resultEvent, so the dialog stays open.
            if (_sviewControl == null || _sviewControl.AnimationAPI == null)
                return;

             CCLIAnimationStepManager stepManager = _sviewControl.AnimationAPI.GetSAManager().GetAnimationStepManager();
             CCLIProcess currentStep = stepManager.GetCurrentCLIProcess();
             resultEvent(sender, (int)ReturnCode.OK);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            resultEvent(sender, (int)ReturnCode.Cancel);
        }

        /// <summary>
        /// The "only selected instances" option is usable only while "Record instances" is checked;
        /// IsChecked.Value assumes a two-state checkbox.
        /// </summary>
        private void cbRecordInstance_Click(object sender, RoutedEventArgs e)
        {
            if (cbRecordInstance.IsChecked.Value)
            {
                cbOnlyRecordSelectedInstance.IsEnabled = true;
            }
            else
            {
                cbOnlyRecordSelectedInstance.IsEnabled = false;
            }
        }


    }
}
