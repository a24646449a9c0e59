/*
 * Preprocessing geometry kinds; Polygon is 0 and is the default.
 */
namespace ArcGIS.Desktop.Drone2Map.Services
{
    internal enum PreprocessingGeometryType { Polygon, Multipatch }
}
