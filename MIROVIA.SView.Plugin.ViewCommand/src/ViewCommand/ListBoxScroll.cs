/*
 * A WPF ListBox that scrolls to whichever item becomes selected, including selections made from
 * code rather than by clicking.
 */
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    public class ListBoxScroll : ListBox
    {
        public ListBoxScroll()
            : base()
        {
            // Subscribing in the constructor applies the scrolling to every instance without any
            // setup by callers.
            this.SelectionChanged += ListBoxScroll_SelectionChanged;
        }

        private void ListBoxScroll_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Scrolls the list to the selected item.
            this.ScrollIntoView(this.SelectedItem);
        }
    }
}
