using System;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools
{
  /// <summary>
  /// Reads enum values from their string form.
  /// </summary>
  internal static class EnumTools
  {
    /// <summary>
    /// False (and the default value) when the text names no member of the enum.
    /// </summary>
    public static bool TryParseValue<T>(string value, out T result) where T : struct, Enum
    {
      return Enum.TryParse(value, out result);
    }
  }
}
