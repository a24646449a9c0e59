using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The assistant's map management functions (the add data functions ask it which map is active).</summary>
  internal class MapManagementAssistantExtension : AIAssistantExtension
  {
    /// <summary>Whether the map of the URI is the map of the active view.</summary>
    internal static bool IsActiveMap(string mapURI)
    {
      var activeMap = MapView.Active?.Map;
      return activeMap != null && !string.IsNullOrEmpty(mapURI) && activeMap.URI == mapURI;
    }
  }
}
