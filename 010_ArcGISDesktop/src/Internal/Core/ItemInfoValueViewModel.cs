using System;
using System.Globalization;
using ArcGIS.Desktop.Framework.Contracts;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The item information of a project listed on the start page and in the backstage, as the
  /// item index returned it.
  /// </summary>
  internal class ItemInfoValueViewModel : PropertyChangedBase
  {
    private ItemInfoValue _itemInfoValue;

    public ItemInfoValue ItemInfoValue => _itemInfoValue;

    public string Title => _itemInfoValue.title;

    public string Path => _itemInfoValue.catalogPath;

    /// <summary>
    /// The time modified in seconds since 1970 (UTC), for sorting; 0 when the item has none. The
    /// index gives either a date text or, for portal items, milliseconds since 1970.
    /// </summary>
    public long LastModifiedTimeInRawSeconds
    {
      get
      {
        var text = _itemInfoValue.lastModifiedTime;
        if (string.IsNullOrEmpty(text))
          return 0;
        if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var milliseconds))
          return milliseconds / 1000;
        if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var time))
          return new DateTimeOffset(time).ToUnixTimeSeconds();
        return 0;
      }
    }

    /// <summary>
    /// The time modified (local time) read from <see cref="LastModifiedTimeInRawSeconds"/>; 1970-01-01 when the item has none.
    /// </summary>
    public DateTime LastModifiedTime => DateTimeOffset.FromUnixTimeSeconds(LastModifiedTimeInRawSeconds).LocalDateTime;

    public void SetItemInfoValue(ItemInfoValue itemInfoValue)
    {
      _itemInfoValue = itemInfoValue;
      NotifyPropertyChanged(string.Empty);
    }
  }
}
