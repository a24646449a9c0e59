namespace QuaneniaSoftware.Windows.Media {

	/// <summary>
	/// Indicates the behavior of a method that traverses a visual tree and checks for a condition.
	/// </summary>
	public enum VisualDescendantFilterBehavior {

		/// <summary>
		/// Indicates to continue to the next descendant, but skip the current descendant and all of its descendants.
		/// </summary>
		ContinueSkipSelfAndChildren,

		/// <summary>
		/// Indicates to continue to the next descendant, but skip all of the current descendant's descendants.
		/// </summary>
		ContinueSkipChildren,

		/// <summary>
		/// Indicates to continue to the next descendant, but skip the current descendant.
		/// </summary>
		ContinueSkipSelf,

		/// <summary>
		/// Indicates to continue to the next descendant.
		/// </summary>
		Continue,

		/// <summary>
		/// Indicates to stop visual tree traversal.
		/// </summary>
		Stop
	}
}
