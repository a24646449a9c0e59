using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A screen overlay graphic as the view edits it: its oriented bounding box in the view's native (device) units and
  /// the size of the view it is drawn in.
  /// </summary>
  internal partial class ScreenOverlayGraphic
  {
    /// <summary>The oriented bounding box of the graphic, in native units.</summary>
    public OrientedBoundingBox OBB { get; } = new OrientedBoundingBox();

    /// <summary>The width of the target view, in native units.</summary>
    public double TargetViewWidth { get; set; }

    /// <summary>The height of the target view, in native units.</summary>
    public double TargetViewHeight { get; set; }

    /// <summary>Native units per screen unit, on each axis.</summary>
    public Vector DeviceScale { get; set; } = new Vector(1, 1);

    /// <summary>The width of the box's screen-space bounds, in screen units.</summary>
    public double OBBEnvelopeWidth => OBB.AABBExtent.Width / DeviceScale.X;

    /// <summary>The height of the box's screen-space bounds, in screen units.</summary>
    public double OBBEnvelopeHeight => OBB.AABBExtent.Height / DeviceScale.Y;

    /// <summary>A point in native units put into screen units.</summary>
    public Vector NativeToScreen(Vector point) => new Vector(point.X / DeviceScale.X, point.Y / DeviceScale.Y);
  }
}
