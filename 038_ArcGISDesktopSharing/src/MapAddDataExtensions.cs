using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing
{
  internal static class MapAddDataExtensions
  {
    /// <summary>
    /// Adds the data of the URIs to the map (on the worker thread), as the internal map contract does: the URIs
    /// of what was added, and those that were left.
    /// </summary>
    internal static (string[] uriInfos, string[] remainingURIs) AddURIData(this Map map, string[] uris) =>
      ((IInternalMap)map).AddURIData(uris);
  }
}
