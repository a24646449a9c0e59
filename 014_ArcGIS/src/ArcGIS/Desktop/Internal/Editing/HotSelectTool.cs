using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Feedback;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// A sketch tool that works on the selection ("hot select"): while it has no selection that it can
  /// use (and needs one) the view selects, otherwise it sketches. Each change of the map's selection
  /// is filtered by the tool (FilterSelection) and then handled (ProcessSelection).
  /// </summary>
  internal abstract class HotSelectTool : SketchTool
  {
    private SubscriptionToken _selectionChanged;
    private MouseEventArgs _lastMouseMove;
    private MouseButtonEventArgs _lastMouseDown;
    private SketchGeometryType _ownSketchType;

    /// <summary>Whether the tool is running its operation; selection changes it makes are not handled meanwhile.</summary>
    protected bool Operating { get; set; }

    /// <summary>Whether the view selects rather than the tool sketching.</summary>
    protected internal bool SelectActive { get; private set; }

    protected Map ActiveMap => ActiveMapView?.Map;

    protected MapViewInternal ActiveMapViewInternal => ActiveMapView?.MapViewInternal;

    protected override async Task OnActivateImpl(bool hasMapViewChanged)
    {
      await base.OnActivateImpl(hasMapViewChanged);
      if (_selectionChanged == null)
        _selectionChanged = MapSelectionChangedEvent.Subscribe(OnMapSelectionChanged);
      await OnSelectionAsync(false);
    }

    protected override async Task OnToolDeactivateAsync(bool hasMapViewChanged)
    {
      if (_selectionChanged != null)
        MapSelectionChangedEvent.Unsubscribe(_selectionChanged);
      _selectionChanged = null;
      await ActivateSelect(false);
      // The tool's cursor feedback goes with the tool.
      var view = ActiveMapViewInternal;
      if (view != null && view.Feedback is ToolCursorFeedback)
        view.Feedback = null;
      await OnDeactivateImpl(hasMapViewChanged);
      await base.OnToolDeactivateAsync(hasMapViewChanged);
    }

    /// <summary>What the tool does when it is deactivated.</summary>
    protected virtual Task OnDeactivateImpl(bool hasMapViewChanged) => Task.CompletedTask;

    private void OnMapSelectionChanged(MapSelectionChangedEventArgs args)
    {
      if (args.Map != null && args.Map == ActiveMap)
        EditUtil.NonAwaitCall(OnSelectionAsync(true));
    }

    /// <summary>
    /// Reads the active map's selection, filters it and handles it. A change of the selection made
    /// by the tool's own operation (fromSelectionEvent while operating) is left to the operation.
    /// </summary>
    protected internal async Task OnSelectionAsync(bool fromSelectionEvent)
    {
      if (fromSelectionEvent && Operating)
        return;
      var map = ActiveMap;
      if (map == null)
        return;
      var selection = await SelectionSetBuilder.QuerySelection(map);
      var tuned = await FilterSelection(selection);
      await ProcessSelection(tuned);
    }

    /// <summary>The part of the selection the tool works on; all of it by default.</summary>
    protected virtual Task<SelectionSetBuilder> FilterSelection(SelectionSetBuilder selectionSet) => Task.FromResult(selectionSet);

    /// <summary>Without a usable selection (where one is needed) the view selects; otherwise the tool sketches.</summary>
    protected virtual async Task ProcessSelection(SelectionSetBuilder tunedSelection)
    {
      if (SelectionSetBuilder.IsNullOrEmpty(tunedSelection) && NeedsSelection)
      {
        await ActivateSelect(true);
        return;
      }
      await ActivateSelect(false);
      await StartSketch();
    }

    /// <summary>Puts the view into selecting features (true) or gives the view back to the tool's sketch (false).</summary>
    protected Task ActivateSelect(bool select)
    {
      if (select == SelectActive)
        return Task.CompletedTask;
      SelectActive = select;
      var view = ActiveMapViewInternal;
      if (select)
      {
        _ownSketchType = SketchType;
        if (view != null)
          view.Feedback = new SelectionFeedback(view, SelectionType.FeatureSelection, SketchGeometryType.Rectangle, false, null);
      }
      else
      {
        SketchType = _ownSketchType == default(SketchGeometryType) ? SketchType : _ownSketchType;
        if (view != null && view.Feedback is SelectionFeedback)
          view.Feedback = null;
      }
      return Task.CompletedTask;
    }

    /// <summary>Starts the tool's sketch again, empty.</summary>
    protected Task StartSketch() => ClearSketchAsync();

    /// <summary>The features under the point of the view (client coordinates) in the layers that the test keeps.</summary>
    protected Task<SelectionSetBuilder> QueryFeatures(Point clientPoint, Func<Layer, bool> keepLayer, bool visualIntersect)
    {
      var mapView = ActiveMapView;
      if (mapView == null)
        return Task.FromResult<SelectionSetBuilder>(null);
      return QueuedTask.Run(() =>
      {
        int tolerance = SelectionSettings.DefaultInteractivePixelTolerance;
        var min = mapView.ClientToMap(new Point(clientPoint.X - tolerance, clientPoint.Y + tolerance));
        var max = mapView.ClientToMap(new Point(clientPoint.X + tolerance, clientPoint.Y - tolerance));
        if (min == null || max == null)
          return null;
        var area = EnvelopeBuilderEx.CreateEnvelope(min, max, mapView.Map?.SpatialReference);
        var found = mapView.GetFeatures(area, visualIntersect);
        var result = new SelectionSetBuilder(mapView.Map);
        foreach (var pair in found.ToDictionary<Layer>())
        {
          if (keepLayer == null || keepLayer(pair.Key))
            foreach (long oid in pair.Value)
              result.Add(pair.Key, oid);
        }
        return result;
      });
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      _lastMouseMove = e;
      base.OnMouseMove(e);
    }

    protected override void OnToolMouseMove(MapViewMouseEventArgs e) => OnMouseMoveImpl(_lastMouseMove, e.ClientPoint);

    /// <summary>The mouse moved over the view to the point (client coordinates).</summary>
    protected virtual void OnMouseMoveImpl(MouseEventArgs e, Point p)
    {
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      _lastMouseDown = e;
      base.OnMouseDown(e);
    }

    protected override void OnToolMouseDown(MapViewMouseButtonEventArgs e)
    {
      if (_lastMouseDown != null)
        EditUtil.NonAwaitCall(OnMouseDownAsync(_lastMouseDown, e.ClientPoint));
    }

    /// <summary>A mouse button went down over the view at the point (client coordinates).</summary>
    protected virtual Task OnMouseDownAsync(MouseButtonEventArgs e, Point p) => Task.CompletedTask;
  }

  /// <summary>
  /// A hot-select tool that stays in sketching after its operation ("sticky"): each finished sketch
  /// runs the operation (PerformOperation); a failure is published with its message.
  /// </summary>
  internal abstract class HotSelectStickyTool : HotSelectTool
  {
    private string _failure;

    protected HotSelectStickyTool()
    {
      SketchType = SketchGeometryType.Line;
    }

    /// <summary>Runs the tool's operation with the finished sketch; false when it failed.</summary>
    protected abstract Task<bool> PerformOperation(Geometry geometry);

    /// <summary>The message published when the operation fails without one of its own.</summary>
    protected virtual string OperationFailedMessage => null;

    /// <summary>Fails the operation with the message.</summary>
    protected Task<bool> OperationFailed(Geometry geometry, string message)
    {
      _failure = message;
      return Task.FromResult(false);
    }

    protected override async Task<bool> OnFinishSketch(Geometry geometry, Dictionary<string, object> attributes)
    {
      if (SelectActive || geometry == null || geometry.IsEmpty)
        return false;
      _failure = null;
      bool succeeded;
      Operating = true;
      try
      {
        succeeded = await PerformOperation(geometry);
      }
      catch (Exception ex)
      {
        EditUtil.BlindCatchHandler(ex);
        _failure = ex.Message;
        succeeded = false;
      }
      finally
      {
        Operating = false;
      }
      if (!succeeded)
        HotSelectOperationEvent.Publish(ToolOperationEvent.OperationFailed, _failure ?? OperationFailedMessage);
      await OnSelectionAsync(false);
      return succeeded;
    }
  }
}
