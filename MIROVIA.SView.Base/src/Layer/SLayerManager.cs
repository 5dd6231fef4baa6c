/*
 * The CAD layers of the loaded models, for the layer page. ConstructLayers (run after a file is
 * loaded when the UseLayer option is on) reads each model's "Layer" property, makes one SLayer per
 * layer name holding the models on it, and puts the layers under one filter. Clear forgets them
 * when the file is closed, and ClearSelected clears the view's selection before the page selects
 * the shapes of another layer.
 */
using System.Collections.Generic;
using M3DCLI;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Base.Layer
{
    /// <summary>
    /// 图层：名称和位于该图层上的模型
    /// </summary>
    public class SLayer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<SShape> RelativeShapes { get; private set; }

        public SLayer()
        {
            RelativeShapes = new List<SShape>();
        }
    }

    /// <summary>
    /// 图层过滤器：一组图层
    /// </summary>
    public class SLayerFilter
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<SLayer> SelectedLayers { get; private set; }

        public SLayerFilter()
        {
            SelectedLayers = new List<SLayer>();
        }
    }

    /// <summary>
    /// 图层管理器
    /// </summary>
    public class SLayerManager
    {
        /// <summary>
        /// 模型属性中保存图层名称的键
        /// </summary>
        public const string LayerPropertyKey = "Layer";

        private SViewControl _viewControl;
        private List<SLayerFilter> _layerFilters = new List<SLayerFilter>();

        public SLayerManager(SViewControl viewControl)
        {
            _viewControl = viewControl;
        }

        public List<SLayerFilter> LayerFilters
        {
            get { return _layerFilters; }
        }

        /// <summary>
        /// 根据模型的图层属性构造图层
        /// </summary>
        public void ConstructLayers()
        {
            _layerFilters.Clear();
            List<SModel> models = _viewControl.ModelManager.GetAllModels();
            if (models == null)
            {
                return;
            }
            SLayerFilter filter = new SLayerFilter();
            filter.Id = 1;
            filter.Name = ControlResource.FindString("Layer");
            Dictionary<string, SLayer> layers = new Dictionary<string, SLayer>();
            foreach (SModel model in models)
            {
                SProperties properties = model.GetProperties();
                string layerName = properties == null ? null : properties.getProperty(LayerPropertyKey);
                if (string.IsNullOrEmpty(layerName))
                {
                    continue;
                }
                SLayer layer;
                if (!layers.TryGetValue(layerName, out layer))
                {
                    layer = new SLayer();
                    layer.Id = layers.Count + 1;
                    layer.Name = layerName;
                    layers.Add(layerName, layer);
                    filter.SelectedLayers.Add(layer);
                }
                layer.RelativeShapes.Add(model);
            }
            if (filter.SelectedLayers.Count > 0)
            {
                _layerFilters.Add(filter);
            }
        }

        public void Clear()
        {
            _layerFilters.Clear();
        }

        /// <summary>
        /// 清除当前选择
        /// </summary>
        public void ClearSelected()
        {
            _viewControl.Selector.Clear();
        }
    }
}
