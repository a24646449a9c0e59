/*
 * Loads the bathymetry Config.daml from the source tree into a reset framework model and checks
 * that the module id and both dock pane ids can be found in the customization registry.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Internal.Bathymetry;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Bathymetry
{
  // The configuration declares the module and the dock panes under the ids the module finds them by.
  [Collection("Framework model")]
  public class BathymetryConfigurationTests
  {
    /// <summary>
    /// CallerFilePath fills in this source file's path, so going up two folders reaches the
    /// repository root.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeLooksUp()
    {
      // Starts from a reset model so records registered by other tests sharing the framework model
      // don't answer these lookups.
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "006_ArcGISDesktopInternalBathymetry", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, typeof(BathymetryModule).Assembly.Location);

      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "esri_bathymetry_bathymetryModule"));
      // Each dock pane id is looked up on its own.
      foreach (string pane in new[] { "esri_bathymetry_exploreBathymetryDockPane", "esri_bathymetry_composeSurfaceDockPane" })
        Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, pane));
    }
  }
}
