using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class DroneImageCollectionViewModel
  {
    /// <summary>
    /// The focal length check whose result the camera's invalid focal length flag stores: true when the camera's
    /// properties give no focal length above zero.
    /// </summary>
    private static bool IsFLenValid(ObservableNativePSWrapper cameraProperties)
    {
      if (cameraProperties == null || !cameraProperties.HasDynamicMember("FocalLength"))
        return true;
      return !(cameraProperties["FocalLength"] is double focalLength && !double.IsNaN(focalLength) && focalLength > 0);
    }
  }
}
