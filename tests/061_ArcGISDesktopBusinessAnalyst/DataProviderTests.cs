/*
 * Checks that the base provider caches the collections it loads. A counting data source returns an
 * empty collection for any ID and records how often one is loaded. The test takes the single group
 * the source offers, asks twice for the same collection ID, and expects the same object back after
 * exactly one load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class DataProviderTests
  {
    /// <summary>
    /// Minimal collection info: only the header carries data, every list starts empty and both
    /// filter lookups return null.
    /// </summary>
    private class EmptyCollection : IDataCollectionInfo<CountryItem>
    {
      public EmptyCollection(IDataCollectionHeader header) { Header = header; }
      public IDataCollectionHeader Header { get; }
      public IList<IEnumerableFilter> EnumerableFilters { get; } = new List<IEnumerableFilter>();
      public IList<IRangeFilter> RangeFilters { get; } = new List<IRangeFilter>();
      public IList<IDataItem<CountryItem>> Variables { get; } = new List<IDataItem<CountryItem>>();
      IList<IDataItem<object>> IDataCollectionInfo.Variables => new List<IDataItem<object>>();
      public IFilter GetFilter(string id) => null;
      public IFilters Filters => null;
    }

    private class CountingSource : IDataSource<CountryItem>
    {
      /// <summary>
      /// Number of LoadCollectionByID calls, including those made through the async variant, which
      /// calls it synchronously.
      /// </summary>
      public int CollectionLoads;

      public IDataCollectionInfo<CountryItem> LoadCollectionByID(ICollectionID id)
      {
        CollectionLoads++;
        return new EmptyCollection(new DataCollectionHeader(id.Value, id));
      }

      public Task<IDataCollectionInfo<CountryItem>> LoadCollectionByIDAsync(ICollectionID id) => Task.FromResult(LoadCollectionByID(id));

      public IEnumerable<IDataCollectionHeader> LoadCollectionHeadersByGroupID(ICollectionsGroupID id) => Enumerable.Empty<IDataCollectionHeader>();

      /// <summary>
      /// The one group the provider's GetGroups reports, so Single below succeeds.
      /// </summary>
      public IEnumerable<ICollectionsGroup> LoadAllGroups() => new[] { new CollectionsGroup("Europe", "Europe") };

      public IEnumerable<IDataItem<CountryItem>> GetPopularVariables(ICollectionID id) => Enumerable.Empty<IDataItem<CountryItem>>();

      public IEnumerable<IDataItem<CountryItem>> Search(ICollectionID id, string text, bool fastSearch = true, bool semanticSearch = false) => throw new NotImplementedException();

      public void Cancel() { }

      public bool IsLicensed() => true;

      public bool IsSemanticSearchSupported() => false;

      public int GetVariableCount(ICollectionID id) => 0;

      public int GetNewAndNotableCount(ICollectionID id) => 0;

      public IEnumerable<IGrouping<string, IDataItem<object>>> LoadAllGroupedVariables() => throw new NotImplementedException();
    }

    [Fact]
    public void ProviderLoadsACollectionOnceAndServesItFromItsCache()
    {
      var source = new CountingSource();
      var provider = new BaseProvider<CountryItem>(source);
      // GetGroups(false) must yield exactly one group here, because Single throws on zero or
      // several.
      var group = provider.GetGroups(false).Single();

      var first = provider.GetDataCollection(new CollectionID(group.GroupID, "Europe"));
      var second = provider.GetDataCollection(new CollectionID(group.GroupID, "Europe"));

      // The same instance together with a single load shows that the second request was served
      // from the provider's cache and not from the source.
      Assert.Same(first, second);
      Assert.Equal(1, source.CollectionLoads);
    }
  }
}
