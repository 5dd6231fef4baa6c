/*
 * Shows the viewer's layer filters as a two-level checkbox tree and applies check and selection
 * changes back to the model. UpdatePanelData must supply the viewer control first;
 * LoadModelLayerViewList then rebuilds the tree on the dispatcher, one LayerTreeModel per filter
 * with a LayerModel child per selected layer. A checkbox click finds its TreeViewItem, updates the
 * related checked states and visibility, and refreshes the view; selecting a layer row clears the
 * manager's selection and marks that layer.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Layer;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// ModelLayerPage.xaml 的交互逻辑
    /// </summary>
    public partial class ModelLayerPage : UserControl, IPane
    {
        SViewControl _sviewControl;
        LayerlPageListener _listner;
        public ModelLayerPage()
        {
            InitializeComponent();

            // Created once per page and returned by GetListener, so the host always receives the
            // same listener instance.
            _listner = new LayerlPageListener(this);
        }

        #region IPanel Members

        public void UpdatePanelData(SViewControl viewControl)
        {
            _sviewControl = viewControl;
            LoadModelLayerViewList();
        } 

        /// <summary>
        /// OriginalSource is the checkbox or an element inside it, so the handler climbs to the
        /// TreeViewItem whose DataContext is the row's model. A layer row updates its parent filter
        /// before its own visibility; a filter row pushes its state to its children first. Both
        /// paths need _sviewControl set by UpdatePanelData for Refresh.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            //向上查找TreeViewItem
            TreeViewItem treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            if (treeViewItem != null)
            {
                if (treeViewItem.DataContext is LayerModel)
                {
                    LayerModel model = treeViewItem.DataContext as LayerModel;

                    model.Parent.SetParentChecked(model.IsChecked);

                    model.SetVisible(model.IsChecked);
                    _sviewControl.Refresh();
                }
                else
                {
                    LayerTreeModel model = treeViewItem.DataContext as LayerTreeModel;
                    if (model != null)
                    {
                        model.SetChildrenChecked(model.IsChecked);
                        model.SetVisible(model.IsChecked);
                        _sviewControl.Refresh();
                    }
                }
            }
        }
        /// <summary>
        /// Selected bubbles up from the item being selected, so OriginalSource is that
        /// TreeViewItem. Filter rows are ignored, and at most one layer ends up marked because the
        /// manager's selection is cleared first.
        /// </summary>
        private void _list_Selected(object sender, RoutedEventArgs e)
        {
            var item = e.OriginalSource as TreeViewItem;
            if (item != null && item.DataContext is LayerModel)
            {
                LayerModel model = item.DataContext as LayerModel;
                _sviewControl.LayerManager.ClearSelected();
                model.Selected = true;
                
                _sviewControl.Refresh();
            }
        }
        public void EditItemNode(string parent, string node, object addnode, int OperateType)
        { 
        }

        public PanelListener GetListener()
        {
            return _listner;
        }

        public void InitData()
        { 
        }

        #endregion

        public void LoadModelLayerViewList()
        {
            // Without a control the tree is emptied and nothing is loaded.
            if (_sviewControl == null)
            {
                if (_list.ItemsSource != null)
                {
                    _list.ItemsSource = null;
                }
                return;
            }

            // The list is built and assigned later on the page's dispatcher, so ItemsSource has
            // not changed yet when this method returns.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {

                List<MIROVIA.SView.Base.Layer.SLayerFilter> filters = this._sviewControl.LayerManager.LayerFilters;
                List<LayerTreeModel> nodes = new List<LayerTreeModel>();

                foreach (MIROVIA.SView.Base.Layer.SLayerFilter lyaerfilter in filters)
                {
                    LayerTreeModel model = new LayerTreeModel();
                    model.Id = lyaerfilter.Id;
                    model.Name = lyaerfilter.Name;
                    // Levels go through LevelToMarginConverter at two units per level: filter rows
                    // get a left margin of 4 and layer rows 12, indenting layers under their
                    // filter.
                    model.Level = 2;
                    model.SelectedLayers = lyaerfilter.SelectedLayers;

                    // Empty type and count leave the filter row's count text blank; each child
                    // instead carries the filter's name as its type and its shape count as text.
                    model.LayerType = "";
                    model.LayerCount = "";
                    foreach (SLayer layer in model.SelectedLayers)
                    {
                        LayerModel child = new LayerModel();

                        child.LayerType = model.Name;
                        child.LayerCount = layer.RelativeShapes.Count().ToString();

                        child.Id = layer.Id;
                        child.Name = layer.Name;
                        child.RelativeShapes = layer.RelativeShapes;

                        child.Parent = model;
                        child.Level = 6;
                        model.Childern.Add(child);
                    }

                    nodes.Add(model);
                }

                // Each call assigns freshly built model objects, replacing the previous tree
                // entirely.
                _list.ItemsSource = nodes;
            }));
        }

        /// <summary>
        /// Returns the source itself or its nearest visual ancestor whose runtime type is exactly
        /// T, or null once the root is passed; subclasses of T do not match.
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
                source = System.Windows.Media.VisualTreeHelper.GetParent(source);

            return source;
        }


    }
}
