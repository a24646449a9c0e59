/*
 * Defines event arguments that carry a single timeline map pane view model.
 * TimelineToolChangedEvent ties those arguments to the generic base event, so subscribers receive
 * the pane in question.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Intelligence.Events;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Events
{
	internal sealed class TimelineToolChangedEventArgs : EventBase
	{
		internal TimelineMapPaneViewModel TimelineMapPaneViewModel { get; }

		internal TimelineToolChangedEventArgs(TimelineMapPaneViewModel timelineMapPaneViewModel)
		{
			TimelineMapPaneViewModel = timelineMapPaneViewModel;
		}
	}

	internal sealed class TimelineToolChangedEvent : GenericBaseEvent<TimelineToolChangedEvent, TimelineToolChangedEventArgs>
	{
	}
}
