/*
 * Geometry a reviewer rule evaluates: none, polygon, parts, segments or polyline.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal enum ReviewerEvaluationGeometry
  {
    None,
    Polygon,
    Parts,
    Segments,
    Polyline
  }
}
