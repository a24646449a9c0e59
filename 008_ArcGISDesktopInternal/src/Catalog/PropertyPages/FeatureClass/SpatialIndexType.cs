/*
 * Spatial index kinds; eNoSpatialIndex is the zero default value.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
    internal enum spatialIndexType
    {
        eNoSpatialIndex,
        eGridSpatialIndex,
        eSSSpatialIndex,
        eOtherSpatialIndex
    }
}
