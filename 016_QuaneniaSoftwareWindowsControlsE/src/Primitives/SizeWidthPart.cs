using System;
using System.Windows;

using System;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents an editable text segment that displays and edits a <see cref="Size"/>'s width.
	/// </summary>
	internal class SizeWidthPart : DoublePart, ISpinnablePart<Size?>
	{
		/// <summary>
		/// Applies an incremental value change.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns>
		/// <c>true</c> if the change was applied; otherwise, <c>false</c>.
		/// </returns>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<Size?> request)
		{
			// A null request is a caller error, but a null value is a normal empty field that
			// simply cannot be stepped.
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			if (request.Value == null)
				return false;

			// Holds the value before stepping so the result can report whether anything actually
			// changed.
			Size? oldValue = request.Value;
			// Only the Width of the configured step sizes is used, and each defaults to 1 when
			// unset. For example, a SmallChange of 5x20 steps the width by 5.
			double smallChange = (request.SmallChange == null ? 1 : request.SmallChange.Value.Width);
			double largeChange = (request.LargeChange == null ? 1 : request.LargeChange.Value.Width);
			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					// A zero step skips the helper call, so the value stays as it was and the
					// method returns false.
					if (smallChange != 0)
						request.Value = SizeHelper.IncrementWidth(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = SizeHelper.IncrementWidth(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = SizeHelper.IncrementWidth(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = SizeHelper.IncrementWidth(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
			}

			// The part reports a change when the value goes between null and non-null. Otherwise
			// it reports one only when the sizes differ, so a step clamped at a limit returns
			// false.
			if (oldValue.HasValue != request.Value.HasValue)
				return true;
			if (!oldValue.HasValue)
				return false;
			return (oldValue.GetValueOrDefault() != request.Value.GetValueOrDefault());
		}

		#region IsComposited (Property)

		/// <summary>
		/// Gets whether the part is a non-literal, composite part that contains other independent parts.
		/// </summary>
		protected override bool IsComposited { get { return true; } }

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SizeWidthPart"/> class.
		/// </summary>
		public SizeWidthPart() : base() { }
	}
}
