using System.Linq;
using ArcGIS.Core.Geometry;
using Xunit;

namespace Tests.ArcGISCore
{
  // The Ex geometry builders and the geometry engine's attribute calls write and read the Esri
  // shape buffer in managed code, without the native engine.
  public class ShapeBufferTests
  {
    [Fact]
    public void PolygonFromAnIDAwareEnvelopeGivesItsCornersTheEnvelopeIDs()
    {
      var envelope = new EnvelopeBuilderEx(0, 0, 10, 10) { HasID = true, IDMin = 2, IDMax = 6 }.ToGeometry();

      var polygon = PolygonBuilderEx.CreatePolygon(envelope);

      Assert.Equal(new[] { 2, 4, 6, 4, 2 }, polygon.Points.Select(p => p.ID));
    }

    [Fact]
    public void ConstantZNarrowsTheZRangeToThatValue()
    {
      var polyline = PolylineBuilderEx.CreatePolyline(new[] { new Coordinate3D(0, 0, 1), new Coordinate3D(5, 5, 10) });

      var flat = GeometryEngine.Instance.SetConstantZ(polyline, 5);

      Assert.Equal(5, flat.Extent.ZMin);
      Assert.Equal(5, flat.Extent.ZMax);
    }

    [Fact]
    public void EmptyIDAwareMultipointHasAnEmptyExtent()
    {
      var multipoint = new MultipointBuilderEx { HasID = true }.ToGeometry();

      Assert.True(multipoint.Extent.IsEmpty);
    }
  }
}
