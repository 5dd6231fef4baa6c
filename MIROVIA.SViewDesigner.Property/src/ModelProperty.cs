/*
 * The properties of the selected models: name, path, colour and opacity (General), the
 * model's own properties (SProperties, read-only) and the user-defined attributes, which
 * PropertyListener adds through modelPropertyManager. The modelProperty row carries the
 * property-item editor that adds and deletes user-defined attributes. Edits go to every
 * selected model while bIsNeedUpdateAllModel is true (else to the last selected one); the name
 * only when one model is selected. An edited user-defined attribute is written for the same
 * models into the user-defined attribute manager.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using MIROVIA.SView.Base;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using MIROVIA.SViewDesigner.Property.Resources;
using M3DCLI;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// 模型属性
    /// </summary>
    [GlobalizedCategoryOrder("Category_ModelProperty", 1)]
    [GlobalizedCategoryOrder("Category_UserProperty", 2)]
    public class ModelProperty : PropertyData
    {
        /// <summary>
        /// 选择器
        /// </summary>
        public Selector _selector;
        /// <summary>
        /// 模型属性和自定义属性
        /// </summary>
        public DynamicPropertyManager<ModelProperty> modelPropertyManager;
        /// <summary>
        /// 属性页面
        /// </summary>
        public PropertyPage propertyPage;
        /// <summary>
        /// 当前材质
        /// </summary>
        public SMaterial curMaterial;
        /// <summary>
        /// 修改应用到所有选中的模型
        /// </summary>
        public bool bIsNeedUpdateAllModel;

        public ModelProperty(SViewControl inSViewControl, Selector selector)
            : base(inSViewControl)
        {
            _selector = selector;
            bIsNeedUpdateAllModel = false;
        }

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_Path")]
        [PropertyOrder(2)]
        [ReadOnly(true)]
        public string PathID
        {
            get { return _pathID; }
            set { _pathID = value; OnPropertyChanged("PathID"); }
        }
        private string _pathID;

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_Color")]
        [PropertyOrder(3)]
        public Color shapeColor
        {
            get { return _shapeColor; }
            set { _shapeColor = value; OnPropertyChanged("shapeColor"); }
        }
        private Color _shapeColor;

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_Opacity")]
        [PropertyOrder(4)]
        public int opacitySlider
        {
            get { return _opacitySlider; }
            set { _opacitySlider = value; OnPropertyChanged("opacitySlider"); }
        }
        private int _opacitySlider;

        [GlobalizedCategory("Category_UserProperty")]
        [GlobalizedDisplayName("DisplayName_PropertyItem")]
        [Editor(typeof(PropertyItemEditUserControlEditor), typeof(PropertyItemEditUserControlEditor))]
        public ModelProperty modelProperty
        {
            get { return _modelProperty; }
            set { _modelProperty = value; }
        }
        private ModelProperty _modelProperty;

        /// <summary>
        /// 要修改的模型：全部选中的模型，或最后选中的模型
        /// </summary>
        public List<SModel> GetModels()
        {
            List<SModel> models = new List<SModel>();
            if (_selector == null)
            {
                return models;
            }
            models.AddRange(_selector.GetShapes().OfType<SModel>());
            if (!bIsNeedUpdateAllModel && models.Count > 1)
            {
                models.RemoveRange(0, models.Count - 1);
            }
            return models;
        }

        protected override void UpdateShape(string propertyName)
        {
            List<SModel> models = GetModels();
            if (models.Count == 0)
            {
                return;
            }

            switch (propertyName)
            {
                // 多个模型时名称为空，不修改名称
                case "objectName":
                    if (models.Count == 1)
                    {
                        models[0].SetName(objectName);
                    }
                    break;
                case "shapeColor":
                    foreach (SModel model in models)
                    {
                        model.SetColor(new SyriNex.Color(shapeColor.ScR, shapeColor.ScG, shapeColor.ScB, shapeColor.ScA));
                    }
                    Refresh();
                    break;
                case "opacitySlider":
                    foreach (SModel model in models)
                    {
                        model.SetAlpha(opacitySlider / 255.0f);
                    }
                    Refresh();
                    break;
                case "PathID":
                    break;
                default:
                    //自定义属性
                    PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this)[propertyName];
                    if (descriptor != null && !descriptor.IsReadOnly)
                    {
                        string value = System.Convert.ToString(descriptor.GetValue(this));
                        foreach (SModel model in models)
                        {
                            SUserDefinedAttributeManager.GetUserDefinedAttributeManager().AddInstanceAttribute(model.GetSVLId(), propertyName, value);
                        }
                    }
                    break;
            }
        }

        private void Refresh()
        {
            if (_sviewControl != null)
            {
                _sviewControl.Refresh();
            }
        }
    }
}
