using System.Resources;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.MotionImagery
{
  /// <summary>
  /// Display names of standalone video property keys (StandaloneVideoConstants): the standalone video
  /// resources hold each name under the key itself.
  /// </summary>
  internal static class StandaloneVideoResourcesHelper
  {
    private static readonly ResourceManager _resources =
      new ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.StandaloneVideoRes", typeof(StandaloneVideoRes).Assembly);

    /// <summary>The display name for the key, or the key if no display name is found.</summary>
    public static string GetDisplayName(string key) => _resources.GetString(key) ?? key;
  }
}
