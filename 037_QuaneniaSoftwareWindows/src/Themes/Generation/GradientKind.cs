namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Provides options for gradients.
	/// </summary>
	public enum GradientKind {

		/// <summary>
		/// No gradient.
		/// </summary>
		None,

		/// <summary>
		/// Low gradient.
		/// </summary>
		Low,

		/// <summary>
		/// Mid gradient.
		/// </summary>
		Mid,

		/// <summary>
		/// High gradient.
		/// </summary>
		High,

		/// <summary>
		/// A gradient of three stops.
		/// </summary>
		ThreeStop
	}
}
