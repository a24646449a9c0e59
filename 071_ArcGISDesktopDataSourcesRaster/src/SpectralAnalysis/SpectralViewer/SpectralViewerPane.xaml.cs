using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.ImageInfo;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.SpectralAnalysis.SpectralViewer;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using System.Globalization;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Events;
using Microsoft.Web.WebView2.Core;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewer
{
  internal partial class SpectralViewerViewModel : ViewModelBase, IDisposable
  {
    #region Private Fields

    #region Constants

    // Uri for docked spectral signature pane
    private static readonly string c_spectralSignatureDdockPane_Id = "esri_ImageAnalysis_SpectralSignaturePane";

    // JSON element names related to Axis MetaData. Axis Meta data is converted into a JSON object.
    private static readonly string c_posX = "posX";
    private static readonly string c_posY = "posY";
    private static readonly string c_scaleX = "scaleX";
    private static readonly string c_scaleY = "scaleY";
    private static readonly string c_axisXMin = "axisXMin";
    private static readonly string c_axisXMax = "axisXMax";
    private static readonly string c_axisYMin = "axisYMin";
    private static readonly string c_axisYMax = "axisYMax";

    // Names of the axis metadata properties that are compared when checking whether the axis metadata has changed.
    private static List<string> c_axisMetadataProperties = new List<string> { c_posX, c_posY, c_scaleX, c_scaleY, c_axisXMin, c_axisXMax, c_axisYMin, c_axisYMax };

    // This is used when there is no charting is being displayed. An empty JSON is required to create a chart, so this JSON is used as an empty JSON.
    private static readonly string c_emptyJsonData = "{\"EMPTY\":[0,0,0]}";

    // JSON property names used to read raster info.
    private static readonly string c_rasterInfoProp_RasterInfo = "rasterInfo";
    private static readonly string c_rasterInfo_PixelType = "pixelType";
    private static readonly string c_floatingPoint = "32_BIT_FLOAT";
    private static readonly string c_rasterInfoProp_StatisticsInfo = "statisticsInfo";

    private static readonly string c_imageInfo_SensorName = "sensorName";
    private static readonly string c_imageInfo_BandMetadata = "bandMetadata";
    private static readonly string c_bandMetadata_Wavelengths = "wavelengths";
    private static readonly string c_bandMetadata_WavelengthUnits = "wavelengthUnits";
    private static readonly string c_bandMetadata_MinimumWavelength = "minimumWavelength";
    private static readonly string c_bandMetadata_MaximumWavelength = "maximumWavelength";
    private static readonly string c_bandMetadata_BadBandIndices = "badBandIndices";

    private static readonly string c_pixelInfo_BandValues = "bandValues";

    // This is a property on the CIM series that specifies the type of series, e.g. line, scatter, bar, etc. There is a c_type_CIMProperty also, so
    // this one is named with "series" in the variable name just to avoid confusion.
    private static readonly string c_seriesType_LineNoSymbols = "CIMChartSeriesType(LineChart,NO_SYMBOLS)";

    private static readonly string c_mapProperty_CoordinateReadout = "showCoordinateReadout";

    #region ids for sketch tools

    // sketch tool IDs suitable for selecting in this scenario
    private static readonly string c_sketchToolId_point = "esri_editing_SketchPointTemplate"; // point tool
    private static readonly string c_sketchToolId_circle = "esri_editing_SketchCircleTool"; // circle tool
    private static readonly string c_sketchToolId_rectangle = "esri_editing_SketchRectangleTool"; // rectangle tool
    private static readonly string c_sketchToolId_polygon = "esri_editing_SketchPolygonTool"; // polygon tool
    private static readonly string c_sketchToolId_sep_1 = "esri_editing_request_sep_1";
    private static readonly string c_sketchToolId_ftrsel = "esri_mapping_selectTool"; // Return to feature selection tool. 

    #endregion

    private static readonly string c_series_CIMProperty = "series";
    private static readonly string c_type_CIMProperty = "type";
    /// <summary>
    /// Captures the four numeric parts of an "rgba(r, g, b, a)" string. It expects exactly one
    /// space after each comma.
    /// </summary>
    private static readonly string c_rgbaPattern = @"rgba\(([\d.]+), ([\d.]+), ([\d.]+), ([\d.]+)\)";

    #endregion

    #region Static Fields

    // Incremented for every instance; gives each instance its own id.
    private static int ID = 0;

    // Incremented when an instance is created without a title. Used for providing a default value for the title,
    // "Spectral Signature Viewer 2", for example, could be the title.
    private static int InstancesCounter = 0;

    #endregion

    #region Private Instance Fields

    private string _title;

    private bool _disposed = false;

    private int _id = -1;

    private JSHelper _jsHelper;

    private bool _webBrowserInitialized;

    // Because creation of the hosted spectral signature pane happens asynchrnously, we need to create the chart
    // as soon as the javascript has been loaded, but it may have been loaded before the pane has be created.
    // This boolean is used to save the fact that the javascript side of hte chart has been loaded, so the chart 
    // can be created once the pane is created.
    private bool _JSHelperLoadCompleted;

    // This is the CIM spectral signature pane chart.
    private CIMChart _CIMChart = null;

    // This represents the series values of the chart, and is a string representation of a JSON array
    // of JSON objects that each contain two objects named x and y whose values are double values.
    private string _jsonData;

    // This represents the series metadata of the chart.
    private string _seriesMetadata;

    private SpectralLibrary.SpectralLibrary _spectralLibrary;

    // The sensor that has been selected.
    private SpecLibSensor _spectralLibSensor;

    // File path to the input spectral library.
    private string _inputSpectralLibraryPath;

    // Input type of spectral library.
    private string _inputSpectralLibraryType;

    // Output path specified by user while saving the spectral library either via the "Save Spectral Library" button
    // or via the FileSave or FileSaveAs options in the Pro menu.
    private string _outputSpectralLibrary;

    private bool _isSaveButtonEnabled;

    private bool _isSaveAsButtonEnabled;

    private bool _isDirty;

    private Action<string, object> _onPropertyChangedHandler;

    private bool _dataSourceIsLoaded;

    private MapViewInternal _mapView;

    private string _layerDataConnectionXml;

    #region Properties that send sketch results

    private string _sensorName;

    // WavelengthUnits: display units for pane.
    private WavelengthUnitType _displayWavelengthUnits;

    // SortedDisplayBands is a list of 2 element tuples. This represents the input band indexes and the wavelength to display for each band.
    // This list of tuples is sorted ascending on wavelength so colors can be applied to it in stages without sacrificing ordered wavelength to band index mapping.
    // Note that band indexes are 0 based.
    private List<(int, double)> _sortedDisplayBands;

    // Note that minimum and maximum sensor wavelengths are normalized to being in nanometers, so wavelength conversion factors are not applied to these properties.
    private double _minSensorWavelength;
    private double _maxSensorWavelength;

    // this is the min and max visible wavelength, not for the whole spectrum, but is for the x axis of the chart pane
    // in the spectral viewer.
    private double _minVisibleWavelength;
    private double _maxVisibleWavelength;
    #endregion

    private string _spectralSampleName;

    /// <summary>
    /// Used to store the Axis metadata of the Chart when it updates or changes.
    /// </summary>
    private JObject _axisMetadataJO;

    #endregion

    #region Conversion Factors

    private static double nanometersToMicronsFactor;
    private static double micronsToNanometersFactor;

    #endregion

    #region Private Fields

    // Hosts the javascript chart.
    private WebViewBrowser _webBrowser = new WebViewBrowser();

    private SpectralViewerChartData _spectralViewerChartData = new SpectralViewerChartData();

    private SpectralViewerCIMChartMetaData _spectralViewerCIMChartMetaData = new SpectralViewerCIMChartMetaData();

    private float _stroke_opacity = 0.75f;

    private SpectralViewerChartMetaData _spectralViewerChartMetaData = new SpectralViewerChartMetaData();

    private List<CIMChartLocationDefinition> _chartLocations = new List<CIMChartLocationDefinition>();

    private bool _isOpenSpectralLibraryFileEnabled = true;

    private double _sensorSpectralMinValue = -0.1;
    private double _sensorSpectralMaxValue = 1.0;

    private double _spectralMinValue = 1.0;
    private double _spectralMaxValue = -0.1;

    private WavelengthUnitType _wavelengthUnits = WavelengthUnitType.nanometers;

    private List<(int, double)> _displayBands = new List<(int, double)>();

    private List<int> _badBandIndices = new List<int>();
    private List<double> _spectralValues = new List<double>();

    /// <summary>
    /// This GUID uniquely identifies a spectral sample.
    /// </summary>
    private Guid _spectralSampleId = Guid.Empty;

    #region Properties that support the Map tab (it was called Layer tab earlier) and associated raster layers comboBox

    private INotifyCollectionChanged _mapLayers = null;
    private bool _mapLayersCollectionChangedSubscribed = false;
    private List<BasicRasterLayer> _rasterLayers;
    private bool _isRasterLayerSelectionEnabled = true;
    private BasicRasterLayer _selectedRasterLayer = null;

    #endregion

    #region Live update of profile per pixel values

    /// <summary>
    /// Debounce interval for live pixel-profile updates; location changes closer together than this
    /// are collapsed.
    /// </summary>
    private static int c_locationUpdateIntervalInMilliseconds = 100;
    private DebounceDispatcher _updateThrottle = new DebounceDispatcher();
    private bool _isLiveUpdateEnabled;
    private bool _isLiveUpdateActivating = false;
    private bool _isLiveUpdateChecked = false;
    #endregion

    #region Properties for the Content area

    private bool _isGeometryToolsChecked;

    private ImageSource _geometryToolsImageSource = Application.Current.Resources["ElementMarker16"] as ImageSource;

    #region Properties for the Color section

    private bool _isContinuumRemovalEnabled = true; // Boolean that indicates whether continuum removal can be selected using the Chart Options control.
    private bool _isContinuumRemovalVisible;

    #endregion

    #region Miscellaneous Properties

    // Boolean that reflects whether Map View changes are being responded to.
    private bool _mapViewPropertyChangedSubscribed = false;

    // 3 element array representing the indexes of the sensor bands displayed on the R, G, B colorizer.
    private int[] _rgbColorizerBandIndices = new int[] { -1, -1, -1 };

    private static int _locationColorIndex;

    // Visibility boolean to determine whether to display the legend.
    private bool _isLegendEnabled = true;

    #endregion

    #region Properties for the Chart options section

    private bool _isZoomModeEnabled = true; // Boolean that indicates whether zoom mode can be selected from the Chart Options control.
    private bool _isLegendOn = true; // Used to indicate checked status of the Legend checkbox.

    // Used to indicate the initial checked status of Legend Placement. Set using the Legend Placement flyout button.
    private ChartLegendAlignment _checkedLegendPlacement = ChartLegendAlignment.Right;

    private MouseModeType _eMouseMode;
    private bool _isZoomModeActive;
    private bool _canResetNavigation;
    #endregion

    #region Geometry sketch tools

    private LockedStatus _paneStatus;

    // Activation of this tool bar, when this is acitve the geometry tools are active.
    private bool _areLockedColorPickerToolsEnabled;

    // Locked color tool swatches
    private List<object> _lockedColorPickerTools;

    // Activation of this tool bar, when this is inactive the geometry tools are disabled.
    private bool _areGeometryToolsEnabled;

    // Target locked geometry tools
    private List<object> _lockedGeometryTools;

    // Internal name of selected Esri geometry tool
    private string _lastSelectedToolAutomationID;

    // Sketch tools ID
    private string _sketchToolsetID;

    // Controller within framework to handle sketch tools
    private SketchToolset _sketchToolset;

    #endregion

    #region Properties that update based on Export and Save Controls

    private int? _graphicId = null;
    private int _sketchCount;

    private bool _lastProfileIsDynamic;

    // Toggle to enable or disable RGB handles and whether or not they are shown in ArcGIS Pro.
    private bool _isRGBHandlesEnabled;
    private bool _isRGBHandlesVisible;

    private SubscriptionToken _rasterLayerColorizerChangedToken;

    // Flags to enable/disable export controls.
    private bool _isExportAsGraphicVisible;
    private bool _isExportAsTableVisible;
    private bool _isCaptureToClipboardVisible;

    // List of colors for the sketch profiles.
    private static readonly string[] c_RGBColors =
      new string[]
      {
        "Esri Red 100",
        "Yellow",
        "Esri Blue 100",
        "FireBrick",
        "Esri Orange 30",
        "Copper",
        "Tan",
        "Esri Green 100",
        "Pink",
        "DarkSlateGray",
        "PeachPuff",
        "Aqua",
        "Fuchsia",
        "Olive",
        "DarkOrchid"
      };

    #endregion

    private SpectralViewerProperties.SpectralSignatureViewModel _specSignaturePaneHostVM;

    #endregion

    #region Commands

    private RelayCommand _onLegendPlacementCommand;

    #endregion

    #endregion

    #endregion

    #region Constructor

    public SpectralViewerViewModel(string title)
    {
      // The first instance gets id 1; every instance, titled or not, advances the shared counter.
      _id = ID = ID + 1;

      // The counter advances only for untitled instances, so the first untitled viewer gets the
      // suffix 1 even when titled viewers exist.
      _title = string.IsNullOrWhiteSpace(title) ? $"{LocalResources.SpectralAnalysisResources.SpectralSignatureViewer} {InstancesCounter = InstancesCounter + 1}" : title;
      _spectralLibrary = ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary.SpectralLibrary.CreateEmptySpectralLibrary();
    }
    #endregion

    #region Dispose

    ~SpectralViewerViewModel()
    {
      Dispose(false);
    }

    // Implement IDisposable.
    // Do not make this method virtual.
    // A derived class should not be able to override this method.
    public void Dispose()
    {
      Dispose(true);
    }

    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code. Managed and unmanaged resources
    // can be disposed.
    // If disposeing equals false, the method has been called by the
    // runtime from inside the finalizer and you should not reference
    // other objects. Only unmanaged resources can be disposed.
    protected void Dispose(bool disposing)
    {
      // Check to see if Dispose has already been called.
      if (!_disposed)
      {
        if (disposing)
        {
          // The cleanup steps run in this order before the browser is disposed.
          DisconnectFromEvents();
          UnsubscribeFromMapViewPropertyChange();
          DeleteDynamicSpectralProfileFromChart();
          UninitializeSketchTools();
          UnsubscribeToMapLayersCollectionChanged();

          WebBrowser.Dispose();
        }

        if (disposing)
        {
          // No need to call the finalizer since we've now cleaned
          // up the unmanaged resources
          GC.SuppressFinalize(this);
        }

        // Set only after every step above returns. If one throws, a later Dispose call will run
        // the cleanup again.
        _disposed = true;
      }
    }
    #endregion

    #region Hosted Chart Pane (WebBrowser) Control Events

    public WebViewBrowser WebBrowser
    {
      get
      {
        // The handler is attached on first access only, so repeated reads of this property do not
        // add duplicate subscriptions.
        if (_webBrowserInitialized == false)
        {
          _webBrowser.CoreWebView2InitializationCompleted += OnWebViewInitializationCompleted;
          _webBrowserInitialized = true;
        }
        return _webBrowser;
      }
    }

    /// <summary>
    /// Configures the browser settings and loads the chart page once the WebView has been initialized.
    /// </summary>
    private void OnWebViewInitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
    {
      // On a failed initialization nothing is configured and no helper is created, so the chart
      // page is never loaded.
      if (e.IsSuccess != true)
      {
        return;
      }

      try
      {
        // The sender is the WPF WebView2 control; its settings live on the underlying
        // CoreWebView2.
        CoreWebView2 webViewBrowswer = (sender as Microsoft.Web.WebView2.Wpf.WebView2).CoreWebView2;
        webViewBrowswer.Settings.AreDefaultContextMenusEnabled = false;
        webViewBrowswer.Settings.AreDefaultScriptDialogsEnabled = false;
        webViewBrowswer.Settings.IsZoomControlEnabled = false;
        // A single registry flag turns on both dev tools and the browser accelerator keys, so they
        // are enabled or disabled together.
        bool EnableChartPaneDevTools = EnabledChartPaneDevTools();
        webViewBrowswer.Settings.AreBrowserAcceleratorKeysEnabled = EnableChartPaneDevTools;
        webViewBrowswer.Settings.AreDevToolsEnabled = EnableChartPaneDevTools;
        string hostName = "localhost";
        webViewBrowswer.SetVirtualHostNameToFolderMapping(
           hostName,
           System.IO.Path.Combine(RFxEditorConfigUtils.InstallPath, @"Resources\Charts"), CoreWebView2HostResourceAccessKind.DenyCors);
        webViewBrowswer.Settings.IsBuiltInErrorPageEnabled = false;

        // The helper is created before navigation so it exists when the page reports back that it
        // has loaded.
        _jsHelper = new JSHelper(this, webViewBrowswer);
        // The page name must match a file in the mapped Charts folder.
        _webBrowser.Source = new Uri("https://" + hostName + "/esri-chart-src.html");
      }

      // Catch and display error information & log error information using a framework utility.
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException("SpectralViewerViewModel", "OnWebViewInitializationCompleted", ex, "");
      }
    }

    private bool EnabledChartPaneDevTools()
    {
      bool enableDevTools = false;

      // Read from the current user's settings key for this product; when the key is missing, dev
      // tools stay off.
      var regKey = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID}\Settings");
      if (regKey != null)
      {
        var keyValue = regKey.GetValue("EnableChartPaneDevTools");
        // Only the value 1 enables dev tools; any other value, or no value, leaves them disabled.
        if ((keyValue != null) && (Convert.ToInt32(keyValue) == 1))
        {
          enableDevTools = true;
        }
        regKey.Close();
      }

      return enableDevTools;
    }
    #endregion

    #region Javascript-side initialization call.

    /// <summary>
    /// Called at the end of the loading of the JS script local to the WebBrowser that is the HTML 5 chart. It sends the culture,
    /// colors and mouse mode to the chart and creates the chart.
    /// </summary>
    /// <returns>A task for asynchronously completing this function which initializes the runtime environment for the local JS code.</returns>
    internal async Task OnJSHelperLoadCompletedAsync()
    {
      try
      {
        // Example: for "fr-CA" with no "fr-CA" folder, "fr" is used if that folder exists,
        // otherwise "en-US". The "en-US" folder itself is never checked.
        string chartPaneCulture = System.Globalization.CultureInfo.CurrentUICulture.Name;

        if (chartPaneCulture != "en-US" && !Directory.Exists(Path.Combine(RFxEditorConfigUtils.InstallPath, @"Resources\Charts\" + chartPaneCulture)))
        {
          // In this cases we can't find the specific culture, so we check if we have the 2 letter Language culture, and use it if it exists.
          // Otherwise we default to US English.
          if (Directory.Exists(Path.Combine(RFxEditorConfigUtils.InstallPath, @"Resources\Charts\" + System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)))
            chartPaneCulture = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
          else
            chartPaneCulture = "en-US";
        }

        SolidColorBrush bgColor = Application.Current.FindResource("Esri_ControlBackgroundBrush") as SolidColorBrush;
        CIMColor esriControlBackground = CIMColor.CreateRGBColor(bgColor.Color.R, bgColor.Color.G, bgColor.Color.B);
        // Two cultures are passed: CurrentCulture for number and date formatting, and the resolved
        // UI culture for the chart's text resources.
        _jsHelper.SetCulture(System.Globalization.CultureInfo.CurrentCulture.Name, chartPaneCulture, esriControlBackground);

        // Keeps the chart's selection colour the same as the map selection colour.
        _jsHelper.SetMiscColor(SelectionEnvironment.DefaultColor, MiscColorType.enumMiscColorType_Selection);

        // OnLoad sequence - Inform web side of mouse mode behavior so chart js can initialize mouse behavior appropriately.
        _jsHelper.SetMouseModeType(MouseMode, DisplaySettingsInternal.MouseWheelZoomsIn);

        // Send a couple of the theme colors from the ArcGIS Pro framework
        SolidColorBrush tooltipBgColorBrush = Application.Current.FindResource("Esri_Gray100") as SolidColorBrush;
        if (tooltipBgColorBrush != null)
        {
          // Only the tooltip background gets an explicit alpha; the other theme colours use the
          // default.
          CIMColor tooltipBgColor = CIMColor.CreateRGBColor(tooltipBgColorBrush.Color.R, tooltipBgColorBrush.Color.G, tooltipBgColorBrush.Color.B, 90);
          _jsHelper.SetMiscColor(tooltipBgColor, MiscColorType.enumMiscColorType_TooltipBG);
        }

        SolidColorBrush tooltipTextColorBrush = Application.Current.FindResource("Esri_Gray155") as SolidColorBrush;
        if (tooltipTextColorBrush != null)
        {
          CIMColor tooltipTextColor = CIMColor.CreateRGBColor(tooltipTextColorBrush.Color.R, tooltipTextColorBrush.Color.G, tooltipTextColorBrush.Color.B);
          _jsHelper.SetMiscColor(tooltipTextColor, MiscColorType.enumMiscColorType_TooltipText);
        }

        SolidColorBrush tooltipBorderColorBrush = Application.Current.FindResource("Esri_Gray140") as SolidColorBrush;
        if (tooltipBorderColorBrush != null)
        {
          CIMColor tooltipBorderColor = CIMColor.CreateRGBColor(tooltipBorderColorBrush.Color.R, tooltipBorderColorBrush.Color.G, tooltipBorderColorBrush.Color.B);
          _jsHelper.SetMiscColor(tooltipBorderColor, MiscColorType.enumMiscColorType_TooltipBorder);
        }

        SolidColorBrush tooltipTableRowOddBGColorBrush = Application.Current.FindResource("Esri_Gray115") as SolidColorBrush;
        if (tooltipTableRowOddBGColorBrush != null)
        {
          CIMColor tooltipTableRowOddBGColor = CIMColor.CreateRGBColor(tooltipTableRowOddBGColorBrush.Color.R, tooltipTableRowOddBGColorBrush.Color.G, tooltipTableRowOddBGColorBrush.Color.B);
          _jsHelper.SetMiscColor(tooltipTableRowOddBGColor, MiscColorType.enumMiscColorType_TooltipTableRowOddBG);

        }

        // Only the first load builds the initial chart with empty data. If the page loads again,
        // the existing chart, data and metadata are sent back.
        if (_CIMChart == null)
        {
          _CIMChart = GetInitialCIMChart();
          _jsonData = c_emptyJsonData;
          _seriesMetadata = c_emptyJsonData;
        }

        // The flag below is set only after CreateChart completes, so pane setup never runs against
        // a chart that does not exist yet.
        await _jsHelper.CreateChart(_jsonData, _CIMChart, _seriesMetadata, new Dictionary<string, object>());

        // Records the load so that, if the data source finishes loading later, that path can fill
        // the pane.
        _JSHelperLoadCompleted = true;

        // If the data source is already loaded, fill the pane now, because no later event will do
        // it.
        if (DataSourceIsLoaded == true)
        {
          SetContentToExistingSpectralSignaturePane();
        }
      }

      // Catch and display error information & log error information using a framework utility.
      catch (Exception e)
      {
        DataSourcesRasterUtils.ProcessException("SpectralViewerViewModel", "OnJSHelperLoadCompletedAsync", e, "");
      }
    }

    #endregion

    #region Javascript-side call backs to c# code.

    /// <summary>
    /// Called from the javascript side of the hosted web page when the chart is empty of series.
    /// </summary>
    internal void OnChartEmpty()
    {

    }

    /// <summary>
    /// Called from the Javascript side of our WebBrowser when the chart axes have been calculated. Updates the zoom positions
    /// of the CIM chart axes and, when the axis metadata has changed, the visible wavelength range and the RGB handle positions.
    /// </summary>
    /// <param name="axisMetadata">The axis metadata as a JSON string.</param>
    internal void OnChartAxisCalculatedAsync(string axisMetadata)
    {
      try
      {
        // Keep the previous metadata before parsing. Once the parse succeeds, the stored metadata
        // advances even if the chart check below returns early, so the next call compares against
        // this one.
        JObject originalAxisMetadataJO = _axisMetadataJO;
        _axisMetadataJO = JObject.Parse(axisMetadata);

        if (_CIMChart is null || _CIMChart.Axes.IsNullOrEmpty())
        {
          return;
        }

        if (_axisMetadataJO.ContainsKey(c_posX))
        {
          // Parsed with the invariant culture because the chart reports numbers with a '.'
          // separator whatever the UI culture is. Once posX is present, posY, scaleX and scaleY
          // must be present too; a missing one throws and is handled by the catch below.
          double posX = double.Parse((string)_axisMetadataJO[c_posX], NumberFormatInfo.InvariantInfo);
          double posY = double.Parse((string)_axisMetadataJO[c_posY], NumberFormatInfo.InvariantInfo);
          double scaleX = double.Parse((string)_axisMetadataJO[c_scaleX], NumberFormatInfo.InvariantInfo);
          double scaleY = double.Parse((string)_axisMetadataJO[c_scaleY], NumberFormatInfo.InvariantInfo);

          // This only ever raises the flag. Returning to the unzoomed values does not clear it
          // here.
          if (posX != 0 || posY != 0 || scaleX != 1 || scaleY != 1 )
            CanResetNavigation = true;

          // posX/posY is the pan position within the part of the axis left over after zooming, and
          // scaleX/scaleY is the visible fraction. Both are in 0..1 chart-relative units. For posX
          // 0.5 and scaleX 0.4, minX is 0.5 * 0.6 = 0.3 and maxX is 0.7. Unzoomed (pos 0, scale 1)
          // gives 0..1.
          double minX = posX * (1.0 - scaleX);
          double minY = posY * (1.0 - scaleY);
          double maxX = minX + scaleX;
          double maxY = minY + scaleY;

          // Assumes the first CIM axis is X and the second is Y, so at least two axes must exist.
          CIMChartAxis x = _CIMChart.Axes.First();
          CIMChartAxis y = _CIMChart.Axes[1];

          // Write the CIM zoom positions only when at least one of them differs from what the axes
          // already hold.
          if (minX != x.ZoomStartPosition || maxX != x.ZoomEndPosition || minY != y.ZoomStartPosition || maxY != y.ZoomEndPosition)
          {
            x.ZoomStartPosition = minX;
            x.ZoomEndPosition = maxX;
            y.ZoomStartPosition = minY;
            y.ZoomEndPosition = maxY;
          }
        }

        // On the first call the previous metadata is null, so this is always true and the visible
        // range is set at least once.
        if (AxisMetadataChanged(originalAxisMetadataJO, _axisMetadataJO))
        {
          // The visible wavelength range comes straight from the chart's X axis limits, so it
          // follows zoom and pan.
          _minVisibleWavelength = Double.Parse((string)_axisMetadataJO[c_axisXMin], NumberFormatInfo.InvariantInfo);
          _maxVisibleWavelength = Double.Parse((string)_axisMetadataJO[c_axisXMax], NumberFormatInfo.InvariantInfo);

          // Once we have the axis limit metadata, we should reset the RGB handle positions. This will allow them to adjust to
          // updates to the axis (in particular, the effects of zooming).
          ResetRGBHandlesPositions();

          // Indices 0, 1 and 2 are the R, G and B handles.
          for (int bandIndex = 0; bandIndex < 3; bandIndex++)
          {
            UpdateChartRGBHandlePosition(bandIndex);
          }

          // The host pane is notified only after the range and handles are updated, so it reads
          // the new values.
          _specSignaturePaneHostVM?.OnChartMetaDataChanged();
        }
      }

      // Catch and display error information & log error information using a framework utility.
      catch (Exception e)
      {
        DataSourcesRasterUtils.ProcessException("SpectralViewerViewModel", "OnChartAxisCalculatedAsync", e, "");
      }
    }

    /// <summary>
    /// Compares only the keys in c_axisMetadataProperties; any other key is ignored. Both null
    /// counts as unchanged, and exactly one null counts as changed.
    /// </summary>
    private static bool AxisMetadataChanged(JObject originalAxisMetadataJO, JObject newAxisMetadataJO)
    {
      if (originalAxisMetadataJO is null && newAxisMetadataJO is null)
        return false;

      if (originalAxisMetadataJO is null && !(newAxisMetadataJO is null) ||
          !(originalAxisMetadataJO is null) && newAxisMetadataJO is null)
        return true;

      // Having established both of the Axis metaData JSON objects are not null, now iterate across the properties looking for a change in value
      // of the item.  If the value is null, continue because we don't want to automatically assume a change occurred because one axis metadata
      // structure is absent this particular named property.
      foreach (string propertyName in c_axisMetadataProperties)
      {
        // A JSON null is stored as a null-typed token, not a null reference, so a property
        // explicitly set to null still counts as present here.
        bool hasOriginalProperty = originalAxisMetadataJO.TryGetValue(propertyName, out JToken token1) && !ReferenceEquals(token1, null);
        bool hasNewProperty = newAxisMetadataJO.TryGetValue(propertyName, out JToken token2) && !ReferenceEquals(token2, null);

        // In either of these cases, the javascript axis metadata structure has changed, so go ahead and update the CIM chart and its locations to correspond to the
        // updated Chart Minimum and Charm Maximum axis values. 
        if ((hasOriginalProperty == true && hasNewProperty == false) ||
            (hasOriginalProperty == false && hasNewProperty == true))
          return true;

        // When both have the property we check against the string values; if they don't, then we need to update the CIM chart and its locations to correspond
        // to the updated Chart Minimum and Charm Maximum axis values. 
        if ((hasOriginalProperty == true && hasNewProperty == true) && (string)token1 != (string)token2)
          return true;
      }

      // Every listed property is either absent from both or has the same string in both.
      return false;
    }
    #endregion
  }
}
