namespace QuaneniaSoftware.Windows.Themes {

	/// <summary>
	/// Identifies system colors related to application modes.
	/// </summary>
	public enum SystemApplicationMode {

		/// <summary>
		/// The system's light mode.
		/// </summary>
		Light,

		/// <summary>
		/// The system's dark mode.
		/// </summary>
		Dark,

		/// <summary>
		/// The system's high contrast mode.
		/// </summary>
		HighContrast
	}
}
