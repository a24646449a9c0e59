using System.IO;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>The host's folders that the network pages read files from.</summary>
  public static class SystemPathUtility
  {
    /// <summary>The install's Resources folder (ArcToolBox and the system files under it).</summary>
    public static string ProSystemResourcesPath => Path.Combine(FrameworkApplication.InstallPath, "Resources");

    /// <summary>The install folder of the host.</summary>
    public static string ElraVoInstallFolder => FrameworkApplication.InstallPath;

    /// <summary>The Network Analyst folder under the install's Resources folder.</summary>
    public static string NAXSystemResourcesPath => Path.Combine(ProSystemResourcesPath, "NetworkAnalyst");

    /// <summary>The path with its environment variables (%NAME%) expanded; a blank path as it is.</summary>
    public static string ExpandEnvironmentVariablesOfPath(string path)
    {
      return string.IsNullOrEmpty(path) ? path : System.Environment.ExpandEnvironmentVariables(path);
    }

    /// <summary>The full path without a trailing separator; empty for a blank or invalid path.</summary>
    public static string NormalizeFilePath(string filePath)
    {
      if (string.IsNullOrWhiteSpace(filePath))
        return string.Empty;
      try
      {
        return Path.TrimEndingDirectorySeparator(Path.GetFullPath(filePath.Trim()));
      }
      catch (System.Exception)
      {
        return string.Empty;
      }
    }
  }
}
