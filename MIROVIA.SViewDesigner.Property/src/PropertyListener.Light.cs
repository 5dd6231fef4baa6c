/*
 * The other half of PropertyListener: the light case of its selection sort. A selected light
 * (SLight) fills a LightProperty with its name, intensity, colour and shadow setting, records
 * the light for undo like a model, and hands the property to the page.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SViewDesigner.Property
{
    partial class PropertyListener
    {
        private void UpdateLightProperty(Selector selector)
        {
            List<SShape> shapes = selector.GetShapes();
            SLight light = (shapes.Last()) as SLight;
            if (light == null)
            {
                return;
            }
            //记录属性操作历史：
            _propertyPage._viewControl.GetUnDoRecorder().EditInstance(light);

            LightProperty property = new LightProperty(_propertyPage._viewControl, light);
            property.objectName = light.GetName();
            property.lightIntensity = light.GetIntensity().ToString("F2", CultureInfo.CurrentCulture);
            SyriNex.Color color = light.GetLightColor();
            if (color != null)
            {
                property.lightColor = Color.FromScRgb(color.m_a, color.m_r, color.m_g, color.m_b);
            }
            property.castShadow = light.CastShadow();

            _propertyPage.SetLightData(property);
            property.bIsNeedUpdate = true;
        }
    }
}
