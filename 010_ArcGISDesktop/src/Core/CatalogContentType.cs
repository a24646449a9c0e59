namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// This enum determines what content is currently being displayed within the Catalog Pane
  /// </summary>
  public enum CatalogContentType
  {
    /// <summary>
    /// Show content from Projects
    /// </summary>
    Project,
    /// <summary>
    /// Show content from the Portal
    /// </summary>
    Portal,
    /// <summary>
    /// Show content from the User's Computer
    /// </summary>
    Computer,
    /// <summary>
    /// Show content from the User's Favorites
    /// </summary>
    Favorites
  }
}
