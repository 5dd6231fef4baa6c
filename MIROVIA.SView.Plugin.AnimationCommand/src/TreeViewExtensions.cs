/*
 * Adds multi-selection to a WPF TreeView through attached properties, so any tree can opt in from
 * XAML. Enabling EnableMultiSelect hooks mouse-down and key-down handlers on the tree. Clicks and
 * Ctrl+A are turned into SetIsSelected calls on individual TreeViewItem containers. Each change of
 * IsSelected repaints the item and, through RealSelectedChanged, adds or removes the item's Header
 * in the tree's SelectedItems list. A private anchor item stored on the tree marks where
 * Shift-click ranges start. Plain, Ctrl and right clicks all update that anchor.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public class TreeViewExtensions : DependencyObject
    {
        /// <summary>
        /// Turning this on or off attaches or detaches the mouse and key handlers in
        /// EnableMultiSelectChanged; it binds two-way by default.
        /// </summary>
        public static readonly DependencyProperty EnableMultiSelectProperty = DependencyProperty.RegisterAttached(
          "EnableMultiSelect", typeof(bool), typeof(TreeViewExtensions),
          new FrameworkPropertyMetadata(false) {
              PropertyChangedCallback = new PropertyChangedCallback(EnableMultiSelectChanged),
              BindsTwoWayByDefault = true
          });

        public static bool GetEnableMultiSelect(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableMultiSelectProperty);
        }

        public static void SetEnableMultiSelect(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableMultiSelectProperty, value);
        }

        /// <summary>
        /// List owned by the caller that mirrors the selection by Header; while it is null,
        /// selection still works but nothing is mirrored.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.RegisterAttached(
          "SelectedItems", typeof(IList), typeof(TreeViewExtensions), new PropertyMetadata(null));

        public static IList GetSelectedItems(DependencyObject obj)
        {
            return (IList)obj.GetValue(SelectedItemsProperty);
        }

        public static void SetSelectedItems(DependencyObject obj, IList value)
        {
            obj.SetValue(SelectedItemsProperty, value);
        }

        /// <summary>
        /// Kept on the TreeView, not on items, and read by MakeAnchorSelection as the fixed end of
        /// a Shift-click range.
        /// </summary>
        static readonly DependencyProperty AnchorItemProperty = DependencyProperty.RegisterAttached(
          "AnchorItem", typeof(TreeViewItem), typeof(TreeViewExtensions), new PropertyMetadata(null));

        static TreeViewItem GetAnchorItem(DependencyObject obj)
        {
            return (TreeViewItem)obj.GetValue(AnchorItemProperty);
        }

        static void SetAnchorItem(DependencyObject obj, TreeViewItem value)
        {
            obj.SetValue(AnchorItemProperty, value);
        }

        /// <summary>
        /// Kept apart from TreeViewItem.IsSelected, so the tree's own single selection does not
        /// drive this multi-selection.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.RegisterAttached(
          "IsSelected", typeof(bool), typeof(TreeViewExtensions), new PropertyMetadata(false) { PropertyChangedCallback = new PropertyChangedCallback(RealSelectedChanged) });

        public static bool GetIsSelected(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsSelectedProperty);
        }

        /// <summary>
        /// The caller must pass a TreeViewItem, since the cast result is used without a null check;
        /// the background is repainted before SetValue runs the change callback.
        /// </summary>
        public static void SetIsSelected(DependencyObject obj, bool value)
        {
            if (value == true)
            {
                LinearGradientBrush brush = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop() {Color = ColorConverter.ConvertFromString("#FF4395F9") as Color? ?? default(Color), Offset = 1},
                    new GradientStop() {Color = ColorConverter.ConvertFromString("#FF3832B8") as Color? ?? default(Color), Offset = 1}
                },
                new Point(0.5, 0), new Point(0.5, 1));

                (obj as TreeViewItem).Background = brush;
            }
            else
            {
                (obj as TreeViewItem).Background = Brushes.Transparent;
            }
            
            obj.SetValue(IsSelectedProperty, value);
        }

        static void EnableMultiSelectChanged(DependencyObject s, DependencyPropertyChangedEventArgs args)
        {
            TreeView tree = (TreeView)s;
            bool oldValue = (bool)args.OldValue;
            bool newValue = (bool)args.NewValue;
            // The old handlers are removed before any are added, so a true-to-true change cannot
            // occur and handlers are never attached twice.
            if (oldValue)
            {
                tree.RemoveHandler(TreeView.MouseDownEvent, new MouseButtonEventHandler(ItemClicked));
                tree.RemoveHandler(Window.KeyDownEvent, new KeyEventHandler(KeyDown));
            }
            if (newValue)
            {
                // Passing true for handledEventsToo lets ItemClicked still run for clicks that the
                // item's own handling has already marked as handled.
                tree.AddHandler(TreeView.MouseDownEvent, new MouseButtonEventHandler(ItemClicked), true);
                tree.AddHandler(Window.KeyDownEvent, new KeyEventHandler(KeyDown));
            }
        }

        /// <summary>
        /// Climbs visual parents until the next parent is a TreeView, passing over any nested
        /// TreeViewItem on the way; it returns null when the item is not inside a tree.
        /// </summary>
        private static TreeView GetTree(TreeViewItem item)
        {
            var GetVisualParent = new Func<DependencyObject, DependencyObject>(o => VisualTreeHelper.GetParent(o));
            var container = (FrameworkElement)item;

            while (container != null && !(GetVisualParent(container) is TreeView))
            {
                container = (FrameworkElement)GetVisualParent(container);
            }
            if (container == null)
                return null;
            else
                return (TreeView)GetVisualParent(container);
        }

        static void RealSelectedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            TreeViewItem item = (TreeViewItem)sender;
            TreeView tree = GetTree(item);
            if (tree == null)
                return;
            IList selectedItems = GetSelectedItems(tree);
            if (selectedItems != null)
            {
                // The new value is read back through GetIsSelected, so the list is updated to
                // match whatever the property holds after the change.
                if (GetIsSelected(item))
                {
                    try
                    {
                        // A list that rejects the Header with an ArgumentException leaves the
                        // selection itself unchanged and is otherwise ignored.
                        selectedItems.Add(item.Header);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                else
                {
                    selectedItems.Remove(item.Header);
                }
            }
        }

        static void KeyDown(object sender, KeyEventArgs e)
        {
            TreeView tree = (TreeView)sender;
            // Modifiers must equal Control exactly, so Ctrl+Shift+A is not treated as select-all.
            if (e.Key == Key.A && e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                // Only realized items under expanded parents are selected, so children of
                // collapsed nodes stay unselected.
                foreach (var item in GetExpandedTreeViewItems(tree))
                {
                    SetIsSelected(item, true);
                }
                e.Handled = true;
            }
        }

        static void ItemClicked(object sender, MouseButtonEventArgs e)
        {
            bool isExpander = false;
            // The walk from the clicked element up to its TreeViewItem flags any ToggleButton it
            // passes, which marks a click on the expander arrow.
            TreeViewItem item = FindTreeViewItem(e.OriginalSource, ref isExpander);
            if (item == null)
                return;
            // Expanding or collapsing a node leaves the selection unchanged.
            if (isExpander)
                return;
            TreeView tree = (TreeView)sender;
            switch (e.ChangedButton)
            {
                case MouseButton.Left:
                    {
                        // With both Ctrl and Shift held, a left click changes nothing.
                        if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                        {
                        }
                        else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                        {
                            MakeToggleSelection(tree, item);
                        }
                        else if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                        {
                            MakeAnchorSelection(tree, item, true);
                        }
                        else
                        {
                            // Clicking an item that is already selected keeps the whole current
                            // selection and only moves the anchor.
                            if (GetIsSelected(item))
                            {
                                UpdateAnchorAndActionItem(tree, item);
                            }
                            else
                            {
                                MakeSingleSelection(tree, item);
                            }
                        }
                        break;
                    }
                case MouseButton.Right:
                    {
                        // A right click with Ctrl or Shift held changes nothing; without them, it
                        // behaves like a plain left click.
                        if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == 0)
                        {
                            if (GetIsSelected(item))
                            {
                                UpdateAnchorAndActionItem(tree, item);
                            }
                            else
                            {
                                MakeSingleSelection(tree, item);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Checks the element itself first, then recurses on its visual parent; it returns null
        /// once the top of the visual tree is passed.
        /// </summary>
        static TreeViewItem FindTreeViewItem(object obj, ref bool isExpander)
        {
            DependencyObject dependencyObject = obj as DependencyObject;
            if (dependencyObject == null)
                return null;
            if (dependencyObject is System.Windows.Controls.Primitives.ToggleButton)
                isExpander = true;
            if (dependencyObject is TreeViewItem)
                return (TreeViewItem)dependencyObject;
            return FindTreeViewItem(VisualTreeHelper.GetParent(dependencyObject), ref isExpander);
        }

        /// <summary>
        /// Yields items depth-first in display order, each parent before its children, and descends
        /// only into expanded items.
        /// </summary>
        static IEnumerable<TreeViewItem> GetExpandedTreeViewItems(ItemsControl tree)
        {
            for (int i = 0; i < tree.Items.Count; i++)
            {
                // ContainerFromIndex yields null for items whose containers are not generated, and
                // those items and their subtrees are skipped.
                TreeViewItem item = (TreeViewItem)tree.ItemContainerGenerator.ContainerFromIndex(i);
                if (item != null)
                {
                    yield return item;
                    if (item.IsExpanded)
                    {
                        foreach (TreeViewItem subItem in GetExpandedTreeViewItems(item))
                        {
                            yield return subItem;
                        }
                    }
                }
            }
        }

        static void MakeAnchorSelection(TreeView tree, TreeViewItem actionItem, bool clearCurrent)
        {
            // With no anchor yet, the last selected item in display order becomes the anchor; if
            // none is selected, the fourth item in expanded order is used, and with fewer items
            // nothing happens.
            if (GetAnchorItem(tree) == null)
            {
                var selectedTreeViewItems = GetSelectedTreeViewItems(tree);
                if (selectedTreeViewItems.Count > 0)
                {
                    SetAnchorItem(tree, selectedTreeViewItems[selectedTreeViewItems.Count - 1]);
                }
                else
                {
                    SetAnchorItem(tree, GetExpandedTreeViewItems(tree).Skip(3).FirstOrDefault());
                }
                if (GetAnchorItem(tree) == null)
                    return;
            }
            TreeViewItem anchorItem = GetAnchorItem(tree);

            IEnumerable<TreeViewItem> items = GetExpandedTreeViewItems(tree);
            bool selecting = false;
            // The flag flips at each of two distinct endpoints, so everything from the first endpoint to the second
            // is selected whatever their order. Example with items A–E, anchor B and click on D: A
            // is cleared, B turns the flag on, C is selected, D turns it off but is still
            // selected, and E is cleared.
            foreach (TreeViewItem item in items)
            {
                bool atEndpoint = item == anchorItem || item == actionItem;
                if (atEndpoint && anchorItem != actionItem)
                    selecting = !selecting;
                if (selecting || atEndpoint)
                {
                    SetIsSelected(item, true);
                }
                else
                {
                    if (!clearCurrent)
                        break;
                    SetIsSelected(item, false);
                }
            }
        }

        private static IEnumerable<TreeViewItem> GetAllTreeViewItems(ItemsControl tree)
        {
            for (int i = 0; i < tree.Items.Count; i++)
            {
                TreeViewItem item = (TreeViewItem)tree.ItemContainerGenerator.ContainerFromIndex(i);
                if (item != null)
                {
                    yield return item;
                    foreach (TreeViewItem subItem in GetAllTreeViewItems(item))
                    {
                        yield return subItem;
                    }
                }
            }
        }

        static List<TreeViewItem> GetSelectedTreeViewItems(TreeView tree)
        {
            return GetExpandedTreeViewItems(tree).Where(i => GetIsSelected(i)).ToList();
        }

        /// <summary>
        /// Every other item is deselected before the clicked one is selected, so SelectedItems sees
        /// all removals before the single addition.
        /// </summary>
        static void MakeSingleSelection(TreeView tree, TreeViewItem item)
        {
            List<TreeViewItem> itemsToSelect = new List<TreeViewItem>();
            foreach (TreeViewItem child in GetAllTreeViewItems(tree))
            {
                if (child != null)
                {
                    if (child != item)
                    {
                        SetIsSelected(child, false);
                    }
                    else
                    {
                        itemsToSelect.Add(child);
                    }
                }
            }
            foreach (TreeViewItem child in itemsToSelect)
            {
                SetIsSelected(child, true);
            }
            UpdateAnchorAndActionItem(tree, item);
        }

        /// <summary>
        /// The anchor moves to the toggled item even when the toggle deselects it.
        /// </summary>
        static void MakeToggleSelection(TreeView tree, TreeViewItem item)
        {
            SetIsSelected(item, !GetIsSelected(item));
            UpdateAnchorAndActionItem(tree, item);
        }

        static void UpdateAnchorAndActionItem(TreeView tree, TreeViewItem item)
        {
            SetAnchorItem(tree, item);
        }
    }
}
