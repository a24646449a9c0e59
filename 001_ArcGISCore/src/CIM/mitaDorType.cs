namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Geometry type codes of the native geometry component, as the CIM data connections store
  /// them. The numbers cross the interop boundary and are not in source order; they are the
  /// ones the program's own interop copy of this enum gives.
  /// </summary>
  public enum mitaDorType
  {
    mitaDorNull = 0,
    mitaDorPoint = 1,
    mitaDorMultipoint = 2,
    mitaDorLine = 13,
    mitaDorCircularArc = 14,
    mitaDorEllipticArc = 16,
    mitaDorBezier3Curve = 15,
    mitaDorPath = 6,
    mitaDorPolyline = 3,
    mitaDorRing = 11,
    mitaDorPolygon = 4,
    mitaDorEnvelope = 5,
    mitaDorAny = 7,
    mitaDorBag = 17,
    mitaDorMultiPatch = 9,
    mitaDorTriangleStrip = 18,
    mitaDorTriangleFan = 19,
    mitaDorRay = 20,
    mitaDorSphere = 21,
    mitaDorTriangles = 22
  }
}
