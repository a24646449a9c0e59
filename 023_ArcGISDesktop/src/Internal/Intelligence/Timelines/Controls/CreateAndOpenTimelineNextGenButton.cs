/*
 * On click, takes the map of the active map view and, only when there is one, starts creating and
 * opening a timeline view for it without awaiting the task.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Mapping;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class CreateAndOpenTimelineNextGenButton : Button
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
