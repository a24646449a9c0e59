/*
 * Recognizes an optional sign at the start of a time span's text. It accepts the culture's
 * positive or negative sign string regardless of case and advances the offset past it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {

	/// <include file='Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanSignPart.xml' path='Get[@for="TimeSpanSignPart.Class"]/*'/>
	internal class TimeSpanSignPart : FormattedPartBase<String> {
		
		/// <include file='../Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanSignPart.xml' path='Get[@for="TimeSpanSignPart.IsOptional"]/*'/>
		public override bool IsOptional { get => true; }
		
		/// <include file='../Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanSignPart.xml' path='Get[@for="TimeSpanSignPart.TryParse(IList_IPart_,String,Int32,CultureInfo,Int32_)"]/*'/>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset) {
			offset = startOffset;
			// With no culture given, the current culture's sign strings are used.
			culture = (culture == null) ? CultureInfo.CurrentCulture : culture;
			var positiveSign = culture.NumberFormat.PositiveSign;
			var negativeSign = culture.NumberFormat.NegativeSign;
			// The positive sign is tried first. An empty sign string is skipped so it can never
			// count as a match.
			if (!string.IsNullOrEmpty(positiveSign) && text.IsSubstringAt(positiveSign, startOffset, StringComparison.OrdinalIgnoreCase)) {
				offset = startOffset + positiveSign.Length;
				return true;
			}
			if (!string.IsNullOrEmpty(negativeSign) && text.IsSubstringAt(negativeSign, startOffset, StringComparison.OrdinalIgnoreCase)) {
				offset = startOffset + negativeSign.Length;
				return true;
			}
			// When no sign is found, offset stays at startOffset.
			return false;
		}
	}
}
