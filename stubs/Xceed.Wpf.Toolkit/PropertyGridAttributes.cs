/*
 * Stand-in for Xceed.Wpf.Toolkit.PropertyGrid.Attributes (the toolkit is not available as a package): the
 * property and category orders the stand-in PropertyGrid sorts by, and the value/display-name
 * lists that IItemsSource classes return.
 */
using System;
using System.Collections.Generic;

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }

    /// <summary>
    /// The place of a category in the grid, set on the class; Category is the name the grid
    /// compares with the properties' categories (a subclass may translate CategoryValue).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CategoryOrderAttribute : Attribute
    {
        public CategoryOrderAttribute(string categoryName, int order)
        {
            CategoryValue = categoryName;
            Order = order;
        }

        public string CategoryValue { get; private set; }

        public virtual string Category
        {
            get { return CategoryValue; }
        }

        public int Order { get; private set; }
    }

    public interface IItemsSource
    {
        ItemCollection GetValues();
    }

    public class Item
    {
        public object Value { get; set; }

        public string DisplayName { get; set; }
    }

    public class ItemCollection : List<Item>
    {
        public void Add(object value, string displayName)
        {
            Add(new Item { Value = value, DisplayName = displayName });
        }
    }
}
