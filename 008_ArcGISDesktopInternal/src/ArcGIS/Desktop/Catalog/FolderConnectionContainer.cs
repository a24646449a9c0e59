using System.IO;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The project's folder connections (the "FolderConnection" container of the project's contents).
  /// </summary>
  public sealed class FolderConnectionContainer : ProjectItemContainer<FolderConnectionProjectItem>
  {
    public FolderConnectionContainer()
      : base(FolderConnectionProjectItem.ContainerTypeName)
    {
    }

    /// <summary>The connection of a folder, added to the container; null when no path is given.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      if (string.IsNullOrEmpty(path))
        return null;
      var item = (FolderConnectionProjectItem)CreateItemPrototype(name, path, containerType, data);
      item.IsInvalid = !Directory.Exists(path);
      Add(item);
      return item;
    }

    /// <summary>The connection of a folder, not yet in the container.</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      if (string.IsNullOrEmpty(name))
        name = System.IO.Path.GetFileName(path.TrimEnd('\\', '/'));
      return new FolderConnectionProjectItem(string.IsNullOrEmpty(name) ? path : name, path);
    }
  }
}
