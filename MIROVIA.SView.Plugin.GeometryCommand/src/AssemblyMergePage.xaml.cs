/*
 * Collects assembly-merge options from the check boxes and the assembly-level combo box and hands
 * them to whoever subscribed to ResultDelegate. OK sends status Ok with the filled MergeData, and
 * Cancel sends status Cancel with null. SetMergeLevel has to run before the dialog is used,
 * because it is what fills the level list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using MIROVIA.SView.Base.Utils;


namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// AssemblyMergePage.xaml 的交互逻辑
    /// </summary>
    public partial class AssemblyMergePage : UserControl
    {
        public delegate void ResultHandle(int status, MergeData data);
        public event ResultHandle ResultDelegate;
        /// <summary>
        /// One MergeData instance is reused and sent on every OK click, so a subscriber that keeps
        /// it will see the values change on later clicks.
        /// </summary>
        private MergeData mergeData = new MergeData();

        public AssemblyMergePage()
        {
            InitializeComponent();
        }

        //设置装配层数
        public void SetMergeLevel(int levels)
        {
            // Items are appended, not replaced, so a second call adds duplicates; levels = 3 gives
            // items 1, 2, 3, and zero or a negative count adds nothing.
            for (int i = 1; i <= levels; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = i;
                AssemblyLevel.Items.Add(item);
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Nullable.Value throws when a check box is in the indeterminate (null) state.
            mergeData.MergeBody = MergeBody.IsChecked.Value;
            mergeData.MergeFace = MergeFace.IsChecked.Value;
            mergeData.MergeLine = MergeLine.IsChecked.Value;
            mergeData.ExceptRefLine = DelRefLine.IsChecked.Value;
            mergeData.ExceptLineSet = DelLineSet.IsChecked.Value;
            mergeData.ExceptBorder = DelBorderLine.IsChecked.Value;
            // SelectedIndex is zero-based, so index 2 gives level 3, and no selection (-1) gives
            // level 0.
            mergeData.Level = AssemblyLevel.SelectedIndex + 1;
            if (ResultDelegate != null)
                ResultDelegate((int)ResultSatus.Ok, mergeData);
        }


        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if(ResultDelegate!=null)
            ResultDelegate((int)ResultSatus.Cancel, null);
        }
    }
}
