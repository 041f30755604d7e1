// Stand-in for the HandyControl control library: its settings. SetLang picks the language of the
// library's own few texts (Chinese for a "zh..." name, else English); the default-style setters
// give plain windows of a kind the style stored under a resource key, or with null their own.
using System;
using System.Windows;
using System.Windows.Navigation;

namespace HandyControl.Tools
{
    public class ConfigHelper
    {
        private string lang;

        public static ConfigHelper Instance { get; } = new ConfigHelper();

        public void SetLang(string lang) => this.lang = lang;

        public void SetWindowDefaultStyle(object resourceKey = null) => SetDefaultStyle(typeof(System.Windows.Window), resourceKey);

        public void SetNavigationWindowDefaultStyle(object resourceKey = null) => SetDefaultStyle(typeof(NavigationWindow), resourceKey);

        internal string Text(string english, string chinese) =>
            lang != null && lang.StartsWith("zh", StringComparison.OrdinalIgnoreCase) ? chinese : english;

        private static void SetDefaultStyle(Type windowType, object resourceKey)
        {
            var resources = Application.Current.Resources;
            if (resourceKey == null)
            {
                resources.Remove(windowType);
            }
            else
            {
                resources[windowType] = Application.Current.FindResource(resourceKey);
            }
        }
    }
}
