using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The public view as the face of a pane's internal map view: its viewer id, size and overlays
  /// come from the internal view, and it tells the program of the internal view's drawing, scene
  /// drawing mode and field of view changes.
  /// </summary>
  public sealed partial class MapView : IMapViewInternal
  {
    private bool _eventsConnected;

    internal MapView(MapViewInternal mapView)
      : this(mapView?.Map)
    {
      MapViewInternal = mapView;
      ConnectToEvents(true);
    }

    /// <summary>The internal view this view is bound to.</summary>
    internal MapViewInternal MapViewInternal { get; }

    /// <summary>The id of the view's viewer (-1 without an internal view).</summary>
    public int ViewerID => MapViewInternal?.ViewerID ?? -1;

    /// <summary>The size of the view's window in pixels.</summary>
    public Size GetViewSize() => MapViewInternal?.GetViewSize() ?? Size.Empty;

    /// <summary>Lets the machine lock (or not) while the view's viewer plays.</summary>
    internal void SetCanMachineStayUnlockedState(bool canStayUnlocked) => MapViewInternal?.SetCanMachineStayUnlockedState(canStayUnlocked);

    /// <summary>Shows a WPF element over the view.</summary>
    public void AddOverlayControl(UIElement element) => MapViewInternal?.AddOverlayControl(element);

    /// <summary>Draws the view again (with <paramref name="clearCache"/> from its data, not its cache).</summary>
    public void Redraw(bool clearCache) => MapViewInternal?.Redraw(clearCache);

    /// <summary>Zooms the view to the layer's extent; false without an internal view or a layer.</summary>
    public Task<bool> ZoomToAsync(Layer layer)
    {
      if (MapViewInternal == null || layer == null)
        return Task.FromResult(false);
      MapViewInternal.ZoomToLayer(layer);
      return Task.FromResult(true);
    }

    /// <summary>Removes an element shown over the view; false when the view did not show it.</summary>
    public bool RemoveOverlayControl(UIElement element) => MapViewInternal?.RemoveOverlayControl(element) ?? false;

    /// <summary>Selects the elements of the map's graphics layers that a geometry holds (or touches).</summary>
    public void SelectElements(Geometry geometry, SelectionCombinationMethod method, bool isWhollyWithin)
    {
      foreach (var graphicsLayer in Map?.GetLayersAsFlattenedList().OfType<GraphicsLayer>() ?? Enumerable.Empty<GraphicsLayer>())
        SelectElements(graphicsLayer, geometry, method, isWhollyWithin);
    }

    /// <summary>Selects the elements of a graphics layer that a geometry holds (or touches).</summary>
    public void SelectElements(GraphicsLayer graphicsLayer, Geometry geometry, SelectionCombinationMethod method, bool isWhollyWithin)
    {
      MapViewInternal?.SelectElements(graphicsLayer, geometry, method, isWhollyWithin);
    }

    /// <summary>
    /// Exports the view to the format's file as the view shows it; runs on the worker thread and
    /// returns when the file is written.
    /// </summary>
    public void Export(ExportFormat exportFormat)
    {
      Internal.Mapping.Utilities.EnsureWorkerThread();
      ExportInternal(ArcGIS.Desktop.Core.Project.Current.GetID(), Map.URI, exportFormat, null);
    }

    /// <summary>
    /// Exports a map of the repository given (the project's, or a background job's copy of it) as
    /// this view shows it (its definition, camera viewpoint and extent) to the format's file type and
    /// settings; the callback hears of the progress.
    /// </summary>
    internal void ExportInternal(int repositoryID, string mapURI, ExportFormat exportFormat, IExportEventsCallback exportEventsCallback)
    {
      var cimMapView = new CIMMapView();
      MapViewInternal.QueryDefinition(cimMapView);
      var viewParameters = new Internal.DesktopService.MapViewParameters { viewPoint = MapViewInternal.Camera.Viewpoint };
      var export = Internal.Mapping.Utilities.PopulateExportParameters(exportFormat);
      MappingModule.Current.MapAuthoringService.Export(repositoryID, mapURI, cimMapView.ToXml(), viewParameters, export.Item2, export.Item1, exportEventsCallback, MapViewInternal.Extent?.ToXml());
    }

    /// <summary>
    /// Follows the internal view's changes (drawing paused, scene drawing mode, field of view) and
    /// tells the program of them; the internal view stops it while it takes a stored definition.
    /// </summary>
    internal void ConnectToEvents(bool connect)
    {
      if (MapViewInternal == null || connect == _eventsConnected)
        return;
      _eventsConnected = connect;
      if (connect)
      {
        MapViewInternal.PropertyChanged += OnMapViewInternalPropertyChanged;
        MapViewInternal.ViewerDrawingCompleted += OnViewerDrawingCompleted;
      }
      else
      {
        MapViewInternal.PropertyChanged -= OnMapViewInternalPropertyChanged;
        MapViewInternal.ViewerDrawingCompleted -= OnViewerDrawingCompleted;
      }
    }

    private void OnViewerDrawingCompleted(object sender, System.EventArgs e) => DrawCompleteEvent.Publish(new MapViewEventArgs(this));

    private void OnMapViewInternalPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case nameof(Internal.Mapping.MapViewInternal.PauseDrawing):
          PauseDrawingChangedEvent.Publish(new PauseDrawingChangedEventArgs(this, MapViewInternal.PauseDrawing));
          break;
        case nameof(Internal.Mapping.MapViewInternal.SceneDrawingMode):
          SceneDrawingModeChangedEvent.Publish(new MapViewEventArgs(this));
          break;
        case nameof(Internal.Mapping.MapViewInternal.FieldOfView):
          FieldOfViewChangedEvent.Publish(new MapViewEventArgs(this));
          break;
      }
    }
  }
}
