/*
 * X field of a vector editor: it spins a nullable Vector along X, and IsComposited returns true
 * for it. The step comes from the X component of the request's SmallChange or LargeChange.
 * VectorHelper.IncrementX applies it with the request's bounds, wrapping and rounding place, and
 * the result is written back into the request.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	/// <include file='Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.VectorXPart.xml' path='Get[@for="VectorXPart.Class"]/*'/>
	internal class VectorXPart : DoublePart, ISpinnablePart<Vector?> {
	
		/// <include file='../Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.VectorXPart.xml' path='Get[@for="VectorXPart.ApplyIncrementalChange(IncrementalChangeRequest_NullableVector)"]/*'/>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<Vector?> request) {
			if (request == null)
				throw new ArgumentNullException("request");

			var originalValue = request.Value;
			// A null vector is not spun, and false is returned.
			if (!request.Value.HasValue) return false;

			// Both steps default to 1 when unset. A SmallChange of (0.5, 2) gives an X step of
			// 0.5, while (0, 3) gives 0, so an Increase leaves the value alone and returns false.
			var smallChange = request.SmallChange == null ? 1d : request.SmallChange.Value.X;
			var largeChange = request.LargeChange == null ? 1d : request.LargeChange.Value.X;

			switch (request.Kind) {
				case IncrementalChangeRequestKind.Decrease:
					if (smallChange != 0)
						request.Value = VectorHelper.IncrementX(request.Value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;

				case IncrementalChangeRequestKind.Increase:
					if (smallChange != 0)
						request.Value = VectorHelper.IncrementX(request.Value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;

				case IncrementalChangeRequestKind.MultipleDecrease:
					if (largeChange != 0)
						request.Value = VectorHelper.IncrementX(request.Value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;

				case IncrementalChangeRequestKind.MultipleIncrease:
					if (largeChange != 0)
						request.Value = VectorHelper.IncrementX(request.Value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace);
					break;
			}

			var newValue = request.Value;
			// Vector equality compares both X and Y, so a change in either component counts.
			if (originalValue.HasValue != newValue.HasValue) return true;
			if (!originalValue.HasValue) return false;
			return (originalValue.GetValueOrDefault() != newValue.GetValueOrDefault());
		}
		
		/// <include file='../Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.VectorXPart.xml' path='Get[@for="VectorXPart.IsComposited"]/*'/>
		protected override bool IsComposited { get => true;  }
	}
}
