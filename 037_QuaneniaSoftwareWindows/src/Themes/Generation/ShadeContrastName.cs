namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Stores contrast values between shades.
	/// </summary>
	internal enum ShadeContrastName {

		/// <summary>
		/// The minimum contrast between shades is 0.0 for shade 500.
		/// The maximum contrast between shades is 1.0 for shades 0 and 1000.
		/// </summary>
		Minimum = 0,

		/// <summary>
		/// The minimum contrast between shades is 0.3.
		/// </summary>
		Lowest = 100,

		/// <summary>
		/// The minimum contrast between shades is 0.4.
		/// </summary>
		Lower = 200,

		/// <summary>
		/// The minimum contrast between shades is 0.51.
		/// </summary>
		Low = 300,

		/// <summary>
		/// The minimum contrast between shades is 0.62.
		/// </summary>
		MidLow = 400,

		/// <summary>
		/// The mid contrast between shades.
		/// </summary>
		Mid = 500,

		/// <summary>
		/// The minimum contrast between shades is 0.8.
		/// </summary>
		MidHigh = 600,

		/// <summary>
		/// The minimum contrast between shades is 0.85.
		/// </summary>
		High = 700,

		/// <summary>
		/// The minimum contrast between shades is 0.9.
		/// </summary>
		Higher = 800,

		/// <summary>
		/// The minimum contrast between shades is 0.94.
		/// </summary>
		Highest = 900,

		/// <summary>
		/// The minimum contrast between shades is 0.99 (not 1.0 for precise shade color calculations).
		/// </summary>
		Maximum = 1000
	}
}
