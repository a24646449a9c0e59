using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    /// <summary>
    /// The value of one NAME=value pair of a workspace connection string (bare or inside its data
    /// connection XML; pairs end at ';'); an empty string where the string has no such pair.
    /// </summary>
    public static string GetPropertyValueFromConnectionString(string connectionString, string propertyName)
    {
      if (string.IsNullOrEmpty(connectionString) || string.IsNullOrEmpty(propertyName))
        return string.Empty;
      var match = Regex.Match(connectionString, @"(?:^|[;>])\s*" + Regex.Escape(propertyName) + @"\s*=([^;<]*)", RegexOptions.IgnoreCase);
      return match.Success ? match.Groups[1].Value.Trim() : string.Empty;
    }
  }
}
