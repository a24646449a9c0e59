namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Provides options for border contrast.
	/// </summary>
	public enum BorderContrastKind {

		/// <summary>
		/// Lowest contrast.
		/// </summary>
		Lowest,

		/// <summary>
		/// Low contrast.
		/// </summary>
		Low,

		/// <summary>
		/// Mid contrast.
		/// </summary>
		Mid,

		/// <summary>
		/// High contrast.
		/// </summary>
		High
	}
}
