using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Xunit;
using Field = ArcGIS.Core.Internal.CIM.Field;

namespace Tests.ArcGISDesktopEditing
{
  public class TablePaneColumnHeaderTests
  {
    // Job: a column's header without a table control shows the field's alias, its name once switched, its type
    // and its details as yes or no; with no table control to sort through, sorting is refused.
    [Fact]
    public async Task TheHeaderShowsAliasOrNameAndTheFieldsDetails()
    {
      var field = new TablePaneField(new Field { Name = "PARCEL_NO", Type = esriFieldType.esriFieldTypeString, IsNullable = true },
        new CIMFieldDescription { FieldName = "PARCEL_NO", Alias = "Parcel number", ReadOnly = false });
      var header = new TablePaneColumnHeader(field, null);

      Assert.Equal("Parcel number", header.DisplayName);
      header.ShowAlias = false;
      Assert.Equal("PARCEL_NO", header.DisplayName);
      Assert.Equal("String", header.TypeDescription);
      Assert.Equal("Yes", header.NullableYesNo);
      Assert.Equal("No", header.ReadOnlyYesNo);
      Assert.False(await header.SortColumn(FieldSortProperty.eAsc));
    }
  }
}
