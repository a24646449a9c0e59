namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Used to specify an arrow kind.
	/// </summary>
	public enum ArrowKind {

		/// <summary>
		/// A chevron.
		/// </summary>
		Chevron,

		/// <summary>
		/// A filled triangle.
		/// </summary>
		FilledTriangle,

		/// <summary>
		/// A right-pointing arrow.
		/// </summary>
		RightArrow
	}
}
