using System;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Stores field information for template used to display searchable field name.
  /// </summary>
  public class FieldNameInfo
  {
    public String Name { get; set; }
    public String Alias { get; set; }
    public ArcGIS.Core.Data.FieldType DataType { get; set; }
    /// <summary>
    /// True for a null or empty name, or for the "None" entry placed first in template lists.
    /// </summary>
    public Boolean IsNone()
    {
      return String.IsNullOrEmpty(Name) || Name.Equals(CreateCategoryWizardRes.None);
    }
  }
}
