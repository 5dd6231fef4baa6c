/*
 * Edits the name and description of a process (CCLIProcessManager) or a step (CCLIProcess) in two
 * text boxes and reports the outcome through resultEvent. The constructor stores the type and
 * object, builds the XAML controls, then fills the boxes. OK sends code 1 with the edited texts,
 * and Cancel sends 0 with empty strings.
 */
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Plugin.AnimationCommand;
using AnimationDesignerCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public partial class AnimationProperty : UserControl
    {
        public event AnimationPropertyPassResultHandler resultEvent;

        private AnimationData.AnimationType aniType;
        private object aniObject = null;

        public AnimationProperty(AnimationData.AnimationType aniType, object aniObject)
        {
            this.aniType = aniType;
            this.aniObject = aniObject;

            // InitializeComponent must run first, because InitControl writes into the text boxes
            // it creates.
            InitializeComponent();
            InitControl();
        }

        private void InitControl()
        {
            if (null == aniObject)
                return;

            string strName = null;
            string strDesc = null;
            // Any other type leaves both boxes with null text.
            if (aniType == AnimationData.AnimationType.AnimationType_Process)
            {
                CCLIProcessManager process = (CCLIProcessManager)aniObject;
                strName = process.GetName();
                strDesc = process.GetDesc();
            }
            else if (aniType == AnimationData.AnimationType.AnimationType_Step)
            {
                CCLIProcess step = (CCLIProcess)aniObject;
                strName = step.GetName();
                strDesc = step.GetDesc();
            }

            this.AnimationNameTextBox.Text = strName;
            this.AnimationDescriptionTextBox.Text = strDesc;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // With no object, OK raises nothing, while Cancel still reports 0.
            if (null == aniObject)
                return;

            string name = this.AnimationNameTextBox.Text;
            string desc = this.AnimationDescriptionTextBox.Text;

            // The event is raised without a null check, so a handler must be attached before
            // either button is clicked.
            resultEvent(this, 1, name, desc);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            resultEvent(this, 0, "", "");
        }
    }
}
