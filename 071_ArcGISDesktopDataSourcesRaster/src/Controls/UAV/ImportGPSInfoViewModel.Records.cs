using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
  internal partial class ImportGPSInfoViewModel
  {
    /// <summary>
    /// The first record of the field mappings or the sample record with that Name; null when the
    /// collection is null or holds none.
    /// </summary>
    private static dynamic GetItemFromCollection(ObservableCollection<object> collection, string name)
    {
      return collection?.FirstOrDefault(item => ((dynamic)item).Name as string == name);
    }

    /// <summary>
    /// A column of the sample record: the field's name, the label shown for it (the name until
    /// SetDisplayName sets it) and the value read from the first line of the file (empty until read).
    /// </summary>
    private static object CreateSampleRecord(string name)
    {
      dynamic record = new ArcGIS.Desktop.Internal.DataSourcesRaster.Utils.ObservableDynamicObject();
      record.Name = name;
      record.DisplayName = name;
      record.Value = string.Empty;
      return record;
    }

    /// <summary>
    /// A row of the field mappings: the field's name and label, the file's columns to pick from,
    /// the column it is read from (-1 while none is picked), and whether it must be picked (shown
    /// as required while no column is); angle and film coordinate system fields are marked.
    /// </summary>
    private static object CreateRecord(string name, string displayName, object fields, object fieldIndex, bool isRequired = true, bool isAngle = false, bool isFCS = false)
    {
      int index = fieldIndex == null ? -1 : System.Convert.ToInt32(fieldIndex);
      dynamic record = new ArcGIS.Desktop.Internal.DataSourcesRaster.Utils.ObservableDynamicObject();
      record.Name = name;
      record.DisplayName = displayName;
      record.Fields = fields;
      record.FieldIndex = index;
      record.IsRequired = isRequired && index < 0;
      record.IsAngle = isAngle;
      record.IsFCS = isFCS;
      return record;
    }
  }
}
