/*
 * Time standard with explicit values: UTC is 0, DatabaseTIme is 1.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
    internal enum TimeStandard
    {
        UTC = 0,
        DatabaseTIme = 1
    }
}
