using System;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The map's elevation surface layers, kept apart from its operational layers.</summary>
  internal static class ElevationSurfaceLayerUtil
  {
    /// <summary>The URI of the map's elevation surface layer of the ID; empty when the map has none of that ID.</summary>
    internal static string FindElevationSurfaceLayerPath(Map map, int layerID) =>
      map?.ElevationSurfaceLayerContainer.GetLayersAsFlattenedList().FirstOrDefault(layer => layer.ID == layerID)?.URI ?? string.Empty;

    /// <summary>True when the engine finds that the data connection can serve as an elevation source (of the map, when a path is given).</summary>
    internal static bool IsDataConnectionValidElevationSource(string dataConnectionXML, string mapPath)
    {
      INativePropertySet result = MappingModule.Current.MapAuthoringService.IsDataConnectionValidElevationSource(Project.Current.GetID(), mapPath, dataConnectionXML);
      return result != null && result.ContainsKey("IsValid") && Convert.ToBoolean(result.GetValue("IsValid"));
    }
  }
}
