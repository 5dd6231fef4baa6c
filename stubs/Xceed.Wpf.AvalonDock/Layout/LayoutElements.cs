/*
 * Stand-in for the layout model of the Xceed.Wpf.AvalonDock assembly (not available as a package): a tree
 * LayoutRoot > LayoutPanel > LayoutAnchorablePaneGroup > LayoutAnchorablePane > LayoutAnchorable.
 * Each element knows its Parent; anchorables carry ContentId, Title, Content and IsSelected.
 * Hidden anchorables sit in LayoutRoot.Hidden, outside Descendents(). Any change to the tree
 * raises LayoutRoot.Updated, on which the DockingManager redraws.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public abstract class LayoutElement : DependencyObject
    {
        public LayoutElement Parent { get; internal set; }

        /// <summary>
        /// Every element below this one, depth first; hidden anchorables are not included.
        /// </summary>
        public IEnumerable<LayoutElement> Descendents()
        {
            foreach (LayoutElement child in Items)
            {
                yield return child;
                foreach (LayoutElement descendent in child.Descendents())
                {
                    yield return descendent;
                }
            }
        }

        internal virtual IEnumerable<LayoutElement> Items
        {
            get { return Enumerable.Empty<LayoutElement>(); }
        }

        internal void OnTreeChanged()
        {
            LayoutElement element = this;
            while (element.Parent != null)
            {
                element = element.Parent;
            }
            LayoutRoot root = element as LayoutRoot;
            if (root != null)
            {
                root.RaiseUpdated();
            }
        }

        internal void Adopt(IEnumerable<LayoutElement> children)
        {
            foreach (LayoutElement child in children)
            {
                child.Parent = this;
            }
            OnTreeChanged();
        }

        internal void OnChildrenChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (LayoutElement child in e.OldItems)
                {
                    if (child.Parent == this)
                    {
                        child.Parent = null;
                    }
                }
            }
            Adopt(e.NewItems == null ? Enumerable.Empty<LayoutElement>() : e.NewItems.Cast<LayoutElement>());
        }
    }

    /// <summary>
    /// A container: its children line up along Orientation. DockWidth/DockHeight size it within
    /// its parent, DockMinWidth/DockMinHeight keep it from shrinking below them.
    /// </summary>
    public abstract class LayoutGroupBase : LayoutElement
    {
        private Orientation _orientation;
        private GridLength _dockWidth = new GridLength(1, GridUnitType.Star);
        private GridLength _dockHeight = new GridLength(1, GridUnitType.Star);
        private double _dockMinWidth;
        private double _dockMinHeight;

        public Orientation Orientation { get { return _orientation; } set { _orientation = value; OnTreeChanged(); } }

        public GridLength DockWidth { get { return _dockWidth; } set { _dockWidth = value; OnTreeChanged(); } }

        public GridLength DockHeight { get { return _dockHeight; } set { _dockHeight = value; OnTreeChanged(); } }

        public double DockMinWidth { get { return _dockMinWidth; } set { _dockMinWidth = value; OnTreeChanged(); } }

        public double DockMinHeight { get { return _dockMinHeight; } set { _dockMinHeight = value; OnTreeChanged(); } }
    }

    [ContentProperty("Children")]
    public abstract class LayoutGroup<T> : LayoutGroupBase where T : LayoutElement
    {
        private readonly ObservableCollection<T> _children = new ObservableCollection<T>();

        protected LayoutGroup()
        {
            _children.CollectionChanged += (s, e) => OnChildrenChanged(e);
        }

        public ObservableCollection<T> Children
        {
            get { return _children; }
        }

        internal override IEnumerable<LayoutElement> Items
        {
            get { return _children; }
        }
    }

    public class LayoutPanel : LayoutGroup<LayoutElement>
    {
    }

    public class LayoutAnchorablePaneGroup : LayoutGroup<LayoutElement>
    {
    }

    public class LayoutAnchorablePane : LayoutGroup<LayoutAnchorable>
    {
    }

    [ContentProperty("RootPanel")]
    public class LayoutRoot : LayoutElement
    {
        private LayoutPanel _rootPanel;
        private readonly ObservableCollection<LayoutAnchorable> _hidden = new ObservableCollection<LayoutAnchorable>();

        public LayoutRoot()
        {
            _hidden.CollectionChanged += (s, e) => OnChildrenChanged(e);
        }

        public event System.EventHandler Updated;

        public LayoutPanel RootPanel
        {
            get { return _rootPanel; }
            set
            {
                if (_rootPanel != null && _rootPanel.Parent == this)
                {
                    _rootPanel.Parent = null;
                }
                _rootPanel = value;
                Adopt(value == null ? Enumerable.Empty<LayoutElement>() : new LayoutElement[] { value });
            }
        }

        /// <summary>
        /// Anchorables that are not shown; their Parent is the root.
        /// </summary>
        public ObservableCollection<LayoutAnchorable> Hidden
        {
            get { return _hidden; }
        }

        internal override IEnumerable<LayoutElement> Items
        {
            get { return _rootPanel == null ? Enumerable.Empty<LayoutElement>() : new LayoutElement[] { _rootPanel }; }
        }

        internal void RaiseUpdated()
        {
            if (Updated != null)
            {
                Updated(this, System.EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A pane's page. Selecting one deselects the other pages of its pane.
    /// </summary>
    [ContentProperty("Content")]
    public class LayoutAnchorable : LayoutElement, INotifyPropertyChanged
    {
        private object _content;

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(LayoutAnchorable),
            new PropertyMetadata(false, OnIsSelectedChanged));

        public string ContentId { get; set; }

        public string Title { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A plain property with change notification, as in the docking library: it may be set from
        /// any thread, and the pane showing it hears of the change through its binding.
        /// </summary>
        public object Content
        {
            get { return _content; }
            set
            {
                _content = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Content"));
                }
            }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LayoutAnchorable anchorable = (LayoutAnchorable)d;
            LayoutAnchorablePane pane = anchorable.Parent as LayoutAnchorablePane;
            if ((bool)e.NewValue && pane != null)
            {
                foreach (LayoutAnchorable other in pane.Children)
                {
                    if (other != anchorable)
                    {
                        other.IsSelected = false;
                    }
                }
            }
        }
    }
}
