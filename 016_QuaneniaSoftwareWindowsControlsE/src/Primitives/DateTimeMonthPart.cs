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
	internal class DateTimeMonthPart : FormattedPartBase<int?>, ISpinnablePart<DateTime?> {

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

			// The previous value is kept so the result can report whether the spin changed
			// anything.
			DateTime? oldDateTime = null;

			if (request.Value == null)
				return false;

			oldDateTime = request.Value;

			// A multiple step moves three months.
			switch (request.Kind) { 
				case IncrementalChangeRequestKind.Decrease:
					request.Value = DateTimeHelper.IncrementMonths(request.Value.Value, -1, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.Increase:
					request.Value = DateTimeHelper.IncrementMonths(request.Value.Value, 1, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					request.Value = DateTimeHelper.IncrementMonths(request.Value.Value, -3, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					request.Value = DateTimeHelper.IncrementMonths(request.Value.Value, 3, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
			}
			// A change between null and non-null counts as a change even though the dates cannot
			// be compared.
			if ((oldDateTime == null) != (request.Value == null))
				return true;
			if (oldDateTime == null)
				return false;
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
			// Only exact matches keep their form, so a format such as "MMMMM" becomes "%M" rather
			// than the full name.
			if (value != null) { 
				if ("MM" == value)
					return "MM";
				else if ("MMM" == value)
					return "MMM";
				else if ("MMMM" == value)
					return "MMMM";
			}
			return "%M";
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

			int usedCharCount = 0;
			// The numeric check runs only for "MM" and "%M", so a name format never accepts
			// digits.
			if (this.Format == "MM")
				usedCharCount = ((text.IsNumberAt(startOffset)) && (text.IsNumberAt(startOffset + 1)) ? 2 : 0);
			else if ((this.Format == "%M") && (text.IsNumberAt(startOffset)))
				usedCharCount = (text.IsNumberAt(startOffset + 1) ? 2 : 1);
			if (usedCharCount > 0) {
				offset = startOffset + usedCharCount;
				return true;
			}

			// A numeric format that found no digits also reaches this point and is tried against
			// abbreviated names. AbbreviatedMonthNames includes a 13th entry that is empty in most
			// cultures; if an empty name matches, the parse succeeds without consuming anything.
			foreach (string monthName in (this.Format == "MMMM" ? culture.DateTimeFormat.MonthNames : culture.DateTimeFormat.AbbreviatedMonthNames)) {
				if (text.IsSubstringAt(monthName, startOffset, StringComparison.OrdinalIgnoreCase)) {
					offset = startOffset + monthName.Length;
					return true;
				}
			}

			return false;
		}
		
		#endregion

	}
}
