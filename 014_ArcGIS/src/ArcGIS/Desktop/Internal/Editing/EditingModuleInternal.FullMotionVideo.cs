using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  public static partial class EditingModuleInternal
  {
    /// <summary>The geometry type of the edit sketch last started in the map view; null when none was started.</summary>
    public static SketchGeometryType? GetSketchType(MapView mapView) => MapViewInternal.FromMapView(mapView)?.EditSketchType;
  }
}
