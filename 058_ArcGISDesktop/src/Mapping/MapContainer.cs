using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The project's container of maps (its key "Map"): the map project items of the project,
  /// basemaps among them. The core makes it from the configuration's project containers.
  /// </summary>
  public sealed class MapContainer : ProjectItemContainer<MapProjectItem>
  {
    internal const string ContainerType = "Map";

    internal MapContainer() : base(ContainerType) { }

    /// <summary>Makes the map item of the path and adds it to the container.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      Item item = CreateItemPrototype(name, path, containerType, data);
      if (item is MapProjectItem mapItem)
        Add(mapItem);
      return item;
    }

    /// <summary>The map item of the path as the item index knows it (else of the name and path given); it is not added.</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      ItemInfoValue? info = ItemInfoHelper.GetItemInfoValue(path);
      ItemInfoValue iiv = info ?? new ItemInfoValue();
      if (iiv.name == null)
      {
        iiv.name = name;
        iiv.catalogPath = path;
      }
      var item = new MapProjectItem(iiv);
      ((IItemInternal)item).PropertiesXml = data;
      return item;
    }
  }
}

namespace ArcGIS.Desktop.Internal.Mapping
{
  using ArcGIS.Desktop.Mapping;

  /// <summary>The project's map container.</summary>
  public static class MappingProjectItemContainerExtensions
  {
    /// <summary>The maps of the project; null when there is no project or it has no map container.</summary>
    public static MapContainer GetMaps(this Project project) =>
      (project as IInternalProject)?.GetProjectItemContainer(MapContainer.ContainerType) as MapContainer;
  }
}
