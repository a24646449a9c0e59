using System;
using System.Linq;
using System.Reflection;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using Xunit;

namespace Tests.Catalog
{
  // The portal's places of the catalog, as the online place makes them through the item cache once the catalog module
  // has started; the portal's answers come from a test portal service.
  public class OnlinePlacesTests
  {
    // Answers the browse and item info services' calls by name; anything else gives the type's default.
    public class PortalService : DispatchProxy
    {
      internal static Func<string, object[], object> Answer;
      protected override object Invoke(MethodInfo method, object[] args) =>
        Answer(method.Name, args) ?? (method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null);
    }

    // Job: "My groups" lists the signed-on user's groups (the portal's groups of the user) as browsable groups.
    [Fact]
    public void MyGroupsListsTheUsersGroupsAsGroups()
    {
      PortalService.Answer = (name, args) => name switch
      {
        "GetUserAccess" => "{\"total\":2,\"groups\":[{\"id\":\"g1\",\"title\":\"Roads\"},{\"id\":\"g2\",\"title\":\"Rivers\"}]}",
        "GetContentItemSourceUri" => "https://portal.test/sharing/rest",
        "GetPortalItemTypeID" => "portal_item",
        _ => null
      };
      ServiceManager.Register(DispatchProxy.Create<IAGOBrowseService, PortalService>());
      ServiceManager.Register(DispatchProxy.Create<IItemInfoService, PortalService>());
      GeoDatabaseModule.RegisterOnlineItemClasses();

      var myGroups = ItemCacheFactory.Current.CreateCachedProjectItem(new ItemInfoValue
      {
        guid = Guid.NewGuid().ToString(), isContainer = "true", name = "UserGroups", typeID = "esri_browsePlaces_Online_UserGroups"
      }, false);
      Assert.IsType<OnlineMyGroups>(myGroups);

      var groups = ((IItemInternal)myGroups).GetItems(BrowseConcerns.Default).ToArray();

      Assert.All(groups, g => Assert.IsType<OnlineGroup>(g));
      Assert.Equal(new[] { "Roads", "Rivers" }, groups.Select(g => g.Title));
      Assert.Equal(new[] { "g1", "g2" }, groups.Select(g => g.ID));
    }

    // Job: a feature service of the portal is browsed for its layers: its group layer holds its sub layers, the
    // others and its tables stand at its top, each with its service's address and a type id of its kind.
    [Fact]
    public void FeatureServiceListsItsLayersUnderItsGroups()
    {
      PortalService.Answer = (name, args) => name switch
      {
        "GetContainerServiceManifest" => "{\"layers\":[{\"id\":0,\"name\":\"Network\",\"type\":\"Group Layer\",\"subLayerIds\":[1,2]}," +
          "{\"id\":1,\"name\":\"Pipes\",\"type\":\"Feature Layer\",\"geometryType\":\"esriGeometryPolyline\"}," +
          "{\"id\":2,\"name\":\"Valves\",\"type\":\"Feature Layer\",\"geometryType\":\"esriGeometryPoint\"}," +
          "{\"id\":3,\"name\":\"Parcels\",\"type\":\"Feature Layer\",\"geometryType\":\"esriGeometryPolygon\"}]," +
          "\"tables\":[{\"id\":4,\"name\":\"Owners\",\"type\":\"Table\"}]}",
        _ => null
      };
      ServiceManager.Register(DispatchProxy.Create<IAGOBrowseService, PortalService>());
      GeoDatabaseModule.RegisterOnlineItemClasses();
      string url = "https://portal.test/server/rest/services/Water/FeatureServer";

      var service = ItemCacheFactory.Current.CreateCachedProjectItem(new ItemInfoValue
      {
        guid = Guid.NewGuid().ToString(), isContainer = "true", name = "Water", url = url, catalogPath = url, typeID = "portal_url_featureservice"
      }, false);
      var layers = ((IItemInternal)service).GetItems(BrowseConcerns.Default).ToArray();

      Assert.Equal(new[] { "Network", "Parcels", "Owners" }, layers.Select(l => l.Name));
      Assert.Equal(new[] { "portal_sublayer_group", "portal_sublayer_feature_polygon", "portal_sub_table" }, layers.Select(l => l.TypeID));
      var group = Assert.IsType<OnlineSubGroupLayerItem>(layers[0]);
      Assert.Equal(new[] { url + "/1", url + "/2" }, group.GetChildren().Select(l => l.Url));
      Assert.Equal(new[] { "portal_sublayer_feature_line", "portal_sublayer_feature_point" }, group.GetChildren().Select(l => l.TypeID));
    }
  }
}
