using System;
using Point = System.Windows.Point;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Identify;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using Envelope = ArcGIS.Core.Geometry.Envelope;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The map view's selection, identify and navigation to features: the requests go to the
  /// engine's map viewer and the engine reports their results back to the view.
  /// </summary>
  public partial class MapViewInternal
  {
    /// <summary>The viewer's own transition when it navigates (the engine's default duration).</summary>
    private const double DefaultNavigationDuration = -1;

    #region Selection

    private int? _selectionCount;
    private ArcGIS.Core.Events.SubscriptionToken _selectionCountResetToken;

    /// <summary>
    /// The number of features and rows selected in the view's map: the count the engine last
    /// announced for it (MapSelectionChangedExEvent, which the selection tools copy here) until
    /// the map's selection changes again, else the map's own count.
    /// </summary>
    public int SelectionCount
    {
      get => _selectionCount ?? _map?.SelectionCount ?? 0;
      set
      {
        _selectionCount = value;
        _selectionCountResetToken ??= MapSelectionChangedEvent.Subscribe(ResetSelectionCount);
      }
    }

    /// <summary>A new selection of the view's map drops the count copied before it (the engine announces the new one after).</summary>
    private void ResetSelectionCount(MapSelectionChangedEventArgs args)
    {
      if (args.Map == _map)
        _selectionCount = null;
    }

    /// <summary>Clears the selection of the view's map and the viewer's selection feedback.</summary>
    public void ClearMapSelection()
    {
      _selectionCount = null;
      _map?.ClearSelection();
      _viewer?.ClearSelection(true);
    }

    /// <summary>Stops a selection in progress.</summary>
    public void CancelSelection()
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).CancelSelection();
      _isSelecting = false;
      _isMultiLayerSelecting = false;
    }

    /// <summary>Whether a selection is in progress in the viewer.</summary>
    public bool IsSelecting => _isSelecting || _isMultiLayerSelecting;

    /// <summary>Puts the viewer in a selection state (a sketch of the given kind selects).</summary>
    public void StartSelectionState(SelectionType selectionType, SketchGeometryType geometryType, string selectionIdentifier)
    {
      _viewer?.StartSelectionState(selectionType, geometryType, selectionIdentifier);
    }

    /// <summary>Ends the selection state of the viewer.</summary>
    public void EndSelectionState() => _viewer?.EndSelectionState();

    /// <summary>Selects the points of a LAS layer that cluster with those under the geometry.</summary>
    public void ExecuteClusterSelection(string geometryXml, bool visualIntersect, SelectionCombinationMethod combinationMethod, double searchRadius, uint maxNumberOfPoints)
    {
      _viewer?.ExecuteClusterSelection(geometryXml, visualIntersect, combinationMethod, searchRadius, maxNumberOfPoints);
    }

    /// <summary>Selects the points of a LAS layer on the plane under the geometry.</summary>
    public void ExecuteLasPlaneSelection(string geometryXml, bool visualIntersect, SelectionCombinationMethod combinationMethod, double clusteringDistance, double planeTolerance, double maximumDistance)
    {
      _viewer?.ExecuteLasPlaneSelection(geometryXml, visualIntersect, combinationMethod, clusteringDistance, planeTolerance, maximumDistance);
    }

    /// <summary>Selects the elements of a graphics layer that a geometry (in map coordinates) holds, or with <paramref name="isWhollyWithin"/> touches.</summary>
    public void SelectElements(GraphicsLayer graphicsLayer, Geometry geometry, SelectionCombinationMethod method, bool isWhollyWithin)
    {
      if (graphicsLayer == null || geometry == null || _viewer == null)
        return;
      var viewer = _viewer;
      int layerId = ((IInternalMapMember)graphicsLayer).ID;
      string xml = geometry.ToXml();
      QueuedTask.Run(() => viewer.ExecuteElementSelectionGeometry(layerId, xml, isWhollyWithin, false, false, method));
    }

    /// <summary>
    /// The features under a map point (with <paramref name="topMost"/> those of the top layer
    /// only), of the given layers or of every layer: the viewer reports them as an auxiliary
    /// selection, which completes the task.
    /// </summary>
    public Task<SelectionSetInternal> QueryFeaturesAsync(Point clientPoint, List<Layer> layers, bool topMost, bool selectFromAllLayers)
    {
      if (!_isViewerCreated || _map == null)
        return Task.FromResult<SelectionSetInternal>(null);
      TaskCompletionSource<SelectionSetInternal> taskCS;
      lock (_queryFeaturesLock)
      {
        _taskCS?.TrySetResult(null);
        _taskCS = taskCS = new TaskCompletionSource<SelectionSetInternal>(TaskCreationOptions.RunContinuationsAsynchronously);
        _queryPoint = clientPoint;
        _queryLayers = layers;
        _queryTopMost = topMost;
        _querySelectFromAllLayers = selectFromAllLayers;
      }
      var mapViewer = _viewer as IMapViewer;
      QueuedTask.Run(() =>
      {
        if (layers != null && layers.Count > 0)
          mapViewer.QueryFeaturesEx(clientPoint.X, clientPoint.Y, topMost, selectFromAllLayers, layers.Select(l => ((IInternalMapMember)l).ID).ToArray());
        else
          mapViewer.QueryFeatures(clientPoint.X, clientPoint.Y, topMost, selectFromAllLayers);
      });
      return taskCS.Task;
    }

    /// <summary>
    /// The features a geometry (in map coordinates) intersects, or with
    /// <paramref name="whollyWithin"/> contains, in the view's visible layers; on the worker thread.
    /// </summary>
    public SelectionSet GetFeatures(Geometry geometry, bool visualIntersect, bool whollyWithin)
    {
      if (geometry == null || !_isViewerCreated || _map == null)
        return null;
      TaskCompletionSource<SelectionSetInternal> taskCS;
      lock (_queryFeaturesLock)
      {
        _taskCS?.TrySetResult(null);
        _taskCS = taskCS = new TaskCompletionSource<SelectionSetInternal>(TaskCreationOptions.RunContinuationsAsynchronously);
      }
      (_viewer as IMapViewer).QueryFeaturesFromGeometry(geometry.ToXml(), false, visualIntersect, whollyWithin, true, null);
      var result = taskCS.Task.Result;
      return result == null ? null : SelectionSet.FromMapMemberIDSet(result.ToPublicMapMemberIDSet());
    }

    /// <summary>
    /// Queries the features a geometry (in client coordinates with <paramref name="clientSpace"/>)
    /// falls on in the view's layers, or only in <paramref name="overrideLayers"/> (engine IDs); the
    /// viewer reports them as its auxiliary selection.
    /// </summary>
    internal void InternalQueryFeaturesFromGeometry(Geometry geometry, bool clientSpace, bool visualIntersect, bool whollyWithin, int[] overrideLayers)
    {
      if (geometry == null || !_isViewerCreated)
        return;
      (_viewer as IMapViewer).QueryFeaturesFromGeometry(geometry.ToXml(), clientSpace, visualIntersect, whollyWithin, true, overrideLayers);
    }

    /// <summary>The viewer reports the features of a query (not the map's selection): the query's task completes.</summary>
    public override void OnAuxiliarySelectionComplete(long[] selection, string selectionIdentifier)
    {
      base.OnAuxiliarySelectionComplete(selection, selectionIdentifier);
      TaskCompletionSource<SelectionSetInternal> taskCS;
      lock (_queryFeaturesLock)
      {
        taskCS = _taskCS;
        _taskCS = null;
      }
      taskCS?.TrySetResult(_map == null ? null : SelectionSetInternal.FromBuffer(_map, selection ?? new long[0], null));
    }

    /// <summary>The viewer finished a selection of the map.</summary>
    public override void OnSelectionComplete(int selectionCount, long[] selection, string selectionIdentifier)
    {
      base.OnSelectionComplete(selectionCount, selection, selectionIdentifier);
      _isSelecting = false;
      _isMultiLayerSelecting = false;
    }

    /// <summary>The viewer started a selection of the map.</summary>
    public override void OnSelectionStarted()
    {
      base.OnSelectionStarted();
      _isSelecting = true;
    }

    #endregion

    #region Flash and navigation to features

    /// <summary>Flashes a feature of a layer (with crosshairs as the navigation options say, unless told).</summary>
    public void FlashFeature(int layerId, long oid, bool? showCrosshair = null, bool showIdentifyFeedback = false)
    {
      if (!_isViewerCreated)
        return;
      var mapViewer = _viewer as IMapViewer;
      bool crosshair = showCrosshair ?? _showCrosshairs;
      QueuedTask.Run(() => mapViewer.FlashFeature(layerId, oid, crosshair, showIdentifyFeedback));
    }

    /// <summary>Zooms the view to features of a layer.</summary>
    public void ZoomToFeature(Layer layer, long[] oids) => GoToFeatures(layer, oids, true);

    /// <summary>Pans the view to features of a layer.</summary>
    public void PanToFeature(Layer layer, long[] oids) => GoToFeatures(layer, oids, false);

    private void GoToFeatures(Layer layer, long[] oids, bool zoom)
    {
      if (!_isViewerCreated || layer == null || oids == null || oids.Length == 0)
        return;
      var mapViewer = _viewer as IMapViewer;
      int layerId = ((IInternalMapMember)layer).ID;
      QueuedTask.Run(() => mapViewer.GoToFeature(layerId, oids, zoom, !Is2D, true, DefaultNavigationDuration, 1.0));
    }

    /// <summary>Zooms the view to the layers' extent.</summary>
    public void GotoLayer(Layer[] layers)
    {
      if (!_isViewerCreated || layers == null)
        return;
      var mapViewer = _viewer as IMapViewer;
      int[] layerIds = layers.Where(layer => layer != null).Select(layer => ((IInternalMapMember)layer).ID).ToArray();
      QueuedTask.Run(() => mapViewer.GoToLayer(layerIds, true, !Is2D, true, DefaultNavigationDuration, 1.0, true));
    }

    /// <summary>Zooms the view to the layers' extent.</summary>
    public void ZoomToLayers(Layer[] layers) => GotoLayer(layers);

    /// <summary>Zooms the view to the selected features of the layers.</summary>
    public void ZoomToLayerSelection(Layer[] layers)
    {
      if (!_isViewerCreated || layers == null)
        return;
      var mapViewer = _viewer as IMapViewer;
      int[] layerIds = layers.Where(layer => layer != null).Select(layer => ((IInternalMapMember)layer).ID).ToArray();
      QueuedTask.Run(() => mapViewer.GoToLayerSelection(layerIds, true, true, !Is2D, DefaultNavigationDuration, 1.0));
    }

    /// <summary>Zooms the view to a layer's extent.</summary>
    public void ZoomToLayer(Layer layer)
    {
      if (!_isViewerCreated || layer == null)
        return;
      var mapViewer = _viewer as IMapViewer;
      int layerId = ((IInternalMapMember)layer).ID;
      QueuedTask.Run(() => mapViewer.GoToLayer(new[] { layerId }, true, !Is2D, true, DefaultNavigationDuration, 1.0, true));
    }

    #endregion

    #region Identify

    /// <summary>The pop-up windows the view opened.</summary>
    public InfoWindowManager IdentifyWindowManager => _identyfyWindowManager ??= new InfoWindowManager(this);

    /// <summary>Closes the pop-up windows the view opened.</summary>
    public void ClosePopups() => _identyfyWindowManager?.ClosePopups();

    /// <summary>Closes the pop-up windows of the view that show any of the given contents.</summary>
    public void ClosePopups(IEnumerable<PopupContent> popups) => _identyfyWindowManager?.ClosePopups(popups);

    /// <summary>The chip the select tool shows at a click over several features (null: none).</summary>
    internal Ribbon.SelectionChip SelectionChip => _selectionChip;

    /// <summary>Whether the selection chip is shown.</summary>
    internal bool SelectionChipDisplayed => _selectionChip?.IsShown == true;

    /// <summary>Lets the select tool's clicks show the selection chip (at the click, with the click's keys).</summary>
    internal void ActivateSelectionChip(Func<Point> clickLocation, Func<bool> shiftKey, Func<bool> ctrlKey, object options)
    {
      _selectionChip?.RemoveSelectionChip();
      _selectionChip = new Ribbon.SelectionChip(this, clickLocation, shiftKey, ctrlKey);
    }

    /// <summary>Removes the selection chip.</summary>
    internal void DeactivateSelectionChip()
    {
      _selectionChip?.RemoveSelectionChip();
      _selectionChip = null;
    }

    /// <summary>Whether an identify is in progress in the view.</summary>
    public bool IsIdentifying
    {
      get => _isIdentifying;
      set => _isIdentifying = value;
    }

    /// <summary>The session of the viewer's last query (the engine names its results by it).</summary>
    public int QuerySessionID => _querySessionID;

    /// <summary>
    /// Identifies the features at a client point (null: the viewer's last point) and calls back
    /// when the viewer has reported them.
    /// </summary>
    public void Identify(Point? clientPoint, bool topMostOnly, bool selectableLayers, Action onComplete, int[] overrideLayers = null, bool honorTolerance = true)
    {
      if (!_isViewerCreated)
      {
        onComplete?.Invoke();
        return;
      }
      _identifyCompleteCallback = onComplete;
      _isIdentifying = true;
      var point = clientPoint ?? _queryPoint;
      var mapViewer = _viewer as IMapViewer;
      bool crosshair = _showCrosshairs;
      QueuedTask.Run(() => mapViewer.Identify(point.X, point.Y, topMostOnly, true, selectableLayers, crosshair, overrideLayers, honorTolerance));
    }

    #endregion

    #region Measurement

    /// <summary>Starts measuring in the viewer; the callback runs each time the viewer reports the measurement.</summary>
    public void EnterMeasureMode(MeasureType measureType, MeasurementType measurementType, int linearUnitCode, int areaUnitCode, string unitText, Action onUpdated)
    {
      if (!_isViewerCreated)
        return;
      _measurementUpdatedCallback = onUpdated;
      (_viewer as IMapViewer).EnterMeasureMode(measureType, measurementType, linearUnitCode, areaUnitCode, unitText);
    }

    /// <summary>Ends measuring in the viewer.</summary>
    public void ExitMeasureMode()
    {
      _measurementUpdatedCallback = null;
      if (_isViewerCreated)
        (_viewer as IMapViewer).ExitMeasureMode();
    }

    /// <summary>Removes the graphics of the last measurement.</summary>
    public void ClearMeasurementOverlay()
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).ClearMeasurementOverlay();
    }

    #endregion

    #region Overlay graphics and sketches

    /// <summary>Shows a CIM graphic over the map; returns its id (-1 without a viewer).</summary>
    public int AddOverlayGraphic(string cimGraphicXml, bool snappable = false)
    {
      return _viewer?.AddOverlayGraphic(cimGraphicXml, snappable) ?? -1;
    }

    /// <summary>Shows a CIM graphic over the map on the worker thread; returns its id.</summary>
    public Task<int> AddOverlayGraphicAsync(string cimGraphicXml, bool snappable = false)
    {
      return QueuedTask.Run(() => AddOverlayGraphic(cimGraphicXml, snappable));
    }

    /// <summary>Sets the geometry of the edit sketch (null clears it).</summary>
    public Task SetSketchGeometryAsync(Geometry geometry)
    {
      var viewer = _viewer;
      if (viewer == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        if (geometry == null)
          viewer.ClearEditSketch();
        else
          viewer.SetEditSketchGeometry(geometry.ToXml());
      });
    }

    #endregion

    #region IMapViewerSync (the engine's map viewer calls the view back)

    /// <summary>The viewer finished an identify: the one who asked is called back.</summary>
    public void OnIdentifyComplete()
    {
      var callback = _identifyCompleteCallback;
      _identifyCompleteCallback = null;
      _isIdentifying = false;
      callback?.Invoke();
    }

    /// <summary>The viewer's measurement changed.</summary>
    public void OnMeasurementsUpdated() => _measurementUpdatedCallback?.Invoke();

    /// <summary>The viewer moved the view's time (an animation or a time aware layer played): the view takes it.</summary>
    public void OnUpdateManagedTime(double startTime, double endTime, bool hasStartTime, bool hasEndTime)
    {
      var extent = new TimeExtent();
      if (hasStartTime)
      {
        extent.StartTime = DateTime.FromOADate(startTime);
        extent.StartTimeSpecified = true;
      }
      if (hasEndTime)
      {
        extent.EndTime = DateTime.FromOADate(endTime);
        extent.EndTimeSpecified = true;
      }
      extent.TimeReference = Controls.CurrentTimeExtent?.TimeReference ?? _map?.TimeReference;
      Controls.CurrentTimeExtent = extent;
      UpdateZoomReadout();
    }

    /// <summary>A simulation layer played to a new position.</summary>
    public void OnSimulationPositionChanged(int layerId, float currentPlaybackPosition) => Controls.OnSimulationPositionChanged(layerId, currentPlaybackPosition);

    /// <summary>The frames a simulation layer keeps in its cache changed.</summary>
    public void OnSimulationCacheChanged(int layerId, float[] savedFrames) => Controls.OnSimulationCacheChanged(layerId, savedFrames);

    /// <summary>The viewer started a new query session.</summary>
    public void OnQuerySessionIDChanged(int querySessionID) => _querySessionID = querySessionID;

    #endregion
  }
}
