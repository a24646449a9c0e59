/*
 * Base for timeline buttons that finds the pane they act on: the active pane if it is a timeline
 * map pane, otherwise the module's last active timeline map pane.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal class TimelineButtonBase : Button
	{
		protected TimelineMapPaneViewModel CurrentTimelinePane =>
			FrameworkApplication.Panes?.ActivePane as TimelineMapPaneViewModel ??
			TimelineModule.Instance.LastActiveTimelineMapPane;
	}
}
