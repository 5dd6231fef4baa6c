/*
 * The base of the objects the property page shows for a selection (ModelProperty,
 * HotspotProperty, LightProperty, MeasureProperty). Like SectionPlaneProperty, each keeps the
 * values the grid edits and, once bIsNeedUpdate is true, hands every change to UpdateShape with
 * the property's name, which writes it to the selected object. The listener fills the values
 * first (bIsNeedUpdate false) and then switches updates on.
 */
using System.ComponentModel;
using MIROVIA.SView.Base;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// 属性面板数据
    /// </summary>
    [GlobalizedCategoryOrder("Category_General", 0)]
    public abstract class PropertyData : INotifyPropertyChanged
    {
        /// <summary>
        /// 为false时只保存值，不修改选中的对象
        /// </summary>
        public bool bIsNeedUpdate;
        public SViewControl _sviewControl;

        protected PropertyData(SViewControl inSViewControl)
        {
            _sviewControl = inSViewControl;
            bIsNeedUpdate = false;
        }

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_Name")]
        [PropertyOrder(1)]
        public string objectName
        {
            get { return _objectName; }
            set { _objectName = value; OnPropertyChanged("objectName"); }
        }
        private string _objectName;

        #region INotifyPropertyChanged
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected internal void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            if (bIsNeedUpdate)
            {
                UpdateShape(propertyName);
            }
        }

        #endregion

        /// <summary>
        /// 把修改的属性写入选中的对象
        /// </summary>
        protected abstract void UpdateShape(string propertyName);
    }
}
