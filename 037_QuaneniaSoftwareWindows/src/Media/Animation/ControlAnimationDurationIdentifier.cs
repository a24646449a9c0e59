namespace QuaneniaSoftware.Windows.Media.Animation {

	/// <summary>
	/// Stores the animation duration identifiers.
	/// </summary>
	internal enum ControlAnimationDurationIdentifier {

		/// <summary>
		/// No animation duration.
		/// </summary>
		None,

		/// <summary>
		/// Normal animation duration.
		/// </summary>
		Normal,

		/// <summary>
		/// Faster animation duration.
		/// </summary>
		Faster,

		/// <summary>
		/// Fastest animation duration.
		/// </summary>
		Fastest,

		/// <summary>
		/// No duration: the change is applied at once (another name of <see cref="None"/>).
		/// </summary>
		Immediate = None
	}
}
