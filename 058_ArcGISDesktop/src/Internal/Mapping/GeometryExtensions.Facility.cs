using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The geometry's CIM XML form for the parts that draw it as overlay graphics (the utility network's association views).</summary>
  public static class GeometryExtensions
  {
    /// <summary>The CIM XML form of the geometry (EnvelopeN, PointN and the others); null for null.</summary>
    public static Geometry ToCIMGeometry(this ArcGIS.Core.Geometry.Geometry geometry) => CIMGeomertyHelper.ToCIMGeometry(geometry);
  }
}
