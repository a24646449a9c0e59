/*
 * Whether a property stands alone or is the first or second of a pair.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum PropertyPairedType
    {
        Distinct,
        First,
        Second
    }
}
