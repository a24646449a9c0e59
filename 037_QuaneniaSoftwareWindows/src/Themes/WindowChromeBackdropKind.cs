namespace QuaneniaSoftware.Windows.Themes {

	/// <summary>
	/// Represents the window chrome backdrop kind.
	/// </summary>
	public enum WindowChromeBackdropKind {
		
		/// <summary>
		/// No backdrop.
		/// </summary>
		None,

		/// <summary>
		/// The desktop background backdrop ("Mica").
		/// </summary>
		MainWindow,

		/// <summary>
		/// The desktop background with background blur backdrop ("Mica Alt").
		/// </summary>
		TransientWindow
	}
}
