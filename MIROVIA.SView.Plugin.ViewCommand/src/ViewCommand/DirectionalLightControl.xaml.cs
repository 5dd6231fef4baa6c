using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Plugin.ViewCommand;
using M3DCLI;

namespace MIROVIA.SView.Base.Ribbons
{
    /// <summary>
    /// 方向灯编辑面板：名称、强度、颜色、投射阴影、显示标记；确定后写回灯光并更新“协同”面板
    /// </summary>
    public partial class DirectionalLightControl : UserControl
    {
        private SViewControl _sviewControl;
        private SLightEditCommand _command;
        private SDirectionalLight _light;

        public DirectionalLightControl()
        {
            InitializeComponent();
        }

        public void SetSViewControl(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        public void SetCommand(SLightEditCommand command)
        {
            _command = command;
        }

        public void SetLight(SDirectionalLight light)
        {
            _light = light;
        }

        /// <summary>
        /// 用当前灯光的值初始化界面
        /// </summary>
        public void InitEditControl()
        {
            labelName.Content = ControlResource.FindString("Light_Name");
            labelIntensity.Content = ControlResource.FindString("Light_Intensity");
            labelColor.Content = ControlResource.FindString("Light_Color");
            checkCastShadow.Content = ControlResource.FindString("Light_CastShadow");
            checkShowSign.Content = ControlResource.FindString("Light_ShowSign");
            if (_light == null)
            {
                return;
            }
            textName.Text = _light.GetName();
            textIntensity.Text = _light.GetIntensity().ToString(CultureInfo.InvariantCulture);
            SyriNex.Color color = _light.GetLightColor();
            if (color != null)
            {
                lightColor.SelectedColor = System.Windows.Media.Color.FromScRgb(color.m_a, color.m_r, color.m_g, color.m_b);
            }
            checkCastShadow.IsChecked = _light.CastShadow();
            checkShowSign.IsChecked = _light.GetShowSimpleSign();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (_light != null)
            {
                float intensity;
                if (float.TryParse(textIntensity.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out intensity))
                {
                    _light.SetIntensity(intensity);
                }
                if (!string.IsNullOrEmpty(textName.Text))
                {
                    _light.SetName(textName.Text);
                }
                if (lightColor.SelectedColor.HasValue)
                {
                    System.Windows.Media.Color selectedColor = lightColor.SelectedColor.Value;
                    _light.SetLightColor(new SyriNex.Color(selectedColor.ScR, selectedColor.ScG, selectedColor.ScB, selectedColor.ScA));
                }
                _light.SetCastShadow(checkCastShadow.IsChecked == true);
                _light.SetShowSimpleSign(checkShowSign.IsChecked == true);
                _sviewControl?.Refresh();
                _command?.EditObjectToTeamworkPane(_light);
            }
            _command?.Close();
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            _command?.Close();
        }
    }
}
