using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// One clause of a query builder expression: a field, a predicate and a value, joined to the
  /// clause before it by its boolean operator. Its SQL is the field's SQL name followed by the
  /// predicate's statement for the clause.
  /// </summary>
  internal class QueryBuilderExpressionClause : PropertyChangedBase, IQueryBuilderExpressionItem
  {
    private QueryBuilderField _field;
    private QueryBuilderPredicateInfo _predicate;
    private string _value = string.Empty;
    private bool _valueIsField;
    private QueryClauseBooleanOperator _booleanOperator = QueryClauseBooleanOperator.And;

    public QueryBuilderExpressionClause()
    {
    }

    public QueryBuilderExpressionClause(QueryBuilderField field, ServiceContracts.QueryBuilderPredicates predicate, string value,
      QueryClauseBooleanOperator booleanOperator = QueryClauseBooleanOperator.And)
    {
      _field = field;
      _predicate = field?.TypeInfo.GetPredicateInfo(predicate);
      _value = value ?? string.Empty;
      _booleanOperator = booleanOperator;
    }

    public QueryBuilderField Field
    {
      get => _field;
      set => SetProperty(ref _field, value);
    }

    public QueryBuilderPredicateInfo Predicate
    {
      get => _predicate;
      set => SetProperty(ref _predicate, value);
    }

    public string Value
    {
      get => _value;
      set => SetProperty(ref _value, value ?? string.Empty);
    }

    /// <summary>
    /// The value is the name of a field the clause compares with, not a literal.
    /// </summary>
    public bool ValueIsField
    {
      get => _valueIsField;
      set => SetProperty(ref _valueIsField, value);
    }

    public QueryClauseBooleanOperator BooleanOperator
    {
      get => _booleanOperator;
      set => SetProperty(ref _booleanOperator, value);
    }

    /// <summary>
    /// The escape character that LIKE patterns of the clause use.
    /// </summary>
    public string EscapeCharacter { get; set; } = @"\";

    /// <summary>
    /// The value as SQL: a compared field as it is; a literal formatted for the field's type, both
    /// ends of a range (low AND high) each on its own.
    /// </summary>
    public string GetSqlFormattedValue()
    {
      if (Field == null || ValueIsField)
        return Value;

      var predicate = Predicate?.Predicate;
      if (predicate == ServiceContracts.QueryBuilderPredicates.esriSQL_BETWEEN ||
        predicate == ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_BETWEEN)
      {
        var bounds = Value.Split(new[] { " AND ", " and ", " And " }, 2, StringSplitOptions.None);
        if (bounds.Length == 2)
          return string.Format("{0} AND {1}", Field.FormatFieldValue(Field.ParseValue(bounds[0])),
            Field.FormatFieldValue(Field.ParseValue(bounds[1])));
      }
      return Field.FormatFieldValue(Field.ParseValue(Value));
    }

    /// <summary>
    /// The clause as SQL; empty while it has no field or no predicate.
    /// </summary>
    public string SqlText
    {
      get
      {
        if (Field == null || Predicate == null)
          return string.Empty;
        string statement = Predicate.GetSqlStatement(this);
        return string.IsNullOrEmpty(statement) ? Field.SqlFormattedName : Field.SqlFormattedName + " " + statement;
      }
    }

    /// <summary>
    /// Whether the clause can be written: it has a field and a predicate, and a value when the
    /// predicate needs one.
    /// </summary>
    public bool IsComplete => Field != null && Predicate != null && (!Predicate.NeedsValue || !string.IsNullOrWhiteSpace(Value));
  }
}
