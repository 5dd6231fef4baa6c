/*
 * Plain data holder for one material entry that implements INotifyPropertyChanged so WPF can bind
 * to it. The MaterialName and IsSelected setters also raise PropertyChanged; the other setters only
 * store their value in the matching field. Bound controls hear of a change
 * only when OnPropertyChanged is called with the property's name.
 */
using System.ComponentModel;
namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class ModelMaterialData : INotifyPropertyChanged
    {
        #region 字段
        private string _materialName;//材质名称
        private string _materialType;//材质类型
        private bool _isSelected;//是否被选中
        private M3DCLI.SMaterial _smaterial;              // 替换材料
        private System.Windows.Media.Imaging.BitmapImage _materialImge;//替换材料图标
        private MIROVIA.SView.Base.Extern.SMaterialData _materialData;//材料数据
        private string _name;//名称
        #endregion

        #region 属性

        public event PropertyChangedEventHandler PropertyChanged;

        public string MaterialName
        {
            get { return _materialName; }
            set { _materialName = value; OnPropertyChanged("MaterialName"); }
        }
        public string MaterialType
        {
            get { return _materialType; }
            set { _materialType = value; }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged("IsSelected"); }
        }
        public M3DCLI.SMaterial smaterial
        {
            get { return _smaterial; }
            set { _smaterial = value; }
        }
        public System.Windows.Media.Imaging.BitmapImage MaterialImge
        {
            get { return _materialImge; }
            set { _materialImge = value; }
        }
        public MIROVIA.SView.Base.Extern.SMaterialData materialData
        {
            get { return _materialData; }
            set { _materialData = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        #endregion
        /// <summary>
        /// Derived classes and code in the same assembly can raise the event or override how it is
        /// raised. The name must match a property exactly, e.g. "IsSelected", for bindings to
        /// refresh.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
