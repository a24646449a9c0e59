using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Custom items: items of add-ins that add themselves to a map (<see cref="IMappableItem"/>,
  /// <see cref="IMappableItemEx"/>) rather than through the engine's add data.
  /// </summary>
  internal static class MappableItemUtils
  {
    /// <summary>Whether the item of the path adds itself to a map.</summary>
    internal static bool IsCustomItem(string path)
    {
      if (string.IsNullOrEmpty(path))
        return false;
      Item item = ItemFactory.Instance.Create(path);
      return item is IMappableItemEx || item is IMappableItem;
    }

    internal static string[] OnAddToMap(string path, Map map, ILayerContainerEdit container, int index) =>
      OnAddToMap(ItemFactory.Instance.Create(path), map, container, index);

    /// <summary>Has the custom item add itself to the container at the index; the URIs of the members it added, null when it is no custom item.</summary>
    internal static string[] OnAddToMap(Item item, Map map, ILayerContainerEdit container, int index)
    {
      if (item is IMappableItemEx itemEx)
        return itemEx.OnAddToMapEx(map, container, index);
      return (item as IMappableItem)?.OnAddToMap(map, container, index)?.ToArray();
    }
  }
}
