/*
 * Minutes field of a time span editor: it spins a nullable TimeSpan by whole minutes and
 * recognizes minute digits during parsing. ApplyIncrementalChange takes its step from the
 * request's change sizes, lets TimeSpanHelper.IncrementMinutes apply bounds and wrapping, stores
 * the result back in the request and reports whether it differs. CoerceFormat reduces the pattern
 * to "mm" or "%m", the two values that NumberFormat and TryParseText test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {

	/// <include file='Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanMinutesPart.xml' path='Get[@for="TimeSpanMinutesPart.Class"]/*'/>
	internal class TimeSpanMinutesPart : FormattedPartBase<Int32?>, ISpinnablePart<TimeSpan?> {
	
		/// <include file='../Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanMinutesPart.xml' path='Get[@for="TimeSpanMinutesPart.ApplyIncrementalChange(IncrementalChangeRequest_NullableTimeSpan)"]/*'/>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<TimeSpan?> request) {
			if (request == null)
				throw new ArgumentNullException("request");

			var originalValue = request.Value;
			// A null value cannot be spun, so the request is left untouched and no change is
			// reported.
			if (!request.Value.HasValue) return false;

			// Only the Minutes component of each change size is used, which is 0 to 59 for a
			// positive span. A SmallChange of 00:01:30 gives a step of 1, while 01:00:00 gives 0,
			// and a zero step skips the switch below. Without a SmallChange the step is 1, and
			// without a LargeChange it is 5.
			var smallChange = request.SmallChange == null ? 1 : request.SmallChange.Value.Minutes;
			var largeChange = request.LargeChange == null ? 5 : request.LargeChange.Value.Minutes;

			switch (request.Kind) {
				case IncrementalChangeRequestKind.Decrease:
					if (smallChange != 0)
						request.Value = TimeSpanHelper.IncrementMinutes(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;

				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = TimeSpanHelper.IncrementMinutes(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;

				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = TimeSpanHelper.IncrementMinutes(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;

				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = TimeSpanHelper.IncrementMinutes(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
			}

			var newValue = request.Value;
			if (originalValue.HasValue != newValue.HasValue) return true;
			if (!originalValue.HasValue) return false;
			return (originalValue.GetValueOrDefault() != newValue.GetValueOrDefault());
		}

		/// <include file='../Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanMinutesPart.xml' path='Get[@for="TimeSpanMinutesPart.CoerceFormat(String)"]/*'/>
		protected override string CoerceFormat(string value) {
			// Any pattern starting with "mm", such as "mmm", becomes "mm". Null, "m" and other
			// patterns become "%m", where the % marks a lone custom specifier.
			if ((value != null) && value.StartsWith("mm", StringComparison.Ordinal)) return "mm";
			return "%m";
		}
		
		/// <include file='../Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanMinutesPart.xml' path='Get[@for="TimeSpanMinutesPart.NumberFormat"]/*'/>
		public string NumberFormat {
			// With "mm", D2 pads 5 to "05"; any other format writes it as "5".
			get => ("mm" == Format) ? "D2" : "D";
		}
		
		/// <include file='Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanMinutesPart.xml' path='Get[@for="TimeSpanMinutesPart.TryParse(IList_IPart_,String,Int32,CultureInfo,Int32_)"]/*'/>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset) {
			offset = startOffset;

			var parseLength = 0;
			if (this.Format == "mm") {
				// With "mm", exactly two digits are required, so "7:30" fails here. With "%m", one
				// or two digits are taken: "7:30" ends at offset 1 and "17:30" at offset 2. The
				// digits are not checked against a 0 to 59 range.
				parseLength = ((text.IsNumberAt(startOffset)) && (text.IsNumberAt(startOffset + 1))) ? 2 : 0;
			}
			else if (text.IsNumberAt(startOffset)) {
				parseLength = (text.IsNumberAt(startOffset + 1)) ? 2 : 1;
			}
			if (parseLength > 0) {
				offset = startOffset + parseLength;
				return true;
			}
			return false;
		}
	}
}
