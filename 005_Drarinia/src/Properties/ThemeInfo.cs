using System.Windows;

// The default styles of the controls (DrariniaIntInput, PanelBar) are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
