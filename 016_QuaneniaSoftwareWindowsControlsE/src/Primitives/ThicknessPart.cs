using System;
using System.Windows;

using System;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents an editable text segment that displays and edits a <see cref="Thickness"/>'s bottom.
	/// </summary>
	internal class ThicknessBottomPart : DoublePart, ISpinnablePart<Thickness?>
	{
		/// <summary>
		/// Applies an incremental value change.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns>
		/// <c>true</c> if the change was applied; otherwise, <c>false</c>.
		/// </returns>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<Thickness?> request)
		{
			// A null request is a caller error, but a null value is a normal empty field that
			// cannot be stepped, so it reports no change.
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			if (request.Value == null)
				return false;

			// Holds the value before stepping so the result can report whether the bottom actually
			// moved.
			Thickness? oldValue = request.Value;
			// Only the Bottom of the configured step thicknesses is used, and each defaults to 1
			// when unset. For example, a SmallChange of 1,2,3,4 steps the bottom by 4.
			double smallChange = (request.SmallChange == null ? 1 : request.SmallChange.Value.Bottom);
			double largeChange = (request.LargeChange == null ? 1 : request.LargeChange.Value.Bottom);
			// Request kinds not listed here leave the value untouched and return false.
			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					// A zero step skips the helper call, so the value is kept and no change is
					// reported.
					if (smallChange != 0)
						request.Value = ThicknessHelper.IncrementBottom(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = ThicknessHelper.IncrementBottom(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = ThicknessHelper.IncrementBottom(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = ThicknessHelper.IncrementBottom(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
			}

			// A change is reported when the value goes between null and non-null, or when the
			// whole thickness differs. A step clamped at Minimum or Maximum therefore returns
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
		/// Initializes a new instance of the <see cref="ThicknessBottomPart"/> class.
		/// </summary>
		public ThicknessBottomPart() : base() { }
	}

	/// <summary>
	/// Represents an editable text segment that displays and edits a <see cref="Thickness"/>'s left.
	/// </summary>
	internal class ThicknessLeftPart : DoublePart, ISpinnablePart<Thickness?>
	{
		/// <summary>
		/// Applies an incremental value change.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns>
		/// <c>true</c> if the change was applied; otherwise, <c>false</c>.
		/// </returns>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<Thickness?> request)
		{
			// A null request is a caller error, but a null value is a normal empty field that
			// cannot be stepped.
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			if (request.Value == null)
				return false;

			// Holds the value before stepping so the result can report whether the left side
			// actually moved.
			Thickness? oldValue = request.Value;
			// Only the Left of the configured step thicknesses is used, and each defaults to 1
			// when unset. For example, a SmallChange of 1,2,3,4 steps the left by 1.
			double smallChange = (request.SmallChange == null ? 1 : request.SmallChange.Value.Left);
			double largeChange = (request.LargeChange == null ? 1 : request.LargeChange.Value.Left);
			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					// A zero step skips the helper call, so the value is kept and no change is
					// reported.
					if (smallChange != 0)
						request.Value = ThicknessHelper.IncrementLeft(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = ThicknessHelper.IncrementLeft(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = ThicknessHelper.IncrementLeft(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = ThicknessHelper.IncrementLeft(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
			}

			// A change is reported when nullness flips or the thickness differs, so a step held at
			// a limit returns false.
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
		/// Initializes a new instance of the <see cref="ThicknessLeftPart"/> class.
		/// </summary>
		public ThicknessLeftPart() : base() { }
	}

	/// <summary>
	/// Represents an editable text segment that displays and edits a <see cref="Thickness"/>'s right.
	/// </summary>
	internal class ThicknessRightPart : DoublePart, ISpinnablePart<Thickness?>
	{
		/// <summary>
		/// Applies an incremental value change.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns>
		/// <c>true</c> if the change was applied; otherwise, <c>false</c>.
		/// </returns>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<Thickness?> request)
		{
			// A null request is a caller error, but a null value is a normal empty field that
			// cannot be stepped.
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			if (request.Value == null)
				return false;

			// Holds the value before stepping so the result can report whether the right side
			// actually moved.
			Thickness? oldValue = request.Value;
			// Only the Right of the configured step thicknesses is used, and each defaults to 1
			// when unset. For example, a SmallChange of 1,2,3,4 steps the right by 3.
			double smallChange = (request.SmallChange == null ? 1 : request.SmallChange.Value.Right);
			double largeChange = (request.LargeChange == null ? 1 : request.LargeChange.Value.Right);
			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					// A zero step skips the helper call, so the value is kept and no change is
					// reported.
					if (smallChange != 0)
						request.Value = ThicknessHelper.IncrementRight(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = ThicknessHelper.IncrementRight(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = ThicknessHelper.IncrementRight(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = ThicknessHelper.IncrementRight(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
			}

			// A change is reported when nullness flips or the thickness differs, so a step held at
			// a limit returns false.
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
		/// Initializes a new instance of the <see cref="ThicknessRightPart"/> class.
		/// </summary>
		public ThicknessRightPart() : base() { }
	}

	/// <summary>
	/// Represents an editable text segment that displays and edits a <see cref="Thickness"/>'s top.
	/// </summary>
	internal class ThicknessTopPart : DoublePart, ISpinnablePart<Thickness?>
	{
		/// <summary>
		/// Applies an incremental value change.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns>
		/// <c>true</c> if the change was applied; otherwise, <c>false</c>.
		/// </returns>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<Thickness?> request)
		{
			// A null request is a caller error, but a null value is a normal empty field that
			// cannot be stepped.
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			if (request.Value == null)
				return false;

			// Holds the value before stepping so the result can report whether the top actually
			// moved.
			Thickness? oldValue = request.Value;
			// Only the Top of the configured step thicknesses is used, and each defaults to 1 when
			// unset. For example, a SmallChange of 1,2,3,4 steps the top by 2.
			double smallChange = (request.SmallChange == null ? 1 : request.SmallChange.Value.Top);
			double largeChange = (request.LargeChange == null ? 1 : request.LargeChange.Value.Top);
			switch (request.Kind)
			{
				case IncrementalChangeRequestKind.Decrease:
					// A zero step skips the helper call, so the value is kept and no change is
					// reported.
					if (smallChange != 0)
						request.Value = ThicknessHelper.IncrementTop(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = ThicknessHelper.IncrementTop(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = ThicknessHelper.IncrementTop(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = ThicknessHelper.IncrementTop(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
			}

			// A change is reported when nullness flips or the thickness differs, so a step held at
			// a limit returns false.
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
		/// Initializes a new instance of the <see cref="ThicknessTopPart"/> class.
		/// </summary>
		public ThicknessTopPart() : base() { }
	}
}
