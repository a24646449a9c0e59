/*
 * Checks that a field description built from the engine's field XML gives a database field with
 * the XML's name, type, length and flags. It also checks that one built from a CIM field
 * description and a field type gives null.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class FieldDescriptionTests
  {
    [Fact]
    public void TheDatabaseFieldIsReadFromTheEnginesFieldXml()
    {
      const string fieldXml = "<Field xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Name>OWNER</Name><Type>esriFieldTypeString</Type>" +
        "<IsNullable>true</IsNullable><Length>50</Length><Precision>0</Precision><Scale>0</Scale><Required>false</Required><Editable>true</Editable>" +
        "<AliasName>Owner</AliasName></Field>";
      var description = new FieldDescription(fieldXml, null);
      var field = description.GetDatabaseField();
      Assert.Equal("OWNER", field.Name);
      Assert.Equal(esriFieldType.esriFieldTypeString, field.Type);
      Assert.Equal(50, field.Length);
      Assert.True(field.Editable);
      Assert.False(field.Required);

      // Built from the CIM description instead, the same field name yields no database field.
      Assert.Null(new FieldDescription(new CIMFieldDescription { FieldName = "OWNER" }, FieldType.String).GetDatabaseField());
    }
  }
}
