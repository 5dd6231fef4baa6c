/*
 * Pairs a background colour template's name with its preview bitmap. Each value is kept in a
 * private field behind a get/set property, and the setters only assign that field.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public class BackgroundColorTemplateData : INotifyPropertyChanged
    {
        private String _templateName;
        /// <summary>
        /// Preview image of the template; the Imge spelling is part of the public property name, so
        /// code or binding paths that refer to it must use it exactly.
        /// </summary>
        private BitmapImage _backgroundColorTemplateImge;

        /// <summary>
        /// Property change events.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Any string, including null, is stored as given.
        /// </summary>
        public String TemplateName
        {
            get { return _templateName; }
            set { _templateName = value; }
        }

        public BitmapImage BackgroundColorTemplateImge
        {
            get { return _backgroundColorTemplateImge; }
            set { _backgroundColorTemplateImge = value; }
        }

        /// <summary>
        /// Property change event.
        /// </summary>
        /// <param name="propertyName">Changed property name.</param>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
        }
    }
}
