using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // The data types of a model's or script tool's parameters: read from their XML, labelled by the engine's list of
  // data types, written back.
  [Collection("Framework model")]
  public class DataTypeTests
  {
    // The engine's geoprocessing service as far as the data type list goes.
    private sealed class DataTypesService : IGPService
    {
      public void SetOption(string name, string value) { }
      public string QueryTools(string toolboxPath) => "<tools/>";
      public string QueryDatatypesInfo() =>
        "<datatypes><datatype name='GPLong'><displayname>Long</displayname></datatype>" +
        "<datatype name='DEFeatureClass'><displayname>Feature Class</displayname></datatype>" +
        "<datatype name='GPString'><displayname>String</displayname></datatype></datatypes>";
      public IGPToolProcessor NewToolProcessor(string toolPath) => null;
      public IGPToolPropertyEditor ToolPropertyEditor(string toolPath) => null;
      public int GenerateNextSuggestion(int[] prompt, float temperature, float topp) => 0;
      public string RepairToolbox(string sourcePath, string newPath) => null;
      IGPModelToolProcessor IGPService.NewModelToolProcessor() => null;
      string IGPService.ExecuteTool(string toolPath, string[] values, string[] environmentNames, string[] environmentValues, int flags, IGPToolExecuteSync sync) =>
        throw new System.NotSupportedException();
    }

    private static void LoadLabels()
    {
      ServiceManager.Register<IGPService>(new DataTypesService());
      ToolPropertiesExt.InitializeDatatypeLookupAsync().GetAwaiter().GetResult();
    }

    // A value table parameter's columns are its member types, labelled by the engine; written back it keeps the
    // members and their labels.
    [Fact]
    public void ValueTableParameter_IsReadWithItsColumns_AndWrittenBack()
    {
      LoadLabels();
      var xml = XElement.Parse("<datatype name='GPValueTable'><datatype name='DEFeatureClass'/><datatype name='GPLong'><displayname>Rank</displayname></datatype></datatype>");
      var type = new DataType(xml);
      Assert.True(type.IsValueTable);
      Assert.Equal("ValueTable", type.Label);
      Assert.Equal(new[] { "Feature Class", "Rank" }, type.types.Select(it => it.ColumnName));
      Assert.Equal("ValueTable of:\nFeature Class\nLong", type.TooltipLabels);

      var written = type.ToXML();
      Assert.Equal("GPValueTable", (string)written.Attribute("name"));
      Assert.Equal(new[] { "Feature Class", "Rank" }, written.Elements("datatype").Select(it => (string)it.Element("displayname")));
      Assert.True(type.Equals(new DataType(written)));
    }

    // A multivalue of a single composite is the multivalue of the composite's members; a data type the engine does
    // not list keeps its name as its label.
    [Fact]
    public void MultivalueOfComposite_IsFlattened_AndUnknownTypesKeepTheirName()
    {
      LoadLabels();
      var xml = XElement.Parse("<datatype name='GPMultiValue'><datatype name='GPComposite'><datatype name='GPLong'/><datatype name='GPString'/></datatype></datatype>");
      var type = new DataType(xml);
      Assert.True(type.IsMultiValue);
      Assert.Equal("[Long,String]", type.Label);
      Assert.Equal("GPNoSuchType", new DataType("GPNoSuchType").Label);
    }

    // A multivalue of several rows keeps every row, also when its first row is a composite.
    [Fact]
    public void MultivalueOfSeveralRows_KeepsEveryRow()
    {
      LoadLabels();
      var xml = XElement.Parse("<datatype name='GPMultiValue'><datatype name='GPComposite'><datatype name='GPLong'/><datatype name='GPString'/></datatype><datatype name='DEFeatureClass'/></datatype>");
      var type = new DataType(xml);
      Assert.Equal(new[] { "GPComposite", "DEFeatureClass" }, type.types.Select(it => it.Name));
    }
  }
}
