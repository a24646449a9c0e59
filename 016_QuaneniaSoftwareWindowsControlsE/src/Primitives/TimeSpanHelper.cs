/*
 * Converts TimeSpan values to and from text under custom or one-character formats, and steps
 * single components for spin editing. GenerateParts resolves the format (trimmed, defaulted to
 * "g", single characters expanded to custom patterns), tokenizes it with the shared regex and asks
 * BuildPart for one part per named group. ConvertToString then walks those parts in order to
 * render a value. TryConvertFromString tries exact parsing, then general parsing, and finally
 * rebuilds the text as d.h:m:s.f from the same parts. Each Increment method changes one component
 * with pinning or wrapping and then clamps the result through Range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;


namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	
	/// <summary>
	/// A collection of static helper methods to aid in <see cref="TimeSpan"/> handling.
	/// </summary>
	internal static class TimeSpanHelper {

		/// <summary>
		/// Tokenizes a resolved format string. Alternatives are tried left to right, so quoted text
		/// and backslash escapes are taken as literals before their letters can be read as
		/// specifiers, and the last alternative turns any other single character into a literal.
		/// ExplicitCapture keeps only the named groups, and IgnorePatternWhitespace lets the
		/// pattern span lines, which is why its spaces mean nothing. In the bracketed forms the
		/// delimiter is captured as its own DelimiterPart, so "[d.]" and "[.fffffff]" each yield an
		/// optional component plus a delimiter.
		/// </summary>
		private static Regex regex = new Regex(
@"(""(?<QuotedLiteralString>[^""\\]*(?:\\.[^""\\]*)*)"") |
('(?<QuotedLiteralString>[^'\\]*(?:\\.[^'\\]*)*)') |
(\\(?<LiteralString>.)) |
(?<DaysPart>(%d|d{1,10})) |
\[(?<OptionalDaysPart>(%d|d{1,10})(?<DelimiterPart>.))\] |
(?<HoursPart>(%h|h{1,2})) |
(?<MinutesPart>(%m|m{1,2})) |
(?<SecondsPart>(%s|s{1,2})) |
(?<MillisecondsPart>(%[fF]|f{1,7}|F{1,7})) |
\[(?<DelimiterPart>.)(?<OptionalMillisecondsPart>(%[fF]|f{1,7}|F{1,7}))\] |
(?<SignPart>(%\+|%\-|\+|\-)) |
(?<TimeSeparator>:) |
(?<LiteralString>.)",
			RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

		/// <summary>
		/// GetResolvedFormat uses this when the format is null, empty or blank; it expands to
		/// "+[d:]h:mm:ss[.FFFFFFF]".
		/// </summary>
		public const string DefaultFormat = "g";

		public static readonly TimeSpan DefaultTimeSpan = TimeSpan.Zero;
		public static readonly TimeSpan DefaultMinTimeSpan = TimeSpan.MinValue;
		public static readonly TimeSpan DefaultMaxTimeSpan = TimeSpan.MaxValue;
		public static readonly TimeSpan DefaultSmallChangeTimeSpan = new TimeSpan(1, 1, 1, 1, 1);
		public static readonly TimeSpan DefaultLargeChangeTimeSpan = new TimeSpan(7, 3, 5, 5, 50);

		/// <summary>
		/// These are the single characters IsStandardFormat accepts. Each is also an alias that
		/// ConvertAliasToCustomFormat expands, so the two must change together.
		/// </summary>
		private const string StandardTimeSpanFormatStringPrefixes = "ctTgGmMsShH";

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="BuildPart"]/Docs/*'
		/// />
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private static IPart BuildPart(string partName, string partValue, IPart previousPart) {
			// Turns one named regex group into a part; unknown names give null, which
			// GenerateParts skips. When the previous part is a non-delimiter LiteralPart, literal
			// text of any kind is appended to it. Null is then returned, so the caller neither
			// adds a part nor changes its previous part; e.g. "\a\b" gives one literal "ab".
			switch (partName) {
				case "SignPart":
					return new TimeSpanSignPart() { Format = partValue };
				case "DaysPart":
					return new TimeSpanDaysPart() { Format = partValue };
				case "OptionalDaysPart":
					return new TimeSpanOptionalDaysPart() { Format = partValue };
				case "DelimiterPart":
					return new DelimiterLiteralPart() { Text = partValue ?? string.Empty };
				case "HoursPart":
					return new TimeSpanHoursPart() { Format = partValue };
				case "MinutesPart":
					return new TimeSpanMinutesPart() { Format = partValue };
				case "SecondsPart":
					return new TimeSpanSecondsPart() { Format = partValue };
				case "MillisecondsPart":
					return new TimeSpanMillisecondsPart() { Format = partValue };
				case "OptionalMillisecondsPart":
					return new TimeSpanOptionalMillisecondsPart() { Format = partValue };
				case "TimeSeparator":
				case "QuotedLiteralString":
				case "LiteralString":
					// Quoted literals still hold their backslash escapes; a single escaped
					// character arrives here already without its backslash.
					if (partName == "QuotedLiteralString")
						partValue = UnescapeLiteralString(partValue);
					LiteralPart literalPart = previousPart as LiteralPart;
					// A delimiter is never merged into, because ConvertToString drops it together
					// with an empty optional component.
					if ((literalPart != null) && !(literalPart.IsDelimiter))
						literalPart.Text += partValue;
					else
						return new LiteralPart() { Text = partValue ?? string.Empty };
					break;
			}
			return null;
		}

		/// <summary>
		/// Coerces text formatted with a custom format into a parsable string when no valid standard format exists.
		/// </summary>
		/// <param name="text">The text to coerce.</param>
		/// <param name="format">The custom format.</param>
		/// <returns>The coerced parsable string.</returns>
		private static string CoerceTextForParsingCustomFormat(string text, string format) {
			// Runs only for non-empty text and a format other than c, t, T, g or G, which are the
			// standard strings also passed to TryParseExact. Aliases such as "m" go on to be
			// expanded and coerced.
			if ((!string.IsNullOrEmpty(text)) && (!string.IsNullOrEmpty(format)) && !(format.Length == 1 && "ctTgG".IndexOf(format[0]) != -1)) {
				// Generate the parts for this format style
				IList<IPart> parts = TimeSpanHelper.GenerateParts(format);
				PartHelper.UpdateParts(parts, text);

				// Collect constituent parts
				string day = null;
				string hour = null;
				string minute = null;
				string second = null;
				string millisecond = null;
				// Only parts that took some text count; if a component appears twice, the later
				// part's text wins.
				foreach (IPart part in parts) {
					if (part.Length > 0) {
						if (part is TimeSpanOptionalDaysPart || part is TimeSpanDaysPart)
							day = part.StringValue;
						else if (part is TimeSpanHoursPart)
							hour = part.StringValue;
						else if (part is TimeSpanMinutesPart)
							minute = part.StringValue;
						else if (part is TimeSpanSecondsPart)
							second = part.StringValue;
						else if (part is TimeSpanOptionalMillisecondsPart || part is TimeSpanMillisecondsPart)
							millisecond = part.StringValue;
					}
				}

				// Build a properly parsable string
				StringBuilder builder = new StringBuilder();
				// Missing components become "0", and the pieces are joined as d.h:m:s.f for
				// TimeSpan.TryParse; e.g. only minutes "05" and seconds "30" give "0.0:05:30.0".
				// The last piece is read as a fraction of a second, so a milliseconds text of "5"
				// means 500 ms.
				if (string.IsNullOrEmpty(day))
					day = "0";
				builder.Append(day);
				builder.Append(".");
				if (string.IsNullOrEmpty(hour))
					hour = "0";
				builder.Append(hour);
				builder.Append(":");
				if (string.IsNullOrEmpty(minute))
					minute = "0";
				builder.Append(minute);
				builder.Append(":");
				if (string.IsNullOrEmpty(second))
					second = "0";
				builder.Append(second);
				builder.Append(".");
				if (string.IsNullOrEmpty(millisecond))
					millisecond = "0";
				builder.Append(millisecond);
				return builder.ToString();
			}
			// Unchanged text tells TryConvertFromString not to retry.
			return text;
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="ConvertAliasToCustomFormat"]/Docs/*'
		/// />
		private static string ConvertAliasToCustomFormat(char format) {
			// Every alias maps to a custom pattern the regex understands. The leading "+" becomes
			// a sign part that prints only a negative sign, and bracketed groups are optional
			// components. Any other character throws, and GetResolvedFormat passes that on for
			// unknown one-character formats such as "x".
			switch (format) {
				case 'c':
				case 't':
				case 'T':
					// constant format (same as 'T' and 't') c, T, and t
					return @"+[d.]hh:mm:ss[.fffffff]";
				case 'g':
					// default (short) format g
					return @"+[d:]h:mm:ss[.FFFFFFF]";
				case 'G':
					//long format 'G'
					return @"+d:hh:mm:ss[.fffffff]";
				case 'm':
					// short minutes format 'm'
					return @"+m:s[.FFFFFFF]";
				case 'M':
					// long minutes format 'M'
					return @"+mm:ss[.fffffff]";
				case 's':
					// short seconds format 's'
					return @"+s[.FFFFFFF]";
				case 'S':
					// long seconds format 'S'
					return @"+ss[.fffffff]";
				case 'h':
					// short hours format 'h'
					return @"+h:m:s[.FFFFFFF]";
				case 'H':
					// long hours format 'H'
					return @"+hh:mm:ss[.fffffff]";
			}
			throw new FormatException("Invalid format alias character specified");
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="IsStandardFormat"]/Docs/*'
		/// />
		public static bool IsStandardFormat(string format) {
			// True only for one character from the standard list; null, empty and longer strings
			// give false.
			return !string.IsNullOrEmpty(format) && format.Length == 1 && TimeSpanHelper.StandardTimeSpanFormatStringPrefixes.IndexOf(format[0]) != -1;
		}

		/// <summary>
		/// Removes the backlashes from a time span literal part.
		/// </summary>
		/// <param name="text">The literal to process.</param>
		/// <returns>The literal with its backslashes removed.</returns>
		private static string UnescapeLiteralString(string text) {
			// Removes each backslash and keeps the character after it, so a\"b becomes a"b and \\
			// becomes \.
			return Regex.Replace(text, @"\\(?<ch>.)", "${ch}");
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="ConvertToString"]/Docs/*'
		/// />
		public static string ConvertToString(IList<IPart> parts, TimeSpan value) {
			// Emits each part in order from the value's components. Numeric components are written
			// as absolute values in the current culture, so a negative span shows its sign only
			// through a sign part. E.g. minus 1:30 has Hours -1, which the hours part's
			// NumberFormat writes as 1.
			StringBuilder builder = new StringBuilder();

			for (int partIndex = 0; partIndex < parts.Count; partIndex++) {
				IPart part = parts[partIndex];
				if (part is TimeSpanSignPart) {
					// Writes the culture's negative sign for a negative value and nothing
					// otherwise, so a "+" in a pattern never prints a plus.
					if (value.TotalMilliseconds < 0)
						builder.Append(CultureInfo.CurrentCulture.NumberFormat.NegativeSign);
				}
				else {
					TimeSpanDaysPart daysPart = part as TimeSpanDaysPart;
					if (daysPart != null) {
						// An optional days part with zero days is left out along with the part
						// after it, which BuildPart emits next as its delimiter. E.g. "[d:]" with
						// a value under one day writes neither the days nor the colon.
						if (daysPart.IsOptional && (value.Days == 0))
							partIndex++; // Skip the delimiter
						else
							builder.Append(Math.Abs(value.Days).ToString(daysPart.NumberFormat, CultureInfo.CurrentCulture));
					}
					else {
						TimeSpanHoursPart hoursPart = part as TimeSpanHoursPart;
						if (hoursPart != null)
							builder.Append(Math.Abs(value.Hours).ToString(hoursPart.NumberFormat, CultureInfo.CurrentCulture));
						else {
							TimeSpanMinutesPart minutesPart = part as TimeSpanMinutesPart;
							if (minutesPart != null)
								builder.Append(Math.Abs(value.Minutes).ToString(minutesPart.NumberFormat, CultureInfo.CurrentCulture));
							else {
								TimeSpanSecondsPart secondsPart = part as TimeSpanSecondsPart;
								if (secondsPart != null)
									builder.Append(Math.Abs(value.Seconds).ToString(secondsPart.NumberFormat, CultureInfo.CurrentCulture));
								else {
									TimeSpanMillisecondsPart millisecondsPart = part as TimeSpanMillisecondsPart;
									if (millisecondsPart != null) {
										// Uses the Milliseconds component (0 to 999 in magnitude),
										// so ticks below a millisecond never print. An optional
										// part with zero milliseconds prints nothing.
										if ((value.Milliseconds != 0) || (!millisecondsPart.IsOptional)) {
											string retVal = Math.Abs(value.Milliseconds).ToString(millisecondsPart.NumberFormat, CultureInfo.CurrentCulture);
											// Trailing zeros are cut back to the last non-zero
											// digit, e.g. "120" becomes "12"; text with no
											// non-zero digit is kept as it is.
											if (millisecondsPart.CanTrimZeros && !string.IsNullOrEmpty(retVal) && retVal[retVal.Length - 1] == '0') {
												// The format is F, which removes trailing zeros. We don't support F as Fraction (just plain F), so we need to remove the trailing zeros.
												int lastNonZeroDigit = retVal.LastIndexOfAny(new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9' });
												if (lastNonZeroDigit != -1)
													retVal = retVal.Substring(0, lastNonZeroDigit + 1);
											}
											builder.Append(retVal);
										}
									}
									else {
										LiteralPart literalPart = part as LiteralPart;
										if (literalPart != null) {
											// A literal directly before an optional milliseconds
											// part is dropped when milliseconds are zero, which
											// removes the "." of "[.FFFFFFF]" along with its empty
											// fraction.
											if (partIndex < parts.Count - 1) {
												millisecondsPart = parts[partIndex + 1] as TimeSpanMillisecondsPart;
												if ((millisecondsPart != null) && (value.Milliseconds == 0) && (millisecondsPart.IsOptional))
													continue;
											}
											builder.Append(literalPart.Text);
										}
									}
								}
							}
						}
					}
				}
			}
			return builder.ToString();
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="GenerateParts"]/Docs/*'
		/// />
		public static IList<IPart> GenerateParts(string format) {
			// Tokens come in match order, and within a match groups come in group-number order. So
			// a bracketed days part is followed by its delimiter, and a bracketed milliseconds
			// part is preceded by it, which is the order ConvertToString relies on.
			string resolvedFormat = TimeSpanHelper.GetResolvedFormat(format);
			IPart previousPart = null;
			List<IPart> parts = new List<IPart>();
			foreach (Match match in regex.Matches(resolvedFormat)) {
				int groupCounter = 0;
				foreach (Group group in match.Groups) {
					// Group 0 is the whole match and is skipped. Every other group is named, and
					// each name appears in BuildPart's switch.
					if (group.Success && (groupCounter != 0)) {
						// Get the name of the group
						string groupName = regex.GroupNameFromNumber(groupCounter);

						IPart part = BuildPart(groupName, group.Value, previousPart);
						if (part != null) {
							parts.Add(part);
							previousPart = part;
						}
					}
					groupCounter++;
				}
			}
			// The list is read-only, so callers that keep the parts cannot add or remove any.
			return new ReadOnlyCollection<IPart>(parts);
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="GetResolvedFormat"]/Docs/*'
		/// />
		public static string GetResolvedFormat(string format) {
			// Trims the format, replaces null, empty or blank with "g", and expands any single
			// character; an unknown one throws FormatException from ConvertAliasToCustomFormat.
			// Longer strings pass through as custom formats.
			if (format != null)
				format = format.Trim();
			if (string.IsNullOrEmpty(format))
				format = TimeSpanHelper.DefaultFormat;
			if (format.Length == 1)
				format = TimeSpanHelper.ConvertAliasToCustomFormat(format[0]);
			return format;
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="IncrementDays"]/Docs/*'
		/// />
		public static TimeSpan IncrementDays(TimeSpan value, int delta, TimeSpan? minimum, TimeSpan? maximum, SpinWrapping spinWrapping) {
			// Null bounds mean the full TimeSpan range. Each Increment method follows the same
			// plan for its component. SimpleWrap jumps from one end of the component's range to
			// the other. Modes other than Wrap pin at the end when the step reaches or passes it.
			// Wrap, or an in-range step, adds the delta so it carries into larger components.
			// Rebuilding through the constructor drops any ticks below a millisecond.
			TimeSpan minValue = minimum ?? TimeSpan.MinValue;
			TimeSpan maxValue = maximum ?? TimeSpan.MaxValue;

			try {
				int minimumDay = 0;
				// A TimeSpan with int.MaxValue days is out of range and its constructor throws, so
				// pinning or wrapping to this end lands in the catch below.
				int maximumDay = int.MaxValue;
				if (delta >= 0) {
					if ((value.Days == maximumDay) && (spinWrapping == SpinWrapping.SimpleWrap))
						value = new TimeSpan(minimumDay, value.Hours, value.Minutes, value.Seconds, value.Milliseconds);
					else if ((value.Days + delta >= maximumDay) && (spinWrapping != SpinWrapping.Wrap))
						value = new TimeSpan(maximumDay, value.Hours, value.Minutes, value.Seconds, value.Milliseconds);
					else
						value = value.Add(TimeSpan.FromDays(delta));
				}
				else {
					if ((value.Days == minimumDay) && (spinWrapping == SpinWrapping.SimpleWrap))
						value = new TimeSpan(maximumDay, value.Hours, value.Minutes, value.Seconds, value.Milliseconds);
					else if ((value.Days + delta <= minimumDay) && (spinWrapping != SpinWrapping.Wrap))
						value = new TimeSpan(minimumDay, value.Hours, value.Minutes, value.Seconds, value.Milliseconds);
					else
						value = value.Add(TimeSpan.FromDays(delta));
				}
				// Clamping to the caller's bounds happens last, after any pin or wrap.
				return TimeSpanHelper.Range(value, minValue, maxValue);
			}
			catch (ArgumentOutOfRangeException) {
				// A step that cannot be represented returns the maximum bound for a positive delta
				// and the minimum otherwise, including for a delta of zero.
				return (delta > 0 ? maxValue : minValue);
			}
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="IncrementHours"]/Docs/*'
		/// />
		public static TimeSpan IncrementHours(TimeSpan value, int delta, TimeSpan? minimum, TimeSpan? maximum, SpinWrapping spinWrapping) {
			TimeSpan minValue = minimum ?? TimeSpan.MinValue;
			TimeSpan maxValue = maximum ?? TimeSpan.MaxValue;

			try {
				int minimumHour = 0;
				// E.g. 1.23:00:00 with delta 1 becomes 1.00:00:00 under SimpleWrap and 2.00:00:00
				// under Wrap, and stays 1.23:00:00 when pinned.
				int maximumHour = 23;
				if (delta >= 0) {
					if ((value.Hours == maximumHour) && (spinWrapping == SpinWrapping.SimpleWrap))
						value = new TimeSpan(value.Days, minimumHour, value.Minutes, value.Seconds, value.Milliseconds);
					else if ((value.Hours + delta >= maximumHour) && (spinWrapping != SpinWrapping.Wrap))
						value = new TimeSpan(value.Days, maximumHour, value.Minutes, value.Seconds, value.Milliseconds);
					else
						value = value.Add(TimeSpan.FromHours(delta));
				}
				else {
					// Going down, hour 0 jumps to 23 under SimpleWrap. E.g. 0:30:00 minus 2 hours
					// pins at 0:30:00 in the other non-Wrap modes and becomes -01:30:00 under
					// Wrap.
					if ((value.Hours == minimumHour) && (spinWrapping == SpinWrapping.SimpleWrap))
						value = new TimeSpan(value.Days, maximumHour, value.Minutes, value.Seconds, value.Milliseconds);
					else if ((value.Hours + delta <= minimumHour) && (spinWrapping != SpinWrapping.Wrap))
						value = new TimeSpan(value.Days, minimumHour, value.Minutes, value.Seconds, value.Milliseconds);
					else
						value = value.Add(TimeSpan.FromHours(delta));
				}
				return TimeSpanHelper.Range(value, minValue, maxValue);
			}
			catch (ArgumentOutOfRangeException) {
				return (delta > 0 ? maxValue : minValue);
			}
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="IncrementMilliseconds"]/Docs/*'
		/// />
		public static TimeSpan IncrementMilliseconds(TimeSpan value, int delta, TimeSpan? minimum, TimeSpan? maximum, SpinWrapping spinWrapping) {
			TimeSpan minValue = minimum ?? TimeSpan.MinValue;
			TimeSpan maxValue = maximum ?? TimeSpan.MaxValue;

			try {
				int minimumMillisecond = 0;
				// The Milliseconds component runs from 0 to 999; under Wrap a step past 999
				// carries into the seconds.
				int maximumMillisecond = 999;
				if (delta >= 0) {
					if ((value.Milliseconds == maximumMillisecond) && (spinWrapping == SpinWrapping.SimpleWrap))
						value = new TimeSpan(value.Days, value.Hours, value.Minutes, value.Seconds, minimumMillisecond);
					else if ((value.Milliseconds + delta >= maximumMillisecond) && (spinWrapping != SpinWrapping.Wrap))
						value = new TimeSpan(value.Days, value.Hours, value.Minutes, value.Seconds, maximumMillisecond);
					else
						value = value.Add(TimeSpan.FromMilliseconds(delta));
				}
				else {
					if ((value.Milliseconds == minimumMillisecond) && (spinWrapping == SpinWrapping.SimpleWrap))
						value = new TimeSpan(value.Days, value.Hours, value.Minutes, value.Seconds, maximumMillisecond);
					else if ((value.Milliseconds + delta <= minimumMillisecond) && (spinWrapping != SpinWrapping.Wrap))
						value = new TimeSpan(value.Days, value.Hours, value.Minutes, value.Seconds, minimumMillisecond);
					else
						value = value.Add(TimeSpan.FromMilliseconds(delta));
				}
				return TimeSpanHelper.Range(value, minValue, maxValue);
			}
			catch (ArgumentOutOfRangeException) {
				return (delta > 0 ? maxValue : minValue);
			}
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="IncrementMinutes"]/Docs/*'
		/// />
		public static TimeSpan IncrementMinutes(TimeSpan value, int delta, TimeSpan? minimum, TimeSpan? maximum, SpinWrapping spinWrapping) {
			TimeSpan minValue = minimum ?? TimeSpan.MinValue;
			TimeSpan maxValue = maximum ?? TimeSpan.MaxValue;

			try {
				int minimumMinute = 0;
				int maximumMinute = 59;
				if (delta >= 0) {
					if ((value.Minutes == maximumMinute) && (spinWrapping == SpinWrapping.SimpleWrap))
						value = new TimeSpan(value.Days, value.Hours, minimumMinute, value.Seconds, value.Milliseconds);
					else if ((value.Minutes + delta >= maximumMinute) && (spinWrapping != SpinWrapping.Wrap))
						value = new TimeSpan(value.Days, value.Hours, maximumMinute, value.Seconds, value.Milliseconds);
					else
						value = value.Add(TimeSpan.FromMinutes(delta));
				}
				else {
					if ((value.Minutes == minimumMinute) && (spinWrapping == SpinWrapping.SimpleWrap))
						value = new TimeSpan(value.Days, value.Hours, maximumMinute, value.Seconds, value.Milliseconds);
					else if ((value.Minutes + delta <= minimumMinute) && (spinWrapping != SpinWrapping.Wrap))
						value = new TimeSpan(value.Days, value.Hours, minimumMinute, value.Seconds, value.Milliseconds);
					else
						value = value.Add(TimeSpan.FromMinutes(delta));
				}
				return TimeSpanHelper.Range(value, minValue, maxValue);
			}
			catch (ArgumentOutOfRangeException) {
				return (delta > 0 ? maxValue : minValue);
			}
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="IncrementSeconds"]/Docs/*'
		/// />
		public static TimeSpan IncrementSeconds(TimeSpan value, int delta, TimeSpan? minimum, TimeSpan? maximum, SpinWrapping spinWrapping) {
			TimeSpan minValue = minimum ?? TimeSpan.MinValue;
			TimeSpan maxValue = maximum ?? TimeSpan.MaxValue;

			try {
				int minimumSecond = 0;
				// Seconds use the same 0 to 59 range as minutes; e.g. 59 s plus 1 becomes 0 s in
				// the same minute under SimpleWrap.
				int maximumSecond = 59;
				if (delta >= 0) {
					if ((value.Seconds == maximumSecond) && (spinWrapping == SpinWrapping.SimpleWrap))
						value = new TimeSpan(value.Days, value.Hours, value.Minutes, minimumSecond, value.Milliseconds);
					else if ((value.Seconds + delta >= maximumSecond) && (spinWrapping != SpinWrapping.Wrap))
						value = new TimeSpan(value.Days, value.Hours, value.Minutes, maximumSecond, value.Milliseconds);
					else
						value = value.Add(TimeSpan.FromSeconds(delta));
				}
				else {
					if ((value.Seconds == minimumSecond) && (spinWrapping == SpinWrapping.SimpleWrap))
						value = new TimeSpan(value.Days, value.Hours, value.Minutes, maximumSecond, value.Milliseconds);
					else if ((value.Seconds + delta <= minimumSecond) && (spinWrapping != SpinWrapping.Wrap))
						value = new TimeSpan(value.Days, value.Hours, value.Minutes, minimumSecond, value.Milliseconds);
					else
						value = value.Add(TimeSpan.FromSeconds(delta));
				}
				return TimeSpanHelper.Range(value, minValue, maxValue);
			}
			catch (ArgumentOutOfRangeException) {
				return (delta > 0 ? maxValue : minValue);
			}
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="Max"]/Docs/*'
		/// />
		public static TimeSpan Max(TimeSpan left, TimeSpan right) {
			// On a tie the right argument is returned; Min does the same.
			if (left <= right)
				return right;
			return left;
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="Min"]/Docs/*'
		/// />
		public static TimeSpan Min(TimeSpan left, TimeSpan right) {
			if (left >= right)
				return right;
			return left;
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="Range"]/Docs/*'
		/// />
		public static TimeSpan Range(TimeSpan value, TimeSpan min, TimeSpan max) {
			// The maximum is applied first and the minimum last, so if min exceeds max the minimum
			// wins; e.g. value 5 s with min 10 s and max 3 s gives 10 s.
			return TimeSpanHelper.Max(min, TimeSpanHelper.Min(value, max));
		}

		/// <include
		///		file='Editors/Editors.xml'
		///		path='/Class[@name="TimeSpanHelper"]/Method[@name="TryConvertFromString"]/Docs/*'
		/// />
		public static bool TryConvertFromString(string text, string format, out TimeSpan? value) {
			// Null or empty text succeeds with a null value rather than failing.
			value = null;
			if (string.IsNullOrEmpty(text))
				return true;

			// First try the parsing the text against the custom time span format
			TimeSpan val;
			// The given format is tried before the standard strings c, g, G, t and T, all in the
			// current culture.
			if (TimeSpan.TryParseExact(text, new string[] { format, "c", "g", "G", "t", "T" }, CultureInfo.CurrentCulture, out val)) {
				value = val;
				return true;
			}
			else if (TimeSpan.TryParse(text, CultureInfo.CurrentCulture, out val)) {
				value = val;
				return true;
			}
			else {
				// Attempt to coerce the input into a parsable string
				string newText = CoerceTextForParsingCustomFormat(text, format);
				// Coerced text is parsed only when coercion changed it, so a format coercion
				// cannot help with fails instead of repeating the same parse.
				if ((newText != text) && TimeSpan.TryParse(newText, CultureInfo.CurrentCulture, out val)) {
					value = val;
					return true;
				}
			}
			return false;
		}
	}
}
