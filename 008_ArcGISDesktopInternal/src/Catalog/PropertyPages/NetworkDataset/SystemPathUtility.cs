using System.IO;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>The host's folders that the network pages read files from.</summary>
  public static class SystemPathUtility
  {
    /// <summary>The install's Resources folder (ArcToolBox and the system files under it).</summary>
    public static string ProSystemResourcesPath => Path.Combine(FrameworkApplication.InstallPath, "Resources");
  }
}
