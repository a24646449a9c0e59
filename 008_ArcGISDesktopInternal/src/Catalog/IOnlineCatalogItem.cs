using System;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The numeric values are explicit; keep them when storing or comparing as integers.
  /// </summary>
  public enum LasFileType
  {
    Unknown = 0,
    LasFile = 1,
    LasDataset = 2,
    ZlasFile = 3
  }

  static class OnlineConfiguration
  {
    // Number of results per page.
    public const int INITIAL_NUM_RESULTS = 99;
    public const int START_INDEX = 1;
    // Number of extra results when loading more results
    public const int FETCH_MORE_RESULTS = 99;
  }

  public enum OnlineItemType
  {
    Item,
    Group,
    Folder,
    ItemData
    // No item type forced: the model takes the type the item's own reply gives.
    , NONE
  }

  /// <summary>
  /// Search Date Enum
  /// </summary>
  internal enum SearchDate
  {
    Today,
    Yesterday,
    Week,
    Month,
    Range
  }
}
