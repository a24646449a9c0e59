using System;
using Point = System.Windows.Point;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Envelope = ArcGIS.Core.Geometry.Envelope;
using GeometrySpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using LinearDisplayUnit = ArcGIS.Desktop.Core.LinearDisplayUnit;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The map view's viewer: the map it shows, its viewing mode and camera, its scale and height
  /// readouts, its coordinates and the calls it hands on to the engine's map viewer.
  /// </summary>
  public partial class MapViewInternal
  {
    private bool _ignoreCameraChange;
    private IgnoreCameraChange _ignoreNextCameraFlags;
    private double _pendingMapScale = double.NaN;
    private bool _pauseSymbolAnimation;
    private bool _isCameraStale;
    private string _spatialReferenceXML;
    private string _coordinateReadout = string.Empty;
    private SubscriptionToken _mapPropertyChangedToken;
    private SubscriptionToken _layersAddedToken;
    private SubscriptionToken _layersRemovedToken;
    private SubscriptionToken _layerPropertiesChangedToken;
    private SubscriptionToken _tablesAddedToken;
    private SubscriptionToken _tablesRemovedToken;
    private ViewerHost _viewerHost;

    #region Map

    /// <summary>The map the view shows (null for a view made from a stored view whose map is not loaded).</summary>
    public Map Map => _map;

    /// <summary>The name of the layout's map frame that shows this view (null for a map pane's view).</summary>
    public string ElementName { get; set; }

    /// <summary>The URI of the map the view shows.</summary>
    public string MapURI => _mapURI;

    /// <summary>Whether the view is embedded in another view (a map frame's view in a layout).</summary>
    public bool IsEmbedded => _isEmbedded;

    /// <summary>Whether the view is the view of a map pane (not embedded, not a sub view).</summary>
    public virtual bool IsMapPaneView => !_isEmbedded;

    /// <summary>The view is a layout's map frame (embedded), not a map pane's.</summary>
    public bool IsLayout => _isEmbedded;

    /// <summary>Whether the view shows the map in 2D.</summary>
    public bool Is2D => MapViewingMode == MapViewingMode.Map;

    /// <summary>Scenes can play simulations.</summary>
    public override bool SupportsSimulation => !Is2D;

    /// <summary>How the view shows the map (2D, local or global scene).</summary>
    public MapViewingMode MapViewingMode
    {
      get => _viewingMode;
      set
      {
        if (_viewingMode == value)
          return;
        _viewingMode = value;
        if (_isViewerCreated)
          (_viewer as IMapViewer).SetViewingMode(value);
        NotifyPropertyChanged();
        NotifyPropertyChanged(nameof(Is2D));
        UpdateZoomReadout();
      }
    }

    /// <summary>How a scene is drawn (perspective or isometric).</summary>
    public SceneDrawingMode SceneDrawingMode
    {
      get => _sceneDrawingMode;
      set
      {
        _sceneDrawingMode = value;
        if (_isViewerCreated)
          (_viewer as IMapViewer).SetSceneDrawingMode(value);
        NotifyPropertyChanged();
      }
    }

    /// <summary>The field of view of a scene, in degrees.</summary>
    public double FieldOfView
    {
      get => _sceneFOV;
      set
      {
        _sceneFOV = value;
        if (_isViewerCreated)
          (_viewer as IMapViewer).SetFieldOfView(value);
        NotifyPropertyChanged();
      }
    }

    /// <summary>Whether animated symbols are paused.</summary>
    public bool PauseSymbolAnimation
    {
      get => _pauseSymbolAnimation;
      set
      {
        _pauseSymbolAnimation = value;
        _viewer?.PauseSymbolAnimation(value);
        NotifyPropertyChanged();
      }
    }

    /// <summary>Whether a scene can be navigated below the ground.</summary>
    public bool EnableNavigationBelowGround => _enableNavigationBelowGround;

    /// <summary>The spatial reference of the map (null when it has none).</summary>
    public override GeometrySpatialReference SpatialReference => _map?.SpatialReference;

    /// <summary>The map's spatial reference as XML.</summary>
    public string SpatialReferenceXML
    {
      get => _spatialReferenceXML;
      private set => _spatialReferenceXML = value;
    }

    /// <summary>Whether a spatial reference is the screen's (an image coordinate system without a map unit).</summary>
    public bool IsScreenCoordinateSystem(GeometrySpatialReference spatialReference) => spatialReference?.IsImage ?? false;

    /// <summary>The unit the view shows scene heights and elevations in.</summary>
    public LinearDisplayUnit ElevationUnit => _elevationUnit;

    /// <summary>The interactive analysis dock pane that works in the view, while it is open.</summary>
    internal InteractiveAnalysisDockPaneViewModel InteractiveAnalysisPaneVM
    {
      get => _interactiveAnalysisPaneVM;
      set => _interactiveAnalysisPaneVM = value;
    }

    /// <summary>The element that hosts the viewer's window in the pane.</summary>
    public override ViewerHost ViewerHost
    {
      get => _viewerHost;
      set
      {
        if (ReferenceEquals(_viewerHost, value))
          return;
        if (_viewerHost != null)
          _viewerHost.SizeChanged -= OnViewerHostSizeChanged;
        _viewerHost = value;
        if (_viewerHost != null)
          _viewerHost.SizeChanged += OnViewerHostSizeChanged;
      }
    }

    /// <summary>Raised when the viewer's window changes its size.</summary>
    public event EventHandler ViewSizeChanged;

    private void OnViewerHostSizeChanged(object sender, SizeChangedEventArgs e)
    {
      ViewSizeChanged?.Invoke(this, EventArgs.Empty);
      ArcGIS.Desktop.Mapping.Events.MapPaneSizeChangedEvent.Publish(new ArcGIS.Desktop.Mapping.Events.MapPaneSizeChangedEventArgs());
    }

    #endregion

    #region Viewer lifecycle

    /// <summary>Creates the viewer and opens the view's map in it with the view's camera, time, ranges and floor.</summary>
    public override async Task Initialize(View parentView = null, string elementName = null)
    {
      await base.Initialize(parentView, elementName);
      if (!_isViewerCreated)
        return;
      Controls.SetViewer(_viewer);
      await QueuedTask.Run(() => OpenMapInViewer());
      ConnectToMapEvents(true);
    }

    private void OpenMapInViewer()
    {
      var mapViewer = _viewer as IMapViewer;
      if (mapViewer == null || string.IsNullOrEmpty(_mapURI))
        return;
      string timeValueXML = Controls.TimeValue != null ? XmlUtil.SerializeCartoXObject(Controls.TimeValue) : null;
      var ranges = Controls.AppliedRanges;
      string rangesXML = ranges != null && ranges.Length > 0 ? XmlUtil.SerializeCartoXObject(ranges) : null;
      string floorXML = Controls.FloorFilterSettings != null ? XmlUtil.SerializeCartoXObject(Controls.FloorFilterSettings) : null;
      string analysisXML = Controls.ProfileBox != null ? XmlUtil.SerializeCartoXObject(new[] { Controls.ProfileBox }) : null;
      mapViewer.OpenMap(_projectID, _mapURI, _viewingMode, _camera, _mapURI, timeValueXML, Controls.TimeRelation, rangesXML, floorXML, analysisXML, _sceneFOV, false);
      mapViewer.SetSceneDrawingMode(_sceneDrawingMode);
      if (!double.IsNaN(_pendingMapScale))
      {
        mapViewer.SetMapScale(_pendingMapScale);
        _pendingMapScale = double.NaN;
      }
      _viewer.SetVisualEffect(VisualEffect == null ? null : XmlUtil.ToXml(VisualEffect), true);
      _viewer.SetCameraEffect(CameraEffect == null ? null : XmlUtil.ToXml(CameraEffect), true);
      _viewer.SetPostprocessingEffects(PostprocessingEffects == null ? null : XmlUtil.SerializeCartoXObject(PostprocessingEffects), true);
      _viewer.SetColorVisionDeficiencyMode(ColorVisionDeficiencyMode, true);
      mapViewer.SetLabelVisibility(_labelVisibility);
      mapViewer.SetLockLabels(_lockLabels);
    }

    /// <summary>The viewer shows the map: the view takes its snapping and map properties and tells the program.</summary>
    public override void InitializeView()
    {
      base.InitializeView();
      if (!_isViewerCreated)
        return;
      InitializeSnapping();
      if (_map != null)
        OnMapDefinitionChanged(_map);
      _scalesManager.Initialize();
      MapViewInitializedEvent.Publish(new MapViewEventArgs(ToMapView()));
    }

    /// <summary>Shuts the viewer down and lets go of the view's events and controls.</summary>
    public override async Task UninitializeView()
    {
      ConnectToMapEvents(false);
      SelectionSettingsChangedEvents.Unsubscribe(OnSelectionSettingsChanged);
      ActiveToolChangedEvent.Unsubscribe(OnToolChanged);
      _scalesManager.Uninitialize();
      Controls.Uninitialize();
      await base.UninitializeView();
    }

    /// <summary>Follows the map's own events (properties, layers, tables) while the viewer shows it.</summary>
    private void ConnectToMapEvents(bool connect)
    {
      if (connect)
      {
        _mapPropertyChangedToken ??= MapPropertyChangedEvent.Subscribe(OnMapPropertiesChanged, false);
        _layersAddedToken ??= LayersAddedEvent.Subscribe(OnLayersAdded, false);
        _layersRemovedToken ??= LayersRemovedEvent.Subscribe(OnLayersRemoved, false);
        _layerPropertiesChangedToken ??= MapMemberPropertiesChangedEvent.Subscribe(OnLayerPropertiesChanged, false);
        _tablesAddedToken ??= StandaloneTablesAddedEvent.Subscribe(OnStandaloneTablesAdded, false);
        _tablesRemovedToken ??= StandaloneTablesRemovedEvent.Subscribe(OnStandaloneTablesRemoved, false);
        return;
      }
      if (_mapPropertyChangedToken != null) MapPropertyChangedEvent.Unsubscribe(_mapPropertyChangedToken);
      if (_layersAddedToken != null) LayersAddedEvent.Unsubscribe(_layersAddedToken);
      if (_layersRemovedToken != null) LayersRemovedEvent.Unsubscribe(_layersRemovedToken);
      if (_layerPropertiesChangedToken != null) MapMemberPropertiesChangedEvent.Unsubscribe(_layerPropertiesChangedToken);
      if (_tablesAddedToken != null) StandaloneTablesAddedEvent.Unsubscribe(_tablesAddedToken);
      if (_tablesRemovedToken != null) StandaloneTablesRemovedEvent.Unsubscribe(_tablesRemovedToken);
      _mapPropertyChangedToken = _layersAddedToken = _layersRemovedToken = _layerPropertiesChangedToken = _tablesAddedToken = _tablesRemovedToken = null;
    }

    /// <summary>Tells the viewer that a major operation (a map opened, a project saved) finished.</summary>
    public void InvokeMajorOperationCompleted(MajorOperationsCode code, bool succeeded)
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).InvokeMajorOperationCompleted(code, succeeded);
    }

    /// <summary>Lets the machine lock (or not) while the viewer plays.</summary>
    public void SetCanMachineStayUnlockedState(bool canStayUnlocked)
    {
      if (_viewerPane is ArcGIS.Desktop.Framework.Contracts.Pane pane)
      {
        if (canStayUnlocked)
          pane.State.Activate("esri_mapping_canMachineStayUnlockedState");
        else
          pane.State.Deactivate("esri_mapping_canMachineStayUnlockedState");
      }
    }

    #endregion

    /// <summary>The engine ids of the layers the viewer draws now (in a scene); none before the viewer exists.</summary>
    internal int[] QueryVisibleLayers()
    {
      return _isViewerCreated ? (_viewer as IMapViewer).QueryVisibleLayers() : System.Array.Empty<int>();
    }

    #region Camera

    /// <summary>The view's camera: the viewer's while it exists, else the one the view was given.</summary>
    public CameraInfo Camera
    {
      get
      {
        if (_isViewerCreated)
        {
          try
          {
            _camera = (_viewer as IMapViewer).GetCamera(false);
          }
          catch (Exception)
          {
          }
        }
        return _camera;
      }
      set
      {
        _camera = value;
        CameraPropertyChanged();
        NotifyPropertyChanged();
      }
    }

    /// <summary>Whether the camera has changed since it was last read for an animation keyframe.</summary>
    public bool IsCameraStale
    {
      get => _isCameraStale;
      set => _isCameraStale = value;
    }

    /// <summary>The viewer moved its camera: the view takes its scale, readouts and listeners along.</summary>
    public override void OnCameraChanged(CameraInfo camera)
    {
      base.OnCameraChanged(camera);
      _isCameraStale = true;
      if (_ignoreNextCameraFlags.HasFlag(IgnoreCameraChange.Camera))
      {
        _ignoreNextCameraFlags &= ~IgnoreCameraChange.Camera;
        _camera = camera;
        return;
      }
      var previous = _camera;
      _camera = camera;
      if (!camera.IsEmpty && Is2D)
        _mapScale = _scalesManager.FindScale(camera.Scale, false);
      UpdateZoomReadout();
      NotifyPropertyChanged(nameof(Camera));
      NotifyPropertyChanged(nameof(MapScale));
      NotifyPropertyChanged(nameof(ZoomScale));
      var sr = SpatialReference;
      MapViewCameraChangedEvent.Publish(new MapViewCameraChangedEventArgs(ToMapView(), ArcGIS.Desktop.Mapping.Camera.From(camera, sr), previous.IsEmpty ? null : ArcGIS.Desktop.Mapping.Camera.From(previous, sr)));
      FireViewerExtentChanged();
    }

    /// <summary>The viewer's height of one z unit in meters (1 before the viewer exists).</summary>
    public double GetHeightMetersPerUnit()
    {
      if (!_isViewerCreated)
        return 1.0;
      double factor = _viewer.GetHeightConversionFactor();
      return factor > 0 ? factor : 1.0;
    }

    /// <summary>The extent the view shows.</summary>
    public Envelope Extent
    {
      get => GetExtent();
      set
      {
        if (value == null || !_isViewerCreated)
          return;
        _viewer.Extent(value.XMin, value.YMin, value.XMax, value.YMax);
      }
    }

    /// <summary>The extent the view shows, in the map's spatial reference (null before the viewer exists).</summary>
    public Envelope GetExtent()
    {
      if (!_isViewerCreated)
        return null;
      double xMin = 0, yMin = 0, xMax = 0, yMax = 0;
      _viewer.GetExtent(ref xMin, ref yMin, ref xMax, ref yMax);
      return ArcGIS.Core.Geometry.EnvelopeBuilderEx.CreateEnvelope(xMin, yMin, xMax, yMax, SpatialReference);
    }

    /// <summary>Zooms or pans the view to an extent.</summary>
    public void ExecuteZoomToGeometry(Envelope envelope)
    {
      if (envelope == null || envelope.IsEmpty || !_isViewerCreated)
        return;
      var viewer = _viewer;
      QueuedTask.Run(() => viewer.GoToWorldGeometry(envelope.ToXml(), true));
    }

    #endregion

    #region Scale and readouts

    /// <summary>Sets the map scale once the viewer can take it.</summary>
    private void SetMapScaleWhenReady(double scale)
    {
      if (double.IsNaN(scale))
        return;
      if (!_isViewerCreated)
      {
        _pendingMapScale = scale;
        return;
      }
      var mapViewer = _viewer as IMapViewer;
      QueuedTask.Run(() => mapViewer.SetMapScale(scale));
      UpdateZoomReadout();
    }

    /// <summary>Zooms to a scale (2D) or height (scene) of the list; false for an empty scale.</summary>
    public bool ApplyZoomScale(Scale zoomScale)
    {
      if (Scale.IsNullOrNaN(zoomScale))
        return false;
      if (Is2D)
      {
        MapScale = zoomScale;
        return true;
      }
      var camera = Camera;
      if (camera.IsEmpty)
        return false;
      double meters = zoomScale.Value * (_elevationUnit?.MetersPerUnit ?? 1.0);
      camera.EyeXYZ.Z = (meters + GetCameraGroundElevation()) / GetHeightMetersPerUnit();
      Camera = camera;
      return true;
    }

    /// <summary>Shows the view's scale (2D) or height (scene) in the zoom readout.</summary>
    public void UpdateZoomReadout()
    {
      var zoomScale = ZoomScale;
      ZoomReadout = Scale.IsNullOrNaN(zoomScale) ? string.Empty : zoomScale.DisplayText;
      NotifyPropertyChanged(nameof(ZoomScale));
    }

    /// <summary>The scales (or heights) of the view's list as its zoom levels.</summary>
    public override void LoadZoomStrings()
    {
      _zoomStrings.Clear();
      foreach (var scale in _scalesManager.ZoomScales)
        _zoomStrings.Add(scale.DisplayText);
    }

    /// <summary>Zooms to a scale or height typed or picked as text.</summary>
    public override bool ApplyZoomString(string zoomString)
    {
      var scale = ZoomScaleStringToScale(zoomString, null, false);
      return ApplyZoomScale(scale);
    }

    /// <summary>The location readout of the point under the pointer.</summary>
    public string CoordinateReadout
    {
      get => _coordinateReadout;
      private set
      {
        if (_coordinateReadout == value)
          return;
        _coordinateReadout = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>
    /// Takes the pointer's client point (null: the last one again, after the map's spatial
    /// reference or units changed) into the location readout.
    /// </summary>
    public void UpdateCoordinateReadout(Point? clientPoint)
    {
      if (!_isViewerCreated)
        return;
      if (clientPoint.HasValue)
      {
        _cursorX = clientPoint.Value.X;
        _cursorY = clientPoint.Value.Y;
      }
      if (double.IsNaN(_cursorX) || double.IsNaN(_cursorY))
        return;
      double x = 0, y = 0;
      var cursor = new WKSPointZ { X = _cursorX, Y = _cursorY, Z = 0 };
      CoordinateReadout = _viewer.UpdateCoordinateReadout((int)_cursorX, (int)_cursorY, cursor, ref x, ref y) ?? string.Empty;
      _coordX = x;
      _coordY = y;
    }

    /// <summary>The location of a map point as the view's location unit shows it.</summary>
    public Task<string> GetCoordinateString(double x, double y)
    {
      return QueuedTask.Run(() => DoGetCoordinateString(x, y));
    }

    /// <summary>The location of a map point as text (on the worker thread).</summary>
    public string DoGetCoordinateString(double x, double y)
    {
      return _isViewerCreated ? (_viewer as IMapViewer).GetCoordinateString(x, y) : string.Empty;
    }

    /// <summary>Takes the map's location and elevation units again (after the map or the project's units changed).</summary>
    internal async Task RefreshLocationUnits(string mapURI)
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).ClearLocationUnits();
      var elevationUnit = await QueuedTask.Run(() => UnitHelper.GetMapElevationUnit(mapURI));
      if (!ScalesHelper.AreEqual(_elevationUnit, elevationUnit) || _elevationUnit == null)
      {
        _elevationUnit = elevationUnit;
        await _scalesManager.Initialize();
        NotifyPropertyChanged(nameof(ElevationUnit));
      }
      UpdateZoomReadout();
    }

    #endregion

    #region Coordinates

    /// <summary>The map coordinates of a client point of the viewer's window (a 2D map).</summary>
    public void ClientToWorld(double x, double y, ref double worldX, ref double worldY)
    {
      _viewer?.ClientToWorld((int)x, (int)y, ref worldX, ref worldY);
    }

    /// <summary>The map point under a client point of the viewer's window (with its z on a surface).</summary>
    public void ClientToWorld3D(double x, double y, bool hitSuccessOnly, bool hitTerrainOnly, ref double worldX, ref double worldY, ref double worldZ)
    {
      _viewer?.ClientToWorld3D((int)x, (int)y, hitSuccessOnly, hitTerrainOnly, ref worldX, ref worldY, ref worldZ);
    }

    /// <summary>The client point of the viewer's window of a map point with z.</summary>
    public void WorldToClient3D(double x, double y, double z, ref double clientX, ref double clientY)
    {
      _viewer?.WorldToClient3D(x, y, z, ref clientX, ref clientY);
    }

    /// <summary>A distance in pixels as a distance in map units.</summary>
    public void ClientToWorldSize(double clientSize, ref double worldSize)
    {
      _viewer?.ClientToWorldSize(clientSize, ref worldSize);
    }

    #endregion

    #region Labels and drawing

    /// <summary>Whether the view draws the map's labels.</summary>
    public bool LabelVisibility
    {
      get => _labelVisibility;
      set
      {
        _labelVisibility = value;
        if (_isViewerCreated)
          (_viewer as IMapViewer).SetLabelVisibility(value);
        NotifyPropertyChanged();
      }
    }

    /// <summary>Whether the labels stay where they are while the view moves.</summary>
    public bool LockLabels
    {
      get => _lockLabels;
      set
      {
        _lockLabels = value;
        if (_isViewerCreated)
          (_viewer as IMapViewer).SetLockLabels(value);
        NotifyPropertyChanged();
      }
    }

    /// <summary>Draws the view again (with <paramref name="clearCache"/> from its data, not its cache).</summary>
    public void Redraw(bool clearCache)
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).Redraw(clearCache, !_isEmbedded);
    }

    /// <summary>Draws the view again on the worker thread.</summary>
    public Task RedrawAsync(bool clearCache)
    {
      return QueuedTask.Run(() => Redraw(clearCache));
    }

    /// <summary>Draws the layer with the id again over its whole extent.</summary>
    internal void InvalidateLayer(int layerID)
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).InvalidateLayerExtent(layerID, IntPtr.Zero);
    }

    private bool _animationRoundedRange;

    /// <summary>Whether the viewer rounds range values while an animation plays.</summary>
    public bool GetAnimationRoundedRange() => _animationRoundedRange;

    /// <summary>Lets the viewer round (or not) range values while an animation plays.</summary>
    public void SetAnimationRoundedRange(bool roundRangeValues)
    {
      _animationRoundedRange = roundRangeValues;
      _viewer?.SetAnimationRoundedRange(roundRangeValues);
    }

    #endregion

    #region Sub views

    /// <summary>Shows another view of the map (a magnifier) in a rectangle of the viewer; returns its id.</summary>
    public int AddSubView(WKSEnvelope viewRect, bool interactive, OverlayViewType viewType, double linkExtentExpansion = 1.0, CameraInfo camera = default, MapViewingMode mapViewingMode = MapViewingMode.Map, string xmlTimeValue = null, esriTimeRelation esriTimeRelation = esriTimeRelation.esriTimeRelationOverlaps, string xmlRangesLayersString = null, string xmlFloorFilterSettings = null)
    {
      if (!_isViewerCreated)
        return -1;
      return (_viewer as IMapViewer).AddSubView(viewRect, interactive, viewType, linkExtentExpansion, camera, mapViewingMode, _mapURI, xmlTimeValue, esriTimeRelation, xmlRangesLayersString, xmlFloorFilterSettings);
    }

    /// <summary>Moves a sub view (and with a camera, points it).</summary>
    public void UpdateSubView(int subViewID, WKSEnvelope viewRect, bool interactive, OverlayViewType viewType, double linkExtentExpansion = 1.0, double scaleFieldOfView = double.NaN, CameraInfo camera = default)
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).UpdateSubView(subViewID, viewRect, interactive, viewType, linkExtentExpansion, double.IsNaN(scaleFieldOfView) ? _sceneFOV : scaleFieldOfView, camera);
    }

    /// <summary>Gives a sub view the time, ranges and floor it filters by.</summary>
    public void UpdateSubViewFilters(int subViewID, string timeValue, esriTimeRelation timeRelation, string range, string floor)
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).UpdateSubViewFilters(subViewID, timeValue, timeRelation, range, floor);
    }

    /// <summary>Removes a sub view.</summary>
    public void RemoveSubView(int subViewID)
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).RemoveSubView(subViewID);
    }

    #endregion

    #region Program events

    /// <summary>The selection settings changed: the view takes the snapping chip setting again.</summary>
    private void OnSelectionSettingsChanged(SelectionSettingsEventArgs args)
    {
      if (_isViewerCreated)
        InitializeSnapping();
    }

    private bool _isNavToolActive;

    /// <summary>Whether the active tool is a navigation tool (the explore tool); a tool that drives the view itself sets it off.</summary>
    public bool IsNavToolActive { get => _isNavToolActive; set => _isNavToolActive = value; }

    /// <summary>The active tool changed: the view notes whether it navigates.</summary>
    private void OnToolChanged(ToolEventArgs args)
    {
      _isNavToolActive = args?.CurrentID == ArcGIS.Desktop.Internal.Mapping.Ribbon.ExploreTool.ToolId;
    }

    /// <summary>The viewer drew for the first time: the view applies a scale it was given before.</summary>
    public override void OnInitialDraw()
    {
      base.OnInitialDraw();
      if (!double.IsNaN(_pendingMapScale))
        SetMapScaleWhenReady(_pendingMapScale);
      UpdateZoomReadout();
    }

    /// <summary>Takes the application's snapping settings into the viewer.</summary>
    public override void InitSnapping()
    {
      InitializeSnapping();
      SetSnappingOptionsFromCIM();
    }

    /// <summary>Shows or hides the view's close banners (a mode the view is in that a click ends).</summary>
    public void ShowOrHideCloseBanners(bool show)
    {
      Utilities.StartOnUIThread(() =>
      {
        foreach (var element in GetOverlayElements(false).OfType<CloseControl>())
          element.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
      }, System.Windows.Threading.DispatcherPriority.Normal, true);
    }

    /// <summary>Takes the drawing alerts of the viewer (a layer that fails to draw) into the view's notifications again.</summary>
    private void RefreshDrawingAlertNotifications()
    {
      if (_viewerService == null || _viewerID < 0)
        return;
      QueuedTask.Run(() =>
      {
        var alerts = _viewerService.QueryDrawingAlerts(_viewerID);
        OnClearDrawingAlerts();
        if (alerts == null)
          return;
        foreach (var alert in alerts)
          OnDrawingAlert(alert);
      });
    }

    #endregion
  }
}
