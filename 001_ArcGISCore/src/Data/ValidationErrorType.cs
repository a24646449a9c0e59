/*
 * Error geometry kinds 0 to 3; Polyline is an alias equal to Line.
 */
namespace ArcGIS.Core.Data {
  public enum ValidationErrorType { Object, Point, Line, Polygon, Polyline = Line }
}
