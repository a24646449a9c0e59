using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The base of the tools that work in the active map view. While the tool is current it takes
  /// the view's mouse (as client points of the view: On...Mouse... first, then, when it marks the
  /// event handled, Handle...Async), a sketch tool sketches in the view (SketchType, in map or
  /// screen coordinates) and hears when the sketch is finished or cancelled, and the tool's
  /// embeddable control (ControlID) and overlay control (OverlayControlID) are made for it.
  /// </summary>
  public abstract partial class MapTool : Tool
  {
    private MapViewInternal _activeView;
    private SubscriptionToken _sketchCompleteToken;
    private SubscriptionToken _sketchCancelledToken;
    private UserControl _overlayControl;
    private EmbeddableControl _overlayEmbeddableControl;

    protected MapTool()
    {
    }

    /// <summary>The tool sketches in the view.</summary>
    protected bool IsSketchTool { get; set; }

    /// <summary>The kind of geometry the tool sketches.</summary>
    protected SketchGeometryType SketchType { get; set; }

    /// <summary>Whether the sketch is in the map's coordinates or the view's (screen).</summary>
    protected SketchOutputMode SketchOutputMode { get; set; } = SketchOutputMode.Map;

    /// <summary>The sketch snaps.</summary>
    protected bool UseSnapping { get; set; }

    /// <summary>Holding the shift key while the tool is active selects in the view.</summary>
    protected bool UseSelection { get; set; }

    /// <summary>The sketch follows the current editing template.</summary>
    protected bool UsesCurrentTemplate { get; set; }

    /// <summary>The editing template the tool creates with: the current one while UsesCurrentTemplate is set, else none.</summary>
    protected EditingTemplate CurrentTemplate => UsesCurrentTemplate ? EditingTemplate.CurrentTemplateSource?.Invoke() : null;

    /// <summary>A sketch is finished when the mouse button is released (a drag sketch).</summary>
    protected bool CompleteSketchOnMouseUp { get; set; }

    /// <summary>The ID of the tool's context menu.</summary>
    protected string ContextMenuID { get; set; }

    /// <summary>The ID of the tool's context toolbar.</summary>
    protected string ContextToolbarID { get; set; }

    /// <summary>The ID of the embeddable control the tool shows with its options.</summary>
    protected string ControlID { get; set; }

    /// <summary>The ID of the embeddable control the tool shows over the view.</summary>
    protected string OverlayControlID { get; set; }

    /// <summary>The view model of the tool's embeddable control (null without ControlID).</summary>
    protected EmbeddableControl EmbeddableControl { get; private set; }

    /// <summary>The view the tool works in.</summary>
    protected MapView ActiveMapView => MappingModule.GetPublicMapView(_activeView);

    /// <summary>Called when the tool becomes current, or moves to another view.</summary>
    protected virtual Task OnToolActivateAsync(bool hasMapViewChanged)
    {
      return Task.CompletedTask;
    }

    /// <summary>Called when the tool stops being current, or leaves its view for another.</summary>
    protected virtual Task OnToolDeactivateAsync(bool hasMapViewChanged)
    {
      return Task.CompletedTask;
    }

    /// <summary>The sketch is finished; true when the tool used it.</summary>
    protected virtual Task<bool> OnSketchCompleteAsync(Geometry geometry)
    {
      return Task.FromResult(false);
    }

    /// <summary>The sketch is cancelled.</summary>
    protected virtual Task<bool> OnSketchCanceledAsync()
    {
      return Task.FromResult(false);
    }

    protected virtual void OnToolMouseDown(MapViewMouseButtonEventArgs e) { }

    protected virtual void OnToolMouseUp(MapViewMouseButtonEventArgs e) { }

    protected virtual void OnToolMouseMove(MapViewMouseEventArgs e) { }

    /// <summary>A mouse button pressed that OnToolMouseDown marked handled.</summary>
    protected virtual Task HandleMouseDownAsync(MapViewMouseButtonEventArgs e)
    {
      return Task.CompletedTask;
    }

    /// <summary>A mouse button released that OnToolMouseUp marked handled.</summary>
    protected virtual Task HandleMouseUpAsync(MapViewMouseButtonEventArgs e)
    {
      return Task.CompletedTask;
    }

    /// <summary>Finishes the sketch (OnSketchCompleteAsync then takes it).</summary>
    protected Task<bool> FinishSketchAsync()
    {
      if (_activeView == null || !IsSketchTool)
        return Task.FromResult(false);
      _activeView.FinishEditSketch();
      return Task.FromResult(true);
    }

    /// <summary>The geometry sketched so far (null without a sketch).</summary>
    protected Task<Geometry> GetCurrentSketchAsync()
    {
      var view = _activeView;
      return QueuedTask.Run(() => view?.GetEditSketchGeometry<Geometry>());
    }

    /// <summary>Throws the sketch away and starts a new one.</summary>
    protected Task ClearSketchAsync()
    {
      if (_activeView != null && IsSketchTool)
      {
        _activeView.ClearEditSketch();
        StartSketch(_activeView);
      }
      return Task.CompletedTask;
    }

    protected override Task OnActivateAsync(bool active)
    {
      return active ? ActivateAsync(false) : DeactivateAsync(false);
    }

    /// <summary>The tool moves from the view of the pane left to the view of the pane now active.</summary>
    protected override Task OnPaneActivateAsync(bool isActive)
    {
      return isActive ? ActivateAsync(true) : DeactivateAsync(true);
    }

    private async Task ActivateAsync(bool hasMapViewChanged)
    {
      _activeView = MappingModule.ActiveMapViewInternal;
      if (!string.IsNullOrEmpty(ControlID) && EmbeddableControl == null)
        EmbeddableControl = EmbeddableControl.Create(ControlID).Item1;
      if (_activeView != null)
      {
        if (_sketchCompleteToken == null)
          _sketchCompleteToken = MapSketchComplete.Subscribe(OnMapSketchComplete);
        if (_sketchCancelledToken == null)
          _sketchCancelledToken = MapSketchCancelled.Subscribe(OnMapSketchCancelled);
        if (!string.IsNullOrEmpty(OverlayControlID))
        {
          var overlay = EmbeddableControl.Create(OverlayControlID);
          _overlayEmbeddableControl = overlay.Item1;
          _overlayControl = overlay.Item2;
          if (_overlayControl != null)
            _activeView.AddOverlayControl(_overlayControl);
        }
        if (IsSketchTool)
          StartSketch(_activeView);
      }
      await OnToolActivateAsync(hasMapViewChanged);
    }

    private async Task DeactivateAsync(bool hasMapViewChanged)
    {
      MapSketchComplete.Unsubscribe(_sketchCompleteToken);
      _sketchCompleteToken = null;
      MapSketchCancelled.Unsubscribe(_sketchCancelledToken);
      _sketchCancelledToken = null;
      await OnToolDeactivateAsync(hasMapViewChanged);
      if (_activeView != null)
      {
        if (_overlayControl != null)
          _activeView.RemoveOverlayControl(_overlayControl);
        if (IsSketchTool)
        {
          _activeView.ClearEditSketch();
          _activeView.ResetUserInputMode();
        }
      }
      _overlayControl = null;
      _overlayEmbeddableControl?.Dispose();
      _overlayEmbeddableControl = null;
      if (!hasMapViewChanged && !KeepControlOpenAfterDeactivation)
      {
        EmbeddableControl?.Dispose();
        EmbeddableControl = null;
      }
      _activeView = null;
    }

    /// <summary>Puts the view into sketching the tool's geometry.</summary>
    private void StartSketch(MapViewInternal view)
    {
      view.UserInputMode = UserInputMode.Default;
      view.SnapEnabled = UseSnapping;
      if (SketchOutputMode == SketchOutputMode.Screen)
        view.StartEditSketchScreen(SketchType);
      else
        view.StartEditSketch(SketchType, null);
    }

    private async void OnMapSketchComplete(MapSketchFinishedEventArgs e)
    {
      if (e.MapView == null || e.MapView != _activeView || FrameworkApplication.ActiveTool != this)
        return;
      await OnSketchCompleteAsync(e.GeometryString);
      if (_activeView == e.MapView && IsSketchTool)
        StartSketch(_activeView);
    }

    private async void OnMapSketchCancelled(MapSketchCancelledEventArgs e)
    {
      if (e.MapView == null || e.MapView != _activeView || FrameworkApplication.ActiveTool != this)
        return;
      await OnSketchCanceledAsync();
    }

    protected override async void OnMouseDown(MouseButtonEventArgs e)
    {
      var args = MouseButtonArgs(e);
      if (args == null)
        return;
      OnToolMouseDown(args);
      if (args.Handled)
        await HandleMouseDownAsync(args);
    }

    protected override async void OnMouseUp(MouseButtonEventArgs e)
    {
      var args = MouseButtonArgs(e);
      if (args == null)
        return;
      OnToolMouseUp(args);
      if (args.Handled)
        await HandleMouseUpAsync(args);
      if (CompleteSketchOnMouseUp && IsSketchTool && e.ChangedButton == MouseButton.Left)
        await FinishSketchAsync();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      var mapView = ActiveMapView;
      if (mapView != null)
        OnToolMouseMove(new MapViewMouseEventArgs(mapView, ClientPoint(e)));
    }

    private MapViewMouseButtonEventArgs MouseButtonArgs(MouseButtonEventArgs e)
    {
      var mapView = ActiveMapView;
      return mapView == null ? null : new MapViewMouseButtonEventArgs(mapView, ClientPoint(e), e.ChangedButton);
    }

    /// <summary>Where the mouse is in the active pane's view, in the device's pixels (the viewer's client coordinates).</summary>
    private static Point ClientPoint(MouseEventArgs e)
    {
      var element = FrameworkApplication.Panes?.ActivePane?.Content as System.Windows.Media.Visual;
      if (element is not IInputElement inputElement)
        return default(Point);
      var point = e.GetPosition(inputElement);
      var source = PresentationSource.FromVisual(element);
      return source?.CompositionTarget == null ? point : source.CompositionTarget.TransformToDevice.Transform(point);
    }
  }
}
