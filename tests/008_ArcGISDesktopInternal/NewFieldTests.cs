using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass;
using Xunit;

namespace Tests.Catalog
{
  public class NewFieldTests
  {
    // Job: the new table wizard adds a column with the add field tool: the table, the name, the
    // type's keyword, the length (255 for text), the alias and whether nulls are allowed.
    [Fact]
    public void TextFieldMakesTheAddFieldValues()
    {
      var field = new Field("ROAD_NAME", esriFieldType.esriFieldTypeString, "Road name");

      Assert.Equal(new[] { @"C:\data\a.gdb\Roads", "ROAD_NAME", "TEXT", "", "", "255", "Road name", "NULLABLE" },
        field.GenerateAddFieldGPArgList(@"C:\data\a.gdb", "Roads"));
      Assert.Null(field.GenerateAssignDefaultValueGPArgList(@"C:\data\a.gdb", "Roads"));
    }
  }
}
