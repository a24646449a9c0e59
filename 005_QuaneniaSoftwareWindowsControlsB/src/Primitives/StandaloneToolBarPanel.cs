using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	/// <summary>
	/// Represents a <see cref="StandaloneToolBar"/> panel that arranges child elements in a single line.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class StandaloneToolBarPanel : OverflowingItemsControlPanel {
		
		#region Protected Methods

		/// <summary>Applies the best variant size to the specified child element.</summary>
		/// <param name="childElement">The child element to which to apply the variant size.</param>
		protected override void ApplyVariantSize(UIElement childElement) {
			// Only children that are variant-size items inside a variant-size container are
			// changed; all others keep their size.
			if (this.ItemsControl is IVariantSizeItemContainer ownerContainer)
				if (childElement is IVariantSizeItem variantItemElement) {
					// Medium is preferred; Small is the fallback, and Large is never applied in
					// this tool bar.
					if (variantItemElement.IsVariantSizeSupported(ownerContainer, VariantSize.Medium)) {
						variantItemElement.VariantSize = VariantSize.Medium;
						return;
					}
					else
						variantItemElement.VariantSize = VariantSize.Small;
				}
		}
		#endregion
	}
}
