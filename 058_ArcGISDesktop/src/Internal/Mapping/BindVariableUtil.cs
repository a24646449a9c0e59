using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Text forms of query parameter (bind variable) values: shown in the current culture, text
  /// values quoted SQL-style ('it''s'), a list of values separated by commas.
  /// </summary>
  internal static class BindVariableUtil
  {
    /// <summary>A null value gives an empty text.</summary>
    public static string ToString(object value, BindVariableType dataType)
    {
      if (value == null)
        return string.Empty;
      if (dataType == BindVariableType.Date && value is DateTime date)
        return date.ToString(CultureInfo.CurrentCulture);
      return Convert.ToString(value, CultureInfo.CurrentCulture);
    }

    /// <summary>Doubles each single quote, for a text that is put between single quotes.</summary>
    public static string QuoteEncodeText(string text) => text.Replace("'", "''");

    /// <summary>
    /// Reads a list such as <c>'a', 'it''s'</c> or <c>1, 5</c>. Gives the error text (empty when
    /// every value reads) and the values read; quotes around a text value are optional.
    /// </summary>
    public static Tuple<string, List<object>> ParseValuesText(string text, BindVariableType dataType)
    {
      var values = new List<object>();
      foreach (var item in Split(text ?? string.Empty))
      {
        if (item.Length == 0)
          continue;
        object value = null;
        switch (dataType)
        {
          case BindVariableType.Text:
            value = item.Length > 1 && item[0] == '\'' && item[^1] == '\'' ? item[1..^1].Replace("''", "'") : item;
            break;
          case BindVariableType.Date:
            if (DateTime.TryParse(item, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date)) value = date;
            break;
          case BindVariableType.Double:
            if (double.TryParse(item, NumberStyles.Float, CultureInfo.CurrentCulture, out var number)) value = number;
            break;
          default:
            if (int.TryParse(item, NumberStyles.Integer, CultureInfo.CurrentCulture, out var integer)) value = integer;
            break;
        }
        if (value == null)
          return Tuple.Create($"'{item}' is not a {dataType} value.", (List<object>)null);
        values.Add(value);
      }
      return Tuple.Create(string.Empty, values);
    }

    /// <summary>The bind variable type of a value of the .NET type: dates, then fractional and whole numbers; anything else is text.</summary>
    public static BindVariableType GetBindVariableType(Type type)
    {
      if (type == typeof(DateTime))
        return BindVariableType.Date;
      if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
        return BindVariableType.Double;
      if (type == typeof(int) || type == typeof(short) || type == typeof(long) || type == typeof(byte))
        return BindVariableType.Int;
      return BindVariableType.Text;
    }

    /// <summary>Reads one value of the type from its text (in the current culture); null when it does not read.</summary>
    public static object FromString(string text, BindVariableType dataType)
    {
      if (dataType == BindVariableType.Text)
        return text;
      var values = ParseValuesText(text, dataType).Item2;
      return values != null && values.Count == 1 ? values[0] : null;
    }

    /// <summary>Splits at the commas outside quotes, trimming each piece.</summary>
    private static IEnumerable<string> Split(string text)
    {
      var piece = new StringBuilder();
      bool quoted = false;
      foreach (var c in text)
      {
        if (c == '\'')
          quoted = !quoted;
        if (c == ',' && !quoted)
        {
          yield return piece.ToString().Trim();
          piece.Clear();
        }
        else
          piece.Append(c);
      }
      yield return piece.ToString().Trim();
    }
  }
}
