/*
 * Chooses the WPF data template for a view-library item from two flags on the item's ModelView.
 * The camera-update state is checked first, and only when it is set does the model-update state
 * choose between the material template and the part template. Returns null when the item is not a
 * PropertyViewItem or the container is not a FrameworkElement.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using System.Windows.Controls;


namespace MIROVIA.SView.Plugin.ViewCommand
{ /// <summary>
 ///视图库的数据模版类;
 /// </summary>
    public class MyDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>   
        /// 存储属性的控件模板   
        /// </summary>   
        /// <param name="item"></param>   
        /// <param name="container"></param>   
        /// <returns></returns>   
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            System.Windows.FrameworkElement element = container as System.Windows.FrameworkElement;
            PropertyViewItem itemSource = item as PropertyViewItem;
            // Both flags read false when the item is not a PropertyViewItem, so no ModelView call
            // is made on a null item.
            bool state = itemSource != null && itemSource.ModelView.GetUpDataModelState();
            bool cameraState = itemSource != null && itemSource.ModelView.GetUpDataCameraState();
            System.Windows.DataTemplate template = null;
            // Example: with cameraState false and state true, the result is still ViewCamera,
            // because this check comes first.
            if (itemSource != null && element != null && !cameraState)
            {//加载 视图库 视图显示模式模板
                template = element.FindResource("ViewCamera") as System.Windows.DataTemplate;
            }
            else
            {
                if (itemSource != null && element != null && state)
                {
                    //加载 视图库  材质模版
                    template = element.FindResource("MaterialNameItemControl") as System.Windows.DataTemplate;
                }
                else
                {
                    if (itemSource != null && element != null && cameraState)
                    {//加载 视图库 视图更新部件模板
                        template = element.FindResource("ViewPart") as System.Windows.DataTemplate;
                    }
                }
            }

            return template;
        }
    }
}
