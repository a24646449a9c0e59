/*
 * Wraps a map definition (a CIM map view) as a map view that can be embedded in WPF controls. The
 * constructor assigns a viewer ID, creates the controls and navigation, subscribes to
 * selection-setting and tool events, starts SetDefinition without awaiting it, and attaches grid
 * options that are shared per map URI. SetDefinition copies CIM properties into fields and
 * Controls while a counter marks a definition as in progress, then queues slider initialisation on
 * the UI thread; QueryDefinition writes the current state back into a CIM object. Static helpers
 * find a view by viewer ID and report its active time and range filters as flat tuples. Map, layer
 * and table event handlers recompute per-pane states on the UI thread, and the zoom properties
 * return a map scale in 2D or a camera height above ground in 3D, both resolved through the scales
 * manager.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.StateManagement;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Identify;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.DeviceLocation;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Point = System.Windows.Point;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using LinearDisplayUnit = ArcGIS.Desktop.Core.LinearDisplayUnit;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Class provides support for embedding Desktop Maps into WPF controls
  /// </summary>
  public partial class MapViewInternal : View, IMapViewerSync
  {
    #region Fields

    protected string _mapURI;
    protected Map _map;
    protected MapViewingMode _viewingMode;
    private CameraInfo _camera;
    /// <summary>
    /// Stays Empty until SetDefinition receives a non-empty camera or a scale is set through
    /// MapScale or SetMapScale.
    /// </summary>
    private Scale _mapScale = Scale.Empty;
    private int _querySessionID = -1;
    private System.Action _identifyCompleteCallback;
    private System.Action _measurementUpdatedCallback;
    protected InfoWindowManager _identyfyWindowManager;
    private bool _labelVisibility = true; // map labels visibility for a given map view
    private bool _lockLabels;
    private bool _isEmbedded;
    private bool _cameraRelativeToGround;
    private bool _enableNavigationBelowGround;
    private MapViewScalesManager _scalesManager;
    private ViewerIdentifyFeedback _IndentifyFeedback;
    private double _sceneFOV = 55.0; // default value per cim
    private GridOptions _gridOptions;
    protected SceneDrawingMode _sceneDrawingMode;
    private bool _showCrosshairs;
    private bool? _isOpenCamera;
    /// <summary>
    /// Guards _settingDefinitionCount, which backs IsSettingDefinition as a nesting counter rather
    /// than a flag.
    /// </summary>
    private object _settingDefinitionLock = new object();
    private int _settingDefinitionCount;
    private SubscriptionToken _onMapPropertyChangedToke;
    private bool _validatingLocation;
    private LinearDisplayUnit _elevationUnit;
    private bool _pauseDrawing;
    private Mapping.Ribbon.SelectionChip _selectionChip;
    private MapViewOverlayControl _selectionInProgressOverlay;
    private bool _isSelecting = false;
    private bool _isMultiLayerSelecting = false;
    private bool _isIdentifying = false;
    /// <summary>
    /// SetDefinition uses this to queue the time, range and floor-filter slider initialisation
    /// after the CIM values are applied.
    /// </summary>
    private DelayedInvoker _invokerSetDefinitionInits = new DelayedInvoker(200);
    private DelayedInvoker _invokerSelectionInProgress = new DelayedInvoker(1000);
    private Point _queryPoint;
    private List<Layer> _queryLayers;
    private double _xSelOverlayPositionRatio = 0.5;
    private double _ySelOverlayPositionRatio = 1.0;
    private bool _queryTopMost = true;
    private bool _querySelectFromAllLayers = true;
    private object _queryFeaturesLock = new object();
    private TaskCompletionSource<SelectionSetInternal> _taskCS;
    private InteractiveAnalysisDockPaneViewModel _interactiveAnalysisPaneVM;
    private bool _cameraChangeCompleted = true;
    private DelayedInvoker _invokerCheckCameraChangeCompleted = new DelayedInvoker(500);
    private bool _isSyncingSelection;
    private AnimatedOutlineTextControl _bookmarkNameOverlay;
    private object _displayedBookmark;
    private bool _enableTrackupOrientation;
    private MappingDeviceLocationNavigationMode _deviceLocationNavigationMode;
    private object _tocLock = new object();
    #endregion

    #region Construction
    /// <summary>
    /// A null map is allowed: the URI then comes from the CIM view's viewable path, and grid
    /// options stay null because InitializeGridOptions exits when there is no map.
    /// </summary>
    public MapViewInternal(int projectID,
                           Map map,
                           CIMMapView cimMapView,
                           bool isEmbedded = false)
    {
      // Embedded views get -1 and do not take a unique ID from the viewer service.
      _viewerID = isEmbedded ? -1 : _viewerService.NextUniqueViewerID;
      Controls = new MapViewControls(this);

      Navigation = new Desktop.Internal.Mapping.Controls.ViewerNavigation(this, null);

      // subscribe to selection setting changed notification
      SelectionSettingsChangedEvents.Subscribe(OnSelectionSettingsChanged, false);

      ActiveToolChangedEvent.Subscribe(OnToolChanged, false);

      _projectID = projectID;
      _map = map;
      _mapURI = _map != null ? _map.URI : cimMapView.ViewableObjectPath;
      _scalesManager = new MapViewScalesManager(this);
      _isEmbedded = isEmbedded;
      // The crosshair preference is read once, from a new navigation options view model, when the
      // view is constructed.
      _showCrosshairs = new NavigationOptionsViewModel().PopupShowCrosshairs;

      // The task from SetDefinition is not awaited here, so the slider initialisation it queues
      // can finish after the constructor has returned.
      Util.NonAwaitCall(() => SetDefinition(cimMapView));

      // Runs after SetDefinition is started; it depends only on _map and _mapURI, which are
      // assigned above.
      InitializeGridOptions();

    }

    #endregion

    #region Properties

    public override string DatasetName
    {
      get { return Map?.Name; }
    }

    #endregion

    #region IMapViewer Set/Query Definition

    /// <summary>
    /// Reads true while any SetDefinition pass or its queued slider initialisation is running. The
    /// setter increments on true and decrements on false under the lock, so overlapping passes
    /// balance: the outer pass makes it 1, the queued initialisation makes it 2, the outer pass
    /// ends at 1 and the initialisation ends at 0.
    /// </summary>
    public bool IsSettingDefinition
    {
      get { return _settingDefinitionCount > 0; }
      private set
      {
        lock (_settingDefinitionLock)
        {
          if (value)
            _settingDefinitionCount++;
          else
            _settingDefinitionCount--;
        }
      }
    }

    /// <summary>
    /// Updates instance from CIM.
    /// </summary>
    /// <param name="cimMapView"></param>
    public async Task SetDefinition(CIMMapView cimMapView)
    {
      // Public map view events are disconnected while fields change and are reconnected after
      // Controls.SetDefinition, or in the catch block if a step throws.
      IsSettingDefinition = true;

      try
      {
        ToMapView()?.ConnectToEvents(false);

        _viewingMode = cimMapView.ViewingMode;
        // A CIM view without a camera keeps whatever _camera already holds.
        if (cimMapView.Camera != null)
          _camera = new CameraInfo(cimMapView.Camera);

        // For a non-empty camera, the stored scale becomes the Scale that the scales manager
        // resolves for the camera's scale, and the zoom readout is refreshed.
        if (!_camera.IsEmpty)
        {
          _mapScale = _scalesManager.FindScale(_camera.Scale, false);
          UpdateZoomReadout();
        }
        else
        {
          // An empty camera clears the open-camera flag.
          _isOpenCamera = false; // Don't allow default map behavior - will set camera when map rendering commences. This sets the cim properties, it becomes the authority. 
        }

        _sceneDrawingMode = cimMapView.SceneDrawingMode;
        _pauseDrawing = cimMapView.PauseDrawing;
        PauseSymbolAnimation = cimMapView.PauseAnimatedSymbols;
        VisualEffect = cimMapView.VisualEffect;
        CameraEffect = cimMapView.CameraEffect;
        PostprocessingEffects = cimMapView.PostprocessingEffects;
        ColorVisionDeficiencyMode = cimMapView.ColorVisionDeficiencyMode;
        FieldOfView = cimMapView.FieldOfView;       
        // Applies the pause state just read from the CIM view to the view.
        SetPauseDrawing(_pauseDrawing);
       
        Controls.SetDefinition(cimMapView);
        ToMapView()?.ConnectToEvents(true);

        // The queued work runs on the UI thread and increments the counter itself, so
        // IsSettingDefinition stays true while the sliders initialise even after the outer pass
        // has finished. Each slider is initialised only when its view model exists and Controls
        // holds the matching settings. Exceptions from the initialisers are dropped, so the
        // decrement after the try block still runs.
        await _invokerSetDefinitionInits.InvokeTask(() => Utilities.StartOnUIThread(async () =>
        {
          IsSettingDefinition = true;
          try
          {
            var viewerPane = ViewerPane as ViewerPaneViewModel;
            if (viewerPane?.TimeSliderVM is not null && Controls.TimeSliderSettings is not null)
              await viewerPane.TimeSliderVM.Initialize(viewerPane);
            if (viewerPane?.RangeSliderVM is not null && Controls.RangeSliderSettings is not null)
              await viewerPane.RangeSliderVM.Initialize(viewerPane);
            if (viewerPane?.FloorFilterVM is not null && Controls.FloorFilterSettings is not null)
              await viewerPane.FloorFilterVM.Initialize(viewerPane);
          }
          catch (Exception) { }
          IsSettingDefinition = false;
        }));
      }
      catch (Exception)
      {
        // Reconnects events when any step above throws, so the view is not left disconnected.
        ToMapView()?.ConnectToEvents(true);
      }
      // This decrement is reached on both the success path and the exception path, balancing the
      // increment at the start.
      IsSettingDefinition = false;
    }

    /// <summary>
    /// Updates CIM from instance.
    /// </summary>
    /// <param name="cimMapView"></param>
    public void QueryDefinition(CIMMapView cimMapView)
    {
      // This is the inverse of SetDefinition: the camera is converted back with AsCIMViewCamera,
      // and the time display, layer ranges and slider and floor-filter settings come from
      // Controls.
      cimMapView.ViewableObjectPath = MapURI;
      cimMapView.ViewingMode = MapViewingMode;
      cimMapView.Camera = Camera.AsCIMViewCamera();
      cimMapView.TimeDisplay = Controls.TimeDisplay;
      cimMapView.LayerRanges = Controls.Ranges;
      cimMapView.RangeSliderSettings = Controls.RangeSliderSettings;
      cimMapView.TimeSliderSettings = Controls.TimeSliderSettings;
      cimMapView.FloorFilterSettings = Controls.FloorFilterSettings;
      cimMapView.SceneDrawingMode = SceneDrawingMode;
      cimMapView.FieldOfView = FieldOfView;
      cimMapView.PauseDrawing = PauseDrawing;
      cimMapView.PauseAnimatedSymbols = PauseSymbolAnimation;
      cimMapView.VisualEffect = VisualEffect;
      cimMapView.CameraEffect = CameraEffect;
      cimMapView.PostprocessingEffects = PostprocessingEffects;
      cimMapView.ColorVisionDeficiencyMode = ColorVisionDeficiencyMode;

      // Exploratory analysis
      if (Controls.ProfileId >= 0 && Controls.ProfileBox != null)
      {
        // Exploratory analysis is saved only when a profile ID is non-negative and a profile box
        // exists. Otherwise it is set to null, so an earlier value in the same CIM object is not
        // written out again.
        cimMapView.ExploratoryAnalysis = new[] { Controls.ProfileBox };
      }
      else
      {
        cimMapView.ExploratoryAnalysis = null;
      }
    }

    #endregion

    #region Controls

    /// <summary>
    /// Owner of definition information (xmin, xmax, sketch, plotters, magnify, ...)
    /// </summary>
    public MapViewControls Controls { get; set; }

    #endregion

    #region Grid

    public GridOptions GridOptions
    {
      get => _gridOptions;
    }

    /// <summary>
    /// Grid options are shared per map URI through the GridSettings singleton dictionary. The first
    /// view of a map creates and registers them, and later views with the same URI reuse that same
    /// instance. The method does nothing when there is no map or when options are already set.
    /// </summary>
    private void InitializeGridOptions()
    {
      if (_map is null || _gridOptions is not null)
        return;

      if (GridSettings.Instance.GridOptionsByMap.ContainsKey(_mapURI))
        _gridOptions = GridSettings.Instance.GridOptionsByMap[_mapURI];

      else
      {
        _gridOptions = new GridOptions(_map);
        GridSettings.Instance.GridOptionsByMap.Add(_mapURI, _gridOptions);
      }

    }

    #endregion

    #region OperationManager
    /// <summary>
    /// Operations done in this view are recorded in the map's operation manager. With no map this
    /// returns null.
    /// </summary>
    protected override OperationManager OperationManager
    {
      get
      {
        return Map?.OperationManager;
      }
    }
    #endregion

    #region MapView Search

    public static MapViewInternal FromMapView(MapView mapView)
    {
      return MappingModule.GetInternalMapView(mapView);
    }

    public static MapViewInternal Find(int viewerId)
    {
      return MappingModule.Current.FindMapViewInternal(viewerId);
    }

    #endregion

    #region TimeAware

    /// <summary>
    /// The thread is checked first, and the interop helper throws on the wrong thread. When the
    /// viewer is not found or has no time slider, the result is NaN start and end, a null
    /// reference, the overlaps relation and IsValid false.
    /// </summary>
    public static (double StartTime,
        double EndTime,
        string TimeReference,
        esriTimeRelation Relation,
        bool IsValid) GetActiveTimeFlags(int viewerId)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      TimeExtent timeExtent = null;
      esriTimeRelation timeRelation = esriTimeRelation.esriTimeRelationOverlaps;
      var view = Mapping.MapViewInternal.Find(viewerId);
      if (view?.ViewerPane is ViewerPaneViewModel viewer)
      {
        if (viewer.TimeSliderVM != null)
        {
          // >> Get actually used time values. These may not be the same as the ones from utility at this time
          timeExtent = viewer.GetActiveTime();
          // The slider's exclusion flags choose the relation. Both excluded gives Within, only the
          // start excluded gives AfterStartOverlapsEnd, only the end excluded gives
          // OverlapsStartWithinEnd, and neither excluded gives Overlaps.
          timeRelation = (viewer.TimeSliderVM.ExcludeStartTime && viewer.TimeSliderVM.ExcludeEndTime) ? esriTimeRelation.esriTimeRelationWithin :
                        viewer.TimeSliderVM.ExcludeStartTime ? esriTimeRelation.esriTimeRelationAfterStartOverlapsEnd :
                        viewer.TimeSliderVM.ExcludeEndTime ? esriTimeRelation.esriTimeRelationOverlapsStartWithinEnd :
                        esriTimeRelation.esriTimeRelationOverlaps;
        }
      }

      bool isValid = false;
      double startTime = double.NaN;
      double endTime = double.NaN;
      string timeReference = null;
      if (timeExtent is not null)
      {
        if (timeExtent.TimeReference != null)
          timeReference = XmlUtil.SerializeCartoXObject(timeExtent.TimeReference);

        if (timeExtent.StartTimeSpecified)
        {
          try
          {
            // Times are returned as OLE Automation dates. If conversion throws, the start falls
            // back to the value of DateTime.MinValue and the end to the value of
            // DateTime.MaxValue.
            startTime = timeExtent.StartTime.ToOADate();
          }
          catch (Exception)
          {
            startTime = DateTime.MinValue.ToOADate();
          }
        }

        if (timeExtent.EndTimeSpecified)
        {
          try
          {
            endTime = timeExtent.EndTime.ToOADate();
          }
          catch (Exception)
          {
            endTime = DateTime.MaxValue.ToOADate();
          }
        }

        // IsValid is true whenever an active time extent exists, even when neither bound is
        // specified and both times stay NaN.
        isValid = true;
      }
      return (startTime, endTime, timeReference, timeRelation, isValid);
    }

    #endregion

    #region Range

    /// <summary>
    /// The serialized ranges definition is filled whenever the view is a MapViewInternal with
    /// applied ranges, whether or not there is a slider. The name, relation, exclusion and bounds
    /// are filled only when a range slider exists and is enabled.
    /// </summary>
    public static (double ExtentMin, double ExtentMax, string RangeName, RangeRelation RangeRelation, bool RangeIsExclusion, bool RangeHasExtent, string RangesDefinitionString) GetActiveRangeFlags(int viewerId)
    {
      double min = double.NaN;
      double max = double.NaN;
      string name = string.Empty;
      string variable = string.Empty;
      bool hasExtent = false;
      bool isExclusion = false;
      RangeRelation relation = default;

      View view = Find(viewerId);

      // Also send ranges
      if (view is MapViewInternal mapView)
      {
        var ranges = mapView.Controls.AppliedRanges;
        if (ranges is not null && ranges.Length > 0)
        {
          variable = XmlUtil.SerializeCartoXObject(ranges);
        }
      }

      // Reference range slider pane to get the current range
      var viewerPane = view?.ViewerPane as ViewerPaneViewModel;
      // Without an enabled range slider, the ranges string is still returned together with the
      // default NaN bounds.
      if (viewerPane?.RangeSliderVM == null)
        return (min, max, name, relation, isExclusion, hasExtent, variable);
      if (!viewerPane.RangeSliderVM.RangeEnabled)
        return (min, max, name, relation, isExclusion, hasExtent, variable);

      name = viewerPane.RangeSliderVM.Title;
      relation = viewerPane.RangeSliderVM.Relation;
      isExclusion = viewerPane.RangeSliderVM.IsExclusion;

      // A bound that is not in use stays NaN. For example, with the start in use at 10 and the end
      // not in use, the result is (10, NaN) and hasExtent is true. With neither in use, hasExtent
      // is false.
      if (viewerPane.RangeSliderVM.UseStartValue)
        min = viewerPane.RangeSliderVM.StartValue;

      if (viewerPane.RangeSliderVM.UseEndValue)
        max = viewerPane.RangeSliderVM.EndValue;

      hasExtent = !double.IsNaN(min) || !double.IsNaN(max);

      return (min, max, name, relation, isExclusion, hasExtent, variable);
    }

    #endregion

    #region ViewConversions

    /// <summary>
    /// Returns a public view that is bound to this internal view
    /// </summary>
    public virtual MapView ToMapView()
    {
      return MappingModule.GetPublicMapView(this);
    }
    #endregion

    #region ICameraAware
    /// <summary>
    /// Pushes the current camera to the viewer. It is skipped while camera changes are being
    /// ignored, before the viewer exists, or when the camera is empty.
    /// </summary>
    private void CameraPropertyChanged()
    {
      if (_ignoreCameraChange || !_isViewerCreated || Camera.IsEmpty)
        return;

      CameraInfo camera = Camera;
      // The next camera change is flagged to be ignored before GoTo, because this change starts
      // here rather than in the viewer. Exceptions from GoTo or the readout update are dropped.
      _ignoreNextCameraFlags |= IgnoreCameraChange.Camera;
      try
      {

        (_viewer as IMapViewer).GoTo(camera, false);
        UpdateZoomReadout();

      }
      catch
      {
      }
    }
    #endregion

    #region IZoomAware

    /// <summary>
    /// Setting an equal value returns early. Otherwise the numeric value is passed to
    /// SetMapScaleWhenReady.
    /// </summary>
    public Scale MapScale
    {
      get { return _mapScale; }
      set
      {
        if (_mapScale == value)
          return;
        _mapScale = value;
        SetMapScaleWhenReady(_mapScale.Value);
      }
    }

    /// <summary>
    /// A raw number is first resolved into a Scale by the scales manager and then goes through the
    /// MapScale setter.
    /// </summary>
    public void SetMapScale(double scale)
    {
      MapScale = _scalesManager.FindScale(scale, false);
    }

    /// <summary>
    /// Only 3D views with a non-empty camera get a value; 2D views return Scale.Empty. The eye Z
    /// times meters per unit, minus the ground elevation, gives the height. For example, Z of 1000
    /// at 1 meter per unit over ground at 200 gives 800, which becomes about 2624.7 when the
    /// elevation unit is feet (0.3048 meters per unit).
    /// </summary>
    public Scale SceneHeight
    {
      get
      {
        var sceneHeight = Scale.Empty;
        var camera = Camera;
        if (!Is2D && !camera.IsEmpty)
        {
          var height = camera.EyeXYZ.Z * GetHeightMetersPerUnit() - GetCameraGroundElevation();
          if (_elevationUnit != null)
            height /= _elevationUnit.MetersPerUnit;
          sceneHeight = _scalesManager.FindHeight(height, true, false);
        }
        return sceneHeight;
      }
    }

    public Scale ZoomScale
    {
      get
      {
        if (Is2D)
          return MapScale;
        else
          return SceneHeight;
      }
    }

    // Handles the Map Scale change
    internal void OnMapViewScalesChanged()
    {
      // After the scale list changes, a 2D view resolves its current value again against the new
      // list. The readout is refreshed in both 2D and 3D.
      if (Is2D)
        _mapScale = _scalesManager.FindScale(_mapScale.Value, false);
      UpdateZoomReadout();
    }

    /// <summary>
    /// Chooses the scale parser in 2D and the height parser in 3D. Both receive the text to show
    /// for none and the negative-value flag.
    /// </summary>
    public Scale ZoomScaleStringToScale(string zoomScaleString, string noneText, bool allowNegative)
    {
      if (Is2D)
        return _scalesManager.StringToScale(zoomScaleString, noneText, allowNegative);
      else
        return _scalesManager.StringToHeight(zoomScaleString, noneText, allowNegative);
    }

    /// <summary>
    /// A 2D view adds the value as a custom map scale, and a 3D view adds it as a custom height in
    /// the elevation unit. Either way, the Scale the manager then resolves for that value is
    /// returned.
    /// </summary>
    public async Task<Scale> AddCustomZoomScale(double zoomScaleValue)
    {
      if (Is2D)
      {
        //append to Map custom scales
        await ScalesHelper.AddCustomScale(zoomScaleValue);
        return _scalesManager.FindScale(zoomScaleValue, false);
      }
      else
      {
        await ScalesHelper.AddCustomHeight(zoomScaleValue, _elevationUnit);
        return _scalesManager.FindHeight(zoomScaleValue, true, false);
      }
    }

    public MapViewScalesManager MapScalesManager
    {
      get { return _scalesManager; }
    }

    #endregion

    #region ICameraInfo

    public double GetCameraGroundElevation()
    {
      // Returns 0 until the viewer has been created.
      if (!_isViewerCreated)
        return 0;
      return (_viewer as IMapViewer).GetCameraGroundElevation();
    }
    #endregion

    #region Project Events
    /// <summary>
    /// When the frame is activated, the view raises a camera change, reports that map open
    /// completed, starts the initial draw, sets up snapping and recomputes the layer-based pane
    /// states, in that order.
    /// </summary>
    public void OnMapFrameActivated() 
    {
      OnCameraChanged(Camera);
      OnMajorOperationCompleted(MajorOperationsCode.MapOpen, true);
      OnInitialDraw();
      InitSnapping();
      UpdateLayerConditions();
    }
    public void OnMapFrameDeactivated() { }

    #endregion

    #region Event Handling
    internal void SetSnappingOptionsFromCIM()
    {
      var m = Map;
      if (m == null)
        return;
      // A map without stored snapping properties gets the defaults of a new CIMSnappingProperties.
      // The snap request type comes from Snapping, not from these properties.
      var sp = ArcGIS.Desktop.Mapping.Editor.QueryMapSnappingPropertiesMCT(m) ?? new CIMSnappingProperties();
      SnapXYToleranceUnit = sp.XYToleranceUnit;
      SnapXYTolerance = sp.XYTolerance;
      SnapZTolerance = sp.ZTolerance;
      SnapZToleranceEnabled = sp.ZToleranceEnabled;
      SnapGeometricFeedbackColor = sp.GeometricFeedbackColor;
      SnapVisualFeedbackColor = sp.VisualFeedbackColor;
      SnapRequestType = Snapping.GetFixedSnapRequestType(m);
      SnapToSketchEnabled = sp.SnapToSketchEnabled;
      IsZSnappingEnabled = sp.IsZSnappingEnabled;
      SnapTipDisplayParts = (uint)sp.SnapTipDisplayParts;
    }

    #endregion

    #region Event Handlers
    private void OnMapPropertiesChanged(MapPropertyChangedEventArgs eventArgs)
    {
      // Events that do not list this view's map are ignored.
      if (!(eventArgs?.Maps is not null && _map is not null && eventArgs.Maps.Contains(_map)))
        return;

      // Profile and steepest-path graphics are reset on any property change of this map, before
      // the hints are checked.
      Controls.ProfileGraphHlpr.ResetProfileGraphics(true);
      Controls.ResetSteepestPathGraphics(true);

      if (eventArgs.EventHints.Contains(MapEventHint.Name))
        RefreshDrawingAlertNotifications();

      // The spatial-reference work runs only for a SpatialReference or Any hint. Exceptions from
      // it are dropped.
      if (!(eventArgs.EventHints.Contains(MapEventHint.SpatialReference) || eventArgs.EventHints.Contains(MapEventHint.Any)))
        return;

      try
      {
        OnMapDefinitionChanged(_map);
      }
      catch { }
    }

    /// <summary>
    /// The spatial reference is cleared first, so readers see null until it has been recomputed.
    /// Off the worker thread the refresh runs through QueuedTask.Run; on the worker it runs inline,
    /// with the same steps in both branches. A map with an empty URI stops after the height factor,
    /// and its definition and location units are not read.
    /// </summary>
    internal async void OnMapDefinitionChanged(Map map)
    {
      CIMSpatialReference = null;
      SpatialReferenceXML = null;
      if (_map is null)
        return;

      // Must (only) read on MCT
      if (!QueuedTask.OnWorker)
        await QueuedTask.Run(async () =>
        {
          // SpatialReference
          if (_map.SpatialReference is not null)
          {
            // The XML from the map's spatial reference is deserialized into the internal CIM type,
            // so both properties describe the same reference.
            SpatialReferenceXML = _map.SpatialReference.ToXml();
            CIMSpatialReference = XmlUtil.DeserializeXMLEx<ArcGIS.Core.Internal.CIM.SpatialReference>(SpatialReferenceXML);
          }

          // Height
          if (_viewer != null)
            _viewer.UpdateHeightConversionFactor();

          //Definition
          if (String.IsNullOrEmpty(map.URI))
            return;

          CIMMap mapDefinition = _map.GetDefinition();
          if (mapDefinition is not null)
          {
            _enableNavigationBelowGround = mapDefinition.EnableNavigationBelowGround;
            // Raised by hand because the field is assigned directly, bypassing any property
            // setter.
            NotifyPropertyChanged(nameof(EnableNavigationBelowGround));
          }

          //Location tool
          await RefreshLocationUnits(map.URI);
          try
          {
            //Recalculate location readout because changing projections doesn't cause a MouseMoved event, but we want to
            //immediately re-calculate location readout.
            if (_map.SpatialReference is not null && _map.SpatialReference.IsGeographic)
            {
              UpdateCoordinateReadout(null);
            }
          }
          catch { }
        });
      else
      {
        // SpatialReference
        if (_map.SpatialReference is not null)
        {
          SpatialReferenceXML = _map.SpatialReference.ToXml();
          CIMSpatialReference = XmlUtil.DeserializeXMLEx<ArcGIS.Core.Internal.CIM.SpatialReference>(SpatialReferenceXML);
        }

        // Height
        if (_viewer != null)
          _viewer.UpdateHeightConversionFactor();

        //Definition
        if (String.IsNullOrEmpty(map.URI))
          return;

        CIMMap mapDefinition = _map.GetDefinition();
        if (mapDefinition is not null)
        {
          _enableNavigationBelowGround = mapDefinition.EnableNavigationBelowGround;
          NotifyPropertyChanged(nameof(EnableNavigationBelowGround));
        }

        //Location tool
        await RefreshLocationUnits(map.URI);
        try
        {
          //Recalculate location readout because changing projections doesn't cause a MouseMoved event, but we want to
          //immediately re-calculate location readout.
          if (_map.SpatialReference is not null && _map.SpatialReference.IsGeographic)
          {
            UpdateCoordinateReadout(null);
          }
        }
        catch { }
      }
    }

    /// <summary>
    /// Null categories leave the states untouched. An empty list turns off both versioning states
    /// and clears the active category. Otherwise the state for versionable members is turned on. If
    /// the active category is null or no longer in the list, the first category becomes active and
    /// the pane versioning states are updated; an existing valid category is kept as it is.
    /// </summary>
    internal void UpdateMapHasVersionableDataSourcesState(State state)
    {
      if (_map is null || state is null)
        return;

      List<DataSourceCategory> versionableCategories = DataSourceCategorization.GetVersionableDataSourceCategories(_map);

      // null if map is not local 
      if (versionableCategories is null)
        return;

      // No versionable data sources
      if (versionableCategories.Count == 0)
      {
        state.Deactivate("esri_mapping_dataSourceSelectedIsVersionableState");
        state.Deactivate("esri_mapping_mapHasVersionableDataSourceMembersState");

        _map.ActiveVersionableDataSourceCategory = null;
        return;
      }

      // We know the map has versionable data sources ...
      state.Activate("esri_mapping_mapHasVersionableDataSourceMembersState");

      // We don't have an active versionable data source used for editing.
      if (_map.ActiveVersionableDataSourceCategory == null ||
          !versionableCategories.Contains(_map.ActiveVersionableDataSourceCategory))
      {
        // We take the first one as the active versionable data source
        _map.ActiveVersionableDataSourceCategory = versionableCategories[0];
        Utilities.UpdatePaneVersioningStates(state, _map.ActiveVersionableDataSourceCategory);
      }
    }

    private void OnLayersAdded(LayerEventsArgs args)
    {
      // Controls are told about every layer batch, including batches for other maps, before the
      // map check.
      Controls.OnLayersAdded(args);

      // Only the first layer's map is checked. An empty batch gives null, which fails the check
      // unless this view has no map, and in that case UpdateLayerConditions exits on its own.
      Layer first = args.Layers.FirstOrDefault();
      if (first?.Map != _map)
        return;// not this map

      UpdateLayerConditions();
    }

    private void OnLayersRemoved(LayerEventsArgs args)
    {
      // Same order as for additions: Controls first, then the map check on the first layer.
      Controls.OnLayersRemoved(args);

      Layer first = args.Layers.FirstOrDefault();
      if (first?.Map != _map)
        return;// not this map

      UpdateLayerConditions();
    }

    private void OnLayerPropertiesChanged(MapMemberPropertiesChangedEventArgs args)
    {
      Controls.OnLayerPropertiesChanged(args);

      // if name changed, also update drawing alerts
      if (args?.EventHints?.Any(h => h == MapMemberEventHint.Name) == true)
        RefreshDrawingAlertNotifications();
    }

    private void UpdateLayerConditions()
    {
      // Runs at Normal priority on the UI thread and checks the map and pane there, when the work
      // runs. The flood-simulation flag is one pass over the layers; the other three flags share a
      // second pass that stops once all of them are true.
      Utilities.StartOnUIThread(() =>
      {
        if (_map is null || ViewerPane is null)
          return;

        // "Has simulation layer" state
        Controls.HasFloodSimulation = _map.GetLayersAsFlattenedList().Any(l => l is SimulationLayer);

        bool hasGraphicsLayer = false;
        // check for m-aware feature layers
        bool hasMaware = false;
        // check for m-aware event layers
        bool hasEvents = false;

        foreach (var layer in _map.GetLayersAsFlattenedList())
        {
          if (hasGraphicsLayer && hasMaware && hasEvents)
            break;

          if (!hasGraphicsLayer && layer is GraphicsLayer)
            hasGraphicsLayer = true;

          if (!hasMaware && layer is FeatureLayer lyr)
          {
            if (lyr.FeatureClassHasM)
              hasMaware = true;
          }

          // A line or polyline feature layer with M values counts toward the route state only when
          // its data connection is not a route event connection.
          if (!hasEvents && ((IInternalMapMember)layer).DataConnection is not CIMRouteEventDataConnection)
          {
            if (layer is FeatureLayer flyr)
            {
              // check for M and Line/Polyline
              if (flyr.FeatureClassHasM)
              {
                if (flyr.ShapeType == mitaDorType.mitaDorLine
                  || flyr.ShapeType == mitaDorType.mitaDorPolyline)
                {
                  hasEvents = true;
                }
              }
            }
          }
        }

        Pane viewerPane = ViewerPane as Pane;
        // update states
        if (hasGraphicsLayer)
        {
          viewerPane.State.Activate("esri_mapping_graphicsLayersExistState");
          // When graphics layers exist, the map's target graphics layer is also initialised.
          _map.InitTargetGraphicsLayer();
        }
        else
          viewerPane.State.Deactivate("esri_mapping_graphicsLayersExistState");

        if (hasMaware)
          viewerPane.State.Activate("esri_map_linearReferencing");
        else
          viewerPane.State.Deactivate("esri_map_linearReferencing");

        if (hasEvents)
          viewerPane.State.Activate("esri_map_routeFeatureClass");
        else
          viewerPane.State.Deactivate("esri_map_routeFeatureClass");

        // Per-pane states
        UpdateMapHasVersionableDataSourcesState(viewerPane.State);

      }, DispatcherPriority.Normal);
    }

    // Has graphics layers state
    public bool GraphicsLayersExist()
    {
      // Answers from the pane state that UpdateLayerConditions maintains, so it reflects the last
      // completed recompute. It returns false when the pane is not a Pane.
      if (!(ViewerPane is Pane viewerPane))
        return false;// should never be here

      return viewerPane.State.Contains("esri_mapping_graphicsLayersExistState");
    }

    private void OnStandaloneTablesAdded(StandaloneTableEventArgs args)
    {
      // Null arguments are ignored. As for layers, only the first table's map is compared with
      // this view's map.
      if (args is null)
        return;

      var first = args.Tables.FirstOrDefault();
      if (first?.Map != _map)
        return; // not this map

      UpdateStandaloneTableConditions();
    }

    private void OnStandaloneTablesRemoved(StandaloneTableEventArgs args)
    {
      if (args is null)
        return;

      var first = args.Tables.FirstOrDefault();
      if (first?.Map != _map)
        return; // not this map

      UpdateStandaloneTableConditions();
    }

    private void UpdateStandaloneTableConditions()
    {
      // Unlike UpdateLayerConditions, the map and pane are checked before dispatching, and the
      // pane is captured for the queued work.
      if (_map is null || ViewerPane is null)
        return;

      if (ViewerPane is not Pane viewerPane)
        return;// should never be here

      Utilities.StartOnUIThread(() =>
      {
        // Per-pane states  
        UpdateMapHasVersionableDataSourcesState(viewerPane.State);

      }, DispatcherPriority.Normal);
    }

    #endregion

    // Required by color tools to set colors correctly.
    public override ColorManagementSettings GetColorManagementSettings(bool forceNonMapContext = false)
    {
      // Uses the map's color model and RGB and CMYK profiles. Without a map it falls back to RGB
      // with empty profile names.
      if (_map is not null)
        return new ColorManagementSettings(_map.ColorModel, _map.RGBColorProfile, _map.CMYKColorProfile);

      return new ColorManagementSettings(ColorModel.RGB, string.Empty, string.Empty);
    }

    #region Snapping

    internal void InitializeSnapping()
    {
      // The snap type and the snap-chip result event come from the application's snapping display
      // settings, not from the map's CIM.
      SnapType = DisplaySettings.Snapping.SnapType;
      IsSnapResultEventEnabled = DisplaySettings.Snapping.SnapChipEnabled;
    }

    #endregion
  }
}
