/*
 * Maps each of the four standard targets to its localized name and its fill colour. Both methods
 * switch on the same four values and throw ArgumentOutOfRangeException for any other value, such
 * as an undefined number cast to StandardTarget.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.TargetMarketing;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common
{
  /// <summary>
  /// The names and fill colours of the four standard targets.
  /// </summary>
  internal static class TargetHelper
  {
    /// <summary>
    /// The name is read from the target marketing resource strings at each call rather than kept
    /// here.
    /// </summary>
    public static string GetStandardTargetAlias(StandardTarget target)
    {
      switch (target)
      {
        case StandardTarget.CORE:
          return TargetMarketingRes.TargetName_Core;
        case StandardTarget.DEVELOPMENTAL:
          return TargetMarketingRes.TargetName_Developmental;
        case StandardTarget.NICHE:
          return TargetMarketingRes.TargetName_Niche;
        case StandardTarget.MONITOR:
          return TargetMarketingRes.TargetName_Monitor;
        default:
          throw new ArgumentOutOfRangeException(nameof(target));
      }
    }

    /// <summary>The target's fill colour (called on the queued task).</summary>
    public static CIMColor GetStandardTargetFillColorQT(StandardTarget target)
    {
      // Each call builds a new colour object, so a caller may change the one it gets without
      // affecting later calls.
      switch (target)
      {
        case StandardTarget.CORE:
          // Alpha 100 is the top of the CIM 0 to 100 scale, so all four fills are opaque.
          return new CIMRGBColor { R = 56, G = 168, B = 0, Alpha = 100 };
        case StandardTarget.DEVELOPMENTAL:
          return new CIMRGBColor { R = 0, G = 112, B = 255, Alpha = 100 };
        case StandardTarget.NICHE:
          return new CIMRGBColor { R = 255, G = 170, B = 0, Alpha = 100 };
        case StandardTarget.MONITOR:
          return new CIMRGBColor { R = 178, G = 178, B = 178, Alpha = 100 };
        default:
          throw new ArgumentOutOfRangeException(nameof(target));
      }
    }
  }
}
