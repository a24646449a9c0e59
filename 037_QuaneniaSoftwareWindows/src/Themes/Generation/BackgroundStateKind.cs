namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Stores options for state background.
	/// </summary>
	public enum BackgroundStateKind {

		/// <summary>
		/// Normal.
		/// </summary>
		Normal,

		/// <summary>
		/// Lowest contrast.
		/// </summary>
		LowestContrast,

		/// <summary>
		/// Low contrast.
		/// </summary>
		LowContrast,

		/// <summary>
		/// Mid contrast.
		/// </summary>
		MidContrast,

		/// <summary>
		/// High contrast.
		/// </summary>
		HighContrast,

		/// <summary>
		/// Accent.
		/// </summary>
		Accent,

		/// <summary>
		/// A faint fill that hints at the state.
		/// </summary>
		FillHint
	}
}
