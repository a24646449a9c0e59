/*
 * Backs a pane that lists change-report sessions from a geodatabase workspace and shows the
 * changes of the selected session as a grouped tree, with map controls and a status context menu.
 * The constructor builds the collections from saved grouping settings and subscribes to its own
 * PropertyChanged and to project closing. InitializeAsync resolves the data source, queries
 * sessions and the Status domain values on the QueuedTask, fills Sessions and the menu, and then
 * collects the first map member's connection string and layers. After that, changes to Filter or
 * SelectedSession reload the selected session's children through LoadSessionChildren. The queries
 * use whatever changes and sessions table names have been set when InitializeAsync runs.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.Controls.Pane;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Aviation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Aviation.Utilities;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using CIM = ArcGIS.Core.Internal.CIM;
using DataSourceMember = ArcGIS.Desktop.Internal.Mapping.DataSourceMember;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
    internal partial class ChangeReporterPaneViewModel : AviationPaneViewModel
    {
        /// <summary>
        /// Empty until SetChangesTable or SetSessionsTable assigns them; the first non-blank name
        /// sticks.
        /// </summary>
        private string _ChangesTableFound = "";
        private string _SessionsTableFound = "";
        GDBProjectItem WorkspaceGDBItem { get; set; }
        internal string WorkspacePath { get; set; }
        /// <summary>
        /// Created on the first LaunchFilterDialog call and reused by every later call.
        /// </summary>
        private ChangeReporterFilterViewModel _filterViewModel;   
        internal DataSourceMember _DataSource;
        /// <summary>
        /// Built in the finally block of InitializeAsync from the data connection XML and the
        /// changes table name, and handed to the filter view model when it is first created.
        /// </summary>
        private string _chartChangesConnectionString;
        public string ChangesTableFound
        {
            get
            {
                return _ChangesTableFound;
            }
        }
        public string SessionsTableFound
        {
            get
            {
                return _SessionsTableFound;
            }
        }
        private readonly object _sessionsLock = new object();
        /// <summary>
        /// Registered with BindingOperations for Sessions and taken by AddSession, so sessions can
        /// be added from the QueuedTask thread while WPF reads the collection.
        /// </summary>
        private readonly object _collectionLock = new object();
        internal string _cimworkspaceConnectionString;
        /// <summary>
        /// Status domain values kept from GetChangeSessions so FilterStatusMenutItems can rebuild
        /// the menu without querying again.
        /// </summary>
        private INativePropertySet CacheDomains;

        /// <summary>
        /// A set, so a layer that is added twice is stored once; filled from the first map member's
        /// map in InitializeAsync.
        /// </summary>
        public HashSet<Layer> MapLayers = new HashSet<Layer>();

        public string WorkspaceName;
        private bool _showMaps = false;
        public bool ShowMaps
        {
            get => _showMaps;
            set => SetProperty(ref _showMaps, value);
        }
        private bool _mapsVisible = true;
        /// <summary>
        /// Set back to true each time the selected session changes.
        /// </summary>
        public bool MapsVisible
        {
            get => _mapsVisible;
            set => SetProperty(ref _mapsVisible, value);
        }

        private ChangeReporterMapControlsVM _mapControls;
        public ChangeReporterMapControlsVM MapControls
        {
            get => _mapControls;
            set => SetProperty(ref _mapControls, value);
        }

        /// <summary>
        /// Filled from the ChangeReporter_Grouping setting, comma separated.
        /// </summary>
        private ObservableCollection<string> _configGrouping = new ObservableCollection<string>();
        public ObservableCollection<string> ConfigGrouping
        {
            get => _configGrouping;
            set => SetProperty(ref _configGrouping, value);
        }

        /// <summary>
        /// Filled from the ChangeReporter_SelectedGrouping setting and passed to the selected
        /// session's SetHierarchies before its children load.
        /// </summary>
        private ObservableCollection<string> _selectedHierarchy = new ObservableCollection<string>();
        public ObservableCollection<string> SelectedHierarchy
        {
            get => _selectedHierarchy;
            set => SetProperty(ref _selectedHierarchy, value);
        }

        private int _selectedHierarchyItemIndex;
        public int SelectedHierarchyItemIndex
        {
            get => _selectedHierarchyItemIndex;
            set => SetProperty(ref _selectedHierarchyItemIndex, value);
        }

        private ObservableCollection<ChangeReporterSessionViewModel> _sessions;
        public ObservableCollection<ChangeReporterSessionViewModel> Sessions
        {
            get => _sessions;
            set => SetProperty(ref _sessions, value);
        }

        private ChangeReporterSessionViewModel _selectedSession;
        public ChangeReporterSessionViewModel SelectedSession
        {
            get => _selectedSession;
            set => SetProperty(ref _selectedSession, value);
        }

        private CRLastTreeItemViewModel _selectedChange;
        public CRLastTreeItemViewModel SelectedChange
        {
            get => _selectedChange;
            set => SetProperty(ref _selectedChange, value);
        }

        private ICollectionView _sessionsView;
        public ICollectionView SessionsView
        {
            get => _sessionsView;
            set => SetProperty(ref _sessionsView, value);
        }

        private ICollectionView _changesView;
        public ICollectionView ChangesView
        {
            get => _changesView;
            set => SetProperty(ref _changesView, value);
        }

        /// <summary>
        /// Cleared and rebuilt by LoadMenuItems, one item per Status domain code.
        /// </summary>
        private ObservableCollection<MenuItem> _allStatusMenuItems = new ObservableCollection<MenuItem>();
        public ObservableCollection<MenuItem> AllStatusMenuItems
        {
            get => _allStatusMenuItems;
            set => SetProperty(ref _allStatusMenuItems, value);
        }

        /// <summary>
        /// Default collection view over AllStatusMenuItems, created once in InitializeCollections.
        /// </summary>
        private ICollectionView _statusMenuItems;
        public ICollectionView StatusMenutItems
        {
            get => _statusMenuItems;
            set => SetProperty(ref _statusMenuItems, value);
        }

        /// <summary>
        /// Returns null, so the pane has no view state.
        /// </summary>
        public override ArcGIS.Core.CIM.CIMView ViewState
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Setting it makes OnPropertyChanged pass the text to the selected session and reload its
        /// children.
        /// </summary>
        private string _filter;
        public string Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value);
        }

        bool _sortByMapID = false;
        public bool SortByMapID
        {
            get => _sortByMapID;
            set => SetProperty(ref _sortByMapID, value);
        }

        string _showBy;
        public string ShowBy
        {
            get => _showBy;
            set => SetProperty(ref _showBy, value);
        }

        /// <summary>
        /// Starts as "Changes" and is replaced with the report name and session name when a session
        /// is selected.
        /// </summary>
        string _changesHeader = "Changes";
        public string ChangesHeader
        {
            get => _changesHeader;
            set => SetProperty(ref _changesHeader, value);
        }

        bool _isMapControlReady = true;

        public bool MapControlsReady
        {
            get => _isMapControlReady;
            set => SetProperty(ref _isMapControlReady, value);
        }

        /// <summary>
        /// Status code from the last FilterStatusMenutItems call.
        /// </summary>
        private string RightClickedItemStatus;

        #region constructor/destructor/initialization
        /// <summary>
        /// Map controls are created first because they take this instance; AllAttributes is set
        /// before the PropertyChanged handler is attached, so that assignment does not reach
        /// OnPropertyChanged.
        /// </summary>
        public ChangeReporterPaneViewModel(Map srcMap, string workspacePath, GDBProjectItem item)
            : base(srcMap, workspacePath, item, null)
        {
            _mapControls = new ChangeReporterMapControlsVM(this);

            TabTooltip = workspacePath ?? "";
            AllAttributes = true;

            Caption = "Chart Changes: " + _WorkspacePath;
            InitializeCollections();

            PropertyChanged += OnPropertyChanged;
            ArcGIS.Desktop.Core.Events.ProjectClosingEvent.Subscribe(OnProjectClosing);
        }

        /// <summary>
        /// The finalizer only detaches the event handlers through Dispose.
        /// </summary>
        ~ChangeReporterPaneViewModel()
        {
            Dispose();
        }

        /// <summary>
        /// The project closing subscription is also removed in UninitializeAsync.
        /// </summary>
        private void Dispose()
        {
            PropertyChanged -= OnPropertyChanged;

            ArcGIS.Desktop.Core.Events.ProjectClosingEvent.Unsubscribe(OnProjectClosing);
        }
        /// <summary>
        /// A failure while loading shows a message and closes the pane, but the finally block still
        /// runs its QueuedTask afterwards.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                // The data source member is looked up by workspace path through the aviation
                // module.
                _DataSource = ((IInternalAviationModule)AviationModule.This).GetAviationDataSourceMember(_WorkspacePath);

                // Sessions and status menu items load only when a workspace connection exists;
                // otherwise Sessions stays empty.
                if (CIMWorkspaceConnection != null)
                    await GetChangeSessions();
            }
            catch (Exception)
            {
                MessageBox.Show("error initilizing tool", "error", MessageBoxButton.OK);
                Close();
            }
            finally
            {
                // Runs on the QueuedTask because data connections and map layers are read here.
                await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                {
                    _chartChangesConnectionString = AviationModule.AviationChartingService.GetExtractionDataConnectionFromConnection(
                                CIM.XmlUtil.ToXml(_cimDataConnection), _ChangesTableFound);

                    var ds = ((IInternalAviationModule)AviationModule.This).GetAviationDataSourceMember(_WorkspacePath);
                    // Only the first map member is used; with no data source or no members the
                    // connection string and layer list stay unset.
                    MapMember mapMember = ds?.GetMapMembers().FirstOrDefault();
                    if (mapMember != null)
                    {
                        // The cast assumes a standard data connection; the workspace connection
                        // string is read from it.
                        _cimworkspaceConnectionString = ((mapMember.GetDataConnection() as CIMStandardDataConnection)).WorkspaceConnectionString;
                        var layers = mapMember.Map.Layers;
                        foreach (var layer in layers)
                        {
                            MapLayers.Add(layer);
                        }
                        _mapControls.SetMapLayerList(layers);
                    }
                });
            }
        }

        /// <summary>
        /// Sessions is created and registered for cross-thread synchronization before its default
        /// view is taken, so the view and the lock refer to the same collection.
        /// </summary>
        private void InitializeCollections()
        {
            InitiliazeGroupingOptions();

            _sessions = new System.Collections.ObjectModel.ObservableCollection<ChangeReporterSessionViewModel>();
            BindingOperations.EnableCollectionSynchronization(Sessions, _collectionLock);
            _sessionsView = System.Windows.Data.CollectionViewSource.GetDefaultView(_sessions);
            _statusMenuItems = System.Windows.Data.CollectionViewSource.GetDefaultView(AllStatusMenuItems);
        }

        /// <summary>
        /// Both collections are cleared first, so reapplying replaces rather than appends; empty
        /// entries are dropped but spaces are kept, so "A,,B" gives A and B while "A, B" gives A
        /// and " B".
        /// </summary>
        private void InitiliazeGroupingOptions()
        {
            var groupingConfig = Settings.Default.ChangeReporter_Grouping;
            _configGrouping.Clear();
            if (!string.IsNullOrEmpty(groupingConfig))
            {
                foreach (var item in groupingConfig.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList())
                {
                    _configGrouping.Add(item);
                }
            }
            var selectedGroupingConfig = Settings.Default.ChangeReporter_SelectedGrouping;
            _selectedHierarchy.Clear();
            if (!string.IsNullOrEmpty(selectedGroupingConfig))
            {
                foreach (var item in selectedGroupingConfig.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList())
                {
                    _selectedHierarchy.Add(item);
                }
            }
        }
        #endregion

        /// <summary>
        /// Both queries run on the QueuedTask: sessions from the sessions table ordered by
        /// ReportDate descending, and the domain values of the Status field of the changes table.
        /// </summary>
        private async Task GetChangeSessions()
        {
            INativePropertySet sessionChanges = null;
            INativePropertySet changeDomains = null;
            bool succeeded = false;
            string errorMsg = string.Empty;
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                try
                {
                    sessionChanges = AviationModule.AviationChartingService.GetDataSetFields(
                          CIM.XmlUtil.ToXml(_cimDataConnection), _SessionsTableFound, null, null, "ORDER BY ReportDate DESC");

                    changeDomains = AviationModule.AviationChartingService.GetDomainValues(CIM.XmlUtil.ToXml(_cimDataConnection),
                        _ChangesTableFound, "Status", ref errorMsg, ref succeeded);
                }
                catch (Exception ex)
                {
                    // An exception leaves one or both results null, so nothing is loaded below.
                    MessageBox.Show($"{Resources.ChangeReporterResources.ChartChanges}", $"{ex.Message}", MessageBoxButton.OK);
                }
            });

            // Sessions and menu items load only when both queries returned results.
            if (sessionChanges != null && changeDomains != null)
            {
                CacheDomains = changeDomains;
                await LoadSessions(sessionChanges);
                await LoadMenuItems(changeDomains);
            }

        }

        /// <summary>
        /// Each entry of the property set becomes one session view model built from its sessionid,
        /// preference, comparisonversion, baseversion and name values and given the pane's data
        /// connection.
        /// </summary>
        private async Task LoadSessions(INativePropertySet sessionChanges)
        {
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                int count = sessionChanges.Count();
                for (int i = 0; i < count; i++)
                {
                    string key;
                    object sessionChange;
                    sessionChanges.GetKeyValue(i, out key, out sessionChange);
                    string id = Utils.GetValueFromPropertySet(sessionChange, "sessionid");
                    string pref = Utils.GetValueFromPropertySet(sessionChange, "preference");
                    string comp = Utils.GetValueFromPropertySet(sessionChange, "comparisonversion");
                    string baseV = Utils.GetValueFromPropertySet(sessionChange, "baseversion");
                    string name = Utils.GetValueFromPropertySet(sessionChange, "name");
                    ChangeReporterSessionViewModel newSession = new ChangeReporterSessionViewModel(this, id, pref, comp, baseV, name);
                    newSession.CIMConnection = _cimDataConnection;
                    // Added under the collection lock because this runs on the QueuedTask thread.
                    AddSession(newSession);
                }
            });
        }

        /// <summary>
        /// Rebuilds the menu from scratch with one item per domain entry, the code as header and
        /// automation id, and a Tuple of code and description as the command parameter.
        /// </summary>
        private async Task LoadMenuItems(INativePropertySet changeDomains, string filterOutValue = null)
        {
            AllStatusMenuItems.Clear();

            int changeDomainsCount = changeDomains.Count();

            if (changeDomainsCount > 0)
            {
                for (int i = 0; i < changeDomainsCount; i++)
                {
                    string code;
                    object description;
                    changeDomains.GetKeyValue(i, out code, out description);
                    MenuItem item = new MenuItem();
                    item.Header = code;
                    // Each item forwards its tuple parameter to OnUpdateStatusCommand.
                    item.Command = new RelayCommand(async t =>
                    {
                        await OnUpdateStatusCommand(t);
                    }, () => true, refreshCanExecuteOnSelectionChange: true);
                    item.CommandParameter = Tuple.Create(code, description);
                    AutomationProperties.SetAutomationId(item, code);
                    //Compare headers, ignoring case
                    if (filterOutValue != null)
                    {
                        // The compare ignores case, so filterOutValue "open" drops the item headed
                        // "Open" and keeps the rest.
                        if (!filterOutValue.Equals(item.Header as string, StringComparison.InvariantCultureIgnoreCase))
                        {
                            AllStatusMenuItems.Add(item);
                        }
                    }
                    else
                    {
                        AllStatusMenuItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// The domain description object is converted with Convert.ToInt32, so a description held
        /// as the string "2" gives 2, which goes with the code to the selected change.
        /// </summary>
        private async Task OnUpdateStatusCommand(object t)
        {
            var tuple = t as Tuple<string, object>;
            var value = Convert.ToInt32(tuple.Item2);
            SelectedChange.UpdateStatus(tuple.Item1, value);
        }

        private void AddSession(ChangeReporterSessionViewModel item)
        {
            lock (_collectionLock)
            {
                Sessions.Add(item);
            }
        }

        #region Overrides
        /// <summary>
        /// When another handler has already cancelled the close, the pane stays open; otherwise it
        /// closes with the project.
        /// </summary>
        private Task OnProjectClosing(ProjectClosingEventArgs arg)
        {
            if (arg.Cancel)
                return Task.CompletedTask;

            Close();
            return Task.CompletedTask;
        }

        protected override void OnClosing(CancelRoutedEventArgs e)
        {
            base.OnClosing(e);
        }

        /// <summary>
        /// Removes the project closing subscription after the base class uninitializes.
        /// </summary>
        protected override async Task UninitializeAsync()
        {
            await base.UninitializeAsync();
            ArcGIS.Desktop.Core.Events.ProjectClosingEvent.Unsubscribe(OnProjectClosing);
        }
        #endregion Overrides

        /// <summary>
        /// Runs a task without making the caller wait; exceptions from the task are swallowed, and
        /// afterwards runs in every case, including a null task.
        /// </summary>
        private async void NonAwaitCall(Task task, Action afterwards = null)
        {
            try
            {
                if (task != null)
                {
                    await task;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                afterwards?.Invoke();
            }
        }

        /// <summary>
        /// Clears SelectedChange first so no change from the previous session stays selected, then
        /// reloads the tree and refreshes map controls.
        /// </summary>
        private async void SessionChanged()
        {
            SelectedChange = null;
            LoadSessionChildren();
            MapControls.UpdateSessionMapControls();
            MapsVisible = true;
        }

        /// <summary>
        /// Does nothing without a selected session; otherwise clears its children, applies the
        /// current hierarchy and starts loading with the current filter.
        /// </summary>
        private void LoadSessionChildren()
        {
            if (SelectedSession == null)
                return;
            SelectedSession.Children2.ClearEx();
            SelectedSession.SetHierarchies(SelectedHierarchy.ToList());
            try
            {
                // Loading is not awaited, so ChangesView is bound at once while children fill in;
                // errors inside the task are swallowed by NonAwaitCall, so the catch below sees
                // only errors raised before the task is returned or while building the view.
                NonAwaitCall(SelectedSession.OnLoadChildren(null, _filter));
                ChangesView = CollectionViewSource.GetDefaultView(SelectedSession.Children2);
            }
            catch (Exception)
            {
                MessageBox.Show("error SelectedSession propertychanged", "error SeelectedSession Propertychanged", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Rereads the grouping settings before reloading, so a changed hierarchy setting takes
        /// effect on the selected session.
        /// </summary>
        internal void OnApplyHierarchy()
        {
            InitiliazeGroupingOptions();
            LoadSessionChildren();
        }

        #region binding static command

        private ICommand _applyHierarchy = null;
        public ICommand ApplyHierarchy
        {
            get
            {
                if (_applyHierarchy == null)
                    _applyHierarchy = new RelayCommand(() => OnApplyHierarchy(), () => true, refreshCanExecuteOnSelectionChange: true);
                return _applyHierarchy;
            }
        }

        /// <summary>
        /// Routes this instance's own property changes; ShowMaps and every other property need no
        /// action here.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {

                case "Filter":
                {
                    // The session gets the new filter before the reload, which also passes the
                    // filter to OnLoadChildren.
                    if (SelectedSession != null)
                        SelectedSession.SetFilter(Filter);
                    LoadSessionChildren();
                }
                break;
                case "SelectedSession":
                {
                    // The header is set only for a non-null session, but SessionChanged runs
                    // either way.
                    if (SelectedSession != null)
                        ChangesHeader = Resources.ChangeReporterResources.ReportName + ": " + SelectedSession.SessionName;
                    SessionChanged();
                }
                break;
                case "ShowMaps":
                    break;

                default:
                    break;
            }
        }

        private bool _AllAttributes = false;
        public bool AllAttributes
        {
            get => _AllAttributes;
            set => SetProperty(ref _AllAttributes, value);
        }

        private bool _CompareUsingJSON = false;
        public bool CompareUsingJSON
        {
            get => _CompareUsingJSON;

            set => SetProperty(ref _CompareUsingJSON, value);
        }
        /// <summary>
        /// First non-blank name wins: SetChangesTable("A") then SetChangesTable("B") leaves "A".
        /// </summary>
        internal void SetChangesTable(string tableName)
        {
            if (!string.IsNullOrWhiteSpace(_ChangesTableFound))
                return;

            _ChangesTableFound = tableName;
        }

        internal void SetSessionsTable(string tableName)
        {
            if (!string.IsNullOrWhiteSpace(_SessionsTableFound))
                return;
            _SessionsTableFound = tableName;
        }

        /// <summary>
        /// The query builder is initialized once, with the connection string present at that first
        /// call; later calls show the same dialog model with its earlier state.
        /// </summary>
        internal void LaunchFilterDialog()
        {
            if (_filterViewModel == null)
            {
                _filterViewModel = new ChangeReporterFilterViewModel(this, _chartChangesConnectionString);
                _filterViewModel.InitializeQueryBuilder();//We initialize the query builder once, when we create the filter view model.
                DialogManager.ShowDialog(_filterViewModel);
            }
            else
            {
                DialogManager.ShowDialog(_filterViewModel);
            }
        }

        ICommand _showAllAttributesCommand = null;
        public ICommand ShowAllAttributesCommand
        {
            get
            {
                return _showAllAttributesCommand
                   ?? (_showAllAttributesCommand = new RelayCommand(
                       () => ShowAllAttributes(), () => true, refreshCanExecuteOnSelectionChange: true));
            }
        }

        /// <summary>
        /// Records the mode in AllAttributes and applies it to the selected change, if any.
        /// </summary>
        private void ShowAllAttributes()
        {
            AllAttributes = true;
            if (SelectedChange != null)
            {
                SelectedChange.ShowAllAtrributes();
            }
        }

        ICommand _showOnlyChangesCommand = null;
        public ICommand ShowOnlyChangesCommand
        {
            get
            {
                return _showOnlyChangesCommand
                   ?? (_showOnlyChangesCommand = new RelayCommand(
                       () => ShowOnlyChanges(), () => true, refreshCanExecuteOnSelectionChange: true));
            }
        }

        /// <summary>
        /// Records the mode in AllAttributes and applies it to the selected change, if any.
        /// </summary>
        private void ShowOnlyChanges()
        {
            AllAttributes = false;
            if (SelectedChange != null)
            {
                SelectedChange.ShowOnlyChanges();          
            }
        }

        ICommand _selectedItemChangedCommand = null;
        public ICommand SelectedItemChangedCommand
        {
            get
            {
                return _selectedItemChangedCommand
                   ?? (_selectedItemChangedCommand = new RelayCommand(
                       (x) => SelectedItemChanged(x), () => true, refreshCanExecuteOnSelectionChange: true));
            }
        }

        /// <summary>
        /// Only tree leaves of type CRLastTreeItemViewModel are taken; their values are refreshed
        /// before they become SelectedChange, and other items leave the selection as it was.
        /// </summary>
        private void SelectedItemChanged(object item)
        {
            if (item is CRLastTreeItemViewModel)
            {
                (item as CRLastTreeItemViewModel).UpdateValues();
                SelectedChange = item as CRLastTreeItemViewModel;
            }
        }

        ICommand _compareValuesUsingJSON = null;
        public ICommand CompareValuesUsingJSON
        {
            get
            {
                return _compareValuesUsingJSON
                   ?? (_compareValuesUsingJSON = new RelayCommand(
                       (x) => OnCompareUsingJSON(), () => true, refreshCanExecuteOnSelectionChange: true));
            }
        }

        /// <summary>
        /// The command does not change CompareUsingJSON; it only refreshes the selected change's
        /// values.
        /// </summary>
        private void OnCompareUsingJSON()
        {
            if (SelectedChange != null)
            {
                SelectedChange.UpdateValues();
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the status menu from the cached domains leaving out the given status, for
        /// example dropping "Open" when the right-clicked item already has that status.
        /// </summary>
        public async void FilterStatusMenutItems(string status)
        {
            RightClickedItemStatus = status;
            await LoadMenuItems(CacheDomains, status);
        }

        private bool FilterStatus(object obj)
        {
            return (obj as MenuItem).Header as string != RightClickedItemStatus;
        }
    }

    internal struct ChangeReport
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string ExtendedInformation { get; set; }
        public string Type { get; set; }
    }
}
