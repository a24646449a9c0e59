/*
 * Wraps an IDataSource and caches what it loads: collection info by ID string, headers per group,
 * and the group list held in a Lazy. Requests check the matching cache first and call the source
 * only on a miss. Groups are reloaded only when GetGroups is asked for an update, and no shown
 * code clears the other two caches. Search, popular variables, counts and grouped variables go
 * straight to the source on every call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  /// <summary>
  /// Provides access to base collections.
  /// The BaseProvider is used for update of Collections after login/logoff.
  /// </summary>
  class BaseProvider<T> : IDataProvider<T>
  {
    #region Private fields

    /// <summary>
    /// Lazy so that no groups load in the constructor; the first Value read calls LoadAllGroups,
    /// and UpdateGroups swaps in a fresh, unevaluated Lazy.
    /// </summary>
    private System.Lazy<List<ICollectionsGroup>> _groups;
    /// <summary>
    /// Per-group cache of headers keyed by collection ID; each group is filled once and read under
    /// a lock on this dictionary.
    /// </summary>
    private readonly Dictionary<ICollectionsGroupID, Dictionary<ICollectionID, IDataCollectionHeader>> _groupToHeaders =
      new Dictionary<ICollectionsGroupID, Dictionary<ICollectionID, IDataCollectionHeader>>();
    /// <summary>
    /// Keyed by the collection ID's string Value only, so IDs with equal Value in different groups
    /// share one cached entry.
    /// </summary>
    private readonly Dictionary<string, IDataCollectionInfo<T>> _idToInfo = new Dictionary<string, IDataCollectionInfo<T>>();
    private IDataSource<T> _ds;
    #endregion

    public BaseProvider(IDataSource<T> ds)
    {
      _ds = ds;
      // Only builds the Lazy here; the source is not asked for groups until GetGroups reads Value.
      UpdateGroups();
    }

    #region IDataProvider Members

    public bool IsLicensed()
    {
      return this._ds.IsLicensed();
    }

    public bool IsSemanticSearchSupported()
    {
      return this._ds.IsSemanticSearchSupported();
    }

    public IDataCollectionInfo<T> GetDataCollection(ICollectionID dataCollectionID)
    {
      // The first request for an ID loads through the source and stores the result; later requests
      // return the same cached object.
      if (!this._idToInfo.ContainsKey(dataCollectionID.Value))
      {
        this._idToInfo[dataCollectionID.Value] = this._ds.LoadCollectionByID(dataCollectionID);
      }
      
      return this._idToInfo[dataCollectionID.Value];

    }

    public async Task<IDataCollectionInfo> GetDataCollectionAsync(ICollectionID dataCollectionID)
    {
      if (!this._idToInfo.ContainsKey(dataCollectionID.Value))
      {
        // Shares the cache with GetDataCollection, so a collection loaded by either method is
        // returned by both.
        this._idToInfo[dataCollectionID.Value] = await this._ds.LoadCollectionByIDAsync(dataCollectionID);
      }

      return this._idToInfo[dataCollectionID.Value];

    }

    public IEnumerable<IDataCollectionHeader> GetDataCollectionsHeaders(ICollectionsGroupID groupID)
    {
      lock (this._groupToHeaders)
      {
        // The lock keeps the check and the load together for one group; duplicate collection IDs
        // within a group make ToDictionary throw, and nothing is cached.
        if (!this._groupToHeaders.ContainsKey(groupID))
        {
          this._groupToHeaders[groupID] = this._ds.LoadCollectionHeadersByGroupID(groupID)
            .ToDictionary(x => x.DataCollectionID, x => x);
        }

        return this._groupToHeaders[groupID].Values;
      }
    }

    private void UpdateGroups()
    {
      this._groups = new System.Lazy<List<ICollectionsGroup>>(() => this._ds.LoadAllGroups().ToList());
    }

    public IEnumerable<ICollectionsGroup> GetGroups(bool needUpdate)
    {
      if (needUpdate)
      {
        // Replacing the Lazy makes the Value read below call LoadAllGroups again.
        UpdateGroups();
      }
      return this._groups.Value;
    }

    public IEnumerable<IItem> Search(string text, bool semanticSearch = false, IEnumerable<ICollectionID> collectionsToSearch = null)
    {
      // Without an explicit list, every collection of every group is searched, with groups and
      // headers read from the source and not from the caches; the third argument to the source
      // search is true only in that case.
      IEnumerable<ICollectionID> sourceColl = collectionsToSearch ?? this._ds.LoadAllGroups().SelectMany(g => this._ds.LoadCollectionHeadersByGroupID(g.GroupID)).Select(c => c.DataCollectionID);
      // Deferred query: each enumeration of the result runs the source searches again.
      IEnumerable<IDataItem<T>> variables = sourceColl.SelectMany(colID => this._ds.Search(colID, text, collectionsToSearch == null, semanticSearch), (colID, item) => item);
      if (semanticSearch)
        {
          // In semantic mode, items whose DCField name equals the text, ignoring case, take
          // priority; if any exist, only they are returned, otherwise the full result is returned.
          var exactFieldMatch = variables.Where(x => (x.Data as DCField).FieldInfo.name.Equals(text, System.StringComparison.CurrentCultureIgnoreCase));
          if (exactFieldMatch != null && exactFieldMatch.Any())
            return exactFieldMatch;
        }

      return variables;
    }

    IDataCollectionInfo IDataProvider.GetDataCollection(ICollectionID dataCollectionID)
    {
      return this.GetDataCollection(dataCollectionID);
    }

    public IEnumerable<IDataItem<T>> GetPopularVariables(IEnumerable<ICollectionID> collectionIDs)
    {
      // Flattens the popular variables of all collections and sorts them by descending Popularity;
      // the ordering is stable, so ties keep collection order, and only popVar is returned from
      // each pair.
      return collectionIDs.SelectMany(id => this._ds.GetPopularVariables(id), (id, popVar) => new {id, popVar} )
        .OrderByDescending(a => a.popVar.Popularity)
        .Select(a => a.popVar);
    }

    /// <summary>
    /// Gets the number of varaibles for specified set of collections.
    /// </summary>
    public int GetVariableCount(IEnumerable<ICollectionID> collectionIDs)
    {
      // Sums the per-collection counts from the source; an empty list gives 0.
      var count = 0;
      foreach (ICollectionID id in collectionIDs)
      {
        count += this._ds.GetVariableCount(id);
      }
      return count;
    }


    IEnumerable<IDataItem<object>> IDataProvider.GetPopularVariables(IEnumerable<ICollectionID> collectionIDs)
    {
      return this.GetPopularVariables(collectionIDs).Cast<IDataItem<object>>();
    }

    public void Cancel()
    {
      this._ds.Cancel();
    }

    public int GetNewAndNotableCount(IEnumerable<ICollectionID> collectionIDs)
    {
      // Same summing as GetVariableCount, over the new-and-notable counts.
      int count = 0;
      foreach (ICollectionID id in collectionIDs)
      {
        count += this._ds.GetNewAndNotableCount(id);
      }
      return count;
    }

    public IEnumerable<IGrouping<string, IDataItem<object>>> GetAllVariables()
    {
      return this._ds.LoadAllGroupedVariables();
    }
    #endregion




  }
}
