namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Provides values for shade names.
	/// </summary>
	public enum ShadeName {

		/// <summary>
		/// Near or pure black.
		/// </summary>
		Black = 1000,

		/// <summary>
		/// Extremely dark.
		/// </summary>
		Darkest = 900,

		/// <summary>
		/// Very dark.
		/// </summary>
		Darker = 800,

		/// <summary>
		/// Slightly dark.
		/// </summary>
		Dark = 700,

		/// <summary>
		/// Polite dark.
		/// </summary>
		Dim = 600,

		/// <summary>
		/// The central main color.
		/// </summary>
		Base = 500,

		/// <summary>
		/// Polite light.
		/// </summary>
		Lit = 400,

		/// <summary>
		/// Warm light.
		/// </summary>
		Light = 300,

		/// <summary>
		/// Bright light.
		/// </summary>
		Lighter = 200,

		/// <summary>
		/// Very bright light.
		/// </summary>
		Lightest = 100,

		/// <summary>
		/// Near or pure white.
		/// </summary>
		White = 0
	}
}
