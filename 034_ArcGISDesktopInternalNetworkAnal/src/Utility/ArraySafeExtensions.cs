using System;
using System.Collections.Generic;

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
  }
}
