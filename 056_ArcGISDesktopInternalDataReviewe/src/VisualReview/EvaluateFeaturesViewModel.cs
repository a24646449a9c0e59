/*
 * Runs a dockable pane for stepping through the features selected in the active map and committing
 * them as reviewer results. InitializeMapSelection turns the map's selection, or a copy cached
 * under the map's name, into _currentSelection, a list of layer and object-ID pairs, and builds
 * the tree view from it. SetCurrentLocation then moves _currentLocation through that list for the
 * first, last, next and previous commands, loads the feature into the Inspector and marks its tree
 * node, after which the view pans to and flashes it. Map, layer and tool events subscribed in
 * OnLoad keep the selection, the per-map caches and the tree in step; OnUnLoad and
 * UninitializeAsync remove subscriptions. Committing sends the chosen 32-bit object IDs with
 * severity, description and notes to the reviewer workspace manager.
 */
namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    using ArcGIS.Core.Events;
    using ArcGIS.Core.Geometry;
    using ArcGIS.Desktop.DataReviewer;
    using ArcGIS.Desktop.Editing.Attributes;
    using ArcGIS.Desktop.Framework;
    using ArcGIS.Desktop.Framework.Contracts;
    using ArcGIS.Desktop.Framework.Controls;
    using ArcGIS.Desktop.Framework.Dialogs;
    using ArcGIS.Desktop.Framework.Events;
    using ArcGIS.Desktop.Framework.Threading.Tasks;
    using ArcGIS.Desktop.Framework.Utilities;
    using ArcGIS.Desktop.Internal.DataReviewer.Events;
    using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
    using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
    using ArcGIS.Desktop.Internal.Framework.Controls;
    using ArcGIS.Desktop.Internal.Framework.Utilities;
    using ArcGIS.Desktop.Mapping;
    using ArcGIS.Desktop.Mapping.Events;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DataReviewerModule = ArcGIS.Desktop.DataReviewer.DataReviewerModule;
    using MapUtilities = ArcGIS.Desktop.Internal.DataReviewer.Utilities.MapUtilities;

    /// <summary>
    /// Most members read or replace two fields: _currentSelection, the ordered layers with their
    /// selected object IDs, and _currentLocation, the layer, position in that layer's ID list,
    /// object ID, part index and geometry of the feature being shown. Code that changes one must
    /// keep the other consistent. _currentLocation.Index has to stay a valid position in the list
    /// belonging to _currentLocation.Layer, because navigation indexes into that list directly.
    /// </summary>
    internal class EvaluateFeaturesViewModel : DockPane
    {
        /// <summary>
        /// Last location per map name. OnActiveMapChanged saves it when a view is left, and
        /// InitializeMapSelection restores it when useCachedSelection is true. Because the key is
        /// Map.Name, OnMapPropertyChanged moves entries when the active map is renamed.
        /// </summary>
        private Dictionary<string, SelectionLocation> _TaldaFenLocation = new Dictionary<string, SelectionLocation>();
        /// <summary>
        /// Selection list per map name. OnActiveMapChanged stores the same list object that
        /// _currentSelection refers to, not a copy, so changes made through one reference are seen
        /// through the other.
        /// </summary>
        private Dictionary<string, List<KeyValuePair<ArcGIS.Desktop.Mapping.MapMember, List<long>>>> _TaldaFenSelection = new Dictionary<string, List<KeyValuePair<ArcGIS.Desktop.Mapping.MapMember, List<long>>>>();
        /// <summary>
        /// Taken around every read or write of the two caches and, in InitializeMapSelection,
        /// around the replacement of _currentSelection and _currentLocation, since that runs on
        /// QueuedTask while the event handlers also touch the caches.
        /// </summary>
        private object _lockMapCache = new object();

        /// <summary>
        /// Event subscription tokens. A null token means not subscribed; OnLoad tests it so that
        /// loading the pane again does not subscribe twice, and the unload paths set tokens back to
        /// null.
        /// </summary>
        private SubscriptionToken _activeMapToken;
        private SubscriptionToken _mapProperyToken;
        private SubscriptionToken _layerRemovedToken;
        private SubscriptionToken _activeToolToken;
        private SubscriptionToken _mapSelectionToken;
        private SubscriptionToken _layerOrderToken;
        /// <summary>
        /// Name of the map whose selection is loaded. It is the key into both caches, is reset to
        /// null at the start of InitializeMapSelection and is updated by OnMapPropertyChanged on a
        /// rename.
        /// </summary>
        private string _strCurrentMapName;

        private List<KeyValuePair<ArcGIS.Desktop.Mapping.MapMember, List<long>>> _currentSelection;
        private SelectionLocation _currentLocation;
        private Inspector _featureInspector;
        private UserControl _inspectorView;
        private EmbeddableControl _inspectorViewModel;

        /// <summary>
        /// Re-entry guard for InitializePane. A call made while another one is still awaiting
        /// returns at once, and the finally block always clears the flag.
        /// </summary>
        private bool _bInitializing;

        /// <summary>
        /// Tool that was current before select mode switched tools; the one-shot map selection
        /// handler restores it.
        /// </summary>
        private string _strLastToolId;
        private RelayCommand _paneLoadedCmd;

        /// <summary>
        /// Builds each command from an action and a CanExecute test, registers the error-type list
        /// with the collection binding, sets the initial selection icon and creates the Inspector
        /// together with its embeddable view. The inspector view model is only opened later, in
        /// OnLoad.
        /// </summary>
        public EvaluateFeaturesViewModel()
        {
            // Subscribed for the object's lifetime; the finalizer is the matching unsubscribe.
            ReviewerResultsProjectItemChangedEvent.Subscribe(ResultsProjectItemChanged);

            _firstFeatureCommand = new RelayCommand(() => OnExecuteNavigation(NavigationType.FirstFeature),
                                                    () => CanExecuteNavigation(NavigationType.FirstFeature));
            _lastFeatureCommand = new RelayCommand(() => OnExecuteNavigation(NavigationType.LastFeature),
                                                    () => CanExecuteNavigation(NavigationType.LastFeature));
            _nextFeatureCommand = new RelayCommand(() => OnExecuteNavigation(NavigationType.NextFeature),
                                                    () => CanExecuteNavigation(NavigationType.NextFeature));
            _previousFeatureCommand = new RelayCommand(() => OnExecuteNavigation(NavigationType.PreviousFeature),
                                                    () => CanExecuteNavigation(NavigationType.PreviousFeature));
            _previousPartCommand = new RelayCommand(() => OnExecuteNavigation(NavigationType.PreviousPart),
                                                    () => CanExecuteNavigation(NavigationType.PreviousPart));
            _nextPartCommand = new RelayCommand(() => OnExecuteNavigation(NavigationType.NextPart),
                                                    () => CanExecuteNavigation(NavigationType.NextPart));
            _flashFeatureCommand = new RelayCommand(() => OnFlashFeature(), () => CanFlashFeature());
            _commitFeatureCommand = new RelayCommand(() => OnCommitFeature(), () => CanCommitFeature());
            _refreshSelectionCommand = new RelayCommand(() => OnRefreshButtonClicked(), () => CanRefreshSelection());
            // Clear is enabled only while a non-empty selection is loaded.
            _clearSelectionCommand = new RelayCommand(() => OnClearSelection(), () => _currentSelection != null && _currentSelection.Count > 0);
            // ResultsProjectItemChanged and InitializePane later ask the binding for a lock on
            // this same field and refill the list inside it from QueuedTask.
            _collectionBinding.EnableSynchronization<ObservableCollection<string>, string>(ref _listErrorTypes);
            SelectionIconURI = GetSelectionSetIcon();
            _featureInspector = new Inspector();
            var viewModels = _featureInspector.CreateEmbeddableControl();
            _inspectorViewModel = viewModels.Item1;
            AttributeView = viewModels.Item2;

            // The pane-loaded command runs a partial initialization, which reloads error types
            // only when the list is empty but always re-checks the workspace OID width.
            _paneLoadedCmd = new RelayCommand(async () => await InitializePane(false), () => true, true, true);
        }

        ~EvaluateFeaturesViewModel()
        {
            ReviewerResultsProjectItemChangedEvent.Unsubscribe(ResultsProjectItemChanged);
        }

        /// <summary>
        /// Reloads the error types and the OID width when the reviewer results item changes. The
        /// list is rebuilt sorted with the custom type appended last, then a default is chosen:
        /// with three or more entries the third, otherwise the first. For example, two admin
        /// descriptions give three entries and select index 2, which is the custom type; one
        /// description gives two entries and selects the first description.
        /// </summary>
        private async void ResultsProjectItemChanged(ReviewerResultsProjectItemChangedEventArgs obj)
        {
            // Any exception from the description query or the OID check is written to the event
            // log when it is enabled and otherwise dropped, since an async void handler has no
            // caller to receive it.
            try
            {
                var workspacePath = DataReviewerModule.GetWorkspacePath();

                await QueuedTask.Run(async () =>
                {
                    // The descriptions are fetched for the workspace path read before QueuedTask
                    // started, so a path change during the query is not picked up here.
                    var lstErrorTypes = await DataReviewerModule.ReviewerWorkspaceManager.GetAdminDescriptions(workspacePath, ServiceContracts.reviewerDescriptionType.reviewerDTCommitReviewerTable);
                    object lockTarget;
                    // The list is refilled only when the binding supplies a lock object; otherwise
                    // its old contents stay.
                    if ((lockTarget = _collectionBinding.GetLock<ObservableCollection<string>, string>(ref _listErrorTypes)) != null)
                    {
                        lock (lockTarget)
                        {
                            // Sorted in place with the default string comparer, then copied into
                            // the bound list one entry at a time while the lock is held.
                            lstErrorTypes.Sort();
                            _listErrorTypes.Clear();
                            foreach (var error in lstErrorTypes)
                            {
                                _listErrorTypes.Add(error);
                            }

                            // The custom entry always follows the sorted descriptions, so it is
                            // the last item; SelectedErrorType compares against it to unlock the
                            // description text.
                            _listErrorTypes.Add(EvaluateFeaturesViewRes.CustomErrorType);
                        }
                    }

                    // Setting SelectedErrorType also rewrites Description and its read-only flag
                    // through that property's setter.
                    if (_listErrorTypes.Count > 2)
                    {
                        SelectedErrorType = _listErrorTypes[2];
                    }
                    else if (_listErrorTypes.Count > 0)
                    {
                        SelectedErrorType = _listErrorTypes[0];
                    }
                    else
                    {
                        _listErrorTypes = null;
                    }
                });

                // The workspace OID width is queried again here whenever the results workspace
                // changes.
                if (!string.IsNullOrEmpty(workspacePath))
                {
                    using (var progSource = new ProgressorSource())
                    {
                        var is64Bit = (await DataReviewerModule.ReviewerWorkspaceManager.ReviewerWorkspaceHas64BitOIDAsync(workspacePath, progSource.Progressor));
                        // The inverse of the 64-bit check; its setter also raises a change for
                        // DisabledCommitTooltipValue.
                        ReviewerWorkspaceHas32BitOID = !is64Bit;
                    }
                }
            }
            catch (Exception ex)
            {
                if (EventLog.IsEnabled)
                {
                    EventLog.Write(EventLog.EventType.Error, ex.Message + Environment.NewLine + ex.StackTrace);
                }

                return;
            }
        }

        // Selection Set mode.
        public string SelectionText
        {
            // Recomputed only when the HasSelection setter raises a change for it.
            get { return HasSelection ? EvaluateFeaturesViewRes.ChangeSelection : EvaluateFeaturesViewRes.SelectFeatures; }
        }

        public Inspector AttributeInspector
        {
            get { return _featureInspector; }
        }

        /// <summary>
        /// Set once in the constructor from the pair that Inspector.CreateEmbeddableControl
        /// returns.
        /// </summary>
        public UserControl AttributeView
        {
            get
            {
                return _inspectorView;
            }

            set
            {
                SetProperty(ref _inspectorView, value, () => AttributeView);
            }
        }

        private string _selectionIconURI;

        public string SelectionIconURI
        {
            get { return _selectionIconURI; }
            set { SetProperty(ref _selectionIconURI, value, () => SelectionIconURI); }
        }

        private bool _isSelectToolActive;

        /// <summary>
        /// Setting true saves the current tool, drops the active-tool subscription, switches to the
        /// last selection tool (rectangle selection when none is recorded), subscribes again and
        /// waits for the next map selection. Setting false stops waiting. OnActiveToolChanged sets
        /// this property back to false, so that handler is kept unsubscribed while this setter
        /// changes the tool itself.
        /// </summary>
        public bool IsSelectToolActive
        {
            get
            {
                return _isSelectToolActive;
            }

            set
            {
                SetProperty(ref _isSelectToolActive, value, () => IsSelectToolActive);

                if (_isSelectToolActive)
                {
                    // Saved before the switch so the map selection handler can restore it.
                    _strLastToolId = FrameworkApplication.CurrentTool;

                    ActiveToolChangedEvent.Unsubscribe(_activeToolToken);

                    _activeToolToken = null;

                    FrameworkApplication.CurrentTool = DataReviewerModule.MappingInternal.LastSelectionTool ?? "esri_mapping_selectByRectangleTool";
                    _activeToolToken = ActiveToolChangedEvent.Subscribe(OnActiveToolChanged);
                    // ListenToMapSelection replaces any earlier one-shot subscription, so repeated
                    // activation keeps at most one.
                    ListenToMapSelection();
                }
                else
                {
                    UnlistenToMapSelection();
                }
            }
        }

        private bool _isRefreshActive;

        public bool IsRefreshActive
        {
            get { return _isRefreshActive; }
            set
            {
                SetProperty(ref _isRefreshActive, value, () => IsRefreshActive);
            }
        }

        private bool _isInitialized = false;

        public bool IsInitialized
        {
            get { return _isInitialized; }
            set
            {
                SetProperty(ref _isInitialized, value, () => IsInitialized);
            }
        }

        /// <summary>
        /// Picks an icon name by substring tests on the last selection tool ID, in the order
        /// Rectangle, Circle, Lasso, Line, Polygon, Trace; the first match wins, and an ID
        /// containing none of them gets the rectangle icon. String.Contains is case-sensitive here,
        /// so a lowercase "line" inside an ID does not match Line.
        /// </summary>
        private string GetSelectionSetIcon()
        {
            var strToolId = DataReviewerModule.MappingInternal.LastSelectionTool ??
                            "esri_mapping_selectByRectangleTool";

            if (strToolId.Contains("Rectangle"))
            {
                return "SelectionSelectTool24";
            }
            else if (strToolId.Contains("Circle"))
            {
                return "SelectionSelectCircleTool24";
            }
            else if (strToolId.Contains("Lasso"))
            {
                return "SelectionSelectLassoTool24";
            }
            else if (strToolId.Contains("Line"))
            {
                return "SelectionSelectLineTool24";
            }
            else if (strToolId.Contains("Polygon"))
            {
                return "SelectionSelectPolygonTool24";
            }
            else if (strToolId.Contains("Trace"))
            {
                return "SelectionSelectTraceTool24";
            }


            return "SelectionSelectTool24";
        }

        #region Navigation
        /// <summary>
        /// Backing fields for the commands built in the constructor; the properties below only
        /// expose them for binding.
        /// </summary>
        private ICommand _firstFeatureCommand;
        private ICommand _lastFeatureCommand;
        private ICommand _nextFeatureCommand;
        private ICommand _previousFeatureCommand;
        private ICommand _previousPartCommand;
        private ICommand _nextPartCommand;
        private ICommand _flashFeatureCommand;
        private ICommand _commitFeatureCommand;
        private ICommand _refreshSelectionCommand;
        private ICommand _clearSelectionCommand;

        public ICommand FirstFeatureClicked
        {
            get
            {
                return _firstFeatureCommand;
            }
        }

        public ICommand LastFeatureClicked
        {
            get
            {
                return _lastFeatureCommand;
            }
        }

        public ICommand NextFeatureClicked
        {
            get
            {
                return _nextFeatureCommand;
            }
        }

        public ICommand PreviousFeatureClicked
        {
            get
            {
                return _previousFeatureCommand;
            }
        }

        public ICommand PreviousPartClicked
        {
            get
            {
                return _previousPartCommand;
            }
        }

        public ICommand NextPartClicked
        {
            get
            {
                return _nextPartCommand;
            }
        }

        public ICommand FlashFeatureClicked
        {
            get
            {
                return _flashFeatureCommand;
            }
        }

        public ICommand CommitFeatureClicked
        {
            get
            {
                return _commitFeatureCommand;
            }
        }

        public ICommand RefreshSelectionClicked
        {
            get
            {
                return _refreshSelectionCommand;
            }
        }

        public ICommand ClearSelectionClicked
        {
            get
            {
                return _clearSelectionCommand;
            }
        }

        public ICommand PaneLoadedCommand
        {
            get { return _paneLoadedCmd; }
        }

        /// <summary>
        /// Part commands only change PartIndex and pan to that part of the stored geometry. Feature
        /// commands move _currentLocation and, when SetCurrentLocation reports a move, pan to and
        /// flash the feature. Both return early without an active map or a loaded selection.
        /// </summary>
        private async Task OnExecuteNavigation(NavigationType type)
        {
            var activeView = MapView.Active;
            if (null == activeView || null == activeView.Map)
            {
                return;
            }

            if (null == _currentSelection)
            {
                return;
            }

            // Part navigation does not reload the inspector; it reuses the geometry stored on the
            // location by SetCurrentLocation.
            if (type == NavigationType.NextPart || type == NavigationType.PreviousPart)
            {
                if (SetCurrentPart(type))
                {
                    NavigateToPart(type);
                }
            }
            else if (await SetCurrentLocation(type))
            {
                NavigateToCurrentLocation();
            }
        }

        /// <summary>
        /// Decides enabled state from _currentSelection and _currentLocation without changing
        /// either. First is disabled only when already at index 0 of the first layer and Last only
        /// at the final index of the last layer; Next and Previous defer to the validity checks,
        /// which wrap across layers; part commands need a location with more than one part.
        /// </summary>
        private bool CanExecuteNavigation(NavigationType type)
        {
            var activeView = MapView.Active;
            if (null == activeView || null == activeView.Map)
            {
                return false;
            }

            if (null == _currentSelection)
            {
                return false;
            }

            switch (type)
            {
                case NavigationType.FirstFeature:
                    KeyValuePair<ArcGIS.Desktop.Mapping.MapMember, List<long>> firstLayer = _currentSelection.FirstOrDefault();
                    // A missing location leaves First enabled, so the first press positions a
                    // fresh selection.
                    if (null != _currentLocation && _currentLocation.Layer == firstLayer.Key && _currentLocation.Index == 0)
                    {
                        return false;
                    }

                    return true;

                case NavigationType.LastFeature:
                    var lastLayer = _currentSelection.LastOrDefault();
                    // For example, with 4 IDs in the last layer, Last is disabled only when the
                    // location is that layer at index 3.
                    if (null != _currentLocation && _currentLocation.Layer == lastLayer.Key && _currentLocation.Index == lastLayer.Value.Count() - 1)
                    {
                        return false;
                    }

                    return true;

                case NavigationType.NextFeature:
                    bool crossesLayersNext;
                    return IsNextLocationValid(out crossesLayersNext);

                case NavigationType.PreviousFeature:
                    bool crossesLayersPrevious;
                    return IsPreviousLocationValid(out crossesLayersPrevious);

                case NavigationType.NextPart:
                case NavigationType.PreviousPart:
                    return null != _currentLocation && _currentLocation.PartCount > 1;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Flashes the current object ID on its layer cast to BasicFeatureLayer.
        /// </summary>
        private void OnFlashFeature()
        {
            var activeView = MapView.Active;
            if (null != activeView && null != _currentLocation)
            {
                activeView.FlashFeature(_currentLocation.Layer as ArcGIS.Desktop.Mapping.BasicFeatureLayer, _currentLocation.FeatureID);
            }
        }

        /// <summary>
        /// Enabled only when the location's index lies inside its layer's ID list and a map view is
        /// active.
        /// </summary>
        private bool CanFlashFeature()
        {
            return IsCurrentLocationValid() && null != MapView.Active;
        }
        #endregion

        #region Commit & Refresh

        /// <summary>
        /// Commits the tree's selected features as reviewer results. A selected layer node stands
        /// for every selected ID of that layer; otherwise the IDs come from the selected feature
        /// nodes. IDs are narrowed to int for the call, and the results are refreshed afterwards.
        /// Only InvalidReviewerDatasetException is caught and shown in a message box; other
        /// exceptions reach the command.
        /// </summary>
        private async Task OnCommitFeature()
        {
            try
            {
                if (TreeViewModel.ItemSelection.SelectedItems.Count() < 1)
                {
                    return;
                }

                var strReviewerPath = DataReviewerModule.GetWorkspacePath();

                // Before initialization has finished, the workspace is checked here and a
                // 64-bit-OID workspace ends the commit without any message; once IsInitialized is
                // true the check is not repeated.
                if (!IsInitialized && !string.IsNullOrEmpty(strReviewerPath))
                {
                    using (var progSource = new ProgressorSource())
                    {
                        var is64Bit = (await DataReviewerModule.ReviewerWorkspaceManager.ReviewerWorkspaceHas64BitOIDAsync(strReviewerPath, progSource.Progressor));
                        if (is64Bit)
                        {
                            return;
                        }
                    }
                }

                // Nullable.Value throws when there is no session; CanCommitFeature returns false
                // in that case, so the command is normally disabled then.
                int iSessionID = ReviewerUtils.GetCurrentSession().Value.ID;
                int iSeverity = SelectedSeverity.Value;

                var firstItem = TreeViewModel.ItemSelection.SelectedItems.FirstOrDefault() as TreeViewItemViewModel;
                if (null == firstItem)
                {
                    return;
                }

                // A first item that is not a layer node is treated as a feature node, and its
                // parent's layer is used.
                var layer = firstItem as EvaluateFeaturesLayerTreeViewItem != null ? (firstItem as EvaluateFeaturesLayerTreeViewItem).Layer :
                        ((firstItem as EvaluateFeaturesFeatureTreeViewItem).Parent as EvaluateFeaturesLayerTreeViewItem).Layer;

                List<long> OIDs;
                if (firstItem is EvaluateFeaturesLayerTreeViewItem)
                {
                    // Relies on the layer still being in _currentSelection; IndexOfLayer returns
                    // -1 when it is not.
                    OIDs = _currentSelection[IndexOfLayer((firstItem as EvaluateFeaturesLayerTreeViewItem).Layer)].Value;
                }
                else
                {
                    // Requires every selected item to be a feature node; Cast throws
                    // InvalidCastException otherwise.
                    OIDs = TreeViewModel.ItemSelection.SelectedItems.Cast<EvaluateFeaturesFeatureTreeViewItem>().Select(item => item.ID).ToList();
                }

                // Convert.ToInt32 throws OverflowException above int.MaxValue; CanCommitFeature
                // disables commit when any such ID, such as 2147483648, is chosen.
                var listOfInt = OIDs.ConvertAll(lng => Convert.ToInt32(lng));

                await DataReviewerModule.ReviewerWorkspaceManager.CommitFeatures(
                                                MapUtilities.GetID(ArcGIS.Desktop.Core.Project.Current),
                                                layer.URI,
                                                strReviewerPath,
                                                iSessionID,
                                                listOfInt.ToArray(),
                                                Description,
                                                Notes,
                                                iSeverity,
                                                CancelableProgressor.None
                                               );

                await DataReviewerModule.CurrentModule.RefreshResults();
            }
            catch (ArcGIS.Desktop.DataReviewer.Exceptions.InvalidReviewerDatasetException ex)
            {
                MessageBox.Show(ex.Message, EvaluateFeaturesViewRes.ErrorCaption);
            }
        }

        /// <summary>
        /// Besides returning the enabled state, updates the flags behind
        /// DisabledCommitTooltipValue: it resets SelectedFeatureHas64BitOID, records whether a
        /// reviewer session exists, and sets the 64-bit flag when any chosen ID exceeds
        /// int.MaxValue. Commit needs a selected tree item, a description that is non-empty after
        /// trimming, and a severity. These side effects run each time the command's enabled state
        /// is queried.
        /// </summary>
        private bool CanCommitFeature()
        {
            SelectedFeatureHas64BitOID = false;
            // Only trailing whitespace is removed, so a description of spaces alone becomes empty
            // and disables commit, while leading spaces are kept.
            var description = string.IsNullOrEmpty(Description) ? "" : Description.TrimEnd();

            var firstItem = TreeViewModel.ItemSelection.SelectedItems.FirstOrDefault() as TreeViewItemViewModel;
            if (null == firstItem)
            {
                return false;
            }

            int iSelectedItemsCount = TreeViewModel.ItemSelection.SelectedItems.Count();

            if (iSelectedItemsCount < 1 || string.IsNullOrEmpty(description) || !SelectedSeverity.HasValue)
            {
                return false;
            }

            // The session flag is written only when the earlier checks pass, so it can keep an
            // older value while the description is empty.
            if (!ReviewerUtils.GetCurrentSession().HasValue)
            {
                ReviewerSessionOpenedOrDefaultSessionIsSet = false;
                return false;
            }
            else
            {
                ReviewerSessionOpenedOrDefaultSessionIsSet = true;
            }

            if (iSelectedItemsCount > 0)
            {
                List<long> OIDs;
                if (firstItem is EvaluateFeaturesLayerTreeViewItem) //if all checkbox checked
                {
                    OIDs = _currentSelection[IndexOfLayer((firstItem as EvaluateFeaturesLayerTreeViewItem).Layer)].Value;
                }
                else
                {
                    OIDs = TreeViewModel.ItemSelection.SelectedItems.Cast<EvaluateFeaturesFeatureTreeViewItem>().Select(item => item.ID).ToList();
                }

                // For example, IDs 5 and 3000000000 disable commit and switch the tooltip to the
                // 64-bit feature message.
                if (OIDs.Any(id => id > int.MaxValue))
                {
                    SelectedFeatureHas64BitOID = true;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Re-reads the live map selection without the cache and resets the location to the first
        /// feature; it runs on QueuedTask because Map.GetSelection must be called on the main CIM
        /// thread.
        /// </summary>
        private Task OnRefreshSelection()
        {
            return QueuedTask.Run(() => InitializeMapSelection(false, false));
        }

        /// <summary>
        /// Refresh needs only an active view with a map.
        /// </summary>
        private bool CanRefreshSelection()
        {
            var m = (MapView.Active != null) ? MapView.Active.Map : null;
            return (m != null);
        }

        /// <summary>
        /// Forgets the selection and location for the current map, including its cache entries, so
        /// a later cached InitializeMapSelection reads the map again. Clearing the list also
        /// empties the cached list object, as both names refer to it. The tree items and the map's
        /// own selection are not changed here.
        /// </summary>
        private void OnClearSelection()
        {
            if (null != _currentSelection)
            {
                _currentSelection.Clear();
            }

            _currentLocation = null;
            _currentSelection = null;

            HasSelection = false;

            lock (_lockMapCache)
            {
                if (_TaldaFenLocation.ContainsKey(_strCurrentMapName))
                {
                    _TaldaFenLocation.Remove(_strCurrentMapName);
                }

                if (_TaldaFenSelection.ContainsKey(_strCurrentMapName))
                {
                    _TaldaFenSelection.Remove(_strCurrentMapName);
                }
            }
        }

        private async Task OnRefreshButtonClicked()
        {
            // IsRefreshActive is true only while the refresh is awaited.
            IsRefreshActive = true;
            await OnRefreshSelection();
            IsRefreshActive = false;
        }

        #endregion

        #region View Event Handlers
        /// <summary>
        /// Saves the outgoing map's location, as a new SelectionLocation built from the current
        /// one, and its selection list under the map's name, replacing any earlier entries. It then
        /// prepares for the incoming map: _currentSelection is cleared, HasSelection follows the
        /// incoming map's live selection count, and PanelIndex is set when there is a live or
        /// cached selection or no map at all.
        /// </summary>
        private void OnActiveMapChanged(ActiveMapViewChangedEventArgs args)
        {
            if (args.OutgoingView != null && args.OutgoingView.Map != null)
            {
                lock (_lockMapCache)
                {
                    if (null != _currentLocation)
                    {
                        if (_TaldaFenLocation.ContainsKey(args.OutgoingView.Map.Name))
                        {
                            _TaldaFenLocation[args.OutgoingView.Map.Name] = new SelectionLocation(_currentLocation);
                        }
                        else
                        {
                            _TaldaFenLocation.Add(args.OutgoingView.Map.Name, new SelectionLocation(_currentLocation));
                        }
                    }

                    if (null != _currentSelection)
                    {
                        if (_TaldaFenSelection.ContainsKey(args.OutgoingView.Map.Name))
                        {
                            _TaldaFenSelection[args.OutgoingView.Map.Name] = _currentSelection;
                        }
                        else
                        {
                            _TaldaFenSelection.Add(args.OutgoingView.Map.Name, _currentSelection);
                        }
                    }
                }
            }

            lock (_lockMapCache)
            {
                Map incomingMap = (args.IncomingView != null) ? args.IncomingView.Map : null;
                bool hasSelectionInList = (incomingMap != null && _TaldaFenSelection.ContainsKey(incomingMap.Name)) ? _TaldaFenSelection[incomingMap.Name] != null && _TaldaFenSelection[incomingMap.Name].Count > 0 : false;
                // Taken from the map itself, not from the cache, so a map whose selection was
                // cleared while inactive shows no selection.
                HasSelection = incomingMap != null && incomingMap.SelectionCount > 0;
                // Cleared before PanelIndex is set so that its setter runs InitializePane(true),
                // which rebuilds error types and reads the selection, from the cache when the
                // incoming map has an entry.
                _currentSelection = null;

                if (HasSelection || hasSelectionInList || null == incomingMap)
                {
                    PanelIndex = 0;
                }
            }
        }

        /// <summary>
        /// Follows a rename of the active map. When the hints include Name, entries cached under
        /// the old name move to the new one and _strCurrentMapName is updated, so later lookups
        /// still find this map. Renames of maps that are not active are ignored here, and their
        /// entries keep the old name.
        /// </summary>
        private void OnMapPropertyChanged(MapPropertyChangedEventArgs args)
        {
            var mapNameUpdated = args.EventHints.Where(hint => hint == MapEventHint.Name);
            if (0 < mapNameUpdated.Count())
            {
                foreach (var map in args.Maps)
                {
                    // Only the active map is matched, because _strCurrentMapName always refers to
                    // it.
                    if (null != MapView.Active && null != MapView.Active.Map && map == MapView.Active.Map)
                    {
                        lock (_lockMapCache)
                        {
                            var strOldCurrentMapName = _strCurrentMapName;
                            if (_TaldaFenLocation.ContainsKey(strOldCurrentMapName))
                            {
                                var oldLocation = _TaldaFenLocation[strOldCurrentMapName];
                                _TaldaFenLocation.Remove(strOldCurrentMapName);
                                _TaldaFenLocation.Add(map.Name, oldLocation);
                            }

                            if (_TaldaFenSelection.ContainsKey(strOldCurrentMapName))
                            {
                                var oldSelection = _TaldaFenSelection[strOldCurrentMapName];
                                _TaldaFenSelection.Remove(strOldCurrentMapName);
                                _TaldaFenSelection.Add(map.Name, oldSelection);
                            }

                            _strCurrentMapName = map.Name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each removed layer, drops its entry from _currentSelection and sets the list to null
        /// once it is empty, removes the layer's tree node after clearing the tree selection if
        /// that node or a child was selected, and removes the layer from the current map's cached
        /// list. If the displayed feature belonged to a removed layer, the inspector is cleared and
        /// the location reset after the loop.
        /// </summary>
        private void OnLayerRemoved(LayerEventsArgs args)
        {
            bool bResetNavigation = false;

            foreach (var layer in args.Layers)
            {
                int index = IndexOfLayer(layer);
                if (-1 < index && null != _currentSelection)
                {
                    _currentSelection.Remove(_currentSelection[index]);
                    // A null selection is what the navigation checks treat as nothing to navigate.
                    if (0 >= _currentSelection.Count())
                    {
                        _currentSelection = null;
                    }
                }

                // Only the first matching node is removed, and the loop stops because RemoveAt
                // shifts the later items.
                for (int i = 0; i < TreeViewModel.Items.Count; ++i)
                {
                    var item = TreeViewModel.Items[i] as EvaluateFeaturesLayerTreeViewItem;
                    if (null != item && item.Layer == layer)
                    {
                        if (TreeViewModel.Items[i].IsSelected || TreeViewModel.Items[i].IsChildSelected())
                        {
                            TreeViewModel.ItemSelection.ClearSelection();
                        }

                        TreeViewModel.Items.RemoveAt(i);

                        // The reset is deferred until every removed layer has been handled.
                        if (null != _currentLocation && _currentLocation.Layer == layer)
                        {
                            bResetNavigation = true;
                        }

                        break;
                    }
                }

                // Remove from the MapView cache also.
                lock (_lockMapCache)
                {
                    // Only the active map's cache is updated; entries for other maps keep the
                    // layer.
                    if (_TaldaFenSelection.ContainsKey(_strCurrentMapName))
                    {
                        var selections = _TaldaFenSelection[_strCurrentMapName];
                        for (int i = 0; i < selections.Count; ++i)
                        {
                            if (selections[i].Key == layer)
                            {
                                selections.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
            }

            if (bResetNavigation)
            {
                _featureInspector.ClearAsync();
                _currentLocation = null;
            }
        }

        /// <summary>
        /// Any tool change turns select mode off and refreshes the icon, since LastSelectionTool
        /// may have changed along with the tool.
        /// </summary>
        private void OnActiveToolChanged(ToolEventArgs args)
        {
            IsSelectToolActive = false;
            SelectionIconURI = GetSelectionSetIcon();
        }

        #endregion

        #region Map Selection Handler
        /// <summary>
        /// Subscribes for one map selection change. The handler refreshes the pane's selection,
        /// turns select mode off (whose setter unsubscribes this handler) and restores the tool
        /// saved in _strLastToolId. A previous subscription is removed first, so at most one
        /// exists.
        /// </summary>
        private void ListenToMapSelection()
        {
            if (_mapSelectionToken != null)
            {
                UnlistenToMapSelection();
            }

            _mapSelectionToken = MapSelectionChangedEvent.Subscribe((args) =>
            {
                // Started without being awaited; the tool is restored while the refresh still
                // runs.
                OnRefreshSelection();
                IsSelectToolActive = false;
                FrameworkApplication.CurrentTool = _strLastToolId;
            });
        }

        private void UnlistenToMapSelection()
        {
            if (_mapSelectionToken != null)
            {
                MapSelectionChangedEvent.Unsubscribe(_mapSelectionToken);
            }

            _mapSelectionToken = null;
        }

        #endregion

        #region TreeView Handlers

        /// <summary>
        /// Responds to a tree selection. A selected layer node loads all its feature nodes into the
        /// inspector; several feature nodes load together; a single feature node becomes the
        /// current location, with its position in the layer's ID list (0 if absent), and is loaded
        /// through SetCurrentLocation. The selected item is flashed last, which FlashSelectedItem
        /// does only for exactly one selected feature node.
        /// </summary>
        internal async Task TreeItemsSelected()
        {
            // Any layer node in the selection wins over the feature nodes selected with it.
            var layerItem = TreeViewModel.ItemSelection.SelectedItems.Where(item => item is EvaluateFeaturesLayerTreeViewItem).FirstOrDefault() as EvaluateFeaturesLayerTreeViewItem;
            bool allItemsChecked = layerItem != null;
            List<EvaluateFeaturesFeatureTreeViewItem> listItems;

            if (layerItem != null)
            {
                listItems = layerItem.Children.Cast<EvaluateFeaturesFeatureTreeViewItem>().ToList();
            }
            else
            {
                listItems = TreeViewModel.ItemSelection.SelectedItems.Where(item => item is EvaluateFeaturesFeatureTreeViewItem).Cast<EvaluateFeaturesFeatureTreeViewItem>().ToList();
            }

            // A layer node with no children, or a selection with no feature nodes, leaves
            // everything as it is.
            if (1 > listItems.Count)
            {
                return;
            }
            var layer = (listItems[0].Parent as EvaluateFeaturesLayerTreeViewItem).Layer;

            var listOIDs = listItems.Select(item => item.ID).ToList();

            // For example, selecting IDs 7 and 9 loads both into the inspector without moving the
            // navigation location.
            if (1 < listOIDs.Count || allItemsChecked)
            {
                await _featureInspector.LoadAsync(layer, listOIDs);
            }
            else
            {
                if (!allItemsChecked)
                {
                    int layerIndex = IndexOfLayer(layer);
                    if (-1 < layerIndex)
                    {
                        long iOID = listOIDs[0];
                        // IndexOf returns -1 for an ID missing from the list; the index is then
                        // clamped to 0.
                        int iSelectionIndex = _currentSelection[layerIndex].Value.IndexOf(iOID);
                        if (0 > iSelectionIndex)
                        {
                            iSelectionIndex = 0;
                        }
                        _currentLocation = new SelectionLocation(layer, iOID, iSelectionIndex, 1);
                        // CurrentFeature keeps the location just set; SetCurrentLocation also
                        // clears the tree selection, loads attributes and geometry, and links the
                        // matching tree node.
                        await SetCurrentLocation(NavigationType.CurrentFeature);
                    }
                }
            }

            await FlashSelectedItem();
        }

        /// <summary>
        /// Reacts only when the event concerns this pane's own tree selection object. It loads the
        /// selected feature nodes into the inspector without awaiting and moves _currentLocation to
        /// the first of them; unlike TreeItemsSelected it does not expand a layer node into its
        /// children, so a selection of layer nodes alone changes nothing.
        /// </summary>
        private void OnTreeViewSelectionChanged(TreeViewSelectionChangingEventArgs args)
        {
            if (object.ReferenceEquals(TreeViewModel.ItemSelection, args.TreeViewSelection))
            {
                var firstItem = TreeViewModel.ItemSelection.SelectedItems.FirstOrDefault() as TreeViewItemViewModel;
                if (null == firstItem)
                {
                    return;
                }

                var layer = firstItem is EvaluateFeaturesLayerTreeViewItem ? (firstItem as EvaluateFeaturesLayerTreeViewItem).Layer :
                        ((firstItem as EvaluateFeaturesFeatureTreeViewItem).Parent as EvaluateFeaturesLayerTreeViewItem).Layer;

                var listOIDs = TreeViewModel.ItemSelection.SelectedItems.Where(item => item is EvaluateFeaturesFeatureTreeViewItem).Cast<EvaluateFeaturesFeatureTreeViewItem>().Select(item => item.ID).ToList();

                if (listOIDs.Count > 0)
                {
                    // The load is started and not awaited, so the location below is set before the
                    // inspector has finished.
                    _featureInspector.LoadAsync(layer, listOIDs);

                    int layerIndex = IndexOfLayer(layer);
                    if (-1 < layerIndex)
                    {
                        long iOID = listOIDs.FirstOrDefault();
                        int iSelectionIndex = _currentSelection[layerIndex].Value.IndexOf(iOID);
                        if (0 > iSelectionIndex)
                        {
                            iSelectionIndex = 0;
                        }
                        _currentLocation = new SelectionLocation(layer, iOID, iSelectionIndex, 1);
                    }
                }
            }
        }

        private bool _bShowSelectedFeatures = true;

        /// <summary>
        /// Zooms the active view to the selected feature nodes on the first one's layer. The first
        /// selected item must be a feature node because its parent supplies the layer, and the Cast
        /// requires every selected item to be one.
        /// </summary>
        internal async Task ZoomToSelectedItems()
        {
            if (null == TreeViewModel)
            {
                return;
            }

            ArcGIS.Desktop.Mapping.MapMember layer = null;

            var firstItem = TreeViewModel.ItemSelection.SelectedItems.FirstOrDefault() as TreeViewItemViewModel;
            if (null == firstItem)
            {
                return;
            }

            layer = ((firstItem as EvaluateFeaturesFeatureTreeViewItem).Parent as EvaluateFeaturesLayerTreeViewItem).Layer;

            var listOIDs = TreeViewModel.ItemSelection.SelectedItems.Cast<EvaluateFeaturesFeatureTreeViewItem>().Select(item => item.ID).ToList();

            MapView currentView = MapView.Active;
            // Skipped when no view is active or the view is not ready yet.
            if (null != currentView && currentView.IsReady && null != listOIDs && 0 < listOIDs.Count())
            {
                await QueuedTask.Run(() => { currentView.ZoomToAsync(layer as ArcGIS.Desktop.Mapping.BasicFeatureLayer, listOIDs); });
            }
        }

        /// <summary>
        /// Same steps as ZoomToSelectedItems, but pans to the features instead of zooming.
        /// </summary>
        internal async Task PanToSelectedItems()
        {
            if (null == TreeViewModel)
            {
                return;
            }

            ArcGIS.Desktop.Mapping.MapMember layer = null;

            var firstItem = TreeViewModel.ItemSelection.SelectedItems.FirstOrDefault() as TreeViewItemViewModel;
            if (null == firstItem)
            {
                return;
            }

            layer = ((firstItem as EvaluateFeaturesFeatureTreeViewItem).Parent as EvaluateFeaturesLayerTreeViewItem).Layer;
            var listOIDs = TreeViewModel.ItemSelection.SelectedItems.Cast<EvaluateFeaturesFeatureTreeViewItem>().Select(item => item.ID).ToList();

            MapView currentView = MapView.Active;
            if (null != currentView && currentView.IsReady && null != listOIDs && 0 < listOIDs.Count())
            {
                await QueuedTask.Run(() => { currentView.PanToAsync(layer as ArcGIS.Desktop.Mapping.BasicFeatureLayer, listOIDs); });
            }
        }

        /// <summary>
        /// Flashes only when exactly one item is selected and it is a feature node with a
        /// non-negative ID; a single selected layer node does nothing.
        /// </summary>
        internal async Task FlashSelectedItem()
        {
            if (null == TreeViewModel)
            {
                return;
            }

            if (1 != TreeViewModel.ItemSelection.SelectedItems.Count())
            {
                return;
            }

            var firstItem = TreeViewModel.ItemSelection.SelectedItems.FirstOrDefault() as EvaluateFeaturesFeatureTreeViewItem;
            if (null == firstItem)
            {
                return;
            }

            var layer = (firstItem.Parent as EvaluateFeaturesLayerTreeViewItem).Layer;

            var currentView = MapView.Active;
            if (null != currentView && currentView.IsReady && -1 < firstItem.ID)
            {
                await QueuedTask.Run(() => currentView.FlashFeature(layer as ArcGIS.Desktop.Mapping.BasicFeatureLayer, firstItem.ID));
            }

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the pane up in steps. When selected features are shown, error types are reloaded
        /// (on full initialization or when the list is empty), the map selection is read into the
        /// tree, and the last selection tool is made current. Then the workspace's OID width is
        /// recorded and the pane marked initialized. Exceptions are logged and leave IsInitialized
        /// unchanged; the re-entry guard is cleared in finally.
        /// </summary>
        private async Task InitializePane(bool fullInitialization = true)
        {
            try
            {
                if (_bInitializing)
                {
                    return;
                }

                _bInitializing = true;

                if (ShowSelectedFeatures)
                {
                    // For example, the pane-loaded command passes false, and with an already
                    // filled list it goes straight to the tool switch.
                    if (fullInitialization || _listErrorTypes.Count == 0)
                    {
                        await QueuedTask.Run(async () =>
                            {
                                var lstErrorTypes = await DataReviewerModule.ReviewerWorkspaceManager.GetAdminDescriptions(DataReviewerModule.GetWorkspacePath(), ServiceContracts.reviewerDescriptionType.reviewerDTCommitReviewerTable);
                                var lockTarget = _collectionBinding.GetLock<ObservableCollection<string>, string>(ref _listErrorTypes);

                                if (lockTarget != null)
                                {
                                    lock (lockTarget)
                                    {
                                        lstErrorTypes.Sort();
                                        _listErrorTypes.Clear();
                                        foreach (var error in lstErrorTypes)
                                        {
                                            _listErrorTypes.Add(error);
                                        }

                                        _listErrorTypes.Add(EvaluateFeaturesViewRes.CustomErrorType);
                                    }
                                }
                            });

                        // Same default choice as in ResultsProjectItemChanged: the third entry
                        // when there are more than two, otherwise the first.
                        if (_listErrorTypes.Count > 2)
                        {
                            SelectedErrorType = _listErrorTypes[2];
                        }
                        else if (_listErrorTypes.Count > 0)
                        {
                            SelectedErrorType = _listErrorTypes[0];
                        }
                        else
                        {
                            _listErrorTypes = null;
                        }

                        // Uses the default arguments, so the map's cached selection and location
                        // are used when they exist.
                        await QueuedTask.Run(() => InitializeMapSelection());
                    }
                    // The selection tool is activated on every call with selected features shown,
                    // partial or full.
                    var lastSelectionToolId = DataReviewerModule.MappingInternal.LastSelectionTool;
                    if (!string.IsNullOrEmpty(lastSelectionToolId))
                    {
                        FrameworkApplication.CurrentTool = lastSelectionToolId;
                    }
                    else
                    {
                        FrameworkApplication.CurrentTool = "esri_mapping_selectByRectangleTool";
                    }
                }

                var strReviewerPath = DataReviewerModule.GetWorkspacePath();
                if (!string.IsNullOrEmpty(strReviewerPath))
                {
                    using (var progSource = new ProgressorSource())
                    {
                        var is64Bit = (await DataReviewerModule.ReviewerWorkspaceManager.ReviewerWorkspaceHas64BitOIDAsync(strReviewerPath, progSource.Progressor));
                        ReviewerWorkspaceHas32BitOID = !is64Bit;
                    }
                }

                // Reached only when no step threw, so IsInitialized means the OID check has run at
                // least once.
                IsInitialized = true;
            }
            catch (Exception ex)
            {
                if (EventLog.IsEnabled)
                {
                    EventLog.Write(EventLog.EventType.Error, ex.Message + Environment.NewLine + ex.StackTrace);
                }

                return;
            }
            finally
            {
                _bInitializing = false;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebuilds _currentSelection for the active map and positions _currentLocation under the
        /// cache lock, then navigates after releasing it. With useCachedSelection the list cached
        /// for the map name is used; otherwise only feature layers with at least one selected ID
        /// come from the live selection. preserveLocation keeps the current feature if it is still
        /// selected; otherwise the cached location or the first layer is used. An empty result
        /// clears the state and this map's cache entries.
        /// </summary>
        private async Task InitializeMapSelection(bool useCachedSelection = true, bool preserveLocation = false)
        {
            var navType = NavigationType.FirstFeature;

            lock (_lockMapCache)
            {
                // Nothing can be preserved without a location, so the flag is dropped.
                if (null == _currentLocation)
                {
                    preserveLocation = false;
                }

                if (!preserveLocation)
                {
                    _currentLocation = null;
                }

                _currentSelection = null;

                // Left null when there is no active map, and the tree is then cleared below.
                _strCurrentMapName = null;

                MapView currentView = MapView.Active;
                if (null != currentView && null != currentView.Map)
                {
                    _strCurrentMapName = currentView.Map.Name;
                    List<KeyValuePair<ArcGIS.Desktop.Mapping.MapMember, List<long>>> lstSelection = null;

                    if (useCachedSelection && _TaldaFenSelection.ContainsKey(_strCurrentMapName))
                    {
                        lstSelection = _TaldaFenSelection[_strCurrentMapName];
                    }
                    else
                    {
                        // Converts the selection to an ordered list of layer and ID pairs; the
                        // enumeration order of the resulting dictionary fixes what first, last,
                        // next and previous mean.
                        lstSelection = currentView.Map.GetSelection().ToDictionary().Where(kvp => kvp.Key is ArcGIS.Desktop.Mapping.BasicFeatureLayer && kvp.Value.Count > 0).
                                                        ToDictionary(kvp => kvp.Key, kvp => kvp.Value).ToList();
                    }

                    if (null != lstSelection && 0 < lstSelection.Count)
                    {
                        _currentSelection = lstSelection;

                        if (preserveLocation)
                        {
                            // Checks both the layer and the ID. For example, if feature 42 was
                            // current and a layer reorder kept 42 selected, the flag stays true
                            // and navigation uses CurrentFeature; if 42 is no longer selected the
                            // location is replaced.
                            var index = _currentLocation == null ? -1 : IndexOfLayer(_currentLocation.Layer);
                            var subIndex = index > -1 ? _currentSelection[index].Value.IndexOf(_currentLocation.FeatureID) : -1;
                            preserveLocation = index > -1 && subIndex > -1;
                        }

                        // A cached location restores the feature shown before, unless a preserved
                        // one takes priority; either way CurrentFeature avoids jumping to the
                        // first feature.
                        if (useCachedSelection && _TaldaFenLocation.ContainsKey(_strCurrentMapName))
                        {
                            if (!preserveLocation)
                            {
                                _currentLocation = _TaldaFenLocation[_strCurrentMapName];
                            }
                            navType = NavigationType.CurrentFeature;
                        }
                        else
                        {
                            var layerMetaData = _currentSelection.FirstOrDefault();

                            if (!preserveLocation)
                            {
                                // Index and object ID of -1 mark a location with a layer but no
                                // feature yet; the FirstFeature navigation below fills them in.
                                _currentLocation = new SelectionLocation(layerMetaData.Key, -1, -1, 1);
                            }

                            // Entries are added only when none exist for this map name; existing
                            // entries are left unchanged here.
                            if (!_TaldaFenLocation.ContainsKey(_strCurrentMapName))
                            {
                                _TaldaFenLocation.Add(_strCurrentMapName, _currentLocation);
                                _TaldaFenSelection.Add(_strCurrentMapName, _currentSelection);
                            }
                        }
                    }
                    else
                    {
                        _currentSelection = null;
                        _currentLocation = null;
                        if (_TaldaFenLocation.ContainsKey(_strCurrentMapName))
                        {
                            _TaldaFenLocation.Remove(_strCurrentMapName);
                            _TaldaFenSelection.Remove(_strCurrentMapName);
                        }
                    }
                }

                if (null != _currentSelection)
                {
                    HasSelection = _currentSelection.Count > 0;
                    // The tree is rebuilt with fresh nodes each time, so tree selection does not
                    // carry over.
                    TreeViewModel.Items = GetTreeViewItems(_currentSelection);
                }
                else
                {
                    TreeViewModel.Items = null;
                    HasSelection = false;
                }

                if (preserveLocation)
                {
                    navType = NavigationType.CurrentFeature;
                }
            }

            // SetCurrentLocation awaits work and loads the inspector, and C# does not allow await
            // inside a lock, so it runs after the lock is released.
            if (await SetCurrentLocation(navType))
            {
                NavigateToCurrentLocation();
            }
        }

        /// <summary>
        /// Returns the layer after the current one in _currentSelection together with its index,
        /// wrapping from the last layer to the first; with a single layer it returns that same
        /// layer at index 0. Without a location it returns the first layer but leaves index at -1,
        /// and a current layer that is not in the list gives null.
        /// </summary>
        private ArcGIS.Desktop.Mapping.MapMember GetNextMapMember(out int index)
        {
            index = -1;

            if (null == _currentSelection)
            {
                return null;
            }

            if (null == _currentLocation)
            {
                var layerInfo = _currentSelection.FirstOrDefault();
                return layerInfo.Key;
            }

            int numLayers = _currentSelection.Count;
            for (int iSelectionIdx = 0; iSelectionIdx < numLayers; ++iSelectionIdx)
            {
                // Current Layer is identified.
                if (_currentSelection[iSelectionIdx].Key == _currentLocation.Layer)
                {
                    if (iSelectionIdx < numLayers - 1)
                    {
                        index = iSelectionIdx + 1;
                        var layerInfo = _currentSelection[index];
                        return layerInfo.Key;
                    }
                    else
                    {
                        // For example, with layers A, B and C and C current, index becomes 0 and A
                        // is returned.
                        index = 0;
                        var layerInfo = _currentSelection[index];
                        return layerInfo.Key;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Mirror of GetNextMapMember that wraps from the first layer to the last; with A current
        /// among A, B and C it returns C at index 2.
        /// </summary>
        private ArcGIS.Desktop.Mapping.MapMember GetPreviousMapMember(out int index)
        {
            index = -1;

            if (null == _currentSelection)
            {
                return null;
            }

            if (null == _currentLocation)
            {
                var layerInfo = _currentSelection.FirstOrDefault();
                return layerInfo.Key;
            }

            int numLayers = _currentSelection.Count;
            for (int iSelectionIdx = 0; iSelectionIdx < numLayers; ++iSelectionIdx)
            {
                // Current Layer is identified.
                if (_currentSelection[iSelectionIdx].Key == _currentLocation.Layer)
                {
                    if (iSelectionIdx > 0)
                    {
                        index = iSelectionIdx - 1;
                        var layerInfo = _currentSelection[index];
                        return layerInfo.Key;
                    }
                    else
                    {
                        index = numLayers - 1;
                        var layerInfo = _currentSelection[index];
                        return layerInfo.Key;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// True only when the location's layer is in _currentSelection and its Index lies between 0
        /// and the layer's ID count minus 1; a fresh location with index -1 is therefore invalid.
        /// </summary>
        private bool IsCurrentLocationValid()
        {
            if (null == _currentLocation || null == _currentSelection )
            {
                return false;
            }

            int iLayerIndex = IndexOfLayer(_currentLocation.Layer);
            if (0 > iLayerIndex)
            {
                return false;
            }

            var selectedLayerIDs = _currentSelection[iLayerIndex].Value;
            if (-1 < _currentLocation.Index && _currentLocation.Index < selectedLayerIDs.Count)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A step forward stays in the layer while Index + 1 is below its ID count; otherwise it
        /// crosses to the next layer. From a valid location GetNextMapMember always finds one,
        /// wrapping around, so Next is always allowed. For example, with 3 IDs at index 2,
        /// CrossesLayers becomes true.
        /// </summary>
        private bool IsNextLocationValid(out bool CrossesLayers)
        {
            CrossesLayers = false;

            if (!IsCurrentLocationValid())
            {
                return false;
            }

            int iLayerIndex = IndexOfLayer(_currentLocation.Layer);
            if (0 > iLayerIndex)
            {
                return false;
            }

            var selectedLayerIDs = _currentSelection[iLayerIndex].Value;
            if ((_currentLocation.Index + 1) >= selectedLayerIDs.Count)
            {
                int iNewIndex;
                var nextMapMember = GetNextMapMember(out iNewIndex);
                if (null != nextMapMember)
                {
                    CrossesLayers = true;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same rule backwards: a step from index 0 crosses to the previous layer, wrapping to the
        /// last one.
        /// </summary>
        private bool IsPreviousLocationValid(out bool CrossesLayers)
        {
            CrossesLayers = false;

            if (!IsCurrentLocationValid())
            {
                return false;
            }

            if ((_currentLocation.Index - 1) < 0)
            {
                int iNewIndex;
                var previousMapMember = GetPreviousMapMember(out iNewIndex);
                if (null != previousMapMember)
                {
                    CrossesLayers = true;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Pans to the part at PartIndex of the stored geometry. A polyline or polygon part is
        /// rebuilt as a one-part geometry, and a multipoint yields its point; other geometry types
        /// do nothing. The work runs on QueuedTask without being awaited, and an
        /// InvalidOperationException thrown there is ignored.
        /// </summary>
        private void NavigateToPart(NavigationType type)
        {
            MapView currentView = MapView.Active;
            if (null != currentView && currentView.IsReady && null != _currentLocation && null != _currentLocation.Geometry)
            {
                QueuedTask.Run(() =>
                {
                    try
                    {
                        var multipoint = _currentLocation.Geometry as Multipoint;
                        var multipart = _currentLocation.Geometry as Multipart;
                        Geometry partGeometry = null;
                        if (null != multipart)
                        {
                            var parts = multipart.Parts[_currentLocation.PartIndex];
                            switch (_currentLocation.Geometry.GeometryType)
                            {
                                case GeometryType.Polyline:
                                    partGeometry = PolylineBuilderEx.CreatePolyline(parts);
                                    break;
                                case GeometryType.Polygon:
                                    partGeometry = PolygonBuilderEx.CreatePolygon(parts);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (null != multipoint)
                        {
                            partGeometry = multipoint.Points[_currentLocation.PartIndex];
                        }

                        if (null != partGeometry)
                        {
                            currentView.PanTo(partGeometry);
                        }
                    }
                    catch (InvalidOperationException) { }
                });
            }
        }

        /// <summary>
        /// Moves PartIndex one step with wrap-around among PartCount parts and reports success; it
        /// needs a selection, a location and at least two parts. For example, with 3 parts NextPart
        /// from index 2 goes to 0, and PreviousPart from 0 goes to 2. Other navigation types return
        /// false.
        /// </summary>
        private bool SetCurrentPart(NavigationType type)
        {
            if (null == _currentSelection)
            {
                return false;
            }

            if (null == this._currentLocation)
            {
                return false;
            }

            if (2 > this._currentLocation.PartCount)
            {
                return false;
            }

            bool result = false;
            switch (type)
            {
                case NavigationType.NextPart:
                    if (_currentLocation.PartIndex < _currentLocation.PartCount - 1)
                    {
                        ++_currentLocation.PartIndex;
                    }
                    else
                    {
                        _currentLocation.PartIndex = 0;
                    }

                    result = true;
                    break;

                case NavigationType.PreviousPart:
                    if (_currentLocation.PartIndex > 0)
                    {
                        --_currentLocation.PartIndex;
                    }
                    else
                    {
                        _currentLocation.PartIndex = _currentLocation.PartCount - 1;
                    }

                    result = true;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Pans to and flashes the current feature on QueuedTask without awaiting; an
        /// InvalidOperationException thrown there is ignored.
        /// </summary>
        private void NavigateToCurrentLocation()
        {
            var currentView = MapView.Active;
            if (null != currentView && currentView.IsReady && null != _currentLocation)
            {
                QueuedTask.Run(() =>
                {
                    try
                    {
                        currentView.PanTo(_currentLocation.Layer as ArcGIS.Desktop.Mapping.BasicFeatureLayer, _currentLocation.FeatureID);
                        currentView.FlashFeature(_currentLocation.Layer as ArcGIS.Desktop.Mapping.BasicFeatureLayer, _currentLocation.FeatureID);
                    }
                    catch (InvalidOperationException) { }
                });
            }
        }

        /// <summary>
        /// Moves _currentLocation according to type, then loads its attributes and geometry and
        /// links its tree node. First and Last take index 0 of the first layer and the final index
        /// of the last layer; Next and Previous step inside the layer or cross layers with
        /// wrap-around; CurrentFeature keeps the location. The result tells whether a position was
        /// taken, but the attribute and tree refresh runs even when it is false.
        /// </summary>
        private async Task<bool> SetCurrentLocation(NavigationType type)
        {
            if (null == _currentSelection)
            {
                return false;
            }

            if (null == _currentLocation)
            {
                // A missing location starts empty so the switch below can fill it.
                _currentLocation = new SelectionLocation(null, -1, -1, 1);
            }

            // The tree selection, geometry and tree item are reset before every move, so values
            // from the previous feature do not stay on the location.
            TreeViewModel.ItemSelection.ClearSelection();
            _currentLocation.Geometry = null;
            _currentLocation.TreeViewItem = null;

            bool bIsFirstFeature = type == NavigationType.FirstFeature;
            bool bIsLastFeature = type == NavigationType.LastFeature;

            bool result = false;
            switch (type)
            {
                case NavigationType.FirstFeature:
                    var firstLayer = _currentSelection.FirstOrDefault();
                    _currentLocation.Layer = firstLayer.Key;
                    _currentLocation.Index = 0;
                    // Assumes the first layer has at least one ID, which holds for live selections
                    // because InitializeMapSelection filters out empty layers.
                    _currentLocation.FeatureID = firstLayer.Value[_currentLocation.Index];
                    result = true;
                    break;

                case NavigationType.LastFeature:
                    var lastLayer = _currentSelection.LastOrDefault();
                    _currentLocation.Layer = lastLayer.Key;
                    _currentLocation.Index = lastLayer.Value.Count() - 1;
                    _currentLocation.FeatureID = lastLayer.Value[_currentLocation.Index];
                    result = true;
                    break;

                case NavigationType.NextFeature:
                    bool crossesLayers;
                    if (IsNextLocationValid(out crossesLayers))
                    {
                        var indexBeforeChange = IndexOfLayer(_currentLocation.Layer);
                        int newLayerIndex = -1;

                        if (crossesLayers)
                        {
                            _currentLocation.Layer = GetNextMapMember(out newLayerIndex);
                            _currentLocation.Index = 0;
                            // Crossing forward always lands on index 0 of the new layer.
                            _currentLocation.FeatureID = _currentSelection[newLayerIndex].Value[_currentLocation.Index];
                        }
                        else
                        {
                            _currentLocation.Index += 1;
                            newLayerIndex = IndexOfLayer(_currentLocation.Layer);
                            _currentLocation.FeatureID = _currentSelection[newLayerIndex].Value[_currentLocation.Index];
                        }

                        // Detects the wrap from the last layer to the first, so the tree's
                        // FirstItem is set as for First. With a single layer both indexes are 0,
                        // so every Next step meets this test.
                        if (newLayerIndex == 0 && indexBeforeChange == _currentSelection.Count - 1)
                        {
                            bIsFirstFeature = true;
                        }

                        result = true;
                    }
                    break;

                case NavigationType.PreviousFeature:
                    bool crossesLayersAgain;
                    if (IsPreviousLocationValid(out crossesLayersAgain))
                    {
                        var indexBeforeChange = IndexOfLayer(_currentLocation.Layer);
                        int newLayerIndex = -1;

                        if (crossesLayersAgain)
                        {
                            _currentLocation.Layer = GetPreviousMapMember(out newLayerIndex);
                            // Crossing backward lands on the final index of the new layer, e.g.
                            // index 3 when it holds 4 IDs.
                            _currentLocation.Index = _currentSelection[newLayerIndex].Value.Count() - 1;
                            _currentLocation.FeatureID = _currentSelection[newLayerIndex].Value[_currentLocation.Index];
                        }
                        else
                        {
                            _currentLocation.Index -= 1;
                            newLayerIndex = IndexOfLayer(_currentLocation.Layer);
                            _currentLocation.FeatureID = _currentSelection[newLayerIndex].Value[_currentLocation.Index];
                        }

                        // Detects the wrap from the first layer to the last, so LastItem is set as
                        // for Last; with a single layer every Previous step meets this test.
                        if (newLayerIndex == _currentSelection.Count - 1 && indexBeforeChange == 0)
                        {
                            bIsLastFeature = true;
                        }

                        result = true;
                    }
                    break;
                case NavigationType.CurrentFeature:
                    result = true;
                    break;
            }

            if (_currentLocation != null)
            {
                // SetCurrentAttributes returns at once on the GUI thread, so from there it is
                // wrapped in QueuedTask; off that thread it is awaited directly. The geometry is
                // read from the inspector afterwards, only when it has a shape.
                if (QueuedTask.OnGUI)
                {
                    await QueuedTask.Run(() => SetCurrentAttributes());
                    if(_featureInspector.HasGeometry)
                    {
                        _currentLocation.Geometry = _featureInspector.Shape;
                    }
                }
                else
                {
                    await SetCurrentAttributes();
                    if (_featureInspector.HasGeometry)
                    {
                        _currentLocation.Geometry = _featureInspector.Shape;
                    }
                }

                // Every top-level item is expected to be a layer node, as GetTreeViewItems creates
                // them; the matching feature node is found by layer and object ID.
                foreach (var item in TreeViewModel.Items)
                {
                    var tvItem = item as EvaluateFeaturesLayerTreeViewItem;
                    if (tvItem.Layer == _currentLocation.Layer)
                    {
                        var selectedFeature = tvItem.Children.Cast<EvaluateFeaturesFeatureTreeViewItem>().Where(childItem => childItem.ID == _currentLocation.FeatureID).FirstOrDefault();
                        if (null != selectedFeature)
                        {
                            _currentLocation.TreeViewItem = selectedFeature;
                            break;
                        }
                    }
                }

                if ((type == NavigationType.FirstFeature) || bIsFirstFeature)
                {
                    // Assigning null first makes the property change away from any earlier value
                    // before it receives the node.
                    TreeViewModel.FirstItem = null;
                    TreeViewModel.FirstItem = _currentLocation.TreeViewItem;
                }
                else if ((type == NavigationType.LastFeature) || bIsLastFeature)
                {
                    TreeViewModel.LastItem = null;
                    TreeViewModel.LastItem = _currentLocation.TreeViewItem;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Total number of selected IDs across all layers, or 0 without a selection; layers with 3
        /// and 4 IDs give 7.
        /// </summary>
        private int GetSelectionCount()
        {
            if (null == _currentSelection)
            {
                return 0;
            }

            int count = 0;
            foreach (var pair in _currentSelection)
            {
                count += pair.Value.Count;
            }

            return count;
        }

        /// <summary>
        /// Zero-based position of the current feature across all layers: the ID counts of the
        /// layers before it plus its Index. For layers with 3 and 4 IDs, index 1 in the second
        /// layer gives 3 + 1 = 4. A layer missing from the list yields the total count.
        /// </summary>
        private int GetNavigationIndex()
        {
            if (null == _currentSelection)
            {
                return 0;
            }

            if (null == _currentLocation)
            {
                return 0;
            }

            if (_currentLocation.Layer == _currentSelection.FirstOrDefault().Key)
            {
                return _currentLocation.Index;
            }

            int index = 0;
            foreach (var pair in _currentSelection)
            {
                if (pair.Key == _currentLocation.Layer)
                {
                    index += _currentLocation.Index;
                    break;
                }

                index += pair.Value.Count;
            }

            return index;
        }

        /// <summary>
        /// Loads the current feature into the inspector. On the GUI thread it returns without
        /// loading, so callers there must wrap it in QueuedTask, as SetCurrentLocation does. A load
        /// failure is shown as an application notification with its message and stack trace instead
        /// of being thrown.
        /// </summary>
        private async Task SetCurrentAttributes()
        {
            if (null == this._currentLocation)
            {
                return;
            }

            if (QueuedTask.OnGUI)
            {
                return;
            }

            try
            {
                await _featureInspector.LoadAsync(_currentLocation.Layer, _currentLocation.FeatureID);
            }
            catch (Exception ex)
            {
                FrameworkApplication.AddNotification(new ArcGIS.Desktop.Framework.Notification() { Message = ex.Message + "\r\n" + ex.StackTrace });
            }
        }

        /// <summary>
        /// Position of the layer's entry in _currentSelection by linear search, or -1 when there is
        /// no selection or the layer is absent.
        /// </summary>
        private int IndexOfLayer(ArcGIS.Desktop.Mapping.MapMember layer)
        {
            if (null == _currentSelection)
            {
                return -1;
            }

            for (int index = 0; index < _currentSelection.Count; ++index)
            {
                if (_currentSelection[index].Key == layer)
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Builds one layer node per selection entry, each with one child feature node per ID, in
        /// the same order as the list, so tree order matches navigation order.
        /// </summary>
        private ObservableCollection<TreeViewItemViewModel> GetTreeViewItems(List<KeyValuePair<ArcGIS.Desktop.Mapping.MapMember, List<long>>> listOfSelection)
        {
            ObservableCollection<TreeViewItemViewModel> treeViewItems = new ObservableCollection<TreeViewItemViewModel>();

            foreach (var layerSelection in listOfSelection)
            {
                EvaluateFeaturesLayerTreeViewItem layerItem = new EvaluateFeaturesLayerTreeViewItem(TreeViewModel, null, layerSelection.Key, false);

                // The layer node may come without a child collection, so one is created before
                // children are added.
                if (layerItem.Children == null)
                {
                    layerItem.Children = new ObservableCollection<TreeViewItemViewModel>();
                }

                foreach (long oid in layerSelection.Value)
                {
                    layerItem.Children.Add(new EvaluateFeaturesFeatureTreeViewItem(layerItem, oid));
                }

                treeViewItems.Add(layerItem);
            }

            return treeViewItems;
        }

        #endregion

        #region Properties

        #region Review Summary

        private string _strDescription;

        public string Description
        {
            get { return _strDescription; }
            set { SetProperty(ref _strDescription, value, () => Description); }
        }

        private string _strNotes;

        public string Notes
        {
            get { return _strNotes; }
            set { SetProperty(ref _strNotes, value, () => Notes); }
        }

        /// <summary>
        /// The private setter also raises a change for SelectionText, which is derived from this
        /// value.
        /// </summary>
        private bool _bHasSelection;

        public bool HasSelection
        {
            get
            {
                return _bHasSelection;
            }

            private set
            {
                SetProperty(ref _bHasSelection, value, () => HasSelection);
                NotifyPropertyChanged(() => SelectionText);
            }
        }

        public bool ShowSelectedFeatures
        {
            get
            {
                return _bShowSelectedFeatures;
            }

            set
            {
                SetProperty(ref _bShowSelectedFeatures, value, () => ShowSelectedFeatures);
            }
        }

        private EvaluateFeaturesTreeViewModel _treeVM = new EvaluateFeaturesTreeViewModel();

        public EvaluateFeaturesTreeViewModel TreeViewModel
        {
            get { return _treeVM; }
        }

        /// <summary>
        /// Set by CanCommitFeature. This flag and the two below each raise a change for
        /// DisabledCommitTooltipValue, so the tooltip follows all three.
        /// </summary>
        private bool _bSelectedFeatureHas64BitOID;

        public bool SelectedFeatureHas64BitOID
        {
            get
            {
                return _bSelectedFeatureHas64BitOID;
            }

            set
            {
                SetProperty(ref _bSelectedFeatureHas64BitOID, value, () => SelectedFeatureHas64BitOID);
                NotifyPropertyChanged(() => DisabledCommitTooltipValue);
            }
        }

        private bool _bReviewerWorkspaceHas32BitOID;

        public bool ReviewerWorkspaceHas32BitOID
        {
            get
            {
                return _bReviewerWorkspaceHas32BitOID;
            }

            set
            {
                SetProperty(ref _bReviewerWorkspaceHas32BitOID, value, () => ReviewerWorkspaceHas32BitOID);
                NotifyPropertyChanged(() => DisabledCommitTooltipValue);
            }
        }

        /// <summary>
        /// Starts true so the general tooltip applies until CanCommitFeature has checked for a
        /// session.
        /// </summary>
        private bool _bReviewerSessionOpenedOrDefaultSessionIsSet = true;

        public bool ReviewerSessionOpenedOrDefaultSessionIsSet
        {
            get
            {
                return _bReviewerSessionOpenedOrDefaultSessionIsSet;
            }

            set
            {
                SetProperty(ref _bReviewerSessionOpenedOrDefaultSessionIsSet, value, () => ReviewerSessionOpenedOrDefaultSessionIsSet);
                NotifyPropertyChanged(() => DisabledCommitTooltipValue);
            }
        }

        /// <summary>
        /// Checks in priority order: a missing session first, then a 64-bit workspace, then a
        /// 64-bit feature ID, with the general message as the fallback. For example, with a
        /// session, a 32-bit workspace and ID 3000000000 selected, the 64-bit feature message is
        /// shown.
        /// </summary>
        public string DisabledCommitTooltipValue
        {
            get
            {
                if (!ReviewerSessionOpenedOrDefaultSessionIsSet)
                {
                    return EvaluateFeaturesViewRes.DisabledCommitTooltip;
                }
                else if (!ReviewerWorkspaceHas32BitOID)
                {
                    return EvaluateFeaturesViewRes.DisabledCommit64BitReviewerWorkspaceTooltip;
                }
                else if (_bSelectedFeatureHas64BitOID)
                {
                    return EvaluateFeaturesViewRes.DisabledCommit64BitFeatureOIDTooltip;
                }
                else
                {
                    return EvaluateFeaturesViewRes.DisabledCommitTooltip;
                }
            }
        }

        #endregion  Review Summary

        #region Selection Mode Properties

        /// <summary>
        /// Every assignment, even of the same value, turns on selected-feature display and starts
        /// InitializePane without awaiting it: partial when a selection is loaded, full otherwise.
        /// A call that arrives while one is still running is dropped by _bInitializing.
        /// </summary>
        private int _iPanelIndex;

        public int PanelIndex
        {
            get
            {
                return _iPanelIndex;
            }

            set
            {
                SetProperty(ref _iPanelIndex, value, () => PanelIndex);
                ShowSelectedFeatures = true;

                if (_currentSelection != null)
                {
                    InitializePane(false);
                }
                else
                {
                    InitializePane(true);
                }
            }
        }

        private ReadOnlyObservableCollection<PanelHeader> _rolistPanelHeaders;

        /// <summary>
        /// Built once with a single header, so 0 is the only panel index.
        /// </summary>
        public ReadOnlyObservableCollection<PanelHeader> PanelHeaders
        {
            get
            {
                if (_rolistPanelHeaders == null)
                {
                    ObservableCollection<PanelHeader> listHeaders = new ObservableCollection<PanelHeader>();
                    listHeaders.Add(new PanelHeader() { Text = EvaluateFeaturesViewRes.ReviewSelectedFeaturesLabel });

                    _rolistPanelHeaders = new ReadOnlyObservableCollection<PanelHeader>(listHeaders);
                }

                return _rolistPanelHeaders;
            }
        }

        /// <summary>
        /// Defaults to 3 and is picked from the fixed values 1 to 5 in Severity; CanCommitFeature
        /// requires a value.
        /// </summary>
        private int? _selectedSeverity = 3;

        public int? SelectedSeverity
        {
            get { return _selectedSeverity; }
            set { SetProperty(ref _selectedSeverity, value, () => SelectedSeverity); }
        }

        private ReadOnlyObservableCollection<int> _rolistSeverity;

        public ReadOnlyObservableCollection<int> Severity
        {
            get
            {
                if (null == _rolistSeverity)
                {
                    ObservableCollection<int> severityList = new ObservableCollection<int> { 1, 2, 3, 4, 5 };
                    _rolistSeverity = new ReadOnlyObservableCollection<int>(severityList);
                }

                return _rolistSeverity;
            }
        }

        private ObservableCollection<string> _listErrorTypes;
        private CollectionBinding _collectionBinding = new CollectionBinding();

        /// <summary>
        /// Read-only view of _listErrorTypes obtained through the collection binding that also
        /// supplies the refill lock.
        /// </summary>
        public ReadOnlyObservableCollection<string> ErrorTypes
        {
            get
            {
                return _collectionBinding.GetReadOnlyCollection<ObservableCollection<string>, string>(ref _listErrorTypes) as ReadOnlyObservableCollection<string>;
            }
        }

        private string _strSelectedErrorType;

        /// <summary>
        /// Picking a predefined error type copies it into Description and locks the text; the
        /// custom entry, compared ignoring case, or an empty choice clears Description and unlocks
        /// it. Because Description is assigned here, changing the type replaces any text typed
        /// before.
        /// </summary>
        public string SelectedErrorType
        {
            get { return _strSelectedErrorType; }
            set
            {
                SetProperty(ref _strSelectedErrorType, value, () => SelectedErrorType);

                if (string.IsNullOrEmpty(_strSelectedErrorType))
                {
                    DescriptionReadOnly = false;
                    Description = "";
                }
                else if (string.Equals(EvaluateFeaturesViewRes.CustomErrorType, _strSelectedErrorType, StringComparison.OrdinalIgnoreCase))
                {
                    DescriptionReadOnly = false;
                    Description = "";
                }
                else
                {
                    DescriptionReadOnly = true;
                    Description = _strSelectedErrorType;
                }
            }
        }

        private bool _blnDescriptionIsReadOnly;

        public bool DescriptionReadOnly
        {
            get { return _blnDescriptionIsReadOnly; }
            set { SetProperty(ref _blnDescriptionIsReadOnly, value, () => DescriptionReadOnly); }
        }

        #endregion Selection Mode

        #endregion
        #region Private Methods
        /// <summary>
        /// Subscribes each event whose token is null, resumes selection listening if select mode
        /// was on, opens the inspector view with editing turned off, and sets PanelIndex to 0,
        /// which starts InitializePane, when the active map has a selection or no map view is
        /// active.
        /// </summary>
        internal void OnLoad()
        {
            if (null == _activeMapToken)
            {
                _activeMapToken = ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged);
            }

            if (null == _mapProperyToken)
            {
                _mapProperyToken = MapPropertyChangedEvent.Subscribe(OnMapPropertyChanged);
            }

            if (null == _layerRemovedToken)
            {
                _layerRemovedToken = LayersRemovedEvent.Subscribe(OnLayerRemoved);
            }

            if (null == _activeToolToken)
            {
                _activeToolToken = ActiveToolChangedEvent.Subscribe(OnActiveToolChanged);
            }

            if (null == _layerOrderToken)
            {
                // A layer reorder reloads the live selection only when a moved layer is in the
                // current selection, and keeps the current feature when it is still selected.
                _layerOrderToken = LayersMovedEvent.Subscribe(args =>
                {
                    bool isCacheValid = args.Layers.Any(layer => IndexOfLayer(layer) > -1);
                    if (isCacheValid)
                    {
                        QueuedTask.Run(() => InitializeMapSelection(false, true));
                    }
                });
            }

            if (IsSelectToolActive)
            {
                ListenToMapSelection();
            }

            _inspectorViewModel.OpenAsync();
            _featureInspector.AllowEditing = false;
            // Computed from the live map, independent of the cache.
            HasSelection = MapView.Active != null && MapView.Active.Map != null && 0 < MapView.Active.Map.SelectionCount;

            if (HasSelection || MapView.Active == null)
            {
                PanelIndex = 0;
            }
        }

        /// <summary>
        /// Removes the active-map, layer-removed, active-tool and layer-moved subscriptions, stops
        /// selection listening and closes the inspector view; the tokens are set to null so the
        /// next OnLoad subscribes again. The map-property subscription remains until
        /// UninitializeAsync.
        /// </summary>
        internal void OnUnLoad()
        {
            if (null != _activeMapToken)
            {
                ActiveMapViewChangedEvent.Unsubscribe(_activeMapToken);
            }

            if (null != _layerRemovedToken)
            {
                LayersRemovedEvent.Unsubscribe(_layerRemovedToken);
            }

            if (null != _activeToolToken)
            {
                ActiveToolChangedEvent.Unsubscribe(_activeToolToken);
            }

            if (null != _layerOrderToken)
            {
                LayersMovedEvent.Unsubscribe(_layerOrderToken);
            }

            UnlistenToMapSelection();

            _inspectorViewModel.CloseAsync();

            _activeMapToken = null;
            _layerRemovedToken = null;
            _layerOrderToken = null;
            _activeToolToken = null;
        }

        /// <summary>
        /// Final teardown: removes the active-map, map-property, layer-removed and layer-moved
        /// subscriptions still held, sets their tokens to null and then defers to the base
        /// DockPane.
        /// </summary>
        protected override Task UninitializeAsync()
        {
            if (null != _activeMapToken)
            {
                ActiveMapViewChangedEvent.Unsubscribe(_activeMapToken);
            }

            if (null != _mapProperyToken)
            {
                MapPropertyChangedEvent.Unsubscribe(_mapProperyToken);
            }

            if (null != _layerRemovedToken)
            {
                LayersRemovedEvent.Unsubscribe(_layerRemovedToken);
            }

            if (null != _layerOrderToken)
            {
                LayersMovedEvent.Unsubscribe(_layerOrderToken);
            }

            _activeMapToken = null;
            _mapProperyToken = null;
            _layerRemovedToken = null;
            _layerOrderToken = null;

            return base.UninitializeAsync();
        }

        #endregion
    }
}
