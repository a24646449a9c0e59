// Namespaces that the configuration's services import and whose types stand elsewhere
// (024's WPFHelper, imported with using static, and this part's own classes).
namespace ArcGIS.Desktop.Intelligence.Geospatial { }
namespace ArcGIS.Desktop.Intelligence.WPF { }
namespace ArcGIS.Desktop.Intelligence.Common.Extensions { }
namespace ProWindows.Module_ICAP.ProjectSettings { }
// 008's dialogs namespace (its classes are out of 008's build), imported by the add data gallery, which uses no type of it.
namespace ArcGIS.Desktop.Catalog.Dialogs { }
