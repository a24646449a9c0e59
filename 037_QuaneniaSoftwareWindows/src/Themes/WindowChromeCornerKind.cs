namespace QuaneniaSoftware.Windows.Themes {

	/// <summary>
	/// Represents the window chrome corner kind.
	/// </summary>
	public enum WindowChromeCornerKind {
		
		/// <summary>
		/// Square corners.
		/// </summary>
		Square,

		/// <summary>
		/// Rounded corners ("Round").
		/// </summary>
		Rounded,
		
		/// <summary>
		/// Small rounded corners ("RoundedSmall").
		/// </summary>
		SmallRounded
	}
}
