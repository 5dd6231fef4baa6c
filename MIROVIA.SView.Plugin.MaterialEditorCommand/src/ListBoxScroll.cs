/*
 * List box that scrolls its selected entry into view on every selection change.
 */
using System;
using System.Windows.Controls;
namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class ListBoxScroll : ListBox
    {

        public ListBoxScroll()
        {
            this.SelectionChanged += new SelectionChangedEventHandler(ListBoxScroll_SelectionChanged);
        }
        private void ListBoxScroll_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // This also fires for selections set from code, so those entries are shown too.
            this.ScrollIntoView(this.SelectedItem);
        }
    }
}
