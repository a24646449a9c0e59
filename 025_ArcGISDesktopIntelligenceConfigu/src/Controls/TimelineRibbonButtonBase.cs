/*
 * Adds the current timeline pane's TimelineMapping as CurrentTimeline, which is null when no pane
 * exists.
 */
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class TimelineRibbonButtonBase : TimelineButtonBase
    {
        protected Timeline CurrentTimeline => CurrentTimelinePane?.TimelineMapping;
    }
}
