using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.SpaceTimeCube;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.SpaceTimeCube
{
  // The configuration as the part's code reads it: the module under the id GetModule finds it by, and the ribbon
  // controls under the reference names they give themselves (the names RibbonInformation.UpdateControl refreshes).
  [Collection("Framework model")]
  public class SpaceTimeCubeConfigurationTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeLooksUp()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "039_ArcGISDesktopSpaceTimeCube", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, typeof(GenerateTheme).Assembly.Location);

      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "esri_spacetimecube"));
      foreach (string control in new[] { "highlightForecast", "enableRangeFilter", "rangeVariable", "rangeExtent", "symbolSize", "gallery3DThemes",
        "verticalElevationSpinner", "offsetSpinner", "timeSteps", "variablesList", "managementGallery", "currentAnalysis" })
        Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_spacetimecube_" + control));
    }
  }
}
