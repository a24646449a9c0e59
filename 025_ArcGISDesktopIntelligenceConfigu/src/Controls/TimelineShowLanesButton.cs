using System.Threading.Tasks;

using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
	/// <summary>
	/// A toggle button that turns the display of individual swimlanes on and off.
	/// </summary>
	internal sealed class TimelineShowLanesButton : TimelineRibbonButtonApplyChangeAsyncBase
	{
		/// <summary>
		/// Called when the button is clicked, which changes the <see cref="Timeline.ShowSwimlanes"/> property.
		/// </summary>
		/// <param name="timeline">The current timeline, which is not null.</param>
		protected override Task ApplyChangeAsync(Timeline timeline)
		{
			if (timeline is null)
			{
				return Task.CompletedTask;
			}

			IInternalTimeline internalTimeline = timeline;
			// Without a map there is nothing to apply the change to, so the click does nothing.
			if (timeline.Map is null)
			{
				return Task.CompletedTask;
			}

			bool currentShowSwimlanesState = timeline.ShowSwimlanes;

			// The current value is read before queuing so the toggle flips the state seen at click
			// time; the setter runs on the SDK worker thread.
			return QueuedTask.Run(() => internalTimeline.UpdateTimelineProperties(new[] { TimelineProperty.ShowSwimlanes }, new object[] { !currentShowSwimlanesState }));
		}

		/// <summary>
		/// Updates this button based on the current timeline, if any.
		/// </summary>
		protected override void OnUpdate()
		{
			// With no timeline pane the button keeps whatever state it last had.
			if (CurrentTimelinePane is null)
			{
				// no timeline pane, nothing to update
				return;
			}

			Timeline timeline = CurrentTimeline;
			if (timeline is null)
			{
				// no timeline, so show this button as disabled, unchecked
				if (Enabled)
				{
					Enabled = false;
				}

				if (IsChecked == true)
				{
					IsChecked = false;
				}

				return;
			}

			if (!Enabled)
			{
				// ensure it is enabled if we have a timeline
				Enabled = true;
			}

			// Assigned on every update so the checked state follows changes made to the timeline
			// from elsewhere.
			IsChecked = timeline.ShowSwimlanes;
		}
	}
}
