/*
 * Sort directions; Ascending is 0 and therefore the default.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal enum SortDirectionEnum
    {
        Ascending,
        Descending
    }
}
