using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using QuaneniaSoftware.Products.Ribbon;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	/// <summary>
	/// Represents a <see cref="PopupButton"/>, which is applied to a <see cref="PopupGallery"/> control, providing the ability to filter the gallery's items.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class PopupGalleryFilterButton : PopupButton {

		/// <summary>
		/// Initializes the <see cref="PopupGalleryFilterButton"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is required to specify run-time based default dependency property metadata.")]
		static PopupGalleryFilterButton() {
			// Each concrete class needs its own default style key; otherwise the base PopupButton
			// template would be used.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupGalleryFilterButton), new FrameworkPropertyMetadata(typeof(PopupGalleryFilterButton)));
			// The filter button belongs to the gallery's chrome, so it is never offered for
			// cloning onto the quick access toolbar.
			CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(PopupGalleryFilterButton), new FrameworkPropertyMetadata(false));
			// A class handler sees the preview click of every menu item in the popup, even though
			// the items set StaysOpenOnClick.
			EventManager.RegisterClassHandler(typeof(PopupGalleryFilterButton), ControlBase.PreviewClickEvent, new RoutedEventHandler(OnChildControlPreviewClick));
		}

		/// <summary>
		/// Handles the preview click of a child control by focusing this button and closing its popup.
		/// </summary>
		private static void OnChildControlPreviewClick(object sender, RoutedEventArgs e) {
			PopupGalleryFilterButton popupGalleryFilterButton = (PopupGalleryFilterButton)sender;
			// Focus is taken back before the popup closes so that keyboard focus does not stay
			// inside the discarded menu.
			popupGalleryFilterButton.Focus();
			popupGalleryFilterButton.IsPopupOpen = false;
		}

		/// <summary>
		/// Called when the popup is opening.
		/// </summary>
		protected override bool OnPopupOpening() {
			// This is true when the base call returned false; the menu is built only when the base
			// returned true.
			bool result = !base.OnPopupOpening();

			var popupGallery = TemplatedParent as PopupGallery;
			if ((!result) && (popupGallery != null)) {
				// The categories are read again on every opening, so the menu always reflects the
				// gallery's current categories.
				string[] categories = popupGallery.GetCategories();
				var menu = new Menu();
				foreach (string category in categories) {
					var button = new Button(RibbonCommands.ApplyFilter);
					button.CommandParameter = category;
					// A null category matches a null FilterCategory, so the unfiltered entry is
					// checked when no filter is applied.
					button.IsChecked = (popupGallery.FilterCategory == category);
					// A null category is labelled with the localized "all" text.
					button.Label = category ?? SR.GetString(SRName.UIPopupGalleryFilterAllText);
					// Items keep the popup open themselves; the class handler above closes it
					// after the click.
					button.StaysOpenOnClick = true;
					menu.Items.Add(button);
				}
				this.PopupContent = menu;
			}

			// This returns the base result unchanged; the menu building only adds to it.
			return !result;
		}

	}
}
