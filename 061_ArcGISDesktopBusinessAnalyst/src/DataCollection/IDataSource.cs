using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  /// <summary>
  /// Where a provider loads its groups, collections and variables from (BaseProvider caches what it
  /// loads; a source loads afresh on each call).
  /// </summary>
  public interface IDataSource<T>
  {
    IDataCollectionInfo<T> LoadCollectionByID(ICollectionID id);

    Task<IDataCollectionInfo<T>> LoadCollectionByIDAsync(ICollectionID id);

    IEnumerable<IDataCollectionHeader> LoadCollectionHeadersByGroupID(ICollectionsGroupID id);

    IEnumerable<ICollectionsGroup> LoadAllGroups();

    IEnumerable<IDataItem<T>> GetPopularVariables(ICollectionID id);

    IEnumerable<IDataItem<T>> Search(ICollectionID id, string text, bool fastSearch = true, bool semanticSearch = false);

    void Cancel();

    bool IsLicensed();

    bool IsSemanticSearchSupported();

    int GetVariableCount(ICollectionID id);

    int GetNewAndNotableCount(ICollectionID id);

    IEnumerable<IGrouping<string, IDataItem<object>>> LoadAllGroupedVariables();
  }
}
