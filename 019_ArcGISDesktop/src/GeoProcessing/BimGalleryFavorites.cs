namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// This class extends GalleryFavoritesBaseExt. It is the BIM Gallery implementation of pinning tools from the gallery
    /// </summary>
    internal sealed class BimGalleryFavorites : GalleryFavoritesBaseExt
    {
        /// <summary>
        /// These identifiers must match ids registered by the framework; a mismatch leaves the
        /// gallery without its menu or default tools.
        /// </summary>
        private static readonly string context_menu = "esri_geoprocessing_BimGalleryItemMenu";
        private static readonly string toolsId = "esri_gpDefaultBimGalleryTools";
        /// <summary>
        /// Root name passed to the base class to keep these pinned tools apart from other
        /// galleries.
        /// </summary>
        private static readonly string rootName = "bimGallery";

        /// <summary>
        /// Constructor
        /// </summary>
        public BimGalleryFavorites()
            : base(rootName, toolsId, context_menu)
        {
        }
    }
}
