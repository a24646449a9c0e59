using System.Collections;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools
{
  /// <summary>Helpers for untyped lists.</summary>
  internal static class ListExtensions
  {
    /// <summary>Adds each of the items to the end of the list.</summary>
    public static void AddRange(this IList list, IEnumerable items)
    {
      foreach (object item in items)
        list.Add(item);
    }
  }
}
