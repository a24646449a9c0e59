using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The controls' view of a selection of several items: whether a value differs among them.</summary>
  internal static class MultiSelect
  {
    /// <summary>Whether the items do not all have the same value (an empty selection has no differing value).</summary>
    public static bool IsDifferent<TValue, TItem>(IEnumerable<TItem> items, Func<TItem, TValue> value) =>
      items != null && items.Select(value).Distinct().Skip(1).Any();
  }
}
