/*
 * Polygon measure a reviewer rule evaluates: none, area or perimeter.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal enum ReviewerPolygonEvaluationType
  {
    EvaluateNone,
    EvaluateArea,
    EvaluatePerimeter,
  }
}
