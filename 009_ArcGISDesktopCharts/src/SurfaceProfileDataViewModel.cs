/*
 * Holds the state and commands behind a surface profile chart's properties panel, built over a
 * selected map layer and chart. The constructor runs Initialize, which subscribes to the
 * metadata-changed, pane-closed and map-member-properties events and creates the commands.
 * InitializeAsync then resets metadata and per-session counters, registers the two source types,
 * reads data-label and number-format settings, derives a sample distance from a raster layer and
 * populates the UI. Dispose undoes that setup: it unsubscribes the events, detaches the collection
 * handlers, disconnects the commands and marks the view model uninitialized. After a Dispose,
 * InitializeAsync can run again and calls Initialize to restore the subscriptions.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using Application = System.Windows.Application;

namespace ArcGIS.Desktop.Charts
{
    internal partial class SurfaceProfileDataViewModel : ArcGIS.Desktop.Charts.ViewModels.ChartViewModelBase
    {
        #region Private Members

        private bool _isMessageLabelVisible;

        #region SurfaceProfile properties

        // These are 'intact' properties that are settable in the General section of Properties dialog.
        public string ChartTitleByDefault { get; private set; } = string.Empty;
        public string XAxisTitleByDefault { get; private set; } = string.Empty;
        public string YAxisTitleByDefault { get; private set; } = string.Empty;

        // Number of rows if a table format gets returned, or a series of returned data
        private int _pageSize = 100;

        // Text of error/message label, shown at the bottom
        private string _messageLabelText = string.Empty;
        private bool _canUpdateChart = true;

        private bool _bMetadataUpdating;

        #region 'Data Source' Tab

        private bool _isSelectAllLocationsChecked;
        /// <summary>
        /// InitializeAsync sets this back to 1, so profile naming starts again at 1 after each
        /// reinitialization.
        /// </summary>
        private int _profileIndex = 1; // the next profile name index to use
        private ObservableCollection<Location> _locationCollection = new ObservableCollection<Location>();
        private int _locationColorIndex;
        /// <summary>
        /// InitializeAsync sets this back to 1, the same as _profileIndex.
        /// </summary>
        private int _locationIndex = 1;
        private int _locationSize;
        private bool _bDeleteLocationEnabled;
        private bool _bMoveUpLocationEnabled;
        private bool _bMoveDownLocationEnabled;
        private bool _bResetLocationEnabled;

        #endregion

        #region 'Main and Overlay' Tab

        /// <summary>
        /// Maps a display name taken from ChartPaneRes to its plot type. InitializeAsync clears it
        /// and adds two entries: single-layer maps to SourceRaster and multi-layer maps to
        /// WeightedSum.
        /// </summary>
        private Dictionary<string, ChartSurfaceProfilePlotType> _sourceTypes
            = new Dictionary<string, ChartSurfaceProfilePlotType>();

        /// <summary>
        /// Starts at -1, a value that is not a valid index into a list.
        /// </summary>
        private int _sourceTypeSelectedIndex = -1; // the index value of any source types defined by the user
        /// <summary>
        /// Starts as NaN. InitializeAsync treats a NaN SampleDistance as unset and replaces it with
        /// a value derived from the raster's mean cell size.
        /// </summary>
        private double _sampleDistance = Double.NaN;
        private double _sampleDistanceIncrement = Double.NaN;
        private Dictionary<string, JsonDocument> _multidimensionalInfo = new Dictionary<string, JsonDocument>();
        private Dictionary<string, CIMRasterMultidimensionalDisplayDefinition> _activeSliceDef = new Dictionary<string, CIMRasterMultidimensionalDisplayDefinition>();
        /// <summary>
        /// Keyed by string. InitializeAsync clears this dictionary and _dimensions only when
        /// IsMultidimensional is true, so that values left from earlier multidimensional info are
        /// dropped.
        /// </summary>
        private Dictionary<string, ObservableCollection<VariableInfo>> _variables
            = new Dictionary<string, ObservableCollection<VariableInfo>>();
        private Dictionary<string, Dictionary<string, string>> _dimensions
            = new Dictionary<string, Dictionary<string, string>>();
        private Dictionary<string, string> _layers
            = new Dictionary<string, string>();
        private Dictionary<string, string[]> _bands
            = new Dictionary<string, string[]>();
        private Dictionary<string, string[]> _stdDimensionValues
            = new Dictionary<string, string[]>();
        private Dictionary<string, string[]> _stdTimeValues
            = new Dictionary<string, string[]>();
        private int _variableSelectedIndex;
        private int _dimensionSelectedIndex;

        #endregion

        #region 'Series' Tab

        private ObservableCollection<Series> _seriesCollection = new ObservableCollection<Series>();
        private int _seriesWidth = 1; // default width
        private int _lineColorIndex = 0;
        private bool _bDeleteSeriesEnabled;
        private bool _bMoveUpSeriesEnabled;
        private bool _bMoveDownSeriesEnabled;
        private bool _bResetSeriesEnabled;

        #endregion

        #region 'Statistics' Tab

        // Default dataset
        private string _defaultLayer = string.Empty;
        private ObservableCollection<ObservableCollection<StatItem>> _statsCollection
            = new ObservableCollection<ObservableCollection<StatItem>>();

        #endregion

        #region 'Configure Data Labels' Panel
        private bool _bIsDataLabelOn;

        #endregion

        #region 'Properties' Dialog

        private bool _bCalculateAutomaticXMax = true;
        private bool _bCalculateAutomaticXMin = true;
        private bool _bCalculateAutomaticYMax = true;
        private bool _bCalculateAutomaticYMin = true;

        #endregion

        #endregion

        #region Charting

        private List<int> _overlayrGraphicIDs = new List<int>(); // track the id of each draw overlay graphic related to the series input geometries

        #endregion

        private bool _bShowColorPickerPopup;
        private CIMColor _color;
        private Location _locationItem;
        private Series _seriesItem;
        private UIElement _colorButton;

        #endregion

        private CIMRasterMultidimensionalDisplayDefinition _mdDefinition;

        // True while the events of Initialize are subscribed.
        private bool _eventsSubscribed;

        #region Constructor
        /// <summary>
        /// When either argument is null, Initialize still subscribes the events and builds every
        /// command, but SelectedMapMember and SelectedChart are left unassigned.
        /// </summary>
        public SurfaceProfileDataViewModel(MapMember activeLayer, Chart activeChart) : base(true)
        {

            Initialize(activeLayer, activeChart);
        }
        #endregion

        #region Destructor
        /// <summary>
        /// The finalizer calls Dispose(false). The guard at the top of Dispose skips the managed
        /// teardown on the finalizer thread.
        /// </summary>
        ~SurfaceProfileDataViewModel()
        {
            Dispose(false);
        }
        #endregion

        #region Private Methods

        private void Initialize(MapMember activeLayer, Chart activeChart)
        {
            //Subscribe the property change event.
            ChartMetaDataChangedEvent.Subscribe(OnChartMetaDataChanged);
            ChartPaneClosedEvent.Subscribe(OnPaneClosed);
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged);
            _eventsSubscribed = true;

            // Dispose disconnects each command created here, one by one, so a command added to
            // this list needs a matching Disconnect call in Dispose.
            DeleteLocationCommand = new RelayCommand(() => OnDeleteLocation(), () => true, true, true);
            MoveUpLocationCommand = new RelayCommand(() => OnMoveUpLocation(), () => true, true, true);
            MoveDownLocationCommand = new RelayCommand(() => OnMoveDownLocation(), () => true, true, true);
            ResetLocationCommand = new RelayCommand(() => OnResetLocation(), () => true, true, true);
            LocationSizeChangedCommand = new RelayCommand((o) => OnLocationSizeChanged(), () => true, true, true);
            LocationDragDropCmd = new RelayCommand((o) => OnLocationDragDrop(o), () => true, true, true);

            LocationSelectionChangedCommand = new RelayCommand((sender) => OnLocationSelectionChanged(sender), () => true, true, true);
            SelectAllLocationsCommand = new RelayCommand((isChecked) => OnSelectAllLocationsChanged(isChecked), () => true, true, true);
            SeriesSelectionChangedCommand = new RelayCommand((sender) => OnSeriesSelectionChanged(sender), () => true, true, true);
            AddSeriesCommand = new RelayCommand((sender) => OnAddSeries(sender), () => true, false, false);
            DeleteSeriesCommand = new RelayCommand((sender) => OnDeleteSeries(sender), () => true, false, false);
            MoveUpSeriesCommand = new RelayCommand((sender) => OnMoveUpSeries(sender), () => true, false, false);
            MoveDownSeriesCommand = new RelayCommand((sender) => OnMoveDownSeries(sender), () => true, false, false);
            ResetSeriesCommand = new RelayCommand((sender) => OnResetSeries(sender), () => true, false, false);
            SeriesWidthChangedCommand = new RelayCommand((o) => OnSeriesWidthChanged(), () => true, true, true);
            SeriesDragDropCmd = new RelayCommand((o) => OnSeriesDragDrop(o), () => true, true, true);
            ColorClickedCommand = new RelayCommand((sender) => OnColorClicked(sender), () => true, true, true);
            CopyTableCommand = new RelayCommand((sender) => OnCopyTable(sender), () => true, false, false);


            // This check comes after the commands are created, so the bindings have commands even
            // when there is no layer or chart.
            if (activeLayer == null || activeChart == null)
                return;

            SelectedMapMember = activeLayer;
            SelectedChart = activeChart;
        }


        private void OnPaneClosed(ChartPaneClosedEventArgs obj)
        {
            // A chart counts as the same chart only when both its name and its layer URI match, so
            // closing a pane for a different chart leaves this view model running.
            if (SelectedChart.ChartName == obj.CurrentChart.ChartName &&
                SelectedChart.LayerURI == obj.CurrentChart.LayerURI)
                Dispose(true);
        }


        private void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs obj)
        {
            // Shape-change and visibility-change hints are handled here. The location graphics then follow the
            // visibility of the selected layer.
            if (obj.EventHints.Contains(MapMemberEventHint.ShapeChanged) ||
                obj.EventHints.Contains(MapMemberEventHint.Visibility))
            {
                // The result is null when no changed member has the selected member's URI, or when
                // the match is not a Layer. In either case the graphics are left as they are.
                Layer layerOfInterest = (from it in obj.MapMembers where it.URI == SelectedMapMember.URI select it).FirstOrDefault() as Layer;
                if (layerOfInterest == null) return;
                // toggle the visible state of the graphics
                ToggleLocationGraphics(layerOfInterest.IsVisible);
            }
        }

        public TabPropertyChange OnTabPropertyChange { get; set; }

        /// <summary>
        /// Initialize the number format  
        /// </summary>

        private void InitializeNumberFormat(CIMChart cimChart)
        {
            // A separate properties object is built for each axis, so the X and Y pickers never
            // share a CurrentNumberFormat. Axes[0] supplies the X format and Axes[1] the Y format.
            NumberFormatPickerProperties properties = new(false, false, false, true, false, ChartUtils.AvailableNumberFormats);

            if (cimChart.Axes[0].ValueNumberFormat == null)
                properties.CurrentNumberFormat = null;
            else
                properties.CurrentNumberFormat = cimChart.Axes[0].ValueNumberFormat;
            // Because of the null-conditional call, nothing is sent when no handler is attached to
            // OnTabPropertyChange.
            OnTabPropertyChange?.Invoke("XNumberFormat", properties, false);

            properties = new NumberFormatPickerProperties(false, false, false, true, false,
                                ChartUtils.AvailableNumberFormats);

            if (cimChart.Axes[1].ValueNumberFormat == null)
                properties.CurrentNumberFormat = null;
            else
                properties.CurrentNumberFormat = cimChart.Axes[1].ValueNumberFormat;
            OnTabPropertyChange?.Invoke("YNumberFormat", properties, false);
        }

        public override async Task InitializeAsync()
        {
            try
            {
                // Returns early so a second call does not repeat the setup or attach the
                // collection handlers a second time.
                if (ViewModelInitialized)
                    return;

                // The chart metadata is reset and awaited before any state below is rebuilt.
                await ChartUtils.ResetMetadata(SelectedChart);

                //Reset if the initialization occurred in the constructor
                if (!_eventsSubscribed)
                {
                    // This subscribes to the events again and replaces every command, only when
                    // a previous Dispose released them.
                    Initialize(SelectedMapMember, SelectedChart);
                }

                InitializeSketchTools();

                StatsCollection.Clear();
                _sourceTypes.Clear();
                _profileIndex = 1; // always start at 1 when initializing
                _locationIndex = 1; // always start at 1 when initializing
                                    // Clear any information held from a previous version of multidimensional info.  
                if (IsMultidimensional)
                {
                    _variables.Clear();
                    _dimensions.Clear();
                }

                //Add the source types and notify
                _sourceTypes.TryAdd(ChartPaneRes.SurfaceProfileSingleLayer, ChartSurfaceProfilePlotType.SourceRaster);
                _sourceTypes.TryAdd(ChartPaneRes.SurfaceProfileMultiLayer, ChartSurfaceProfilePlotType.WeightedSum);
                NotifyPropertyChanged("SourceTypes");

                // charting
                var currentCIMChart = await SelectedChart.getCIMChartAsync();

                var series = currentCIMChart.Series;
                // When the chart has no series, IsDataLabelOn keeps its previous value. Otherwise
                // the first series' ShowLabels sets it.
                if (series.Length > 0)
                {
                    IsDataLabelOn = series[0].ShowLabels;
                }

                // For a layer that is not a BasicRasterLayer, the method stops here, and
                // ViewModelInitialized stays false. The next call therefore runs the setup again,
                // and the collection handlers are not attached.
                if (SelectedMapMember is not BasicRasterLayer rasterLayer)
                    return;
                // GetRaster runs inside QueuedTask.Run, the ArcGIS Pro worker queue, rather than
                // on the UI thread.
                var rasterData = await QueuedTask.Run(() => rasterLayer.GetRaster());

                if (rasterData == null)
                    return;

                if (Double.IsNaN(SampleDistance))
                {
                    SampleDistance = await QueuedTask.Run(() =>
                    {
                        var cellSize = rasterData.GetMeanCellSize();
                        // The two mean cell sizes are averaged. For example, cell sizes of 10 and
                        // 30 give a sample distance of 20.
                        return (cellSize.Item1 + cellSize.Item2) / 2;
                    });
                }

                InitializeNumberFormat(currentCIMChart);

                // Subscribe 
                LocationCollection.CollectionChanged += OnLocationCollectionChanged;
                SeriesCollection.CollectionChanged += OnSeriesCollectionChanged;

                await PopulateUI();

                // Set only after PopulateUI completes. An exception before this point leaves the
                // flag false, so InitializeAsync can be tried again.
                ViewModelInitialized = true;

                // Clearing Disposed lets a later Dispose pass its guard and tear this setup down
                // again.
                Disposed = false;
            }
            catch (Exception ex)
            {
                // The exception is written to the trace and not rethrown, so callers awaiting
                // InitializeAsync do not see the failure.
                Trace.WriteLine("--- Surface Profile Chart Properties Data InitializeAsync : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- Surface Profile Chart Properties Data InitializeAsync : end ---");
            }
        }

        public override void Dispose(bool garbageCollector)
        {
            // Does nothing if the view model is already disposed, if the subscriptions made in
            // Initialize are not in place, or when called from the finalizer.
            if (Disposed || !_eventsSubscribed || !garbageCollector)
                return;

            //Unsubscribe the property change event.
            ChartMetaDataChangedEvent.Unsubscribe(OnChartMetaDataChanged);
            ChartPaneClosedEvent.Unsubscribe(OnPaneClosed);
            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChanged);
            // Clearing this flag turns a second Dispose into a no-op. It also tells
            // InitializeAsync to call Initialize again to resubscribe.
            _eventsSubscribed = false;

            // Unsubscribe
            LocationCollection.CollectionChanged -= OnLocationCollectionChanged;
            // The handler is removed before the collection is cleared, so the clearing does not
            // invoke OnLocationCollectionChanged. The series collection follows the same order.
            ClearLocationCollection();
            SeriesCollection.CollectionChanged -= OnSeriesCollectionChanged;
            ClearSeriesCollection();

            // Disconnect commands
            (DeleteLocationCommand as RelayCommand).Disconnect();
            (MoveUpLocationCommand as RelayCommand).Disconnect();
            (MoveDownLocationCommand as RelayCommand).Disconnect();
            (ResetLocationCommand as RelayCommand).Disconnect();
            (LocationSizeChangedCommand as RelayCommand).Disconnect();
            (LocationDragDropCmd as RelayCommand).Disconnect();
            (LocationSelectionChangedCommand as RelayCommand).Disconnect();
            (SelectAllLocationsCommand as RelayCommand).Disconnect();
            (SeriesSelectionChangedCommand as RelayCommand).Disconnect();
            (AddSeriesCommand as RelayCommand).Disconnect();
            (DeleteSeriesCommand as RelayCommand).Disconnect();
            (MoveUpSeriesCommand as RelayCommand).Disconnect();
            (MoveDownSeriesCommand as RelayCommand).Disconnect();
            (ResetSeriesCommand as RelayCommand).Disconnect();
            (SeriesWidthChangedCommand as RelayCommand).Disconnect();
            (SeriesDragDropCmd as RelayCommand).Disconnect();
            (ColorClickedCommand as RelayCommand).Disconnect();
            (CopyTableCommand as RelayCommand).Disconnect();

            // The sketch tools are uninitialized to match InitializeSketchTools in
            // InitializeAsync.
            UninitializeSketchTools();
            // With this flag false, the next InitializeAsync call runs the full setup again and
            // does not return early.
            ViewModelInitialized = false;

            // The base class teardown runs last, after this class has released everything it set
            // up.
            base.Dispose(garbageCollector);
        }

        #endregion
    }
}
