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
	internal class DateTimeTimeZonePart : FormattedPartBase<string> {

		/////////////////////////////////////////////////////////////////////////////////////////
		// Implementation
		/////////////////////////////////////////////////////////////////////////////////////////
		
		#region CoerceFormat
		
		/// <summary>
		/// Returns a correct formatted value.
		/// </summary>
		/// <param name="value">The string to coerce into a valid format.</param>
		/// <returns>A valid formatted value.</returns>
		protected override string CoerceFormat(string value) {
			// Every requested format, including null, becomes "%K", so this part always shows the
			// offset form of the time zone.
			return "%K";
		}
		
		#endregion

		#region IsEditable

		/// <summary>
		/// Gets whether this part is editable.
		/// </summary>
		public override bool IsEditable {
			// The time zone is shown but cannot be typed into or spun.
			get {
				return false;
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

			// After a sign, the accepted forms are one or two hour digits, "hhmm" with one or two
			// trailing digits, or "hh:m" and "hh:mm"; "+05:30" consumes six characters and "+0530"
			// five.
			if ((text.IsSubstringAt("-", startOffset, StringComparison.Ordinal)) || (text.IsSubstringAt("+", startOffset, StringComparison.Ordinal))) {
				int usedCharCount = 1;
				if (text.IsNumberAt(startOffset + usedCharCount)) {
					usedCharCount++;
					// Three or more digits in a row are taken as hours and minutes without a
					// colon, and up to four digits are consumed.
					if (text.IsNumberAt(startOffset + usedCharCount)) {
						usedCharCount++;
						if (text.IsNumberAt(startOffset + usedCharCount)) {
							usedCharCount++;
							if (text.IsNumberAt(startOffset + usedCharCount)) {
								usedCharCount++;
							}
							offset = startOffset + usedCharCount;
							return true;
						}
						else if (text.IsSubstringAt(":", startOffset + usedCharCount, StringComparison.Ordinal)) {
							usedCharCount++;
							if (text.IsNumberAt(startOffset + usedCharCount)) {
								usedCharCount++;
								if (text.IsNumberAt(startOffset + usedCharCount)) {
									usedCharCount++;
								}
								offset = startOffset + usedCharCount;
								return true;
							}
						}
						else {
							offset = startOffset + usedCharCount;
							return true;
						}
					}
					else if (text.IsSubstringAt(":", startOffset + usedCharCount, StringComparison.Ordinal)) {
						usedCharCount++;
						if (text.IsNumberAt(startOffset + usedCharCount)) {
							usedCharCount++;
							if (text.IsNumberAt(startOffset + usedCharCount)) {
								usedCharCount++;
							}
							offset = startOffset + usedCharCount;
							return true;
						}
					}
					else {
						offset = startOffset + usedCharCount;
						return true;
					}
				}
				// A sign with no valid digits after it fails the parse.
				return false;
			}
			else if (text.IsSubstringAt("Z", startOffset, StringComparison.Ordinal)) {
				// "Z" stands for UTC and takes one character.
				offset = startOffset + 1;
				return true;
			}
			// Any other text succeeds without consuming characters, since "%K" prints nothing for
			// a value with no time zone kind.
			return true;
		}
		
		#endregion

	}
}
