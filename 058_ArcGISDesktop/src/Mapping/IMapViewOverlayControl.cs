using System.Windows;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A control shown as an overlay on a map view.
  /// </summary>
  public interface IMapViewOverlayControl
  {
    /// <summary>
    /// Gets the control to show on the map view.
    /// </summary>
    FrameworkElement Control { get; }

    /// <summary>
    /// Gets whether the control can be moved.
    /// </summary>
    bool CanMove { get; }

    /// <summary>
    /// Gets whether the control can be resized horizontally.
    /// </summary>
    bool CanResizeHorizontally { get; }

    /// <summary>
    /// Gets whether the control can be resized vertically.
    /// </summary>
    bool CanResizeVertically { get; }

    /// <summary>
    /// Gets the position of the control relative to the map view.
    /// </summary>
    OverlayControlRelativePosition RelativePosition { get; }

    /// <summary>
    /// Gets the initial horizontal position as a ratio of the map view width.
    /// </summary>
    double InitialXRatio { get; }

    /// <summary>
    /// Gets the initial vertical position as a ratio of the map view height.
    /// </summary>
    double InitialYRatio { get; }
  }
}
