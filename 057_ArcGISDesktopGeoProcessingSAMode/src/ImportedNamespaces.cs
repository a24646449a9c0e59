// The namespaces that the summarize pages' files import (first-commit using lines) but from which no file of the build
// uses a type: each is declared here by one empty internal class so that those using lines compile. To be dropped
// when the part that owns a namespace declares a type in it.
namespace ArcGIS.Core.Internal.CIM.Conversion { internal static class ImportedNamespace { } }
namespace ArcGIS.Desktop.Internal.Mapping.Commands { internal static class ImportedNamespace { } }
namespace ArcGIS.Desktop.Internal.Mapping.EditingTemplate { internal static class ImportedNamespace { } }
namespace ArcGIS.Desktop.Internal.Mapping.MapPane { internal static class ImportedNamespace { } }
