namespace QuaneniaSoftware.Windows.Media {

	/// <summary>
	/// Indicates the behavior of <see cref="VisualDescendantFilterCallback" /> callback.
	/// </summary>
	public enum VisualResultBehavior {

		/// <summary>
		/// Stop visual tree traversal.
		/// </summary>
		Stop,

		/// <summary>
		/// Continue to the next descendant.
		/// </summary>
		Continue
	}
}
