using System.Collections.ObjectModel;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class DroneImageCollectionViewModel
  {
    /// <summary>
    /// Starts with an empty collection and the page's Settings: the source mode, the image folder and
    /// geolocation rows with their browse commands, and the flags the pieces read.
    /// </summary>
    public DroneImageCollectionViewModel()
    {
      _imageCollection = new ObservableCollection<dynamic>();

      Settings = new ObservableDynamicObject();
      Settings.RasterType = string.Empty;
      Settings.IsSourceTypeFolder = true;
      Settings.ShowImageCollectionFolderPath = false;
      Settings.InputImageCollection = string.Empty;
      Settings.ImageCollectionInfoFile = string.Empty;
      Settings.SpatialReferenceWKT = string.Empty;
      Settings.CurrentSR = null;
      Settings.IsCrawling = false;
      Settings.EditedCameraProperties = false;
      Settings.IsCameraModelNotInDatabase = false;
      Settings.InvalidFocalLength = false;
      Settings.DiffCameraInfo = false;
      Settings.DiffCameraInfoMsg = string.Empty;

      dynamic genericFolders = new ObservableDynamicObject();
      genericFolders.Files = new ObservableCollection<string>();
      Settings.GenericFolderInfo = genericFolders;
      _browseGenericFoldersCmd = new RelayCommand(async () => await AddImageCollectionAsync(), () => !Settings.IsCrawling);

      // The folder chosen for the image collection is the collection's input.
      Settings.ImageCollectionPropInfo = OrthoUtils.CreateBrowsablePropertyInfo(string.Empty, new CommandInfo(new RelayCommand(() =>
      {
        string folder = OnBrowseImageCollection();
        if (!string.IsNullOrEmpty(folder))
          Settings.InputImageCollection = Settings.ImageCollectionPropInfo.PropertyValue = folder;
      }), RasterResources.Folder), "_imgCollFolder", false);
      Settings.SpatialRefPropInfo = OrthoUtils.CreateBrowsablePropertyInfo(string.Empty, null, "_srs", false);
      Settings.GeolocationPropInfo = OrthoUtils.CreateBrowsablePropertyInfo(string.Empty,
        new CommandInfo(new RelayCommand(async () => await OnImportGPSFileAsync("IMPORT_GPS_INFO")), OrthoMappingResources.ImportGeolocation), "_geolocation", false);
      Settings.ImageSpatialRefPropInfo = OrthoUtils.CreateBrowsablePropertyInfo(string.Empty,
        new CommandInfo(new RelayCommand(async () => await OnImportGPSFileAsync("EDIT_GPS_REF"), CanEditGPSRef), OrthoMappingResources.EditGPSRef), "_imageSrs", false);

      ResetImageCollectionInfo();
    }
  }
}
