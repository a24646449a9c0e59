namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The time settings of a map member: the fields its time is read from, the step between
  /// intervals, the offset applied and whether time limits only the member's extent.
  /// </summary>
  public class TimeParameters
  {
    /// <summary>The field that holds each row's start time.</summary>
    public string StartTimeFieldName { get; set; }

    /// <summary>The field that holds each row's end time.</summary>
    public string EndTimeFieldName { get; set; }

    /// <summary>Whether time limits only the extent of the member rather than its rows.</summary>
    public bool IsExtentOnlyTime { get; set; }

    /// <summary>The offset added to the member's times, or null.</summary>
    public TimeDelta TimeOffset { get; set; }

    /// <summary>How the member's time is divided into intervals.</summary>
    public TimeIntervalType TimeIntervalType { get; set; }

    /// <summary>The step between intervals, or null.</summary>
    public TimeDelta StepInterval { get; set; }
  }

  /// <summary>A length of time: a count of time units.</summary>
  public class TimeDelta
  {
    public TimeDelta(double duration, TimeUnit unit)
    {
      Duration = duration;
      Unit = unit;
    }

    public double Duration { get; }

    public TimeUnit Unit { get; }
  }
}
