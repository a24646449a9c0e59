using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Intelligence.Events;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Events
{
	/// <summary>
	/// Carries whether a timeline pane became active or inactive, with the pane's view model.
	/// </summary>
	internal sealed class TimelineActivatedEventArgs : EventBase
	{
		public bool IsActive { get; }

		internal TimelineMapPaneViewModel TimelineMapPaneViewModel { get; }

		internal TimelineActivatedEventArgs(bool isActive, TimelineMapPaneViewModel timelineMapPaneViewModel)
		{
			IsActive = isActive;
			TimelineMapPaneViewModel = timelineMapPaneViewModel;
		}
	}

	/// <summary>
	/// Timeline activated event. Use this event to listen for timeline pane activated changes.
	/// </summary>
	internal sealed class TimelineActivatedEvent : GenericBaseEvent<TimelineActivatedEvent, TimelineActivatedEventArgs>
	{
	}
}
