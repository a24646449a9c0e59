/*
 * Base versus archive table kind; BaseTable is the zero default.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
    internal enum eTableType
    {
        BaseTable,
        ArchiveTable
    }
}
