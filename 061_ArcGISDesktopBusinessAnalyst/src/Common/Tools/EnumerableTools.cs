using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools
{
  /// <summary>
  /// Sequences read from the service contracts' indexed lists.
  /// </summary>
  internal static class EnumerableTools
  {
    /// <summary>
    /// The items at indexes 0 to count-1, read lazily; those the filter refuses are skipped (a
    /// null filter keeps every item).
    /// </summary>
    public static IEnumerable<T> MakeSequence<T>(long count, Func<long, T> getItem, Func<T, bool> filter)
    {
      for (var i = 0L; i < count; ++i)
      {
        var item = getItem(i);
        if (filter == null || filter(item))
          yield return item;
      }
    }

    /// <summary>
    /// The items at indexes 0 to count-1, read lazily (the data collection tools' sequence).
    /// </summary>
    public static IEnumerable<T> MakeSequence<T>(int count, Func<int, T> getItem)
    {
      return DataCollection.Tools.EnumerableTools.MakeSequence(count, getItem);
    }

    /// <summary>
    /// The items at indexes 0 to count-1 in a list.
    /// </summary>
    public static List<T> MakeList<T>(long count, Func<long, T> getItem)
    {
      return DataCollection.Tools.EnumerableTools.MakeList(count, getItem);
    }

    /// <summary>
    /// The items as a finished task, for callers that await items which are sometimes at hand
    /// and sometimes loaded.
    /// </summary>
    public static Task<IEnumerable<T>> AsTask<T>(this IEnumerable<T> items)
    {
      return Task.FromResult(items);
    }
  }
}
