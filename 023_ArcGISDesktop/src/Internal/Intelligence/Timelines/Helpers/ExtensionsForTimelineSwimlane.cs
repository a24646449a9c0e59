/*
 * Flattens a list of swimlanes into one new list that holds every timeline layer of each swimlane,
 * grouped by swimlane in list order.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers
{
	internal static class ExtensionsForTimelineSwimlane
	{
		internal static List<TimelineLayerViewModel> GetAllLanes(this List<TimelineSwimlaneViewModel> swimlanes)
		{
			return swimlanes.SelectMany((TimelineSwimlaneViewModel x) => x.TimelineLayers.ToListEx()).ToList();
		}
	}
}
