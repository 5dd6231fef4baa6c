/*
 * Keeps one background colour template's name and preview bitmap together as a bindable item that
 * a selectable list can show.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class BackgroundColorTemplateData : INotifyPropertyChanged
    {
        #region 数据
        private String _templateName;
        private BitmapImage _backgroundColorTemplateImge;
        #endregion

        #region 属性
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setter only stores the value in the backing field and does not call
        /// OnPropertyChanged.
        /// </summary>
        public String TemplateName
        {
            get { return _templateName; }
            set { _templateName = value; }
        }

        public BitmapImage BackgroundColorTemplateImge
        {
            get {return _backgroundColorTemplateImge;}
            set { _backgroundColorTemplateImge = value; }
        }
        #endregion


        /// <summary>
        /// This overridable hook takes a property name, but its body does nothing as written.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {}
    }
}
