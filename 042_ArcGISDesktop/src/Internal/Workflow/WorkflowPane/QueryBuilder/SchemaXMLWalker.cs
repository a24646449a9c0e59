using System;
using System.Collections.Generic;
using System.Globalization;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
  /// <summary>Which of the schema's fields a walker hands out: all, or only those a query may name.</summary>
  internal enum QueryTypeFilter
  {
    All,
    Query
  }

  /// <summary>Walks the fields of the workflow database schema, in the order the schema lists them.</summary>
  internal class SchemaFieldEnumerator
  {
    private readonly IEnumerator<SchemaField> _fields;

    public SchemaFieldEnumerator(IEnumerable<SchemaField> fields) => _fields = fields.GetEnumerator();

    public SchemaField Current => _fields.Current;

    public bool MoveNext() => _fields.MoveNext();
  }

  /// <summary>
  /// The workflow database schema as the query builder reads it: the JTX_ tables of the geodatabase of the workflow
  /// connection (<see cref="WorkflowConnectionManager.GetGeodatabase"/>), their fields, the join fields that the
  /// database's relationship classes give and the coded values of the fields' domains. The schema is read on first use,
  /// on the thread that geodatabase calls run on.
  /// </summary>
  internal class SchemaXMLWalker
  {
    private const string TablePrefix = "JTX_";

    private readonly Func<Geodatabase> _openSchema;
    private List<SchemaField> _fields;
    private readonly Dictionary<string, string> _joinFields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, SchemaFieldDomain> _domains = new Dictionary<string, SchemaFieldDomain>(StringComparer.OrdinalIgnoreCase);

    /// <summary>The walker of the workflow connection's geodatabase.</summary>
    public SchemaXMLWalker() : this(() => WorkflowModule.GetManager<WorkflowConnectionManager>(WorkflowModule.Path).GetGeodatabase())
    {
    }

    /// <summary>The walker of the geodatabase that <paramref name="openSchema"/> opens (null: no schema).</summary>
    internal SchemaXMLWalker(Func<Geodatabase> openSchema) => _openSchema = openSchema;

    /// <summary>With <see cref="QueryTypeFilter.Query"/> only the fields a query may name are handed out (no blobs).</summary>
    public QueryTypeFilter QueryFilter { get; set; }

    public SchemaFieldEnumerator GetFieldEnumerator()
    {
      var fields = new List<SchemaField>();
      foreach (SchemaField field in Walk())
        if (QueryFilter == QueryTypeFilter.All || field.FieldType != "blob")
          fields.Add(field);
      return new SchemaFieldEnumerator(fields);
    }

    /// <summary>The field another table joins to this table by (null: the schema names none).</summary>
    public string GetJoinField(string tableName, string fieldShortName)
    {
      Walk();
      return _joinFields.TryGetValue(tableName + "." + fieldShortName, out string joinField) ? joinField : null;
    }

    /// <summary>The coded values of the field's domain (empty when the field has no coded value domain).</summary>
    public SchemaFieldDomain GetFieldDomain(SchemaField field)
    {
      Walk();
      if (_domains.TryGetValue(field.FieldFullName, out SchemaFieldDomain domain))
        return domain;
      domain = new SchemaFieldDomain();
      domain.SchemaDomainField();
      return domain;
    }

    private List<SchemaField> Walk()
    {
      if (_fields != null)
        return _fields;
      _fields = new List<SchemaField>();
      using (Geodatabase geodatabase = _openSchema())
      {
        if (geodatabase == null)
          return _fields;
        foreach (TableDefinition table in geodatabase.GetDefinitions<TableDefinition>())
        {
          using (table)
          {
            string tableName = ShortName(table.GetName());
            if (!tableName.StartsWith(TablePrefix, StringComparison.OrdinalIgnoreCase))
              continue;
            foreach (Field field in table.GetFields())
            {
              var schemaField = new SchemaField
              {
                ParentTable = tableName,
                ParentTableAlias = table.GetAliasName(),
                FieldShortName = field.Name,
                FieldAlias = field.AliasName,
                FieldType = field.FieldType == FieldType.Blob ? "blob" : QueryUtilities.ConvertESRIFieldTypeToSchemaWalkerType(field.FieldType)
              };
              _fields.Add(schemaField);
              using (Domain domain = field.GetDomain())
                if (domain is CodedValueDomain codedValues)
                  _domains[schemaField.FieldFullName] = new CodedDomain(domain.GetName(), codedValues.GetCodedValuePairs());
            }
          }
        }
        // A relationship joins the origin's key to the destination's foreign key, either way round.
        foreach (RelationshipClassDefinition relationship in geodatabase.GetDefinitions<RelationshipClassDefinition>())
        {
          using (relationship)
          {
            string origin = ShortName(relationship.GetOriginClass()) + "." + relationship.GetOriginKeyField();
            string destination = ShortName(relationship.GetDestinationClass()) + "." + relationship.GetOriginForeignKeyField();
            _joinFields[origin] = destination;
            _joinFields[destination] = origin;
          }
        }
      }
      return _fields;
    }

    private static string ShortName(string name) => name.Substring(name.LastIndexOf('.') + 1);

    /// <summary>A coded value domain of the schema: its names with their (integer) codes.</summary>
    private class CodedDomain : SchemaFieldDomain
    {
      public CodedDomain(string name, SortedList<object, string> codedValues)
      {
        SchemaDomainField();
        m_strDomainName = name;
        foreach (KeyValuePair<object, string> codedValue in codedValues)
          if (int.TryParse(Convert.ToString(codedValue.Key, CultureInfo.InvariantCulture), out int code))
            m_domainList.Add(new KeyValuePair<string, int>(codedValue.Value, code));
      }
    }
  }
}
