using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	/// <summary>
	/// Represents a AM/PM designator part.
	/// </summary>
	internal class DateTimeAMPMDesignatorPart : FormattedPartBase<string>, ISpinnablePart<DateTime?> {
		
		/// <summary>
		/// Applies the specified incremental change to the <see cref="ISpinnablePart{T}.Value"/> if supported.
		/// </summary>
		/// <param name="request">An <see cref="IncrementalChangeRequest{T}"/> describing the incremental change.</param>
		/// <returns>
		/// <c>true</c> if the <see cref="ISpinnablePart{T}.Value"/> has changed; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentException"><paramref name="request"/> does not specify a type compatible with <see cref="ISpinnablePart{T}.Value"/>.</exception>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<DateTime?> request) {
			if (request == null) throw new ArgumentNullException("request");

			// A null time has no AM or PM to flip, so no change is reported.
			if (!request.Value.HasValue) return false;

			DateTime? oldValue = request.Value;
			DateTime value = request.Value.Value;
			// Every request kind toggles the half of the day: 09:30 becomes 21:30 and 21:30
			// becomes 09:30. The hour helper applies Minimum, Maximum and wrapping, so the result
			// may differ from a plain 12-hour shift.
			if (value.Hour < 12) request.Value = DateTimeHelper.IncrementHours(request.Value.Value, 12, request.Minimum, request.Maximum, request.SpinWrapping);
			else request.Value = DateTimeHelper.IncrementHours(request.Value.Value, -12, request.Minimum, request.Maximum, request.SpinWrapping);
			// The helper may return null, and moving from a value to null still counts as a
			// change.
			if (oldValue.HasValue != request.Value.HasValue) return true;
			// Given the early return above, this line is not reached with a null old value.
			if (!oldValue.HasValue) return false;
			return (oldValue.GetValueOrDefault() != request.Value.GetValueOrDefault());
		}
		
		/// <summary>
		/// Coerces part-specific format logic.
		/// </summary>
		/// <param name="value">the format to validate.</param>
		/// <returns>A valid format.</returns>
		protected override string CoerceFormat(string value) {
			if (value != null) {
				// A lone "t" is not a valid custom .NET format string, so "%t" is used to ask for
				// the one-character designator. Any other format falls back to the full "tt"
				// designator.
				if (("t" == value) || ("%t" == value)) return "%t";
			}
			return "tt";
		}
		/// <summary>
		/// Tries to parse the portion of the specified text to set as the current value.
		/// </summary>
		/// <param name="parts">Any parts that have been created by the editable part cell.  When not <c>null</c> these parts can be checked to make sure input is not going to duplicate a part's text.</param>
		/// <param name="text">The text to parse.</param>
		/// <param name="startOffset">The offset in the <paramref name="text"/> at which to begin parsing.</param>
		/// <param name="culture">The <see cref="CultureInfo"/> that contains information about the formatting culture.</param>
		/// <param name="offset">When this method returns, contains the offset parsing ended at.</param>
		/// <returns>
		/// <c>true</c> if the text was parsed successfully; otherwise, <c>false</c>.
		/// </returns>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset) {
			offset = startOffset;

			// A null culture falls back to the current thread culture.
			culture = culture ?? CultureInfo.CurrentCulture;
			string am = culture.DateTimeFormat.AMDesignator;
			string pm = culture.DateTimeFormat.PMDesignator;

			// Cultures with an empty AM or PM designator, as some 24-hour cultures have, accept
			// the input without consuming any text.
			if (string.IsNullOrEmpty(am) || string.IsNullOrEmpty(pm)) return true;
			if (this.Format == "%t") {
				// With the one-character format only the first letter is matched, for example "A"
				// or "P" for the designators AM and PM.
				am = am.Substring(0, 1);
				pm = pm.Substring(0, 1);
			}

			// AM is tested first, so if one designator is a prefix of the other, the AM designator
			// wins.
			if (text.IsSubstringAt(am, startOffset, StringComparison.OrdinalIgnoreCase)) {
				offset = startOffset + am.Length;
				return true;
			}

			if (text.IsSubstringAt(pm, startOffset, StringComparison.OrdinalIgnoreCase)) {
				offset = startOffset + pm.Length;
				return true;
			}

			// When neither designator matches, the offset stays at startOffset.
			return false;
		}
		
	}
}
