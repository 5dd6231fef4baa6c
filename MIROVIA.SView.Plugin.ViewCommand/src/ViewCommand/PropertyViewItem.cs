/*
 * Wraps one saved model view and the viewer control as a bindable list entry. Name and IsFocused
 * are read live from the wrapped view and the control's view manager on every get rather than
 * stored. ImagePath builds the preview file path from the view ID, and ViewImage loads that file
 * into a bitmap. Selection changes raise PropertyChanged, and UpdateSelected re-raises it for
 * IsSelected on demand. The click and context-menu flags are plain stored state.
 */
using System.ComponentModel;
using M3DCLI;
using MIROVIA.SView.Base;
using System.Windows.Media;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    public class PropertyViewItem : INotifyPropertyChanged
    {
        #region
        public string Name
        {
            get
            {
                if (this._smodelView != null)
                {
                    return this._smodelView.GetName();
                }
                return null;
            }
            set { }
        }

        /// <summary>
        /// Combines the control's temp path with the view ID, so ID 7 gives
        /// "&lt;temp&gt;\ViewImages\View_7.png"; null when there is no view.
        /// </summary>
        public string ImagePath
        {
            get
            {
                if (this._smodelView != null)
                {
                    string path = "";
                    path = this._viewControl.GetSViewDesignerTempPath();
                    string strReadFilePath = this._viewControl.ReadFilePath;
                    // When the control has no read file path, there is no preview path at all,
                    // even though ReadFilePath itself never enters the path.
                    if (strReadFilePath == null || strReadFilePath.Length == 0)
                    {
                        return null;
                    }
                    path = path + @"\ViewImages" + @"\View_" + this._smodelView.GetID().ToString() + ".png";
                    return path;
                }
                return null;
            }
        }
        public ImageSource ViewImage
        {
            get
            {
                if (this._smodelView != null && ImagePath != null)
                {
                    System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                    bitmapImage.BeginInit();
                    // OnLoad makes the decoder read the whole stream during EndInit, so the memory
                    // stream can be disposed right after.
                    bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    if (System.IO.File.Exists(ImagePath))
                    {
                        // Reading all bytes first closes the file at once, so the image on disk is
                        // not held open while the bitmap lives.
                        using (System.IO.Stream stream = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(ImagePath)))
                        {
                            bitmapImage.StreamSource = stream;
                            bitmapImage.EndInit();
                            // Freezing makes the finished bitmap read-only and usable from threads
                            // other than the one that built it.
                            bitmapImage.Freeze();
                        }
                    }
                    else
                    {
                        return null;
                    }
                    return bitmapImage;
                }
                return null;
            }
            set { }
        }

        public int SelectedLevel { get; set; }

        public SModelView ModelView
        {
            get
            {
                return this._smodelView;
            }
        }

        /// <summary>
        /// Starts true, while the selection and click flags start false.
        /// </summary>
        private bool _isContextMenuShow = true;

        #endregion

        public PropertyViewItem(SViewControl viewControl, SModelView smodelView)
        {
            this._smodelView = smodelView;
            this._viewControl = viewControl;
        }

        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                // A notice is raised only on a real change, so assigning the same value twice
                // raises nothing.
                if (_isSelected != value)
                {
                    this._isSelected = value;
                    this.OnPropertyChanged("IsSelected", this._isSelected);
                }
            }
        }

        public bool IsFocused
        {
            get
            {
                SModelView currentView = _viewControl.ModelViewManager.GetCurrentModelView();
                // Matched by ID rather than by reference, so a different SModelView object for the
                // same view still counts as current.
                if (currentView != null && _smodelView != null && currentView.GetID() == _smodelView.GetID())
                {
                    return true;
                }
                return false;
            }
            set { }
        }

        public bool IssingleClick
        {
            get { return this._singleClick; }
            set { this._singleClick = value; }
        }

        public bool IsdoubleClick
        {
            get { return this._doubleClick; }
            set { this._doubleClick = value; }
        }

        public bool IsContextMenuShow
        {
            get { return _isContextMenuShow; }
            set { _isContextMenuShow = value; }
        }

        private SModelView _smodelView;
        private SViewControl _viewControl;
        private bool _isSelected;
        private bool _singleClick;
        private bool _doubleClick;

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only the property name reaches listeners.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName, bool bFlag)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Raises the IsSelected notice without touching the field, so bindings re-read the current
        /// value.
        /// </summary>
        public void UpdateSelected()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }
    }
}
