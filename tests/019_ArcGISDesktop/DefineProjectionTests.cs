using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.GeoProcessing;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // The CAD command that defines a layer's projection opens the tool's page in the geoprocessing pane.
  [Collection("Framework model")]
  public class DefineProjectionTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // The layer given becomes the tool's only value; the page is asked for by the tool's toolbox name.
    [Fact]
    public void DefineProjection_OpensTheToolPageWithTheLayer()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "019_ArcGISDesktop", "src", "ADGeoProcessing.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.GeoProcessing.dll"));

      Cad_Commands.DefineProjection("roads");

      var pane = Assert.IsType<GPDocPaneViewModel>(Model.DockPaneManager.Find(GPDocPaneViewModel.c_id));
      Assert.Equal("management.DefineProjection", pane.CurrentToolPage.ToolPath);
      Assert.Equal(new[] { "roads" }, pane.CurrentToolPage.Values);
    }
  }
}
