using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class DroneImageCollectionViewModel
  {
    /// <summary>True when the camera's properties give a focal length above zero.</summary>
    private static bool IsFLenValid(ObservableNativePSWrapper cameraProperties)
    {
      if (cameraProperties == null || !cameraProperties.HasDynamicMember("FocalLength"))
        return false;
      return cameraProperties["FocalLength"] is double focalLength && !double.IsNaN(focalLength) && focalLength > 0;
    }
  }
}
