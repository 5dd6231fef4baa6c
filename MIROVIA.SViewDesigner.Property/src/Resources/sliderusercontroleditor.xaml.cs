/*
 * Edits a whole-number value kept as text with a slider and a digits-only text box, both tied to
 * Value. The slider uses the WPF default range of 0 to 10. A value arriving from the grid moves
 * the slider through the change callback. A slider move writes the truncated integer back to
 * Value, which the binding carries to the property item. The static bIsNeedUpdate flag drops that
 * write while the callback is placing the slider, so a value coming from the grid is not echoed
 * back.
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
    /// <summary>
    /// SliderUserControlEditor.xaml 的交互逻辑
    /// </summary>
    public partial class SliderUserControlEditor : UserControl, ITypeEditor, INotifyPropertyChanged
    {

        /// <summary>
        /// Shared by every instance of this editor. It starts false, so the Value setter ignores
        /// all writes until some instance has finished a change callback.
        /// </summary>
        private static bool bIsNeedUpdate = false;

        public SliderUserControlEditor()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(string),
            typeof(SliderUserControlEditor),
            new FrameworkPropertyMetadata(valuePropertyChangedCallback));
        private static void valuePropertyChangedCallback(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            string value = e.NewValue != null ? e.NewValue.ToString() : null;
            SliderUserControlEditor editor = sender as SliderUserControlEditor;
            if (editor != null)
            {
                bIsNeedUpdate = false;
                // The Slider coerces the parsed number into its range. For example, "12" places
                // the slider at 10, and the write-back that follows is dropped.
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
            // Example: a slider at 6.8 becomes the integer 6 and is written as "6".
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
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any non-digit, so typing "5" passes while "a", "-" or "." is
            // blocked. Pasted text does not pass through PreviewTextInput, so this filter does not
            // check it.
            Regex regex = new Regex("[^0-9]+"); 
            e.Handled = regex.IsMatch(e.Text);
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
