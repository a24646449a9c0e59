namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interface exposing the desktop application's Catalog Window.
  /// </summary>
  public interface ICatalogWindow
  {

    /// <summary>
    /// Check whether the Catalog Window is active.
    /// </summary>
    bool IsActiveWindow { get; }

    /// <summary>
    /// Get the type of content currently being displayed in the Catalog Window
    /// </summary>
    /// <returns>The current content type</returns>
    CatalogContentType GetCurrentContentType();

    /// <summary>
    /// Display content in the Catalog Window
    /// </summary>
    /// <param name="catalogContentType">What content the Catalog Window should show</param>
    /// <returns></returns>
    void SetContentTypeAsync(CatalogContentType catalogContentType);


    /// <summary>
    /// Get the type of the secondary content currently being displayed in the Catalog Window, if the current primary content type is portal
    /// </summary>
    /// <returns>The current content type</returns>
    CatalogSecondaryPortalContentType GetCurrentSecondaryPortalContentType();

    /// <summary>
    /// Display secondary content in the Catalog Window
    /// </summary>
    /// <param name="secondaryPortalContentType">What secondary content the Catalog Window should show</param>
    /// <returns></returns>
    void SetSecondaryPortalContentTypeAsync(CatalogSecondaryPortalContentType secondaryPortalContentType);
  }
}
