/*
 * The properties of the selected light: name, intensity (0 to 1, kept as text for the
 * light-intensity editor), colour and shadow casting, written to the SLight as they change.
 */
using System.Globalization;
using System.Windows.Media;
using MIROVIA.SView.Base;
using MIROVIA.SViewDesigner.Property.Resources;
using M3DCLI;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// 灯光属性
    /// </summary>
    public class LightProperty : PropertyData
    {
        public SLight _light;

        public LightProperty(SViewControl inSViewControl, SLight inLight)
            : base(inSViewControl)
        {
            _light = inLight;
        }

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_LightIntensity")]
        [PropertyOrder(2)]
        [System.ComponentModel.Editor(typeof(LightIntensityUserControlEditor), typeof(LightIntensityUserControlEditor))]
        public string lightIntensity
        {
            get { return _lightIntensity; }
            set { _lightIntensity = value; OnPropertyChanged("lightIntensity"); }
        }
        private string _lightIntensity;

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_Color")]
        [PropertyOrder(3)]
        public Color lightColor
        {
            get { return _lightColor; }
            set { _lightColor = value; OnPropertyChanged("lightColor"); }
        }
        private Color _lightColor;

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_CastShadow")]
        [PropertyOrder(4)]
        public bool castShadow
        {
            get { return _castShadow; }
            set { _castShadow = value; OnPropertyChanged("castShadow"); }
        }
        private bool _castShadow;

        protected override void UpdateShape(string propertyName)
        {
            if (_sviewControl == null || _light == null)
            {
                return;
            }

            switch (propertyName)
            {
                case "objectName": _light.SetName(objectName); break;
                case "lightIntensity":
                    float intensity;
                    if (float.TryParse(lightIntensity, NumberStyles.Float, CultureInfo.CurrentCulture, out intensity) && intensity >= 0 && intensity <= 1)
                    {
                        _light.SetIntensity(intensity);
                        _sviewControl.Refresh();
                    }
                    break;
                case "lightColor": _light.SetLightColor(new SyriNex.Color(lightColor.ScR, lightColor.ScG, lightColor.ScB, lightColor.ScA));
                    _sviewControl.Refresh(); break;
                case "castShadow": _light.SetCastShadow(castShadow);
                    _sviewControl.Refresh(); break;
                default: break;
            }
        }
    }
}
