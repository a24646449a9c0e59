/*
 * Holds the view-level state behind one map view: navigation modes, time display, layer ranges,
 * slider settings and a close-banner overlay, plus fields for profiles, simulations, steepest
 * paths and a magnifier. The constructor subscribes to application events and Uninitialize undoes
 * them, so the two must stay paired. SetDefinition loads a saved view definition: it projects the
 * time display first, then sets ranges and slider settings, and defers restoring a profile box to
 * the UI thread. Changes to the banner's item collection go through AddOrRemoveCloseControl, which
 * adds the overlay while items exist and removes it once they are gone.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider;
using ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using DD = ArcGIS.Core.Data.DDL;
using MapView = ArcGIS.Desktop.Mapping.MapView;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using WKSPointZ = ArcGIS.Desktop.Internal.DesktopService.WKSPointZ;
namespace ArcGIS.Desktop.Internal.Mapping
{
	public partial class MapViewControls : INotifyPropertyChanged
	{
		/// <summary>
		/// Each event subscribed here has a matching Unsubscribe in Uninitialize, so adding a
		/// subscription here also needs a matching removal there.
		/// </summary>
		public MapViewControls(MapViewInternal mapView)
		{
			_mapView = mapView;

            if (_mapView is PresentationSubView)
            {
                // Field initializers run before this body, so presentation subviews replace the
                // 2000-delay invoker from the field declaration with a 200-delay one.
                _invokerSimNearestCachedPosition = new DelayedInvoker(200);
            }

            ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
			PauseDrawingChangedEvent.Subscribe(OnPauseDrawingChanged, false);
			ProjectClosingEvent.Subscribe(OnProjectClosing, false);

            SimulationDefaultNumberOfCacheSlicesChangedEvent.Subscribe(OnSimulationDefaultNumberOfCacheSlicesChanged, false);
            MapViewCameraChangedEvent.Subscribe(OnMapViewCameraChanged, false);

            // In test mode _closeControlVM stays null; AddCloseItem and RemoveCloseItem return
            // early in test mode and Uninitialize null-checks it, so none of them dereference the
            // null.
            if (!FrameworkApplication.TestMode)
            {
                _closeControlVM = new CloseControlVM();

                // Every add or remove in the banner's items re-evaluates whether the banner
                // overlay should be attached.
                _closeControlVM.Items.CollectionChanged += CloseControlItems_CollectionChanged;
            }
        }

    #region Member Variables
        private bool _screenPlanePan;
        private MapViewInternal _mapView;
        private CIMMapTimeDisplay _timeDisplay;
        private IViewer _viewer;
        private List<FieldRangeInfo> _fieldRangeInfos = new List<FieldRangeInfo>();
        private bool _firstPersonMode;
        private CIMSliderSettings _rangeSliderSettings;
        private CIMSliderSettings _timeSliderSettings;
        private CIMFloorFilterSettings _floorFilterSettings;


        private bool _cameraEffectWasActive;
        private bool _profileSelected;

        private CIMSliceBoxEADefinition _profileBox;
        private MapPositionAlongPath _profilePositionAlongPath;
        private Polyline _profileViewPath;
        private bool _profileCreated;
        private bool _profileCreating;
        private double _profilePosition;
        private bool _profileMoveRotate;
        private bool _profileScale;
        private bool _profileMoving;
        private string _profileResetTool;
        private CloseControlVM _closeControlVM;
        private CloseControl _closeBannerControl;
        private CloseControlItem _profileCloseItem;
        private CameraInfo _preProfileCamera;
        private bool _prePanScreenPlane;
        private bool _profileShowingProperties;
        private MapViewOverlayControl _propOverlayControl;
        private bool _profileParamControlUpdate;
        private ProfileGraphHelper _profileGraphHlpr;

        private MapViewOverlayControl _magnifierOverlay;
        private bool _keepMagCtrlHidden;

        private bool _simPlaying;
        internal Layer _activeSimulationLayer;
        private bool _blockSimPlayPositionUpdates;
        private float[] _savedFrames = null;
        private int _simConfigUpdatesInProgress;
        /// <summary>
        /// -1 marks first-person scrolling as off; the FirstPersonMode setter writes -1 back when
        /// first-person mode is switched off.
        /// </summary>
        private double _firstPersonScrollSpeed = -1;
        private float _resetSimPosition;
        private bool _resetSimCachedPosition; //True when resetting to a previously cached position, false otherwise
        public bool ActiveSimLayerHasTime = false;

        private bool _hasFloodSimulation;

        private Polygon _simAreaPolygon = null;
        private Layer _editingSimAreaForLayer = null;
        private bool _simAreaDirectUpdate = false;
        private bool _simAreaResizing;

        private bool _simAreaResized = false;
        private double _simAreaHeading;
        private double _simAreaHeight;
        private double _simAreaWidth;
        private WKSPointZ? _simAreaCenter = null;
        private MapViewOverlayControl _simAreaToolbarControl = null;
        private bool _simCacheOutOfSync;
        private bool SimExporting;
        private ProgressorWindowVM _progDlg;
        private bool _canEnterTime;
        private bool _simGoToNeedsReset = false;
        private float _simGoToTime;

        private bool _simRainOverride;
        private bool _updatingSimWeather;
        private bool _missedSimWeatherUpdate;
        private bool _originalWeatherEffectSet;
        private CIMWeatherEffect _originalWeatherEffect;
        private CIMRainyWeatherEffect _currentWeatherEffect;


        private ObservableCollection<NameValuePair> _frameRates;
        private CIMLineGraphic _steepestPathLineGraphic;
        private CIMPointGraphic _steepestPathPointGraphic;
        private CIMSymbolReference _steepestPathOtherLineSymbol;
        private CIMSymbolReference _steepestPathOtherPointSymbol;
        private int _activeFrameRate = 10;

        /// <summary>
        /// -1 means no graphic ID has been assigned yet; the same convention is used for the point
        /// graphic, _latestSteepestPathIndex and _moveHandleId.
        /// </summary>
        private int _steepestPathLineGraphicID = -1;
        private int _steepestPathPointGraphicID = -1;
        private List<int> _steepestPathOtherLineGraphicIDs = new List<int>();
        private List<int> _steepestPathOtherPointGraphicIDs = new List<int>();
        public List<Polyline> SteepestPathList = new List<Polyline>();
        private int _latestSteepestPathIndex = -1;
        private Boolean GettingSteepestPath;
        private WKSPointZ _latestSteepestPathPt;
        private bool _resetSteepestPathGraphicIDsFirstWait = true;
        private bool _hasSteepestPathStart;
        private bool _keepAllSteepestPaths;

        public UIElement _moveHandleCtrl;
        private bool _moveHandleMoveRotate = true;
        private bool _moveHandleScale = true;
        private int _moveHandleId = -1;

        private MapViewingMode _simCacheMode = (MapViewingMode)(-1);

        private DelayedInvoker _invokerResetSteepestPathGraphicIDs = new DelayedInvoker(1000 * 5);
        private DelayedInvoker _invokerUpdateProfilePositionAlongPath = new DelayedInvoker(50);
        private SceneDrawingMode _preProfileSceneDrawingMode = (SceneDrawingMode)(-1);
        private Dictionary<string, bool> _preProfileNavBelowGround = new Dictionary<string, bool>();
        private DelayedInvoker _invokerProfileFullExtent = new DelayedInvoker(200);
        private double _xPropPositionRatio = 0.5;
        private double _yPropPositionRatio = 1.0;
        private double _magnifierHeight = 210.0;
        private double _magnifierWidth = 210.0;
        private double _magnifierXRatio = 0.5;
        private double _magnifierYRatio = 0.49;
        private double _magnifierXPosition = -1;
        private double _magnifierYPosition = -1;

        private DelayedInvoker _invokerMagnifierSizeChanged = new DelayedInvoker(500);
        private bool _validMagnifierLocation = true;
        private DelayedInvoker _invokerMagnifierPositionChanged = new DelayedInvoker(400);
        private TimeSpan _simPlayDuration = TimeSpan.Zero;
        public bool CanSetSimPlayPosition { get; set; } = true;

        private TimeSpan _simPlayPosition = TimeSpan.Zero;
        private TimeSpan _simStepSize = TimeSpan.Zero;
        private DelayedInvoker _invokerBlockSimPlayPositionUpdates = new DelayedInvoker(1000);
        private float _delayedSimPosition = -1;
        private DelayedInvoker _invokerSimNearestCachedPosition = new DelayedInvoker(2000);
        private bool _resetSimLast = true;
        private bool _resetSimIncludeStart = true; //Only used when only going to the start position
        private bool _resetSimIncludeEnd = true; //Only used when only going to the end position
        private double _simMaxAllowedDistance = 14336.0;
        private DelayedInvoker _invokerAdjustSimAreaPolygon = new DelayedInvoker(200);

        private double _xSimCtrlPositionRatio = 0.5;
        private double _ySimCtrlPositionRatio = 0.99;

        #endregion

        #region Properties

        /// <summary>
        /// Starts at -1; SetDefinition restores a profile box from the definition only while
        /// ProfileId is below zero.
        /// </summary>
        private int _profileId = -1;

        #endregion

    #region Events

        void CloseControlItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AddOrRemoveCloseControl();
        }

        /// <summary>
        /// Runs on the UI thread and is idempotent. It creates the banner once, scans the view's
        /// overlay elements by reference to see whether the banner is attached, then adds it when
        /// there are items and it is absent, or removes it when there are none and it is present.
        /// Repeated calls never attach the banner twice.
        /// </summary>
        protected void AddOrRemoveCloseControl()
        {
            if (FrameworkApplication.TestMode)
                return;

            Utilities.StartOnUIThread(() =>
            {
                // The control is created once and reused; Uninitialize sets it to null, so a later
                // call builds a fresh control bound to the same view model.
                if (_closeBannerControl == null)
                {
                    // Create control and set DataContext.
                    _closeBannerControl = new CloseControl();
                    _closeBannerControl.DataContext = _closeControlVM;
                }

                CloseControlVM vm = _closeBannerControl.DataContext as CloseControlVM;
                if (vm != null)
                {
                    bool exists = false;

                    var elements = _mapView.GetOverlayElements(false); // Gets all UIElements, including embedded
                    if (elements != null)
                    {
                        // The scan uses reference equality against the single banner instance;
                        // Reset puts the enumerator before the first element so MoveNext starts at
                        // the beginning.
                        IEnumerator enumElem = elements.GetEnumerator();
                        enumElem.Reset();

                        while (enumElem.MoveNext())
                        {
                            if (enumElem.Current == _closeBannerControl)
                            {
                                exists = true;
                                break;  // Already associated with the mapview
                            }
                        }

                    }

                    // For example, adding the first item gives Count 1 with the banner absent, so
                    // it is attached. Removing the last item gives Count 0 with the banner
                    // present, so it is detached.
                    if (vm.Items.Count > 0)
                    {
                        if (!exists)
                            _mapView.AddOverlayControl(_closeBannerControl, false);  // Adds as an overlay, but doesn't show.
                    }
                    else if (exists)
                    {
                        _mapView.RemoveOverlayControl(_closeBannerControl);
                    }
                }
            }, DispatcherPriority.Normal, true);
        }

        /// <summary>
        /// Null in test mode, because the constructor creates the view model only outside test
        /// mode.
        /// </summary>
        internal CloseControlVM CloseBannerViewModel
        {
            get
            {
                return _closeControlVM;
            }
        }

        /// <summary>
        /// When AddItem reports false, the banner's presence is re-checked here directly. Otherwise
        /// no direct refresh is made, and item changes reach the banner through
        /// CloseControlItems_CollectionChanged.
        /// </summary>
        internal void AddCloseItem(CloseControlItem closeItem)
        {
            if (FrameworkApplication.TestMode)
                return;

            if (!_closeControlVM.AddItem(closeItem))
                AddOrRemoveCloseControl();
        }

        /// <summary>
        /// No explicit refresh is made here; if the removal changes Items, the CollectionChanged
        /// handler detaches the banner once the collection is empty.
        /// </summary>
        internal void RemoveCloseItem(CloseControlItem closeItem)
        {
            if (FrameworkApplication.TestMode)
                return;

            _closeControlVM.RemoveItem(closeItem, true);
        }

    #endregion

    #region Methods

        /// <summary>
        /// The definition's time display object is kept by reference, not copied, so later time
        /// setters change that same object. Projection to the map's time reference happens before
        /// offsets are adjusted. Slider settings go through their properties rather than their
        /// fields, so any setter logic runs.
        /// </summary>
        public void SetDefinition(CIMMapView cimMapView)
        {
            _timeDisplay = cimMapView.TimeDisplay;
            SyncTimeDisplayRefs();
            AdjustTimeDisplayOffsets();

            InitializeRanges(cimMapView.LayerRanges);

            this.TimeSliderSettings = cimMapView.TimeSliderSettings;
            this.RangeSliderSettings = cimMapView.RangeSliderSettings;
            this.FloorFilterSettings = cimMapView.FloorFilterSettings;

            // The profile box is restored only when no profile exists yet and the definition
            // carries exploratory analyses. It is queued on the UI thread rather than run inline.
            if (this.ProfileId < 0 && cimMapView.ExploratoryAnalysis?.Length > 0)
            {
                Utilities.StartOnUIThread(() =>
                    {
                        SetProfileBox(cimMapView.ExploratoryAnalysis);
                    }, DispatcherPriority.Normal, true);
            }
        }

		/// <summary>
		/// The navigation-mode setters return early while _viewer is null, so ScreenPlanePan,
		/// FirstPersonMode and FirstPersonScrollSpeed take effect only after this call.
		/// </summary>
		public void SetViewer(IViewer viewer)
		{
			_viewer = viewer;

			if (_mapView is PresentationSubView)
            {
                UpdateActiveSimulationLayer();
            }
        }

        /// <summary>
        /// Tears down everything the constructor and setters attached: events, slider-settings
        /// handlers and banner items. It then removes every overlay element from the view,
        /// including embedded ones and not only the banner. It finishes with OnClosing(false).
        /// ProfileGraphHlpr is dereferenced without a null check at the start.
        /// </summary>
        public void Uninitialize()
        {
            this.ProfileGraphHlpr.ProfilePathPts.Clear();
            ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
            PauseDrawingChangedEvent.Unsubscribe(OnPauseDrawingChanged);
            ProjectClosingEvent.Unsubscribe(OnProjectClosing);
            SimulationDefaultNumberOfCacheSlicesChangedEvent.Unsubscribe(OnSimulationDefaultNumberOfCacheSlicesChanged);
            MapViewCameraChangedEvent.Unsubscribe(OnMapViewCameraChanged);

            if (_timeSliderSettings != null)
            {
                _timeSliderSettings.PropertyChanged -= SliderSettings_PropertyChanged;
            }

            if (_rangeSliderSettings != null)
            {
                _rangeSliderSettings.PropertyChanged -= SliderSettings_PropertyChanged;
            }

            if (_floorFilterSettings != null)
            {
                _floorFilterSettings.PropertyChanged -= SliderSettings_PropertyChanged;
            }
            if (_closeControlVM != null)
                _closeControlVM.ClearItems(false);
            // Dropping the reference makes any later AddOrRemoveCloseControl build a new control
            // instead of reusing one that has already been removed.
            _closeBannerControl = null;
            var elements = _mapView.GetOverlayElements(false); // Gets all UIElements, including embedded
            if (elements != null)
            {
                foreach (UIElement elem in elements)
                {
                    if (elem != null)
                        _mapView.RemoveOverlayControl(elem);
                }
            }

            // Passing false means other views of the same map block cache clearing only while they
            // are not themselves closing.
            OnClosing(false);
        }

        /// <summary>
        /// Clears ephemeral-file caches of simulation layers only when no other simulation-capable
        /// map view shows the same map. For example, with two views on one map and projectClosing
        /// false, the other view is not closing, so allowCacheClear becomes false and the caches
        /// are kept. When projectClosing is true, any other view of the same map blocks clearing,
        /// even one that is closing.
        /// </summary>
        private void OnClosing(bool projectClosing)
        {
            if (HasFloodSimulation && _mapView.SupportsSimulation && _mapView.Map != null)
            {
                bool allowCacheClear = true;
                foreach (var p in FrameworkApplication.Panes)
                {
                    var viewPane = p as ViewerPaneViewModel;
                    if (viewPane != null)
                    {
                        var views = viewPane.GetViews(typeof(MapViewInternal));
                        if (views != null && views.Length > 0)
                        {
                            foreach (var v in views)
                            {
                                if (v.SupportsSimulation)
                                {
                                    var mapView = v as MapViewInternal;
                                    if (mapView != _mapView)
                                    {
                                        if (mapView?.Map == _mapView.Map && (!v.IsClosing || projectClosing))
                                        {
                                            allowCacheClear = false;
                                            // This break leaves only the inner loop over views;
                                            // the outer loop over panes continues, but
                                            // allowCacheClear cannot become true again.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (allowCacheClear)
                {
                    // The flattened list includes layers nested in groups; only simulation layers
                    // whose cache type is EphemeralFiles are cleared.
                    foreach (var layer in _mapView.Map.GetLayersAsFlattenedList().Where(l => l is SimulationLayer && l.DisplayCacheType == DisplayCacheType.EphemeralFiles))
                    {
                        ClearSimulationCache(((Internal.Mapping.IInternalMapMember)layer).ID, false);
                    }
                }
            }
        }

        /// <summary>
        /// Sets or returns whether pan in screen plane is active.
        /// </summary>
        public bool ScreenPlanePan
        {
            get
            {
                return _screenPlanePan;
            }
            // Ignored when no viewer is set. Turning this on turns FirstPersonMode off, and
            // turning it off leaves FirstPersonMode alone. Because each setter switches the other
            // off only when set to true, the two setters never recurse into each other.
            set
            {
                if (_viewer == null)
                    return;

                if (value)
                    FirstPersonMode = false;

                // The value is stored, notified and published even when it equals the current
                // value.
                _screenPlanePan = value;
                (_viewer as IMapViewer).SetScreenPlanePan(value);

                NotifyPropertyChanged("ScreenPlanePan");

                ScreenPlanePanChangedEvent.Publish(new MapViewEventArgs(_mapView.ToMapView()));
            }
        }

        /// <summary>
        /// Sets/gets whether the view's navigation mode is first person.
        /// </summary>
        public bool FirstPersonMode
        {
            get
            {
                return _firstPersonMode;
            }
            // Ignored without a viewer. Turning this on forces ScreenPlanePan off, and the scroll
            // speed is derived from the saved navigation speed.
            set
            {
                if (_viewer == null)
                    return;

                if (value)
                    ScreenPlanePan = false;

                _firstPersonMode = value;
                // The cast to double happens before the division, so a saved speed of 12 gives 2.4
                // rather than the integer result 2; switching the mode off writes -1.
                this.FirstPersonScrollSpeed = value ? (double)Settings.Default.FirstPersonNavSpeed / 5 : -1;

                // reactivate the explore tool to enter/exit FP mode
                if (!_mapView.IsEmbedded && _mapView.IsNavToolActive)
                {
                    // The explore navigation is reactivated only when the current tool is the
                    // explore tool or no tool at all; embedded views and views without an active
                    // navigation tool are skipped.
                    string toolID = FrameworkApplication.CurrentTool;
                    var exploreNav = _mapView.Navigation as ViewerNavigation;
                    if (exploreNav != null)
                    {
                        if (toolID == null || toolID == ExploreTool.ToolId)
                            exploreNav.Activate();
                    }
                }

                NotifyPropertyChanged("FirstPersonMode");
            }
        }

        public double FirstPersonScrollSpeed
        {
            get
            {
                return _firstPersonScrollSpeed;
            }
            // Without a viewer the call is ignored and the stored speed keeps its old value.
            set
            {
                if (_viewer == null)
                    return;

                _firstPersonScrollSpeed = value;
                (_viewer as IMapViewer).SetConstantScrollSpeed(value);

                NotifyPropertyChanged("FirstPersonScrollSpeed");
            }
        }

        /// <summary>
        /// Unlike the other time getters, this getter creates a time display on first read.
        /// Afterwards TimeValue, CurrentTimeExtent and FullTimeExtent no longer return null because
        /// of a missing display.
        /// </summary>
        public CIMMapTimeDisplay TimeDisplay
        {
            get
            {
                if (_timeDisplay == null)
                    _timeDisplay = new CIMMapTimeDisplay();

                return _timeDisplay;
            }
        }

        public TimeValue TimeValue
        {
            get
            {
                if (_timeDisplay == null)
                    return null;

                return _timeDisplay.TimeValue;
            }
            // The assigned value is re-projected with TimeValue taking priority, so the stored
            // value can differ from the one assigned when a time reference is found.
            set
            {
               if (_timeDisplay == null)
                    _timeDisplay = new CIMMapTimeDisplay();

                _timeDisplay.TimeValue = value;
                SyncTimeDisplayRefs();

                _mapView.UpdateZoomReadout();
            }
        }

        public esriTimeRelation TimeRelation
        {
            get
            {
                if (_timeDisplay == null)
                    return esriTimeRelation.esriTimeRelationOverlaps;

                return _timeDisplay.TimeRelation;
            }
            // A newly created display always receives the value. An existing display with the same
            // relation returns early, skipping the zoom readout update.
            set
            {
                if (_timeDisplay == null)
                    _timeDisplay = new CIMMapTimeDisplay();

                else if (_timeDisplay.TimeRelation == value)
                    return;

                _timeDisplay.TimeRelation = value;

                _mapView.UpdateZoomReadout();
            }
        }

        public TimeExtent CurrentTimeExtent
        {
            get
            {
                if (_timeDisplay == null)
                    return null;

                return _timeDisplay.CurrentTimeExtent;
            }
            // Projection runs with CurrentTimeExtent taking priority. When the map has no time
            // reference, the extent's own reference wins over the one on TimeValue.
            set
            {
                if (_timeDisplay == null)
                    _timeDisplay = new CIMMapTimeDisplay();

                _timeDisplay.CurrentTimeExtent = value;
                SyncTimeDisplayRefs(false);
            }
        }

        public TimeExtent FullTimeExtent
        {
            get
            {
                if (_timeDisplay == null)
                    return null;

                return _timeDisplay.FullTimeExtent;
            }
            // Stored as given: no projection to the map's time reference and no zoom readout
            // update.
            set
            {
                if (_timeDisplay == null)
                    _timeDisplay = new CIMMapTimeDisplay();

                _timeDisplay.FullTimeExtent = value;
            }
        }

        public bool TimePlaying
        {
            get
            {
                // Returns false when the pane is not a ViewerPaneViewModel or has no time slider
                // view model.
                var pane = _mapView.ViewerPane as ViewerPaneViewModel;
                if (pane?.TimeSliderVM == null)
                    return false;

                return pane.TimeSliderVM.Playing;
            }
        }

        public void SetTimeSliderEnabled(bool enable)
        {
            var pane = _mapView.ViewerPane as ViewerPaneViewModel;
            if (pane?.TimeSliderVM == null)
                return;

            pane.TimeSliderVM.SliderEnabled = enable;
        }

        /// <summary>
        /// Does nothing unless there is a slider view model and at least one end of the extent is
        /// specified. Only the specified ends are copied, then the full-extent command runs. For
        /// example, with only a start time specified, ExtentStartDateTime changes and the end keeps
        /// its previous value.
        /// </summary>
        public void SetTimeSliderVisibleExtent(TimeExtent timeExtent)
        {
            var pane = _mapView.ViewerPane as ViewerPaneViewModel;
            if (pane?.TimeSliderVM == null || timeExtent == null || (!timeExtent.StartTimeSpecified && !timeExtent.EndTimeSpecified))
                return;

            if (timeExtent.StartTimeSpecified)
            {
                pane.TimeSliderVM.ExtentStartDateTime = timeExtent.StartTime;
            }

            if (timeExtent.EndTimeSpecified)
            {
                pane.TimeSliderVM.ExtentEndDateTime = timeExtent.EndTime;
            }

            pane.TimeSliderVM.SliderFullExtentCmd.Execute(null);
        }

        /// <summary>
        /// Picks a time reference in this order: the map's, then the one on the prioritized member,
        /// then the one on the other member. For example, with prioritizeTimeValue false, no map
        /// reference, extent reference A and value reference B, both values are projected to A.
        /// </summary>
        private void SyncTimeDisplayRefs(bool prioritizeTimeValue = true)
        {
            if (_timeDisplay == null)
                return;

            // Updates both the TimeValue and CurrentTimeExtent to use the map's time reference
            var timeReference = _mapView.Map?.TimeReference;
            if (timeReference == null)
                timeReference = prioritizeTimeValue ? _timeDisplay.TimeValue?.TimeReference : _timeDisplay.CurrentTimeExtent?.TimeReference;
            if (timeReference == null)
                timeReference = prioritizeTimeValue ? _timeDisplay.CurrentTimeExtent?.TimeReference : _timeDisplay.TimeValue?.TimeReference;
            if (timeReference == null)
                return; // Can happen if nothing set for the CurrentTimeExtent or TimeValue
            _timeDisplay.TimeValue = TimeZoneProjectionHelper.ProjectTimeValueToTimeReference(_timeDisplay.TimeValue, timeReference);
            // The as cast yields null if the helper returns something other than a TimeExtent.
            _timeDisplay.CurrentTimeExtent = TimeZoneProjectionHelper.ProjectTimeValueToTimeReference(_timeDisplay.CurrentTimeExtent, timeReference) as TimeExtent;
        }

        /// <summary>
        /// Gets the map view ranges.
        /// </summary>
        /// <remarks>Ranges are defined based on the layer URI. Range areas are either turned on or off and are sorted into two groups: All Ranges (on and
        /// off) and Active Ranges (only those turned on)</remarks>
        public CIMLayerRange[] Ranges
        {
            // Returns null rather than an empty array when there are no range infos; otherwise one
            // range per info, in list order, including inactive ones.
            get
            {
                if (this.FieldRangeInfos == null || this.FieldRangeInfos.Count == 0)
                    return null;

                var ranges = this.FieldRangeInfos.Select(tempFieldInfo => tempFieldInfo.LayerRange).ToArray();

                return ranges;
            }
        }

        internal CIMLayerRange[] AppliedRanges
        {
            get
            {
                // With no settings, or IgnoreInactiveValues false or null, all ranges apply; only
                // an explicit true switches to ActiveRanges.
                if (RangeSliderSettings?.IgnoreInactiveValues != true)
                    return Ranges;

                return ActiveRanges;
            }
        }

        /// <summary>
        /// Gets the map view active ranges. Ranges not turned on are returned without a current range.
        /// </summary>
        /// 
        /// <remarks>Ranges are defined based on the layer URI. Range areas are either turned on or off and are sorted into two groups: All Ranges (on and
        /// off) and Active Ranges (only those turned on)</remarks>
        public CIMLayerRange[] ActiveRanges
        {
            // Active ranges come first in their original order, followed by a placeholder for each
            // inactive range. The count therefore matches FieldRangeInfos, but the order can
            // differ. For example, infos [A inactive, B active] give [B's range, A placeholder].
            get
            {
                if (this.FieldRangeInfos == null || this.FieldRangeInfos.Count == 0)
                    return null;

                var ranges = this.FieldRangeInfos.Where(i => i.IsActiveRange).Select(i => i.LayerRange).ToList();

                foreach (var rangeInfo in this.FieldRangeInfos.Where(i => !i.IsActiveRange).ToList())
                {
                    // A new object is built for each inactive range, so the stored LayerRange
                    // keeps its current range while the returned entry carries null.
                    CIMLayerRange layerRange = new CIMLayerRange();
                    layerRange.CurrentRange = null;
                    layerRange.LayerURI = rangeInfo.LayerURI;
                    layerRange.RangeName = rangeInfo.RangeName;

                    ranges.Add(layerRange);
                }

                return ranges.ToArray();
            }
        }

        #endregion
    }
}
