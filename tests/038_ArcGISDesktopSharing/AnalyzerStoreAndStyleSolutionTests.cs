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
  // Jobs: the analyzer's "select style" solution (in the solution category; a finding that names no style path is left
  // alone) and the register data store dialog that the "register data store" solution readies (a cloud store's dialog
  // takes the cloud store page).
  [Collection("Framework model")]
  public class AnalyzerStoreAndStyleSolutionTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public async Task SelectStyleSolution_IsInTheSolutionCategory_AndDoesNothingForAFindingWithoutAStylePath()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "038_ArcGISDesktopSharing", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Sharing.dll"));
      var components = ArcGIS.Desktop.Framework.Categories.GetComponentElements("esri_sharing_analyzerSolutionFactories");
      Assert.Contains(components, c => c.ID == "esri_sharing_SelectStyleSolution" && c.ReadAttribute("className") == typeof(SelectStyleSolution).FullName);

      var result = new AnalyzeResult { objectInfo = new AnalyzeResultObjectInfo { numObjects = 2, types = new[] { 0, 0 }, typeIDs = new[] { "a", "b" } } };
      var solution = new SelectStyleSolution(new AnalyzeResultItems(result, performanceAnalyzer: false));

      Assert.False(await solution.RunSolution());
    }

    [Fact]
    public async Task RegisterPortalDataStoreDialog_ForACloudStore_TakesTheCloudStorePage()
    {
      var vm = new RegisterPortalDataStoreViewModel("https://portal.example/portal", esriDataStoreType.esriDataStoreTypeCloud, true, null);

      await vm.InitAsync();

      Assert.True(vm.IsCloudStore);
      Assert.False(vm.IsDatabase);
      Assert.False(vm.IsFolder);
    }
  }
}
