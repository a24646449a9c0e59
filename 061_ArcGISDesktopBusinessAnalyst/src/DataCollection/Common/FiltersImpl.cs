/*
 * Keeps a collection's enumerable and range filters in one list and serves them by kind, by id or
 * by enumeration. Instances come only from the two factory methods.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  /// <summary>
  /// A collection's filters, looked up by id.
  /// </summary>
  internal class FiltersImpl : IFilters
  {
    private readonly List<IFilter> _filters;

    private FiltersImpl(IEnumerable<IFilter> filters)
    {
      // The input is copied, so later changes to the caller's sequence do not reach this object.
      _filters = filters.ToList();
    }

    public static FiltersImpl Empty()
    {
      return new FiltersImpl(Enumerable.Empty<IFilter>());
    }

    public static FiltersImpl Create(IEnumerable<IFilter> filters)
    {
      return new FiltersImpl(filters);
    }

    public int Count => _filters.Count;

    public IEnumerable<IEnumerableFilter> EnumerableFilters => _filters.OfType<IEnumerableFilter>();

    public IEnumerable<IRangeFilter> RangeFilters => _filters.OfType<IRangeFilter>();

    public IFilter GetFilter(string id)
    {
      // Ids are compared exactly. When two filters share an id, the first one in the list wins.
      // When no filter has the id, this returns null.
      return _filters.FirstOrDefault(f => f.ID == id);
    }

    public IEnumerator<IFilter> GetEnumerator() => _filters.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
