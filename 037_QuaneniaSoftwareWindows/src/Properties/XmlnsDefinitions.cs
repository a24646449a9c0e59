using System.Windows.Markup;

// The XAML namespace under which other assemblies' XAML names this library's controls.
[assembly: XmlnsPrefix("http://schemas.quaneniasoftware.com/winfx/xaml/shared", "shared")]
[assembly: XmlnsDefinition("http://schemas.quaneniasoftware.com/winfx/xaml/shared", "QuaneniaSoftware.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.quaneniasoftware.com/winfx/xaml/shared", "QuaneniaSoftware.Windows.Controls.Primitives")]
[assembly: XmlnsDefinition("http://schemas.quaneniasoftware.com/winfx/xaml/shared", "QuaneniaSoftware.Windows.Themes")]
[assembly: XmlnsDefinition("http://schemas.quaneniasoftware.com/winfx/xaml/grids", "QuaneniaSoftware.Windows.Controls.Grids")]
[assembly: XmlnsDefinition("http://schemas.quaneniasoftware.com/winfx/xaml/datagrid", "QuaneniaSoftware.Windows.Controls.DataGrid")]
