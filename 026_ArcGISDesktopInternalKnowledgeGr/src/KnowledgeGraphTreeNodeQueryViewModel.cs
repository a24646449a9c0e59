/*
 * These folder view models count knowledge-graph entity or relationship types by sending
 * asynchronous queries and collecting the returned rows into a locked dictionary that maps type
 * names to counts. DoGetAllQuery cancels earlier work, seeds the dictionary from the data model's
 * type names and then has a subclass fire the real count queries through the query helper. The
 * helper calls back once per row in OnQueryCallback and once per query in OnQueryDone. Each query
 * carries a reference list whose first element is its query type, and that type decides how a row
 * changes the counts. The two concrete subclasses differ only in which names and queries they use.
 */
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Abstract folder node that issues count queries and is also their callback target, so it
  /// receives the rows and completion events for the queries it starts.
  /// </summary>
  public abstract class KnowledgeGraphTreeNodeQueryViewModel : KnowledgeGraphTreeNodeViewModel, IKnowledgeGraphQueryCallback
  {
    /// <summary>
    /// Created in the constructor with this node as its callback; tracks query IDs, their reference
    /// objects, cancellation and busy state.
    /// </summary>
    internal QueryHelper _queryHelper;

    protected abstract Task<object[]> GetAllTypeNamesAsync();

    protected abstract void FireGetAllQuery(bool syncToc = false);

    protected abstract void FireGetTypesCountQuery(HashSet<string> types);

    /// <summary>
    /// Guards ItemsCount; every read and write of the dictionary in this file happens while holding
    /// this lock.
    /// </summary>
    protected object _ItemsCount_LOCK = new object();
    public Dictionary<string, CountInfo> ItemsCount = new Dictionary<string, CountInfo>();

    public KnowledgeGraphTreeNodeQueryViewModel(TOCControlViewModel tocVM, ITreeViewRootNode root, KnowledgeGraphTreeGraphViewModel parent, bool lazyLoadChildren = true)
      : base(tocVM, root, parent, lazyLoadChildren)
    {
      // When tocVM or its view model is null, the null-conditional chain passes a null connection
      // here; InitAsync sets it again later.
      _queryHelper = new QueryHelper(this, tocVM?.KnowledgeGraphViewVM?.DataConnection);
    }

    internal Task InitAsync()
    {
      // Re-reads the data connection, because it may have been unavailable or different when the
      // constructor ran.
      _queryHelper.DataConnection = _tocVM?.KnowledgeGraphViewVM?.DataConnection;
      return Task.CompletedTask;
    }

    internal override void TocVM_TocChanged(object sender, EventArgs e)
    {
      UpdateVisibilityAndIsBlocked();
    }

    internal override void UpdateVisibilityAndIsBlocked()
    {
      // In the provenance view only the queries folder is shown; in other views any node is shown
      // unless the TOC is blocked.
      if (ParentTocVM.SelectedTocViewType == KnowledgeGraphTOCType.Provenance)
      {
        IsVisible = (Dataset == KnowledgeGraphItemType.QueriesFolder && !ParentTocVM.TocBlocked);
      }
      else
      {
        IsVisible = !ParentTocVM.TocBlocked;
      }
      IsBroken = ParentTocVM.TocBlocked;
    }

    public void CancelAllQueries()
    {
      _queryHelper?.CancelAllQueries();
    }

    public override bool IsCounting
    {
      get
      {
        // A broken node never reports counting, even if the helper still has queries outstanding.
        if (_isBroken)
          return false;
        return _queryHelper?.IsBusy() == true;
      }
    }

    /// <summary>
    /// Order matters: cancel, clear, await names, seed, cancel again, then fire, so rows from older
    /// queries never land in the freshly seeded dictionary.
    /// </summary>
    public virtual async Task DoGetAllQuery(bool syncToc)
    {
      _queryHelper.CancelAllQueries();
      lock (_ItemsCount_LOCK)
      {
        ItemsCount.Clear();
      }

      // A null result leaves the dictionary empty; non-string entries are skipped below.
      var names = await GetAllTypeNamesAsync();

      lock (_ItemsCount_LOCK)
      {
        if (names != null)
        {
          foreach (object oName in names)
          {
            if (oName is string sName)
            {
              // Every known type starts at zero, so types with no matching rows still appear with
              // a count of zero.
              ItemsCount[sName] = new CountInfo(0, true);
            }
          }
        }
      }

      // Cancels again because other queries may have been started while the names were being
      // awaited.
      _queryHelper.CancelAllQueries();
      // The pending flag is raised only while queries are fired, and IsCounting is notified at
      // each change so bindings re-read the busy state.
      _queryHelper.SetQueryBatchProcessingPending(true);
      this.NotifyPropertyChanged(nameof(IsCounting));

      FireGetAllQuery(syncToc);

      _queryHelper.SetQueryBatchProcessingPending(false);
      this.NotifyPropertyChanged(nameof(IsCounting));

    }

    /// <summary>
    /// Unlike DoGetAllQuery, this neither cancels nor clears, so counts for the given types are
    /// updated in place.
    /// </summary>
    public void GetCountForTypes(HashSet<string> types)
    {
      _queryHelper.SetQueryBatchProcessingPending(true);
      this.NotifyPropertyChanged(nameof(IsCounting));

      FireGetTypesCountQuery(types);

      _queryHelper.SetQueryBatchProcessingPending(false);
      this.NotifyPropertyChanged(nameof(IsCounting));
    }


    /// <summary>
    /// Handles one result row; the row is ignored when the reference list is missing or shorter
    /// than two entries, when the query was cancelled, or when the row is null.
    /// </summary>
    public void OnQueryCallback(int queryID, esriDataSourcesGDB.IGraphRow pGraphRow)
    {
      // Fetch the original type from when the query was made
      var oRefNode = _queryHelper.GetQueryRefObj(queryID) as List<object>;

      if (oRefNode is not { Count: >= 2 })
        return;

      if (_queryHelper.IsQueryCancelled(queryID))
      {
        return;
      }

      object oNodeType = oRefNode[0];

      if (pGraphRow != null && oNodeType is QueryHelper.QueryType)
      {
        if (oNodeType is QueryHelper.QueryType)
        {
          var queryType = (QueryHelper.QueryType)oNodeType;
          switch (queryType)
          {
            case QueryHelper.QueryType.GetProvenanceNodeCount:
              // The first column, when it is a long, becomes this folder's total directly.
              if (pGraphRow?[0] is long lCount)
              {
                Count = lCount;
                return;
              }
              break;
            case QueryHelper.QueryType.GetProvenanceGroupedByPropertyWithCount_CheckForNull:
              // The third reference entry is either a type name or a (type, property) tuple. The
              // row value acts as a flag, and only a value of 1 adds one. Example: rows 1, 0, 1
              // for an unseeded type store 1 on the first row, then add 0 and 1, for a total of 2.
              if (oRefNode.Count == 3)
              {
                if ((oRefNode[2] as string) is string typeName1)
                {
                  var oProvID = (long)pGraphRow[0];

                  lock (_ItemsCount_LOCK)
                  {
                    if (ItemsCount.TryGetValue(typeName1, out CountInfo ci))
                    {
                      ci.Count += oProvID == 1 ? 1 : 0;
                    }
                    else
                    {
                      ItemsCount[typeName1] = new CountInfo(oProvID, false);
                    }
                  }
                }
                else if ((oRefNode[2] is ITuple oQueryInfo) && (oQueryInfo.Length == 2) && (oQueryInfo[0] is string sType) && (oQueryInfo[1] is string sProp))
                {
                  var oProvID = (long)pGraphRow[0];

                  lock (_ItemsCount_LOCK)
                  {
                    if (ItemsCount.TryGetValue(sType, out CountInfo ci))
                    {
                      ci.Count += oProvID == 1 ? 1 : 0;
                    }
                    else
                    {
                      ItemsCount[sType] = new CountInfo(oProvID, false);
                    }
                  }
                }

              }
              break;
            case QueryHelper.QueryType.GetProvenanceGroupedByPropertyWithCount:
              // Here the first column is a partial count that is added to the total. Example: rows
              // 3 and 4 for a seeded type give 0 + 3 + 4 = 7.
              if (oRefNode.Count == 3)
              {
                if ((oRefNode[2] as string) is string typeName2)
                {
                  var oProvID = pGraphRow[0];
                  var lProvID = (long)oProvID;

                  lock (_ItemsCount_LOCK)
                  {
                    if (ItemsCount.TryGetValue(typeName2, out CountInfo ci))
                    {
                      ci.Count += lProvID;
                    }
                    else
                    {
                      ItemsCount[typeName2] = new CountInfo(lProvID, false);
                    }
                  }
                }
                else if ((oRefNode[2] is ITuple oQueryInfo) && (oQueryInfo.Length == 2) && (oQueryInfo[0] is string sType) && (oQueryInfo[1] is string sProp))
                {
                  var oProvID = pGraphRow[0];
                  var lProvID = (long)oProvID;

                  lock (_ItemsCount_LOCK)
                  {
                    if (ItemsCount.TryGetValue(sType, out CountInfo ci))
                    {
                      ci.Count += lProvID;
                    }
                    else
                    {
                      ItemsCount[sType] = new CountInfo(lProvID, false);
                    }
                  }
                }

              }
              break;
            case QueryHelper.QueryType.GetAllRelationshipCount:
            case QueryHelper.QueryType.GetAllEntityCount:
              // Get-all queries carry exactly two reference entries. Column 0 holds the type name,
              // either directly or as the first array element, and column 1 holds its count, which
              // replaces the stored value.
              if (oRefNode.Count == 2)
              {
                var oArrayValue = pGraphRow[0] as esriDataSourcesGDB.IGraphArrayValue;
                if (((oArrayValue == null) ? pGraphRow[0] : oArrayValue[0]) is not string sName)
                {
                  // A row without a string name is dropped.
                  return;
                }
                var oCount = (long)pGraphRow[1];

                lock (_ItemsCount_LOCK)
                {
                  if (ItemsCount.TryGetValue(sName, out CountInfo ci))
                  {
                    ci.Count = oCount;
                  }
                  else
                  {
                    ItemsCount[sName] = new CountInfo(oCount, false);
                  }
                }
              }
              else
              {
                System.Diagnostics.Trace.WriteLine("Error KnowledgeGraphTreeNodeQueryViewModel - OnQueryCallback - QueryType.GetAllEntityCount");
              }
              return;
            case QueryHelper.QueryType.GetEntityCount:
            case QueryHelper.QueryType.GetRelationshipCount:
              // Per-type queries carry a third reference entry and also push the new count into
              // the matching child type node.
              if (oRefNode.Count == 3)
              {
                var oArrayValue = pGraphRow[0] as esriDataSourcesGDB.IGraphArrayValue;
                if (((oArrayValue == null) ? pGraphRow[0] : oArrayValue[0]) is not string typeName)
                {
                  return;
                }
                var oCount = (long)pGraphRow[1];

                lock (_ItemsCount_LOCK)
                {
                  if (ItemsCount.TryGetValue(typeName, out CountInfo ci))
                  {
                    ci.Count = oCount;
                  }
                  else
                  {
                    ItemsCount[typeName] = new CountInfo(oCount, false);
                  }

                  // Children are matched by exact DisplayName; when no child matches, only the
                  // dictionary changes.
                  var oNode = Children.FirstOrDefault(t => (t as KnowledgeGraphTreeTypeViewModel).DisplayName.Equals(typeName)) as KnowledgeGraphTreeTypeViewModel;
                  oNode?.UpdateCountAndVisibility(oCount);
                }
              }
              else
              {
                System.Diagnostics.Trace.WriteLine("Error KnowledgeGraphTreeNodeQueryViewModel - OnQueryCallback - QueryType.GetEntityCount");
              }
              return;
            default:
              System.Diagnostics.Trace.WriteLine($"Error KnowledgeGraphTreeNodeQueryViewModel - OnQueryCallback - UNKNOWN{oNodeType}");
              break;

          }
        }
      }
    }

    /// <summary>
    /// Called once per finished query, cancelled or not; it must run on the expected thread or
    /// Interop throws.
    /// </summary>
    public void OnQueryDone(int queryID, bool wasCancelled)
    {
      Interop.ThrowOnWrongThread();

      // Fetch the original node from when the query was made
      var oRefNode = _queryHelper.GetQueryRefObj(queryID) as List<object>;

      // The reference object is fetched before the query is popped from the helper.
      _queryHelper.PopQuery(queryID);

      // Without a valid reference list, IsCounting is not notified for this query.
      if (oRefNode == null || (oRefNode.Count < 2))
        return;

      object oNodeType = oRefNode[0];

      if (oNodeType is QueryHelper.QueryType)
      {
        if (oNodeType is QueryHelper.QueryType)
        {
          var queryType = (QueryHelper.QueryType)oNodeType;
          switch (queryType)
          {
            case QueryHelper.QueryType.GetProvenanceNodeCount:
              break;
            case QueryHelper.QueryType.GetAllRelationshipCount:
            case QueryHelper.QueryType.GetAllEntityCount:
            case QueryHelper.QueryType.GetProvenanceGroupedByPropertyWithCount:
            case QueryHelper.QueryType.GetProvenanceGroupedByPropertyWithCount_CheckForNull:
              // The second reference entry is the syncToc flag passed to FireGetAllQuery.
              if ((oRefNode.Count >= 2) && (oRefNode[1] is bool syncToc))
              {
                // Completion is reported to the TOC only if the helper reports no busy queries at
                // this moment, so completions that happen while other queries are still running do
                // not trigger it.
                if (!_queryHelper.IsBusy())
                {
                  _tocVM.GetAllQueryFinished(syncToc);
                }
              }
              break;
            case QueryHelper.QueryType.GetRelationshipCount:
            case QueryHelper.QueryType.GetEntityCount:

              if (oRefNode.Count == 3)
              {
                try
                {
                  lock (_ItemsCount_LOCK)
                  {
                    // The folder total is the sum over all types. Example: A = 5 and B = 2 give 7.
                    // Any exception is swallowed and Count keeps its old value.
                    Count = ItemsCount.Values.Sum(ci => ci.Count);
                  }
                }
                catch (Exception)
                {

                }
              }
              break;
          }

        }
      }

      this.NotifyPropertyChanged(nameof(IsCounting));
    }


    /// <summary>
    /// Column names are not needed, because rows are read by position.
    /// </summary>
    public void OnQueryResultsColumns(int queryID, string[] colNames)
    {

    }

    public void OnQueryError(int queryID, long errorCode, string errorMessage)
    {
      // Errors are only traced; counts stay as they were.
      System.Diagnostics.Trace.WriteLine($"KGTreeItemBaseVM - queryID - {queryID} - OnQueryError {errorCode}-{errorMessage}");
    }
  }

  /// <summary>
  /// Folder of entity types, whose counts come from the entity count queries.
  /// </summary>
  public class KnowledgeGraphTreeNodeQueryViewModel_Entities : KnowledgeGraphTreeNodeQueryViewModel
  {
    public KnowledgeGraphTreeNodeQueryViewModel_Entities(TOCControlViewModel tocVM, ITreeViewRootNode root, KnowledgeGraphTreeGraphViewModel parent, bool lazyLoadChildren = true)
      : base(tocVM, root, parent, lazyLoadChildren)
    {
      Dataset = KnowledgeGraphItemType.EntityFolder;
      DisplayName = Properties.Resources.EntityTypes;
      IsVisible = !ParentTocVM.TocBlocked;
      IsExpanded = true;
      Count = 0;
    }

    internal override void UpdateVisibilityAndIsBlocked()
    {
      // Entity and relationship folders are always hidden in the provenance view, unlike the base
      // rule, which keeps the queries folder there.
      IsVisible = (!ParentTocVM.TocBlocked && _tocVM.SelectedTocViewType != KnowledgeGraphTOCType.Provenance);
      IsBroken = ParentTocVM.TocBlocked;
    }

    protected override void FireGetAllQuery(bool syncToc = false)
    {
      _queryHelper.GetAllEntityCount(syncToc);
    }

    protected override void FireGetTypesCountQuery(HashSet<string> types)
    {
      _queryHelper.GetEntityCount(types);
    }

    protected override async Task<object[]> GetAllTypeNamesAsync()
    {
      // Returns null when the helper returns null, and DoGetAllQuery then leaves the dictionary
      // empty.
      var typeNames = await DataModelHelper.GetDataModelEntityTypeNamesAsync(_tocVM.KnowledgeGraphViewVM.DataConnection);
      return typeNames?.ToArray<object>();
    }
  }

  /// <summary>
  /// Folder of relationship types; the same flow as the entity folder, but with relationship names
  /// and queries.
  /// </summary>
  public class KnowledgeGraphTreeNodeQueryViewModel_Relationships : KnowledgeGraphTreeNodeQueryViewModel
  {
    public KnowledgeGraphTreeNodeQueryViewModel_Relationships(TOCControlViewModel tocVM, ITreeViewRootNode root, KnowledgeGraphTreeGraphViewModel parent, bool lazyLoadChildren = true)
      : base(tocVM, root, parent, lazyLoadChildren)
    {
      Dataset = KnowledgeGraphItemType.RelationshipFolder;
      DisplayName = Properties.Resources.RelationshipTypes;
      IsVisible = !ParentTocVM.TocBlocked;
      IsExpanded = true;
      Count = 0;
    }

    internal override void UpdateVisibilityAndIsBlocked()
    {
      IsVisible = (!ParentTocVM.TocBlocked && _tocVM.SelectedTocViewType != KnowledgeGraphTOCType.Provenance);
      IsBroken = ParentTocVM.TocBlocked;
    }

    protected override void FireGetAllQuery(bool syncToc = false)
    {
      _queryHelper.GetAllRelationshipCount(syncToc);
    }

    protected override void FireGetTypesCountQuery(HashSet<string> types)
    {
      _queryHelper.GetRelationshipCount(types);
    }

    protected override async Task<object[]> GetAllTypeNamesAsync()
    {
      var typeNames = await DataModelHelper.GetDataModelRelationshipTypeNamesAsync(_tocVM.KnowledgeGraphViewVM.DataConnection);
      return typeNames?.ToArray<object>();
    }
  }
}
