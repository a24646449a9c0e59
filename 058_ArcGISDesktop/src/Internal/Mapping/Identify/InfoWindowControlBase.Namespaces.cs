// The namespaces that InfoWindowControlBase.xaml.cs imports and that hold no type in any part of the program
// (the file uses none of them; its using lines stay): declared here, empty, so that the imports resolve.
namespace ArcGIS.Core.Data.RelationalQueries { }
namespace ArcGIS.Desktop.Internal.Catalog.Export.PythonWizard { }
namespace ArcGIS.Desktop.Internal.Mapping.Commands { }
namespace ArcGIS.Desktop.Internal.Mapping.EditShapes { }
namespace ArcGIS.Desktop.Layouts { }
namespace ArcGIS.Desktop.Mapping.Identify { }
