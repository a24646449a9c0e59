using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// Applies variant sizing for an <see cref="IVariantSizeItemContainer"/>: it measures the items at the sizes they
	/// support (caching the results until invalidated), chooses the sizes that fit, and marks the separators whose
	/// neighbours overflowed as hidden.
	/// </summary>
	public class VariantSizeItemContainerHelper {

		/// <summary>Identifies the IsHiddenSeparator attached property: a separator that stays in its bar but isn't shown.</summary>
		public static readonly DependencyProperty IsHiddenSeparatorProperty = DependencyProperty.RegisterAttached("IsHiddenSeparator", typeof(bool), typeof(VariantSizeItemContainerHelper), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		private readonly IVariantSizeItemContainer container;
		private readonly Dictionary<KeyValuePair<IVariantSizeItem, VariantSize>, Size> measureCache = new Dictionary<KeyValuePair<IVariantSizeItem, VariantSize>, Size>();

		/// <summary>Initializes a new instance of the <see cref="VariantSizeItemContainerHelper"/> class.</summary>
		public VariantSizeItemContainerHelper(IVariantSizeItemContainer container) {
			this.container = container ?? throw new ArgumentNullException(nameof(container));
		}

		/// <summary>Gets whether the element is a hidden separator.</summary>
		public static bool GetIsHiddenSeparator(DependencyObject obj) => (obj != null) && (bool)obj.GetValue(IsHiddenSeparatorProperty);

		/// <summary>Applies the variant sizes that fit the available size and returns the desired size of the items.</summary>
		public Size ApplyVariantSizing(Size availableSize) {
			var items = this.container.Items?.ToList() ?? new List<IVariantSizeItem>();
			var availableExtent = this.container.GetSizeExtent(availableSize);

			double MeasureExtent(int index, VariantSize size) {
				var item = items[index];
				if (!item.IsVariantSizeSupported(this.container, size))
					return double.NaN;
				return (size == VariantSize.Collapsed) ? 0 : this.container.GetSizeExtent(this.Measure(item, size, availableSize));
			}

			IEnumerable<KeyValuePair<int, VariantSize>> variants = null;
			var containerVariants = this.container.Variants;
			if (containerVariants != null) {
				variants = containerVariants.Where(v => v != null).OrderBy(v => v.Priority)
					.Select(v => new KeyValuePair<int, VariantSize>(items.FindIndex(i => (v.Key != null) && (i.Key == v.Key)), v.Size)).ToList();
			}

			var sizes = VariantSizeReducer.Reduce(items.Count, MeasureExtent, availableExtent, variants);

			double extent = 0, ascent = 0;
			var hasOverflowedItems = false;
			ISubContainerVariantSizeItem subContainer = null;
			for (int index = 0; index < items.Count; index++) {
				var item = items[index];
				if (item is ISubContainerVariantSizeItem sub && sub.IsSubContainer) {
					subContainer = sub;
					sub.HasOverflowedItems = false;
				}

				item.VariantSize = sizes[index];
				item.VariantStepIndex = 0;
				var separator = (item as Separator) ?? ((item as ControlWrapperVariantSizeItem)?.Element as Separator);
				separator?.SetValue(IsHiddenSeparatorProperty, sizes[index] == VariantSize.Collapsed);

				if (sizes[index] == VariantSize.Collapsed) {
					hasOverflowedItems = true;
					if ((subContainer != null) && !ReferenceEquals(subContainer, item))
						subContainer.HasOverflowedItems = true;
					continue;
				}

				var size = this.Measure(item, sizes[index], availableSize);
				extent += this.container.GetSizeExtent(size);
				ascent = Math.Max(ascent, this.container.GetSizeAscent(size));
			}

			this.container.HasOverflowedItems = hasOverflowedItems;
			return this.container.CreateSize(extent, ascent);
		}

		/// <summary>Forgets the measured sizes, so that the next sizing measures the items again.</summary>
		public void InvalidateCache() {
			this.measureCache.Clear();
		}

		private Size Measure(IVariantSizeItem item, VariantSize size, Size availableSize) {
			var key = new KeyValuePair<IVariantSizeItem, VariantSize>(item, size);
			if (!this.measureCache.TryGetValue(key, out var result)) {
				var previousSize = item.VariantSize;
				item.VariantSize = size;
				result = item.MeasureDesiredSize(this.container, availableSize);
				item.VariantSize = previousSize;
				this.measureCache[key] = result;
			}
			return result;
		}
	}
}
