namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Error codes of the geometry objects, as the geometry object exceptions carry them.
  /// </summary>
  internal static class Enums
  {
    internal enum mitaDorError
    {
      /// <summary>The geometry is empty (the code the builders raise for an empty geometry).</summary>
      mitaDorEmpty = -2147220990,

      /// <summary>The geometry has no Z values (the code the envelope builder raises for NaN Z values).</summary>
      mitaDorNoZs = -2147188924,
    }
  }
}
