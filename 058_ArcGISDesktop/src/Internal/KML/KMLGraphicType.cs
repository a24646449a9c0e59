/*
 * Graphic kinds numbered from None 0 to MultiGeometry 8; Unknown is explicitly -1.
 */
namespace ArcGIS.Desktop.Internal.KML
{
  internal enum KMLGraphicType
  {
    None,
    Point,
    Polyline,
    Polygon,
    ExtrudedPoint,
    ExtrudedPolyline,
    ExtrudedPolygon,
    Model,
    MultiGeometry,
    Unknown = -1,
  }
}
