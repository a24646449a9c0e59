/*
 * Backs a dock pane that lists the circuits of a chosen telecom domain network. The list can be
 * filtered by name text, status, a query-builder where clause or the map selection, and the pane
 * runs actions on the selected circuits: select, popup, trace, modify, verify, delete, export and
 * diagram generation. When the pane is shown or the active map view changes, InitializeFromMap
 * binds the pane to a map and hands it to the module's LoadFindCircuitsPane. After that, changing
 * the network, the circuit option or a filter goes through LoadCircuits, which builds a SQL where
 * clause and passes the rows the module returns to UpdatePaneWithLoadedCircuits on the UI
 * dispatcher. For the From, To and Path options, the map selection becomes SelectedRows plus an
 * active row, and the circuit names tied to that row are cached in _circuitNamesFromSelection to
 * restrict the next load. The query expression is connected once per network, and only Reset or
 * binding a new map replaces it.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    using ArcGIS.Core.CIM;
    using ArcGIS.Core.Data;
    using ArcGIS.Core.Data.Exceptions;
    using ArcGIS.Core.Data.UtilityNetwork;
    using ArcGIS.Core.Events;
    using ArcGIS.Core.Geometry;
    using ArcGIS.Desktop.Core;
    using ArcGIS.Desktop.Core.Geoprocessing;
    using ArcGIS.Desktop.Framework;
    using ArcGIS.Desktop.Framework.Contracts;
    using ArcGIS.Desktop.Framework.Dialogs;
    using ArcGIS.Desktop.Framework.Threading.Tasks;
    using ArcGIS.Desktop.Internal.Framework.Controls;
    using ArcGIS.Desktop.Internal.Framework.Utilities;
    using ArcGIS.Desktop.Internal.Mapping;
    using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
    using ArcGIS.Desktop.Mapping;
    using ArcGIS.Desktop.Mapping.Events;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;

    /// <summary>
    /// Find Circuits Pane
    /// </summary>
    internal class FindCircuitsViewModel : DockPane, IDisposable
    {
        /// <summary>
        /// Geoprocessing tool names. Export opens the first one, and Verify opens the second when
        /// more than one circuit is selected.
        /// </summary>
        private const string ExportCircuitsToolName = "un.exportcircuits";
        private const string VerifyCircuitsToolName = "un.verifycircuits";

        /// <summary>
        /// Location types passed with the active row when asking which circuits touch it.
        /// GetCircuitQueryLocationType maps From to Start, To to Stop and Path to All, and returns
        /// -1 for every other option.
        /// </summary>
        private const int QueryLocationStart = 2;
        private const int QueryLocationStop = 3;
        private const int QueryLocationAll = 4;

        /// <summary>
        /// Field names and status codes used to build where clauses against the circuit table;
        /// GenerateStatusAndFilterTextWhereClause writes them as plain numbers, e.g. STATUS = 1 for
        /// dirty circuits.
        /// </summary>
        private const string NameField = "NAME";
        private const string StatusField = "STATUS";
        private const int StatusClean = 0;
        private const int StatusDirty = 1;
        private const int StatusInvalid = 2;
        private const int StatusDeleted = 3;

        /// <summary>
        /// Verify compares the status code it gets back with this value; a match marks the circuit
        /// Dirty, and any other failing code marks it Invalid.
        /// </summary>
        private const int CircuitInIslandNotFollowingCapacityConstraints = -2147208389;

        // REST service limitation: can't have an IN clause with more than 1000 options.
        // So, we'll use 2000 as the limit for the circuit option and handle the circuit option filtering on the client side.
        private const int MaxCircuitPageSize = 2000;

        #region Fields
        /// <summary>
        /// Name of the map the pane was last bound to. Modify passes it to the create-circuit pane,
        /// and it is cleared when that map closes.
        /// </summary>
        private string _lastMapName;

        private string _statusMessage;
        private bool _showStatusMessage;
        private MessageType _messageType;

        /// <summary>
        /// URI of the utility network layer seen at the last binding. An empty value or a different
        /// URI makes InitializeFromMap reset the pane, and the URI is also an input to the diagram
        /// template lookup.
        /// </summary>
        private string _prevCurrentUNLayerURI;
        /// <summary>
        /// Cache for AssociatedDiagramTemplateName, keyed by the network name held in
        /// _prevSelectedTelecomDomainNetworkName; the getter recomputes it only when the selected
        /// network no longer matches that key.
        /// </summary>
        private string _associatedDiagramTemplateName;
        private string _prevSelectedTelecomDomainNetworkName;

        private string _selectedTelecomDomainNetworkName;
        private string _selectedCircuitOption;
        /// <summary>
        /// Circuit names tied to the active selection row, used by the From, To and Path options.
        /// When it is empty, LoadCircuits shows an empty list for those options without querying,
        /// and above 1000 names LoadCircuits switches to the large-count query.
        /// </summary>
        private List<string> _circuitNamesFromSelection;

        private string _filterText;
        private bool _isFilteringByCleanStatus;
        private bool _isFilteringByDirtyStatus;
        private bool _isFilteringByInvalidStatus;
        /// <summary>
        /// Query-builder state for the where-clause-only filter. Reset and InitializeFromMap
        /// dispose it and replace it, and Dispose releases the current instance.
        /// </summary>
        private QueryBuilderExpression _queryExpression;

        private bool _isLoadingCircuits;

        private readonly ObservableCollection<Circuit> _circuits;

        /// <summary>
        /// Lock shared with WPF through EnableCollectionSynchronization, so SelectedRows can be
        /// rebuilt inside a QueuedTask while the view reads the collection.
        /// </summary>
        private readonly object _selectedRowsLock;
        /// <summary>
        /// Backing field for ActiveRow. CacheCircuitNamesFromCircuitOptions writes it directly, so
        /// the setter's own lookup and reload do not also run.
        /// </summary>
        private FindCircuitFeature _activeRow;

        /// <summary>
        /// Map the pane is bound to. It is null until InitializeFromMap succeeds and again after
        /// that map closes; while it is null the popup command is disabled and selection changes
        /// are not cached.
        /// </summary>
        private Map _initialMap;

        #endregion

        /// <summary>
        /// Sets the defaults, with All circuits as the starting option, and enables cross-thread
        /// access to SelectedRows. It subscribes to circuit edits and map closing for the pane's
        /// lifetime, while OnShow subscribes to the map-view, selection and layer events only while
        /// the pane is visible.
        /// </summary>
        internal FindCircuitsViewModel()
        {
            // clear message label
            ClearMessageLabel();

            // ClearFilters relies on the first entry being the All circuits option.
            CircuitOptions = new ObservableCollection<string>() { GenericRes.AllCircuitsOption, GenericRes.FromCircuitsOption, GenericRes.ToCircuitsOption, GenericRes.PathCircuitsOption, GenericRes.DeletedCircuitsOption };
            _selectedCircuitOption = CircuitOptions[0];

            TelecomDomainNetworkNames = new ObservableCollection<string>();
            _selectedTelecomDomainNetworkName = string.Empty;

            _lastMapName = string.Empty;

            _prevCurrentUNLayerURI = string.Empty;
            _associatedDiagramTemplateName = string.Empty;
            _prevSelectedTelecomDomainNetworkName = string.Empty;

            // circuits
            _circuits = [];
            _isFilteringByCleanStatus = false;
            _isFilteringByDirtyStatus = false;
            _isFilteringByInvalidStatus = false;

            // query expression
            _queryExpression ??= new QueryBuilderExpression
            {
                Mode = QueryBuilderMode.WhereClauseOnly
            };

            // selection
            _selectedRowsLock = new object();
            SelectedRows = [];
            BindingOperations.EnableCollectionSynchronization(SelectedRows, _selectedRowsLock);
            _circuitNamesFromSelection = [];

            // selected circuit
            SelectedCircuits = new ObservableCollection<Circuit>();
            // Keeps the selected-of-total text in step with the grid selection; loads and clears
            // raise the same notification for the total.
            SelectedCircuits.CollectionChanged += (s, e) => { NotifyPropertyChanged(() => SelectedCircuitsText); };

            // A circuit edit made elsewhere triggers a full Reset. This subscription and the
            // map-closing one are released only in Dispose.
            CircuitEditedEvent.Subscribe(OnCircuitEdited);
            ManageSubscriptionToEvents(true);
        }

        #region Public Properties

        #region MessageLabel Properties
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value, () => StatusMessage);
        }
        public bool ShowStatusMessage
        {
            get => _showStatusMessage;
            set => SetProperty(ref _showStatusMessage, value, () => ShowStatusMessage);
        }

        public MessageType MessageType
        {
            get => _messageType;
            set => SetProperty(ref _messageType, value, () => MessageType);
        }
        #endregion

        public ObservableCollection<string> TelecomDomainNetworkNames { get; }
        /// <summary>
        /// Changing the network reloads the circuit list with the current filters. Setting it to
        /// null or empty only updates the binding and leaves the old list in place.
        /// </summary>
        public string SelectedTelecomDomainNetworkName
        {
            get => _selectedTelecomDomainNetworkName;
            set
            {
                if (SetProperty(ref _selectedTelecomDomainNetworkName, value, () => SelectedTelecomDomainNetworkName))
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        _ = LoadCircuits();
                    }
                }
            }
        }
        /// <summary>
        /// Looks the diagram template up from the last utility network layer URI and the selected
        /// network, recomputing only when the network differs from the cached one;
        /// GenerateDiagramCmd stays disabled while the result is empty.
        /// </summary>
        public string AssociatedDiagramTemplateName
        {
            get
            {
                if (_prevSelectedTelecomDomainNetworkName != SelectedTelecomDomainNetworkName)
                {
                    _prevSelectedTelecomDomainNetworkName = SelectedTelecomDomainNetworkName;
                    _associatedDiagramTemplateName = NetworkAnalysisFacilityModule.InternalNetworkDiagramsHelper.GetAssociatedDiagramTemplateName(_prevCurrentUNLayerURI, _prevSelectedTelecomDomainNetworkName);
                }

                return _associatedDiagramTemplateName;
            }
        }
        public ObservableCollection<string> CircuitOptions { get; }
        /// <summary>
        /// For From, To or Path, the list is not reloaded here; instead the names are recomputed
        /// from the current map selection, which then triggers its own reload, and this happens
        /// only once a map is bound. The other options drop the selected rows and reload at once.
        /// </summary>
        public string SelectedCircuitOption
        {
            get => _selectedCircuitOption;
            set
            {
                if (SetProperty(ref _selectedCircuitOption, value, () => SelectedCircuitOption))
                {
                    ClearMessageLabel();

                    if (IsStartStopCircuitOption)
                    {
                        // the selection cache becomes stale when switching to a new circuit option
                        if (_initialMap != null)
                        {
                            // Starts the selection caching on a worker thread without waiting for
                            // it; it calls LoadCircuits on the dispatcher when it finishes.
                            CacheCircuitNamesFromCircuitOptionSync();
                        }
                    }
                    else
                    {
                        ClearMessageLabel();

                        // reset the active row
                        SelectedRows.Clear();

                        _ = LoadCircuits();
                    }
                    // Raised explicitly because both flags are computed from SelectedCircuitOption
                    // and have no setter of their own.
                    NotifyPropertyChanged(() => IsStartStopCircuitOption);
                    NotifyPropertyChanged(() => IsDeletedCircuitOption);
                }
            }
        }
        /// <summary>
        /// True for the three options that restrict circuits by the map selection. The check
        /// compares the localized option strings, so it must use the same resources as
        /// CircuitOptions.
        /// </summary>
        public bool IsStartStopCircuitOption => string.Equals(SelectedCircuitOption, GenericRes.FromCircuitsOption) || string.Equals(SelectedCircuitOption, GenericRes.ToCircuitsOption) || string.Equals(SelectedCircuitOption, GenericRes.PathCircuitsOption);

        public bool IsDeletedCircuitOption => string.Equals(SelectedCircuitOption, GenericRes.DeletedCircuitsOption);

        public ObservableCollection<Circuit> Circuits => _circuits;
        public ObservableCollection<Circuit> SelectedCircuits { get; }
        /// <summary>
        /// Formats the resource text with the selected count first and the loaded count second;
        /// callers must notify it whenever either collection changes.
        /// </summary>
        public string SelectedCircuitsText => string.Format(GenericRes.SelectedCircuitsText, SelectedCircuits.Count, Circuits.Count);

        public string FilterText
        {
            get => _filterText;
            set => SetProperty(ref _filterText, value, () => FilterText);
        }
        public bool IsFilteringByCleanStatus
        {
            get => _isFilteringByCleanStatus;
            set => SetProperty(ref _isFilteringByCleanStatus, value, () => IsFilteringByCleanStatus);
        }

        public bool IsFilteringByDirtyStatus
        {
            get => _isFilteringByDirtyStatus;
            set => SetProperty(ref _isFilteringByDirtyStatus, value, () => IsFilteringByDirtyStatus);
        }

        public bool IsFilteringByInvalidStatus
        {
            get => _isFilteringByInvalidStatus;
            set => SetProperty(ref _isFilteringByInvalidStatus, value, () => IsFilteringByInvalidStatus);
        }
        public QueryBuilderExpression QueryExpression
        {
            get => _queryExpression;
            set => SetProperty(ref _queryExpression, value, () => QueryExpression);
        }

        public bool IsLoadingCircuits
        {
            get => _isLoadingCircuits;
            set => SetProperty(ref _isLoadingCircuits, value, () => IsLoadingCircuits);
        }

        /// <summary>
        /// Map-selection features shown for the selection-based options.
        /// CacheCircuitNamesFromCircuitOptions rebuilds it under _selectedRowsLock.
        /// </summary>
        public ObservableCollection<FindCircuitFeature> SelectedRows { get; }

        /// <summary>
        /// Choosing a row recomputes the circuit names tied to it on the worker thread and then
        /// reloads from the UI thread. Setting it to null, or changing it while a non-selection
        /// option is active, leaves the list unchanged.
        /// </summary>
        public FindCircuitFeature ActiveRow
        {
            get => _activeRow;
            set
            {
                if (SetProperty(ref _activeRow, value, () => ActiveRow) && value != null)
                {
                    var map = MapView.Active?.Map;
                    if (map == null)
                    {
                        return;
                    }

                    // -1 means the current option doesn't use the selection, so there is nothing
                    // to look up.
                    var circuitQueryLocationType = GetCircuitQueryLocationType();
                    if (circuitQueryLocationType == -1)
                    {
                        return;
                    }

                    _ = QueuedTask.Run(() =>
                    {
                        // Diagram maps resolve the names through the diagram helper and other maps
                        // through the module, both with the same location type.
                        if (map.MapType == MapType.NetworkDiagram)
                        {
                            _circuitNamesFromSelection = NetworkAnalysisFacilityModule.InternalNetworkDiagramsHelper.GetCircuitNamesFromObject(SelectedTelecomDomainNetworkName, value.TableUri, value.ObjectID, circuitQueryLocationType);
                        }
                        else
                        {
                            _circuitNamesFromSelection = NetworkAnalysisFacilityModule.Singleton.GetCircuitNamesFromCircuitOption(map, SelectedTelecomDomainNetworkName, value.TableUri, value.ObjectID, circuitQueryLocationType);
                        }
                        ClearMessageLabel();
                        // The reload is started on the UI thread, and its task is discarded, so
                        // the worker does not wait for the load to finish.
                        Application.Current.Dispatcher.Invoke(() => _ = LoadCircuits());
                    });
                }
            }
        }
        #endregion

        /// <summary>
        /// When shown, subscribes to the map-view, selection and layer-property events, rebinds to
        /// the active map, then refreshes the selection cache and the query expression. When
        /// hidden, it unsubscribes, so a hidden pane ignores those events.
        /// </summary>
        protected override async void OnShow(bool isVisible)
        {
            base.OnShow(isVisible);

            if (isVisible)
            {
                ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
                MapSelectionChangedEvent.Subscribe(OnMapSelectionChanged);
                MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged);

                // if circuits are currently being loaded, delay loading the circuits until they are loaded
                // i.e. don't load the circuits while they are currently being loaded
                if (!IsLoadingCircuits)
                {
                    // Binding runs first so that the selection cache and the query expression use
                    // the map and network it leaves in place.
                    await InitializeFromMap(NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView?.Map);

                    if (IsStartStopCircuitOption)
                    {
                        await CacheCircuitNamesFromCircuitOptionAsync();
                    }

                    await InitializeQueryExpression();
                }
            }
            else
            {
                ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
                MapSelectionChangedEvent.Unsubscribe(OnMapSelectionChanged);
                MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChanged);
            }
        }

        #region IDisposable
        /// <summary>
        /// Releases the query expression and the two subscriptions made in the constructor; OnShow
        /// removes the visibility-bound subscriptions.
        /// </summary>
        public void Dispose()
        {
            _queryExpression.Dispose();

            CircuitEditedEvent.Unsubscribe(OnCircuitEdited);
            ManageSubscriptionToEvents(false);
        }
        #endregion

        #region Commands
        private RelayCommand _filterByTextCmd;
        /// <summary>
        /// The command passes its parameter, the text from the view, to FilterByText and is always
        /// enabled.
        /// </summary>
        public ICommand FilterByTextCmd => _filterByTextCmd ??= new RelayCommand(async (text) => { await FilterByText(text); }, () => { return true; }, true);
        /// <summary>
        /// Null text becomes empty, which GenerateStatusAndFilterTextWhereClause treats as no name
        /// filter.
        /// </summary>
        private async Task FilterByText(object text)
        {
            ClearMessageLabel();

            var filterText = text?.ToString() ?? string.Empty;
            FilterText = filterText;
            await LoadCircuits();
        }

        private RelayCommand _filterByStatusCmd;
        public ICommand FilterByStatusCmd => _filterByStatusCmd ??= new RelayCommand(async (status) => { await FilterByStatus(status); }, () => { return true; }, true);
        /// <summary>
        /// The status filters work as exclusive toggles. The parameter is a status code as a
        /// string, and this method only clears the other two flags, never setting the chosen one
        /// itself. A parameter that is not a numeric string is ignored without reloading.
        /// </summary>
        private async Task FilterByStatus(object status)
        {
            ClearMessageLabel();

            if (status is not string statusStr ||
                !int.TryParse(statusStr, out int statusAsInt))
            {
                return;
            }

            // A code outside 0 to 2, e.g. 3, clears nothing but still reloads.
            switch (statusAsInt)
            {
                case StatusClean:
                    IsFilteringByDirtyStatus = false;
                    IsFilteringByInvalidStatus = false;
                    break;
                case StatusDirty:
                    IsFilteringByCleanStatus = false;
                    IsFilteringByInvalidStatus = false;
                    break;
                case StatusInvalid:
                    IsFilteringByCleanStatus = false;
                    IsFilteringByDirtyStatus = false;
                    break;
            }

            // The Deleted option always filters on the deleted status, so the status flags have no
            // effect and no reload is needed.
            if (IsDeletedCircuitOption)
            {
                return;
            }

            await LoadCircuits();
        }

        private RelayCommand _filterByQueryExpressionCmd;
        /// <summary>
        /// Enabled only once the expression has been initialized against the circuit table.
        /// </summary>
        public ICommand FilterByQueryExpressionCmd => _filterByQueryExpressionCmd ??= new RelayCommand(async () => { await FilterByQueryExpression(); }, () => { return QueryExpression.State != QueryBuilderState.UnInitialized; }, true);
        private async Task FilterByQueryExpression()
        {
            ClearMessageLabel();

            // The query-builder clause replaces every other filter. Text, status flags, circuit
            // option and selected rows are cleared first, and the clause is sent as the whole
            // where clause, skipping the status and name conditions.
            ClearFilters();
            await LoadCircuits(QueryExpression.Text);
        }

        /// <summary>
        /// True when the active view shows a network diagram; the reset, modify, verify and delete
        /// commands are disabled then.
        /// </summary>
        private static bool IsNetworkDiagramMapViewActive()
        {
            var mapView = MapView.Active;
            if (mapView == null)
            {
                return false;
            }

            return mapView.Map?.MapType == MapType.NetworkDiagram;
        }

        private RelayCommand _resetCmd;
        public ICommand ResetCmd => _resetCmd ??= new RelayCommand(async () => { await Reset(); }, () => { return !IsNetworkDiagramMapViewActive(); }, true);
        /// <summary>
        /// Rebuilds the query expression, clears every filter and reloads the full list;
        /// OnCircuitEdited also runs it after an edit elsewhere.
        /// </summary>
        private async Task Reset()
        {
            ClearMessageLabel();

            await ReinitializeQueryExpression();
            ClearFilters();
            await LoadCircuits();
        }

        private RelayCommand _copyCircuitNameCmd;
        public ICommand CopyCircuitNameCmd => _copyCircuitNameCmd ??= new RelayCommand(CopyCircuitName, () => { return SelectedCircuits.Count == 1; }, true);
        /// <summary>
        /// Enabled only for exactly one selected circuit; clears the application's virtual
        /// clipboard and puts that circuit's name on it.
        /// </summary>
        private void CopyCircuitName()
        {
            VirtualClipboard.Clear();
            VirtualClipboard.SetText(SelectedCircuits[0].Name);
        }

        private RelayCommand _selectCmd;
        public ICommand SelectCmd => _selectCmd ??= new RelayCommand(async () => { await SelectCircuit(); }, () => { return SelectedCircuits.Count == 1; }, true);
        /// <summary>
        /// Errors go to the trace output and are also shown in the pane's message label.
        /// </summary>
        private async Task SelectCircuit()
        {
            try
            {
                await NetworkAnalysisFacilityModule.Singleton.SelectCircuitInMap(_initialMap, SelectedTelecomDomainNetworkName, SelectedCircuits[0].Name);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine($"Error selecting circuit: {ex.Message}");
                DisplayErrorMessage(ex.Message);
            }
        }

        private RelayCommand _popupCmd;
        /// <summary>
        /// Needs a bound map because the popup is shown for the circuit's object ID in _initialMap.
        /// </summary>
        public ICommand PopupCmd => _popupCmd ??= new RelayCommand(async () => { await PopupCircuit(); }, () => { return SelectedCircuits.Count == 1 && _initialMap != null; }, true);
        private async Task PopupCircuit()
        {
            ClearMessageLabel();

            try
            {
                await NetworkAnalysisFacilityModule.Singleton.ShowPopupForCircuit(_initialMap, SelectedCircuits[0].ObjectID, SelectedTelecomDomainNetworkName);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex.Message);
            }
        }

        private RelayCommand _traceCmd;
        public ICommand TraceCmd => _traceCmd ??= new RelayCommand(async () => { await Trace(); }, () => { return SelectedCircuits.Count == 1 && !SelectedCircuits[0].IsDeleted; }, true);
        /// <summary>
        /// Traces the single selected, non-deleted circuit in the bound map. Tracing can change the
        /// map selection, which rebuilds SelectedRows, so the row that was active beforehand is put
        /// back if it is gone.
        /// </summary>
        private async Task Trace()
        {
            ClearMessageLabel();

            try
            {
                // A row counts as still present only when its table URI, object ID and display
                // text all match.
                var currentActiveRow = ActiveRow;
                await NetworkAnalysisFacilityModule.Singleton.TraceCircuit(_initialMap, SelectedTelecomDomainNetworkName, SelectedCircuits[0].Name);

                // check if the active row displayed text isn't shown
                if (currentActiveRow != null && !SelectedRows.Any(row => row.TableUri == currentActiveRow.TableUri && row.ObjectID == currentActiveRow.ObjectID && row.DisplayText == currentActiveRow.DisplayText))
                {
                    // Reinserts the row inside its table's group in ascending ObjectID order. For
                    // example, with rows of the same table having IDs 4 and 9 and an active row
                    // with ID 7, it goes before 9. If no ID is larger it goes after the group's
                    // last row, and if no row from its table is left it is appended.
                    var found = false;
                    for (var index = 0; index < SelectedRows.Count; ++index)
                    {
                        if (SelectedRows[index].TableUri == currentActiveRow.TableUri)
                        {
                            var selectedRowIndex = index;
                            for (; selectedRowIndex < SelectedRows.Count; ++selectedRowIndex)
                            {
                                if (SelectedRows[selectedRowIndex].TableUri != currentActiveRow.TableUri)
                                {
                                    break;
                                }

                                if (SelectedRows[selectedRowIndex].ObjectID > currentActiveRow.ObjectID)
                                {
                                    SelectedRows.Insert(selectedRowIndex, currentActiveRow);
                                    found = true;
                                    break;
                                }
                            }

                            if (found)
                            {
                                break;
                            }

                            // No larger ID was found, so selectedRowIndex now points just past the
                            // table's last row.
                            SelectedRows.Insert(selectedRowIndex, currentActiveRow);
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        SelectedRows.Add(currentActiveRow);
                    }

                    // If the rebuild chose a different active row, this restores the old one, and
                    // the setter then reloads that row's circuits. If the field still holds the
                    // same object, SetProperty reports no change and nothing reloads.
                    ActiveRow = currentActiveRow;
                }
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex.Message);
            }
        }

        private RelayCommand _exportCmd;
        public ICommand ExportCmd => _exportCmd ??= new RelayCommand(Export, () =>
        {
            // don't export the circuits if one of the circuit is selected from a network diagram map view.
            if (SelectedCircuits.Count > 0)
            {
                var mapView = MapView.Active;
                return mapView == null || mapView.Map?.MapType != MapType.NetworkDiagram;
            }

            return false;
        }, true);
        /// <summary>
        /// Opens the export tool dialog with the utility network layer URI, the network name and
        /// the comma-joined circuit names filled in. If there is no map or layer it opens the
        /// dialog with no arguments, and FindUtilityNetworkLayer is tried when GetUNLayer returns
        /// null.
        /// </summary>
        private void Export()
        {
            ClearMessageLabel();

            var arguments = new List<string>();
            var map = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView?.Map;
            var unLayer = NetworkAnalysisFacilityModule.Singleton.GetUNLayer(map) ?? NetworkAnalysisFacilityModule.FindUtilityNetworkLayer(map);
            if (map != null && unLayer != null)
            {
                arguments.Add(unLayer.URI);
                arguments.Add(SelectedTelecomDomainNetworkName);
                arguments.Add(string.Join(',', SelectedCircuits.Select(c => c.Name)));
            }

            Geoprocessing.OpenToolDialog(ExportCircuitsToolName, arguments);
        }

        private RelayCommand _modifyCmd;
        public ICommand ModifyCmd => _modifyCmd ??= new RelayCommand(async () => { await Modify(); }, () => { return SelectedCircuits.Count == 1 && !SelectedCircuits[0].IsDeleted && !IsNetworkDiagramMapViewActive(); }, true);
        /// <summary>
        /// Hands the single selected circuit to the create-circuit pane in modify mode and
        /// activates that pane. It does nothing when no network is selected or the pane is not
        /// found, and a GlobalID that is not a GUID is passed as Guid.Empty.
        /// </summary>
        private async Task Modify()
        {
            ClearMessageLabel();

            if (string.IsNullOrEmpty(SelectedTelecomDomainNetworkName))
            {
                return;
            }

            if (FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_CreateCircuitPane") is not CreateCircuitViewModel createCircuitPane)
            {
                return;
            }

            try
            {
                var circuit = SelectedCircuits[0];
                var globalId = Guid.TryParse(circuit.GlobalID, out Guid parsedGuid) ? parsedGuid : Guid.Empty;
                await createCircuitPane.InitializeForModify(circuit.Name, globalId, TelecomDomainNetworkNames, SelectedTelecomDomainNetworkName, _lastMapName);
                createCircuitPane.Activate();
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex.Message);
            }
        }

        private RelayCommand _verifyCmd;
        /// <summary>
        /// Several selected circuits can always go to the verify tool; a single one only when
        /// CanVerify allows it.
        /// </summary>
        public ICommand VerifyCmd => _verifyCmd ??= new RelayCommand(async () => { await Verify(); }, () => { return !IsNetworkDiagramMapViewActive() && (SelectedCircuits.Count > 1 || (SelectedCircuits.Count == 1 && CanVerify(SelectedCircuits[0]))); }, true);
        /// <summary>
        /// A single circuit is verified directly and its status is updated in place. Several
        /// circuits are sent to the verify tool dialog as the layer URI, the network name and the
        /// comma-joined names, and nothing opens without a map or a layer.
        /// </summary>
        private async Task Verify()
        {
            ClearMessageLabel();

            if (string.IsNullOrEmpty(SelectedTelecomDomainNetworkName))
            {
                return;
            }

            try
            {
                if (SelectedCircuits.Count == 1)
                {
                    var circuit = SelectedCircuits[0];
                    var verifyResults = await NetworkAnalysisFacilityModule.Singleton.VerifyCircuit(SelectedTelecomDomainNetworkName, circuit.Name);
                    // Success needs both a zero status and empty error text; a zero status that
                    // comes with error text still counts as a failure and is marked Invalid.
                    var (status, error, isDeleted) = verifyResults;

                    // Verify Success
                    if (status == 0 && string.IsNullOrEmpty(error))
                    {
                        circuit.UpdateCircuitStatus(CircuitStatus.Clean);
                        circuit.HasLastVerifiedDate = true;
                    }
                    else
                    {
                        if (status == CircuitInIslandNotFollowingCapacityConstraints)
                        {
                            circuit.UpdateCircuitStatus(CircuitStatus.Dirty);
                        }
                        else
                        {
                            circuit.UpdateCircuitStatus(CircuitStatus.Invalid);
                        }

                        DisplayErrorMessage(error);
                    }

                    // Checked last so that a deleted report overrides any status set above; a
                    // failed verify of a deleted circuit ends as Deleted while its error stays
                    // shown.
                    if (isDeleted.HasValue && isDeleted.Value)
                    {
                        circuit.UpdateCircuitStatus(CircuitStatus.Deleted);
                    }
                }
                else
                {
                    var map = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView?.Map;
                    if (map == null)
                    {
                        return;
                    }

                    var unLayer = NetworkAnalysisFacilityModule.Singleton.GetUNLayer(map);
                    if (unLayer == null)
                    {
                        return;
                    }

                    string[] selectedCircuits = [.. SelectedCircuits.Select(circuit => circuit.Name)];
                    var arguments = new List<string>() { unLayer.URI, SelectedTelecomDomainNetworkName, string.Join(',', selectedCircuits) };

                    Geoprocessing.OpenToolDialog(VerifyCircuitsToolName, arguments);
                }
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex.Message);
            }
        }

        private RelayCommand _deleteCmd;
        public ICommand DeleteCmd => _deleteCmd ??= new RelayCommand(async () => { await Delete(); }, () => { return SelectedCircuits.Count == 1 && !SelectedCircuits[0].IsDeleted && !IsNetworkDiagramMapViewActive(); }, true);
        /// <summary>
        /// Asks for confirmation, deletes the single selected circuit through the module, marks it
        /// Deleted and removes it from the list. The removal runs on the dispatcher because
        /// Circuits is bound to the view, and a failed delete leaves the circuit listed with the
        /// error shown.
        /// </summary>
        private async Task Delete()
        {
            ClearMessageLabel();

            if (string.IsNullOrEmpty(SelectedTelecomDomainNetworkName))
            {
                return;
            }

            var result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(GenericRes.ProceedQuestion, GenericRes.DeleteCircuit, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                var circuit = SelectedCircuits[0];
                await NetworkAnalysisFacilityModule.Singleton.DeleteCircuit(SelectedTelecomDomainNetworkName, circuit.Name);

                // delete successful
                circuit.UpdateCircuitStatus(CircuitStatus.Deleted);

                // Silently remove the circuit so the user does not see it
                await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Circuits.Remove(circuit);
                }));
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex.Message);
            }
        }

        private RelayCommand _generateDiagramCmd;
        /// <summary>
        /// Also requires a diagram template associated with the selected network, read through
        /// AssociatedDiagramTemplateName.
        /// </summary>
        public ICommand GenerateDiagramCmd => _generateDiagramCmd ??= new RelayCommand(async () => { await GenerateDiagram(); }, () => { return SelectedCircuits.Count == 1 && !SelectedCircuits[0].IsDeleted && !NAFacilityUtil.IsEmpty(AssociatedDiagramTemplateName); }, true);
        /// <summary>
        /// Builds a new network diagram from the associated template for the selected circuit's
        /// name.
        /// </summary>
        private async Task GenerateDiagram()
        {
            ClearMessageLabel();

            if (string.IsNullOrEmpty(SelectedTelecomDomainNetworkName))
            {
                return;
            }

            try
            {
                var circuit = SelectedCircuits[0];
                await NetworkAnalysisFacilityModule.InternalNetworkDiagramsHelper.NewDiagramFromCircuitName(AssociatedDiagramTemplateName, circuit.Name);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex.Message);
            }
        }

        #endregion

        #region Helper Methods
        /// <summary>
        /// Rebinds the pane to the incoming map; InitializeFromMap returns at once for a null map,
        /// e.g. when no view becomes active.
        /// </summary>
        private async void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
        {
            await InitializeFromMap(obj?.IncomingView?.Map);
        }

        /// <summary>
        /// Only selection changes in the active map are handled, and only while the pane is visible
        /// with a selection-based option and a bound map. The event's own selection is passed on,
        /// so the cache does not read the map selection again.
        /// </summary>
        private async void OnMapSelectionChanged(MapSelectionChangedEventArgs e)
        {
            var currentActiveMap = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView?.Map;
            if (e.Map != currentActiveMap)
            {
                return;
            }

            if (IsVisible && IsStartStopCircuitOption)
            {
                if (_initialMap != null)
                {
                    await CacheCircuitNamesFromCircuitOptionAsync(e.Map, e.Selection.ToDictionary());
                }
            }
        }

        /// <summary>
        /// Reloads only when a utility network layer's connection changed. EventHints and
        /// MapMembers are read as parallel lists, so the hint at each index belongs to the member
        /// at the same index.
        /// </summary>
        private async void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs e)
        {
            if (e == null || !e.EventHints.Contains(MapMemberEventHint.Connection))
            {
                return;
            }

            var foundMapMember = false;
            for (var index = 0; index < e.EventHints.Count; ++index)
            {
                if (e.EventHints[index] == MapMemberEventHint.Connection && e.MapMembers[index] is UtilityNetworkLayer)
                {
                    foundMapMember = true;
                    break;
                }
            }

            if (!foundMapMember)
            {
                return;
            }

            await LoadCircuits();
        }

        /// <summary>
        /// An edit made elsewhere discards all filters and the query expression and reloads.
        /// </summary>
        private async void OnCircuitEdited(CircuitEditedEventArgs a)
        {
            await Reset();
        }

        #region Event Handler subscription and unsubscription
        private SubscriptionToken _onMapClosingToken;
        /// <summary>
        /// Adds or removes the map-closing subscription. ??= keeps a repeated subscribe from
        /// registering twice, and the token is cleared after unsubscribing so a later subscribe
        /// works again.
        /// </summary>
        private void ManageSubscriptionToEvents(bool subscribe)
        {
            if (subscribe)
            {
                _onMapClosingToken ??= ArcGISMapClosingEvents.Subscribe(OnMapClosing);
            }
            else
            {
                if (_onMapClosingToken != null)
                {
                    ArcGISMapClosingEvents.Unsubscribe(_onMapClosingToken);
                }

                _onMapClosingToken = null;
            }
        }
        #endregion

        /// <summary>
        /// Unbinds only when the closing view shows the bound map, matched by URI. Only the circuit
        /// list is cleared; the networks and filters remain until the next InitializeFromMap.
        /// </summary>
        private void OnMapClosing(ArcGISMapClosingEventArgs obj)
        {
            var viewMap = obj?.MapView?.Map;
            if (viewMap == null)
            {
                return;
            }

            if (string.Equals(_initialMap?.URI ?? string.Empty, viewMap.URI))
            {
                _initialMap = null;
                _lastMapName = string.Empty;
                ClearCircuits();
            }
        }

        /// <summary>
        /// Entry point for reloads. A selection-based option with no cached names empties the list
        /// without querying. Up to 1000 names go into an IN clause, and more names go to the
        /// module's large-count query, whose clause holds only the status and text conditions.
        /// </summary>
        internal async Task LoadCircuits()
        {
            if (IsStartStopCircuitOption && _circuitNamesFromSelection.Count == 0)
            {
                ClearCircuits();
                return;
            }

            if (_circuitNamesFromSelection.Count <= 1000) // Normal flow
            {
                var whereClause = GenerateWhereClause();
                await LoadCircuits(whereClause);
            }
            else // Special flow if the circuit option count is greater than 1000
            {
                var statusAndFilterTextWhereClause = GenerateStatusAndFilterTextWhereClause();
                await LoadCircuitsWithLargeCircuitOptionCount(statusAndFilterTextWhereClause);
            }
        }

        /// <summary>
        /// Returns early when no networks are loaded or a load is already running. The finally
        /// resets the flag even if the query throws, and the exception then reaches the caller.
        /// </summary>
        private async Task LoadCircuits(string whereClause)
        {
            if (TelecomDomainNetworkNames.Count == 0)
            {
                return;
            }

            if (IsLoadingCircuits)
            {
                return;
            }

            try
            {
                IsLoadingCircuits = true;

                using var source = new CancelableProgressorSource(progressor => { });
                var loadedCircuits = await NetworkAnalysisFacilityModule.Singleton.GetCircuitsInMap(SelectedTelecomDomainNetworkName, whereClause);

                await UpdatePaneWithLoadedCircuits(loadedCircuits);
            }
            finally
            {
                IsLoadingCircuits = false;
            }
        }

        /// <summary>
        /// Passes the cached names to the module as an array together with the status and text
        /// clause; the flag handling matches the where-clause load.
        /// </summary>
        private async Task LoadCircuitsWithLargeCircuitOptionCount(string statusAndFilterTextWhereClause)
        {
            if (TelecomDomainNetworkNames.Count == 0)
            {
                return;
            }

            try
            {
                IsLoadingCircuits = true;

                using var source = new CancelableProgressorSource(progressor => { });
                var loadedCircuits = await NetworkAnalysisFacilityModule.Singleton.GetCircuitsInMapWithLargeCircuitOptionCount(SelectedTelecomDomainNetworkName, statusAndFilterTextWhereClause, [.. _circuitNamesFromSelection]);

                await UpdatePaneWithLoadedCircuits(loadedCircuits);
            }
            finally
            {
                IsLoadingCircuits = false;
            }
        }

        /// <summary>
        /// Replaces Circuits on the UI thread from a two-dimensional result with one circuit per
        /// row, then initializes the query expression if it is still uninitialized. A null or empty
        /// result leaves the list empty.
        /// </summary>
        private async Task UpdatePaneWithLoadedCircuits(object[,] circuitInfos)
        {
            await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    ClearCircuits();
                    if (circuitInfos == null || circuitInfos.Length == 0)
                    {
                        return;
                    }

                    var numberOfProperties = Constants.NumberOfColumnsInCircuitInfo;
                    // The row count is derived from the total element count; for example, with 10
                    // columns, 30 elements give 3 rows. Constants.NumberOfColumnsInCircuitInfo
                    // must therefore match the second dimension.
                    int nRows = circuitInfos.Length / numberOfProperties;
                    for (int row = 0; row < nRows; ++row)
                    {
                        var name = circuitInfos[row, 0]?.ToString();
                        // Columns are read by fixed position: name, object ID and description,
                        // then the columns marked below. The casts throw if a column holds another
                        // type, and the catch then logs the error and keeps the rows added so far.
                        var objectId = (long)circuitInfos[row, 1];
                        var description = circuitInfos[row, 2]?.ToString();

                        // GLOBALID
                        // STATUS
                        // IS LOOP
                        // globalId could be null for deleted rows
                        var globalId = circuitInfos[row, 3]?.ToString();
                        var status = (CircuitStatus)circuitInfos[row, 4];
                        var isLoop = (bool)circuitInfos[row, 5];

                        // DIRECTION
                        var directionAsInt = Convert.ToInt32(circuitInfos[row, 6]);

                        // CATEGORIES
                        // HAS LAST VERIFIED DATE
                        var categories = circuitInfos[row, 7]?.ToString();
                        var hasLastVerifiedDate = Convert.ToInt32(circuitInfos[row, 8]);

                        // CREATION DATE
                        var creationDate = circuitInfos[row, 9]?.ToString();
                        Circuits.Add(new Circuit(name, objectId, description, globalId, status, isLoop, directionAsInt, categories, hasLastVerifiedDate, creationDate));
                    }

                    NotifyPropertyChanged(() => SelectedCircuitsText);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("FindCircuitsViewModel.LoadCircuits failed: " + ex.Message);
                }
            }));

            await InitializeQueryExpression();
        }

        /// <summary>
        /// For selection-based options, appends an IN clause of the cached names to the status and
        /// text clause, doubling single quotes; for example, the names A and O'B give NAME IN
        /// ('A','O''B').
        /// </summary>
        private string GenerateWhereClause()
        {
            var statusAndFilterTextWhereClause = GenerateStatusAndFilterTextWhereClause();
            if (IsStartStopCircuitOption && _circuitNamesFromSelection.Count > 0)
            {
                var circuitOptionWhereClause = $"{NameField} IN ({string.Join(',', _circuitNamesFromSelection.Select(name => $"'{name?.Replace("'", "''")}'"))})";
                return $"{statusAndFilterTextWhereClause} AND {circuitOptionWhereClause}";
            }
            else
            {
                return statusAndFilterTextWhereClause;
            }
        }

        /// <summary>
        /// Picks one status condition in priority order: the Deleted option, then the clean, dirty
        /// and invalid flags, and otherwise every status except deleted. A name filter adds a LIKE
        /// with quotes doubled, e.g. the text ab gives NOT STATUS = 3 AND NAME LIKE '%ab%'.
        /// </summary>
        private string GenerateStatusAndFilterTextWhereClause()
        {
            var statusWhereClause = string.Empty;
            if (IsDeletedCircuitOption)
            {
                statusWhereClause = $"{StatusField} = {StatusDeleted}";
            }
            else if (IsFilteringByCleanStatus)
            {
                statusWhereClause = $"{StatusField} = {StatusClean}";
            }
            else if (IsFilteringByDirtyStatus)
            {
                statusWhereClause = $"{StatusField} = {StatusDirty}";
            }
            else if (IsFilteringByInvalidStatus)
            {
                statusWhereClause = $"{StatusField} = {StatusInvalid}";
            }
            else
            {
                statusWhereClause = $"NOT {StatusField} = {StatusDeleted}";
            }

            if (string.IsNullOrEmpty(FilterText))
            {
                return statusWhereClause;
            }

            return $"{statusWhereClause} AND {NameField} LIKE '%{FilterText.Replace("'", "''")}%'";
        }

        /// <summary>
        /// Clears the network names, filters, circuits and the diagram template cache;
        /// InitializeFromMap calls it before loading a newly bound map.
        /// </summary>
        internal void ResetPane()
        {
            ClearMessageLabel();

            TelecomDomainNetworkNames.Clear();

            ClearFilters();
            ClearCircuits();

            _prevCurrentUNLayerURI = string.Empty;
            _associatedDiagramTemplateName = string.Empty;
            _prevSelectedTelecomDomainNetworkName = string.Empty;
        }

        private void ClearCircuits()
        {
            Circuits.Clear();
            NotifyPropertyChanged(() => SelectedCircuitsText);
        }

        /// <summary>
        /// Sets the option through its field rather than the setter, so no reload or selection
        /// recompute starts, and raises the notifications by hand. Reset and
        /// FilterByQueryExpression load right after calling it.
        /// </summary>
        private void ClearFilters()
        {
            FilterText = string.Empty;
            IsFilteringByCleanStatus = false;
            IsFilteringByDirtyStatus = false;
            IsFilteringByInvalidStatus = false;
            _selectedCircuitOption = CircuitOptions[0];
            NotifyPropertyChanged(() => SelectedCircuitOption);
            NotifyPropertyChanged(() => IsStartStopCircuitOption);
            NotifyPropertyChanged(() => IsDeletedCircuitOption);

            SelectedRows.Clear();
        }

        private async Task InitializeQueryExpression()
        {
            // Only initialize the query expression once
            // This will allow the user to still work with whatever clause that was specified in the query expression if they switch map views until they click reset.
            if (QueryExpression.State != QueryBuilderState.UnInitialized || string.IsNullOrEmpty(SelectedTelecomDomainNetworkName))
            {
                return;
            }

            try
            {
                var connection = await NetworkAnalysisFacilityModule.Singleton.GetCircuitTableDataConnection(SelectedTelecomDomainNetworkName);
                if (connection == null)
                {
                    return;
                }

                await QueryExpression.InitializeAsync([connection], string.Empty, Progressor.None, false);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Unlike InitializeQueryExpression, this always discards the current expression and its
        /// clause and connects a new one, without first checking the selected network.
        /// </summary>
        private async Task ReinitializeQueryExpression()
        {
            QueryExpression.Dispose();
            QueryExpression = new QueryBuilderExpression
            {
                Mode = QueryBuilderMode.WhereClauseOnly
            };

            try
            {
                var connection = await NetworkAnalysisFacilityModule.Singleton.GetCircuitTableDataConnection(SelectedTelecomDomainNetworkName);
                if (connection == null)
                {
                    return;
                }

                await QueryExpression.InitializeAsync([connection], string.Empty, Progressor.None, false);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Binds the pane to a map. A first call, a changed layer URI or a previously empty URI
        /// resets the pane, rebuilds the query expression and lets the module load the map, then
        /// records the map name, layer URI and template. When the same layer is still in use, it
        /// only refreshes the selection cache for selection-based options.
        /// </summary>
        private async Task InitializeFromMap(Map map)
        {
            if (map == null)
            {
                return;
            }

            var currentUNLayerURI = NetworkAnalysisFacilityModule.Singleton.GetCurrentUNLayerURI(map) ?? string.Empty;
            if (_initialMap != null)
            {
                // For example, switching between two views of the same utility network keeps the
                // pane, filters and list as they are.
                var shouldReinitialize = _prevCurrentUNLayerURI == string.Empty || _prevCurrentUNLayerURI != currentUNLayerURI;
                if (map.MapType == MapType.NetworkDiagram)
                {
                    // don't treat a network diagram without a utility network layer as a different map
                    if (currentUNLayerURI == string.Empty)
                    {
                        shouldReinitialize = false;
                    }
                }

                if (!shouldReinitialize)
                {
                    if (IsStartStopCircuitOption)
                    {
                        await CacheCircuitNamesFromCircuitOptionAsync();
                    }

                    return;
                }
            }

            _initialMap = map;

            ResetPane();
            QueryExpression.Dispose();
            QueryExpression = new QueryBuilderExpression { Mode = QueryBuilderMode.WhereClauseOnly };
            // The network name recorded below is whatever the pane holds after this call.
            await NetworkAnalysisFacilityModule.Singleton.LoadFindCircuitsPane(this, map);

            _lastMapName = map.Name;
            _prevCurrentUNLayerURI = currentUNLayerURI;
            _prevSelectedTelecomDomainNetworkName = SelectedTelecomDomainNetworkName;
            _associatedDiagramTemplateName = NetworkAnalysisFacilityModule.InternalNetworkDiagramsHelper.GetAssociatedDiagramTemplateName(_prevCurrentUNLayerURI, _prevSelectedTelecomDomainNetworkName);
        }

        /// <summary>
        /// Version for the SelectedCircuitOption setter, which cannot await: the active map's
        /// selection is read on the worker thread without waiting for the result.
        /// </summary>
        private void CacheCircuitNamesFromCircuitOptionSync()
        {
            var map = MapView.Active?.Map;
            if (map == null)
            {
                return;
            }

            _ = QueuedTask.Run(() =>
            {
                var selectionSetDictionary = map.GetSelection().ToDictionary();
                CacheCircuitNamesFromCircuitOptions(map, selectionSetDictionary);
            });
        }

        /// <summary>
        /// Awaitable version that reads the active map's selection on the worker thread.
        /// </summary>
        private async Task CacheCircuitNamesFromCircuitOptionAsync()
        {
            var map = MapView.Active?.Map;
            if (map == null)
            {
                return;
            }

            await QueuedTask.Run(() =>
            {
                var selectionSetDictionary = map.GetSelection().ToDictionary();
                CacheCircuitNamesFromCircuitOptions(map, selectionSetDictionary);
            });
        }

        /// <summary>
        /// Uses the selection already supplied by the selection-changed event.
        /// </summary>
        private async Task CacheCircuitNamesFromCircuitOptionAsync(Map map, Dictionary<MapMember, List<long>> selectionSetDictionary)
        {
            await QueuedTask.Run(() =>
            {
                CacheCircuitNamesFromCircuitOptions(map, selectionSetDictionary);
            });
        }

        /// <summary>
        /// Every caller runs it inside QueuedTask.Run. It rebuilds SelectedRows from the selection,
        /// keeps the prior active row if it is still present or else takes the first row, resolves
        /// that row's circuit names and reloads on the UI thread. An empty selection clears the
        /// names and rows and reloads, which yields an empty list.
        /// </summary>
        private void CacheCircuitNamesFromCircuitOptions(Map map, Dictionary<MapMember, List<long>> selectionSetDictionary)
        {
            var circuitQueryLocationType = GetCircuitQueryLocationType();
            if (circuitQueryLocationType == -1)
            {
                return;
            }

            if (selectionSetDictionary.Count == 0)
            {
                _circuitNamesFromSelection.Clear();
                lock (_selectedRowsLock)
                {
                    SelectedRows.Clear();
                }
                Application.Current.Dispatcher.Invoke(() => _ = LoadCircuits());
                return;
            }

            var displayNamesDictionary = NetworkAnalysisFacilityModule.Singleton.GetDisplayNamesMapping(map, selectionSetDictionary);
            FindCircuitFeature activeRow = null;
            lock (_selectedRowsLock)
            {
                activeRow = ActiveRow;
                SelectedRows.Clear();
                // Tracks object IDs per table, keyed by the group URI for subtype members, so a
                // feature reached through both a subtype member and its group is listed only once.
                var tableUriToAddedObjectIds = new Dictionary<string, HashSet<long>>();
                foreach (var mapMemberAndFeatureDisplayValuePair in displayNamesDictionary)
                {
                    var tableUri = mapMemberAndFeatureDisplayValuePair.Key.URI;
                    var cachedTableUri = tableUri;
                    var isSubtypeMapMember = false;
                    var mapMemberName = NAFacilityUtil.GenerateMapMemberDisplayName(mapMemberAndFeatureDisplayValuePair.Key);

                    if (mapMemberAndFeatureDisplayValuePair.Key is StandaloneTable standaloneTable)
                    {
                        // if the current feature belongs to a subtype in a subtype table.
                        if (standaloneTable.IsSubtypeTable)
                        {
                            if (standaloneTable.Parent is SubtypeGroupTable subtypeGroupTable)
                            {
                                cachedTableUri = subtypeGroupTable.URI;
                                isSubtypeMapMember = true;
                            }
                        }
                    }
                    else if (mapMemberAndFeatureDisplayValuePair.Key is FeatureLayer featureLayer)
                    {
                        // if the current feature belongs to a subtype in a subtype layer.
                        if (featureLayer.IsSubtypeLayer)
                        {
                            if (featureLayer.Parent is SubtypeGroupLayer subtypeGroupLayer)
                            {
                                cachedTableUri = subtypeGroupLayer.URI;
                                isSubtypeMapMember = true;
                            }
                        }
                    }
                    else
                    {
                        // shouldn't come here
                        continue;
                    }

                    // A later member for a table already seen adds only new IDs. For a subtype
                    // member, a repeated ID replaces the row whose TableUri equals the group URI,
                    // so the subtype's name and display value take its place.
                    if (tableUriToAddedObjectIds.TryGetValue(cachedTableUri, out var addedObjectIds))
                    {
                        foreach (var displayValuePair in mapMemberAndFeatureDisplayValuePair.Value)
                        {
                            var objectId = displayValuePair.objectId;
                            var displayValue = displayValuePair.displayValue;
                            if (addedObjectIds.Add(objectId))
                            {
                                SelectedRows.Add(new FindCircuitFeature(tableUri, objectId, mapMemberName, displayValue));
                            }
                            else
                            {
                                if (isSubtypeMapMember)
                                {
                                    var indexToReplaceAt = -1;
                                    for (var index = 0; index < SelectedRows.Count; ++index)
                                    {
                                        if (SelectedRows[index].TableUri == cachedTableUri && SelectedRows[index].ObjectID == objectId)
                                        {
                                            indexToReplaceAt = index;
                                            break;
                                        }
                                    }

                                    if (indexToReplaceAt > -1)
                                    {
                                        // a key is always unique so the number of selected rows should have been the same
                                        SelectedRows.RemoveAt(indexToReplaceAt);
                                        SelectedRows.Insert(indexToReplaceAt, new FindCircuitFeature(tableUri, objectId, mapMemberName, displayValue));
                                    }
                                }
                            }
                        }

                        continue;
                    }

                    // add all the keys
                    foreach (var displayValuePair in mapMemberAndFeatureDisplayValuePair.Value)
                    {
                        var objectId = displayValuePair.objectId;
                        var displayValue = displayValuePair.displayValue;
                        SelectedRows.Add(new FindCircuitFeature(tableUri, objectId, mapMemberName, displayValue));
                    }

                    // Records the IDs of this member under the group URI, or under its own URI for
                    // non-subtype members.
                    tableUriToAddedObjectIds.Add(cachedTableUri, [.. mapMemberAndFeatureDisplayValuePair.Value.Select(pair => pair.objectId)]);
                }
            }

            // With no usable rows, the cached names and the circuit list keep their previous
            // values.
            if (NAFacilityUtil.IsEmpty(SelectedRows))
            {
                return;
            }

            // initialize the active row to one of the selected row.
            if (SelectedRows.Contains(activeRow))
            {
                // Written to the field so the setter's lookup and reload do not also run; this
                // method does the single reload at its end.
                _activeRow = activeRow;
            }
            else
            {
                _activeRow = SelectedRows.First();
            }
            NotifyPropertyChanged(() => ActiveRow);

            // cache the circuit names from the selection
            if (map.MapType == MapType.NetworkDiagram)
            {
                // Same split as the ActiveRow setter: diagram maps use the diagram helper, and
                // other maps use the module.
                _circuitNamesFromSelection = NetworkAnalysisFacilityModule.InternalNetworkDiagramsHelper.GetCircuitNamesFromObject(SelectedTelecomDomainNetworkName, ActiveRow.TableUri, ActiveRow.ObjectID, circuitQueryLocationType);
            }
            else
            {
                _circuitNamesFromSelection = NetworkAnalysisFacilityModule.Singleton.GetCircuitNamesFromCircuitOption(map, SelectedTelecomDomainNetworkName, ActiveRow.TableUri, ActiveRow.ObjectID, circuitQueryLocationType);
            }

            ClearMessageLabel();
            Application.Current.Dispatcher.Invoke(() => _ = LoadCircuits());
        }

        private int GetCircuitQueryLocationType()
        {
            if (SelectedCircuitOption == GenericRes.FromCircuitsOption)
            {
                return QueryLocationStart;
            }
            else if (SelectedCircuitOption == GenericRes.ToCircuitsOption)
            {
                return QueryLocationStop;
            }
            else if (SelectedCircuitOption == GenericRes.PathCircuitsOption)
            {
                return QueryLocationAll;
            }

            return -1;
        }
        #endregion

        #region Circuit Verification

        /// <summary>
        /// Determines if a circuit can be verified or not.
        /// </summary>
        /// <param name="circuit">Circuit to be verified</param>
        /// <returns>True if it can be verified; false otherwise.</returns>
        private static bool CanVerify(Circuit circuit)
        {
            // Dirty circuits and clean ones that were never verified qualify; invalid or deleted
            // ones don't.
            if (circuit.IsDeleted)
            {
                return false;
            }

            var circuitStatus = circuit.CircuitStatus;
            return circuitStatus == CircuitStatus.Dirty || (circuitStatus == CircuitStatus.Clean && !circuit.HasLastVerifiedDate);
        }

        #endregion

        #region Silent Update
        /// <summary>
        /// Sets the network without the setter so no reload starts, while still notifying the
        /// bindings; the name list is notified too so the view refreshes it.
        /// </summary>
        internal void SilentlyUpdateSelectedTelecomDomainNetwork(string telecomDomainNetworkName)
        {
            _selectedTelecomDomainNetworkName = telecomDomainNetworkName;
            NotifyPropertyChanged(() => SelectedTelecomDomainNetworkName);
            NotifyPropertyChanged(() => TelecomDomainNetworkNames);
        }
        #endregion

        #region Message Label
        /// <summary>
        /// Hides the pane's message label and empties it; most actions call this first so an old
        /// error doesn't stay shown.
        /// </summary>
        private void ClearMessageLabel()
        {
            StatusMessage = string.Empty;
            ShowStatusMessage = false;
            MessageType = MessageType.Unknown;
        }

        /// <summary>
        /// Shows the message as an error in the pane's label until the next action clears it.
        /// </summary>
        private void DisplayErrorMessage(string errorMessage)
        {
            StatusMessage = errorMessage;
            ShowStatusMessage = true;
            MessageType = MessageType.Error;
        }

        private void DisplayWarningMessage(string warningMessage)
        {
            StatusMessage = warningMessage;
            ShowStatusMessage = true;
            MessageType = MessageType.Warning;
        }

        #endregion
    }
}
