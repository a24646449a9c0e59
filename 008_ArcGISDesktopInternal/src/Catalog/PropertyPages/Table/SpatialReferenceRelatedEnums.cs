/*
 * Enumerations for a table property page: a spatial index kind, base or archive table, and low,
 * medium or high grid density.
 */
using System.Resources;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table
{
    enum spatialIndexType
    {
        eNoSpatialIndex,
        eGridSpatialIndex,
        eSSSpatialIndex,
        eOtherSpatialIndex
    }

    enum eTableType
    {
        BaseTable,
        ArchiveTable
    }

    enum esriSqlServerGridDensity
    {
        esriSSGDLow,
        esriSSGDMedium,
        esriSSGDHigh
    }
}
