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
	internal class DateTimeEraPart : FormattedPartBase<string> {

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
			// "g" and "%g" both become "%g", because a lone "g" would be read as a standard
			// format; anything else, including null, becomes "gg".
			return ((value != null) && (("g" == value) || ("%g" == value)) ? "%g" : "gg");
		}
		
		#endregion

		#region IsEditable

		/// <summary>
		/// Gets whether this part is editable.
		/// </summary>
		public override bool IsEditable {
			// The era is shown but cannot be typed into or spun.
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
			culture = culture ?? CultureInfo.CurrentCulture;

			// The only accepted text is today's era as formatted for the culture, so any other era
			// name fails the parse.
			string s = DateTime.Today.ToString(this.Format, culture);
			if (text.IsSubstringAt(s, startOffset, StringComparison.OrdinalIgnoreCase)) {
				offset = startOffset + s.Length;
				return true;
			}

			return false;
		}
		
		#endregion

	}
}
