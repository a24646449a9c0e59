using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.GeoProcessing.SAEnvironments;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  // The suitability pane's environments: a value edited in the pane is kept in the pane's environments and shown
  // in place of the engine's current value; an environment the pane does not hold shows the engine's value.
  [Collection("Framework model")]
  public class PaneEnvironmentsTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    private sealed class Service : IGPEnvironmentService
    {
      public string QueryEnvironmentsInfo() => null;
      public string QueryEnvironmentValue(string name) => name == "mask" ? "C:\\engine\\mask.tif" : "engine";
      public void SetEnvironmentValue(string name, string value) { }
    }

    [Fact]
    public async Task SuitabilityPane_ShowsItsEditedEnvironment_OverTheEngineValue()
    {
      // The controls are looked up in the configurations' registry, which is read once: load it as the program does.
      Model.Reset();
      foreach (var daml in new[] { Path.Combine("019_ArcGISDesktop", "src", "ADGeoProcessing.daml"), Path.Combine("080_GeoprocessingControls", "src", "GeoprocessingControls.daml") })
      {
        var config = XDocument.Load(Path.Combine(RepositoryFolder(), daml));
        Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, (string)config.Root.Attribute("defaultAssembly")));
      }
      var saved = SuitabilityPaneEnvironments._env_last;
      try
      {
        SuitabilityPaneEnvironments._env_last = new List<KeyValuePair<string, string>>
        {
          new("mask", ""), new("cellSize", "")
        };
        // The pane is made without its constructor, which hands its lists to WPF's bindings (not run here).
        var pane = (IValueEdit)RuntimeHelpers.GetUninitializedObject(typeof(SuitabilityPaneEnvironments));
        typeof(SuitabilityPaneEnvironments).GetField("_service", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pane, new Service());
        var mask = ValueControlBase.createControl(XElement.Parse("<param name='mask'><datatype name='String'/></param>"));
        mask.bind(pane);

        mask.setValueRaw("C:\\pane\\mask.tif");
        pane.UpdateValue(mask);

        Assert.Equal("C:\\pane\\mask.tif", await pane.GetValueAsync(mask));
        var tileSize = ValueControlBase.createControl(XElement.Parse("<param name='tileSize'><datatype name='String'/></param>"));
        Assert.Equal("engine", await pane.GetValueAsync(tileSize));
      }
      finally
      {
        SuitabilityPaneEnvironments._env_last = saved;
      }
    }
  }
}
