/*
 * Summarizes per-camera flags from the dynamic camera list into the settings, then passes the
 * camera properties and list to the parent's wizard data. A flag is read only from cameras that
 * carry that member.
 */
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
  {

    private void UpdateCameraProperties()
    {
      string errMsg = string.Empty;
      bool invalidCamModel = false;
      bool invalidFocalLength = false;
      foreach (dynamic camera in _cameras)
      {
        // Flags are OR-ed, so one flagged camera marks the whole set.
        if (camera.HasDynamicMember("IsCameraModelNotInDatabase"))
          invalidCamModel |= camera.IsCameraModelNotInDatabase;
        // Each message gets a trailing ";", e.g. "a;b;"; any gathered text sets DiffCameraInfo.
        if (camera.HasDynamicMember("DiffCameraInfo") && camera.DiffCameraInfo)
          errMsg += camera.DiffCameraInfoMsg + ";";

        if (camera.HasDynamicMember("InvalidFocalLength"))
          invalidFocalLength |= camera.InvalidFocalLength;
      }
      Settings.IsCameraModelNotInDatabase = invalidCamModel;
      Settings.InvalidFocalLength = invalidFocalLength;
      Settings.DiffCameraInfo = errMsg.Length > 0;
      Settings.DiffCameraInfoMsg = errMsg;

      // A parent that isn't an OrthoWksProviderBase yields null, skipping both writes below.
      var wksData = (_parent as OrthoWksProviderBase)?.OWCWizardData;
      ObservableDynamicObject options = wksData?.ImageCollectionLoaderOptions;
      if (options != null)
        options["CameraProperties"] = _cameraProperties;

      if (wksData != null)
        wksData.Cameras = _cameras;
    }
  }
}
