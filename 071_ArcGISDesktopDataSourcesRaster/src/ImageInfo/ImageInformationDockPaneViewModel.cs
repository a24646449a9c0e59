/*
 * Backs a dockable pane that shows information about the raster layer selected in the table of
 * contents: dataset properties, sensor and georeferencing details for each subraster, spatial
 * reference fields, and per-pixel coordinates and band values at the cursor or at a locked point.
 * RefreshAsync gathers layer-level data on initialization, when the pane is shown and when the
 * selection changes to exactly one layer. Map view "CoordinateReadout" changes are throttled into
 * UpdateInformationAsync, which queries pixel information and then updates the location rows and
 * the spectral values. A sketched point locks the readout, and cursor updates are then ignored
 * until live mode is re-enabled.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.ImageSupportData;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Raster;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  /// <summary>
  /// Meets IImageSupportDataViewModel by holding an ImageSupportDataViewModel and exposing it, its
  /// loaded state and its Search to the pane.
  /// </summary>
  internal class ImageInformationDockPaneViewModel : DockPane, IImageSupportDataViewModel
  {
    #region Fields

    /// <summary>
    /// Id that Show uses to find the pane in the dock pane manager.
    /// </summary>
    private const string _dockPaneID = "esri_datasourcesraster_imageInformationDockPane";
    private ImageSupportDataViewModel _imageSupportDataViewModel;
    /// <summary>
    /// Shared location rows, each an ExpandoObject with Name, DisplayName, Value, IsVisible and
    /// IsReadOnly. LocationInformation wraps these same objects, which are updated in place and
    /// found elsewhere by their Name label.
    /// </summary>
    private List<dynamic> _locationPropertyPairs;
    private List<object> _rasterPropertyPairs;
    private List<GeoFormat> _favoriteGeoFormats;
    private List<GeoFormat> _geoFormats;

    /// <summary>
    /// Interval handed to _updateThrottle in OnPropertyChanged, so bursts of cursor readout changes
    /// do not each start a pixel query.
    /// </summary>
    private int _locationUpdateIntervalInMilliseconds = 50;
    private DateTime _lastLocationUpdate;
    private DebounceDispatcher _updateThrottle = new DebounceDispatcher();

    private RelayCommand _clearCommand;
    private RelayCommand _copyCoordinateCommand;
    private RelayCommand _updateLocationsCommand;
    private RelayCommand _switchSubRasterCommand;
    private RelayCommand _showConfigurationViewCommand;
    private RelayCommand _showGeodataXformCommand;
    private RelayCommand _showLocationDetailsViewCommand;
    private RelayCommand _showMainViewCommand;
    private RelayCommand _showImageSupportDataPaneCommand;
    /// <summary>
    /// Id of the overlay graphic for the locked point. At most one is kept, because a new sketch
    /// removes the previous graphic first.
    /// </summary>
    private int? _graphicId;
    /// <summary>
    /// Locked means the readout is pinned to a sketched point and cursor-driven updates are
    /// skipped.
    /// </summary>
    private LockedStatus _paneStatus;
    private SketchToolset _sketchToolset;
    /// <summary>
    /// Toolbar items built in InitializeSketchTools. Index 0 must stay the live-mode toggle,
    /// because EnableLiveMode casts that entry.
    /// </summary>
    private List<object> _lockedPointTools;
    private bool _dataSourceIsLoaded;
    private bool _showDecimalDegrees;
    private string _mapName = "";
    private string _layerName = "";
    private ObservableCollection<string> _subRasterNames;
    private string _selectedRaster;
    private List<GeoreferencingDisplayInfo> _rasterGeoreferencingDisplayInfos;
    private string _spectralBandValuesJson = "";
    private string _spectralBandsJson = "";
    private SpectralBands _spectralBands;
    private bool _isCursorOverImage;
    private int _spectralMaxValue;
    private string _projection = "";
    private string _horizontalDatum = "";
    private string _verticalDatum = "";
    private string _coordinateSystem = "";
    private ImageInformation _imageInformation;
    private ImagePixelInformation _imagePixelInformation;
    private ObservableCollection<SpectralBandValue> _spectralBandValues;
    private CIMRasterRGBColorizer _colorizer;
    private PixelColor _rawPixelColor;
    private ReadOnlyCollection<object> _locationInformation;
    private ReadOnlyCollection<object> _geometricFunctionDisplayArguments;
    private CollectionViewSource _locationInformationView;
    private ReadOnlyCollection<object> _rasterProperties;
    private ObservableCollection<CheckboxFieldViewModel> _geoDisplayFormats;
    private CheckBoxGridViewModel _geoFormatSettingsVM;
    private ViewMode _viewMode;

    /// <summary>
    /// These labels are also the Name of each geo-format location row, so every lookup by format
    /// goes through this dictionary. They must be distinct for the reverse lookup in
    /// UpdateLocations to work.
    /// </summary>
    private readonly Dictionary<GeoFormat, string> GeoFormatDisplayLabels = new Dictionary<GeoFormat, string>()
    {
          { GeoFormat.LatLonDeg, ImageInformationResources.Decimal },
          { GeoFormat.LatLonDMS, ImageInformationResources.DMS },
          { GeoFormat.UTM, ImageInformationResources.UTM },
          { GeoFormat.MGRS, ImageInformationResources.MGRS }
      };

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Builds the fixed property field lists, the geo format lists, the configuration checkbox
    /// model and the placeholder location rows, then wires the commands. No map or layer data is
    /// read here.
    /// </summary>
    protected ImageInformationDockPaneViewModel()
    {
      _imageSupportDataViewModel = new ImageSupportDataViewModel(null);
      _lastLocationUpdate = DateTime.Now;

      // For fields whose Source is "RasterMetadata", RefreshAsync reads the value from the nested
      // property set stored under that key in the quick-view properties.
      this.RasterPropertyFields = new RefreshableCollection<RasterPropertyField>();
      this.RasterPropertyFields.Add(new RasterPropertyField { Name = "SensorName", Source = "RasterMetadata" });
      this.RasterPropertyFields.Add(new RasterPropertyField { Name = "AcquisitionDate", Source = "RasterMetadata" });
      this.RasterPropertyFields.Add(new RasterPropertyField { Name = "SensorAzimuth", Source = "RasterMetadata" });
      this.RasterPropertyFields.Add(new RasterPropertyField { Name = "SunAzimuth", Source = "RasterMetadata" });

      // Sensor fields are looked up by Name in each geometric transform's SensorProperties
      // dictionary. Every entry uses Source "SensorProperties", which
      // PopulateLocationDetailsDisplayProperties requires before it reads a field.
      this.SensorPropertyFields = new RefreshableCollection<RasterPropertyField>();
      this.SensorPropertyFields.Add(new RasterPropertyField { Name = "sensor_mode", Source = "SensorProperties" });
      this.SensorPropertyFields.Add(new RasterPropertyField { Name = "Mode", Source = "SensorProperties" });
      this.SensorPropertyFields.Add(new RasterPropertyField { Name = "sensor_type", Source = "SensorProperties" });
      this.SensorPropertyFields.Add(new RasterPropertyField { Name = "Type", Source = "SensorProperties" });
      this.SensorPropertyFields.Add(new RasterPropertyField { Name = "image_domain", Source = "SensorProperties" });
      this.SensorPropertyFields.Add(new RasterPropertyField { Name = "height_domain", Source = "SensorProperties" });
      this.SensorPropertyFields.Add(new RasterPropertyField { Name = "Class", Source = "SensorProperties" });
      this.SensorPropertyFields.Add(new RasterPropertyField { Name = "SpatialReference", Source = "SensorProperties" });

      _favoriteGeoFormats = new List<GeoFormat>();
      _favoriteGeoFormats.Add(GeoFormat.LatLonDeg);

      _geoFormats = new List<GeoFormat>();
      _geoFormats.Add(GeoFormat.LatLonDeg);
      _geoFormats.Add(GeoFormat.LatLonDMS);
      _geoFormats.Add(GeoFormat.UTM);
      _geoFormats.Add(GeoFormat.MGRS);

      // Only the Decimal label starts selected, so at first the location view's filter shows
      // decimal coordinates besides the image position and sample distance rows.
      this.GeoFormatSettingsVM = new CheckBoxGridViewModel();
      this.GeoFormatSettingsVM.ValueField = ImageInformationResources.Format;
      this.GeoFormatSettingsVM.Items = new List<string> { ImageInformationResources.Decimal, ImageInformationResources.DMS, ImageInformationResources.UTM, ImageInformationResources.MGRS };
      this.GeoFormatSettingsVM.SelectedItems = new List<string> { ImageInformationResources.Decimal};

      // Every row starts as "-" until pixel information arrives. The order is image position, then
      // sample distance, then one row for each entry of _geoFormats.
      _locationPropertyPairs = new List<dynamic>();
      _locationPropertyPairs.Add(CreateDynamicNameValuePair(ImageInformationResources.ImageXY, "-"));
      _locationPropertyPairs.Add(CreateDynamicNameValuePair(ImageInformationResources.GSDXY, "-"));
      foreach (GeoFormat format in _geoFormats)
      {
        _locationPropertyPairs.Add(CreateDynamicNameValuePair(GeoFormatDisplayLabels[format], "-"));
      }

      this.LocationInformation = new ReadOnlyCollection<object>(_locationPropertyPairs);
      this.GeometricFunctionDisplayArguments = null;

      // A second argument of () => true keeps a command always enabled.
      _clearCommand = new RelayCommand(() => ClearLockedState(), () => true, true);
      _copyCoordinateCommand = new RelayCommand(obj => CopyCoordinate(obj), () => true, true);
      _updateLocationsCommand = new RelayCommand(obj => UpdateLocations(obj), () => true, true);
      // Enabled only when the parameter is a non-empty string, which is the transform XML of a
      // georeferencing entry.
      _showGeodataXformCommand = new RelayCommand(obj => RFxEditorUtils.ShowGeodataXformXML(obj as string), (obj) => !string.IsNullOrEmpty(obj as string), true);
      _showConfigurationViewCommand = new RelayCommand(() => this.ShowConfigurationView(), () => true, true);
      _showLocationDetailsViewCommand = new RelayCommand(() => this.ShowLocationDetailsView(), () => true, true);
      _showMainViewCommand = new RelayCommand(() => this.ShowMainView(), () => true, true);
      _showImageSupportDataPaneCommand = new RelayCommand(() => ShowImageSupportDataPane(), CanShowImageSupportDataPane, true);
      _switchSubRasterCommand = new RelayCommand(obj => rasterDropdown_SelectionChanged(obj), () => true, true);
    }


    #endregion Constructor

    #region Overrides

    /// <summary>
    /// Sketch tools are created before RefreshAsync runs. RefreshAsync initializes them again once
    /// it finds a data connection for the selected layer.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      this.InitializeSketchTools();
      this.ShowNotification(MessageType.Tip, ImageInformationResources.TrackCursorModeTip);
      await RefreshAsync();
    }

    #endregion Overrides

    #region Public methods

    public RelayCommand ClearCommand
    {
      get { return _clearCommand; }
    }

    /// <summary>
    /// Unlocks the readout and removes the locked point's overlay graphic when an id is recorded.
    /// </summary>
    private void ClearLockedState()
    {
      this.PaneStatus = LockedStatus.Unlocked;
      if (_graphicId.HasValue)
      {
        _sketchToolset.RemoveOverlayGraphic(_graphicId.Value);
      }
    }

    public RelayCommand CopyCoordinateCommand
    {
      get { return _copyCoordinateCommand; }
    }

    /// <summary>
    /// Non-string parameters are ignored. The clipboard is cleared before the text is set.
    /// </summary>
    private void CopyCoordinate(object coordinate)
    {
      if (coordinate is string)
      {
        Clipboard.Clear();
        Clipboard.SetText(coordinate.ToString());
      }
    }

    public RelayCommand UpdateLocationsCommand
    {
      get { return _updateLocationsCommand; }
    }

    /// <summary>
    /// Toggles IsVisible on the row whose display label is passed. The label is mapped back to its
    /// format through GeoFormatDisplayLabels, and the row with that label as Name is then flipped.
    /// A new wrapper is always assigned to LocationInformation, so bindings receive a new reference
    /// even when no row changed.
    /// </summary>
    public void UpdateLocations(object geoFormatDisplayLabel)
    {
      if(geoFormatDisplayLabel is string)
      {
        GeoFormat format = GeoFormatDisplayLabels.FirstOrDefault(x => x.Value == geoFormatDisplayLabel as string).Key;
        dynamic pair = _locationPropertyPairs.Find(x => x.Name == GeoFormatDisplayLabels[format]);
        if(pair != null)
        {
          pair.IsVisible = !pair.IsVisible;
        }
      }
      
      this.LocationInformation = new ReadOnlyCollection<object>(_locationPropertyPairs);
    }

    public RelayCommand SwitchSubRasterCommand => _switchSubRasterCommand;

    /// <summary>
    /// Handles a dropdown choice by subraster name. A null choice or a name with no matching
    /// subraster leaves the display unchanged.
    /// </summary>
    private void rasterDropdown_SelectionChanged(object selectedItem)
    {
      if (selectedItem != null)
      {
        SubRaster subRaster = this.ImageInformation.SubRasters.Find(sr => sr.Name == selectedItem as string);
        if (subRaster != null)
        {
          PopulateLocationDetailsDisplayProperties(subRaster);
          // PopulateLocationDetailsDisplayProperties replaced the backing field directly, so the
          // setter is given a copy, a reference different from the one the field already holds.
          this.RasterGeoreferencingDisplayInfos = new List<GeoreferencingDisplayInfo>(_rasterGeoreferencingDisplayInfos);
        }
      }
    }

    public RelayCommand ShowConfigurationViewCommand
    {
      get { return _showConfigurationViewCommand; }
    }

    public void ShowConfigurationView()
    {
      this.ViewMode = ViewMode.Configuration;
    }

    public RelayCommand ShowGeodataTransformCommand
    {
      get { return _showGeodataXformCommand; }
    }

    public RelayCommand ShowLocationDetailsViewCommand
    {
      get { return _showLocationDetailsViewCommand; }
    }

    public void ShowLocationDetailsView()
    {
      this.ViewMode = ViewMode.LocationDetails;
    }

    public RelayCommand ShowMainViewCommand
    {
      get { return _showMainViewCommand; }
    }

    /// <summary>
    /// Refreshing the view runs LocationInformationView_Filter again, so format choices made in the
    /// configuration view take effect.
    /// </summary>
    public void ShowMainView()
    {
      this.ViewMode = ViewMode.Main;
      this.LocationInformationView?.Refresh();
    }

    public RelayCommand ShowImageSupportDataPaneCommand
    {
      get { return _showImageSupportDataPaneCommand; }
    }

    /// <summary>
    /// Enabled only while the flag tested here on DataSourcesRasterUtils is false.
    /// </summary>
    private bool CanShowImageSupportDataPane()
    {
      return !DataSourcesRasterUtils.IsRunningAsDrone2Map;
    }

    public void ShowImageSupportDataPane()
    {
      ImageSupportDataDockPaneViewModel.Show();
    }

    #endregion Public methods

    #region Property Binding

    /// <summary>
    /// The getter is private, so outside code reads the state through InfoIsLocked.
    /// </summary>
    public LockedStatus PaneStatus
    {
      private get { return _paneStatus; }
      set { SetProperty(ref _paneStatus, value, () => PaneStatus); }
    }

    public bool InfoIsLocked()
    {
      return (this.PaneStatus == LockedStatus.Locked);
    }

    /// <summary>
    /// Wraps the list built by InitializeSketchTools, which runs from InitializeAsync. A new
    /// wrapper is returned on every get.
    /// </summary>
    public ReadOnlyCollection<object> LockedPointTools
    {
      get { return new ReadOnlyCollection<object>(_lockedPointTools); }
    }

    /// <summary>
    /// Resets the readout to unlocked and rebuilds the point sketch tool and its toolbar items. An
    /// existing toolset is uninitialized and reused; otherwise a new one is created. Each finished
    /// sketch goes to ProcessFinishedSketchAsync. The toolbar order is live toggle, sketch tools,
    /// separator, zoom to point, separator, delete point. The zoom and delete commands are enabled
    /// only while the readout is locked.
    /// </summary>
    private void InitializeSketchTools()
    {
      this.PaneStatus = LockedStatus.Unlocked;
      if (_sketchToolset == null)
      {
        _sketchToolset = new SketchToolset();
      }
      else
      {
        _sketchToolset.Uninitialize();
      }
      // The id prefix includes the current time to the second, so each initialization registers
      // its tools under new ids. The map URI comes from the active map view and is null when no
      // view is active.
      _sketchToolset.Initialize("imageInformationPaneTools_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_", DataSourcesRasterModule.MappingInternal.ActiveMapView?.MapURI,
                                new SketchToolInfo[] { new SketchToolInfo("point", SketchToolType.Point) },
                                sketchInfo => ProcessFinishedSketchAsync(sketchInfo));

      _sketchToolset.Activate();

      _lockedPointTools = new List<object>();
      _lockedPointTools.Add(new ToggleCommandInfo(new RelayCommand(async () => await this.EnableLiveMode(), () => IsLiveModeEnabled()),
                                                  null, ImageInformationResources.TrackCursor,
                                                  ImageInformationResources.TrackCursorModeTip,
                                                  Application.Current.Resources["EditingSelectVertex16"] as System.Windows.Media.ImageSource,
                                                  null, "", "imageInformationPaneTools_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_Live")
      {
        IsChecked = true
      });

      foreach (var tool in _sketchToolset.SketchTools)
      {
        _lockedPointTools.Add(tool);
      }

      _lockedPointTools.Add(new CommandSeparator());
      // With no graphic recorded, GetValueOrDefault passes 0 as the id. The command is disabled
      // unless the readout is locked.
      _lockedPointTools.Add(new CommandInfo(new RelayCommand(async () => await this._sketchToolset?.NavigateToAsync(_graphicId.GetValueOrDefault(), true), InfoIsLocked),
                                            null, ImageInformationResources.ZoomTo, ImageInformationResources.ZoomToPointTooltip,
                                            Application.Current.Resources["ZoomGeneric16"] as System.Windows.Media.ImageSource,
                                            null, "", "imageInformationPaneTools_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_ZoomTo"));
      _lockedPointTools.Add(new CommandSeparator());
      _lockedPointTools.Add(new CommandInfo(new RelayCommand(() => ClearLockedState(), InfoIsLocked),
                                            null, ImageInformationResources.Delete, ImageInformationResources.DeletePointTooltip,
                                            Application.Current.Resources["GenericDeleteRed16"] as System.Windows.Media.ImageSource,
                                            null, "", "imageInformationPaneTools_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_Clear"));

      // The getter builds a new wrapper, so raising the change makes the view read the rebuilt
      // list.
      this.NotifyPropertyChanged("LockedPointTools");
    }

    /// <summary>
    /// Replaces any previous point graphic with the finished sketch, records its id and locks the
    /// readout to that geometry. A sketch without geometry does nothing, and any exception drops
    /// the update silently.
    /// </summary>
    private async Task ProcessFinishedSketchAsync(SketchInfo sketchInfo)
    {
      if ((sketchInfo == null) || (sketchInfo.FinishedSketch == null)) { return; }

      try
      {
        if (_graphicId.HasValue)
        {
          _sketchToolset.RemoveOverlayGraphic(_graphicId.Value);
        }

        int pointId = await _sketchToolset.AddOverlayGraphicAsync(sketchInfo.FinishedSketch, sketchInfo.SketchSymbol);
        _graphicId = pointId;

        this.LockPoint(sketchInfo.FinishedSketch);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// The toggle command is enabled only while a most recently selected raster layer exists.
    /// </summary>
    private bool IsLiveModeEnabled()
    {
      return (DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer != null);
    }

    /// <summary>
    /// Returns to cursor tracking: it unlocks the readout, removes the point graphic, deactivates
    /// the sketch tool and checks the toggle at index 0 again.
    /// </summary>
    private async Task EnableLiveMode()
    {
      this.ClearLockedState();
      // Returns early when the toolbar list is empty, since the toggle is expected at index 0.
      if (_lockedPointTools.Count < 1) { return; }

      await _sketchToolset.DeactivateToolAsync();
      (_lockedPointTools[0] as ToggleCommandInfo).IsChecked = true;
    }

    /// <summary>
    /// The update is started without being awaited, and the pane is marked locked at once. Because
    /// a geometry is passed, the update sets forceUpdate, so the lock does not block it.
    /// </summary>
    private void LockPoint(Geometry geometry)
    {
      this.UpdateInformationAsync(geometry);
      this.PaneStatus = LockedStatus.Locked;
    }

    /// <summary>
    /// Every pair is read-only, and its DisplayName equals its Name. Callers find rows by Name with
    /// Find, which returns only the first row with a given key.
    /// </summary>
    internal static dynamic CreateDynamicNameValuePair(string key, object value, bool isVisible = true)
    {
      dynamic pair = new ExpandoObject();
      pair.Name = key;
      pair.DisplayName = key;
      pair.Value = value;
      pair.IsVisible = isVisible;
      pair.IsReadOnly = true;

      return pair;
    }

    /// <summary>
    /// Rebuilds _rasterGeoreferencingDisplayInfos with one entry for each geometric transform of
    /// the subraster, and rebuilds GeometricFunctionDisplayArguments from its function arguments.
    /// The subraster passed in is modified: it gains an empty list and a placeholder transform when
    /// it has none.
    /// </summary>
    private void PopulateLocationDetailsDisplayProperties(SubRaster subRaster)
    {
      _rasterGeoreferencingDisplayInfos = new List<GeoreferencingDisplayInfo>();

      // An empty list gets one placeholder transform so that one display entry is always produced.
      // A null GeometricInfo is first replaced with an empty list.
      if (subRaster.GeometricInfo == null)
      {
        subRaster.GeometricInfo = new List<GeometricTransform>();
      }
      if ((subRaster.GeometricInfo == null) || (subRaster.GeometricInfo.Count == 0))
      {
        subRaster.GeometricInfo.Add(new GeometricTransform { XformXML = "", SensorProperties = new Dictionary<string, object>() });
      }

      foreach (GeometricTransform t in subRaster.GeometricInfo)
      {
        // LocationProperties is filled in after the sensor rows are gathered, as a wrapper over
        // the same list.
        GeoreferencingDisplayInfo displayInfo = new GeoreferencingDisplayInfo
        {
          SensorDetailProperties = new List<object>(),
          LocationProperties = null,
          XformXML = t.XformXML
        };

        if(t.SensorProperties!=null)
        {
          // For each sensor field present in the transform, the value is turned into text and
          // added only when it is not empty and not one of the unknown markers.
          foreach (RasterPropertyField field in this.SensorPropertyFields)
          {
            if (field.Source == "SensorProperties")
            {
              string fieldName = field.Name;
              object val = "";
              if (t.SensorProperties.ContainsKey(fieldName))
              {
                t.SensorProperties.TryGetValue(fieldName, out val);
              }

              // A missing key, or a key present with a null value, leaves "" here.
              string val_str = val?.ToString() ?? "";

              Type val_type = val?.GetType();
              // A JSON object is shown as an extent: xmin 1, ymin 2, xmax 3 and ymax 4 give "[ 1,
              // 2 ] - [ 3, 4 ]". All four keys must be present.
              if (val is Newtonsoft.Json.Linq.JObject)
              {
                Newtonsoft.Json.Linq.JObject obj = Newtonsoft.Json.Linq.JObject.FromObject(val);
                string valXmin = obj["xmin"].ToString();
                string valYmin = obj["ymin"].ToString();
                string valXMax = obj["xmax"].ToString();
                string valYMax = obj["ymax"].ToString();
                val_str = "[ " + valXmin + ", " + valYmin + " ] - [ " + valXMax + ", " + valYMax + " ]";
              }
              else if (val is Newtonsoft.Json.Linq.JArray)
              {
                // A JSON array is shown by its first two elements in metres: [0.5, 0.7] gives "[
                // 0.5m, 0.7m ]".
                Newtonsoft.Json.Linq.JArray arr = Newtonsoft.Json.Linq.JArray.FromObject(val);
                val_str = "[ " + arr[0].ToString() + "m, " + arr[1].ToString() + "m ]";
              }

              if ((val_str != "") &&
                 (val_str != "UNKNOWN") &&
                 (val_str != "UNKNOWN_STRING"))
              {
                // Row labels come from ResourcesHelper.GetDisplayName for the field name.
                displayInfo.SensorDetailProperties.Add(
                  CreateDynamicNameValuePair(ResourcesHelper.GetDisplayName(fieldName), val_str));
              }
            }          
          }
        }

        displayInfo.LocationProperties = new ReadOnlyCollection<object>(displayInfo.SensorDetailProperties);

        // A "sensor_model" key that holds null and a missing key both show NoSensorModelTerm.
        displayInfo.SensorModel = (t.SensorProperties != null) && t.SensorProperties.ContainsKey("sensor_model") ?
          t.SensorProperties["sensor_model"]?.ToString() ?? ImageInformationResources.NoSensorModelTerm :
          ImageInformationResources.NoSensorModelTerm;
        _rasterGeoreferencingDisplayInfos.Add(displayInfo);
      }

      // Cleared first, so a subraster without function arguments shows none instead of the
      // previous subraster's arguments.
      this.GeometricFunctionDisplayArguments = null;
      if (subRaster.GeometricFunctionArguments != null)
      {
        List<object> functionArgsProperties = new List<object>();
        foreach (KeyValuePair<string, object> entry in subRaster.GeometricFunctionArguments)
        {
          string propertyName = entry.Key;
          string propertyValue = entry.Value?.ToString();

          // "-9999" is shown as "Undefined". Entries whose value is null are skipped.
          if (propertyValue == "-9999")
          {
            propertyValue = "Undefined";
          }

          if (propertyValue != null)
          {
            functionArgsProperties.Add(CreateDynamicNameValuePair(propertyName, propertyValue));
          }
        }

        this.GeometricFunctionDisplayArguments = new ReadOnlyCollection<object>(functionArgsProperties);
      }
    }

    /// <summary>
    /// Puts every display field back to its placeholder: location rows and raster properties become
    /// "-", names and spatial reference text are cleared, pixel and band data are dropped, and an
    /// empty ImageInformation is set. The method is async void, so callers continue before the
    /// final EnableLiveMode completes.
    /// </summary>
    private async void ResetInfo()
    {
      // LocationInformation
      foreach (dynamic pair in LocationInformation)
      {
        // These row objects are shared with _locationPropertyPairs, so this resets the same values
        // that UpdateLocationInformationAsync later fills in.
        pair.Value = "-";
      }

      _rasterPropertyPairs = new List<object>();
      foreach (RasterPropertyField field in this.RasterPropertyFields)
      {
        string fieldName = field.Name;
        string val = "-";

        _rasterPropertyPairs.Add(CreateDynamicNameValuePair(ResourcesHelper.GetDisplayName(fieldName), val));
      }

      this.RasterProperties = new ReadOnlyCollection<object>(_rasterPropertyPairs);
      this.SubRasterNames = new ObservableCollection<string>();
      _rasterGeoreferencingDisplayInfos = new List<GeoreferencingDisplayInfo>();
      this.GeometricFunctionDisplayArguments = null;
      this.MapName = "-";
      this.LayerName = "-";
      this.RawPixelColor = null;
      this.SpectralBands = null;
      this.ImageInformation = new ImageInformation();
      this.Projection = "";
      this.HorizontalDatum = "";
      this.VerticalDatum = "";
      this.CoordinateSystem = "";

      // Re-enable live mode after reset
      await this.EnableLiveMode();
    }

    /// <summary>
    /// Loads layer-level information for the first selected layer of the active map view.
    /// DataSourceIsLoaded is set false at the start and true only at the end, so every early return
    /// leaves the pane marked not loaded. The steps run in this order because later ones read
    /// earlier results: the support data is initialized before its ABPP lookup and search, and the
    /// spatial reference fields are set before the pedigree text uses them.
    /// </summary>
    protected async Task RefreshAsync()
    {
      DataSourceIsLoaded = false;
      if (AreNoLayersSelected())
      {
        ResetInfo();
        return;
      }

      // This handler is detached before it is attached again, so repeated refreshes leave it
      // subscribed once on the same view.
      DataSourcesRasterModule.MappingInternal.ActiveMapView.PropertyChanged -= OnPropertyChanged;
      DataSourcesRasterModule.MappingInternal.ActiveMapView.PropertyChanged += OnPropertyChanged;
      MapView mapView = MapView.Active;
      if (mapView == null) { return; }

      List<Layer> layers = new List<Layer>(mapView.GetSelectedLayers());
      // Only the first selected layer is used. SelectedLayersChanged refreshes only when exactly
      // one layer is selected.
      Layer selectedLayer = layers[0];
      this.MapName = mapView.Map.Name;
      this.LayerName = selectedLayer.Name;

      string dataConnectionXml = await DataConnectionHelper.GetSerializedXml(selectedLayer);

      if (dataConnectionXml == null || dataConnectionXml.Length == 0)
      {
        return;
      }

      await _imageSupportDataViewModel.InitializeImageSupportDataAsync(dataConnectionXml);

      // Rebuilds the sketch tools for the map view that is now active.
      this.InitializeSketchTools();

      INativePropertySet rasterDatasetInfoPropertySet = null;
      // A failure in the quick-view query is swallowed and treated like a missing result.
      try
      {
        rasterDatasetInfoPropertySet = await DataSourcesRasterModule.QueryImageQuickViewPropertiesAsync(selectedLayer);
      }
      catch { }
      if (rasterDatasetInfoPropertySet == null) { return; }
      
      // Band statistics take precedence. The bit depth is used only when no band maximum above
      // zero is found.
      int spectralMaxValue = GetMaximumBandValue(rasterDatasetInfoPropertySet);

      if (spectralMaxValue > 0)
      {
        this.SpectralMaxValue = spectralMaxValue;
      }
      else
      {
        // For example, ABPP "11" gives 2^11 = 2048, and with no value the default of 8 gives 256.
        int? bitDepth = await GetISDValueAsIntegerAsync("ABPP");
        this.SpectralMaxValue = (int)Math.Pow(2, bitDepth ?? 8);
      }

      List<object> rasterPropertyPairs = new List<object>();
      foreach (RasterPropertyField field in this.RasterPropertyFields)
      {
        string fieldName = field.Name;
        object val = null;
        // A field whose Source names a nested property set is read from inside that set. Otherwise
        // a top-level key with the field's name is used. The UpAngle and NorthAngle branches give
        // "-" when neither source has the field.
        if (rasterDatasetInfoPropertySet.ContainsKey(field.Source))
        {
          INativePropertySet metadata = rasterDatasetInfoPropertySet.GetValue(field.Source) as INativePropertySet;
          if (metadata.ContainsKey(fieldName))
          {
            val = metadata.GetValue(fieldName);
          }

        }
        else if (rasterDatasetInfoPropertySet.ContainsKey(fieldName))
        {
          val = rasterDatasetInfoPropertySet.GetValue(fieldName);
        }
        else if (fieldName == "UpAngle")
        {
          val = "-";
        }
        else if (fieldName == "NorthAngle")
        {
          val = "-";
        }

        // An acquisition date that parses, first with the exact pattern and then freely, is
        // treated as UTC and gets the whole number of days since then appended. A date 3.6 days
        // before now shows as the original text followed by "(4" and the days-ago text.
        if (fieldName == "AcquisitionDate" && val != null &&
            (DateTime.TryParseExact(val as string, "yyyyMMMddHHmmss", null, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime acquisitionDate) ||
             DateTime.TryParse(val as string, null, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out acquisitionDate)))
        {
          TimeSpan TimeSinceParse = DateTime.UtcNow - acquisitionDate;
          val = $"{val} ({Math.Round(TimeSinceParse.TotalDays).ToString()} {ImageInformationResources.DaysAgo})";
        }

        // Missing values and the "-999.99" marker show as NoDataValue.
        if (val == null || ((val is string) && ((string)val == "-999.99")))
        {
          val = ImageInformationResources.NoDataValue;
        }

        rasterPropertyPairs.Add(CreateDynamicNameValuePair(ResourcesHelper.GetDisplayName(fieldName), val));
      }
      this.RasterProperties = new ReadOnlyCollection<object>(rasterPropertyPairs);
      
      // Populate the Projection, HorizontalDatum, and CoordinateSystem
      Tuple<int, string>[] spatialRefs = await QueuedTask.Run(() => {
        ArcGIS.Core.Geometry.SpatialReference spatialRef = selectedLayer.GetSpatialReference();
        if (spatialRef == null) return new Tuple<int, string>[] { };
        return new Tuple<int, string>[] { new Tuple<int, string>(spatialRef.Wkid, spatialRef.Wkt),
                                            new Tuple<int, string>(spatialRef.VcsWkid, spatialRef.VcsWkt) };
      });
      if (spatialRefs.Length > 0)
      {
        SpatialReferencesViewModel spatialRefsViewModel = new SpatialReferencesViewModel();
        await spatialRefsViewModel.Initialize(spatialRefs[0].Item1, spatialRefs[0].Item2, spatialRefs[1].Item1, spatialRefs[1].Item2);
        // Property positions in the spatial reference view model are fixed. A projected system
        // supplies the projection at index 1 and the name at 0; otherwise a geographic system
        // supplies the datum at 5 and the name at 0. So HorizontalDatum is set only when there is
        // no projected system, and the vertical datum at index 6 is set independently.
        if ((spatialRefsViewModel.HasProjectedCoordSystem) && (spatialRefsViewModel.PCSProperties.Count >= 2))
        {
          this.Projection = spatialRefsViewModel.PCSProperties[1].PropertyValue;
          this.CoordinateSystem = spatialRefsViewModel.PCSProperties[0].PropertyValue;
        }
        else if ((spatialRefsViewModel.HasGeographicalCoordSystem) && (spatialRefsViewModel.GCSProperties.Count >= 6))
        {
          this.HorizontalDatum = spatialRefsViewModel.GCSProperties[5].PropertyValue;
          this.CoordinateSystem = spatialRefsViewModel.GCSProperties[0].PropertyValue;
        }
        if ((spatialRefsViewModel.HasVerticalCoordSystem) && (spatialRefsViewModel.VCSProperties.Count >= 7))
        {
          this.VerticalDatum = spatialRefsViewModel.VCSProperties[6].PropertyValue;
        }
      }

      // Location information
      foreach (dynamic pair in LocationInformation)
      {
        pair.Value = "-";
      }

      // The full support data search runs only when the support data view model reports loaded
      // data.
      if(ImageSupportDataViewModel.DataSourceIsLoaded)
      {
        await ImageSupportDataViewModel.Search();
      }

      try
      {
        // Get Image Information
        string imageInfoJSON = await DataSourcesRasterModule.QueryImageInformationAsync(dataConnectionXml);
        ImageInformation imageInfo = JsonConvert.DeserializeObject<ImageInformation>(imageInfoJSON);

        this.SubRasterNames = new ObservableCollection<string>();
        // A null subraster list gives no names, and SelectedRaster then becomes null.
        foreach (SubRaster subRaster in imageInfo.SubRasters ?? Enumerable.Empty<SubRaster>())
        {
          string name = subRaster.Name;
          this.SubRasterNames.Add(name);
        }
        // The first subraster is selected by default, which matches the index 0 entry populated
        // below.
        this.SelectedRaster = this.SubRasterNames.FirstOrDefault();

        // Set the Pedigree if it is not populated in the Image Info JSON
        if (imageInfo.Pedigree == null || imageInfo.Pedigree == "" || imageInfo.Pedigree == "UNKNOWN")
        {
          if (imageInfo.SensorModel != null && imageInfo.SensorModel == "Unknown")
          {
            imageInfo.SensorModel = ImageInformationResources.NoSensorModelTerm;
            imageInfo.Pedigree = CoordinateSystem;
          }
          else
          {
            imageInfo.Pedigree = $"{imageInfo.SensorModel} ({HorizontalDatum}{Projection})";
          }
        }
        else if (imageInfo.isICHIP)
        {
          imageInfo.Pedigree += " | ICHIP";
        }

        // The predominant subraster information will be shown at the 0 index of this.RasterGeoreferencingDisplayInfos
        if (imageInfo.SubRasters == null || imageInfo.SubRasters.Count() == 0)
        {
          // Without subrasters, a single entry with no sensor rows and no transform XML is shown,
          // so index 0 always exists.
          _rasterGeoreferencingDisplayInfos = new List<GeoreferencingDisplayInfo>();
          GeoreferencingDisplayInfo displayInfo = new GeoreferencingDisplayInfo
          {
            SensorDetailProperties = new List<object>(),
            LocationProperties = null,
            SensorModel = ImageInformationResources.NoSensorModelTerm,
            XformXML = null
          };
          _rasterGeoreferencingDisplayInfos.Add(displayInfo);
        }
        else
        {
          PopulateLocationDetailsDisplayProperties(imageInfo.SubRasters[0]);
        }
        
        this.RasterGeoreferencingDisplayInfos = new List<GeoreferencingDisplayInfo>(_rasterGeoreferencingDisplayInfos);
        this.ImageInformation = imageInfo;
        this.SpectralBands = imageInfo.BandMetadata;

        // Populate BandValues so the names of the bands will show properly
        ObservableCollection<SpectralBandValue> bandValues = new ObservableCollection<SpectralBandValue>();
        // Images without band metadata get an empty band value list, and the colorizer lookup
        // still runs.
        if (this.SpectralBands != null)
        foreach(SpectralBand band in this.SpectralBands.Bands)
        {
          // Placeholders carry band names and wavelengths with a null Value until pixel values
          // arrive.
          SpectralBandValue bandValue = new SpectralBandValue
          {
            BandName = band.BandName,
            MinimumWavelength = band.MinimumWavelength,
            MaximumWavelength = band.MaximumWavelength,
            Value = null
          };
          bandValues.Add(bandValue);
        }
        this.SpectralBandValues = bandValues;
      }
      catch (Exception ex)
      {
        string errMsg = ex.Message;
      }

      // get Colorizer
      if (selectedLayer is IInternalBasicRasterLayer)
      {
        CIMRasterColorizer colorizer = await (selectedLayer as IInternalBasicRasterLayer).GetColorizerAsync(false);
        this.Colorizer = colorizer as CIMRasterRGBColorizer;
      }

      // Pixel information from an earlier layer is dropped until the next cursor or point update.
      this.ImagePixelInformation = null;

      DataSourceIsLoaded = true;
    }

    /// <summary>
    /// Returns the largest band maximum from the statistics, truncated to an integer. It returns 0
    /// when statistics are absent or empty, or when no maximum is above zero. For maxima 255.7 and
    /// 1023: 255.7 &gt; 0 stores 255, then 1023 &gt; 255 stores 1023.
    /// </summary>
    private int GetMaximumBandValue(INativePropertySet rasterDatasetInfoPropertySet)
    {
      if (rasterDatasetInfoPropertySet != null && rasterDatasetInfoPropertySet.ContainsKey("StatisticsInfo"))
      {
        INativePropertySet statisticsInfo = rasterDatasetInfoPropertySet.GetValue("StatisticsInfo") as INativePropertySet;
        if (statisticsInfo != null)
        {
          (var bandStats, var _) = DataSourceRasterHelper.PopulateBandStats(statisticsInfo);

          if (bandStats != null && bandStats.Count > 0)
          {
            int maxValue = 0;
            foreach (BandStats stats in bandStats)
            {
              if (stats.Max > maxValue)
              {
                maxValue = (int)stats.Max;
              }
            }

            return maxValue;
          }
        }
      }

      return 0;
    }

    /// <summary>
    /// Queries pixel information for the most recently selected raster layer, then updates the
    /// location rows and band values. Passing a geometry sets forceUpdate, so a locked pane still
    /// updates. A MapPoint supplies x and y; any other geometry, or none, uses the map view's
    /// coordinates. A failed query is reported through ProcessException, and both updates then run
    /// with whatever ImagePixelInformation already holds. An empty data connection returns before
    /// either update.
    /// </summary>
    private async void UpdateInformationAsync(Geometry geometry = null)
    {
      BasicRasterLayer selectedLayer = DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer as BasicRasterLayer;
      if (selectedLayer == null) { return; }

      bool forceUpdate = geometry != null;

      MapViewInternal mapView = DataSourcesRasterModule.MappingInternal.ActiveMapView;
      double x = geometry is MapPoint ? (geometry as MapPoint).X : mapView.CoordX;
      double y = geometry is MapPoint ? (geometry as MapPoint).Y : mapView.CoordY;

      try
      {
        string dataConnectionXml = await DataConnectionHelper.GetSerializedXml(selectedLayer);
        if (dataConnectionXml == null || dataConnectionXml.Length == 0)
        {
          return;
        }

        string imagePixelInfoJSON = await DataSourcesRasterModule.QueryImagePixelInformationAsync(selectedLayer, dataConnectionXml, x, y);
        this.ImagePixelInformation = RFxEditorUtils.DeserializeJSONObject<ImagePixelInformation>(imagePixelInfoJSON);
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException("ImageInformationDockPaneViewModel", "UpdateInformationAsync", ex);
      }

      UpdateLocationInformationAsync(selectedLayer, x, y, forceUpdate);
      UpdateSpectralBandValues(selectedLayer, x, y, forceUpdate);
    }

    /// <summary>
    /// Fills the location rows from ImagePixelInformation. It does nothing while locked unless
    /// forced, and whenever no pixel information is held.
    /// </summary>
    private void UpdateLocationInformationAsync(Layer layer, double x, double y, bool forceUpdate = false)
    {
      if ((this.InfoIsLocked() && !forceUpdate) || this.ImagePixelInformation == null) { return; }

      MapViewInternal mapView = DataSourcesRasterModule.MappingInternal.ActiveMapView;

      dynamic pair = _locationPropertyPairs.Find(p => p.Name == ImageInformationResources.ViewerXY);
      if (pair != null)
      {
        pair.Value = $"X: {mapView.CursorX}, Y: {mapView.CursorY}";
      }
      ImagePixelInformation imagePixelInfo = this.ImagePixelInformation;
      // True only when BandValues exists and every band has a value. An empty array counts as
      // filled and a null one does not. The image position and sample distance rows show "-"
      // unless this holds.
      bool spectralValuesAreAllFilledIn = imagePixelInfo?.BandValues?.All(band => band == null ? false : band.Value.HasValue) ?? false;

      // CurrentPixelPositionXY
      pair = _locationPropertyPairs.Find(p => p.Name == ImageInformationResources.ImageXY);
      if (pair != null)
      {
        if (this.ImagePixelInformation != null && this.ImagePixelInformation.ImageCoordinate != null &&
            !double.IsNaN(this.ImagePixelInformation.ImageCoordinate.Column) &&
            !double.IsNaN(this.ImagePixelInformation.ImageCoordinate.Row) && spectralValuesAreAllFilledIn)
        {
          // Column 123.6 and row 45.2 display as "124, 45".
          double imgColumn = this.ImagePixelInformation.ImageCoordinate.Column;
          double imgRow = this.ImagePixelInformation.ImageCoordinate.Row;
          pair.Value = $"{Math.Round(imgColumn)}, {Math.Round(imgRow)}";
        }
        else
        {
          pair.Value = "-";
        }
      }

      // GroundSampleDistanceXY
      pair = _locationPropertyPairs.Find(p => p.Name == ImageInformationResources.GSDXY);
      if (pair != null)
      {
        if (this.ImagePixelInformation != null &&
            this.ImagePixelInformation.ImageCoordinate != null &&
            !double.IsNaN(this.ImagePixelInformation.ImageCoordinate.GSDY) &&
            !double.IsNaN(this.ImagePixelInformation.ImageCoordinate.GSDX) && spectralValuesAreAllFilledIn)
        {
          // Each distance is rounded to two decimals and followed by the metres abbreviation, so
          // 0.456 and 0.5 show as 0.46 and 0.5.
          double imgGSDx = this.ImagePixelInformation.ImageCoordinate.GSDX;
          double imgGSDy = this.ImagePixelInformation.ImageCoordinate.GSDY;
          pair.Value = $"{Math.Round(imgGSDx, 2)}{ImageInformationResources.MetersAbbreviation}, " +
                       $"{Math.Round(imgGSDy, 2)}{ImageInformationResources.MetersAbbreviation}";
        }
        else
        {
          pair.Value = "-";
        }
      }

      // Other Georeferences
      foreach (GeoFormat format in _geoFormats)
      {
        pair = _locationPropertyPairs.Find(p => p.Name == GeoFormatDisplayLabels[format]);
        if ((pair != null) && (pair.IsVisible == true))
        {
          string value = GetFormattedCoordinate(format);

          pair = _locationPropertyPairs.Find(p => p.Name == GeoFormatDisplayLabels[format]);
          if (pair != null)
          {
            pair.Value = value;
          }
        }
      }
      
      // The view's rows were changed in place, so refreshing it on the UI thread makes the display
      // and the filter read them again.
      DataSourcesRasterUtils.RunOnUIThread(() => {
        LocationInformationView?.Refresh();
      });
    }

    /// <summary>
    /// Picks the matching preformatted string. Any format other than MGRS, UTM or DMS gets the
    /// decimal text, and "-" is returned when no formatted coordinates exist.
    /// </summary>
    private string GetFormattedCoordinate(GeoFormat format)
    {
      if (this.ImagePixelInformation?.FormattedGeoCoordinates == null) { return "-"; }

      return format == GeoFormat.MGRS
          ? this.ImagePixelInformation.FormattedGeoCoordinates.MGRS
          : format == GeoFormat.UTM
                   ? this.ImagePixelInformation.FormattedGeoCoordinates.UTM
                   : format == GeoFormat.LatLonDMS
                       ? this.ImagePixelInformation.FormattedGeoCoordinates.DMS
                       : this.ImagePixelInformation.FormattedGeoCoordinates.Decimal;
    }

    /// <summary>
    /// Copies band values from ImagePixelInformation into a new collection labelled with the band
    /// metadata, raises SpectralMaxValue when a value exceeds it, and derives RawPixelColor. It
    /// does nothing while locked unless forced.
    /// </summary>
    private void UpdateSpectralBandValues(Layer layer, double x, double y, bool forceUpdate = false)
    {
      if (this.InfoIsLocked() && !forceUpdate) { return; }

      // Update Spectral Bandvalues
      int maxValue = 0;
      try
      {
        string portalID = Project.Current.GetID().ToString();
        string mapURI = layer.Map.URI;
        string layerURI = layer.URI;

        SpectralBandValue[] bandValues = null;

        if (this.ImagePixelInformation != null){
          bandValues = this.ImagePixelInformation.BandValues;
        }

        ObservableCollection<SpectralBandValue> bandValueCollection = new ObservableCollection<SpectralBandValue>();

        // This return is inside the try block, so without band metadata SpectralBandValues,
        // SpectralMaxValue and RawPixelColor are all left unchanged.
        if (this.SpectralBands == null) return;

        for (int i = 0; i < this.SpectralBands.Bands.Length; i++)
        {
          // Bands beyond the returned values are skipped. With no values at all the comparison is
          // false, so every band gets an entry with a null Value.
          if (i >= bandValues?.Length) { continue; }
          SpectralBand band = this.SpectralBands.Bands[i];
          SpectralBandValue bandValue = bandValues?.GetValue(i) as SpectralBandValue;
          SpectralBandValue bandValueCollectionItem = new SpectralBandValue
          {
            BandName = band.BandName,
            MinimumWavelength = band.MinimumWavelength,
            MaximumWavelength = band.MaximumWavelength,
            Value = bandValue?.Value
          };
          bandValueCollection.Add(bandValueCollectionItem);

          // A null value counts as 0 when finding the maximum.
          int bandValueAsNum = bandValueCollectionItem.Value ?? 0;
          if (bandValueAsNum > maxValue)
          {
            maxValue = bandValueAsNum;
          }
        }

        this.SpectralBandValues = bandValueCollection;
      }
      catch (Exception ex)
      {
        string thrownMsg = ex.Message; 
      }

      // SpectralMaxValue only grows here: a stored 256 and a pixel value of 300 raise it to 300.
      if (maxValue > this.SpectralMaxValue)
      {
        this.SpectralMaxValue = maxValue;
      }

      // handle RGB colorizer
      if (this.Colorizer != null && this.SpectralBandValues != null) {
        try {
          int redValue = this.SpectralBandValues[this.Colorizer.RedBandIndex].Value ?? 0;
          int greenValue = this.SpectralBandValues[this.Colorizer.GreenBandIndex].Value ?? 0;
          int blueValue = this.SpectralBandValues[this.Colorizer.BlueBandIndex].Value ?? 0;

          this.RawPixelColor = new PixelColor {
            Red = redValue,
            Green = greenValue,
            Blue = blueValue
          };
        } catch (ArgumentOutOfRangeException) {
          // do nothing.
        }
      }
      else if (this.SpectralBandValues != null && this.SpectralBandValues.Count == 1)
      {// gray scale
        this.RawPixelColor = new PixelColor
        {
          Gray = this.SpectralBandValues[0].Value ?? 0
        };
      }     

      
    }

    /// <summary>
    /// Detaches the map view handler attached in RefreshAsync and the view's filter, and
    /// uninitializes the support data view model.
    /// </summary>
    protected override async Task UninitializeAsync()
    {
      await base.UninitializeAsync();

      _imageSupportDataViewModel?.Uninitialize();

      if (DataSourcesRasterModule.MappingInternal.ActiveMapView != null)
      {
        DataSourcesRasterModule.MappingInternal.ActiveMapView.PropertyChanged -= OnPropertyChanged;
      }

      if(_locationInformationView != null)
      {
        _locationInformationView.Filter -= LocationInformationView_Filter;
      }
    }


    #endregion Property Binding

    #region Show & Events

    /// <summary>
    /// Activates the pane when the dock pane manager knows its id; otherwise it does nothing.
    /// </summary>
    internal static void Show()
    {
      DockPane dockPane = FrameworkApplication.DockPaneManager.Find(_dockPaneID);
      if (dockPane == null) { return; }

      dockPane.Activate();
    }

    /// <summary>
    /// Showing refreshes first and then subscribes to table of contents selection changes. Hiding
    /// returns to live mode and unsubscribes, so selection changes are tracked only while the pane
    /// is visible.
    /// </summary>
    protected override async void OnShow(bool visible)
    {
      if (visible)
      {
        await RefreshAsync();

        if (DataSourcesRasterModule.MappingInternal.ActiveTOC?.SelectedLayers is INotifyCollectionChanged shownLayers)
          shownLayers.CollectionChanged += SelectedLayersChanged;
      }
      else
      {
        // Make sure the docked tool is off
        await this.EnableLiveMode();

        if (DataSourcesRasterModule.MappingInternal.ActiveTOC?.SelectedLayers is INotifyCollectionChanged hiddenLayers)
          hiddenLayers.CollectionChanged -= SelectedLayersChanged;
      }
    }

    /// <summary>
    /// Only coordinate readout changes from the current active map view trigger updates, and only
    /// while the pane is unlocked and visible. They pass through the throttle at application-idle
    /// priority instead of calling UpdateInformationAsync for each change.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (this.InfoIsLocked() || !this.IsVisible) { return; }

      MapViewInternal mapView = DataSourcesRasterModule.MappingInternal.ActiveMapView;
      if ((sender == mapView) && (e.PropertyName == "CoordinateReadout"))
      {        
        _updateThrottle.Throttle(_locationUpdateIntervalInMilliseconds, (parm) => UpdateInformationAsync(), null, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
      }
    }

    /// <summary>
    /// Searches the support data for a key and converts the first match's value. It returns null
    /// when nothing matches or the value is not a string. A string that is not an integer makes
    /// Convert.ToInt32 throw.
    /// </summary>
    private async Task<int?> GetISDValueAsIntegerAsync(string key)
    {
      await ImageSupportDataViewModel.Search(key);
      if (ImageSupportDataViewModel.Children == null || ImageSupportDataViewModel.Children.Count == 0)
        return null;

      object val = ImageSupportDataViewModel.Children[0].Value;
      if (val?.GetType().Name == "String")
      {
        int returned = Convert.ToInt32((string)val);
        return returned;
      }
      return null;
    }

    /// <summary>
    /// True when there is no active map view, no table of contents, no selection list, or an empty
    /// selection.
    /// </summary>
    private static bool AreNoLayersSelected()
    {
      return (DataSourcesRasterModule.MappingInternal.ActiveMapView == null ||
              DataSourcesRasterModule.MappingInternal.ActiveTOC == null ||
              DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers == null ||
              DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 0);
    }

    /// <summary>
    /// Every selection change resets the display. A refresh follows only when exactly one layer is
    /// selected; no selection or several selections mark both this pane and the support data as not
    /// loaded.
    /// </summary>
    private async void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      ResetInfo();
      if (AreNoLayersSelected()) 
      {
        DataSourceIsLoaded = false;
        _imageSupportDataViewModel.DataSourceIsLoaded = false;
        return; 
      }

      if((DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers!=null)&&
         (DataSourcesRasterModule.MappingInternal.ActiveTOC.SelectedLayers.Count > 1))
      {
        DataSourceIsLoaded = false;
        _imageSupportDataViewModel.DataSourceIsLoaded = false;
        return;
      }

      await RefreshAsync();
    }

    #endregion Show & Events

    #region Properties

    public bool DataSourceIsLoaded
    {
      get { return _dataSourceIsLoaded; }
      set { SetProperty(ref _dataSourceIsLoaded, value, () => DataSourceIsLoaded); }
    }

    public string MapName
    {
      get { return _mapName; }
      set { SetProperty(ref _mapName, value, () => MapName); }
    }

    public string LayerName
    {
      get { return _layerName; }
      set { SetProperty(ref _layerName, value, () => LayerName); }
    }

    public NotificationInfo NotificationInfo { get; private set; }

    /// <summary>
    /// Creates the notification on first use. It is visible only when the message is not blank.
    /// </summary>
    private void ShowNotification(MessageType msgType, string message)
    {
      if (this.NotificationInfo == null)
      {
        this.NotificationInfo = new NotificationInfo(true);
      }
      this.NotificationInfo.Type = msgType;
      this.NotificationInfo.Message = message;
      this.NotificationInfo.IsVisible = !String.IsNullOrWhiteSpace(message);

      this.NotifyPropertyChanged("NotificationInfo");
    }

    public bool ShowDecimalDegrees
    {
      // Reads IsVisible of the row named "Decimal" and gives false when no row has that name.
      get
      {
        dynamic format = _locationPropertyPairs.FirstOrDefault(x => x.Name == "Decimal");
        return ((format != null) && (format.IsVisible == true));
      }
      set { SetProperty(ref _showDecimalDegrees, value, () => this.ShowDecimalDegrees); }
    }

    public ObservableCollection<string> SubRasterNames
    {
      get { return _subRasterNames; }
      set { SetProperty(ref _subRasterNames, value, () => this.SubRasterNames); }
    }

    public string SelectedRaster
    {
      get { return _selectedRaster; }
      set { SetProperty(ref _selectedRaster, value, () => this.SelectedRaster); }
    }

    public List<GeoreferencingDisplayInfo> RasterGeoreferencingDisplayInfos
    {
      get { return _rasterGeoreferencingDisplayInfos; }
      set { SetProperty(ref _rasterGeoreferencingDisplayInfos, value, () => this.RasterGeoreferencingDisplayInfos); }
    }

    /// <summary>
    /// Raising both flags keeps the multispectral and panchromatic bindings in step with the bands.
    /// </summary>
    public SpectralBands SpectralBands
    {
      get { return _spectralBands; }
      set {
        SetProperty(ref _spectralBands, value, () => this.SpectralBands);
        NotifyPropertyChanged(() => IsMultispectralImage);
        NotifyPropertyChanged(() => IsPanchromaticImage);
      }
    }

    public bool IsCursorOverImage
    {
      get { return _isCursorOverImage; }
      set { SetProperty(ref _isCursorOverImage, value, () => this.IsCursorOverImage); }
    }

    /// <summary>
    /// Requires more than one band. Null band metadata makes the lifted comparison false here and
    /// in IsPanchromaticImage, which requires exactly one band.
    /// </summary>
    public bool IsMultispectralImage
    {
      get { return this._spectralBands?.Bands.Length > 1; }
    }

    public bool IsPanchromaticImage
    {
      get { return this._spectralBands?.Bands.Length == 1; }
    }

    public string SpectralBandValuesJson
    {
      get { return _spectralBandValuesJson; }
      set { SetProperty(ref _spectralBandValuesJson, value, () => this.SpectralBandValuesJson); }
    }

    public string SpectralBandsJson
    {
      get { return _spectralBandsJson; }
      set { SetProperty(ref _spectralBandsJson, value, () => this.SpectralBandsJson); }
    }

    public int SpectralMaxValue
    {
      get { return _spectralMaxValue; }
      set { SetProperty(ref _spectralMaxValue, value, () => this.SpectralMaxValue); }
    }

    public string Projection
    {
      get { return _projection; }
      set { SetProperty(ref _projection, value, () => this.Projection); }
    }

    public string HorizontalDatum
    {
      get { return _horizontalDatum; }
      set { SetProperty(ref _horizontalDatum, value, () => this.HorizontalDatum); }
    }

    public string VerticalDatum
    {
      get { return _verticalDatum; }
      set { SetProperty(ref _verticalDatum, value, () => this.VerticalDatum); }
    }

    public string CoordinateSystem
    {
      get { return _coordinateSystem; }
      set { SetProperty(ref _coordinateSystem, value, () => this.CoordinateSystem); }
    }

    public ImageInformation ImageInformation
    {
      get { return _imageInformation; }
      set { SetProperty(ref _imageInformation, value, () => this.ImageInformation); }
    }

    public ImagePixelInformation ImagePixelInformation
    {
      get { return _imagePixelInformation; }
      set { SetProperty(ref _imagePixelInformation, value, () => this.ImagePixelInformation); }
    }

    public ObservableCollection<SpectralBandValue> SpectralBandValues
    {
      get { return _spectralBandValues; }
      set { SetProperty(ref _spectralBandValues, value, () => this.SpectralBandValues); }
    }

    public CIMRasterRGBColorizer Colorizer
    {
      get { return _colorizer; }
      set { SetProperty(ref _colorizer, value, () => this.Colorizer); }
    }

    public PixelColor RawPixelColor
    {
      get { return _rawPixelColor; }
      set { SetProperty(ref _rawPixelColor, value, () => this.RawPixelColor); }
    }

    public ReadOnlyCollection<object> LocationInformation
    {
      get { return _locationInformation; }
      set { SetProperty(ref _locationInformation, value, () => this.LocationInformation); }
    }

    public ReadOnlyCollection<object> GeometricFunctionDisplayArguments
    {
      get { return _geometricFunctionDisplayArguments; }
      set { SetProperty(ref _geometricFunctionDisplayArguments, value, () => this.GeometricFunctionDisplayArguments); }
    }

    /// <summary>
    /// Created on the first get, with the LocationInformation of that moment as its source and the
    /// filter attached. Later gets return the same view.
    /// </summary>
    public System.ComponentModel.ICollectionView LocationInformationView
    {
      get {
        if (_locationInformationView == null)
        {
          _locationInformationView = new CollectionViewSource();
          _locationInformationView.Source = this.LocationInformation;
          _locationInformationView.Filter += LocationInformationView_Filter;
        }

        return _locationInformationView.View;
      }
    }

    /// <summary>
    /// Accepts a row when its Name is among the labels selected in the configuration view, or when
    /// it is the image position or sample distance row, which are always shown.
    /// </summary>
    private void LocationInformationView_Filter(object sender, FilterEventArgs e)
    {
      dynamic item = e.Item;
      List<string> shownFieldsVM = this.GeoFormatSettingsVM.SelectedItems;
      dynamic shownFieldsMatch = shownFieldsVM.Contains(item.Name);
      dynamic result = shownFieldsMatch || item.Name == ImageInformationResources.ImageXY || item.Name == ImageInformationResources.GSDXY;
      
      e.Accepted = result;
    }

    public ReadOnlyCollection<object> RasterProperties
    {
      get { return _rasterProperties; }
      set { SetProperty(ref _rasterProperties, value, () => this.RasterProperties); }
    }

    public ObservableCollection<CheckboxFieldViewModel> GeoDisplayFormats
    {
      get { return _geoDisplayFormats; }
      set { SetProperty(ref _geoDisplayFormats, value, () => this.GeoDisplayFormats); }
    }

    public CheckBoxGridViewModel GeoFormatSettingsVM
    {
      get { return _geoFormatSettingsVM; }
      set { SetProperty(ref _geoFormatSettingsVM, value, () => this.GeoFormatSettingsVM); }
    }

    public ViewMode ViewMode
    {
      get { return _viewMode; }
      set { SetProperty(ref _viewMode, value, () => this.ViewMode); }
    }

    public ImageSupportDataViewModel ImageSupportDataViewModel {
      get { return _imageSupportDataViewModel; }
      set { SetProperty(ref _imageSupportDataViewModel, value, () => this.ImageSupportDataViewModel); }
    }

    public RefreshableCollection<RasterPropertyField> RasterPropertyFields { get; set; }

    public RefreshableCollection<RasterPropertyField> SensorPropertyFields { get; set; }

    /// <summary>
    /// Forwards to the support data search. It is async void, so callers are not told when it ends
    /// or fails.
    /// </summary>
    public async void Search()
    {
      await _imageSupportDataViewModel.Search();
    }

    #endregion Properties
  }
}
