/*
 * Dock pane view model that creates one territory from the selected features of the current
 * territory design solution's active selection level. The constructor and OnShow subscribe to the
 * model's ActiveSolutionChanged and to map selection changes. A solution or level change runs
 * _SetBaseLayer on the queued task to find the layer one level below the active level. A
 * base-layer change or a map selection change re-raises IsCreateAllowed, whose getter both gates
 * CreateCmd and refreshes the message, label and visibility properties. DoCreateAsync does the
 * creation on the queued task behind a progress dialog. _Uninitialize drops the subscriptions on
 * hide, uninitialize or finalization, and OnShow restores them when the selection token is null.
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
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
    internal class CreateTerritoryViewModel : DockPane
    {
        #region dock panel supporting members

        /// <summary>
        /// Show looks the pane up in the DockPaneManager by this ID.
        /// </summary>
        public const string DockPaneID = "esri_territorydesign_CreateTerritory_Dockpane";

        /// <summary>
        /// These two subscriptions are the ones _Uninitialize removes and OnShow re-adds.
        /// </summary>
        protected CreateTerritoryViewModel()
        {
            // The constructor should not do much work since the view might be disabled
            TerritoryDesignModule.Model.ActiveSolutionChanged += Model_ActiveSolutionChangedAsync;
            _SubscribeToMapSelectionChnagedEvent();
        }

        /// <summary>
        /// The _uninitialized check stops a second teardown when OnHidden or UninitializeAsync
        /// already detached the handlers.
        /// </summary>
        ~CreateTerritoryViewModel()
        {
            if (_uninitialized)
                return;

            _Uninitialize();
        }

        /// <summary>
        /// Detaches every handler this class attaches and forgets the solution. It nulls the
        /// selection token so that OnShow can tell the subscriptions are gone and subscribe again.
        /// </summary>
        protected void _Uninitialize()
        {
            if (_currentSolution != null)
                _currentSolution.ActiveLevelChanged -= Solution_ActiveLevelChangedAsync;
            TerritoryDesignModule.Model.ActiveSolutionChanged -= Model_ActiveSolutionChangedAsync;
            if (_mapSelectionChangedToken != null)
            {
                MapSelectionChangedEvent.Unsubscribe(_mapSelectionChangedToken);
                _mapSelectionChangedToken = null;
            }
            // With no solution held, the next OnShow or OnActivate reloads the model's active
            // solution.
            _currentSolution  = null;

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

        private ICommand _createCmd;
        public ICommand CreateCmd
        {
            get
            {
                // Created lazily once. Its can-execute is IsCreateAllowed, so every re-query of
                // the command also refreshes the pane's message, button label and visibility
                // flags.
                return _createCmd ?? (_createCmd = new RelayCommand(() => DoCreateAsync(), () => IsCreateAllowed, true, true));
            }
        }
        #endregion

        #region Binding support

        private FeatureLayer _baseLayer;
        private TerritoryDesignSolution _currentSolution;
        private string _territoryName;
        private string _infoMessage;
        private string _buttonSelectFeaturesLabel;
        private bool _isSelectFeaturesVisible;
        private bool _isMessageVisible;

        public string InfoMesssage
        {
            get { return _infoMessage; }
            private set { SetProperty(ref _infoMessage, value, () => InfoMesssage); }
        }
        public string ButtonSelectFeaturesLabel
        {
            get { return _buttonSelectFeaturesLabel; }
            private set { SetProperty(ref _buttonSelectFeaturesLabel, value, () => ButtonSelectFeaturesLabel); }
        }
        public bool IsMessageVisible
        {
            get { return _isMessageVisible; }
            private set { SetProperty(ref _isMessageVisible, value, () => IsMessageVisible); }
        }
        /// <summary>
        /// Has no backing field, so IsCreateAllowed raises its change notification by hand.
        /// </summary>
        public bool IsTDMapToolActivated {
            get { return FrameworkApplication.CurrentTool == "esri_territorydesign_selectTerritoryByRectangleTool"; }
        }
        public string TerritoryName
        {
            get { return _territoryName; }
            // An empty name is stored as null, so "" and null behave the same. DoCreateAsync then
            // passes a null name, and IsCreateAllowed does not require a name.
            set { SetProperty(ref _territoryName, value?.Length > 0 ? value : null, () => TerritoryName); }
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
                        // The tool is only switched when it is not already current; the returned
                        // task is not awaited.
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
        /// This is async void, so the try block must catch every failure itself; awaiting the
        /// queued task rethrows exceptions from the work there. The progress dialog is disposed
        /// only after the queued work, including the blocking layer refresh, finishes.
        /// </summary>
        public async void DoCreateAsync()
        {
            try {
                // create territory
                using (ProgressDialog progressDlg = new ProgressDialog(CreateTerritoryViewRes.CreateTerritoryProgressMessage, false)) {
                    progressDlg.Show();
                    await QueuedTask.Run(() => {
                        TerritoryDesignModel.HandlePermissionError(() => {
                            // The active selection level picks both the selected OIDs and the
                            // Levels entry the new territory is created on.
                            int activeLevel = _currentSolution.ActiveSelectionLevel;
                            IReadOnlyList<int> oids = _currentSolution.GetLevelSelectedOIDs(activeLevel, ETDTerritoryLayerType.esriTDTerritoryLevelPrimary);

                            // When no OIDs come back, nothing is created and no message is shown.
                            if (oids != null) {
                                _currentSolution.CreateTerritory(
                                    oids,
                                    _currentSolution.Levels[activeLevel],
                                    ETDTerritoryLayerType.esriTDTerritoryLevelPrimary,
                                    _territoryName);
                                _currentSolution.UpdateLayer();
                                // Wait blocks the queued task until the map layers for the next
                                // level up are refreshed (level 2 when the selection level is 1),
                                // so the progress dialog covers the refresh too.
                                _currentSolution.UpdateMapLayersAsync(activeLevel+1, true).Wait();
                            }
                        });
                    });
                }
            } catch (Exception e) {
                // Shows the exception text inside the localized failure message, under a fixed
                // caption.
                MessageBox.Show(string.Format(CreateTerritoryViewRes.CreateTerritoriesFailMessage, e.Message), "SyriTro");
            }
        }

        /// <summary>
        /// Checks run in order: no solution, then no active level (ActiveLevel &lt; 0), then no
        /// base layer or an empty selection on it. Only when all pass is creation allowed. For
        /// example, a solution with ActiveLevel 2 and 3 features selected on the level-1 layer
        /// shows the name prompt and returns true. As a side effect, the getter pushes the label,
        /// message and visibility values to the bound properties.
        /// </summary>
        public bool IsCreateAllowed
        {
            get
            {
                string msg = null;
                // The "change" label is the default; only the no-selection branch swaps in the
                // plain select-features label.
                string btnLbl = LocalResources.CreateTerritoryViewRes.ButtonSelectFeaturesLabelChange;
                bool selectFeaturesVisible = false;
                bool createAllowed = false;

                if (_currentSolution == null)
                {
                    msg = LocalResources.CreateTerritoryViewRes.SelectSolutionInfo;
                }
                else if (_currentSolution.ActiveLevel < 0)
                {
                    msg = LocalResources.CreateTerritoryViewRes.SelectLevelInfo;
                }
                else if (_baseLayer == null || _baseLayer.SelectionCount == 0)
                {
                    msg = LocalResources.CreateTerritoryViewRes.SelectFeaturesInfo;
                    btnLbl = LocalResources.CreateTerritoryViewRes.ButtonSelectFeaturesLabel;
                    selectFeaturesVisible = true;
                }
                else
                {
                    msg = LocalResources.CreateTerritoryViewRes.SpecifyNameInfo;
                    selectFeaturesVisible = true;
                    createAllowed = true;
                }

                ButtonSelectFeaturesLabel = btnLbl;
                InfoMesssage = msg;
                IsMessageVisible = msg != null;
                IsSelectFeaturesVisible = selectFeaturesVisible;
                // Makes bindings re-read the current-tool check each time the state is
                // re-evaluated.
                NotifyPropertyChanged(() => IsTDMapToolActivated);

                return createAllowed;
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
                _SubscribeToMapSelectionChnagedEvent();
            }

            // change data binding if we are being shown for the first time
            if (isVisible && _currentSolution == null)
                Model_ActiveSolutionChangedAsync(TerritoryDesignModule.Model.ActiveSolution);

            base.OnShow(isVisible);
        }

        #region Events handling
        /// <summary>
        /// Moves the ActiveLevelChanged handler from the old solution to the new one before storing
        /// it, so only one solution ever drives this pane. It then recomputes the base layer; a
        /// null solution leaves the base layer null.
        /// </summary>
        private async void Model_ActiveSolutionChangedAsync(TerritoryDesignSolution newSolution)
        {
            if (_currentSolution != null)
                _currentSolution.ActiveLevelChanged -= Solution_ActiveLevelChangedAsync;
            if (newSolution != null)
                newSolution.ActiveLevelChanged += Solution_ActiveLevelChangedAsync;
            _currentSolution = newSolution;
            await _SetBaseLayer();
        }

        /// <summary>
        /// The level number is ignored; _SetBaseLayer reads the active level from _currentSolution.
        /// </summary>
        private async void Solution_ActiveLevelChangedAsync(int activeLevel)
        {
            await _SetBaseLayer();
        }

        private void _SubscribeToMapSelectionChnagedEvent()
        {
            _mapSelectionChangedToken = MapSelectionChangedEvent.Subscribe((e2) => {
                // Without a base layer, IsCreateAllowed fails before it reads the selection, so
                // re-evaluating it would change nothing.
                if (_baseLayer != null)
                    NotifyPropertyChanged(() => IsCreateAllowed);
            });
        }

        /// <summary>
        /// Runs on the queued task and clears _baseLayer first. It picks the primary layer one
        /// level below the active one: ActiveLevel 3 gives level 2, and ActiveLevel 0 is bumped to
        /// 1, so level 0 is used. Any exception is swallowed and leaves _baseLayer null.
        /// </summary>
        private Task _SetBaseLayer()
        {
            return QueuedTask.Run(() => {
                FeatureLayer oldLayer = _baseLayer;
                try {
                    _baseLayer = null;
                    if (_currentSolution != null && _currentSolution.ActiveLevel >= 0) {
                        int levelToUse = _currentSolution.ActiveLevel;
                        // Special case base level. GetLevelLayer doesn't handle the base level
                        if (levelToUse == 0)
                            levelToUse = 1;
                        // With only one level, no base layer is looked up, so creation stays
                        // disallowed.
                        if (_currentSolution.Levels.Count() > 1)
                            _baseLayer = _currentSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, levelToUse-1) as FeatureLayer;
                    }
                } catch {
                }
                // Compares the layer references and raises IsCreateAllowed only on a real change,
                // which re-queries CreateCmd.
                if (_baseLayer != oldLayer)
                    NotifyPropertyChanged(() => IsCreateAllowed);
            });
        }

        #endregion
    }
}
