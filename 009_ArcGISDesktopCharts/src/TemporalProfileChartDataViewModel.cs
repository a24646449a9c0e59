/*
 * Backs the settings pane of a temporal profile chart drawn from a raster map member. The
 * constructor calls Initialize, which subscribes to chart, pane and map member events, builds the
 * relay commands and stores the layer and chart. InitializeAsync then loads the chart metadata,
 * band names, choice lists and symbols, hooks the location and series collection handlers, and
 * pushes the chart properties once. Dispose reverses that setup. The ViewModelInitialized and
 * Disposed flags gate both paths. Pane-closed and layer-visibility events are routed into Dispose
 * and ToggleLocationGraphics.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework;

using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Charts.LocalResources;
using static ArcGIS.Desktop.Charts.Controls.ChartTimeBinning;

namespace ArcGIS.Desktop.Charts
{
	/// <summary>
	/// Provides a ViewModel for Chart.
	/// </summary>
	internal partial class TemporalProfileChartDataViewModel : Charts.ViewModels.ChartViewModelBase
	{
		#region Private members
		private int _startIndex = 1;
		private int _pageSize = 100;
		private Table _table;
		/// <summary>
		/// Cursor over the data table. Dispose releases it only when it has been assigned.
		/// </summary>
		private RowCursor _tableCursor;
		private bool _isMessageLabelVisible = false;
		private string _messageLabelText = string.Empty;
		private int _rowCount = 0;
		private List<ArcGIS.Desktop.Mapping.FieldDescription> _fields = null;
		/// <summary>
		/// When false, InitializeAsync returns before ViewModelInitialized is set, so no first
		/// chart update runs and Dispose treats the view model as never set up.
		/// </summary>
		private bool _canUpdateChart = true;
		private bool _bMetadataUpdating = false;
		/// <summary>
		/// Multidimensional raster information, held as a native property set.
		/// </summary>
		private INativePropertySet _multidimensionalInfo = null;
		private esriTemporalProfileMode _mode;
		/// <summary>
		/// Display definition of the slice currently shown for the layer, read in InitializeAsync.
		/// It stays null when the selected member is not a BasicRasterLayer.
		/// </summary>
		private CIMRasterMultidimensionalDisplayDefinition _activeSliceDef;

		#region Locations
		private ObservableCollection<Location> _locationCollection = new ObservableCollection<Location>();
		private bool _isCreateButtonEnabled;
		private bool _bDeleteLocationEnabled = false;
		private bool _bMoveUpLocationEnabled = false;
		private bool _bMoveDownLocationEnabled = false;
		private bool _bResetLocationEnabled = false;
		private bool _isSelectAllLocationsChecked;
		private bool _showSymbolPickerPopup = false;
		private ObservableCollection<StyleItemInternal> _symbols = new ObservableCollection<StyleItemInternal>();
		private CIMSymbolReference _symbol = null;
		private Location _symbolItem = null; // symbol changes made by symbol picker popup are saved to selected item in symbol picker popup
		private UIElement _symbolButton = null;
		private bool _showSymbolColorPickerPopup = false;
		private CIMColor _symbolColor = null;
		private UIElement _symbolColorButton = null;
		private int _lineColorIndex = 0;
		private int _locationColorIndex = 0;
		#endregion Locations

		#region X Axis

		private List<FieldInfo> _xAxisList = null;
		private int _xAxisSelectedIndex;
		/// <summary>
		/// Starts as an empty, date-typed field, so bindings have a non-null item before the X axis
		/// list is filled.
		/// </summary>
		private FieldInfo _xAxisSelectedItem = new FieldInfo(string.Empty, string.Empty, FieldType.Date);
		private List<string> _aggregationList;
		private List<string> _aggregationKeyWords;
		private Dictionary<string, string> _aggregationFunctions;
		/// <summary>
		/// A value of -1 means no aggregation type has been chosen yet. The same convention applies
		/// to the other -1 selection indexes below.
		/// </summary>
		private int _defaultAggregationType = -1;
		private int _aggregationSelectedIndex = -1;
		private ObservableCollection<string> _spatialAggregationList;
		private int _spatialAggregationSelectedIndex = -1;
		#endregion X Axis

		#region Variable
		private Dictionary<string, ChartTemporalProfilePlotType> _plotTypes = new Dictionary<string, ChartTemporalProfilePlotType>();
		private int _plotTypeSelectedIndex = -1;
		private ChartTemporalProfilePlotType _plotType;
		private bool _hasMultipleBands = false;
		/// <summary>
		/// Filled by InitializeAsync from the layer's band names. Its length decides
		/// _hasMultipleBands, and each name becomes one change detection option.
		/// </summary>
		private String[] _bandNames = null;
		private ObservableCollection<string> _bandList;
		/// <summary>
		/// Nested collection: each inner collection holds Series items. InitializeAsync attaches
		/// OnSeriesCollectionChanged only to the outer collection.
		/// </summary>
		private ObservableCollection<ObservableCollection<Series>> _seriesCollection = new ObservableCollection<ObservableCollection<Series>>();
		private Dictionary<string, string> _variableList = new Dictionary<string, string>();
		private Dictionary<string, string> _variableNameMap = new Dictionary<string, string>();
		private Dictionary<string, string> _variableDescMap = new Dictionary<string, string>();
		private Dictionary<string, string> _dimensionList = new Dictionary<string, string>();
		private ObservableCollection<string> _dimensionValuesList;
		private string _dimensionValues = string.Empty;
		private string _dimensionValuesToolTip = string.Empty;
		private int _variableSelectedIndex;
		private int _dimensionSelectedIndex;
		private bool _bShowColorPickerPopup = false;
		private CIMColor _color = null;
		private Series _colorItem = null; // color changes made by color picker popup are saved to selected item in series collection
		private UIElement _colorButton = null;
		#endregion Variable

		#region Time Interval
		private int _intervalSize;
		List<TimeUnitsDesc> _timeUnits = null;
		int _timeUnitSelectedIndex;

		private List<string> _timeAggregationTypes = null;
		private int _timeAggregationTypeSelectedIndex = 1;
		bool _bUseTimeIntervals;
		bool _bTrimIncompleteIntervals;

		/// <summary>
		/// Starts at the default interval text from the pane resources until an interval is chosen.
		/// </summary>
		string _timeIntervalString = ChartPaneRes.TemporalProfileDefaultTimeInterval;

		double _minimumBound;
		double _maximumBound;
		double _axisUnit;
		private bool _bSetByViewModel = false;

		/// <summary>
		/// Default interval and unit values. A value of -1 means not yet set.
		/// </summary>
		private int _defaultTimeInterval = -1;
		private int _defaultTimeUnits = -1;
		private bool _bShowTimeIntervalUI = false;

		#endregion Time Interval

		/* MODIFIED FOR STATISTICS  */
		#region Statistics

		public string XAxisTitleByDefault { get; private set; } = string.Empty;
		public string YAxisTitleByDefault { get; private set; } = string.Empty;
		public string ChartTitleByDefault { get; private set; } = string.Empty;

		/// <summary>
		/// Emptied on each InitializeAsync run before the new state is built.
		/// </summary>
		private ObservableCollection<ObservableCollection<StatItem>> _statsCollection = new ObservableCollection<ObservableCollection<StatItem>>();

		/// <summary>
		/// All three axis values start in automatic mode.
		/// </summary>
		private bool _bCalculateAutomaticMax = true;
		private bool _bCalculateAutomaticMin = true;
		private bool _bCalculateAutomaticAxisUnit = true;
		private bool _bIsLogYAxis;
		#endregion Statistics

		private bool _bAllowYLogarithm = true;

		#region Data Label
		// MODIFIED FOR DATA LABEL
		private bool _bDataLabelsExpanded;
		private bool _bIsDataLabelOn;
		#endregion Data Label

		#region Trend
		// MODIFIED FOR TREND LINE
		private bool _showTrendColorPickupPopup = false;
		private int _regressionMethodSelecectedIndex = 0;
		private ColorSwatchesHelper _trendLineSwatchesHelper;
		private UIElement _trendColorButton = null;
		CIMColor _trendColor = null;


		private double _trendWidth = 1.0;
		private int _trendOrder = 1;
		private bool _isTrendOrderVisible;
		private bool _showTrendLine;
		#endregion Trend

		/* MODIFIED FOR CHANGE DETECTION */
		private int _changeDetectionMethodSelectedIndex = -1;

		#region Ellipses
		/* MODIFIED FOR NUMBER FORMAT */
		private NumberFormatHelper _yNumberFormatHelper;
		#endregion Ellipses

		#endregion Private members

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="activeLayer"></param>
		/// <param name="activeChart"></param>
		public TemporalProfileChartDataViewModel(MapMember activeLayer, Chart activeChart)
		{
			// Initialize returns early when either argument is null. In that case the commands are
			// still created, but the layer, chart and number format helper stay unset.
			Initialize(activeLayer, activeChart);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~TemporalProfileChartDataViewModel()
		{
			// The guard at the top of Dispose skips the managed teardown on the finalizer thread.
			Dispose(false);
		}
		/// <summary>
		/// Runs once per initialization. The stages depend on each other: metadata is reset first,
		/// the option lists are built before PopulateUI uses them, and the collection handlers are
		/// attached only after the UI and symbols are filled. Any exception is written to Trace and
		/// swallowed, which leaves ViewModelInitialized false.
		/// </summary>
		public override async Task InitializeAsync()
		{
			try
			{
				// Repeated calls after a successful run do nothing. After Dispose clears the flag,
				// a new call runs the whole setup again.
				if (this.ViewModelInitialized == true)
					return;

				await ChartUtils.ResetMetadata(SelectedChart);

				if (_plotTypes != null && _plotTypes.Count > 0)
				{
					// When plot types remain from an earlier run, Initialize is called again. That
					// subscribes to the events and creates the commands once more.
					this.Initialize(this.SelectedMapMember, this.SelectedChart);
				}
				#region Active Slice Definition

				// The "as" cast yields null for map members that are not basic raster layers, so
				// the helper receives null in that case.
				_activeSliceDef = await ChartUtils.GetMdimDisplayDefAsync(SelectedMapMember as BasicRasterLayer);

				#endregion Active Slice Definition

				#region X Axis
				InitAggregationList();
				#endregion X Axis

				#region Define and Visualize an Area
				InitSpatialAggregationList();

				// Sets up the sketch tools used to define areas. Dispose undoes this with
				// UninitializeSketchTools.
				InitializeSketchTools();	
				#endregion


				var cimLayer = await SelectedChart.getCIMChartAsync();
				var seriesArr = cimLayer.Series;

				#region Data Label
				// Only the first series' ShowLabels drives the toggle. An empty series array
				// leaves IsDataLabelOn unchanged.
				if (seriesArr.Length > 0)
				{
					IsDataLabelOn = seriesArr[0].ShowLabels;
				}
				#endregion Data Label

				// Two choices for placing a value inside a time bin: the first or the last time
				// step.
				TimeAggregationTypes = new List<string>()
				{
					ChartPaneRes.SnapToFirst, ChartPaneRes.SnapToLast
				};

				// Each entry pairs a localized label, an invariant key and the matching
				// esriTimeUnits value, ordered from seconds to years.
				TimeUnits = new List<TimeUnitsDesc>()
				{ new TimeUnitsDesc(ChartPaneRes.timeUnitSeconds, "Seconds", esriTimeUnits.esriTimeUnitsSeconds),
				  new TimeUnitsDesc(ChartPaneRes.timeUnitMinutes, "Minutes", esriTimeUnits.esriTimeUnitsMinutes),
				  new TimeUnitsDesc(ChartPaneRes.timeUnitHours, "Hours", esriTimeUnits.esriTimeUnitsHours),
				  new TimeUnitsDesc(ChartPaneRes.timeUnitDays, "Days", esriTimeUnits.esriTimeUnitsDays),
				  new TimeUnitsDesc(ChartPaneRes.timeUnitWeeks, "Weeks", esriTimeUnits.esriTimeUnitsWeeks),
				  new TimeUnitsDesc(ChartPaneRes.timeUnitMonths, "Months", esriTimeUnits.esriTimeUnitsMonths),
				  new TimeUnitsDesc(ChartPaneRes.timeUnitYears, "Years", esriTimeUnits.esriTimeUnitsYears),
				};

				// clear cached lists
				_variableNameMap.Clear();
				// The name and description caches are cleared so a re-run does not keep entries
				// for variables from an earlier load.
				_variableDescMap.Clear();

				_plotTypes.Clear();

				Tuple<uint, uint, uint> paletteColor;

				// The current project's internal ID is passed with the map and layer URIs to
				// identify the raster for the band-name query.
				int qid = ((IInternalProject)ArcGIS.Desktop.Core.Project.Current).ID;

				_bandNames = await ChartsModule.MappingInternal.QueryRasterBandNamesAsync(
								  qid,
								  SelectedMapMember.Map.URI,
								  SelectedMapMember.URI,
								  Progressor.None);
				// For example, a three-band raster gives a length of 3, so _hasMultipleBands is
				// true. A single-band raster gives false.
				_hasMultipleBands = _bandNames.Length > 1;

				// clear cached lists
				StatsCollection.Clear();

				#region Trend
				// Offers two fit types. Index 0 (linear) is selected just below.
				RegressionTypes = new Dictionary<string, ChartTrendLineFitType>()
				{
					{ ChartPaneRes.TemporalProfileFitTypeLinear, ChartTrendLineFitType.LinearFit},
					{ ChartPaneRes.TemporalProfileFitTypeHarmonic, ChartTrendLineFitType.HarmonicFit },
				};
				// The dictionary is replaced, not changed in place, so a change notification is
				// raised explicitly.
				NotifyPropertyChanged(() => RegressionTypes);

				RegressionMethodSelecectedIndex = 0;
				TrendLineSwatchesHelper = new ColorSwatchesHelper(ColorSwatchesType.TrendLine);
				// A new Random is created on each run, so the starting trend line color is a
				// palette entry picked at random each time.
				paletteColor = ChartUtils.GetPaletteColor(new Random().Next());
				var trendColor = CIMColor.CreateRGBColor(paletteColor.Item1, paletteColor.Item2, paletteColor.Item3);
				TrendLineSwatchesHelper.ColorSwatchesSymbol.SetColor(trendColor);
				#endregion Trend

				#region Change Detection
				// Change detection options exist only when IsChangeDetection was set before this
				// call. Otherwise CCDCOptions and LandTrendROptions keep their earlier values.
				if (IsChangeDetection)
				{
					List<object> values = new List<object>();
					foreach (var bandName in _bandNames)
					{
						// One entry per band: Value1 starts false and Value2 holds the band name.
						// For bands named A and B, this builds two entries, (false, A) and (false,
						// B).
						dynamic expando = new System.Dynamic.ExpandoObject();
						expando.Value1 = false;
						expando.Value2 = bandName;
						values.Add(expando);
					}

					CCDCOptions = new CCDCOptions(values);
					LandTrendROptions = new LandTrendROptions();

					NotifyPropertyChanged(() => CCDCOptions);
					NotifyPropertyChanged(() => LandTrendROptions);

				}
				#endregion Change Detection

				// Pepare view
				await PopulateUI();

				#region Prepare Locations and Start

				// Symbols are loaded after PopulateUI and before the collection handlers are
				// attached.
				await InitializeSymbols();

				#endregion Prepare Locations and Start

				// Attached only now, so the items added while populating do not reach these
				// handlers.
				this.LocationCollection.CollectionChanged += OnLocationCollectionChanged;
				this.SeriesCollection.CollectionChanged += OnSeriesCollectionChanged;

				//do not create the chart if the cim chart defn has not been initialized
				if (!_canUpdateChart)
					return;

				// Set before UpdateChartProperties so the first chart update runs against a fully
				// initialized view model.
				ViewModelInitialized = true;

				UpdateChartProperties(true, true);

				// Clears Disposed so a later Dispose call, including one after a
				// re-initialization, runs the teardown.
				Disposed = false;
			}
			catch (Exception ex)
			{
				// Only the exception message is traced, between begin and end markers. No state
				// set before the failure is rolled back.
				Trace.WriteLine("--- Temporal Profile Chart Properties Data InitializeAsync : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Temporal Profile Chart Properties Data InitializeAsync : end ---");
				return;
			}
		}

		/// <summary>
		/// Clean up when destroyed
		/// </summary>
		/// <param name="garbageCollector"></param>
		public override void Dispose(bool garbageCollector)
		{
			// This guard makes a second call, such as the finalizer after an explicit Dispose, do
			// nothing, and skips teardown when setup never finished or when called from the finalizer.
			if (Disposed || !ViewModelInitialized || !garbageCollector)
				return;

			// Unsubscribing stops pane-close and visibility events from reaching a torn-down view
			// model.
			ChartMetaDataChangedEvent.Unsubscribe(OnChartMetaDataChanged);
			ChartPaneClosedEvent.Unsubscribe(OnPaneClosed);
			MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChanged);

			// Each handler is detached before its collection is cleared, so clearing does not run
			// the change handlers.
			LocationCollection.CollectionChanged -= OnLocationCollectionChanged;
			ClearLocationCollection();
			this.SeriesCollection.CollectionChanged -= OnSeriesCollectionChanged;
			ClearSeriesCollection();

			(this.DeleteLocationCommand as RelayCommand).Disconnect();
			(this.MoveUpLocationCommand as RelayCommand).Disconnect();
			(this.MoveDownLocationCommand as RelayCommand).Disconnect();
			(this.ResetLocationCommand as RelayCommand).Disconnect();

			(this.TimeIntervalPopupCommand as RelayCommand).Disconnect();
			(this.TimeIntervalPopupClosedCommand as RelayCommand).Disconnect();
			(this.ResetTimeIntervalCommand as RelayCommand).Disconnect();

			(this.LocationDragDropCmd as RelayCommand).Disconnect();
			(this.LocationSelectionChangedCommand as RelayCommand).Disconnect();
			(this.SelectAllLocationsCommand as RelayCommand).Disconnect();
			(this.SymbolClickedCommand as RelayCommand).Disconnect();
			(this.SymbolSelectionCommand as RelayCommand).Disconnect();
			(this.SymbolPickerPopupClosed as RelayCommand).Disconnect();

			(this.AddSeriesCommand as RelayCommand).Disconnect();
			(this.DeleteSeriesCommand as RelayCommand).Disconnect();
			(this.MoveUpSeriesCommand as RelayCommand).Disconnect();
			(this.MoveDownSeriesCommand as RelayCommand).Disconnect();
			(this.ResetSeriesCommand as RelayCommand).Disconnect();
			(this.SeriesDragDropCmd as RelayCommand).Disconnect();
			(this.ColorClickedCommand as RelayCommand).Disconnect();

			// Stat
			(this.OnResetAxisBound as RelayCommand).Disconnect();

			// Trend
			(this.TrendSymbolImageClickedCmd as RelayCommand).Disconnect();

			(this.CopyTableCommand as RelayCommand).Disconnect();

			(this.ChangeDetectionCommand as RelayCommand).Disconnect();

			// The helper is created only when Initialize received both a layer and a chart.
			YNumberFormatHelper.Dispose();
			
			UninitializeSketchTools();
			// The cursor is disposed only when one has been assigned.
			if (_tableCursor != null)
				_tableCursor.Dispose();
			// Clearing the flag lets a later InitializeAsync call run the full setup again.
			ViewModelInitialized = false;
			base.Dispose(garbageCollector);
		}

		/// <summary>
		/// Initialize this viewmodel
		/// </summary>
		/// <param name="activeLayer"></param>
		/// <param name="activeChart"></param>
		private void Initialize(MapMember activeLayer, Chart activeChart)
		{
			// The event subscriptions are made before the null check below, so they exist even
			// when no layer or chart is given.
			ChartMetaDataChangedEvent.Subscribe(OnChartMetaDataChanged, false);
			ChartPaneClosedEvent.Subscribe(OnPaneClosed, false);
			MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged, false);

			// Table
			#region Locations
			this.DeleteLocationCommand = new RelayCommand(() => OnDeleteLocation(), () => true, true, true);
			this.MoveUpLocationCommand = new RelayCommand(() => OnMoveUpLocation(), () => true, true, true);
			this.MoveDownLocationCommand = new RelayCommand(() => OnMoveDownLocation(), () => true, true, true);
			this.ResetLocationCommand = new RelayCommand(() => OnResetLocation(), () => true, true, true);
			#endregion Location

			#region Time Interval
			// The time interval popup commands pass forceChartUpdate false when the popup closes.
			this.TimeIntervalPopupCommand = new RelayCommand(() => OnShowTimeIntervalPopup(), () => true, false, false);
			this.TimeIntervalPopupClosedCommand = new RelayCommand(() => OnTimeIntervalPopupClosed(forceChartUpdate: false), () => true, false, false);
			this.ResetTimeIntervalCommand = new RelayCommand(() => OnResetTimeInterval(), () => true, false, false);
			#endregion Time Interval

			// The drag-drop, selection, select-all and symbol commands receive the parameter from
			// the view and pass it to their handlers.
			this.LocationDragDropCmd = new RelayCommand(o => OnLocationDragDrop(o), () => true, true, true);
			this.LocationSelectionChangedCommand = new RelayCommand(sender => OnLocationSelectionChanged(sender), () => true, true, true);
			this.SelectAllLocationsCommand = new RelayCommand(isChecked => OnSelectAllLocationsChanged(isChecked), () => true, true, true);
			this.SymbolClickedCommand = new RelayCommand(sender => OnSymbolCliked(sender), () => true, true, true);
			this.SymbolSelectionCommand = new RelayCommand(sender => OnSymbolSelected(sender), () => true, true, true);
			this.SymbolPickerPopupClosed = new RelayCommand(() => OnSymbolPickerPopupClosed(), () => true, true, true);

			// Variables
			this.AddSeriesCommand = new RelayCommand(sender => OnAddSeries(sender), () => true, false, false);
			this.DeleteSeriesCommand = new RelayCommand(sender => OnDeleteSeries(sender), () => true, false, false);
			this.MoveUpSeriesCommand = new RelayCommand(sender => OnMoveUpSeries(sender), () => true, false, false);
			this.MoveDownSeriesCommand = new RelayCommand(sender => OnMoveDownSeries(sender), () => true, false, false);
			this.ResetSeriesCommand = new RelayCommand(sender => OnResetSeries(sender), () => true, false, false);
			this.SeriesDragDropCmd = new RelayCommand(o => OnSeriesDragDrop(o), () => true, true, true);
			this.ColorClickedCommand = new RelayCommand(sender => OnColorClicked(sender), () => true, true, true);

			// Stat
			this.OnResetAxisBound = new RelayCommand(
				(object param) => this.ResetAxisBound(param),
				(object param) => true,
				false, false
				);

			// Trends
			this.TrendSymbolImageClickedCmd = new RelayCommand(
				(object sender) => this.OnTrendSymbolImageClicked(sender),
				(object sender) => true,
				false, false
				);

			this.CopyTableCommand = new RelayCommand(
				(object sender) => this.OnCopyTable(sender), () => true, false, false);

			// Runs OnCreateChangeDetectionChart with no parameter.
			this.ChangeDetectionCommand = new RelayCommand(() =>
			{
				OnCreateChangeDetectionChart();
			}, () => true, false, false);

			// The commands above are created even when this early return is taken.
			if (activeLayer == null || activeChart == null)
				return;

			this.SelectedMapMember = activeLayer;
			this.SelectedChart = activeChart;

			///MODIFIED FOR NUMBER FORMAT
			YNumberFormatHelper = new NumberFormatHelper(ChartPaneRes.NumberFormatTooltip, ChartPaneRes.FormatCategory, () => { this.UpdateChartProperties(forceUpdate: false, updateHorizontalAxis: true); });
		}

		/// <summary>
		/// The pane and this view model are matched on both chart name and layer URI. Two charts
		/// with the same name on different layers therefore do not dispose each other.
		/// </summary>
		private void OnPaneClosed(ChartPaneClosedEventArgs obj)
		{
			// If the pane being closed is bound to this viewmodel, then dispose of this viewmodel
			if (SelectedChart.ChartName == obj.CurrentChart.ChartName &&
					SelectedChart.LayerURI == obj.CurrentChart.LayerURI)
				Dispose(true);
		}

		/// <summary>
		/// Reacts only to visibility changes of the bound member. Other hints, members missing from
		/// the event, and members that are not layers are ignored.
		/// </summary>
		private void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs obj)
		{
			//Ignore if the visible property wasn't updated
			if (!obj.EventHints.Contains(MapMemberEventHint.Visibility))
				return;
			// Locate the changed layer and set our flag if it's the one bound to this viewmodel
			Layer curLayer = obj.MapMembers.Where(it => it.URI == this.SelectedMapMember.URI).FirstOrDefault() as Layer;

			//If we didn't find the changed layer, just ignore
			if (curLayer == null)
				return;

			// The location graphics follow the layer: they are shown when the layer is visible and
			// hidden otherwise.
			ToggleLocationGraphics(curLayer.IsVisible);
		}


		public TabPropertyChange OnTabPropertyChange { get; set; }

		/// <summary>
		/// Read by InitializeAsync to decide whether to build the CCDC and LandTrendR options, so
		/// it must be set before that call.
		/// </summary>
		public bool IsChangeDetection { get; set; }

		/// <summary>
		/// Built by InitializeAsync with one unchecked entry per raster band.
		/// </summary>
		public CCDCOptions CCDCOptions { get; set; }

		public LandTrendROptions LandTrendROptions { get; set; }

		#region Commands

		public ICommand ChangeDetectionCommand { get; private set; }

		#endregion
	}
}
