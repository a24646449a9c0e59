using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The timeline's settings as its CIM timeline gives them (the values of <see cref="TimelineProperty"/>).</summary>
  public sealed partial class Timeline
  {
    /// <summary>The time units the timeline is scaled in.</summary>
    public esriTimeUnits Units { get; internal set; }

    /// <summary>The start of the timeline's extent, or null when unset.</summary>
    public TimeInstant StartTime { get; internal set; }

    /// <summary>The end of the timeline's extent, or null when unset.</summary>
    public TimeInstant EndTime { get; internal set; }

    public bool ShowSwimlanes { get; internal set; }

    public bool ShowSwimlaneLabels { get; internal set; }

    /// <summary>Whether the timeline shows only the events within the map's time.</summary>
    public bool HonorTimeSlider { get; internal set; }

    /// <summary>Whether the timeline shows only the selected events.</summary>
    public bool HonorSelection { get; internal set; }

    /// <summary>Whether the timeline shows only the events within the map's extent.</summary>
    public bool HonorExtent { get; internal set; }

    /// <summary>Whether the timeline shows only the events within the map's range.</summary>
    public bool HonorRange { get; internal set; }

    /// <summary>Whether the timeline shows its events on a slider or in swimlanes.</summary>
    public TimelineViewType ViewType { get; internal set; }

    /// <summary>The time units the timeline bins its events by.</summary>
    public esriTimeUnits BinningTimespan { get; internal set; }
  }
}
