using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using DataBinding = ArcGIS.Core.Internal.CIM.DataBinding;

namespace ArcGIS.Desktop.Presentations
{
  /// <summary>
  /// Factory class to create pages for a <see cref="Presentation"/>.
  /// </summary>
  public class PresentationPageFactory : IPresentationPageFactory
  {
    #region Singleton
    /// <summary>
    /// Assigned once by the static constructor; all callers share this instance.
    /// </summary>
    private static readonly PresentationPageFactory _instance = null;

    private PresentationPageFactory() { }

    static PresentationPageFactory()
    {
      _instance = new PresentationPageFactory();
    }

    /// <summary>
    /// Access the singleton instance.
    /// </summary>
    public static IPresentationPageFactory Instance => _instance;
    #endregion

    #region PresentationPageFactory
    /// <summary>
    /// Create a <see cref="PresentationPage"/>.
    /// </summary>
    /// <param name="presentation">The presentation to contain the new page.</param>
    /// <param name="cimPageDefinition">Optional <see cref="CIMPresentationPage"/>.</param>
    /// <param name="insertIndex">Optional index to insert the new page.</param>
    /// <returns><see cref="PresentationPage"/> if successful.</returns>
    public PresentationPage CreatePage(Presentation presentation, CIMPresentationPage cimPageDefinition, int insertIndex = -1)
    {
      // A null presentation returns null instead of throwing; an insertIndex of -1 is the default
      // passed through unchanged.
      return presentation?.InsertPage(cimPageDefinition, insertIndex, null);
    }

    /// <summary>
    /// Create a blank <see cref="PresentationPage"/>.
    /// </summary>
    /// <param name="presentation">The presentation to contain the new page.</param>
    /// <param name="templateType">The template type to use for the new page.</param>
    /// <param name="insertIndex">Optional index to insert the new page.</param>
    /// <returns><see cref="PresentationPage"/> if successful.</returns>
    public PresentationPage CreateBlankPage(Presentation presentation, BlankPageTemplateType templateType, int insertIndex = -1)
    {
      // Null-conditional: a null presentation yields null, so callers must check the result.
      return presentation?.AddBlankPage(templateType, insertIndex);
    }

    /// <summary>
    /// Create a <see cref="ImagePresentationPage"/>.
    /// </summary>
    /// <param name="presentation">The presentation to contain the new page.</param>
    /// <param name="imageURI">Image full path.</param>
    /// <param name="insertIndex">Optional index to insert the new page.</param>
    /// <returns><see cref="ImagePresentationPage"/> if successful.</returns>
    public ImagePresentationPage CreateImagePage(Presentation presentation, string imageURI, int insertIndex = -1)
    {
      // Returns null when presentation is null; the image path is handed on unchanged.
      return presentation?.AddImagePage(imageURI, insertIndex);
    }

    /// <summary>
    /// Create a <see cref="VideoPresentationPage"/>.
    /// </summary>
    /// <param name="presentation">The presentation to contain the new page.</param>
    /// <param name="videoURI">Video full path.</param>
    /// <param name="insertIndex">Optional index to insert the new page.</param>
    /// <returns><see cref="VideoPresentationPage"/> if successful.</returns>
    public VideoPresentationPage CreateVideoPage(Presentation presentation, string videoURI, int insertIndex = -1)
    {
      // Returns null when presentation is null; the video path is handed on unchanged.
      return presentation?.AddVideoPage(videoURI, insertIndex);
    }

    /// <summary>
    /// Create a <see cref="MapPresentationPage"/>.
    /// </summary>
    /// <param name="presentation">The presentation to contain the new page.</param>
    /// <param name="mapView">The map to clone.</param>
    /// <param name="insertIndex">Optional index to insert the new page.</param>
    /// <returns><see cref="MapPresentationPage"/> if successful.</returns>
    public MapPresentationPage CreateMapPage(Presentation presentation, MapView mapView, int insertIndex = -1)
    {
      // Returns null when presentation is null; the page is built from the given map view.
      return presentation?.AddMapPage(mapView, insertIndex);
    }

    /// <summary>
    /// Create a <see cref="MapPresentationPage"/>.
    /// </summary>
    /// <param name="presentation">The presentation to contain the new page.</param>
    /// <param name="map">The map to clone.</param>
    /// <param name="insertIndex">Optional index to insert the new page.</param>
    /// <returns><see cref="MapPresentationPage"/> if successful.</returns>
    public MapPresentationPage CreateMapPage(Presentation presentation, Map map, int insertIndex = -1)
    {
      // Returns null when presentation is null; the page is built from the given map.
      return presentation?.AddMapPage(map, insertIndex);
    }

    /// <summary>
    /// Create a <see cref="MapPresentationPage"/>.
    /// </summary>
    /// <param name="presentation">The presentation to contain the new page.</param>
    /// <param name="bookmark">The bookmark to clone.</param>
    /// <param name="insertIndex">Optional index to insert the new page.</param>
    /// <returns><see cref="MapPresentationPage"/> if successful.</returns>
    public MapPresentationPage CreateMapPage(Presentation presentation, Bookmark bookmark, int insertIndex = -1)
    {
      // Returns null when presentation is null; the page is built from the given bookmark.
      return presentation?.AddMapPage(bookmark, insertIndex);
    }
    #endregion
  }
}
