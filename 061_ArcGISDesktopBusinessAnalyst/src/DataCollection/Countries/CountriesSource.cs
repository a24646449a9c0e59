/*
 * Serves countries as browsable data. Groups are continents, each group holds one collection named
 * after it, and loading that collection filters the cached country list by continent. The country
 * list is fetched once from the data source service and reused. Searching reloads the collection
 * and matches text against alias, alternate name and three-letter abbreviation. There are no
 * popular variables, and semantic search is reported as unsupported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries
{
  using ServiceContracts = global::ServiceContracts;
  class CountriesSource : IDataSource<CountryItem>
  {
    private List<ServiceContracts.ICountry> _coutries;
    private IEnumerable<ServiceContracts.ICountry> GetAllCountries()
    {
      // Fetched on the first call only; later calls return the cached list.
      if (null == _coutries)
      {
        var svc = BAServicesManager.Instance.DataSourceService;
        _coutries = Tools.EnumerableTools.MakeList(svc.Countries.Count, svc.Countries.GetCountry);
      }
      return _coutries;
    }

    public IDataCollectionInfo<CountryItem> LoadCollectionByID(ICollectionID id)
    {
      // Despite its name, this holds the group value (a continent), used as the header alias; the
      // collection's own Value plays no part in the filter.
      var countryID = id.GroupID.Value;
      return new CountriesCollection(this.GetAllCountries().Where(x => x.Description.continent == id.GroupID.Value),
        new DataCollectionHeader(countryID, id));
    }
    public Task<IDataCollectionInfo<CountryItem>> LoadCollectionByIDAsync(ICollectionID id)
    {
      return Task.FromResult(LoadCollectionByID(id));
    }

    public IEnumerable<IDataCollectionHeader> LoadCollectionHeadersByGroupID(ICollectionsGroupID id)
    {
      var countryID = id.Value;
      // Exactly one header per group, whose alias and collection value both equal the group value;
      // group X yields the single collection X within group X.
      yield return new DataCollectionHeader(countryID, new CollectionID(id, countryID));
    }

    public IEnumerable<ICollectionsGroup> LoadAllGroups()
    {
      // When all listed ids exist, one group is produced per entry, in list order, from that
      // country's continent; two entries on the same continent would give two equal groups.
      var favorites = new List<string>() { "DE", "ZA", "BR", "US", "AU", "JP" };
      // ToDictionary throws if two countries share a Description id.
      var allCountries = this.GetAllCountries().ToDictionary(x => x.Description.id);
      if (favorites.All(x => allCountries.ContainsKey(x)))
      {
        return favorites.Select(id =>
        {
          var continent = allCountries[id].Description.continent;
          return new CollectionsGroup(continent, continent);
        });
      }
      else
      {
        // Otherwise there is one group per distinct continent, in first-appearance order.
        return this.GetAllCountries().GroupBy(c => c.Description.continent)
          .Select(g => new { continent = g.Key })
          .Select(a => new CollectionsGroup(a.continent, a.continent));
      }
    }

    public IEnumerable<IDataItem<CountryItem>> GetPopularVariables(ICollectionID id)
    {
      // Yields nothing, so BaseProvider's popular-variable list is empty for countries.
      yield break;
    }

    private bool SearchFilter(IDataItem<CountryItem> variable, string textFilter)
    {
      var values = new[] { variable.Alias, variable.Data.Description.altName, variable.Data.Description.abbr3 };
      // Matches when any of the three values contains the text as a substring, ignoring case.
      return values.Any(x => x.IndexOf(textFilter, StringComparison.InvariantCultureIgnoreCase) >= 0);
    }

    public IEnumerable<IDataItem<CountryItem>> Search(ICollectionID id, string text, bool fastSearch = true,
      bool semanticSearch = false)
    {
      // Builds a new collection on every search; fastSearch and semanticSearch do not affect the
      // result.
      return LoadCollectionByID(id).Variables.Where(x => SearchFilter(x, text));
    }

    public void Cancel()
    {
      
    }

    public bool IsLicensed()
    {
      throw new NotImplementedException();
    }

    public bool IsSemanticSearchSupported()
    {
      // Reported as unsupported, so callers should not request semantic search for countries.
      return false;
    }

    public int GetVariableCount(ICollectionID id)
    {
      throw new NotImplementedException();
    }

    public int GetNewAndNotableCount(ICollectionID id)
    {
      throw new NotImplementedException();
    }

    IEnumerable<IGrouping<string, IDataItem<object>>> IDataSource<CountryItem>.LoadAllGroupedVariables()
    {
      throw new NotImplementedException();
    }
  }
}
