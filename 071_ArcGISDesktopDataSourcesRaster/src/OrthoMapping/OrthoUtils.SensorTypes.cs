using System;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal static partial class OrthoUtils
  {
    /// <summary>
    /// The multispectral drone sensors (RedEdge, Sequoia, Altum): their images are loaded from a
    /// folder and their processing templates are Multispectral and Thermal.
    /// </summary>
    public static bool IsSpecialUAVSensorType(string rasterType) =>
      string.Equals(rasterType, Constants.c_RasterType_RedEdge, StringComparison.OrdinalIgnoreCase) ||
      string.Equals(rasterType, Constants.c_RasterType_Sequoia, StringComparison.OrdinalIgnoreCase) ||
      string.Equals(rasterType, Constants.c_RasterType_Altum, StringComparison.OrdinalIgnoreCase);

    /// <summary>The generic drone raster type (UAV/UAS), whose camera is read from the images.</summary>
    public static bool IsGenericUAVSensorType(string rasterType) =>
      string.Equals(rasterType, Constants.c_RasterType_UAVUAS, StringComparison.OrdinalIgnoreCase);
  }
}
