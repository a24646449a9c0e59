namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Specifies types of component states.
	/// </summary>
	internal enum GradientUsageKind {

		/// <summary>
		/// Normal.
		/// </summary>
		Normal,

		/// <summary>
		/// Checked.
		/// </summary>
		Checked,

		/// <summary>
		/// Defaulted.
		/// </summary>
		Defaulted,

		/// <summary>
		/// Disabled.
		/// </summary>
		Disabled,

		/// <summary>
		/// Hover.
		/// </summary>
		Hover,

		/// <summary>
		/// Pressed.
		/// </summary>
		Pressed
	}
}
