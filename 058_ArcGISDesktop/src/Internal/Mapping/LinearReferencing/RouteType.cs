/*
 * Route geometry kind: Point or Line.
 */
namespace ArcGIS.Desktop.Internal.Mapping.LinearReferencing
{
  public enum RouteType
  {
    Point,
    Line
  }
}
