namespace QuaneniaSoftware.Windows.Media {

	/// <summary>
	/// Indicates how to apply image chromatic adaptation.
	/// </summary>
	public enum ImageChromaticAdaptationMode {

		/// <summary>
		/// Chromatic adaptation never occurs.
		/// </summary>
		Never,

		/// <summary>
		/// Chromatic adaptation will occur when merging a 100% transparency image into a dark theme-based image.
		/// </summary>
		DarkThemes,

		/// <summary>
		/// Chromatic adaptation always occurs.
		/// </summary>
		Always
	}
}
