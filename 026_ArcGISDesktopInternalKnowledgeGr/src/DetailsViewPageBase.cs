/*
 * Abstract view-model base for one page of a knowledge graph details view. The constructor wires
 * the page to its parent control view-model, builds a query helper that reports back through the
 * abstract callbacks, and subscribes to parent, module, investigation, portal and backstage events
 * until Dispose or Closed unhooks them. The protected selection snapshot, which this class only
 * reads, feeds helpers that turn selected entities and relationships into counts, ID lists and
 * typed OID arrays. Query-limit state, lazily built commands and keyboard navigation all route
 * into virtual hooks with mostly empty defaults for derived pages to override. The pending-edits
 * prompt is marshalled onto the UI dispatcher and guarded against re-entry.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using esriDataSourcesGDB;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Internal.Framework;

using yWorks.Graph.Styles;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public abstract partial class DetailsViewPageBase : PropertyChangedBase,
    IKnowledgeGraphQueryCallback,
    ISupportAdvancedSelection,
    ISupportAdvancedDataGridFocus,
    ITabNavigation,
    INewItemSelectionHelper,
    IDisposable,
    IContextMenuHelper,
    IQueryLimitHelper,
    ISortHelper
  {
    /// <summary>
    /// Parent control view-model. The constructor subscribes to its events and takes the query
    /// connection from its KnowledgeGraphViewVM, and IsLoading reports changes back to it.
    /// </summary>
    internal KnowledgeGraphViewDetailsControlVM _parent;

    /// <summary>
    /// Selection snapshot read by the count and ID helpers below. Only GetSelectedTypes tolerates
    /// it being null, so it must be set before any of the other helpers run.
    /// </summary>
    protected SelectionChangedInViewEventArgs _selectedItemsInView;
    internal AggregationHelper _aggregationHelper;
    /// <summary>
    /// While true, KnowledgeGraphModule_DataUpdate skips the pending-edits prompt.
    /// </summary>
    internal bool _isApplyInProgress = false;
    /// <summary>
    /// Built in the constructor with this page as its callback target. Its queries are cancelled by
    /// Closed, CancelAllQueries and UpdateDataConnection.
    /// </summary>
    internal QueryHelper _queryHelper;

    protected bool _isLoading;
    /// <summary>
    /// Serialized to XML when checking edit permission, and replaced by UpdateDataConnection.
    /// </summary>
    internal CIMWorkspaceConnection _dataConnection;
    #region Sorting
    private SortInformation _sortInformation;
    public SortInformation SortInformation
    {
      get => _sortInformation;
      set
      {
        // SetProperty returns false when the value is unchanged, so assigning the same sort
        // information does not re-sort.
        if (SetProperty(ref _sortInformation, value, () => SortInformation))
          UpdateSorting();
      }
    }
    internal virtual void UpdateSorting()
    {

    }
    #endregion Sorting

    internal AggregationLimitManager _aggregationLimitMgr;
    public MultiSelectionLimitManager MultiSelectionLimitMgr { get; set; }
    public AggregationLimitManager AggregationLimitMgr
    {
      get => _aggregationLimitMgr;
      set
      {
        SetProperty(ref _aggregationLimitMgr, value, () => AggregationLimitMgr);
      }
    }

    private bool _isVisible;

    #region IsVisibleProperty

    internal virtual void UpdatePropertyVisiblityBanner()
    {

    }
    public bool IsVisible
    {
      get => _isVisible; set
      {
        // VisibilityChanged runs only on a real change, for the same reason as sorting.
        if (SetProperty(ref _isVisible, value, () => IsVisible))
          VisibilityChanged();
      }
    }

    internal virtual void VisibilityChanged()
    {
    }
    #endregion

    #region ShowPropertyHiddenInformation

    private bool _showPropertyHiddenInformation;
    public bool ShowPropertyHiddenInformation
    {
      get => _showPropertyHiddenInformation;
      set
      {
        SetProperty(ref _showPropertyHiddenInformation, value, () => ShowPropertyHiddenInformation);
      }
    }
    #endregion ShowPropertyHiddenInformation

    /// <summary>
    /// Shows the toast and also records a copy in NotificationManager under a fresh GUID, with no
    /// timeout and no click handler.
    /// </summary>
    internal static void ShowToastNotification(Notification toast)
    {

      FrameworkApplication.AddNotification(toast);
      NotificationManager.AddNotification(new NotificationItem(Guid.NewGuid().ToString(), addedToCache: true, caption: toast.Title,
              image: toast.ImageSource, notificationType: NotificationType.Default, message: toast.Message, isTimeout: false, detailText: String.Empty, category: "", onClickDelegate: null));
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    internal bool _disposed = false;

    /// <summary>
    /// _disposed makes repeated calls no-ops. Disposing only unhooks events and does not cancel
    /// queries; Closed does both.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          EventSubscription(false);
        }

        _disposed = true;
      }
    }

    internal virtual void Closing()
    {

    }
    /// <summary>
    /// Cancels outstanding queries first, then unhooks every event through Dispose.
    /// </summary>
    internal virtual void Closed()
    {
      _queryHelper.CancelAllQueries();
      Dispose(true);
    }
    #region CloseFlag

    private bool _closeFlag;

    public bool CloseFlag
    {
      get => _closeFlag; set
      {
        _ = SetProperty(ref _closeFlag, value, () => CloseFlag);
      }
    }
    #endregion CloseFlag

    #region WasQueryCancelled

    private bool _wasQueryCancelled;

    public bool WasQueryCancelled
    {
      get => _wasQueryCancelled; set
      {
        _ = SetProperty(ref _wasQueryCancelled, value, () => WasQueryCancelled);
      }
    }
    #endregion WasQueryCancelled

    #region NavigateToCmd

    private RelayCommand _navigateToCmd;
    public RelayCommand NavigateToCmd
    {
      get
      {
        if (_navigateToCmd == null)
        {
          // Created on first access and reused afterwards. It is always enabled and forwards the
          // command parameter to the virtual DoNavigateTo.
          _navigateToCmd =
            new RelayCommand(
                  (param) => DoNavigateTo(param), // action
                  () => true,
                  true,
                  true);
        }
        return _navigateToCmd;
      }
    }

    private ICommand _helpLinkCommand;

    public ICommand HelpLinkCommand
    {
      get
      {
        if (_helpLinkCommand == null)
        {
          // A parameter that is not a string reaches ShowHelpTopic as null.
          _helpLinkCommand = new RelayCommand(
            (p) => FrameworkApplication.ShowHelpTopic(p as string),
            () => true
            );
        }
        return _helpLinkCommand;
      }
    }
    #endregion NavigateToCmd
    #region OK

    /// <summary>
    /// Disposes the source when it is non-null; null input is ignored.
    /// </summary>
    internal void DisposeBackgroundProgressorSource(BackgroundProgressorSource bps)
    {
      if (bps != null)
      {
        bps.Dispose();
        bps = null;
      }
    }

    /// <summary>
    /// Sums instance counts over every type in both dictionaries. For example, entities {Person: 3,
    /// Org: 2} plus relationships {Knows: 4} gives 9.
    /// </summary>
    protected int GetSelectedCount()
    {
      int total = 0;
      foreach (var typeInstances in _selectedItemsInView.EntitiesSelected.Values)
        total += typeInstances.Count;

      foreach (var typeInstances in _selectedItemsInView.RelationshipsSelected.Values)
        total += typeInstances.Count;

      return total;
    }

    /// <summary>
    /// Counts entities only. With the same example the result is 5.
    /// </summary>
    protected int GetSelectedEntitiesCount()
    {
      int total = 0;
      foreach (var typeInstances in _selectedItemsInView.EntitiesSelected.Values)
        total += typeInstances.Count;

      return total;
    }

    /// <summary>
    /// Entity groups are added before relationship groups. Each side is appended only when its
    /// source dictionary held at least one type, so list and types stay aligned index by index.
    /// </summary>
    protected void GetTypedOids(out List<TypedOIDs> list, out List<string> types)
    {
      list = new List<TypedOIDs>();
      types = new List<string>();

      GetTypedOidsAndTypes(_selectedItemsInView.EntitiesSelected, out var eList, out var eTypes);
      GetTypedOidsAndTypes(_selectedItemsInView.RelationshipsSelected, out var rList, out var rTypes);

      if (eList != null && eList.Any() && eTypes != null && eTypes.Any())
      {
        list.AddRange(eList);
        types.AddRange(eTypes);
      }

      if (rList != null && rList.Any() && rTypes != null && rTypes.Any())
      {
        list.AddRange(rList);
        types.AddRange(rTypes);
      }
    }


    internal void GetEventArgs(out Dictionary<string, List<object>> entities, out Dictionary<string, List<object>> relationships)
    {
      entities = GetTypedIDs_Entities();
      relationships = GetTypedIDs_Relationships();
    }
    /// <summary>
    /// Maps each relationship type name to the ID values of its selected instances; these are the
    /// ID values, not the numeric ObjectIDs.
    /// </summary>
    protected Dictionary<string, List<object>> GetTypedIDs_Relationships()
    {
      var objectIDsHolder = new Dictionary<string, List<object>>();

      foreach (var type in _selectedItemsInView.RelationshipsSelected)
      {
        var per = type.Value.Select(p => p.ID);
        objectIDsHolder.Add(type.Key, per.ToList());
      }
      return objectIDsHolder;
    }

    protected Dictionary<string, List<object>> GetTypedIDs_Entities()
    {
      var objectIDsHolder = new Dictionary<string, List<object>>();

      foreach (var type in _selectedItemsInView.EntitiesSelected)
      {
        var per = type.Value.Select(p => p.ID);
        objectIDsHolder.Add(type.Key, per.ToList());

      }
      return objectIDsHolder;
    }

    /// <summary>
    /// Merges both kinds into one dictionary. Dictionary.Add throws ArgumentException if an entity
    /// type and a relationship type share a name.
    /// </summary>
    protected Dictionary<string, List<object>> GetSelectedIDsWIthTypeName()
    {

      var objectIDsHolder = new Dictionary<string, List<object>>();
      //Entities 
      foreach (var type in _selectedItemsInView.EntitiesSelected)
      {
        var per = type.Value.Select(p => p.ID);
        objectIDsHolder.Add(type.Key, per.ToList());
      }
      //then Relationships
      foreach (var type in _selectedItemsInView.RelationshipsSelected)
      {
        var per = type.Value.Select(p => p.ID);
        objectIDsHolder.Add(type.Key, per.ToList());
      }
      return objectIDsHolder;
    }

    /// <summary>
    /// Flattens IDs into one list, entities first, so the grouping by type is lost.
    /// </summary>
    protected List<object> GetSelectedIDs()
    {

      var ids = new List<object>();

      //Entities 
      foreach (var type in _selectedItemsInView.EntitiesSelected)
      {
        ids.AddRange(type.Value.Select(x => x.ID));
      }
      //then Relationships
      foreach (var type in _selectedItemsInView.RelationshipsSelected)
      {
        ids.AddRange(type.Value.Select(x => x.ID));
      }
      return ids;
    }
    /// <summary>
    /// Unlike the other helpers, this one is null-safe: a missing snapshot or dictionary yields an
    /// empty part. It lists relationship types before entity types.
    /// </summary>
    protected List<string> GetSelectedTypes()
    {

      var rTypes = _selectedItemsInView?.RelationshipsSelected?.Keys is null ? new List<string>() : _selectedItemsInView?.RelationshipsSelected?.Keys.ToList();
      var eTypes = _selectedItemsInView?.EntitiesSelected?.Keys is null ? new List<string>() : _selectedItemsInView?.EntitiesSelected?.Keys.ToList();
      return rTypes.Concat(eTypes).ToList();

    }

    /// <summary>
    /// For each type, collects every instance's ObjectID into a TypedOIDs value. A null dictionary
    /// yields two empty lists. The one local is reused across iterations; TypedOIDs must be a
    /// struct for its fields to be assigned without new, so each Add stores a separate copy.
    /// </summary>
    protected void GetTypedOidsAndTypes(Dictionary<string, List<QueryResultValue_NamedObject>> selectedTypeInstances, out List<TypedOIDs> list, out List<string> types)
    {
      list = new List<TypedOIDs>();
      types = new List<string>();

      if (selectedTypeInstances != null)
      {
        TypedOIDs typedOIDs;
        foreach (var typeInstances in selectedTypeInstances)
        {
          types.Add(typeInstances.Key);
          var newOids = new List<long>();
          foreach (QueryResultValue_NamedObject instance in typeInstances.Value)
          {
            newOids.Add(instance.ObjectID);
          }
          typedOIDs.typeName = typeInstances.Key;
          typedOIDs.OIDs = newOids.ToArray();
          list.Add(typedOIDs);
        }
      }
    }
    #endregion

    #region Abstract Functions
    /// <summary>
    /// Callbacks from the query helper for each row, for completion or cancellation, and for
    /// errors.
    /// </summary>
    public abstract void OnQueryCallback(int queryID, IGraphRow graphRow);
    public abstract void OnQueryDone(int queryID, bool wasCancelled);
    public abstract void OnQueryError(int queryID, long errorCode, string errorMessage);
    /// <summary>
    /// Hooked to the parent's selection and max-selection-limit events in EventSubscription.
    /// </summary>
    protected abstract void SelectedItemsInViewChangedEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView);
    protected abstract void MaxSelectionLimitHitEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView);
    #endregion

    internal virtual void CancelAllQueries()
    {
      _queryHelper.CancelAllQueries();
    }

    /// <summary>
    /// The base page has nothing to query, so it completes at once; RefreshQueryCmd awaits this.
    /// </summary>
    internal virtual Task Refresh(bool silent = false)
    {
      return Task.CompletedTask;
    }


    #region RefreshQueryCmd
    private RelayCommand _refreshQueryCmd;
    public ICommand RefreshQueryCmd
    {
      get
      {
        if (_refreshQueryCmd == null)
        {
          // Always enabled, and it awaits the virtual Refresh with silent left false.
          _refreshQueryCmd = new RelayCommand(
                    async () => { await DoRefreshQueryCmd(); },
                    CanDoRefreshQueryCmd,
                    true,
                    true);
        }
        return _refreshQueryCmd;
      }
    }
    bool CanDoRefreshQueryCmd()
    {
      return true;
    }

    async Task DoRefreshQueryCmd()
    {
      await Refresh();
    }
    #endregion RefreshQueryCmd
    #region CancelQueryCmd
    private RelayCommand _cancelQueryCmd;
    public ICommand CancelQueryCmd
    {
      get
      {
        if (_cancelQueryCmd == null)
        {
          _cancelQueryCmd = new RelayCommand(
                    DoCancelQuery,
                    CanCancelQueryCmd,
                    true,
                    true);
        }
        return _cancelQueryCmd;
      }
    }
    bool CanCancelQueryCmd()
    {
      return true;
    }

    /// <summary>
    /// Goes through the virtual CancelAllQueries so derived overrides also apply to the command.
    /// </summary>
    internal virtual void DoCancelQuery()
    {
      CancelAllQueries();
    }

    #endregion CancelQueryCmd

    #region Query Limit
    /// <summary>
    /// Defaults to 1000 rows. The setter raises a change notification even when the value is
    /// unchanged.
    /// </summary>
    private int _queryLimit = 1000;
    public int QueryLimit
    {
      get => _queryLimit;
      set
      {
        _queryLimit = value;
        NotifyPropertyChanged(nameof(QueryLimit));
      }
    }
    #region ViewAllResults
    private RelayCommand _viewAllResultsCmd;
    public ICommand ViewAllResultsCmd
    {
      get
      {
        if (_viewAllResultsCmd == null)
        {
          // Enabled only while QueryHasBeenLimited is true.
          _viewAllResultsCmd = new RelayCommand(
                    DoViewAllResultsCmd,
                    () => QueryHasBeenLimited,
                    true,
                    true);
        }
        return _viewAllResultsCmd;
      }
    }

    /// <summary>
    /// Clears the limited flag and sets the override so AppliedQueryLimits becomes -1. The base
    /// class does not re-run any query.
    /// </summary>
    internal virtual void DoViewAllResultsCmd()
    {
      QueryHasBeenLimited = false;
      OverrideQueryLimits = true;
    }

    #endregion ViewAllResults


    public string ViewBusyMessage
    {
      get
      {
        return Properties.Resources.CancelQuery;
      }
    }
    #endregion Query Limit

    /// <summary>
    /// -1 when the override is set; otherwise QueryLimit, which is 1000 by default.
    /// </summary>
    internal int AppliedQueryLimits => OverrideQueryLimits ? -1 : QueryLimit;

    private bool _queryHasBeenLimited;
    public bool QueryHasBeenLimited
    {
      get => _queryHasBeenLimited;
      internal set
      {
        SetProperty(ref _queryHasBeenLimited, value, () => QueryHasBeenLimited);
      }
    }

    private bool _overrideQueryLimits;
    /// <summary>
    /// A plain flag with no change notification. It stays set until ResetQueryLimits.
    /// </summary>
    internal bool OverrideQueryLimits
    {
      get => _overrideQueryLimits;
      set => _overrideQueryLimits = value;
    }
    internal void ResetQueryLimits()
    {
      OverrideQueryLimits = false;
      QueryHasBeenLimited = false;
    }

    public virtual int SelectedItemCount { get; set; }
    public virtual int TotalRowsCount { get; set; }

    /// <summary>
    /// Only DetailsViewNamedObject parameters are forwarded to the parent navigation; any other
    /// value is ignored.
    /// </summary>
    internal virtual void DoNavigateTo(object param, bool skipInitialize = false, bool connectWithRelationship = true)
    {
      if (param is DetailsViewNamedObject newURIObject)
        _parent.AddNewNavigationNode(newURIObject, skipInitialize, connectWithRelationship);
    }

    #region "ContextMenu"
    /// <summary>
    /// -1 means no cell or row has been targeted by a context menu.
    /// </summary>
    public int ContextMenuItemColumn { get; set; } = -1;
    public int ContextMenuItemRow { get; set; } = -1;
    #endregion "ContextMenu"

    #region "EnumsToList"
    public ObservableCollection<string> SourceTypeValues { get; set; } = new ObservableCollection<string>();

    /// <summary>
    /// The query helper takes its connection from the parent's KnowledgeGraphViewVM, not from the
    /// dataConnection argument. Events are hooked here, so each constructed page stays subscribed
    /// until Dispose or Closed, and parent must be non-null.
    /// </summary>
    public DetailsViewPageBase(KnowledgeGraphViewDetailsControlVM parent, CIMWorkspaceConnection dataConnection)
    {
      _parent = parent;
      _dataConnection = dataConnection;
      _queryHelper = new QueryHelper(this, parent.KnowledgeGraphViewVM.DataConnection);
      EventSubscription(true);
    }


    /// <summary>
    /// In the base page, initialization only resolves the edit permission.
    /// </summary>
    public virtual async Task InitAsync()
    {
      await UpdateUserCanEdit();
    }

    #region UserCanEdit
    private bool _userCanEdit;
    public bool UserCanEdit
    {
      get => _userCanEdit;
      private set
      {
        SetProperty(ref _userCanEdit, value, () => UserCanEdit);
      }
    }

    /// <summary>
    /// Runs the permission check on the QueuedTask thread using the serialized connection.
    /// OnPortalSignOnChanged repeats it.
    /// </summary>
    private async Task UpdateUserCanEdit()
    {
      UserCanEdit = await QueuedTask.Run(() => KnowledgeGraphModule.KGService_UserCanEdit(_dataConnection.ToXml()));
    }

    #endregion UserCanEdit

    private bool _loaded;
    public bool Loaded
    {
      get => _loaded;
      set
      {
        // Always raises a change notification, even for the same value.
        _loaded = value;
        NotifyPropertyChanged($"Loaded");
      }
    }

    public bool IsLoading
    {
      get => _isLoading;
      set
      {
        // The parent recomputes its loading state only when the value actually changes.
        if (SetProperty(ref _isLoading, value, () => IsLoading))
          _parent.UpdateIsLoading();
      }
    }

    public KnowledgeGraphViewDetailsControlVM Parent
    {
      get
      {
        return _parent;
      }
    }

    public virtual void OnQueryResultsColumns(int queryID, string[] colNames)
    {
    }

    public virtual bool IsEditing
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// True when either data or data-model edits are pending. The setter ignores values.
    /// </summary>
    public virtual bool HasEdits
    {
      get => HasDataEdits || HasDataModelEdits;
      set
      {
        // do nothing - consumable only.
      }
    }

    public virtual bool HasDataEdits
    {
      get => false;
      set
      {
        // do nothing - consumable only.
      }
    }

    public virtual bool HasDataModelEdits
    {
      get => false;
      set
      {
        // do nothing - consumable only.
      }
    }

    internal virtual void UpdateRelationshipTypeName(string value)
    {
    }
    internal virtual void UpdateEntityTypeName(string value)
    {
    }
    internal virtual void SearchEntities(string value)
    {
    }
    internal virtual void ClearEntitySearchResults()
    {
    }
    /// <summary>
    /// By default, edits can be applied exactly when the user has edit permission.
    /// </summary>
    internal virtual bool CanDoApplyEdits()
    {
      return UserCanEdit;
    }
    /// <summary>
    /// The default applies nothing and returns an empty string.
    /// </summary>
    internal virtual Task<string> DoApplyEdits()
    {
      // do nothing
      return Task.FromResult<string>(string.Empty);
    }
    internal virtual Task DoCancelEdits()
    {
      // do nothing
      return Task.CompletedTask;
    }

    internal virtual bool CanDoCancelEdits()
    {
      return true;
    }

    private ICommand _cancelEditsCommand;
    public ICommand CancelEditsCommand
    {
      get
      {
        if (_cancelEditsCommand == null)
        {
          // Always enabled, and it awaits the virtual DoCancelEdits.
          _cancelEditsCommand = new RelayCommand(
                    async () => { await DoCancelEdits(); },
                    CanDoCancelEdits,
                    true,
                    true);
        }
        return _cancelEditsCommand;
      }
    }

    /// <summary>
    /// The base page reports every name as reserved.
    /// </summary>
    public virtual Task<bool> IsReservedPropertyName(string newRelationshipTypeName)
    {
      return Task.FromResult(true);
    }
    #region Events;
    /// <summary>
    /// Set while events are hooked, so subscribe and unsubscribe each run at most once in a row.
    /// </summary>
    private bool _hookedEvents = false;
    /// <summary>
    /// Builds a flat row-major grid of IndexRelationships.Count rows by items.Count columns. A
    /// cell's index is i * items.Count + r. For example, with 2 index relationships and 3 items the
    /// grid has 6 cells, and cell (1, 2) is index 5. A cancellation request breaks both loops,
    /// leaving unvisited cells at 0.
    /// </summary>
    internal virtual List<int> GetComparisonGrid(object compareUniqueID)
    {
      List<AggregatedResultInstance> items = _aggregationHelper.TempTripletMap[compareUniqueID];

      var grid = new List<int>(new int[_aggregationHelper.IndexRelationships.Count * items.Count]);
      int i = 0;
      foreach (var rIndex in _aggregationHelper.IndexRelationships)
      {
        if (_aggregationHelper.bps.CancellationTokenSource.IsCancellationRequested)
          break;
        int r = 0;

        foreach (var thisInstance in items)
        {
          if (_aggregationHelper.bps.CancellationTokenSource.IsCancellationRequested)
            break;
          // _tempAggregatedInstances must hold at least as many entries as the grid, because it is
          // written at the same index.
          int index = i * items.Count + r;
          // The first matching rule wins. A different relationship type makes the cell
          // non-compatible with an empty triplet. Otherwise the rules test, in order: same target
          // entity and direction, same target entity, same direction and target type, same target
          // type, same direction. If none match, the cell is marked a different direction.
          if (rIndex.RelationshipTypeName != thisInstance.RelationshipTypeName)
          {
            grid[index] = (int)EComparison.Non_Compatible;
            _aggregationHelper._tempAggregatedInstances[index] = new(null, null, null);
          }
          else if (rIndex.ToEntity.ID.Equals(thisInstance.ToEntity.ID) && rIndex.RelationshipDirection == thisInstance.RelationshipDirection)
            grid[index] = (int)EComparison.Equal;

          else if (rIndex.ToEntity.ID.Equals(thisInstance.ToEntity.ID))
            grid[index] = (int)EComparison.SameRelatedEntity;

          else if (rIndex.RelationshipDirection == thisInstance.RelationshipDirection && rIndex.ToEntity.Type == thisInstance.ToEntity.Type)
            grid[index] = (int)EComparison.SameDirectionSameRelatedEntityType;

          else if (rIndex.ToEntity.Type == thisInstance.ToEntity.Type)
            grid[index] = (int)EComparison.SameRelatedEntityType;

          else if (rIndex.RelationshipDirection == thisInstance.RelationshipDirection)
            grid[index] = (int)EComparison.SameDirection;
          else
            grid[index] = (int)EComparison.DifferentDirection;

          // Every compatible cell records the compared instance's from-entity, relationship and
          // to-entity triplet.
          if (grid[index] != (int)EComparison.Non_Compatible)
            _aggregationHelper._tempAggregatedInstances[index] = new(thisInstance.FromEntity, thisInstance.RelationshipInstance, thisInstance.ToEntity);

          r++;
        }
        i++;
      }

      return grid;
    }

    /// <summary>
    /// Only stores the focus position; overrides can move real focus.
    /// </summary>
    public virtual void UpdateFocus(int? row, int? column)
    {
      CurrentFocusIndex = (row, column);
    }

    public virtual (int? RowIndex, int? ColumnIndex) CurrentFocusIndex { get; set; }

    /// <summary>
    /// Fixed values: all records are shown and drag selection is never active. The drag setter
    /// discards its input.
    /// </summary>
    public bool ShowAllRecords
    {
      get { return true; }
    }

    public bool IsDraggingSelection
    {
      get => false;
      set { }
    }

    private (int? RowIndex, int? ColumnIndex) _currentSelectionIndex = (null, null);
    public (int? RowIndex, int? ColumnIndex) CurrentSelectionIndex
    {
      get
      {
        return _currentSelectionIndex;
      }
      set
      {
        SetProperty(ref _currentSelectionIndex, value, () => CurrentSelectionIndex);
      }
    }

    private (int? RowIndex, int? ColumnIndex) _lastSelectionIndex = (null, null);
    public (int? RowIndex, int? ColumnIndex) LastSelectionIndex
    {
      get
      {
        return _lastSelectionIndex;
      }
      set
      {
        SetProperty(ref _lastSelectionIndex, value, () => LastSelectionIndex);
      }
    }

    public virtual void SelectAll()
    {
      //Dummy SelectAll
    }

    public virtual void SwitchSelection()
    {
      //Dummy SwitchSelection
    }

    public virtual void ClearSelection()
    {
      //Dummy ClearSelection
    }

    public virtual void UpdateSelection(List<object> selectedKeys, SelectionOperation selectionOperation)
    {
      //Dummy UpdateSelection
    }
    public virtual List<object> GetCurrentSelectedKeys()
    {
      //Dummy GetCurrentSelectedKeys
      return new List<object>();
    }

    /// <summary>
    /// Returns a new empty list on every read.
    /// </summary>
    public List<object> AllItems
    {
      get { return new List<object>(); }
    }

    public int CurrentRowIndex { get; set; }

    /// <summary>
    /// On row 0, the cursor moves left only when the column is not 0 and the cell's data context is
    /// a new instance; otherwise the ref outputs keep the caller's values. Column 0 of a later row
    /// wraps to lastColumn of the previous row.
    /// </summary>
    public virtual void MoveBackward(EditSafeDataGrid dataGrid, ref int newRow, ref int newColumn, int lastColumn, ref bool changeCursor, int currentCursorColumn, int currentCursorRow)
    {
      if (currentCursorRow == 0)
      {
        if (currentCursorColumn != 0)
        {
          var cell = Utilities.GetCell(dataGrid, currentCursorRow, currentCursorColumn);
          if (cell.DataContext is INewInstanceHelper c)
          {
            if (c.IsNewInstance)
            {
              newRow = currentCursorRow;
              newColumn = currentCursorColumn - 1;
              changeCursor = true;
              return;
            }
          }

        }
      }
      else if (currentCursorColumn == 0)
      {
        newRow = currentCursorRow - 1;
        newColumn = lastColumn;
        changeCursor = true;
        return;
      }
      else
      {
        // On an inner cell, a new instance steps one column left. An existing row jumps to
        // lastColumn of the previous row; for example, row 3, column 2 becomes row 2, lastColumn.
        var cell = Utilities.GetCell(dataGrid, currentCursorRow, currentCursorColumn);
        if (cell.DataContext is INewInstanceHelper c && c.IsNewInstance)
        {
          newRow = currentCursorRow;
          newColumn = currentCursorColumn - 1;
          changeCursor = true;
          return;
        }
        newRow = currentCursorRow - 1;
        newColumn = lastColumn;
        changeCursor = true;
      }
    }

    /// <summary>
    /// maxRow is Items.Count - 1. On the last row's last column nothing changes, so the ref outputs
    /// keep the caller's values.
    /// </summary>
    public virtual void MoveForward(EditSafeDataGrid dataGrid, ref int newRow, ref int newColumn, int lastColumn, ref bool changeCursor, int currentCursorColumn, int currentCursorRow)
    {

      int maxRow = dataGrid.Items.Count - 1;
      if (currentCursorRow == maxRow)
      {
        if (currentCursorColumn != lastColumn)
          MoveToNextEditableColumnInLastRow(dataGrid, lastColumn, currentCursorColumn, currentCursorRow, out newRow, out newColumn, out changeCursor);
        //    else do nothing - we are at the end
      }
      else
      {
        MoveToNextEditableColumn(dataGrid, lastColumn, currentCursorColumn, currentCursorRow, out newRow, out newColumn, out changeCursor);
      }
    }

    /// <summary>
    /// Both base movers report -1, -1 and false, so forward moves do nothing unless overridden.
    /// </summary>
    public virtual void MoveToNextEditableColumnInLastRow(EditSafeDataGrid dataGrid, int lastColumn, int currentCursorColumn, int currentCursorRow, out int newRow, out int newColumn, out bool changeCursor)
    {
      newRow = -1;
      newColumn = -1;
      changeCursor = false;
      //Do nothing
    }

    public virtual void MoveToNextEditableColumn(EditSafeDataGrid dataGrid, int lastColumn, int currentCursorColumn, int currentCursorRow, out int newRow, out int newColumn, out bool changeCursor)
    {
      newRow = -1;
      newColumn = -1;
      changeCursor = false;
    }

    /// <summary>
    /// Null means the base page offers no cell or row context menu.
    /// </summary>
    public virtual ContextMenu GetCellContextMenu()
    {
      return null;
    }

    public virtual ContextMenu GetRowContextMenu()
    {
      return null;
    }

    public virtual void UpdateContextMenuItemStates()
    {

    }

    public virtual void UpdateSelection()
    {
    }

    public object ContextMenuItem { get; set; }
    #endregion
    #endregion

    /// <summary>
    /// The subscribe and unsubscribe branches must stay mirrored. The module events are reached
    /// through the type, so they keep this page reachable until they are unsubscribed.
    /// </summary>
    private void EventSubscription(bool subscribe)
    {
      if (subscribe)
      {
        if (_hookedEvents)
          return;

        PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChanged);
        _parent.SelectedItemsInViewChanged += SelectedItemsInViewChangedEventHandler;
        _parent.PropertyChanged += ParentPropertyChanged;
        _parent.MaxSelectionLimitHit += MaxSelectionLimitHitEventHandler;
        KnowledgeGraphModule.DataModelUpdateEvent += KnowledgeGraphModule_DataModelUpdateEvent;
        KnowledgeGraphModule.DataUpdateEvent += KnowledgeGraphModule_DataUpdate;
        InvestigationEvent.Subscribe(OnInvestigationEvent);
        _parent.KnowledgeGraphViewVM.IsVisibleChanged += KnowledgeGraphViewVM_IsVisibleChanged;
        BackStageEvents.Subscribe(OnBackstageEventHandler);

        _hookedEvents = true;
      }
      else
      {
        if (!_hookedEvents)
          return;

        PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChanged);
        _parent.SelectedItemsInViewChanged -= SelectedItemsInViewChangedEventHandler;
        _parent.PropertyChanged -= ParentPropertyChanged;
        _parent.MaxSelectionLimitHit -= MaxSelectionLimitHitEventHandler;
        KnowledgeGraphModule.DataModelUpdateEvent -= KnowledgeGraphModule_DataModelUpdateEvent;
        KnowledgeGraphModule.DataUpdateEvent -= KnowledgeGraphModule_DataUpdate;
        InvestigationEvent.Unsubscribe(OnInvestigationEvent);
        _parent.KnowledgeGraphViewVM.IsVisibleChanged -= KnowledgeGraphViewVM_IsVisibleChanged;
        BackStageEvents.Unsubscribe(OnBackstageEventHandler);

        _hookedEvents = false;
      }
    }

    /// <summary>
    /// Runs only for options a derived page opts into; the base opts out. Pending edits are
    /// prompted with forced refresh before the page reacts.
    /// </summary>
    private async void OnBackstageEventHandler(BackStageEventArgs args)
    {
      if (ShouldPageReactToBackStageOption(args))
      {
        await PendingEditsPrompt(true);
        ReactToBackStageOptionChange(args);
      }
    }
    internal virtual void ReactToBackStageOptionChange(BackStageEventArgs args)
    {
    }
    internal virtual bool ShouldPageReactToBackStageOption(BackStageEventArgs args)
    {
      return false;
    }

    internal virtual void KnowledgeGraphViewVM_IsVisibleChanged(object sender, IsVisibleChangedArgs e)
    {
    }
    internal virtual void ParentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {

    }

    /// <summary>
    /// Ignores events for other investigations. SetDataSource needs a list of at least two values
    /// whose first is a CIMWorkspaceConnection. ForcedRefresh re-reads the connection from the
    /// investigation path, and ShowDomainsUpdated applies only to this view instance.
    /// </summary>
    private async Task OnInvestigationEvent(InvestigationEventArgs arg)
    {
      if (!Parent.KnowledgeGraphViewVM.InvestigationCimPath.Equals(arg.InvestigationPath))
        return;

      switch (arg.InvestigationEventAction)
      {
        case InvestigationEventAction.SetDataSource:
          if (arg.EventValue is List<object> args && args.Count >= 2)
          {
            if (args[0] is CIMWorkspaceConnection cimwsc)
            {
              UpdateDataConnection(cimwsc);
            }
          }
          break;
        case InvestigationEventAction.ForcedRefresh:
          UpdateDataConnection(await Utilities.DataConnectionHelper.GetDataConnectionFromInvestigationCimPath(_parent.KnowledgeGraphViewVM.InvestigationCimPath));
          break;
        case InvestigationEventAction.PropertyInfosUpdated:
          InvestigationEventAction_PropertyInfosUpdated(arg);
          break;
        case InvestigationEventAction.ShowDomainsUpdated:
          if (arg.EventValue is ShowDomainsUpdatedEventValueDataHolder sduevdh && sduevdh.AssociatedInvestigationView.InstanceID == _parent.KnowledgeGraphViewVM.InstanceID)
            await InvestigationEventAction_ShowDomainsUpdatedAsync(sduevdh);
          break;
        default:
          break;
      }
    }

    internal virtual Task InvestigationEventAction_ShowDomainsUpdatedAsync(ShowDomainsUpdatedEventValueDataHolder sduevdh)
    {
      return Task.FromResult(0);
    }

    internal virtual void InvestigationEventAction_PropertyInfosUpdated(InvestigationEventArgs args)
    {
    }

    /// <summary>
    /// Cancels queries on the old connection before swapping the page and helper connections, so no
    /// query keeps running against the replaced connection.
    /// </summary>
    internal virtual void UpdateDataConnection(CIMWorkspaceConnection cimwsc)
    {
      _queryHelper.CancelAllQueries();
      _dataConnection = cimwsc;
      _queryHelper.DataConnection = cimwsc;
    }

    /// <summary>
    /// A null connection is treated as an update for every view; otherwise the connection strings
    /// must match. The prompt is skipped while edits are being applied.
    /// </summary>
    internal virtual async void KnowledgeGraphModule_DataUpdate(object sender, DataUpdateEventArgs e)
    {
      if (e.DataConnection is null || e.DataConnection.WorkspaceConnectionString.Equals(_parent.KnowledgeGraphViewVM.DataConnection.WorkspaceConnectionString))
      {
        if (!_isApplyInProgress)
          await PendingEditsPrompt();
      }
    }

    /// <summary>
    /// Only updates to this view's connection string trigger the refresh hook, which does nothing
    /// in the base page.
    /// </summary>
    internal virtual void KnowledgeGraphModule_DataModelUpdateEvent(object sender, CIMWorkspaceConnection e)
    {
      if (e.WorkspaceConnectionString != _parent.KnowledgeGraphViewVM.DataConnection.WorkspaceConnectionString)
        return;

      RefreshIfVisible();
    }

    internal virtual void RefreshIfVisible()
    {
      //do nothing
    }

    internal bool _refreshOnVisible;
    internal bool _pendingEditsPrompt_inProgress = false;

    /// <summary>
    /// Off the UI thread, it re-posts itself through the dispatcher. The double await unwraps the
    /// dispatcher operation and then the inner Task&lt;bool&gt;. On the UI thread, the in-progress
    /// flag makes an overlapping call return true without prompting. The finally block clears the
    /// flag even when the handler throws. The handler's result is discarded, so the method always
    /// returns true.
    /// </summary>
    internal virtual async Task<bool> PendingEditsPrompt(bool forcedRefresh = false)
    {
      if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
      {
        return await await System.Windows.Application.Current.Dispatcher.InvokeAsync(() => PendingEditsPrompt(forcedRefresh));
      }

      if (!_pendingEditsPrompt_inProgress)
      {
        _pendingEditsPrompt_inProgress = true;
        try
        {
          await PendingEditsPrompt_Handler(forcedRefresh);
        }
        finally
        {
          _pendingEditsPrompt_inProgress = false;
        }
      }

      return true;
    }

    /// <summary>
    /// Default handler with nothing to prompt about.
    /// </summary>
    internal virtual Task<bool> PendingEditsPrompt_Handler(bool arg = false)
    {
      return Task.FromResult(true);
    }

    #region Properties
    #region New Item Manipulation
    private object _newItem;
    public object NewItem
    {
      get => _newItem;
      set
      {
        SetProperty(ref _newItem, value, () => NewItem);
      }
    }

    private string _documentEntityTypeName;
    public string DocumentEntityTypeName
    {
      get => _documentEntityTypeName;
      set
      {
        SetProperty(ref _documentEntityTypeName, value, () => DocumentEntityTypeName);
      }
    }
    private string _provenancePropertyName_SourceType;
    public string ProvenancePropertyName_SourceType
    {
      get => _provenancePropertyName_SourceType;
      set
      {
        SetProperty(ref _provenancePropertyName_SourceType, value, () => ProvenancePropertyName_SourceType);
      }
    }
    #endregion New Item Manipulation

    /// <summary>
    /// Sign-in changes can change edit permission, so it is re-queried.
    /// </summary>
    private async void OnPortalSignOnChanged(PortalSignOnChangedEventArgs obj)
    {
      await UpdateUserCanEdit();
    }

    public KnowledgeGraphViewDetailsControlVM KnowledgeGraphViewDetailsControlVM => Parent;
    #endregion Properties
  }
}
