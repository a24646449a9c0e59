/*
 * Builds the starting state of the aerial image collection view model, which all sits in the
 * dynamic Settings object the view binds to. The constructor stores the workspace type, sets the
 * inputs every workspace shares, and then adds defaults for scanned or digital aerial workspaces.
 * In the digital case it creates the MatchAT, ISAT, Applanix and aerial imagery groups hidden and
 * empty, plus an aux inputs table whose expander has Vexcel import and export commands.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class AerialImageCollectionViewModel : ImageCollectionViewModelBase
  {
    /// <summary>
    /// The constructor always overwrites this initial value, so AerialDigital only holds before the
    /// constructor body runs.
    /// </summary>
    private esriOrthoWksType _wksType = esriOrthoWksType.AerialDigital;
    // Keys are 0 to 1 which represent VexcelAux1 and VexcelAux2
    private readonly Dictionary<int, INativePropertySet>
      _dssCameraPropertiesLookup = new Dictionary<int, INativePropertySet>() {{0, null}, {1, null}};

    /// <summary>
    /// Any workspace type other than AerialScanned or AerialDigital gets only the common settings,
    /// because both type-specific blocks below are skipped.
    /// </summary>
    public AerialImageCollectionViewModel(esriOrthoWksType wksType)
    {
      _wksType = wksType;

      // A Settings object that already exists is kept and filled in, so any values it holds under
      // other names stay in place.
      if (Settings == null)
      {
        Settings = new ObservableDynamicObject();
      }

      // Image descriptor
      Settings.RasterType = string.Empty;

      // Common
      Settings.ShowFrameCameraInputs = true;
      Settings.ShowVexcelAuxInputs = false;
      // For example, an AerialScanned workspace sets this flag to true, and an AerialDigital
      // workspace sets it to false.
      Settings.IsAerialScannedType = _wksType == esriOrthoWksType.AerialScanned;
      Settings.FrameCameraInputsVM = null;

      if (_wksType == esriOrthoWksType.AerialScanned)
      {
        // Scanned workspaces start with footprint building off and a shrink distance of zero.
        Settings.BuildFootprints = false;
        Settings.ShrinkDistance = 0d;
      }

      if (_wksType == esriOrthoWksType.AerialDigital)
      {
        // Match AT & ISAT
        Settings.PrimaryInput = string.Empty;

        Settings.ShowMATInputs = false;
        Settings.IsMatchATPrjV5 = false;
        Settings.MatchATProjectPropInfo = null;
        Settings.MatchATCameraPropInfo = null;

        Settings.MatchATCameraFile = string.Empty;
        // The third argument is passed as null, so this popup is given only a title and a tooltip.
        Settings.MatchATCameraFileInfoPopup = new InfoPopup<string, string, string>(
          OrthoMappingResources.CameraFile,
          OrthoMappingResources.MatchATCameraFileInfoTooltip, null);

        // ISAT
        Settings.ShowISATInputs = false;
        Settings.ISATProjectPropInfo = null;
        Settings.ISATPhotoPropInfo = null;

        Settings.ISATPhotoFile = string.Empty;
        Settings.ISATCameraPropInfo = null;
        Settings.ISATCameraFile = string.Empty;

        // Applanix
        Settings.ShowApplanixInputs = false;
        Settings.ApplanixProjectPropInfo = null;
        Settings.ApplanixInputFolderPropInfo = null;
        Settings.ApplanixInputFolder = string.Empty;
        Settings.ApplanixCameraModels = null;
        Settings.ApplanixCameraModel = 0;
        Settings.EditCameraModelCommand = null;
        Settings.ApplanixCameraProperties = null;

        // Aerial Imagery
        Settings.ShowAerialImageryInputs = false;
        Settings.CanShowAerialImageryProjFileOrFolder = false;
        Settings.AerialImageryProjectPropInfo = null;
        Settings.CanShowAerialImageryDataPath = false;
        Settings.AerialImageryDataPathPropInfo = null;
        Settings.ImageDataPath = string.Empty;
        Settings.CanShowAerialImageryFormatExt = false;
        Settings.ImageExtension = string.Empty;

        Settings.CanShowPixelSizeInput = false;
        Settings.PixelSize = 0d;

        // Aux inputs
        Settings.IsScanned = false;
        Settings.SupportsAdjustedImages = false;
        Settings.ImagesAreAdjusted = false;

        // The aux inputs table is created with a null argument, and the camera count starts at
        // zero.
        Settings.NumCameras = 0;
        Settings.AuxInputs = new RFxTabularData(null);
        // The expander pairs an info popup with two commands, import and export, which share the
        // FolderOpenState16 icon. The "as" cast leaves the icon null if that resource is not an
        // ImageSource.
        Settings.AuxInputsExpanderPropInfo =
          new ExpanderInfoWithOptions<InfoPopup<string, string, string>, CommandInfo, CommandInfo>(
            new InfoPopup<string, string, string>(OrthoMappingResources.AuxInputs,
              OrthoMappingResources.VexcelAuxInputTooltip, null),
            new CommandInfo(ImportVexcelAuxOptionCmd, "", OrthoMappingResources.ImportVexcelCameraInfo,
              System.Windows.Application.Current.Resources["FolderOpenState16"] as System.Windows.Media.ImageSource,
              "_vexcelImportAux", ""),
            new CommandInfo(ExportVexcelAuxOptionCmd, "", OrthoMappingResources.ExportVexcelCameraInfo,
              System.Windows.Application.Current.Resources["FolderOpenState16"] as System.Windows.Media.ImageSource,
              "_vexcelExportAux", ""));
        Settings.VexcelImportFailedMessage = OrthoMappingResources.VexcelImportFailed;
        // The import failure text is set here, but the message starts hidden.
        Settings.VexcelImportFailedMessageVisible = false;
      }
    }
  }
}
