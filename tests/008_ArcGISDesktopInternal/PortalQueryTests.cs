using System.Collections.Generic;
using ArcGIS.Desktop.Core.Portal;
using Xunit;

namespace Tests.Catalog
{
  public class PortalQueryTests
  {
    // A search for the web maps of one owner asks the portal for web maps but not web mapping
    // applications, then the owner, then the free text.
    [Fact]
    public void WebMapsOfAnOwnerAreQueriedWithoutWebMappingApplications()
    {
      var query = PortalQueryParameters.CreateForItemsOfTypes(new List<PortalItemType> { PortalItemType.WebMap }, "u1", "", "roads");
      query.Limit = 25;

      var sent = query.GetQueryParameters();

      Assert.Equal("type:(+\"Web Map\" -\"Web Mapping Application\") AND owner:\"u1\" AND (roads)", sent["q"]);
      Assert.Equal("25", sent["num"]);
    }
  }
}
