namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A field in the CIM schema's form: its description as values, read from a table's field or
  /// made in code to describe a field to create or to offer in an expression.
  /// </summary>
  public class Field
  {
    /// <summary>The name of the field.</summary>
    public string Name { get; set; }

    /// <summary>The alias name of the field.</summary>
    public string AliasName { get; set; }

    /// <summary>The model name of the field.</summary>
    public string ModelName { get; set; }

    /// <summary>The type of the field.</summary>
    public ArcGIS.Core.CIM.esriFieldType Type { get; set; }

    /// <summary>Whether the field can hold null values.</summary>
    public bool IsNullable { get; set; }

    /// <summary>The maximum length of the field's values.</summary>
    public int Length { get; set; }

    /// <summary>The precision of the field's values.</summary>
    public int Precision { get; set; }

    /// <summary>The scale of the field's values.</summary>
    public int Scale { get; set; }

    /// <summary>Whether the field must be present in the table.</summary>
    public bool Required { get; set; }

    /// <summary>Whether the field can be edited.</summary>
    public bool Editable { get; set; }

    /// <summary>Whether the field's domain is fixed.</summary>
    public bool DomainFixed { get; set; }

    /// <summary>The default value of the field.</summary>
    public object DefaultValue { get; set; }

    /// <summary>The domain of the field's values, null where it has none.</summary>
    public Domain Domain { get; set; }

    /// <summary>The geometry definition of a geometry field, null for other fields.</summary>
    public GeometryDef GeometryDef { get; set; }

    /// <summary>The table's field this description was read from, null for one made in code.</summary>
    internal ArcGIS.Core.Data.Field Source { get; private set; }

    /// <summary>A table's field read as its description (a table pane's active column).</summary>
    public static implicit operator Field(ArcGIS.Core.Data.Field field) => FromField(field);

    /// <summary>The description of a table's field.</summary>
    internal static Field FromField(ArcGIS.Core.Data.Field field)
    {
      if (field == null)
        return null;
      return new Field
      {
        Name = field.Name,
        AliasName = field.AliasName,
        ModelName = field.ModelName,
        Type = field.Type,
        IsNullable = field.IsNullable,
        Length = field.Length,
        Precision = field.Precision,
        Scale = field.Scale,
        Required = field.IsRequired,
        Editable = field.IsEditable,
        Source = field
      };
    }
  }
}
