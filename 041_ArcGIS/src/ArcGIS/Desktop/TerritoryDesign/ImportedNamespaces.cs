// Namespaces that the territory list's files import and from which they take no name that stands
// elsewhere (the controls, models and engine system types they named sit in other namespaces here).
namespace ArcGIS.Desktop.Internal.Controls { }
namespace ArcGIS.Desktop.Internal.TerritoryDesign.Controls { }
namespace ArcGIS.Desktop.TerritoryDesign.Models { }
namespace ESRI.ArcGIS.esriSystem { }
namespace ArcGIS.Desktop.Internal.Catalog.Templates { }
