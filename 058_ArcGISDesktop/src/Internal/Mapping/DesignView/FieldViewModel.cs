using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>
  /// A field of a table in the design views: its name and type, and the kinds of field the
  /// geodatabase maintains itself (which no field group may hold).
  /// </summary>
  internal class FieldViewModel : ViewModelBase
  {
    public FieldViewModel(string name, esriFieldType fieldType)
    {
      Name = new FieldProperty(name);
      EsriFieldType = fieldType;
    }

    /// <summary>The field's name; its Value is the name string.</summary>
    public FieldProperty Name { get; }

    public esriFieldType EsriFieldType { get; }

    public bool IsSystemMaintained { get; set; }

    /// <summary>The object ID or global ID key of the table.</summary>
    public bool IsKeyField { get; set; }

    /// <summary>The subtype field.</summary>
    public bool IsTypeField { get; set; }

    /// <summary>A field that tells the table's type (for example the annotation class field).</summary>
    public bool IsTableTypeField { get; set; }

    /// <summary>The shape's length or area field.</summary>
    public bool IsShapeMetricField { get; set; }

    public bool ReadOnly { get; set; }

    /// <summary>One property of a field as the design views show it.</summary>
    internal class FieldProperty
    {
      public FieldProperty(object value)
      {
        Value = value;
      }

      public object Value { get; set; }

      public override string ToString() => Value?.ToString() ?? string.Empty;
    }
  }
}
