/*
 * Shows the relationships of the entities selected in the view and lets the user add or delete
 * them. A selection change cancels running queries, clears the rows, reloads the data model's
 * entity and relationship type names, then asks the query helper for the selected entities'
 * relationships. Each returned row (from, relationship, to) is buffered in _pending and moved into
 * Results in one reset when the query is done. The same callbacks serve the search for a new
 * relationship's other end: while IsSearching is true, rows go to SearchResults instead. Deleting
 * a stored relationship runs on the queued task and then reports the removed ID through
 * DataUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The relationships page of the details panel: the relationships of the entities selected in the view,
  /// both ways (entity, relationship, other end), with the data model's entity and relationship type names
  /// that a new relationship's row offers, the search of its other end, adding and deleting.
  /// </summary>
  public class RelationshipsDetailsPage : DetailsViewPageBase
  {
    /// <summary>
    /// Guards Results, SearchResults, the type name lists and _pending, which the query callbacks
    /// and the commands both touch.
    /// </summary>
    private readonly object _resultsLock = new object();
    /// <summary>
    /// Relationship rows of the running query, kept until OnQueryDone publishes them together;
    /// cleared on each selection change.
    /// </summary>
    private readonly List<AggregatedResultInstance> _pending = new List<AggregatedResultInstance>();
    /// <summary>
    /// Decides how OnQueryCallback and OnQueryDone read a query's rows: as search hits or as
    /// relationship rows.
    /// </summary>
    private bool _isSearching;
    private ICommand _addNewRelationshipCommand;
    private ICommand _deleteRelationshipCommand;

    public RelationshipsDetailsPage(KnowledgeGraphViewDetailsControlVM parent, CIMWorkspaceConnection dataConnection)
      : base(parent, dataConnection)
    {
    }

    /// <summary>The relationship rows: the selected entity, the relationship and its other end.</summary>
    public BulkObservableCollection<AggregatedResultInstance> Results { get; } = new BulkObservableCollection<AggregatedResultInstance>();

    public BulkObservableCollection<TypeDataHolder> EntityTypeNames { get; } = new BulkObservableCollection<TypeDataHolder>();

    public BulkObservableCollection<TypeDataHolder> RelationshipTypeNames { get; } = new BulkObservableCollection<TypeDataHolder>();

    /// <summary>The entities found for the new relationship's other end.</summary>
    public BulkObservableCollection<DetailsViewNamedObject> SearchResults { get; } = new BulkObservableCollection<DetailsViewNamedObject>();

    public bool IsSearching
    {
      get => _isSearching;
      set => SetProperty(ref _isSearching, value, () => IsSearching);
    }

    /// <summary>The row being entered, whose other end is searched.</summary>
    internal AggregatedResultInstance NewInstance { get; private set; }

    /// <summary>Adds a new row from the right-clicked row's entity; its types are the data model's.</summary>
    public ICommand AddNewRelationshipCommand => _addNewRelationshipCommand ??= new RelayCommand(param =>
    {
      // The new row starts from the clicked row's entity; without a row parameter FromEntity stays
      // null.
      var from = (param as AggregatedResultInstance)?.FromEntity;
      var row = new AggregatedResultInstance { Parent = this, IsNewInstance = true, FromEntity = from };
      // The row offers every entity and relationship type name loaded at the last selection
      // change.
      foreach (var type in EntityTypeNames)
        row.AddToAvailableEntityTypes(type);
      foreach (var type in RelationshipTypeNames)
        row.AddToAvailableRelationshipTypes(type);
      // SearchEntities reads the entity type from NewInstance; a second add replaces it, and the
      // earlier new row stays in Results but is no longer searched for.
      NewInstance = row;
      // Index 0 puts the row being entered at the top of the list.
      lock (_resultsLock)
        Results.Insert(0, row);
    }, () => UserCanEdit);

    /// <summary>Removes a new row; deletes a stored relationship from the graph.</summary>
    public ICommand DeleteRelationshipCommand => _deleteRelationshipCommand ??= new RelayCommand(async param =>
    {
      if (param is not AggregatedResultInstance row)
        return;
      // A new row was never stored, so it is only taken out of the list; NewInstance is cleared so
      // later searches do not read the removed row.
      if (row.IsNewInstance)
      {
        lock (_resultsLock)
          Results.Remove(row);
        if (NewInstance == row)
          NewInstance = null;
        return;
      }
      // A row without a relationship value has nothing to delete in the graph.
      var relationship = row.RelationshipInstance?.QrValue;
      if (relationship == null)
        return;
      // One TypedOIDs entry holding the relationship's type and its single object ID, so the count
      // passed below is 1.
      var typedOIDs = new[] { new TypedOIDs { typeName = relationship.Type, OIDs = new[] { relationship.ObjectID } } };
      var kgedit = KnowledgeGraphModule.KnowledgeGraphService as IKnowledgeGraphEditingService;
      // The delete runs on the queued task inside an IgnoreDataUpdatedScope; that scope ends
      // before DataUpdated is raised below with the relationship's ID under its type.
      using (new KnowledgeGraphModule.IgnoreDataUpdatedScope())
        await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => kgedit.DeleteTypedOIDs(Project.Current.ID,
          XmlUtil.ToXml(_dataConnection), Properties.Resources.Delete, typedOIDs, typedOIDs.Length));
      // The row leaves the list only after the delete has returned; if the delete throws, the row
      // stays.
      lock (_resultsLock)
        Results.Remove(row);
      await KnowledgeGraphModule.DataUpdated(_dataConnection, null, null,
        new ERMTypedIDs(null, new Dictionary<string, List<object>> { { relationship.Type, new List<object> { relationship.ID } } }, null), null, null);
    }, () => UserCanEdit);

    /// <summary>The relationships and other ends of the chosen rows (all rows when none is chosen), by type.</summary>
    internal NamedObjectSelection GetNamedObjectSelection()
    {
      var selection = new NamedObjectSelection { DataConnection = _dataConnection };
      List<AggregatedResultInstance> rows;
      lock (_resultsLock)
        rows = Results.Any(r => r.IsSelected) ? Results.Where(r => r.IsSelected).ToList() : Results.ToList();
      // Only the relationship and the other end are collected, never FromEntity; null values are
      // skipped.
      foreach (var value in rows.SelectMany(r => new[] { r.RelationshipInstance?.QrValue, r.ToEntity?.QrValue }).Where(v => v != null))
      {
        if (!selection.SelectionByType.TryGetValue(value.Type, out var ids))
          selection.SelectionByType[value.Type] = ids = new List<long>();
        // Two rows reaching the same other end add its object ID only once.
        if (!ids.Contains(value.ObjectID))
          ids.Add(value.ObjectID);
      }
      return selection;
    }

    internal override void SearchEntities(string value)
    {
      // The type is the one chosen on the new row; without a new row or a chosen type no search is
      // sent.
      var type = NewInstance?.SelectedEntityTypeName?.Name;
      lock (_resultsLock)
        SearchResults.Clear();
      // IsSearching is set before the query starts, so its rows go to SearchResults; empty text or
      // type leaves it false with the results already cleared.
      IsSearching = !string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(value);
      if (IsSearching)
        _queryHelper.SearchEntities(type, value);
    }

    internal override void ClearEntitySearchResults()
    {
      lock (_resultsLock)
        SearchResults.Clear();
      IsSearching = false;
    }

    protected override async void SelectedItemsInViewChangedEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
    {
      if (selectedItemsInView == null)
        return;
      _selectedItemsInView = selectedItemsInView;
      // Cancelling first stops rows of the previous selection from arriving before the lists are
      // cleared.
      _queryHelper.CancelAllQueries();
      lock (_resultsLock)
      {
        _pending.Clear();
        Results.Clear();
      }
      NewInstance = null;
      // The type names are awaited before the relationships query is sent, so rows added later
      // find them loaded.
      await LoadTypeNamesAsync();
      var entities = selectedItemsInView.EntitiesSelected;
      // With no entity selected the page counts as loaded and no query is sent.
      Loaded = entities == null || entities.Count == 0;
      IsLoading = !Loaded;
      if (!Loaded)
        _queryHelper.GetRelationshipsOfEntity(entities, AppliedQueryLimits, null);
    }

    /// <summary>
    /// Over the selection limit the page shows no rows and is marked loaded without querying.
    /// </summary>
    protected override void MaxSelectionLimitHitEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
    {
      _selectedItemsInView = selectedItemsInView;
      _queryHelper.CancelAllQueries();
      lock (_resultsLock)
        Results.Clear();
      Loaded = true;
      IsLoading = false;
    }

    private async Task LoadTypeNamesAsync()
    {
      // A null list from the data model helper becomes an empty one.
      var entityTypes = await DataModelHelper.GetDataModelEntityTypeNamesAsync(_dataConnection) ?? Array.Empty<string>();
      var relationshipTypes = await DataModelHelper.GetDataModelRelationshipTypeNamesAsync(_dataConnection) ?? Array.Empty<string>();
      lock (_resultsLock)
      {
        EntityTypeNames.Clear();
        EntityTypeNames.AddRange_FireReset(entityTypes.Select(name => new TypeDataHolder(name, false)).ToList());
        RelationshipTypeNames.Clear();
        RelationshipTypeNames.AddRange_FireReset(relationshipTypes.Select(name => new TypeDataHolder(name, false)).ToList());
      }
    }

    /// <summary>
    /// Relationship values are matched before entity values; any other value, null included, gives
    /// null.
    /// </summary>
    private DetailsViewNamedObject ToDetails(object value) => value switch
    {
      IGraphRelationshipValue relationship => new DetailsViewNamedObject(QueryResultValue_Relationship.CreateInstance_NoTracking(relationship, null, _dataConnection)),
      IGraphEntityValue entity => new DetailsViewNamedObject(QueryResultValue_Entity.CreateInstance_NoTracking(entity, null, _dataConnection)),
      _ => null
    };

    /// <summary>A relationships row is (n, r, t); a search row is the found entity.</summary>
    public override void OnQueryCallback(int queryID, IGraphRow graphRow)
    {
      if (graphRow == null || _queryHelper.IsQueryCancelled(queryID))
        return;
      // A search query's row holds the found entity in its first column.
      if (IsSearching)
      {
        var found = ToDetails(graphRow[0]);
        if (found != null)
          lock (_resultsLock)
            SearchResults.Add(found);
        return;
      }
      var from = ToDetails(graphRow[0]);
      var relationship = ToDetails(graphRow[1]);
      var to = ToDetails(graphRow[2]);
      // Rows without a relationship are dropped; the entities on either side may still be null.
      if (relationship == null)
        return;
      var relationshipValue = graphRow[1] as IGraphRelationshipValue;
      // The relationship's origin is the selected entity when it leaves it; else it points at it.
      var outgoing = relationshipValue == null || Equals(relationshipValue.OriginEntityID, (graphRow[0] as IGraphNamedObjectValue)?.ID);
      // Example: selected entity A, row (A, r, B) with r's origin A gives OriginToDestination;
      // with r's origin B it gives DestinationToOrigin.
      lock (_resultsLock)
        _pending.Add(new AggregatedResultInstance
        {
          Parent = this,
          FromEntity = from,
          RelationshipInstance = relationship,
          ToEntity = to,
          RelationshipTypeName = relationship.QrValue.Type,
          RelationshipDirection = outgoing ? RelationshipDirection.OriginToDestination : RelationshipDirection.DestinationToOrigin
        });
    }

    public override void OnQueryDone(int queryID, bool wasCancelled)
    {
      // The query is popped even when cancelled.
      _queryHelper.PopQuery(queryID);
      if (wasCancelled)
        return;
      // Search hits were already added in the callbacks, so a finished search leaves Results
      // alone.
      if (IsSearching)
        return;
      lock (_resultsLock)
      {
        // All buffered rows are published as one reset rather than one change per row.
        Results.AddRange_FireReset(_pending.ToList());
        _pending.Clear();
      }
      Loaded = true;
      IsLoading = false;
      NotifyPropertyChanged(() => TotalRowsCount);
    }

    public override void OnQueryError(int queryID, long errorCode, string errorMessage)
    {
      // The error is only traced; the query is then finished as if done, so loading ends with the
      // rows gathered so far.
      System.Diagnostics.Trace.WriteLine($"Reading the selected entities' relationships failed ({errorCode}): {errorMessage}");
      OnQueryDone(queryID, false);
    }

    /// <summary>
    /// Always the current Results count; the setter ignores its value.
    /// </summary>
    public override int TotalRowsCount
    {
      get { lock (_resultsLock) return Results.Count; }
      set { }
    }
  }
}
