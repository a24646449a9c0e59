// Namespaces that files of this part import (first-commit using lines) but from which no file of the build uses a
// type: each is declared here, empty, so that those using lines compile (an empty namespace is not written into the
// assembly). To be dropped when a part that owns a namespace declares a type in it.
namespace ArcGIS.Desktop.Internal.Framework.Sound { }
// The locator geocoding options page imports 008's catalog property pages namespace (an upper part) and takes nothing from it.
namespace ArcGIS.Desktop.Catalog.PropertyPages { }
// The symbol level drawing switch of group layers imports 019's internal geoprocessing namespace (an upper part) and takes nothing from it.
namespace ArcGIS.Desktop.Internal.GeoProcessing { }
// The scene layer package wizard's data setup page imports these two namespaces and takes nothing from them.
namespace ArcGIS.Desktop.Internal.Mapping.FileGDB { }
namespace ArcGIS.Desktop.DesignerAttribute.Customization { }
// The symbol level drawing group imports these namespaces of upper parts (editing, layouts, extensions) and a
// namespace under an alias, and takes nothing from them.
namespace ArcGIS.Desktop.Internal.Editing.Events { }
namespace ArcGIS.Desktop.Internal.Layouts.Utilities { }
namespace ArcGIS.Desktop.Extensions { }
namespace ArcGIS.Core.CIM.ModelData { }
// The raster classify page imports a renderer namespace and takes nothing from it.
namespace ArcGIS.Desktop.Internal.Mapping.Renderer { }
// The 3D object filter's dock pane imports these two namespaces and takes nothing from them (Model, declared, hides
// no alias: the files of Internal.Mapping that named FrameworkApplication Model do it inside their namespace block
// or by its own name).
namespace ArcGIS.Desktop.Internal.Mapping.Model { }
namespace ArcGIS.Desktop.Internal.Mapping.Utils { }
// The raster unique value page imports these namespaces (of catalog, the patch shape page and the older symbology
// windows) and takes nothing from them.
namespace ArcGIS.Desktop.Catalog.Content { }
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.PatchShape { }
namespace ArcGIS.Desktop.Internal.Mapping.Symbology.Windows { }
namespace ArcGIS.Desktop.Internal.Mapping.Windows.CreateFeatures { }
namespace ArcGIS.Desktop.Internal.Mapping.Windows.Utilities { }
namespace ArcGIS.Desktop.Internal.Mapping.Windows.VectorLayer { }
namespace ArcGIS.Desktop.Internal.Mapping.Windows.VectorLayer.UniqueValue { }
// The integrated mesh modification helper imports these namespaces of upper parts (catalog, editing) and takes nothing from them.
namespace ArcGIS.Desktop.Catalog.CatalogDocumentItems { }
namespace ArcGIS.Desktop.Catalog.ContentsPanes { }
namespace ArcGIS.Desktop.Editing.Properties { }
// The identify window's flood element item imports these namespaces (pop-up and portal services, 008's control commands)
// and takes nothing from them.
namespace ArcGIS.Desktop.Internal.Mapping.PortalServices { }
namespace ArcGIS.Desktop.Internal.Mapping.MapPopups { }
namespace ArcGIS.Desktop.Internal.Catalog.ControlCommands { }
// The geocoding publishing utilities import core's geoprocessing services namespace and take nothing from it.
namespace ArcGIS.Desktop.Internal.Core.GPServices { }
