using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using Xunit;

namespace Tests.ArcGISCore
{
  // The CIM objects keep their XML and JSON forms in managed code, and the Ex geometry builders
  // build and read back their coordinates without the native engine.
  public class CIMAndGeometryTests
  {
    [Fact]
    public void CIMColorReadsBackFromItsXmlAndJsonForms()
    {
      var color = new CIMRGBColor { R = 10, G = 20, B = 30, Alpha = 50 };

      var fromXml = (CIMRGBColor)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(color.ToXml());
      var fromJson = CIMRGBColor.FromJson(color.ToJson());

      foreach (var copy in new[] { fromXml, fromJson })
      {
        Assert.Equal(10, copy.R);
        Assert.Equal(20, copy.G);
        Assert.Equal(30, copy.B);
        Assert.Equal(50, copy.Alpha);
      }
    }

    [Fact]
    public void PolylineBuiltFromCoordinatesReadsBackItsPoints()
    {
      var polyline = PolylineBuilderEx.CreatePolyline(new[] { new Coordinate2D(0, 0), new Coordinate2D(3, 4), new Coordinate2D(6, 0) });

      Assert.Equal(3, polyline.PointCount);
      Assert.Equal(new[] { 0.0, 3.0, 6.0 }, polyline.Points.Select(p => p.X));
      Assert.Equal(new[] { 0.0, 4.0, 0.0 }, polyline.Points.Select(p => p.Y));
    }
  }
}
