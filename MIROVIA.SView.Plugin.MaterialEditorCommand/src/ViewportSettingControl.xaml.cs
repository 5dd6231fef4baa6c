/*
 * A WPF panel that loads viewport display settings from an SViewControl into its widgets and
 * writes edited values back. SetSViewControl must be called before InitControl or the OK button
 * does anything, and SetCommand before Cancel is used. InitControl fills the back-culling index,
 * FPS, shadow, grid and model-direction widgets from the designer parameters, and the
 * field-of-view box from the camera. OK runs SetViewport, which writes the widget states back into
 * the object GetDesignerParameters returns and sets the direction and field of view, then
 * refreshes the viewer.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public partial class ViewportSettingControl : UserControl
    {
        /// <summary>
        /// Viewer whose designer parameters and camera this panel reads and changes.
        /// </summary>
        private SViewControl _sviewControl;
        /// <summary>
        /// Command whose Close is called by the Cancel button.
        /// </summary>
        private ViewportCommand _cmd;

        public ViewportSettingControl()
        {
            InitializeComponent();
        }

        public void SetSViewControl(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        public void SetCommand(ViewportCommand cmd)
        {
            _cmd = cmd;
        }

        public void InitControl()
        {
            // Without a viewer the widgets keep their XAML defaults.
            if (_sviewControl == null)
            {
                return;
            }
            SViewDesignerParameters parameters = _sviewControl?.GetDesignerParameters();
            // The combo box index is used directly as the cull-face value, so the item order must
            // match those numbers.
            comboBox_BackCulling.SelectedIndex = parameters.UseCullFace;
            checkBox_FPS.IsChecked = parameters.Browseframe;
            checkBox_Shadow.IsChecked = parameters.ShadowMapEnable;
            // Direction codes map as 0 X+, 1 X-, 2 Y+, 3 Y-, 4 Z+, 5 Z-; any other value, such as
            // 7, selects Y+.
            switch (parameters.DefaultModelDirection)
            {
                case 0:
                    radioButton_XForward.IsChecked = true;
                    break;
                case 1:
                    radioButton_XNegative.IsChecked = true;
                    break;
                case 2:
                    radioButton_YForward.IsChecked = true;
                    break;
                case 3:
                    radioButton_YNegative.IsChecked = true;
                    break;
                case 4:
                    radioButton_ZForward.IsChecked = true;
                    break;
                case 5:
                    radioButton_ZNegative.IsChecked = true;
                    break;
                default:
                    radioButton_YForward.IsChecked = true;
                    break;
            }
            checkBox_Grid.IsChecked = parameters.UseGroundGrid;
            textBox_ViewAngles.Text = _sviewControl.GetCameraFov().ToString();
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any run of non-digits, and marking the event handled blocks that
            // input, so "5" is accepted while "." or "-" are rejected.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Settings are applied before Refresh so the redraw uses the new values.
            SetViewport();
            _sviewControl.Refresh();
        }

        private void SetViewport()
        {
            if (_sviewControl == null)
            {
                return;
            }
            SViewDesignerParameters parameters = _sviewControl?.GetDesignerParameters();
            parameters.UseCullFace = comboBox_BackCulling.SelectedIndex;
            parameters.Browseframe = checkBox_FPS.IsChecked.Value;
            parameters.ShadowMapEnable = checkBox_Shadow.IsChecked.Value;
            // Mirrors the mapping in InitControl, storing both the axis label and the numeric
            // direction; if no radio button is checked, neither is changed.
            if (radioButton_XForward.IsChecked == true)
            {
                parameters.VerticalAxis = "X+";
                _sviewControl?.SetDefaultModelDirection(0);
            }
            else
            {
                if (radioButton_YForward.IsChecked == true)
                {
                    parameters.VerticalAxis = "Y+";
                    _sviewControl?.SetDefaultModelDirection(2);
                }
                else
                {
                    if (radioButton_ZForward.IsChecked == true)
                    {
                        parameters.VerticalAxis = "Z+";
                        _sviewControl?.SetDefaultModelDirection(4);
                    }
                    else
                    {
                        if (radioButton_XNegative.IsChecked == true)
                        {
                            parameters.VerticalAxis = "X-";
                            _sviewControl?.SetDefaultModelDirection(1);
                        }
                        else
                        {
                            if (radioButton_YNegative.IsChecked == true)
                            {
                                parameters.VerticalAxis = "Y-";
                                _sviewControl?.SetDefaultModelDirection(3);
                            }
                            else
                            {
                                if (radioButton_ZNegative.IsChecked == true)
                                {
                                    parameters.VerticalAxis = "Z-";
                                    _sviewControl?.SetDefaultModelDirection(5);
                                }

                            }
                        }
                    }
                }
            }
            parameters.UseGroundGrid = checkBox_Grid.IsChecked.Value;
            float fieldOfView;
            // The angle is applied only if it parses with the current culture and lies in (0,
            // 180]; "60" is applied, while "0" or "200" leave the camera's current field of view.
            if (float.TryParse(textBox_ViewAngles.Text, out fieldOfView) && fieldOfView > 0f && fieldOfView <= 180f)
            {
                _sviewControl.SetCameraFov(fieldOfView);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without calling SetViewport, so edits not yet applied with OK are dropped.
            _cmd.Close();
        }

        private void textBox_ViewAngles_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }
    }
}
