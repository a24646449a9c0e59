using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>Sequence helpers the add-ins call.</summary>
  public static class EnumerableExtensions
  {
    /// <summary>Calls the action on each element with its position in the sequence (from 0).</summary>
    public static void ForEachWithIndex<T>(this IEnumerable<T> items, Action<T, int> action)
    {
      int index = 0;
      foreach (T item in items)
        action(item, index++);
    }
  }
}
