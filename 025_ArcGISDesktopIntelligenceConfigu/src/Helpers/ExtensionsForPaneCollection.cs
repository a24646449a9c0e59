/*
 * Picks the timeline map panes out of an open pane collection by their type, and skips every other
 * kind of pane.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Configuration.ViewModels;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForPaneCollection
	{
		internal static IEnumerable<TimelineMapPaneViewModel> GetTimelinePanes(this PaneCollection panes)
		{
			// Return null if panes is null
			if (panes == null)
			{
				return null;
			}
			return panes.OfType<TimelineMapPaneViewModel>();
		}
	}
}
