using System;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The mouse over a map view, for the current map tool: where it is in the view's client area (pixels).</summary>
  public class MapViewMouseEventArgs : EventArgs
  {
    public MapViewMouseEventArgs(MapView mapView, Point clientPoint)
    {
      MapView = mapView;
      ClientPoint = clientPoint;
    }

    /// <summary>The view the mouse is over.</summary>
    public MapView MapView { get; }

    /// <summary>The mouse's position in the view's client area, in pixels.</summary>
    public Point ClientPoint { get; }

    /// <summary>Set by the tool: it takes the event (a mouse button's event then goes to its Handle...Async).</summary>
    public bool Handled { get; set; }
  }

  /// <summary>A mouse button pressed or released over a map view.</summary>
  public class MapViewMouseButtonEventArgs : MapViewMouseEventArgs
  {
    public MapViewMouseButtonEventArgs(MapView mapView, Point clientPoint, MouseButton changedButton)
      : base(mapView, clientPoint)
    {
      ChangedButton = changedButton;
    }

    /// <summary>The button pressed or released.</summary>
    public MouseButton ChangedButton { get; }
  }
}
