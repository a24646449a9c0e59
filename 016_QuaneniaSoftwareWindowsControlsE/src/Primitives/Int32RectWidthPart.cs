using System;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a Int32 editor part for the width property of a <see cref="Int32Rect"/>.
	/// </summary>
	internal class Int32RectWidthPart : Int32Part, ISpinnablePart<Int32Rect?>
	{
		/// <inheritdoc/>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<Int32Rect?> request)
		{
			if (request == null)
				throw new ArgumentNullException("request");

			if (request.Value == null)
				return false;

			var oldValue = request.Value;
			// Only the Width of the SmallChange and LargeChange rects is used, and either one
			// defaults to 1 when unset.
			int smallChange = (request.SmallChange == null ? 1 : request.SmallChange.Value.Width);
			int largeChange = (request.LargeChange == null ? 1 : request.LargeChange.Value.Width);

			switch (request.Kind)
			{
				// Only Width is stepped. Minimum, Maximum and SpinWrapping go to IncrementWidth,
				// and a zero step is skipped.
				case IncrementalChangeRequestKind.Decrease:
					if (smallChange != 0)
						request.Value = Int32RectHelper.IncrementWidth(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = Int32RectHelper.IncrementWidth(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = Int32RectHelper.IncrementWidth(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = Int32RectHelper.IncrementWidth(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping);
					break;
			}

			// True only when the rect changed.
			return (oldValue != request.Value);
		}

		/// <summary>
		/// Gets a value indicating whether the instance is within a composite editor.
		/// </summary>
		/// <value>
		///   <c>true</c> if the instance is within a composite editor; otherwise, <c>false</c>.
		/// </value>
		protected override bool IsComposited
		{
			// Always true, so the inherited TryParseText ends this part at the separator.
			get
			{
				return true;
			}
		}
	}
}
