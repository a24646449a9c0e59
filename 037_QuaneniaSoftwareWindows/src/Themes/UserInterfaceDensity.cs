namespace QuaneniaSoftware.Windows.Themes {

	/// <summary>
	/// Specifies user interface density.
	/// </summary>
	public enum UserInterfaceDensity {

		/// <summary>
		/// The Compact user interface density.
		/// </summary>
		Compact,

		/// <summary>
		/// The Normal user interface density.
		/// </summary>
		Normal,

		/// <summary>
		/// The Spacious user interface density.
		/// </summary>
		Spacious
	}
}
