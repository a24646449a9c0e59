using System.Windows;
using System.Windows.Media;
using Anchor = ArcGIS.Core.CIM.Anchor;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>Point and anchor arithmetic of the screen overlays' oriented bounding boxes.</summary>
  internal static partial class ScreenOverlayHelpers
  {
    /// <summary>The point put through the transform, its translation included.</summary>
    public static Vector TransformPoint(Matrix transform, Vector point) => (Vector)transform.Transform((Point)point);

    /// <summary>The anchor across the box: a corner's diagonal one, a midpoint's facing one; the center is its own.</summary>
    public static Anchor GetOppositeAnchor(Anchor anchor) => anchor switch
    {
      Anchor.TopLeftCorner => Anchor.BottomRightCorner,
      Anchor.BottomRightCorner => Anchor.TopLeftCorner,
      Anchor.TopRightCorner => Anchor.BottomLeftCorner,
      Anchor.BottomLeftCorner => Anchor.TopRightCorner,
      Anchor.TopMidPoint => Anchor.BottomMidPoint,
      Anchor.BottomMidPoint => Anchor.TopMidPoint,
      Anchor.LeftMidPoint => Anchor.RightMidPoint,
      Anchor.RightMidPoint => Anchor.LeftMidPoint,
      _ => anchor
    };

    /// <summary>Where the anchor lies on the extent (the center for any anchor that is not a corner or a midpoint).</summary>
    public static Vector Extent2Anchor(Anchor anchor, RectangleD extent) => anchor switch
    {
      Anchor.TopLeftCorner => new Vector(extent.Left, extent.Top),
      Anchor.TopMidPoint => new Vector(extent.Center.X, extent.Top),
      Anchor.TopRightCorner => new Vector(extent.Right, extent.Top),
      Anchor.LeftMidPoint => new Vector(extent.Left, extent.Center.Y),
      Anchor.RightMidPoint => new Vector(extent.Right, extent.Center.Y),
      Anchor.BottomLeftCorner => new Vector(extent.Left, extent.Bottom),
      Anchor.BottomMidPoint => new Vector(extent.Center.X, extent.Bottom),
      Anchor.BottomRightCorner => new Vector(extent.Right, extent.Bottom),
      _ => extent.Center
    };
  }
}
