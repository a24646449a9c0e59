using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class MapControlContentTests
  {
    // Job: the change reporter shows each version's layers side by side: a map control's content is made
    // from the layers' XML (blank entries left out), opened at the given extent, with no project map.
    [Fact]
    public void ContentFromLayerXmlHoldsTheLayersAtTheExtent()
    {
      string roads = XmlUtil.ToXml(new CIMFeatureLayer { Name = "Roads" });
      Envelope extent = EnvelopeBuilderEx.CreateEnvelope(0, 0, 10, 10, null);

      var content = MapControlContentFactoryInternal.Create(new[] { roads, "" }, extent);

      Assert.Null(content.Map);
      Assert.Same(extent, content.Extent);
      Assert.Equal("Roads", Assert.Single(content.LayerDefinitions).Name);
    }
  }
}
