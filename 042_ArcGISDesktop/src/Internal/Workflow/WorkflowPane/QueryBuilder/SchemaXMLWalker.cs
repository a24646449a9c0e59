using System.Collections.Generic;
using System.Linq;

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
  /// The workflow database schema as the query builder reads it: its fields (with their tables and join keys), the
  /// join field of each table and the coded values of the fields' domains. No schema document ships with the part, so
  /// a new walker knows no tables: it hands out no fields, no join fields and empty domains.
  /// </summary>
  internal class SchemaXMLWalker
  {
    /// <summary>With <see cref="QueryTypeFilter.Query"/> only the fields a query may name are handed out.</summary>
    public QueryTypeFilter QueryFilter { get; set; }

    public SchemaFieldEnumerator GetFieldEnumerator() => new SchemaFieldEnumerator(Enumerable.Empty<SchemaField>());

    /// <summary>The field another table joins to this table by (null: the schema names none).</summary>
    public string GetJoinField(string tableName, string fieldShortName) => null;

    /// <summary>The coded values of the field's domain (none known).</summary>
    public SchemaFieldDomain GetFieldDomain(SchemaField field)
    {
      var domain = new SchemaFieldDomain();
      domain.SchemaDomainField();
      return domain;
    }
  }
}
