/*
 * Turns an integer Level into a Thickness whose left margin is two units per level (Level 6 gives
 * 12) and right margin 5; converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MIROVIA.SView.Plugin.FileCommand
{
    internal class LevelToMarginConverter : IValueConverter
    {
        private const double c_IndentSize = 2d;

        public object Convert(object o, Type type, object parameter, CultureInfo culture)
        {
            return new Thickness((int)o * c_IndentSize, 0, 5, 0);
        }

        public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
