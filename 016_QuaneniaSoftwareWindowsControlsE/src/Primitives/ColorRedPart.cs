using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	/// <summary>
	/// Represents a Red part of a Color part.
	/// </summary>
	internal class ColorRedPart : FormattedPartBase<int?>, ISpinnablePart<Color?> {
		
		/// <summary>
		/// Applies the specified incremental change to the <see cref="ISpinnablePart{T}.Value"/> if supported.
		/// </summary>
		/// <param name="request">An <see cref="IncrementalChangeRequest{T}"/> describing the incremental change.</param>
		/// <returns>
		/// <c>true</c> if the <see cref="ISpinnablePart{T}.Value"/> has changed; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentException"><paramref name="request"/> does not specify a type compatible with <see cref="ISpinnablePart{T}.Value"/>.</exception>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<Color?> request) {
			// Red steps by 1 or 16 and only honours SpinWrapping; any step sizes or bounds on the
			// request are ignored.
			if (request == null) throw new ArgumentNullException("request");

			// Get the old value
			Color? oldValue = request.Value;
			
			// Allow if oldvalue is not null
			if (request.Value != null) {
			                	
				// Get the old value
				oldValue = request.Value;
			
				switch (request.Kind) {
					case IncrementalChangeRequestKind.Decrease:
						request.Value = ColorHelper.IncrementRed(request.Value.Value, -1, request.SpinWrapping);
						break;
					
					case IncrementalChangeRequestKind.Increase:
						request.Value = ColorHelper.IncrementRed(request.Value.Value, 1, request.SpinWrapping);
						break;
					
					case IncrementalChangeRequestKind.MultipleDecrease:
						request.Value = ColorHelper.IncrementRed(request.Value.Value, -16, request.SpinWrapping);
						break;
					
					case IncrementalChangeRequestKind.MultipleIncrease:
						request.Value = ColorHelper.IncrementRed(request.Value.Value, 16, request.SpinWrapping);
						break;
				}
			}

			// A move from null to a value counts as a change; otherwise the whole colour is
			// compared, not just the red channel.
			if (oldValue == null) return (request.Value != null);
			else return (oldValue != request.Value);
		}
		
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
		public override bool TryParseText(System.Collections.Generic.IList<IPart> parts, string text, int startOffset, System.Globalization.CultureInfo culture, out int offset) {
		    // The offset moves at most two characters past the start and never past the end of the
		    // text. A null text throws.
		    offset = Math.Min(text.Length, startOffset + 2);
		    // Parsing is never rejected at this level.
		    return true;
		}

	}
}
