namespace ArcGIS.Core.Data
{
  /// <summary>
  /// The value of one field of a network element, with the field's name and type.
  /// </summary>
  public class FieldValue
  {
    internal FieldValue(string fieldName, FieldType fieldType, object value)
    {
      FieldName = fieldName;
      FieldType = fieldType;
      Value = value;
    }

    /// <summary>The name of the field.</summary>
    public string FieldName { get; }

    /// <summary>The type of the field.</summary>
    public FieldType FieldType { get; }

    /// <summary>The value.</summary>
    public object Value { get; }
  }
}
