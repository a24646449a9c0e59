namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Provides values for status bar backgrounds.
	/// </summary>
	public enum StatusBarBackgroundKind {

		/// <summary>
		/// Normal.
		/// </summary>
		Normal,

		/// <summary>
		/// Window.
		/// </summary>
		Window,

		/// <summary>
		/// Accent.
		/// </summary>
		Accent
	}
}
