using System;
using System.Linq;
using System.Reflection;
using ArcGIS.Desktop.Internal.Catalog.APIConnections;
using ArcGIS.Desktop.Internal.Catalog.APIConnections.Enums;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.ForgeConnectionServiceContract;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Xunit;

namespace Tests.Catalog
{
  // The BIM 360 cloud as the catalog browses it: a hub's projects come page after page from the cloud's
  // connection service, whose answers come from a test service here.
  public class Bim360Tests
  {
    // Answers the connection service's calls by name: the JSON reply and its HTTP status go to the out parameters.
    public class ForgeService : DispatchProxy
    {
      internal static Func<string, object[], string> Reply;
      protected override object Invoke(MethodInfo method, object[] args)
      {
        string json = Reply(method.Name, args);
        int response = Array.FindIndex(method.GetParameters(), p => p.Name == "response");
        if (response >= 0)
        {
          args[response] = json;
          args[response + 1] = json == null ? 404 : 200;
          args[response + 2] = string.Empty;
        }
        return method.ReturnType == typeof(string) ? string.Empty : null;
      }
    }

    // Job: a hub of the cloud lists its projects, following the reply's next link to the second page.
    [Fact]
    public void HubListsItsProjectsPageByPage()
    {
      ForgeService.Reply = (name, args) => name switch
      {
        "GetProjects" when (string)args[1] == "b.hub" =>
          "{\"data\":[{\"type\":\"projects\",\"id\":\"b.tower\",\"attributes\":{\"name\":\"Tower\"}}],\"links\":{\"next\":{\"href\":\"https://cloud.test/hubs/b.hub/projects?page=2\"}}}",
        "FetchNextGroup" when (string)args[1] == "https://cloud.test/hubs/b.hub/projects?page=2" =>
          "{\"data\":[{\"type\":\"projects\",\"id\":\"b.bridge\",\"attributes\":{\"name\":\"Bridge\"}}]}",
        _ => null
      };
      ServiceManager.Register(DispatchProxy.Create<IForgeConnectionService, ForgeService>());
      var hub = Bim360ItemFactory.CreateModel(Bim360ItemType.Hub,
        new Datum { Id = "b.hub", Attributes = new Attributes { Name = "Hub" } }, string.Empty, Bim360Cloud.Instance);

      var projects = ((IItemInternal)hub).GetItems(BrowseConcerns.Default).ToArray();

      Assert.Equal(new[] { "Tower", "Bridge" }, projects.Select(p => p.Name));
      Assert.All(projects, p => Assert.Equal("bimCloud_project", p.TypeID));
    }
  }
}
