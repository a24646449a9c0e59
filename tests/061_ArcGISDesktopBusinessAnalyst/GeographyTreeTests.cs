using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.BusinessAnalyst;
using ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.Model;
using ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.ViewModels;
using ArcGIS.Desktop.Framework.Registry;
using ServiceContracts;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class GeographyTreeTests
  {
    // Two levels (states, counties): a state's units come back ordered by the service's ordering value.
    private sealed class Branch : IGeographyBranch
    {
      public string ID => "US";
      public string Name => "United States";
      public string SourceLayer => "US.Counties";
      public string[] Levels => new[] { "US.States", "US.Counties" };
      public long GetGeographyUnitsLevelCount(string level, string geographyID) => level == "US.Counties" && geographyID == "06" ? 2 : 0;
      public GeographyUnit GetGeographyLevelUnitByIndex(string level, string geographyID, long index) =>
        index == 0 ? new GeographyUnit { id = "06075", name = "San Francisco", orderingValue = "2" }
                   : new GeographyUnit { id = "06001", name = "Alameda", orderingValue = "1" };
      public string GetLevelID(string level) => level;
    }

    // Job: expanding a unit of the geography tree lists the units of the next level under it; those of the last
    // level are leaves.
    [Fact]
    public void ExpandingAUnitListsTheNextLevelsUnitsInOrderAsLeavesAtTheLastLevel()
    {
      var state = new GeographyUnitsModelNode(new Branch(), 1, "06", "California");
      var counties = state.GetGeographyUnitsModels().ToList();

      Assert.Equal(new[] { "06001", "06075" }, counties.Select(c => c.GeographyID));
      Assert.All(counties, c => Assert.IsType<GeographyUnitsModelLeaf>(c));
      Assert.False(state.IsNextLevelEmpty());
      Assert.Equal("US.States", state.GetPreviousLevelId());
    }

    // Job: in the area of interest search's dialog, opening a state lists its counties; the chosen county is
    // given with the level it stands at, the chosen state with its own.
    [Fact]
    public async Task TheAreaOfInterestDialogGivesTheChosenUnitWithItsLevel()
    {
      var state = new GeographyUnitsModelNode(new Branch(), 1, "06", "California");
      var viewModel = new GeographyTreeViewModel(default, new[] { "US.Counties" }) { SelectedUnit = state };
      var stateUnit = viewModel.GetGeoUnit();
      await viewModel.OpenAsync(state);
      viewModel.SelectedUnit = viewModel.Units.First();
      var county = viewModel.GetGeoUnit();

      Assert.Equal(("US.States", "06"), (stateUnit.LevelId, stateUnit.Id));
      Assert.Equal(("US.Counties", "06001", "Alameda"), (county.LevelId, county.Id, county.Name));
    }

  }

  // The module and its dock panes (named, not loaded: they are WPF types), as the part's code finds them: by its configuration's ids.
  [Collection("Framework model")]
  public class BusinessAnalystConfigurationTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeFindsThePlugInsBy()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "061_ArcGISDesktopBusinessAnalyst", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.BusinessAnalyst.dll"));

      Assert.Equal("ArcGIS.Desktop.BusinessAnalyst.BusinessAnalystModule", Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, Constants.BusinessAnalystModuleID)?.ClassName);
      Assert.Equal("ArcGIS.Desktop.BusinessAnalyst.Controls.Suitability.SuitabilityAnalysisDockPane", Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, Constants.Suitability.SuitabilityAnalysisDockPaneId)?.ClassName);
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels.ResultsPaneViewModel.DockPaneID));
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, ArcGIS.Desktop.BusinessAnalyst.Controls.ReportPlayer.ReportPlayerDockPane.DockPaneId));
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_businessAnalyst_benchmarkComparisonsParameters_dockPane"));
    }
  }
}
