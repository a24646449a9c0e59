namespace QuaneniaSoftware.Windows.Themes.Generation {
	
	/// <summary>
	/// Specifies a color palette kind.
	/// </summary>
	public enum ColorPaletteKind {

		/// <summary>
		/// The vibrant color palette.
		/// </summary>
		Vibrant,

		/// <summary>
		/// The Office color palette.
		/// </summary>
		Office
	}
}
