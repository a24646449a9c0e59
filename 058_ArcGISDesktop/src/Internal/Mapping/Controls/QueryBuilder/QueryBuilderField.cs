using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// A field a query builder clause can be built on, and how its values are written in SQL:
  /// numbers as they are, dates as date literals, every other type as string literals.
  /// </summary>
  internal class QueryBuilderField
  {
    private const string DatePrefix = "date ";

    private readonly QueryBuilderSqlSyntax _sqlSyntax;

    public QueryBuilderField(QueryBuilderSqlSyntax sqlSyntax, string name, string alias, esriFieldType type)
    {
      _sqlSyntax = sqlSyntax;
      Name = name;
      Alias = alias;
      TypeInfo = new QueryBuilderFieldTypeInfo(sqlSyntax, type);
    }

    public string Name { get; }

    public string Alias { get; }

    /// <summary>
    /// The alias, or the name where the field has none.
    /// </summary>
    public string DisplayName => string.IsNullOrEmpty(Alias) ? Name : Alias;

    public QueryBuilderFieldTypeInfo TypeInfo { get; }

    public string SqlFormattedName => TypeInfo.FormatFieldName(Name);

    public QueryBuilderUniqueValues UniqueValues { get; set; }

    /// <summary>
    /// The value as an SQL literal of the field's type. A value already written as one is kept.
    /// </summary>
    public string FormatFieldValue(string value)
    {
      value ??= string.Empty;
      if (IsNumeric)
        return value;
      if (IsDate)
      {
        if (value.StartsWith(DatePrefix, System.StringComparison.OrdinalIgnoreCase))
          return value;
        return DatePrefix + QueryBuilderUtils.QuotedText(_sqlSyntax, value);
      }
      return QueryBuilderUtils.QuotedText(_sqlSyntax, value, true);
    }

    /// <summary>
    /// The value of an SQL literal of the field's type: the reverse of <see cref="FormatFieldValue"/>.
    /// </summary>
    public string RemoveFieldValueFormatting(string value)
    {
      value ??= string.Empty;
      if (IsNumeric)
        return value;
      if (IsDate && value.StartsWith(DatePrefix, System.StringComparison.OrdinalIgnoreCase))
        value = value.Substring(DatePrefix.Length).TrimStart();
      return QueryBuilderUtils.UnQuotedText(_sqlSyntax, value);
    }

    /// <summary>
    /// A value picked or typed for the field, trimmed and without its SQL formatting.
    /// </summary>
    public string ParseValue(string value)
    {
      return RemoveFieldValueFormatting(value?.Trim());
    }

    private bool IsNumeric
    {
      get
      {
        switch (TypeInfo.Type)
        {
          case esriFieldType.esriFieldTypeSmallInteger:
          case esriFieldType.esriFieldTypeInteger:
          case esriFieldType.esriFieldTypeBigInteger:
          case esriFieldType.esriFieldTypeSingle:
          case esriFieldType.esriFieldTypeDouble:
          case esriFieldType.esriFieldTypeOID:
            return true;
          default:
            return false;
        }
      }
    }

    private bool IsDate => TypeInfo.Type == esriFieldType.esriFieldTypeDate || TypeInfo.Type == esriFieldType.esriFieldTypeDateOnly;
  }
}
