namespace QuaneniaSoftware.Windows.Controls.Shared.Themes
{
	/// <summary>
	/// The base of the theme catalogs that the control libraries register for the system themes.
	/// </summary>
	public abstract class SystemThemeCatalogBase : QuaneniaSoftware.Windows.Themes.ThemeCatalogBase
	{
	}
}
