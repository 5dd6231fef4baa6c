/*
 * Edits a whole-number value kept as text with a slider and a text box bound to Value. The slider
 * sets no range in its XAML, so it uses the WPF Slider defaults of 0 to 10. A value from the grid
 * moves the slider through the change callback. Moving the slider writes the truncated integer
 * back to Value. A static flag keeps the slider from writing back while the callback is moving it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace MIROVIA.SViewDesigner.Property.Resources
{
    public partial class RoughnessSliderUserControlEditor : System.Windows.Controls.UserControl, ITypeEditor, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by every instance of this editor. It starts false, so the Value setter ignores
        /// writes until some instance has finished a change callback.
        /// </summary>
        private static bool bIsNeedUpdate = false;

        public RoughnessSliderUserControlEditor()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(string),
            typeof(RoughnessSliderUserControlEditor),
            new FrameworkPropertyMetadata(valuePropertyChangedCallback));
        private static void valuePropertyChangedCallback(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            string value = e.NewValue != null ? e.NewValue.ToString() : null;
            RoughnessSliderUserControlEditor editor = sender as RoughnessSliderUserControlEditor;
            if (editor != null)
            {
                bIsNeedUpdate = false;
                // The Slider coerces values into its range, so "25" puts the slider at 10. Value
                // keeps "25" because the resulting write-back is dropped while the flag is false.
                double parsed;
                if (double.TryParse(value, out parsed))
                {
                    editor.slider.Value = parsed;
                }
                bIsNeedUpdate = true;
            }
        }

        public string Value
        {
            get
            {
                return (string)GetValue(ValueProperty);
            }
            set
            {
                if (bIsNeedUpdate)
                {

                    SetValue(ValueProperty, value);
                    OnPropertyChanged("Value");
                }
            }
        }




        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The cast truncates toward zero, so a slider at 3.7 writes "3" and one at 9.99 writes
            // "9".
            this.Value = ((int)this.slider.Value).ToString();
        }

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            Binding binding = new Binding("Value");
            binding.Source = propertyItem;
            binding.Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay;
            BindingOperations.SetBinding(this, ValueProperty, binding);
            return this;



        }


        #region 控制文本框只能输入数字

        /// <summary>
        /// Setting Handled to true blocks the typed text, so any input the pattern does not match
        /// never reaches the TextBox.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex(@"^-?\d+$|^(-?\d+)(\.\d+)?$");
            e.Handled = !regex.IsMatch(e.Text);
            return;
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
