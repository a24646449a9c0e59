using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	/// <summary>
	/// Represents a Byte part.
	/// </summary>
	internal class BytePart : FormattedPartBase<byte?>, ISpinnablePart<byte?> {
		
		/// <summary>
		/// Applies the specified incremental change to the <see cref="ISpinnablePart{T}.Value"/> if supported.
		/// </summary>
		/// <param name="request">An <see cref="IncrementalChangeRequest{T}"/> describing the incremental change.</param>
		/// <returns>
		/// <c>true</c> if the <see cref="ISpinnablePart{T}.Value"/> has changed; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentException"><paramref name="request"/> does not specify a type compatible with <see cref="ISpinnablePart{T}.Value"/>.</exception>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<byte?> request) {
			if (request == null) throw new ArgumentNullException("request");

			// Get the old value
			byte? oldValue = request.Value;
			
			// Allow if oldvalue is not null
			if (request.Value.HasValue) {
			                	
				// Get the old value
				oldValue = request.Value;

				// Default the changes if they're not provided
				byte smallChange = (byte)(request.SmallChange.HasValue ? request.SmallChange.GetValueOrDefault() : 1); 
				// Missing step sizes default to 1 for a small step and 5 for a large step. The
				// byte cast truncates a supplied step, so a step of 256 becomes 0.
				byte largeChange = (byte)(request.LargeChange.HasValue ? request.LargeChange.GetValueOrDefault() : 5);
			
				// A null value is left as it is. Every kind not listed here also falls through
				// with the value unchanged.
				switch (request.Kind) {
					case IncrementalChangeRequestKind.Decrease:
						// A zero step is skipped so the helper is not called with no change.
						// Negating the byte step promotes it to int, so a step of 5 becomes -5
						// rather than wrapping to 251.
						if (smallChange != 0)
							request.Value = ByteHelper.Increment(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
						break;
					
					case IncrementalChangeRequestKind.Increase:
						if (smallChange != 0)
							request.Value = ByteHelper.Increment(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
						break;
					
					case IncrementalChangeRequestKind.MultipleDecrease:
						if (largeChange != 0)
							request.Value = ByteHelper.Increment(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
						break;
					
					case IncrementalChangeRequestKind.MultipleIncrease:
						if (largeChange != 0)
							request.Value = ByteHelper.Increment(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
						break;
				}
			}

			// Comparing as nullable ints counts a change between null and a value as a change, and
			// equal bytes count as no change.
			return ((int?)oldValue != (int?)request.Value);
		}
		
		/// <summary>
		/// Gets whether this instance is composited with other <see cref="IFormattedPart{T}"/> instances.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is composited with other <see cref="IFormattedPart{T}"/> instances; otherwise, <c>false</c>.
		/// </value>
		protected virtual bool IsComposited { get { return false; } }
		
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
		    // By default the part claims the rest of the text.
		    offset = text != null ? text.Length : 0;
		    // A composited part shares its text with sibling parts, so parsing must stop at the
		    // next separator instead of running to the end.
		    if ((this.IsComposited) && (text != null)) {
		    	string partSeparator = ByteHelper.PartSeparator;
		    	// Surrounding spaces are trimmed from the separator, so a separator such as ", "
		    	// still matches a bare comma typed by the user.
		    	int separatorOffset = text.IndexOf(partSeparator.Trim(), startOffset, StringComparison.OrdinalIgnoreCase);
		    	if (separatorOffset != -1) offset = separatorOffset;
		    }

		    // An empty match at the start offset, such as a separator found straight away, reports
		    // failure. With a null text the offset is 0, so this is false for any start of 0 or
		    // more.
		    return (offset > startOffset);
		}
		
	}
}
