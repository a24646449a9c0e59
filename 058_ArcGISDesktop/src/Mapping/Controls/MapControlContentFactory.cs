using System;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Mapping.Controls
{
  /// <summary>Makes the content a <see cref="MapControl"/> shows.</summary>
  public static class MapControlContentFactory
  {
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
