/*
 * Backs a pane that lists the replicas of one geodatabase workspace and lets the user search,
 * filter by type, sort, expand or collapse replica cards, and open replica geoprocessing tools.
 * Initialize stores the workspace item, sets the enterprise flag and awaits the virtual
 * LoadReplicas, keeping IsPaneBusy true and IsInitialized false until it finishes. The list is
 * exposed through a default collection view that is created on first read. The virtual
 * UpdateReplicaFilter is called again whenever the search text or type filter changes. The toolbar
 * commands open tool dialogs seeded with the workspace path, and most of them are disabled while
 * the connection is branch versioned, which also shows a warning banner.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
  public class ReplicasViewModel : ViewModelBase
  {
    /// <summary>
    /// Set by FilterByType from a localized label. The value all means no type filter and clears
    /// IsFilterSet. The field is protected so that a filter override can read it.
    /// </summary>
    protected enum Replica_FilterType
    {
      all,
      checkOut,
      oneWay,
      twoWay
    }

    private enum Replica_SortType
    {
      byName,
      byDate,
      byOwner,
      byRole,
      byVersion
    }

    #region Member Variables

    private IManageReplicasExternalDependencyModel _externalDependencyModel;
    /// <summary>
    /// The view, the count string and expand/collapse all read this collection, so it must be
    /// assigned before ReplicaList is first read.
    /// </summary>
    protected System.Collections.ObjectModel.ObservableCollection<ReplicaViewModel> _replicaList;
    /// <summary>
    /// Cached after the first successful read of ReplicaList, so the sort description and first
    /// filter pass are added only once.
    /// </summary>
    private ICollectionView _replicaListView;
    protected Replica_FilterType _currentFilter;
    private bool _isFilterSet = false;
    private bool _isSortSet = false;
    private bool _isConnectedToEGDB = false;
    /// <summary>
    /// Toggled by ExpandCollapseReplicas; it decides both the button text and the icon.
    /// </summary>
    protected bool _areCardsExpanded;
    private bool _isBranchVersionedWorkspaceConnection = false;
    private bool _isInitialized = false;
    protected bool _isPaneBusy;

    /// <summary>
    /// Starts on the all-types label to match _currentFilter's default of all.
    /// </summary>
    private string _currentFilterString = LocalResources.DistributedGeodatabase.AllTypes;

    private ArcGIS.Desktop.Core.Item _projectItemWorkspace;

    private ImageSource _expandedCardImage;
    private ImageSource _collapsedCardImage;

    protected string _replicaSearchText = string.Empty;
    private string _currentSortString = "";
    /// <summary>
    /// Defaults to descending, so the first view sorts newest DateCreated first.
    /// </summary>
    protected bool _isCurrentOrderDescending = true;
    private MessageType _infoBannerType = MessageType.Warning;
    private string _infoBannerMessage = string.Empty;

    private readonly RelayCommand _filterByTypeCmd;
    private readonly RelayCommand _sortReplicasCmd;
    private readonly RelayCommand _createReplicaCmd;
    private readonly RelayCommand _createReplicaFromServerCmd;
    private readonly RelayCommand _synchronizeChangesCmd;
    private readonly RelayCommand _exportDataChangesMessageCmd;
    private readonly RelayCommand _exportAcknowledgmentMessageCmd;
    private readonly RelayCommand _importMessageCmd;
    private readonly RelayCommand _reExportUnacknowledgedMessagesCmd;
    private readonly RelayCommand _importSchemaChangesCmd;
    private readonly RelayCommand _exportReplicaSchemaCmd;
    private readonly RelayCommand _compareReplicaSchemaCmd;
    private readonly RelayCommand _openLoggingPropertiesCmd;
    private readonly RelayCommand _refreshReplicasCmd;
    private readonly RelayCommand _expandCollapseReplicaCardsCmd;

    #endregion

    #region Constructors
    public ReplicasViewModel()
    {
      // The command parameter is the label text, handed on as a string; both commands can always
      // execute.
      _filterByTypeCmd = new RelayCommand(x => FilterByType(x.ToString()), () => true);
      _sortReplicasCmd = new RelayCommand(x => SortReplicas(x.ToString()), () => true);
      // The ten tool commands from here on share one predicate: each is disabled while the
      // workspace is branch versioned.
      _createReplicaCmd = new RelayCommand(() => OpenGPCreateReplicaTool(), () => !_isBranchVersionedWorkspaceConnection );
      _createReplicaFromServerCmd = new RelayCommand(() => OpenGPCreateReplicaFromServerTool(), () => !_isBranchVersionedWorkspaceConnection);
      _synchronizeChangesCmd = new RelayCommand(() => OpenGPSynchronizeChangesTool(), () => !_isBranchVersionedWorkspaceConnection);
      _exportDataChangesMessageCmd = new RelayCommand(() => OpenGPExportDataChangesMessageTool(), () => !_isBranchVersionedWorkspaceConnection);
      _exportAcknowledgmentMessageCmd = new RelayCommand(() => OpenGPExportAcknowledgmentMessageTool(), () => !_isBranchVersionedWorkspaceConnection);
      _importMessageCmd = new RelayCommand(() => OpenGPImportMessageTool(), () => !_isBranchVersionedWorkspaceConnection);
      _reExportUnacknowledgedMessagesCmd = new RelayCommand(() => OpenGPReExportUnacknowledgedMessagesTool(), () => !_isBranchVersionedWorkspaceConnection);
      _importSchemaChangesCmd = new RelayCommand(() => OpenGPImportSchemaChangesTool(), () => !_isBranchVersionedWorkspaceConnection);
      _exportReplicaSchemaCmd = new RelayCommand(() => OpenGPExportReplicaSchemaTool(), () => !_isBranchVersionedWorkspaceConnection);
      _compareReplicaSchemaCmd = new RelayCommand(() => OpenGPCompareReplicaSchemaTool(), () => !_isBranchVersionedWorkspaceConnection);
      _openLoggingPropertiesCmd = new RelayCommand(() => OpenLoggingProperties(), () => true);
      // Refresh needs a workspace item on a connection that is not branch versioned;
      // expand/collapse only needs a replica list.
      _refreshReplicasCmd = new RelayCommand(() => RefreshReplicas(), () => CanRefreshReplicas);
      _expandCollapseReplicaCardsCmd = new RelayCommand(() => ExpandCollapseReplicas(), () => CanExpandCollapseCards);
    }
    #endregion

    #region Initialization Methods
    /// <summary>
    /// IsInitialized false and IsPaneBusy true hide the content and show the busy state while
    /// loading runs. A null item ends at once with an initialized, empty pane. Any exception from
    /// the type check or LoadReplicas is caught, so both paths end initialized and not busy.
    /// </summary>
    protected internal async Task Initialize(ArcGIS.Desktop.Core.Item projectItemWorkspace)
    {
      // show empty pane until we are done initializing the pane with the correct distributed geodatabase
      IsInitialized = false;

      IsPaneBusy = true;

      try
      {
        if (projectItemWorkspace == null)
        {
          IsInitialized = true;
          IsPaneBusy = false;
          return;
        }
        _projectItemWorkspace = projectItemWorkspace;
        // Only the exact type id database_egdb counts as an enterprise connection; every other
        // item leaves the flag false.
        IsConnectedToEGDB = (_projectItemWorkspace.TypeID.Equals("database_egdb"));

        // CanRefreshReplicas depends on _projectItemWorkspace, which has no notifying setter, so
        // its change is raised here by hand before loading starts.
        NotifyPropertyChanged(() => CanRefreshReplicas);
        await LoadReplicas(_projectItemWorkspace);
      }
      catch (Exception)
      {
      }

      // display correct pane
      IsInitialized = true;
      IsPaneBusy = false;
    }
    
    /// <summary>
    /// Has no body here. As a virtual member, an override supplies the loading that Initialize and
    /// RefreshReplicas await.
    /// </summary>
    public virtual async Task LoadReplicas(ArcGIS.Desktop.Core.Item projectItem)
    {

    }
    #endregion

    #region Public Event Methods
    /// <summary>
    /// When a replica reports ReplicaUnregistered, it is removed from the backing list. The count
    /// string is raised again because it counts items through the view.
    /// </summary>
    protected void Replica_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      ReplicaViewModel replicaVM = sender as ReplicaViewModel;

      if (replicaVM != null)
      {
        if (e.PropertyName.Equals("ReplicaUnregistered"))
        {
          _replicaList.Remove(replicaVM);
          NotifyPropertyChanged(() => ReplicaList);
          NotifyPropertyChanged(() => ReplicaCountDisplayString);
        }
      }
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// The first read creates the default view over _replicaList and adds a DateCreated sort whose
    /// direction follows _isCurrentOrderDescending. It then applies the filter once. If no view
    /// comes back, null is returned and the next read tries again. Later reads return the cached
    /// view, which stays bound to the collection it was created for.
    /// </summary>
    public ICollectionView ReplicaList
    {
      get
      {
        if (_replicaListView is null)
        {
          _replicaListView = CollectionViewSource.GetDefaultView(_replicaList);
          if (_replicaListView is null)
            return _replicaListView;

          _replicaListView.SortDescriptions.Add(new SortDescription("DateCreated", _isCurrentOrderDescending ? ListSortDirection.Descending : ListSortDirection.Ascending));
          UpdateReplicaFilter();
        }

        return _replicaListView;
      }
    }

    /// <summary>
    /// Creates the default dependency model on first read. The setter lets another implementation
    /// be supplied; assigning null makes the next read create the default again.
    /// </summary>
    public IManageReplicasExternalDependencyModel ExternalDependencyModel
    {
      get
      {
        if (_externalDependencyModel == null)
        {
          _externalDependencyModel = new ManageReplicasExternalDepencencyModel();
        }
        return _externalDependencyModel;
      }
      set
      {
        _externalDependencyModel = value;
      }
    }

    public string ReplicaSearchText
    {
      get
      {
        return _replicaSearchText;
      }
      set
      {
        // The filter is applied again only when SetProperty reports a real change, so setting the
        // same text twice does no extra work.
        if (SetProperty(ref _replicaSearchText, value, () => ReplicaSearchText))
        {
          UpdateReplicaFilter();
        }
      }
    }

    public bool IsFilterSet
    {
      get { return _isFilterSet; }
      set
      {
        SetProperty(ref _isFilterSet, value, () => IsFilterSet);
      }
    }

    public bool IsSortSet
    {
      get { return _isSortSet; }
      set
      {
        SetProperty(ref _isSortSet, value, () => IsSortSet);
      }
    }
    public bool IsCurrentOrderDescending
    {
      get
      {
        return _isCurrentOrderDescending;
      }
      set
      {
        SetProperty(ref _isCurrentOrderDescending, value, () => IsCurrentOrderDescending);
      }
    }
    public bool IsConnectedToEGDB
    {
      get
      {
        return _isConnectedToEGDB;
      }
      set
      {
        SetProperty(ref _isConnectedToEGDB, value, () => IsConnectedToEGDB);
      }
    }

    public bool IsBranchVersionedWorkspaceConnection
    {
      get
      {
        return _isBranchVersionedWorkspaceConnection;
      }
      set
      {
        // The banner is reset on every assignment, even when the flag does not change. True shows
        // the not-supported warning; false clears the message, which hides the banner.
        SetProperty(ref _isBranchVersionedWorkspaceConnection, value, () => IsBranchVersionedWorkspaceConnection);
        if (value == true)
        {
          InfoBannerType = MessageType.Warning;
          InfoBanner = LocalResources.DistributedGeodatabase.BranchVersionedNotSupported;
        }
        else
        {
          InfoBannerType = MessageType.Warning;
          InfoBanner = string.Empty;
        }
      }
    }

    public string ExpandCollapseText
    {
      get
      {
        // The text names the next action: Collapse All while cards are expanded, Expand All
        // otherwise.
        return _areCardsExpanded ? LocalResources.DistributedGeodatabase.CollapseAll : LocalResources.DistributedGeodatabase.ExpandAll;
      }
    }

    /// <summary>
    /// Expanded cards show the reduce icon and collapsed cards show the expand icon. Each image is
    /// looked up in application resources once and then cached. A missing or non-image resource
    /// gives null, and the lookup is tried again on the next read.
    /// </summary>
    public ImageSource ExpandCollapseImage
    {
      get
      {
        if (_areCardsExpanded)
        {
          if (_collapsedCardImage == null)
            _collapsedCardImage = System.Windows.Application.Current.Resources["GenericReduce16"] as ImageSource;

          return _collapsedCardImage;
        }

        if (_expandedCardImage == null)
          _expandedCardImage = System.Windows.Application.Current.Resources["GenericExpand16"] as ImageSource;

        return _expandedCardImage;
      }
    }

    public string InfoBanner
    {
      get
      {
        return _infoBannerMessage;
      }
      set
      {
        // IsBannerMessageShown is derived from the message, so its change is raised together with
        // the message's.
        if (SetProperty(ref _infoBannerMessage, value, () => InfoBanner))
        {
          NotifyPropertyChanged(() => IsBannerMessageShown);
        }
      }
    }

    public MessageType InfoBannerType
    {
      get
      {
        return _infoBannerType;
      }
      set
      {
        SetProperty(ref _infoBannerType, value, () => InfoBannerType);
      }
    }

    /// <summary>
    /// Visibility follows the message. Setting false clears the message to hide the banner; setting
    /// true does nothing.
    /// </summary>
    public bool IsBannerMessageShown
    {
      get
      {
        return !string.IsNullOrEmpty(_infoBannerMessage);
      }
      set
      {
        if (value == false)
        {
          InfoBanner = string.Empty;
        }
      }
    }

    /// <summary>
    /// Counts the items the view yields, so the number reflects the current filter. For example, 10
    /// replicas with 3 matching the search produce the label followed by 3.
    /// </summary>
    public string ReplicaCountDisplayString
    {
      get
      {
        int count = 0;

        if (ReplicaList != null)
        {
          count = ReplicaList.Cast<object>().Count();
        }

        return string.Format("{0} {1}", LocalResources.DistributedGeodatabase.NumberOfReplicas, count);
      }
    }

    public string CurrentSortString
    {
      get { return _currentSortString; }
      set
      {
        SetProperty(ref _currentSortString, value, () => CurrentSortString);
      }
    }

    public string CurrentFilterString
    {
      get { return _currentFilterString; }
      set
      {
        SetProperty(ref _currentFilterString, value, () => CurrentFilterString);
      }
    }

    /// <summary>
    /// Reads live module state with no stored copy.
    /// </summary>
    public bool HasActiveMap
    {
      get
      {
        return GeoDatabaseModule.Current.MappingItemInfo.HasActiveMap;
      }
    }

    public bool IsInitialized
    {
      get { return _isInitialized; }
      set { SetProperty(ref _isInitialized, value, () => IsInitialized); }
    }

    public bool IsPaneBusy
    {
      get { return _isPaneBusy; }
      set { SetProperty(ref _isPaneBusy, value, () => IsPaneBusy); }
    }
    #endregion

    /// <summary>
    /// Nothing is stored here; raising the notification makes bindings read HasActiveMap from the
    /// module again.
    /// </summary>
    public void RefreshActiveMapStatus()
    {
      NotifyPropertyChanged(() => HasActiveMap);
    }


    #region Protected Methods
    /// <summary>
    /// Called when the search text or type filter changes and when the view is first created. It is
    /// empty here, so an override supplies the real predicate.
    /// </summary>
    protected virtual void UpdateReplicaFilter()
    {

    }

    protected virtual void UpdateReplicaSort()
    {

    }
    #endregion

    #region Filter

    public ICommand FilterByTypeCommand
    {
      get
      {
        return _filterByTypeCmd;
      }
    }

    /// <summary>
    /// Compares the label with the three localized type names; anything else, null included, leaves
    /// the filter at all. The checks are separate ifs, so a later match would overwrite an earlier
    /// one. For example, the two-way label gives twoWay and sets IsFilterSet to true. The raw
    /// label, not the enum, becomes CurrentFilterString.
    /// </summary>
    public void FilterByType(string filterType)
    {
      _currentFilter = Replica_FilterType.all;

      if (filterType != null)
      {
        if (filterType.Equals(LocalResources.DistributedGeodatabase.CheckOut))
        {
          _currentFilter = Replica_FilterType.checkOut;
        }
        if (filterType.Equals(LocalResources.DistributedGeodatabase.TwoWay))
        {
          _currentFilter = Replica_FilterType.twoWay;
        }
        if (filterType.Equals(LocalResources.DistributedGeodatabase.OneWay))
        {
          _currentFilter =  Replica_FilterType.oneWay;
        }
      }

      CurrentFilterString = filterType;
      IsFilterSet = _currentFilter != Replica_FilterType.all;

      UpdateReplicaFilter();
    }
    #endregion

    #region Sort

    public ICommand SortReplicasCommand
    {
      get
      {
        return _sortReplicasCmd;
      }
    }

    /// <summary>
    /// Empty virtual member that SortReplicasCommand calls with the chosen label; an override does
    /// the sorting.
    /// </summary>
    public virtual void SortReplicas(string sortType)
    {

    }

    public virtual void SortReplicasByType(string sortType)
    {

    }
    #endregion

    #region Toolbar

    public ICommand CreateReplicaCommand
    {
      get
      {
        return _createReplicaCmd;
      }
    }

    private void OpenGPCreateReplicaTool()
    {
      var gpWrapper = new GeoprocessingWrapper();
      // Three empty values are passed, so this dialog gets no workspace path, unlike most of the
      // tools below.
      string[] parameters = { "", "", "" };
      gpWrapper.OpenToolDialog("CreateReplica_management", parameters);
    }

    public ICommand CreateReplicaFromServerCommand
    {
      get
      {
        return _createReplicaFromServerCmd;
      }
    }

    private void OpenGPCreateReplicaFromServerTool()
    {
      var gpWrapper = new GeoprocessingWrapper();
      // An empty array is passed, so no parameter is seeded.
      string[] parameters = {};
      gpWrapper.OpenToolDialog("CreateReplicaFromServer_management", parameters);
    }

    public ICommand SynchronizeChangesCommand
    {
      get
      {
        return _synchronizeChangesCmd;
      }
    }

    private void OpenGPSynchronizeChangesTool()
    {
      var gpWrapper = new GeoprocessingWrapper();
      // With no workspace, the array stays null. Otherwise the path fills the first of three
      // slots, and the other two are left empty.
      string[] parameters = null;

      if (_projectItemWorkspace != null)
      {
        parameters = new string[] { _projectItemWorkspace.Path, "", "" };
      }
      gpWrapper.OpenToolDialog("SynchronizeChanges_management", parameters);
    }

    public ICommand ExportDataChangesMessageCommand
    {
      get
      {
        return _exportDataChangesMessageCmd;
      }
    }

    private void OpenGPExportDataChangesMessageTool()
    {
      var gpWrapper = new GeoprocessingWrapper();
      // Seeds only the first parameter with the workspace path; with no workspace, a null array is
      // passed instead.
      string[] parameters = _projectItemWorkspace == null ? null : new string[] { _projectItemWorkspace.Path };
      gpWrapper.OpenToolDialog("ExportDataChangeMessage_management", parameters);
    }

    public ICommand ExportAcknowledgmentMessageCommand
    {
      get
      {
        return _exportAcknowledgmentMessageCmd;
      }
    }

    private void OpenGPExportAcknowledgmentMessageTool()
    {
      var gpWrapper = new GeoprocessingWrapper();
      string[] parameters = _projectItemWorkspace == null ? null : new string[] { _projectItemWorkspace.Path };
      gpWrapper.OpenToolDialog("ExportAcknowledgementMessage_management", parameters);
    }

    public ICommand ImportMessageCommand
    {
      get
      {
        return _importMessageCmd;
      }
    }

    private void OpenGPImportMessageTool()
    {
      var gpWrapper = new GeoprocessingWrapper();
      string[] parameters = _projectItemWorkspace == null ? null : new string[] { _projectItemWorkspace.Path };
      gpWrapper.OpenToolDialog("ImportMessage_management", parameters);
    }

    public ICommand ReExportUnacknowledgedMessagesCommand
    {
      get
      {
        return _reExportUnacknowledgedMessagesCmd;
      }
    }

    private void OpenGPReExportUnacknowledgedMessagesTool()
    {
      var gpWrapper = new GeoprocessingWrapper();
      string[] parameters = _projectItemWorkspace == null ? null : new string[] { _projectItemWorkspace.Path };
      gpWrapper.OpenToolDialog("ReExportUnacknowledgedMessages_management", parameters);
    }

    /// <summary>
    /// Import
    /// </summary>
    public ICommand ImportSchemaChangesCommand
    {
      get
      {
        return _importSchemaChangesCmd;
      }
    }

    private void OpenGPImportSchemaChangesTool()
    {
      var gpWrapper = new GeoprocessingWrapper();
      // GDBItem workspaces use PhysicalPath instead of Path; the other item kinds keep Path. With
      // no workspace, the array is null rather than an array holding a null path.
      string path = _projectItemWorkspace?.Path; // SDE and MobielGDB items
      if (_projectItemWorkspace is GDBItem) // GDB items
      {
        path = _projectItemWorkspace.PhysicalPath;
      }

      string[] parameters = _projectItemWorkspace == null ? null : new string[] { path };
      gpWrapper.OpenToolDialog("ImportReplicaSchema_management", parameters);
    }

    public ICommand ExportReplicaSchemaCommand
    {
      get
      {
        return _exportReplicaSchemaCmd;
      }
    }

    private void OpenGPExportReplicaSchemaTool()
    {
      var gpWrapper = new GeoprocessingWrapper();
      // Resolves the path the same way as the import schema tool: PhysicalPath for GDBItem,
      // otherwise Path.
      string path = _projectItemWorkspace?.Path; // SDE and MobielGDB items
      if (_projectItemWorkspace is GDBItem) // GDB items
      {
        path = _projectItemWorkspace.PhysicalPath;
      }

      string[] parameters = _projectItemWorkspace == null ? null : new string[] { path };
      gpWrapper.OpenToolDialog("ExportReplicaSchema_management", parameters);
    }

    public ICommand CompareReplicaSchemaCommand
    {
      get
      {
        return _compareReplicaSchemaCmd;
      }
    }

    private void OpenGPCompareReplicaSchemaTool()
    {
      var gpWrapper = new GeoprocessingWrapper();
      // Resolves the path the same way as the two schema tools above before opening the compare
      // dialog.
      var path = _projectItemWorkspace?.Path; // SDE and MobielGDB items
      if (_projectItemWorkspace is GDBItem) // GDB items
      {
        path = _projectItemWorkspace.PhysicalPath;
      }

      string[] parameters = _projectItemWorkspace == null ? null : new string[] { path };
      gpWrapper.OpenToolDialog("CompareReplicaSchema_management", parameters);
    }

    public ICommand OpenLoggingPropertiesCommand
    {
      get
      {
        return _openLoggingPropertiesCmd;
      }
    }

    /// <summary>
    /// The method is async void so that it fits the command's action. Logging properties are reset
    /// through the dependency model only when the dialog reports that it updated the registry.
    /// </summary>
    private async void OpenLoggingProperties()
    {
      LoggingPropertiesViewModel loggingVM = new LoggingPropertiesViewModel();
      ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(loggingVM);

      if (loggingVM.IsUpdateRegistrySuccess)
      {
        await ExternalDependencyModel.ResetReplicaLoggingPropertiesAsync();
      }
    }

    public ICommand RefreshReplicasCommand
    {
      get
      {
        return _refreshReplicasCmd;
      }
    }

    public bool CanRefreshReplicas
    {
      get
      {
        // Becomes true only after Initialize has stored a non-null item, and stays false on a
        // branch-versioned connection.
        return _projectItemWorkspace != null && !_isBranchVersionedWorkspaceConnection;
      }
    }

    /// <summary>
    /// Checks CanRefreshReplicas again so a call does nothing without a workspace or on a
    /// branch-versioned connection. Otherwise it reloads through the same virtual LoadReplicas that
    /// Initialize uses.
    /// </summary>
    private async Task RefreshReplicas()
    {
      if(CanRefreshReplicas)
        await LoadReplicas(_projectItemWorkspace);
    }

    public ICommand ExpandCollapseReplicaCardsCommand
    {
      get
      {
        return _expandCollapseReplicaCardsCmd;
      }
    }

    public bool CanExpandCollapseCards
    {
      get
      {
        // True once a backing list exists, even an empty one.
        return _replicaList != null;
      }
    }

    /// <summary>
    /// Flips one shared flag and pushes it to every card, so cards that were toggled one by one all
    /// end in the same state. For example, starting collapsed, the first run expands every card,
    /// and the button then offers Collapse All with the reduce icon.
    /// </summary>
    private void ExpandCollapseReplicas()
    {
      if(CanExpandCollapseCards)
      {
        _areCardsExpanded = !_areCardsExpanded;

        NotifyPropertyChanged(() => ExpandCollapseImage);
        NotifyPropertyChanged(() => ExpandCollapseText);

        foreach (ReplicaViewModel replica in _replicaList)
          replica.IsCardExpanded = _areCardsExpanded;
      }
    }
    #endregion
  }
}
