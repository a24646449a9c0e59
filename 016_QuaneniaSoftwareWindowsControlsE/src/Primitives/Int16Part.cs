/*
 * Spins and delimits an Int16 field. ApplyIncrementalChange steps by the request's small or large
 * change through Int16Helper.Increment, passing bounds and wrap mode. TryParseText claims the rest
 * of the text, or stops at the part separator when IsComposited is true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a Int16 editor part.
	/// </summary>
	internal class Int16Part : FormattedPartBase<Int16?>, ISpinnablePart<Int16?>
	{
		/// <inheritdoc/>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<Int16?> request)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			if (request.Value == null)
				return false;

			var oldValue = request.Value;
			// Unset steps default to 1 and 5; a zero step skips the helper and the call reports no
			// change.
			var smallChange = request.SmallChange ?? 1;
			var largeChange = request.LargeChange ?? 5;

			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					if (smallChange != 0)
						request.Value = Int16Helper.Increment(request.Value.Value, (Int16)(-1 * smallChange), request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = Int16Helper.Increment(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = Int16Helper.Increment(request.Value.Value, (Int16)(-1 * largeChange), request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = Int16Helper.Increment(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
			}

			return (oldValue != request.Value);
		}

		/// <summary>
		/// Gets a value indicating whether the instance is within a composite editor.
		/// </summary>
		/// <value>
		///   <c>true</c> if the instance is within a composite editor; otherwise, <c>false</c>.
		/// </value>
		protected virtual bool IsComposited
		{
			// False here, so the whole remainder is claimed; subclasses override it to stop at the
			// separator.
			get
			{
				return false;
			}
		}

		/// <inheritdoc/>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset)
		{
			offset = text != null ? text.Length : 0;

			if (this.IsComposited && text != null)
			{
				var separator = Int16Helper.PartSeparator;
				// IndexOf throws if startOffset exceeds the text length; the trimmed separator is
				// matched from startOffset, ignoring case.
				var foundOffset = text.IndexOf(separator.Trim(), startOffset, StringComparison.OrdinalIgnoreCase);
				if (foundOffset != -1)
				{
					offset = foundOffset;
				}
			}

			return (offset > startOffset);
		}
	}
}
