/*
 * Five annotation kinds from Point at 0 to Text at 4; the default is Point.
 */
namespace ArcGIS.Desktop.Drone2Map.UI
{
    internal enum AnnotationTypeEnum { Point, Line, Polygon, Circle, Text }
}
