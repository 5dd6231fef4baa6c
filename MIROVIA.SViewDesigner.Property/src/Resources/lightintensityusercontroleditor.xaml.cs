/*
 * Edits a light intensity kept as text through a 0 to 1 slider and a text box bound to Value. A
 * value from the grid reaches Value and triggers the change callback, which parses it and moves
 * the slider. Moving the slider runs slider_ValueChanged, which formats the position to two
 * decimals and writes Value back toward the property item. The static bIsNeedUpdate flag drops
 * that write while the callback is moving the slider, so a value from the grid is not reformatted
 * and echoed back.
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
    /// 灯光强度滑动条编辑器
    /// </summary>
    public partial class LightIntensityUserControlEditor : UserControl, ITypeEditor, INotifyPropertyChanged
    {

         /// <summary>
         /// Shared by every instance of this editor. It starts false, so the Value setter ignores
         /// all writes until some instance has finished a change callback once.
         /// </summary>
         private static bool bIsNeedUpdate = false;

        public LightIntensityUserControlEditor()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(string),
            typeof(LightIntensityUserControlEditor),
            new FrameworkPropertyMetadata(valuePropertyChangedCallback));
        private static void valuePropertyChangedCallback(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            string value = e.NewValue == null ? null : e.NewValue.ToString();
            LightIntensityUserControlEditor editor = sender as LightIntensityUserControlEditor;
            if (editor != null)
            {
                // Cleared while the slider moves, so the assignment to Value in
                // slider_ValueChanged is dropped; it is set again once the slider is placed.
                bIsNeedUpdate = false;
                try
                {
                    double parsed = double.Parse(value);
                    // Text that parses but falls outside 0 to 1, such as "1.5", leaves the slider
                    // where it was. Text that fails to parse, such as "abc", lands in the catch
                    // and resets the slider to 0.
                    if (parsed >= 0 && parsed <= 1)
                    {
                        editor.slider.Value = double.Parse(value);
                    }
                }
                catch
                {
                    editor.slider.Value = 0;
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
            // Example: a slider at 0.456 is cast to float and formatted with "F2", which gives
            // "0.46" using the current culture's decimal separator.
            this.Value = ((float)this.slider.Value).ToString("F2");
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
        /// Setting Handled to true stops the typed text from reaching the TextBox, so input that
        /// does not match the pattern is blocked and matching input goes through.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            Regex regex = new Regex("^(\\d*)([.]{0,1})(\\d{0,2})$");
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
