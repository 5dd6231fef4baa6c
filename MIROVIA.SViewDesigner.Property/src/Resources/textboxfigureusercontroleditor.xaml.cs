/*
 * Edits a numeric value kept as text through a single text box bound to Value, with no slider.
 * ResolveEditor binds Value to the grid item, two-way unless the item is read-only. The change
 * callback does nothing with the incoming value. Its only effect is to leave the shared static
 * flag set to true, which opens the Value setter. The text box filter keeps typed characters to
 * digits, dots and minus signs.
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
    /// TextBoxFigureUserControlEditor.xaml 的交互逻辑
    /// </summary>
    public partial class TextBoxFigureUserControlEditor  : System.Windows.Controls.UserControl,ITypeEditor,INotifyPropertyChanged
    {
         /// <summary>
         /// Shared by every instance of this editor. It starts false, so the Value setter ignores
         /// writes until a change callback has run in some instance.
         /// </summary>
         private static bool bIsNeedUpdate = false;
        public TextBoxFigureUserControlEditor()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(string),
            typeof(TextBoxFigureUserControlEditor),
            new FrameworkPropertyMetadata(valuePropertyChangedCallback));
        private static void valuePropertyChangedCallback(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            string value = e.NewValue != null ? e.NewValue.ToString() : null;
            TextBoxFigureUserControlEditor editor = sender as TextBoxFigureUserControlEditor;
            if (editor != null)
            {
                // Clearing and then setting the flag in turn leaves it true, so after the first
                // value arrives, writes from the text box reach the binding.
                bIsNeedUpdate = false;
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
                // While the flag is false, values typed in the text box are dropped here rather
                // than stored.
                if (bIsNeedUpdate)
                {
                    
                    SetValue(ValueProperty, value);
                    OnPropertyChanged("Value");
                }
            }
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
            // Matches when the text ends in characters other than digits, dots or minus signs. A
            // single typed "7", "." or "-" passes, while "x" sets Handled and is blocked.
            Regex regex = new Regex("[^0-9.-]+$");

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
