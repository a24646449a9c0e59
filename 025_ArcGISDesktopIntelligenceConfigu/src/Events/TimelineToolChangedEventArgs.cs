/*
 * Payload that carries only the timeline map pane view model; the constructor is internal, so only
 * this assembly can create it, and the value is stored unchecked.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;

namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
	internal sealed class TimelineToolChangedEventArgs : EventBase
	{
		/// <summary>
		/// The <see cref="ITimelineMapPaneViewModel"/> for the Timeline Views
		/// </summary>
		internal ITimelineMapPaneViewModel TimelineMapPaneViewModel { get; }

		internal TimelineToolChangedEventArgs(ITimelineMapPaneViewModel timelineMapPaneViewModel)
		{

			TimelineMapPaneViewModel = timelineMapPaneViewModel;

		}
	}
}
