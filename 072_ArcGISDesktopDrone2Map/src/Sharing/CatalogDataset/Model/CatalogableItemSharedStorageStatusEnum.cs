/*
 * Shared-storage copy outcome for each item; Pending is 0 and the default.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal enum CatalogableItemSharedStorageStatusEnum
    {
        Pending,
        Skipped,
        Copied,
        Failed
    }
}
