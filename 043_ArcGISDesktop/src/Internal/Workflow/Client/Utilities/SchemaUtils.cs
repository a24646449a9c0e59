using System;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
  /// <summary>
  /// The schema version of a workflow item ("major.minor[.patch]", the item's ItemVersion), and whether an item's
  /// version is older than the one a feature needs (versions compare part by part; a missing part is 0).
  /// </summary>
  internal static class SchemaUtils
  {
    internal static class Constants
    {
      internal static readonly int[] Version25R2 = { 25, 2 };
      internal static readonly int[] Version26R1 = { 26, 1 };
    }

    /// <summary>The parts of the version; null when there is none or a part is no number.</summary>
    internal static int[] ParseItemVersion(string itemVersion)
    {
      if (string.IsNullOrWhiteSpace(itemVersion))
        return null;
      var parts = itemVersion.Trim().Split('.');
      var version = new int[parts.Length];
      for (int i = 0; i < parts.Length; i++)
        if (!int.TryParse(parts[i], out version[i]))
          return null;
      return version;
    }

    /// <summary>True when the current version is older than the required one, or unknown.</summary>
    internal static bool IsSchemaOutOfDate(int[] current, int[] required)
    {
      if (current == null)
        return true;
      for (int i = 0; i < Math.Max(current.Length, required.Length); i++)
      {
        int c = i < current.Length ? current[i] : 0, r = i < required.Length ? required[i] : 0;
        if (c != r)
          return c < r;
      }
      return false;
    }
  }
}
