/*
 * Pushes timeline settings onto the view's swimlane collection: one method shows or hides every
 * lane's layer label, and the other copies a timeline layer's alias to the lane whose Id matches
 * the layer's Id. A null collection or no match changes nothing.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForTimelineSwimlane
	{
		internal static void SetSwimlaneLabelsVisibility(this ObservableCollection<ITimelineSwimlane> lanes, bool show)
		{
			if (lanes == null)
			{
				return;
			}

			foreach (var timelineSwimlane in lanes)
			{
				timelineSwimlane.ShowLayerName = show;
			}
		}

		internal static void SetSwimlaneAlias(this ObservableCollection<ITimelineSwimlane> lanes, TimelineLayer timelineLayer)
		{
			var swimlane = lanes?.FirstOrDefault(x => string.Equals(x.Id, timelineLayer.Id));
			if (swimlane == null)
			{
				return;
			}
			swimlane.LayerName = timelineLayer.Alias;
		}
	}
}
