// The subtypes view imports these two namespaces (first-commit using lines) and takes nothing from them; declared empty
// so that those using lines compile.
namespace ArcGIS.Desktop.Mapping.Controls.Subtypes { }
namespace ArcGIS.Desktop.Mapping.Domains { }
