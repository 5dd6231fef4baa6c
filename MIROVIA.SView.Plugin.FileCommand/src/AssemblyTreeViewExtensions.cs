/*
 * Adds multi-selection to a WPF TreeView through attached properties. Setting EnableMultiSelect on
 * a tree hooks its mouse-down and key-down events, and the handlers turn plain clicks,
 * Ctrl-clicks, Shift-clicks, right clicks, blank-area clicks and Ctrl+A into changes of IsSelected
 * on the PropertyModelItem objects behind the item containers. Range selection walks the model
 * tree depth-first through expanded nodes only, between a per-tree anchor container and the
 * clicked item. When a container's attached IsSelected value changes, its Header is added to or
 * removed from the IList attached to the tree as SelectedItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// Holds only static attached properties and handlers, so all per-tree state, such as the
    /// anchor, lives on the TreeView itself.
    /// </summary>
    public class AssemblyTreeViewExtensions : DependencyObject
    {
        /// <summary>
        /// Two-way by default, so binding it to a view-model flag needs no explicit Mode.
        /// </summary>
        public static readonly DependencyProperty EnableMultiSelectProperty =
            DependencyProperty.RegisterAttached(
                "EnableMultiSelect", typeof(bool), typeof(AssemblyTreeViewExtensions),
                new FrameworkPropertyMetadata(false)
                {
                    PropertyChangedCallback =
                        new PropertyChangedCallback(EnableMultiSelectChanged),
                    BindsTwoWayByDefault = true
                });

        /// <summary>
        /// Set on the TreeView. While it stays null, RealSelectedChanged skips all list updates.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached(
                "SelectedItems", typeof(IList), typeof(AssemblyTreeViewExtensions),
                new PropertyMetadata(null));

        public static bool GetEnableMultiSelect(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableMultiSelectProperty);
        }

        public static void SetEnableMultiSelect(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableMultiSelectProperty, value);
        }

        public static IList GetSelectedItems(DependencyObject obj)
        {
            return (IList)obj.GetValue(SelectedItemsProperty);
        }

        public static void SetSelectedItems(DependencyObject obj, IList value)
        {
            obj.SetValue(SelectedItemsProperty, value);
        }

        /// <summary>
        /// Private and set only on the TreeView, this is the fixed end of a Shift range.
        /// Shift-clicks never move it, so repeated Shift-clicks all extend from the same item.
        /// </summary>
        private static readonly DependencyProperty AnchorItemProperty =
            DependencyProperty.RegisterAttached(
                "AnchorItem", typeof(TreeViewItem), typeof(AssemblyTreeViewExtensions),
                new PropertyMetadata(null));

        private static TreeViewItem GetAnchorItem(DependencyObject obj)
        {
            return (TreeViewItem)obj.GetValue(AnchorItemProperty);
        }

        private static void SetAnchorItem(DependencyObject obj, TreeViewItem value)
        {
            obj.SetValue(AnchorItemProperty, value);
        }

        /// <summary>
        /// This property indicates if the TreeViewItem is selected
        /// (multi-selection is allowed)
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.RegisterAttached(
                "IsSelected", typeof(bool), typeof(AssemblyTreeViewExtensions),
                new PropertyMetadata(false)
                {
                    PropertyChangedCallback =
                        new PropertyChangedCallback(RealSelectedChanged)
                });

        public static bool GetIsSelected(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsSelectedProperty);
        }

        /// <summary>
        /// 设置组件选择状态
        /// </summary>
        /// <param name="modelItem"></param>
        /// <param name="value"></param>
        public static void SetIsSelected(PropertyModelItem modelItem, bool value)
        {
            // Writes to the model item, not to the attached property that GetIsSelected reads from
            // a container. A null model or an unchanged value is a no-op.
            if (modelItem != null && modelItem.IsSelected != value)
            {
                modelItem.IsSelected = value;
            }
        }
        /// <summary>
        /// 设置多选状态改变
        /// </summary>
        /// <param name="s"></param>
        /// <param name="args"></param>
        private static void EnableMultiSelectChanged(
            DependencyObject s, DependencyPropertyChangedEventArgs args)
        {
            var tree = (TreeView)s;

            bool oldValue = (bool)args.OldValue;
            bool newValue = (bool)args.NewValue;

            // Removing first means toggling the flag never leaves two copies of the handlers.
            // Delegates to the same static method compare equal, so the removal matches the
            // earlier add.
            if (oldValue)
            {
                tree.RemoveHandler(UIElement.MouseDownEvent,
                    new MouseButtonEventHandler(ItemClicked));
                tree.RemoveHandler(UIElement.KeyDownEvent,
                    new KeyEventHandler(KeyDown));
            }

            if (newValue)
            {
                // The true argument delivers mouse-downs that the TreeViewItem has already marked
                // handled. Without it, clicks on items would not reach ItemClicked.
                tree.AddHandler(UIElement.MouseDownEvent,
                    new MouseButtonEventHandler(ItemClicked), true);
                tree.AddHandler(UIElement.KeyDownEvent,
                    new KeyEventHandler(KeyDown));
            }
        }

        /// <summary>
        /// 获取树
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static TreeView GetTree(TreeViewItem item)
        {
            Func<DependencyObject, DependencyObject> FindParent = o => VisualTreeHelper.GetParent(o);

            FrameworkElement parent = item;
            // Stops at the element whose visual parent is the TreeView, then returns that parent.
            // If the walk runs off the top, as for a container not in a visual tree, the result is
            // null.
            while (parent != null && FindParent(parent) as TreeView == null)
            {
                parent = (FrameworkElement)FindParent(parent);
            }

            if (parent == null)
                return null;

            return (TreeView)FindParent(parent);
        }
        /// <summary>
        /// 当真正选择状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void RealSelectedChanged(
            DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var item = (TreeViewItem)sender;

            var tree = GetTree(item);
            // An item outside any tree has no SelectedItems list to update.
            if (tree == null)
                return;

            var list = GetSelectedItems(tree);
            if (list != null)
            {
                if ((bool)item.GetValue(IsSelectedProperty))
                {
                    // An ArgumentException from Add is caught and ignored, so a list that rejects
                    // the header does not break the property-change callback.
                    try
                    {
                        list.Add(item.Header);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                else
                {
                    list.Remove(item.Header);
                }
            }
        }
        /// <summary>
        /// 键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void KeyDown(object sender, KeyEventArgs e)
        {
            TreeView tree = (TreeView)sender;
            // Matches only Ctrl alone. Ctrl+Shift+A falls through.
            if (e.Key == Key.A &&
                e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                var item = (TreeViewItem)tree
                    .ItemContainerGenerator.ContainerFromIndex(0);
                if (item != null)
                {
                    // Starts from the first root container's model. The walk yields its
                    // descendants reachable through expanded nodes, but not that root model
                    // itself.
                    foreach (PropertyModelItem model in
                        GetExpandedModelViewItems(item.DataContext as PropertyModelItem))
                    {
                        SetIsSelected(model, true);
                    }
                }
                // Marks the key handled whenever Ctrl+A is pressed, even when no container was
                // realized and nothing was selected.
                e.Handled = true;
            }
        }

        /// <summary>
        /// 鼠标单击TreeView项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ItemClicked(object sender, MouseButtonEventArgs e)
        {
            bool isExpanderClick = false;
            // Walks up from the clicked element. isExpanderClick turns true if a ToggleButton lies
            // between the source and its TreeViewItem.
            var item = FindTreeViewItem(e.OriginalSource, ref isExpanderClick);
            ScrollBar bar = null;
            // The scroll-bar lookup runs only when the click missed every item, so scrolling is
            // not treated as a blank-area click.
            if (item == null)
                bar = FindScrollBar(e.OriginalSource);

            var tree = (TreeView)sender;

            //在空白部分单击，取消所有选择
            if (item == null)
            {
                if (bar == null)
                {
                    // Clearing starts from the model behind the first root container and reaches
                    // all its descendants, whether expanded or not.
                    var treeItem = (TreeViewItem)tree.ItemContainerGenerator.ContainerFromIndex(0);
                    var modelItem = treeItem != null ? treeItem.DataContext as PropertyModelItem : null;
                    if (modelItem != null)
                    {
                        DeselectModelItem(modelItem);
                        modelItem.UpdateSelected();//20211129 更新样式
                        if (modelItem.Children != null)
                        {
                            foreach (var model in modelItem.Children)
                            {
                                // Despite its name, this clears selection again recursively and
                                // calls UpdateSelected on every node of each child subtree.
                                SetIsExpandedFalse(model);
                                model.UpdateSelected();
                            }
                        }
                    }
                }

                return;
            }

            //在展开按钮上单击，不改变选择状态
            if (isExpanderClick)
                return;

            var button = e.ChangedButton;
            if (button == MouseButton.Left)
            {
                // Ctrl and Shift together match this empty branch first, so that combination
                // changes nothing.
                if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) ==
                    (ModifierKeys.Control | ModifierKeys.Shift))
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
                    // Clicking an item that is already selected only moves the anchor. This keeps
                    // an existing multi-selection intact instead of collapsing it to one item.
                    if (GetIsSelected(item))
                        UpdateAnchorAndActionItem(tree, item);
                    else
                        MakeSingleSelection(tree, item);
                }
            }
            else if (button == MouseButton.Right)
            {
                // Right clicks with Ctrl or Shift held are ignored.
                if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == 0)
                {
                    if (GetIsSelected(item))
                    {
                        UpdateAnchorAndActionItem(tree, item);
                    }
                    else
                    {
                        // A right click on an unselected PropertyModelItemG whose SMark is "Group"
                        // leaves the selection unchanged.
                        if (item.DataContext is PropertyModelItemG && (item.DataContext as PropertyModelItemG).SMark.Equals("Group")) { return; }
                        MakeSingleSelection(tree, item);
                    }
                }
            }

        }

        /// <summary>
        /// 取消模型项及其所有子项的选择
        /// </summary>
        /// <param name="model"></param>
        private static void SetIsExpandedFalse(PropertyModelItem model)
        {
            if (model.IsSelected)
            {
                model.IsSelected = false;
            }
            // UpdateSelected runs on every visited node, even one that was already deselected.
            model.UpdateSelected();//20211129 更新样式
            
            if (model.Children != null && model.Children.Count >0)
            {
                foreach (var item in model.Children)
                {
                    SetIsExpandedFalse(item);
                }
            }
        }
        /// <summary>
        /// 取消选择视模型项
        /// </summary>
        /// <param name="modelItem"></param>
        private static void DeselectModelItem(PropertyModelItem modelItem)
        {
            if (modelItem == null)
                return;

            if (modelItem.IsSelected)
            {
                modelItem.IsSelected = false;
            }

            if(modelItem.Children != null)
            {
                // ToArray snapshots the children, so a change to the collection during deselection
                // does not disturb this loop.
                foreach (PropertyModelItem model in modelItem.Children.ToArray())
                {
                    if (model != null)
                       DeselectModelItem(model);
                }
            }
        }
        /// <summary>
        /// 查找树视项
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="isExpander"></param>
        /// <returns></returns>
        private static TreeViewItem FindTreeViewItem(object obj, ref bool isExpander)
        {
            var item = obj as DependencyObject;
            if (item == null)
                return null;

            // Any ToggleButton met before the TreeViewItem counts as the expander, since the flag
            // is set on the way up.
            if (item is ToggleButton)
                isExpander = true;

            if (item is TreeViewItem)
                return (TreeViewItem)item;

            return FindTreeViewItem(VisualTreeHelper.GetParent(item), ref isExpander);
        }
        /// <summary>
        /// 查找滚动条
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static ScrollBar FindScrollBar(object obj)
        {
            var item = obj as DependencyObject;
            if (item == null)
                return null;

            if (item is ScrollBar)
                return (ScrollBar)item;

            return FindScrollBar(VisualTreeHelper.GetParent(item));
        }

        /// <summary>
        /// 获取扩展TREE视项
        /// </summary>
        /// <param name="tree"></param>
        /// <returns></returns>
        private static IEnumerable<TreeViewItem> GetExpandedTreeViewItems(ItemsControl tree)
        {
            // Visits realized containers in depth-first pre-order. A null from ContainerFromIndex,
            // such as for a virtualized item, skips that item and its whole subtree.
            for (int i = 0; i < tree.Items.Count; i++)
            {
                var item = (TreeViewItem)tree
                    .ItemContainerGenerator.ContainerFromIndex(i);

                if (item != null)
                {
                    yield return item;

                    // Children of a collapsed item are never visited, matching what the user can
                    // see.
                    if (item.IsExpanded)
                    {
                        foreach (var childItem in GetExpandedTreeViewItems(item))
                        {
                            yield return childItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取扩展视模型项
        /// </summary>
        /// <param name="modelItem"></param>
        /// <returns></returns>
        private static IEnumerable<PropertyModelItem>
            GetExpandedModelViewItems(PropertyModelItem modelItem)
        {
            // Pre-order over the model, as in GetExpandedTreeViewItems, but it excludes the
            // starting item and does not depend on which containers are realized.
            if (modelItem != null && modelItem.Children != null)
            {
                foreach (var model in modelItem.Children)
                {
                    if (model != null)
                    {
                        yield return model;

                        if (model.IsExpanded)
                        {
                            foreach (var childItem in GetExpandedModelViewItems(model))
                            {
                                yield return childItem;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 按锚点范围选择
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="actionItem"></param>
        /// <param name="clearCurrent"></param>
        private static void MakeAnchorSelection(TreeView tree,
            TreeViewItem actionItem, bool clearCurrent)
        {
            // Without an anchor, the fallback is the last selected container in visual order.
            // Failing that, it is the fourth realized container in expanded order. If neither
            // exists, the Shift-click does nothing.
            if (GetAnchorItem(tree) == null)
            {
                var selectedItems = GetSelectedTreeViewItems(tree);
                if (selectedItems.Count > 0)
                {
                    SetAnchorItem(tree, selectedItems[selectedItems.Count - 1]);
                }
                else
                {
                    SetAnchorItem(tree, GetExpandedTreeViewItems(tree).Skip(3).FirstOrDefault());
                }

                if (GetAnchorItem(tree) == null)
                    return;
            }

            var actionPropertyModelItem = actionItem.DataContext as PropertyModelItem;
            var anchorPropertyModelItem = GetAnchorItem(tree).DataContext as PropertyModelItem;

            // The range is computed over the model list from the first root container, not over
            // the containers.
            var items = GetExpandedModelViewItems(((TreeViewItem)
                tree.ItemContainerGenerator.ContainerFromIndex(0)).DataContext as PropertyModelItem);
            bool selecting = false;
            foreach (var item in items)
            {
                // Example: for expanded items A B C D E with anchor B and a click on D, A is
                // cleared, B turns selecting on and is selected, C is selected, D turns it off but
                // is still selected as an end, and E is cleared. If only one end appears in the
                // list, the range runs from it to the end.
                bool isEnd = item == anchorPropertyModelItem || item == actionPropertyModelItem;
                // When the anchor and the clicked item are the same, selecting never turns on, so
                // only that one item ends up selected.
                if (isEnd && anchorPropertyModelItem != actionPropertyModelItem)
                    selecting = !selecting;

                if (selecting || isEnd)
                {
                    SetIsSelected(item, true);
                }
                else
                {
                    // With clearCurrent false, the walk would stop at the first item outside the
                    // range instead of clearing the rest. The only caller passes true.
                    if (!clearCurrent)
                        break;

                    SetIsSelected(item, false);
                }
            }
        }
        /// <summary>
        /// 获取选择树视项
        /// </summary>
        /// <param name="tree"></param>
        /// <returns></returns>
        private static List<TreeViewItem> GetSelectedTreeViewItems(TreeView tree)
        {
            // The order follows GetExpandedTreeViewItems, so the last entry is the lowest selected
            // container on screen.
            return GetExpandedTreeViewItems(tree)
                .Where(i => GetIsSelected(i))
                .ToList();
        }
        /// <summary>
        /// 设定单一选择
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="item"></param>
        private static void MakeSingleSelection(TreeView tree, TreeViewItem item)
        {
            List<TreeViewItem> matchingItems = new List<TreeViewItem>();
            // Only realized containers are visited, so models without a realized container keep
            // their selection state.
            foreach (var treeItem in GetExpandedTreeViewItems(tree))
            {
                if (treeItem != null)
                {
                    if (treeItem != item)
                    {
                        SetIsSelected(treeItem.DataContext as PropertyModelItem, false);
                    }
                    else
                        matchingItems.Add(treeItem);
                }
            }
            // Selecting runs after all others are cleared, and BringIntoView scrolls the clicked
            // item into sight.
            foreach (var treeItem in matchingItems)
            {
                SetIsSelected(treeItem.DataContext as PropertyModelItem, true);
                treeItem.BringIntoView();
            }

            UpdateAnchorAndActionItem(tree, item);
        }
        /// <summary>
        /// 建立切换选择
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="item"></param>
        private static void MakeToggleSelection(TreeView tree, TreeViewItem item)
        {
            // The new value is the inverse of the container's attached IsSelected, and it is
            // written to the model.
            SetIsSelected(item.DataContext as PropertyModelItem, !GetIsSelected(item));
            UpdateAnchorAndActionItem(tree, item);
        }
        /// <summary>
        /// 更新选择项和处理项
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="item"></param>
        private static void UpdateAnchorAndActionItem(TreeView tree, TreeViewItem item)
        {
            // Only the anchor is stored. The clicked item is not kept separately.
            SetAnchorItem(tree, item);
        }
    }
}
