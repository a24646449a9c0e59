using System.Collections.Generic;
using System.Linq;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The rows a query's callback hands on: each graph row becomes a result row (named objects tracked
  /// by ID), search context marks the named objects a search matched, and grouped provenance counts
  /// become rows of their own. A row past the query limit is refused, which cancels the query.
  /// </summary>
  public partial class QueryResultsManager
  {
    /// <summary>The column names of the last query's results.</summary>
    public List<string> ResultsColumnNames { get; private set; } = new List<string>();

    public void SetQueryResultsColumns(string[] colNames)
    {
      ResultsColumnNames = colNames?.ToList() ?? new List<string>();
    }

    /// <summary>A graph value as a result value of the row; named objects are shared by ID.</summary>
    private QueryResultValue GetValue(object value, esriGraphDataValueType dataType, QueryResultRow qrr)
    {
      switch (value)
      {
        case IGraphEntityValue entity:
          if (!string.IsNullOrEmpty(DataModelProvenanceTypeName) && entity.Label == DataModelProvenanceTypeName)
            return QueryResultValue_EntityProvenance.GetOrCreateInstance(entity, qrr, this);
          if (entity.Label == DataModelHelper.GetDocumentTypeName(DataConnection))
            return QueryResultValue_EntityDocument.GetOrCreateInstance(entity, qrr, this);
          return QueryResultValue_Entity.GetOrCreateInstance(entity, qrr, this);
        case IGraphRelationshipValue relationship:
          return QueryResultValue_Relationship.GetOrCreateInstance(relationship, qrr, this);
        case IGraphPathValue path:
          return new QueryResultValue_Path(path, qrr, this);
        case IGraphArrayValue array:
          var arrayValue = new QueryResultValue_Array();
          for (int i = 0; i < array.Count; i++)
            arrayValue.Add(GetValue((object)array[i], esriGraphDataValueType.esriGraphDataValueTypeUNKNOWN, qrr));
          return arrayValue;
        default:
          return QueryResultRow.GetValue_NoNamedObjects(value, dataType);
      }
    }

    private QueryResultRow ToRow(IGraphRow graphRow)
    {
      var qrr = new QueryResultRow();
      for (int i = 0; i < (graphRow.DataType?.Count ?? 0); i++)
      {
        graphRow.QueryValueAndDataType(i, out object value, out esriGraphDataValueType dataType);
        qrr.Values.Add(GetValue(value, dataType, qrr));
      }
      return qrr;
    }

    /// <summary>Adds the row; false once the results hold QueryLimit rows (the row is not added).</summary>
    public bool AddQueryResult(IGraphRow graphRow)
    {
      if (graphRow == null)
        return true;
      if (ResultsCollection.Count >= QueryLimit)
        return false;
      ResultsCollection.Add(ToRow(graphRow));
      return true;
    }

    /// <summary>
    /// The named objects a row shows again (a refresh) take the row's values; the rows holding them
    /// stay where they are.
    /// </summary>
    public void UpdateQueryResult(IGraphRow graphRow)
    {
      for (int i = 0; i < (graphRow?.DataType?.Count ?? 0); i++)
      {
        if (graphRow[i] is IGraphNamedObjectValue namedObject
          && UniqueNamedObjects.TryGetValue(Utilities.TEMP_GET_ID(namedObject), out QueryResultValue_NamedObject value))
          value.UpdateProperties(namedObject, ShowDomainCodeDescription);
      }
    }

    /// <summary>
    /// A search context row: the ID of a named object the search found (or the object itself) and
    /// the properties that matched. False when the named object is not among the results.
    /// </summary>
    public bool AddQueryContext(IGraphRow graphRow)
    {
      if (graphRow == null || (graphRow.DataType?.Count ?? 0) == 0)
        return true;
      object first = graphRow[0];
      object id = first is IGraphNamedObjectValue namedObject ? Utilities.TEMP_GET_ID(namedObject) : first;
      var properties = new List<string>();
      if (graphRow.DataType.Count > 1)
      {
        object context = graphRow[1];
        if (context is IGraphArrayValue array)
          for (int i = 0; i < array.Count; i++)
            properties.Add(((object)array[i])?.ToString());
        else if (context != null)
          properties.Add(context.ToString());
      }
      return AddQueryContext(id, properties);
    }

    /// <summary>The named object of the ID shows the matched properties as its search context.</summary>
    public bool AddQueryContext(object instanceID, List<string> properties)
    {
      if (instanceID == null || !UniqueNamedObjects.TryGetValue(instanceID, out QueryResultValue_NamedObject value))
        return false;
      value.SearchContext = string.Join(", ", properties?.Where(p => !string.IsNullOrEmpty(p)) ?? Enumerable.Empty<string>());
      return true;
    }

    /// <summary>
    /// A grouped provenance row (its count, then the values of the grouped properties) as a result
    /// row; a coded value shows its description when asked.
    /// </summary>
    public bool AddQueryResultAsProvenanceGroupedRows(IGraphRow graphRow, List<string> propertyNames, bool showDomainCodeDescription)
    {
      if (graphRow == null)
        return true;
      if (ResultsCollection.Count >= QueryLimit)
        return false;
      var domains = DomainHelper.GetDomainInformation(DataModelProvenanceTypeName);
      var qrr = new QueryResultRow();
      for (int i = 0; i < (graphRow.DataType?.Count ?? 0); i++)
      {
        graphRow.QueryValueAndDataType(i, out object value, out esriGraphDataValueType dataType);
        var resultValue = QueryResultRow.GetValue_NoNamedObjects(value, dataType);
        if (i > 0 && i - 1 < propertyNames.Count && value != null)
        {
          string shown = DisplayExpressionHelper.DisplayExpressionFromDomain(showDomainCodeDescription, domains, propertyNames[i - 1], value, null);
          if (shown != null)
            resultValue = new QueryResultValue_DisplayValue(shown);
        }
        qrr.Values.Add(resultValue);
      }
      ResultsCollection.Add(qrr);
      return true;
    }
  }
}
