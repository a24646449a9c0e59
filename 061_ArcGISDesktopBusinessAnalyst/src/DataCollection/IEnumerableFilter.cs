/*
 * A filter listing allowed string values, mergeable with another such filter.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IEnumerableFilter : IFilter
  {
    IList<string> AllowedValues { get; }
    IEnumerableFilter Merge(IEnumerableFilter other);
  }
}
