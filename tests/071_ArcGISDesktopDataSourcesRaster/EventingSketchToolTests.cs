using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.DataSourcesRaster
{
  // The framework's model is one per process, so these tests run one after another.
  [Collection("Framework model")]
  public class EventingSketchToolTests
  {
    internal class TestRasterModule : Module
    {
    }

    internal class PlainTool : Tool
    {
    }

    // A caller switches the shared sketch tool on over the tool in use; switching it off gives that tool
    // its place back, and switching it off again (it is no longer current) changes nothing.
    [Fact]
    public async Task SketchTool_GivesTheToolItReplacedItsPlaceBack()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Parse($@"
<ArcGIS xmlns='urn:test-config'>
  <modules>
    <insertModule id='test_raster_module' className='{typeof(TestRasterModule).FullName}'>
      <controls>
        <tool id='test_plain_tool' className='{typeof(PlainTool).FullName}'/>
        <tool id='{EventingSketchTool.ToolID}' className='{typeof(EventingSketchTool).FullName}'/>
      </controls>
    </insertModule>
  </modules>
</ArcGIS>"), null);

      Assert.True(await Model.SetCurrentToolAsync("test_plain_tool"));
      EventingSketchTool.SetContext("capture_area", null, null);
      await EventingSketchTool.ReactivateAsync();
      Assert.True(EventingSketchTool.IsActive);
      Assert.Equal("capture_area", EventingSketchTool.ToolContextID);

      await EventingSketchTool.DeactivateAsync();
      Assert.False(EventingSketchTool.IsActive);
      Assert.Equal("test_plain_tool", Model.CurrentTool.ID);

      await Model.SetCurrentToolAsync(null);
      await EventingSketchTool.DeactivateAsync();
      Assert.Null(Model.CurrentTool);
    }
  }
}
