/*
 * View model for one knowledge graph investigation pane, tying together the table of contents
 * (TOC), the result list, the details panel, the search panel and the saved query list.
 * Construction reads the investigation path and names from the view's properties, subscribes to
 * project and investigation events and marks the pane as internally loading. InitializeAsync then
 * resolves the data connection, loads the graph model, builds the child view models in a fixed
 * order, restores the splitter layout and publishes a ready event. The search/query mode handlers,
 * saved query callbacks and nested suspend counters work together so that programmatic query
 * updates are not recorded as user edits and the TOC selection stays matched with the query last
 * executed. Closing prompts for pending edits and unsaved queries, saves the splitter layout to
 * user settings and unsubscribes from events.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.KnowledgeGraph;
using ESRI.ArcGIS.ItemIndex;
using SortDescription = System.ComponentModel.SortDescription;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class KnowledgeGraphViewVM : ViewStatePane, IContentsProvider, IAddNewEntityViewModel, IKnowledgeGraphViewVM, ISavedQueryManagerHelper, IKnowledgeGraphInvestigationPane
  {
    #region private members

    /// <summary>
    /// Help topic identifier handed to FrameworkApplication.ShowHelpTopic by ShowQueryHelpCommand.
    /// </summary>
    private const string QueryHelpId = "120004031";
    private readonly object __originalListLock = new object();
    private const string SingleLineQueryTermBindingPath = "SearchPanelManager.SingleLineQueryTerm";
    /// <summary>
    /// Default splitter positions and orientations applied by ResetLayout; only the main splitter
    /// percentage is also used by InitializeLayout, and only once the pane has already initialized.
    /// </summary>
    private const double DefaultMainSplitterPercentage = 0.4;
    private const bool DefaultMainSplitterHorizontalLayout = true;
    private const double DefaultQueryWindowSplitterPercentage = 0.7;
    private const bool DefaultQueryWindowSplitterHorizontalLayout = false;
    private const double DefaultResultSplitterPercentage = 0.5;
    private const bool DefaultResultSplitterHorizontalLayout = false;

    /// <summary>
    /// Created lazily by the Contents getter and reused after that.
    /// </summary>
    private Contents _contents;
    /// <summary>
    /// Static reference to the most recently constructed pane, returned by Current and used as the
    /// last fallback by the static name and path lookups.
    /// </summary>
    private static KnowledgeGraphViewVM _this;
    /// <summary>
    /// TOC nodes that RefreshListView passes to GraphContent.RefreshAsync as the current selection.
    /// </summary>
    private List<KnowledgeGraphTreeBaseViewModel> _selectedItemInTOC = new List<KnowledgeGraphTreeBaseViewModel>();
    private List<QueryResultValue_SelectableObject> _selectedItemsInView = new List<QueryResultValue_SelectableObject>();
    /// <summary>
    /// Entity type names shown through CollectionView; it is written from background tasks, so
    /// every change must hold __originalListLock.
    /// </summary>
    private BulkObservableCollection<string> _originalList;
    private ICommand _addNewEntityCommand;
    private ICommand _addNewRelationshipTypeCommand;
    private ICommand _selectionCommand;
    private string _errorMessage = String.Empty;
    private string _infoPanelMessage = String.Empty;
    private ICommand _showAllDisplayColumnsCommand;
    private ICommand _manageDisplayColumnsCommand;
    private ICommand _showQueryHelpCommand;
    private ICommand _resetViewLayoutCommand;
    private string _searchText;
    private ICommand _createNewItemCmd;
    private string _selectedAdditionItem;
    private bool _isLoading;
    private bool _internalIsLoading;
    private bool _isInitialized;
    private KnowledgeGraphModel _model;
    private KnowledgeGraphListViewModel _graphContent;
    private KnowledgeGraphViewDetailsControlVM _detailsContent;
    private bool _showAllDisplayColumns;
    private bool _showInfoPanel;
    private bool _showInfoPanelProgress;
    private bool _showSearchInfo;
    private bool _showSearchInfoSetting = true;
    /// <summary>
    /// Passed on to GraphContent.InitAsync to choose whether the TOC query runs when the pane first
    /// loads.
    /// </summary>
    private RunTOCQueryOnInitialization _runTOCQueryOnInitialization;
    private GridLength _queryWindowAreaSize = GridLength.Auto;
    private GridLength _resultAreaSize = new GridLength(1, GridUnitType.Star);
    /// <summary>
    /// Each splitter keeps a live percentage and a "last" percentage; the last value holds the size
    /// to restore when a collapsed area (live value 0) is opened again.
    /// </summary>
    private double _mainSplitterPercentage;
    private double _lastMainSplitterPercentage;
    private bool _isMainSplitterInHorizontalMode = true;
    private double _queryWindowSplitterPercentage;
    private double _lastQueryWindowSplitterPercentage;
    private bool _isQueryWindowSplitterInHorizontalMode;
    private double _resultSplitterPercentage;
    private double _lastResultSplitterPercentage;
    private bool _isResultSplitterInHorizontalMode;

    private string _focusedProperty = String.Empty;
    private bool _isSearchContextEnabled = true;
    private bool _isSearchModeSelected = true;
    private bool _isQueryModeSelected;
    private bool _userCanEdit;
    /// <summary>
    /// Guards EventSubscription so that subscribing twice or unsubscribing twice does nothing.
    /// </summary>
    private bool _hookedEvents;
    /// <summary>
    /// Query definition from the most recent execute request for this pane; it is cleared when a
    /// plain search runs and compared against the selected saved query by
    /// EnsureTOCSelectionReflectsSavedQuery.
    /// </summary>
    private CIMKnowledgeGraphQueryDefinition _mostRecentExecutedQueryDef;

    /// <summary>
    /// Set while the search mode moves into or out of Query mode; SavedQuerySelectionChanged reads
    /// these flags to handle selection changes raised during that switch.
    /// </summary>
    private bool _enteringQueryMode;
    private bool _leavingQueryMode;

    private CIMWorkspaceConnection _dataConnection;
    private string _graphName;
    private string _newEntityTypeName;
    private string _busyLabel;
    private bool _isKgvBusy;
    private ICommand _busyCancelCommand;
    /// <summary>
    /// Progressor source of the running busy operation; ClearKgvBusy cancels and disposes it.
    /// </summary>
    private BackgroundProgressorSource bps;
    private SearchPanelManager _searchPanelManager;


    //suspend guards, use Interlocked.Read for thread protections

    //suspend QueryChanged events
    private long _suspendQueryChangedEvent = 0;
    /// <summary>
    /// These counters follow the same rule as _suspendQueryChangedEvent: the matching property
    /// increments on true and decrements on false, and the guard is active while the count is above
    /// zero.
    /// </summary>
    private long _suspendSearchModeChangedEvent = 0;
    private long _suspendTOCSelectionChanges = 0;
    
    //for save query control
    private SavedQueryManager _savedQueryManager;
    /// <summary>
    /// True when more than one TOC item is selected and at least one of them is a saved query;
    /// recomputed by UpdateMultipleItemsIncludingQuerySelected.
    /// </summary>
    private bool _multipleItemsIncludingQuerySelected;
    private bool _isProvenanceSupported;

    public Dictionary<string, List<CIMKnowledgeGraphTypePropertyInfo>> PropertyInfos { get; set; } = new Dictionary<string, List<CIMKnowledgeGraphTypePropertyInfo>>();

    public SaveEditsMessageControlManager SaveEditsControlMgr { get; } = new SaveEditsMessageControlManager();


    // view block status determined by signed-in states and server CHN compatibility
    private bool _canAccessAssociatedPortal = true;
    private bool _serverIncompatible;

    private KnowledgeGraphInvestigationViewInternal _investigationViewInternal;
    private bool _showDomainCodeDescription = true;

    private bool _isVisible;
    #endregion private members

    /// <summary>
    /// Default constructor form, which always runs the TOC query when the pane initializes.
    /// </summary>
    public KnowledgeGraphViewVM(CIMView cimView) : this(cimView, RunTOCQueryOnInitialization.Yes) { }

    /// <summary>
    /// Sets up only what can be done without the data connection; any work that needs the service
    /// is left to InitializeAsync.
    /// </summary>
    public KnowledgeGraphViewVM(CIMView cimView, RunTOCQueryOnInitialization runTOCQueryOnInitialization) : base(cimView)
    {
      // Every new pane replaces the static Current reference, so Current refers to the latest pane
      // constructed, not to the active one.
      _this = this;
      _runTOCQueryOnInitialization = runTOCQueryOnInitialization;
      // use a collection that can have objects added / removed from multiple threads
      //
      _originalList = new BulkObservableCollection<string>();
      // Lets WPF bindings and background threads share the collection; RefreshEntityTypesAsync
      // takes the same lock object while it replaces the contents.
      BindingOperations.EnableCollectionSynchronization(_originalList, __originalListLock);

      // Setup filtering and sorting
      //
      CollectionView = CollectionViewSource.GetDefaultView(_originalList);
      // CustomFilter reads SearchText, and the SearchText setter calls CollectionView.Refresh, so
      // typing re-filters the type list.
      CollectionView.Filter = CustomFilter;
      // A SortDescription with no property name sorts the strings by their own values.
      CollectionView.SortDescriptions.Add(new SortDescription());

      // retrieve the grid path from the viewable object path
      var gcv = cimView as CIMGenericView;
      // These view properties are written by UpdateViewProperties; a view built by
      // CreateCIMKnowledgeGraphView always carries all three keys.
      InvestigationCimPath = gcv.ViewProperties["InvestigationURI"] as string;
      InvestigationName = gcv.ViewProperties["InvestigationName"] as string;
      GraphName = gcv.ViewProperties["Caption"] as string;
      Caption = InvestigationName;
      GroupID = InvestigationCimPath;

      TocContent = new TOCControlViewModel(this);

      //setting the root, incase of the html map, the root will be added when its created.
      Root = new KnowledgeGraphTreeBaseViewModel(null, null, null, true)
      {
        DisplayName = this.Caption
      };

      SearchText = String.Empty;

      // Keeps IsLoading false and blocks RefreshMainContentLayout until InitializeAsync clears the
      // flag.
      InternalIsLoading = true;

      SaveEditsControlMgr.ExplanatoryMessage = Properties.Resources.SaveEditsExplanatoryMessage;
      // The save edits message stays hidden until it is shown on purpose.
      SaveEditsControlMgr.VisibleIfNecessary = false;

      // Subscription happens here so the pane receives project and investigation events before
      // initialization finishes; OnClosed and the finalizer undo it.
      EventSubscription(true);
    }
    /// <summary>
    /// Rebuilds PropertyInfos from scratch: it asks the service for every type name in this
    /// investigation and looks up the cached type info for each one, keeping a copy of the property
    /// list for types whose info has entries. A null or empty type list leaves the dictionary
    /// empty.
    /// </summary>
    private void PopulatePropertyInfos()
    {
      this.PropertyInfos = new Dictionary<string, List<CIMKnowledgeGraphTypePropertyInfo>>();

      var invName = InvestigationCimPath;
      var types = KnowledgeGraphModule.KGService_GetAllTypeInfoNames(ArcGIS.Desktop.Core.Project.Current.ID, invName);
      if (types != null && types.Any())
      {
        foreach (var typeName in types)
        {
          Utilities.GetTypeInfo(invName, typeName, out var found, out var invTypeInfo);
          if (!found)
          {
            if (!(invTypeInfo == null || !(invTypeInfo.PropertyInfos?.Any() ?? false)))
            {
              this.PropertyInfos[typeName] = invTypeInfo.PropertyInfos.ToList();
            }
          }
        }
      }
    }
    /// <summary>
    /// Writes the cached property infos back for the one type whose key equals typeName, using an
    /// ordinal, case-sensitive match. The work runs on the queued task, and the caller can await
    /// the returned task. The last argument is true here, while OnProjectSaving passes false.
    /// </summary>
    public Task SavePropertyInfosAsync(string typeName)
    {
      var task = QueuedTask.Run(() =>
      {
        var invName = InvestigationCimPath;
        foreach (var kvp in this.PropertyInfos)
        {
          if (string.Equals(typeName, kvp.Key))
          {
            Utilities.GetTypeInfo(invName, kvp.Key, out var found, out var invTypeInfo);
            Utilities.UpdateOrCreatePropertyInfo(InvestigationCimPath, kvp.Key, kvp.Value, found, invTypeInfo, true);
          }
        }
      });
      return task;
    }

    /// <summary>
    /// When the project saves, writes back every cached property info list on the queued task.
    /// Types that have no cached type info are skipped.
    /// </summary>
    private async Task OnProjectSaving(ProjectEventArgs args)
    {
      await QueuedTask.Run(() =>
      {
        var invName = InvestigationCimPath;
        foreach (var kvp in this.PropertyInfos)
        {
          var hasCachedTypeInfo = false; ;
          CIMKnowledgeGraphInvestigationTypeInfo? cachedTypeInfo = null;
          Utilities.GetTypeInfo(invName, kvp.Key, out hasCachedTypeInfo, out cachedTypeInfo);
          if (cachedTypeInfo == null)
          {
            continue;
          }

          Utilities.UpdateOrCreatePropertyInfo(InvestigationCimPath, kvp.Key, kvp.Value, hasCachedTypeInfo, cachedTypeInfo, false);
        }
      });
    }

    public bool UserCanEdit
    {
      get => _userCanEdit;
      private set => SetProperty(ref _userCanEdit, value);
    }

    /// <summary>
    /// Asks the service, through the connection serialized to XML, whether the current user can
    /// edit. Every edit command's CanExecute reads the result.
    /// </summary>
    private async Task UpdateUserCanEdit()
    {
      UserCanEdit = await QueuedTask.Run<bool>(() =>
      {
        var dataconnectionxml = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(_dataConnection);
        return KnowledgeGraphModule.KGService_UserCanEdit(dataconnectionxml);
      });
    }

    /// <summary>
    /// On activation, the idle state and the selection, delete and TOC states are re-armed, because
    /// the ribbon reads state from whichever pane is active. The service check then updates the
    /// broken flag on the TOC. On deactivation only the server compatible state is turned on again.
    /// </summary>
    protected async override void OnActivate(bool isActive)
    {
      if (isActive)
      {
        // Rearm UI buttons, states
        //

        // To prevent commands available on the ribbon from being usable accidentally when the pane is still initializing (partially/ not fully loaded)
        // we check if the view is busy and disable/ enable state based on value 
        if (IsLoading)
          FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(KnowledgeGraphConstants.IvIsIdleState);
        else
          FrameworkApplication.Panes?.ActivePane?.State?.Activate(KnowledgeGraphConstants.IvIsIdleState);

        await UpdateStates();

        KnowledgeGraphModule.UpdateCanRenameInvestigationTOC(this);

        GraphContent?.UpdateCanDeleteInstance();
        await GraphContent?.QueryResultsMgr?.UpdateSelectionStates();

        //re-arm the clear selection check
        GraphContent?.UpdateClearSelectionStates();
        GraphContent?.UpdateSelectionContainsNoProvenanceRecordsState();
        GraphContent?.UpdateSelectionContainsOnlyProvenanceSourceRowsState();

        TocContent?.UpdateTOCStates();

        if (this.TocContent != null)
        {
          // A null data model from the connection marks the service as broken in the TOC.
          this.TocContent.IsServiceBroken = await QueuedTask.Run(() => DataModelHelper.GetDataModel(this.DataConnection) == null);
        }
      }
      else
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.ServerCompatibleState);
      }

      base.OnActivate(isActive);
    }

    /// <summary>
    /// Cancels the project close if the user cancels either the pending edits prompt or the saved
    /// query prompt.
    /// </summary>
    private async Task OnProjectClosing(ProjectClosingEventArgs arg)
    {
      arg.Cancel = await this.DoPendingChangesPromptsWithCancel();
    }


    /// <summary>
    /// Closing order: a cancel that is already set is kept; a busy pane refuses to close; otherwise
    /// the user is prompted. Only when nothing cancels are the child view models told that the pane
    /// is closing.
    /// </summary>
    protected async override void OnClosing(ArcGIS.Desktop.Framework.Events.CancelRoutedEventArgs e)
    {
      if (e.Cancel)
        return;

      if (IsKgvBusy)
        e.Cancel = true;

      if (!e.Cancel)
        e.Cancel = await this.DoPendingChangesPromptsWithCancel();

      // When this branch is skipped, SaveLayout below still runs, so the splitter positions are
      // written to settings even when the close is cancelled.
      if (!e.Cancel)
      {
        DetailsContent?.Closing();
        this.SearchPanelManager?.Closing();
        GraphContent?.Closing();
      }

      //Try storing customized layout
      SaveLayout();
      base.OnClosing(e);
    }

    /// <summary>
    /// Tears down child view models and then unsubscribes events.
    /// </summary>
    protected override void OnClosed()
    {
      DetailsContent?.Closed();
      this.SearchPanelManager?.Closed();
      GraphContent?.Closed();
      // TocContent is cleared before the old instance is disposed, so code that reads the property
      // during disposal sees null.
      var tempContents = TocContent;
      TocContent = null;
      tempContents?.Dispose();
      EventSubscription(false);

      base.OnClosed();
    }

    /// <summary>
    /// Returns true when closing should be cancelled. A busy pane always cancels. Otherwise the
    /// details panel prompts first, and the saved query prompt is shown only when that prompt did
    /// not cancel. Only the Cancel outcome of the saved query prompt cancels; a null result does
    /// not.
    /// </summary>
    private async Task<bool> DoPendingChangesPromptsWithCancel()
    {
      if (IsKgvBusy)
        return true;
      bool cancel = false;
      if (DetailsContent != null)
        cancel = await DetailsContent.PendingChangesPrompt(true);
      if (!cancel)
      {
        var sqm = this.SavedQueryManager;
        if (sqm != null)
        {
          var result = await sqm.DoSaveQueryCommandWithCancel();
          cancel = (SavedQueryManager.SaveQueryOutcome.Cancel == result?.SaveQueryOutcome);
        }
      }
      return cancel;
    }

    /// <summary>
    /// Unsubscribes if the pane was never closed; the _hookedEvents flag makes this do nothing
    /// after OnClosed has already run.
    /// </summary>
    ~KnowledgeGraphViewVM()
    {
      EventSubscription(false);
    }

    /// <summary>
    /// Subscribes to or unsubscribes from every project, portal, module and saved query event as a
    /// single set. Both branches must list the same events, or a handler would stay attached after
    /// close.
    /// </summary>
    private void EventSubscription(bool subscribe)
    {
      // If the code is being called from the Constructor you don't want to subscribe twice
      // as the value will be false when hooking for the first time
      // So we check before we walk down the ladder of subscribe / unsubscribe scheme

      if (subscribe)
      {
        if (_hookedEvents)
          return;

        ProjectItemsChangedEvent.Subscribe(OnProjectChanged, false);
        ProjectClosingEvent.Subscribe(OnProjectClosing);
        ProjectSavingEvent.Subscribe(OnProjectSaving);
        //register with the module to get notifications
        InvestigationEvent.Subscribe(OnInvestigationEvent);

        //Subscribe to get data updated events
        KnowledgeGraphModule.DataModelUpdateEvent += KnowledgeGraphModule_DataModelUpdateEvent;

        // to enable view content when signed-in
        ArcGIS.Desktop.Core.Events.PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChanged);

        OpenSearchRequestedEvent.Subscribe(OpenSearchRequested);

        // saved query manager events
        SPM_QueryDefinitionResettingEvent.Subscribe(OnSPM_QueryDefinitionResetting);
        SPM_QueryDefinitionResetEvent.Subscribe(OnSPM_QueryDefinitionReset);
        SPM_QueryDefinitionChangedEvent.Subscribe(OnSPM_QueryDefinitionChanged);
        SPM_SearchModeChangingEvent.Subscribe(OnSPM_SearchModeChangingEvent);
        SPM_SearchModeChangedEvent.Subscribe(OnSPM_SearchModeChangedEvent);
        InvestigationExecuteQueryRequest.Subscribe(OnInvestigationExecuteQueryRequest);
        InvestigationExecuteSearchRequest.Subscribe(OnInvestigationExecuteSearchRequest);
        _hookedEvents = true;
      }
      else
      {
        // if the code comes from not subscribing, then we have already unsubscribed, so dont go down the ladder
        // of unsubscribe again
        if (!_hookedEvents)
          return;

        ProjectItemsChangedEvent.Unsubscribe(OnProjectChanged);
        ProjectClosingEvent.Unsubscribe(OnProjectClosing);
        ProjectSavingEvent.Unsubscribe(OnProjectSaving);
        InvestigationEvent.Unsubscribe(OnInvestigationEvent);

        KnowledgeGraphModule.DataModelUpdateEvent -= KnowledgeGraphModule_DataModelUpdateEvent;

        ArcGIS.Desktop.Core.Events.PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChanged);

        OpenSearchRequestedEvent.Unsubscribe(OpenSearchRequested);

        // saved query manager events
        SPM_QueryDefinitionResettingEvent.Unsubscribe(OnSPM_QueryDefinitionResetting);
        SPM_QueryDefinitionResetEvent.Unsubscribe(OnSPM_QueryDefinitionReset);
        SPM_QueryDefinitionChangedEvent.Unsubscribe(OnSPM_QueryDefinitionChanged);
        SPM_SearchModeChangingEvent.Unsubscribe(OnSPM_SearchModeChangingEvent);
        SPM_SearchModeChangedEvent.Unsubscribe(OnSPM_SearchModeChangedEvent);
        InvestigationExecuteQueryRequest.Unsubscribe(OnInvestigationExecuteQueryRequest);
        InvestigationExecuteSearchRequest.Unsubscribe(OnInvestigationExecuteSearchRequest);

        _hookedEvents = false;
      }
    }

    /// <summary>
    /// Events go to every pane, so each handler first ignores requests aimed at another
    /// investigation.
    /// </summary>
    private void OnInvestigationExecuteSearchRequest(InvestigationExecuteSearchRequestArgs obj)
    {
      if (obj?.Investigation != this) return;
      _mostRecentExecutedQueryDef = null;
    }

    /// <summary>
    /// Records the query just executed so the TOC selection can be matched against it.
    /// </summary>
    private void OnInvestigationExecuteQueryRequest(InvestigationExecuteQueryRequestArgs obj)
    {
      if (obj?.Investigation != this) return;
      _mostRecentExecutedQueryDef = obj?.QueryDef;

      // An execute that came from choosing a saved query already has its TOC selection set by the
      // saved query callbacks, so realigning here is skipped.
      if (ExecuteQuerySource.SavedQuerySelection == obj?.ExecuteQuerySource)
      {
        return;
      }

      // query execute was triggered by the user,
      // ensure the tree selection and existence of saved query is aligned with this execute
      EnsureTOCSelectionReflectsSavedQuery();
    }

    /// <summary>
    /// Reacts to the search mode switch before it happens. Entering Query mode selects a new query;
    /// leaving Query mode saves pending query edits and clears the edit flag; reselecting Query
    /// mode saves and then starts a new query.
    /// </summary>
    private async Task OnSPM_SearchModeChangingEvent(SPM_SearchModeChangeEventArgs obj)
    {
      if (SuspendSearchModeChangedEvent)
        return;

      if (obj?.PaneSource != this)
      {
        return;
      }

      // Each of the three cases sets one of the mode flags that SavedQuerySelectionChanged checks
      // while the saved query selection changes.
      if (InvestigationSearchMode.Query != obj.FromMode && InvestigationSearchMode.Query == obj.ToMode)
      {
        _enteringQueryMode = true;
        this.SavedQueryManager.SetQuerySelectionToNewQuery();
      }
      else if (InvestigationSearchMode.Query == obj.FromMode && InvestigationSearchMode.Query != obj.ToMode)
      {
        // This suspend is released by OnSPM_SearchModeChangedEvent when the same transition
        // completes, so the two events must arrive in pairs.
        SuspendQueryChangedEvent = true;
        _leavingQueryMode = true;

        // save and clear
        await this.SavedQueryManager.DoSaveQueryCommand(null);

        // Cleared after saving so that leaving Query mode does not leave a pending edit mark on
        // the saved query.
        this.SavedQueryManager.SelectedQueryHasEdit = false;
      }
      else if (obj.ToMode == obj.FromMode && obj.ToMode == InvestigationSearchMode.Query)
      {
        // Entering query mode w.r.t save queries
        _enteringQueryMode = true;

        // this can happen when user returns from
        // a different KG investigation and the query mode was still selected
        await this.SavedQueryManager.DoSaveQueryCommand(null);

        // Runs after the save so that the new query selection does not replace a query the user
        // still had to save.
        this.SavedQueryManager.SetQuerySelectionToNewQuery();
      }

    }

    /// <summary>
    /// Completes the leave-Query-mode transition begun in the changing handler by releasing that
    /// handler's query change suspend and clearing _leavingQueryMode.
    /// </summary>
    private void OnSPM_SearchModeChangedEvent(SPM_SearchModeChangeEventArgs obj)
    {
      if (SuspendSearchModeChangedEvent)
        return;

      if (obj?.PaneSource != this)
      {
        return;
      }

      // Only the transition out of Query mode holds a suspend, so only that case releases one; the
      // _enteringQueryMode flag is not reset here.
      if (InvestigationSearchMode.Query == obj.FromMode && InvestigationSearchMode.Query != obj.ToMode)
      {
        SuspendQueryChangedEvent = false;
        _leavingQueryMode = false;
      }
    }

    /// <summary>
    /// Any change to the query definition that is not suspended is counted as a user edit of the
    /// selected saved query.
    /// </summary>
    private void OnSPM_QueryDefinitionChanged(SPM_QueryDefinitionEventArgs obj)
    {
      if (obj?.PaneSource != this)
      {
        return;
      }
      if (SuspendQueryChangedEvent)
        return;

      this.SavedQueryManager.SelectedQueryHasEdit = true;
    }

    /// <summary>
    /// Reset and resetting form a pair: resetting increments the suspend count and reset decrements
    /// it, so the changes made during a programmatic reset are not counted as edits.
    /// </summary>
    private void OnSPM_QueryDefinitionReset(SPM_QueryDefinitionEventArgs obj)
    {
      if (obj?.PaneSource != this)
      {
        return;
      }
      SuspendQueryChangedEvent = false;
    }

    private void OnSPM_QueryDefinitionResetting(SPM_QueryDefinitionEventArgs obj)
    {
      if (obj?.PaneSource != this)
      {
        return;
      }
      SuspendQueryChangedEvent = true;
    }

    private void OpenSearchRequested(EventArgs eventArgs)
    {
      HandleShowSearchRequest();
    }

    /// <summary>
    /// When the portal sign-on changes for a portal that hosts this knowledge graph service, the
    /// pane rechecks its access and server states. Any exception is swallowed, because an async
    /// void handler has no caller to report to.
    /// </summary>
    private async void OnPortalSignOnChanged(ArcGIS.Desktop.Core.Events.PortalSignOnChangedEventArgs obj)
    {
      try
      {
        if(await Utilities.IsConnectedToPortalWithKGS(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(DataConnection), obj?.Portal?.PortalUri))
        {
          // The 300 ms delay runs before UpdateStates calls the service.
          await Task.Delay(300); // deliberate wait here for the sign in to completed and service URL be more fully functional
          await UpdateStates();
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Checks access to the associated portal and sets the framework state to match. A null answer
    /// counts as no access. Only with access are the document properties, server compatibility,
    /// managed flag and provenance support refreshed; errors from the last three are ignored.
    /// </summary>
    private async Task UpdateStates()
    {
      var dataconnectionxml = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(DataConnection);
      // The serialized connection is captured once and reused by the queued work below.
      CanAccessAssociatedPortal = await QueuedTask.Run(() => Utilities.IsConnectedToAssociatedPortal(dataconnectionxml)) ?? false;

      if (CanAccessAssociatedPortal)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
        await this.DetailsContent?.RefreshDocumentProperties();
        await UpdateServerIncompatible();

        // an attempt to update cached kgs isArcGisManaged properties incase it changed on server since last access
        // delayed in a queus task to give time for the editing service to complete initalizing its URL connnection
        //
        await QueuedTask.Run(async () =>
        {
          try
          {
            KnowledgeGraphModule.UpdateIsArcGisManaged(DataConnection);
            IsProvenanceSupported = KnowledgeGraphModule.KGService_GetSupportsProvenance_IgnoreExceptions(dataconnectionxml);
            await this.DetailsContent?.RefreshProvenanceProperties();
          }
          catch { }
        });
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
      }
    }

    /// <summary>
    /// Handles investigation events addressed to this investigation's path; an event for another
    /// path returns at once.
    /// </summary>
    private async Task OnInvestigationEvent(InvestigationEventArgs arg)
    {
      if (!InvestigationCimPath.Equals(arg.InvestigationPath))
        return;

      switch (arg.InvestigationEventAction)
      {
        case InvestigationEventAction.Rename:
          this.InvestigationName = (string)arg.EventValue;
          Caption = this.InvestigationName;
          break;

        case InvestigationEventAction.SetDataSource:
          // renamed graph service can be reflected using this
          //
          var cimValues = arg.EventValue as List<object>;
          // SetDataSource expects a list whose first item is a CIMWorkspaceConnection and whose
          // second item is the graph name; any other shape stops the case and changes nothing.
          if (cimValues == null || cimValues.Count < 2)
            break;
          object val = cimValues[0];
          var cimwsc = val as CIMWorkspaceConnection;
          if (cimwsc == null)
            break;
          val = cimValues[1];
          var graphName = val as string;
          if (graphName == null)
            break;

          // After the connection changes, the edit rights, portal states and domains are reloaded,
          // and then a relay event is published so other listeners update after this pane has done
          // so.
          DataConnection = cimwsc;
          GraphName = graphName;
          await UpdateUserCanEdit();
          await UpdateStates();
          await QueryResultsManager.PopulateDomains();
          // Published so the entity details control ui can be updated to show internl domains (which means additional query trips to the KG service data source)
          // regardless, this currently updates the needed modules like provenance styling components
          //
          await InvestigationEvent.PublishAsync(new InvestigationEventArgs(InvestigationCimPath, new List<object>() { cimwsc, graphName }, InvestigationEventAction.SetDataSource_Relay));
          this.TocContent?.UpdateGraphType();
          break;
        case InvestigationEventAction.SymbologyUpdated:
          // The event value is a renderer type name paired with a pane instance ID; only the pane
          // whose InstanceID matches updates its TOC symbology.
          var symbologyArgs = arg.EventValue as Tuple<string/*rdrendererName*/, uint?/*investigationId*/>;
          if (symbologyArgs == null)
            break;
          (string rendererValueUpdatedTypeName, uint? investigationId) = symbologyArgs;
          if (investigationId != null && investigationId == InstanceID && this.TocContent is {} tocContent)
          {
            tocContent.UpdateSymbology(rendererValueUpdatedTypeName);
          }
          break;
          
        case InvestigationEventAction.ForcedRefresh:
          //The Entity / Relationship type creation have spawned a TOC update so we need to wait
          //since the TOC addition is dependent on query update of type addition -> remove new line item
          //Thread scenarion: This might be under a EventFired action, and we need to refresh the UI thread which is on top off already,
          //we just ignore this call in Util.RunOnUIThread and call it inline, or the call would deadlock.
          await Utilities.ThreadHelper.RunOnUIThread(async () =>
          {
            // A forced refresh clears the results, re-runs the base initialization and states,
            // refreshes the results with no TOC selection, reloads the saved queries, selects the
            // graph node, relays the event and then recomputes IsLoading.
            GraphContent?.QueryResultsMgr.ClearResults();
            await base.InitializeAsync();
            await UpdateStates();

            await GraphContent?.RefreshAsync(selectedInTOC: null);
            await TocContent?.RefreshQueries();
            TocContent?.SelectGraphNode();
            await InvestigationEvent.PublishAsync(new InvestigationEventArgs(InvestigationCimPath, null, InvestigationEventAction.ForcedRefresh_Relay));
            UpdateIsLoading();
          });
          break;
          // Reloads the cached property infos and then publishes PropertyInfosUpdated, passing the
          // original event value along.
          case InvestigationEventAction.UpdatePropertyInfos:
          this.PopulatePropertyInfos();
          await InvestigationEvent.PublishAsync(new InvestigationEventArgs(InvestigationCimPath, arg.EventValue, InvestigationEventAction.PropertyInfosUpdated));
          break;
      }
    }

    /// <summary>
    /// When the project item for this investigation is removed, the pane closes itself through the
    /// dispatcher because the event may not arrive on the UI thread.
    /// </summary>
    private async void OnProjectChanged(ProjectItemsChangedEventArgs args)
    {
      if (args != null && args.Action == NotifyCollectionChangedAction.Remove)
      {
        KnowledgeGraphInvestigationProjectItem item = args.ProjectItem as KnowledgeGraphInvestigationProjectItem;
        if (item != null && InvestigationCimPath == item.InvestigationCimPath)
        {
          await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
          {
            this.Close();
          }));
        }
      }
    }

    /******* Data Updated  Delete, Update, Add*******/

    internal void KnowledgeGraphModule_DataModelUpdateEvent(object sender, CIMWorkspaceConnection cimwsc)
    {
      //Check if this datamodel update event is for this data conneciton only
      if (cimwsc.WorkspaceConnectionString != DataConnection.WorkspaceConnectionString)
        return;

      // Runs only when the updated connection string equals this pane's. The type list reload is
      // not awaited, and the search type filters are refreshed as well.
      Utilities.ThreadHelper.NonAwaitCall(() => RefreshEntityTypesAsync());

      // Call in type filter to make sure entity types and its properties changes are reflected.
      _searchPanelManager?.TypeFilter?.RefreshTypeFiltersAsync(null);
    }

    /// <summary>
    /// Replaces the whole entity type list under the shared lock. A null result keeps the old
    /// names, and exceptions are ignored so a failed lookup leaves the list unchanged.
    /// </summary>
    private async Task RefreshEntityTypesAsync()
    {
      try
      {
        var entityTypeNames = await DataModelHelper.GetDataModelEntityTypeNamesAsync(DataConnection);
        lock (__originalListLock)
        {
          if (entityTypeNames != null)
          {
            _originalList.Clear();
            _originalList.AddRange_FireReset(entityTypeNames, true);
          }
        }
      }
      catch (Exception)
      {
      }
    }

    #region properties

    public CIMWorkspaceConnection DataConnection
    {
      get { return _dataConnection; }
      private set { SetProperty(ref _dataConnection, value); }
    }

    public string GraphName
    {
      get { return _graphName; }
      set { SetProperty(ref _graphName, value); }
    }

    public string ViewBusyMessage => Properties.Resources.CancelQuery;

    public KnowledgeGraphListViewModel GraphContent
    {
      get => _graphContent;
      set => SetProperty(ref _graphContent, value);
    }
    //Property to access the Query results manager for the graph content
    public QueryResultsManager QueryResultsManager
    {
      get { return GraphContent?.QueryResultsMgr; }
    }

    public KnowledgeGraphViewDetailsControlVM DetailsContent
    {
      get => _detailsContent;
      set => SetProperty(ref _detailsContent, value);
    }

    public string SearchText
    {
      get => _searchText;
      set
      {
        // Refreshes the view only when the text actually changed, which re-runs CustomFilter over
        // every type name.
        if (SetProperty(ref _searchText, value))
          CollectionView.Refresh();
      }
    }

    public string SelectedAdditionItem
    {
      get => _selectedAdditionItem;
      set => SetProperty(ref _selectedAdditionItem, value);
    }

    public ICollectionView CollectionView { get; set; }

    public ICommand AddNewRelationshipTypeCommand
    {
      get
      {
        if (_addNewRelationshipTypeCommand == null)
        {
          _addNewRelationshipTypeCommand = new RelayCommand(async () => { await DoAddNewRelationshipTypeCommand(); }, CanDoAddNewRelationshipTypeCommand);
        }
        return _addNewRelationshipTypeCommand;
      }
    }

    internal bool CanDoAddNewRelationshipTypeCommand()
    {
      return UserCanEdit;
    }

    internal async Task DoAddNewRelationshipTypeCommand()
    {
      await AddNewRelationshipType();
    }

    public ICommand AddNewEntityTypeCommand
    {
      get
      {
        if (_addNewEntityCommand == null)
        {
          _addNewEntityCommand = new RelayCommand(async (p) => { await DoAddNewEntityTypeCommand(p); }, CanDoAddNewEntityTypeCommand);
        }
        return _addNewEntityCommand;
      }
    }

    internal async Task DoAddNewEntityTypeCommand(object param)
    {
      if (param is string params1)
      {
        await AddNewEntityType(params1);
      }
      Utilities.ClosePopup();
    }

    /// <summary>
    /// Enabled only when the user can edit, some text is typed, and the filtered view does not
    /// already hold that exact string, which stops a duplicate type name from being created.
    /// </summary>
    private bool CanDoAddNewEntityTypeCommand()
    {
      return (this.UserCanEdit && !String.IsNullOrEmpty(this.SearchText) && !this.CollectionView.Contains(this.SearchText));
    }

    /// <summary>
    /// A null or empty SearchText shows every name; otherwise a case-insensitive substring match is
    /// used, so "per" matches "Person".
    /// </summary>
    private bool CustomFilter(object p)
    {
      // If there are no search criteria show all (no filter)
      if (String.IsNullOrEmpty(this.SearchText))
        return true;

      // Otherwise do a substring match
      return ((string)p)?.IndexOf(this.SearchText, 0, ((string)p).Length, StringComparison.CurrentCultureIgnoreCase) >= 0;
    }

    /// <summary>
    /// Backed by the _selectionCommand field; the command is created on first read and then reused.
    /// </summary>
    public ICommand AddNewEntityCommand
    {
      get
      {
        if (_selectionCommand == null)
        {
          _selectionCommand = new RelayCommand(async (object x) => { await DoAddNewEntity(x); }, CanDoAddNewEntity);
        }
        return _selectionCommand;
      }
    }

    /// <summary>
    /// Creates one entity with no property values for the given type, selects it in the results and
    /// then announces the data update. Errors show a message box, except in test mode, where they
    /// are rethrown to the caller.
    /// </summary>
    public async Task DoAddNewEntity(object param)
    {
      try
      {
        if (!FrameworkApplication.TestMode)
        {
          var toc = Contents.ContentsView.DataContext as TOCControlViewModel;
          toc?.ClearSelection();
        }
        var typedIDs = new Dictionary<string, List<object>>();
        var kgedit = KnowledgeGraphModule.KnowledgeGraphService as IKnowledgeGraphEditingService;
        var prop = Array.Empty<PropValue>();

        // parameter value will be null when this called in code.
        string entityType;
        // A string parameter comes from the UI; when the method is called from code the parameter
        // is null, and the type chosen in SelectedAdditionItem is used instead.
        if (param is string)
          entityType = param as string;
        else
          entityType = SelectedAdditionItem;

        // With no type to create, an error is shown outside test mode and nothing else happens.
        if (String.IsNullOrEmpty(entityType))
        {
          if (!FrameworkApplication.TestMode)
          {
            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Properties.Resources.EntityTypeNotSelected, Properties.Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
          }
          return;
        }

        try
        {
          //Disable printing trace messages
          using (new KnowledgeGraphModule.IgnoreDataUpdatedScope())
          {
            object globalID = null;

            // The global ID returned by the service is stored under the type name so that the new
            // row can be selected and reported.
            var isCreated = await QueuedTask.Run(() =>
            {
              var dataconnectionxml = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(_dataConnection);
              return kgedit.CreateNewEntity(ArcGIS.Desktop.Core.Project.Current.ID, dataconnectionxml,
                Properties.Resources.EditOp_AddNewEntity, entityType, prop, prop.Length, out globalID);
            });
            typedIDs[entityType] = new List<object>() { globalID };

            //Make the save edit state activated
            await GraphContent.SelectNewlyAddedEntities(typedIDs);
          }

          // Called after the ignore scope has been disposed, so this data updated notice is not
          // suppressed; GraphContent is passed in the final list.
          await KnowledgeGraphModule.DataUpdated(DataConnection, new ERMTypedIDs(typedIDs, null, null), null, null, null, new List<object>() { GraphContent });
        }
        finally
        {
          Utilities.ClosePopup();
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("KnowledgeGraphViewVM - " + ex.Message);
        if (!FrameworkApplication.TestMode)
        {
          ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Properties.Resources.EntityCreationFailed + (String.IsNullOrWhiteSpace(ex.Message) ? "" : "\n" + ex.Message),
                            Properties.Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        else
          throw;
      }
    }

    private bool CanDoAddNewEntity()
    {
      return UserCanEdit;
    }

    /// <summary>
    /// Runs the same DoAddNewEntity as AddNewEntityCommand; only the CanExecute check differs,
    /// reading CanDoCreateNewItem.
    /// </summary>
    public ICommand CreateNewItemCommand
    {
      get
      {
        if (_createNewItemCmd == null)
        {
          _createNewItemCmd = new RelayCommand(async (object x) => { await DoAddNewEntity(x); }, (object x) => { return this.CanDoCreateNewItem; });
        }
        return _createNewItemCmd;
      }
    }

    public string NewEntityTypeName
    {
      get => _newEntityTypeName;
      set => SetProperty(ref _newEntityTypeName, value);
    }


    /// <summary>
    /// Shows the new relationship type dialog, or uses the supplied view model in test mode, and
    /// adds one relationship type with no properties through the editing service. A dialog closed
    /// without OK does nothing, and failures show a message only outside test mode.
    /// </summary>
    internal async Task AddNewRelationshipType(AddNewRelationshipTypeViewModel testViewModel = null)
    {
      try
      {
        AddNewRelationshipTypeViewModel svm;
        if (FrameworkApplication.TestMode)
        {
          svm = testViewModel;
        }
        else
        {
          svm = new AddNewRelationshipTypeViewModel(this)
          {
            NewRelationshipTypeName = String.Empty,
          };
          DialogManager.ShowDialog(svm);

          // DialogResult can be null when the dialog closes without a choice, so only a true
          // result goes on.
          if (svm.DialogResult != true)
          {
            return;
          }
        }

        // Get param to make a copy of the cim string and pass it in
        NewType[] newTypes = new NewType[1]
          {
             new NewType()
             {
               typeName = svm.NewRelationshipTypeName,
               isEntity = false
             }
          };

        var kgedit = KnowledgeGraphModule.KnowledgeGraphService as IKnowledgeGraphEditingService;
        await QueuedTask.Run(() =>
        {
          var dataconnectionxml = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(_dataConnection);
          return kgedit.AddNewTypes(ArcGIS.Desktop.Core.Project.Current.ID, dataconnectionxml, newTypes, newTypes.Length, null);
        });
      }
      catch (Exception ex)
      {
        if (!FrameworkApplication.TestMode)
          ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Properties.Resources.RelationshipTypeCreationFailed + (String.IsNullOrWhiteSpace(ex.Message) ? "" : "\n" + ex.Message),
                                 Properties.Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    /// <summary>
    /// Adds an entity type named by the dialog and, when createNewEntity is true, creates one
    /// entity of the new type at once. The dialog lists the geometry types the service supports,
    /// and any failure is shown as a message outside test mode.
    /// </summary>
    internal async Task AddNewEntityType(string temp, bool createNewEntity = true, AddNewEntityTypeViewModel testData = null)
    {
      // Stored first, so that if DoAddNewEntity later receives no type name it still has this
      // value.
      SelectedAdditionItem = temp;

      try
      {
        AddNewEntityTypeViewModel svm;
        if (FrameworkApplication.TestMode)
        {
          svm = testData;
        }
        else
        {
          var supportsZ = false;
          var supportsM = false;
          mitaDorType[] mitaDorTypes = null;
          await QueuedTask.Run(() =>
          {
            var dataconnectionxml = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(_dataConnection);
            KnowledgeGraphModule.KnowledgeGraphService.GetSupportedGeometryTypesAndCapabilities(dataconnectionxml, ref mitaDorTypes, ref supportsZ, ref supportsM);
          });

          // The service fills mitaDorTypes on the queued task before the dialog shows the geometry
          // choices.
          svm = new AddNewEntityTypeViewModel(this, mitaDorTypes.ToList()) { NewEntityTypeName = temp };
          DialogManager.ShowDialog(svm);

          if (svm.DialogResult != true)
          {
            return;
          }
        }

        NewEntityTypeName = svm.NewEntityTypeName;

        // Get param to make a copy of the cim string and pass it in
        NewType[] newTypes = new NewType[1] {
                        new NewType()
                        {
                            typeName = NewEntityTypeName,
                            isEntity = true
                        }
                    };

        // create the properties array with one shape property of the selected geometry type in WGS84
        NewProp[] newProps = null;
        // A null geometry choice creates the type with no properties; any other choice adds one
        // "shape" geometry property in WGS84 that the type points at by start index 0 and count 1.
        if (svm.SelectedGeometry.GeometryType != mitaDorType.mitaDorNull)
        {
          newProps = new NewProp[1]
          {
            new NewProp() { propName = "shape", propType = quaraRel.esriFieldType.esriFieldTypeGeometry, geomType = svm.SelectedGeometry.GeometryType, geomSpatRefWkt = ArcGIS.Core.Geometry.SpatialReferences.WGS84.Wkt}
          };
          newTypes[0].newPropsStartIndex = 0;
          newTypes[0].newPropsCount = newProps.Length;
        }

        var kgedit = KnowledgeGraphModule.KnowledgeGraphService as IKnowledgeGraphEditingService;
        await QueuedTask.Run(() =>
        {
          var dataconnectionxml = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(_dataConnection);
          return kgedit.AddNewTypes(ArcGIS.Desktop.Core.Project.Current.ID, dataconnectionxml, newTypes, newTypes.Length, newProps);
        });

        // The new type's name is passed in, so the entity is created for the type just added and
        // not for SelectedAdditionItem.
        if (createNewEntity)
          await DoAddNewEntity(NewEntityTypeName);


      }
      catch (Exception ex)
      {
        if (!FrameworkApplication.TestMode)
          ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Properties.Resources.EntityTypeCreationFailed + (String.IsNullOrWhiteSpace(ex.Message) ? "" : "\n" + ex.Message),
                                 Properties.Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    internal KnowledgeGraphTreeBaseViewModel Root { get; set; }

    /// <summary>
    /// Every assignment recomputes IsLoading, even when the value is unchanged.
    /// </summary>
    internal bool InternalIsLoading
    {
      get => _internalIsLoading;

      set
      {
        _internalIsLoading = value;
        UpdateIsLoading();
      }
    }

    public string BusyLabel
    {
      get => _busyLabel;
      set => SetProperty(ref _busyLabel, value);
    }

    private bool TocChangedWhenBusy { get; set; }
    /// <summary>
    /// While true, closing the pane is refused and RefreshListView shows an out-of-sync message
    /// instead of refreshing.
    /// </summary>
    public bool IsKgvBusy
    {
      get => _isKgvBusy;
      set => SetProperty(ref _isKgvBusy, value);
    }
    public ICommand BusyCancelCommand
    {
      get
      {
        if (_busyCancelCommand == null)
        {
          _busyCancelCommand = new RelayCommand(DoBusyCancel, true);
        }
        return _busyCancelCommand;
      }
    }

    private void DoBusyCancel()
    {
      ClearKgvBusy();
    }



    /// <summary>
    /// Does nothing unless a progressor source is held; otherwise it cancels the running work,
    /// clears the busy flag and disposes the source, so a second call does nothing.
    /// </summary>
    public void ClearKgvBusy()
    {
      if (bps != null)
      {
        bps.CancellationTokenSource.Cancel();
        IsKgvBusy = false;
        bps.Dispose();
        bps = null;
      }
    }

    /// <summary>
    /// The pane takes ownership of the progressor source, and ClearKgvBusy later cancels and
    /// disposes it.
    /// </summary>
    public void SetKgvBusy(string message, BackgroundProgressorSource bps)
    {
      BusyLabel = message;
      this.bps = bps;
      IsKgvBusy = true;
    }

    /// <summary>
    /// Switches the pane idle state on the active pane whenever the value changes, so ribbon
    /// commands that need an idle pane are disabled while loading.
    /// </summary>
    public bool IsLoading
    {
      get => _isLoading;

      set
      {
        if (SetProperty(ref _isLoading, value))
        {
          // When Pane is busy check if Edit Ribbon Button that can Edit on call on this pane are no longer needed as we are busy and available otherwise.
          if (value)
            FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(KnowledgeGraphConstants.IvIsIdleState);
          else
            FrameworkApplication.Panes?.ActivePane?.State?.Activate(KnowledgeGraphConstants.IvIsIdleState);
        }
      }
    }

    public bool IsInitialized { get { return _isInitialized; } }

    /// <summary>
    /// Loads the pane in order: the data connection, the model, service names and portal access,
    /// the property infos, the results, details and TOC, the entity types, the saved queries and
    /// search panel, the layout and states, and finally the ready flag and event. A missing
    /// connection returns early and leaves InternalIsLoading true.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      FrameworkApplication.Panes?.ActivePane?.State?.Activate(KnowledgeGraphConstants.IvIsIdleState);
      // The idle state is activated first so that ribbon commands keep working while
      // initialization runs.
      InternalIsLoading = true;

      // get DataConnection from file
      //
      DataConnection = await Utilities.DataConnectionHelper.GetDataConnectionFromInvestigationCimPath(InvestigationCimPath);
      // We need the DataConnection before QUeuedTasks can run
      if (DataConnection == null)
        return;

      // Query KnowledgeGraphModel from service as quick as possible so that Query over map extent works
      //
      _model = await KnowledgeGraphModule.GetKnowledgeGraphAsync(InvestigationCimPath);
      await QueuedTask.Run(async () =>
      {
        try
        {
          var dataConnectionXml = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(DataConnection);
          GraphName =
            KnowledgeGraphModule.KnowledgeGraphService.GetServiceNameFromDataConnection(dataConnectionXml);
        }
        catch (Exception e)
        {
          Trace.WriteLine("Failed in InitializeAsync - GetServiceNameFromDataConnection - " + e.Message);
        }

        this.Caption = KnowledgeGraphModule.KnowledgeGraphService.GetInvestigationName(ArcGIS.Desktop.Core.Project.Current.ID, InvestigationCimPath);
        this.InvestigationName = this.Caption;

        var dataconnectionxml = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(DataConnection);
        // A null access answer counts as no access; the framework state is set from the result
        // after the queued task ends.
        CanAccessAssociatedPortal = await Utilities.IsConnectedToAssociatedPortal(dataconnectionxml) ?? false;
      });

      if (CanAccessAssociatedPortal)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
      }

      // Without a model none of the child view models are created and the pane never reaches the
      // initialized state.
      if (_model != null)
      {
        await QueuedTask.Run(() =>
        {
          PopulatePropertyInfos();
        });
        // GraphContent must exist before the details and TOC view models, and QueryResultsManager
        // reads through it.
        GraphContent = new KnowledgeGraphListViewModel(this);

        await GraphContent.InitAsync(_runTOCQueryOnInitialization, SelectedFolderContextName, SelectedTypeContextName);

        DetailsContent = new KnowledgeGraphViewDetailsControlVM(this);
        await DetailsContent.InitAsync();


        // Layout, edit rights and the ready event below run only when a TOC exists.
        if (this.TocContent != null)
          await TocContent.InitAsync(SelectedFolderContextName, SelectedTypeContextName);

        // Populate utilizing data connection
        await RefreshEntityTypesAsync();

        // Populate for search and query state
        this.SavedQueryManager = new SavedQueryManager(this, InvestigationCimPath, false);

        var sq = new SearchPanelManager(this, DataConnection, this.SavedQueryManager);
        await sq.InitializeAsync();

        this.SearchPanelManager = sq;
        if (this.TocContent != null)
        {
          this.TocContent.UpdateGraphType();

          // Registers the TOC's saved query nodes with the saved query manager; a child that is
          // not a query node produces null.
          var savedQueries = this.TocContent.QueriesVM.Children.Select(i => (i as KnowledgeGraphTreeQueryDefinitionViewModel)?.QueryDef);
          this.SavedQueryManager.AddSavedQueries(savedQueries, InvestigationCimPath);

          // Suspends query change tracking while the default search mode and layout are applied,
          // so this setup is not counted as an edit.
          SuspendQueryChangedEvent = true;
          this.IsSearchModeSelected = true;
          this.SearchPanelManager.ShowAdvancedSearch = false;
          this.MainSplitterPercentage = 0;
          SuspendQueryChangedEvent = false;

          // Layout handlers are attached after the defaults are set, and RefreshMainContentLayout
          // ignores events until InternalIsLoading is false.
          _searchPanelManager.SearchModeChanged += RefreshMainContentLayout;
          _searchPanelManager.QueryWindowAreaExpansionChanged += RefreshMainContentLayout;

          // Runs while _isInitialized is still false, so the saved main splitter percentage is
          // restored from settings.
          InitializeLayout();

          await UpdateUserCanEdit();
          await UpdateServerIncompatible();

          await QueuedTask.Run(() => KnowledgeGraphModule.UpdateIsArcGisManaged(DataConnection));


          if (await QueuedTask.Run(() => DataModelHelper.GetDataModel(this.DataConnection)) == null)
          {
            this.TocContent.IsServiceBroken = true;
          }

          // the base initialize will say, if we are active then activate our state
          await base.InitializeAsync();
          // Clearing the flag recomputes IsLoading and releases WaitUntilInternallyLoaded.
          InternalIsLoading = false;

          _isInitialized = true;
          InvestigationReadyEvent.Publish(new InvestigationChangedEventArgs(this));
        }
      }
    }

    /// <summary>
    /// Asks whether the server is compatible and stores the inverse. An exception counts as
    /// compatible so the view can still open.
    /// </summary>
    private async Task UpdateServerIncompatible()
    {
      var result = await QueuedTask.Run(() =>
      {
        try
        {
          return KnowledgeGraphModule.UpdateAndGetServerCompatibleState(DataConnection);
        }
        catch (Exception)
        {
          // flag server compatible if there was an exception and let it proceed
          // so user can atleast open view
        }
        return true;
      });

      ServerIncompatible = !result;
    }

    public event EventHandler DataUpdateComplete;
    public void DataUpdateCompleted()
    {
      DataUpdateComplete?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Returns the most recently constructed pane, which need not be the active pane.
    /// </summary>
    internal static KnowledgeGraphViewVM Current
    {
      get
      {
        return _this;
      }
    }


    /// <summary>
    /// Copies the current instance ID and names into the stored CIM view before returning it, so a
    /// saved project reopens with current values.
    /// </summary>
    public override CIMView ViewState
    {
      get
      {
        _cimView.InstanceID = (int)this.InstanceID;
        UpdateViewProperties(this._cimView as CIMGenericView, GraphName, InvestigationCimPath, InvestigationName);
        return _cimView;
      }
    }

    public bool ContentsReady
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Null when the investigation view or its investigation is not available.
    /// </summary>
    public override OperationManager OperationManager
    {
      get
      {
        if (InvestigationView == null || InvestigationView.Investigation == null)
        {
          return null;
        }
        return InvestigationView.Investigation.OperationManager;
      }
    }

    /// <summary>
    /// Created on first read; outside test mode a TOC control bound to TocContent is created as its
    /// view.
    /// </summary>
    public Contents Contents
    {
      get
      {
        if (_contents == null)
        {
          _contents = new Contents();
          _contents.ContentsViewModel = this;
          _contents.OperationManager = OperationManager;

          if (!FrameworkApplication.TestMode)
          {
            // designer requires context derived from FrameworkControl
            _contents.ContentsView = new TOCControl() { DataContext = TocContent };
          }
        }
        return _contents;
      }
    }

    /// <summary>
    /// While busy, only an out-of-sync message is shown; otherwise the results are refreshed for
    /// the current TOC selection and a search reset is published.
    /// </summary>
    public async void RefreshListView()
    {
      if (IsKgvBusy)
      {
        GraphContent.PaneMessageControlMgr.ShowPaneMessage(Properties.Resources.TocOutOfSync, MessageType.Info, true, false, string.Empty);
      }
      else
      {
        await GraphContent.RefreshAsync(SelectedItemInTOC);
        ResetSearchRequestedEvent.Publish(EventArgs.Empty);
      }
    }

    public List<KnowledgeGraphTreeBaseViewModel> SelectedItemInTOC
    {
      get
      {
        return _selectedItemInTOC;
      }
      set
      {
        SetProperty(ref _selectedItemInTOC, value);
      }
    }

    public bool CanDoCreateNewItem => UserCanEdit;

    public string SelectedTypeContextName { get; internal set; }
    public string SelectedFolderContextName { get; internal set; }

    public string ErrorMessage
    {
      get
      {
        return _errorMessage;
      }
      set
      {
        SetProperty(ref _errorMessage, value);
      }
    }

    public List<QueryResultValue_SelectableObject> SelectedItemsInView
    {
      get
      {
        return _selectedItemsInView;
      }
      set
      {
        SetProperty(ref _selectedItemsInView, value);
      }
    }

    public void InvokeSelectedItemsInViewChanged(QueryResultsManager queryResultsMgr)
    {
      InvestigationSelectionChangedEvent.Publish(new InvestigationChangedEventArgs(this));
    }

    #endregion properties

    /// <summary>
    /// Writes the caption, path and investigation name into the view properties that the
    /// constructor reads back, creating the dictionary if it is missing. A null path is stored as
    /// an empty string.
    /// </summary>
    internal static void UpdateViewProperties(CIMGenericView genericView, string caption, string investigationURI, string investigationName)
    {
      //add the view properties
      //
      if (genericView.ViewProperties == null)
        genericView.ViewProperties = new Dictionary<string, object>();

      string uri;
      if (investigationURI == null)
        uri = string.Empty;
      else
        uri = investigationURI;

      genericView.ViewProperties["Caption"] = caption;
      genericView.ViewProperties["InvestigationURI"] = uri;
      genericView.ViewProperties["InvestigationName"] = investigationName;
    }

    /// <summary>
    /// Finds the investigation path in order: the clicked catalog item, either as an investigation
    /// item or through its item info; then the context menu tree node's pane; then the Current
    /// pane.
    /// </summary>
    internal static string GetInvestigationUri()
    {
      var selectedItem = CoreModule.Current.GetSelectedItem(inTOC: false, clickedItem: true);
      if (selectedItem != null)
      {
        var kgItem = selectedItem.ProjectItem as KnowledgeGraphInvestigationProjectItem;
        if (kgItem != null)
          return kgItem.InvestigationCimPath;
        // A selected item that is not an investigation item is read through its item info, and no
        // later fallback is tried.
        var itemInfoValue = selectedItem.ProjectItem.ItemInfoValue;
        return ItemInfoHelper.GetPropertyValue(ref itemInfoValue, KnowledgeGraphConstants.IIV_investigationURI);
      }

      // check for TOC datacontext, the selectedItem from core module is null when 
      // right-click trigger on a tree node
      if (FrameworkApplication.ContextMenuDataContext is KnowledgeGraphTreeBaseViewModel item)
      {
        if (item?.ParentTocVM?.KnowledgeGraphViewVM != null)
            return item.ParentTocVM.KnowledgeGraphViewVM.InvestigationCimPath;
      }

      return Current?.InvestigationCimPath;
    }

    /// <summary>
    /// Resolves the investigation name with the same source order as GetInvestigationUri, except
    /// that catalog items are matched by type ID and their ancestors are searched.
    /// </summary>
    private static string GetInvestigationName()
    {
      var selectedItem = CoreModule.Current.GetSelectedItem(inTOC: false, clickedItem: true);
      if (selectedItem != null)
      {
        if (selectedItem.ItemTypeID == KnowledgeGraphConstants.KnowledgeGraphInvestigationTypeID)
        {
          return selectedItem.Name;
        }

        var investigationParent = FindInvestigationParent(selectedItem);

        return investigationParent == null ? string.Empty : investigationParent.Name;
      }

      // check for TOC datacontext, the selectedItem from core module is null when 
      // right-click trigger on a tree node
      if (FrameworkApplication.ContextMenuDataContext is KnowledgeGraphTreeBaseViewModel item)
      {
        if (item?.ParentTocVM?.KnowledgeGraphViewVM != null)
          return item.ParentTocVM.KnowledgeGraphViewVM.InvestigationName;
      }

      return Current?.InvestigationName;
    }

    /// <summary>
    /// Checks at most four nodes, the item and its three nearest ancestors, for an investigation
    /// type ID, and returns null if none matches or the chain ends.
    /// </summary>
    private static ItemBaseVM FindInvestigationParent(ItemBaseVM selectedItem)
    {
      var levelsToSearch = 4;// by n levels which is needed .. tweak it per the sever tree view
      var iter = selectedItem;

      while (levelsToSearch > 0 && iter != null)
      {
        if (iter.ItemTypeID == KnowledgeGraphConstants.KnowledgeGraphInvestigationTypeID)
        {
          return iter;
        }
        iter = iter.Parent as ItemBaseVM;
        levelsToSearch--;
      }
      return null;
    }

    /// <summary>
    /// Reads the graph name from the selected item's info, then the context menu node's pane, then
    /// Current.
    /// </summary>
    internal static string GetGraphName()
    {
      var selectedItem = CoreModule.Current.GetSelectedItem(inTOC: false, clickedItem: true);
      if (selectedItem != null)
      {
        var itemInfoValue = selectedItem.ProjectItem.ItemInfoValue;
        return ItemInfoHelper.GetPropertyValue(ref itemInfoValue, KnowledgeGraphConstants.IIV_graphName);
      }

      // check for TOC datacontext, the selectedItem from core module is null when 
      // right-click trigger on a tree node
      if (FrameworkApplication.ContextMenuDataContext is KnowledgeGraphTreeBaseViewModel item)
      {
        if (item?.ParentTocVM?.KnowledgeGraphViewVM != null)
          return item.ParentTocVM.KnowledgeGraphViewVM.GraphName;
      }

      return Current?.GraphName;
    }

    /// <summary>
    /// Explicit arguments win; any argument that is empty is looked up from the current selection.
    /// No pane is created when both the graph name and the path resolve to empty.
    /// </summary>
    internal static KnowledgeGraphViewVM CreatePane(string investigationName = null, string datasetName = null, string investigationPath = null,
                                                    RunTOCQueryOnInitialization runTOCQueryOnInitialization = RunTOCQueryOnInitialization.Yes)
    {
      string graphName = !string.IsNullOrEmpty(datasetName) ? datasetName : GetGraphName();
      string uri = !string.IsNullOrEmpty(investigationPath) ? investigationPath : GetInvestigationUri();
      string invName = !string.IsNullOrEmpty(investigationName) ? investigationName : GetInvestigationName();
      if (string.IsNullOrEmpty(graphName) && string.IsNullOrEmpty(uri))
        return null;

      var cimview = CreateCIMKnowledgeGraphView(graphName, uri, invName);
      return CreatePane(cimview, runTOCQueryOnInitialization);
    }

    /// <summary>
    /// Asks the framework to create the pane, passing the view and flag in the order the
    /// two-argument constructor expects.
    /// </summary>
    internal static KnowledgeGraphViewVM CreatePane(CIMGenericView cimView, RunTOCQueryOnInitialization runTOCQueryOnInitialization)
    {
      if (cimView == null)
        return null;

      return FrameworkApplication.Panes.Create(KnowledgeGraphConstants.KnowledgeGraphViewID, new object[] { cimView, runTOCQueryOnInitialization }) as KnowledgeGraphViewVM;
    }

    /// <summary>
    /// Returns null when both caption and path are empty; the view type is set so that the stored
    /// view can be matched back to this pane kind when loaded.
    /// </summary>
    internal static CIMGenericView CreateCIMKnowledgeGraphView(string caption, string investigationURI, string investigationNameInternal)
    {
      if (string.IsNullOrEmpty(caption) && string.IsNullOrEmpty(investigationURI))
        return null;

      CIMGenericView genericView = new CIMGenericView();
      genericView.ViewType = KnowledgeGraphConstants.KnowledgeGraphViewID; //This supports the deserialization when loading this view from a cpppptx
      genericView.ViewableObjectPath = caption;

      UpdateViewProperties(genericView, caption, investigationURI, investigationNameInternal);

      return genericView;
    }

    /// <summary>
    /// Builds the pane from an investigation object's path, graph name and name; a null
    /// investigation returns null.
    /// </summary>
    internal static KnowledgeGraphViewVM CreatePane(KnowledgeGraphInvestigation investigation, RunTOCQueryOnInitialization runTOCQueryOnInitialization)
    {
      if (investigation == null)
        return null;

      string path = investigation.URI;
      string graphName = investigation.GraphName;
      string invName = investigation.Name;

      var cimview = CreateCIMKnowledgeGraphView(graphName, path, invName);
      return CreatePane(cimview, runTOCQueryOnInitialization);
    }

    // Wait till async update is complete using a blocking call
    internal async Task WaitUntilInternallyLoaded()
    {
      // Polls with a growing delay: 10, 15, 22, 33, 50 and 75 ms, and then 100 ms each time after
      // that.
      float delayMs = 10f;
      while (InternalIsLoading)
      {
        await Task.Delay((int)delayMs);
        delayMs *= 1.5f;
        delayMs = Math.Min(delayMs, 100f);
      }
    }

    /// <summary>
    /// Same backoff from a larger base: 100, 150, 225, 337, 506 and 759 ms, and then 1000 ms each
    /// time after that.
    /// </summary>
    internal async Task WaitUntilIsLoaded()
    {
      float delayMs = 100f;
      while (IsLoading)
      {
        await Task.Delay((int)delayMs);
        delayMs *= 1.5f;
        delayMs = Math.Min(delayMs, 1000f);
      }
    }

    public KnowledgeGraphModel Model
    {
      get => _model;
    }

    public string InvestigationCimPath { get; }

    public void ClearErrorMessage(string errorMessage)
    {
      if (errorMessage == ErrorMessage)
      {
        ErrorMessage = string.Empty;
      }
    }

    /// <summary>
    /// Must be called from a worker thread, which EnsureWorkerThread checks, because it queries the
    /// data model through DataConnection.
    /// </summary>
    public List<quaraRel.IGraphProperty> GetEntityTypePropertiesTable(string type)
    {
      Utilities.ThreadHelper.EnsureWorkerThread();

      return DataModelHelper.GetEntityPropertiesNameAndType(type, DataConnection, true);
    }

    public List<quaraRel.IGraphProperty> GetRelationshipTypePropertiesTable(string type)
    {
      Utilities.ThreadHelper.EnsureWorkerThread();

      return DataModelHelper.GetRelationshipPropertiesNameAndType(type, DataConnection);
    }

    /// <summary>
    /// IsLoading is true only when internal loading has finished and GraphContent exists and
    /// reports it is loading; for example, InternalIsLoading true gives false whatever GraphContent
    /// reports.
    /// </summary>
    public void UpdateIsLoading()
    {
      IsLoading = !InternalIsLoading && GraphContent is {IsLoading: var isLoading} && isLoading;
    }

    public ICommand ShowAllDisplayColumnsCommand
    {
      get
      {
        // Toggles the flag each time it runs; the command is created once with ??= and always
        // enabled.
        _showAllDisplayColumnsCommand ??= new RelayCommand(() => { ShowAllDisplayColumns = !_showAllDisplayColumns; }, true);

        return _showAllDisplayColumnsCommand;
      }
    }

    public ICommand ManageDisplayColumnsCommand
    {
      get
      {
        if (_manageDisplayColumnsCommand == null)
        {
          _manageDisplayColumnsCommand = new RelayCommand(() =>
          {
            // Opens the display columns dock pane if it is registered; a missing pane is skipped.
            FrameworkApplication.DockPaneManager.Find("esri_knowledgeGraph_displayColumnsPane")?.Activate();
          }, true);
        }
        return _manageDisplayColumnsCommand;
      }
    }

    public ICommand ShowQueryHelpCommand
    {
      get
      {
        // Failures to open help are only traced, and the command runs its target on the UI thread.
        _showQueryHelpCommand ??= new RelayCommand(() =>
                              {
                                try
                                {
                                  FrameworkApplication.ShowHelpTopic(QueryHelpId);
                                }
                                catch (Exception ex)
                                {
                                  Trace.WriteLine("Failed to open query help link: " + ex.Message);
                                }
                              }, () => true, refreshOnUIThread: true, invokeTargetOnUIThread: true);

        return _showQueryHelpCommand;
      }
    }

    public ICommand ResetViewLayoutCommand
    {
      get
      {
        // ResetLayout changes properties bound to the view, so the target runs on the UI thread
        // and errors are traced.
        _resetViewLayoutCommand ??= new RelayCommand(() =>
                              {
                                try
                                {
                                  ResetLayout();
                                }
                                catch (Exception ex)
                                {
                                  Trace.WriteLine("Failed to reset view layout: " + ex.Message);
                                }
                              }, () => true, refreshOnUIThread: true, invokeTargetOnUIThread: true);

        return _resetViewLayoutCommand;
      }
    }

    public bool ShowAllDisplayColumns
    {
      get => _showAllDisplayColumns;

      set
      {
        _showAllDisplayColumns = value;
        NotifyPropertyChanged("ShowAllDisplayColumns");
      }
    }

    public bool ShowInfoPanel
    {
      get => _showInfoPanel;
      set
      {
        _showInfoPanel = value;
        NotifyPropertyChanged("ShowInfoPanel");
      }
    }

    public bool ShowInfoPanelProgress
    {
      get => _showInfoPanelProgress;
      set
      {
        _showInfoPanelProgress = value;
        NotifyPropertyChanged("ShowInfoPanelProgress");
      }
    }
    public string InfoPanelMessage
    {
      get => _infoPanelMessage;
      set
      {
        _infoPanelMessage = value;
        NotifyPropertyChanged("InfoPanelMessage");
      }
    }
    public bool ShowSearchInfo
    {
      // Visible only when the runtime flag and the user setting are both true.
      get => _showSearchInfo && _showSearchInfoSetting;

      set
      {
        _showSearchInfo = value;
        NotifyPropertyChanged("ShowSearchInfo");
      }
    }
    public bool ShowSearchInfoSetting
    {
      get => _showSearchInfoSetting;

      set
      {
        // Changing the setting also changes the combined ShowSearchInfo value, so both are
        // notified.
        _showSearchInfoSetting = value;
        NotifyPropertyChanged(nameof(ShowSearchInfoSetting));
        NotifyPropertyChanged(nameof(ShowSearchInfo));
      }
    }

    /// <summary>
    /// Reads through to the search panel, which is null until InitializeAsync creates it.
    /// </summary>
    public InvestigationSearchScope SearchScope { get => _searchPanelManager.SearchScope; }

    #region IKnowledgeGraphViewVM

    string IKnowledgeGraphViewVM.Caption
    {
      get => Caption;
      set => Caption = value;
    }
    uint IKnowledgeGraphViewVM.InstanceID { get => (uint)InstanceID; }
    #endregion  IKnowledgeGraphViewVM

    public string InvestigationName
    {
      get; set;
    }

    public TOCControlViewModel TocContent { get; private set; }

    public SearchPanelManager SearchPanelManager
    {
      get { return _searchPanelManager; }
      set { SetProperty(ref _searchPanelManager, value); }
    }

    // to nest calls to suspend query events
    public bool SuspendQueryChangedEvent
    {
      // The counter makes suspends nest: two true assignments and one false leave the guard
      // active. Each true needs a matching false, and an extra false takes the count below zero,
      // which keeps the guard off until it is balanced again.
      get { return Interlocked.Read(ref _suspendQueryChangedEvent) > 0; }
      set
      {
        if (value)
          Interlocked.Increment(ref _suspendQueryChangedEvent);
        else
          Interlocked.Decrement(ref _suspendQueryChangedEvent);
      }
    }

    // to nest calls to suspend search mode changed events
    public bool SuspendSearchModeChangedEvent
    {
      get { return Interlocked.Read(ref _suspendSearchModeChangedEvent) > 0; }
      set
      {
        if (value)
          Interlocked.Increment(ref _suspendSearchModeChangedEvent);
        else
          Interlocked.Decrement(ref _suspendSearchModeChangedEvent);
      }
    }

    // to nest calls to suspend TOC selection events
    public bool SuspendTOCSelectionChanges
    {
      get { return Interlocked.Read(ref _suspendTOCSelectionChanges) > 0; }
      set
      {
        if (value)
          Interlocked.Increment(ref _suspendTOCSelectionChanges);
        else
          Interlocked.Decrement(ref _suspendTOCSelectionChanges);
      }
    }


    /// <summary>
    /// Once saved, TOC needs a selection added, this may also happen when the saved queries is loaded from disk knowledge graph initialization
    /// </summary>
    private void EnsureTOCSelectionReflectsSavedQuery(CIMKnowledgeGraphQueryDefinition newSavedQuery = null)
    {
      // After the suspend check, a pending edit on the selected saved query always clears the TOC
      // selection, because the edited query no longer matches any saved node.
      if (SuspendTOCSelectionChanges) return;

      if (SavedQueryManager.SelectedQueryHasEdit)
      {
        TocContent.ClearSelection();
        return;
      }

      // make sure we have one item selected in the tree
      if (TocContent.ItemSelection?.SelectedItems?.Count <= 1)
      {
        // Only runs when the selection has at most one item; a null selection makes the comparison
        // false and nothing changes. The query to match is either the newly saved one or the
        // current saved selection, cloned so that clearing Name below does not touch the
        // originals.
        CIMKnowledgeGraphQueryDefinition selectionQueryDef = null;
        if (newSavedQuery == null)
          selectionQueryDef = SavedQueryManager.SelectedSavedQuery?.QueryDef?.Clone();
        else
          selectionQueryDef = newSavedQuery.Clone();
        // Names are removed from both copies so that queries differing only by name compare as
        // equal.
        var executedQueryDef = _mostRecentExecutedQueryDef?.Clone();

        // remove the name from the comparison.
        //
        if (selectionQueryDef != null)
          selectionQueryDef.Name = null;
        if (executedQueryDef != null)
          executedQueryDef.Name = null;

        var jsonSelection = selectionQueryDef?.ToJson();
        var jsonExecuted = executedQueryDef?.ToJson();

        // Both JSON strings must be non-empty and match ordinally; for example, a null executed
        // query never matches, and the selection is cleared.
        if (!string.IsNullOrEmpty(jsonSelection) && string.CompareOrdinal(jsonSelection, jsonExecuted) == 0)
        {
          // The TOC node is found by its display name equal to the selected saved query's name,
          // not by content.
          var item = TocContent.QueriesVM.Children.FirstOrDefault(q => SavedQueryManager.SelectedSavedQuery?.Name?.Equals((q as KnowledgeGraphTreeQueryDefinitionViewModel)?.DisplayName) ?? false);
          if (item is KnowledgeGraphTreeQueryDefinitionViewModel model)
          {
            TocContent.MakeSelection(new List<KnowledgeGraphTreeBaseViewModel> { model }, false);
          }
        }
        else
        {
          // clear when there is no match
          TocContent.ClearSelection();
        }
      }
    }

    #region ISavedQueryManagerHelper
    uint ISavedQueryManagerHelper.InstanceID
    {
      get => (uint)InstanceID;
    }

    string ISavedQueryManagerHelper.Caption
    {
      get => Caption;
    }

    /// <summary>
    /// Called back by the saved query manager after a save, passing the saved definition so it can
    /// be matched to the last execute.
    /// </summary>
    public void QuerySaved(SavedQueryGroupItem query)
    {
      EnsureTOCSelectionReflectsSavedQuery(query.QueryDef);
    }

    public void SavedQuerySelectionChanged(SavedQueryGroupItem newQuery, ISavedQueryManagerHelper.SavedQuerySelectionChangedReason reason)
    {
      //Saved Query value change w.r.t to query mode
      //Save query list selection aren't available for cim query def updates
      //  .. So when the user is in query mode and toggle between now save list
      //  we wont capture changes or leave the user in undo loop

      //Filter change and Search change wont trigger was in side query mode reason
      //  .. They reflect in the advanced search box for user edits reason
      //    If user is in query mode TOC selection clear (Search text might affect)
      //    If user browse other query list TOC selection wont clear (query handles this, so TOC change doesn't affect)

      //When the user selects a new query CIM will be updated when user enters query mode
      //Paginate to SPM and KGSEQM will apply the cim to its corrresponding control

      //If in query Mente (saved query selection) and query def's are identical TOC selection.
      //    Else kill TOC selection

      if (!SuspendQueryChangedEvent && this.SearchPanelManager.IsInQueryMode)
      {
        SavedQuerySelectionChangedImpl(newQuery, reason);
      }
      else
      {
        // we don't know when the user changes selection in query mode, they are unique event,
        // and we don't know when the HandleQuery was executed from SearchPanelManager (nested call)
        if (_leavingQueryMode)
        {
          // While leaving Query mode, the TOC node whose name matches the new selection is matched
          // against the last executed query; no node means no change.
          if (TocContent?.QueriesVM?.Children?.FirstOrDefault(q => newQuery?.Name?.Equals((q as KnowledgeGraphTreeQueryDefinitionViewModel)?.DisplayName) ?? false) is KnowledgeGraphTreeQueryDefinitionViewModel vm)
          {
            EnsureTOCSelectionReflectsSavedQuery(vm.QueryDef);
          }
        }
        else if (_enteringQueryMode)
        {
          SavedQuerySelectionChangedImpl(newQuery, reason);
        }
      }
    }

    /// <summary>
    /// A new, empty query clears the TOC and the results and loads its definition under suspend. A
    /// saved query loads its definition only for list selection, discard, delete or an update
    /// without conflict, selects its TOC node only for list selection, and is realigned against the
    /// last execute after saves and updates.
    /// </summary>
    private void SavedQuerySelectionChangedImpl(SavedQueryGroupItem newQuery, ISavedQueryManagerHelper.SavedQuerySelectionChangedReason reason)
    {
      // Loading the definition under suspend keeps SetCurrentCIMSearchOrQueryDef from marking the
      // new query as edited.
      if (newQuery?.IsNewItem ?? false)
      {
        TocContent.ClearSelection();
        GraphContent.PrepareForNewQuery();
        SuspendQueryChangedEvent = true;

        this.SearchPanelManager.SetCurrentCIMSearchOrQueryDef(newQuery.QueryDef);

        SuspendQueryChangedEvent = false;
        UpdateMultipleItemsIncludingQuerySelected();
      }
      else if (TocContent?.QueriesVM?.Children?.FirstOrDefault(q => newQuery?.Name?.Equals((q as KnowledgeGraphTreeQueryDefinitionViewModel)?.DisplayName) ?? false) is KnowledgeGraphTreeQueryDefinitionViewModel vm)
      {
        // These reasons replace the query text with the stored definition; saves and conflicting
        // updates keep what the user typed.
        if (ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.SavedQueryListSelectionChanged == reason
          || ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.EditDiscarded == reason
          || ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryDeleted == reason
          || ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryUpdatedNoConflicts == reason)
        {
          SuspendQueryChangedEvent = true;

          this.SearchPanelManager.SetCurrentCIMSearchOrQueryDef(vm.QueryDef);

          SuspendQueryChangedEvent = false;
        }

        // Only a direct pick in the saved query list selects and visually highlights the TOC node.
        if (ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.SavedQueryListSelectionChanged == reason)
        {
          TocContent.MakeSelection(new List<KnowledgeGraphTreeBaseViewModel> { vm }, notifyVisual: true);
        }

        // QueryUpdatedNoConflicts appears in both lists, so it loads the stored definition and is
        // also realigned against the last execute.
        if (ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.UserInvokedSaveAs == reason
          || ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.UserInvokedSave == reason
          || ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryUpdatedWithConflicts == reason
          || ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryUpdatedNoConflicts == reason
          || ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryUpdatedNotSelected == reason)
        {
          EnsureTOCSelectionReflectsSavedQuery(vm.QueryDef);
        }
        // ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.CIMQueryDefinitionReused is handled lazily
        // since its being done during the KGVVM + SEQM load phase. The value won't be updated until the full investigation
        // pane has been loaded
      }
    }


    public SavedQueryManager SavedQueryManager
    {
      get
      {
        return _savedQueryManager;
      }

      set => SetProperty(ref _savedQueryManager, value);
    }

    public InvestigationSearchMode? GetSearchMode()
    {
      return SearchPanelManager?.SearchMode;
    }

    /// <summary>
    /// For allowing EntityResultsControl to determine both its selected entities and its new added entities
    /// and then qualify it for save changes which works if the queries were manufactured
    /// through an advanced query box, so this query is not currently used,
    /// 
    /// and may no longer be used if the save changes in the future uses only the control insteads of dedicated single query
    /// </summary>
    public CIMObject GetCurrentCIMSearchOrQueryDef()
    {
      return SearchPanelManager.GetCurrentCIMSearchOrQueryDef();
    }

    #endregion ISavedQueryManagerHelper

    public bool MultipleItemsIncludingQuerySelected
    {
      get => _multipleItemsIncludingQuerySelected;
      set
      {
        SetProperty(ref _multipleItemsIncludingQuerySelected, value);
      }

    }

    /// <summary>
    /// For example, two items with one saved query among them give true; one saved query alone
    /// gives false.
    /// </summary>
    public void UpdateMultipleItemsIncludingQuerySelected()
    {
      // ReSharper disable once PossibleUnintendedReferenceComparison
      MultipleItemsIncludingQuerySelected = 1 < TocContent.ItemSelection.SelectedItems.Count
        && 0 < TocContent.ItemSelection.SelectedItems.Count((tvm) => tvm is KnowledgeGraphTreeQueryDefinitionViewModel);
    }

    public bool IsProvenanceSupported
    {
      get => _isProvenanceSupported;
      set
      {
        SetProperty(ref _isProvenanceSupported, value);
      }
    }

    /// <summary>
    /// Changing access also changes IsViewBlocked and BlockedMessage, so both are notified, and the
    /// TOC root is told about the new sign-in state.
    /// </summary>
    public bool CanAccessAssociatedPortal
    {
      get => _canAccessAssociatedPortal;
      private set
      {
        SetProperty(ref _canAccessAssociatedPortal, value);
        NotifyPropertyChanged(nameof(IsViewBlocked));
        NotifyPropertyChanged(nameof(BlockedMessage));

        // Update TOC, lets TOC know its needed in the root node
        // this goes away automatically when it has a KGVVM ref, which it doesn't when the VM
        // is being torn down
        if (TocContent != null)
          TocContent.PortalSignedIn = value;
      }
    }

    /// <summary>
    /// Same notifications as CanAccessAssociatedPortal, and the flag is copied into the TOC.
    /// </summary>
    public bool ServerIncompatible
    {
      get => _serverIncompatible;
      set
      {
        SetProperty(ref _serverIncompatible, value);
        NotifyPropertyChanged(nameof(IsViewBlocked));
        NotifyPropertyChanged(nameof(BlockedMessage));
        if (TocContent != null)
        {
          TocContent.ServerIncompatible = value;
        }
      }
    }
    /// <summary>
    /// Some functions of the view are not available, e.g everything except provide help
    /// </summary>
    public bool IsViewBlocked => !CanAccessAssociatedPortal || ServerIncompatible;

    /// <summary>
    /// The reason that the view is blocked
    /// </summary>
    public string BlockedMessage
    {
      // Missing portal access takes priority over server incompatibility; null means the view is
      // not blocked.
      get
      {
        if (!CanAccessAssociatedPortal)
          return Resources.SignIntoPortal;
        if (ServerIncompatible)
          return Resources.ServerIncompatible;
        return null;
      }
    }

    /// <summary>
    /// Zero collapses the query window area; HandleMainContentLayout swaps this value with
    /// LastMainSplitterPercentage when the area opens or closes.
    /// </summary>
    public double MainSplitterPercentage
    {
      get => _mainSplitterPercentage;
      set
      {
        _mainSplitterPercentage = value;
        NotifyPropertyChanged(nameof(MainSplitterPercentage));
      }
    }

    /// <summary>
    /// Holds the size to restore when the area opens again; SaveLayout writes it out when the query
    /// window is closed.
    /// </summary>
    public double LastMainSplitterPercentage
    {
      get => _lastMainSplitterPercentage;
      set
      {
        _lastMainSplitterPercentage = value;
        NotifyPropertyChanged(nameof(LastMainSplitterPercentage));
      }
    }

    public bool IsMainSplitterInHorizontalMode
    {
      get => _isMainSplitterInHorizontalMode;
      set
      {
        _isMainSplitterInHorizontalMode = value;
        NotifyPropertyChanged(nameof(IsMainSplitterInHorizontalMode));
      }
    }
    public double QueryWindowSplitterPercentage
    {
      get => _queryWindowSplitterPercentage;
      set
      {
        _queryWindowSplitterPercentage = value;
        NotifyPropertyChanged(nameof(QueryWindowSplitterPercentage));
      }
    }

    public double LastQueryWindowSplitterPercentage
    {
      get => _lastQueryWindowSplitterPercentage;
      set
      {
        _lastQueryWindowSplitterPercentage = value;
        NotifyPropertyChanged(nameof(LastQueryWindowSplitterPercentage));
      }
    }

    public bool IsQueryWindowSplitterInHorizontalMode
    {
      get => _isQueryWindowSplitterInHorizontalMode;
      set
      {
        _isQueryWindowSplitterInHorizontalMode = value;
        NotifyPropertyChanged(nameof(IsQueryWindowSplitterInHorizontalMode));
      }
    }

    public double ResultSplitterPercentage
    {
      get => _resultSplitterPercentage;
      set
      {
        _resultSplitterPercentage = value;
        NotifyPropertyChanged(nameof(ResultSplitterPercentage));
      }
    }

    public double LastResultSplitterPercentage
    {
      get => _lastResultSplitterPercentage;
      set
      {
        _lastResultSplitterPercentage = value;
        NotifyPropertyChanged(nameof(LastResultSplitterPercentage));
      }
    }

    public bool IsResultSplitterInHorizontalMode
    {
      get => _isResultSplitterInHorizontalMode;
      set
      {
        _isResultSplitterInHorizontalMode = value;
        NotifyPropertyChanged(nameof(IsResultSplitterInHorizontalMode));
      }
    }

    /// <summary>
    /// Restores the splitters from user settings and starts with the main and query window
    /// splitters collapsed at 0, keeping their saved sizes in the last fields for
    /// HandleMainContentLayout to restore.
    /// </summary>
    private void InitializeLayout()
    {
      var settings = Properties.Settings.Default;

      // During the first initialization _isInitialized is false, so the saved setting is used; on
      // any later call the default 0.4 is used instead.
      LastMainSplitterPercentage = _isInitialized ? DefaultMainSplitterPercentage : settings.KGViewMainSplitterPercentage;
      MainSplitterPercentage = 0;
      IsMainSplitterInHorizontalMode = settings.KGViewMainSplitterOrientationHorizontal;

      LastQueryWindowSplitterPercentage = settings.KGViewQueryWindowSplitterPercentage;
      QueryWindowSplitterPercentage = 0;
      IsQueryWindowSplitterInHorizontalMode = settings.KGViewQueryWindowSplitterOrientationHorizontal;

      LastResultSplitterPercentage = settings.KGViewResultSplitterPercentage;
      ResultSplitterPercentage = settings.KGViewResultSplitterPercentage;
      IsResultSplitterInHorizontalMode = settings.KGViewResultSplitterOrientationHorizontal;
    }

    /// <summary>
    /// Saves the live percentage when the query window is open and the last stored value when it is
    /// collapsed, so a collapsed splitter at 0 does not overwrite the remembered size. The result
    /// splitter is always saved live.
    /// </summary>
    private void SaveLayout()
    {
      // If query mode, the layout var stores the previous mode, if not in query mode, the layout var stores the current mode, save accordingly
      bool queryWindowOpen = _searchPanelManager?.ShowQueryWindowArea ?? false;
      var settings = Properties.Settings.Default;

      settings.KGViewMainSplitterPercentage = queryWindowOpen ? _mainSplitterPercentage : _lastMainSplitterPercentage;
      settings.KGViewMainSplitterOrientationHorizontal = _isMainSplitterInHorizontalMode;

      settings.KGViewQueryWindowSplitterPercentage = queryWindowOpen ? _queryWindowSplitterPercentage : _lastQueryWindowSplitterPercentage;
      settings.KGViewQueryWindowSplitterOrientationHorizontal = _isQueryWindowSplitterInHorizontalMode;

      settings.KGViewResultSplitterPercentage = _resultSplitterPercentage;
      settings.KGViewResultSplitterOrientationHorizontal = _isResultSplitterInHorizontalMode;

      settings.Save();

    }

    /// <summary>
    /// Restores every default orientation and percentage; the main splitter is opened to its
    /// default only if it is open now, and otherwise only the size to restore changes.
    /// </summary>
    private void ResetLayout()
    {
      LastMainSplitterPercentage = DefaultMainSplitterPercentage;
      if (_mainSplitterPercentage > 0)
      {
        MainSplitterPercentage = DefaultMainSplitterPercentage;
      }
      IsMainSplitterInHorizontalMode = DefaultMainSplitterHorizontalLayout;

      LastQueryWindowSplitterPercentage = DefaultQueryWindowSplitterPercentage;
      QueryWindowSplitterPercentage = DefaultQueryWindowSplitterPercentage;
      IsQueryWindowSplitterInHorizontalMode = DefaultQueryWindowSplitterHorizontalLayout;

      LastResultSplitterPercentage = DefaultResultSplitterPercentage;
      ResultSplitterPercentage = DefaultResultSplitterPercentage;
      IsResultSplitterInHorizontalMode = DefaultResultSplitterHorizontalLayout;
    }

    /// <summary>
    /// Grid length of the query window row; HandleMainContentLayout sets it to one star in Query
    /// mode with the window shown, and to Auto otherwise.
    /// </summary>
    public GridLength QueryWindowAreaSize
    {
      get => _queryWindowAreaSize;
      set
      {
        _queryWindowAreaSize = value;
        NotifyPropertyChanged(nameof(QueryWindowAreaSize));
      }
    }

    public GridLength ResultAreaSize
    {
      get => _resultAreaSize;
      set
      {
        _resultAreaSize = value;
        NotifyPropertyChanged(nameof(ResultAreaSize));
      }
    }

    internal static string ExtendedQueryTermBindingPath = "SearchPanelManager.ExtendedQueryTerm";

    public string FocusedProperty
    {
      get => _focusedProperty;
      set
      {
        _focusedProperty = value;
        NotifyPropertyChanged(nameof(FocusedProperty));
      }
    }

    public bool IsSearchContextEnabled
    {
      get => _isSearchContextEnabled;
      set
      {
        _isSearchContextEnabled = value;
        NotifyPropertyChanged(nameof(IsSearchContextEnabled));
      }
    }

    /// <summary>
    /// Setting this to true sets IsQueryModeSelected to false and switches the search panel to
    /// Search mode; setting it to false changes nothing else. The two setters end each other's
    /// recursion because a false value stops there.
    /// </summary>
    public bool IsSearchModeSelected
    {
      get => _isSearchModeSelected;
      set
      {
        _isSearchModeSelected = value;
        NotifyPropertyChanged(nameof(IsSearchModeSelected));
        if (_isSearchModeSelected)
        {
          IsQueryModeSelected = false;
          if (_searchPanelManager != null)
          {
            _searchPanelManager.SetSearchMode(InvestigationSearchMode.Search, false);
          }
        }
      }
    }

    /// <summary>
    /// Mirror of IsSearchModeSelected for Query mode.
    /// </summary>
    public bool IsQueryModeSelected
    {
      get => _isQueryModeSelected;
      set
      {
        _isQueryModeSelected = value;
        NotifyPropertyChanged(nameof(IsQueryModeSelected));
        if (_isQueryModeSelected)
        {
          IsSearchModeSelected = false;
          if (_searchPanelManager != null)
          {
            _searchPanelManager.SetSearchMode(InvestigationSearchMode.Query, false);
          }
        }
      }
    }

    /// <summary>
    /// Both overloads ignore layout events while internal loading is in progress, so
    /// InitializeAsync can set defaults without triggering a relayout.
    /// </summary>
    private void RefreshMainContentLayout(InvestigationSearchMode searchMode)
    {
      if (!_internalIsLoading)
      {
        HandleMainContentLayout();
      }
    }

    private void RefreshMainContentLayout(bool isQueryWindowAreaExpanded)
    {
      if (!_internalIsLoading)
      {
        HandleMainContentLayout();
      }
    }

    /// <summary>
    /// Applies the layout for the current search mode. The mode flags are written to their fields
    /// directly, so the setters' mode switching is not triggered again.
    /// </summary>
    private void HandleMainContentLayout()
    {
      switch (_searchPanelManager.SearchMode)
      {
        case InvestigationSearchMode.Search:
          QueryWindowAreaSize = GridLength.Auto;
          ResultAreaSize = new GridLength(1, GridUnitType.Star);

          // Clearing the value first ensures that setting the same path again still raises a
          // change, which moves focus back to the single-line box.
          if (_focusedProperty == SingleLineQueryTermBindingPath)
          {
            FocusedProperty = String.Empty;
          }
          FocusedProperty = SingleLineQueryTermBindingPath;
          MainSplitterPercentage = 0;
          IsSearchContextEnabled = true;
          _isSearchModeSelected = true;
          _isQueryModeSelected = false;
          NotifyPropertyChanged(nameof(IsSearchModeSelected));
          NotifyPropertyChanged(nameof(IsQueryModeSelected));
          break;
        case InvestigationSearchMode.AdvancedSearch:
          QueryWindowAreaSize = GridLength.Auto;
          ResultAreaSize = new GridLength(1, GridUnitType.Star);

          // Focus moves to the single-line box only when some property already has focus; with
          // none focused the focus is left unchanged.
          if (!String.IsNullOrEmpty(_focusedProperty))
          {
            FocusedProperty = SingleLineQueryTermBindingPath;
          }
          MainSplitterPercentage = 0;
          IsSearchContextEnabled = true;
          _isSearchModeSelected = true;
          _isQueryModeSelected = false;
          NotifyPropertyChanged(nameof(IsSearchModeSelected));
          NotifyPropertyChanged(nameof(IsQueryModeSelected));
          break;
        case InvestigationSearchMode.Query:
          // Showing the query window gives it one third of the height against two thirds for the
          // results (1 star to 2 stars) and reopens the main splitter at its stored size.
          if (_searchPanelManager.ShowQueryWindowArea)
          {
            QueryWindowAreaSize = new GridLength(1, GridUnitType.Star);
            ResultAreaSize = new GridLength(2, GridUnitType.Star);
            FocusedProperty = ExtendedQueryTermBindingPath;
            MainSplitterPercentage = _lastMainSplitterPercentage;
            // Queued at Loaded priority so the query window splitter is set after the newly shown
            // area has been laid out.
            var action = new Action(() => { QueryWindowSplitterPercentage = _lastQueryWindowSplitterPercentage; });
            Application.Current.Dispatcher.BeginInvoke(action, DispatcherPriority.Loaded);
          }
          else
          {
            QueryWindowAreaSize = GridLength.Auto;
            ResultAreaSize = new GridLength(1, GridUnitType.Star);
            FocusedProperty = SingleLineQueryTermBindingPath;
            // The current size is kept before collapsing to 0, so opening the window again
            // restores it.
            LastMainSplitterPercentage = _mainSplitterPercentage;
            MainSplitterPercentage = 0;
          }
          IsSearchContextEnabled = false;
          _isSearchModeSelected = false;
          _isQueryModeSelected = true;
          NotifyPropertyChanged(nameof(IsSearchModeSelected));
          NotifyPropertyChanged(nameof(IsQueryModeSelected));
          break;
      }
    }

    /// <summary>
    /// Moves keyboard focus to the search box that fits the current mode.
    /// </summary>
    private void HandleShowSearchRequest()
    {
      // reset _focusedProperty, so setting it again will retrigger the protator.setfocus
      // which in other words will select the Entry again
      FocusedProperty = string.Empty;

      switch (_searchPanelManager.SearchMode)
      {
        case InvestigationSearchMode.Search:
          FocusedProperty = SingleLineQueryTermBindingPath;
          break;
        case InvestigationSearchMode.AdvancedSearch:
          FocusedProperty = SingleLineQueryTermBindingPath;
          break;
        case InvestigationSearchMode.Query:
          if (_searchPanelManager.ShowQueryWindowArea)
          {
            FocusedProperty = ExtendedQueryTermBindingPath;
          }
          else
          {
            FocusedProperty = SingleLineQueryTermBindingPath;
          }
          break;
      }
    }

    #region Investigtion View

    /// <summary>
    /// Returns the internal investigation view which implements IsVisible (which is internal property)
    /// </summary>
    internal KnowledgeGraphInvestigationViewInternal InvestigationViewInternal
    {
      // Created on first read and reused; InvestigationView builds its public wrapper from this
      // object each time.
      get
      {
        _investigationViewInternal ??= new KnowledgeGraphInvestigationViewInternal(this);

        return _investigationViewInternal;
      }
    }

    /// <summary>
    /// Gets the api interface for the investigation view
    /// </summary>
    public KnowledgeGraphInvestigationView InvestigationView => InvestigationViewInternal.ToInvestigationView();

    KnowledgeGraphInvestigationView IKnowledgeGraphInvestigationPane.InvestigationView => InvestigationView;
    CIMView IKnowledgeGraphInvestigationPane.ViewState => ViewState;
    string IKnowledgeGraphInvestigationPane.Caption
    {
      get => Caption;
      set => Caption = value;
    }

    public event EventHandler<IsVisibleChangedArgs> IsVisibleChanged;

    /// <summary>
    /// Raises IsVisibleChanged with this pane's instance ID only when the value actually changes.
    /// </summary>
    public bool IsVisible
    {
      get => _isVisible;
      internal set
      {
        if (SetProperty(ref _isVisible, value))
        {
          IsVisibleChanged?.Invoke(this, new IsVisibleChangedArgs((uint)InstanceID, value));
        }
      }
    }

    /*
     *  Notify requirement for domain's code and description.
     *  When set 'true' and eventually reaches to value display, we decompose CVV to reveal its domain values
     *  When set'false'  and eventually reaches to value display, we show actual value i.e. coded value 
     */
    public bool ShowDomainCodeDescription
    {
      get => _showDomainCodeDescription;
      set
      {
        // After the change is notified, the new setting is published to other listeners as an
        // investigation event; the publish is not awaited.
        if (SetProperty(ref _showDomainCodeDescription, value))
        {
          NotifyPropertyChanged(nameof(ShowDomainCodeDescription));
          // Send notify for domain data is available.
          InvestigationEvent.PublishAsync(new InvestigationEventArgs(InvestigationCimPath, new ShowDomainsUpdatedEventValueDataHolder(value, this), InvestigationEventAction.ShowDomainsUpdated));
        }
      }
    }

    #endregion Investigation View

    /// <summary>
    /// Disposable form of the query change suspend: construction increments the counter and Dispose
    /// decrements it, so a using block releases the suspend even when an exception is thrown.
    /// </summary>
    private class SuspendQueryChanged : IDisposable
    {
      private KnowledgeGraphViewVM _kgvvm;

      public SuspendQueryChanged(KnowledgeGraphViewVM kgvvm)
      {
        _kgvvm = kgvvm;
        Interlocked.Increment(ref _kgvvm._suspendQueryChangedEvent);
      }

      public void Dispose()
      {
        Interlocked.Decrement(ref _kgvvm._suspendQueryChangedEvent);
        _kgvvm = null;
      }
    }
  }
}
