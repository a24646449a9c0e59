/*
 * Shared storage switch; Enabled is 0, so the default is Enabled.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal enum CatalogableSharedStorageEnum
    {
        Enabled,
        Disabled
    }
}
