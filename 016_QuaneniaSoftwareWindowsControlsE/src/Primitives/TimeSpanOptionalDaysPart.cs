using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	
	/// <include file='Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanOptionalDaysPart.xml' path='Get[@for="TimeSpanOptionalDaysPart.Class"]/*'/>
	internal class TimeSpanOptionalDaysPart : TimeSpanDaysPart {
		
		/// <include file='../Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanOptionalDaysPart.xml' path='Get[@for="TimeSpanOptionalDaysPart.IsOptional"]/*'/>
		public override bool IsOptional { get => true; }

		/// <include file='../Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanOptionalDaysPart.xml' path='Get[@for="TimeSpanOptionalDaysPart.TryParse(IList_IPart_,String,Int32,CultureInfo,Int32_)"]/*'/>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset) {
			// The base parse runs first, and its result stands unless the separator check below
			// rejects it.
			var parsed = base.TryParseText(parts, text, startOffset, culture, out offset);

			// Handle potential ambiguity between days separator and day
			// Example: 1000.10:15 can be parsed as 1000d10:15 or 1000.0d15 depending on the separators
			//    To handle this, ensure that the separator does not extend past expected allotment
			if (parts != null) {
				var indexSeparator = parts.IndexOf(this) + 1;
				// IndexOf gives -1 when this part is not in the list, which makes indexSeparator
				// 0. The check is then skipped, and it is also skipped when this is the last part.
				if (indexSeparator != 0 && indexSeparator < parts.Count) {
					var separatorPart = parts[indexSeparator] as LiteralPart;
					if (separatorPart is not null && separatorPart.IsLiteral) {
						var separator = separatorPart.Text;
						if (!string.IsNullOrEmpty(separator) && (separator.Length == 1)) {
							// Counts the format's literals with the same one-character text
							// against that character in the whole text. If there are fewer in the
							// text, giving one to the days would starve a later separator.
							var totalSeparatorCount = parts.Count(p => (p is LiteralPart literalPart) && (literalPart.Text == separator));
							var actualSeparatorCount = text.Count(c => c == separator[0]);

							if (actualSeparatorCount < totalSeparatorCount) {
								// Cannot satisfy future separators needed
								// Abort the days parse to allow day parse instead
								offset = startOffset;
								return false;
							}
						}
					}
				}
			}

			return parsed;
		}
	}
}
