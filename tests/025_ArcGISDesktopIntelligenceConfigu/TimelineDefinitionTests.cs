/*
 * Builds a timeline definition from timeline properties and checks where it is stored, its units
 * and its swimlanes. A second test loads the part's configuration into a reset framework model and
 * looks up, by id, the records the code expects. Because that test resets the global model, the
 * class sits in the collection that keeps such tests from running at once.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Intelligence.Configuration;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.ViewModels;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop.Intelligence.Configuration
{
  [Collection("Framework model")]
  public class TimelineDefinitionTests
  {
    /// <summary>
    /// The same repository folder lookup: two levels above this file's folder.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: a new timeline is stored beside its map: its definition's URI is in the map's folder, all its layers share one
    // swimlane (or each gets its own), and its units follow the chosen scale.
    [Fact]
    public void GetCIMTimeline_StoresTheTimelineBesideItsMap()
    {
      var guid = Guid.NewGuid();
      // Three layer slots, one named, one null and one with a blank value, show how each kind is
      // handled.
      var properties = new TimelineProperties
      {
        GUID = guid,
        Caption = "Events",
        SelectedTimelineScaleType = TimelineScaleType.Day,
        Layers = new ObservableCollection<TimelineLayerInfo>
        {
          new TimelineLayerInfo { URI = "CIMPATH=map/roads.xml", SelectedLayerValue = "Roads" },
          null,
          new TimelineLayerInfo { URI = "CIMPATH=map/rivers.xml", SelectedLayerValue = " " },
        }
      };

      // The map URI's folder gives the timeline its own URI; the file is named by the GUID and
      // keeps the map's extension.
      var timeline = properties.GetCIMTimeline("CIMPATH=maps/map.xml");

      // For example, CIMPATH=maps/map.xml becomes CIMPATH=maps/{guid}.xml.
      Assert.Equal($"CIMPATH=maps/{guid}.xml", timeline.URI);
      // The Day scale gives day units.
      Assert.Equal(esriTimeUnits.esriTimeUnitsDays, timeline.Units);
      var lane = Assert.Single(timeline.Swimlanes);
      // The null slot gives no layer, and the blank value falls back to the alias Timeline Layer.
      Assert.Equal(new[] { "Roads", "Timeline Layer" }, Array.ConvertAll(lane.Layers, l => l.Alias));

      // With singleSwimlane false, each layer gets its own lane: the named one keeps its value and
      // the blank one becomes Swimlane. A map URI with no folder still builds.
      var lanes = properties.GetCIMTimeline("map", singleSwimlane: false).Swimlanes;
      Assert.Equal(new[] { "Roads", "Swimlane" }, Array.ConvertAll(lanes, l => l.Alias));
    }

    // The configuration declares the module, the timeline pane and the buttons by the ids the part's code finds them by.
    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeFindsThePlugInsBy()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "025_ArcGISDesktopIntelligenceConfigu", "src", "Config.daml"));
      // Registers the loaded configuration together with the path of the part's assembly.
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Intelligence.Configuration.dll"));

      // Each record's class name must equal the full type name, so renaming a class or an id
      // breaks the lookup.
      Assert.Equal(typeof(ModuleICAP).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "ICAPConfiguration_Module")?.ClassName);
      Assert.Equal(typeof(AlertingDockPaneViewModel).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_icap_AlertingDockPane")?.ClassName);
      Assert.Equal(typeof(TimelineMapPaneViewModel).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePane, "ICAPTools_TimelineMapPaneView")?.ClassName);
      // The commands only need to exist.
      foreach (var id in new[] { "esri_intel_timeline_addLayerButton", "esri_intel_timeline_panButton", "esri_intel_timeline_zoomToolButton", "esri_intel_timeline_selectToolButton" })
        Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, id));
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCategory, "esri_intel_task_button_filters"));
    }
  }
}
