using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public partial class ViewportSettingControl : UserControl
    {
        private SViewControl _sviewControl;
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
            if (_sviewControl == null)
            {
                return;
            }
            SViewDesignerParameters m = _sviewControl?.GetDesignerParameters();
            comboBox_BackCulling.SelectedIndex = m.UseCullFace;
            checkBox_FPS.IsChecked = m.Browseframe;
            checkBox_Shadow.IsChecked = m.ShadowMapEnable;
            switch (m.DefaultModelDirection)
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
            checkBox_Grid.IsChecked = m.UseGroundGrid;
            textBox_ViewAngles.Text = _sviewControl.GetCameraFov().ToString();
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            SetViewport();
            _sviewControl.Refresh();
        }

        private void SetViewport()
        {
            if (_sviewControl == null)
            {
                return;
            }
            SViewDesignerParameters m = _sviewControl?.GetDesignerParameters();
            m.UseCullFace = comboBox_BackCulling.SelectedIndex;
            m.Browseframe = checkBox_FPS.IsChecked.Value;
            m.ShadowMapEnable = checkBox_Shadow.IsChecked.Value;
            if (radioButton_XForward.IsChecked == true)
            {
                m.VerticalAxis = "X+";
                _sviewControl?.SetDefaultModelDirection(0);
            }
            else
            {
                if (radioButton_YForward.IsChecked == true)
                {
                    m.VerticalAxis = "Y+";
                    _sviewControl?.SetDefaultModelDirection(2);
                }
                else
                {
                    if (radioButton_ZForward.IsChecked == true)
                    {
                        m.VerticalAxis = "Z+";
                        _sviewControl?.SetDefaultModelDirection(4);
                    }
                    else
                    {
                        if (radioButton_XNegative.IsChecked == true)
                        {
                            m.VerticalAxis = "X-";
                            _sviewControl?.SetDefaultModelDirection(1);
                        }
                        else
                        {
                            if (radioButton_YNegative.IsChecked == true)
                            {
                                m.VerticalAxis = "Y-";
                                _sviewControl?.SetDefaultModelDirection(3);
                            }
                            else
                            {
                                if (radioButton_ZNegative.IsChecked == true)
                                {
                                    m.VerticalAxis = "Z-";
                                    _sviewControl?.SetDefaultModelDirection(5);
                                }

                            }
                        }
                    }
                }
            }
            m.UseGroundGrid = checkBox_Grid.IsChecked.Value;
            float num;
            if (float.TryParse(textBox_ViewAngles.Text, out num) && num > 0f && num <= 180f)
            {
                _sviewControl.SetCameraFov(num);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _cmd.Close();
        }

        private void textBox_ViewAngles_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }
    }
}
