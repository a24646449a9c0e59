using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>The button that stands for a <see cref="RibbonGallery"/> at the collapsed variant size and opens its menu of all items.</summary>
	[ToolboxItem(false)]
	public class RibbonGalleryCollapsedButton : BarPopupButton {

		/// <summary>Initializes a new instance of the <see cref="RibbonGalleryCollapsedButton"/> class.</summary>
		public RibbonGalleryCollapsedButton() {
			this.DefaultStyleKey = typeof(RibbonGalleryCollapsedButton);
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonGalleryCollapsedButtonAutomationPeer(this);

		/// <inheritdoc/>
		protected override void OnPopupOpening(CancelRoutedEventArgs e) {
			// The menu shows the gallery's menu items, built when first needed.
			if (this.TemplatedParent is RibbonGallery gallery)
				this.ItemsSource = gallery.MenuItemsSource;
			base.OnPopupOpening(e);
		}
	}

	/// <summary>The button beside the rows of a <see cref="RibbonGallery"/> that opens its menu of all items.</summary>
	[ToolboxItem(false)]
	public class RibbonGalleryMoreButton : BarPopupButtonBase {

		/// <summary>Initializes a new instance of the <see cref="RibbonGalleryMoreButton"/> class.</summary>
		public RibbonGalleryMoreButton() {
			this.DefaultStyleKey = typeof(RibbonGalleryMoreButton);
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonGalleryMoreButtonAutomationPeer(this);

		/// <inheritdoc/>
		protected override void OnPopupOpening(CancelRoutedEventArgs e) {
			if (this.TemplatedParent is RibbonGallery gallery)
				this.ItemsSource = gallery.MenuItemsSource;
			base.OnPopupOpening(e);
		}

		/// <inheritdoc/>
		protected override void UpdatePopupPlacement() {
			// The menu opens over the gallery's rows, from their top left corner.
			var popup = this.Popup;
			if ((popup != null) && (this.TemplatedParent is UIElement gallery)) {
				popup.PlacementTarget = gallery;
				popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
			}
			else
				base.UpdatePopupPlacement();
		}
	}

	/// <summary>The button of a <see cref="BarMenuGallery"/> that opens the menu of its filter categories.</summary>
	[ToolboxItem(false)]
	public class BarMenuGalleryFilterButton : PopupButton {

		/// <summary>Initializes a new instance of the <see cref="BarMenuGalleryFilterButton"/> class.</summary>
		public BarMenuGalleryFilterButton() {
			this.DefaultStyleKey = typeof(BarMenuGalleryFilterButton);
		}
	}
}
