using System.Collections.ObjectModel;

namespace MIROVIA.SView.ControlData
{
    /// <summary>
    /// 画廊数据：分类列表和当前选中项
    /// </summary>
    public class GalleryData<T>
    {
        private ObservableCollection<GalleryCategoryData<T>> _categoryDataCollection;

        public ObservableCollection<GalleryCategoryData<T>> CategoryDataCollection
        {
            get
            {
                if (_categoryDataCollection == null)
                    _categoryDataCollection = new ObservableCollection<GalleryCategoryData<T>>();
                return _categoryDataCollection;
            }
        }

        public T SelectedItem { get; set; }
    }

    /// <summary>
    /// 画廊中的一个分类
    /// </summary>
    public class GalleryCategoryData<T>
    {
        private ObservableCollection<T> _galleryItemDataCollection;

        public ObservableCollection<T> GalleryItemDataCollection
        {
            get
            {
                if (_galleryItemDataCollection == null)
                    _galleryItemDataCollection = new ObservableCollection<T>();
                return _galleryItemDataCollection;
            }
        }
    }
}
