using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal static class ArraySafeExtensions
  {
    /// <summary>A lookup of the items by key; a null array gives an empty one, and of items with the same key the first stays.</summary>
    internal static Dictionary<TKey, T> SafeToDictionary<T, TKey>(this T[] items, Func<T, TKey> keySelector)
    {
      var result = new Dictionary<TKey, T>();
      foreach (var item in items ?? [])
        result.TryAdd(keySelector(item), item);
      return result;
    }

    /// <summary>The items, or none for a null sequence.</summary>
    internal static IEnumerable<T> Safe<T>(this IEnumerable<T> items) => items ?? [];

    /// <summary>The index of the first item matching; -1 when none does or the array is null.</summary>
    internal static int SafeFindIndex<T>(this T[] items, Predicate<T> match) => items == null ? -1 : Array.FindIndex(items, match);

    /// <summary>The only item when there is exactly one; otherwise the value given for none or for several.</summary>
    internal static T FirstIfHasExactlyOneValue<T>(this T[] items, T valueIfNone, T valueIfSeveral)
      => items == null || items.Length == 0 ? valueIfNone : items.Length == 1 ? items[0] : valueIfSeveral;

    /// <summary>The items with the first of each key kept.</summary>
    internal static IEnumerable<T> DistinctByKey<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector) => items.DistinctBy(keySelector);
  }
}
