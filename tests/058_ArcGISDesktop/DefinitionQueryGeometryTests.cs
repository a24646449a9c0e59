using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class DefinitionQueryGeometryTests
  {
    // A query read from a layer's filter and written back keeps its filter geometry, so a query put aside
    // (the S-100 scale band's previous filter) is found again by its clause and geometry.
    [Fact]
    public void QueryKeepsItsFilterGeometryThroughTheFilter()
    {
      var filter = new CIMDefinitionFilter { Name = "Harbour", DefinitionExpression = "CATZOC = 1", GeometryURI = "CIMPATH=map/geometry1.json" };
      var back = DefinitionQuery.FromCIMDefinitionFilter(filter).ToCIMDefinitionFilter();
      Assert.Equal("CIMPATH=map/geometry1.json", back.GeometryURI);
      Assert.Equal("CATZOC = 1", back.DefinitionExpression);
    }
  }
}
