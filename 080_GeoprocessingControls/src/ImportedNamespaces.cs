// The namespaces that the weighted overlay control (saWeightedOverlay.cs) names in using-aliases (first-commit lines)
// but from which it uses no type: each is declared here, empty, so that those lines compile (an empty namespace is not
// written into the assembly). To be dropped when the part that owns a namespace declares a type in it.
namespace ArcGIS.Desktop.Core.Help { }
namespace ArcGIS.Desktop.Framework.Help { }
namespace ArcGIS.Desktop.Framework.Controls.Help { }
namespace ArcGIS.Desktop.Internal.Mapping.ErrorHandling { }
