using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class DroneImageCollectionViewModel
  {
    // The collection's state kept for each source mode (image files, folders), as DesignReferenceLoad reads it.
    private readonly Dictionary<string, object> fileModeSettings = new Dictionary<string, object>();
    private readonly Dictionary<string, object> folderModeSettings = new Dictionary<string, object>();

    /// <summary>Set when the workspace coordinate system is to warn that defined transformations may no longer fit.</summary>
    private bool _srChanged;

    /// <summary>
    /// On a change of the source mode: keeps the collection's state under the mode left and
    /// restores the state kept under the mode chosen (an empty one clears the collection).
    /// </summary>
    private void UpdateModeSettings()
    {
      bool isFolder = Settings.IsSourceTypeFolder;
      DesignReferenceSave(isFolder ? fileModeSettings : folderModeSettings);
      DesignReferenceLoad(isFolder ? folderModeSettings : fileModeSettings);
    }

    /// <summary>Keeps the collection's state under the keys DesignReferenceLoad reads.</summary>
    private void DesignReferenceSave(Dictionary<string, object> modeSetting)
    {
      modeSetting.Clear();
      modeSetting["_cameras"] = _cameras.ToList();
      lock (_imageCollectionSyncLock)
      {
        modeSetting["_imageCollection"] = _imageCollection.ToList();
      }
      modeSetting["Status"] = Settings.Status;
      modeSetting["SpatialReferenceWKT"] = Settings.SpatialReferenceWKT;
      modeSetting["InputImageCollection"] = Settings.InputImageCollection;
      modeSetting["GPSImported"] = Settings.GPSImported;
      modeSetting["GPSFromEXIF"] = Settings.GPSFromEXIF;
      modeSetting["EditedCameraProperties"] = Settings.EditedCameraProperties;
      modeSetting["SRSValue"] = Settings.SpatialRefPropInfo.PropertyValue;
      modeSetting["GeoValue"] = Settings.GeolocationPropInfo.PropertyValue;
      modeSetting["ImageSRSValue"] = Settings.ImageSpatialRefPropInfo.PropertyValue;
      modeSetting["InvalidFocalLength"] = Settings.InvalidFocalLength;
      modeSetting["IsCameraModelNotInDatabase"] = Settings.IsCameraModelNotInDatabase;
      modeSetting["DiffCameraInfo"] = Settings.DiffCameraInfo;
      modeSetting["_hasImages"] = _hasImages;
      modeSetting["_nEXIFMissingGPSRefImages"] = _nEXIFMissingGPSRefImages;
      modeSetting["_cameraProperties"] = _cameraProperties;
      modeSetting["_orientationParameters"] = _orientationParameters;
      modeSetting["_altRefParameters"] = _altRefParameters;
    }
  }
}
