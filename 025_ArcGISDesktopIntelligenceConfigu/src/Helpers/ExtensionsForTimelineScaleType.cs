/*
 * Gives, in ticks, the interval size used for a timeline scale; for example, Day gives three
 * hours, which is 108,000,000,000 ticks.
 */
using System;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForTimelineScaleType
	{
		internal static long GetTicksInTimelineScaleType(this TimelineScaleType scaleType, int offset = 0)
		{
			// Adjust scaletype enum to target the interval
			var scaleAdjusted = offset == 0 ? scaleType : scaleType + offset;
			// offset is added to the enum's underlying value before the lookup, so the result
			// belongs to a neighbouring scale type; FullExtent, or any shifted value not listed,
			// throws.
			switch (scaleAdjusted)
			{
				case TimelineScaleType.Minute:
					return TimeSpan.FromSeconds(15).Ticks;
				case TimelineScaleType.QuarterHour:
					return TimeSpan.FromMinutes(1).Ticks;
				case TimelineScaleType.Hour:
					return TimeSpan.FromMinutes(15).Ticks;
				case TimelineScaleType.Day:
					return TimeSpan.FromHours(3).Ticks;
				case TimelineScaleType.Week:
					return TimeSpan.FromHours(24).Ticks;
				case TimelineScaleType.Month:
					return TimeSpan.FromDays(7).Ticks;
				case TimelineScaleType.Year:
					return TimeSpan.FromDays(30).Ticks;
				case TimelineScaleType.Decade:
					return TimeSpan.FromDays(365).Ticks;
			}
			throw new ArgumentOutOfRangeException(nameof(scaleAdjusted), scaleAdjusted, null);
		}
	}
}
