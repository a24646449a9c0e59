namespace QuaneniaSoftware.Windows.Themes
{
    /// <summary>
    /// Represents the static registration of a views theme catalog.
    /// </summary>
    public class ViewsThemeCatalogRegistrar : ThemeCatalogRegistrarBase<ViewsThemeCatalog>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewsThemeCatalogRegistrar"/> class.
        /// </summary>
        public ViewsThemeCatalogRegistrar()
        {
        }
    }
}
