/*
 * The properties of the selected measure, like SectionPlaneProperty: its name (written to the
 * SMeasure once bIsNeedUpdate is true) and its measured value, shown read-only.
 */
using System.ComponentModel;
using MIROVIA.SView.Base;
using M3DCLI;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// 测量属性
    /// </summary>
    [GlobalizedCategoryOrder("Category_General", 0)]
    public class MeasureProperty : INotifyPropertyChanged
    {
        public SMeasure _measure;
        public bool bIsNeedUpdate;
        public SViewControl _sviewControl;

        public MeasureProperty(SViewControl inSViewControl, SMeasure inMeasure)
        {
            _sviewControl = inSViewControl;
            _measure = inMeasure;
            bIsNeedUpdate = false;
        }

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_Name")]
        [PropertyOrder(1)]
        public string measureName
        {
            get { return _measureName; }
            set { _measureName = value; OnPropertyChanged("measureName"); }
        }
        private string _measureName;

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_MeasureValue")]
        [PropertyOrder(2)]
        [ReadOnly(true)]
        public string measureValue
        {
            get { return _measure == null ? "" : _measure.GetMeasureValue(); }
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            if (bIsNeedUpdate && _measure != null && propertyName == "measureName")
            {
                _measure.SetName(measureName);
            }
        }

        #endregion
    }
}
