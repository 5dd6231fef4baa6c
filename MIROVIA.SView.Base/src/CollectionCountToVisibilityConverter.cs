/*
 * WPF value converter that shows an element when a bound collection has items and collapses it
 * when the collection is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace MIROVIA.SView.Base
{
    public class CollectionCountToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        //如果集合的元素数目不为0，返回Visible;否则返回Collapsed
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Collections.ICollection count = value as System.Collections.ICollection;
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            // Any non-null value that is not an ICollection throws instead of returning a
            // visibility.
            if (!(value is System.Collections.ICollection))
            {
                throw new Exception("CollectionCountToVisibiltyConverter is only compatible with objects that implement ICollection.");
            }
            return count.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported; converting back always throws.
            throw new NotSupportedException();
        }
    }
}
