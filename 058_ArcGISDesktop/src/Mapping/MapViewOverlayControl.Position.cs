using System;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Where an overlay control was moved to: its position in the view and the ratios of the view's width and height.</summary>
  public class OverlayControlPositionChangedEventArgs : EventArgs
  {
    public OverlayControlPositionChangedEventArgs(double x, double y, double xRatio, double yRatio)
    {
      X = x;
      Y = y;
      XRatio = xRatio;
      YRatio = yRatio;
    }

    public double X { get; }

    public double Y { get; }

    public double XRatio { get; }

    public double YRatio { get; }
  }

  public partial class MapViewOverlayControl
  {
    /// <summary>Raised by the view that shows the control when the control is moved.</summary>
    public event EventHandler<OverlayControlPositionChangedEventArgs> PositionChanged;

    internal void RaisePositionChanged(OverlayControlPositionChangedEventArgs args) => PositionChanged?.Invoke(this, args);
  }
}
