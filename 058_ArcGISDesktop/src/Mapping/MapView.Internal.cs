using System.ComponentModel;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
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

    /// <summary>Removes an element shown over the view; false when the view did not show it.</summary>
    public bool RemoveOverlayControl(UIElement element) => MapViewInternal?.RemoveOverlayControl(element) ?? false;

    /// <summary>Selects the elements of a graphics layer that a geometry holds (or touches).</summary>
    public void SelectElements(GraphicsLayer graphicsLayer, Geometry geometry, SelectionCombinationMethod method, bool isWhollyWithin)
    {
      MapViewInternal?.SelectElements(graphicsLayer, geometry, method, isWhollyWithin);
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
        MapViewInternal.PropertyChanged += OnMapViewInternalPropertyChanged;
      else
        MapViewInternal.PropertyChanged -= OnMapViewInternalPropertyChanged;
    }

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
