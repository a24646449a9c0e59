/*
 * Item location status; Unknown comes last, so the default is NeedsRepath.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal enum CatalogableItemStatusEnum
    {
        NeedsRepath,
        InSharedStorage,
        InProject,
        Unknown
    }
}
