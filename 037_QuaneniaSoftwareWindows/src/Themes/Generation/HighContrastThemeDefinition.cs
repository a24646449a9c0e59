namespace QuaneniaSoftware.Windows.Themes.Generation
{
	/// <summary>
	/// Encapsulates a high contrast theme definition.
	/// </summary>
	public class HighContrastThemeDefinition : RectangularThemeDefinitionBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="HighContrastThemeDefinition"/> class.
		/// </summary>
		/// <param name="themeName">The name of the theme.</param>
		public HighContrastThemeDefinition(string themeName)
			: base(themeName, ThemeIntent.HighContrast)
		{
			// Runs after the base constructor, which has already received the HighContrast intent.
			ResetScrollBarHasButtons();
		}
	}
}
