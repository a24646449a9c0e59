/*
 * Reads environments from a fake IGPEnvironmentService whose info XML lists three parameters. It
 * builds their controls and pushes an edit from a control back into the collection. The fake's
 * setter discards values and its value query returns null.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // The environments as the tool properties' environments page reads them from the engine's environment service:
  // their values, their controls (bound to the environments) and the categories' ranks the page sorts by.
  [Collection("Framework model")]
  public class EnvironmentsTests
  {
    private sealed class Service : IGPEnvironmentService
    {
      public string QueryEnvironmentsInfo() =>
        "<params><param name='workspace'><displayname>Current Workspace</displayname><category>Workspace</category><value>C:\\data\\a.gdb</value></param>" +
        "<param name='cellSize'><displayname>Cell Size</displayname><category>Raster Analysis</category><value>30</value></param>" +
        "<param name='scratchWorkspace'><displayname>Scratch Workspace</displayname><category>Workspace</category><value /></param></params>";
      public string QueryEnvironmentValue(string name) => null;
      public void SetEnvironmentValue(string name, string value) { }
    }

    [Fact]
    public async Task Environments_AreReadWithTheirValues_AndEditedThroughTheirControls()
    {
      // Resets the framework model shared by the tests in the "Framework model" collection.
      Model.Reset();
      var envs = new Environments(new Service());
      await envs.InitializeAsync();
      // The value comes from the info XML's value element.
      Assert.Equal("30", envs["cellSize"]);

      var controls = Environments.CreateControls(envs);
      // Controls come in the order the parameters appear in the XML.
      Assert.Equal(new[] { "workspace", "cellSize", "scratchWorkspace" }, controls.Select(it => it.paramName));
      Assert.True(Environments.category_order["Workspace"] < Environments.category_order["Raster Analysis"]);
      Assert.Equal("Cell Size", ((ValueControlBase)controls[1]).Name);

      controls[1].setValueRaw("10");
      ((IValueEdit)envs).UpdateValue(controls[1]);
      // The fake service discards what is set and queries as null, so "10" must be held by envs
      // itself after UpdateValue.
      Assert.Equal("10", envs["cellSize"]);
    }
  }
}
