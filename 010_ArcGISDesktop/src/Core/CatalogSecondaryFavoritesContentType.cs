namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// This enum determines what secondary content is currently being displayed within the Catalog Pane 
  /// </summary>
  public enum CatalogSecondaryFavoritesContentType
  {
    /// <summary>
    /// No Content
    /// </summary>
    Unknown = -1,
    /// <summary>
    /// Show content from the User's Favorites
    /// </summary>
    UserFavorites,
    /// <summary>
    /// Show content from the System's Favorites
    /// </summary>
    SystemFavorites
  }
}
