using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Core;
using Newtonsoft.Json;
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

    // A portal whose settings give no featured groups is read with an empty list of them.
    [Fact]
    public void PortalWithoutFeaturedGroupsIsReadWithNone()
    {
      string json = "{\"portalName\":\"Org\",\"portalHostname\":\"www.example.org\",\"portalMode\":\"multitenant\",\"isPortal\":false,\"portalThumbnail\":null,\"featuredGroups\":null}";
      var info = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);

      var portalInfo = new PortalInfo().Init(null, info, json);

      Assert.Equal("Org", portalInfo.PortalName);
      Assert.Empty(portalInfo.FeaturedGroupsInternal);
    }

    // A portal error reply without details is still reported as the portal's error.
    [Fact]
    public void PortalErrorWithoutDetailsIsReportedAsTheError()
    {
      Assert.Throws<Exception>(() => PortalRequestHelper.CheckResponseError("{\"error\":{\"code\":400,\"message\":\"Invalid token.\"}}", "Could not read the traffic feeds."));
    }
  }
}
