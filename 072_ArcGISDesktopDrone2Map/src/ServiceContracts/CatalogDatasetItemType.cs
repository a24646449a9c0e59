/*
 * Dataset item categories with explicit values 0 through 20, so each name keeps its number when it
 * is marshalled as I4 through ICatalogDatasetItemInterop.
 */
namespace ServiceContracts
{
    /// <summary>
    /// Matches the esriDataType enum
    /// </summary>
    internal enum CatalogDatasetItemType
    {
        /// <summary>
        /// RASTER_DATASET is 0, so it is also the default value of this type.
        /// </summary>
        RASTER_DATASET = 0,
        FEATURE_CLASS = 1,
        TIN = 2,
        CAD_DRAWING = 3,
        NETWORK_DATASET = 4,
        MOSAIC_DATASET = 5,
        LAS_DATASET = 6,
        LAS_FILE = 7,
        UTILITY_NETWORK = 8,
        BIM_FILE_WORKSPACE = 9,
        SCENE_LAYER_PACKAGE = 10,
        FEATURE_SERVICE = 11,
        IMAGE_SERVICE = 12,
        MAP_SERVICE = 13,
        SCENE_SERVICE = 14,
        VECTOR_TILE_SERVICE = 15,
        WFS = 16,
        WMS = 17,
        WMTS = 18,
        ELEVATION_LAYER = 19,
        TILE_LAYER = 20
    }
}
