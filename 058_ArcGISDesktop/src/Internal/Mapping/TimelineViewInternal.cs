using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The view of a timeline: a map view over the timeline's map whose native viewer is the timeline
  /// viewer (pointed at the timeline's path).
  /// </summary>
  public partial class TimelineViewInternal : MapViewInternal
  {
    public TimelineViewInternal(int projectID, Map map, CIMMapView cimMapView)
      : base(projectID, map, cimMapView, false)
    {
    }

    /// <summary>The native viewer's timeline side; null until the viewer is made.</summary>
    public ITimelineViewer TimelineViewer => _viewer as ITimelineViewer;

    /// <summary>Whether the view keeps the mouse layout its pane set when the current tool changes (as the presentation view's).</summary>
    public bool BlockDefaultMouseActionsReset { get; set; }

    /// <inheritdoc/>
    public override void SetDefaultMouseActions()
    {
      if (!BlockDefaultMouseActionsReset)
        base.SetDefaultMouseActions();
    }
  }
}
