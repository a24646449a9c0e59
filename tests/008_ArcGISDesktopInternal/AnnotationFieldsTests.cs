using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.AnnoAndDimsUtil;
using Xunit;

namespace Tests.Catalog
{
  public class AnnotationFieldsTests
  {
    private static Field Required(string name, esriFieldType type) =>
      new Field(name, type, name, "", true, -1, null, null) { IsRequiredField = true, IsReadOnly = true };

    // Job: the annotation wizard turns its column list into the new feature class's fields: the
    // required annotation columns and the FeatureID link are kept, a user's column is left to the
    // table, and a text column of unset length gets the text default of 255.
    [Fact]
    public void AnnotationColumnsBecomeTheFeatureClassFields()
    {
      var fields = new[]
      {
        Required("ZOrder", esriFieldType.esriFieldTypeInteger),
        Required("AnnotationClassID", esriFieldType.esriFieldTypeInteger),
        Required("Element", esriFieldType.esriFieldTypeBlob),
        Required("SymbolID", esriFieldType.esriFieldTypeInteger),
        Required("Status", esriFieldType.esriFieldTypeSmallInteger),
        new Field("TextString", esriFieldType.esriFieldTypeString, "Text", "", false, -1, null, null),
        Required("FeatureID", esriFieldType.esriFieldTypeInteger),
        new Field("Owner", esriFieldType.esriFieldTypeString, "Owner"),
      };

      Assert.True(AnnoDimsAndLCFieldUtils.ValidateAnnoFields(fields, false));
      var cimFields = AnnoDimsAndLCFieldUtils.GetAnnoFields(false, fields);

      Assert.Equal(new[] { "ZOrder", "AnnotationClassID", "Element", "SymbolID", "Status", "TextString", "FeatureID" },
        cimFields.Select(f => f.Name));
      var text = cimFields.Single(f => f.Name == "TextString");
      Assert.Equal(255, text.Length);
      Assert.False(text.IsNullable);
      Assert.False(text.Required);
      Assert.True(cimFields.Single(f => f.Name == "ZOrder").Required);
    }

    // A list without a required annotation column, or linked by GlobalID without the
    // FeatureGlobalID column, does not pass the wizard's check.
    [Fact]
    public void MissingRequiredColumnFailsTheCheck()
    {
      var fields = new[]
      {
        Required("ZOrder", esriFieldType.esriFieldTypeInteger),
        Required("AnnotationClassID", esriFieldType.esriFieldTypeInteger),
        Required("Element", esriFieldType.esriFieldTypeBlob),
        Required("SymbolID", esriFieldType.esriFieldTypeInteger),
        Required("FeatureID", esriFieldType.esriFieldTypeInteger),
      };

      Assert.False(AnnoDimsAndLCFieldUtils.ValidateAnnoFields(fields, false));
      var withStatus = fields.Append(Required("Status", esriFieldType.esriFieldTypeSmallInteger)).ToList();
      Assert.True(AnnoDimsAndLCFieldUtils.ValidateAnnoFields(withStatus, false));
      Assert.False(AnnoDimsAndLCFieldUtils.ValidateAnnoFields(withStatus, true));
    }
  }
}
