namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class TimelineLaneDataSource
  {
    /// <summary>The timeline the source's layer belongs to.</summary>
    public Timeline Timeline => TimelineLayer?.Timeline;

    /// <summary>The swimlane the source's layer belongs to.</summary>
    public TimelineSwimlane Swimlane => TimelineLayer?.Swimlane;
  }
}
