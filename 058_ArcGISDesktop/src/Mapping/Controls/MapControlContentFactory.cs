using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Mapping.Controls
{
  /// <summary>Makes the content a <see cref="MapControl"/> shows.</summary>
  public static class MapControlContentFactory
  {
    /// <summary>A map opened at the extent.</summary>
    public static MapControlContent Create(Map map, Envelope extent, MapViewingMode viewingMode) =>
      new MapControlContent(map, null, extent, null, viewingMode);

    /// <summary>A map opened at the camera.</summary>
    public static MapControlContent Create(Map map, Camera camera, MapViewingMode viewingMode) =>
      new MapControlContent(map, null, null, camera, viewingMode);

    /// <summary>A set of layers opened at the extent.</summary>
    public static MapControlContent Create(IEnumerable<Layer> layers, Envelope extent, MapViewingMode viewingMode) =>
      new MapControlContent(null, layers?.ToList(), extent, null, viewingMode);

    /// <summary>
    /// Whether a map control can show the item: a map, an item that adds itself to a map, or
    /// data with a spatial reference.
    /// </summary>
    public static bool IsItemSupported(Item item)
    {
      if (item == null)
        return false;
      if (item is ArcGIS.Desktop.Internal.Catalog.MapItem || item is IMappableItem || item is IMappableItemEx)
        return true;
      return !string.IsNullOrEmpty(item.ItemInfoValue.spatialReference);
    }
  }
}
