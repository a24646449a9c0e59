using ArcGIS.Desktop.Internal.Mapping;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
	/// <summary>
	/// A toggle button that turns the display of lane labels on and off.
	/// </summary>
	internal sealed class TimelineShowLaneLabelsButton : TimelineRibbonButtonApplyChangeAsyncBase
	{
		/// <summary>
		/// Called when the button is clicked, which changes the <see cref="Timeline.ShowSwimlaneLabels"/> property.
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

			bool currentShowLaneLabelsState = timeline.ShowSwimlaneLabels;

			// The flipped value comes from the label setting alone, so it may differ from what the
			// button shows while lanes are hidden.
			return QueuedTask.Run(() => internalTimeline.UpdateTimelineProperties(new[] { TimelineProperty.ShowSwimlaneLabels }, new object[] { !currentShowLaneLabelsState }));
		}

		/// <summary>
		/// Updates this button based on the current timeline, if any.
		/// </summary>
		protected override void OnUpdate()
		{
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

			// Labels depend on lanes, so this button is enabled only while lanes are shown.
			if (timeline.ShowSwimlanes)
			{
				if (!Enabled)
				{
					// ensure it is enabled since we have swimlanes showing
					Enabled = true;
				}
			}
			else if (Enabled)
			{
				// nothing to show labels for
				Enabled = false;
			}

			// Labels only show inside lanes, so the button reads unchecked whenever lanes are off,
			// even if the label setting itself is on.
			IsChecked = timeline.ShowSwimlanes && timeline.ShowSwimlaneLabels;
		}
	}
}
