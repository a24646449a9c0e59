using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
  /// <summary>
  /// The project's BIM cloud connections (the "BimCloudContainer" container of the project's contents).
  /// </summary>
  internal sealed class BimCloudContainer : ProjectItemContainer<Item>
  {
    internal const string ContainerTypeName = "BimCloudContainer";

    public BimCloudContainer()
      : base(ContainerTypeName)
    {
    }

    /// <summary>The connection to the BIM 360 cloud, added to the container; null when no path is given.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      if (string.IsNullOrEmpty(path))
        return null;
      Item item = new Bim360ConnectionProjectItem(name, path);
      Add(item);
      return item;
    }
  }
}
