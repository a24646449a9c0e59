/*
 * Two tests share the static framework model, so they run in the "Framework model" collection. The
 * first resets the customization registry, loads the module's configuration file from the source
 * tree and looks up each plug-in by id. The second fills an attribute set with two rows and
 * applies an edit list to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The location referencing module and its dock panes as the part's code finds them (by its configuration's ids), and the attribute
  // set dialog that the module opens.
  [Collection("Framework model")]
  public class LocationReferencingModuleTests
  {
    /// <summary>
    /// CallerFilePath gives this source file's path at compile time. Its folder is
    /// tests/063_ArcGISDesktopLocationReferencing, and two levels up is the repository folder, so
    /// the configuration must be present in the source tree at run time.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeFindsThePlugInsBy()
    {
      // Clears records left by other tests so each lookup sees only this configuration.
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "063_ArcGISDesktopLocationReferencing", "src", "Config.daml"));
      // The second argument is the plug-in assembly's path in the test output folder.
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.LocationReferencing.dll"));
      // A missing record gives null through "?.", so the comparison fails instead of throwing
      // NullReferenceException.
      Assert.Equal(typeof(LocationReferencingModule).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "esri_locationreferencing_module")?.ClassName);
      Assert.Equal("ArcGIS.Desktop.LocationReferencing.LRDockPaneViewModel", Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_locationreferencing_dockPane")?.ClassName);
      Assert.Equal("ArcGIS.Desktop.LocationReferencing.LRLocksTableDockPaneViewModel", Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_locationreferencing_locks_table_dockPane")?.ClassName);
      Assert.Equal("ArcGIS.Desktop.LocationReferencing.LRSHierarchyDockPaneViewModel", Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_locationreferencing_hierarchy_dockPane")?.ClassName);
      Assert.Equal("ArcGIS.Desktop.LocationReferencing.IdentifyToMeasureTool", Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_locationReferencing_IdentifyToMeasureTool")?.ClassName);
    }

    // Job: a value edited in the attribute set grid goes into the set's row of the same layer and field, and the
    // required-value message follows it.
    [Fact]
    public void GridEditsReachTheSetsRowOfTheSameLayerAndField()
    {
      var model = new AttributeSetViewModel();
      // Required, with no current value, so the message is shown.
      var required = new DetailedAttributeViewModel(3, "Speed", "LIMIT", FieldType.Integer, 4, true, null, null);
      // Shares the field "LIMIT" but has a different first argument and name, and its value is 7.
      var other = new DetailedAttributeViewModel(4, "Lanes", "LIMIT", FieldType.Integer, 4, false, null, 7);
      model.AttributeCollection.Add(required);
      model.AttributeCollection.Add(other);
      Assert.True(model.ShowRequiredFieldMessage);

      var edited = new DetailedAttributeViewModel(3, "Speed", "LIMIT", FieldType.Integer, 4, true, null, 55);
      // The edit is a separate instance; only the row matching its first argument and field takes
      // its value.
      model.UpdateCurrentValues(new List<DetailedAttributeViewModel> { edited });

      Assert.Equal(55, required.CurrentValue);
      Assert.Equal(7, other.CurrentValue);
      // The message clears once the required row has a value.
      Assert.False(model.ShowRequiredFieldMessage);
    }
  }
}
