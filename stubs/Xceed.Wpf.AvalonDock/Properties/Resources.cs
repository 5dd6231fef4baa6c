/*
 * Stand-in for Xceed.Wpf.AvalonDock.Properties.Resources (the docking library is not
 * available as a package). The stand-in shows no texts of its own, so the culture is only kept.
 */
using System.Globalization;

namespace Xceed.Wpf.AvalonDock.Properties
{
    public static class Resources
    {
        /// <summary>
        /// Culture of the docking library's own texts, set when the program switches language.
        /// </summary>
        public static CultureInfo Culture { get; set; }
    }
}
