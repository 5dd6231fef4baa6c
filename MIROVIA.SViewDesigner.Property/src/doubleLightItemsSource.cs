/*
 * Supplies the property grid's three-choice list for a cull-face option, pairing the stored values
 * Model, Off and On with localized display text.
 */
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using MIROVIA.SView.Base.Utils;


namespace MIROVIA.SViewDesigner.Property
{
    public class doubleLightItemsSource : IItemsSource
    {
        public ItemCollection GetValues()
        {
            ItemCollection items = new ItemCollection();
            items.Add("Model", ControlResource.FindString("CullFace_Flag"));
            items.Add("Off", ControlResource.FindString("CullFace_Off"));
            items.Add("On", ControlResource.FindString("CullFace_On"));
            return items;
        }
    }
}
