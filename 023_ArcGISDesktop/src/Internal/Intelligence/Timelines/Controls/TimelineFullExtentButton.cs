/*
 * Resets the current timeline's time units to unknown on the main CIM thread, and keeps the button
 * enabled only while there is a timeline.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelineFullExtentButton : TimelineRibbonButtonApplyChangeAsyncBase
	{
		/// <summary>
		/// Gives a completed task without doing anything when the timeline is null or not attached
		/// to a map.
		/// </summary>
		protected override Task ApplyChangeAsync(Timeline timeline)
		{
			if (timeline == null)
			{
				return Task.CompletedTask;
			}
			IInternalTimeline timelineInternal = timeline;
			if (((MapMember)timeline).Map == null)
			{
				return Task.CompletedTask;
			}
			// SetUnits runs inside QueuedTask.Run, and the task it returns is what the base class
			// starts without awaiting.
			return QueuedTask.Run(delegate
			{
				timelineInternal.SetUnits(esriTimeUnits.esriTimeUnitsUnknown);
			});
		}

		protected override void OnUpdate()
		{
			// Without a pane, the button keeps its last state.
			if (base.CurrentTimelinePane == null)
			{
				return;
			}
			Timeline currentTimeline = base.CurrentTimeline;
			if (currentTimeline == null)
			{
				// Each state is written only when it differs from the wanted value.
				if (base.Enabled)
				{
					base.Enabled = false;
				}
				if (base.IsChecked)
				{
					base.IsChecked = false;
				}
			}
			else if (!base.Enabled)
			{
				base.Enabled = true;
			}
		}
	}
}
