using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class DisplayFieldPickerTests
  {
    // As the display page sets up a type's property (its Utilities need WPF, so the types are given here as they convert).
    private static FieldDescription Property(string name, string alias, esriFieldType type) =>
      new FieldDescription(CIMFieldDescription.GetDefaultDescription(new ArcGIS.Core.Internal.CIM.Field { Name = name, Type = type }),
        (ArcGIS.Core.Data.FieldType)(int)type) { Alias = alias, IsVisible = true };

    [Fact]
    public async System.Threading.Tasks.Task TypePropertiesAreOfferedByAliasAfterTheExpressionTitle()
    {
      var fields = new[]
      {
        Property("name", "Name", esriFieldType.esriFieldTypeString),
        Property("photo", "Photo", esriFieldType.esriFieldTypeBlob),
        Property("born", "Born", esriFieldType.esriFieldTypeDate),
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
