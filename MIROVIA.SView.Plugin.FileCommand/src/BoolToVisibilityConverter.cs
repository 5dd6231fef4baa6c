/*
 * Converts a bool to a WPF Visibility for data bindings and back again: true maps to Visible,
 * false maps to Collapsed, and ConvertBack treats only Visible as true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace MIROVIA.SView.Plugin.FileCommand
{
    //BoolToVisibilityConverter类是将布尔值类型（bool）转换成WPF界面支持的可视枚举类型Visibility的转换器类。
    public  class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source gives null, so a null value does not fall through to Collapsed.
            if (value == null)
            {
                return null;
            }

            // Only a Visibility target is converted, and any other target type gives null; a value
            // that is not a bool makes the cast throw.
            if (targetType == typeof(Visibility))
            {
                return ((bool)value ? Visibility.Visible : Visibility.Collapsed);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            if (targetType == typeof(bool))
            {
                // Hidden and Collapsed both map back to false.
                return ((Visibility)value == Visibility.Visible);
            }
            return null;
        }
    }
}
