using System.Windows;
using Anchor = ArcGIS.Core.CIM.Anchor;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>What a point hit on an oriented bounding box: the box, one of its anchors, near an anchor, or nothing.</summary>
  internal class OBBHitTest
  {
    public enum OBBHitTestResult
    {
      None,
      InsideBox,
      OverAnchor,
      CloseByAnchor
    }

    public OBBHitTestResult HitTestResult { get; set; } = OBBHitTestResult.None;

    /// <summary>The point tested, in the box's own coordinates.</summary>
    public Vector HitPoint { get; set; }

    public Vector LastPoint { get; set; }

    /// <summary>The anchor hit or near, and the one across the box from it.</summary>
    public Anchor SnappedAnchor { get; set; } = Anchor.None;

    public Anchor OppositeAnchor { get; set; } = Anchor.None;
  }
}
