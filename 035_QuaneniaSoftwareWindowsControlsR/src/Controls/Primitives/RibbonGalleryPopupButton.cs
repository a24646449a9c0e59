using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	/// <summary>
	/// The button of a gallery in the ribbon that opens the gallery's popup.
	/// </summary>
	public class RibbonGalleryPopupButton : PopupButton {

		static RibbonGalleryPopupButton() {
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonGalleryPopupButton), new FrameworkPropertyMetadata(typeof(RibbonGalleryPopupButton)));
		}
	}
}
