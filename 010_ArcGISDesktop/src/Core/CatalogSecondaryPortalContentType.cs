namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// This enum determines what secondary content is currently being displayed within the Catalog Pane
  /// </summary>
  public enum CatalogSecondaryPortalContentType
  {
    /// <summary>
    /// No Content
    /// </summary>
    Unknown = -1,
    /// <summary>
    /// Show content from the User's Content from the Portal
    /// </summary>
    UserContent,
    /// <summary>
    /// Show content from the User's Favorites from the Portal
    /// </summary>
    UserFavorites,
    /// <summary>
    /// Show content from the User's Groups from the Portal
    /// </summary>
    UserGroups,
    /// <summary>
    /// Show content from the User's Organization from the Portal
    /// </summary>
    UserOrganization,
    /// <summary>
    /// Show all content
    /// </summary>
    AllContent,
    /// <summary>
    /// Show content from the Living Atlas
    /// </summary>
    LivingAtlas
  }
}
