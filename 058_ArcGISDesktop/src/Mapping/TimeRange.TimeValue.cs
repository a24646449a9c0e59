using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public partial class TimeRange
  {
    /// <summary>The range of a CIM time value: an extent's start and end, or an instant as start and end; null for none.</summary>
    internal static TimeRange FromTimeValue(TimeValue value) => value switch
    {
      TimeExtent extent => new TimeRange(extent.StartTime, extent.EndTime),
      TimeInstant instant => new TimeRange(instant.Time, instant.Time),
      _ => null
    };
  }
}
