using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>Base dates that a time of day is laid onto: the variant (OLE automation) epoch that the
  /// network's stored times use, and the managed epoch that the calendar controls bind.</summary>
  public static class DateTimeUtility
  {
    public static DateTime GetBaseVariantEpochDateTime() => DateTime.FromOADate(0);

    public static DateTime GetBaseManagedEpochDateTime() => DateTime.MinValue;
  }
}
