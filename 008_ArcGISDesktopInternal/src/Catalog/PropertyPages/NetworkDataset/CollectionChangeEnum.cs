/*
 * Kind of change to a collection; None is the zero default.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum CollectionChangeEnum
    {
        None,
        Add,
        Remove
    }
}
