/*
 * Dialog page that reads three line-merge check boxes into a MergeData. It reports the result to
 * subscribers through ResultDelegate, sending the data with Ok or null with Cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// LinesMergePage.xaml 的交互逻辑
    /// </summary>
    public partial class LinesMergePage : UserControl
    {
        /// <summary>
        /// A single MergeData instance is reused and overwritten on every OK click.
        /// </summary>
        private MergeData mergeData = new MergeData();

        public LinesMergePage()
        {
            InitializeComponent();
        }


       //收集界面数据。
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            mergeData.MergeRefLine = (bool)MergeRefLine.IsChecked;
            mergeData.MergeLineset = (bool)MergeLineset.IsChecked;
            mergeData.MergeLine = (bool)MergeBorderLine.IsChecked;
            if (ResultDelegate != null)
                ResultDelegate((int)ResultSatus.Ok, mergeData);
        }
        
        public delegate void ResultHandle(int status, MergeData data);
        public event ResultHandle ResultDelegate;

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel sends null, so handlers must check the status before using the data.
            if (ResultDelegate != null)
                ResultDelegate((int)ResultSatus.Cancel, null);
        }
    }
}
