/*
 * Switches the current timeline between slider and swimlane view on the main CIM thread. The
 * button is checked while the view is Slider and disabled when there is no timeline.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelineSummaryViewButton : TimelineRibbonButtonApplyChangeAsyncBase
	{
		protected override Task ApplyChangeAsync(Timeline timeline)
		{
			// A null timeline, or one not attached to a map, gives a completed task and no change.
			if (timeline == null)
			{
				return Task.CompletedTask;
			}
			IInternalTimeline timelineInternal = timeline;
			if (((MapMember)timeline).Map == null)
			{
				return Task.CompletedTask;
			}
			// The target view is read before the queued work is scheduled. Slider becomes
			// Swimlane, and any other view type becomes Slider.
			TimelineViewType currentViewTypeState = ((timeline.ViewType == TimelineViewType.Slider) ? TimelineViewType.Swimlane : TimelineViewType.Slider);
			return QueuedTask.Run(delegate
			{
				timelineInternal.SetViewType(currentViewTypeState);
			});
		}

		protected override void OnUpdate()
		{
			// Without a pane, Enabled and IsChecked keep their last values.
			if (base.CurrentTimelinePane == null)
			{
				return;
			}
			Timeline currentTimeline = base.CurrentTimeline;
			if (currentTimeline == null)
			{
				if (base.Enabled)
				{
					base.Enabled = false;
				}
				if (base.IsChecked)
				{
					base.IsChecked = false;
				}
			}
			else
			{
				if (!base.Enabled)
				{
					base.Enabled = true;
				}
				// IsChecked is written on every update while a timeline exists, so it tracks view
				// changes made elsewhere.
				base.IsChecked = currentTimeline.ViewType == TimelineViewType.Slider;
			}
		}
	}
}
