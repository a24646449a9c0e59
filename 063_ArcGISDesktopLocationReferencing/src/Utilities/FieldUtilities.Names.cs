namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  internal static partial class FieldUtilities
  {
    /// <summary>A field's (or table's) name without the database, owner and table that qualify it.</summary>
    internal static string GetUnqualifiedFieldName(this string fieldName)
    {
      if (string.IsNullOrEmpty(fieldName))
        return fieldName;
      int dot = fieldName.LastIndexOf('.');
      return dot < 0 ? fieldName : fieldName.Substring(dot + 1);
    }
  }
}
