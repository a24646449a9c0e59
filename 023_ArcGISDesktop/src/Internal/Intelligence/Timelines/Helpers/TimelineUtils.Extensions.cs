using System;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers
{
	/// <summary>
	/// TimelineUtils' date steps in the extension form the tick bar calls them in.
	/// </summary>
	internal static class ExtensionsForTimelineUtils
	{
		internal static DateTime SubtractHourWithErrorHandling(this DateTime startDate) => TimelineUtils.SubtractHourWithErrorHandling(startDate);

		internal static DateTime SubtractMinuteWithErrorHandling(this DateTime startDate) => TimelineUtils.SubtractMinuteWithErrorHandling(startDate);
	}
}
