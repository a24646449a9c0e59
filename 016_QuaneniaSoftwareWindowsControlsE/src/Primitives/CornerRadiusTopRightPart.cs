using System;
using System.Windows;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	/// <summary>
	/// Represents a TopRight part of a CornerRadius part.
	/// </summary>
	internal class CornerRadiusTopRightPart : DoublePart, ISpinnablePart<CornerRadius?> {
		
		/// <summary>
		/// Applies the specified incremental change to the <see cref="ISpinnablePart{T}.Value"/> if supported.
		/// </summary>
		/// <param name="request">An <see cref="IncrementalChangeRequest{T}"/> describing the incremental change.</param>
		/// <returns>
		/// <c>true</c> if the <see cref="ISpinnablePart{T}.Value"/> has changed; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentException"><paramref name="request"/> does not specify a type compatible with <see cref="ISpinnablePart{T}.Value"/>.</exception>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<CornerRadius?> request) {
			// Only the TopRight member of each supplied CornerRadius is used as the step size; the
			// other corners are ignored.
			if (request == null) throw new ArgumentNullException("request");

			// Get the old value
			CornerRadius? oldValue = request.Value;
			
			// Allow if oldvalue is not null
			if (request.Value.HasValue) {
			                	
				// Get the old value
				oldValue = request.Value;

				// Default the changes if they're not provided
				double smallChange = (request.SmallChange == null ? 1d : request.SmallChange.Value.TopRight); 
				// Both step sizes default to 1 when they are not supplied, so small and large
				// steps match unless LargeChange is set.
				double largeChange = (request.LargeChange == null ? 1d : request.LargeChange.Value.TopRight);
			
				// A null value is left untouched. Bounds, wrapping and rounding are applied by the
				// helper.
				switch (request.Kind) {
					case IncrementalChangeRequestKind.Decrease:
						// A zero step is skipped and leaves the value unchanged.
						if (smallChange != 0d)
							request.Value = CornerRadiusHelper.IncrementTopRight(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
						break;
					
					case IncrementalChangeRequestKind.Increase:
						if (smallChange != 0d)
							request.Value = CornerRadiusHelper.IncrementTopRight(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
						break;
					
					case IncrementalChangeRequestKind.MultipleDecrease:
						if (largeChange != 0d)
							request.Value = CornerRadiusHelper.IncrementTopRight(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
						break;
					
					case IncrementalChangeRequestKind.MultipleIncrease:
						if (largeChange != 0d)
							request.Value = CornerRadiusHelper.IncrementTopRight(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
						break;
				}
			}

			// Only non-null values are stepped, so when the old value is non-null the new one is
			// as well.
			if (oldValue == null) return (request.Value != null);
			else return (oldValue.Value != request.Value.Value);
		}
		
		/// <summary>
		/// Gets whether this instance is composited with other <see cref="IFormattedPart{T}"/> instances.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is composited with other <see cref="IFormattedPart{T}"/> instances; otherwise, <c>false</c>.
		/// </value>
		protected override bool IsComposited { get { return true; } }
		
	}
}
