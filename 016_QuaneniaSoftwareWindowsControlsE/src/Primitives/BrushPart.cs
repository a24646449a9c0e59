using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	/// <summary>
	/// Represents a Brush part.
	/// </summary>
	internal class BrushPart : PartBase<System.Windows.Media.Brush> {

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
		    // The whole remaining text is claimed, so a brush part consumes everything after its
		    // start and no later part gets any input; a null text yields offset zero.
		    offset = text != null ? text.Length : 0;
		    // Parsing never fails here, even for empty or null text.
		    return true;
		}

	}
}
