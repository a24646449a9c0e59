using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// What the catalog's long jobs ask of the active catalog window: its busy item shown busy while they run,
  /// and a connection file they made added to the favorites.
  /// </summary>
  public sealed partial class CoreModule
  {
    /// <summary>Shows the active catalog window's current item busy; the item, or null with no catalog window.</summary>
    internal ItemBaseVM SetCurrentWindowToBusy()
    {
      ItemBaseVM item = GetBusyItem();
      if (item != null)
        item.IsBusy = true;
      return item;
    }

    /// <summary>Shows the item that <see cref="SetCurrentWindowToBusy"/> returned as not busy again.</summary>
    internal void SetCurrentWindowToNormal(ItemBaseVM item)
    {
      if (item != null)
        item.IsBusy = false;
    }

    /// <summary>Adds the item of a connection file (of the given type) to the favorites; nothing when the file can't be read.</summary>
    internal void AddConnectionFileToFavorites(string path, string typeID)
    {
      var iiv = ItemInfoHelper.GetItemInfoValue(path, typeID);
      if (iiv.HasValue)
        FavoritesManager.Current.AddFavorite(Item.Create(iiv.Value));
    }
  }
}
