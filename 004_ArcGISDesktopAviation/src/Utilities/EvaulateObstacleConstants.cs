/*
 * Tag strings for intersection and ground graphics.
 */
namespace ArcGIS.Desktop.Aviation.Utilities
{
    class EvaulateObstacleConstants
    {
        internal const string TAG_INTERSECTION = "intersection";
        internal const string TAG_GROUND = "ground";
    }
}
