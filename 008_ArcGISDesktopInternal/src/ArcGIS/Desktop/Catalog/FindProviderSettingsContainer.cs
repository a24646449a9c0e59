using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Catalog
{
  /// <summary>
  /// The project's find provider settings (the "FindProviderSettings" container of the project's contents).
  /// </summary>
  public sealed class FindProviderSettingsContainer : ProjectItemContainer<Item>
  {
    internal const string ContainerTypeName = "FindProviderSettings";

    public FindProviderSettingsContainer()
      : base(ContainerTypeName)
    {
    }

    /// <summary>The settings item, added to the container; null when no path is given.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      if (string.IsNullOrEmpty(path))
        return null;
      Item item = CreateItemPrototype(name, path, containerType, data);
      item.ContainerType = ContainerTypeName;
      Add(item);
      return item;
    }
  }
}
