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
	internal class DateTimeHourPart : FormattedPartBase<int?>, ISpinnablePart<DateTime?> {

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

			// A multiple step moves three hours.
			switch (request.Kind) { 
				case IncrementalChangeRequestKind.Decrease:
					request.Value = DateTimeHelper.IncrementHours(request.Value.Value, -1, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.Increase:
					request.Value = DateTimeHelper.IncrementHours(request.Value.Value, 1, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					request.Value = DateTimeHelper.IncrementHours(request.Value.Value, -3, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					request.Value = DateTimeHelper.IncrementHours(request.Value.Value, 3, request.Minimum, request.Maximum, request.SpinWrapping);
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
			// The order matters: "hh" is checked before the exact "H" forms, and "HH" only after
			// them, so "H" and "%H" map to "%H" rather than falling through.
			if (value != null) { 
				if (value.StartsWith("hh", StringComparison.Ordinal))
					return "hh";
				else if (("H" == value) || ("%H" == value))
					return "%H";
				else if (value.StartsWith("HH", StringComparison.Ordinal))
					return "HH";
			}
			// Null and any other value fall back to the unpadded 12-hour "%h".
			return "%h";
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

			int usedCharCount = 0;
			// The padded forms need exactly two digits; the unpadded forms take one or two, so "9"
			// passes only with "%h" or "%H".
			if ((this.Format == "hh") || (this.Format == "HH"))
				usedCharCount = ((text.IsNumberAt(startOffset)) && (text.IsNumberAt(startOffset + 1)) ? 2 : 0);
			else if (text.IsNumberAt(startOffset))
				usedCharCount = (text.IsNumberAt(startOffset + 1) ? 2 : 1);
			if (usedCharCount > 0) {
				offset = startOffset + usedCharCount;
				return true;
			}

			return false;
		}
		
		#endregion

	}
}
