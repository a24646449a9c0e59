/*
 * A read-only filter collection, also split into enumerable and range filters, with lookup by ID.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IFilters : IReadOnlyCollection<IFilter>
  {
    IEnumerable<IEnumerableFilter> EnumerableFilters { get; }
    IEnumerable<IRangeFilter> RangeFilters { get; }
    IFilter GetFilter(string id);
  }
}
