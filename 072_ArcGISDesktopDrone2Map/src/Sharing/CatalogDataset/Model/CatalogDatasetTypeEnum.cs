/*
 * Catalog dataset origin: Local is 0 and the default, and Web is 1.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal enum CatalogDatasetTypeEnum
    {
        Local,
        Web
    }
}
