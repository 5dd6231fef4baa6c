/*
 * Stand-in for the Xceed.Wpf.AvalonDock assembly (not available as a package): its XAML namespace, so that a
 * layout can be written in XAML (DockingManager > LayoutRoot > LayoutPanel > ... > LayoutAnchorable).
 */
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock.Layout")]
