/*
 * Turns one field's native property set into a name, a type string and an optional
 * code-to-description map.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Aviation.Utilities
{
  internal class AviationDatasetField
  {
    public string Name { get; set; }
    public string Type { get; set; }
    public Dictionary<string, string> Codes { get; set; }
    public static AviationDatasetField Initialize(string fieldName, INativePropertySet fieldPropSet)
    {
      AviationDatasetField field = new AviationDatasetField { Name = fieldName };
      if (fieldPropSet.ContainsKey("TYPE"))
      {
        field.Type = fieldPropSet.GetValue("TYPE") as string;
      }
      // Codes stays null unless CODES holds at least one entry. A repeated key overwrites the
      // earlier value, and a non-string value is stored as null.
      if (fieldPropSet.ContainsKey("CODES"))
      {
        INativePropertySet codes = fieldPropSet.GetValue("CODES") as INativePropertySet;
        int count = codes.Count();
        if (count > 0)
        {
          field.Codes = new Dictionary<string, string>();
          for (int i = 0; i < count; i++)
          {
            codes.GetKeyValue(i, out string k, out object v);
            field.Codes[k] = v as string;
          }
        }
      }
      return field;
    }
  }
}
