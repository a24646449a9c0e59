/*
 * Upload item kinds; None is 5 and GaussianSplats follows it at 6.
 */
namespace ArcGIS.Desktop.Drone2Map.Server.Model
{
    internal enum D2MUploadItemType
    {
        FileGeodatabase,
        ScenePackage,
        TilePackage,
        ImageCollection,
        CodeSample,
        None,
        GaussianSplats
    }
}
