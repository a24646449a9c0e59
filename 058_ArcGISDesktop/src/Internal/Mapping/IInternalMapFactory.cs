using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Creates maps for the mapping layer. CreateMapFromWebMapJSONAsync takes the full webmap content
  /// as one JSON string, not a path or item reference. CreateMap needs a repository ID and a name;
  /// the map type, viewing mode and basemap default to a plain map in map viewing mode with the
  /// project default basemap, so a two-argument call gives that result.
  /// </summary>
  public interface IInternalMapFactory
  {
    /// <summary>
    /// Create a map from a webmap JSON string.  This contains the entire webmap content.
    /// </summary>
    /// <returns>Task to be awaited. It returns a Map when complete</returns>
    Task<ArcGIS.Desktop.Mapping.Map> CreateMapFromWebMapJSONAsync(string webmapJSON);

    /// <summary>
    /// Create a map
    /// </summary>
    /// <returns>Map</returns>
    ArcGIS.Desktop.Mapping.Map CreateMap(int repositoryID, string name, MapType mapType = MapType.Map,
                  MapViewingMode defaultViewingMode = MapViewingMode.Map,
                  Basemap basemap = Basemap.ProjectDefault);
  }
}
