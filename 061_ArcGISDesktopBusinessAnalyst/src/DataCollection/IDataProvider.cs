/*
 * Data provider contract: popular variables, variable counts and new-and-notable counts over given
 * collection IDs, groups with an optional forced update, headers per group, and a collection by ID
 * fetched directly or as a Task. It also searches, cancels, reports licensing and semantic search
 * support, and groups all variables by string key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IDataProvider
  {
    IEnumerable<IDataItem<object>> GetPopularVariables(IEnumerable<ICollectionID> collectionIDs);

    int GetVariableCount(IEnumerable<ICollectionID> collectionIDs);

    int GetNewAndNotableCount(IEnumerable<ICollectionID> collectionIDs);

    IEnumerable<ICollectionsGroup> GetGroups(bool needUpdate = false);

    IEnumerable<IDataCollectionHeader> GetDataCollectionsHeaders(ICollectionsGroupID groupID);

    IDataCollectionInfo GetDataCollection(ICollectionID dataCollectionID);

    Task<IDataCollectionInfo> GetDataCollectionAsync(ICollectionID dataCollectionID);

    /// <summary>
    /// Defaults are no semantic search and null collections, so Search(text) alone uses both.
    /// </summary>
    IEnumerable<IItem> Search(string text, bool semanticSearch = false, IEnumerable<ICollectionID> collectionsToSearch = null);

    void Cancel();

    bool IsLicensed();

    bool IsSemanticSearchSupported();

    IEnumerable<IGrouping<string, IDataItem<object>>> GetAllVariables();
  }

  public interface IDataProvider<ItemType> : IDataProvider
  {
    new IDataCollectionInfo<ItemType> GetDataCollection(ICollectionID dataCollectionID);

    new IEnumerable<IDataItem<ItemType>> GetPopularVariables(IEnumerable<ICollectionID> collectionIDs);
  }
}
