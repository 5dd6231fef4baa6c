/*
 * Lets the property grid edit a string property as an image file path. ResolveEditor binds the
 * control's Value dependency property to the grid item's Value. The button handler opens a Windows
 * Forms file dialog and writes the chosen path into Value. With a two-way binding that path then
 * flows back to the property item. A read-only item gets a one-way binding, so the control shows
 * the current path but does not send a new one back.
 */
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using System.ComponentModel.DataAnnotations;

namespace MIROVIA.SViewDesigner.Property.Resources
{
    /// <summary>
    /// FileUserControlEditor.xaml 的交互逻辑
    /// </summary>
    public partial class FileUserControlEditor :UserControl,ITypeEditor,INotifyPropertyChanged
    {
        public FileUserControlEditor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Backs Value so a Binding can target it. The change callback registered here reads the
        /// new value as text and then discards it, so any reaction to a new path comes only through
        /// the binding.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(string),
            typeof(FileUserControlEditor),
            new FrameworkPropertyMetadata(valuePropertyChangedCallback));
        private static void valuePropertyChangedCallback(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            string value = e.NewValue != null ? e.NewValue.ToString() : null;

        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            // SetValue comes first so the stored value is already updated when PropertyChanged is
            // raised.
            set { SetValue(ValueProperty, value); OnPropertyChanged("Value"); }
        }

        
        /// <summary>
        /// Returns this same instance rather than a new control. The binding is replaced on each
        /// call, so the control always follows the item it was last resolved for.
        /// </summary>
        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            Binding binding = new Binding("Value");
            binding.Source = propertyItem;
            binding.Mode =  propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay;
            BindingOperations.SetBinding(this, ValueProperty, binding);
            return this;
        }
        


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region 文件选择

        private void buttonFileSelect_Click(object sender, RoutedEventArgs e)
        {

            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            // The first entry gathers all the formats and each later entry lists one format.
            // FilterIndex is 1-based, so 1 opens the dialog on the combined entry.
            dialog.Filter = "所有受支持的图像文件|*.bmp;*.jpg;*.jpeg;*.jpe;*.tga;*.rgb;*.png|" + "Bitmap(*.bmp)|*.bmp|" + "Jpeg(*.jpg, .jpeg, .jpe)|*.jpg;*.jpeg;*.jpe|" + "Targa(*.tga)|*.tga|" + "Rgb(.rgb)|*.rgb|" + "PNG(*.png)|*.png";

            dialog.Multiselect = false;
            dialog.RestoreDirectory = true;
            //设置文件类型显示顺序
            dialog.FilterIndex = 1;


            // Any result other than Cancel counts as a choice. Assigning Value then pushes the
            // path through the binding when it is two-way.
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                this.Value = dialog.FileName;
            }
        }
        #endregion
    }
}
