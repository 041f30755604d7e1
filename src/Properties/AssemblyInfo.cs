using System.Windows;

// Control styles that set no theme of their own (GuideWindow) are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
