using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Stores the names of color families.
	/// </summary>
	public enum ColorFamilyName {

		/// <summary>
		/// The gray color family.
		/// </summary>
		Gray,

		/// <summary>
		/// The silver color family.
		/// </summary>
		Silver,

		/// <summary>
		/// The red color family.
		/// </summary>
		Red,

		/// <summary>
		/// The orange color family.
		/// </summary>
		Orange,

		/// <summary>
		/// The yellow color family.
		/// </summary>
		Yellow,

		/// <summary>
		/// The green color family.
		/// </summary>
		Green,

		/// <summary>
		/// The teal color family.
		/// </summary>
		Teal,

		/// <summary>
		/// The blue color family.
		/// </summary>
		Blue,

		/// <summary>
		/// The indigo color family.
		/// </summary>
		Indigo,

		/// <summary>
		/// The purple color family.
		/// </summary>
		Purple,

		/// <summary>
		/// The pink color family.
		/// </summary>
		Pink,

		/// <summary>
		/// The family of the definition's primary accent color.
		/// </summary>
		PrimaryAccent
	}
}
