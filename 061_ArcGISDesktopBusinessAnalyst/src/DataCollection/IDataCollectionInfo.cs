/*
 * Data collection details: header, variables and filters. The separate filter lists and GetFilter
 * are obsolete; Filters offers both kinds and ID lookup. The generic form types Variables.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IDataCollectionInfo
  {
    IDataCollectionHeader Header { get; }

    [System.Obsolete]
    IList<IEnumerableFilter> EnumerableFilters { get; }
    [System.Obsolete]
    IList<IRangeFilter> RangeFilters { get; }
    IList<IDataItem<object>> Variables { get; }

    [System.Obsolete]
    IFilter GetFilter(string id);
    IFilters Filters { get; }
  }

  public interface IDataCollectionInfo<ItemType> : IDataCollectionInfo
  {
    new IList<IDataItem<ItemType>> Variables { get; }
  }
}
