using System.Linq;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools
{
  /// <summary>
  /// Checks of output names through the engine's database support service.
  /// </summary>
  internal static class ValidationTools
  {
    /// <summary>
    /// Whether the table name of the feature class path is valid in its database; the name that
    /// the database would accept comes back in <paramref name="fixedName"/>.
    /// </summary>
    public static bool ValidateFCPath(IDatabaseSupportService service, string path, out string fixedName)
    {
      service.ValidateTableName(path, out fixedName, out int errorCode);
      return errorCode == 0;
    }

    /// <summary>
    /// Each character that a feature class name can't hold (all but letters, digits and
    /// underscores) becomes <paramref name="replacement"/>, e.g. "Coffee shops" gives "Coffee_shops".
    /// </summary>
    public static string ReplaceInvalidCharacters(string name, char replacement)
    {
      return name == null ? null : new string(name.Select(c => char.IsLetterOrDigit(c) || c == '_' ? c : replacement).ToArray());
    }
  }
}
