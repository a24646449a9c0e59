using System;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers
{
	internal static class TimelineUtils
	{
		/// <summary>
		/// Keeps only the date and hour minus one, so minutes and seconds are dropped.
		/// </summary>
		internal static DateTime SubtractHourWithErrorHandling(DateTime startDate)
		{
			var previousHour = startDate.Hour - 1;
			// Guards against going below tick zero. At hour 0, previousHour is -1, and on the first day the
			// sum is negative, so MinValue is returned instead of AddHours throwing.
			if (startDate.Date.Ticks + TimeSpan.FromHours(previousHour).Ticks < 0L)
			{
				return DateTime.MinValue;
			}
			return startDate.Date.AddHours(previousHour);
		}

		/// <summary>
		/// Rebuilds from the date and hour plus minute minus one, so seconds are dropped.
		/// </summary>
		internal static DateTime SubtractMinuteWithErrorHandling(DateTime startDate)
		{
			var previousMinute = startDate.Minute - 1;
			var hourStart = startDate.Date.AddHours(startDate.Hour);
			if (hourStart.Ticks + TimeSpan.FromMinutes(previousMinute).Ticks < 0L)
			{
				return DateTime.MinValue;
			}
			return hourStart.AddMinutes(previousMinute);
		}
	}
}
