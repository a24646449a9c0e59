/*
 * Lazily chains asynchronous filtering and mapping: WhereAsync, SelectAsync and ConcatAsync
 * produce items only as the caller enumerates, and ToListAsync drives such a chain to its end.
 * Predicates run one at a time, never concurrently.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.Utilities
{
  /// <summary>Filters, maps and gathers sequences whose test is awaited, one element after another.</summary>
  internal static class AsyncEnumerableExtensions
  {
    /// <summary>
    /// Each predicate call is awaited before the next source item is read, so tests run in source
    /// order.
    /// </summary>
    public static async IAsyncEnumerable<T> WhereAsync<T>(this IEnumerable<T> source, Func<T, Task<bool>> predicate)
    {
      foreach (T item in source)
        if (await predicate(item))
          yield return item;
    }

    public static async IAsyncEnumerable<T> WhereAsync<T>(this IAsyncEnumerable<T> source, Func<T, Task<bool>> predicate)
    {
      await foreach (T item in source)
        if (await predicate(item))
          yield return item;
    }

    public static async IAsyncEnumerable<TResult> SelectAsync<T, TResult>(this IAsyncEnumerable<T> source, Func<T, TResult> selector)
    {
      await foreach (T item in source)
        yield return selector(item);
    }

    /// <summary>
    /// Second is not read until first is exhausted.
    /// </summary>
    public static async IAsyncEnumerable<T> ConcatAsync<T>(this IAsyncEnumerable<T> first, IEnumerable<T> second)
    {
      await foreach (T item in first)
        yield return item;
      foreach (T item in second)
        yield return item;
    }

    public static async Task<List<T>> ToListAsync<T>(this IAsyncEnumerable<T> source)
    {
      var list = new List<T>();
      await foreach (T item in source)
        list.Add(item);
      return list;
    }

    /// <summary>
    /// Stops at the first item whose predicate returns true, so later predicates never run; an
    /// empty source gives false.
    /// </summary>
    public static async Task<bool> AnyAsync<T>(this IEnumerable<T> source, Func<T, Task<bool>> predicate)
    {
      foreach (T item in source)
        if (await predicate(item))
          return true;
      return false;
    }
  }
}
