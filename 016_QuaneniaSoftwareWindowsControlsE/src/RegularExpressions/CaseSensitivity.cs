namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>How the letters of a mask pattern match typed letters.</summary>
	internal enum CaseSensitivity
	{
		/// <summary>A letter matches only itself.</summary>
		Sensitive,

		/// <summary>A letter matches itself in either case.</summary>
		Insensitive,

		/// <summary>A letter matches itself in either case, and a typed letter takes the pattern's case.</summary>
		AutoCorrect,
	}
}
