using ArcGIS.Desktop.GeoProcessing;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  /// <summary>The BIM gallery's pinned tools, as CadUtilities keeps the CAD gallery's.</summary>
  internal static class BimUtilities
  {
    private static BimGalleryFavorites _bimGalleryItems;

    internal static BimGalleryFavorites BimGallery => _bimGalleryItems ??= new BimGalleryFavorites();
  }
}
