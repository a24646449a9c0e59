namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Provides options for a window title bar background.
	/// </summary>
	public enum WindowTitleBarBackgroundKind {

		/// <summary>
		/// Window.
		/// </summary>
		Window,

		/// <summary>
		/// Theme minimum.
		/// </summary>
		ThemeMinimum,

		/// <summary>
		/// Accent.
		/// </summary>
		Accent,

		/// <summary>
		/// Accent with dimming.
		/// </summary>
		AccentWithDimming
	}
}
