using System;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.MotionImagery.Events
{
  /// <summary>
  /// A decoded KLV local set (its keys and values) that the player published.
  /// </summary>
  public class KLVPublishedEventArgs : EventArgs
  {
    public KLVPublishedEventArgs(INativePropertySet klv)
    {
      KLV = klv;
    }

    public INativePropertySet KLV { get; }
  }
}
