/*
 * Stand-in for the PropertyGrid of the Xceed.Wpf.Toolkit assembly (not available as a package). It lists
 * the browsable public properties of SelectedObject, grouped under their categories and ordered
 * by PropertyOrder, one row each: the display name and an editor. Categories named by a
 * CategoryOrder attribute on the object's class come first, in that order. A property whose Editor
 * attribute names an ITypeEditor gets that editor (ResolveEditor with the row's PropertyItem);
 * others get a check box (bool), a combo box (enum) or a text box, bound to the property.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    public class PropertyGrid : ContentControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register("SelectedObject", typeof(object), typeof(PropertyGrid),
            new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).Fill()));

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        /// <summary>
        /// Context menu of each property name; null shows none.
        /// </summary>
        public ContextMenu AdvancedOptionsMenu { get; set; }

        private void Fill()
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            object instance = SelectedObject;
            if (instance != null)
            {
                var properties = TypeDescriptor.GetProperties(instance).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable)
                    .OrderBy(p => CategoryOrder(instance, p.Category)).ThenBy(p => p.Category).ThenBy(p => Order(p)).ThenBy(p => p.DisplayName);
                string category = null;
                foreach (PropertyDescriptor property in properties)
                {
                    if (property.Category != category)
                    {
                        category = property.Category;
                        TextBlock header = new TextBlock { Text = category, FontWeight = FontWeights.Bold, Margin = new Thickness(2, 6, 2, 2) };
                        AddRow(grid, header, null);
                    }
                    PropertyItem item = new PropertyItem(instance, property);
                    TextBlock name = new TextBlock { Text = property.DisplayName, ToolTip = property.Description, ContextMenu = AdvancedOptionsMenu, Margin = new Thickness(12, 2, 6, 2) };
                    AddRow(grid, name, CreateEditor(instance, item));
                }
            }
            Content = new ScrollViewer { Content = grid, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        private static int CategoryOrder(object instance, string category)
        {
            CategoryOrderAttribute order = instance.GetType().GetCustomAttributes(typeof(CategoryOrderAttribute), true)
                .Cast<CategoryOrderAttribute>().FirstOrDefault(a => a.Category == category);
            return order == null ? int.MaxValue : order.Order;
        }

        private static int Order(PropertyDescriptor property)
        {
            PropertyOrderAttribute order = property.Attributes[typeof(PropertyOrderAttribute)] as PropertyOrderAttribute;
            return order == null ? int.MaxValue : order.Order;
        }

        private static void AddRow(Grid grid, FrameworkElement name, FrameworkElement editor)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            int row = grid.RowDefinitions.Count - 1;
            Grid.SetRow(name, row);
            grid.Children.Add(name);
            if (editor == null)
            {
                Grid.SetColumnSpan(name, 2);
                return;
            }
            Grid.SetRow(editor, row);
            Grid.SetColumn(editor, 1);
            editor.Margin = new Thickness(2);
            grid.Children.Add(editor);
        }

        private static FrameworkElement CreateEditor(object instance, PropertyItem item)
        {
            PropertyDescriptor property = item.PropertyDescriptor;
            EditorAttribute editorAttribute = property.Attributes[typeof(EditorAttribute)] as EditorAttribute;
            Type editorType = editorAttribute == null || string.IsNullOrEmpty(editorAttribute.EditorTypeName) ? null : Type.GetType(editorAttribute.EditorTypeName);
            if (editorType != null && typeof(ITypeEditor).IsAssignableFrom(editorType))
            {
                return ((ITypeEditor)Activator.CreateInstance(editorType)).ResolveEditor(item);
            }

            // Default editors bind to the property itself, so that text is converted to its type.
            Binding binding = new Binding(property.Name) { Source = instance, Mode = item.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay };
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (type == typeof(bool))
            {
                CheckBox box = new CheckBox { IsEnabled = !item.IsReadOnly };
                box.SetBinding(ToggleButton.IsCheckedProperty, binding);
                return box;
            }
            if (type.IsEnum)
            {
                ComboBox combo = new ComboBox { ItemsSource = Enum.GetValues(type), IsEnabled = !item.IsReadOnly };
                combo.SetBinding(Selector.SelectedItemProperty, binding);
                return combo;
            }
            TextBox text = new TextBox { IsReadOnly = item.IsReadOnly };
            text.SetBinding(TextBox.TextProperty, binding);
            return text;
        }
    }

    /// <summary>
    /// One property of the grid's object. Value is bound to that property (two-way unless
    /// read-only), and editors bind to Value.
    /// </summary>
    public class PropertyItem : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(PropertyItem));

        internal PropertyItem(object instance, PropertyDescriptor property)
        {
            PropertyDescriptor = property;
            IsReadOnly = property.IsReadOnly;
            BindingOperations.SetBinding(this, ValueProperty, new Binding(property.Name) { Source = instance, Mode = IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay });
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public bool IsReadOnly { get; private set; }

        internal PropertyDescriptor PropertyDescriptor { get; private set; }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Editors
{
    /// <summary>
    /// A property editor: returns the element that edits the given property item.
    /// </summary>
    public interface ITypeEditor
    {
        FrameworkElement ResolveEditor(PropertyItem propertyItem);
    }
}
