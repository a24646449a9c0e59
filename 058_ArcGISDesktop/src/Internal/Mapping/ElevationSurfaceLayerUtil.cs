using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The map's elevation surface layers, kept apart from its operational layers.</summary>
  internal static class ElevationSurfaceLayerUtil
  {
    /// <summary>The URI of the map's elevation surface layer of the ID; empty when the map has none of that ID.</summary>
    internal static string FindElevationSurfaceLayerPath(Map map, int layerID) =>
      map?.ElevationSurfaceLayerContainer.GetLayersAsFlattenedList().FirstOrDefault(layer => layer.ID == layerID)?.URI ?? string.Empty;
  }
}
