using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools
{
  /// <summary>
  /// Query strings as name-value pairs that can be changed and joined again.
  /// </summary>
  internal static class HttpUtility
  {
    /// <summary>
    /// The pairs of a query ("?a=1&amp;b=x%20y" gives a = "1", b = "x y"), in their order; a name
    /// without '=' has an empty value, a repeated name keeps its last value.
    /// </summary>
    public static Dictionary<string, string> ParseQueryString(string query)
    {
      var result = new Dictionary<string, string>();
      foreach (string part in (query ?? string.Empty).TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
      {
        int eq = part.IndexOf('=');
        string name = Uri.UnescapeDataString((eq < 0 ? part : part.Substring(0, eq)).Replace('+', ' '));
        string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(part.Substring(eq + 1).Replace('+', ' '));
        result[name] = value;
      }
      return result;
    }
  }
}
