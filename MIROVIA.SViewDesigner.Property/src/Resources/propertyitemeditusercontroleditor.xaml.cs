/*
 * Edits the ModelProperty object itself so the user can add or remove a user-defined attribute by
 * name. The text box fills propertyItemName. The Add handler first checks that no property of that
 * name exists on Value. It then registers a writable string property in the user category and
 * gives every shape from _selector an instance attribute of that name with an empty value. The
 * Delete handler first checks that the name does exist, then removes it from the same category and
 * from every shape. Both handlers end by clearing propertyPage and handing it Value again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;

namespace MIROVIA.SViewDesigner.Property.Resources
{
    /// <summary>
    /// ModelProperty编辑器
    /// </summary>
    public partial class PropertyItemEditUserControlEditor : System.Windows.Controls.UserControl,ITypeEditor,INotifyPropertyChanged
    {
        public PropertyItemEditUserControlEditor()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(ModelProperty),
            typeof(PropertyItemEditUserControlEditor),
            new FrameworkPropertyMetadata(valuePropertyChangedCallback));
        private static void valuePropertyChangedCallback(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            string value = e.NewValue != null ? e.NewValue.ToString() : null;
        }

        public ModelProperty Value
        {
            get
            {
                return (ModelProperty)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// A plain auto-property with no change notification, filled from the TextBox binding.
        /// TextBox.Text updates its source on lost focus, so the name is only current once the box
        /// has lost focus.
        /// </summary>
        public String propertyItemName
        {
            get;
            set;
        }

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            Binding binding = new Binding("Value");
            binding.Source = propertyItem;
            binding.Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay;
            BindingOperations.SetBinding(this, ValueProperty, binding);
            return this;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Whenever a handler is attached, Value.ToString() runs before the event is raised, so
        /// Value must already be set by then.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                string title = this.Value.ToString();
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region 添加

        private void buttonPropertyItemAdd_Click(object sender, RoutedEventArgs e)
        {
            
            
            // The descriptor lookup by name is the only duplicate guard. Add stops when the name
            // is found and Delete stops when it is missing, so a name is never added twice and an
            // absent name is never removed.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this.Value);
            // A null or empty name does nothing and never reaches the lookup.
            if (string.IsNullOrEmpty(this.propertyItemName))
            {
                return;
            }
            if (props[this.propertyItemName] != null)
            {
                return;
            }

            List<System.Attribute> propertyAttributes = new List<Attribute>();

            // The category name comes from the resource key "Category_UserProperty". Delete looks
            // up the same key, so both handlers refer to one category.
            System.ComponentModel.CategoryAttribute categoryAttribute = new CategoryAttribute(MIROVIA.SView.Base.Utils.ControlResource.FindString("Category_UserProperty"));
            System.ComponentModel.ReadOnlyAttribute readonlyAttribute = new ReadOnlyAttribute(false);

            propertyAttributes.Add(categoryAttribute);
            propertyAttributes.Add(readonlyAttribute);
            // Passes propertyItemName, an empty string and a lambda that returns an empty string
            // for any ModelProperty, along with the category and writable attributes built above.
            this.Value.modelPropertyManager.Properties.Add(DynamicPropertyManager<ModelProperty>.CreateProperty<ModelProperty, string>(this.propertyItemName, "", (t) =>
            {
                return "";
            }, propertyAttributes.ToArray()));

            //添加属性
            if (this.Value._selector != null)
            {
                // Each selected shape, keyed by its GetSVLId value, gets an attribute of the same
                // name with an empty value. When _selector is null, only the panel's property list
                // changes.
                foreach (SModel model in this.Value._selector.GetShapes())
                {
                    SUserDefinedAttributeManager.GetUserDefinedAttributeManager().AddInstanceAttribute(model.GetSVLId(), this.propertyItemName, "");
                }
            }

            // Runs after both the property list and the shapes have changed, so the page receives
            // the object only once it includes the new attribute.
            this.Value.propertyPage.SetPropertyData(null);
            this.Value.propertyPage.SetPropertyData(this.Value);


        }
        #endregion

        #region 删除
        private void buttonPropertyItemDelete_Click(object sender, RoutedEventArgs e)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this.Value);
            if (this.propertyItemName == null)
            {
                return;
            }
            if (props[this.propertyItemName] == null)
            {
                return;
            }

            string userCategory = MIROVIA.SView.Base.Utils.ControlResource.FindString("Category_UserProperty");//用户自定义属性分类
            // Removes the property by name within the user category, using the same resource key
            // that Add used.
            this.Value.modelPropertyManager.RemovePropertyByKey(this.propertyItemName, userCategory);
            //删除属性
            if (this.Value._selector != null)
            {
                foreach (SModel model in this.Value._selector.GetShapes())
                {
                    // Mirrors Add by removing the named attribute from each selected shape's
                    // instance attributes.
                    SUserDefinedAttributeManager.GetUserDefinedAttributeManager().DeleteInstanceAttribute(model.GetSVLId(), this.propertyItemName);
                }
            }

            this.Value.propertyPage.SetPropertyData(null);
            this.Value.propertyPage.SetPropertyData(this.Value);

        }
        #endregion


    }
}
