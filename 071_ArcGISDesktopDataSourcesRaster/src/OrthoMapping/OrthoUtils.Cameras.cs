using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal static partial class OrthoUtils
  {
    /// <summary>The file patterns of a drone image collection's images (JPEG and TIFF).</summary>
    public static string[] GetImageCollectionSearchPatterns() => new[] { "*.jpg", "*.jpeg", "*.tif", "*.tiff" };

    /// <summary>
    /// A camera's properties as a new camera starts from them: no make, model or ID, no size, focal
    /// length or pixel size, a frame (not rolling) shutter and no lens distortion. Null when no property
    /// set could be made.
    /// </summary>
    public static async Task<INativePropertySet> CreateDefaultCameraPropertiesSetAsync()
    {
      var ps = await DataSourcesRasterModule.CreatePropertySetAsync();
      if (ps == null)
        return null;
      void Set(string key, object value)
      {
        if (ps.ContainsKey(key)) ps.SetValue(key, value); else ps.AddKeyValue(key, value);
      }
      Set(Constants.c_RasterType_UAVUAS_CameraID, string.Empty);
      Set(Constants.c_RasterType_UAVUAS_CameraMake, string.Empty);
      Set(Constants.c_RasterType_UAVUAS_CameraModel, string.Empty);
      Set(Constants.c_RasterType_UAVUAS_Columns, 0);
      Set(Constants.c_RasterType_UAVUAS_Rows, 0);
      Set(Constants.c_RasterType_UAVUAS_FocalLength, 0.0);
      Set(Constants.c_RasterType_UAVUAS_Pixelsize, 0.0);
      Set(Constants.c_RasterType_UAVUAS_RollingShutter, false);
      foreach (var key in new[] { Constants.c_RasterType_UAVUAS_X0, Constants.c_RasterType_UAVUAS_Y0, Constants.c_RasterType_UAVUAS_K0,
        Constants.c_RasterType_UAVUAS_K1, Constants.c_RasterType_UAVUAS_K2, Constants.c_RasterType_UAVUAS_K3,
        Constants.c_RasterType_UAVUAS_P1, Constants.c_RasterType_UAVUAS_P2, Constants.c_RasterType_UAVUAS_P3 })
        Set(key, 0.0);
      return ps;
    }
  }
}
