/*
 * Sort choice; Original, not Ascending, is the zero default.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum SortType
    {
        Original,
        Ascending,
        Descending
    }
}
