using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal class MapManagementAssistantExtension : AIAssistantExtension
  {
    /// <summary>Whether the map of that URI is the active view's map.</summary>
    internal static bool IsActiveMap(string mapURI) => MapView.Active?.Map != null && MapView.Active.Map.URI == mapURI;
  }
}
