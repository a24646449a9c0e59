/*
 * A dock pane view model that keeps a tree of S57 relationship data, with one S57GdbRelationships
 * entry per workspace, in step with the active map. The constructor subscribes to map, layer,
 * table, selection and edit events, and Dispose unsubscribes them along with the per-layer
 * row-event tokens. The tree is registered for cross-thread binding under _lockObj, and the
 * handlers here that relink or clear it take that lock. Adding and removing layers or tables
 * relinks or unlinks FeatureMapMember on tree nodes, matched by table name and trimmed connection
 * string. Closing or switching maps, or removing the NAUTICAL dataset or a PLTS_COLLECTIONS table,
 * empties the tree; saved edits and undo or redo read it again through RefreshRelationshipsAsync.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  internal partial class RelationshipManagerVM : DockPane, IDisposable
  {
    #region Private Members

    private SelectionMethodEnum _selectionMethod;
    /// <summary>
    /// Root of the tree that the pane binds to. The constructor registers this instance with
    /// _lockObj, so bindings can read it while worker-thread handlers change it under the same
    /// lock.
    /// </summary>
    private ObservableCollection<S57GdbRelationships> _s57GdbRelationships = new ObservableCollection<S57GdbRelationships>();
    private bool _showOnlyExisting = true;
    private bool _isRefreshing = false;
    private bool _isBusy = false;
    private bool _addRelationshipCompleted = false;
    /// <summary>
    /// Changing this count through the property also rebuilds RelationshipCreatedMessage.
    /// </summary>
    private int _relationshipCreationCount = 0;
    private string _relationshipCreatedMsg;
    private bool _removeBrokenRelationshipsCompleted = false;
    private string _brokenRelationshipsDeletedMsg;
    /// <summary>
    /// Guards S57GdbRelationships; the same object is passed to the binding synchronization in the
    /// constructor.
    /// </summary>
    private object _lockObj = new object();
    /// <summary>
    /// Latest map selection, keyed by map member, with object IDs as the values. It is set at
    /// initialization and replaced on each selection change. It stays null if no map view was
    /// active at initialization.
    /// </summary>
    private Dictionary<MapMember, List<long>> m_mapSelection;
    /// <summary>
    /// The view whose map the tree reflects. OnMapChanged and OnMapClosed compare against its Map,
    /// not against the view itself.
    /// </summary>
    private MapView m_activeMapView;
    private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

    /// <summary>
    /// Row-event tokens, one per map member. OnLayersRemoved and Dispose use them to unsubscribe.
    /// </summary>
    private Dictionary<MapMember, SubscriptionToken> m_mapRowDeletesSubs = new Dictionary<MapMember, SubscriptionToken>();
    private Dictionary<MapMember, SubscriptionToken> m_mapRowChangedSubs = new Dictionary<MapMember, SubscriptionToken>();
    private Dictionary<string, Table> m_mapFRELTables = new Dictionary<string, Table>();
    private Dictionary<string, Table> m_mapCollectionTables = new Dictionary<string, Table>();
    /// <summary>
    /// Keyed by trimmed connection string. The row handlers look up cached relationship objects
    /// here by global ID.
    /// </summary>
    private Dictionary<string, WorkspaceFeatureCache> m_mapConnectionToFeatureCache = new Dictionary<string, WorkspaceFeatureCache>();

    private const int RIND_MASTER = 1;
    private const int RIND_SLAVE = 2;
    private const int RIND_PEER = 3;

    private RelayCommand _removeBrokenRelationshipsCommand;
    private RelayCommand _refreshCmd;
    private RelayCommand _removeRelationshipCmd;
    private RelayCommand _removeAllSlavesCmd;
    private RelayCommand _addToCollectionCmd;
    private RelayCommand _createCollectionCmd;
    private RelayCommand _deleteCollectionCmd;
    private RelayCommand _addSelectedSlavesCmd;
    private RelayCommand _addSlaveCmd;
    private RelayCommand _selectCmd;
    private RelayCommand _selectAllCmd;
    private RelayCommand _zoomToCmd;
    private RelayCommand _panToCmd;

    #endregion

    #region Properties

    public ObservableCollection<S57GdbRelationships> S57GdbRelationships
    {
      get { return _s57GdbRelationships; }
      set { SetProperty(ref _s57GdbRelationships, value); }
    }

    public SelectionMethodEnum SelectionMethod
    {
      get { return _selectionMethod; }
      set { SetProperty(ref _selectionMethod, value); }
    }

    public bool ShowOnlyExistingRelationships
    {
      get { return _showOnlyExisting; }
      set { SetProperty(ref _showOnlyExisting, value); }
    }

    public bool IsRefreshing
    {
      get { return _isRefreshing; }
      set { SetProperty(ref _isRefreshing, value); }
    }

    private void SetBusy(bool bBusy = true)
    {
      // IsBusy is a read-only override, so the change is raised through this expression and not
      // through a setter.
      SetProperty(ref _isBusy, bBusy, () => IsBusy);
    }

    public override bool IsBusy
    {
      get { return _isBusy; }
    }

    /// <summary>The aggregations and associations of every workspace shown, in the tree's order.</summary>
    public List<S57Collection> Collections
    {
      // A new list is built on every read, in workspace order, with each workspace's aggregations
      // before its associations. For example, if the first workspace has 2 aggregations and 1
      // association and the second has 1 aggregation, index 3 is the second workspace's
      // aggregation.
      get { return S57GdbRelationships.SelectMany(gdbRel => gdbRel.Aggregations.Concat(gdbRel.Associations)).ToList(); }
    }

    /// <summary>The place in <see cref="Collections"/> of the collection that new members are added to.</summary>
    public int SelectedCollectionIndex { get; set; }

    // An undone or redone relationship edit changed the tables under the tree: it is read again.
    private async void ResetAfterUndo() => await RefreshRelationshipsAsync(true);

    private async void ResetAfterRedo() => await RefreshRelationshipsAsync(true);

    public bool AddRelationshipCompleted
    {
      get { return _addRelationshipCompleted; }
      set { SetProperty(ref _addRelationshipCompleted, value); }
    }

    public int RelationshipCreationCount
    {
      get { return _relationshipCreationCount; }
      set
      {
        // The message is rebuilt on every set, even when the value is unchanged. A count of 3
        // fills the format's placeholder with 3.
        SetProperty(ref _relationshipCreationCount, value);
        string format = RelationshipManagerRes.CreatedRelationships;
        RelationshipCreatedMessage = string.Format(format, value);
      }
    }

    public string RelationshipCreatedMessage
    {
      get { return _relationshipCreatedMsg; }
      set { SetProperty(ref _relationshipCreatedMsg, value); }
    }

    public bool RemoveBrokenRelationshipsCompleted
    {
      get { return _removeBrokenRelationshipsCompleted; }
      set { SetProperty(ref _removeBrokenRelationshipsCompleted, value); }
    }

    public string BrokenRelationshipsDeletedMessage
    {
      get { return _brokenRelationshipsDeletedMsg; }
      set { SetProperty(ref _brokenRelationshipsDeletedMsg, value); }
    }

    public override OperationManager OperationManager
    {
      // Follows the globally active view rather than m_activeMapView, and is null when no map view
      // is active.
      get { return MapView.Active?.Map.OperationManager; }
    }

    internal MapView ActiveMapView
    {
      get { return m_activeMapView; }
      set { m_activeMapView = value; }
    }

    #endregion

    public RelationshipManagerVM()
    {
      // Done before subscribing, so that no handler can touch the collection before it is
      // synchronized.
      this._collectionBindingHelper.EnableCollectionSynchronization(this._s57GdbRelationships, this._lockObj);

      // Each subscription here is matched by an Unsubscribe in Dispose.
      MapSelectionChangedEvent.Subscribe(OnMapSelectionChanged);
      StandaloneTablesAddedEvent.Subscribe(OnStandaloneTableAdded);
      StandaloneTablesRemovedEvent.Subscribe(OnStandaloneTableRemoved);
      LayersAddedEvent.Subscribe(OnLayersAdded);
      LayersRemovedEvent.Subscribe(OnLayersRemoved);
      ActiveMapViewChangedEvent.Subscribe(OnMapChanged);
      MapClosedEvent.Subscribe(OnMapClosed);
      EditCompletedEvent.Subscribe(OnEditCompleted);
      MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged);
    }

    #region Overrides

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();

      // GetSelection is called on the worker thread through QueuedTask.Run. The result is null
      // when there is no active map.
      m_mapSelection = await QueuedTask.Run(() => { return MapView.Active?.Map?.GetSelection()?.ToDictionary(); });
    }

    public void Dispose()
    {
      m_mapSelection?.Clear();
      m_mapConnectionToFeatureCache.Clear();

      this._s57GdbRelationships.Clear();
      // The helper is dropped after the collection is emptied.
      this._collectionBindingHelper = null;

      MapSelectionChangedEvent.Unsubscribe(OnMapSelectionChanged);
      StandaloneTablesAddedEvent.Unsubscribe(OnStandaloneTableAdded);
      StandaloneTablesRemovedEvent.Unsubscribe(OnStandaloneTableRemoved);
      LayersAddedEvent.Unsubscribe(OnLayersAdded);
      LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
      ActiveMapViewChangedEvent.Unsubscribe(OnMapChanged);
      MapClosedEvent.Unsubscribe(OnMapClosed);
      EditCompletedEvent.Unsubscribe(OnEditCompleted);
      MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChanged);

      // Row-event tokens are unsubscribed one by one, then the maps are cleared so that no stale
      // token is kept.
      foreach (var kvPair in m_mapRowDeletesSubs)
      {
        RowDeletedEvent.Unsubscribe(kvPair.Value);
      }
      m_mapRowDeletesSubs.Clear();

      foreach (var kvPair in m_mapRowChangedSubs)
      {
        RowChangedEvent.Unsubscribe(kvPair.Value);
      }
      m_mapRowChangedSubs.Clear();
    }

    #endregion

    #region Event Handlers

    private void OnMapSelectionChanged(MapSelectionChangedEventArgs args)
    {
      // The stored selection is replaced wholesale, not merged with the previous one.
      m_mapSelection = args.Selection.ToDictionary();
    }

    private async Task OnEditCompleted(EditCompletedEventArgs args)
    {
      // Only a save leads to a refresh; every other completion type is ignored.
      if (args.CompletedType != EditCompletedType.Save)
        return;

      await RefreshRelationshipsAsync(true);
    }

    private void OnRowChanged(RowChangedEventArgs obj)
    {
      Row row = obj.Row;

      try
      {
        using (Datastore datastore = row.GetTable().GetDatastore())
        {
          // The connection string is trimmed so that it matches the keys of
          // m_mapConnectionToFeatureCache.
          var connectionString = MaritimeUtilities.TrimConnectionString(datastore.GetConnectionString());
          Guid rowGuid = row.GetGlobalID();

          if (m_mapConnectionToFeatureCache.TryGetValue(connectionString, out var wsFeatureCache))
          {
            // Rows that have no cached relationship object are ignored.
            if (!wsFeatureCache.m_relationshipObjectLookup.ContainsKey(rowGuid))
              return;

            // FindField returns -1 when the field is missing, so the check skips absent fields. A
            // null IS_CONFLATE becomes false through GetValueOrDefault; only the value 1 gives
            // true.
            int nFieldIndex = row.FindField("IS_CONFLATE");
            if (nFieldIndex >= 0 && row.HasValueChanged(nFieldIndex))
              wsFeatureCache.m_relationshipObjectLookup[rowGuid].IsConflate = ((int?)row[nFieldIndex]).GetValueOrDefault() == 1;

            // If PLTS_COMP_SCALE holds a value that cannot convert to an unsigned integer,
            // Convert.ToUInt32 throws, and the catch below shows the error.
            nFieldIndex = row.FindField("PLTS_COMP_SCALE");
            if (nFieldIndex >= 0 && row.HasValueChanged(nFieldIndex))
              wsFeatureCache.m_relationshipObjectLookup[rowGuid].CompilationScale = Convert.ToUInt32(row[nFieldIndex]);
          }
        }
      }
      catch (Exception ex)
      {
        // The error is shown to the user instead of being passed back to the event publisher.
        MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    private void OnRowDeleted(RowChangedEventArgs args)
    {
      Row row = args.Row;

      try
      {
        using (Datastore datastore = row.GetTable().GetDatastore())
        {
          var connectionString = MaritimeUtilities.TrimConnectionString(datastore.GetConnectionString());

          if (m_mapConnectionToFeatureCache.TryGetValue(connectionString, out var wsFeatureCache))
          {
            Guid rowGuid = args.Row.GetGlobalID();

            // A deleted row keeps its cache entry; only its Geometry is cleared.
            if (wsFeatureCache.m_relationshipObjectLookup.ContainsKey(rowGuid))
              wsFeatureCache.m_relationshipObjectLookup[rowGuid].Geometry = null;
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    private void OnMapChanged(ActiveMapViewChangedEventArgs args)
    {
      // A null incoming view leaves the tree and m_activeMapView unchanged. Switching to another
      // view of the same map keeps the tree as well.
      if (args.IncomingView != null)
      {
        var incomingMap = args.IncomingView.Map;
        var activeViewMap = m_activeMapView?.Map;

        if (incomingMap != activeViewMap)
        {
          lock (_lockObj)
            S57GdbRelationships?.Clear();
          m_activeMapView = args.IncomingView;
        }
      }
    }

    private void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs args)
    {
      try
      {
        // Check whether Maritime 'Nautical' or 'PLTS_COLLECTIONS' tables are removed from the map
        IEnumerable<Tuple<MapMember, MapMemberEventHint>> zip = args.MapMembers.Zip(args.EventHints, Tuple.Create);
        // Zip pairs each member with its hint by position and stops at the shorter sequence.
        foreach (var tuple in zip)
        {
          MapMember mm = tuple.Item1;
          MapMemberEventHint hint = tuple.Item2;

          if (hint == MapMemberEventHint.RemovedFromTOC || hint == MapMemberEventHint.TableRemoved)
          {
            if (mm is FeatureLayer fl)
            {
              // A null table gives a null datastore, which using accepts. The as-cast then yields
              // null, and the member is skipped.
              using (Datastore datastore = fl.GetTable()?.GetDatastore())
              {
                Geodatabase geodatabase = datastore as Geodatabase;
                if (geodatabase == null)
                  continue;

                var sqlSyntax = geodatabase.GetSQLSyntax();
                FeatureDataset featchDataset = fl.GetFeatureClass()?.GetFeatureDataset();
                if (featchDataset == null)
                  continue;

                // The qualified dataset name is split, and only its last part is compared, in
                // upper case.
                var nameArray = sqlSyntax.ParseTableName(featchDataset.GetName());
                var (_, _, datasetName) = nameArray;
                if (datasetName.ToUpper() == "NAUTICAL")
                {
                  // The clear is marshalled to the UI thread. The handler then returns, since an
                  // empty tree needs no further checks.
                  Application.Current.Dispatcher.Invoke(() => { lock (_lockObj) S57GdbRelationships?.Clear(); });
                  return;
                }
              }
            }
            else if (mm is StandaloneTable st && st.GetTable().GetName().EndsWith("PLTS_COLLECTIONS"))
            {
              Application.Current.Dispatcher.Invoke(() => { lock (_lockObj) S57GdbRelationships?.Clear(); });
              return;
            }
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    private void OnMapClosed(MapClosedEventArgs args)
    {
      var closedMap = args.MapPane.MapView.Map;
      var activeViewMap = m_activeMapView?.Map;

      // Only closing the map currently shown in the tree clears it and forgets the view.
      if (closedMap == activeViewMap)
      {
        lock (_lockObj)
          S57GdbRelationships?.Clear();
        m_activeMapView = null;
      }
    }

    private void OnLayersRemoved(LayerEventsArgs obj)
    {
      if (S57GdbRelationships == null)
        return;

      // Runs on the worker thread and walks S57GdbRelationships under _lockObj, so it does not
      // race with a refresh that rewrites the list.
      QueuedTask.Run(() =>
      {
        // Only feature layers are handled; other layer types in the event are skipped.
        var features = obj.Layers.OfType<FeatureLayer>();

        foreach (FeatureLayer flayer in features)
        {
          // The lock covers only the tree walk; the subscription maps below are changed after it
          // is released.
          lock (_lockObj)
          foreach (S57GdbRelationships s57GdbRelationships in S57GdbRelationships)
          {
            foreach (RelationshipGroup relationshipGrp in s57GdbRelationships.RelationshipGroups)
            {
              foreach (var s57obj in relationshipGrp.Relationships)
              {
                // Nodes are unlinked by reference equality with the removed layer. For masters
                // this includes both slaves and candidate slaves; for collections, their members.
                if (s57obj.FeatureMapMember == flayer)
                  s57obj.FeatureMapMember = null;

                if (s57obj is S57Master master)
                {
                  foreach (var slave in master.Slaves)
                  {
                    if (slave.FeatureMapMember == flayer)
                      slave.FeatureMapMember = null;
                  }

                  foreach (var candidateSlave in master.CandidateSlaves)
                  {
                    if (candidateSlave.FeatureMapMember == flayer)
                      candidateSlave.FeatureMapMember = null;
                  }
                }
                else if (s57obj is S57Collection collection)
                {
                  foreach (var member in collection.Members)
                  {
                    if (member.FeatureMapMember == flayer)
                      member.FeatureMapMember = null;
                  }
                }
              }
            }
          }

          // Dropping the tokens stops row events for the removed layer from reaching the handlers.
          if (m_mapRowDeletesSubs.ContainsKey(flayer))
          {
            RowDeletedEvent.Unsubscribe(m_mapRowDeletesSubs[flayer]);
            m_mapRowDeletesSubs.Remove(flayer);
          }

          if (m_mapRowChangedSubs.ContainsKey(flayer))
          {
            RowChangedEvent.Unsubscribe(m_mapRowChangedSubs[flayer]);
            m_mapRowChangedSubs.Remove(flayer);
          }
        }
      });
    }

    private async void OnLayersAdded(LayerEventsArgs obj)
    {
      if (S57GdbRelationships == null)
        return;

      try
      {
        // Awaiting the worker-thread task lets the catch below see its exceptions.
        await QueuedTask.Run(() =>
        {
          IEnumerable<FeatureLayer> enumerableFLayers = obj.Layers.OfType<FeatureLayer>();

          foreach (FeatureLayer flayer in enumerableFLayers)
          {
            var featureClass = flayer.GetFeatureClass();
            if (featureClass != null)
            {
              // The feature class name is compared by exact, case-sensitive equality with each
              // node's TableName.
              var tableName = featureClass.GetName();

              using (Datastore datastore = featureClass.GetDatastore())
              {
                var workspaceConnStr = MaritimeUtilities.TrimConnectionString(datastore.GetConnectionString());

                lock (_lockObj)
                foreach (S57GdbRelationships s57GdbRelationships in S57GdbRelationships)
                {
                  // Only the tree entry whose connection string matches is relinked, and the break
                  // below ends the search after that first match.
                  if (s57GdbRelationships.ConnectionString != workspaceConnStr)
                    continue;

                  foreach (RelationshipGroup relationshipGrp in s57GdbRelationships.RelationshipGroups)
                  {
                    foreach (var s57obj in relationshipGrp.Relationships)
                    {
                      if (s57obj.TableName == tableName)
                        s57obj.FeatureMapMember = flayer;

                      if (s57obj is S57Master master)
                      {
                        foreach (var slave in master.Slaves)
                        {
                          if (slave.TableName == tableName)
                            slave.FeatureMapMember = flayer;
                        }
                      }
                      else if (s57obj is S57Collection collection)
                      {
                        foreach (var member in collection.Members)
                        {
                          if (member.TableName == tableName)
                            member.FeatureMapMember = flayer;
                        }
                      }
                    }
                  }
                  break;
                }
              }
            }
          }
          return;
        });
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    private async void OnStandaloneTableAdded(StandaloneTableEventArgs obj)
    {
      if (S57GdbRelationships == null)
        return;

      try
      {
        await QueuedTask.Run(() =>
        {
          foreach (StandaloneTable standaloneTable in obj.Tables)
          {
            var table = standaloneTable.GetTable();
            var tableName = table.GetName();

            using (Datastore datastore = table.GetDatastore())
            {
              var workspaceConnStr = MaritimeUtilities.TrimConnectionString(datastore.GetConnectionString());
              // The qualified name is split, and only PLTS_COLLECTIONS tables, matched
              // case-insensitively, go on.
              var (_, _, namePart) = datastore.GetSQLSyntax().ParseTableName(tableName);
              var plainTableName = namePart;

              if (plainTableName.ToUpper() != "PLTS_COLLECTIONS")
                continue;

              lock (_lockObj)
              foreach (S57GdbRelationships s57GdbRelationships in S57GdbRelationships)
              {
                if (s57GdbRelationships.ConnectionString != workspaceConnStr)
                  continue;

                foreach (RelationshipGroup relationshipGrp in s57GdbRelationships.RelationshipGroups)
                {
                  // Only association and aggregation groups hold collections, so other groups are
                  // skipped.
                  if (relationshipGrp.MemberType != RelationshipGroup.GroupType.eAssociationsGroup &&
                      relationshipGrp.MemberType != RelationshipGroup.GroupType.eAggregationsGroup)
                    continue;

                  foreach (var s57obj in relationshipGrp.Relationships)
                  {
                    // Every collection node in these groups is linked to the added table. Members
                    // are linked only where their TableName equals the plain table name.
                    s57obj.FeatureMapMember = standaloneTable;

                    foreach (var member in (s57obj as S57Collection).Members)
                    {
                      if (member.TableName == plainTableName)
                        member.FeatureMapMember = standaloneTable;
                    }
                  }
                }
                break;
              }
            }
          }
          return;
        });
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    private void OnStandaloneTableRemoved(StandaloneTableEventArgs obj)
    {
      if (S57GdbRelationships == null)
        return;

      QueuedTask.Run(() =>
      {
        foreach (StandaloneTable standaloneTable in obj.Tables)
        {
          // This compares the table name in its workspace, not the layer's display name in the
          // map, so a renamed table view is still recognised.
          var table = standaloneTable.GetTable();
          // Tables that cannot be resolved are skipped.
          if (table == null)
            continue;
          // The values are captured inside the using block, so the datastore is disposed before
          // the lock is taken.
          string workspaceConnStr;
          string plainTableName;
          using (Datastore datastore = table.GetDatastore())
          {
            workspaceConnStr = MaritimeUtilities.TrimConnectionString(datastore.GetConnectionString());
            var (_, _, namePart) = datastore.GetSQLSyntax().ParseTableName(table.GetName());
            plainTableName = namePart;
          }
          if (plainTableName.ToUpper() != "PLTS_COLLECTIONS")
            continue;

          lock (_lockObj)
          foreach (S57GdbRelationships s57GdbRelationships in S57GdbRelationships)
          {
            if (s57GdbRelationships.ConnectionString != workspaceConnStr)
              continue;

            foreach (RelationshipGroup relationshipGrp in s57GdbRelationships.RelationshipGroups)
            {
              if (relationshipGrp.MemberType != RelationshipGroup.GroupType.eAssociationsGroup &&
                  relationshipGrp.MemberType != RelationshipGroup.GroupType.eAggregationsGroup)
                continue;

              foreach (var s57obj in relationshipGrp.Relationships)
              {
                // Every collection node in these groups is unlinked, but a member is unlinked only
                // if it points at this table.
                s57obj.FeatureMapMember = null;

                foreach (var member in (s57obj as S57Collection).Members)
                {
                  if (member.FeatureMapMember == standaloneTable)
                    member.FeatureMapMember = null;
                }
              }
            }
            // Only the first entry for the removed table's workspace is unlinked.
            break;
          }
        }
      });
    }

    #endregion
  }
}
