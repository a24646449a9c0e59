using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The project's toolboxes (its "GP" container): an item for each toolbox that the project connects to. The core makes it
  /// from the configuration's project containers.
  /// </summary>
  internal sealed class GeoprocessingContainer : ProjectItemContainer<GeoprocessingProjectItem>
  {
    public GeoprocessingContainer()
      : base(GeoprocessingProjectItem.ContainerTypeName)
    {
    }

    /// <summary>The toolbox, added to the container; null when no path is given.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      if (string.IsNullOrEmpty(path))
        return null;
      var item = (GeoprocessingProjectItem)CreateItemPrototype(name, path, containerType, data);
      Add(item);
      return item;
    }

    /// <summary>The toolbox, not yet in the container: as the item index knows it, else under the name given (its file's name where none is).</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      var info = ItemInfoHelper.GetItemInfoValue(path);
      var iiv = info.HasValue ? info.Value : new ItemInfoValue();
      if (iiv.name == null)
      {
        iiv.name = string.IsNullOrEmpty(name) ? System.IO.Path.GetFileName(path.TrimEnd('\\', '/')) : name;
        iiv.catalogPath = path;
      }
      return new GeoprocessingProjectItem(iiv);
    }

    /// <summary>The toolbox at the path under the name, not yet in the container.</summary>
    internal Item CreateItemPrototype(string name, string path) =>
      CreateItemPrototype(name, path, GeoprocessingProjectItem.ContainerTypeName, null);
  }
}
