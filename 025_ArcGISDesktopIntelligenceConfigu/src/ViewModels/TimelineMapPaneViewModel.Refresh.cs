/*
 * Routes the timeline map pane interface's refresh request to the class's own
 * TriggerTimelineControlRefresh.
 */
namespace ArcGIS.Desktop.Intelligence.Configuration.ViewModels
{
    internal sealed partial class TimelineMapPaneViewModel
    {
        void Interfaces.Timeline.ITimelineMapPaneViewModel.TriggerTimelineControlRefresh() => TriggerTimelineControlRefresh();
    }
}
