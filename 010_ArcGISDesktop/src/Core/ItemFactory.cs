using ArcGIS.Desktop.Internal.Core.Portal;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Makes the item of a path on disk or of an item of the active portal (by its item ID).
  /// </summary>
  public sealed partial class ItemFactory
  {
    /// <summary>What the text handed to <see cref="Create"/> names.</summary>
    public enum ItemType
    {
      /// <summary>A path on disk (file, folder, database).</summary>
      PathItem,
      /// <summary>The ID of an item of the active portal.</summary>
      PortalItem
    }

    private ItemFactory()
    {
    }

    public static ItemFactory Instance { get; } = new ItemFactory();

    /// <summary>The item; null when nothing lies at the path, or with no active portal for a portal item.</summary>
    public Item Create(string uri, ItemType itemType = ItemType.PathItem)
    {
      if (itemType == ItemType.PathItem)
        return Item.CreateFromPath(uri);
      var portalUri = ArcGISPortalManager.Current.GetActivePortal()?.PortalUri;
      if (portalUri == null || string.IsNullOrEmpty(uri))
        return null;
      string baseUri = portalUri.ToString().TrimEnd('/');
      return OnlineItemFactory.Instance.CreatePortalItem(baseUri, baseUri + "/sharing/rest/content/items/" + uri);
    }

    /// <summary>The dataset the item of a geodatabase stands for (on the engine's thread); null for other items.</summary>
    public ArcGIS.Core.Data.Dataset GetDataset(Item item) => ArcGIS.Desktop.Internal.Core.DataFactory.GetDataset(item);
  }
}
