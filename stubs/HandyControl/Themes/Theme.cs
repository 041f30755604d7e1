// Stand-in for the HandyControl control library: a resource dictionary that merges a skin
// (GetSkin, the default skin) and the control styles (GetTheme); subclasses choose other ones.
using System;
using System.Windows;
using HandyControl.Data;
using HandyControl.Tools;

namespace HandyControl.Themes
{
    public class Theme : ResourceDictionary
    {
        public Theme()
        {
            MergedDictionaries.Add(GetSkin(SkinType.Default));
            MergedDictionaries.Add(GetTheme());
        }

        public virtual ResourceDictionary GetSkin(SkinType skinType) => ResourceHelper.GetSkin(skinType);

        public virtual ResourceDictionary GetTheme() =>
            new ResourceDictionary { Source = new Uri("pack://application:,,,/HandyControl;component/Themes/Theme.xaml") };
    }
}
