/*
 * Catalog filter choices, grouped by blank lines into reset, extent, product dimension, product
 * type, feature data and web service kinds; Clear is 0 and the default.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal enum CatalogDatasetFilterTypeEnum
    {
        Clear,
        
        CurrentMapExtent,
        
        Products2D,
        Products3D,
        
        TrueOrtho,
        DigitalSurfaceModel,
        DigitalTerrainModel,
        Mesh,
        PointCloud,
        
        FeatureData,
        FeatureService,
        
        ImageService,
        SceneService,
        MapService,
        VectorTileService,
        WFS,
        WMS,
        WMTS,
        ElevationLayer,
        TileLayer
    }
}
