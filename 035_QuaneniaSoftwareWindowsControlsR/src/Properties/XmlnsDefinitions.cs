using System.Windows.Markup;

[assembly: XmlnsPrefix("http://schemas.quaneniasoftware.com/winfx/xaml/ribbon", "ribbon")]
[assembly: XmlnsDefinition("http://schemas.quaneniasoftware.com/winfx/xaml/ribbon", "QuaneniaSoftware.Windows.Controls.Ribbon.Controls")]
