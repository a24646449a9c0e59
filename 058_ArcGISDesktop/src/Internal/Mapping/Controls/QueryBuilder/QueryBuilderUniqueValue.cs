using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// One value offered for a clause: a value of the field, or the name of another field it can
  /// be compared with.
  /// </summary>
  internal class QueryBuilderUniqueValue
  {
    public QueryBuilderUniqueValue(string value)
    {
      Value = value;
    }

    public string Value { get; }

    public override string ToString()
    {
      return Value;
    }
  }

  /// <summary>
  /// The values offered for a field's clauses; the compatible fields are the fields of a type that
  /// can be compared with it.
  /// </summary>
  internal class QueryBuilderUniqueValues
  {
    public List<QueryBuilderUniqueValue> CompatibleFields { get; } = new List<QueryBuilderUniqueValue>();
  }
}
