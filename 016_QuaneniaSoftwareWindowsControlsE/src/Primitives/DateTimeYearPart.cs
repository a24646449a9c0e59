/*
 * Spins and parses the year field of a date editor. ApplyIncrementalChange moves a DateTime by one
 * or three years through DateTimeHelper.IncrementYears, passing along the request's bounds and
 * wrap mode, and reports whether the value changed. The Format setter inherited from
 * FormattedPartBase runs CoerceFormat, so Format holds one of five year patterns. TryParseText
 * uses that stored pattern to decide how many digits it claims.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a DateTime editor part for the Year.
	/// </summary>
	internal class DateTimeYearPart : FormattedPartBase<int?>, ISpinnablePart<DateTime?>
	{
		/// <inheritdoc/>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<DateTime?> request)
		{
			if (request == null)
				throw new ArgumentNullException("request");

			// A null date cannot be spun, so the request is left untouched and reported as
			// unchanged.
			if (request.Value == null)
				return false;

			var oldValue = request.Value;
			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					request.Value = DateTimeHelper.IncrementYears(request.Value.Value, -1, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.Increase:
					request.Value = DateTimeHelper.IncrementYears(request.Value.Value, 1, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					// Multiple steps move three years at a time; a Kind not listed here leaves
					// Value as it was.
					request.Value = DateTimeHelper.IncrementYears(request.Value.Value, -3, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					request.Value = DateTimeHelper.IncrementYears(request.Value.Value, 3, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
			}

			// Lifted comparison of the nullable dates, true only when the helper produced a
			// different value.
			return (oldValue != request.Value);
		}

		/// <summary>
		/// Coerce the date format.
		/// </summary>
		/// <param name="value">The value to coerce.</param>
		/// <returns>The coerced value.</returns>
		protected override string CoerceFormat(string value)
		{
			if (value != null)
			{
				// Matching is exact and case-sensitive: "%y" keeps a lone y from being read as a
				// standard format string, five or more y's such as "yyyyyyy" collapse to "yyyyy",
				// and null or anything else, "Y" included, falls through to "yyyy".
				if ((value == "y") || (value == "%y"))
					return "%y";
				else if (value == "yy")
					return "yy";
				else if (value == "yyy")
					return "yyy";
				else if (value.StartsWith("yyyyy", StringComparison.Ordinal))
					return "yyyyy";
			}

			// This is the default
			return "yyyy";
		}

		/// <inheritdoc/>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset)
		{
			offset = startOffset;

			var initialOffset = 0;
			switch (this.Format)
			{
				case "yyyyy":
					initialOffset = ((text.IsNumberAt(startOffset)) && (text.IsNumberAt(startOffset + 1)) && (text.IsNumberAt(startOffset + 2)) && (text.IsNumberAt(startOffset + 3)) && (text.IsNumberAt(startOffset + 4)) ? 5 : 0);
					break;
				case "yyyy":
					initialOffset = ((text.IsNumberAt(startOffset)) && (text.IsNumberAt(startOffset + 1)) && (text.IsNumberAt(startOffset + 2)) && (text.IsNumberAt(startOffset + 3)) ? 4 : 0);
					break;
				case "yyy":
					// Three-y format claims three digits, or four when a fourth digit follows; for
					// "2024" at offset 0 it consumes 4.
					initialOffset = ((text.IsNumberAt(startOffset)) && (text.IsNumberAt(startOffset + 1)) && (text.IsNumberAt(startOffset + 2)) ? (text.IsNumberAt(startOffset + 3) ? 4 : 3) : 0);
					break;
				case "yy":
					initialOffset = ((text.IsNumberAt(startOffset)) && (text.IsNumberAt(startOffset + 1)) ? 2 : 0);
					break;
				default:
					// The default branch covers "%y": one digit, or two when a second digit
					// follows.
					if (text.IsNumberAt(startOffset))
						initialOffset = (text.IsNumberAt(startOffset + 1) ? 2 : 1);
					break;
			}

			if (initialOffset > 0)
			{
				// On failure offset keeps startOffset, set at the top of the method.
				offset = startOffset + initialOffset;
				return true;
			}

			return false;
		}
	}
}
