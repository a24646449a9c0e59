using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class ScreenOverlayHelpers
  {
    /// <summary>
    /// Deep copies of the animation's screen graphics. They keep their positions: these count from
    /// the zero point only while the edit pane moves them (as AnimCopyHelper.CopyTrack keeps them).
    /// </summary>
    public static CIMAnimationScreenGraphic[] CopyScreenGraphics(CIMAnimationScreenGraphic[] screenGraphics, MapPoint zeroPoint)
    {
      return screenGraphics?.Select(graphic => graphic == null ? null : (CIMAnimationScreenGraphic)CIMObject.Clone(graphic)).ToArray();
    }

    /// <summary>The overlay that stands for a screen graphic; aliasChanged is told when its alias changes.</summary>
    public static ScreenOverlayGraphic CreateScreenOverlay(CIMAnimationScreenGraphic screenGraphic, Action<ScreenOverlayGraphic> aliasChanged)
    {
      return new ScreenOverlayGraphic { ScreenGraphic = screenGraphic, AliasChanged = aliasChanged };
    }
  }
}
