using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The utility network layer lookups of the utility network module (an upper part), as lower parts call
  /// them: the module implements this, and callers find it by the module's id
  /// ("esri_networkanalysis_utility_module").
  /// </summary>
  public interface IUtilityNetworkLayerFinder
  {
    /// <summary>The utility network layer of the map's selected layers, else the map's first one.</summary>
    UtilityNetworkLayer GetSelectedUtilityNetworkLayerInMap(Map map);

    /// <summary>The map's first top-level utility network layer.</summary>
    UtilityNetworkLayer FindUtilityNetworkLayer(Map map);
  }
}
