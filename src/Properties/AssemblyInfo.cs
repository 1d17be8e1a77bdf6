using System.Windows;

// The default styles of the app's own controls (ActiveStateControl, CouponSlot) are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
