using System.Windows;

namespace QuaneniaSoftware.Windows.Themes
{
	/// <summary>
	/// A resource dictionary that, when loaded (typically in the application's resources),
	/// registers a theme catalog with <see cref="ThemeManager"/>.
	/// </summary>
	/// <typeparam name="T">The type of the catalog.</typeparam>
	public abstract class ThemeCatalogRegistrarBase<T> : ResourceDictionary where T : ThemeCatalogBase, new()
	{
		/// <summary>Initializes a new instance and registers a catalog of type <typeparamref name="T"/>.</summary>
		protected ThemeCatalogRegistrarBase()
		{
			ThemeManager.RegisterThemeCatalog(new T());
		}
	}
}
