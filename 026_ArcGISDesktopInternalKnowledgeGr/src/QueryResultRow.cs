using System.Collections.Generic;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>One row of a query's results: the values of its columns, in column order.</summary>
  public class QueryResultRow
  {
    public List<QueryResultValue> Values { get; } = new List<QueryResultValue>();

    /// <summary>
    /// A graph value as a result value without tracking named objects: arrays and objects are
    /// converted item by item (an object's properties keep their names and types), any other
    /// value is a primitive of the given type.
    /// </summary>
    public static QueryResultValue GetValue_NoNamedObjects(object value, esriGraphDataValueType dataType = esriGraphDataValueType.esriGraphDataValueTypeUNKNOWN)
    {
      switch (value)
      {
        case IGraphArrayValue array:
          var arrayValue = new QueryResultValue_Array();
          for (int i = 0; i < array.Count; i++)
            arrayValue.Add(GetValue_NoNamedObjects((object)array[i]));
          return arrayValue;
        case IGraphObjectValue graphObject:
          var objectValue = new QueryResultValue_Object();
          graphObject.GetAllWithDataType(out var names, out var values, out var dataTypes);
          for (int i = 0; i < (names?.Length ?? 0); i++)
            objectValue.Add(names.GetValue(i)?.ToString(), GetValue_NoNamedObjects(values.GetValue(i), (esriGraphDataValueType)dataTypes.GetValue(i)));
          return objectValue;
        default:
          return new QueryResultValue_Primitive(value, dataType);
      }
    }
  }
}
