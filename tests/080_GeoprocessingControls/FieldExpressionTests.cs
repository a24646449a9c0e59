/*
 * Loads two geoprocessing configurations into a reset framework model and creates the control for
 * a field expression parameter. It then writes a one-layer layer file to a temporary path and
 * reads, by reflection, the data connection that the control's private fields source took from
 * that file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.GeoprocessingControls
{
  // Job: a field expression parameter (a field calculation over a layer file's layer): the parameter that names the
  // control by its id gets the field expression control, and the fields it offers come from the data connection of the
  // layer file's first layer.
  [Collection("Framework model")]
  public class FieldExpressionTests
  {
    /// <summary>
    /// CallerFilePath gives this source file's compile-time path; going up twice from its folder
    /// reaches the folder that holds the numbered project folders used below.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public async Task FieldExpressionParameter_GetsTheControl_AndALayerFilesFieldsSourceIsItsLayersDataConnection()
    {
      // The model is shared across the framework model collection, so it is reset before these
      // configurations are added.
      Model.Reset();
      foreach (var daml in new[] { Path.Combine("019_ArcGISDesktop", "src", "ADGeoProcessing.daml"), Path.Combine("080_GeoprocessingControls", "src", "GeoprocessingControls.daml") })
      {
        var config = XDocument.Load(Path.Combine(RepositoryFolder(), daml));
        // Each configuration is registered with the assembly named by its root's defaultAssembly
        // attribute, looked for in the test output folder.
        Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, (string)config.Root.Attribute("defaultAssembly")));
      }
      var param = new XElement("param", new XAttribute("name", "expression"), new XAttribute("type", "Required"), new XAttribute("control_guid", "esri_geoprocessing_gpFieldExpression"),
        new XElement("displayname", "expression"), new XElement("category", "General"), new XElement("datatype", new XAttribute("name", "GPSQLExpression")));
      // The control_guid attribute decides which control type is made, and that type is checked by
      // its full name as a string.
      var ctrl = ValueControlBase.createControl(param);
      Assert.Equal("Geoprocessing.Controls.gpFieldExpression", ctrl.GetType().FullName);

      var connection = new CIMStandardDataConnection { WorkspaceConnectionString = "DATABASE=C:\\data\\city.gdb", Dataset = "Parcels" };
      var document = new CIMLayerDocument { LayerDefinitions = new CIMDefinition[] { new CIMFeatureLayer { Name = "Parcels", FeatureTable = new CIMFeatureTable { DataConnection = connection } } } };
      string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lyrx");
      File.WriteAllText(path, document.ToJson());
      try
      {
        // FieldsSource is a non-public nested type, so its static CreateAsync method and its
        // private _dataConnection field can only be reached by reflection.
        var sourceType = ctrl.GetType().GetNestedType("FieldsSource", BindingFlags.NonPublic);
        var create = sourceType.GetMethod("CreateAsync");
        // The dependency element names the DELayer datatype and carries the layer file path as its
        // text; awaiting through dynamic reads the task's result without naming its type.
        var source = await (dynamic)create.Invoke(null, new object[] { new XElement("dependency", new XAttribute("datatype", "DELayer"), path) });
        var read = (CIMStandardDataConnection)sourceType.GetField("_dataConnection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((object)source);
        Assert.Equal("Parcels", read.Dataset);
        Assert.Equal(connection.WorkspaceConnectionString, read.WorkspaceConnectionString);
      }
      finally
      {
        // The temporary layer file is removed even when an assertion fails.
        File.Delete(path);
      }
    }
  }
}
