namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Provides theme intent options used during theme generation.
	/// </summary>
	public enum ThemeIntent {

		/// <summary>
		/// Indicates a white theme.
		/// </summary>
		White,

		/// <summary>
		/// Indicates a light theme.
		/// </summary>
		Light,

		/// <summary>
		/// Indicates a dark theme.
		/// </summary>
		Dark,

		/// <summary>
		/// Indicates a black theme.
		/// </summary>
		Black,

		/// <summary>
		/// Indicates a high contrast theme.
		/// </summary>
		HighContrast,

		/// <summary>
		/// Indicates a blue theme.
		/// </summary>
		Blue,

		/// <summary>
		/// Indicates a theme for galleries, drawn as dark.
		/// </summary>
		Gallery,

		/// <summary>
		/// Asks an application to register its own theme definitions (the application decides which).
		/// </summary>
		UpdateTheme
	}
}
