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
	internal class DateTimeMillisecondsPart : FormattedPartBase<int?>, ISpinnablePart<DateTime?> {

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

			// Only the Millisecond component of each change value is used; without a value the
			// steps are 1 and 50 milliseconds. A change value of 00:00:01 has Millisecond 0, so
			// that step would move nothing.
			var smallChange = (request.SmallChange == null ? 1 : request.SmallChange.Value.Millisecond);
			var largeChange = (request.LargeChange == null ? 50 : request.LargeChange.Value.Millisecond);

			switch (request.Kind) {
				case IncrementalChangeRequestKind.Decrease:
					request.Value = DateTimeHelper.IncrementMilliseconds(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.Increase:
					request.Value = DateTimeHelper.IncrementMilliseconds(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					request.Value = DateTimeHelper.IncrementMilliseconds(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					request.Value = DateTimeHelper.IncrementMilliseconds(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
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
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		protected override string CoerceFormat(string value) {
			// Four or more "f" or "F" are cut back to three digits, so the part never shows finer
			// than milliseconds; null and any unlisted value become "%f".
			switch (value) {
				case "ff":
					return "ff";
				// "f" is not listed and reaches the default "%f", just as null does.
				case "fff":
				case "ffff":
				case "fffff":
				case "ffffff":
				case "fffffff":
					return "fff";
				case "F":
				case "%F":
					return "%F";
				case "FF":
					return "FF";
				case "FFF":
				case "FFFF":
				case "FFFFF":
				case "FFFFFF":
				case "FFFFFFF":
					return "FFF";
				default:
					return "%f";
			}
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

			// The "f" formats require exactly their digit count; the "F" formats allow zero up to
			// the count, so an empty fraction passes with "F" but not with "f".
			var minimumCharCount = 0;
			var maximumCharCount = 0;
			switch (this.Format) {
				case "%f":
					minimumCharCount = maximumCharCount = 1;
					break;
				case "ff":
					minimumCharCount = maximumCharCount = 2;
					break;
				case "fff":
					minimumCharCount = maximumCharCount = 3;
					break;
				case "%F":
					minimumCharCount = 0;
					maximumCharCount = 1;
					break;
				case "FF":
					minimumCharCount = 0;
					maximumCharCount = 2;
					break;
				case "FFF":
					minimumCharCount = 0;
					maximumCharCount = 3;
					break;
			}

			// A maximum of zero means the format matched no case, and the parse fails.
			if (maximumCharCount > 0) {
				var found = 0;
				// The loop stops once the maximum digit count is reached. For "FF" with
				// "1234", found reaches 2 and offset moves two characters.
				while (text.IsNumberAt(startOffset + found)) {
					found++;
					if (found >= maximumCharCount)
						break;
				}
				if (found >= minimumCharCount) {
					offset = startOffset + found;
					return true;
				}
			}

			return false;
		}

		#endregion

	}
}
