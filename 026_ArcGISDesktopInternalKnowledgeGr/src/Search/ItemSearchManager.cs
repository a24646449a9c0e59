/*
 * Runs a text search over the knowledge graph and collects the entities and relationships it
 * finds. PerformSearch cancels earlier queries, clears the buffer and sends the search to the
 * target matching SearchScope. Each callback row's first value becomes an ItemSearchResultItem in
 * _pending under _pendingLock. When the query completes or fails, Finish moves the buffer into
 * SearchResult on the UI thread and raises SearchFinished; picking an item is reported through
 * SelectedItemChanged with its context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.KnowledgeGraph;
using esriDataSourcesGDB;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  /// <summary>
  /// The search behind an item search control: it searches the graph's entities, relationships, both or
  /// the provenance (the search scope) for a text, holds what it finds as result items and reports the one
  /// the user picks.
  /// </summary>
  public class ItemSearchManager : IKnowledgeGraphQueryCallback
  {
    private readonly QueryHelper _queryHelper;
    /// <summary>
    /// Items of the running query, moved into SearchResult in one go by Finish.
    /// </summary>
    private readonly List<ItemSearchResultItem> _pending = new List<ItemSearchResultItem>();
    private readonly object _pendingLock = new object();
    private CIMWorkspaceConnection _dataConnection;

    public ItemSearchManager(CIMWorkspaceConnection dataConnection, InvestigationSearchScope searchScope)
    {
      _dataConnection = dataConnection;
      _queryHelper = new QueryHelper(this, dataConnection);
      SearchScope = searchScope;
    }

    public event Action SearchFinished;
    public event Action<object, ItemSearchResultItem> SelectedItemChanged;

    public InvestigationSearchScope SearchScope { get; set; }

    public ObservableCollection<ItemSearchResultItem> SearchResult { get; } = new ObservableCollection<ItemSearchResultItem>();

    /// <summary>
    /// Queries are cancelled so rows from the old connection stop arriving; SearchResult keeps its
    /// items until the next search or clear.
    /// </summary>
    public void UpdateDataConnection(CIMWorkspaceConnection dataConnection)
    {
      _dataConnection = dataConnection;
      _queryHelper.CancelAllQueries();
      _queryHelper.DataConnection = dataConnection;
    }

    /// <summary>The graph's search target for a scope.</summary>
    internal static esriGraphSearchTarget GetSearchTarget(InvestigationSearchScope scope) => scope switch
    {
      InvestigationSearchScope.Relationships => esriGraphSearchTarget.esriGraphSearchTargetRelationships,
      InvestigationSearchScope.Both => esriGraphSearchTarget.esriGraphSearchTargetBoth,
      InvestigationSearchScope.Provenance => esriGraphSearchTarget.esriGraphSearchTargetProvenance,
      _ => esriGraphSearchTarget.esriGraphSearchTargetEntities,
    };

    /// <summary>Searches the scope for the text; the results come in through the query callback.</summary>
    public void PerformSearch(string text)
    {
      // Cancelling and clearing first keeps the previous search's rows out of the new results.
      _queryHelper.CancelAllQueries();
      lock (_pendingLock)
        _pending.Clear();
      _queryHelper.Search(text, GetSearchTarget(SearchScope));
    }

    public void ClearSearchResult()
    {
      _queryHelper.CancelAllQueries();
      lock (_pendingLock)
        _pending.Clear();
      SearchResult.Clear();
    }

    public void SelectItem(object context, ItemSearchResultItem item) => SelectedItemChanged?.Invoke(context, item);

    #region IKnowledgeGraphQueryCallback
    void IKnowledgeGraphQueryCallback.OnQueryCallback(int queryID, IGraphRow graphRow)
    {
      if (graphRow == null || _queryHelper.IsQueryCancelled(queryID))
        return;
      // Only entities and relationships become items; any other first value is skipped.
      QueryResultValue_NamedObject item = graphRow[0] switch
      {
        IGraphEntityValue entity => QueryResultValue_Entity.CreateInstance_NoTracking(entity, null, _dataConnection),
        IGraphRelationshipValue relationship => QueryResultValue_Relationship.CreateInstance_NoTracking(relationship, null, _dataConnection),
        _ => null,
      };
      if (item == null)
        return;
      // The caption is the item's display expression value, shown with the properties read from
      // the same graph value.
      var result = new ItemSearchResultItem(item.DisplayExpressionValue, item, ItemSearchResultItem.ReadProperties(graphRow[0] as IGraphNamedObjectValue));
      lock (_pendingLock)
        _pending.Add(result);
    }

    void IKnowledgeGraphQueryCallback.OnQueryResultsColumns(int queryID, string[] colNames)
    {
    }

    void IKnowledgeGraphQueryCallback.OnQueryDone(int queryID, bool wasCancelled)
    {
      // A cancelled query leaves the previous SearchResult as it was and raises no SearchFinished.
      if (!wasCancelled)
        Finish();
    }

    void IKnowledgeGraphQueryCallback.OnQueryError(int queryID, long errorCode, string errorMessage)
    {
      // On error the buffer is emptied, so Finish clears SearchResult and still raises
      // SearchFinished.
      lock (_pendingLock)
        _pending.Clear();
      Finish();
    }

    /// <summary>The found items replace the results on the UI thread, then SearchFinished.</summary>
    private void Finish()
    {
      List<ItemSearchResultItem> found;
      lock (_pendingLock)
      {
        found = _pending.ToList();
        _pending.Clear();
      }
      void fill()
      {
        SearchResult.Clear();
        foreach (var item in found)
          SearchResult.Add(item);
      }
      var dispatcher = System.Windows.Application.Current?.Dispatcher;
      // Without a dispatcher, or already on its thread, the list is filled directly; otherwise
      // Invoke blocks until it is filled, so SearchFinished always follows the filled list.
      if (dispatcher == null || dispatcher.CheckAccess())
        fill();
      else
        dispatcher.Invoke(fill);
      SearchFinished?.Invoke();
    }
    #endregion
  }
}
