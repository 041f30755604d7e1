// Stand-in for the HandyControl control library: finds resources. A skin is the dictionary
// pack://application:,,,/<assembly>;component/<path>Skin<type>.xaml (the library's own are under
// Themes/); GetResource looks a key up in the application's resources.
using System;
using System.Reflection;
using System.Windows;
using HandyControl.Data;

namespace HandyControl.Tools
{
    public static class ResourceHelper
    {
        public static ResourceDictionary GetSkin(SkinType skin) => GetSkin(typeof(ResourceHelper).Assembly, "Themes/", skin);

        public static ResourceDictionary GetSkin(Assembly assembly, string themePath, SkinType skin) => new ResourceDictionary
        {
            Source = new Uri($"pack://application:,,,/{assembly.GetName().Name};component/{themePath}Skin{skin}.xaml")
        };

        public static T GetResource<T>(string key) => Application.Current?.TryFindResource(key) is T resource ? resource : default;
    }
}
