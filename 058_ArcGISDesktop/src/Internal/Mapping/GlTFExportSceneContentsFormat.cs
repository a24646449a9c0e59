/*
 * Subclasses ExportSceneContentsFormat without adding members, so it inherits all base behaviour.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
namespace ArcGIS.Desktop.Internal.Mapping {
  public class GlTFExportSceneContentsFormat : ExportSceneContentsFormat {
  }
}
