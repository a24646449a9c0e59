using System.Resources;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Raster
{
  /// <summary>
  /// Display names of raster property keys (RasterConstants): the raster layer resources hold each
  /// name under the key itself.
  /// </summary>
  internal static class RasterResourcesHelper
  {
    private static readonly ResourceManager _resources =
      new ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.RasterLayerRes", typeof(RasterLayerRes).Assembly);

    /// <summary>The display name for the key, or the key if no display name is found.</summary>
    public static string GetDisplayName(string key) => _resources.GetString(key) ?? key;
  }
}
