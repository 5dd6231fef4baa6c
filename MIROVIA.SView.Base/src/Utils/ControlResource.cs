/*
 * The localized-string lookup used across the parts. The strings live in the language
 * dictionaries (lang/zh_CN.xaml, lang/en_US.xaml of SViewBase and of each plugin) that
 * SViewParameters.ChangeLanguage and the plugin manager merge into the application resources;
 * FindString returns the string stored under a key there, or the key itself when no dictionary
 * holds it. initSystem makes sure a WPF Application object exists, so that those resources and
 * pack URIs can be used when the control is hosted outside a WPF application.
 */
using System.Windows;

namespace MIROVIA.SView.Base.Utils
{
    public static class ControlResource
    {
        public static void initSystem()
        {
            if (Application.Current == null)
            {
                new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            }
        }

        public static string FindString(string key)
        {
            string value = null;
            if (Application.Current != null)
            {
                value = Application.Current.TryFindResource(key) as string;
            }
            return value ?? key;
        }
    }
}
