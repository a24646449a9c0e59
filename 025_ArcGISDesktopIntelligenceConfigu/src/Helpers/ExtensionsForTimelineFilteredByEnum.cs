/*
 * Sets or clears flags in a TimelineFilteredByEnum value and returns the result; the argument is a
 * copy, so callers must assign the returned value back.
 */
using ArcGIS.Desktop.Intelligence.Configuration.Models;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForTimelineFilteredByEnum
	{
		internal static TimelineFilteredByEnum SetFilteredBy(this TimelineFilteredByEnum filteredByEnum, TimelineFilteredByEnum filteredByToSet)
		{
			return filteredByEnum |= filteredByToSet;
		}

		internal static TimelineFilteredByEnum ClearFilteredBy(this TimelineFilteredByEnum filteredByEnum, TimelineFilteredByEnum filteredByToSet)
		{
			return filteredByEnum &= ~filteredByToSet;
		}
	}
}
