using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class AddDataAssistantTests
  {
    // Job: the assistant adds data at a path to the map the user names; it answers why it can't before it touches any map.
    [Fact]
    public async Task AddingByPathAnswersNoMapABadPathOrAMapThatIsNotActive()
    {
      var noMap = await AddDataAssistantExtension.AddDataByPath(@"C:\data\roads.shp", null);
      Assert.IsType<AIFunctionError>(noMap);
      Assert.Equal(AIAssistantRes.AddDataSkill_NoMap, noMap.Result);

      var map = new AIMapInformation { Name = "Streets", URI = "CIMPATH=map/streets.xml" };
      var blank = await AddDataAssistantExtension.AddDataByPath("", map);
      Assert.Equal(AIAssistantRes.AddDataSkill_InvalidPath, blank.Result);

      // No map view is active here, so the named map is not the active one.
      var notActive = await AddDataAssistantExtension.AddDataByPath(@"C:\data\roads.shp", map);
      Assert.IsType<AIFunctionError>(notActive);
      Assert.Equal(string.Format(AIAssistantRes.AddDataSkill_ActiveMapOnly, "Streets"), notActive.Result);
    }
  }
}
