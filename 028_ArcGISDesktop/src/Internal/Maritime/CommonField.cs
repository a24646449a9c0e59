using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// A COMMONFIELD of a product configuration: how one geodatabase field shows in the attribute
  /// editor (group, display name, read-only, unknown value, S-57 type and code list), for every
  /// table or only for one table and/or subtype. Unset settings are null and leave the field as it is.
  /// </summary>
  internal class CommonField
  {
    public CommonField( string fieldName, string gdbFieldName )
    {
      FieldName = fieldName;
      GDBFieldName = gdbFieldName;
    }

    /// <summary>The common name the configuration gives the field (for example Symbol_C).</summary>
    public string FieldName { get; }
    public string GDBFieldName { get; }
    public string GdbObjectSubtype { get; set; }
    public string GdbObjectName { get; set; }
    public string GroupID { get; set; }
    public string DisplayName { get; set; }
    public bool? IsReadOnly { get; set; }
    public bool? SupportUnknown { get; set; }
    public S57AttributeType? S57AttributeType { get; set; }
    public List<KeyValuePair<string, string>> CodeValuesPairs { get; set; }

    /// <summary>The key the field is found by: field, subtype and table together.</summary>
    public string FieldPath => ConstructPath( GDBFieldName, GdbObjectSubtype, GdbObjectName );

    /// <summary>
    /// Joins table, subtype and field as table/subtype/field; a missing (null or empty) table or
    /// subtype stays empty, so a field set for every table has the path //field.
    /// </summary>
    public static string ConstructPath( string gdbField, string gdbObjectSubtype, string gdbObjectName )
    {
      return ( gdbObjectName ?? "" ) + "/" + ( gdbObjectSubtype ?? "" ) + "/" + gdbField;
    }
  }
}
