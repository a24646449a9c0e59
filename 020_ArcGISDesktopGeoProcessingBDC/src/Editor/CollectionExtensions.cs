using System.Collections.Generic;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Editor
{
  internal static class CollectionExtensions
  {
    /// <summary>True when the list is missing or holds no item.</summary>
    internal static bool IsNullOrEmpty<T>(this ICollection<T> items) => items == null || items.Count == 0;
  }
}
