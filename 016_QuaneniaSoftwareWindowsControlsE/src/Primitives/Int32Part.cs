/*
 * Spins and delimits an Int32 field. ApplyIncrementalChange steps by the request's small or large
 * change through Int32Helper.Increment, passing bounds and wrap mode. TryParseText claims the rest
 * of the text, or stops at the part separator when IsComposited is true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a Int32 editor part.
	/// </summary>
	internal class Int32Part : FormattedPartBase<Int32?>, ISpinnablePart<Int32?>
	{
		/// <inheritdoc/>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<Int32?> request)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			if (request.Value == null)
				return false;

			var oldValue = request.Value;
			// The defaults 1 and 5 apply only when the request leaves a step unset; a zero step
			// leaves Value alone and the method returns false.
			int smallChange = request.SmallChange ?? 1;
			int largeChange = request.LargeChange ?? 5;

			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					if (smallChange != 0)
						request.Value = Int32Helper.Increment(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = Int32Helper.Increment(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = Int32Helper.Increment(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = Int32Helper.Increment(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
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
			// Base value is false; the Int32Rect X, Y, Width and Height parts override it to true,
			// so each stops at the separator.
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
				var separator = Int32Helper.PartSeparator;
				var foundOffset = text.IndexOf(separator.Trim(), startOffset, StringComparison.OrdinalIgnoreCase);
				if (foundOffset != -1)
				{
					offset = foundOffset;
				}
			}
			// For text "10" with startOffset 2 nothing remains, so offset stays at 2 and false is
			// returned.
			return (offset > startOffset);
		}
	}
}
