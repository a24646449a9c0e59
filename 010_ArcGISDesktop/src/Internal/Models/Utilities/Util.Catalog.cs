using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    /// <summary>True for the portal's places and items in the catalog (the portal place, its folders, groups and items).</summary>
    internal static bool IsOnlineItem(ItemBaseVM item) =>
      item is OnlineItemVM || item is OnlineVM || item is OnlineChildItemVM
      || item?.ItemTypeID?.StartsWith("portal") == true || item?.GraphItem?.CacheItem is OnlineItem;

    /// <summary>A node can be expanded when its item holds others; an item not known yet gives the default.</summary>
    internal static bool IsGraphItemExpandable(GraphItem graphItem, bool defaultValue) =>
      graphItem?.CacheItem == null ? defaultValue : graphItem.CacheItem.IsContainer;
  }
}
