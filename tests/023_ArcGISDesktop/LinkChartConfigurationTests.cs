using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.ViewModels;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop.Intelligence
{
  [Collection("Framework model")]
  public class LinkChartConfigurationTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: a link chart's graph is saved as its own archive: beside the other graph archives, named after the chart's
    // definition with a suffix of its own, so two saves of the chart never share a file.
    [Fact]
    public void LinkChartUriToGraphMLUri_NamesTheArchiveAfterTheChart()
    {
      var first = ExtensionsForLinkChart.LinkChartUriToGraphMLUri("CIMPATH=linkchart/suspects.json");
      var second = ExtensionsForLinkChart.LinkChartUriToGraphMLUri("CIMPATH=linkchart/suspects.json");

      Assert.StartsWith("CIMPATH=graphml/suspects_", first);
      Assert.EndsWith(".xml", first);
      Assert.NotEqual(first, second);
    }

    // A link set made with the dialog's key type names (the other version's) is stored under the key type's own name and
    // read back as the same key type.
    [Fact]
    public void LinkSetKeyType_IsStoredUnderItsOwnName()
    {
      var relationship = new CIMLinkChartRelationship { ID = "r1", KeyType = LinkChartRelationshipKeyType.RelationshipWithSourceEntityKey };

      var xml = relationship.ToXml();

      Assert.Contains("<KeyType>Entities</KeyType>", xml);
      Assert.Equal(LinkChartRelationshipKeyType.Entities, ((CIMLinkChartRelationship)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(xml)).KeyType);
    }

    // The configuration declares the module, the link chart pane and the tool buttons by the ids the part's code finds them by.
    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeFindsThePlugInsBy()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "023_ArcGISDesktop", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Intelligence.dll"));

      Assert.Equal(typeof(ICAPToolsModule).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "ICAPTools_Module")?.ClassName);
      Assert.Equal(typeof(LinkChartMapPaneViewModel).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePane, "esri_intel_linkchart_MapPane")?.ClassName);
      Assert.Equal(typeof(ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels.TimelineMapPaneViewModel).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePane, ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels.TimelineMapPaneViewModel.PaneId)?.ClassName);
      Assert.Equal(typeof(ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels.TimelineNextGenViewModel).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePane, "esri_intel_timeline_nextGen_paneView")?.ClassName);
      Assert.Equal(typeof(LinkChartPropertiesViewModel).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_intel_linkchart_PropertiesDockPane")?.ClassName);
      foreach (var id in new[] { "esri_intel_controls_linkChartNavigationButton", "esri_intel_controls_linkChartDrawLinksTool", "esri_intel_controls_linkChartRectangleZoomButton",
                                 "esri_intel_linkChartAnalysisToolButton", "esri_intel_controls_linkChartSelectTool",
                                 "esri_intel_timeline_mapPanTool", "esri_intel_timeline_mapZoomTool", "esri_intel_controls_openTimelineNextGenButton" })
        Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, id));
    }
  }
}
