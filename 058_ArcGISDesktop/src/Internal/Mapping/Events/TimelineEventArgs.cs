using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>The timelines added to or removed from a map.</summary>
  public sealed class TimelineEventArgs : System.EventArgs
  {
    public TimelineEventArgs(IReadOnlyList<Timeline> timelines)
    {
      Timelines = timelines ?? new Timeline[0];
    }

    public IReadOnlyList<Timeline> Timelines { get; }
  }

  /// <summary>The timelines about to be removed from a map; a subscriber may cancel the removal.</summary>
  public sealed class TimelinesRemovingEventArgs : CancelEventArgs
  {
    public TimelinesRemovingEventArgs(IReadOnlyList<Timeline> timelines)
    {
      Timelines = timelines ?? new Timeline[0];
    }

    public IReadOnlyList<Timeline> Timelines { get; }
  }
}
