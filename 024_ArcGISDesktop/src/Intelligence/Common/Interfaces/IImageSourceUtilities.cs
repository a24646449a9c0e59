using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Common.Interfaces
{
  /// <summary>
  /// Contract for building and caching symbol images for data rows, where every result is a tuple
  /// of image, half-tone image and color. Caches are kept per data source uri, both in memory and
  /// as image files, and come in three kinds: layer-based symbol images, sorted class break lists,
  /// and override symbology. Reset clears all three kinds, while each other Reset method clears
  /// only one. For every reset, the empty-string default or an empty list means all uris rather
  /// than none. GetOverrideSymbology only reads the cache and yields an empty symbol on a miss.
  /// GetOrAddOverrideSymbologyCacheAsync builds a symbology from a symbol reference and stores it.
  /// </summary>
  internal interface IImageSourceUtilities
  {
    /// <summary>
    /// Override symbology generated image to use for any datasource that can use the Override Symbology 
    /// or the fail safe image source where no symbol could be found.
    /// </summary>
    (ImageSource imageSource, ImageSource halfTone, CIMColor color) DefaultImageSource { get; }

    /// <summary>
    /// Gives the image tuple for one row as drawn by the given renderer. DefaultImageSource is the
    /// fallback image when no symbol can be found.
    /// </summary>
    Task<(ImageSource imageSource, ImageSource halfTone, CIMColor color)> GetImageSourceAsync(Row row, CIMRenderer renderer, string layerURI);

    /// <summary>
    /// Reset symbology cache for the given uri or all uris if none
    /// is provided. Invalidates all cached layer based symbology images,
    /// sorted lists of class breaks, and override symbology images including
    /// in memory cached items and cached image files
    /// </summary>
    /// <param name="uri">Optional uri of <see cref="BookmarkIndexDataSource"/></param>
    void Reset(string uri = "");

    /// <summary>
    /// Reset symbology cache for the given uris or all uris if none
    /// is provided. Invalidates all cached layer based symbology images,
    /// sorted lists of class breaks, and override symbology images including
    /// in memory cached items and cached image files.
    /// </summary>
    /// <param name="uris">Optional uris of <see cref="BookmarkIndexDataSource"/></param>
    void Reset(List<string> uris);

    /// <summary>
    /// Reset layer-based symbology cache for the given uri or all uris if none
    /// is provided. Invalidates all cached layer based symbology images including
    /// in memory cached items and cached image files.
    /// </summary>
    /// <param name="uri">Optional uri of <see cref="BookmarkIndexDataSource"/></param>
    void ResetLayerBasedSymbologyCache(string uri = "");

    /// <summary>
    /// Reset layer-based symbology cache for the given uris or all uris if none
    /// is provided. Invalidates all cached layer based symbology images including
    /// in memory cached items and cached image files.
    /// </summary>
    /// <param name="uris">Optional uris of <see cref="BookmarkIndexDataSource"/></param>
    void ResetLayerBasedSymbologyCache(List<string> uris);

    /// <summary>
    /// Reset override symbology cache for the given uri or all uris if none
    /// is provided. Invalidates all cached override symbology images including
    /// in memory cached items and cached image files.
    /// </summary>
    /// <param name="uri">Optional uri of <see cref="BookmarkIndexDataSource"/></param>
    void ResetOverrideSymbologyCache(string uri = "");

    /// <summary>
    /// Reset override symbology cache for the given uris or all uris if none
    /// is provided. Invalidates all cached override symbology images including
    /// in memory cached items and cached image files.
    /// </summary>
    /// <param name="uris">A list of uris of <see cref="BookmarkIndexDataSource"/>'s</param>
    void ResetOverrideSymbologyCache(List<string> uris);

    /// <summary>
    /// Reset sorted class breaks cache for the given uri or all uris if none
    /// is provided. Invalidates all cached sorted lists of class breaks including
    /// in memory cached items and cached image files.
    /// </summary>
    /// <param name="uri">Optional uri of <see cref="BookmarkIndexDataSource"/></param>
    void ResetSortedClassBreaksCache(string uri = "");

    /// <summary>
    /// Reset sorted class breaks cache for the given uris or all uris if none
    /// is provided. Invalidates all cached sorted lists of class breaks including
    /// in memory cached items and cached image files.
    /// </summary>
    /// <param name="uris">Optional list of uris of <see cref="BookmarkIndexDataSource"/></param>
    void ResetSortedClassBreaksCache(List<string> uris);

    /// <summary>
    /// Gets the requested override symbology symbol image from cache or empty
    /// symbol if no match is found.
    /// </summary>
    /// <param name="uri">Uri of datasource to get appropriate override symbology cache</param>
    /// <returns>Override symbology symbol image from cache or empty symbol if no match is found.</returns>
    (ImageSource imageSource, ImageSource halfTone, CIMColor color) GetOverrideSymbology(string uri);

    /// <summary>
    /// Update the in-memory and file cache for override symbology of the provided uri.
    /// </summary>
    /// <param name="uri">Uri of datasource to update its override symbology cache</param>
    /// <param name="newOverrideSymbology">New symbology that will be cached in-memory and to file cache for the provided uri</param>
    void UpdateOverrideSymbologyCache(string uri, (ImageSource imageSource, ImageSource halfTone, CIMColor color) newOverrideSymbology);

    /// <summary>
    /// Get a creates new override symbology, caches the symbology, and returns the new symbology for the given uri ,
    /// </summary>
    /// <param name="uri">Uri of datasource to update its override symbology cache</param>
    /// <param name="newOverrideSymbolReference">New override symbology reference that will be used to create the new symbology, cache the symbology to both in-memory and file cache for the provided uri</param>
    /// <returns>The new symbology of the given uri symbology override cache</returns>
    Task<(ImageSource imageSource, ImageSource halfTone, CIMColor color)> GetOrAddOverrideSymbologyCacheAsync(string uri, string newOverrideSymbolReference);
  }
}
