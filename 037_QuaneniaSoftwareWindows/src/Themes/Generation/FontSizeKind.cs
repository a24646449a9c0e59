namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Provides the font size kinds.
	/// </summary>
	public enum FontSizeKind {

		/// <summary>
		/// Extra small.
		/// </summary>
		ExtraSmall,

		/// <summary>
		/// Small.
		/// </summary>
		Small,

		/// <summary>
		/// Medium.
		/// </summary>
		Medium,

		/// <summary>
		/// Medium large.
		/// </summary>
		MediumLarge,

		/// <summary>
		/// Large.
		/// </summary>
		Large,

		/// <summary>
		/// Extra large.
		/// </summary>
		ExtraLarge,

		/// <summary>
		/// Extra large 2.
		/// </summary>
		ExtraLarge2,

		/// <summary>
		/// Extra large 3.
		/// </summary>
		ExtraLarge3,

		/// <summary>
		/// Extra large 4.
		/// </summary>
		ExtraLarge4,

		/// <summary>
		/// Extra large 5.
		/// </summary>
		ExtraLarge5,

		/// <summary>
		/// Extra large 6.
		/// </summary>
		ExtraLarge6
	}
}
