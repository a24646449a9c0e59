using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  /// <summary>
  /// Reads text expressions without evaluating them.
  /// </summary>
  public static class TextExpressionUtils
  {
    // Arcade names a field as $feature.NAME or $feature["NAME"] / $feature['NAME'].
    private static readonly Regex ArcadeField = new Regex(@"\$feature(?:\.(?<name>[A-Za-z_][A-Za-z0-9_]*)|\[\s*(?<q>[""'])(?<name>[^""']+)\k<q>\s*\])", RegexOptions.Compiled);
    // Python names a field as !NAME!, VBScript and JScript as [NAME].
    private static readonly Regex PythonField = new Regex(@"!(?<name>[^!\s]+)!", RegexOptions.Compiled);
    private static readonly Regex BracketField = new Regex(@"\[(?<name>[^\[\]]+)\]", RegexOptions.Compiled);

    /// <summary>
    /// The names of the fields that an expression of the given engine reads, each once in the order they first
    /// appear, joined by the separator; an empty string when the expression names none.
    /// </summary>
    public static string QueryFieldNamesInExpression(string expression, string separator, LabelExpressionEngine expressionEngine)
    {
      if (string.IsNullOrEmpty(expression))
        return string.Empty;
      Regex fieldPattern = expressionEngine switch
      {
        LabelExpressionEngine.Arcade => ArcadeField,
        LabelExpressionEngine.Python => PythonField,
        _ => BracketField
      };
      var names = new List<string>();
      foreach (Match match in fieldPattern.Matches(expression))
      {
        var name = match.Groups["name"].Value;
        if (!names.Contains(name, StringComparer.OrdinalIgnoreCase))
          names.Add(name);
      }
      return string.Join(separator ?? string.Empty, names);
    }

    private static bool Contains(this List<string> list, string value, StringComparer comparer)
      => list.Exists(item => comparer.Equals(item, value));
  }
}
