/*
 * Builds the state for a dockable pane that hosts interactive analysis tools over the active map
 * view, and picks the tool the pane starts on. The constructor reads the active view and, for 2D
 * views only, chooses between elevation profile and object detection from the elevation surfaces
 * and licensing. It checks whether the view is usable and builds the layer lists, existing items,
 * defaults and colors only for a usable view. It then loads global settings and subscribes to map,
 * layer, selection, unit, tool and elevation-surface events. The fields hold per-tool settings,
 * command slots, sorted id sets per analysis type, delayed invokers that batch bursts of events,
 * and overlay-control placement for the rest of the partial class.
 */
using CIM = ArcGIS.Core.CIM;
using Geom = ArcGIS.Core.Geometry;
using LinearDisplayUnit = ArcGIS.Desktop.Core.LinearDisplayUnit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using ArcGIS.Core.Licensing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Win32;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
    internal partial class InteractiveAnalysisDockPaneViewModel : DockPane
    {
        #region Constructor
        /// <summary>
        /// Initialize the interactive analysis dock pane
        /// </summary>
        internal InteractiveAnalysisDockPaneViewModel()
        {
            // Set before anything else and cleared only after every subscription, so any code that
            // reads this flag can tell the setup assignments below (Title, ToolName,
            // LatestToolType, ToolImage and the setup calls) apart from later changes.
            _initializing = true;

            // Can be null when no map view is active; each later use goes through a null check or
            // ?., and GetIsValidView is still called with the possibly null value.
            MapViewInternal mapView = MappingModule.ActiveMapViewInternal;
            // Stays false when there is no view or the view has no map; elevation source layers
            // are queried only once a map exists.
            bool mapHasSurface = false;
            if (mapView?.Map != null)
            { mapHasSurface = mapView.Map.ElevationSurfaceLayerContainer.HasElevationSourceLayers(); }
            // A missing view counts as not 3D, so Is3DView is true only for an existing view whose
            // Is2D is false.
            Is3DView = mapView != null ? !mapView.Is2D : false;
            // A starting tool is chosen only for 2D views; a 3D view or no view keeps the field
            // initializers, which already name Viewshed for the title, tool name and tool type.
            if (mapView != null && mapView.Is2D)
            {
                // Elevation profile wins whenever the map has elevation source layers, or when the
                // license is below Advanced and Image Analyst is not checked out. Examples:
                // Standard license, no extension, no surface gives elevation profile; Advanced
                // with no surface gives object detection; any license with a surface gives
                // elevation profile.
                if (mapHasSurface || (LicenseInformation.Level != LicenseLevels.Advanced && !LicenseInformation.IsCheckedOut(LicenseCodes.Image_Analyst)))
                {
                    // Title and ToolName get the same resource string, so the pane caption and the
                    // tool label start out matching.
                    Title = InteractiveAnalysisRes.ElevationProfile;
                    ToolName = InteractiveAnalysisRes.ElevationProfile;
                    LatestToolType = ExploratoryAnalysisType.ElevationProfile;
                    // The cast with as gives null instead of throwing when the resource key is
                    // missing or is not an ImageSource.
                    ToolImage = System.Windows.Application.Current.Resources["ElevationProfile16"] as System.Windows.Media.ImageSource;
                }
                else
                {
                    // Reached only for a 2D map with no elevation source layers, with either an
                    // Advanced license or Image Analyst checked out.
                    Title = InteractiveAnalysisRes.ObjectDetection;
                    ToolName = InteractiveAnalysisRes.ObjectDetection;
                    LatestToolType = ExploratoryAnalysisType.ObjectDetection;
                    ToolImage = System.Windows.Application.Current.Resources["ObjectDetection16"] as System.Windows.Media.ImageSource;
                    // Deep learning models are loaded at construction only on this branch, with
                    // null and false as arguments; the other branches do not call it here.
                    LoadDeepLearningModels(null, false);
                }
            }
            else
            {
                // 3D views and the no-view case set only the viewshed icon; title and tool type
                // come from the field initializers.
                ToolImage = System.Windows.Application.Current.Resources["ViewshedTool16"] as System.Windows.Media.ImageSource;
            }

            // Runs for every view, including null; its result in IsValidView gates the four setup
            // calls below.
            GetIsValidView(mapView);

            // For an invalid or missing view these steps are skipped, leaving the layer
            // collections empty and the settings at their field initial values.
            if (IsValidView)
            {
                // Order kept here: the layer list is filled before existing items are read with
                // true, and defaults and colors are applied last.
                UpdateLayerList();
                GetExistingItems(true);
                SetDefaults();
                SetColors();
            }

            // Runs whether or not the view is valid, and after the per-view setup above.
            LoadGlobalSettings();
            // Handlers are subscribed only after the initial state is built, so none of them can
            // run for this instance while the constructor is still filling lists.
            ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
            MapViewInitializedEvent.Subscribe(OnMapViewInitialized);
            LayersMovedEvent.Subscribe(OnLayersMoved);
            LayersAddedEvent.Subscribe(OnLayersAdded);
            LayersRemovedEvent.Subscribe(OnLayersRemoved);
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropChanged);
            MapSelectionChangedEvent.Subscribe(SelectionChanged);
            MapPropertyChangedEvent.Subscribe(OnMapPropertiesChanged);
            DefaultMapLinearUnitChangedEvent.Subscribe(OnDefaultUnitChanged);
            ActiveToolChangedEvent.Subscribe(OnToolChanged);
            ElevationSurfaceLayerCollectionChangedEvent.Subscribe(ElevationSurfaceLayers_CollectionChanged);
            // Cleared last, after all subscriptions, so the setup window covers the whole
            // constructor.
            _initializing = false;
        }
        #endregion Constructor

        #region Common Properties

        /// <summary>
        /// Creation budget of 14 points with fixed costs per type: 1 per line of sight, 3 per
        /// viewshed, 6 per threat dome. As a worked number, 14 covers four viewsheds (12) with 2
        /// left over, or two threat domes (12) with 2 left over.
        /// </summary>
        private const int _creationPointsMax = 14;
        private const int _pointsPerLineOfSight = 1;
        private const int _pointsPerThreatDome = 6;
        private const int _pointsPerViewshed = 3;

        /// <summary>
        /// Starts with the full budget of _creationPointsMax.
        /// </summary>
        private int _creationPointsRemaining = _creationPointsMax;

        /// <summary>
        /// Re-entrancy and source flags: each marks that a property, tool or state change is
        /// already under way or came from a given path, such as a selection, mouse click, camera,
        /// volume or layer.
        /// </summary>
        private bool _updatingProperty;
        private bool _changingToolFromSelection;
        private bool _initializing;
        private bool _toolChangedFromMouseClick;
        private bool _toolChangedFromMouseTwoClicks;
        private bool _toolChangedFromCamera;
        private bool _toolChangedFromVolume;
        private bool _toolChangedFromLayer;
        /// <summary>
        /// Mouse-down tracking: whether the press hit an item and where it happened, plus the tick
        /// count and position of the last mouse up.
        /// </summary>
        private bool _mouseDownHitEATItem;
        private POINT _mouseDownPt;
        private int _lastMouseUpTicks;
        private POINT _lastMouseUpPoint;

        /// <summary>
        /// Which tool is being used
        /// </summary>
        private string _toolName = InteractiveAnalysisRes.Viewshed;

        /// <summary>
        /// Image for tool type
        /// </summary>
        private System.Windows.Media.ImageSource _toolImage;

        /// <summary>
        /// Latest ToolType from overlay, or user selected command
        /// </summary>
        private ExploratoryAnalysisType _latestToolType = ExploratoryAnalysisType.Viewshed;

        /// <summary>
        /// Created in the signaled state, so a wait on it returns at once until something resets
        /// it.
        /// </summary>
        private ManualResetEvent m_drawingEvent = new ManualResetEvent(true);

        /// <summary>
        /// -1 is the initial value before any viewer id is recorded.
        /// </summary>
        private int _latestViewerID = -1;

        /// <summary>
        /// A list of all the layers added so far
        /// </summary>
        private List<Layer> _addedLayers = new List<Layer>();

        /// <summary>
        /// Whether we are working in a 3D view
        /// </summary>
        private bool _is3DView;

        /// <summary>
        /// False if we are working in a paginated view that is not supported by IA
        /// </summary>
        private bool _isValidView;

        /// <summary>
        /// Delays calling the update method for each surface since many events can fire in quick succession
        /// </summary>
        private DelayedInvoker _invokerRefreshurfaces = new DelayedInvoker(500);

        /// <summary>
        /// -1 is the initial value for both the path point being edited and the id being created.
        /// </summary>
        private int _editingPathPointIndex = -1;
        private int _creatingId = -1;
        /// <summary>
        /// Id lists used with the two invokers below, whose delays of 500 and 200 batch item-added
        /// and item-updated events.
        /// </summary>
        private List<int> _skipIdList = new List<int>();
        private List<int> _updatedIdList = new List<int>();
        private DelayedInvoker _invokerItemAdded = new DelayedInvoker(500);
        private DelayedInvoker _invokerItemUpdated = new DelayedInvoker(200);

        /// <summary>
        /// UI state flags for the pane: custom preset, title editing, tab, keyboard focus, slider
        /// dragging, item property display and in-progress animation or operation updates.
        /// </summary>
        private bool _isCustomPreset;
        private bool _isEditingTitle;
        private int _tabIndex;
        private bool _hasKeyboardFocus;
        private bool _draggingSlider;
        private bool _showItemProperties;
        private bool _animationUpdating;
        private bool _operationUpdating;

        /// <summary>
        /// Command slots start null and are not created in this constructor.
        /// </summary>
        private RelayCommand _savePresetCmd;
        private RelayCommand _saveNewPresetCmd;
        private RelayCommand _deletePresetCmd;
        private RelayCommand _exportPresetsCmd;
        private RelayCommand _importPresetsCmd;
        private RelayCommand _deleteItemCmd;
        private RelayCommand _deleteAllItemsCmd;
        private RelayCommand _deleteTargetCmd;
        private RelayCommand _prevCmd;
        private RelayCommand _nextCmd;
        private RelayCommand _previousTargetCmd;
        private RelayCommand _nextTargetCmd;
        private RelayCommand _allCmd;
        private ExploratoryAnalysisType _selectedAllType;

        /// <summary>
        /// Selection indices start at -1 before any item, target, target count or item menu is set.
        /// </summary>
        private int _selectedItemId = -1;
        private int _selectedTargetId = -1;
        private int _selectedTargetCount = -1;
        private int _itemMenuId = -1;

        /// <summary>
        /// Each angle and range keeps a number and its text; the initial strings match the numbers
        /// (0, 60, 45, 10, 600), so changing one initializer without its partner makes them
        /// disagree at startup.
        /// </summary>
        private double _azimuth;
        private string _azimuthText = "0";
        private double _pitch;
        private string _pitchText = "0";
        private double _offset;
        private CIM.esriUnits _offsetUnit;
        private CIM.esriUnits _verticalUnit;
        private string _horizontalAngleText = "60";
        private double _horizontalAngle = 60d;
        private string _verticalAngleText = "45";
        private double _verticalAngle = 45d;
        private string _minimumRangeText = "10";
        private double _minimumRange = 10d;
        private CIM.esriUnits _minimumRangeUnit;
        private string _maximumRangeText = "600";
        private double _maximumRange = 600d;
        private CIM.esriUnits _maximumRangeUnit;
        /// <summary>
        /// Unit-to-label maps, null until something assigns them.
        /// </summary>
        private Dictionary<CIM.esriUnits, string> _units;
        private Dictionary<CIM.esriUnits, string> _smallUnits;

        /// <summary>
        /// Creation-mode flags all start false, while the line option defaults to splitting by
        /// count with 3 points; segment length 100 is the other choice.
        /// </summary>
        private bool _useMouseClick;
        private bool _useMouseTwoClicks;
        private bool _useCamera;
        private bool _useLine;
        private bool _useVolume;
        private bool _useLayer;
        private bool _useLineNumberOption = true;
        private int _numberOfPointsFromLine = 3;
        private bool _useLineSegmentLengthOption;
        private double _lineSegmentLength = 100d;
        private CIM.esriUnits _lineSegmentLengthUnit;
        private ObservableCollection<string> _lineFacingOptions;
        private string _lineFacingOption = InteractiveAnalysisRes.FaceForward;

        /// <summary>
        /// For each geometry type the pane keeps a layer collection, the chosen layer and a flag
        /// for whether a feature of that type is present.
        /// </summary>
        private ObservableCollection<Layer> _lineLayers = new ObservableCollection<Layer>();
        private Layer _lineLayer;
        private bool _hasLineFeature;
        private ObservableCollection<Layer> _pointLayers = new ObservableCollection<Layer>();
        private Layer _pointLayer;
        private bool _hasPointFeature;
        private ObservableCollection<Layer> _polygonLayers = new ObservableCollection<Layer>();
        private Layer _polygonLayer;
        private bool _hasPolygonFeature;
        /// <summary>
        /// _hasClickPosition records whether _clickPosition holds a captured point.
        /// </summary>
        private ArcGIS.Core.Internal.CIM.Fields _fields;
        private WKSPointZ _clickPosition;
        private bool _hasClickPosition;

        /// <summary>
        /// Service handles and the feature id arrays start null until assigned.
        /// </summary>
        private ServiceContracts.IUtilService _utilService;
        private ServiceContracts.IInteractiveAnalysisService _interactiveAnalysisService;
        private bool _updatingCreationProperties;
        private long[] _lineFeatureIDs;
        private long[] _pointFeatureIDs;
        private long[] _polygonFeatureIDs;
        private SelectionSet _selection;
        private LinearDisplayUnit _mapLinearDisplayUnit;
        private bool _loadingGlobalSettings;
        private bool _notifyLimit;
        private bool _hasNotification;
        private CIM.esriUnits _defaultUnit;

        /// <summary>
        /// Both needs-update flags start true, so the first refresh pass treats the layer list and
        /// the selection as stale.
        /// </summary>
        private bool _layerListUpdateNeeded = true;
        private DelayedInvoker _invokerUpdateLayerList = new DelayedInvoker(500);
        private bool _selectionNeedsUpdated = true;
        /// <summary>
        /// Delayed invokers that batch defaults, colors, animation and creation-limit resets into
        /// one call after a burst of events.
        /// </summary>
        private DelayedInvoker _invokerSetDefaults = new DelayedInvoker(100);
        private DelayedInvoker _invokerSetColors = new DelayedInvoker(100);
        private DelayedInvoker _invokerUpdateAnimation = new DelayedInvoker(500);
        /// <summary>
        /// -1 is the initial value before a map unit code is read.
        /// </summary>
        private int _mapUnitCode = -1;
        private DelayedInvoker _invokerResetCreationLimit = new DelayedInvoker(200);

        #endregion Common Properties

        #region Viewshed Properties

        /// <summary>
        /// Colors for the viewshed tool
        /// </summary>
        private CIM.CIMColor _viewshedVisibleColor = IAColors.DefaultViewshedVisibleColor;
        /// <summary>
        /// All viewshed colors start from the IAColors defaults.
        /// </summary>
        private CIM.CIMColor _viewshedNotVisibleColor = IAColors.DefaultViewshedNotVisibleColor;
        private CIM.CIMColor _viewshedMultiCoverageColor = IAColors.DefaultViewshedMultiCoverageColor;
        private CIM.CIMColor _viewshedWireframeColor = IAColors.DefaultViewshedWireframeColor;

        /// <summary>
        /// Should viewshed editing overlay always show up
        /// </summary>
        private bool _showViewshedEditOverlay = IAConsts.ShowViewshedEditOverlay;

        /// <summary>
        /// The viewshed title
        /// </summary>
        private string _title = InteractiveAnalysisRes.Viewshed;

        /// <summary>
        /// A running list of all the viewshed ids for the view
        /// </summary>
        private SortedSet<int> _viewshedItemsList = new SortedSet<int>();

        /// <summary>
        /// Viewshed commands, together with the flag that marks an export in progress.
        /// </summary>
        private RelayCommand _createViewshedFromCameraCmd;
        private RelayCommand _createViewshedFromLineCmd;
        private RelayCommand _createViewshedFromLayerCmd;
        private bool _exportingViewsheds;
        private RelayCommand _exportViewshedsCmd;
        private RelayCommand _headingExpressionCmd;
        private RelayCommand _pitchExpressionCmd;
        private RelayCommand _horizontalAngleExpressionCmd;
        private RelayCommand _verticalAngleExpressionCmd;
        private RelayCommand _minimumRangeExpressionCmd;
        private RelayCommand _maximumRangeExpressionCmd;
        private RelayCommand _restoreGlobalDefaultsCmd;

        #endregion Viewshed Properties

        #region LineOfSight Properties

        /// <summary>
        /// A running list of all the line of sight ids for the view
        /// </summary>
        private SortedSet<int> _lineOfSightItemsList = new SortedSet<int>();

        /// <summary>
        /// Line-of-sight colors, line width and display toggles start from IAColors and IAConsts
        /// defaults.
        /// </summary>
        private CIM.CIMColor _lineOfSightVisibleColor = IAColors.DefaultLineOfSightVisibleColor;
        private CIM.CIMColor _lineOfSightNotVisibleColor = IAColors.DefaultLineOfSightNotVisibleColor;
        private CIM.CIMColor _lineOfSightOutOfRangeColor = IAColors.DefaultLineOfSightOutOfRangeColor;
        private CIM.CIMColor _lineOfSightWireframeColor = IAColors.DefaultLineOfSightWireframeColor;
        private double _lineOfSightLineWidth = IAConsts.DefaultLineOfSightLineWidth;
        private bool _lineOfSightMaxDistance = IAConsts.DefaultLineOfSightExtendLines;
        private bool _showLineOfSightEditOverlay = IAConsts.DefaultLineOfSightShowEditOverlay;
        private bool _showLineOfSightInViewDistance = IAConsts.DefaultLineOfSightShowIntersectionDistance;

        /// <summary>
        /// Target offset and the click-option collections and choices; the options start at the
        /// Click and Single resource strings.
        /// </summary>
        private double _targetOffset;
        private CIM.esriUnits _targetOffsetUnit;
        private ObservableCollection<string> _observerClickOptions;
        private string _observerClickOption = InteractiveAnalysisRes.Click;
        private ObservableCollection<string> _targetClickOptions;
        private string _targetClickOption = InteractiveAnalysisRes.Single;
        private RelayCommand _createTargetsFromLineCmd;
        private RelayCommand _createTargetsFromLayerCmd;
        private bool _exportingLinesOfSight;
        private RelayCommand _exportLinesOfSightCmd;

        #endregion LineOfSight Properties

        #region ThreatDome Properties

        /// <summary>
        /// A running list of all the threat dome ids for the view
        /// </summary>
        private SortedSet<int> _threatDomeItemsList = new SortedSet<int>();

        /// <summary>
        /// Threat dome colors and edit overlay toggle, initialized from IAColors and IAConsts.
        /// </summary>
        private CIM.CIMColor _threatDomeVisibleColor = IAColors.DefaultThreatDomeVisibleColor;
        private CIM.CIMColor _threatDomeNotVisibleColor = IAColors.DefaultThreatDomeNotVisibleColor;
        private CIM.CIMColor _threatDomeWireframeColor = IAColors.DefaultThreatDomeWireframeColor;
        private bool _showThreatDomeEditOverlay = IAConsts.ShowThreatDomeEditOverlay;

        /// <summary>
        /// Threat dome commands, together with the flag that marks an export in progress.
        /// </summary>
        private RelayCommand _createThreatDomeFromLayerCmd;
        private bool _exportingThreatDomes;
        private RelayCommand _exportThreatDomesCmd;

        #endregion ThreatDome Properties

        #region Slice Properties

        /// <summary>
        /// A running list of all the slice rectangle ids for the view
        /// </summary>
        private SortedSet<int> _sliceRectItemsList = new SortedSet<int>();

        /// <summary>
        /// A running list of all the slice box ids for the view
        /// </summary>
        private SortedSet<int> _sliceBoxItemsList = new SortedSet<int>();

        /// <summary>
        /// A running list of all the slice cylinder ids for the view
        /// </summary>
        private SortedSet<int> _sliceCylinderItemsList = new SortedSet<int>();

        /// <summary>
        /// A running list of all the slice sphere ids for the view
        /// </summary>
        private SortedSet<int> _sliceSphereItemsList = new SortedSet<int>();

        /// <summary>
        /// Slice colors come from the IAColors defaults.
        /// </summary>
        private CIM.CIMColor _sliceWireframeColor = IAColors.DefaultSliceWireframeColor;
        private CIM.CIMColor _sliceConstructionColor = IAColors.DefaultSliceConstructionColor;
        private CIM.CIMColor _sliceCutOutlineColor = IAColors.DefaultSliceCutOutlineColor;

        /// <summary>
        /// Slice creation settings: a horizontal rectangle is on for a single click only, the
        /// distance defaults to 30, the shape to Box and the cull direction to facing the camera.
        /// </summary>
        private ExploratoryAnalysisType _selectedSliceType;
        private ObservableCollection<string> _orientationOptions;
        private bool _useHorizontalRectForMouseClick = true;
        private bool _useHorizontalRectForMouseTwoClicks;
        private string _rectOrientationOption = InteractiveAnalysisRes.Horizontal;
        private double _sliceDistance = 30d;
        private CIM.esriUnits _sliceDistanceUnit;
        private ObservableCollection<string> _sliceShapes;
        private string _sliceShape = InteractiveAnalysisRes.Box;
        private ObservableCollection<string> _cullDirections2d;
        private ObservableCollection<string> _cullDirections3d;
        private string _cullDirectionString = InteractiveAnalysisRes.FaceTowardsCamera;
        private bool _showSliceEditOverlay = true;
        private bool _showCutFillEditOverlay = true;

        /// <summary>
        /// Slice dimensions, each with its own unit, start at 0.
        /// </summary>
        private double _width;
        private CIM.esriUnits _widthUnit;
        private double _height;
        private CIM.esriUnits _heightUnit;
        private double _depth;
        private CIM.esriUnits _depthUnit;
        private double _radius;
        private CIM.esriUnits _radiusUnit;

        /// <summary>
        /// Layer filter and sort state, with the last and current sort orders kept apart so a
        /// change between them can be seen.
        /// </summary>
        private string _searchText = string.Empty;
        private LayerFilterType _layerFilter;
        private SortingOrder _lastSortOrder;
        private SortingOrder _sortOrder;
        private List<SliceLayerInfo> _layerInfos = new List<SliceLayerInfo>();
        private bool _layerStateChanged;
        /// <summary>
        /// A delay of 10000, much longer than the other invokers, used with _layerStateChanged.
        /// </summary>
        private DelayedInvoker _invokerLayerStateChanged = new DelayedInvoker(10000);
        private List<ElevationSurfaceLayer> _mapSurfaceLayers;
        private List<SliceLayerInfo> _surfaces = new List<SliceLayerInfo>();
        /// <summary>
        /// Per-key include and exclude lists for slice layers and surfaces, held both as string ids
        /// and as int ids.
        /// </summary>
        private Dictionary<string, List<int>> _excludedSliceLayerIds = new Dictionary<string, List<int>>();
        private Dictionary<string, List<string>> _excludedSliceSurfaceIds = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> _includedSliceSurfaceIds = new Dictionary<string, List<string>>();
        private Dictionary<string, List<int>> _excludedSliceSurfaceId2s = new Dictionary<string, List<int>>();
        private Dictionary<string, List<int>> _includedSliceSurfaceId2s = new Dictionary<string, List<int>>();
        private bool _settingSiblingsExcluded;

        /// <summary>
        /// Slice manipulation starts with move and scale on and rotate off.
        /// </summary>
        private bool _sliceMove = true;
        private bool _sliceScale = true;
        private bool _sliceRotate;
        private RelayCommand _attachSlicePlaneToCameraCmd;
        private bool _keepSliceView;
        private RelayCommand _detatchSliceFromCameraCmd;
        private RelayCommand _createSliceFromLayerCmd;
        private bool _exportingSlices;
        private RelayCommand _exportSlicesCmd;
        /// <summary>
        /// Holds the time of the last active view change as an int.
        /// </summary>
        private int _activeViewChangeTime;

        #endregion Slice Properties

        #region CutFill Properties

        /// <summary>
        /// A running list of all the cut fill rectangle ids for the view
        /// </summary>
        private SortedSet<int> _cutFillRectItemsList = new SortedSet<int>();

        /// <summary>
        /// A running list of all the cut fill polygon ids for the view
        /// </summary>
        private SortedSet<int> _cutFillPolyItemsList = new SortedSet<int>();

        /// <summary>
        /// Cut-fill colors come from the IAColors defaults.
        /// </summary>
        private CIM.CIMColor _cutFillVisibleColor = IAColors.DefaultCutFillVisibleColor;
        private CIM.CIMColor _cutFillNotVisibleColor = IAColors.DefaultCutFillNotVisibleColor;
        private CIM.CIMColor _cutFillWireframeColor = IAColors.DefaultCutFillWireframeColor;
        private CIM.CIMColor _cutFillWireframeFillColor = IAColors.DefaultCutFillWireframeFillColor;

        private SliceLayerInfo _cutFillSurfaceInfo;
        private RelayCommand _createCutFillFromLayerCmd;
        private bool _exportingCutFill;
        private RelayCommand _exportCutFillCmd;
        private RelayCommand _exportCutFillRasterCmd;
        /// <summary>
        /// Nested results map: an int key to an inner map from an int key to
        /// CutAndFillCalculationResults.
        /// </summary>
        private Dictionary<int, Dictionary<int, CutAndFillCalculationResults>> _cutFillResults = new Dictionary<int, Dictionary<int, CutAndFillCalculationResults>>();

        #endregion CutFill Properties

        #region ElevationProfile Properties

        /// <summary>
        /// Profile chart colors and statistic toggles, all from IAColors and IAConsts defaults.
        /// </summary>
        private CIM.CIMColor _profileChartBackgroundColor = IAColors.DefaultProfileChartBackgroundColor;
        private CIM.CIMColor _profileChartLineColor = IAColors.DefaultProfileChartLineColor;
        private CIM.CIMColor _profileChartFillColor = IAColors.DefaultProfileChartFillColor;
        private CIM.CIMColor _profileChartHighlightColor = IAColors.DefaultProfileChartHighlightColor;
        private bool _profileChartShowMaxElevation = IAConsts.DefaultProfileChartShowMaxElevation;
        private bool _profileChartShowMinElevation = IAConsts.DefaultProfileChartShowMinElevation;
        private bool _profileChartShowAvgElevation = IAConsts.DefaultProfileChartShowAverageElevation;
        private bool _profileChartShowElevationChange = IAConsts.DefaultProfileChartShowElevationChange;
        private bool _profileChartShowMaxSlope = IAConsts.DefaultProfileChartShowMaxSlope;
        private bool _profileChartShowAvgSlope = IAConsts.DefaultProfileChartShowAverageSlope;
        private CIM.esriUnits _profileChartUnit;
        private RelayCommand _createElevationProfileFromLineCmd;
        private RelayCommand _exportElevationProfileCmd;
        private RelayCommand _exportElevationProfileToTableCmd;
        private RelayCommand _exportElevationProfileToCSVCmd;

        #endregion ElevationProfile Properties

        #region SteepestPath Properties

        /// <summary>
        /// Steepest path settings: max rise starts at 0 and the step offset at 5.
        /// </summary>
        private CIM.CIMColor _steepestPathLineColor = IAColors.DefaultSteepestPathLineColor;
        private CIM.CIMColor _steepestPathOtherLineColor = IAColors.DefaultSteepestPathOtherLineColor;
        private SliceLayerInfo _steepestPathSurfaceInfo;
        private double _steepestPathMaxRise;
        private double _steepestPathStepOffset = 5d;
        private CIM.esriUnits _steepestPathUnit;
        private RelayCommand _recreateSteepestPathFromLastPointCmd;
        private bool _steepestPathSettingsChanged;
        private RelayCommand _createSteepestPathFromLayerCmd;
        private bool _exportingSteepestPath;
        private RelayCommand _exportSteepestPathCmd;
        private bool _showSteepestPathProfile = true;
        private RelayCommand _steepestPathProfileCmd;

        #endregion SteepestPath Properties

        #region ObjectDetection Properties

        /// <summary>
        /// The feature layer list for detections; its reload goes through the invoker with a delay
        /// of 1000.
        /// </summary>
        private ObservableCollection<BasicFeatureLayer> _detectObjectFeatureLayers = new ObservableCollection<BasicFeatureLayer>();
        private DelayedInvoker _invokerLoadDeepLearningLayers = new DelayedInvoker(1000);
        private BasicFeatureLayer _detectObjectFeatureLayer;
        private string _detectObjectFeatureLayerName = InteractiveAnalysisRes.ObjectDetection;
        private string _detectObjectDescription;
        private string _detectObjectOrientation = InteractiveAnalysisRes.Horizontal;
        private ObservableCollection<string> _deepLearningModels = new ObservableCollection<string>();
        private string _deepLearningModel;
        private ObservableCollection<string> _deepLearningClasses = new ObservableCollection<string>();
        private string _deepLearningClass;
        /// <summary>
        /// Minimum confidence starts at 0.5 and maximum overlap at 0.
        /// </summary>
        private double _deepLearningMinConfLevel = 0.5;
        private double _deepLearningMaxOverlap;
        private bool _deepLearningResize;
        private bool _deepLearningUseGPU;
        private Dictionary<DeepLearningSymbology, string> _deepLearningSymbols;
        private DeepLearningSymbology _deepLearningSymbol = DeepLearningSymbology.Point;
        private bool _deepLearningShowHelp;

        /// <summary>
        /// Filter limits start as NaN rather than 0, so an unset limit can be told apart from an
        /// entered 0 with double.IsNaN.
        /// </summary>
        private double _filterMaxDistance = double.NaN;
        private CIM.esriUnits _filterMaxDistanceUnit;
        private double _filterMinWidth = double.NaN;
        private CIM.esriUnits _filterMinWidthUnit;
        private double _filterMaxWidth = double.NaN;
        private CIM.esriUnits _filterMaxWidthUnit;
        private double _filterMinHeight = double.NaN;
        private CIM.esriUnits _filterMinHeightUnit;
        private double _filterMaxHeight = double.NaN;
        private CIM.esriUnits _filterMaxHeightUnit;

        private bool _genericDeepLearningInstalled;
        private List<string> _browesedFiles = new List<string>();
        /// <summary>
        /// Keyed by string, each entry holds two strings and a string array.
        /// </summary>
        private Dictionary<string, (string, string, string[])> _emdInfos = new Dictionary<string, (string, string, string[])>();
        private bool _deepLearningLayersUpdateNeeded = true;
        private string _imagePath;
        private string _resultsFilePath;
        private string _comFilePath;
        private string _valFilePath;
        /// <summary>
        /// Python session state: the last model and GPU choice are kept beside the current ones so
        /// a change can be detected, and the close invoker waits 60000.
        /// </summary>
        private bool _pythonClosed;
        private bool _messageInProgress;
        private bool _runScriptUpdating;
        private bool _lastDeepLearningUseGPU;
        private string _lastDeepLearningModel;
        private string _pythonPath;
        private int _pythonCountdown;
        private DelayedInvoker _invokerClosePython = new DelayedInvoker(60000);
        private RelayCommand _downloadDLPKCmd;
        private RelayCommand _browseDLPKCmd;
        private RelayCommand _detectObjectFromCameraCmd;

        #endregion ObjectDetection Properties

        #region Overlay Properties

        /// <summary>
        /// Property editor overlay state; its position ratios start at x 0.5 and y 1.
        /// </summary>
        private InteractiveAnalysisItem _currentItemProperties;
        private ParamEditControl _propControl;
        private MapViewOverlayControl _propOverlayControl;
        private MapView _overlayMapView;
        private bool _updatingPropValues;
        private double _xPropPositionRatio = 0.5;
        private double _yPropPositionRatio = 1d;

        /// <summary>
        /// Display-values overlay state; its position ratios start at x 0 and y 0.5.
        /// </summary>
        private ParamEditControl _displayValuesControl;
        private MapViewOverlayControl _displayValuesOverlayControl;
        private double _xDisplayValuesPositionRatio;
        private double _yDisplayValuesPositionRatio = 0.5;
        private LinearDisplayUnit _elevationUnit;

        /// <summary>
        /// Move joystick overlay, starting at ratios x 0 and y 0.5, with a flag that lets its own
        /// property changes be ignored.
        /// </summary>
        private JoystickControl _moveControl;
        private MapViewOverlayControl _moveOverlayControl;
        private double _xMovePositionRatio;
        private double _yMovePositionRatio = 0.5;
        private bool _ignoreMoveControlPropertyChanged;

        #endregion Overlay Properties
    }
}
