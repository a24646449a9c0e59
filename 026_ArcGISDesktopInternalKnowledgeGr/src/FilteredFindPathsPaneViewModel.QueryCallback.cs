using System.Collections.Generic;
using System.Linq;
using System.Windows;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The link chart's selection read back as entities and relationships: the two queries that
  /// RetrieveSelectionFromLinkChartAsync starts answer here, and once both are complete the found items are
  /// added as the investigation's selected items are.
  /// </summary>
  internal partial class FilteredFindPathsPaneViewModel
  {
    /// <summary>What the entity query and the relationship query of one retrieval share.</summary>
    private class QueryDetails
    {
      public bool EntityQueryComplete { get; set; }
      public bool RelationshipQueryComplete { get; set; }
      public List<QueryResultValue_SelectableObject> Items { get; } = new List<QueryResultValue_SelectableObject>();
    }

    /// <summary>The state handed to one of the two queries.</summary>
    private class QueryState
    {
      public bool IsEntityQuery { get; set; }
      public QueryDetails QueryDetails { get; set; }
    }

    private QueryState GetQueryState(int queryID)
    {
      // The query's reference object is [query type, ids by type, entities or not, state].
      return _queryHelper.GetQueryRefObj(queryID) is List<object> refData && refData.Count > 3 ? refData[3] as QueryState : null;
    }

    public void OnQueryCallback(int queryID, IGraphRow graphRow)
    {
      if (graphRow == null || _queryHelper.IsQueryCancelled(queryID))
        return;
      var state = GetQueryState(queryID);
      if (state == null)
        return;
      QueryResultValue_SelectableObject item = null;
      if (graphRow[0] is IGraphEntityValue graphEntity)
        item = QueryResultValue_Entity.CreateInstance_NoTracking(graphEntity, null, _queryHelper.DataConnection);
      else if (graphRow[0] is IGraphRelationshipValue graphRelationship)
        item = QueryResultValue_Relationship.CreateInstance_NoTracking(graphRelationship, null, _queryHelper.DataConnection);
      if (item == null)
        return;
      lock (state.QueryDetails)
        state.QueryDetails.Items.Add(item);
    }

    public void OnQueryResultsColumns(int queryID, string[] colNames)
    {
    }

    public void OnQueryDone(int queryID, bool wasCancelled)
    {
      var state = GetQueryState(queryID);
      if (state == null)
        return;
      List<QueryResultValue_SelectableObject> items;
      lock (state.QueryDetails)
      {
        if (state.IsEntityQuery)
          state.QueryDetails.EntityQueryComplete = true;
        else
          state.QueryDetails.RelationshipQueryComplete = true;
        if (!state.QueryDetails.EntityQueryComplete || !state.QueryDetails.RelationshipQueryComplete)
          return;
        items = state.QueryDetails.Items.ToList();
      }
      // Busy was left on when the queries started; adding the items clears it.
      Application.Current?.Dispatcher.InvokeAsync(() => RetrieveSelectionFromInvestigation(wasCancelled ? new List<QueryResultValue_SelectableObject>() : items));
    }

    public void OnQueryError(int queryID, long errorCode, string errorMessage)
    {
      System.Diagnostics.Trace.WriteLine($"Reading the link chart selection failed ({errorCode}): {errorMessage}");
      OnQueryDone(queryID, true);
    }
  }
}
