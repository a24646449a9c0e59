namespace QuaneniaSoftware.Windows.Themes.Generation {
	
	/// <summary>
	/// Specifies a border kind for a window.
	/// </summary>
	public enum WindowBorderKind {

		/// <summary>
		/// A solid background.
		/// </summary>
		LowContrast,

		/// <summary>
		/// A border using the window background style.
		/// </summary>
		MidContrast,

		/// <summary>
		/// A border using the window background accent style.
		/// </summary>
		Accent,

		/// <summary>
		/// A flat border in the window color.
		/// </summary>
		Flat
	}
}
