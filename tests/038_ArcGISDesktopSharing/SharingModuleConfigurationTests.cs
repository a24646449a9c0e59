using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Sharing;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopSharing
{
  // The sharing module, its dock panes and the buttons that its menus add, as the part's code finds them: by its
  // configuration's ids.
  [Collection("Framework model")]
  public class SharingModuleConfigurationTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeFindsThePlugInsBy()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "038_ArcGISDesktopSharing", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Sharing.dll"));

      Assert.Equal(typeof(SharingModule).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "esri_sharing")?.ClassName);
      Assert.Equal(typeof(SharingPaneViewModel).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_sharing_sharingPane")?.ClassName);
      Assert.Equal(typeof(AnalyzePerformancePaneViewModel).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_sharing_performanceAnalyzePane")?.ClassName);
      Assert.Equal(ManageDataStoresPaneViewModel.PaneID, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, ManageDataStoresPaneViewModel.PaneID)?.ID);
      Assert.Equal(typeof(SharingProcessesPaneViewModel).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_sharing_sharingStatusPane")?.ClassName);
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_sharing_SharingAsWebLayerCXMUBtn"));
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_sharing_analyzerContextMenu"));
    }

    // Job: an analyzer finding's solution button: the result names its solution by id, the solution category of the
    // configuration gives the class that runs it.
    [Fact]
    public void AnalyzerSolutionNamedByAResult_IsFoundInTheSolutionCategory()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "038_ArcGISDesktopSharing", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Sharing.dll"));

      // (Making the component loads WPF; the class it would make is read from the category.)
      var solutions = AnalyzerSolutions.SolutionFactoriesMap;
      Assert.Equal(typeof(OpenSymbologyPaneSoltuion).FullName, solutions["esri_sharing_OpenSymbologyPaneSoltuion"].ReadAttribute("className"));
      Assert.Equal(typeof(ShowLabelingPaneSolution).FullName, solutions["esri_sharing_ShowLabelingPaneSolution"].ReadAttribute("className"));
      Assert.Null(AnalyzerSolutions.GetSolutionFromIndex("esri_sharing_NoSuchSolution", null));
    }

    // Job: a map's name becomes its service's name (the map service page): the characters a service name can't hold
    // become the replacement character, the others stay.
    [Fact]
    public void ServiceNameFromAMapName_ReplacesWhatAServiceNameCannotHold()
    {
      Assert.Equal("Roads _1 _ 2024", SharingUtilities.UpdateFileName("Roads #1 $ 2024", isServiceName: true));
      Assert.Equal("Roads 2024", SharingUtilities.UpdateFileName("Roads 2024", isServiceName: true));
    }
  }
}
