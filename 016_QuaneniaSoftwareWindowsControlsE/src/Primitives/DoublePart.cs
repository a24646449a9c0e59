/*
 * Spins and delimits a double field. ApplyIncrementalChange steps the value by the request's small
 * or large change through DoubleHelper.Increment, passing bounds, wrap mode and rounding.
 * TryParseText claims the rest of the text, or stops at the part separator when a subclass reports
 * IsComposited.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a double editor part.
	/// </summary>
	internal class DoublePart : FormattedPartBase<double?>, ISpinnablePart<double?>
	{
		/// <inheritdoc/>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<double?> request)
		{
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			if (request.Value == null)
			{
				return false;
			}

			var oldValue = request.Value;
			// Unset steps default to 1.0 and 5.0; a step of zero skips the helper, so the request
			// comes back unchanged and the method returns false.
			double smallChange = request.SmallChange ?? 1.0;
			double largeChange = request.LargeChange ?? 5.0;

			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					if (smallChange != 0)
					{
						request.Value = DoubleHelper.Increment(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					}
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
					{
						request.Value = DoubleHelper.Increment(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					}
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
					{
						request.Value = DoubleHelper.Increment(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					}
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
					{
						request.Value = DoubleHelper.Increment(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					}
					break;
			}

			return oldValue != request.Value;
		}

		/// <summary>
		/// Gets a value indicating whether the instance is within a composite editor.
		/// </summary>
		/// <value>
		///   <c>true</c> if the instance is within a composite editor; otherwise, <c>false</c>.
		/// </value>
		protected virtual bool IsComposited
		{
			// False here, so the part claims all remaining text; a subclass returns true to stop
			// at the separator.
			get
			{
				return false;
			}
		}

		/// <inheritdoc/>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset)
		{
			offset = text != null ? text.Length : 0;

			if (IsComposited && text != null)
			{
				var separator = DoubleHelper.PartSeparator;
				// Searches from startOffset for the trimmed separator, ignoring case; a separator
				// at index 5 with startOffset 2 leaves offset at 5.
				var foundOffset = text.IndexOf(separator.Trim(), startOffset, StringComparison.OrdinalIgnoreCase);
				if (foundOffset != -1)
				{
					offset = foundOffset;
				}
			}

			// Success needs at least one character claimed; an empty remainder, or a separator
			// right at startOffset, returns false.
			return (offset > startOffset);
		}
	}
}
