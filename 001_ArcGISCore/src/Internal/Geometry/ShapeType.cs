namespace ArcGIS.Core.Internal.Geometry
{
  /// <summary>
  /// Shape type code at the start of a shape buffer (the low byte of its first integer; the high
  /// bits carry the Z, M, ID and curve flags of the general types). The values are the shape
  /// buffer's own codes, the same as the file geodatabase reader's ShapeTypeE, and must not be
  /// renumbered.
  /// </summary>
  internal enum ShapeType
  {
    Null = 0,
    Point = 1,
    PointM = 21,
    PointZM = 11,
    PointZ = 9,
    MultiPoint = 8,
    MultiPointM = 28,
    MultiPointZM = 18,
    MultiPointZ = 20,
    PolyLine = 3,
    PolyLineM = 23,
    PolyLineZM = 13,
    PolyLineZ = 10,
    Polygon = 5,
    PolygonM = 25,
    PolygonZM = 15,
    PolygonZ = 19,
    MultiPatchM = 31,
    MultiPatch = 32,
    GeneralPolyline = 50,
    GeneralPolygon = 51,
    GeneralPoint = 52,
    GeneralMultiPoint = 53,
    GeneralMultiPatch = 54
  }
}
