/*
 * Backs the data properties panel of a dimensional profile or change detection chart on a raster
 * map member. The constructor subscribes to chart metadata, chart pane closed and map member
 * property events, creates every relay command, and stores the layer and chart that later steps
 * read. InitializeAsync then runs once: it resets chart metadata, reads the band names and the CIM
 * chart, builds the time, regression and aggregation lists, pushes axis number formats out through
 * OnTabPropertyChange, attaches the collection handlers, and sets the slice cap before PopulateUI
 * and InitializeSymbols fill the panel. Closing the matching pane disposes the model, and
 * visibility changes on its layer toggle the location graphics.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Ink;
using static ArcGIS.Desktop.Charts.Controls.ChartTimeBinning;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// View model for dimensional profile chart plot property panel
    /// </summary>
    internal partial class DimensionalProfileDataViewModel :
        ArcGIS.Desktop.Charts.ViewModels.ChartViewModelBase
    {
        #region private variabled
        /// <summary>
        /// Row paging starts at 1 rather than 0, so the first page covers rows 1 to 100 with the
        /// default page size.
        /// </summary>
        private int _startIndex = 1; //row index of start of page
        private int _pageSize = 100;
        /// <summary>
        /// The catalog table, its cursor and the cached row count and field list are the state the
        /// paging over catalog rows reads from.
        /// </summary>
        private Table _catalog = null;
        private RowCursor _catalogCursor = null;
        private long _rowCount = 0;
        private List<Field> _fields;
        private string _messageLabelText = String.Empty;
        private bool _isMessageLabelVisible = false;
        /// <summary>
        /// Set while chart metadata is being written back, so that change notifications raised
        /// during that write can be told apart from user edits.
        /// </summary>
        private bool _bMetadataUpdating = false;
        private bool _canUpdateChart = true;
        /// <summary>
        /// A value of -1 means no change detection method is chosen yet. The same -1 default is
        /// used by the aggregation, spatial aggregation, plot type and default time fields below.
        /// </summary>
        private int _changeDetectionMethodSelectedIndex = -1;
        private bool _isCreateButtonEnabled;

        private bool _bDeleteLocationEnabled;
        private bool _bMoveUpLocationEnabled;
        private bool _bMoveDownLocationEnabled;
        private bool _bResetLocationEnabled;
        private bool _isSelectAllLocationsChecked;
        /// <summary>
        /// Points placed on the map that are shown as rows in the panel. InitializeAsync attaches
        /// OnLocationCollectionChanged to this collection.
        /// </summary>
        private ObservableCollection<Location> _locationCollection = new ObservableCollection<Location>();
        private ObservableCollection<StyleItemInternal> _symbols = new ObservableCollection<StyleItemInternal>();
        /// <summary>
        /// InitializeAsync resets this to 1 each time it runs, so location numbering starts again
        /// from 1.
        /// </summary>
        private int _locationIndex = 1;

        private bool _showSymbolPickerPopup;
        private CIMSymbolReference _symbol;
        private Location _symbolItem;
        private UIElement _symbolButton;
        private bool _showSymbolColorPickerPopup;
        private CIMColor _symbolColor;
        private UIElement _symbolColorButton;
        private int _lineColorIndex;
        private int _locationColorIndex;
        private int _locationSize;

        private List<FieldInfo> _xAxisList;
        private int _xAxisSelectedIndex;
        private List<string> _aggregationList;
        private List<string> _aggregationKeyWords;
        private Dictionary<string, string> _aggregationFunctions;
        private int _defaultAggregationType = -1;
        private int _aggregationSelectedIndex = -1;
        private ObservableCollection<string> _spatialAggregationList;
        private int _spatialAggregationSelectedIndex = -1;

        /// <summary>
        /// Maps a display string to its plot type. InitializeAsync clears it on every run before
        /// the panel is filled again.
        /// </summary>
        private Dictionary<string, ChartDimensionalProfilePlotType> _plotTypes = new Dictionary<string, ChartDimensionalProfilePlotType>();
        private ChartDimensionalProfilePlotType _plotType;
        private int _plotTypeSelectedIndex = -1;

        private bool _hasMultipleBands;
        /// <summary>
        /// Filled from QueryRasterBandNamesAsync in InitializeAsync. It also seeds the per-band
        /// options for change detection.
        /// </summary>
        private string[] _bandNames;
        private ObservableCollection<string> _bands;
        /// <summary>
        /// Holds one inner collection of series per group, unlike the flat _seriesCollection1 used
        /// by the second set of series commands.
        /// </summary>
        private ObservableCollection<ObservableCollection<Series>> _seriesCollection = new ObservableCollection<ObservableCollection<Series>>();
        private ObservableCollection<VariableInfo> _variables = new ObservableCollection<VariableInfo>();
        private Dictionary<string, string> _dimensions = new Dictionary<string, string>();
        private ObservableCollection<string> _dimensionValues;
        private int _variableSelectedIndex;
        private int _dimensionSelectedIndex;
        private bool _isVariableEnabled = true;

        private bool _bShowColorPickerPopup;
        private CIMColor _color;
        private Series _colorItem;
        private UIElement _colorButton;

        private bool _bShowTimeIntervalUI;
        private string _timeIntervalString = LocalResources.ChartPaneRes.DimensionalProfileDefaultTimeInterval;
        private int _intervalSize;
        private int _defaultTimeInterval = -1;
        private int _defaultTimeUnits = -1;
        private List<TimeUnitsDesc> _timeUnits;
        private int _timeUnitSelectedIndex;
        private List<string> _timeAggregationTypes;
        /// <summary>
        /// Defaults to 1, which is the second entry of the TimeAggregationTypes list that
        /// InitializeAsync builds as [SnapToFirst, SnapToLast], so snap-to-last starts selected.
        /// </summary>
        private int _timeAggregationTypeSelectedIndex = 1;
        private bool _bUseTimeIntervals;
        private bool _bTrimIncompleteIntervals;
        private string _timeValue = string.Empty;
        private int _seriesWidth = 1;

        /// <summary>
        /// The second, flat series list has its own width, colour popup state and commands, which
        /// all end in 1.
        /// </summary>
        private ObservableCollection<Series> _seriesCollection1 = new ObservableCollection<Series>();
        private int _seriesWidth1 = 1;
        private bool _bShowColorPickerPopup1;
        private CIMColor _color1;
        private Series _colorItem1;
        private UIElement _colorButton1;

        /// <summary>
        /// A nested collection of statistics rows. InitializeAsync clears it before the panel is
        /// filled again.
        /// </summary>
        private ObservableCollection<ObservableCollection<StatItem>> _statsCollection = new ObservableCollection<ObservableCollection<StatItem>>();

        /// <summary>
        /// Each axis bound starts on automatic calculation until the user enters a fixed value.
        /// </summary>
        private bool _bCalculateAutomaticXMax = true;
        private bool _bCalculateAutomaticXMin = true;
        private bool _bCalculateAutomaticSecondaryXMax = true;
        private bool _bCalculateAutomaticSecondaryXMin = true;
        private bool _bCalculateAutomaticYMax = true;
        private bool _bCalculateAutomaticYMin = true;
        private bool _bIsDataLabelOn;

        private CIMRasterMultidimensionalDisplayDefinition _activeSliceDef;
        private CIMMosaicRule _mosaicRule;
        private CIMRasterMultidimensionalDisplayDefinition _mdDefinition;
        /// <summary>
        /// Set in InitializeAsync to 4000 for datasets whose connection string starts with
        /// "&lt;XmlRasterDataset" and to 400 for every other source.
        /// </summary>
        private int _maxSlices;
        #endregion

        #region trend
        /// <summary>
        /// Trend line state: the chosen regression method, line colour, width and order, and
        /// whether the order input and the trend line are shown.
        /// </summary>
        private INativePropertySet _multidimensionalInfo;
        private bool _showTrendColorPickupPopup;
        private int _regressionMethodSelecectedIndex;
        private ColorSwatchesHelper _trendLineSwatchesHelper;
        private UIElement _trendColorButton;
        private CIMColor _trendColor;
        private double _trendWidth = 1d;
        /// <summary>
        /// Starts at 1 and is only shown to the user when _isTrendOrderVisible is true.
        /// </summary>
        private int _trendOrder = 1;
        private bool _isTrendOrderVisible;
        private bool _showTrendLine;
        #endregion

        public string XAxisTitleByDefault { get; private set; } = string.Empty;
        public string SecondaryXAxisTitleByDefault { get; private set; } = string.Empty;

        public string YAxisTitleByDefault { get; private set; } = string.Empty;

        public string ChartTitleByDefault { get; private set; } = string.Empty;

        private esriDimensionalProfileMode _mode;

        public TabPropertyChange OnTabPropertyChange { get; set; }

        public SeriesType SeriesType { get; set; }

        public CCDCOptions CCDCOptions { get; set; }

        public LandTrendROptions LandTrendrOptions { get; set; }

        public ICommand ChangeDetectionCommand { get; private set; }

        /// <summary>
        /// Computed from Mode on each read, as is IsNonMultidimensional, so neither keeps a
        /// separate flag.
        /// </summary>
        public bool IsMultidimensional
        {
            get { return Mode == esriDimensionalProfileMode.esriDimensionalProfileModeMultidimensional; }
        }

        public bool IsNonMultidimensional
        {
            get { return Mode == esriDimensionalProfileMode.esriDimensionalProfileModeNonMultidimensional; }
        }

        /// <summary>
        /// Computed from SeriesType on each read. InitializeAsync and InitializeNumberFormat use
        /// these checks to pick the change detection options or the secondary X axis.
        /// </summary>
        public bool IsChangeDetection
        {
            get { return this.SeriesType == SeriesType.enumSeriesType_ChangeDetection; }
        }

        public bool IsDimensionProfile
        {
            get { return this.SeriesType == SeriesType.enumSeriesType_DimensionProfile; }
        }

        public esriDimensionalProfileMode Mode
        {
            get { return _mode; }
            // SetProperty stores the value and raises change notification for Mode.
            set { SetProperty(ref _mode, value, () => Mode); }
        }

        #region constructor/destructors
        public DimensionalProfileDataViewModel(MapMember activeLayer, Chart activeChart) : base(true)
        {
            // The commands and event subscriptions are created here, before InitializeAsync, so
            // the bindings exist even if the panel is never filled.
            this.Initialize(activeLayer, activeChart);
        }

        /// <summary>
        /// The finalizer calls Dispose(false). The guard at the top of Dispose skips the managed
        /// teardown on the finalizer thread.
        /// </summary>
        ~DimensionalProfileDataViewModel() { this.Dispose(false); }
        #endregion

        #region Initialization
        private void Initialize(MapMember activeLayer, Chart activeChart)
        {
            // The events are subscribed before the null check at the end, so even a model built
            // without a layer or chart receives pane closed and visibility events.
            ChartMetaDataChangedEvent.Subscribe(OnChartMetaDataChanged);
            ChartPaneClosedEvent.Subscribe(OnPaneClosed);
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged);

            #region location button commands
            // Each command's can-execute delegate returns true, so the buttons are never disabled
            // through the command itself.
            this.DeleteLocationCommand = new RelayCommand(() => OnDeleteLocation(), () => { return true; }, true, true);
            this.MoveUpLocationCommand = new RelayCommand(() => OnMoveUpLocation(), () => { return true; }, true, true);
            this.MoveDownLocationCommand = new RelayCommand(() => OnMoveDownLocation(), () => { return true; }, true, true);
            this.ResetLocationCommand = new RelayCommand(() => OnResetLocation(), () => { return true; }, true, true);
            #endregion
            #region location properties commands
            this.TimeIntervalPopupCommand = new RelayCommand(() => OnShowTimeIntervalPopup(), () => { return true; }, false, false);
            this.TimeIntervalPopupClosedCommand = new RelayCommand(() => OnTimeIntervalPopupClosed(false), () => { return true; }, false, false);
            this.ResetTimeIntervalCommand = new RelayCommand(() => OnResetTimeInterval(), () => { return true; }, false, false);

            this.LocationSizeChangedCommand = new RelayCommand((o) => OnLocationSizeChanged(), () => { return true; }, true, true);
            this.LocationDragDropCmd = new RelayCommand((o) => OnLocationDragDrop(o), () => { return true; }, true, true);
            this.LocationSelectionChangedCommand = new RelayCommand((sender) => OnLocationSelectionChanged(sender), () => { return true; }, true, true);
            this.SelectAllLocationsCommand = new RelayCommand((isChecked) => OnSelectAllLocationsChanged(isChecked), () => { return true; }, true, true);

            this.SymbolClickedCommand = new RelayCommand((sender) => OnSymbolCliked(sender), () => { return true; }, true, true);
            this.SymbolSelectionCommand = new RelayCommand((sender) => OnSymbolSelected(sender), () => { return true; }, true, true);
            this.SymbolPickerPopupClosed = new RelayCommand(() => OnSymbolPickerPopupClosed(), () => { return true; }, true, true);
            #endregion
            #region serieses command
            this.AddSeriesCommand = new RelayCommand((sender) => OnAddSeries(sender), () => { return true; }, false, false);
            this.DeleteSeriesCommand = new RelayCommand((sender) => OnDeleteSeries(sender), () => { return true; }, false, false);
            this.MoveUpSeriesCommand = new RelayCommand((sender) => OnMoveUpSeries(sender), () => { return true; }, false, false);
            this.MoveDownSeriesCommand = new RelayCommand((sender) => OnMoveDownSeries(sender), () => { return true; }, false, false);
            this.ResetSeriesCommand = new RelayCommand((sender) => OnResetSeries(sender), () => { return true; }, false, false);

            this.SeriesSizeChangedCommand = new RelayCommand((o) => OnSeriesSizeChanged(o), () => { return true; }, true, true);
            this.SeriesDragDropCmd = new RelayCommand((o) => OnSeriesDragDrop(o), () => { return true; }, true, true);
            this.ColorClickedCommand = new RelayCommand((sender) => OnColorClicked(sender), () => { return true; }, true, true);
            // Unlike the other commands, this one passes a can-execute delegate that takes a
            // parameter.
            this.TrendSymbolImageClickedCmd = new RelayCommand(sender => OnTrendSymbolImageClicked(sender), sender => true, false, false);
            #endregion
            #region stats comands
            this.CopyTableCommand = new RelayCommand((sender) => OnCopyTable(sender), () => { return true; }, false, false);
            #endregion


            this.AddSeriesCommand1 = new RelayCommand((sender) => OnAddSeries1(sender), () => { return true; }, false, false);
            this.DeleteSeriesCommand1 = new RelayCommand((sender) => OnDeleteSeries1(sender), () => { return true; }, false, false);
            this.MoveUpSeriesCommand1 = new RelayCommand((sender) => OnMoveUpSeries1(sender), () => { return true; }, false, false);
            this.MoveDownSeriesCommand1 = new RelayCommand((sender) => OnMoveDownSeries1(sender), () => { return true; }, false, false);
            this.ResetSeriesCommand1 = new RelayCommand((sender) => OnResetSeries1(sender), () => { return true; }, false, false);

            this.SeriesWidth1ChangedCommand = new RelayCommand((o) => OnSeriesWidth1Changed(), () => { return true; }, true, true);
            this.SeriesDragDropCmd1 = new RelayCommand((o) => OnSeriesDragDrop1(o), () => { return true; }, true, true);
            this.SeriesSelectionChangedCommand1 = new RelayCommand((sender) => OnSeriesSelectionChanged1(sender), () => { return true; }, true, true);
            this.ColorClickedCommand1 = new RelayCommand((sender) => OnColorClicked1(sender), () => { return true; }, true, true);
            // Starts the creation of a change detection chart from the options in CCDCOptions and
            // LandTrendrOptions.
            this.ChangeDetectionCommand = new RelayCommand(() => OnCreateChangeDetectionChart(), () => true, false, false);

            // With a null layer or chart the method returns before SelectedMapMember and
            // SelectedChart are set, and InitializeAsync reads both of them.
            if (activeLayer == null || activeChart == null)
            {
                return;
            }

            this.SelectedMapMember = activeLayer;
            this.SelectedChart = activeChart;
        }

        /// <summary>
        /// The pane is closed
        /// </summary>
        /// <param name="obj"></param>
        private void OnPaneClosed(ChartPaneClosedEventArgs obj)
        {
            // Both the chart name and the layer URI must match, so closing a chart with the same
            // name on another layer does not dispose this model.
            if (SelectedChart != null &&
                  SelectedChart.ChartName == obj.CurrentChart.ChartName &&
                  SelectedChart.LayerURI == obj.CurrentChart.LayerURI)
            {
                this.Dispose(true);
            }
        }

        /// <summary>
        /// Determines the map members visibility is changed
        /// </summary>
        /// <param name="obj"></param>
        private void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs obj)
        {
            // Only visibility changes are acted on, and every other hint on the event is ignored.
            const MapMemberEventHint hintVisibilityChanged = MapMemberEventHint.Visibility;
            if (obj.EventHints.Contains(hintVisibilityChanged))
            {
                // The map member is looked up by URI among the members carried by the event.
                var found = obj.MapMembers.Where(it => it.URI == this.SelectedMapMember.URI).FirstOrDefault();
                // The pattern test fails both when no member matched and when the match is not a
                // Layer, so neither case reaches the toggle.
                if (!(found is Layer matchedLayer))
                {
                    return;
                }

                // The location graphics follow the layer's current visibility: hidden when it is
                // off and shown when it is on.
                ToggleLocationGraphics(matchedLayer.IsVisible);
            }
        }
        #endregion Initialization
        private void InitializeNumberFormat(CIMChart cimChart)
        {
            // Each axis gets a new picker properties object, so the X, Y and secondary X tabs
            // never share one instance.
            var numberFormat = new NumberFormatPickerProperties(false, false, false, true, false, ChartUtils.AvailableNumberFormats);
            // Axes[0] supplies the X number format, and a null format stays null on the picker.
            if (cimChart.Axes[0].ValueNumberFormat == null)
            {
                numberFormat.CurrentNumberFormat = null;
            }
            else
            {
                numberFormat.CurrentNumberFormat = cimChart.Axes[0].ValueNumberFormat;
            }

            OnTabPropertyChange?.Invoke("XNumberFormat", numberFormat, false);

            numberFormat = new NumberFormatPickerProperties(false, false, false, true, false, ChartUtils.AvailableNumberFormats);
            // Axes[1] supplies the Y number format.
            if (cimChart.Axes[1].ValueNumberFormat == null)
            {
                numberFormat.CurrentNumberFormat = null;
            }
            else
            {
                numberFormat.CurrentNumberFormat = cimChart.Axes[1].ValueNumberFormat;
            }
            OnTabPropertyChange?.Invoke("YNumberFormat", numberFormat, false);
            // Only dimension profile charts read Axes[2] for a secondary X format, so this branch
            // needs the chart to have at least three axes.
            if (this.IsDimensionProfile)
            {
                numberFormat = new NumberFormatPickerProperties(false, false, false, true, false, ChartUtils.AvailableNumberFormats);
                if (cimChart.Axes[2].ValueNumberFormat == null)
                {
                    numberFormat.CurrentNumberFormat = null;
                }
                else
                {
                    numberFormat.CurrentNumberFormat = cimChart.Axes[2].ValueNumberFormat;
                }

                OnTabPropertyChange?.Invoke("SecondaryXNumberFormat", numberFormat, false);
            }
        }

        #region Initialize
        public override async Task InitializeAsync()
        {
            try
            {
                // Once initialization has succeeded, later calls return at once.
                // ViewModelInitialized is only set at the end, so a failed run can be tried again.
                if (this.ViewModelInitialized)
                {
                    return;
                }
                // Chart metadata is reset before any chart state is read.
                await ChartUtils.ResetMetadata(this.SelectedChart);
                if (_plotTypes == null)
                {
                    // Calls Initialize again only when _plotTypes is missing. The constructor has
                    // already subscribed the chart, pane and map member events and set the commands.
                    Initialize(this.SelectedMapMember, this.SelectedChart);
                }

                // The "as" cast gives null when the member is not a BasicRasterLayer, and that
                // null is what reaches GetMdimDisplayDefAsync.
                _activeSliceDef = await ChartUtils.GetMdimDisplayDefAsync(SelectedMapMember as BasicRasterLayer);

                // The aggregation lists are built before the spatial aggregation list, which is
                // awaited, and the sketch tools come after both.
                this.InitializeAggregationList();
                await this.InitializeSpatialAggregationList();
                this.InitializeSketchTools();

                CIMChart cimChart = await this.SelectedChart.getCIMChartAsync();

                var chartSeries = cimChart.Series;
                // The data label toggle takes its value from the first series only, and stays
                // unchanged when the chart has no series.
                if (chartSeries.Length > 0)
                {
                    IsDataLabelOn = chartSeries[0].ShowLabels;
                }

                this.TimeAggregationTypes = new List<String> { LocalResources.ChartPaneRes.SnapToFirst, LocalResources.ChartPaneRes.SnapToLast };
                // The list runs from seconds to years, and _timeUnitSelectedIndex indexes into it
                // in this order, for example 3 for days.
                this.TimeUnits = new List<TimeUnitsDesc>{new TimeUnitsDesc(LocalResources.ChartPaneRes.timeUnitSeconds, "Seconds", esriTimeUnits.esriTimeUnitsSeconds),
                                                         new TimeUnitsDesc(LocalResources.ChartPaneRes.timeUnitMinutes, "Minutes", esriTimeUnits.esriTimeUnitsMinutes),
                                                         new TimeUnitsDesc(LocalResources.ChartPaneRes.timeUnitHours,   "Hours",   esriTimeUnits.esriTimeUnitsHours),
                                                         new TimeUnitsDesc(LocalResources.ChartPaneRes.timeUnitDays,    "Days",    esriTimeUnits.esriTimeUnitsDays),
                                                         new TimeUnitsDesc(LocalResources.ChartPaneRes.timeUnitWeeks,   "Weeks",   esriTimeUnits.esriTimeUnitsWeeks),
                                                         new TimeUnitsDesc(LocalResources.ChartPaneRes.timeUnitMonths,  "Months",  esriTimeUnits.esriTimeUnitsMonths),
                                                         new TimeUnitsDesc(LocalResources.ChartPaneRes.timeUnitYears,   "Years",   esriTimeUnits.esriTimeUnitsYears)};

                _plotTypes.Clear();
                _locationIndex = 1;
                _xAxisSelectedIndex = -1;
                int projectId = ((IInternalProject)Project.Current).ID;
                // The band names come from the project, map and layer URIs. Progressor.None means
                // no progress is shown while the query runs.
                var bandName = await ChartsModule.MappingInternal.QueryRasterBandNamesAsync(projectId, SelectedMapMember.Map.URI, SelectedMapMember.URI, Progressor.None);
                this._bandNames = bandName;
                // For example, three band names set this to true and a single band sets it to
                // false.
                _hasMultipleBands = _bandNames.Length > 1;

                StatsCollection.Clear();

                // The dictionary has two entries, linear and harmonic, and the selected index of 0
                // set below picks linear.
                RegressionTypes = new Dictionary<string, ChartTrendLineFitType> {
                    { LocalResources.ChartPaneRes.DimensionalProfileFitTypeLinear, ChartTrendLineFitType.esriLinearTrendLineFitType },
                    { LocalResources.ChartPaneRes.DimensionalProfileFitTypeHarmonic, ChartTrendLineFitType.esriHarmonicTrendLineFitType }
                };

                // Change notification is raised by name so that bound views read the newly
                // assigned dictionary.
                NotifyPropertyChanged("RegressionTypes");
                RegressionMethodSelecectedIndex = 0;

                TrendLineSwatchesHelper = new ColorSwatchesHelper(ColorSwatchesType.TrendLine, null);
                // A random non-negative integer below Int32.MaxValue chooses a palette colour, and
                // the trend line swatch starts with that colour at alpha 100.
                Tuple<uint, uint, uint> chartColorRGB = ChartUtils.GetPaletteColor(RandomNumberGenerator.GetInt32(Int32.MaxValue));
                var chartColorCIM = CIMColor.CreateRGBColor(chartColorRGB.Item1, chartColorRGB.Item2, chartColorRGB.Item3, 100.0);
                TrendLineSwatchesHelper.ColorSwatchesSymbol.SetColor(chartColorCIM);

                // Change Detection
                if (IsChangeDetection)
                {
                    // Each band becomes an ExpandoObject with Value1 set to false and Value2 set
                    // to the band name. For example, bands "Red" and "NIR" give two entries, both
                    // unselected.
                    var bandDefinition = new List<dynamic>();
                    foreach (var item in this._bandNames)
                    {
                        dynamic bandDef = new ExpandoObject();
                        bandDef.Value1 = false;
                        bandDef.Value2 = item;

                        bandDefinition.Add(bandDef);
                    }
                    CCDCOptions = new CCDCOptions(bandDefinition);
                    LandTrendrOptions = new LandTrendROptions();

                    // Both option objects are replaced, so their change notifications are raised
                    // explicitly.
                    NotifyPropertyChanged(nameof(CCDCOptions));
                    NotifyPropertyChanged(nameof(LandTrendrOptions));
                }
                

                // The axis number formats are sent to the tabs only after the mode-dependent state
                // above has been set.
                this.InitializeNumberFormat(cimChart);

                // The CollectionChanged handlers are detached before being attached, so a run
                // after an earlier failed run still leaves each handler attached once.
                LocationCollection.CollectionChanged -= OnLocationCollectionChanged;
                LocationCollection.CollectionChanged += OnLocationCollectionChanged;

                SeriesCollection.CollectionChanged -= OnSeriesCollectionChanged;
                SeriesCollection.CollectionChanged += OnSeriesCollectionChanged;

                SeriesCollection1.CollectionChanged -= OnSeriesCollectionChanged1;
                SeriesCollection1.CollectionChanged += OnSeriesCollectionChanged1;
                
                // The data connection is read inside QueuedTask.Run, because the ArcGIS Pro SDK
                // requires mapping calls like this to run on its worker thread.
                await QueuedTask.Run(() =>
                {
                    if (SelectedMapMember.GetDataConnection() is CIMStandardDataConnection cimsdc &&
                        cimsdc.Dataset.StartsWith("<XmlRasterDataset"))
                    {
                        _maxSlices = 4000;
                    }
                    else
                    {
                        _maxSlices = 400;
                    }
                });

                // PopulateUI must finish before InitializeSymbols runs, and only when both succeed
                // is the model marked as initialized and no longer disposed.
                await PopulateUI();
                await InitializeSymbols();
                ViewModelInitialized = true;
                // Clearing Disposed here lets a model that was disposed earlier and then
                // initialized again act as live.
                this.Disposed = false;
            }
            catch (Exception e)
            {
                // Any exception is written to the trace and swallowed, so the returned task
                // completes normally and ViewModelInitialized stays false.
                Trace.WriteLine("--- Dimensional Profile Chart Properties Data InitializeAsync : begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- Dimensional Profile Chart Properties Data InitializeAsync : end ---");
            }
        }
        #endregion
    }
}
