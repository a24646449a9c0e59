#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text.RegularExpressions;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	/// <summary>
	/// Assists in <see cref="DateTime"/>-related operations.
	/// </summary>
	internal static class DateTimeHelper {
		
		/// <summary>
		/// The default maximum DateTime value supported by the control.
		/// </summary>
		public static readonly DateTime DefaultMaxDateTime = new DateTime(9899, 12, 31);

		/// <summary>
		/// The default minimum DateTime value supported by the control.
		/// </summary>
		public static readonly DateTime DefaultMinDateTime = new DateTime(1753, 1, 1);

		/// <summary>
		/// The default format to use when none is specified.
		/// </summary>
		public const string DefaultFormat = "g";

		/// <summary>
		/// Builds the part.
		/// </summary>
		/// <param name="partName">Name of the part.</param>
		/// <param name="partValue">The part value.</param>
		/// <param name="previousPart">The previous part.</param>
		/// <returns>An <see cref="IPart"/></returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private static IPart BuildPart(string partName, string partValue, IPart previousPart) {
			// Each name is a named group of the split regex and the match text becomes the part's
			// Format. Any other name falls through and yields null, so the caller adds no part.
			switch (partName) {
				case "DayOfMonthPart":
					return new DateTimeDayPart() { Format = partValue };
				case "DayOfWeekPart":
					return new DateTimeDayOfWeekPart() { Format = partValue };
				case "DesignatorPart":
					return new DateTimeAMPMDesignatorPart() { Format = partValue };
				case "EraPart":
					return new DateTimeEraPart() { Format = partValue };
				case "HourPart":
					return new DateTimeHourPart() { Format = partValue };
				case "MillisecondsPart":
					return new DateTimeMillisecondsPart() { Format = partValue };
				case "MinutePart":
					return new DateTimeMinutePart() { Format = partValue };
				case "MonthPart":
					return new DateTimeMonthPart() { Format = partValue };
				case "SecondPart":
					return new DateTimeSecondPart() { Format = partValue };
				case "TimeZonePart":
					return new DateTimeTimeZonePart() { Format = partValue };
				case "YearPart":
					return new DateTimeYearPart() { Format = partValue };
				// Quoted text arrives without its surrounding quotes but may still hold backslash
				// escapes, which are removed first.
				case "QuotedLiteralString":
				case "LiteralString":
					if (partName == "QuotedLiteralString")
						partValue = UnescapeLiteralString(partValue);

					// Adjacent literal text is appended to the previous literal part, unless that
					// part is a delimiter. In that case null is returned so the caller neither
					// adds a part nor moves its last-part pointer. For example, "yyyy 'at' HH"
					// gives one literal " at " between the year and hour parts instead of three
					// literals.
					if (previousPart is LiteralPart literalPart && !literalPart.IsDelimiter)
						literalPart.Text += partValue;
					else
						return new LiteralPart() { Text = partValue ?? string.Empty };
					break;
			}

			// Only the merge branch reaches here.
			return null;
		}

		/// <summary>
		/// Converts an alias character to a custom format.
		/// </summary>
		/// <param name="format">The format alias character.</param>
		/// <param name="formatInfo">A <see cref="DateTimeFormatInfo"/> </param>
		/// <returns>The corresponding custom format.</returns>
		/// <exception cref="FormatException">The format alias character is invalid.</exception>
		private static string ConvertAliasToCustomFormat(char format, DateTimeFormatInfo formatInfo) {
			// A single-character format is a standard alias. It is expanded to the culture's
			// custom pattern so the regex can split it into parts.
			switch (format) {
				case 'd':
					// Short date
					return formatInfo.ShortDatePattern;
				case 'D':
					// Long date
					return formatInfo.LongDatePattern;
				case 'f':
					// Full date and time (long date and short time)
					return formatInfo.LongDatePattern + " " + formatInfo.ShortTimePattern;
				case 'F':
					// Full date and time (long date and long time)
					return formatInfo.FullDateTimePattern;
				case 'g':
					// General (short date and short time)
					return formatInfo.ShortDatePattern + " " + formatInfo.ShortTimePattern;
				case 'G':
					// General (short date and long time)
					return formatInfo.ShortDatePattern + " " + formatInfo.LongTimePattern;
				case 'M':
				case 'm':
					// Month and day
					return formatInfo.MonthDayPattern;
				// The round-trip alias always maps to this fixed custom pattern, whatever the
				// culture.
				case 'O':
				case 'o':
					// Round trip (using XML schema standard)
					formatInfo = DateTimeFormatInfo.InvariantInfo;
					return "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fffffffK";
				case 'R':
				case 'r':
					// RFC1123
					formatInfo = DateTimeFormatInfo.InvariantInfo;
					return formatInfo.RFC1123Pattern;
				case 's':
					// Sortable
					formatInfo = DateTimeFormatInfo.InvariantInfo;
					return formatInfo.SortableDateTimePattern;
				case 't':
					// Short time
					return formatInfo.ShortTimePattern;
				case 'T':
					// Long time
					return formatInfo.LongTimePattern;
				case 'u':
					// Universal sortable
					formatInfo = DateTimeFormatInfo.InvariantInfo;
					return formatInfo.UniversalSortableDateTimePattern;
				case 'U':
					// Universal full date and time
					formatInfo = DateTimeFormatInfo.InvariantInfo;
					return formatInfo.FullDateTimePattern;
				case 'Y':
				case 'y':
					// Month and year
					return formatInfo.YearMonthPattern;
			}

			// Any other single character is rejected, so a one-letter custom format such as "h"
			// has to be written as "%h" to get past this switch.
			throw new FormatException("Invalid format alias character specified");
		}

		/// <summary>
		/// Gets the number of days in the month represented by the specified date and time.
		/// </summary>
		/// <param name="dateTime">The <see cref="DateTime"/>.</param>
		private static int GetDaysInMonth(DateTime dateTime) {
			// This uses the Gregorian DateTime year and month, not the current culture calendar
			// used elsewhere in this class.
			return DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
		}

		/// <summary>
		/// The regex used to split a date/time format into parts.
		/// </summary>
		private static Regex regex = new Regex("(\"(?<QuotedLiteralString>[^\"\\\\]*(?:\\\\.[^\"\\\\]*)*)\") |('(?<QuotedLiteralString>[^'\\\\]*(?:\\\\.[^'\\\\]*)*)') |(\\\\(?<LiteralString>.)) |(?<DayOfWeekPart>d{3,}) |(?<DayOfMonthPart>(%d|d{1,2})) |(?<DesignatorPart>(%t|t+)) |(?<EraPart>(%g|g+)) |(?<HourPart>(%[hH]|h+|H+)) |(?<MinutePart>(%m|m+)) |(?<MonthPart>(%M|M{1,4})) |(?<SecondPart>(%s|s+)) |(?<MillisecondsPart>(%[fF]|f{1,7}|F{1,7})) |(?<TimeZonePart>(%?K)) |(?<YearPart>(%y|y+)) |(?<LiteralString>.)", RegexOptions.ExplicitCapture | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

		/// <summary>
		/// Unescapes the specified literal string according to an expected regular expression mask.
		/// </summary>
		/// <param name="text">The text to un-escape.</param>
		/// <returns>An unescapeed literal string.</returns>
		private static string UnescapeLiteralString(string text) {
			// This turns each backslash pair into the escaped character, e.g. \' becomes ' and \\
			// becomes \.
			return Regex.Replace(text, "\\\\(?<ch>.)", "${ch}");
		}

		/// <summary>
		/// Gets the correct DateTime value based on the preset calendar minimum and maximum value ranges.
		/// </summary>
		public static DateTime CalendarRange(DateTime value) {
			// The result is clamped to the dates the current culture calendar can represent. With
			// no calendar, the full DateTime range is used and the value passes through unchanged.
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;

			DateTime minValue = (calendar != null ? calendar.MinSupportedDateTime : DateTime.MinValue);
			DateTime maxValue = (calendar != null ? calendar.MaxSupportedDateTime : DateTime.MaxValue);

			return Range(value, minValue, maxValue);
		}

		/// <summary>
		/// Determines whether the specified <see cref="DaysOfWeek"/> contains the specified <see cref="DayOfWeek"/>.
		/// </summary>
		/// <param name="daysOfWeek">The <see cref="DaysOfWeek"/> to examine.</param>
		/// <param name="dayOfWeek">The <see cref="DayOfWeek"/> to look for.</param>
		/// <returns>
		/// <see langword="true"/> if the day is contained; otherwise, <see langword="false"/>.
		/// </returns>
		public static bool ContainsDayOfWeek(DaysOfWeek daysOfWeek, DayOfWeek dayOfWeek) {
			// The flag test is spelled out per day, so a DayOfWeek value outside Sunday..Saturday
			// returns false rather than testing some other bit.
			switch (dayOfWeek) {
				case DayOfWeek.Sunday:
					return ((daysOfWeek & DaysOfWeek.Sunday) == DaysOfWeek.Sunday);
				case DayOfWeek.Monday:
					return ((daysOfWeek & DaysOfWeek.Monday) == DaysOfWeek.Monday);
				case DayOfWeek.Tuesday:
					return ((daysOfWeek & DaysOfWeek.Tuesday) == DaysOfWeek.Tuesday);
				case DayOfWeek.Wednesday:
					return ((daysOfWeek & DaysOfWeek.Wednesday) == DaysOfWeek.Wednesday);
				case DayOfWeek.Thursday:
					return ((daysOfWeek & DaysOfWeek.Thursday) == DaysOfWeek.Thursday);
				case DayOfWeek.Friday:
					return ((daysOfWeek & DaysOfWeek.Friday) == DaysOfWeek.Friday);
				case DayOfWeek.Saturday:
					return ((daysOfWeek & DaysOfWeek.Saturday) == DaysOfWeek.Saturday);
			}

			return false;
		}

		/// <summary>
		/// Build a list of date parts that comprise the specified format.
		/// </summary>
		/// <param name="format">The format to use when generating parts.</param>
		/// <param name="culture">The culture to use when generating parts.</param>
		/// <returns>An <see cref="IList{T}"/>.</returns>
		public static IList<IPart> GenerateParts(string format, CultureInfo culture) {
			// Get the format
			format = GetResolvedFormat(format, culture);
			
			// The regex tries its alternatives in order, so "ddd" and longer become a day-of-week
			// part before the one- or two-letter day-of-month rule is tried. An unmatched single
			// character becomes a literal. The returned list is read-only.
			List<IPart> parts = new List<IPart>();
			IPart lastPart = null;
			// Every character of the format is consumed by some alternative, because the last one
			// matches any single character.
			foreach (Match match in regex.Matches(format)) {
				//Determine which group the match satisfies and create part based on that group
				int groupIndex = 0;
				// ExplicitCapture numbers only named groups, and the two QuotedLiteralString
				// alternatives share one number. GroupNameFromNumber therefore maps the index
				// straight back to the part name BuildPart expects. Index 0 is the whole match.
				foreach (Group matchGroup in match.Groups) {
					if (matchGroup.Success) {
						//Ignore first group because this is always the whole match
						if (groupIndex != 0) {
							IPart generatedPart = BuildPart(regex.GroupNameFromNumber(groupIndex), matchGroup.Value, lastPart);
							if (generatedPart != null) {
								//Add part to list
								parts.Add(generatedPart);
								
								//Turn part into pointer to last added part
								lastPart = generatedPart;
							}
						}
					}
					// The counter advances for failed groups too, so it stays aligned with the
					// regex group numbers.
					groupIndex++;
				}
			}
			return new ReadOnlyCollection<IPart>(parts);
		}

		/// <summary>
		/// Returns the <see cref="CalendarWeekRule"/> to use, using the current culture if none is specified.
		/// </summary>
		/// <param name="rule">The <see cref="CalendarWeekRule"/> to potentially use.</param>
		/// <returns>A <see cref="CalendarWeekRule"/>.</returns>
		public static CalendarWeekRule GetCalendarWeekRule(CalendarWeekRule? rule) {
			// When no rule is given, the current culture's rule is used, and FirstDay is used if
			// the culture has no date format info.
			if (rule == null) {
				if (CultureInfo.CurrentCulture.DateTimeFormat == null)
					return CalendarWeekRule.FirstDay;
				return CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule;
			}

			// The value is known to be present here.
			return rule.GetValueOrDefault();
		}

		/// <summary>
		/// Gets a century string value for the date relative to the active culture.
		/// </summary>
		/// <param name="date">The <see cref="DateTime"/>.</param>
		/// <returns>A string value for the date relative to the active culture.</returns>
		public static string GetCenturyString(DateTime date) {
			// This rounds down to the century start. For example, 2024 gives 2000. Years 1..99
			// round to 0, and Max lifts that to year 1, so the label reads "0001-0100".
			int startYear = Math.Max(DateTime.MinValue.Year, date.Year / 100 * 100);
			DateTime start = date;
			// If construction fails, the label starts at the earliest DateTime instead.
			try {
				start = new DateTime(startYear, 1, 1);
			}
			catch (ArgumentException) {
				start = DateTime.MinValue;
			}

			DateTime end = start;
			try {
				// The label spans 100 years inclusive, e.g. 2000 plus 99 gives 2099. AddYears past
				// year 9999 throws, and the end then pins to MaxValue.
				end = end.AddYears(99);
			}
			catch (ArgumentException) {
				end = DateTime.MaxValue;
			}

			// Both ends are clamped to the culture calendar after the DateTime arithmetic so the
			// formatted years stay representable.
			start = CalendarRange(start);
			end = CalendarRange(end);

			return string.Format(CultureInfo.CurrentCulture, "{0}-{1}", start.ToString("yyyy", CultureInfo.CurrentCulture), end.ToString("yyyy", CultureInfo.CurrentCulture));
		}
		
		/// <summary>
		/// Determines which dates match a specific week of the year.
		/// </summary>
		/// <param name="date">The <see cref="DateTime"/>.</param>
		/// <param name="week">The week to determine dates for.</param>
		/// <param name="calendarWeekRule">The <see cref="CalendarWeekRule"/> to use.</param>
		/// <param name="firstDayOfWeek">The first day of the week.</param>
		public static IEnumerable<DateTime> GetWeekDates(DateTime date, int week, CalendarWeekRule calendarWeekRule, DayOfWeek firstDayOfWeek) {
			// Only days of the given date's month are returned, so a week that spans two months
			// yields just the days that fall inside this month. A week number that is absent from
			// the month yields an empty list.
			List<DateTime> dates = new List<DateTime>();
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;

			int daysInMonth = calendar.GetDaysInMonth(date.Year, date.Month);
			for (int i = 1; i <= daysInMonth; i++) {
				// Days are built in the Gregorian year and month, while week numbers come from the
				// culture calendar.
				DateTime thisDate = new DateTime(date.Year, date.Month, i);
				if (calendar.GetWeekOfYear(thisDate, calendarWeekRule, firstDayOfWeek) == week)
					dates.Add(thisDate);
			}
			return dates;
		}
		
		/// <summary>
		/// Determines the dates for the specified day of week.
		/// </summary>
		/// <param name="date">A <see cref="DateTime"/> within the month to determine dates for.</param>
		/// <param name="dayOfWeek">A <see cref="DayOfWeek"/>.</param>
		public static IEnumerable<DateTime> GetDatesForDayOfWeek(DateTime date, DayOfWeek dayOfWeek) {
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;

			// Year and month are read in the culture calendar, so the list follows that calendar's
			// month, not the Gregorian one.
			int year = calendar.GetYear(date);
			int month = calendar.GetMonth(date);

			List<DateTime> dates = new List<DateTime>();
			int daysInMonth = calendar.GetDaysInMonth(year, month);
			for (int day = 1; day <= daysInMonth; day++) {
				DateTime currentDate = calendar.ToDateTime(year, month, day, 0, 0, 0, 0);
				if (calendar.GetDayOfWeek(currentDate) == dayOfWeek)
					dates.Add(currentDate);
			}

			return dates;
		}
		
		/// <summary>
		/// Gets the day-of-week slot index for the specified <see cref="DateTime"/> based on the first day of the week for the current culture.
		/// </summary>
		/// <param name="dateTime">The <see cref="DateTime"/>.</param>
		/// <param name="firstDayOfWeek">The first day of the week.</param>
		public static int GetDayOfWeekSlotIndex(DateTime dateTime, DayOfWeek firstDayOfWeek) {
			// Adding 7 keeps the difference non-negative before the modulo. For example, with
			// Monday (1) first, a Sunday (0) gives (7+0-1)%7 = 6, the last slot.
			return (7 + (int)dateTime.DayOfWeek - (int)firstDayOfWeek) % 7;
		}

		/// <summary>
		/// Gets a decade string value for the date relative to the active culture.
		/// </summary>
		/// <param name="date">The <see cref="DateTime"/>.</param>
		/// <param name="withNewLine">Determines if the string will contain a new line between decades. Otherwise, the string will have no line breaks.</param>
		/// <returns>A string value for the date relative to the active culture.</returns>
		public static string GetDecadeString(DateTime date, bool withNewLine) {
			// This rounds down to the decade start, e.g. 2024 gives 2020 and a 2020-2029 label.
			// Years 1..9 are lifted to year 1.
			int startYear = Math.Max(DateTime.MinValue.Year, date.Year / 10 * 10);
			DateTime start = date;
			try {
				start = new DateTime(startYear, 1, 1);
			}
			catch (ArgumentException) {
				start = DateTime.MinValue;
			}

			DateTime end = start;
			try {
				// The label spans ten years inclusive. An overflow past year 9999 pins the end to
				// MaxValue.
				end = end.AddYears(9);
			}
			catch (ArgumentException) {
				end = DateTime.MaxValue;
			}

			start = CalendarRange(start);
			end = CalendarRange(end);

			// With withNewLine, the text is "2020-" followed by a line break and then "2029".
			return string.Format(CultureInfo.CurrentCulture, "{0}-{1}{2}", start.ToString("yyyy", CultureInfo.CurrentCulture), (withNewLine ? Environment.NewLine : string.Empty), end.ToString("yyyy", CultureInfo.CurrentCulture));
		}
		
		/// <summary>
		/// Gets the first <see cref="DateTime"/> in the month.
		/// </summary>
		/// <param name="dateTime">A <see cref="DateTime"/> in the month to use.</param>
		public static DateTime GetFirstDateTimeInMonth(DateTime dateTime) {
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;

			int year = calendar.GetYear(dateTime);
			int month = calendar.GetMonth(dateTime);
			// This moves to day 1 of the month in the culture calendar at midnight, then clamps
			// the result to that calendar's supported range.
			dateTime = calendar.ToDateTime(year, month, 1, 0, 0, 0, 0);

			return CalendarRange(dateTime);
		}

		/// <summary>
		/// Gets the first day of the week for the current calendar.
		/// </summary>
		/// <param name="firstDayOfWeek">The first day of the week to use if one is provided. Otherwise, the logic will determine a value.</param>
		/// <returns>A <see cref="DayOfWeek"/>.</returns>
		public static DayOfWeek GetFirstDayOfWeek(DayOfWeek? firstDayOfWeek) {
			// When no day is given, the culture's first day of the week is used, or Sunday if the
			// culture has no date format info.
			if (firstDayOfWeek == null) {
				if (CultureInfo.CurrentCulture.DateTimeFormat == null)
					return DayOfWeek.Sunday;
				return CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			}

			return firstDayOfWeek.GetValueOrDefault();
		}

		/// <summary>
		/// Returns the resolved format.
		/// </summary>
		/// <param name="format">The <see cref="DateTime.ToString(string) "/> format value.</param>
		/// <param name="culture">A <see cref="CultureInfo"/> to utilize. If <see langword="null"/>, the <see cref="CultureInfo.CurrentCulture"/> is utilized.</param>
		/// <returns>A string.</returns>
		public static string GetResolvedFormat(string format, CultureInfo culture) {
			// Null or whitespace-only formats fall back to "g". Trimming happens first, so " d "
			// is still treated as the single-letter alias.
			if (culture == null)
				culture = CultureInfo.CurrentCulture;
			if (format != null)
				format = format.Trim();
			if (string.IsNullOrEmpty(format))
				format = DefaultFormat;

			// Convert standard alias format to custom format
			if (format.Length == 1)
				format = ConvertAliasToCustomFormat(format[0], culture.DateTimeFormat);

			// The result is always a custom pattern of more than one character, unless a culture
			// pattern happens to be one character long.
			return format;
		}

		/// <summary>
		/// Gets the maximum <see cref="DateTime"/> allowed for the specified view mode.
		/// </summary>
		/// <param name="viewMode">A <see cref="MonthCalendarViewMode"/>.</param>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		public static DateTime GetMaximumForViewMode(MonthCalendarViewMode viewMode, DateTime value) {
			DateTime result = value;
			// MaxValue is left as is, since adding days or months to it would overflow. Other
			// values move to the last day of their century, decade, year or month, at midnight.
			// For example, in Month mode 15 Feb 2024 gives 29 Feb 2024.
			if (value < DateTime.MaxValue) {
				try {
				switch (viewMode) {
					case MonthCalendarViewMode.Century:
						int centuryStartYear = Math.Max(DateTime.MinValue.Year, value.Year / 100 * 100);
						// This takes the start of the century, adds 100 years and steps back one
						// day. For example, 2024 gives 31 Dec 2099.
						result = new DateTime(centuryStartYear, 1, 1).AddYears(100).AddDays(-1);
						break;
					case MonthCalendarViewMode.Decade:
						int decadeStartYear = Math.Max(DateTime.MinValue.Year, value.Year / 10 * 10);
						result = new DateTime(decadeStartYear, 1, 1).AddYears(10).AddDays(-1);
						break;
					case MonthCalendarViewMode.Year:
						result = new DateTime(value.Year, 1, 1).AddYears(1).AddDays(-1);
						break;
					case MonthCalendarViewMode.Month:
						result = new DateTime(value.Year, value.Month, 1).AddMonths(1).AddDays(-1);
						break;
				}
				}
				catch (ArgumentOutOfRangeException) {
					// The last period of the DateTime range ends on its final day.
					result = DateTime.MaxValue.Date;
				}
			}

			// Any view mode not listed leaves the value unchanged before the calendar clamp.
			result = CalendarRange(result);
			return result;
		}
		
		/// <summary>
		/// Gets the minimum <see cref="DateTime"/> allowed for the specified view mode.
		/// </summary>
		/// <param name="viewMode">A <see cref="MonthCalendarViewMode"/>.</param>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		public static DateTime GetMinimumForViewMode(MonthCalendarViewMode viewMode, DateTime value) {
			DateTime result = value;
			// MinValue is skipped and kept as is. Other values move to the first day of their
			// period, at midnight.
			if (value > DateTime.MinValue) {
				switch (viewMode) {
					case MonthCalendarViewMode.Century:
						result = new DateTime(Math.Max(DateTime.MinValue.Year, value.Year / 100 * 100), 1, 1);
						break;
					case MonthCalendarViewMode.Decade:
						result = new DateTime(Math.Max(DateTime.MinValue.Year, value.Year / 10 * 10), 1, 1);
						break;
					case MonthCalendarViewMode.Year:
						result = new DateTime(value.Year, 1, 1);
						break;
					case MonthCalendarViewMode.Month:
						result = new DateTime(value.Year, value.Month, 1);
						break;
				}
			}

			result = CalendarRange(result);
			return result;
		}

		/// <summary>
		/// Returns the week of the year that includes the date in the value parameter.
		/// </summary>
		/// <param name="date">A <see cref="DateTime"/>.</param>
		/// <param name="rule">A <see cref="CalendarWeekRule"/> value that defines a calendar week.</param>
		/// <param name="firstDayOfWeek">A <see cref="DayOfWeek"/> that represents the first day of the week.</param>
		/// <returns>A positive integer representing the week of the year that includes the date in the week parameter.</returns>
		public static int GetWeekOfYear(DateTime date, CalendarWeekRule rule, DayOfWeek firstDayOfWeek) {
			// This uses the current culture calendar, so week numbers match the ones GetWeekDates
			// compares against.
			return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, rule, firstDayOfWeek);
		}
		
		/// <summary>
		/// Increments the days.
		/// </summary>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		/// <param name="delta">A signed integer containing the value to adjust by.</param>
		/// <param name="minimum">A <see cref="DateTime"/>.</param>
		/// <param name="maximum">A <see cref="DateTime"/>.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/>.</param>
		/// <returns>A <see cref="DateTime"/>.</returns>
		public static DateTime IncrementDays(DateTime value, int delta, DateTime? minimum, DateTime? maximum, SpinWrapping spinWrapping) {
			// Null bounds mean the full DateTime range.
			DateTime localMinimum = minimum.GetValueOrDefault(DateTime.MinValue), localMaximum = maximum.GetValueOrDefault(DateTime.MaxValue);

			try {
				// The day field runs from 1 to the length of the value's month, e.g. 29 for Feb
				// 2024.
				int minimumValue = 1, maximumValue = GetDaysInMonth(value);
				// All six Increment methods share the same rule for one field with bounds
				// min..max. SimpleWrap jumps from max to min (or min to max) without touching
				// other fields. Any mode except Wrap clamps the field at its bound when the step
				// would reach or pass it. Wrap, and steps that stay inside, use DateTime
				// arithmetic, which carries into the larger fields. For example, 30 Jan plus 3
				// days clamps to 31 Jan, but with Wrap gives 2 Feb.
				if (delta >= 0) {
					if (value.Day == maximumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, value.Month, minimumValue, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else if ((value.Day + delta) >= maximumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, value.Month, maximumValue, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else
						value = value.AddDays(delta);
				}
				else {
					if (value.Day == minimumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, value.Month, maximumValue, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else if ((value.Day + delta) <= minimumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, value.Month, minimumValue, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else
						value = value.AddDays(delta);
				}

				// The stepped value is then bounded by the caller's minimum and maximum.
				value = Range(value, localMinimum, localMaximum);
			}
			catch (ArgumentOutOfRangeException) {
				value = (delta > 0 ? localMaximum : localMinimum);
			}

			// A final clamp keeps the result inside the culture calendar's supported range.
			value = CalendarRange(value);
			return value;
		}

		/// <summary>
		/// Increments the hours.
		/// </summary>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		/// <param name="delta">A signed integer containing the value to adjust by.</param>
		/// <param name="minimum">A <see cref="DateTime"/>.</param>
		/// <param name="maximum">A <see cref="DateTime"/>.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/>.</param>
		/// <returns>A <see cref="DateTime"/>.</returns>
		public static DateTime IncrementHours(DateTime value, int delta, DateTime? minimum, DateTime? maximum, SpinWrapping spinWrapping) {
			DateTime localMinimum = minimum.GetValueOrDefault(DateTime.MinValue), localMaximum = maximum.GetValueOrDefault(DateTime.MaxValue);

			try {
				// Hours run 0..23. Under SimpleWrap, 23 plus 1 gives 0 on the same day, while Wrap
				// gives 0 on the next day.
				int minimumValue = 0, maximumValue = 23;
				if (delta >= 0) {
					if (value.Hour == maximumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, value.Month, value.Day, minimumValue, value.Minute, value.Second, value.Millisecond, value.Kind);
					else if ((value.Hour + delta) >= maximumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, value.Month, value.Day, maximumValue, value.Minute, value.Second, value.Millisecond, value.Kind);
					else
						value = value.AddHours(delta);
				}
				else {
					if (value.Hour == minimumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, value.Month, value.Day, maximumValue, value.Minute, value.Second, value.Millisecond, value.Kind);
					else if ((value.Hour + delta) <= minimumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, value.Month, value.Day, minimumValue, value.Minute, value.Second, value.Millisecond, value.Kind);
					else
						value = value.AddHours(delta);
				}

				value = Range(value, localMinimum, localMaximum);
			}
			catch (ArgumentOutOfRangeException) {
				value = (delta > 0 ? localMaximum : localMinimum);
			}

			value = CalendarRange(value);
			return value;
		}

		/// <summary>
		/// Increments the milliseconds.
		/// </summary>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		/// <param name="delta">A signed integer containing the value to adjust by.</param>
		/// <param name="minimum">A <see cref="DateTime"/>.</param>
		/// <param name="maximum">A <see cref="DateTime"/>.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/>.</param>
		/// <returns>A <see cref="DateTime"/>.</returns>
		public static DateTime IncrementMilliseconds(DateTime value, int delta, DateTime? minimum, DateTime? maximum, SpinWrapping spinWrapping) {
			DateTime localMinimum = minimum.GetValueOrDefault(DateTime.MinValue), localMaximum = maximum.GetValueOrDefault(DateTime.MaxValue);

			try {
				// Milliseconds run 0..999. Sub-millisecond ticks are dropped whenever a new
				// DateTime is built from the fields.
				int minimumValue = 0, maximumValue = 999;
				if (delta >= 0) {
					if (value.Millisecond == maximumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, minimumValue, value.Kind);
					else if ((value.Millisecond + delta) >= maximumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, maximumValue, value.Kind);
					else
						value = value.AddMilliseconds(delta);
				}
				else {
					if (value.Millisecond == minimumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, maximumValue, value.Kind);
					else if ((value.Millisecond + delta) <= minimumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, minimumValue, value.Kind);
					else
						value = value.AddMilliseconds(delta);
				}

				value = Range(value, localMinimum, localMaximum);
			}
			catch (ArgumentOutOfRangeException) {
				value = (delta > 0 ? localMaximum : localMinimum);
			}

			value = CalendarRange(value);
			return value;
		}

		/// <summary>
		/// Increments the minutes.
		/// </summary>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		/// <param name="delta">A signed integer containing the value to adjust by.</param>
		/// <param name="minimum">A <see cref="DateTime"/>.</param>
		/// <param name="maximum">A <see cref="DateTime"/>.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/>.</param>
		/// <returns>A <see cref="DateTime"/>.</returns>
		public static DateTime IncrementMinutes(DateTime value, int delta, DateTime? minimum, DateTime? maximum, SpinWrapping spinWrapping) {
			DateTime localMinimum = minimum.GetValueOrDefault(DateTime.MinValue), localMaximum = maximum.GetValueOrDefault(DateTime.MaxValue);

			try {
				// Minutes run 0..59, with the same wrap and clamp rules as the other fields.
				int minimumValue = 0, maximumValue = 59;
				if (delta >= 0) {
					if (value.Minute == maximumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, minimumValue, value.Second, value.Millisecond, value.Kind);
					else if ((value.Minute + delta) >= maximumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, maximumValue, value.Second, value.Millisecond, value.Kind);
					else
						value = value.AddMinutes(delta);
				}
				else {
					if (value.Minute == minimumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, maximumValue, value.Second, value.Millisecond, value.Kind);
					else if ((value.Minute + delta) <= minimumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, minimumValue, value.Second, value.Millisecond, value.Kind);
					else
						value = value.AddMinutes(delta);
				}

				value = Range(value, localMinimum, localMaximum);
			}
			catch (ArgumentOutOfRangeException) {
				value = (delta > 0 ? localMaximum : localMinimum);
			}

			value = CalendarRange(value);
			return value;
		}

		/// <summary>
		/// Increments the months.
		/// </summary>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		/// <param name="delta">A signed integer containing the value to adjust by.</param>
		/// <param name="minimum">A <see cref="DateTime"/>.</param>
		/// <param name="maximum">A <see cref="DateTime"/>.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/>.</param>
		/// <returns>A <see cref="DateTime"/>.</returns>
		public static DateTime IncrementMonths(DateTime value, int delta, DateTime? minimum, DateTime? maximum, SpinWrapping spinWrapping) {
			DateTime localMinimum = minimum.GetValueOrDefault(DateTime.MinValue), localMaximum = maximum.GetValueOrDefault(DateTime.MaxValue);

			try {
				// Months run 1..12. When the field is set directly, the day is kept as is.
				// AddMonths instead trims the day to the target month's length, e.g. 31 Jan plus 1
				// gives 29 Feb 2024.
				int minimumValue = 1, maximumValue = 12;
				if (delta >= 0) {
					if (value.Month == maximumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, minimumValue, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else if ((value.Month + delta) >= maximumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, maximumValue, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else
						value = value.AddMonths(delta);
				}
				else {
					if (value.Month == minimumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, maximumValue, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else if ((value.Month + delta) <= minimumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, minimumValue, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else
						value = value.AddMonths(delta);
				}

				value = Range(value, localMinimum, localMaximum);
			}
			catch (ArgumentOutOfRangeException) {
				value = (delta > 0 ? localMaximum : localMinimum);
			}

			value = CalendarRange(value);
			return value;
		}

		/// <summary>
		/// Increments the seconds.
		/// </summary>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		/// <param name="delta">A signed integer containing the value to adjust by.</param>
		/// <param name="minimum">A <see cref="DateTime"/>.</param>
		/// <param name="maximum">A <see cref="DateTime"/>.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/>.</param>
		/// <returns>A <see cref="DateTime"/>.</returns>
		public static DateTime IncrementSeconds(DateTime value, int delta, DateTime? minimum, DateTime? maximum, SpinWrapping spinWrapping) {
			DateTime localMinimum = minimum.GetValueOrDefault(DateTime.MinValue), localMaximum = maximum.GetValueOrDefault(DateTime.MaxValue);

			try {
				// Seconds run 0..59, with the same wrap and clamp rules as the other fields.
				int minimumValue = 0, maximumValue = 59;
				if (delta >= 0) {
					if (value.Second == maximumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, minimumValue, value.Millisecond, value.Kind);
					else if ((value.Second + delta) >= maximumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, maximumValue, value.Millisecond, value.Kind);
					else
						value = value.AddSeconds(delta);
				}
				else {
					if (value.Second == minimumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, maximumValue, value.Millisecond, value.Kind);
					else if ((value.Second + delta) <= minimumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, minimumValue, value.Millisecond, value.Kind);
					else
						value = value.AddSeconds(delta);
				}

				value = Range(value, localMinimum, localMaximum);
			}
			catch (ArgumentOutOfRangeException) {
				value = (delta > 0 ? localMaximum : localMinimum);
			}

			value = CalendarRange(value);
			return value;
		}

		/// <summary>
		/// Increments the years.
		/// </summary>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		/// <param name="delta">A signed integer containing the value to adjust by.</param>
		/// <param name="minimum">A <see cref="DateTime"/>.</param>
		/// <param name="maximum">A <see cref="DateTime"/>.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/>.</param>
		/// <returns>A <see cref="DateTime"/>.</returns>
		public static DateTime IncrementYears(DateTime value, int delta, DateTime? minimum, DateTime? maximum, SpinWrapping spinWrapping) {
			DateTime localMinimum = minimum.GetValueOrDefault(DateTime.MinValue), localMaximum = maximum.GetValueOrDefault(DateTime.MaxValue);

			try {
				// Years run 1..9999, the full DateTime year range, not the control defaults of
				// 1753..9899. Those come in only through the minimum and maximum arguments.
				int minimumValue = 1, maximumValue = 9999;
				if (delta >= 0) {
					if (value.Year == maximumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(minimumValue, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else if ((value.Year + delta) >= maximumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(maximumValue, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else
						value = value.AddYears(delta);
				}
				else {
					if (value.Year == minimumValue && spinWrapping == SpinWrapping.SimpleWrap)
						value = new DateTime(maximumValue, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else if ((value.Year + delta) <= minimumValue && spinWrapping != SpinWrapping.Wrap)
						value = new DateTime(minimumValue, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
					else
						value = value.AddYears(delta);
				}

				value = Range(value, localMinimum, localMaximum);
			}
			catch (ArgumentOutOfRangeException) {
				value = (delta > 0 ? localMaximum : localMinimum);
			}

			value = CalendarRange(value);
			return value;
		}
		
		/// <summary>
		/// Determines whether the specified date is within the decade.
		/// </summary>
		/// <param name="date">A <see cref="DateTime"/>.</param>
		/// <param name="decade">A <see cref="DateTime"/>.</param>
		/// <returns>
		/// <see langword="true"/> if the value is within the decade; otherwise, <see langword="false"/>.
		/// </returns>
		public static bool IsDateInDecade(DateTime date, DateTime decade) {
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;

			// A date the culture calendar cannot represent is never inside a decade. An
			// out-of-range decade reference is clamped instead of rejected.
			if (!IsDateValidForCalendar(date))
				return false;
			if (!IsDateValidForCalendar(decade))
				decade = Range(decade, calendar.MinSupportedDateTime, calendar.MaxSupportedDateTime);

			// The decade is computed on culture-calendar years, e.g. 2024 gives 2020..2029.
			int startYear = Math.Max(DateTime.MinValue.Year, calendar.GetYear(decade) / 10 * 10);
			int endYear = startYear + 9;
			return ((calendar.GetYear(date) >= startYear) && (calendar.GetYear(date) <= endYear));
		}

		/// <summary>
		/// Determines whether the specified date is within the month.
		/// </summary>
		/// <param name="date">A <see cref="DateTime"/>.</param>
		/// <param name="month">A <see cref="DateTime"/>.</param>
		/// <returns>
		/// <see langword="true"/> if the value is within the month; otherwise, <see langword="false"/>.
		/// </returns>
		public static bool IsDateInMonth(DateTime date, DateTime month) {
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;

			if (!IsDateValidForCalendar(date))
				return false;
			// The month reference is clamped like the decade, and both year and month must match
			// in the culture calendar.
			if (!IsDateValidForCalendar(month))
				month = Range(month, calendar.MinSupportedDateTime, calendar.MaxSupportedDateTime);

			return ((calendar.GetYear(date) == calendar.GetYear(month)) && (calendar.GetMonth(date) == calendar.GetMonth(month)));
		}

		/// <summary>
		/// Determines whether the date is within the range of dates.
		/// </summary>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		/// <param name="min">A <see cref="DateTime"/> to use as the minimum value.</param>
		/// <param name="max">A <see cref="DateTime"/> to use as the maximum value.</param>
		/// <returns>
		/// <see langword="true"/> if the date is within the range; otherwise, <see langword="false"/>.
		/// </returns>
		public static bool IsDateInRange(DateTime value, DateTime min, DateTime max) {
			// Only the date parts are compared, so any time on the max day counts as inside the
			// range.
			DateTime compareValue = value.Date;
			return ((compareValue >= min.Date) && (compareValue <= max.Date));
		}

		/// <summary>
		/// Determines whether the date is within the range of dates for the specified view mode.
		/// </summary>
		/// <param name="viewMode">A <see cref="MonthCalendarViewMode"/>.</param>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		/// <param name="min">A <see cref="DateTime"/> to use as the minimum value.</param>
		/// <param name="max">A <see cref="DateTime"/> to use as the maximum value.</param>
		/// <returns>
		/// <see langword="true"/> if the date is within the range; otherwise, <see langword="false"/>.
		/// </returns>
		public static bool IsDateInViewModeRange(MonthCalendarViewMode viewMode, DateTime value, DateTime min, DateTime max) {
			// The bounds are widened to whole periods first. In Year mode, a min of 15 Mar 2024
			// admits any date from 1 Jan 2024.
			min = GetMinimumForViewMode(viewMode, min);
			max = GetMaximumForViewMode(viewMode, max);

			return ((value >= min) && (value <= max));
		}

		/// <summary>
		/// Determines whether the date is valid for the calendar.
		/// </summary>
		/// <param name="value">A <see cref="DateTime"/>.</param>
		/// <returns>
		/// <see langword="true"/> if the date is valid for the calendar; otherwise, <see langword="false"/>.
		/// </returns>
		public static bool IsDateValidForCalendar(DateTime value) {
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;
			return ((value >= calendar.MinSupportedDateTime) && (value <= calendar.MaxSupportedDateTime));
		}

		/// <summary>
		/// Returns the greater of two <see cref="DateTime"/> values.
		/// </summary>
		/// <param name="left">The <see cref="DateTime"/> to compare.</param>
		/// <param name="right">The <see cref="DateTime"/> to compare.</param>
		/// <returns>The <see cref="DateTime"/> that is the greater of two <see cref="DateTime"/> values.</returns>
		public static DateTime Max(DateTime left, DateTime right) {
			return ((left > right) ? left : right);
		}

		/// <summary>
		/// Returns the lesser of two <see cref="DateTime"/> values.
		/// </summary>
		/// <param name="left">The <see cref="DateTime"/> to compare.</param>
		/// <param name="right">The <see cref="DateTime"/> to compare.</param>
		/// <returns>The <see cref="DateTime"/> that is the lesser of two <see cref="DateTime"/> values.</returns>
		public static DateTime Min(DateTime left, DateTime right) {
			return ((left < right) ? left : right);
		}

		/// <summary>
		/// Returns a <see cref="DateTime"/> value whose value has been bounded by the minimum and maximum values.
		/// </summary>
		/// <param name="value">The value to test for range bounds.</param>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		/// <returns>A <see cref="DateTime"/> value bounded by the minimum and maximum values.</returns>
		public static DateTime Range(DateTime value, DateTime min, DateTime max) {
			// If min is greater than max, the result is always min.
			return Max(min, Min(value, max));
		}

	}
}
