using System.Windows.Markup;

[assembly: XmlnsPrefix("http://schemas.quaneniasoftware.com/winfx/xaml/bars", "bars")]
[assembly: XmlnsDefinition("http://schemas.quaneniasoftware.com/winfx/xaml/bars", "QuaneniaSoftware.Windows.Controls.Bars")]
[assembly: XmlnsDefinition("http://schemas.quaneniasoftware.com/winfx/xaml/bars", "QuaneniaSoftware.Windows.Controls.Bars.Primitives")]
