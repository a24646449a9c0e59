using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// Chooses the variant sizes of a row of items so that they fit an extent: each item starts at its largest
	/// supported size; then the variants, in order of priority, reduce the items they name, or, with no variants, the
	/// items are reduced a size at a time from the last to the first (medium, then small, then collapsed).
	/// </summary>
	internal static class VariantSizeReducer {

		private static readonly VariantSize[] ReductionOrder = { VariantSize.Medium, VariantSize.Small, VariantSize.Collapsed };

		/// <summary>Chooses the sizes of the items.</summary>
		/// <param name="count">The number of items.</param>
		/// <param name="measureExtent">Returns the extent of an item at a size, or <see cref="double.NaN"/> if the item doesn't support the size.</param>
		/// <param name="availableExtent">The extent the items must fit.</param>
		/// <param name="variants">The (item index, size) variants in order of priority, or <see langword="null"/> for the default reduction.</param>
		/// <returns>The size of each item.</returns>
		public static VariantSize[] Reduce(int count, Func<int, VariantSize, double> measureExtent, double availableExtent, IEnumerable<KeyValuePair<int, VariantSize>> variants) {
			if (measureExtent == null)
				throw new ArgumentNullException(nameof(measureExtent));

			var sizes = new VariantSize[count];
			for (int index = 0; index < count; index++) {
				sizes[index] = VariantSize.Collapsed;
				foreach (var size in new[] { VariantSize.Large, VariantSize.Medium, VariantSize.Small }) {
					if (!double.IsNaN(measureExtent(index, size))) {
						sizes[index] = size;
						break;
					}
				}
			}

			bool Fits() {
				double total = 0;
				for (int index = 0; index < count; index++)
					if (sizes[index] != VariantSize.Collapsed)
						total += measureExtent(index, sizes[index]);
				return total <= availableExtent;
			}

			if (Fits())
				return sizes;

			if (variants != null) {
				foreach (var variant in variants) {
					var index = variant.Key;
					if ((index < 0) || (index >= count) || (variant.Value >= sizes[index]) || double.IsNaN(measureExtent(index, variant.Value)))
						continue;
					sizes[index] = variant.Value;
					if (Fits())
						break;
				}
				return sizes;
			}

			foreach (var size in ReductionOrder) {
				for (int index = count - 1; index >= 0; index--) {
					if ((sizes[index] <= size) || double.IsNaN(measureExtent(index, size)))
						continue;
					sizes[index] = size;
					if (Fits())
						return sizes;
				}
			}
			return sizes;
		}
	}
}
