/*
 * Shows a Texture property of an Xceed property grid as two scale text boxes with labels.
 * ResolveEditor binds this control's Value to the grid item's Value. Each new Texture then fills
 * the boxes from ScaleX and ScaleY and the labels from ControlNameX and ControlNameY.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// PropertyScaleControl.xaml 的交互逻辑
    /// </summary>
    public partial class PropertyScaleControl : UserControl, ITypeEditor
    {
        public PropertyScaleControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The change callback refreshes the boxes and labels whenever Value changes, whether
        /// through the binding or a direct set.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(Texture), typeof(PropertyScaleControl), new FrameworkPropertyMetadata(ValuePropertyChangedCallback));

        public Texture Value
        {
            get { return (Texture)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void ValuePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Texture texture = e.NewValue as Texture;
            PropertyScaleControl control = d as PropertyScaleControl;
            // A null or non-Texture value leaves the previous scale and labels on screen.
            if (control != null && texture != null)
            {
                control.SetScale(texture);
                control.SetLabelName(texture);
            }
        }

        public FrameworkElement ResolveEditor(Xceed.Wpf.Toolkit.PropertyGrid.PropertyItem propertyItem)
        {
            Binding b = new Binding("Value");
            b.Source = propertyItem;

            // Read-only items get OneWay, so the control never pushes a value back to the item.
            if (propertyItem.IsReadOnly)
            {
                b.Mode = BindingMode.OneWay;
            }
            else
            {
                b.Mode = BindingMode.TwoWay;
            }
            BindingOperations.SetBinding(this, PropertyScaleControl.ValueProperty, b);
            // The control returns itself, so it serves as the grid's editor element.
            return this;
        }

        private void SetScale(Texture data)
        {
            textBoxX.Text = data.ScaleX.ToString();
            textBoxY.Text = data.ScaleY.ToString();
        }

        public void SetLabelName(Texture data)
        {
            labelX.Content = data.ControlNameX;
            labelY.Content = data.ControlNameY;
            // Only when the X label reads "Scale U:" does the Y panel get a 32-unit left margin;
            // otherwise its margin stays unchanged.
            if (labelX.Content.Equals("Scale U:"))
            {
                StackPanelY.Margin = new Thickness(32,0,0,0);
            }
        }
    }
}
