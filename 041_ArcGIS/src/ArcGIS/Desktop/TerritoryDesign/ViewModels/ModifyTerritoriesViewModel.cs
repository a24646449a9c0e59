/*
 * Backs a dock pane that shows a table of territories, holding its data source, selected row,
 * filter and drill state, forecast and chart toggles, and commands. The constructor subscribes to
 * the territory-design model's ActiveSolutionChanged and to map, project and edit events, and
 * _Uninitialize detaches each of them; it runs from UninitializeAsync, or from the finalizer if it
 * has not already run. Changes to the selected row, filter text and map state go through delayed
 * invokers and then QueuedTask work, which rebuilds filtered rows and invalidates or recomputes
 * forecasts. HasProjectEdits caches the project's edit state and, when that changes, raises
 * notifications for the many tooltips that depend on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.TerritoryDesign.Controls;
using ArcGIS.Desktop.TerritoryDesign.Events;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
    internal partial class ModifyTerritoriesViewModel : DockPane
    {
        public const string DockPaneID = "esri_territorydesign_ModifyTerritories_Dockpane";

        #region UI Property

        /// <summary>
        /// Resolved once in the constructor from application resources, with a fallback to
        /// DefaultTableForeground, so neither brush is ever null after construction.
        /// </summary>
        private Brush _unassignForeground;
        private Brush _assignForeground;

        public Brush UnAssignForeground
        {
            get { return _unassignForeground; }
        }
        public Brush AssignForeground
        {
            get { return _assignForeground; }
        }

        /// <summary>
        /// Fixed width returned on every read; it has no backing field and never raises a change
        /// notification.
        /// </summary>
        public double BarChartWidth
        {
            get => 50.0;
        }

        public Brush DefaultTableForeground { get; set; }

        #endregion UI Property

        private bool _bIsShowDifferenceOn;
        private bool _bIsForecastOn;

        bool _showParentColumn = true;
        /// <summary>
        /// The getter combines the user's choice with HasParents. For example, a stored true with
        /// HasParents false reads as false, so the parent column stays hidden when no parent level
        /// exists.
        /// </summary>
        public bool IsShowParentColumnOn { 
            get
            {
                return _showParentColumn && HasParents;
            }
            set
            {
                // The active level is rebuilt only when the stored value actually changes. It is
                // rebuilt with the current _activeLevel, so the table is regenerated with or
                // without the parent column.
                if (SetProperty(ref _showParentColumn, value))
                    _solutionActiveLevelChangedAsync(_activeLevel);
            }
        }

        #region Edit and Save

        /// <summary>
        /// Raising HasProjectEdits makes bindings re-read its getter, which refreshes the cached
        /// flag and the dependent tooltips. Raising InfoMessage refreshes the status text. The
        /// handler returns a completed task because the subscription expects a Task.
        /// </summary>
        private Task OnEditCompleted(EditCompletedEventArgs arg)
        {
            NotifyPropertyChanged("HasProjectEdits");
            NotifyPropertyChanged("InfoMessage");
            return Task.FromResult(0);
        }

        private bool _hasProjectEdits;
        /// <summary>
        /// The getter has a side effect: it compares the live Project.Current.HasEdits against the
        /// cached flag. When they differ, it updates the cache and notifies every tooltip whose
        /// text depends on pending edits. A missing project counts as having no edits.
        /// </summary>
        public bool HasProjectEdits
        {
            get
            {
                var hasEdits = Project.Current?.HasEdits == true;
                if (hasEdits != _hasProjectEdits)
                {
                    _hasProjectEdits = hasEdits;
                    NotifyPropertyChanged("HasProjectEdits");
                    NotifyPropertyChanged("AssignToTerritoryButtonDisabledToolTip");
                    NotifyPropertyChanged("OpenSelectedFeaturesButtonDisabledToolTip");
                    NotifyPropertyChanged("UnassignButtonDisabledToolTip");
                    NotifyPropertyChanged("UnassignFromTerritoryButtonDisabledToolTip");
                    NotifyPropertyChanged("LockTerritoryButtonTipFooter");
                    NotifyPropertyChanged("LockTerritoryButtonDisabledToolTip");
                    NotifyPropertyChanged("UnLockTerritoryButtonTipFooter");
                    NotifyPropertyChanged("UnLockTerritoryButtonDisabledToolTip");
                    NotifyPropertyChanged("LockTerritoryCenterButtonTipFooter");
                    NotifyPropertyChanged("LockTerritoryCenterButtonDisabledToolTip");
                    NotifyPropertyChanged("UnLockTerritoryCenterButtonTipFooter");
                    NotifyPropertyChanged("UnLockTerritoryCenterButtonDisabledToolTip");
                    NotifyPropertyChanged("CreateTerritoryButtonDisabledToolTip");
                    NotifyPropertyChanged("DeleteTerritoryButtonDisabledToolTip");
                    NotifyPropertyChanged("RenameTerritoryButtonDisabledToolTip");
                    NotifyPropertyChanged("OpenTerritoryFeaturesButtonDisabledToolTip");
                    NotifyPropertyChanged("RefreshTerritoriesTableButtonDisabledToolTip");
                }

                return _hasProjectEdits;
            }
        }

        private RelayCommand _saveProjectEditsCmd;
        public ICommand SaveProjectEditsCmd
        {
            get
            {
                // The command is created lazily and reused. The body rechecks HasProjectEdits
                // because the edit state can change between the can-execute check and execution;
                // with no edits, nothing is saved.
                return _saveProjectEditsCmd ?? (_saveProjectEditsCmd = new RelayCommand(async () =>
                {
                    if (HasProjectEdits)
                        await Project.Current.SaveEditsAsync();
                }, () => HasProjectEdits, true, true));
            }
        }

        private RelayCommand _discardProjectEditsCmd;
        public ICommand DiscardProjectEditsCmd
        {
            get
            {
                // Same lazy pattern as the save command. The body rechecks HasProjectEdits and
                // discards only when there are edits.
                return _discardProjectEditsCmd ?? (_discardProjectEditsCmd = new RelayCommand(async () =>
                {
                    if (HasProjectEdits)
                        await Project.Current.DiscardEditsAsync();
                }, () => HasProjectEdits, true, true));
            }

        }

        #endregion Edit and Save

        #region Data class member

        private bool _hasParents;
        public bool HasParents {
            get { return _hasParents; }
            set {
                 // IsShowParentColumnOn reads HasParents, so it is notified as well whenever this
                 // value changes.
                 if (SetProperty(ref _hasParents, value, "HasParents"))
                    NotifyPropertyChanged("IsShowParentColumnOn");
            }
        }

        private bool _hasCentersLayer;
        public bool HasCentersLayer {
            // Reads false at the base level (0) and before any level is active (-1), even when the
            // stored flag is true. A change of _activeLevel alone does not raise a notification
            // here.
            get { return _hasCentersLayer && _activeLevel > 0; }
            set { SetProperty(ref _hasCentersLayer, value, "HasCentersLayer"); }
        }

        /// <summary>
        /// Call this after the data source or its columns change. Each listed property is computed
        /// from _CurrentDatasource.Columns and has no setter to raise its own notification.
        /// </summary>
        private void NotifyVariableDependentProps()
        {
            NotifyPropertyChanged("HasDataColumns");
            NotifyPropertyChanged("HasTDVariableColumns");
            NotifyPropertyChanged("ShowChartComponents");
            NotifyPropertyChanged("IsShowChartOn");
        }
        /// <summary>
        /// Both properties read false while there is no current data source.
        /// </summary>
        public bool HasDataColumns { get => _CurrentDatasource != null && _CurrentDatasource.Columns.DataColumnsCnt > 0; }
        public bool HasTDVariableColumns { get => _CurrentDatasource != null && _CurrentDatasource.Columns.TDVarColumnsCnt > 0; }

        private TerritoryDesignSolution _currentSolution;
        public TerritoryDesignSolution ActiveSolution { get { return _currentSolution; } }

        FeatureLayer   _baseLayer;
        FeatureLayer   _activeLayer;
        FeatureLayer   _parentLayer;

        /// <summary>
        /// Kept so _Uninitialize can unsubscribe the map selection handler by token and then clear
        /// it, which makes a second teardown skip that step.
        /// </summary>
        ArcGIS.Core.Events.SubscriptionToken _mapSelectionChangedToken;

        /// <summary>
        /// Set at the end of _Uninitialize. The finalizer checks it so that teardown is not
        /// repeated after UninitializeAsync has already run it.
        /// </summary>
        private bool _uninitialized;

        #endregion Data class member

        #region Construction Destruction and Initialization

        /// <summary>
        /// Every subscription made here has a matching removal in _Uninitialize. Any subscription
        /// added here must also be removed there, or the handlers keep this view model reachable.
        /// </summary>
        protected ModifyTerritoriesViewModel()
        {
            TerritoryDesignModule.Model.ActiveSolutionChanged += Model_ActiveSolutionChangedAsync;
            _SubscribeToMapSelectionChangedEvent();
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged, false);
            ViewerExtentChanged.Subscribe(OnMapExtentChanged, false);
            TDSolutionChangedEvent.Subscribe(OnTDSolutionChanged, false);
            TerritoriesReassignedEvent.Subscribe(OnTerritoriesReassigned, false);
            ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
            LayerFieldDescriptionChangedEvents.Subscribe(OnLayerFieldDescriptionChanged, false);
            ProjectClosingEvent.Subscribe(OnProjectClosing, false);
            ProjectCloseCanceledEvent.Subscribe(OnProjectCloseCanceled, false);
            ProjectClosedEvent.Subscribe(OnProjectClose, false);
            EditCompletedEvent.Subscribe(OnEditCompleted, false);

            // TryFindResource returns null when the key is absent. Each brush falls back to
            // DefaultTableForeground, which itself falls back to DarkGray.
            DefaultTableForeground = Application.Current.TryFindResource("Esri_Gray155") as Brush;
            if (DefaultTableForeground == null)
                DefaultTableForeground = Brushes.DarkGray;

            _unassignForeground = Application.Current.TryFindResource("Esri_Red4") as Brush;
            if (_unassignForeground == null)
                _unassignForeground  = DefaultTableForeground;
            _assignForeground = Application.Current.TryFindResource("Esri_Green4") as Brush;
            if (_assignForeground == null)
                _assignForeground = DefaultTableForeground;
        }
        /// <summary>
        /// Runs teardown only if UninitializeAsync has not already done it.
        /// </summary>
        ~ModifyTerritoriesViewModel()
        {
            if (_uninitialized)
                return;

            _Uninitialize();
        }

        /// <summary>
        /// Running forecast work is canceled and any pending edit is dropped first, before handlers
        /// are detached. The solution's events are removed while _currentSolution still refers to
        /// it; the field is cleared only afterwards.
        /// </summary>
        protected void _Uninitialize()
        {
            CancelUpdateForecast();
            _doCancelEdit();
            if (_currentSolution != null)
            {
                _currentSolution.ActiveLevelChanged -= Solution_ActiveLevelChangedAsync;
                _currentSolution.DropTargetChanged -= Solution_DropTargetTerritoryChanged;
            }

            TerritoryDesignModule.Model.ActiveSolutionChanged -= Model_ActiveSolutionChangedAsync;
            if (_mapSelectionChangedToken != null)
            {
                MapSelectionChangedEvent.Unsubscribe(_mapSelectionChangedToken);
                _mapSelectionChangedToken = null;
            }

            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);
            ViewerExtentChanged.Unsubscribe(OnMapExtentChanged);
            TDSolutionChangedEvent.Unsubscribe(OnTDSolutionChanged);
            TerritoriesReassignedEvent.Unsubscribe(OnTerritoriesReassigned);
            ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
            LayerFieldDescriptionChangedEvents.Unsubscribe(OnLayerFieldDescriptionChanged);
            ProjectClosingEvent.Unsubscribe(OnProjectClosing);
            ProjectCloseCanceledEvent.Unsubscribe(OnProjectCloseCanceled);
            ProjectClosedEvent.Unsubscribe(OnProjectClose);
            EditCompletedEvent.Unsubscribe(OnEditCompleted);

            _currentSolution = null;
            _uninitialized = true;
        }

        /// <summary>
        /// The pane is hidden, then torn down, then the assign command is released, and finally the
        /// base class completes its own uninitialization.
        /// </summary>
        protected override Task UninitializeAsync()
        {
            if (IsVisible)
                IsVisible = false;

            _Uninitialize();

            ClearRelayCommand(ref _assignToTerritoryCmd);

            return base.UninitializeAsync();
        }

        #endregion Construction Destruction and Initialization

        /// <summary>
        /// -1 means no level is active yet, and 0 is the base level. HighLevel and HasCentersLayer
        /// treat only values above 0 as upper levels.
        /// </summary>
        int _activeLevel = -1;

        object _territoryCollectionLockObject = new object();
        object _territoryFCollectionLockObject = new object();
        object _SelectedBaseFeaturesLockObject = new object();

        /// <summary>
        /// Symbology state is kept separately for the active level's layer and the parent level's
        /// layer.
        /// </summary>
        LayerSymbologyInfo _activeLayerSymbologyInfo = new LayerSymbologyInfo();
        LayerSymbologyInfo _parentLayerSymbologyInfo = new LayerSymbologyInfo();

        DataTableSource _terrsData = new DataTableSource();
        DataTableSource _terrsDataAdv = new DataTableSource();

        /// <summary>
        /// Column indexes stay -1 until the table columns are built. SelectedTerritory and other
        /// lookups index rows with them.
        /// </summary>
        public int TerritoryLockedColumn { get; private set; } = -1;
        public int CenterLockedColumn { get; private set; } = -1;
        public int TerritoryNameColumn { get; private set; } = -1;
        public int ParentColumn { get; private set; } = -1;


        public Territory SelectedTerritory { 
            get
            {
                // The territory-name cell holds the Territory object itself, so the cell is cast
                // rather than parsed. The result is null when no row is selected or the cell is
                // not a Territory.
                return (_selectedRow?[TerritoryNameColumn]) as Territory;
            }
        }

        #region SelectedRow

        // This is the row in the ttable of territories and picked by teh user to be zoomed to
        DataTableSourceRow _scrollToRow = null;
        public DataTableSourceRow ScrollToRow
        {
            get { return _scrollToRow; }
            set
            {
                SetProperty(ref _scrollToRow, value, "ScrollToRow");
            }
        }
        /// <summary>
        /// _selectedRowBeforeFilter remembers the last non-null selection. Setting SelectedRow to
        /// null leaves it unchanged, so that territory keeps its IsSelected flag until a different
        /// territory is chosen.
        /// </summary>
        DataTableSourceRow _selectedRow = null;
        DataTableSourceRow _selectedRowBeforeFilter = null;

        /// <summary>
        /// The selection request is passed through this invoker, which is constructed with a delay
        /// of 300.
        /// </summary>
        ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker _SelectTerrDelayedInvoker = new ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker(300);

        /// <summary>
        /// Consumes TerritoryIDToSelect. After the yield, the QueuedTask finds the first row with a
        /// matching territory ID, scrolls to it and selects it, then clears the pending ID so later
        /// calls do nothing. If no row matches, both ScrollToRow and SelectedRow become null and
        /// the ID is still cleared.
        /// </summary>
        private void _selectTerritoryToSelect()
        {
            _SelectTerrDelayedInvoker.Invoke(async () =>
            {
                // Yield to allow UI control binding to complete.  Seems to help with selecting newly created territories.
                // The invoker runs this on the queued worker, so the yield goes to the UI dispatcher.
                await Utilities.StartOnUIThread(() => { }, DispatcherPriority.Background, true);

                // The QueuedTask is started without being awaited, so the invoker's callback
                // completes before the row is actually selected.
                QueuedTask.Run(() =>
                {
                    if (TerritoryIDToSelect != null)
                    {
                        var row = _CurrentDatasource.Rows.FirstOrDefault(r => r.IsEqualTerrID(TerritoryIDToSelect));
                        ScrollToRow = row;
                        SelectedRow = row;
                        TerritoryIDToSelect = null;
                    }
                }, Progressor.None, TaskCreationOptions.None);
            });
        }

        /// <summary>
        /// Get/Set the data table row that is selected.
        /// </summary>
        public DataTableSourceRow SelectedRow 
        {
            get { return _selectedRow; }
            set
            {
                var previous = _selectedRow;

                // clear the filter's selection 
                if (value != null)
                {
                    // When a different territory is chosen, the territory held in cell 0 of the
                    // previously remembered row is deselected. Reselecting the same territory ID
                    // leaves its flag untouched.
                    if (_selectedRowBeforeFilter != null &&
                        !_selectedRowBeforeFilter.IsEqualTerrID(value))
                    {
                        (_selectedRowBeforeFilter[0] as Territory).IsSelected = false;
                    }
                    _selectedRowBeforeFilter = value;
                }

                // The steps below run only when the selected row actually changes.
                if (SetProperty(ref _selectedRow, value, "SelectedRow"))
                {
                    NotifyPropertyChanged("IsInCreateNewTerritoryProcess");
                    NotifyPropertyChanged("IsTableMenuEnabled");
                    NotifyPropertyChanged("InfoMessage");

                    // With forecast controls shown but the forecast off, this collects the
                    // territories whose forecast must be recomputed. For example, moving the
                    // selection from A to B with no parent update pending gives [A, B]. Clearing
                    // the selection from A gives the map-selection parent territories followed by
                    // A, and it resets _selectionParentsUpdated.
                    if (IsShowForecastControls && !IsForecastOn)
                    {
                        // Nothing is invalidated when the data source has one column or fewer.
                        if (_CurrentDatasource.Columns.Count > 1)
                        {
                            var terrIDs = new List<object>();
                            if (_selectionParentsUpdated || _selectedRow == null || previous == null)
                            {
                                terrIDs.AddRange(_selectionParentTerrs);
                                _selectionParentsUpdated = false;
                            }
                            if (previous != null)
                            {
                                terrIDs.Add(previous.TerritoryID);
                            }
                            if (_selectedRow != null)
                            {
                                terrIDs.Add(_selectedRow.TerritoryID);
                            }
                            if (terrIDs.Count > 0)
                            {
                                InvalidateForecast(terrIDs);
                            }
                        }
                    }
                    else
                    {
                        // Otherwise only the inline commands of the old and new rows are
                        // refreshed, so their per-row buttons re-evaluate against the new
                        // selection.
                        if (previous != null)
                        {
                            previous.NotifyPropertyChangedValueInlineCommands();
                        }
                        if(_selectedRow != null)
                        {
                           _selectedRow.NotifyPropertyChangedValueInlineCommands();
                        }
                    }
                }
            }
        }

        public ArcGIS.Desktop.TerritoryDesign.Controls.DataTableSourceRow SummaryRow
        {
            get { return _summaryRow; }
        }
        ArcGIS.Desktop.TerritoryDesign.Controls.DataTableSourceRow _summaryRow = null;

        int _drillLevel = 0;
        /// <summary>
        /// A value of 0 means the table is not drilled. Changes notify IsDrilled and the
        /// create-territory tooltip, which depends on it.
        /// </summary>
        private int DrillLevel
        {
            get { return _drillLevel; }
            set
            {
                if (SetProperty(ref _drillLevel, value))
                {
                    NotifyPropertyChanged("IsDrilled");
                    NotifyPropertyChanged("CreateTerritoryButtonDisabledToolTip");
                }
            }
        }
        public bool IsDrilled { get => (_drillLevel > 0); }
        public bool IsDrilledToSelection { get => _filterByMapSelection; }
        /// <summary>
        /// The null-conditional makes a null parent-ID list read as not drilled, the same as an
        /// empty list.
        /// </summary>
        public bool IsDrilledToTerritory { get => _filterParentID?.Count > 0; }

        string _drillBackButtonTooltip;
        public string DrillBackButtonTooltip
        {
            get { return _drillBackButtonTooltip; }
            set { SetProperty(ref _drillBackButtonTooltip, value); }
        }

        string _drillTitle;
        public string DrillTitle
        {
            get { return _drillTitle; }
            set { SetProperty(ref _drillTitle, value); }
        }
        object _isCalculatingLock = new object();
        bool _isCalculating = false;

        /// <summary>
        /// True when a territory is selected but has no ID yet.
        /// </summary>
        public bool IsInCreateNewTerritoryProcess
        {
            get { return SelectedTerritory != null && SelectedTerritory.ID == null; }
        }

        /// <summary>
        /// The flag is read and written under _isCalculatingLock because it is set from background
        /// work. InfoMessage is raised inside the lock only when the value changes.
        /// </summary>
        public bool IsCalculating {
            get { lock (_isCalculatingLock) return _isCalculating; }
            set
            {
                lock (_isCalculatingLock)
                {
                    if (SetProperty(ref _isCalculating, value))
                        NotifyPropertyChanged("InfoMessage");
                }
            }
        }
        public bool IsTerritorySelected { get => _selectedRow != null;  }
        bool _isExpandedSelection = false;
        public bool IsExpandedSelection
        {
            get { return _isExpandedSelection; }
            set { SetProperty(ref _isExpandedSelection, value); }
        }
        public bool HighLevel { get => _activeLevel > 0; }
        public string ActiveLevelName
        {
            get 
            {
                // Falls back to a localized default when there is no active layer or the layer has
                // no name.
                if (_activeLayer?.Name == null)
                    return ArcGIS.Desktop.TerritoryDesign.LocalResources.ModifyTerritoriesViewRes.DefaultActiveLevelName;
                return _activeLayer.Name; 
            }
        }

        /// <summary>
        /// Object IDs of the selected base features. Reads and writes go through
        /// _SelectedBaseFeaturesLockObject, as in SelectedFeaturesLabel.
        /// </summary>
        List<int> _selection = new List<int>();

        /// <summary>
        /// Get string appropriate for display as the count of all selected features
        /// </summary>
        public string SelectedFeaturesLabel
        {
            get
            {
                // The count is copied under the lock and formatted outside it, so the lock is not
                // held while the resource string is formatted.
                int selCnt = 0;
                lock (_SelectedBaseFeaturesLockObject)
                {
                    selCnt = _selection.Count;
                }
                return string.Format(LocalResources.ModifyTerritoriesViewRes.SelectedFeaturesLabelFormat, selCnt);
            }
        }

        string _filterText = string.Empty;
        public string FilterText
        {
            get { return _filterText; }
            set
            {
                // A changed filter is passed through _filtersDelayedInvoker. The running forecast
                // update is canceled before the QueuedTask marks the selection parents for
                // refresh, rebuilds the filtered territories and starts a new forecast update, in
                // that order.
                if (SetProperty(ref _filterText, value))
                {
                    _filtersDelayedInvoker.Invoke(() =>
                    {
                        CancelUpdateForecast();
                        QueuedTask.Run(() =>
                        {
                            _selectionParentsUpdated = true;
                            UpdateFilteredTerrs(true);
                            UpdateForecast();
                        }, TaskCreationOptions.None);
                    });
                }
            }
        }

        // Extent used for filtering by the visible map extent
        bool _extentFilterEnabled;
        /// <summary>
        /// IDs of territories inside the visible map extent, used when the extent filter is
        /// enabled.
        /// </summary>
        List<int> _extentTerrs;

        bool _adjacentFilterEnabled;
        /// <summary>
        /// Starts as an empty list and is used when the adjacency filter is enabled.
        /// </summary>
        List<int> _adjacentTerrs = new List<int>();

        #region TD column values structures

        /// <summary>
        /// Localized symbols and format strings are read once, when the view model is constructed,
        /// and reused for every cell.
        /// </summary>
        private string emptyTerritoryValue = ArcGIS.Desktop.TerritoryDesign.LocalResources.ModifyTerritoriesViewRes.EmptyTerritoryValue;
        private string valueUpSymbol = ArcGIS.Desktop.TerritoryDesign.LocalResources.ModifyTerritoriesViewRes.ValueUpSymbol;
        private string valueDownSymbol = ArcGIS.Desktop.TerritoryDesign.LocalResources.ModifyTerritoriesViewRes.ValueDownSymbol;
        private string plusSymbol = ArcGIS.Desktop.TerritoryDesign.LocalResources.ModifyTerritoriesViewRes.ValuePlusSymbol;
        private string forecastOnlyFormat = ArcGIS.Desktop.TerritoryDesign.LocalResources.ModifyTerritoriesViewRes.ForecastOnlyFormat;
        private string forecastDifferenceOnlyFormat = ArcGIS.Desktop.TerritoryDesign.LocalResources.ModifyTerritoriesViewRes.ForecastDifferenceOnlyFormat;
        private string forecastFullFormat = ArcGIS.Desktop.TerritoryDesign.LocalResources.ModifyTerritoriesViewRes.ForecastFullFormat;
        private string maximumViolationFormat = ArcGIS.Desktop.TerritoryDesign.LocalResources.ModifyTerritoriesViewRes.MaximumViolationFormat;
        private string minimumViolationFormat = ArcGIS.Desktop.TerritoryDesign.LocalResources.ModifyTerritoriesViewRes.MinimumViolationFormat;
        #endregion

        public string TipMessageType { get; set; } = "Information";

        /// <summary>
        /// Territories waiting for their symbols, paired with _getSymbolDelayedInvoker below.
        /// </summary>
        Queue<Territory> _symbolRequests = new Queue<Territory>();
        /// <summary>
        /// Each trigger has its own invoker, so a request of one kind does not delay the others.
        /// Each constructor argument is that invoker's delay, from 100 for filters and the base
        /// data source up to 2000 for index-build progress.
        /// </summary>
        DelayedInvokerEx _invalidateForecastDelayedInvoker = new DelayedInvokerEx(200);
        DelayedInvokerEx _getSymbolDelayedInvoker = new DelayedInvokerEx(200);
        DelayedInvokerEx _baseDatasourceChangedDelayedInvoker = new DelayedInvokerEx(100);
        DelayedInvokerEx _datasourceChangedDelayedInvoker = new DelayedInvokerEx(1200);
        DelayedInvokerEx _mapSelectionChangedDelayedInvoker = new DelayedInvokerEx(300);
        DelayedInvokerEx _filtersDelayedInvoker = new DelayedInvokerEx(100);
        ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker _updateColumnWidthDelayedInvoker = new ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker(100);
        DelayedInvokerEx _BuildIndexProgressDelayedInvoker = new DelayedInvokerEx(2000);
        /// <summary>
        /// Pane states pushed and popped as a stack.
        /// </summary>
        Stack<PaneState> paneStates = new Stack<PaneState>();

        /// <summary>
        /// Constraint values start as NaN, with empty formatted text, until a solution supplies
        /// them.
        /// </summary>
        public double MaxRadiusConstraint { get; private set; } = double.NaN;
        public string FormattedMaxRadiusConstraint { get; private set; } = "";
        public double BufferDistConstraint { get; private set; } = double.NaN;
        public string FormattedBufferDistConstraint { get; private set; } = "";
        public double CentersMinDistConstraint { get; private set; } = double.NaN;
        public string FormattedCentersMinDistConstraint { get; private set; } = "";
        public string FormattedCompactnessConstraint { get; private set; } = "";

        #endregion SelectedRow


        #region Commands

        private RelayCommand _assignToTerritoryCmd;
        private ICommand _unassignCmd;
        private ICommand _unassignFromTerritoryCmd;

        /// <summary>
        /// Forecast update state. _updateForecastCPS is read under _updateForecastCPSLock, and a
        /// null value means no update is running. Territories waiting for a new forecast are kept
        /// in _invalidForecastTerrs under its own lock.
        /// </summary>
        private bool _inUpdateForecast;
        private CancelableProgressorSource _updateForecastCPS;
        private object _updateForecastCPSLock = new object();
        private System.Threading.Tasks.Task _updateForecast;
        private List<object> _invalidForecastTerrs;
        private object _invalidForecastTerrsLock = new object();
        private ICommand _cancelForecastUpdateCmd;

        // Territory Locking
        private RelayCommand _lockTerritoryCommand;
        private RelayCommand _unLockTerritoryCommand;

        private RelayCommand _lockTerritoryCenterCommand;
        private RelayCommand _unLockTerritoryCenterCommand;

        private RelayCommand _lockUnlockSelectedTerritoryCommand;
        private RelayCommand _lockUnlockSelectedTerritoryCenterCommand;

        private RelayCommand _createTerritoryCommand;
        private RelayCommand _deleteTerritoryCommand;
        private RelayCommand _validateTerritoriesCommand;
        private RelayCommand _refreshTerritoriesTableCommand;
        private RelayCommand _renameTerritoryCommand;

        /// <summary>
        /// Counter for column updates, starting at 0.
        /// </summary>
        int _updateColumns = 0;

        bool _isBusy = false;

        DragDropSupportHandler _dragDropdSupportHandler;
        SelectionDropHandler _selectionDropHandler;

        object _territoryGetSymbolColLockObject = new object();

        string _errorMessage;
        string _infoMessage;

        #endregion Commands

        private RelayCommand _cancelEdit;
        private RelayCommand _startEdit;
        private RelayCommand _openAttributeTableCommand;

        private bool _filterByMapSelection;
        List<int> _filterSelectedOIDs;
        private List<object> _filterParentID;

        private RelayCommand _backToUpperLevel;

        private RelayCommand _openSelectedFeaturesCommand;
        private RelayCommand _openTerritoryFeaturesCommand;

        private RelayCommand _flashTerritoryCommand;

        private RelayCommand _zoomToTerritoryCommand;
        private RelayCommand _sortColumnCommand;
        private RelayCommand _panToTerritoryCommand;

        /// <summary>
        /// ID of a territory waiting to be selected once its row exists. _selectTerritoryToSelect
        /// consumes it and resets it to null.
        /// </summary>
        object TerritoryIDToSelect = null;

        /// <summary>
        /// When set, the next selection-driven forecast invalidation also includes
        /// _selectionParentTerrs. SelectedRow and the filter update both reset or set it.
        /// </summary>
        bool _selectionParentsUpdated = false;
        bool _hasSelectedFeaturesWithoutParent = false;
        List<object> _selectionParentTerrs = new List<object>();

        /// <summary>
        /// Display toggles for the forecast, chart and reference lines; all start on.
        /// </summary>
        private bool _bIsShowForecastOn = true;
        private bool _bIsShowChartOn = true;
        private bool _bIsShowMinLineOn = true;
        private bool _AutoMinLine = true;
        private bool _bIsShowMaxLineOn = true;
        private bool _AutoMaxLine = true;
        private bool _bIsShowIdealLineOn = true;
        private bool _bIsShowBalancingLineOn = true;

        private bool _isConnectedToMapEvents = false;

        internal static string _mapMember_Name = "Name";
        internal static string _mapMember_ConnectionStatus = "ConnectionStatus";

        /// <summary>
        /// A null source counts as canceled, so a loop that polls this stops both when cancellation
        /// is requested and when no update is active.
        /// </summary>
        private bool IsUpdateForecastCanceled()
        {
            bool canceled = false;
            lock (_updateForecastCPSLock)
            {
                canceled = _updateForecastCPS == null || _updateForecastCPS.CancellationTokenSource.IsCancellationRequested;
            }
            return canceled;
        }

        /// <summary>
        /// Runs on the QueuedTask and walks only the data columns, which follow the static ones.
        /// For example, 3 static columns and 2 data columns visit header columns 3 and 4. Column
        /// widths are recomputed once after the loop, and only when data columns exist.
        /// </summary>
        private Task _UpdateChart(bool forForecast)
        {
            return QueuedTask.Run(() =>
            {
                var headColumns = _CurrentDatasource.Columns.HeadColumns;
                int staticColumnsCnt = headColumns.StaticColumnsCnt;
                int dataColumnsCnt = headColumns.DataColumnsCnt;
                if (dataColumnsCnt > 0)
                {
                    for (int i = 0; i < dataColumnsCnt; i++)
                    {
                        var column = headColumns[i + staticColumnsCnt];
                        // Waiting here keeps each column's violations current before its chart
                        // values are drawn. This blocks the queued thread until the update
                        // finishes.
                        _UpdateViolations(_CurrentDatasource, column).Wait();
                        if (forForecast)
                        {
                            if (column.IsTDVariable)
                            {
                                // In forecast mode only syritro variables are touched;
                                // when the forecast raises the column maximum the whole column is
                                // rescaled, otherwise only the forecast parts are redrawn.
                                if (_CalcMaxForecast(_CurrentDatasource, column))
                                    _UpdateChartValues(_CurrentDatasource, column, true);
                                else
                                    _UpdateChartForecastValues(_CurrentDatasource, column);
                            }
                        }
                        else
                        {
                            // Outside forecast mode, every data column, whether or not it is a
                            // territory-design variable, is fully recalculated.
                            _UpdateChartValues(_CurrentDatasource, column, true);
                        }
                    }
                    _UpdateColumnsWidth();
                }
            }, TaskCreationOptions.None);
        }
    }
}
