using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.GeoProcessing;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // A model's or script tool's parameters as its properties' parameter grid reads them from the parameters the
  // engine's property editor hands over (ToolProperties.Parameters makes one a param element, in their order; the
  // properties themselves need the WPF application).
  public class ToolPropertiesTests
  {
    private const string ParametersInfo =
      "<params>" +
      "<param name='in_table' displayname='Input Table' direction='in'><datatype name='GPTableView'><displayname>Table View</displayname></datatype><dialogReference>The table to clean.</dialogReference></param>" +
      "<param name='2nd output' displayname='Output' direction='out'><datatype name='GPMultiValue'><displayname>Multiple Value</displayname><datatype name='DEFeatureClass'><displayname>Feature Class</displayname></datatype></datatype></param>" +
      "</params>";

    // The tool's parameters are read from its definition with their names, labels, directions, data types and
    // descriptions; a name that is no Python name is told invalid; an edited parameter is written back as it stands.
    [Fact]
    public void ScriptTool_ParametersAreReadFromItsDefinition_AndTheirNamesChecked()
    {
      var parameters = XDocument.Parse(ParametersInfo).Root.Elements("param").Select((it, idx) => new ToolParameter(it, idx)).ToList();

      Assert.Equal(new[] { "in_table", "2nd output" }, parameters.Select(it => it.Name));
      Assert.Equal(new[] { 0, 1 }, parameters.Select(it => it.Index));
      Assert.Equal("Input Table", parameters[0].DisplayName);
      Assert.False(parameters[0].IsOutput);
      Assert.True(parameters[1].IsOutput);
      Assert.Equal("GPTableView", parameters[0].DataType.Name);
      Assert.True(parameters[1].DataType.IsMultiValue);
      Assert.Equal("The table to clean.", parameters[0].Description);
      Assert.True(parameters[0].IsNameValid);
      Assert.False(parameters[1].IsNameValid);

      parameters[1].Name = "out_features";
      parameters[1].DescriptionOut = "The cleaned features.";
      Assert.True(parameters[1].IsNameValid);
      var written = parameters[1].ToXml();
      Assert.Equal("out_features", (string)written.Attribute("name"));
      Assert.Equal("The cleaned features.", (string)written.Element("dialogReference"));

    }
  }
}
