/*
 * Keeps raster analysis environment settings for a view model in one dynamic observable object,
 * whose entries the constructor creates with starting values before anything reads them. Extent,
 * coordinate system, snap raster and cell size choices sit in private fields, and a typed property
 * exposes the credit confirmation flag from the dynamic settings.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using System.Windows;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;


namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal partial class RasterAnalysisSettingsViewModel : ViewModelBase
  {
    public dynamic Settings { get; protected set; } = new ObservableDynamicObject();

    public RasterAnalysisSettingsViewModel()
    {
      Settings.CoordinateSystemPicker = null;
      Settings.ExtentPicker = null;
      Settings.SnapRasterPicker = null;
      Settings.CellSizePicker = null;
      Settings.ResamplingMethods = null;
      // Text settings start empty rather than null, unlike the pickers above.
      Settings.ResamplingMethod = string.Empty;
      Settings.XMin = 0.0;
      Settings.YMin = 0.0;
      Settings.XMax = 0.0;
      Settings.YMax = 0.0;
      // The extent coordinates start at zero, read-only and hidden.
      Settings.CoordsIsReadOnly = true;
      Settings.ShowExtentCoords = false;
      Settings.RecycleInterval = null;
      Settings.NumberOfRetries = null;
      Settings.ParallelProcessingFactor = string.Empty;
      Settings.ConfirmWhenEstCreditsExceedsLimit = true;
      // A null IsAGOL on the active portal counts as false.
      Settings.IsAGOL = DataSourcesRasterModule.ActivePortal.IsAGOL ?? false;
    }

    private ArcGIS.Core.Geometry.Envelope _extent = null;
    private int _coordSysCode = -1;
    private string _coordSysName = string.Empty;
    private string _extentType = "DEFAULT";
    private string _snapRaster = string.Empty;
    private string _cellSizeType = "MAXOF";

    public bool ConfirmWhenEstCreditsExceedsLimit
    {
      get
      {
        // Comparing with true yields false rather than null when Settings is null, so the property
        // stays a plain bool.
        return Settings?.ConfirmWhenEstCreditsExceedsLimit == true;
      }
    }
  }
}
