/*
 * Catalog log entry kinds: four actions, followed by the cancel, completion and failure outcomes.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal enum CatalogDatasetLogMessageType
    {
        ShareItem,
        RemoveItem,
        CopyFiles,
        RemoveFiles,
        Cancel,
        Completed,
        Failed
    }
}
