/*
 * File geodatabase entity kinds: FeatureClass is 0 and the default, and Table is 1.
 */
namespace ArcGIS.Desktop.Drone2Map.Util
{
    internal enum FgdbEntityTypeEnum
    {
        FeatureClass,
        Table
    }
}
