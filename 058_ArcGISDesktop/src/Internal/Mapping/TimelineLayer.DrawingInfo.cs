using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>How a timeline lane draws its events (the CIM timeline lane drawing info's members).</summary>
  public sealed class TimelineLaneDrawingInfo
  {
    /// <summary>How the lane lays its events out (the CIM drawing info's ViewType).</summary>
    public TimelineLaneViewType ViewType { get; internal set; }
  }

  public sealed partial class TimelineLayer
  {
    /// <summary>How the layer's lane draws its events.</summary>
    public TimelineLaneDrawingInfo DrawingInfo { get; } = new TimelineLaneDrawingInfo();
  }

  public sealed partial class TimelineSwimlane
  {
    /// <summary>How the lane draws its events (the CIM swimlane's drawing info).</summary>
    public TimelineLaneDrawingInfo DrawingInfo { get; } = new TimelineLaneDrawingInfo();
  }
}
