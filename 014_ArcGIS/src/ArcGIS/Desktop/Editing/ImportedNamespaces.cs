// Namespaces that files of this part import (first-commit using lines) but from which no file of the build uses a
// type: each is declared here, empty, so that those using lines compile (an empty namespace is not written into the
// assembly). To be dropped when a part that owns a namespace declares a type in it.
// The topology fix command that planarizes parcel intersections imports these and takes nothing from them.
namespace ArcGIS.Core.Internal.Geodatabase { }
namespace ArcGIS.Desktop.Editing.Properties { }
namespace ArcGIS.Desktop.Internal.Core.Topology { }
namespace ArcGIS.Desktop.Mapping.LocationServices { }
namespace Pro.Desktop.Internal.TopologyAPI { }
