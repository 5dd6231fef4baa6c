/*
 * Lets the user pick one material type from a combo box. OK raises MaterialTypeDelegate with the
 * chosen type name and closes the window; Cancel closes it without raising anything.
 */
using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// ChooseMaterialTypeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ChooseMaterialTypeWindow : Window
    {
        public ChooseMaterialTypeWindow()
        {
            InitializeComponent();
        }

        public delegate void MaterialTypeHandler(string type);

        public event MaterialTypeHandler MaterialTypeDelegate;

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // The index follows the XAML item order: 0 is Phong, 1 is Physical, 2 is MatCap. Any
            // other index, such as -1 when nothing is selected, raises no event, but the window
            // still closes.
            if (comboBox.SelectedIndex == 0)
            {
                ChooseMaterialType("Phong");
            }
            else if (comboBox.SelectedIndex == 1)
            {
                ChooseMaterialType("Physical");
            }
            else if (comboBox.SelectedIndex == 2)
            {
                ChooseMaterialType("MatCap");
            }
            this.Close();
        }

        private void cancleButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 选择材质类型
        /// </summary>
        /// <param name="type"></param>
        private void ChooseMaterialType(string type)
        {
            // With no subscribers the event field is null, so the choice is dropped.
            if (MaterialTypeDelegate != null)
            {
                MaterialTypeDelegate(type);
            }
        }
    }
}
