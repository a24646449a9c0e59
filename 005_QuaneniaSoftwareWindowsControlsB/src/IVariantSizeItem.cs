using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>An item whose size changes between variants (large, medium, small, collapsed) to fit its container.</summary>
	public interface IVariantSizeItem {

		/// <summary>Gets the key by which variants name the item, or <see langword="null"/>.</summary>
		string Key { get; }

		/// <summary>Gets or sets the variant size applied to the item.</summary>
		VariantSize VariantSize { get; set; }

		/// <summary>Gets or sets the step applied within the variant size.</summary>
		int VariantStepIndex { get; set; }

		/// <summary>Returns the number of steps the item has within a variant size.</summary>
		int GetVariantStepCount(VariantSize variantSize);

		/// <summary>Returns whether the item supports a variant size in a container.</summary>
		bool IsVariantSizeSupported(IVariantSizeItemContainer container, VariantSize variantSize);

		/// <summary>Measures the item at its current variant size.</summary>
		Size MeasureDesiredSize(IVariantSizeItemContainer container, Size availableSize);
	}

	/// <summary>A variant size item that holds items of its own, listed after it in its container.</summary>
	public interface ISubContainerVariantSizeItem : IVariantSizeItem {

		/// <summary>Gets or sets whether items of the sub-container have overflowed.</summary>
		bool HasOverflowedItems { get; set; }

		/// <summary>Gets whether the item is a sub-container.</summary>
		bool IsSubContainer { get; }

		/// <summary>Gets whether its collapsed items overflow into the sub-container itself.</summary>
		bool OverflowsToSelf { get; }
	}
}
