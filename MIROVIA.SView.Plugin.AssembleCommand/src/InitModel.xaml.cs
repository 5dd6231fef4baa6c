/*
 * Shows a form for a new model's name and X, Y and Z offsets, pre-filled with "NewModel" and 0.0
 * offsets. On OK it validates the fields, parses the offsets and raises resultEvent with status 1.
 * On Cancel it raises resultEvent with status 0. An invalid field is reset to its default before
 * the user is told the parameters are invalid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// InitModel.xaml 的交互逻辑
    /// </summary>
    public partial class InitModel : UserControl
    {
        /// <summary>
        /// Raised with this control as sender, a status of 1 for OK or 0 for Cancel, then the name
        /// and the three offsets as floats.
        /// </summary>
        public event CreateModelPassResultHandler resultEvent;
        public InitModel()
        {
            InitializeComponent();
            InitControl();
        }

        void InitControl()
        {
            textBoxModelName.Text = "NewModel";
            textBoxXOffset.Text = "0.0";
            textBoxYOffset.Text = "0.0";
            textBoxZOffset.Text = "0.0";
        }

        /// <summary>
        /// Checks name, X, Y and Z in that order and stops at the first bad field. Only that field
        /// is reset to its default, so the fields after it are not checked on this pass.
        /// </summary>
        bool IsValidFormat()
        {
            bool isValid = true;
            string buf = textBoxModelName.Text;
            if (buf == "")
            {
                isValid = false;
                textBoxModelName.Text = "NewModel";
            }
            if (isValid == false)
                return isValid;
            buf = textBoxXOffset.Text;
            try
            {
                // Only whether parsing throws matters here; the value is discarded and parsed
                // again in buttonOK_Click.
                Convert.ToDouble(buf);
            }
            catch
            {
                isValid = false;
                textBoxXOffset.Text = "0.0";
            }
            if (isValid == false)
                return isValid;
            buf = textBoxYOffset.Text;
            try
            {
                Convert.ToDouble(buf);
            }
            catch
            {
                textBoxYOffset.Text = "0.0";
                isValid = false;
            }
            if (isValid == false)
                return isValid;
            buf = textBoxZOffset.Text;
            try
            {
                Convert.ToDouble(buf);
            }
            catch
            {
                textBoxZOffset.Text = "0.0";
                isValid = false;
            }

            return isValid;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // A status of 0, an empty name and zero offsets mark the dialog as cancelled.
            resultEvent(this, 0, "", 0, 0, 0);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidFormat() == false)
            {
                MessageBox.Show(ControlResource.FindString("InvalidPara"));
                return;
            }
            string strName = textBoxModelName.Text;
            // IsValidFormat has just parsed this same text without an exception, so these
            // conversions succeed.
            double x = Convert.ToDouble(textBoxXOffset.Text);
            double y = Convert.ToDouble(textBoxYOffset.Text);
            double z = Convert.ToDouble(textBoxZOffset.Text);
            // The doubles are narrowed to float, so an offset such as 0.1 arrives as the nearest
            // float value.
            resultEvent(this, 1, strName, (float)x, (float)y, (float)z);
        }
    }
}
