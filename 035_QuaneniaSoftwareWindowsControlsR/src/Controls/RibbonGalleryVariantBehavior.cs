namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	
	/// <summary>
	/// Specifies how a ribbon gallery's variant behavior entries are selected as it is sized.
	/// </summary>
	public enum RibbonGalleryVariantBehavior {

		/// <summary>
		/// Variant behaviors are selected in order from first to last. This is the default behavior.
		/// </summary>
		Default, 

		/// <summary>
		/// Variant behaviors are selected from first to last, but with no collapse behavior.
		/// </summary>
		NoCollapse, 

		/// <summary>
		/// The gallery will not automatically resize as the available space expands or contracts.
		/// </summary>
		NoAutoSize, 

		/// <summary>
		/// Combines <see cref="RibbonGalleryVariantBehavior.NoCollapse"/> and <see cref="RibbonGalleryVariantBehavior.NoAutoSize"/>.
		/// </summary>
		NoCollapseNoAutoSize,

		/// <summary>
		/// The gallery shrinks as the available space contracts, but doesn't grow past its size.
		/// </summary>
		ShrinkOnly
	}
}
