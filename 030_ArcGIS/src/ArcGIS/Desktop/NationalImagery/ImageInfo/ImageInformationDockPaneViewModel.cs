/*
 * Drives the image information dock pane for the single raster layer selected in the table of
 * contents. It shows the layer's metadata, spatial reference, sub-raster georeferencing, spectral
 * bands and per-pixel location values. RefreshAsync loads the layer-level data when the pane is
 * shown or the selection changes. Throttled CoordinateReadout changes from the active map view
 * call UpdateInformationAsync, which queries pixel information and then fills the location rows
 * and band values. A finished point sketch puts the pane in the Locked state, in which cursor
 * updates are ignored until ClearLockedState or EnableLiveMode unlocks it. Location rows are
 * shared ExpandoObject pairs whose Value and IsVisible are changed in place and redisplayed
 * through a filtered collection view.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Raster;
using ArcGIS.Desktop.Internal.NationalImagery;
using ArcGIS.Desktop.Internal.NationalImagery.Utilities.MapTools;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NationalImagery.CommonUtilities;
using ArcGIS.Desktop.NationalImagery.ImageSupportData;
using ArcGIS.Desktop.NationalImagery.LocalResources;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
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
using System.Windows.Input;
using System.Windows.Media;
using Geometry = ArcGIS.Core.Geometry.Geometry;


namespace ArcGIS.Desktop.NationalImagery.ImageInfo
{
    /// <summary>
    /// Also exposes the nested ImageSupportDataViewModel and a Search pass-through, so image
    /// support data can be queried from this pane (ABPP in RefreshAsync, for example).
    /// </summary>
    internal class ImageInformationDockPaneViewModel : DockPane, IImageSupportDataViewModel
    {
        /// <summary>
        /// Looked up through DockPaneManager by the static Show method; if no pane is registered
        /// under this ID, Show does nothing.
        /// </summary>
        private const string _dockPaneID = "esri_nationalImagery_imageInformationDockPane";

        private string _mapName = "";
        private string _layerName = "";
        private ImageSupportDataViewModel _imageSupportDataViewModel;
        /// <summary>
        /// Created once in the constructor and never replaced; every LocationInformation wrapper
        /// and the collection view read these same row objects, so updates only mutate their Value
        /// or IsVisible members.
        /// </summary>
        private List<dynamic> _locationPropertyPairs;
        private List<dynamic> _rasterPropertyPairs;
        private List<GeoFormat> _favoriteGeoFormats;
        private List<GeoFormat> _geoFormats;
        /// <summary>
        /// The localized labels double as row names in _locationPropertyPairs and as item strings
        /// in GeoFormatSettingsVM, so lookups by label in UpdateLocations,
        /// UpdateLocationInformationAsync and the view filter depend on these strings matching
        /// exactly.
        /// </summary>
        private readonly Dictionary<GeoFormat, string> GeoFormatDisplayLabels = new Dictionary<GeoFormat, string>
        {
            {GeoFormat.LatLonDeg, ImageInformationResources.Decimal},
            {GeoFormat.LatLonDMS, ImageInformationResources.DMS},
            {GeoFormat.UTM, ImageInformationResources.UTM},
            {GeoFormat.MGRS, ImageInformationResources.MGRS},
        };
        private DateTime _lastLocationUpdate;
        /// <summary>
        /// Passed to _updateThrottle.Throttle in OnPropertyChanged to limit how often cursor
        /// movement starts a new pixel query.
        /// </summary>
        private int _locationUpdateIntervalInMilliseconds = 50;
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
        /// Id of the overlay graphic drawn for the locked point; null until the first point sketch
        /// finishes.
        /// </summary>
        private int? _graphicId = null;
        private LockedStatus _paneStatus = LockedStatus.Unlocked;
        private SketchToolset _sketchToolset;
        /// <summary>
        /// Toolbar content rebuilt by InitializeSketchTools; index 0 is the live-mode toggle, which
        /// EnableLiveMode relies on when it re-checks that toggle.
        /// </summary>
        private List<object> _lockedPointTools;

        protected ImageInformationDockPaneViewModel()
        {
            // Created without a data connection here; RefreshAsync later initializes it with the
            // selected layer's serialized data connection XML.
            _imageSupportDataViewModel = new ImageSupportDataViewModel(null);
            _lastLocationUpdate = DateTime.Now;

            // Each field is looked up in the quick view property set by RefreshAsync. Source names
            // a nested property set that is searched first, and Name is the key inside it.
            RasterPropertyFields = new RefreshableCollection<RasterPropertyField>();
            RasterPropertyFields.Add(new RasterPropertyField { Name = "SensorName", Source = "RasterMetadata" });
            RasterPropertyFields.Add(new RasterPropertyField { Name = "AcquisitionDate", Source = "RasterMetadata" });
            RasterPropertyFields.Add(new RasterPropertyField { Name = "SensorAzimuth", Source = "RasterMetadata" });
            RasterPropertyFields.Add(new RasterPropertyField { Name = "SunAzimuth", Source = "RasterMetadata" });

            // Keys read from each geometric transform's SensorProperties dictionary in
            // PopulateLocationDetailsDisplayProperties; only entries whose Source is
            // "SensorProperties" are used there, and their order is the display order.
            SensorPropertyFields = new RefreshableCollection<RasterPropertyField>();
            SensorPropertyFields.Add(new RasterPropertyField { Name = "sensor_mode", Source = "SensorProperties" });
            SensorPropertyFields.Add(new RasterPropertyField { Name = "Mode", Source = "SensorProperties" });
            SensorPropertyFields.Add(new RasterPropertyField { Name = "sensor_type", Source = "SensorProperties" });
            SensorPropertyFields.Add(new RasterPropertyField { Name = "Type", Source = "SensorProperties" });
            SensorPropertyFields.Add(new RasterPropertyField { Name = "image_domain", Source = "SensorProperties" });
            SensorPropertyFields.Add(new RasterPropertyField { Name = "height_domain", Source = "SensorProperties" });
            SensorPropertyFields.Add(new RasterPropertyField { Name = "Class", Source = "SensorProperties" });
            SensorPropertyFields.Add(new RasterPropertyField { Name = "SpatialReference", Source = "SensorProperties" });

            _favoriteGeoFormats = new List<GeoFormat>();
            _favoriteGeoFormats.Add(GeoFormat.LatLonDeg);

            _geoFormats = new List<GeoFormat>();
            _geoFormats.Add(GeoFormat.LatLonDeg);
            _geoFormats.Add(GeoFormat.LatLonDMS);
            _geoFormats.Add(GeoFormat.UTM);
            _geoFormats.Add(GeoFormat.MGRS);

            // Its SelectedItems decide which geo-format rows pass LocationInformationView_Filter;
            // only the decimal label is selected at start, so the main view initially shows image
            // XY, GSD XY and decimal coordinates.
            GeoFormatSettingsVM = new CheckBoxGridViewModel();
            GeoFormatSettingsVM.ValueField = ImageInformationResources.Format;
            GeoFormatSettingsVM.Items = new List<string> { ImageInformationResources.Decimal, ImageInformationResources.DMS, ImageInformationResources.UTM, ImageInformationResources.MGRS };
            GeoFormatSettingsVM.SelectedItems = new List<string> { ImageInformationResources.Decimal };

            // Row order is image XY, GSD XY, then one row per entry of _geoFormats, giving six
            // rows that all start at the "-" placeholder.
            _locationPropertyPairs = new List<dynamic>();
            _locationPropertyPairs.Add(CreateDynamicNameValuePair(ImageInformationResources.ImageXY, "-"));
            _locationPropertyPairs.Add(CreateDynamicNameValuePair(ImageInformationResources.GSDXY, "-"));

            foreach (var geoFormat in _geoFormats)
            {
                _locationPropertyPairs.Add(CreateDynamicNameValuePair(GeoFormatDisplayLabels[geoFormat], "-"));
            }
            LocationInformation = new ReadOnlyCollection<dynamic>(_locationPropertyPairs);
            GeometricFunctionDisplayArguments = null; // Populated when an image is loaded

            // Most commands can always execute. The geodata command needs a non-empty string
            // parameter, and the image support data command depends on
            // CanShowImageSupportDataPane.
            _clearCommand = new ArcGIS.Desktop.Framework.RelayCommand(() => ClearLockedState(), () => true);
            _copyCoordinateCommand = new ArcGIS.Desktop.Framework.RelayCommand((obj) => CopyCoordinate(obj), () => true);
            _updateLocationsCommand = new ArcGIS.Desktop.Framework.RelayCommand((obj) => UpdateLocations(obj), () => true);
            // The parameter is expected to be a georeferencing entry's XformXML string; null or
            // empty disables the command, so the placeholder entries with empty or null XML cannot
            // open it.
            _showGeodataXformCommand = new ArcGIS.Desktop.Framework.RelayCommand((obj) => GeodataXformUtilities.ShowGeodataXformXML(obj as string), (obj) => !string.IsNullOrEmpty(obj as string));
            _showConfigurationViewCommand = new ArcGIS.Desktop.Framework.RelayCommand(() => ShowConfigurationView(), () => true);
            _showLocationDetailsViewCommand = new ArcGIS.Desktop.Framework.RelayCommand(() => ShowLocationDetailsView(), () => true);
            _showMainViewCommand = new ArcGIS.Desktop.Framework.RelayCommand(() => ShowMainView(), () => true);
            _showImageSupportDataPaneCommand = new ArcGIS.Desktop.Framework.RelayCommand(() => ShowImageSupportDataPane(), CanShowImageSupportDataPane);
            // Receives the dropdown's selected item, which is matched by name against
            // ImageInformation.SubRasters.
            _switchSubRasterCommand = new RelayCommand((obj) => rasterDropdown_SelectionChanged(obj), () => true);
        }

        /// <summary>
        /// Called when the pane is initialized.
        /// </summary>
        protected async override Task InitializeAsync()
        {
            // The toolbar is built before the first RefreshAsync so LockedPointTools exists even
            // when no layer is selected; RefreshAsync rebuilds it again once a layer's data
            // connection loads.
            await base.InitializeAsync();
            InitializeSketchTools();
            ShowNotification(MessageType.Information, ImageInformationResources.TrackCursorModeTip);
            await RefreshAsync();
        }

        public RelayCommand ClearCommand
        {
            get
            {
                return _clearCommand;
            }
        }

        /// <summary>
        /// Returns the pane to Unlocked so throttled cursor updates resume, and removes the locked
        /// point's overlay graphic if one was drawn.
        /// </summary>
        private void ClearLockedState()
        {
            PaneStatus = LockedStatus.Unlocked;

            if (_graphicId.HasValue)
            {
                _sketchToolset.RemoveOverlayGraphic(_graphicId.Value);
            }
        }

        public RelayCommand CopyCoordinateCommand
        {
            get
            {
                return _copyCoordinateCommand;
            }
        }

        /// <summary>
        /// Copies the specified string value to the windows clipboard.
        /// </summary>
        /// <param name="coordinate"></param>
        private void CopyCoordinate(object coordinate)
        {
            // Non-string parameters are ignored; the clipboard is cleared before the text is set.
            if (coordinate is string coordinateStr)
            {
                System.Windows.Clipboard.Clear();
                System.Windows.Clipboard.SetText(coordinateStr.ToString());
            }           
        }

        public RelayCommand UpdateLocationsCommand
        {
            get
            {
                return _updateLocationsCommand;
            }
        }

        /// <summary>
        /// Maps a display label back to its GeoFormat and flips that row's IsVisible. For example,
        /// the UTM label finds GeoFormat.UTM, then the row with that label, and toggles it, so
        /// UpdateLocationInformationAsync starts or stops filling its Value.
        /// </summary>
        public void UpdateLocations(object geoFormatDisplayLabel)
        {
            if (geoFormatDisplayLabel is string)
            {
                var geoFormat = GeoFormatDisplayLabels.FirstOrDefault(x => x.Value == geoFormatDisplayLabel as string).Key;
                var converted = _locationPropertyPairs.Find(x => x.Name == GeoFormatDisplayLabels[geoFormat]);

                if (converted != null)
                {
                    converted.IsVisible = !converted.IsVisible;
                }
            }
            // A new wrapper is a different reference, so SetProperty raises a change for
            // LocationInformation even though the same underlying list is wrapped.
            LocationInformation = new ReadOnlyCollection<dynamic>(_locationPropertyPairs);
        }

        public RelayCommand SwitchSubRasterCommand
        {
            get
            {
                return _switchSubRasterCommand;
            }
        }

        /// <summary>
        /// Rebuilds the georeferencing display for the chosen sub-raster.
        /// PopulateLocationDetailsDisplayProperties writes the backing field directly without
        /// notification, so the following copy through the property setter is what tells the view
        /// to update.
        /// </summary>
        private void rasterDropdown_SelectionChanged(object selectedItem)
        {
            if (selectedItem != null)
            {
                var matchedSubRaster = ImageInformation.SubRasters.Find(sr => sr.Name == selectedItem as string);

                if (matchedSubRaster != null)
                {
                    PopulateLocationDetailsDisplayProperties(matchedSubRaster);
                    RasterGeoreferencingDisplayInfos = new List<GeoreferencingDisplayInfo>(_rasterGeoreferencingDisplayInfos);
                }
            }
        }

        #region Configuration properties

        public RelayCommand ShowConfigurationViewCommand
        {
            get
            {
                return _showConfigurationViewCommand;
            }
        }

        public void ShowConfigurationView()
        {
            // Switching ViewMode raises a property change through SetProperty; none of the three
            // view modes reloads data.
            ViewMode = ViewMode.Configuration;
        }

        public RelayCommand ShowGeodataTransformCommand
        {
            get
            {
                return _showGeodataXformCommand;
            }
        }

        #endregion Configuration properties



        #region Location details by sensor model properties

        public RelayCommand ShowLocationDetailsViewCommand
        {
            get
            {
                return _showLocationDetailsViewCommand;
            }
        }

        public void ShowLocationDetailsView()
        {
            ViewMode = ViewMode.LocationDetails;
        }

        #endregion Location details by sensor model properties



        #region Main view properties

        public RelayCommand ShowMainViewCommand
        {
            get
            {
                return _showMainViewCommand;
            }
        }

        public void ShowMainView()
        {
            ViewMode = ViewMode.Main;
            // Re-running the filter applies any format choices made in the configuration view
            // before the main view is shown again.
            LocationInformationView?.Refresh();
        }

        #endregion Main view properties



        #region Image Support Data pane properties

        public RelayCommand ShowImageSupportDataPaneCommand
        {
            get
            {
                return _showImageSupportDataPaneCommand;
            }
        }

        /// <summary>
        /// Disables the command while the host-mode flag checked here is set; otherwise the command
        /// is always enabled.
        /// </summary>
        private bool CanShowImageSupportDataPane()
        {
            return !NationalImageryUtilities.IsRunningAsDrone2Map;
        }

        /// <summary>
        /// Delegates to the image support data pane's own static Show.
        /// </summary>
        public void ShowImageSupportDataPane()
        {
            ImageSupportDataDockPaneViewModel.Show();
        }

        #endregion Image Support Data pane properties



        #region Image Location SketchToolset

        /// <summary>
        ///  Currently selected cursor mode.
        /// </summary>
        public LockedStatus PaneStatus
        {
            // The getter is private, so other code reads the state through InfoIsLocked; the
            // setter raises a change through SetProperty.
            private get
            {
                return _paneStatus;
            }
            set
            {
                SetProperty(ref _paneStatus, value, () => PaneStatus);
            }
        }

        /// <summary>
        /// Gets whether or not the current mode is Locked.
        /// </summary>
        /// <returns>Whether or not the current cursor mode is locked.</returns>
        public bool InfoIsLocked()
        {
            return PaneStatus == LockedStatus.Locked;
        }

        /// <summary>
        /// List of sketch tools for the locked point tools toolbar.
        /// </summary>
        public ReadOnlyCollection<object> LockedPointTools
        {
            get
            {
                // Returns a new read-only wrapper on every read; InitializeSketchTools replaces
                // the list and then raises the change itself.
                return new ReadOnlyCollection<object>(_lockedPointTools);
            }
        }

        /// <summary>
        /// Initializes the sketch tools.
        /// </summary>
        private void InitializeSketchTools()
        {
            // Rebuilding the tools always starts unlocked. The toolset object is created once; on
            // later calls it is uninitialized before being initialized again for the current
            // active map view, whose URI may be null when there is none.
            PaneStatus = LockedStatus.Unlocked;

            if (_sketchToolset == null)
            {
                _sketchToolset = new SketchToolset();
            }
            else
            {
                _sketchToolset.Uninitialize();
            }

            // Registers a single point sketch tool; each finished sketch is passed to
            // ProcessFinishedSketchAsync, which draws the point and locks the pane.
            _sketchToolset.Initialize(
                "imageInformationPaneTools",
                NationalImageryModule.MappingInternal.ActiveMapView?.MapURI,
                new[]
                {
                    new SketchToolInfo("point", SketchToolType.Point, false)
                },
                (sketchInfo) =>
                {
                    return ProcessFinishedSketchAsync(sketchInfo);
                });
            _sketchToolset.Activate();

            _lockedPointTools = new List<object>();

            // The live-mode toggle must be added first so it sits at index 0. It can execute only
            // while the module has a most recently selected raster layer, and it starts checked
            // because the pane starts unlocked.
            var liveModeCommandInfo = new ToggleCommandInfo(
                new RelayCommand(
                    async () =>
                    {
                        await EnableLiveMode();
                    },
                    () => IsLiveModeEnabled()),
                null,
                ImageInformationResources.TrackCursor,
                ImageInformationResources.TrackCursorModeTip,
                Application.Current.Resources["EditingSelectVertex16"] as ImageSource,
                null,
                toolbarID: "imageInformationPaneTools_trackCursor")
            {
                IsChecked = true
            };

            _lockedPointTools.Add(liveModeCommandInfo);
            
            // The toolset's sketch tools follow the toggle, so clicking the point tool is what
            // switches from live tracking to a locked point.
            foreach (object tool in _sketchToolset.SketchTools)
            {
                _lockedPointTools.Add(tool);
            }

            _lockedPointTools.Add(new CommandSeparator());

            // Enabled only while locked. It navigates to the locked point's graphic, passing 0 if
            // no graphic id has been recorded.
            var zoomToExtentInfo = new CommandInfo(
                new RelayCommand(
                    async () =>
                    {
                        await _sketchToolset?.NavigateToAsync(_graphicId ?? default);
                    },
                    () => InfoIsLocked()),
                null,
                ImageInformationResources.ZoomTo,
                ImageInformationResources.ZoomToPointTooltip,
                Application.Current.Resources["ZoomGeneric16"] as ImageSource,
                null,
                toolbarID: "imageInformationPaneTools_zoomTo");

            _lockedPointTools.Add(zoomToExtentInfo);
            _lockedPointTools.Add(new CommandSeparator());

            // Same effect as ClearCommand, offered on the toolbar and enabled only while a point
            // is locked.
            var deleteInfo = new CommandInfo(
                new RelayCommand(
                    () =>
                    {
                        ClearLockedState();
                    },
                    () => InfoIsLocked()),
                null,
                ImageInformationResources.Delete,
                ImageInformationResources.DeletePointTooltip,
                Application.Current.Resources["GenericDeleteRed16"] as ImageSource,
                null,
                toolbarID: "imageInformationPaneTools_clear");

            _lockedPointTools.Add(deleteInfo);
            // Needed because LockedPointTools has no setter that would raise the change when the
            // list is replaced.
            NotifyPropertyChanged("LockedPointTools");
        }

        /// <summary>
        /// Processes the sketch.
        /// </summary>
        /// <param name="sketchInfo">Finished sketch information.</param>
        private async Task ProcessFinishedSketchAsync(SketchInfo sketchInfo)
        {
            // A cancelled or empty sketch leaves the current lock and graphic untouched.
            if (sketchInfo == null || sketchInfo.FinishedSketch == null)
            {
                return;
            }

            try
            {
                // Only one locked point graphic is kept: the previous one is removed before the
                // new one is added and its id stored.
                if (_graphicId.HasValue)
                {
                    _sketchToolset.RemoveOverlayGraphic(_graphicId.Value);
                }

                Geometry updateGeometry = sketchInfo.FinishedSketch;
                _graphicId = await _sketchToolset.AddOverlayGraphicAsync(updateGeometry, sketchInfo.SketchSymbol);
                // Any exception from the graphic calls is swallowed, so LockPoint is skipped and
                // PaneStatus keeps its previous value.
                LockPoint(updateGeometry);
            }
            catch (Exception)
            {
                // Do nothing.
            }
        }

        /// <summary>
        /// Checks whether or not Live cursor tracking mode is enabled.
        /// </summary>
        /// <returns>Whether or not Live cursor tracking mode is enabled.</returns>
        private bool IsLiveModeEnabled()
        {
            // Live cursor tracking can only be toggled when the module holds a most recently
            // selected raster layer.
            return NationalImageryModule.MapTOC_MostRecentlySelectedRasterLayer != null;
        }

        /// <summary>
        /// Enables the Live cursor tracking mode.
        /// </summary>
        /// <returns>Task to enables the Live cursor tracking mode.</returns>
        private async Task EnableLiveMode()
        {
            // Unlocks and removes the locked graphic, then deactivates the sketch tool so map
            // clicks no longer place points, and finally re-checks the toggle at index 0. The
            // count guard stops before index 0 is read from an empty list.
            ClearLockedState();

            if (_lockedPointTools.Count < 1)
            {
                return;
            }

            await _sketchToolset.DeactivateToolAsync();
            (_lockedPointTools[0] as ToggleCommandInfo).IsChecked = true;
        }

        #endregion



        /// <summary>
        /// UpdateInformationAsync is async void and not awaited, so PaneStatus becomes Locked
        /// before the pixel query completes. Because a geometry is passed, forceUpdate is true and
        /// the location and band updates still run despite the lock.
        /// </summary>
        private void LockPoint(Geometry geometry)
        {
            UpdateInformationAsync(geometry);
            PaneStatus = LockedStatus.Locked;
        }

        /// <summary>
        /// Builds a bindable row as an ExpandoObject so the views can bind by member name. Name is
        /// used for lookups and DisplayName for display; both start as the key. Value and IsVisible
        /// can be changed later, and IsReadOnly is always true.
        /// </summary>
        internal static dynamic CreateDynamicNameValuePair(string key, dynamic value, bool isVisible = true)
        {
            dynamic expando = new ExpandoObject();
            expando.Name = key;
            expando.DisplayName = key;
            expando.Value = value;
            expando.IsVisible = isVisible;
            expando.IsReadOnly = true;
            return expando;
        }

        /// <summary>
        /// Rebuilds one GeoreferencingDisplayInfo per geometric transform of the sub-raster, then
        /// rebuilds GeometricFunctionDisplayArguments from the sub-raster's function arguments. The
        /// placeholder transform is added to the sub-raster itself, so it stays on the
        /// ImageInformation object.
        /// </summary>
        private void PopulateLocationDetailsDisplayProperties(SubRaster subRaster)
        {
            _rasterGeoreferencingDisplayInfos = new List<GeoreferencingDisplayInfo>(); // Must instantiate new variable (not just clear) to work with UI slider position

            if (subRaster.GeometricInfo == null)
            {
                subRaster.GeometricInfo = new List<GeometricTransform>();
            }
            // After the previous step only the empty case can apply. The placeholder makes the
            // loop produce at least one display entry, so column headers still appear.
            if (subRaster.GeometricInfo == null || subRaster.GeometricInfo.Count == 0)
            {
                // Add empty placeholder to display future column headers
                subRaster.GeometricInfo.Add(new GeometricTransform
                {
                    XformXML = "",
                    SensorProperties = new Dictionary<string, dynamic>(),
                });
            }

            foreach (GeometricTransform geometricInfo in subRaster.GeometricInfo)
            {
                // Reset georeferencing info
                var georeferencingInfo = new GeoreferencingDisplayInfo()
                {
                    SensorDetailProperties = new List<dynamic>(),
                    LocationProperties = null, // Populated further below
                    XformXML = geometricInfo.XformXML,
                };


                // Populate sensor details display properties

                if (geometricInfo.SensorProperties != null)
                {
                    foreach (RasterPropertyField field in SensorPropertyFields)
                    {
                        // Skips any field whose Source is not "SensorProperties".
                        if (field.Source != "SensorProperties") continue;

                        var fieldName = field.Name;
                        dynamic rawFieldValue = "";

                        // A missing key leaves rawFieldValue as "", which the filter below drops,
                        // so absent sensor properties produce no row.
                        if (geometricInfo.SensorProperties.ContainsKey(fieldName))
                        {
                            geometricInfo.SensorProperties.TryGetValue(fieldName, out rawFieldValue);
                        }

                        // A null value also becomes "" and is dropped.
                        var value = rawFieldValue?.ToString() ?? "";

                        // A JSON object is shown as a bounding region and must carry xmin, ymin,
                        // xmax and ymax, or ToString is called on a missing token and throws. For
                        // example, xmin 0, ymin 0, xmax 100, ymax 50 gives "[ 0, 0 ] - [ 100, 50
                        // ]".
                        if (rawFieldValue is JObject jobject)
                        {
                            JObject boundingRegion = JObject.FromObject(rawFieldValue);
                            var xMin = boundingRegion["xmin"].ToString();
                            var yMin = boundingRegion["ymin"].ToString();
                            var xMax = boundingRegion["xmax"].ToString();
                            var yMax = boundingRegion["ymax"].ToString();
                            value = $"[ {xMin}, {yMin} ] - [ {xMax}, {yMax} ]";
                        }
                        else if (rawFieldValue is JArray jarray)
                        {
                            JArray resolution = JArray.FromObject(rawFieldValue);
                            value = $"[ {resolution[0].ToString()}m, {resolution[1].ToString()}m ]";
                        }

                        // Empty values and the two UNKNOWN markers are dropped, so only real
                        // sensor values get a row.
                        if (value != "" && value != "UNKNOWN" && value != "UNKNOWN_STRING")
                        {
                            georeferencingInfo.SensorDetailProperties.Add(CreateDynamicNameValuePair(ResourcesHelper.GetDisplayName(fieldName), value));
                        }
                    }
                }

                // LocationProperties wraps the same list as SensorDetailProperties, so both expose
                // identical rows.
                georeferencingInfo.LocationProperties = new ReadOnlyCollection<dynamic>(georeferencingInfo.SensorDetailProperties);

                // Set sensor model
                georeferencingInfo.SensorModel = geometricInfo.SensorProperties != null && geometricInfo.SensorProperties.ContainsKey("sensor_model") ? geometricInfo.SensorProperties["sensor_model"]?.ToString() ?? ImageInformationResources.NoSensorModelTerm : ImageInformationResources.NoSensorModelTerm;

                // Entries are added to the backing field only; callers copy the list into
                // RasterGeoreferencingDisplayInfos to notify the view.
                _rasterGeoreferencingDisplayInfos.Add(georeferencingInfo);
            }


            // Populate geometric arguments

            GeometricFunctionDisplayArguments = null; // Indicates no geometric arguments found
            // When the sub-raster has no argument dictionary, the property stays null, which marks
            // that no geometric arguments exist.
            if (subRaster.GeometricFunctionArguments != null)
            {
                var geometricFunctionDisplayArguments = new List<dynamic>();
                foreach (KeyValuePair<string, dynamic> entry in subRaster.GeometricFunctionArguments)
                {
                    var fieldName = entry.Key;
                    var fieldValue = entry.Value?.ToString();

                    // The "-9999" value is displayed as "Undefined" rather than as the number.
                    if (fieldValue == "-9999")
                    {
                        fieldValue = "Undefined";
                    }

                    // Arguments whose value is null are left out entirely.
                    if (fieldValue != null)
                    {
                        geometricFunctionDisplayArguments.Add(CreateDynamicNameValuePair(fieldName, fieldValue));
                    }
                }
                GeometricFunctionDisplayArguments = new ReadOnlyCollection<dynamic>(geometricFunctionDisplayArguments);
            }
        }

        /// <summary>
        /// Returns every display property to its empty state when no layer is usable. It is async
        /// void, so callers continue before EnableLiveMode finishes. Location rows are reset in
        /// place because the same row objects back every wrapper and the collection view.
        /// </summary>
        async void ResetInfo()
        {
            foreach (var item in LocationInformation)
            {
                item.Value = "-";
            }

            // Rebuilding the rows with "-" keeps every field label visible while no layer is
            // loaded.
            _rasterPropertyPairs = new List<dynamic>();
            foreach (RasterPropertyField field in RasterPropertyFields)
            {
                var fieldName = field.Name;
                dynamic fieldValue = "-";
                _rasterPropertyPairs.Add(CreateDynamicNameValuePair(ResourcesHelper.GetDisplayName(fieldName), fieldValue));
            }

            RasterProperties = new ReadOnlyCollection<dynamic>(_rasterPropertyPairs);
            SubRasterNames = new ObservableCollection<string>();
            _rasterGeoreferencingDisplayInfos = new List<GeoreferencingDisplayInfo>();
            GeometricFunctionDisplayArguments = null;

            MapName = "-";
            LayerName = "-";
            RawPixelColor = null;

            SpectralBands = null;
            // Replaced with a fresh empty object rather than null.
            ImageInformation = new ImageInformation();

            Projection = "";
            HorizontalDatum = "";
            VerticalDatum = "";
            CoordinateSystem = "";

            // Set to "Live" icon
            await EnableLiveMode();
        }

        /// <summary>
        /// Loads everything for the first selected layer in order: map and layer names, image
        /// support data, toolbar, quick view properties, spectral maximum, raster properties,
        /// spatial reference, image information and colorizer. DataSourceIsLoaded is set false
        /// first and true only at the very end, so every early return leaves it false.
        /// </summary>
        protected async Task RefreshAsync()
        {
            DataSourceIsLoaded = false;
            if (AreNoLayersSelected())
            {
                ResetInfo();
                return;
            }

            // Removing the handler before adding it keeps repeated refreshes from attaching
            // OnPropertyChanged more than once.
            NationalImageryModule.MappingInternal.ActiveMapView.PropertyChanged -= OnPropertyChanged;
            NationalImageryModule.MappingInternal.ActiveMapView.PropertyChanged += OnPropertyChanged;

            var mapView = MapView.Active;
            if (mapView == null)
            {
                return;
            }

            // Only the first selected layer is used; SelectedLayersChanged avoids calling this
            // method when more than one layer is selected.
            var selectedLayers = new List<Layer>(mapView.GetSelectedLayers());
            var selectedLayer = selectedLayers[0];

            MapName = mapView.Map.Name;
            LayerName = selectedLayer.Name;

            // Without a serialized data connection nothing more can be queried, so the refresh
            // stops with the names set and DataSourceIsLoaded false.
            var dataConnectionXml = await DataConnectionHelper.GetSerializedXml(selectedLayer);
            if (dataConnectionXml == null || dataConnectionXml.Length == 0)
            {
                return;
            }

            // Must run before GetISDValueAsIntegerAsync below, which searches this support data
            // for ABPP.
            await _imageSupportDataViewModel.InitializeImageSupportDataAsync(dataConnectionXml);

            // Rebuilds the toolbar and sketch toolset for the current map, which also resets the
            // pane to Unlocked.
            InitializeSketchTools();

            Internal.DesktopService.INativePropertySet rasterDatasetInfoPropertySet = null;
            // A failing query is treated like a missing result: the refresh stops.
            try
            {
                rasterDatasetInfoPropertySet = await NationalImageryModule.QueryImageQuickViewPropertiesAsync(selectedLayer);
            }
            catch { }

            if (rasterDatasetInfoPropertySet == null)
            {
                return;
            }

            // The largest band statistic is preferred as the spectral scale. Otherwise 2 is raised
            // to the ABPP bit depth from support data, or to 8 if none is found. For example, ABPP
            // "11" gives 2048, and no statistics and no ABPP give 256.
            int maximumBandValue = GetMaximumBandValue(rasterDatasetInfoPropertySet);

            if (maximumBandValue > 0)
            {
                SpectralMaxValue = maximumBandValue;
            }
            else
            {
                int? bits = await GetISDValueAsIntegerAsync("ABPP");

                SpectralMaxValue = (int)Math.Pow(2, bits ?? 8);
            }

            // Each field is resolved in this order: the nested property set named by Source, then
            // a top-level key with the field's name, then "-" for UpAngle or NorthAngle; otherwise
            // it stays null and is shown as NoDataValue.
            var rasterPropertyPairs = new List<dynamic>();
            foreach (RasterPropertyField field in RasterPropertyFields)
            {
                var fieldName = field.Name;
                dynamic fieldValue = null;

                if (rasterDatasetInfoPropertySet.ContainsKey(field.Source))  // ex: StatisticsInfo
                {
                    var nestedProperty = rasterDatasetInfoPropertySet.GetValue(field.Source) as Internal.DesktopService.INativePropertySet;

                    if (nestedProperty.ContainsKey(fieldName))
                    {
                        fieldValue = nestedProperty.GetValue(fieldName);
                    }
                }
                else if (rasterDatasetInfoPropertySet.ContainsKey(fieldName))
                {
                    fieldValue = rasterDatasetInfoPropertySet.GetValue(fieldName);
                }
                else if (fieldName == "UpAngle" || fieldName == "NorthAngle")
                {
                    fieldValue = "-";
                }

                // AcquisitionDate strings are parsed first with the exact "yyyyMMMddHHmmss"
                // pattern, then with general parsing, both as UTC. Elapsed days are appended and
                // rounded with Math.Round's default to-even rule: 10.6 days shows 11 and 10.5
                // shows 10. An unparseable string is kept as it is.
                if (fieldName == "AcquisitionDate" && fieldValue is string &&
                    (DateTime.TryParseExact(fieldValue as string, "yyyyMMMddHHmmss", null, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime dateTime) // SSC format
                    || DateTime.TryParse(fieldValue as string, null, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dateTime))) // Local/general format
                {
                    TimeSpan timePassed = DateTime.UtcNow - dateTime;
                    string acquisitionDateValue = fieldValue != null ? fieldValue.ToString() : null;
                    fieldValue = acquisitionDateValue
                        + $" ({Math.Round(timePassed.TotalDays).ToString()} {ImageInformationResources.DaysAgo})";
                }

                // Both null and the "-999.99" string are shown as NoDataValue.
                if (fieldValue == null || (fieldValue is string && fieldValue == "-999.99"))
                {
                    fieldValue = ImageInformationResources.NoDataValue;
                }

                rasterPropertyPairs.Add(CreateDynamicNameValuePair(ResourcesHelper.GetDisplayName(fieldName), fieldValue));
            }
            RasterProperties = new ReadOnlyCollection<dynamic>(rasterPropertyPairs);

            // GetSpatialReference is run inside QueuedTask.Run because ArcGIS Pro requires such
            // layer calls on its main CIM thread. The result is the horizontal and vertical WKID
            // and WKT pairs, or an empty array when the layer has no spatial reference.
            Tuple<int, string>[] spatialReferences = await QueuedTask.Run(() =>
            {
                ArcGIS.Core.Geometry.SpatialReference spatialReference = selectedLayer.GetSpatialReference();

                if (spatialReference != null)
                {
                    return new Tuple<int, string>[]
                    {
                        new Tuple<int, string>(spatialReference.Wkid, spatialReference.Wkt),
                        new Tuple<int, string>(spatialReference.VcsWkid, spatialReference.VcsWkt)
                    };
                }
                else
                {
                    return new Tuple<int, string>[] { };
                }
            });
            // A non-empty result always holds both tuples, so index 1 exists.
            if (spatialReferences.Length > 0)
            {
                var spatialReferencesViewModel = new SpatialReferencesViewModel();
                await spatialReferencesViewModel.Initialize(spatialReferences[0].Item1, spatialReferences[0].Item2, spatialReferences[1].Item1, spatialReferences[1].Item2);

                // A projected system takes precedence and fills Projection and CoordinateSystem;
                // otherwise a geographic system fills HorizontalDatum and CoordinateSystem. The
                // field that is not written keeps its current value, which ResetInfo clears to ""
                // on a selection change. The count checks guard the fixed positions read from each
                // property list.
                if (spatialReferencesViewModel.HasProjectedCoordSystem && spatialReferencesViewModel.PCSProperties.Count >= 2)
                {
                    Projection = spatialReferencesViewModel.PCSProperties[1].PropertyValue;
                    CoordinateSystem = spatialReferencesViewModel.PCSProperties[0].PropertyValue;
                }
                else if (spatialReferencesViewModel.HasGeographicalCoordSystem && spatialReferencesViewModel.GCSProperties.Count >= 6)
                {
                    HorizontalDatum = spatialReferencesViewModel.GCSProperties[5].PropertyValue;
                    CoordinateSystem = spatialReferencesViewModel.GCSProperties[0].PropertyValue;
                }

                if (spatialReferencesViewModel.HasVerticalCoordSystem && spatialReferencesViewModel.VCSProperties.Count >= 7)
                {
                    VerticalDatum = spatialReferencesViewModel.VCSProperties[6].PropertyValue;
                }
            }

            // Location rows return to "-" until the next cursor or point update fills them for
            // this layer.
            foreach (var item in LocationInformation)
            {
                item.Value = "-";
            }

            // Re-runs the support data search only when it already holds data, so its view
            // reflects the newly initialized source.
            if (ImageSupportDataViewModel.DataSourceIsLoaded)
            {
                await ImageSupportDataViewModel.Search();
            }  

            try
            {
                // Any failure in querying, deserializing or populating is passed to
                // ProcessException and ends the refresh, so DataSourceIsLoaded stays false and the
                // colorizer is not read.
                string imageInformationJSON = await NationalImageryModule.QueryImageInformationAsync(dataConnectionXml);
                ImageInformation imageInformation = JsonConvert.DeserializeObject<ImageInformation>(imageInformationJSON);

                // Populate subrasters
                SubRasterNames = new ObservableCollection<string>();
                foreach (SubRaster subRaster in imageInformation.SubRasters ?? Enumerable.Empty<SubRaster>())
                {
                    var subRasterName = subRaster.Name;
                    SubRasterNames.Add(subRasterName);
                }
                // Selects the first sub-raster name, or null when there are none, which matches
                // the first sub-raster displayed below.
                SelectedRaster = SubRasterNames.FirstOrDefault();

                // A missing, empty or UNKNOWN pedigree is rebuilt. A sensor model of "Unknown"
                // becomes NoSensorModelTerm and the pedigree becomes the coordinate system name.
                // Otherwise the pedigree becomes the model followed by datum and projection in
                // parentheses, for example model "RPC" with projection "Transverse_Mercator" and
                // empty datum gives "RPC (Transverse_Mercator)". The ICHIP suffix is added only to
                // an existing pedigree.
                if (imageInformation.Pedigree == null || imageInformation.Pedigree == "" || imageInformation.Pedigree == "UNKNOWN")
                {
                    if (imageInformation.SensorModel != null && imageInformation.SensorModel == "Unknown")
                    {
                        imageInformation.SensorModel = ImageInformationResources.NoSensorModelTerm;
                        imageInformation.Pedigree = CoordinateSystem;
                    }
                    else
                    {
                        imageInformation.Pedigree = $"{imageInformation.SensorModel} ({HorizontalDatum}{Projection})"; // Populate national archive image pedigree
                    }
                }
                else if (imageInformation.isICHIP)
                {
                    imageInformation.Pedigree = imageInformation.Pedigree + " | ICHIP";
                }

                // Without sub-rasters a single placeholder entry labelled NoSensorModelTerm is
                // shown; otherwise the first sub-raster is displayed, matching SelectedRaster.
                if (imageInformation.SubRasters == null || imageInformation.SubRasters.Count() == 0)
                {
                    _rasterGeoreferencingDisplayInfos = new List<GeoreferencingDisplayInfo>();
                    var georeferencingInfo = new GeoreferencingDisplayInfo()
                    {
                        SensorDetailProperties = new List<dynamic>(),
                        LocationProperties = null, // Populated further below
                        SensorModel = ImageInformationResources.NoSensorModelTerm,
                        XformXML = null,
                    };
                    _rasterGeoreferencingDisplayInfos.Add(georeferencingInfo);
                }
                else
                {
                    PopulateLocationDetailsDisplayProperties(imageInformation.SubRasters[0]);
                }
                // Copying into a new list gives SetProperty a different reference, so the view is
                // notified.
                RasterGeoreferencingDisplayInfos = new List<GeoreferencingDisplayInfo>(_rasterGeoreferencingDisplayInfos);

                ImageInformation = imageInformation;
                // The SpectralBands setter also raises changes for IsMultispectralImage and
                // IsPanchromaticImage.
                SpectralBands = imageInformation.BandMetadata;

                // Populate spectral band values
                var spectralBandValues = new ObservableCollection<SpectralBandValue>();
                // A layer without band metadata gets an empty band value list, and the colorizer
                // is still read.
                foreach (var band in SpectralBands?.Bands ?? Enumerable.Empty<SpectralBand>())
                {
                    // Each band starts with a null Value until the first pixel update fills it.
                    var spectralBandValue = new SpectralBandValue() { BandName = band.BandName, MinimumWavelength = band.MinimumWavelength, MaximumWavelength = band.MaximumWavelength, Value = null };
                    spectralBandValues.Add(spectralBandValue);
                }
                SpectralBandValues = spectralBandValues;
            }
            catch (Exception e)
            {
                var msg = e.Message;
                NationalImageryUtilities.ProcessException("ImageInformationDockPaneViewModel", "RefreshAsync", e);
                return;
            }

            // The colorizer is read only for this internal raster layer type; any colorizer that
            // is not RGB becomes null. For other layer types Colorizer keeps whatever value it
            // already had.
            if (selectedLayer is IInternalBasicRasterLayer)
            {
                CIMRasterColorizer colorizer = await (selectedLayer as IInternalBasicRasterLayer).GetColorizerAsync();
                Colorizer = colorizer as CIMRasterRGBColorizer;
            }

            // Clears pixel information from any earlier layer; DataSourceIsLoaded becomes true
            // only after every step above has succeeded.
            ImagePixelInformation = null;
            DataSourceIsLoaded = true;
        }

        /// <summary>
        /// Returns the highest band statistic Max truncated to an int, or 0 when statistics are
        /// missing or empty. For example, band maxima 255.0 and 1023.7 give 1023; all-negative
        /// maxima give 0.
        /// </summary>
        private int GetMaximumBandValue(Internal.DesktopService.INativePropertySet rasterDatasetInfoPropertySet)
        {
            if (rasterDatasetInfoPropertySet != null && rasterDatasetInfoPropertySet.ContainsKey("StatisticsInfo"))
            {
                var statisticsInfoPropertySet = rasterDatasetInfoPropertySet.GetValue("StatisticsInfo") as Internal.DesktopService.INativePropertySet;

                if (statisticsInfoPropertySet != null)
                {
                    var bandStatsResult = DataSourceRasterHelper.PopulateBandStats(statisticsInfoPropertySet, "");

                    var bandStats = bandStatsResult.Item1;

                    if (bandStats != null && bandStats.Count > 0)
                    {
                        int maximumBandValue = 0;
                        foreach (var band in bandStats)
                        {
                            if (band.Max > maximumBandValue)
                            {
                                maximumBandValue = (int)band.Max;
                            }
                        }
                        return maximumBandValue;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Async void and not awaited by its callers. A MapPoint supplies the coordinates and
        /// forces the update through a lock; with no geometry the active map view's cursor
        /// coordinates are used. A failed query is logged and the two update calls still run with
        /// whatever ImagePixelInformation holds.
        /// </summary>
        private async void UpdateInformationAsync(Geometry geometry = null)
        {
            var selectedLayer = NationalImageryModule.MapTOC_MostRecentlySelectedRasterLayer;
            if (selectedLayer == null)
            {
                return;
            }

            bool forceUpdate = geometry != null;

            var mapView = NationalImageryModule.MappingInternal.ActiveMapView;
            double coordinateX = geometry is MapPoint ? (geometry as MapPoint).X : mapView.CoordX;
            double coordinateY = geometry is MapPoint ? (geometry as MapPoint).Y : mapView.CoordY;

            // Query for new information from the point or cursor location
            try
            {
                // The data connection is serialized again on every update, so the query always
                // targets the layer that is selected at that moment.
                var dataConnection = await DataConnectionHelper.GetSerializedXml(selectedLayer);
                if (dataConnection == null || dataConnection.Length == 0)
                {
                    return;
                }

                var imagePixelInformationJSON = await NationalImageryModule.QueryImagePixelInformationAsync(selectedLayer, dataConnection, coordinateX, coordinateY);
                ImagePixelInformation = JsonUtilities.DeserializeJSONObject<ImagePixelInformation>(imagePixelInformationJSON);
            }
            catch (Exception ex)
            {
                NationalImageryUtilities.ProcessException("ImageInformationDockPaneViewModel", "UpdateInformationAsync", ex);
            }

            // Both update methods run after the query; forceUpdate lets a locked point's query
            // through their lock checks.
            UpdateLocationInformationAsync(selectedLayer, coordinateX, coordinateY, forceUpdate);
            UpdateSpectralBandValues(selectedLayer, coordinateX, coordinateY, forceUpdate);
        }

        /// <summary>
        /// Runs synchronously. It does nothing while the pane is locked unless forced, or when no
        /// pixel information has been loaded.
        /// </summary>
        private void UpdateLocationInformationAsync(Layer layer, double x, double y, bool forceUpdate = false)
        {
            if ((InfoIsLocked() && !forceUpdate) || ImagePixelInformation == null)
            {
                return;
            }

            var mapView = NationalImageryModule.MappingInternal.ActiveMapView;

            // Viewer X, Y
            var viewerXYPair = _locationPropertyPairs.Find(p => p.Name == ImageInformationResources.ViewerXY);
            if (viewerXYPair != null)
            {
                viewerXYPair.Value = $"X: {mapView.CursorX}, Y: {mapView.CursorY}";
            }

            // True only when BandValues exists and every band has a value (an empty array also
            // passes); image XY and GSD are shown only then, and otherwise fall back to "-".
            bool gsdExists = ImagePixelInformation.BandValues?.All(band => band?.Value != null) ?? false;

            // Image X, Y
            var imageXYPair = _locationPropertyPairs.Find(p => p.Name == ImageInformationResources.ImageXY);
            if (imageXYPair != null)
            {
                if (ImagePixelInformation != null && ImagePixelInformation.ImageCoordinate != null && !double.IsNaN(ImagePixelInformation.ImageCoordinate.Column) && !double.IsNaN(ImagePixelInformation.ImageCoordinate.Row) && gsdExists)
                {
                    var columnValue = ImagePixelInformation.ImageCoordinate.Column;
                    var rowValue = ImagePixelInformation.ImageCoordinate.Row;
                    // Math.Round uses round-half-to-even, so column 12.5 and row 7.6 display as
                    // "12, 8".
                    imageXYPair.Value = $"{Math.Round(columnValue)}, {Math.Round(rowValue)}";
                }
                else
                {
                    imageXYPair.Value = "-";
                }
            }

            // GSD X, Y
            var gsdXYPair = _locationPropertyPairs.Find(p => p.Name == ImageInformationResources.GSDXY);
            if (gsdXYPair != null)
            {
                if (ImagePixelInformation != null && ImagePixelInformation.ImageCoordinate != null && !double.IsNaN(ImagePixelInformation.ImageCoordinate.GSDY) && !double.IsNaN(ImagePixelInformation.ImageCoordinate.GSDX) && gsdExists)
                {
                    var gsdXValue = ImagePixelInformation.ImageCoordinate.GSDX;
                    var gsdYValue = ImagePixelInformation.ImageCoordinate.GSDY;
                    // GSD is rounded to two decimals with the meters suffix; for example, 0.456
                    // displays as 0.46.
                    gsdXYPair.Value = $"{Math.Round(gsdXValue, 2)}{ImageInformationResources.MetersAbbreviation}, {Math.Round(gsdYValue, 2)}{ImageInformationResources.MetersAbbreviation}";
                }
                else
                {
                    gsdXYPair.Value = "-";
                }
            }

            foreach (var geoFormat in _geoFormats)
            {
                var pair = _locationPropertyPairs.Find(p => p.Name == GeoFormatDisplayLabels[geoFormat]);
                if (pair == null)
                {
                    continue;
                }

                // Hidden formats are not refreshed, so a row that is made visible keeps its old
                // Value until the next update.
                if (pair.IsVisible != true)
                {
                    continue;
                }

                string formattedValue = GetFormattedCoordinate(geoFormat);
                pair.Value = formattedValue;
            }

            // Rows were changed in place, so the view must be refreshed to redisplay and refilter
            // them. The refresh runs on the UI thread because WPF collection views belong to their
            // dispatcher.
            NationalImageryUtilities.RunOnUIThread(() =>
            {
                LocationInformationView?.Refresh();
            });
        }

        /// <summary>
        /// Returns "-" when no formatted coordinates are available; any format other than MGRS, UTM
        /// or DMS falls back to the decimal string.
        /// </summary>
        private string GetFormattedCoordinate(GeoFormat format)
        {
            if (ImagePixelInformation?.FormattedGeoCoordinates == null)
            {
                return "-";
            }

            if (format == GeoFormat.MGRS)
            {
                return ImagePixelInformation.FormattedGeoCoordinates.MGRS;
            }
            else if (format == GeoFormat.UTM)
            {
                return ImagePixelInformation.FormattedGeoCoordinates.UTM;
            }
            else if (format == GeoFormat.LatLonDMS)
            {
                return ImagePixelInformation.FormattedGeoCoordinates.DMS;
            }

            return ImagePixelInformation.FormattedGeoCoordinates.Decimal;
        }

        /// <summary>
        /// Pairs each band's metadata with the pixel value at the same index and builds a new
        /// SpectralBandValues collection. It then raises SpectralMaxValue if a value exceeds it and
        /// derives RawPixelColor. It is skipped while locked unless forced.
        /// </summary>
        private void UpdateSpectralBandValues(Layer layer, double x, double y, bool forceUpdate = false)
        {
            if (InfoIsLocked() && !forceUpdate)
            {
                return;
            }

            int maximumBandValue = 0;
            try
            {
                var project = Project.Current;
                var projectID = project.GetID();

                var map = layer.Map;
                var mapURI = map.URI;

                var layerURI = layer.URI;

                SpectralBandValue[] bandValues = null;
                if (ImagePixelInformation != null)
                {
                    bandValues = ImagePixelInformation.BandValues;
                }
                var spectralBandValues = new ObservableCollection<SpectralBandValue>();
                // This return exits the whole method, so RawPixelColor is left unchanged as well
                // when no band metadata is loaded.
                if (SpectralBands == null)
                {
                    return;
                }
                for (int i = 0; i < SpectralBands.Bands.Length; i++)
                {
                    // Bands beyond the returned values are skipped. When bandValues is null the
                    // lifted comparison is false, so every band is still added with a null Value.
                    if (i >= bandValues?.Length)
                    {
                        continue;
                    }
                    SpectralBand spectralBand = SpectralBands.Bands[i];
                    SpectralBandValue spectralBandValue = bandValues?.GetValue(i) as SpectralBandValue;
                    var spectralBandValueForInfoPane = new SpectralBandValue() { BandName = spectralBand.BandName, MinimumWavelength = spectralBand.MinimumWavelength, MaximumWavelength = spectralBand.MaximumWavelength, Value = spectralBandValue?.Value };
                    spectralBandValues.Add(spectralBandValueForInfoPane);

                    // A null value counts as 0 when tracking the largest value seen at this pixel.
                    var value = spectralBandValueForInfoPane.Value ?? 0;

                    if (value > maximumBandValue)
                    {
                        maximumBandValue = value;
                    }
                }

                SpectralBandValues = spectralBandValues;
            }
            catch (Exception exe)
            {
                var msg = exe.Message;
            }

            // SpectralMaxValue only grows here. For example, a statistics maximum of 255 and a
            // pixel value of 300 give 300; only the next RefreshAsync can lower it.
            if (maximumBandValue > SpectralMaxValue)
            {
                SpectralMaxValue = maximumBandValue;
            }

            // With an RGB colorizer the colorizer's three band indexes select the displayed
            // values. Without one, a single-band image gives a gray value, and any other band
            // count leaves RawPixelColor unchanged.
            if (Colorizer != null && SpectralBandValues != null)
            {
                try
                {
                    var red = SpectralBandValues[Colorizer.RedBandIndex].Value ?? 0;
                    var green = SpectralBandValues[Colorizer.GreenBandIndex].Value ?? 0;
                    var blue = SpectralBandValues[Colorizer.BlueBandIndex].Value ?? 0;
                    RawPixelColor = new PixelColor { Red = red, Green = green, Blue = blue };
                }
                catch (ArgumentOutOfRangeException)
                {
                    // Do nothing. The Colorizer may still hold band indexes from a previous layer that do not exist in this layer.
                }
            }
            else if (SpectralBandValues != null && SpectralBandValues.Count == 1)
            {
                RawPixelColor = new PixelColor { Gray = SpectralBandValues[0].Value ?? 0 };
            }
        }

        /// <summary>
        /// Detaches the handlers attached by RefreshAsync and by the lazily created
        /// LocationInformationView, after the base class has uninitialized.
        /// </summary>
        protected async override Task UninitializeAsync()
        {
            await base.UninitializeAsync();

            _imageSupportDataViewModel?.Uninitialize();

            if (NationalImageryModule.MappingInternal.ActiveMapView != null)
            {
                NationalImageryModule.MappingInternal.ActiveMapView.PropertyChanged -= OnPropertyChanged;
            }

            if (_locationInformationView != null)
            {
                _locationInformationView.Filter -= LocationInformationView_Filter;
            }
        }

        /// <summary>
        /// Activates the registered pane, or does nothing when it cannot be found.
        /// </summary>
        internal static void Show()
        {
            var pane = FrameworkApplication.DockPaneManager.Find(_dockPaneID);
            if (pane == null) return;
            pane.Activate();
        }

        /// <summary>
        /// On show, the pane refreshes before it subscribes to selection changes in the current
        /// table of contents. On hide, it returns to live mode and unsubscribes from that table of
        /// contents.
        /// </summary>
        protected override async void OnShow(bool visible)
        {
            if (visible)
            {
                await RefreshAsync();
                if (NationalImageryModule.MappingInternal.ActiveTOC?.SelectedLayers != null)
                    NationalImageryModule.MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged += SelectedLayersChanged;
            }
            else
            {
                await EnableLiveMode();
                if (NationalImageryModule.MappingInternal.ActiveTOC?.SelectedLayers != null)
                    NationalImageryModule.MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged -= SelectedLayersChanged;
            }
        }

        /// <summary>
        /// Ignores events while locked or hidden. Only the active map view's CoordinateReadout
        /// changes start a throttled update, which passes no geometry and so follows the cursor.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (InfoIsLocked() || !IsVisible)
            {
                return;
            }

            var mapView = NationalImageryModule.MappingInternal.ActiveMapView;

            if (sender == mapView && e.PropertyName == "CoordinateReadout")
            {
                _updateThrottle.Throttle(_locationUpdateIntervalInMilliseconds, (parm) =>
                {
                    UpdateInformationAsync();
                });
            }
        }

        private async Task<int?> GetISDValueAsIntegerAsync(string key)
        {
            // The matches are read from Children after the search completes; the returned code is
            // not inspected.
            var resultCode = await ImageSupportDataViewModel.Search(key);

            // Returns null when the search gives no matches, or when the first match is
            // not a string. A string such as "11" gives 11. A non-numeric string makes
            // Convert.ToInt32 throw.
            if (ImageSupportDataViewModel.Children == null || ImageSupportDataViewModel.Children.Count == 0)
            {
                return null;
            }

            var value = ImageSupportDataViewModel.Children[0].Value;

            if (value?.GetType().Name == "String")
            {
                int numValue = Convert.ToInt32((string)value);
                return numValue;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// True when any link of the active map view and table of contents chain is missing, or
        /// when nothing is selected.
        /// </summary>
        private static bool AreNoLayersSelected()
        {
            return NationalImageryModule.MappingInternal.ActiveMapView == null ||
                NationalImageryModule.MappingInternal.ActiveTOC == null ||
                NationalImageryModule.MappingInternal.ActiveTOC.SelectedLayers == null ||
                NationalImageryModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 0;
        }

        /// <summary>
        /// Stale data is always cleared first. Zero or several selected layers mark both this pane
        /// and the support data as not loaded without refreshing; only a single selected layer
        /// triggers RefreshAsync.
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

            if (NationalImageryModule.MappingInternal.ActiveTOC.SelectedLayers != null && NationalImageryModule.MappingInternal.ActiveTOC.SelectedLayers.Count > 1)
            {
                DataSourceIsLoaded = false;
                _imageSupportDataViewModel.DataSourceIsLoaded = false;
                return;
            }

            await RefreshAsync();
        }

        /// <summary>
        /// Compares before assigning so that a notification is raised only on a real change.
        /// </summary>
        public bool DataSourceIsLoaded
        {
            get
            {
                return (_dataSourceIsLoaded);
            }
            set
            {
                if (value == _dataSourceIsLoaded)
                    return;

                _dataSourceIsLoaded = value;
                NotifyPropertyChanged(() => DataSourceIsLoaded);
            }
        }
        private bool _dataSourceIsLoaded = false;

        public string MapName
        {
            get
            {
                return _mapName;
            }
            set
            {
                SetProperty(ref _mapName, value, () => MapName);
            }
        }
        public string LayerName
        {
            get
            {
                return _layerName;
            }
            set
            {
                SetProperty(ref _layerName, value, () => LayerName);
            }
        }

        /// <summary>
        /// Created lazily by ShowNotification and then mutated in place.
        /// </summary>
        public NotificationInfo NotificationInfo { get; private set; } = null;

        private void ShowNotification(MessageType msgType, string message)
        {
            if (NotificationInfo == null)
            {
                NotificationInfo = new NotificationInfo(true);
            }

            NotificationInfo.Type = msgType;
            NotificationInfo.Message = message;
            // Shown only for a message that is not blank; the explicit notification is needed
            // because the object's members were changed without replacing it.
            NotificationInfo.IsVisible = !string.IsNullOrWhiteSpace(message);

            NotifyPropertyChanged("NotificationInfo");
        }

        /// <summary>
        /// The getter reads IsVisible from the row named "Decimal" and returns false when no such
        /// row exists; the setter only writes the backing field.
        /// </summary>
        public bool ShowDecimalDegrees
        {
            get
            {
                dynamic converted = _locationPropertyPairs.FirstOrDefault(x => x.Name == "Decimal");
                return converted?.IsVisible ?? false;
            }
            set
            {
                SetProperty(ref _showDecimalDegrees, value, () => ShowDecimalDegrees);
            }
        }
        private bool _showDecimalDegrees;

        public ObservableCollection<string> SubRasterNames
        {
            get
            {
                return _subRasterNames;
            }
            set
            {
                SetProperty(ref _subRasterNames, value, () => SubRasterNames);
            }
        }
        private ObservableCollection<string> _subRasterNames;

        public string SelectedRaster
        {
            get
            {
                return _selectedRaster;
            }
            set
            {
                SetProperty(ref _selectedRaster, value, () => SelectedRaster);
            }
        }
        private string _selectedRaster;

        public List<GeoreferencingDisplayInfo> RasterGeoreferencingDisplayInfos
        {
            get
            {
                return _rasterGeoreferencingDisplayInfos;
            }
            set
            {
                SetProperty(ref _rasterGeoreferencingDisplayInfos, value, () => RasterGeoreferencingDisplayInfos);
            }
        }
        private List<GeoreferencingDisplayInfo> _rasterGeoreferencingDisplayInfos;

        public SpectralBands SpectralBands
        {
            get
            {
                return _spectralBands;
            }
            set
            {
                SetProperty(ref _spectralBands, value, () => SpectralBands);
                NotifyPropertyChanged("IsMultispectralImage");
                NotifyPropertyChanged("IsPanchromaticImage");
            }
        }
        private SpectralBands _spectralBands;

        public bool IsCursorOverImage
        {
            get
            {
                return _isCursorOverImage;
            }
            set
            {
                SetProperty(ref _isCursorOverImage, value, () => IsCursorOverImage);
            }
        }
        private bool _isCursorOverImage;

        /// <summary>
        /// True for more than one band and false when no bands are loaded; IsPanchromaticImage is
        /// true for exactly one band.
        /// </summary>
        public bool IsMultispectralImage
        {
            get => _spectralBands?.Bands.Length > 1;
        }

        public bool IsPanchromaticImage
        {
            get => _spectralBands?.Bands.Length == 1;
        }

        public string SpectralBandValuesJson
        {
            get
            {
                return _spectralBandValuesJson;
            }
            set
            {
                SetProperty(ref _spectralBandValuesJson, value, () => SpectralBandValuesJson);
            }
        }
        private string _spectralBandValuesJson = "";

        public string SpectralBandsJson
        {
            get
            {
                return _spectralBandsJson;
            }
            set
            {
                SetProperty(ref _spectralBandsJson, value, () => SpectralBandsJson);
            }
        }
        private string _spectralBandsJson = "";

        /// <summary>
        /// Set from band statistics or bit depth in RefreshAsync and raised by
        /// UpdateSpectralBandValues when a pixel value exceeds it.
        /// </summary>
        public int SpectralMaxValue
        {
            get
            {
                return _spectralMaxValue;
            }
            set
            {
                SetProperty(ref _spectralMaxValue, value, () => SpectralMaxValue);
            }
        }
        private int _spectralMaxValue;

        public string Projection
        {
            get
            {
                return _projection;
            }
            set
            {
                SetProperty(ref _projection, value, () => Projection);
            }
        }
        private string _projection = "";

        public string HorizontalDatum
        {
            get
            {
                return _horizontalDatum;
            }
            set
            {
                SetProperty(ref _horizontalDatum, value, () => HorizontalDatum);
            }
        }
        private string _horizontalDatum = "";

        public string VerticalDatum
        {
            get
            {
                return _verticalDatum;
            }
            set
            {
                SetProperty(ref _verticalDatum, value, () => VerticalDatum);
            }
        }
        private string _verticalDatum = "";

        public string CoordinateSystem
        {
            get
            {
                return _coordinateSystem;
            }
            set
            {
                SetProperty(ref _coordinateSystem, value, () => CoordinateSystem);
            }
        }
        private string _coordinateSystem = "";

        public ImageInformation ImageInformation
        {
            get
            {
                return _imageInformation;
            }
            set
            {
                SetProperty(ref _imageInformation, value, () => ImageInformation);
            }
        }
        private ImageInformation _imageInformation;

        public ImagePixelInformation ImagePixelInformation
        {
            get
            {
                return _imagePixelInformation;
            }
            set
            {
                SetProperty(ref _imagePixelInformation, value, () => ImagePixelInformation);
            }
        }
        private ImagePixelInformation _imagePixelInformation;

        public ObservableCollection<SpectralBandValue> SpectralBandValues
        {
            get
            {
                return _spectralBandValues;
            }
            set
            {
                SetProperty(ref _spectralBandValues, value, () => SpectralBandValues);
            }
        }
        private ObservableCollection<SpectralBandValue> _spectralBandValues;

        public CIMRasterRGBColorizer Colorizer
        {
            get
            {
                return _colorizer;
            }
            set
            {
                SetProperty(ref _colorizer, value, () => Colorizer);
            }
        }
        private CIMRasterRGBColorizer _colorizer;

        public PixelColor RawPixelColor
        {
            get
            {
                return _rawPixelColor;
            }
            set
            {
                SetProperty(ref _rawPixelColor, value, () => RawPixelColor);
            }
        }
        private PixelColor _rawPixelColor;

        public ReadOnlyCollection<dynamic> LocationInformation
        {
            get
            {
                return _locationInformation;
            }
            set
            {
                SetProperty(ref _locationInformation, value, () => LocationInformation);
            }
        }
        private ReadOnlyCollection<dynamic> _locationInformation;

        public ReadOnlyCollection<dynamic> GeometricFunctionDisplayArguments
        {
            get
            {
                return _geometricFunctionDisplayArguments;
            }
            set
            {
                SetProperty(ref _geometricFunctionDisplayArguments, value, () => GeometricFunctionDisplayArguments);
            }
        }
        private ReadOnlyCollection<dynamic> _geometricFunctionDisplayArguments;

        CollectionViewSource _locationInformationView;
        /// <summary>
        /// Created lazily over the wrapper LocationInformation holds at first access. Later
        /// wrappers are not set as its Source, but they all wrap the same row list, so the view
        /// still shows the current rows after Refresh.
        /// </summary>
        public System.ComponentModel.ICollectionView LocationInformationView
        {
            get
            {
                if (_locationInformationView == null)
                {
                    _locationInformationView = new CollectionViewSource
                    {
                        Source = LocationInformation
                    };
                    _locationInformationView.Filter += LocationInformationView_Filter;
                }
                return _locationInformationView.View;
            }
        }
        /// <summary>
        /// A row passes when its Name is among the selected format labels; the image XY and GSD
        /// rows always pass. IsVisible is not consulted here.
        /// </summary>
        private void LocationInformationView_Filter(object sender, FilterEventArgs e)
        {
            dynamic converted = e.Item;

            var isFavoriteViewFormat = GeoFormatSettingsVM.SelectedItems.Contains(converted.Name);
            if (!isFavoriteViewFormat)
            {
                isFavoriteViewFormat = converted.Name == ImageInformationResources.ImageXY;
            }
            if (!isFavoriteViewFormat)
            {
                isFavoriteViewFormat = converted.Name == ImageInformationResources.GSDXY;
            }
            e.Accepted = isFavoriteViewFormat;
        }

        public ReadOnlyCollection<dynamic> RasterProperties
        {
            get
            {
                return _rasterProperties;
            }
            set
            {
                SetProperty(ref _rasterProperties, value, () => RasterProperties);
            }
        }
        private ReadOnlyCollection<dynamic> _rasterProperties;

        public ObservableCollection<CheckboxFieldViewModel> GeoDisplayFormats
        {
            get
            {
                return _geoDisplayFormats;
            }
            set
            {
                SetProperty(ref _geoDisplayFormats, value, () => GeoDisplayFormats);
            }
        }
        private ObservableCollection<CheckboxFieldViewModel> _geoDisplayFormats;

        public CheckBoxGridViewModel GeoFormatSettingsVM
        {
            get
            {
                return _geoFormatSettingsVM;
            }
            set
            {
                SetProperty(ref _geoFormatSettingsVM, value, () => GeoFormatSettingsVM);
            }
        }
        private CheckBoxGridViewModel _geoFormatSettingsVM;

        public ViewMode ViewMode
        {
            get
            {
                return _viewMode;
            }
            set
            {
                SetProperty(ref _viewMode, value, () => ViewMode);
            }
        }
        private ViewMode _viewMode;

        public ImageSupportDataViewModel ImageSupportDataViewModel
        {
            get
            {
                return _imageSupportDataViewModel;
            }
            set
            {
                SetProperty(ref _imageSupportDataViewModel, value, () => ImageSupportDataViewModel);
            }
        }

        public RefreshableCollection<RasterPropertyField> RasterPropertyFields { get; set; }
        public RefreshableCollection<RasterPropertyField> SensorPropertyFields { get; set; }

        /// <summary>
        /// Async void pass-through to the support data search; callers cannot await it or observe
        /// its errors.
        /// </summary>
        public async void Search()
        {
            await _imageSupportDataViewModel.Search();
        }
    }
}
