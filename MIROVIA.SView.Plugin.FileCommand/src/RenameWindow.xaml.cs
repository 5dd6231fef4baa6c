/*
 * Modal rename dialog: OK sets DialogResult to true and closes, Cancel only closes so ShowDialog
 * returns false; the typed name stays in the reName text box.
 */
using System.Windows;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// RenameWindow
    /// </summary>
    public partial class RenameWindow : Window
    {
        public RenameWindow()
        {
            InitializeComponent();
        }

        void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        void OK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
