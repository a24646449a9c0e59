/*
 * Base for timeline buttons whose click starts an asynchronous change to the current timeline
 * without awaiting it; subclasses supply ApplyChangeAsync.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal abstract class TimelineRibbonButtonApplyChangeAsyncBase : TimelineRibbonButtonBase
    {
        protected override void OnClick()
        {
            // The timeline is read once and may be null, so ApplyChangeAsync must handle a null
            // argument.
            var timeline = CurrentTimeline;

            ProHelper.NonAwaitCall(
                ApplyChangeAsync(timeline));
        }

        protected abstract Task ApplyChangeAsync(Timeline timeline);
    }
}
