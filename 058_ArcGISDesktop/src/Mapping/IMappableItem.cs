using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// An item that can be added to a map.
  /// </summary>
  public interface IMappableItem
  {
    /// <summary>
    /// Indicates whether the item can be added to a map of the specified type.
    /// </summary>
    /// <param name="mapType">The type of the map.</param>
    bool CanAddToMap(MapType? mapType);

    /// <summary>
    /// Adds the item to the map.
    /// </summary>
    /// <param name="map">The map to add the item to.</param>
    List<string> OnAddToMap(Map map);

    /// <summary>
    /// Adds the item to the map at the specified position in a layer container.
    /// </summary>
    /// <param name="map">The map to add the item to.</param>
    /// <param name="groupLayer">The layer container where the item will be placed.</param>
    /// <param name="index">The index within the layer container.</param>
    List<string> OnAddToMap(Map map, ILayerContainerEdit groupLayer, int index);
  }
}
