using System.Windows.Controls;
namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 列表滚动
    /// </summary>
    public class ListBoxScroll : ListBox
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public ListBoxScroll()
        {
            this.SelectionChanged += ListBoxScroll_SelectionChanged;
        }
        /// <summary>
        /// 选择更改时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ListBoxScroll_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ScrollIntoView(this.SelectedItem);
        }
    }
}
