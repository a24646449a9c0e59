using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class DisplayFieldPickerTests
  {
    private static FieldDescription Property(string name, string alias, quaraRel.esriFieldType type) =>
      new FieldDescription(CIMFieldDescription.GetDefaultDescription(new ArcGIS.Core.Internal.CIM.Field { Name = name, Type = Utilities.ConvertGeodatabaseTypeToCimType(type) }),
        Utilities.ConvertGeodatabaseTypeToDataFieldType(type)) { Alias = alias, IsVisible = true };

    [Fact]
    public async System.Threading.Tasks.Task TypePropertiesAreOfferedByAliasAfterTheExpressionTitle()
    {
      var fields = new[]
      {
        Property("name", "Name", quaraRel.esriFieldType.esriFieldTypeString),
        Property("photo", "Photo", quaraRel.esriFieldType.esriFieldTypeBlob),
        Property("born", "Born", quaraRel.esriFieldType.esriFieldTypeDate),
      };
      var props = new FieldsPickerProperties(fields)
      {
        UseFieldAliases = true,
        AdditionalValues = ["Custom"],
        FieldTypesToDisplay = new List<esriFieldType> { esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeDate },
      };
      var picker = new FieldsPickerViewModel();
      await picker.InitializeAsync(props);

      Assert.Equal(new[] { "Custom", "Name", "Born" }, picker.Entries);
      Assert.Equal("born", picker.Fields[1].Name);
    }
  }
}
