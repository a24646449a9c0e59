using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Framework.Registry;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Charts
{
  // The charts module, its chart pane, properties dock pane and contents menus, as the part's code finds them: by its
  // configuration's ids.
  [Collection("Framework model")]
  public class ChartsModuleConfigurationTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeFindsThePlugInsBy()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "009_ArcGISDesktopCharts", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Charts.dll"));

      Assert.Equal(typeof(ChartsModule).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "esri_charts")?.ClassName);
      Assert.Equal(typeof(ChartPaneViewModel).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePane, ChartPaneViewModel.PaneID)?.ClassName);
      Assert.Equal(typeof(ChartPropertiesDockPaneViewModel).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_charts_ChartsDockPane")?.ClassName);
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_charts_chartTOCMenu"));
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_charts_chartNodeTOCMenu"));
    }
  }
}
