namespace QuaneniaSoftware.Windows.Media.Animation {

	/// <summary>
	/// Stores the animation easing modes.
	/// </summary>
    internal enum ControlAnimationEasingMode {

		/// <summary>
		/// Normal animation easing mode.
		/// </summary>
        Normal,

		/// <summary>
		/// Fast out slow in animation easing mode.
		/// </summary>
        FastOutSlowIn,

		/// <summary>
		/// Slow out fast in animation easing mode.
		/// </summary>
        SlowOutFastIn,

		/// <summary>
		/// Pop animation easing mode.
		/// </summary>
        Pop,
        
        /// <summary>Constant speed.</summary>
        Linear,

        /// <summary>Slow start.</summary>
        EaseIn,

        /// <summary>Slow end.</summary>
        EaseOut,

        /// <summary>Slow start and end.</summary>
        EaseInOut
    }
}
