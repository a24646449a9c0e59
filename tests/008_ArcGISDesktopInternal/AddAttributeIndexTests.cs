/*
 * Drives the add attribute index dialog's view model over a four-field table. It checks which
 * fields the dialog offers and when adding becomes possible. It also checks the parameter list
 * built for the add index tool, both for an enterprise path and for a file geodatabase, where
 * unique and ascending are left out.
 */
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table;
using Xunit;

namespace Tests.Catalog
{
  public class AddAttributeIndexTests
  {
    /// <summary>
    /// The table has OID, geometry, string and integer fields; the assertion below shows that the
    /// geometry field is not offered.
    /// </summary>
    private static DETable Table() => new DETable
    {
      Fields = new Fields
      {
        FieldArray = new[]
        {
          new Field { Name = "OBJECTID", Type = esriFieldType.esriFieldTypeOID },
          new Field { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry },
          new Field { Name = "NAME", Type = esriFieldType.esriFieldTypeString },
          new Field { Name = "CODE", Type = esriFieldType.esriFieldTypeInteger },
        }
      }
    };

    // Job: the table's indexes page adds an index through its dialog: the checked fields, the name
    // and (outside a file geodatabase) unique and ascending go to the add index tool.
    [Fact]
    public void CheckedFieldsAndNameMakeTheToolValues()
    {
      // The last argument is false here and true in the file geodatabase test, which turns off the
      // unique and ascending options.
      var dialog = new AddAttributeIndexDlgViewModel(Table(), @"C:\data\db.sde\roads", false);
      Assert.Equal(new[] { "OBJECTID", "NAME", "CODE" }, dialog.Fields.Select(f => f.Value.Name));
      // Nothing is checked and no name is set, so adding is not allowed.
      Assert.False(dialog.CanAddIndex);

      dialog.Fields[1].IsChecked = true;
      dialog.Fields[2].IsChecked = true;
      // The padded name comes out trimmed as "NameCode" in the tool parameters.
      dialog.IndexName = " NameCode ";
      dialog.IsAscending = true;

      Assert.True(dialog.CanAddIndex);
      // The order is path, the checked fields joined by ';' in list order, the name, then
      // NON_UNIQUE because IsUnique was never set, then ASCENDING.
      Assert.Equal(new[] { @"C:\data\db.sde\roads", "NAME;CODE", "NameCode", "NON_UNIQUE", "ASCENDING" }, dialog.GetToolParameters());
    }

    [Fact]
    public void FileGeodatabaseIndexesTakeNoUniqueOrAscending()
    {
      var dialog = new AddAttributeIndexDlgViewModel(Table(), @"C:\data\a.gdb\roads", true) { IndexName = "idx", IsUnique = true };
      dialog.Fields[1].IsChecked = true;

      Assert.False(dialog.CanSetUniqueAndAscending);
      // Although IsUnique is true, the list ends after the name.
      Assert.Equal(new[] { @"C:\data\a.gdb\roads", "NAME", "idx" }, dialog.GetToolParameters());
    }
  }
}
