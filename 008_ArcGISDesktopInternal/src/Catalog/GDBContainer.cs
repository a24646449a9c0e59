using System.IO;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The project's databases (the "GDB" container of the project's contents): geodatabases, database
  /// connections and SQLite databases.
  /// </summary>
  public sealed class GDBContainer : ProjectItemContainer<GDBProjectItem>
  {
    public GDBContainer()
      : base(GDBProjectItem.ContainerTypeName)
    {
    }

    /// <summary>The database, added to the container; null when no path is given.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      if (string.IsNullOrEmpty(path))
        return null;
      var item = (GDBProjectItem)CreateItemPrototype(name, path, containerType, data);
      item.IsInvalid = !Directory.Exists(path) && !File.Exists(path);
      Add(item);
      return item;
    }

    /// <summary>The database, not yet in the container.</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      if (string.IsNullOrEmpty(name))
        name = System.IO.Path.GetFileName(path.TrimEnd('\\', '/'));
      return new GDBProjectItem(string.IsNullOrEmpty(name) ? path : name, path);
    }
  }
}
