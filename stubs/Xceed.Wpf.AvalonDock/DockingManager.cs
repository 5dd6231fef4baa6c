/*
 * Stand-in for the DockingManager of the Xceed.Wpf.AvalonDock assembly (not available as a package). It
 * holds a LayoutRoot and shows it plainly: panels and pane groups line their children up in a
 * grid along their Orientation (sized by DockWidth/DockHeight, at least DockMinWidth/
 * DockMinHeight), each LayoutAnchorablePane is a tab control of its anchorables (header Title,
 * page Content, selection two-way with IsSelected). No floating, dragging or auto-hide.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    [ContentProperty("Layout")]
    public class DockingManager : ContentControl
    {
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register("Layout", typeof(LayoutRoot), typeof(DockingManager),
            new PropertyMetadata(null, OnLayoutChanged));

        /// <summary>
        /// Tabs built for the shown layout; their bindings are cleared before a redraw, so that a
        /// page is never the content of two tabs.
        /// </summary>
        private readonly List<TabItem> _tabs = new List<TabItem>();

        public DockingManager()
        {
            Layout = new LayoutRoot();
        }

        public LayoutRoot Layout
        {
            get { return (LayoutRoot)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            LayoutRoot oldRoot = e.OldValue as LayoutRoot;
            LayoutRoot newRoot = e.NewValue as LayoutRoot;
            if (oldRoot != null)
            {
                oldRoot.Updated -= manager.OnLayoutUpdated;
            }
            if (newRoot != null)
            {
                newRoot.Updated += manager.OnLayoutUpdated;
            }
            manager.Redraw();
        }

        private void OnLayoutUpdated(object sender, System.EventArgs e)
        {
            Redraw();
        }

        private void Redraw()
        {
            foreach (TabItem tab in _tabs)
            {
                BindingOperations.ClearAllBindings(tab);
                tab.Content = null;
            }
            _tabs.Clear();
            Content = Layout == null || Layout.RootPanel == null ? null : Build(Layout.RootPanel);
        }

        private UIElement Build(LayoutElement element)
        {
            LayoutAnchorablePane pane = element as LayoutAnchorablePane;
            if (pane != null)
            {
                TabControl tabControl = new TabControl { TabStripPlacement = Dock.Bottom };
                foreach (LayoutAnchorable anchorable in pane.Children)
                {
                    TabItem tab = new TabItem { Header = anchorable.Title };
                    tab.SetBinding(ContentControl.ContentProperty, new Binding("Content") { Source = anchorable });
                    tab.SetBinding(TabItem.IsSelectedProperty, new Binding("IsSelected") { Source = anchorable, Mode = BindingMode.TwoWay });
                    tabControl.Items.Add(tab);
                    _tabs.Add(tab);
                }
                return tabControl;
            }

            LayoutAnchorable single = element as LayoutAnchorable;
            if (single != null)
            {
                ContentPresenter presenter = new ContentPresenter();
                presenter.SetBinding(ContentPresenter.ContentProperty, new Binding("Content") { Source = single });
                return presenter;
            }

            LayoutGroupBase group = (LayoutGroupBase)element;
            bool horizontal = group.Orientation == Orientation.Horizontal;
            Grid grid = new Grid();
            foreach (LayoutElement child in group.Items)
            {
                LayoutGroupBase sized = child as LayoutGroupBase;
                GridLength length = sized == null ? new GridLength(1, GridUnitType.Star) : (horizontal ? sized.DockWidth : sized.DockHeight);
                double minimum = sized == null ? 0 : (horizontal ? sized.DockMinWidth : sized.DockMinHeight);
                UIElement view = Build(child);
                if (horizontal)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = length, MinWidth = minimum });
                    Grid.SetColumn(view, grid.ColumnDefinitions.Count - 1);
                }
                else
                {
                    grid.RowDefinitions.Add(new RowDefinition { Height = length, MinHeight = minimum });
                    Grid.SetRow(view, grid.RowDefinitions.Count - 1);
                }
                grid.Children.Add(view);
            }
            return grid;
        }
    }
}
