using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// The SQL flavor of the table a query builder expression is built on: its name, its special
  /// characters and the names of its functions. Unset characters take the ANSI ones.
  /// </summary>
  internal class QueryBuilderSqlSyntax
  {
    private readonly Dictionary<esriSQLSpecialCharacters, string> _specialCharacters = new Dictionary<esriSQLSpecialCharacters, string>()
    {
      { esriSQLSpecialCharacters.esriSQL_WildcardManyMatch, "%" },
      { esriSQLSpecialCharacters.esriSQL_WildcardSingleMatch, "_" },
      { esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix, "\"" },
      { esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix, "\"" },
      { esriSQLSpecialCharacters.esriSQL_EscapeKeyPrefix, "{" },
      { esriSQLSpecialCharacters.esriSQL_EscapeKeySuffix, "}" }
    };

    public QueryBuilderSqlSyntax(string tableName)
    {
      TableName = tableName ?? string.Empty;
    }

    /// <summary>
    /// The table that subqueries (top ten, average) select from.
    /// </summary>
    public string TableName { get; set; }

    public string GetSpecialCharacter(esriSQLSpecialCharacters character)
    {
      return _specialCharacters.TryGetValue(character, out var text) ? text : string.Empty;
    }

    public void SetSpecialCharacter(esriSQLSpecialCharacters character, string text)
    {
      _specialCharacters[character] = text ?? string.Empty;
    }

    /// <summary>
    /// The function's SQL name: its enumeration name without the esriSQL_ prefix (AVG, UPPER, ...).
    /// </summary>
    public string GetFunctionNameText(esriSQLFunctionName function)
    {
      string name = function.ToString();
      return name.StartsWith("esriSQL_", StringComparison.Ordinal) ? name.Substring("esriSQL_".Length) : string.Empty;
    }

    /// <summary>
    /// Whether the character at index is escaped: an odd run of escape characters stands right
    /// before it.
    /// </summary>
    public bool IsCharEscaped(string value, string escapeCharacter, int index)
    {
      if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(escapeCharacter) || index <= 0 || index >= value.Length)
        return false;

      char escape = escapeCharacter[0];
      int count = 0;
      for (int i = index - 1; i >= 0 && value[i] == escape; i--)
        count++;
      return count % 2 == 1;
    }
  }
}
