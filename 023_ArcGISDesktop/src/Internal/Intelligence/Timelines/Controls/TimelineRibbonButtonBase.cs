/*
 * Gives the current pane's TimelineMapping as the current timeline. It is null when there is no
 * pane or the pane has no mapping.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal class TimelineRibbonButtonBase : TimelineButtonBase
	{
		protected Timeline CurrentTimeline => base.CurrentTimelinePane?.TimelineMapping;
	}
}
