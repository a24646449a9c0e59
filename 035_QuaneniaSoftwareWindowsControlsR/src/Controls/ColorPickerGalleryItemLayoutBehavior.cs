namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	/// <summary>
	/// Specifies how <see cref="ColorPickerGalleryItem"/> instances are displayed.
	/// </summary>
	public enum ColorPickerGalleryItemLayoutBehavior {

		/// <summary>
		/// The <see cref="ColorPickerGalleryItem"/> will render as a stacked set similar to standard/recent colors. This is the default behavior.
		/// </summary>
		Default, 

		/// <summary>
		/// The <see cref="ColorPickerGalleryItem"/> will render as a shade for a color like The Standard colors set.
		/// </summary>
		Shaded, 

		/// <summary>
		/// The <see cref="ColorPickerGalleryItem"/> will render the start of a grouping.
		/// </summary>
		GroupStart, 

		/// <summary>
		/// The <see cref="ColorPickerGalleryItem"/> will render in the middle of a grouping.
		/// </summary>
		GroupInner, 

		/// <summary>
		/// The <see cref="ColorPickerGalleryItem"/> will render the end of a grouping.
		/// </summary>
		GroupEnd
	}
}
