/*
 * Same click path through a timeline ribbon base: with an active map, starts creating and opening
 * a timeline view for it, unawaited.
 */
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Mapping;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal class OpenTimelineNextGenButton : TimelineRibbonButtonBase
	{
		protected override void OnClick()
		{
			Map map = MapView.Active?.Map;
			if (map != null)
			{
				ProHelper.NonAwaitCall(TimelineModule.CreateAndOpenTimelineViewNextGenAsync(map));
			}
		}
	}
}
