using System;


namespace ArcGIS.Desktop.Workflow.Client.Utilities
{
	/// <summary>
	/// Contains helper functions for DateTime values
	/// </summary>
	internal static class DateExtensions
	{
		/// <summary>
		/// All Unix millisecond values here are offsets from this UTC instant.
		/// </summary>
		private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Converts Unix Epoch time (which is UTC) to COM date (which is local time)
		/// </summary>
		public static double ToComDate(this long? date)
		{
			// Null maps to 0, and ToUnixMillis(double) maps 0 back to null, so 0 means "no date"
			// in both directions.
			if (date == null)
			{
				return 0;
			}

			// Convert from UTC to local time for COM date
			DateTime dt = UnixEpoch.AddMilliseconds(date.Value);
			// Example: 0 ms is 1970-01-01 00:00 UTC. At UTC+2 this becomes 02:00 local, which is
			// COM date 25569.0833.
			var localDateTime = dt.ToLocalTime().ToOADate(); // Local COM date
			return localDateTime;
		}

		/// <summary>
		/// Convert local COM date to UTC Unix Epoch time
		/// </summary>
		public static long? ToUnixMillis(this double comDate)
		{
			if (comDate == 0)
			{
				return null;
			}

			// FromOADate returns an Unspecified kind, which ToUniversalTime treats as local time.
			return DateTime.FromOADate(comDate).ToUnixMillis();
		}

		/// <summary>
		/// Convert DateTime to UTC Unix Epoch
		/// </summary>
		public static long ToUnixMillis(this DateTime date)
		{
			// Ensure the DateTime is converted to UTC before calculating milliseconds
			return (long)(date.ToUniversalTime() - UnixEpoch).TotalMilliseconds;
		}

		/// <summary>
		/// Convert local DateTime to UTC Unix Epoch
		/// </summary>
		public static long? ToUnixMillis(this DateTime? date)
		{
			if (date is not null)
			{
				return date.Value.ToUnixMillis();
			}
			return null;
		}

		/// <summary>
		/// Convert UTC Unix Epoch to DateTime
		/// </summary>
		public static DateTime? ToDateTime(this long? date)
		{
			if (date is not null)
			{
				return date.Value.ToDateTime();
			}
			return null;
		}

		/// <summary>
		/// Convert UTC Unix Epoch to DateTime
		/// </summary>
		public static DateTime ToDateTime(this long date)
		{
			return UnixEpoch.AddMilliseconds(date);
		}

		/// <summary>
		/// Convert local DateTime to local COM date
		/// </summary>
		public static double ToComDate(this DateTime? date)
		{
			if (date is not null)
			{
				// No time zone conversion happens here. The value's own clock time is kept.
				return date.Value.ToOADate();
			}
			else
				return 0;
		}

		/// <summary>
		/// Drops the time of day and sets 12:00, keeping the kind. Null stays null. A later shift
		/// of under 12 hours either way leaves the calendar day unchanged.
		/// </summary>
		public static DateTime? ConvertTimeToMidday(this DateTime? input)
		{
			if (input == null)
			{
				return null;
			}

			var output = input.Value.Date;
			output = output.AddHours(12);
			return output;
		}

		/// <summary>
		/// Converts the datetime to string with RFC3339 standard. (e.g. 2024-07-16T12:13:41.002Z)
		/// </summary>
		public static string ToRfc3339String(this DateTime dateTime)
		{
			// RoundtripKind writes "Z" for Utc, an offset for Local and no zone for Unspecified.
			return System.Xml.XmlConvert.ToString(dateTime, System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
		}

		/// <summary>
		/// Parses and returns DateTime from RFC3339 format. (e.g. 2024-07-16T12:13:41.002Z)
		/// </summary>
		public static DateTime FromRfc3339String(this string rfcString)
		{
			// A trailing "Z" parses as Utc kind. An explicit offset yields local time.
			return System.Xml.XmlConvert.ToDateTime(rfcString, System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
		}
	}
}
