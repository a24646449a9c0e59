using System;

namespace ArcGIS.Desktop.Workflow.Client.Utilities
{
	/// <summary>
	/// Provides helpers for date values
	/// </summary>
	internal static class DateUtilities
	{
		/// <summary>
		/// Converts the time in the specified date to midday, keeping the date the
		/// same.
		/// </summary>
		public static DateTime ConvertTimeToMidday(DateTime input)
		{
			// Drops the time of day and sets 12:00 on the same date, so 23:59 becomes 12:00.
			var output = input.Date;
			output = output.AddHours(12);
			return output;
		}

	}
}
