using System;
using System.Collections.Generic;
using System.Text;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// Text helpers of the query builder: SQL string literals and comma separated value lists.
  /// </summary>
  internal static class QueryBuilderUtils
  {
    /// <summary>
    /// The mode a new query builder starts in: the administrator's default query builder mode when
    /// it names one, else the clause (normal) mode.
    /// </summary>
    public static QueryBuilderMode DefaultQueryBuilderMode()
    {
      string mode = null;
      try
      {
        mode = MapAndSceneSettings.DefaultQueryBuilderMode?.GetValue();
      }
      catch (Exception)
      {
      }
      return Enum.TryParse(mode, true, out QueryBuilderMode result) ? result : QueryBuilderMode.Normal;
    }

    /// <summary>
    /// The text as an SQL string literal: in single quotes, with its own single quotes doubled
    /// when escapeQuotes is true. Text already in quotes is returned as it is.
    /// </summary>
    public static string QuotedText(QueryBuilderSqlSyntax syntax, string text, bool escapeQuotes = false)
    {
      text ??= string.Empty;
      if (IsQuoted(text))
        return text;
      if (escapeQuotes)
        text = text.Replace("'", "''");
      return "'" + text + "'";
    }

    /// <summary>
    /// The value of an SQL string literal: the outer single quotes removed and doubled quotes
    /// made single. Text not in quotes is returned as it is.
    /// </summary>
    public static string UnQuotedText(QueryBuilderSqlSyntax syntax, string text)
    {
      if (text == null)
        return string.Empty;
      if (!IsQuoted(text))
        return text;
      return text.Substring(1, text.Length - 2).Replace("''", "'");
    }

    /// <summary>
    /// Splits a comma separated list; commas inside single quoted literals do not split.
    /// </summary>
    public static string[] SplitCSV(string text)
    {
      if (text == null)
        return null;

      var items = new List<string>();
      var item = new StringBuilder();
      bool inQuotes = false;
      foreach (char c in text)
      {
        if (c == '\'')
          inQuotes = !inQuotes;
        if (c == ',' && !inQuotes)
        {
          items.Add(item.ToString());
          item.Clear();
          continue;
        }
        item.Append(c);
      }
      items.Add(item.ToString());
      return items.ToArray();
    }

    private static bool IsQuoted(string text)
    {
      return text.Length >= 2 && text[0] == '\'' && text[text.Length - 1] == '\'';
    }
  }
}
