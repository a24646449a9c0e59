/*
 * Maps timeline scale types to tick lengths built with TimeSpan. GetTicks gives the span one unit
 * of a scale covers, with a month counted as 30 days and a year as 365, and it also covers the
 * configurable hour and day scales. GetTicksForZooming gives a finer step for each scale, one unit
 * below the scale itself, and can first shift the scale by an offset.
 */
using System;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers
{
	internal static class ExtensionsForTimelineScaleType
	{
		internal static long GetTicksForZooming(this TimelineScaleType scaleType, int offset = 0)
		{
			// The offset is added to the enum's integer value before the lookup, so an offset of 1
			// selects the member whose value is one higher. An offset that lands outside the eight
			// listed scales, including any configurable one, throws.
			int scaleIndex = (int)((offset != 0) ? (scaleType + offset) : scaleType);
			TimelineScaleType scaleAdjusted = (TimelineScaleType)scaleIndex;
			// For example, Hour yields 15 minutes, which is 9,000,000,000 ticks at 10,000,000
			// ticks per second.
			switch (scaleAdjusted)
			{
			case TimelineScaleType.Minute:
				return TimeSpan.FromSeconds(15.0).Ticks;
			case TimelineScaleType.QuarterHour:
				return TimeSpan.FromMinutes(1.0).Ticks;
			case TimelineScaleType.Hour:
				return TimeSpan.FromMinutes(15.0).Ticks;
			case TimelineScaleType.Day:
				return TimeSpan.FromHours(3.0).Ticks;
			case TimelineScaleType.Week:
				return TimeSpan.FromHours(24.0).Ticks;
			case TimelineScaleType.Month:
				return TimeSpan.FromDays(7.0).Ticks;
			case TimelineScaleType.Year:
				return TimeSpan.FromDays(30.0).Ticks;
			case TimelineScaleType.Decade:
				return TimeSpan.FromDays(365.0).Ticks;
			default:
				throw new ArgumentOutOfRangeException("scaleAdjusted", scaleAdjusted, null);
			}
		}

		internal static long GetTicks(this TimelineScaleType scaleType)
		{
			switch (scaleType)
			{
			case TimelineScaleType.Minute:
				return TimeSpan.FromSeconds(60.0).Ticks;
			case TimelineScaleType.QuarterHour:
				return TimeSpan.FromMinutes(15.0).Ticks;
			case TimelineScaleType.Hour:
				return TimeSpan.FromMinutes(60.0).Ticks;
			case TimelineScaleType.Day:
				return TimeSpan.FromHours(24.0).Ticks;
			case TimelineScaleType.Week:
				return TimeSpan.FromDays(7.0).Ticks;
			case TimelineScaleType.Month:
				return TimeSpan.FromDays(30.0).Ticks;
			case TimelineScaleType.Year:
				return TimeSpan.FromDays(365.0).Ticks;
			case TimelineScaleType.Decade:
				return TimeSpan.FromDays(3650.0).Ticks;
			// Configurable scales have a fixed length here but no zoom step in GetTicksForZooming,
			// which throws for them.
			case TimelineScaleType.Configurable1Hour:
				return TimeSpan.FromHours(1.0).Ticks;
			case TimelineScaleType.Configurable2Hour:
				return TimeSpan.FromHours(2.0).Ticks;
			case TimelineScaleType.Configurable4Hour:
				return TimeSpan.FromHours(4.0).Ticks;
			case TimelineScaleType.Configurable8Hour:
				return TimeSpan.FromHours(8.0).Ticks;
			case TimelineScaleType.Configurable12Hour:
				return TimeSpan.FromHours(12.0).Ticks;
			case TimelineScaleType.Configurable1Day:
				return TimeSpan.FromDays(1.0).Ticks;
			case TimelineScaleType.Configurable7Day:
				return TimeSpan.FromDays(7.0).Ticks;
			case TimelineScaleType.Configurable14Day:
				return TimeSpan.FromDays(14.0).Ticks;
			default:
				throw new ArgumentOutOfRangeException("scaleType", scaleType, null);
			}
		}
	}
}
