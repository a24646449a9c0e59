using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing;
using Xunit;
using Field = ArcGIS.Core.Internal.CIM.Field;

namespace Tests.ArcGISDesktopEditing
{
  public class TableGridCellEditTests
  {
    // Job: typing on a grid cell starts its edit with the typed text (the grid hands the text to the row, then
    // the editing cell's item takes it), the edited value goes into the row, and once the edit is committed
    // (the item disconnected) the item writes no more; a read only field takes no typed text.
    [Fact]
    public void TypedTextStartsTheCellEditAndTheValueGoesIntoTheRow()
    {
      var name = new TablePaneField(new Field { Name = "NAME", Type = esriFieldType.esriFieldTypeString },
        new CIMFieldDescription { FieldName = "NAME", ReadOnly = false }) { ValueIndex = 1 };
      var oid = new TablePaneField(new Field { Name = "OBJECTID", Type = esriFieldType.esriFieldTypeOID },
        new CIMFieldDescription { FieldName = "OBJECTID", ReadOnly = true }) { ValueIndex = 0 };
      var row = new TableGridRow { Values = new object[] { 7L, "Main St" } };
      var rowItem = new VirtualItem<TableGridRow> { Data = row };

      Assert.False(row.SetStartEditText(oid, "8"));
      Assert.True(row.SetStartEditText(name, "E"));

      var editItem = new TablePaneEditItem(name, rowItem);
      Assert.True(editItem.IsValid);
      Assert.Equal("E", editItem.Value);
      editItem.Value = "Elm St";
      Assert.Equal(new object[] { 7L, "Elm St" }, row.Values);

      editItem.Disconnect();
      editItem.Value = "Oak St";
      Assert.False(editItem.IsValid);
      Assert.Equal("Elm St", row.Values[1]);
    }
  }
}
