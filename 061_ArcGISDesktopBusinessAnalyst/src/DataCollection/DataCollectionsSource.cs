/*
 * Presents one or more collection sets as data browser groups, collection headers and variables.
 * Nothing is cached: each call walks the sets again through GetAllCollections. LoadCollectionByID
 * finds a collection by id and wraps it in a DataCollectionInfo; the counts, popular variables and
 * plain search all build on it. The data source info, which may be null, is used only for the
 * licensing and semantic search checks.
 */
extern alias territorydesign;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  /// <summary>
  /// The statistical variables of a data source as the engine's data collection service lists them:
  /// the collections' categories are the groups, each collection of a category a header, its fields
  /// the variables. Read it on the queued task.
  /// </summary>
  internal class DataCollectionsSource : IDataSource<DCField>
  {
    private readonly IReadOnlyList<IDataCollections> _collections;
    private readonly DataSourceInfo? _info;

    public DataCollectionsSource(IEnumerable<IDataCollections> collections, DataSourceInfo? info)
    {
      // Null sets are dropped here, so every later walk and Cancel can use each set without a
      // check.
      _collections = collections.Where(c => c != null).ToList();
      _info = info;
    }

    private IEnumerable<IDataCollection> GetAllCollections()
    {
      // Yields the sets in the order they were given, and each set's collections in its own index
      // order.
      return _collections.SelectMany(c => EnumerableTools.MakeSequence(c.Count, c.GetDataCollection));
    }

    private IDataCollection FindCollection(ICollectionID id)
    {
      // If more than one set holds a collection with this id, the one met first in that order is
      // returned.
      return GetAllCollections().FirstOrDefault(dc => dc.Description.id == id.Value);
    }

    private static IEnumerable<Category> GetCategories(IDataCollection dc)
    {
      ICategories categories = dc.Categories;
      // A collection with null categories belongs to no group, so no group lookup finds it.
      return categories == null ? Enumerable.Empty<Category>() : EnumerableTools.MakeSequence(categories.Count, categories.GetCategory);
    }

    public IDataCollectionInfo<DCField> LoadCollectionByID(ICollectionID id)
    {
      IDataCollection dc = FindCollection(id);
      // Returns null for an unknown id, which every caller below handles with ?. or a null check.
      return dc == null ? null : new DataCollectionInfo(dc, id);
    }

    public Task<IDataCollectionInfo<DCField>> LoadCollectionByIDAsync(ICollectionID id)
    {
      // The work runs on the calling thread; the task is already complete when it is returned.
      return Task.FromResult(LoadCollectionByID(id));
    }

    public IEnumerable<IDataCollectionHeader> LoadCollectionHeadersByGroupID(ICollectionsGroupID id)
    {
      // A collection listed under several categories gives a header in each of those groups.
      return GetAllCollections()
        .Where(dc => GetCategories(dc).Any(category => category.Id == id.Value))
        .Select(dc => new DataCollectionHeader(dc, id))
        .ToList();
    }

    public IEnumerable<ICollectionsGroup> LoadAllGroups()
    {
      // Categories with an empty id are dropped. For a repeated id, the first category seen is
      // kept. The rest are sorted by DisplayOrder.
      return GetAllCollections().SelectMany(GetCategories)
        .Where(category => !string.IsNullOrEmpty(category.Id))
        .GroupBy(category => category.Id).Select(group => group.First())
        .OrderBy(category => category.DisplayOrder)
        .Select(category => new CollectionsGroup(category))
        .ToList();
    }

    public IEnumerable<IDataItem<DCField>> GetPopularVariables(ICollectionID id)
    {
      // Only variables with a popularity above zero are counted as popular. An unknown collection
      // gives an empty list.
      return LoadCollectionByID(id)?.Variables.Where(variable => variable.Popularity > 0) ?? Enumerable.Empty<IDataItem<DCField>>();
    }

    /// <summary>
    /// A semantic search asks the collection for the fields related to the text (with their
    /// similarity); else the variables whose alias or name holds the text.
    /// </summary>
    public IEnumerable<IDataItem<DCField>> Search(ICollectionID id, string text, bool fastSearch = true, bool semanticSearch = false)
    {
      // Plain search filters the collection's visible variables by text. An unknown collection
      // gives an empty result.
      if (!semanticSearch)
        return LoadCollectionByID(id)?.Variables.Where(variable => TextFilter.Filter(variable, text)) ?? Enumerable.Empty<IDataItem<DCField>>();
      IDataCollection dc = FindCollection(id);
      // ReadFields drops fields hidden from the data browser here as well. ToList reads the
      // related fields right away.
      return dc == null ? Enumerable.Empty<IDataItem<DCField>>() : DataCollectionInfo.ReadFields(dc.GetRelatedFields(text, true), id).ToList();
    }

    public void Cancel()
    {
      foreach (IDataCollections collections in _collections)
        collections.Cancel();
    }

    public bool IsLicensed()
    {
      // A source without info is treated as licensed.
      return !_info.HasValue || BAServicesManager.Instance.DataSourceService.IsDatasetLicensed(_info.Value);
    }

    public bool IsSemanticSearchSupported()
    {
      // Without info, semantic search is reported as unsupported.
      return _info.HasValue && BAServicesManager.Instance.DataSourceService.IsSupportedSemanticSearch(_info.Value, territorydesign::ServiceContracts.SemanticSearchTool.VariablesDataBrowser);
    }

    public int GetVariableCount(ICollectionID id)
    {
      return LoadCollectionByID(id)?.Variables.Count ?? 0;
    }

    public int GetNewAndNotableCount(ICollectionID id)
    {
      return LoadCollectionByID(id)?.Variables.Count(variable => variable.NewAndNotable) ?? 0;
    }

    /// <summary>
    /// Every variable, grouped by its collection (each collection under its first category).
    /// </summary>
    public IEnumerable<IGrouping<string, IDataItem<object>>> LoadAllGroupedVariables()
    {
      // Each collection's group id is its first non-empty category id, or else the collection's
      // own id. For example, categories "" and "pop" give group "pop". The items are then grouped
      // by their CollectionID.Value.
      return GetAllCollections()
        .SelectMany(dc => DataCollectionInfo.ReadFields(dc.Fields,
          new CollectionID(new CollectionsGroup.CollectionsGroupID(GetCategories(dc).Select(c => c.Id).FirstOrDefault(c => !string.IsNullOrEmpty(c)) ?? dc.Description.id), dc.Description.id)))
        .GroupBy(item => item.ID.CollectionID.Value, item => (IDataItem<object>)item)
        .ToList();
    }
  }
}
