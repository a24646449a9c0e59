using System.Windows;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A control shown as an overlay on a map view: the control, whether it can be moved and
  /// resized, and where it first stands (its position relative to the view and the ratios of the
  /// view's width and height).
  /// </summary>
  public partial class MapViewOverlayControl : IMapViewOverlayControl
  {
    public MapViewOverlayControl(FrameworkElement control, bool canMove, bool canResizeHorizontally, bool canResizeVertically,
      OverlayControlRelativePosition relativePosition = OverlayControlRelativePosition.TopLeft, double initialXRatio = 0.0, double initialYRatio = 0.0)
    {
      Control = control;
      CanMove = canMove;
      CanResizeHorizontally = canResizeHorizontally;
      CanResizeVertically = canResizeVertically;
      RelativePosition = relativePosition;
      InitialXRatio = initialXRatio;
      InitialYRatio = initialYRatio;
    }

    public FrameworkElement Control { get; }

    public bool CanMove { get; }

    public bool CanResizeHorizontally { get; }

    public bool CanResizeVertically { get; }

    public OverlayControlRelativePosition RelativePosition { get; }

    public double InitialXRatio { get; }

    public double InitialYRatio { get; }
  }
}
