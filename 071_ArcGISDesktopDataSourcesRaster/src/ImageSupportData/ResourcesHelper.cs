using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  class ResourcesHelper
  {
    /// <summary>
    /// Local names take precedence; other keys fall back to RasterResourcesHelper.
    /// </summary>
    static Dictionary<string, string> _dataSourcePropertyNames = new Dictionary<string, string>()
    {
      {"NorthAngle", LocalResources.ImageInformationResources.NorthAngle},
      {"UpAngle", LocalResources.ImageInformationResources.UpAngle}
    };

    /// <summary>
    /// Gets the display name for the specified key.
    /// </summary>
    /// <param name="key"></param>
    /// <returns>The display name for the key or the key if no display name is found.</returns>
    public static string GetDisplayName(string key)
    {
      string displayName = key;
      // TryGetValue overwrites the initial key, so the result comes from the table or from the
      // fallback.
      if (!_dataSourcePropertyNames.TryGetValue(key, out displayName))
      {
        displayName = Desktop.Internal.Mapping.Raster.RasterResourcesHelper.GetDisplayName(key);
      }

      return displayName;
    }
  }
}
