/*
 * Stand-in for Xceed.Wpf.Toolkit.Properties.Resources (the toolkit is not available as a package). The
 * stand-in controls show no texts of their own, so the culture is only kept.
 */
using System.Globalization;

namespace Xceed.Wpf.Toolkit.Properties
{
    public static class Resources
    {
        /// <summary>
        /// Culture of the toolkit's own texts, set when the program switches language.
        /// </summary>
        public static CultureInfo Culture { get; set; }
    }
}
