using System.Runtime.CompilerServices;
using System.Windows.Markup;

// The XAML namespace under which other assemblies' XAML names the editors.
[assembly: XmlnsPrefix("http://schemas.quaneniasoftware.com/winfx/xaml/editors", "editors")]
[assembly: XmlnsDefinition("http://schemas.quaneniasoftware.com/winfx/xaml/editors", "QuaneniaSoftware.Windows.Controls.Editors")]
[assembly: InternalsVisibleTo("Tests")]
