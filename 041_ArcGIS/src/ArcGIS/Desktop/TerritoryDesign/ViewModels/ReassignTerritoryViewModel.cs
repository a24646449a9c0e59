/*
 * Dock pane view model that reassigns the selected features of the active selection level to a
 * territory the user picks from a name-filtered list. _UpdateTerritoriesAsync rebuilds that list
 * on the queued task, and also finds the base and active level layers and each territory's legend
 * patch. A rebuild follows a change of active solution, active level or filter text, and, through
 * one shared DelayedInvoker, a renderer change on the active layer or a TDSolutionChangedEvent for
 * the same data source. IsReassignAllowed refreshes the message and visibility properties and
 * gates ReassignCmd, which runs DoReassignAsync behind a progress dialog. _Uninitialize removes
 * the four subscriptions, and OnShow re-adds them when the selection token is null.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.TerritoryDesign.Events;
using static ArcGIS.Desktop.TerritoryDesign.Helpers;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
    internal class ReassignTerritoryViewModel : DockPane
    {
        #region dock panel supporting members

        /// <summary>
        /// Show looks the pane up in the DockPaneManager by this ID.
        /// </summary>
        public const string DockPaneID = "esri_territorydesign_ReassignTerritory_Dockpane";

        /// <summary>
        /// These four subscriptions are the ones _Uninitialize removes and OnShow re-adds.
        /// </summary>
        protected ReassignTerritoryViewModel()
        {
            // The constructor should not do much work since the view might be disabled
            TerritoryDesignModule.Model.ActiveSolutionChanged += Model_ActiveSolutionChangedAsync;
            // Pairs _territories with the lock object that every access in this class takes,
            // because _UpdateTerritoriesAsync fills the list from the queued task.
            _collectionBindingHelper.EnableCollectionSynchronization(_territories, _territoryCollectionLockObject);
            _SubscribeToMapSelectionChangedEvent();
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);
            TDSolutionChangedEvent.Subscribe(OnTDSolutionChanged);
        }

        /// <summary>
        /// The _uninitialized check stops a second teardown when OnHidden or UninitializeAsync
        /// already ran it.
        /// </summary>
        ~ReassignTerritoryViewModel()
        {
            if (_uninitialized)
                return;

            _Uninitialize();
        }

        /// <summary>
        /// Removes all four subscriptions and forgets the solution. It nulls the selection token so
        /// that OnShow can tell it must subscribe again.
        /// </summary>
        protected void _Uninitialize()
        {
            if (_currentSolution != null)
                _currentSolution.ActiveLevelChanged -= Solution_ActiveLevelChangedAsync;
            TerritoryDesignModule.Model.ActiveSolutionChanged -= Model_ActiveSolutionChangedAsync;
            if(_mapSelectionChangedToken != null)
            {
                MapSelectionChangedEvent.Unsubscribe(_mapSelectionChangedToken);
                _mapSelectionChangedToken = null;
            }
            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);
            TDSolutionChangedEvent.Unsubscribe(OnTDSolutionChanged);
            _currentSolution = null;

            _uninitialized = true;
        }

        protected override Task UninitializeAsync()
        {
            if (IsVisible)
                IsVisible = false;

            _Uninitialize();

            return base.UninitializeAsync();
        }
        #endregion dock panel

        #region private members

        /// <summary>
        /// Set by _Uninitialize and read only by the finalizer.
        /// </summary>
        private bool _uninitialized = false;

        #endregion

        #region Commands

        private ICommand _reassignCmd;
        public ICommand ReassignCmd
        {
            get
            {
                // Created lazily once. Its can-execute is IsReassignAllowed, whose getter also
                // refreshes the message and visibility properties on each re-query.
                return _reassignCmd ?? (_reassignCmd = new RelayCommand(() => DoReassignAsync(), () => IsReassignAllowed, true, true));
            }
        }
        #endregion

        #region Binding support
        /// <summary>
        /// Guards _territories, and in _CleanTerritoriesList also the selected territory.
        /// </summary>
        private object _territoryCollectionLockObject = new object();
        private ObservableCollection<Territory> _territories = new ObservableCollection<Territory>();
        private Territory _selectedTerritory;
        private FeatureLayer _baseLayer;
        /// <summary>
        /// Layer of the level whose territories are listed. Renderer changes on it trigger a
        /// rebuild, and its legend supplies the territory images.
        /// </summary>
        private FeatureLayer _activeLayer;
        private TerritoryDesignSolution _currentSolution;
        private string _infoMessage;
        private bool _isSelectFeaturesVisible;
        private bool _isMessageVisible;
        private bool _isTerritoriesVisible;
        private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();
        /// <summary>
        /// Shared by the renderer and solution-changed handlers, so both route their rebuild
        /// through the same invoker.
        /// </summary>
        private DelayedInvoker _delayedInvoker = new DelayedInvoker(800);

        public Territory SelectedTerritory
        {
            get { return _selectedTerritory; }
            // Raises no notification for itself, only a re-check of IsReassignAllowed.
            // _CleanTerritoriesList also clears the field directly.
            set {
                _selectedTerritory = value;
                NotifyPropertyChanged(() => IsReassignAllowed);
            }
        }
        private string _filterText = string.Empty;
        public string FilterText
        {
            get { return _filterText; }
            set {
                // Only a real change rebuilds the list. The rebuild task is not awaited, so the
                // list fills in later on the queued task.
                if (SetProperty(ref _filterText, value, () => FilterText)) {
                    _UpdateTerritoriesAsync(_currentSolution);
                    NotifyPropertyChanged(() => IsFilterTextVisible);
                }
            }
        }
        public ObservableCollection<Territory> Territories
        {
            get {
                // Takes the same lock as the rebuild while handing out the collection.
                lock (_territoryCollectionLockObject) {
                    return _territories;
                }
            }
        }
        public bool IsTerritoriesVisible
        {
            get { return _isTerritoriesVisible; }
            private set { SetProperty(ref _isTerritoriesVisible, value, () => IsTerritoriesVisible); }
        }
        private bool _isFilterTextVisible;
        public bool IsFilterTextVisible
        {
            get { return _isFilterTextVisible; }
            set { SetProperty(ref _isFilterTextVisible, value, () => IsFilterTextVisible); }
        }
        /// <summary>
        /// Counts the filtered list, so an empty result may mean the filter hid every territory;
        /// IsTerritoriesFilteredOut tells the two cases apart.
        /// </summary>
        public bool IsEmpty {
            get {
                lock (_territoryCollectionLockObject) {
                    return _territories.Count == 0;
                }
            }
        }
        public bool IsTerritoriesFilteredOut {
            // For example, a filter that matches no territory name makes this true, so the user
            // sees the filter message instead of the create-territories prompt.
            get { return IsEmpty && !String.IsNullOrEmpty(FilterText); }
        }
        public string InfoMesssage
        {
            get { return _infoMessage;  }
            private set { SetProperty(ref _infoMessage, value, () => InfoMesssage); }
        }
        public bool IsMessageVisible
        {
            get { return _isMessageVisible; }
            private set { SetProperty(ref _isMessageVisible, value, () => IsMessageVisible); }
        }
        public bool IsTDMapToolActivated
        {
            get { 
                return FrameworkApplication.CurrentTool == "esri_territorydesign_selectTerritoryByRectangleTool"; }
        }

        private RelayCommand _selectFeaturesCommand;
        private SubscriptionToken _mapSelectionChangedToken;

        public RelayCommand SelectFeaturesCommand
        {
            get
            {
                return _selectFeaturesCommand ?? (
                    _selectFeaturesCommand = new RelayCommand(() =>
                    {
                        if (! IsTDMapToolActivated)
                            FrameworkApplication.SetCurrentToolAsync("esri_territorydesign_selectTerritoryByRectangleTool");
                    }, true));
            }
        }
        public bool IsSelectFeaturesVisible
        {
            get { return _isSelectFeaturesVisible; }
            private set { SetProperty(ref _isSelectFeaturesVisible, value, () => IsSelectFeaturesVisible); }
        }

        /// <summary>
        /// Same pattern as creation: async void with its own catch, and the progress dialog is
        /// disposed after the queued work ends. The selected OIDs of the active selection level
        /// move to the chosen territory's ID.
        /// </summary>
        public async void DoReassignAsync()
        {
            try {
                // reassign features
                using (ProgressDialog progressDlg = new ProgressDialog(ReassignTerritoryViewRes.ReassignTerritoryProgressMessage, false)) {
                    progressDlg.Show();
                    await QueuedTask.Run(() => {
                        TerritoryDesignModel.HandlePermissionError(() => {
                            int activeLevel = _currentSolution.ActiveSelectionLevel;
                            IReadOnlyList<int> oids = _currentSolution.GetLevelSelectedOIDs(activeLevel, ETDTerritoryLayerType.esriTDTerritoryLevelPrimary);

                            // When no OIDs come back, nothing is reassigned and no message is
                            // shown.
                            if (oids != null) {
                                _currentSolution.ReassignTerritories(
                                    oids,
                                    _currentSolution.Levels[activeLevel],
                                    ETDTerritoryLayerType.esriTDTerritoryLevelPrimary,
                                    _selectedTerritory.ID);
                                // Actually wait
                                _currentSolution.UpdateMapLayersAsync(activeLevel+1, true).Wait();
                            }
                        });
                    });
                }
            } catch(Exception e) {
                // Shows the exception text inside the localized failure message, under a fixed
                // caption.
                MessageBox.Show(string.Format(ReassignTerritoryViewRes.ReassignTerritoriesFailMessage, e.Message), "SyriTro");
            }
        }

        /// <summary>
        /// Checks run in order: no solution, no active level, list filtered out, list empty, then
        /// no base layer or an empty selection. Only after all of these does the list show. For
        /// example, with ActiveLevel 1, four listed territories and two selected features but no
        /// territory chosen, the list shows with no message and the method returns false. Picking a
        /// territory then makes it true.
        /// </summary>
        public bool IsReassignAllowed
        {
            get
            {
                string msg = null;
                bool selectFeaturesButtonVisible = false;
                bool messageVisible = false;
                bool terriorriesVisible = false;
                bool reassignAllowed = false;

                if (_currentSolution == null)
                {
                    msg = LocalResources.ReassignTerritoryViewRes.SelectSolutionInfo;
                    messageVisible = true;
                }
                else if (_currentSolution.ActiveLevel < 0)
                {
                    msg = LocalResources.ReassignTerritoryViewRes.SelectLevelInfo;
                    messageVisible = true;
                }
                else if (IsTerritoriesFilteredOut)
                {
                    msg = String.Format(ReassignTerritoryViewRes.NameDoesntContainFilter, FilterText);
                    messageVisible = true;
                }
                else if (IsEmpty)
                {
                    msg = ReassignTerritoryViewRes.CreateTerritoriesInfo;
                    messageVisible = true;
                }
                else if (_baseLayer == null || _baseLayer.SelectionCount == 0)
                {
                    msg = LocalResources.ReassignTerritoryViewRes.SelectFeaturesInfo;
                    selectFeaturesButtonVisible = true;
                    messageVisible = true;
                }
                else
                {
                    reassignAllowed = _selectedTerritory != null;
                    terriorriesVisible = true;
                }
                InfoMesssage = msg;
                IsSelectFeaturesVisible = selectFeaturesButtonVisible;
                IsMessageVisible = messageVisible;
                IsTerritoriesVisible = terriorriesVisible;
                // Keeps the filter box visible while a filter is set, even when the list is
                // hidden, so a filter that hid every territory can still be cleared.
                IsFilterTextVisible = IsTerritoriesVisible || !String.IsNullOrEmpty(FilterText) ;
                // Has no backing field, so bindings are told here to re-read the current-tool
                // check.
                NotifyPropertyChanged(() => IsTDMapToolActivated);

                return reassignAllowed;
            }
        }
        #endregion

        /// <summary>
        /// Show the DockPane.
        /// </summary>
        public static void Show()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find(DockPaneID);
            // If the pane is not registered, nothing happens.
            if (pane == null)
                return;

            pane.Activate();
        }

        protected override void OnActivate(bool isActive)
        {
            // Loads the active solution lazily when none is held, for example after _Uninitialize
            // cleared it.
            if (isActive && _currentSolution == null)
                Model_ActiveSolutionChangedAsync(TerritoryDesignModule.Model.ActiveSolution);

            base.OnActivate(isActive);
        }

        protected override void OnHidden()
        {
            // Subscriptions end while the pane is hidden; OnShow restores them.
            _Uninitialize();
            base.OnHidden();
        }

        protected override void OnShow(bool isVisible)
        {
            // A null token marks that the subscriptions are off. Right after construction the
            // token is set, so the first OnShow does not subscribe twice.
            if (_mapSelectionChangedToken == null) {
                TerritoryDesignModule.Model.ActiveSolutionChanged += Model_ActiveSolutionChangedAsync;
                _SubscribeToMapSelectionChangedEvent();
                MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);
                TDSolutionChangedEvent.Subscribe(OnTDSolutionChanged);
            }

            // change data binding if we are being shown for the first time
            if (isVisible && _currentSolution == null)
                Model_ActiveSolutionChangedAsync(TerritoryDesignModule.Model.ActiveSolution);

            base.OnShow(isVisible);
        }

        #region Events handling
        /// <summary>
        /// Moves the ActiveLevelChanged handler from the old solution to the new one before storing
        /// it. It then starts a rebuild through the level handler, passing -1 when there is no
        /// solution.
        /// </summary>
        private void Model_ActiveSolutionChangedAsync(TerritoryDesignSolution newSolution)
        {
            if (_currentSolution != null)
                _currentSolution.ActiveLevelChanged -= Solution_ActiveLevelChangedAsync;
            if (newSolution != null)
                newSolution.ActiveLevelChanged += Solution_ActiveLevelChangedAsync;
            _currentSolution = newSolution;
            // it takes a while in the QueuedTask so fire off and forget the task
            Solution_ActiveLevelChangedAsync(_currentSolution?.ActiveLevel ?? -1);
        }

        /// <summary>
        /// The level argument is ignored; the rebuild reads _currentSolution. Any exception from
        /// the rebuild is swallowed here, since async void cannot pass it on.
        /// </summary>
        private async void Solution_ActiveLevelChangedAsync(int activeLevel)
        {
            try {
                await _UpdateTerritoriesAsync(_currentSolution);
            } catch {
            }
        }

        private void _SubscribeToMapSelectionChangedEvent()
        {
            _mapSelectionChangedToken = MapSelectionChangedEvent.Subscribe((e2)=> {
                // Without a base layer, IsReassignAllowed fails before it reads the selection, so
                // re-evaluating it would change nothing.
                if (_baseLayer != null)
                    NotifyPropertyChanged(() => IsReassignAllowed);
            });
        }

        private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
        {
            // If symbology change refresh
            if (obj == null || _activeLayer == null)
                return;

            // Only a renderer hint that includes the active layer, matched by URI, triggers a
            // rebuild. The rebuild re-reads the legend patches used as territory images.
            if (obj.EventHints.Contains(MapMemberEventHint.Renderer)) {
                var lyr = obj.MapMembers.FirstOrDefault(lc => lc.URI == _activeLayer.URI);
                if (lyr != null)
                    _delayedInvoker.Invoke(()=> Solution_ActiveLevelChangedAsync(_currentSolution?.ActiveLevel ?? -1));
            }
        }

        private void OnTDSolutionChanged(TDSolutionChangedEventArgs args)
        {
            if (args.Solution.IsEqualDatasource(_currentSolution))
                _delayedInvoker.Invoke(() => Solution_ActiveLevelChangedAsync(_currentSolution?.ActiveLevel ?? -1));
        }

        #endregion

        #region _UpdateTerritoriesAsync
        /// <summary>
        /// Matches a case-insensitive substring. An empty filter matches every name, because
        /// IndexOf of an empty string returns 0.
        /// </summary>
        private bool NameContainsFilterText(string name) {
            return name.IndexOf(FilterText, StringComparison.OrdinalIgnoreCase) >= 0;
        }
        /// <summary>
        /// Runs on the queued task. It first empties the list and both layers, then reloads them
        /// only when there is an active level and more than one level. ActiveLevel 3 gives base
        /// level 2 and lists level 3. ActiveLevel 0 is bumped to 1, giving base level 0 and listing
        /// level 1. On any exception the list is emptied again. Territories and IsReassignAllowed
        /// are raised in every case, so bindings see the result even after a failure.
        /// </summary>
        private Task _UpdateTerritoriesAsync(TerritoryDesignSolution newSolution)
        {
            return QueuedTask.Run(() => {
                try {
                    _CleanTerritoriesList();
                    _baseLayer = null;
                    _activeLayer = null;
                    if (newSolution != null && newSolution.ActiveLevel >= 0) {
                        // First level has no previous level to use for base. Base it on itself.
                        if (newSolution.Levels.Count() > 1) {
                            int levelToUse = newSolution.ActiveLevel;
                            if (levelToUse == 0)
                                levelToUse = 1;
                            _baseLayer = newSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, levelToUse-1) as FeatureLayer;
                            _activeLayer = newSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, levelToUse) as FeatureLayer;
                            TerritoryInfo[] territoryInfos = newSolution.GetLevelTerritoryInfos(levelToUse);

                            if (territoryInfos != null) {
                                lock (_territoryCollectionLockObject) {
                                    // Only territories whose names pass the filter are added,
                                    // under the lock, so readers never see a half-built list.
                                    foreach (TerritoryInfo ti in territoryInfos.Where(ti => NameContainsFilterText(ti.Name))) {
                                        // Get the legend class, and its image
                                        Territory t = new Territory(ti);
                                        if (_activeLayer?.HasLegendGroups ?? false) {
                                            foreach (var legenGroup in _activeLayer.LegendGroups) {
                                                // Searches the legend groups in order and takes the
                                                // patch of the first class whose label equals the
                                                // territory name. A territory with no matching class
                                                // keeps no image.
                                                var legendSymbol = legenGroup.LegendClasses.FirstOrDefault(lc => lc.Label == t.Name)?.Patch;
                                                if (legendSymbol != null) {
                                                    t.LegendImage = legendSymbol;
                                                    break;
                                                }
                                            }
                                        }
                                        _territories.Add(t);
                                    }
                                }
                            }
                        }

                    }
                } catch {
                    _CleanTerritoriesList();
                }
                NotifyPropertyChanged(() => Territories);
                NotifyPropertyChanged(() => IsReassignAllowed);
            });
        }

        /// <summary>
        /// Empties the list and drops the selection under one lock, so the selection never points
        /// at a removed territory. No notification is raised here; the rebuild raises it
        /// afterwards.
        /// </summary>
        private void _CleanTerritoriesList()
        {
            lock (_territoryCollectionLockObject) {
                _territories.Clear();
                _selectedTerritory = null;
            }
        }

        #endregion
    }
}
