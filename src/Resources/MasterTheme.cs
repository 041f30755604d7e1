namespace BrileRa.Resources;

using global::HandyControl.Data;
using global::HandyControl.Themes;
using global::HandyControl.Tools;
using System;
using System.Windows;

/// <inheritdoc />
/// <summary>
///     大师主题：包含所有控件的样式，主题的更改需继承此类
/// </summary>
public class MasterTheme : Theme
{
    /// <inheritdoc />
    public override ResourceDictionary GetSkin(SkinType skinType)
    {
        // Skin resources are looked up in the App assembly under "Skins/HandyControl", picked by
        // skinType.
        return ResourceHelper.GetSkin(typeof(App).Assembly, "Skins/HandyControl", skinType);
    }

    /// <inheritdoc />
    public override ResourceDictionary GetTheme()
    {
        // Each call builds a new dictionary from Theme.xaml in the BrileRa assembly.
        return new ResourceDictionary { Source = new Uri("pack://application:,,,/BrileRa;component/Resources/Theme.xaml") };
    }
}
