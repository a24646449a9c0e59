using ArcGIS.Core.Internal.CIM;
using Xunit;

namespace Tests.ArcGISCore
{
  public class FeatureClassElementTests
  {
    // The schema namespace of the engine's documents.
    private const string TypeNs = "http://www.schemas.example/ArcGIS/3.7.0";

    // Job: a route feature class read from its data element gives its spatial reference, whose m tolerance the
    // reviewer's invalid event check takes as the routes' measure tolerance.
    [Fact]
    public void AFeatureClassElementGivesItsSpatialReferenceAndMTolerance()
    {
      string xml =
        "<DETable xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xs='http://www.w3.org/2001/XMLSchema'" +
        " xmlns='" + TypeNs + "' xmlns:typens='" + TypeNs + "' xsi:type='typens:DEFeatureClass'>" +
        "<Name>Routes</Name><HasM>true</HasM>" +
        "<SpatialReference xsi:type='typens:ProjectedCoordinateSystem'><WKID>26911</WKID><MTolerance>0.0005</MTolerance></SpatialReference>" +
        "</DETable>";

      var routes = Assert.IsType<DEFeatureClass>(XmlUtil.DeserializeXML<DETable>(xml));

      Assert.Equal("Routes", routes.Name);
      Assert.Equal(26911, routes.SpatialReference.WKID);
      Assert.Equal(0.0005, routes.SpatialReference.MTolerance);
    }
  }
}
