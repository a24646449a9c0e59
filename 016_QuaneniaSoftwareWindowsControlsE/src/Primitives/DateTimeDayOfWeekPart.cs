namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using QuaneniaSoftware.Windows.Extensions;

	/// <summary>
	/// Represents a part of a <see cref="DateTimeEditBox"/>.
	/// </summary>
	internal class DateTimeDayOfWeekPart : FormattedPartBase<DayOfWeek?>, ISpinnablePart<DateTime?> {

		/////////////////////////////////////////////////////////////////////////////////////////
		// Implementation
		/////////////////////////////////////////////////////////////////////////////////////////
		
		#region ApplyIncrementalChange

		/// <summary>
		/// Applies an incremental change request.
		/// </summary>
		/// <param name="request">An <see cref="IncrementalChangeRequest{T}"/>.</param>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<DateTime?> request) {
			// Validate
			if (request == null)
				throw new ArgumentNullException("request");

			// The previous value is kept so the result can report whether the spin actually
			// changed anything.
			DateTime? oldDateTime = null;

			// A null value cannot be spun, so no change is reported and the request is left
			// untouched.
			if (request.Value == null)
				return false;

			oldDateTime = request.Value;

			// Spinning the weekday moves the whole date by days; a multiple step moves a full
			// week, so the weekday stays the same while the date changes by 7 days.
			switch (request.Kind) { 
				case IncrementalChangeRequestKind.Decrease:
					request.Value = DateTimeHelper.IncrementDays(request.Value.Value, -1, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.Increase:
					request.Value = DateTimeHelper.IncrementDays(request.Value.Value, 1, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					request.Value = DateTimeHelper.IncrementDays(request.Value.Value, -7, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					request.Value = DateTimeHelper.IncrementDays(request.Value.Value, 7, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
			}
			// A change between null and non-null counts as a change even though the dates cannot
			// be compared.
			if ((oldDateTime == null) != (request.Value == null))
				return true;
			if (oldDateTime == null)
				return false;
			// Returns false when the limits or wrapping left the date where it was, for example
			// when it is already at the maximum.
			return (oldDateTime.Value != request.Value.Value);
		}
		
		#endregion

		#region CoerceFormat
		
		/// <summary>
		/// Returns a correct formatted value.
		/// </summary>
		/// <param name="value">The string to coerce into a valid format.</param>
		/// <returns>A valid formatted value.</returns>
		protected override string CoerceFormat(string value) {
			// Any format beginning with "dddd" becomes the full day name, and anything else,
			// including null, becomes the abbreviated name.
			if ((value != null) && (value.StartsWith("dddd", StringComparison.Ordinal)))
				return "dddd";
			return "ddd";
		}
		
		#endregion

		#region TryParseText

		/// <summary>
		/// Attempts to parse the specified text.
		/// </summary>
		/// <param name="parts">A collection of <see cref="IPart"/> objects.</param>
		/// <param name="text">The text to parse.</param>
		/// <param name="startOffset">The start index of the text to parse.</param>
		/// <param name="culture">The culture to use.</param>
		/// <param name="offset">The offset after the parse operation, if successful.</param>
		/// <returns><see langword="true"/> if the text was successfully parsed; otherwise, <see langword="false"/>.</returns>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset) {
			offset = startOffset;

			culture = culture ?? CultureInfo.CurrentCulture;
			// The list of names is picked to match the format, so an abbreviated name is never
			// accepted while the full name is shown, nor the reverse.
			foreach (string dayName in (this.Format == "dddd" ? culture.DateTimeFormat.DayNames : culture.DateTimeFormat.AbbreviatedDayNames)) {
				// The first name that matches wins, so with a culture whose shorter name is a
				// prefix of a longer one, the shorter match ends the parse.
				if (text.IsSubstringAt(dayName, startOffset, StringComparison.OrdinalIgnoreCase)) {
					offset = startOffset + dayName.Length;
					return true;
				}
			}

			return false;
		}
		
		#endregion

	}
}
