/*
 * Creates a single shared CadGalleryFavorites the first time CadGallery is read, and returns that
 * same instance on every later read.
 */
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.GeoProcessing.CAD.Utilities
{
    class CadUtilities
    {
        private static CadGalleryFavorites _cadGlleryItems;
        internal static CadGalleryFavorites CadGallery
        {
            get
            {
                if (_cadGlleryItems == null)
                {
                    _cadGlleryItems = new CadGalleryFavorites();
                }
                return _cadGlleryItems;
            }
        }
    }
}
