namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Stores the bullet glyph kinds.
	/// </summary>
	public enum BulletGlyphKind {

		/// <summary>
		/// Normal.
		/// </summary>
		Normal,

		/// <summary>
		/// Inverted.
		/// </summary>
		Inverted,

		/// <summary>
		/// Accent.
		/// </summary>
		Accent,

		/// <summary>
		/// Inverted accent.
		/// </summary>
		InvertedAccent
	}
}
