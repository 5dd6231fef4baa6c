/*
 * Stand-in for the Xceed.Wpf.Toolkit assembly (not available as a package): the XAML namespace that the
 * parts' XAML uses for its ColorPicker and PropertyGrid elements.
 */
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.PropertyGrid")]
