using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Intelligence.Controls;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop.Intelligence
{
  // The part's modules and the buttons that its dynamic menus add, as the code finds them: by its configuration's ids.
  [Collection("Framework model")]
  public class IntelligenceConfigurationTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeFindsThePlugInsBy()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "023_ArcGISDesktop", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Intelligence.dll"));

      Assert.Equal("ArcGIS.Desktop.Intelligence.ICAPToolsModule", Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "ICAPTools_Module")?.ClassName);
      Assert.Equal("ArcGIS.Desktop.Intelligence.TimelineModule", Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "esri_intel_timeline_module")?.ClassName);
      Assert.Equal(typeof(LayerTimePropertiesButton).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_intel_controls_layerTimePropertiesButton")?.ClassName);
      Assert.Equal(typeof(StandaloneTableTimePropertiesButton).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_intel_controls_standaloneTableTimePropertiesButton")?.ClassName);
      Assert.Equal(typeof(SelectByDateAndTimeButton).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_intel_SelectByDateAndTimeButton")?.ClassName);
    }
  }
}
