/*
 * Holds a set of countries as the data items of one collection. The popular subset and the
 * first-letter filters are computed once at construction. Variables returns a new list copy on
 * each read, and range and general filters are always empty.
 */
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries
{
  using ServiceContracts = global::ServiceContracts;
  /// <summary>
  /// Represents collection of countries.
  /// </summary>
  class CountriesCollection : IDataCollectionInfo<CountryItem>
  {
    private List<CountryDataItem> _variables;
    public IReadOnlyList<CountryDataItem> PopularVariables { get; }
    public IList<IEnumerableFilter> EnumerableFilters { get; }
    public IDataCollectionHeader Header { get; }
    /// <summary>
    /// A new empty array on each read.
    /// </summary>
    public IList<IRangeFilter> RangeFilters => new IRangeFilter[0];
    /// <summary>
    /// A new list on every read, so changes to the returned list never reach _variables.
    /// </summary>
    public IList<IDataItem<CountryItem>> Variables => _variables.ToList<IDataItem<CountryItem>>();

    IList<IDataItem<object>> IDataCollectionInfo.Variables => Variables.Cast<IDataItem<object>>().ToList();

    public IFilters Filters => FiltersImpl.Empty();

    
    public CountriesCollection(IEnumerable<ServiceContracts.ICountry> countries, IDataCollectionHeader collectionHeader)
    {
      this.Header = collectionHeader;
      this._variables = countries.Select(x => new CountryDataItem(x, collectionHeader.DataCollectionID)).ToList();

      //initializing popular variables
      this.PopularVariables = this._variables.Where(x => x.Popularity > 0).ToList();

      //initializing alpha filters
      this.EnumerableFilters = _variables.Select(variable => new { variable, character = variable.Alias.Substring(0, 1) })
        .GroupBy(a => a.character)
        .Select(g => new Common.EnumerableFilter(g.Key, g.Key, new[] { g.Key }))
        .ToList<IEnumerableFilter>();
    }

    public IFilter GetFilter(string id)
    {
      throw new System.NotImplementedException();
    }
  }
}
