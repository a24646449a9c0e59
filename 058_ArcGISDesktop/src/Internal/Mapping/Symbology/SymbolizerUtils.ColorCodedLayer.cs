namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>
    /// The field's own name, without the table (or join) that qualifies it; null for no field.
    /// </summary>
    public static string GetFixedFieldName(string fieldName)
    {
      if (string.IsNullOrEmpty(fieldName))
        return null;
      return fieldName.Substring(fieldName.LastIndexOf('.') + 1);
    }
  }
}
