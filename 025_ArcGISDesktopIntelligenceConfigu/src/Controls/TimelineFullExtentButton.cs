/*
 * On click, sets the current timeline's units to esriTimeUnitsUnknown on Pro's worker thread;
 * OnUpdate disables and unchecks the button while the timeline pane has no timeline.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    sealed class TimelineFullExtentButton : TimelineRibbonButtonApplyChangeAsyncBase
    {
        protected override Task ApplyChangeAsync(Timeline timeline)
        {
            if (timeline == null) return Task.CompletedTask;

            var internalTimeline = ((IInternalTimeline)timeline);

            // A timeline without a map is left unchanged and an already completed task is
            // returned.
            if (timeline.Map == null) return Task.CompletedTask;

            // QueuedTask.Run performs the change on Pro's main CIM thread and returns its task to
            // the caller.
            return QueuedTask.Run(() =>
            {
                internalTimeline.SetUnits(esriTimeUnits.esriTimeUnitsUnknown);
            });
        }

        protected override void OnUpdate()
        {
            // With no timeline pane at all, the button's state is left as it was.
            if (CurrentTimelinePane == null) return;

            if (CurrentTimeline == null)
            {
                if (Enabled)
                    Enabled = false;

                if (IsChecked == true)
                    IsChecked = false;

                return;
            }

            if (!Enabled)
                Enabled = true;
        }
    }
}
