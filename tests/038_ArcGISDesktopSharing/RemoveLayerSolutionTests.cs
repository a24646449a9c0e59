using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Sharing;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopSharing
{
  // Job: the analyzer's "remove layer" solution: the configuration's solution category names its class, and a finding
  // that names no layer is left alone (nothing is removed, the solution reports it did nothing).
  [Collection("Framework model")]
  public class RemoveLayerSolutionTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public async Task RemoveLayerSolution_IsInTheSolutionCategory_AndDoesNothingForAFindingWithoutALayer()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "038_ArcGISDesktopSharing", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Sharing.dll"));
      var components = ArcGIS.Desktop.Framework.Categories.GetComponentElements("esri_sharing_analyzerSolutionFactories");
      Assert.Contains(components, c => c.ID == "esri_sharing_RemoveLayerSolution" && c.ReadAttribute("className") == typeof(RemoveLayerSolution).FullName);

      var result = new AnalyzeResult { objectInfo = new AnalyzeResultObjectInfo { numObjects = 1, types = new[] { 0 }, typeIDs = new[] { "" } } };
      var solution = new RemoveLayerSolution(new AnalyzeResultItems(result, performanceAnalyzer: false));

      Assert.False(await solution.RunSolution());
    }
  }
}
