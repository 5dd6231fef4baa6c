/*
 * Rows of the layer page: one LayerTreeModel per layer filter, holding one LayerModel per layer.
 * A layer row shows or hides the shapes on its layer; a filter row passes its check state to its
 * layers, and a layer row's check state decides its filter's (checked when all its layers are).
 */
using M3DCLI;
using MIROVIA.SView.Base.Layer;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 图层行：一个图层及其上的模型
    /// </summary>
    public class LayerModel : INotifyPropertyChanged
    {
        private bool _isChecked = true;
        private bool _selected;

        public int Id { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public string LayerType { get; set; }
        public string LayerCount { get; set; }
        public List<SShape> RelativeShapes { get; set; }
        public LayerTreeModel Parent { get; set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        /// <summary>
        /// 选中图层即选中其上的模型
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                if (RelativeShapes != null)
                {
                    foreach (SShape shape in RelativeShapes)
                    {
                        if (shape != null)
                        {
                            shape.SetSelected(value);
                        }
                    }
                }
                OnPropertyChanged("Selected");
            }
        }

        /// <summary>
        /// 显示或隐藏图层上的模型
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            if (RelativeShapes == null)
            {
                return;
            }
            foreach (SShape shape in RelativeShapes)
            {
                if (shape != null && shape.Visible() != bVisible)
                {
                    shape.SetVisible(bVisible);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// 图层过滤器行：其下为各图层行
    /// </summary>
    public class LayerTreeModel : INotifyPropertyChanged
    {
        private bool _isChecked = true;
        private ObservableCollection<LayerModel> _childern = new ObservableCollection<LayerModel>();

        public int Id { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public string LayerType { get; set; }
        public string LayerCount { get; set; }
        public List<SLayer> SelectedLayers { get; set; }

        public ObservableCollection<LayerModel> Childern
        {
            get { return _childern; }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        /// <summary>
        /// 图层行勾选改变后：取消勾选则过滤器取消勾选，勾选则所有图层都勾选时过滤器勾选
        /// </summary>
        public void SetParentChecked(bool bChecked)
        {
            if (!bChecked)
            {
                IsChecked = false;
                return;
            }
            foreach (LayerModel child in _childern)
            {
                if (!child.IsChecked)
                {
                    return;
                }
            }
            IsChecked = true;
        }

        /// <summary>
        /// 过滤器勾选改变后：所有图层行同样勾选
        /// </summary>
        public void SetChildrenChecked(bool bChecked)
        {
            foreach (LayerModel child in _childern)
            {
                child.IsChecked = bChecked;
            }
        }

        /// <summary>
        /// 显示或隐藏所有图层上的模型
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            foreach (LayerModel child in _childern)
            {
                child.SetVisible(bVisible);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
