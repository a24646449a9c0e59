using System;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal static partial class DataSourcesRasterUtils
  {
    /// <summary>
    /// The developer's raster debug switches (for example "ra-est-credits"), a list the machine's
    /// RASTER_DEV_DBG_SETTINGS environment variable gives; null when it is not set.
    /// </summary>
    internal static string GetRasterDevDbgSettings() => Environment.GetEnvironmentVariable("RASTER_DEV_DBG_SETTINGS");
  }
}
