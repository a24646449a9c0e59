namespace QuaneniaSoftware.Windows.Themes {

	/// <summary>
	/// Represents a window chrome's title bar merge kind.
	/// </summary>
	public enum WindowChromeTitleBarMergeKind {
		
		/// <summary>
		/// Neither the background nor content should be merged into the client area.
		/// </summary>
		None,

		/// <summary>
		/// The background should be merged into the client area ("Window is transparent").
		/// </summary>
		BackgroundOnly,

		/// <summary>
		/// The content should be merged into the client area ("Content is extended in the accent color").
		/// </summary>
		ContentOnly,

		/// <summary>
		/// Both the background and content should be merged into the client area ("Window and content are transparent").
		/// </summary>
		Full
	}
}
