/*
 * On click, reads the current timeline, which may be null, and hands it to the subclass's
 * ApplyChangeAsync. The returned task is started without being awaited, so overrides must handle
 * null themselves.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Mapping;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal abstract partial class TimelineRibbonButtonApplyChangeAsyncBase : TimelineRibbonButtonBase
	{
		protected abstract Task ApplyChangeAsync(Timeline timeline);

		protected override void OnClick()
		{
			Timeline currentTimeline = base.CurrentTimeline;
			ProHelper.NonAwaitCall(ApplyChangeAsync(currentTimeline));
		}
	}
}
