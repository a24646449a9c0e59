using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// What a field's type means to the query builder: its predicates (one info each, made once)
  /// and how its name is written in SQL.
  /// </summary>
  internal class QueryBuilderFieldTypeInfo
  {
    private readonly QueryBuilderSqlSyntax _sqlSyntax;
    private readonly Dictionary<ServiceContracts.QueryBuilderPredicates, QueryBuilderPredicateInfo> _predicates =
      new Dictionary<ServiceContracts.QueryBuilderPredicates, QueryBuilderPredicateInfo>();

    public QueryBuilderFieldTypeInfo(QueryBuilderSqlSyntax sqlSyntax, esriFieldType type)
    {
      _sqlSyntax = sqlSyntax;
      Type = type;
    }

    public esriFieldType Type { get; }

    public QueryBuilderPredicateInfo GetPredicateInfo(ServiceContracts.QueryBuilderPredicates predicate)
    {
      if (!_predicates.TryGetValue(predicate, out var info))
      {
        info = new QueryBuilderPredicateInfo(_sqlSyntax, predicate, Type);
        _predicates[predicate] = info;
      }
      return info;
    }

    /// <summary>
    /// A name that is not a plain identifier (letters, digits, underscores and dots, not starting
    /// with a digit) is written between the flavor's delimited identifier characters.
    /// </summary>
    public string FormatFieldName(string name)
    {
      if (string.IsNullOrEmpty(name) || IsPlainIdentifier(name))
        return name;
      return _sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix) + name +
        _sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
    }

    private static bool IsPlainIdentifier(string name)
    {
      if (char.IsDigit(name[0]))
        return false;
      foreach (char c in name)
      {
        if (!char.IsLetterOrDigit(c) && c != '_' && c != '.')
          return false;
      }
      return true;
    }
  }
}
