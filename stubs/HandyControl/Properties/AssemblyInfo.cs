// Stand-in for the HandyControl control library: maps its XAML namespace to the controls, so
// <hc:Window> resolves, and names Themes/Generic.xaml as the home of the controls' own styles.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
