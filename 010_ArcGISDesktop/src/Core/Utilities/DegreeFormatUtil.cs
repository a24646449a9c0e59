/*
 * Turns decimal degrees into degree-minute-second or degree-decimal-minute parts, builds display
 * strings from those parts with degree, minute and second marks and an optional cardinal suffix,
 * and splits or parses such strings back. CalcDMS and CalcDDM round the smallest part to eight
 * decimals and carry a rounded-up 60 into the next part. The DDM string overload that takes a
 * double runs CalcDDM before building its text. Coordinate parsing is handed to GeodesyUtilities
 * according to the display type.
 */
using System;
using System.Linq;
using System.Security;
using System.Security.Principal;
using System.Windows;
using ArcGIS.Desktop.Internal.Core;
 

namespace ArcGIS.Desktop.Core.Utilities
{
	public class DegreeFormatUtil
	{
		#region Coordinate Calc and Parse

		internal static string c_degreeChar = System.Char.ConvertFromUtf32(176); // This is the Degree Symbol - this works with all languages
		internal static string c_minutesChar = "'";
		internal static string c_secondsChar = "\"";

		internal static DMS CalcDMS(double value)
		{
			DMS result;

			// Degrees are truncated toward zero and keep the sign, while minutes and seconds come
			// from the absolute value, so -12.5 gives -12 degrees, 30 minutes and 0 seconds.
			result.degrees = (int)System.Math.Truncate(value);

			double absoluteDegrees = System.Math.Abs(value);

			double m = (absoluteDegrees - System.Math.Floor(absoluteDegrees)) * 60.0;

			result.minutes = (int)m;

			double s = (m - System.Math.Truncate(m)) * 60.0;

			result.seconds = System.Math.Round(s, 8);

			// Rounding can reach exactly 60 seconds; carrying it may push minutes to 60, which the
			// next check carries into degrees away from zero.
			if (result.seconds == 60.0)
			{
				result.seconds = 0.0;
				result.minutes++;
			}
			if (result.minutes >= 60)
			{
				result.minutes = 0;
				if (value >= 0)
					result.degrees++;
				else
					result.degrees--;
			}
			return result;
		}

		internal static DDM CalcDDM(double ddValue)
		{
			DDM value;
			// Example: 45.75 gives 45 degrees and 0.75 * 60 = 45 minutes.
			value.degrees = (int)ddValue;

			double d = System.Math.Abs(ddValue);
			double ddmTemp = (d - System.Math.Floor(d)) * 60.0;
			value.minutes = System.Math.Round(ddmTemp, 8);
			// A rollover moves the degrees away from zero, so a negative value whose minutes round to
			// 60 moves away from zero as well.
			if (value.minutes == 60.0)
			{
				value.minutes = 0.0;
				if (ddValue >= 0)
					value.degrees++;
				else
					value.degrees--;
			}
			return value;
		}

		internal static double ParseCoordinateString(string coordString, DegreeDisplayType displayType, LatLongCoordinateType coordType)
		{
			bool isLatitude = (coordType == LatLongCoordinateType.Latitude);
			switch (displayType)
			{
				case DegreeDisplayType.DMS:
					return GeodesyUtilities.ParseDMSCoordinateString(coordString, isLatitude);
				case DegreeDisplayType.DD:
					return GeodesyUtilities.ParseDDCoordinateString(coordString, isLatitude);
				case DegreeDisplayType.DDM:
					return GeodesyUtilities.ParseDDMCoordinateString(coordString, isLatitude);
			}
			// Display types other than DMS, DD and DDM yield 0.
			return 0;
		}

		internal static string CreateDMSString(int degrees, int minutes, double seconds, string cardinalString, bool isInterval)
		{
			// With a cardinal suffix the sign is carried by the suffix instead, so -12, 30, 0 with
			// "W" becomes 12°30'0"W.
			if (!System.String.IsNullOrEmpty(cardinalString))
				degrees = System.Math.Abs(degrees);

			string result = degrees.ToString();
			result += c_degreeChar;
			result += minutes.ToString();
			result += c_minutesChar;
			result += seconds.ToString();
			result += c_secondsChar;

			// Intervals never get a suffix, and a value whose parts are all zero gets none either.
			if (isInterval)
				return result;

			if (!System.String.IsNullOrEmpty(cardinalString))
			{
				if (degrees != 0 || minutes != 0 || seconds != 0.0)
					result += cardinalString;
			}

			return result;
		}

		internal static string CreateDDString(double ddValue, string cardinalString, bool isInterval)
		{
			string result = ddValue.ToString();
			result += c_degreeChar;

			if (isInterval)
				return result;
			if (!System.String.IsNullOrEmpty(cardinalString))
			{
				if (ddValue != 0.0)
					result += cardinalString;
			}

			return result;
		}

		internal static string CreateDDMString(int degrees, double minutes, string cardinalString, bool isInterval)
		{
			string result = degrees.ToString();
			result += c_degreeChar;
			result += minutes.ToString();
			result += c_minutesChar;

			if (isInterval)
				return result;
			if (!System.String.IsNullOrEmpty(cardinalString))
			{
				if (degrees != 0 || minutes != 0.0)
					result += cardinalString;
			}

			return result;
		}

		internal static string CreateDDMString(double ddValue, string cardinalString, bool isInterval)
		{
			DDM ddm = CalcDDM(ddValue);
			return CreateDDMString(ddm.degrees, ddm.minutes, cardinalString, isInterval);
		}

		internal static string[] ParseDMSString(string coordString)
		{
			string degreeString = c_degreeChar;
			char degreeChar = degreeString[0];
			char minChar = c_minutesChar[0];
			char secChar = '"';

			// Two single quotes count as a seconds mark, then every seconds mark becomes '#' so
			// one split handles all three marks; 12°30'15" splits into "12", "30", "15" and a
			// trailing empty string.
			if (coordString.Contains("''"))
				coordString = coordString.Replace("''", secChar.ToString());

			if (coordString.Contains(secChar))
				coordString = coordString.Replace(secChar, '#');

			char[] splitChars = { degreeChar, minChar, '#' };
			return coordString.Split(splitChars);
		}
		#endregion
	}
	
}
