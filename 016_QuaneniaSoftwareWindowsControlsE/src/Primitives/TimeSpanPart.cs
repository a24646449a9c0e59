using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents an editable text segment that displays and edits a day an <see cref="TimeSpan"/>.
	/// </summary>
	internal class TimeSpanDaysPart : FormattedPartBase<int?>, ISpinnablePart<TimeSpan?>
	{
		/// <summary>
		/// Applies an incremental value change.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns>
		/// <c>true</c> if the change was applied; otherwise, <c>false</c>.
		/// </returns>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<TimeSpan?> request)
		{
			// A null request is a caller error, but a null value is a normal empty field that
			// cannot be stepped.
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			if (request.Value == null)
				return false;

			TimeSpan? oldValue = request.Value;
			// The steps read only the Days component of the configured spans, not the total. A
			// SmallChange of 1.12:00:00 steps by 1 day, and one of 12:00:00 gives 0, so nothing
			// changes. The defaults are 1 day and 7 days.
			int smallChange = (request.SmallChange == null ? 1 : request.SmallChange.Value.Days);
			int largeChange = (request.LargeChange == null ? 7 : request.LargeChange.Value.Days);
			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					// A zero step skips the helper call, so the value is kept and the method
					// returns false.
					if (smallChange != 0)
						request.Value = TimeSpanHelper.IncrementDays(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = TimeSpanHelper.IncrementDays(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = TimeSpanHelper.IncrementDays(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = TimeSpanHelper.IncrementDays(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
			}

			// A change is reported when nullness flips or the span differs, so a step clamped at a
			// limit returns false.
			if (oldValue.HasValue != request.Value.HasValue)
				return true;
			if (!oldValue.HasValue)
				return false;
			return (oldValue.GetValueOrDefault() != request.Value.GetValueOrDefault());
		}

		#region NumberFormat (Property)

		/// <summary>
		/// Gets the number format that should be used.
		/// </summary>
		/// <returns>The number format.</returns>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		public string NumberFormat { get { return "D"; } }

		#endregion

		/// <summary>
		/// Attempts to determine whether the part is able to parse the specified text.
		/// </summary>
		/// <param name="parts">The collection of parts.</param>
		/// <param name="text">The text being parsed.</param>
		/// <param name="startOffset">The starting index within the text to begin parsing.</param>
		/// <param name="culture">The culture.</param>
		/// <param name="offset">When the method returns, contains the offset just after the end of the parsed value, if possible, otherwise contains <paramref name="startOffset"/> .</param>
		/// <returns><c>true</c> if parsing succeeded; otherwise, <c>false</c>.</returns>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset)
		{
			// Any number of digits is accepted, because days have no fixed width.
			if (text != null)
			{
				// Move past the numeric digits
				for (offset = startOffset; offset < text.Length; offset++)
				{
					if (!text.IsNumberAt(offset))
						break;
				}

				// There must be digits, and the next segment must be either the end of the string or literal text
				if (offset > startOffset)
				{
					if (offset == text.Length)
						return true;

					// Otherwise a match succeeds only when the part directly after this one is a non-empty
					// literal, and that literal's text, ignoring case, begins right where the
					// digits end. The returned offset points at the start of the literal, which is
					// left for the literal part to consume.
					if (parts != null)
					{
						int index = parts.IndexOf(this);
						if (index + 1 < parts.Count)
						{
							LiteralPart literalPart = parts[index + 1] as LiteralPart;
							if ((literalPart is LiteralPart) && (literalPart.IsLiteral) && (!String.IsNullOrEmpty(literalPart.Text)))
							{
								if (text.IsSubstringAt(literalPart.Text, offset, StringComparison.OrdinalIgnoreCase))
									return true;
							}
						}
					}
				}
			}

			// Every failure path resets the offset, so callers never see a partial advance.
			offset = startOffset;
			return false;
		}
	}

	/// <summary>
	/// Represents an editable text segment that displays and edits a hour an <see cref="TimeSpan"/>.
	/// </summary>
	internal class TimeSpanHoursPart : FormattedPartBase<int?>, ISpinnablePart<TimeSpan?>
	{
		/// <summary>
		/// Applies an incremental value change.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns>
		/// <c>true</c> if the change was applied; otherwise, <c>false</c>.
		/// </returns>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<TimeSpan?> request)
		{
			// A null request is a caller error, but a null value is a normal empty field that
			// cannot be stepped.
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			if (request.Value == null)
				return false;

			TimeSpan? oldValue = request.Value;
			// The steps read only the Hours component of the configured spans. A SmallChange of
			// 1.02:00:00 steps by 2 hours, not 26. The defaults are 1 hour and 3 hours.
			int smallChange = (request.SmallChange == null ? 1 : request.SmallChange.Value.Hours);
			int largeChange = (request.LargeChange == null ? 3 : request.LargeChange.Value.Hours);
			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					// A zero step skips the helper call, so the value is kept and the method
					// returns false.
					if (smallChange != 0)
						request.Value = TimeSpanHelper.IncrementHours(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = TimeSpanHelper.IncrementHours(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = TimeSpanHelper.IncrementHours(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = TimeSpanHelper.IncrementHours(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
			}

			// A change is reported when nullness flips or the span differs, so a step clamped at a
			// limit returns false.
			if (oldValue.HasValue != request.Value.HasValue)
				return true;
			if (!oldValue.HasValue)
				return false;
			return (oldValue.GetValueOrDefault() != request.Value.GetValueOrDefault());
		}

		#region NumberFormat (Property)

		/// <summary>
		/// Gets the number format that should be used.
		/// </summary>
		/// <returns>The number format.</returns>
		public string NumberFormat { get { return (Format == "hh" ? "D2" : "D"); } }

		#endregion

		/// <summary>
		/// When overridden in a derived class, provides the opportunity to coerce the specified format to a supported format for the part.
		/// </summary>
		/// <param name="value">The preferred format.</param>
		/// <returns>The coerced format that should be used.</returns>
		protected override string CoerceFormat(string value)
		{
			// Any format starting with "hh" collapses to "hh", so "hhh" becomes "hh". Everything
			// else, including null, becomes "%h", because a lone custom specifier needs the %
			// prefix.
			return (value != null && value.StartsWith("hh", StringComparison.Ordinal) ? "hh" : "%h");
		}

		/// <summary>
		/// Attempts to determine whether the part is able to parse the specified text.
		/// </summary>
		/// <param name="parts">The collection of parts.</param>
		/// <param name="text">The text being parsed.</param>
		/// <param name="startOffset">The starting index within the text to begin parsing.</param>
		/// <param name="culture">The culture.</param>
		/// <param name="offset">When the method returns, contains the offset just after the end of the parsed value, if possible, otherwise contains <paramref name="startOffset"/> .</param>
		/// <returns><c>true</c> if parsing succeeded; otherwise, <c>false</c>.</returns>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset)
		{
			offset = startOffset;

			int maxLength = 0;
			// With "hh" exactly two digits are required, so "7:" fails while "07" succeeds. With
			// "%h" one or two digits are taken greedily.
			if (Format == "hh")
			{
				if ((text.IsNumberAt(startOffset)) && (text.IsNumberAt(startOffset + 1)))
					maxLength = 2;
			}
			else
			{
				if (text.IsNumberAt(startOffset))
				{
					if (text.IsNumberAt(startOffset + 1))
						maxLength = 2;
					else
						maxLength = 1;
				}
			}

			// A zero length means no digit was found at the start, and the offset stays at
			// startOffset.
			if (maxLength > 0)
			{
				offset = startOffset + maxLength;
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Represents an editable text segment that displays and edits a millisecond an <see cref="TimeSpan"/>.
	/// </summary>
	internal class TimeSpanMillisecondsPart : FormattedPartBase<int?>, ISpinnablePart<TimeSpan?>
	{
		/// <summary>
		/// Applies an incremental value change.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns>
		/// <c>true</c> if the change was applied; otherwise, <c>false</c>.
		/// </returns>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<TimeSpan?> request)
		{
			// A null request is a caller error, but a null value is a normal empty field that
			// cannot be stepped.
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			if (request.Value == null)
				return false;

			TimeSpan? oldValue = request.Value;
			// The steps read only the Milliseconds component of the configured spans. A
			// SmallChange of 00:00:01.5 steps by 500, not 1500. The defaults are 1 ms and 50 ms.
			int smallChange = (request.SmallChange == null ? 1 : request.SmallChange.Value.Milliseconds);
			int largeChange = (request.LargeChange == null ? 50 : request.LargeChange.Value.Milliseconds);
			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					// A zero step skips the helper call, so the value is kept and the method
					// returns false.
					if (smallChange != 0)
						request.Value = TimeSpanHelper.IncrementMilliseconds(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = TimeSpanHelper.IncrementMilliseconds(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = TimeSpanHelper.IncrementMilliseconds(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = TimeSpanHelper.IncrementMilliseconds(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
			}

			// A change is reported when nullness flips or the span differs, so a step clamped at a
			// limit returns false.
			if (oldValue.HasValue != request.Value.HasValue)
				return true;
			if (!oldValue.HasValue)
				return false;
			return (oldValue.GetValueOrDefault() != request.Value.GetValueOrDefault());
		}

		#region CanTrimZeros (Property)

		/// <summary>
		/// Gets whether it is okay to trim trailing zeros on the decimal.
		/// </summary>
		public bool CanTrimZeros { get { return (!String.IsNullOrEmpty(Format) && Char.IsUpper(Format[Format.Length - 1])); } }

		#endregion

		/// <summary>
		/// When overridden in a derived class, provides the opportunity to coerce the specified format to a supported format for the part.
		/// </summary>
		/// <param name="value">The preferred format.</param>
		/// <returns>The coerced format that should be used.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		protected override string CoerceFormat(string value)
		{
			// Precision is capped at three digits, so longer "f" or "F" runs collapse to "fff" or
			// "FFF". A single "F" gains the % prefix that a lone custom specifier needs. Unknown
			// or null input falls back to "%f".
			switch (value)
			{
				case "ff":
					return "ff";
				case "fff":
				case "ffff":
				case "fffff":
				case "ffffff":
				case "fffffff":
					return "fff";
				case "%F":
				case "F":
					return "%F";
				case "FF":
					return "FF";
				case "FFF":
				case "FFFF":
				case "FFFFF":
				case "FFFFFF":
				case "FFFFFFF":
					return "FFF";
			}
			return "%f";
		}

		/// <summary>
		/// Gets the number format that should be used.
		/// </summary>
		/// <returns>The number format.</returns>
		public string NumberFormat
		{
			get {
				// An empty format pads to three digits, as with "fff".
				if (String.IsNullOrEmpty(Format))
					return "D3";

				// "%f" and "%F" are one digit wide, and the % prefix must not count toward the
				// length. Otherwise the width is the format length clamped to 1 to 3, so "ff"
				// gives "D2".
				if (Format.StartsWith("%", StringComparison.Ordinal))
					return "D1";
				return "D" + Math.Max(1, Math.Min(3, Format.Length)).ToString();
			}
		}

		/// <summary>
		/// Attempts to determine whether the part is able to parse the specified text.
		/// </summary>
		/// <param name="parts">The collection of parts.</param>
		/// <param name="text">The text being parsed.</param>
		/// <param name="startOffset">The starting index within the text to begin parsing.</param>
		/// <param name="culture">The culture.</param>
		/// <param name="offset">When the method returns, contains the offset just after the end of the parsed value, if possible, otherwise contains <paramref name="startOffset"/> .</param>
		/// <returns><c>true</c> if parsing succeeded; otherwise, <c>false</c>.</returns>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset)
		{
			offset = startOffset;

			int minLength = 0;
			int maxLength = 0;
			// Lowercase formats require exactly their digit count. Uppercase formats may match
			// zero digits, because trailing zeros can be trimmed. Any other format leaves
			// maxLength at 0 and fails.
			switch (Format)
			{
				case "%f":
					minLength = maxLength = 1;
					break;
				case "ff":
				case "fff":
					minLength = maxLength = Format.Length;
					break;
				case "%F":
					minLength = 0;
					maxLength = 1;
					break;
				case "FF":
				case "FFF":
					minLength = 0;
					maxLength = Format.Length;
					break;
			}
			if (maxLength > 0)
			{
				int length = 0;
				while (text.IsNumberAt(startOffset + length))
				{
					length++;
					if (length >= maxLength)
						break;
				}
				// For uppercase formats minLength is 0, so text with no digits still succeeds with
				// the offset unchanged.
				if (length >= minLength)
				{
					offset = startOffset + length;
					return true;
				}
			}

			return false;
		}
	}
}
