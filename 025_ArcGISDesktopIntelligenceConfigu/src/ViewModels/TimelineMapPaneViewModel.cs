/*
 * Backs one timeline pane docked under a map view. It finds the timeline stored in the pane's map
 * by URI, builds temporal items and swimlanes from it through TimelineService, and keeps four
 * filters (time slider, selection, extent and range) in step between the pane and the timeline.
 * InitializeAsync reads the saved view properties and copies the timeline's settings into the pane
 * before IsInitialized is set, then loads the items. ConstructorInitialization creates the
 * commands and subscribes to map, project and timeline events, and UnsubscribeTokens releases
 * those subscriptions. Most events end in LoadTimelineWithLayerInfo for a full rebuild,
 * ResetLayerSymbols for a symbol-only refresh, or a Sync method that sets or clears one filter
 * flag per item and then calls TriggerTimelineControlRefresh. Closing takes two passes: the first
 * OnClosing cancels the close, saves the visible start and end times, and calls Close again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Common.Interfaces;
using ArcGIS.Desktop.Intelligence.Common.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Controls;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using QuaneniaSoftware.Windows.Input;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;
using ArcGIS.Desktop.Intelligence.Configuration.LocalResources;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Services;
using ArcGIS.Desktop.Intelligence.Configuration.Properties;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Proxy;
using ArcGIS.Desktop.Intelligence.Services;
using static ArcGIS.Desktop.Intelligence.Services.CoreService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ICIMBasicFeatureLayer = ArcGIS.Core.CIM.ICIMBasicFeatureLayer;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using DebounceDispatcher = ArcGIS.Desktop.Intelligence.Configuration.Helpers.DebounceDispatcher;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using Timeline = ArcGIS.Desktop.Internal.Mapping.Timeline;
using Utilities = ArcGIS.Desktop.Internal.Mapping.Utilities;
using ViewEventArgs = ArcGIS.Desktop.Internal.Mapping.ViewEventArgs;
using CoreService = ArcGIS.Desktop.Intelligence.Configuration.Services.CoreService;
using ProHelper = ArcGIS.Desktop.Intelligence.Configuration.Helpers.ProHelper;
using ImageSourceUtilities = ArcGIS.Desktop.Intelligence.Configuration.Models.ImageSourceUtilities;

namespace ArcGIS.Desktop.Intelligence.Configuration.ViewModels
{
    internal sealed partial class TimelineMapPaneViewModel : TOCMapPaneProviderPane, ITimelineMapPaneViewModel
    {
        #region primary field/properties/commands
        /// <summary>
        /// Created asynchronously near the end of InitializeAsync, so it is still null while the
        /// pane is being initialized.
        /// </summary>
        private TimelineSelectionManager _timelineSelectionManager;
        /// <summary>
        /// True only while UpdateSelectedTimelineScaleTypeBasedOnTimeSpan is writing new units to
        /// the timeline. OnTimelinePropertiesChangedEvent reads it so that a Units change caused by
        /// the user's own zoom does not reset the range the user just zoomed to.
        /// </summary>
        private bool _isViewerZooming;

        /// <summary>
        /// Each token is set by ConstructorInitialization, unless the framework is in TestMode, and
        /// is released by UnsubscribeTokens. A token that stays null means that subscription was
        /// never made.
        /// </summary>
        private SubscriptionToken _layersAddedEventToken;
        private SubscriptionToken _layersRemovedEventToken;
        private SubscriptionToken _mapMemberPropertiesChangedEvent;
        private SubscriptionToken _selectionSettingsChangedEventToken;
        private SubscriptionToken _projectClosingEventToken;
        private SubscriptionToken _projectCloseCanceledEventToken;
        private SubscriptionToken _mapViewTimeChangedEventToken;
        private SubscriptionToken _mapViewInitializedEventToken;
        private SubscriptionToken _mapViewRangeChangedEventToken;
        private SubscriptionToken _viewerExtentChangedEventToken;
        private SubscriptionToken _timelinesRemovedEventToken;
        private SubscriptionToken _timelinePropertiesChangedEventToken;
        private SubscriptionToken _timelineSwimlanePropertiesChangedEventToken;
        private SubscriptionToken _timelineLayerPropertiesChangedEventToken;
        private SubscriptionToken _timelineSwimlanesAddedEventToken;
        private SubscriptionToken _timelineLayersAddedEventToken;
        private SubscriptionToken _timelineSwimlanesRemovedEventToken;
        private SubscriptionToken _timelineLayersRemovedEventToken;
        private SubscriptionToken _onProjectSavingEventToken;
        private SubscriptionToken _MapClosedEventToken;

        /// <summary>
        /// The one control view model shared by every handler in this class. It owns the temporal
        /// items, the swimlanes and the visible start and end times that the filters and zoom logic
        /// read and write.
        /// </summary>
        public ITimelineControlViewModel TimelineControlViewModel { get; } = new TimelineControlViewModel();

        private bool _applicationNotBusy = true;
        /// <summary>
        /// Mirrors the inverse of FrameworkApplication.IsBusy on every OnUpdate, and
        /// CanExecuteCommandBasicCheck reads it to disable commands while the application is busy.
        /// </summary>
        public bool ApplicationNotBusy
        {
            get => _applicationNotBusy;
            set => SetProperty(ref _applicationNotBusy, value, () => ApplicationNotBusy);
        }

        private string _timelineUri;
        public string TimelineUri
        {
            get => _timelineUri;
            // TimelineMapping is computed from this URI, so a change here also raises a change
            // notification for TimelineMapping and lets bindings pick up the new timeline.
            set
            {
                SetProperty(ref _timelineUri, value, () => TimelineUri);
                NotifyPropertyChanged(() => TimelineMapping);
            }
        }

        /// <summary>
        /// Looks the timeline up in the current map by URI on every read instead of caching it. The
        /// result is null when there is no map view, no map, or no timeline with that URI. Code
        /// that hands the timeline to a queued task copies it into a local first.
        /// </summary>
        internal Timeline TimelineMapping
        {
            get
            {
                var map = MapView?.Map;
                return ((IInternalMap)map)?.FindTimeline(TimelineUri);
            }
        }

        /// <summary>
        /// Maps the timeline's stored units to a scale type. When there is no timeline, unknown
        /// units are used, so callers still get a value.
        /// </summary>
        public TimelineScaleType GetTimelineScaleType => (TimelineMapping?.Units ?? esriTimeUnits.esriTimeUnitsUnknown).GetTimelineScaleType();

        /// <summary>
        /// Image cache used to build preview images for the temporal items.
        /// OnMapMemberPropertiesChangedEvent and ResetLayerSymbols reset it so that symbols are
        /// drawn again.
        /// </summary>
        private readonly IImageSourceUtilities _imageSourceUtilities = new ImageSourceUtilities(ModuleICAP.Instance.EventLogger);
        /// <summary>
        /// Each dispatcher collapses a burst of calls into one delayed action. Visibility changes
        /// use an interval of 50, map range changes 250, and zoom-driven unit updates 500.
        /// </summary>
        private readonly DebounceDispatcher _debounceMapMemberPropertiesChanged = new DebounceDispatcher();
        private readonly DebounceDispatcher _debounceMapViewRangeChangedEvent = new DebounceDispatcher();
        private DebounceDispatcher _timelineTimeScaleChangedOnTimeSpan = new DebounceDispatcher();

        private bool _isInitialized;
        /// <summary>
        /// Setting this (and IsLoading or IsLoaded) also raises a notification for
        /// CurrentPaneState, which is computed from all three flags.
        /// </summary>
        public bool IsInitialized
        {
            get => _isInitialized;
            set
            {
                SetProperty(ref _isInitialized, value, () => IsInitialized);
                NotifyPropertyChanged(() => CurrentPaneState);
            }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                SetProperty(ref _isLoading, value, () => IsLoading);
                NotifyPropertyChanged(() => CurrentPaneState);
            }
        }

        private bool _isLoaded;
        public bool IsLoaded
        {
            get => _isLoaded;
            set
            {
                SetProperty(ref _isLoaded, value, () => IsLoaded);
                NotifyPropertyChanged(() => CurrentPaneState);
            }
        }

        /// <summary>
        /// Set by OnProjectClosingEvent and cleared by OnProjectCloseCanceledEvent. While it is
        /// set, OnClosing lets the base close go ahead without the save-and-reclose pass, and every
        /// handler that checks IsPaneClosingOrProjectClosing bails out.
        /// </summary>
        private bool _isProjectClosing;
        private bool _isClosing;
        public bool IsClosing
        {
            get => _isClosing;
            private set => SetProperty(ref _isClosing, value, () => IsClosing);
        }

        /// <summary>
        /// Refresh is refused while the project or pane is closing or closed, while a load is
        /// running, or while the pane is busy. It also needs a timeline that can still be found in
        /// the map. Both the refresh command and the debounced visibility reload check it.
        /// </summary>
        public bool CanRefreshData
        {
            get
            {
                if (_isProjectClosing)
                    return false;
                if (_isClosing)
                    return false;
                if (IsClosed)
                    return false;
                if (IsLoading)
                    return false;
                if (IsBusy)
                    return false;
                return TimelineMapping != null;
            }
        }

        /// <summary>
        /// Written at the end of each LoadTimelineWithLayerInfo. The setter pushes the readout
        /// notifications so the refresh tooltip shows the new load time.
        /// </summary>
        private DateTime _dataTimeStamp;

        public DateTime DataTimeStamp
        {
            get => _dataTimeStamp;
            set
            {
                SetProperty(ref _dataTimeStamp, value, () => DataTimeStamp);
                TriggerNotifyPropertyChangedForSelectionReadout();
            }
        }

        /// <summary>
        /// Puts the last load time into the tooltip text using the general date/time format "G" of
        /// the current culture.
        /// </summary>
        public string RefreshTooltipDescription => string.Format(TimelineMapPaneViewRes.TipDescriptionRefresh, $"{DataTimeStamp:G}");

        private bool _areControlsColliding;
        public bool AreControlsColliding
        {
            get => _areControlsColliding;
            set => SetProperty(ref _areControlsColliding, value, () => AreControlsColliding);
        }

        /// <summary>
        /// Covers three states: this pane is closing, this pane is already closed, or the whole
        /// project is closing. Event handlers use it as their first guard so they do not rebuild
        /// items for a pane that is going away.
        /// </summary>
        internal bool IsPaneClosingOrProjectClosing => _isClosing || IsClosed || _isProjectClosing;

        /// <summary>
        /// The null-conditional chain makes this false, not an exception, before the control view
        /// model has any items.
        /// </summary>
        private bool TimelineHasSelection
            => TimelineControlViewModel?.TemporalItems?.Any(x => x.IsSelected) == true;

        /// <summary>
        /// The order of checks sets the priority. Before initialization the state is None. While a
        /// load runs it is Loading, whatever IsLoaded says. After that it is Loaded when the last
        /// load found at least one swimlane with a layer, and NoLayers otherwise.
        /// </summary>
        public PaneStateType CurrentPaneState
        {
            get
            {
                if (!IsInitialized)
                {
                    return PaneStateType.None;
                }

                if (IsLoading)
                    return PaneStateType.Loading;
                return IsLoaded ? PaneStateType.Loaded : PaneStateType.NoLayers;
            }
        }

        private bool _selectToolEnabled;
        public bool SelectToolEnabled
        {
            get => _selectToolEnabled;
            set => SetProperty(ref _selectToolEnabled, value, () => SelectToolEnabled);
        }

        /// <summary>
        /// Pan starts enabled; OnSetToolTimelineCommand keeps exactly one of the three tool flags
        /// set.
        /// </summary>
        private bool _panToolEnabled = true;
        public bool PanToolEnabled
        {
            get => _panToolEnabled;
            set => SetProperty(ref _panToolEnabled, value, () => PanToolEnabled);
        }

        private bool _zoomToolEnabled;
        public bool ZoomToolEnabled
        {
            get => _zoomToolEnabled;
            set => SetProperty(ref _zoomToolEnabled, value, () => ZoomToolEnabled);
        }

        public string SelectionReadout => string.Format(Resources.ReadoutSelectionCountFormat, SelectionItemCount);

        /// <summary>
        /// Returns 0 early when nothing is selected. Otherwise it counts the selected items, which
        /// is the number shown in SelectionReadout.
        /// </summary>
        public int SelectionItemCount => !TimelineHasSelection
            ? 0 : TimelineControlViewModel.TemporalItems.Count(x => x.IsSelected);

        public bool TimeFilterSupported => true;
        /// <summary>
        /// Set to true in InitializeAsync only when the timeline is found. It decides whether the
        /// first LoadTimelineWithLayerInfo runs.
        /// </summary>
        internal bool _loadTimeline;
        private bool _timeFilterEnabled;
        private bool _selectionFilterEnabled;
        private bool _extentFilterEnabled;
        private bool _rangeFilterEnabled;
        public bool TimeFilterEnabled
        {
            get => _timeFilterEnabled;
            // The equality guard stops feedback loops: when OnTimelinePropertiesChangedEvent
            // copies the timeline's own value back, nothing is written again.
            set
            {
                if (value == _timeFilterEnabled)
                    return;
                SetProperty(ref _timeFilterEnabled, value, () => TimeFilterEnabled);
                // Before initialization, only the pane's value is stored. InitializeAsync sets
                // these flags from the timeline, and writing them back then would be pointless.
                if (!IsInitialized)
                    return;
                // The timeline is captured once, so the queued lambda uses the same object even if
                // TimelineMapping would resolve differently later. The write is started but not
                // awaited, and the time filter is then reapplied from the map view's current time.
                IInternalTimeline tm = TimelineMapping;
                QueuedTask.Run(() => tm.SetHonorTimeSlider(value));
                SyncTimeFilterWithMapView().NonAwaitCall(null, "TimeFilterEnabled");
            }
        }

        /// <summary>
        /// Time filtering is applied only when the flag is on and the map view currently shows this
        /// pane's map. This keeps time changes on another map's view from filtering this timeline.
        /// </summary>
        private bool CanTimeFilter
        {
            get
            {
                if (!TimeFilterEnabled)
                    return false;
                if (MapView?.Map?.URI?.Equals(MapURI) != true)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Same pattern as TimeFilterEnabled: an equality guard, a value that is only stored before
        /// initialization, and then a fire-and-forget write of the honor flag to the captured
        /// timeline. Reapplying the item filter is left to the matching command or event.
        /// </summary>
        public bool SelectionFilterEnabled
        {
            get => _selectionFilterEnabled;
            set
            {
                if (value == _selectionFilterEnabled)
                    return;
                SetProperty(ref _selectionFilterEnabled, value, () => SelectionFilterEnabled);
                if (!IsInitialized)
                    return;
                IInternalTimeline tm = TimelineMapping;
                QueuedTask.Run(() => tm.SetHonorSelection(value));
            }
        }

        public bool ExtentFilterEnabled
        {
            get => _extentFilterEnabled;
            set
            {
                if (value == _extentFilterEnabled)
                    return;
                SetProperty(ref _extentFilterEnabled, value, () => ExtentFilterEnabled);
                if (!IsInitialized)
                    return;
                IInternalTimeline tm = TimelineMapping;
                QueuedTask.Run(() => tm.SetHonorExtent(value));
            }
        }

        public bool RangeFilterEnabled
        {
            get => _rangeFilterEnabled;
            set
            {
                if (value == _rangeFilterEnabled)
                    return;
                SetProperty(ref _rangeFilterEnabled, value, () => RangeFilterEnabled);
                if (!IsInitialized)
                    return;
                IInternalTimeline tm = TimelineMapping;
                QueuedTask.Run(() => tm.SetHonorRange(value));
            }
        }

        /// <summary>
        /// Shared enable rule for most commands. The pane must not be closing, neither the
        /// application nor the pane may be busy, and the timeline URI must still resolve to a
        /// timeline in the map.
        /// </summary>
        internal bool CanExecuteCommandBasicCheck()
        {
            return !IsPaneClosingOrProjectClosing &&
                   ApplicationNotBusy &&
                   !IsBusy &&
                   !string.IsNullOrWhiteSpace(TimelineUri) &&
                   TimelineMapping != null;
        }

        internal bool CanZoomToSelection()
        {
            return CanExecuteCommandBasicCheck() &&
                   TimelineHasSelection;
        }

        internal bool CanClearSelection()
        {
            return CanExecuteCommandBasicCheck() &&
                   TimelineHasSelection;
        }

        /// <summary>
        /// Requires that the control has drawn its canvas at least once. After that,
        /// TimelineService decides from the items, the visible end time and the filtered count
        /// whether any item lies beyond the current view.
        /// </summary>
        internal bool CanMoveToNextFeature =>
            (TimelineControlViewModel?.HasTimelineCanvasChanged ?? false) &&
            CanExecuteCommandBasicCheck() &&
            TimelineService.CanMoveToNextFeature(
                TimelineControlViewModel.TemporalItems,
                TimelineControlViewModel.TimelineEndDateTime,
                TimelineControlViewModel.FilteredTemporalItemsCount);

        /// <summary>
        /// Mirror of CanMoveToNextFeature, checked against the visible start time instead of the
        /// end time.
        /// </summary>
        internal bool CanMoveToPreviousFeature =>
            (TimelineControlViewModel?.HasTimelineCanvasChanged ?? false) &&
            CanExecuteCommandBasicCheck() &&
            TimelineService.CanMoveToPreviousFeature(
                TimelineControlViewModel.TemporalItems,
                TimelineControlViewModel.TimelineStartDateTime,
                TimelineControlViewModel.FilteredTemporalItemsCount);

        internal bool CanFilterSelection()
        {
            return CanExecuteCommandBasicCheck();
        }

        internal bool CanFilterExtent()
        {
            return CanExecuteCommandBasicCheck();
        }

        internal bool CanFilterRange()
        {
            return CanExecuteCommandBasicCheck();
        }

        public RelayCommand ExportCommand { get; set; }
        public RelayCommand SetToolTimelineCommand { get; set; }
        public RelayCommand MoveToNextFeatureCommand { get; set; }
        public RelayCommand MoveToPreviousFeatureCommand { get; set; }

        public DelegateCommand<MouseWheelEventArgs> MouseWheelCommand { get; }
        public DelegateCommand<SizeChangedEventArgs> SizeChangedCommand { get; }
        public RelayCommand ClearSelectionCommand { get; set; }
        public RelayCommand ZoomSelectionCommand { get; set; }
        public RelayCommand HonorTimeSliderCommand { get; set; }
        public RelayCommand AddLayerCommand { get; set; }
        public RelayCommand RefreshDataCommand { get; private set; }
        public RelayCommand SelectionFilterCommand { get; set; }
        public RelayCommand ExtentFilterCommand { get; set; }
        public RelayCommand RangeFilterCommand { get; set; }

        /// <summary>
        /// Commands and event subscriptions are created before the two WPF event commands. Both of
        /// those commands use the same basic check as their can-execute rule.
        /// </summary>
        public TimelineMapPaneViewModel(CIMView view) : base(view)
        {
            ConstructorInitialization();
            MouseWheelCommand = new DelegateCommand<MouseWheelEventArgs>(
                OnMouseWheelCommand,
                e => { return CanExecuteCommandBasicCheck(); });
            SizeChangedCommand = new DelegateCommand<SizeChangedEventArgs>(
                OnSizedChangeHandler,
                s => { return CanExecuteCommandBasicCheck(); });
        }

        /// <summary>
        /// Finalizer. It disconnects each relay command, drops the references, and releases any
        /// event subscriptions still held.
        /// </summary>
        ~TimelineMapPaneViewModel()
        {
            ClearSelectionCommand?.Disconnect();
            ClearSelectionCommand = null;
            ExportCommand?.Disconnect();
            ExportCommand = null;
            MoveToNextFeatureCommand?.Disconnect();
            MoveToNextFeatureCommand = null;
            MoveToPreviousFeatureCommand?.Disconnect();
            MoveToPreviousFeatureCommand = null;
            SetToolTimelineCommand?.Disconnect();
            SetToolTimelineCommand = null;
            ZoomSelectionCommand?.Disconnect();
            ZoomSelectionCommand = null;
            HonorTimeSliderCommand?.Disconnect();
            HonorTimeSliderCommand = null;
            AddLayerCommand?.Disconnect();
            AddLayerCommand = null;
            RefreshDataCommand?.Disconnect();
            RefreshDataCommand = null;
            SelectionFilterCommand?.Disconnect();
            SelectionFilterCommand = null;
            ExtentFilterCommand?.Disconnect();
            ExtentFilterCommand = null;
            RangeFilterCommand?.Disconnect();
            RangeFilterCommand = null;
            UnsubscribeTokens();
        }

        /// <summary>
        /// Each token is null-checked, so this can run more than once (from OnClosed and again from
        /// the finalizer) and also after a TestMode construction that never subscribed. The tokens
        /// are cleared at the end so a second call does not unsubscribe again.
        /// </summary>
        private void UnsubscribeTokens()
        {
            if (_layersAddedEventToken != null)
                LayersAddedEvent.Unsubscribe(_layersAddedEventToken);
            if (_layersRemovedEventToken != null)
                LayersRemovedEvent.Unsubscribe(_layersRemovedEventToken);
            if (_mapMemberPropertiesChangedEvent != null)
                MapMemberPropertiesChangedEvent.Unsubscribe(_mapMemberPropertiesChangedEvent);
            if (_selectionSettingsChangedEventToken != null)
                SelectionSettingsChangedEvents.Unsubscribe(_selectionSettingsChangedEventToken);
            if (_projectClosingEventToken != null)
                ProjectClosingEvent.Unsubscribe(_projectClosingEventToken);
            if (_projectCloseCanceledEventToken != null)
                ProjectCloseCanceledEvent.Unsubscribe(_projectCloseCanceledEventToken);
            if (_mapViewTimeChangedEventToken != null)
                MapViewTimeChangedEvent.Unsubscribe(_mapViewTimeChangedEventToken);
            if (_mapViewInitializedEventToken != null)
                MapViewInitializedEvent.Unsubscribe(_mapViewInitializedEventToken);
            if (_mapViewRangeChangedEventToken != null)
                MapViewRangeChangedEvent.Unsubscribe(_mapViewRangeChangedEventToken);
            if (_viewerExtentChangedEventToken != null)
                ViewerExtentChanged.Unsubscribe(_viewerExtentChangedEventToken);
            if (_timelinesRemovedEventToken != null)
                TimelinesRemovedEvent.Unsubscribe(_timelinesRemovedEventToken);
            if (_timelinePropertiesChangedEventToken != null)
                TimelinePropertiesChangedEvent.Unsubscribe(_timelinePropertiesChangedEventToken);
            if (_timelineSwimlanePropertiesChangedEventToken != null)
                TimelineSwimlanePropertiesChangedEvent.Unsubscribe(_timelineSwimlanePropertiesChangedEventToken);
            if (_timelineLayerPropertiesChangedEventToken != null)
                TimelineLayerPropertiesChangedEvent.Unsubscribe(_timelineLayerPropertiesChangedEventToken);
            if (_timelineSwimlanesAddedEventToken != null)
                TimelineSwimlanesAddedEvent.Unsubscribe(_timelineSwimlanesAddedEventToken);
            if (_timelineLayersAddedEventToken != null)
                TimelineLayersAddedEvent.Unsubscribe(_timelineLayersAddedEventToken);
            if (_timelineSwimlanesRemovedEventToken != null)
                TimelineSwimlanesRemovedEvent.Unsubscribe(_timelineSwimlanesRemovedEventToken);
            if (_timelineLayersRemovedEventToken != null)
                TimelineLayersRemovedEvent.Unsubscribe(_timelineLayersRemovedEventToken);
            if (_onProjectSavingEventToken != null)
                ProjectSavingEvent.Unsubscribe(_onProjectSavingEventToken);
            if (_MapClosedEventToken != null)
                MapClosedEvent.Unsubscribe(_MapClosedEventToken);
            _layersAddedEventToken = null;
            _layersRemovedEventToken = null;
            _mapMemberPropertiesChangedEvent = null;
            _selectionSettingsChangedEventToken = null;
            _projectClosingEventToken = null;
            _projectCloseCanceledEventToken = null;
            _mapViewTimeChangedEventToken = null;
            _mapViewInitializedEventToken = null;
            _mapViewRangeChangedEventToken = null;
            _timelinesRemovedEventToken = null;
            _timelinePropertiesChangedEventToken = null;
            _timelineSwimlanePropertiesChangedEventToken = null;
            _timelineLayerPropertiesChangedEventToken = null;
            _timelineSwimlanesAddedEventToken = null;
            _timelineLayersAddedEventToken = null;
            _timelineSwimlanesRemovedEventToken = null;
            _timelineLayersRemovedEventToken = null;
            _onProjectSavingEventToken = null;
            _MapClosedEventToken = null;
        }

        /// <summary>
        /// Builds the saved form of the pane. The timeline is stored by URI under TimelineUriKey
        /// and the one-off TimelineProperties entry is removed, so a reopened pane finds the
        /// existing timeline instead of creating one again.
        /// </summary>
        public override CIMView ViewState
        {
            get
            {
                _cimView.InstanceID = (int)InstanceID;
                if (_cimView is CIMGenericView genericView)
                {
                    genericView.ViewProperties["TimelineUriKey"] = TimelineUri;
                    genericView.ViewProperties.Remove("TimelineProperties");
                }
                return _cimView;
            }
        }

        /// <summary>
        /// Rebuilds the pane from its saved view in this order: map URI, base initialization, the
        /// timeline (from TimelineProperties, or else from TimelineUriKey), the timeline's
        /// settings, the first load, and finally routed handlers and IsInitialized. The filter
        /// setters run while IsInitialized is still false, so they only store the timeline's
        /// values.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            var mapUri = ((CIMGenericView)_cimView).ViewProperties["MAPURI"] as string;
            // The map URI is awaited before base initialization, and MapView?.Map is used only
            // after both have completed.
            await SetMapURI(mapUri);
            await base.InitializeAsync();
            // TimelineProperties is JSON for a timeline definition. When its timeline is not
            // already in the map, it is added. If it still cannot be found or added, the pane
            // closes itself.
            if (((CIMGenericView)_cimView).ViewProperties.ContainsKey("TimelineProperties"))
            {
                var timelinePropertiesRaw = ((CIMGenericView)_cimView).ViewProperties["TimelineProperties"].ToString();
                if (!string.IsNullOrWhiteSpace(timelinePropertiesRaw))
                {
                    try
                    {
                        var timelineProperties = Newtonsoft.Json.JsonConvert.DeserializeObject<TimelineProperties>(
                            timelinePropertiesRaw);
                        if (timelineProperties != null)
                        {
                            var uri = timelineProperties.GetCIMPath();
                            var timeline = ModuleICAP.Instance.FindTimelineInternal(MapView?.Map, uri);
                            // add it if it's not in the TOC
                            if (timeline == null)
                            {
                                timeline = await ModuleICAP.Instance.AddTimelineToMapAsync(MapView?.Map, timelineProperties);
                            }

                            if (timeline == null)
                            {
                                Close();
                                return;
                            }

                            TimelineUri = timeline.URI;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A malformed JSON value is only logged, and initialization goes on with
                        // TimelineUriKey, if that is present.
                        ModuleICAP.Instance.EventLogger?.EventLogException(ex, "InitializeAsync");
                    }
                }
            }

            // When both keys are present, TimelineUriKey is read second and overrides the URI
            // taken from TimelineProperties.
            if (((CIMGenericView)_cimView).ViewProperties.ContainsKey("TimelineUriKey"))
            {
                var timelineUri = ((CIMGenericView)_cimView).ViewProperties["TimelineUriKey"].ToString();
                if (!string.IsNullOrWhiteSpace(timelineUri))
                    TimelineUri = timelineUri;
            }

            var timelineMapping = TimelineMapping;
            if (timelineMapping != null)
            {
                _loadTimeline = true;

                // set various properties from the timeline
                Caption = timelineMapping.Name;
                // The swimlane and label switches are copied from the stored timeline so the first
                // render matches the saved settings.
                TimelineControlViewModel.RenderSwimlanes = timelineMapping.ShowSwimlanes;
                TimelineControlViewModel.RenderSwimlaneLabels = timelineMapping.ShowSwimlaneLabels;
                // DateTime.MinValue counts as "no saved time", so the control keeps its own
                // default start or end in that case.
                if (timelineMapping.StartTime != null && !DateTime.Equals(DateTime.MinValue, timelineMapping.StartTime.Time))
                    TimelineControlViewModel.TimelineStartDateTime = timelineMapping.StartTime.Time;
                if (timelineMapping.EndTime != null && !DateTime.Equals(DateTime.MinValue, timelineMapping.EndTime.Time))
                    TimelineControlViewModel.TimelineEndDateTime = timelineMapping.EndTime.Time;
                TimeFilterEnabled = timelineMapping.HonorTimeSlider;
                RangeFilterEnabled = timelineMapping.HonorRange;
                SelectionFilterEnabled = timelineMapping.HonorSelection;
                ExtentFilterEnabled = timelineMapping.HonorExtent;
            }

            // set the timeline control view model properties
            TimelineControlViewModel.MapURI = mapUri;

            // Skipped when no timeline was found. The pane then stays empty, and CurrentPaneState
            // becomes NoLayers once IsInitialized is set.
            if (_loadTimeline)
                await LoadTimelineWithLayerInfo();

            // Only the first pane to initialize claims this slot here. OnActivate and OnClosed
            // update it later.
            if (ModuleICAP.Instance.LastActiveTimelineMapPane == null)
            {
                ModuleICAP.Instance.LastActiveTimelineMapPane = this;
            }

            // allows to change the state of the control
            FrameworkApplication.State.Activate("esri_intel_timeline_paneState");

            // initialize the timeline selection manager object.
            _timelineSelectionManager = await TimelineSelectionManager.CreateAsync(this);

            // publish the pane
            PublishEventsOnInitialization(new TimelineActivatedEventArgs(true, this));

            // register for the zoom handler
            EventManager.RegisterClassHandler(typeof(TimelineBorder), TimelineBorder.OnZoomToolEvent, new TimelineBorder.TimelineZoomToolEventHandler(OnZoomToolHandler));
            // These are class handlers on the TimelineBorder type, so the zoom handler receives
            // events from every TimelineBorder and has to filter by its own DataContext.
            EventManager.RegisterClassHandler(typeof(TimelineBorder), TimelineBorder.OnShowPopupEvent, new TimelineBorder.TimelineShowPopupEventHandler(OnShowPopupHandler));

            // Set last, so the filter setters called during initialization do not write the honor
            // flags back to the timeline.
            IsInitialized = true;
        }

        /// <summary>
        /// Accepts only events whose source element is bound to this pane's control view model.
        /// After a zoom, the timeline units are re-evaluated from the new visible span.
        /// </summary>
        private void OnZoomToolHandler(object sender, TimelineZoomRoutedEventArgs e)
        {
            if (!(e.Source is FrameworkElement fe))
                return;
            var datacontext = fe.DataContext;
            if (datacontext == null || datacontext != TimelineControlViewModel)
                return;
            UpdateSelectedTimelineScaleTypeBasedOnTimeSpan();
        }

        /// <summary>
        /// Static because it needs no pane state: TimelineService shows the popup straight from the
        /// routed event arguments.
        /// </summary>
        private static void OnShowPopupHandler(object sender, TimelinePopupRoutedEventArgs e)
        {
            TimelineService.HandleShowPopup(e);
        }

        /// <summary>
        /// Acts only for a size change on an element bound to this pane. It copies the first
        /// TimelineBorder's actual width and height into the control view model.
        /// </summary>
        private void OnSizedChangeHandler(SizeChangedEventArgs e)
        {
            if (IsPaneClosingOrProjectClosing)
                return;
            if (!(e.Source is FrameworkElement frameworkElement))
                return;
            if (!(frameworkElement.DataContext is TimelineMapPaneViewModel pmp))
                return;
            if (pmp != this)
                return;
            var border = frameworkElement.FindVisualChildren<TimelineBorder>()
                            .FirstOrDefault();
            if (border == null)
                return;
            // get the current actual size.
            TimelineControlViewModel.TimelineBorderActualWidth = border.ActualWidth;
            TimelineControlViewModel.TimelineBorderActualHeight = border.ActualHeight;
            // only reset the range info if the user hasn't selected anything.
            if (GetTimelineScaleType == TimelineScaleType.FullExtent)
                TimelineControlViewModel.ResetRangeInfo(GetTimelineScaleType);
        }
        #endregion

        #region events

        /// <summary>
        /// Finds the ContentControl named "timelineview" inside the pane's content and exports it
        /// as an image through a save dialog limited to PNG files. Nothing happens if that control
        /// is not in the visual tree.
        /// </summary>
        private void OnExportCommand()
        {
            var uiElement = Content?.FindVisualChildren<ContentControl>()
                ?.FirstOrDefault(x => string.Equals(x.Name, "timelineview"));
            if (uiElement == null)
                return;
            ExportFrameworkElement.ExportElement(uiElement, uiElement, new SaveFileDialogProxy(new Microsoft.Win32.SaveFileDialog
            {
                DefaultExt = "png", // Default file extension
                Filter = "PNG files|*.png" // Filter files by extension 
            }));
        }

        /// <summary>
        /// Clears all three tool flags and then sets one, so exactly one tool is marked as enabled.
        /// "Pan" and "Zoom" pick those tools; any other value falls through to Select. The mouse
        /// mode, the cursor and a tool-changed event follow the choice.
        /// </summary>
        private void OnSetToolTimelineCommand(object param)
        {
            var mode = param.ToString();
            SelectToolEnabled = false;
            PanToolEnabled = false;
            ZoomToolEnabled = false;
            switch (mode)
            {
                case "Pan":
                    PanToolEnabled = true;
                    TimelineControlViewModel.MouseMode = TimelineMouseMode.Pan;
                    TimelineControlViewModel.CurrentCursor = CursorHelper.CachedOpenHandPanCursor.Value;
                    break;
                case "Zoom":
                    ZoomToolEnabled = true;
                    TimelineControlViewModel.MouseMode = TimelineMouseMode.Zoom;
                    TimelineControlViewModel.CurrentCursor = CursorHelper.CachedZoomingCursor.Value;
                    break;
                case "Select":
                default:
                    SelectToolEnabled = true;
                    TimelineControlViewModel.MouseMode = TimelineMouseMode.Select;
                    TimelineControlViewModel.CurrentCursor = CursorHelper.CachedSelectByRectangleCursor.Value;
                    break;
            }
            TimelineToolChangedEvent.Publish(new TimelineToolChangedEventArgs(this));
        }


        /// <summary>
        /// TimelineService turns the wheel event into a point on the timeline and returns null when
        /// the wheel cannot zoom further at the current scale. The zoom uses the scale type derived
        /// from the visible dates rather than the stored units. The stored units are then updated
        /// through the debounced helper.
        /// </summary>
        private void OnMouseWheelCommand(MouseWheelEventArgs e)
        {
            Point? cursorPosition = TimelineService.GetCursorPositionOnMouseWheel(e, GetTimelineScaleType, TimelineControlViewModel.TimelineStartDateTime, TimelineControlViewModel.TimelineEndDateTime);
            if (cursorPosition == null)
                return;
            var timeScaleType = TimelineService.GetTimelineScaleTypeForDateRange(TimelineControlViewModel.TimelineStartDateTime,
                TimelineControlViewModel.TimelineEndDateTime);
            TimelineControlViewModel.ZoomRangeInfoToPointForSpecifiedTimelineScale(cursorPosition.Value, timeScaleType, e.Delta);
            UpdateSelectedTimelineScaleTypeBasedOnTimeSpan();
        }

        private void OnMoveToNextFeatureCommand()
        {
            TimelineControlViewModel.MoveToNextFeature(GetTimelineScaleType);
        }

        private void OnMoveToPreviousFeatureCommand()
        {
            TimelineControlViewModel.MoveToPreviousFeature(GetTimelineScaleType);
        }

        /// <summary>
        /// Clears the selection of the whole map on a queued task. The timeline's selected items
        /// follow only through whatever selection events the map raises afterwards.
        /// </summary>
        private void OnClearSelectionCommand()
        {
            var map = MapView?.Map;
            if (map != null)
                QueuedTask.Run(() => { map.ClearSelection(); });
        }

        /// <summary>
        /// Zooms the control to the selected items, then schedules the debounced unit update so the
        /// stored units match the new span.
        /// </summary>
        private void OnZoomToSelectionCommand()
        {
            TimelineControlViewModel.ZoomToSelection();
            UpdateSelectedTimelineScaleTypeBasedOnTimeSpan();
        }

        /// <summary>
        /// Toggles the timeline's stored flag, not the pane's TimeFilterEnabled. The pane picks the
        /// new value up when TimelinePropertiesChangedEvent reports HonorTimeSlider for this
        /// timeline.
        /// </summary>
        private void OnHonorTimeSliderCommand()
        {
            var tm = TimelineMapping;
            if (tm == null)
                return;
            IInternalTimeline internalTimeline = tm;
            if (tm.Map == null)
                return;
            var currentState = tm.HonorTimeSlider;
            QueuedTask.Run(() => internalTimeline.SetHonorTimeSlider(!currentState))
                .NonAwaitCall();
        }

        /// <summary>
        /// Reads the flag that is already bound, then either marks items outside the selection or
        /// clears the Selection flag from every item. The count includes items with any filter
        /// flag, not just this one.
        /// </summary>
        private void OnSelectionFilterCommand()
        {
            if (SelectionFilterEnabled)
                TimelineControlViewModel.TemporalItems.UpdateFilteredBySelection();
            else
                TimelineControlViewModel.TemporalItems.ClearFilteredBy(TimelineFilteredByEnum.Selection);
            TriggerTimelineControlRefresh();
            TimelineControlViewModel.FilteredTemporalItemsCount = TimelineControlViewModel.TemporalItems.Count(x => x.IsFilteredBy != TimelineFilteredByEnum.NotFiltered);
        }

        /// <summary>
        /// Turning the extent filter off only clears the Extent flag. Turning it on queries
        /// features in the current map extent, and the filtered count is then recalculated.
        /// </summary>
        private async void OnExtentFilterCommand()
        {
            if (!ExtentFilterEnabled)
            {
                TimelineControlViewModel.TemporalItems.ClearFilteredBy(TimelineFilteredByEnum.Extent);
                TriggerTimelineControlRefresh();
                return;
            }
            await SyncFilterByExtent();
            TimelineControlViewModel.FilteredTemporalItemsCount = TimelineControlViewModel.TemporalItems.Count(x => x.IsFilteredBy != TimelineFilteredByEnum.NotFiltered);
        }

        /// <summary>
        /// Same split as the extent command, for the map view's active range.
        /// </summary>
        private async void OnRangeFilterCommand()
        {
            if (!RangeFilterEnabled)
            {
                TimelineControlViewModel.TemporalItems.ClearFilteredBy(TimelineFilteredByEnum.Range);
                TriggerTimelineControlRefresh();
                return;
            }
            await SyncFilterByRange();
            TimelineControlViewModel.FilteredTemporalItemsCount = TimelineControlViewModel.TemporalItems.Count(x => x.IsFilteredBy != TimelineFilteredByEnum.NotFiltered);
        }


        /// <summary>
        /// Triggers a full reload only when one of the added layers is a layer the timeline uses.
        /// The selection readout is refreshed either way.
        /// </summary>
        private async void OnLayersAddedEvent(LayerEventsArgs obj)
        {
            if (IsPaneClosingOrProjectClosing)
                return;
            if (Utilities.ContainsMapMember(obj.Layers, TimelineMapping.GetLayerURIs()))
                await LoadTimelineWithLayerInfo();
            TriggerNotifyPropertyChangedForSelectionReadout();
        }


        private async void OnLayersRemovedEvent(LayerEventsArgs obj)
        {
            if (IsPaneClosingOrProjectClosing)
                return;
            if (Utilities.ContainsMapMember(obj.Layers, TimelineMapping.GetLayerURIs()))
                await LoadTimelineWithLayerInfo();
            TriggerNotifyPropertyChangedForSelectionReadout();
        }

        private void OnAddLayerCommand()
        {
            Activate();
            CoreService.ExecuteCommandByDamlId("esri_intel_timeline_addLayerButton");
        }

        /// <summary>
        /// Timelines and Properties are parallel arrays, so entry i describes one property of
        /// Timelines[i]. Only entries for this pane's timeline are used. Properties that need no
        /// pane update break out, and an unknown value throws ArgumentOutOfRangeException.
        /// </summary>
        private void OnTimelinePropertiesChangedEvent(TimelinePropertiesChangedEventArgs obj)
        {
            if (IsPaneClosingOrProjectClosing)
                return;
            if (string.IsNullOrWhiteSpace(TimelineUri))
                return;
            if (obj == null)
                return;
            if (obj.Timelines.Length == 0)
                return;
            for (var i = 0; i < obj.Timelines.Length; i++)
            {
                var timeline = obj.Timelines[i];
                if (!string.Equals(TimelineUri, timeline.URI))
                    continue;

                switch (obj.Properties[i])
                {
                    case TimelineProperty.Any:
                    case TimelineProperty.Swimlanes:
                    case TimelineProperty.ViewType:
                        break;
                    case TimelineProperty.BinningTimespan:
                    case TimelineProperty.SelectionSetURI:
                    case TimelineProperty.InvalidateTemporalItemCache:
                        break;
                    case TimelineProperty.Units:
                        // While the pane itself is pushing new units after a zoom, the range is
                        // not reset. Otherwise a unit change from elsewhere resets the visible
                        // range to that scale.
                        if (!_isViewerZooming)
                        {
                            var ts = timeline.Units.GetTimelineScaleType();
                            TimelineControlViewModel.ResetRangeInfo(ts);
                        }

                        break;
                    case TimelineProperty.StartTime:
                        TimelineControlViewModel.TimelineStartDateTime = timeline.StartTime.Time;
                        break;
                    case TimelineProperty.EndTime:
                        TimelineControlViewModel.TimelineEndDateTime = timeline.EndTime.Time;
                        break;
                    case TimelineProperty.ShowSwimlanes:
                        if (TimelineControlViewModel.RenderSwimlanes != timeline.ShowSwimlanes)
                            TimelineControlViewModel.RenderSwimlanes = timeline.ShowSwimlanes;
                        break;
                    case TimelineProperty.ShowSwimlaneLabels:
                        if (TimelineControlViewModel.RenderSwimlaneLabels != timeline.ShowSwimlaneLabels)
                            TimelineControlViewModel.RenderSwimlaneLabels = timeline.ShowSwimlaneLabels;
                        break;
                    // These go through the pane's setters. The equality guard there stops the
                    // value from being written back to the timeline in a loop.
                    case TimelineProperty.HonorTimeSlider:
                        TimeFilterEnabled = timeline.HonorTimeSlider;
                        break;
                    case TimelineProperty.HonorSelection:
                        SelectionFilterEnabled = timeline.HonorSelection;
                        break;
                    case TimelineProperty.HonorExtent:
                        ExtentFilterEnabled = timeline.HonorExtent;
                        break;
                    case TimelineProperty.HonorRange:
                        RangeFilterEnabled = timeline.HonorRange;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Subscribed but left empty; swimlane property changes need no action in this pane.
        /// </summary>
        private void OnTimelineSwimlanePropertiesChangedEvent(TimelineSwimlanePropertiesChangedEventArgs obj)
        {
        }

        /// <summary>
        /// Timelines, TimelineLayers and Properties are parallel arrays. Entries with a null layer
        /// or another timeline's URI are skipped. Only a rename and a change of data sources or of
        /// the item cache affect the pane; other known properties break out, and unknown ones throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void OnTimelineLayerPropertiesChangedEvent(TimelineLayerPropertiesChangedEventArgs obj)
        {
            if (IsPaneClosingOrProjectClosing)
                return;
            if (string.IsNullOrWhiteSpace(TimelineUri))
                return;
            if (obj == null)
                return;
            if (obj.Timelines.Length == 0)
                return;
            for (var i = 0; i < obj.Timelines.Length; i++)
            {
                var timeline = obj.Timelines[i];
                var layer = obj.TimelineLayers[i];
                if (layer == null)
                    continue;
                if (!string.Equals(TimelineUri, timeline.URI))
                    continue;

                switch (obj.Properties[i])
                {
                    case TimelineLayerProperty.Visibility:
                        break;
                    case TimelineLayerProperty.Any:
                    case TimelineLayerProperty.Id:
                    case TimelineLayerProperty.LayerType:
                        break;
                    case TimelineLayerProperty.InvalidateSymbologyCache:
                        break;
                    case TimelineLayerProperty.DrawingInfo_ViewType:
                    case TimelineLayerProperty.DrawingInfo_MaxNumberOfCascadeRows:
                    case TimelineLayerProperty.DrawingInfo_TimespanSymbology_Type:
                    case TimelineLayerProperty.DrawingInfo_TimespanSymbology_Boundaries:
                    case TimelineLayerProperty.DrawingInfo_TimespanSymbology_Thickness:
                    case TimelineLayerProperty.DrawingInfo_TimespanSymbology_SingleColor:
                    case TimelineLayerProperty.DrawingInfo_TimespanSymbology_ColorRamp:
                    case TimelineLayerProperty.DrawingInfo_TimespanSymbology_Transparency:
                    case TimelineLayerProperty.DrawingInfo_TimespanSymbology_TimespanSymbol:
                        break;
                    // The lane's name is the layer's Alias, which the Name property sets.
                    case TimelineLayerProperty.Name:
                        TimelineControlViewModel.Swimlanes.SetSwimlaneAlias(layer);
                        break;
                    // Changing the data sources (their time fields) moves every item, so the whole timeline
                    // is reloaded.
                    case TimelineLayerProperty.DataSources:
                    case TimelineLayerProperty.InvalidateTemporalItemCache:
                        LoadTimelineWithLayerInfo().NonAwaitCall(null, "OnTimelineLayerPropertiesChangedEvent");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Handles a batch of map member changes, roughly cheapest first. It updates the caption if
        /// this timeline was renamed, clears the image cache if any member belongs to this map, and
        /// stops unless a member is a timeline layer. Selectability is then copied onto items,
        /// visibility changes trigger a debounced reload, and definition changes reset the symbols.
        /// </summary>
        internal async void OnMapMemberPropertiesChangedEvent(MapMemberPropertiesChangedEventArgs obj)
        {
            if (IsPaneClosingOrProjectClosing)
                return;
            if (string.IsNullOrWhiteSpace(TimelineUri))
                return;
            var timeline = TimelineMapping;
            if (timeline == null)
                return;

            // The timeline itself is a map member. A Name hint on its URI becomes the pane
            // caption, which is set on the UI thread.
            var mapMemberProperties = obj.GetMapMemberWithHint(TimelineUri, MapMemberEventHint.Name);
            if (mapMemberProperties is Timeline timelineNameChange
                && !string.IsNullOrWhiteSpace(timelineNameChange.Name))
            {
                await Utilities.StartOnUIThread(() => { Caption = timelineNameChange.Name; });
            }

            var eventHints = obj.EventHints.ToList();
            var mapMembers = obj.MapMembers.ToList();
            if (mapMembers.Any(m => m.Map.URI.Equals(MapURI)))
            {
                // invalid the image cache if needed.
                await Utilities.StartOnUIThread(() => { _imageSourceUtilities.Reset(""); });
                TriggerNotifyPropertyChangedForSelectionReadout();
            }

            // Collects the URIs of the timeline's layers. Map members that are not timeline layers
            // end the handler here, after the cache reset above.
            var layerUris = TimelineMapping.GetLayerURIs();
            var hasTimelineTracking = mapMembers.Any(x => layerUris.Contains(x.URI));
            if (!hasTimelineTracking)
                return;

            // EventHints and MapMembers are read as parallel lists, so the hint at index i belongs
            // to the member at index i. Each item on a layer whose selectability changed is
            // updated in place. The value comes from the member's IDisplayTable, and true is used
            // when the member is not a display table.
            if (eventHints.Any(p => p == MapMemberEventHint.Selectability))
            {
                for (var i = 0; i < eventHints.Count; i++)
                {
                    if (eventHints[i] == MapMemberEventHint.Selectability)
                    {
                        var mapMemberUri = mapMembers[i].URI;
                        var curItems = TimelineControlViewModel.TemporalItems
                            .Where(p => p.LayerInfo.URI.Equals(mapMemberUri))?
                            .ToArray();
                        if (curItems is {Length: not 0})
                        {
                            // get the display table from the event member.
                            // only affects the layer, not the group layer.
                            var isLayerSelectable = obj.GetMapMemberWithHint(mapMemberUri, MapMemberEventHint.Selectability)
                                is IDisplayTable displayTable
                                ? (displayTable.IsSelectable)
                                : true;
                            for (var j = 0; j < curItems.Length; j++)
                                curItems[j].LayerInfo.IsSelectable = isLayerSelectable;
                        }
                    }
                }
            }

            var hasVisibilityChanged = false;
            // handle the case where the layer contains the timeline stuff, 
            // and the layer is set to invisible - there won't be the 'isvisible' property changed
            // instead it'll be the swimlane collection changed event (remove).  Catch that case
            // here.
            if (eventHints.Any(p => p == MapMemberEventHint.Visibility)
                && mapMembers.Any(mm => layerUris.Any(x => x.Equals(mm.URI))))
            {
                hasVisibilityChanged = true;
                // The debounce runs on the UI thread. With an interval of 50, several visibility
                // changes in a row cause one reload, and CanRefreshData is checked again when the
                // reload actually fires.
                Utilities.RunOnUIThread(() =>
                {
                    _debounceMapMemberPropertiesChanged.Debounce(50, async (args) =>
                    {
                        if (CanRefreshData)
                            await LoadTimelineWithLayerInfo();
                    });
                });
            }

            // A definition change rebuilds only the symbols. It is skipped when a visibility
            // reload is already queued, because the full reload rebuilds the symbols anyway.
            if (eventHints.Contains(MapMemberEventHint.Definition) && !hasVisibilityChanged)
            {
                IsLoading = true;
                await ResetLayerSymbols();
                IsLoading = false;
            }
            TriggerNotifyPropertyChangedForSelectionReadout();
        }

        /// <summary>
        /// The pane closes when its own timeline is among the removed timelines.
        /// </summary>
        private void OnTimelinesRemovedEvent(TimelineEventArgs args)
        {
            if (args.Timelines.Any(p => p.URI.Equals(TimelineUri)))
                Close();
        }

        /// <summary>
        /// Subscribed but left empty; adding swimlanes needs no action in this pane.
        /// </summary>
        private void OnTimelineSwimlanesAddedEvent(TimelineSwimlanesAddedEventArgs obj)
        {
        }

        /// <summary>
        /// The next three handlers share one rule: when the event lists this pane's timeline, the
        /// items are reloaded without awaiting, and the call is labeled for the log.
        /// </summary>
        private void OnTimelineLayersAddedEvent(TimelineLayersAddedEventArgs args)
        {
            if (IsPaneClosingOrProjectClosing)
                return;
            if (string.IsNullOrWhiteSpace(TimelineUri))
                return;
            if (args?.Timelines == null)
                return;
            if (!args.Timelines.Any(x => string.Equals(x.URI, TimelineUri)))
                return;
            LoadTimelineWithLayerInfo().NonAwaitCall(null, "OnTimelineLayersAddedEvent");
        }

        private void OnTimelineSwimlanesRemovedEvent(TimelineSwimlanesRemovedEventArgs args)
        {
            if (IsPaneClosingOrProjectClosing)
                return;
            if (string.IsNullOrWhiteSpace(TimelineUri))
                return;
            if (args?.Timelines == null)
                return;
            if (!args.Timelines.Any(x => string.Equals(x.URI, TimelineUri)))
                return;
            LoadTimelineWithLayerInfo().NonAwaitCall(null, "OnTimelineSwimlanesRemovedEvent");
        }

        private void OnTimelineLayersRemovedEvent(TimelineLayersRemovedEventArgs args)
        {
            if (IsPaneClosingOrProjectClosing)
                return;
            if (string.IsNullOrWhiteSpace(TimelineUri))
                return;
            if (args?.Timelines == null)
                return;
            if (!args.Timelines.Any(x => string.Equals(x.URI, TimelineUri)))
                return;
            LoadTimelineWithLayerInfo().NonAwaitCall(null, "OnTimelineLayersRemovedEvent");
        }

        /// <summary>
        /// Only a change of the default selection color matters, because it changes how selected
        /// items are drawn. IsLoading is cleared in the completion callback passed with
        /// ResetLayerSymbols.
        /// </summary>
        private void OnSelectionSettingsChanged(SelectionSettingsEventArgs args)
        {
            if (IsPaneClosingOrProjectClosing)
                return;
            if (args.PropertyName != SelectionProperty.DefaultSelectionColor)
                return;

            IsLoading = true;
            ProHelper.NonAwaitCall(ResetLayerSymbols, () =>
            {
                IsLoading = false;
            }, "OnSelectionSettingsChanged");
        }

        /// <summary>
        /// CanRefreshData is checked again here because the command can fire after the state has
        /// changed.
        /// </summary>
        private async Task OnRefreshDataCommand()
        {
            if (CanRefreshData)
                await LoadTimelineWithLayerInfo();
        }

        // timeline is now active, send the event.
        private bool _isActive;
        /// <summary>
        /// Repeated calls with the same state are ignored. A closing pane publishes an inactive
        /// event with no pane. An active pane turns on the timeline pane state. A pane losing focus
        /// records itself as the last active timeline pane.
        /// </summary>
        protected override void OnActivate(bool active)
        {
            // avoids multi-activation
            if (_isActive == active)
                return;
            _isActive = active;

            base.OnActivate(active);
            if (IsClosing)
            {
                TimelineActivatedEvent.Publish(new TimelineActivatedEventArgs(false, null));
                return;
            }
            if (active)
            {
                // allows the control with the event
                FrameworkApplication.State.Activate("esri_intel_timeline_paneState");
            }
            else
            {
                ModuleICAP.Instance.LastActiveTimelineMapPane = this;
            }
            TimelineActivatedEvent.Publish(new TimelineActivatedEventArgs(active, this));
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Copies the framework busy flag on every update so CanExecuteCommandBasicCheck sees
            // it.
            ApplicationNotBusy = !FrameworkApplication.IsBusy;
        }

        /// <summary>
        /// Closing needs two passes. On the first, the close is cancelled, IsClosing is set, any
        /// running item build is cancelled, a progress dialog shows while the visible start and end
        /// times are written to the timeline, and Close is called. That second close finds
        /// IsClosing set and lets the base close the pane. When the project is closing, the first
        /// pass is skipped.
        /// </summary>
        protected override void OnClosing(CancelRoutedEventArgs e)
        {
            if (IsClosing)
            {
                base.OnClosing(e);
                return;
            }
            if (_isProjectClosing)
            {
                base.OnClosing(e);
                return;
            }

            e.Cancel = true;
            IsClosing = true;
            // Cancels the progressor of the most recent load or symbol reset, so a long build
            // stops instead of filling items for a closing pane.
            _cancelableProgressorSource?.CancellationTokenSource?.Cancel();
            using (var pd = new ProgressDialog(TimelineMapPaneViewRes.Closing, false))
            using (var progSource = new ProgressorSource(pd))
            {
                var progressor = progSource.Progressor;
                progressor.Message = string.Format(TimelineMapPaneViewRes.ClosingCaptionFormat, Caption);
                progressor.Status = string.Empty;
                pd.Show();
                // If the window cannot be saved (no timeline), the save is skipped and Close()
                // still runs.
                if (!IsClosing)
                    return;
                var timeline = TimelineMapping;
                if (timeline != null)
                {
                    var startTime = new TimeInstant
                    {
                        Time = TimelineControlViewModel.TimelineStartDateTime
                    };
                    var endTime = new TimeInstant
                    {
                        Time = TimelineControlViewModel.TimelineEndDateTime
                    };
                    // The visible range is written into the timeline so that a reopened pane
                    // starts where this one ended.
                    SaveTimelineStartTimeAndEndTime(timeline, startTime, endTime);
                }
            }
            Close();
        }

        /// <summary>
        /// Releases the subscriptions, turns off the timeline pane state when the framework reports
        /// no timeline panes, and gives up the last-active slot if this pane holds it.
        /// </summary>
        protected override void OnClosed()
        {
            UnsubscribeTokens();
            if (FrameworkApplication.Panes?.GetTimelinePanes().Any() != true)
                FrameworkApplication.State.Deactivate("esri_intel_timeline_paneState");
            if (ModuleICAP.Instance.LastActiveTimelineMapPane == this)
            {
                ModuleICAP.Instance.LastActiveTimelineMapPane = null;
            }
            base.OnClosed();
        }

        private void OnProjectCloseCanceledEvent(ProjectEventArgs obj)
        {
            _isProjectClosing = false;
        }

        /// <summary>
        /// Only records that the project is closing. The flag makes OnClosing skip its
        /// save-and-reclose pass and makes the other handlers bail out.
        /// </summary>
        private Task OnProjectClosingEvent(ProjectClosingEventArgs arg)
        {
            _isProjectClosing = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Acts only when the closed map pane showed this pane's map. The timeline closes unless
        /// the mapping module reports more than one map pane for the map. When the module is not
        /// loaded, the count is 0 and the timeline closes.
        /// </summary>
        private void OnMapClosedEvent(MapClosedEventArgs args)
        {
            var map = args.MapPane?.MapView?.Map?.URI ?? string.Empty;
            if (string.IsNullOrWhiteSpace(map))
                return;
            if (!string.Equals(map, MapURI))
                return;

            // the global mapping module may not actually be loaded by the time we get this event.
            // the model behind the map are std objects so this may differ, in this case just
            // close the timeline.
            var count = ModuleICAP.InternalMappingModule?.GetMapPanes(MapView?.Map)?.Count ?? 0;
            if (count > 1)
                return;
            Close();
        }

        /// <summary>
        /// A newly initialized map view may have a different time, range or extent, so each enabled
        /// filter is applied again before the filtered count is updated.
        /// </summary>
        private async void OnMapViewInitializedEvent(MapViewEventArgs obj)
        {
            if (TimeFilterEnabled && CanTimeFilter)
                await SyncTimeFilterWithMapView();
            if (RangeFilterEnabled && CanFilterRange())
                await SyncFilterByRange();
            if (ExtentFilterEnabled && CanFilterExtent())
                await SyncFilterByExtent();

            TimelineControlViewModel.FilteredTemporalItemsCount = TimelineControlViewModel.TemporalItems.Count(x => x.IsFilteredBy != TimelineFilteredByEnum.NotFiltered);
        }

        /// <summary>
        /// When the map view's time has neither a start nor an end, the Time flag is cleared from
        /// all items. When only one bound is given, the other is treated as open by SyncTimeFilter.
        /// </summary>
        private async void OnMapViewTimeChangedEvent(MapViewTimeChangedEventArgs args)
        {
            if (CanTimeFilter)
            {
                if (!(args?.CurrentTimeExtent?.StartTimeSpecified == true))
                {
                    if (!(args?.CurrentTimeExtent?.EndTimeSpecified == true))
                    {
                        TimelineControlViewModel.TemporalItems.ClearFilteredBy(TimelineFilteredByEnum.Time);
                        TriggerTimelineControlRefresh();
                        return;
                    }
                }

                await SyncTimeFilter(args.CurrentTimeExtent.StartTimeSpecified ? args.CurrentTimeExtent.StartTime : null, args.CurrentTimeExtent.EndTimeSpecified ? args.CurrentTimeExtent.EndTime : null);
                TimelineControlViewModel.FilteredTemporalItemsCount = TimelineControlViewModel.TemporalItems.Count(x => x.IsFilteredBy != TimelineFilteredByEnum.NotFiltered);
            }
        }

        /// <summary>
        /// Range changes can come quickly, for example while a slider is dragged, so the query runs
        /// once after a debounce interval of 250 and not on every change.
        /// </summary>
        private void OnMapViewRangeChangedEventAsync(MapViewRangeChangedEventArgs args)
        {
            if (!RangeFilterEnabled)
                return;
            _debounceMapViewRangeChangedEvent.Debounce(250, async (o) =>
            {
                await SyncFilterByRange();
                TimelineControlViewModel.FilteredTemporalItemsCount = TimelineControlViewModel.TemporalItems.Count(x => x.IsFilteredBy != TimelineFilteredByEnum.NotFiltered);
            });
        }

        /// <summary>
        /// Every extent change with the filter on queries the features in the new extent again.
        /// </summary>
        private async void OnViewerExtentChangedEvent(ViewEventArgs obj)
        {
            if (!ExtentFilterEnabled)
                return;
            await SyncFilterByExtent();
            TimelineControlViewModel.FilteredTemporalItemsCount = TimelineControlViewModel.TemporalItems.Count(x => x.IsFilteredBy != TimelineFilteredByEnum.NotFiltered);
        }

        /// <summary>
        /// Backup saves are skipped. For a normal save, the visible start and end times are written
        /// to the timeline so the project stores them. Errors are ignored, so a failure here does
        /// not stop the project save.
        /// </summary>
        private async Task OnProjectSavingEvent(ProjectEventArgs args)
        {
            if (args.IsSavingBackup)
                return;
            try
            {
                var timeline = TimelineMapping;
                if (timeline == null)
                    return;
                var startTime = new TimeInstant
                {
                    Time = TimelineControlViewModel.TimelineStartDateTime
                };
                var endTime = new TimeInstant
                {
                    Time = TimelineControlViewModel.TimelineEndDateTime
                };
                await SaveTimelineStartTimeAndEndTime(timeline, startTime, endTime);
            }
            catch (Exception)
            {
                // not much to be done
            }
        }
        #endregion
        #region events - map member

        /// <summary>
        /// Creates every relay command with its can-execute rule. In TestMode it returns before any
        /// event subscription, so all tokens stay null.
        /// </summary>
        private void ConstructorInitialization()
        {
            // Sets the base pane's _dockUnderMapView flag before any view is created.
            _dockUnderMapView = true;
            ExportCommand = new RelayCommand(OnExportCommand, CanExecuteCommandBasicCheck);
            SetToolTimelineCommand = new RelayCommand(OnSetToolTimelineCommand, CanExecuteCommandBasicCheck);
            MoveToNextFeatureCommand = new RelayCommand(OnMoveToNextFeatureCommand, () => CanMoveToNextFeature);
            MoveToPreviousFeatureCommand = new RelayCommand(OnMoveToPreviousFeatureCommand, () => CanMoveToPreviousFeature);
            ClearSelectionCommand = new RelayCommand(OnClearSelectionCommand, CanClearSelection);
            ZoomSelectionCommand = new RelayCommand(OnZoomToSelectionCommand, CanZoomToSelection);
            HonorTimeSliderCommand = new RelayCommand(OnHonorTimeSliderCommand, CanExecuteCommandBasicCheck);
            AddLayerCommand = new RelayCommand(OnAddLayerCommand, CanExecuteCommandBasicCheck);
            RefreshDataCommand = new RelayCommand(OnRefreshDataCommand, () => CanRefreshData);
            SelectionFilterCommand = new RelayCommand(OnSelectionFilterCommand, CanFilterSelection);
            ExtentFilterCommand = new RelayCommand(OnExtentFilterCommand, CanFilterExtent);
            RangeFilterCommand = new RelayCommand(OnRangeFilterCommand, CanFilterRange);

            if (FrameworkApplication.TestMode)
                return;
            _layersAddedEventToken = LayersAddedEvent.Subscribe(OnLayersAddedEvent);
            _layersRemovedEventToken = LayersRemovedEvent.Subscribe(OnLayersRemovedEvent);

            _mapMemberPropertiesChangedEvent = MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChangedEvent);
            _selectionSettingsChangedEventToken = SelectionSettingsChangedEvents.Subscribe(OnSelectionSettingsChanged);
            _projectClosingEventToken = ProjectClosingEvent.Subscribe(OnProjectClosingEvent);
            _projectCloseCanceledEventToken = ProjectCloseCanceledEvent.Subscribe(OnProjectCloseCanceledEvent);
            _mapViewTimeChangedEventToken = MapViewTimeChangedEvent.Subscribe(OnMapViewTimeChangedEvent);
            _mapViewInitializedEventToken = MapViewInitializedEvent.Subscribe(OnMapViewInitializedEvent);
            _mapViewRangeChangedEventToken = MapViewRangeChangedEvent.Subscribe(OnMapViewRangeChangedEventAsync);
            _viewerExtentChangedEventToken = ViewerExtentChanged.Subscribe(OnViewerExtentChangedEvent);
            _timelinesRemovedEventToken = TimelinesRemovedEvent.Subscribe(OnTimelinesRemovedEvent);
            _timelinePropertiesChangedEventToken = TimelinePropertiesChangedEvent.Subscribe(OnTimelinePropertiesChangedEvent);
            _timelineSwimlanePropertiesChangedEventToken = TimelineSwimlanePropertiesChangedEvent.Subscribe(OnTimelineSwimlanePropertiesChangedEvent);
            _timelineLayerPropertiesChangedEventToken = TimelineLayerPropertiesChangedEvent.Subscribe(OnTimelineLayerPropertiesChangedEvent);
            _timelineSwimlanesAddedEventToken = TimelineSwimlanesAddedEvent.Subscribe(OnTimelineSwimlanesAddedEvent);
            _timelineLayersAddedEventToken = TimelineLayersAddedEvent.Subscribe(OnTimelineLayersAddedEvent);
            _timelineSwimlanesRemovedEventToken = TimelineSwimlanesRemovedEvent.Subscribe(OnTimelineSwimlanesRemovedEvent);
            _timelineLayersRemovedEventToken = TimelineLayersRemovedEvent.Subscribe(OnTimelineLayersRemovedEvent);
            _onProjectSavingEventToken = ProjectSavingEvent.Subscribe(OnProjectSavingEvent);
            _MapClosedEventToken = MapClosedEvent.Subscribe(OnMapClosedEvent);
        }

        /// <summary>
        /// Recreated by each load and symbol reset. OnClosing cancels the latest one.
        /// </summary>
        private CancelableProgressorSource _cancelableProgressorSource;

        private static void PublishEventsOnInitialization(TimelineActivatedEventArgs activatedEventArgs)
        {
            TimelineActivatedEvent.Publish(activatedEventArgs);
        }

        /// <summary>
        /// Debounced with an interval of 500, so a series of wheel or zoom steps writes units once.
        /// It derives the scale type from the visible start and end and does nothing when the
        /// stored units already match. Otherwise it writes the new units on a queued task while
        /// _isViewerZooming is set, so a Units event handled during the write keeps the user's
        /// range.
        /// </summary>
        private void UpdateSelectedTimelineScaleTypeBasedOnTimeSpan()
        {
            _timelineTimeScaleChangedOnTimeSpan.Debounce(500, async (o) =>
            {
                // determine the timeline units by looking on the existing start/end and then updating
                // if need be.
                var scaleType = TimelineService.GetTimelineScaleTypeForDateRange(
                    TimelineControlViewModel.TimelineStartDateTime,
                    TimelineControlViewModel.TimelineEndDateTime);
                var units = scaleType.GetEsriTimeUnits();
                if (GetTimelineScaleType == scaleType)
                    return;
                // assign the new time units.
                var timelineMapping = TimelineMapping;
                IInternalTimeline tl = timelineMapping;
                if (tl == null)
                    return;
                if (!_isViewerZooming)
                {
                    _isViewerZooming = true;
                }
                await QueuedTask.Run(() => tl.SetUnits(units));
                _isViewerZooming = false;
            });
        }


        #endregion

        #region functions

        /// <summary>
        /// Full rebuild: guard, build the items and swimlanes, replace both collections, reapply
        /// filters in the order selection, time, range, extent, count the filtered items, then set
        /// the load flags and redraw. The new progressor source is stored so OnClosing can cancel
        /// the build. checkFeatureCount is not read.
        /// </summary>
        public async Task LoadTimelineWithLayerInfo(bool checkFeatureCount = false)
        {
            if (IsPaneClosingOrProjectClosing)
                return; // need to bail
            if (string.IsNullOrWhiteSpace(TimelineUri))
                return;
            var timeline = TimelineMapping;
            if (timeline == null)
                return; // need to bail
            var sw = Stopwatch.StartNew();
            IsLoading = true;
            _cancelableProgressorSource = new CancelableProgressorSource();
            // get the symbols and tooltips and layers that belong to the timeline
            var (temporalItems, swimlanes) = await TimelineService.BuildTemporalItemsAndSwimlanesAsync(timeline,
                _imageSourceUtilities, _cancelableProgressorSource.Progressor);
            // The collection is replaced rather than cleared and refilled. Bindings see one
            // change, and the filters below run on the new items.
            TimelineControlViewModel.TemporalItems = new ObservableCollection<ITemporalItem>(temporalItems);
            if (timeline.Units.GetTimelineScaleType() == TimelineScaleType.FullExtent)
                TimelineControlViewModel.ResetRangeInfo(TimelineScaleType.FullExtent);
            // for each swimlane, create a collection view source tied the items collection and then a 
            // view from that source.
            foreach (var swimlane in swimlanes)
            {
                var cvs = new CollectionViewSource {Source = TimelineControlViewModel.TemporalItems};
                var cv = cvs.View;
                swimlane.TemporalItemsView = cv;
            }
            // assign the swimlane items.  this should trigger the ui to update
            TimelineControlViewModel.Swimlanes = new ObservableCollection<ITimelineSwimlane>(swimlanes);
            // The tallest item height across all lanes. With no lanes, the control's default
            // height is used.
            TimelineControlViewModel.MaxTemporalItemHeight = TimelineControlViewModel.Swimlanes.Count > 0 ? TimelineControlViewModel.Swimlanes.Max(x => x.MaxTemporalItemHeight) : TimelineControlViewModel.DefaultMaxTemporalItemHeight;
            if (SelectionFilterEnabled)
                TimelineControlViewModel.TemporalItems.UpdateFilteredBySelection();
            if (TimeFilterEnabled)
                await SyncTimeFilterWithMapView();
            if (RangeFilterEnabled)
                await SyncFilterByRange();
            if (ExtentFilterEnabled)
                await SyncFilterByExtent();

            TimelineControlViewModel.FilteredTemporalItemsCount = TimelineControlViewModel.TemporalItems.Count(x => x.IsFilteredBy != TimelineFilteredByEnum.NotFiltered);
            IsLoading = false;
            // Loaded means at least one swimlane in the stored timeline has a layer. A timeline
            // with no lanes, or only empty lanes, shows the NoLayers state.
            IsLoaded = timeline.Swimlanes?.Any(x => x.TimelineLayers.Any()) == true;
            // The redraw waits briefly, then the timestamp updates the refresh tooltip and the
            // elapsed time is logged with the item count.
            await Task.Delay(100);
            TriggerTimelineControlRefresh();
            DataTimeStamp = DateTime.Now;
            CoreService.EventLogger?.EventLogWrite(EventLog.EventType.Information, $"Performance, {temporalItems.Count} temporal items",
                "Timeline.Load", "MainLoad", Convert.ToUInt32(sw.ElapsedMilliseconds));
        }

        // forces a minimum and maximum range to be calculated.
        internal void TriggerTimelineControlRefresh()
        {
            var value = TimelineControlViewModel.TimelineStartDateTime.Equals(DateTime.MinValue) ? 1 : -1; // 1 tick
            TimelineControlViewModel.TimelineStartDateTime =
                TimelineControlViewModel.TimelineStartDateTime.AddTicks(value);
        }

        /// <summary>
        /// The selection properties are computed, so nothing else raises their notifications. These
        /// are raised together on the UI thread, and the call is not awaited.
        /// </summary>
        public void TriggerNotifyPropertyChangedForSelectionReadout()
        {
            Utilities.StartOnUIThread(() =>
            {
                NotifyPropertyChanged(() => TimelineHasSelection);
                NotifyPropertyChanged(() => SelectionItemCount);
                NotifyPropertyChanged(() => SelectionReadout);
                NotifyPropertyChanged(() => AreControlsColliding);
                NotifyPropertyChanged(() => RefreshTooltipDescription);
            });
        }

        // resets the layer symbols and preview images of the temporal items
        private async Task ResetLayerSymbols()
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                if (IsPaneClosingOrProjectClosing)
                    return; // need to bail
                if (string.IsNullOrWhiteSpace(TimelineUri))
                    return;
                var timeline = TimelineMapping;
                if (timeline == null)
                    return; // need to bail
                // The image cache is emptied first so the build below draws every preview image
                // again instead of reusing cached ones.
                _imageSourceUtilities.Reset("");
                _cancelableProgressorSource = new CancelableProgressorSource();
                var (temporalItems, swimlanes) = await TimelineService.BuildTemporalItemsAndSwimlanesAsync(timeline,
                    _imageSourceUtilities, _cancelableProgressorSource.Progressor);
                // The copy runs on the UI thread because the items and lanes are bound to the
                // view.
                await Utilities.StartOnUIThread(() =>
                {
                    for (var i = 0; i < TimelineControlViewModel.Swimlanes.Count; i++)
                    {
                        var curSwimlane = TimelineControlViewModel.Swimlanes[i];
                        for (var j = 0; j < swimlanes.Count; j++)
                        {
                            var newSwimlane = swimlanes[j];
                            if (string.Equals(curSwimlane.Id, newSwimlane.Id) && Equals(curSwimlane.FilterValue, newSwimlane.FilterValue))
                                curSwimlane.MaxTemporalItemHeight = newSwimlane.MaxTemporalItemHeight;
                        }
                    }

                    TimelineControlViewModel.MaxTemporalItemHeight = TimelineControlViewModel.Swimlanes.Count > 0 ? TimelineControlViewModel.Swimlanes.Max(x => x.MaxTemporalItemHeight) : TimelineControlViewModel.DefaultMaxTemporalItemHeight;

                    for (var i = 0; i < TimelineControlViewModel.TemporalItems.Count; i++)
                    {
                        var curTemporalItem = TimelineControlViewModel.TemporalItems[i];
                        var resetItem = temporalItems.Find(n =>
                            curTemporalItem.LayerInfo.URI.Equals(n.LayerInfo.URI) && curTemporalItem.OID.Equals(n.OID));
                        if (resetItem == null)
                            continue;
                        // update the new values of the temporal item
                        var curTIM = curTemporalItem as TemporalItem;
                        if (curTIM != null)
                        {
                            var newTIM = resetItem as TemporalItem;
                            if (newTIM != null)
                            {
                                curTIM.ViewboxWidth = newTIM.ViewboxWidth;
                                curTIM.ViewboxHeight = newTIM.ViewboxHeight;
                            }
                            curTIM.PreviewImages = resetItem.PreviewImages;
                            // Preview images are frozen only when they can be frozen and are not
                            // yet frozen. Freezing is what allows a WPF image created on another
                            // thread to be used by the UI.
                            if (curTIM.PreviewImages.Item1 != null && curTIM.PreviewImages.Item2 != null)
                            {
                                if (curTIM.PreviewImages.Item1 is {CanFreeze: true, IsFrozen: false})
                                    curTIM.PreviewImages.Item1.Freeze();
                                if (curTIM.PreviewImages.Item2 is {CanFreeze: true, IsFrozen: false})
                                    curTIM.PreviewImages.Item2.Freeze();
                            }

                            if (curTIM.PreviewImage is {CanFreeze: true, IsFrozen: false})
                                curTIM.PreviewImage.Freeze();
                        }
                    }

                    TriggerTimelineControlRefresh();
                });
            }
            catch (Exception ex)
            {
                ModuleICAP.Instance.EventLogger?.EventLogException(ex, "ResetLayerSymbols");
            }
            ModuleICAP.Instance?.EventLogger?.EventLogWrite(EventLog.EventType.Information, $"Performance", "Timeline.Load", "ResetLayerSymbols", Convert.ToUInt32(sw.ElapsedMilliseconds));
        }

        /// <summary>
        /// When the map view has no time, both bounds are null, and SyncTimeFilter widens them to
        /// MinValue and MaxValue. That keeps every item.
        /// </summary>
        private Task SyncTimeFilterWithMapView()
        {
            return SyncTimeFilter(MapView?.Time?.Start, MapView?.Time?.End);
        }

        /// <summary>
        /// Null bounds become open ends. An item that is a single instant is kept when its time
        /// falls within [start, end], bounds included. An item with a span is kept only when both
        /// its start and its end lie inside. For example, with a window from 10 to 20, an item from
        /// 12 to 18 is kept and an item from 5 to 15 gets the Time flag. Parallel.ForEach changes
        /// each item's own flags only.
        /// </summary>
        private Task SyncTimeFilter(DateTime? startDateTime, DateTime? endDateTime)
        {
            if (!TimeFilterEnabled)
            {
                TimelineControlViewModel.TemporalItems.ClearFilteredBy(TimelineFilteredByEnum.Time);
                TriggerTimelineControlRefresh();
                return Task.CompletedTask;
            }

            endDateTime ??= DateTime.MaxValue;
            startDateTime ??= DateTime.MinValue;
            Parallel.ForEach(TimelineControlViewModel.TemporalItems, (temporalItem =>
            {
                if (temporalItem.IsStartAndEndDateTimeEqual)
                {
                    if (temporalItem.ItemStartDateTime >= startDateTime
                        && temporalItem.ItemStartDateTime <= endDateTime)
                        temporalItem.IsFilteredBy = temporalItem.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Time);
                    else
                        temporalItem.IsFilteredBy = temporalItem.IsFilteredBy.SetFilteredBy(TimelineFilteredByEnum.Time);
                    return;
                }

                if (temporalItem.ItemStartDateTime >= startDateTime
                    && temporalItem.ItemStartDateTime <= endDateTime
                    && temporalItem.ItemEndDateTime >= startDateTime
                    && temporalItem.ItemEndDateTime <= endDateTime)
                {
                    temporalItem.IsFilteredBy = temporalItem.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Time);
                    return;
                }

                temporalItem.IsFilteredBy = temporalItem.IsFilteredBy.SetFilteredBy(TimelineFilteredByEnum.Time);
            }));
            TriggerTimelineControlRefresh();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes both times to the timeline on a queued task. A null timeline returns a task that
        /// has already completed.
        /// </summary>
        private Task SaveTimelineStartTimeAndEndTime(Timeline timeline, TimeInstant startTime, TimeInstant endTime)
        {
            if (timeline == null)
                return Task.CompletedTask;
            var map = timeline.Map;
            IInternalTimeline internalTimeline = timeline;
            return QueuedTask.Run(() =>
            {
                internalTimeline.SetStartTime(startTime);
                internalTimeline.SetEndTime(endTime);
            });
        }

        /// <summary>
        /// Runs only when the internal map view exists and shows this pane's map. It queries the
        /// features that intersect the current view extent in every distinct lane layer, then flags
        /// the items whose layer and OID are not in the result.
        /// </summary>
        private async Task SyncFilterByExtent()
        {
            if (MapViewInternal.FromMapView(MapView) == null)
                return;
            if (!MapView.Map.URI.Equals(MapURI))
                return;
            var oidLayerDictionary = await QueuedTask.Run(() =>
            {
                // Determine the features in the layer that intersect the extent.
                var env = MapView.Extent;
                var layerUris = TimelineControlViewModel.Swimlanes.Select(p => p.LayerUri).Distinct().ToList();
                return ProHelper.QueryFeaturesFromGeometry(env, layerUris);
            });
            TimelineControlViewModel.TemporalItems.UpdateFilteredByExtent(oidLayerDictionary);
            TriggerTimelineControlRefresh();
        }

        /// <summary>
        /// Filters by the map view's active range. When the range has neither a minimum nor a
        /// maximum, the Range flag is cleared from all items. Otherwise it builds a where clause
        /// for every range control on the active map view with this name whose layer is a lane
        /// layer, collects the OIDs that match, and updates the items layer by layer.
        /// </summary>
        private async Task SyncFilterByRange()
        {
            if (MapView == null)
                return;
            var rangeName = MapView.ActiveRangeName;
            var max = MapView.Range?.Max;
            var min = MapView.Range?.Min;
            if (min == null && max == null)
            {
                TimelineControlViewModel.TemporalItems.ClearFilteredBy(TimelineFilteredByEnum.Range);
                TriggerTimelineControlRefresh();
                return;
            }

            await QueuedTask.Run(() =>
            {
                var ranges = ModuleICAP.InternalMappingModule?.ActiveMapView?.Controls.Ranges
                    .Where(p => p.RangeName.Equals(rangeName));
                if (ranges == null)
                    return;

                foreach (var layerRange in ranges)
                {
                    // Only layers drawn as lanes are queried. Each one also needs an object ID
                    // field and a range definition with the active name whose field exists in the
                    // feature class.
                    if (!TimelineControlViewModel.Swimlanes.Any(p => p.LayerUri.Equals(layerRange.LayerURI)))
                        continue;
                    var layer = layerRange.LayerURI.GetFeatureLayerFromURI();
                    if (layer == null)
                        continue;

                    var fcDef = layer.GetFeatureClass()?.GetDefinition();
                    var oidFieldName = fcDef?.GetObjectIDField();
                    if (string.IsNullOrWhiteSpace(oidFieldName))
                        continue;

                    var rangeDefs = GetRangeDefinitions(layer);
                    if (rangeDefs is not {Length: >= 1})
                        continue;
                    var fieldName = rangeDefs.FirstOrDefault(p => p.Name.Equals(rangeName))?.FieldName;
                    if (string.IsNullOrWhiteSpace(fieldName))
                        continue;
                    var fieldIndex = fcDef.FindField(fieldName);
                    if (fieldIndex < 0)
                        continue;
                    // The where clause holds whichever bounds exist. For a field named Depth with
                    // a minimum of 10 and a maximum of 20, it is "Depth >= 10 AND Depth <= 20".
                    // With only a maximum it is "Depth <= 20". Only the OID field is requested.
                    var subFields = oidFieldName;
                    var whereClause = string.Empty;
                    if (MapView.Range.Min != null)
                        whereClause = $"{fieldName} >= {min}";
                    if (MapView.Range.Min != null)
                    {
                        if (MapView.Range.Max != null)
                        {
                            whereClause += @" AND ";
                        }
                    }
                    if (MapView.Range.Max != null)
                    {
                        whereClause = $@"{whereClause}{fieldName} <= {max}";
                    }
                    var queryFilter = new QueryFilter {SubFields = subFields, WhereClause = whereClause};
                    // for the oid/layer dictionary 
                    var objectIdList = new List<long>();
                    // Cursor and rows are disposed as they are read. Only the object IDs are kept.
                    using (var rowCursor = layer.Search(queryFilter))
                    {
                        while (rowCursor.MoveNext())
                        {
                            using (var row = rowCursor.Current)
                            {
                                var oid = row.GetObjectID();
                                objectIdList.Add(oid);
                            }
                        }
                    }
                    TimelineControlViewModel.TemporalItems.UpdateFilteredByRange(objectIdList, layerRange);
                }
            });
            TriggerTimelineControlRefresh();
        }

        /// <summary>
        /// Gets the range definitions from the specified map member.  Only layers/tables/raster layers
        /// have range definitions.
        /// </summary>
        /// <param name="mapMember"></param>
        /// <returns></returns>
        public CIMRangeDefinition[] GetRangeDefinitions(MapMember mapMember)
        {
            try
            {
                // Feature layers return the range definitions of their feature table, raster
                // layers their own, and standalone tables those of their table definition. Other
                // members, and any error, give null, which the caller's Length check treats as
                // having no range.
                if (mapMember is Layer layer)
                {
                    var lyrDefn = layer.GetDefinition();
                    if (lyrDefn is ICIMBasicFeatureLayer cIMBasicFeatureLayer)
                    {
                        return cIMBasicFeatureLayer.FeatureTable?.RangeDefinitions;
                    }
                    if (lyrDefn is CIMRasterLayer cimRasterLayer)
                    {
                        return cimRasterLayer.RangeDefinitions;
                    }
                }
                var standaloneTableDefn = (mapMember as StandaloneTable)?.GetDefinition();
                if (standaloneTableDefn != null)
                {
                    return standaloneTableDefn.RangeDefinitions;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        #endregion

        #region ITimelineMapPaneViewModel Members

        /// <summary>
        /// Explicit members that expose the base pane's state and Close to code holding only the
        /// interface.
        /// </summary>
        bool ITimelineMapPaneViewModel.IsClosed => IsClosed;
        void ITimelineMapPaneViewModel.Close() => Close();
        uint ITimelineMapPaneViewModel.InstanceID => (uint)InstanceID;

        #endregion
    }
}
