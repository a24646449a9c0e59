/*
 * Item operation states; Pending is 0 and the default, and Failed and Cancelled end the list.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal enum CatalogableItemCRUDEnum
    {
        Pending,
        Create,
        Read,
        Update,
        Delete,
        Failed,
        Cancelled
    }
}
