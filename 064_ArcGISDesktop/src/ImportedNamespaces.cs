// The namespaces that the video search pane's file imports (first-commit using lines) but from which it uses no type:
// each is declared here, empty, so that those using lines compile (an empty namespace is not written into the
// assembly). To be dropped when the part that owns a namespace declares a type in it.
namespace ArcGIS.Desktop.Mapping.UI { }
namespace ArcGIS.Desktop.MotionImagery.UI { }
