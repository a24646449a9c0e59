/*
 * Keeps the scatter plot's data panel in step with its chart. It reacts to metadata the chart
 * reports, rebuilding the regression equation and R² text, and to chart style changes. For raster
 * layers it also manages sketch tools that define a custom area of interest. The constructor wires
 * commands and subscribes to both chart events, and InitializeAsync builds the view model once and
 * attaches series collection handlers. Dispose reverses that wiring. _bMetadataUpdating is true
 * while a metadata event is being applied and is reset on every exit path.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xaml;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Charts
{
    partial class ScatterPlotDataViewModel : ChartViewModelBase
    {
        #region MetaData change event
        /// <summary>
        /// Handles two kinds of event. If the chart's script side sends it, only a "SeriesSort"
        /// option is acted on, by reordering the series rows. Otherwise the current CIM chart and
        /// the JSON metadata are read to refresh legend symbols, the trend equation, R², the grid
        /// layout and the aggregation state. As an async void handler, its exceptions end in the
        /// local catch.
        /// </summary>
        private async void OnChartMetaDataChanged(ChartMetaDataChangedEventArgs obj)
        {
            // Both the layer URI and the chart name must match the selected ones, so events for
            // other charts or layers are dropped before any state changes.
            if (SelectedMapMember == null || SelectedChart == null || obj.LayerURI != SelectedMapMember.URI || obj.ChartName != SelectedChart.ChartName)
                return;
            _bMetadataUpdating = true;
            try
            {
                if (obj.IsUpdatedFromJsChart)
                {
                    if (obj.Option == "SeriesSort")
                    {
                        // MetaData is a comma-separated list of indexes into the current series
                        // order. For example, "2,0,1" yields rows [old 2, old 0, old 1]. A
                        // non-numeric entry makes int.Parse throw, and the catch below then leaves
                        // the rows as they were.
                        int[] indexArr = obj.MetaData.Split(',').Select(val => int.Parse(val)).ToArray();
                        var orderedInfoList = new List<ValueInfoWithList>();
                        for (int index = 0; index < indexArr.Length; index++)
                        {
                            // An index past the end throws before anything is assigned. A repeated
                            // index puts the same row in the list twice.
                            orderedInfoList.Add(_seriesInfoCollection[indexArr[index]]);
                        }
                        // The new collection is assigned while _canUpdateChart is false, and the
                        // flag is restored right after the assignment.
                        _canUpdateChart = false;
                        SeriesInfoCollection = new ObservableCollection<ValueInfoWithList>(orderedInfoList);
                        _canUpdateChart = true;
                        _bMetadataUpdating = false;
                        return;
                    }
                    // Any other option coming from the script side is ignored, apart from
                    // resetting the flag.
                    _bMetadataUpdating = false;
                    return;
                }
                // The CIM definition supplies the series marker colors, the trend fit type and the
                // grid settings used below.
                var CurrentCIMChart = await SelectedChart.getCIMChartAsync();
                // When series colors follow the layer, each legend row takes a polygon symbol in
                // its CIM series' marker color. The loop stops at the shorter of the row count and
                // the CIM series count.
                if (SeriesInfoCollection.Count > 0 && SeriesColorsFromLayer)
                {
                    //update Legend
                    for (int i = 0; i < SeriesInfoCollection.Count() && i < CurrentCIMChart.Series.Length; i++)
                    {
                        var currentSeries = (CurrentCIMChart.Series[i] as CIMChartScatterSeries);
                        SeriesInfoCollection[i].Symbol = SymbolUtil.DefaultPolygonSymbol(currentSeries.MarkerSymbolProperties.Color);
                    }
                }
                // No metadata means no trend, so both display strings are cleared.
                if (obj.MetaData == null)
                {
                    RegressionEquation = null;
                    RSquared = null;
                    _bMetadataUpdating = false;
                    return;
                }
                // Malformed JSON makes Parse throw, and the catch at the end then leaves the
                // current strings as they were.
                var metadataJO = JObject.Parse(obj.MetaData);
                if (metadataJO == null)
                {
                    RegressionEquation = null;
                    RSquared = null;
                    _bMetadataUpdating = false;
                    return;
                }
                // The error field is read as text and parsed. A missing or non-numeric value
                // leaves errorCode at 0, so only a positive code such as "3" clears the strings.
                string error = (string)metadataJO["error"];
                int errorCode = 0;
                int.TryParse(error, out errorCode);
                if (errorCode > 0)
                {
                    RegressionEquation = null;
                    RSquared = null;
                    _bMetadataUpdating = false;
                    return;
                }
                // With a single series, the regression comes from the metadata. With several
                // series, it is computed below for the first series only.
                if ((CurrentCIMChart.Series.Length == 1))
                {
                    var regression = metadataJO["series"][0]["regression"];
                    // && binds tighter than ||, so the equation is built when either alpha or
                    // coefficients is present and non-null.
                    if (regression.SelectToken("alpha") != null && regression["alpha"].Type != JTokenType.Null
                        || regression.SelectToken("coefficients") != null && regression["coefficients"].Type != JTokenType.Null)
                    {
                        // The fit type stored on the CIM series, not anything in the JSON, chooses
                        // the equation format.
                        switch ((CurrentCIMChart.Series[0] as CIMChartScatterSeries).TrendLineFitType)
                        {
                            case ChartTrendLineFitType.Linear:
                                // Alpha is the intercept and beta is the slope. A null value shows
                                // as "nan" in place of the number.
                                RegressionEquation = "y = " + (regression["alpha"].Type != JTokenType.Null ? ChartUtils.DoubleToString((double)regression["alpha"], 1e-06) : "nan") + " + " + (regression["beta"].Type != JTokenType.Null ? ChartUtils.DoubleToString((double)regression["beta"], 1e-06) : "nan") + " x";
                                break;
                            case ChartTrendLineFitType.Exponential:
                                // Alpha is exponentiated before display, so an alpha of 0 shows a
                                // leading factor of 1, followed by beta as the exponent rate.
                                RegressionEquation = "y = " + ChartUtils.DoubleToString(Math.Exp((double)regression["alpha"]), 1e-06) + " * e ^ (" + ChartUtils.DoubleToString((double)regression["beta"], 1e-06) + "x)";
                                break;
                            case ChartTrendLineFitType.Logarithmic:
                                // The logarithmic form writes alpha and beta unchanged as
                                // intercept and ln(x) coefficient.
                                RegressionEquation = "y = " + ChartUtils.DoubleToString((double)regression["alpha"], 1e-06) + " + " + ChartUtils.DoubleToString((double)regression["beta"], 1e-06) + " ln(x)";
                                break;
                            case ChartTrendLineFitType.Power:
                                // As with the exponential form, Math.Exp turns alpha into the
                                // multiplier, and beta becomes the power of x.
                                RegressionEquation = "y = " + ChartUtils.DoubleToString(Math.Exp((double)regression["alpha"]), 1e-06) + " *  x ^ " + ChartUtils.DoubleToString((double)regression["beta"], 1e-06);
                                break;
                            case ChartTrendLineFitType.Polynomial:
                                // Coefficients run from the constant term upward. For example, [1,
                                // -2, 3] gives "y = 1", then "-2x", then "+3x" followed by
                                // _superscriptDigits[2]. Negative values carry their own minus, so
                                // only non-negative ones get a "+".
                                var coefficients = regression.SelectToken("coefficients")?.ToObject<double[]>();
                                RegressionEquation = "y = ";
                                var plusOrMinus = "";
                                for (int i = 0; i < coefficients.Length; i++)
                                {
                                    plusOrMinus = coefficients[i] >= 0.0 ? "+" : "";
                                    if (i == 0)
                                        RegressionEquation = RegressionEquation + ChartUtils.DoubleToString(coefficients[0], 1e-06);
                                    else if(i == 1)
                                        RegressionEquation = RegressionEquation + plusOrMinus + ChartUtils.DoubleToString(coefficients[i], 1e-06) + "x";
                                    else
                                        RegressionEquation = RegressionEquation + plusOrMinus + ChartUtils.DoubleToString(coefficients[i], 1e-06) + "x" + _superscriptDigits[i.ToString()[0] - '0'];
                                }
                                break;
                        }
                        // R² is read from "r2", showing "nan" when it is null. A successful parse
                        // clears the trend error flag.
                        RSquared = "R2 = " + (regression["r2"].Type != JTokenType.Null ? ChartUtils.DoubleToString((double)regression["r2"], 1e-06) : "nan");
                        TrendErrorState = false;
                    }
                    else
                    {
                        // When no regression came back, the error flag is raised only if the
                        // points spread in both x and y. With min_x equal to max_x, for example,
                        // the strings are emptied with no error shown.
                        if((double)metadataJO["series"][0]["min_x"] < (double)metadataJO["series"][0]["max_x"] && (double)metadataJO["series"][0]["min_y"] < (double)metadataJO["series"][0]["max_y"])
                        {
                            TrendErrorState = true;
                        }
                        RegressionEquation = "";
                        RSquared = "";
                    }
                }
                else
                {
                    // For a map selection change, an existing non-empty equation is kept, and the
                    // fit is not recomputed.
                    if (obj.Option == "mapSelectionChanged" && RegressionEquation != "")
                    {
                    }
                    else
                    {
                        // Only the first series is fitted, and its result stands for the whole
                        // chart.
                        var currentSeries = (CurrentCIMChart.Series[0] as CIMChartScatterSeries);
                        //Show the trend for the first series as sample
                        _cps = new CancelableProgressorSource();
                        double[] tuple = null;
                        // Both the x and the y field names must be present and non-empty.
                        // Otherwise tuple stays null and the error branch below runs.
                        if (currentSeries.Fields != null && currentSeries.Fields.Length >= 2 && currentSeries.Fields[0] != null
                            && currentSeries.Fields[0].Length > 0 && currentSeries.Fields[1] != null && currentSeries.Fields[1].Length > 0)
                        {
                            tuple = await SelectedChart.getLeastSquaresFittingRegressionAsync(_cps.Progressor, currentSeries.Fields[0], currentSeries.Fields[1], false, true, currentSeries.TrendLineFitType, currentSeries.TrendOrder);
                        }

                        // The tuple holds the coefficients followed by R² as its last element. For
                        // example, a linear fit gives [intercept, slope, r2]. At least three
                        // values are needed, and a single NaN sends the case to the error branch.
                        if (tuple != null && tuple.Length >= 3 && tuple.All(v => !double.IsNaN(v)))
                        {
                            switch (currentSeries.TrendLineFitType)
                            {
                                case ChartTrendLineFitType.Linear:
                                    RegressionEquation = "y = " + ChartUtils.DoubleToString(tuple[0], 1e-06) + " + " + ChartUtils.DoubleToString(tuple[1], 1e-06) + " x";
                                    break;
                                case ChartTrendLineFitType.Exponential:
                                    RegressionEquation = "y = " + ChartUtils.DoubleToString(Math.Exp(tuple[0]), 1e-06) + " * e ^ (" + ChartUtils.DoubleToString(tuple[1], 1e-06) + "x)";
                                    break;
                                case ChartTrendLineFitType.Logarithmic:
                                    RegressionEquation = "y = " + ChartUtils.DoubleToString(tuple[0], 1e-06) + " + " + ChartUtils.DoubleToString(tuple[1], 1e-06) + " ln(x)";
                                    break;
                                case ChartTrendLineFitType.Power:
                                    RegressionEquation = "y = " + ChartUtils.DoubleToString(Math.Exp(tuple[0]), 1e-06) + " *  x ^ " + ChartUtils.DoubleToString(tuple[1], 1e-06);
                                    break;
                                case ChartTrendLineFitType.Polynomial:
                                    RegressionEquation = "y = ";
                                    var plusOrMinus = "";
                                    // The last element is R², so it is excluded. An order-2
                                    // polynomial tuple [c0, c1, c2, r2] writes terms for i = 0, 1
                                    // and 2.
                                    for (int i = 0; i < tuple.Length - 1; i++)
                                    {
                                        plusOrMinus = tuple[i] >= 0.0 ? "+" : "";
                                        if (i == 0)
                                            RegressionEquation = RegressionEquation + ChartUtils.DoubleToString(tuple[0], 1e-06);
                                        else if (i == 1)
                                            RegressionEquation = RegressionEquation + plusOrMinus + ChartUtils.DoubleToString(tuple[i], 1e-06) + "x";
                                        else
                                            RegressionEquation = RegressionEquation + plusOrMinus + ChartUtils.DoubleToString(tuple[i], 1e-06) + "x" + _superscriptDigits[i.ToString()[0] - '0'];
                                    }
                                    break;
                            }
                            // The final tuple element is shown as R².
                            RSquared = "R2 = " + ChartUtils.DoubleToString(tuple[tuple.Length - 1], 1e-06);
                            TrendErrorState = false;
                        }
                        else
                        {
                            // Without a usable fit, both strings are emptied and the error state
                            // is raised.
                            RegressionEquation = "";
                            RSquared = "";
                            TrendErrorState = true;
                        }
                    }
                }
                // Only grid multi-series properties carry a per-row count. Other property types
                // leave MiniChartsPerRow unchanged.
                var multiSeriesChartProperties = CurrentCIMChart.MultiSeriesChartProperties as CIMGridChartProperties;
                if (multiSeriesChartProperties != null)
                {
                    MiniChartsPerRow = multiSeriesChartProperties.MiniChartsPerRow;
                }
                // Aggregation is read from the first series. When it is on, the tooltip and Z
                // field fall back to the first list entries, the symbol size type goes to 0 and
                // IsAggregated is set.
                var is_aggr = metadataJO["series"][0]["is_aggr"];
                if (is_aggr.Type != JTokenType.Null && (bool)is_aggr)
                {
                    TooltipSelectedItem = TooltipList[0];
                    ZFieldSelectedItem = ZFieldList[0];
                    SelectedSymbolSizeType = 0;
                    IsAggregated = true;
                }
                else
                {
                    IsAggregated = false;
                }
            }
            catch (Exception)
            {
            }
            // Reached after normal completion or a caught exception, so the flag does not stay set
            // when processing fails.
            _bMetadataUpdating = false;
        }
        #endregion
        #region chart element style changes
        /// <summary>
        /// Refreshes the trend line swatch color and, on palette changes, the palette ramp from the
        /// current CIM chart. Exceptions, such as from an empty series array, end in the local
        /// catch.
        /// </summary>
        private async void OnChartElementStyleChangedAsync(ChartElementStyleChangedEventArgs obj)
        {
            // The handler returns only when both hold: another chart is active and the change is
            // to the background color. Other styles are processed even when another chart is
            // active.
            if (ChartUtils.GetActiveChart() != SelectedChart && obj.FormatStyle == ChartElementFormatStyle.BackgroundColor)
                return;
            try
            {
                var CurrentCIMChart = await SelectedChart.getCIMChartAsync();
                if (CurrentCIMChart.Series != null)
                {
                    var series = (CurrentCIMChart.Series[0] as CIMChartScatterSeries);
                    // The swatch takes the first series' trend line color.
                    TrendLineSwatchesHelper.ColorSwatchesSymbol = SymbolUtil.DefaultLineSymbol(series.TrendLineSymbolProperties.Color);
                }
                // The palette ramp is rebuilt only when the event reports a palette change and the
                // CIM chart has a ramp.
                if (obj.PaletteChanged && CurrentCIMChart.GeneralProperties.PaletteColorRamp != null)
                {
                    PaletteColorRamp = new ColorRampItem(CurrentCIMChart.GeneralProperties.PaletteColorRamp, null);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Sketch Tools
        /// <summary>
        /// Creates the sketch toolset at most once, with the line, shape, lasso and selection tools
        /// in two separator-divided groups. A finished sketch's geometry becomes the custom area of
        /// interest. The remove command passes a null geometry to clear it and is enabled only
        /// while HasCustomAOI holds.
        /// </summary>
        private void InitializeSketchTools()
        {
            if (_sketchToolset != null)
                return;
            _sketchToolset = new SketchToolset();
            // The timestamp in the prefix gives toolsets built in different seconds distinct
            // identifiers. If sketchInfo is null, a null geometry is passed, which clears the
            // area. Status messages are discarded.
            _sketchToolset.Initialize($"scatterPlotTools_{DateTime.Now.ToString("yyyyMMddHHmmss")}_", SelectedMapMember?.Map?.URI, new[] {
                new SketchToolInfo("line", SketchToolType.LineFixed),
                new SketchToolInfo("sep_1"),
                new SketchToolInfo("circle", SketchToolType.Circle),
                new SketchToolInfo("rectangle", SketchToolType.Rectangle),
                new SketchToolInfo("polygon", SketchToolType.Polygon),
                new SketchToolInfo("lasso", SketchToolType.Lasso),
                new SketchToolInfo("sep_2"),
                new SketchToolInfo("selftr", SketchToolType.SelfTransform),
                new SketchToolInfo("selseg", SketchToolType.SelectSegment)
            }, sketchInfo => UpdateCustomAOISettingsAsync(sketchInfo?.FinishedSketch), (type, mesage) => { }, false, false);

            // The toolset is activated, then views are notified so they can bind to it.
            _sketchToolset.Activate();

            NotifyPropertyChanged(nameof(SketchToolset));

            RemoveCustomAOICmd = new RelayCommand(() => UpdateCustomAOISettingsAsync(default), () => HasCustomAOI, true, true);

            NotifyPropertyChanged(nameof(RemoveCustomAOICmd));
        }

        /// <summary>
        /// Tears down the toolset and nulls the field, so a later InitializeSketchTools call can
        /// build a new one. It then disconnects the remove command.
        /// </summary>
        private void UninitializeSketchTools()
        {
            _sketchToolset?.Uninitialize();
            _sketchToolset = default;

            (RemoveCustomAOICmd as RelayCommand)?.Disconnect();
        }

        /// <summary>
        /// A non-negative _customAOIGraphicID marks an overlay graphic on the map, and Dispose
        /// removes it by that ID. The graphic is toggled before the geometry changes and again
        /// after, so the toggle calls bracket the geometry swap.
        /// </summary>
        private async Task UpdateCustomAOISettingsAsync(Geometry geom)
        {
            if (_customAOIGraphicID >= 0)
                await ToggleCustomLocationGraphicAsync();

            _customAOIGeom = geom;
            // _useCustomAOI follows the geometry: it is true for any non-null shape and false when
            // the area is cleared.
            _useCustomAOI = _customAOIGeom != null;

            NotifyPropertyChanged(() => HasCustomAOI);
            NotifyPropertyChanged(() => UseCustomAOI);

            await ToggleCustomLocationGraphicAsync();

            // The chart properties are refreshed last, after the flags and the graphic reflect the
            // new area.
            UpdateChartProperties(true);
        }
        #endregion
        #region Initialize View Model
        /// <summary>
        /// Runs once, guarded by ViewModelInitialized. Sketch tools are offered only for raster
        /// layers that HasRAT rejects and HasPixelTable accepts. The collection and item handlers
        /// are attached only after InitViewModel completes, so changes made during it don't reach
        /// them. If anything throws, the message is traced and ViewModelInitialized stays false, so
        /// a later call runs again and Dispose skips its teardown.
        /// </summary>
        public override async Task InitializeAsync()
        {
            try
            {
                if (ViewModelInitialized)
                    return;
                var rasterLayer = SelectedMapMember as BasicRasterLayer;
                if (rasterLayer != null)
                {
                    //Show Sketch tools if not WHRat and has pixel table
                    if (ChartUtils.HasRAT(rasterLayer) == false)
                    {
                        if (ChartUtils.HasPixelTable(rasterLayer))
                            InitializeSketchTools();
                    }
                }
                await InitViewModel();
                _seriesInfoCollection.CollectionChanged += OnSeriesInfo_CollectionChanged;
                foreach (ValueInfoWithList info in _seriesInfoCollection)
                {
                    info.PropertyChanged += new PropertyChangedEventHandler(OnSeriesInfo_ItemPropertyChanged);
                }
                ViewModelInitialized = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- Scatter Plot Properties Data InitializeAsync : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- Scatter Plot Properties Data InitializeAsync : end ---");
            }
        }
        /// <summary>
        /// Does nothing when no sketch tools exist. The area graphic is toggled only when its shown
        /// state differs from the activation state: shown on activation if absent, removed on
        /// deactivation if present. Deactivation also deactivates any active sketch tool.
        /// </summary>
        internal override async Task OnActivatedAsync(bool active)
        {
            if (_sketchToolset == null)
                return;

            try
            {
                if ((active && _customAOIGraphicID < 0) || (!active && _customAOIGraphicID >= 0))
                    await ToggleCustomLocationGraphicAsync();

                if (!active)
                    await _sketchToolset.DeactivateToolAsync();
            }
            catch (Exception exc)
            {
                ChartUtils.ProcessException(nameof(ScatterPlotDataViewModel), nameof(OnActivatedAsync), exc);
            }
        }
        #endregion
        #region Default values
        FieldSettingsViewModel _fieldSettingsVM = new FieldSettingsViewModel();
        public FieldSettingsViewModel FieldSettingsVM
        {
            get { return _fieldSettingsVM; }
            set
            {
                _fieldSettingsVM = value;
            }
        }
        /// <summary>
        /// The axis, Z, category and tooltip selections start as empty Blob-typed placeholders
        /// until real fields are chosen.
        /// </summary>
        FieldInfo _xAxisSelectedItem = new FieldInfo(string.Empty, string.Empty, FieldType.Blob);
        FieldInfo _yAxisSelectedItem = new FieldInfo(string.Empty, string.Empty, FieldType.Blob);
        FieldInfo _zFieldSelectedItem = new FieldInfo(string.Empty, string.Empty, FieldType.Blob);
        List<FieldInfo> _categoryList = new List<FieldInfo>();
        FieldInfo _categorySelectedItem = new FieldInfo(string.Empty, string.Empty, FieldType.Blob);
        List<FieldInfo> _tooltipList = new List<FieldInfo>();
        FieldInfo _tooltipSelectedItem = new FieldInfo(string.Empty, string.Empty, FieldType.Blob);
        /// <summary>
        /// The "SeriesSort" indexes from the chart refer to this collection's current order.
        /// Handlers are attached to it and its items in InitializeAsync and detached in Dispose.
        /// </summary>
        ObservableCollection<ValueInfoWithList> _seriesInfoCollection = new ObservableCollection<ValueInfoWithList>();
        List<string> _seriesValuesList = new List<string>();
        int _seriesInfoCollectionSelectedIndex = -1;
        DataGridToolbar _seriesToolbar = new DataGridToolbar(false, false);
        string _valueColumnHeader = ChartPaneRes.HeaderFields;
        List<string> _oldSeriesInfoList = new List<string>();
        ObservableCollection<ComboBoxOption<SeriesDisplayType>> _seriesOptionList = new ObservableCollection<ComboBoxOption<SeriesDisplayType>>();
        private ObservableCollection<ComboBoxOption<ChartScatterDisplayOption>> _displayOptionList = new ObservableCollection<ComboBoxOption<ChartScatterDisplayOption>>();

        int _sortBySelectedIndex = 2;
        private ObservableCollection<string> _rampCategories = new ObservableCollection<string>() { Local.ColorRampSequential };
        int _numberOfClasses = 5;
        List<CIMColor> _displayColors = new List<CIMColor>();
        /// <summary>
        /// Cleared only for the moment the series rows are replaced after a sort reported by the
        /// chart.
        /// </summary>
        bool _canUpdateChart = true;
        private ObservableCollection<string> _paletteColorRampCategories = new ObservableCollection<string>() { Local.ColorRampQualitative };
        int _numberOfPaletteClasses = 10;
        List<CIMColor> _paletteColors = new List<CIMColor>();
        double _trendLineWidth = 2;
        bool _bStatisticsExpanded = true;
        bool _bSymbolExpanded = true;
        private ObservableCollection<ComboBoxOption<ChartTrendLineFitType>> _trendLineFitList = new ObservableCollection<ComboBoxOption<ChartTrendLineFitType>>();
        int _trendLineOrder = 2;
        string _trendErrorInfo = ChartPaneRes.TrendError;
        /// <summary>
        /// Holds -1 while no area graphic is drawn. The activation and update code test for a value
        /// of 0 or more to decide whether to remove one first.
        /// </summary>
        int _customAOIGraphicID = -1;
        bool _isExpressionEditorEnabled = true;
        //scatterPlot SSP banner
        bool _isScatterPlotSSPBannerExpanded = true;
        /// <summary>
        /// Opens the banner's help topic, and its CanExecute returns true.
        /// </summary>
        RelayCommand _onSSPHelpCmd = new RelayCommand(() =>
        {
            FrameworkApplication.ShowHelpTopic(Local.SSPBannerHelpID);
        }, () => true, false, false);

        #endregion
        /// <summary>
        /// The setter stores the value without raising a change notification.
        /// </summary>
        public bool SSPBannerExpanded
        {
            get { return _isScatterPlotSSPBannerExpanded; }
            set
            {
                _isScatterPlotSSPBannerExpanded = value;
            }
        }

        /// <summary>
        /// The metadata event is subscribed before the null check, so even a view model built with
        /// a null layer or chart receives events. The handler then returns early while
        /// SelectedMapMember or SelectedChart is null.
        /// </summary>
        public ScatterPlotDataViewModel(MapMember ActiveLayer, Chart ActiveChart) : base(true)
        {
            ChartMetaDataChangedEvent.Subscribe(OnChartMetaDataChanged, false);
            if(ActiveLayer == null || ActiveChart == null)
                return;

            //MapMember
            SelectedMapMember = ActiveLayer;
            SelectedChart = ActiveChart;
            TrendLineSwatchesHelper = new ColorSwatchesHelper(ColorSwatchesType.TrendLine, null);
            PointColorSwatchesHelper = new ColorSwatchesHelper(ColorSwatchesType.PointSymbol, null);
            // The style event is subscribed only when both a layer and a chart were given.
            ChartElementStyleChangedEvent.Subscribe(OnChartElementStyleChangedAsync, false);

            // Symbol image clicks are gated by CanClickSymbolImage. The series selection and row
            // editing commands run their async handlers with CanExecute always true.
            SymbolImageClickedCmd = new RelayCommand(async (sender) => await SymbolImageClicked(sender), () => CanClickSymbolImage(), true, true);
            _seriesSelectionChangeCmd = new RelayCommand(async (sender) => await OnSeriesSelectionChange(sender), () => true, true, true);
            _seriesRowEditingCmd = new RelayCommand(async (args) => await OnSeriesRowEditing(args), () => true, true, true);
            _seriesSymbolImageClickedCmd = new RelayCommand(async (sender) => await SeriesSymbolImageClicked(sender), () => CanClickSymbolImage(), true, true);
            // Every series toolbar action is disabled while _bSeriesUpdating is set, so no delete,
            // reset, move or drag can start during a series update.
            SeriesToolbar.OnDeleteInfo = new RelayCommand(async () => await DeleteSeriesInfo(), () => !_bSeriesUpdating, false, false);
            SeriesToolbar.OnResetInfo = new RelayCommand(() => ResetSeriesInfo(), () => !_bSeriesUpdating, false, false);
            SeriesToolbar.OnMoveUpInfo = new RelayCommand(async () => await MoveUpSeriesInfo(), () => !_bSeriesUpdating, false, false);
            SeriesToolbar.OnMoveDownInfo = new RelayCommand(async () => await MoveDownSeriesInfo(), () => !_bSeriesUpdating, false, false);
            SeriesToolbar.OnDragDropInfo = new RelayCommand(async (sender) => await DragDrop(sender), () => !_bSeriesUpdating, true, true);
            OnResetSingleSeriesColor = new RelayCommand(() => ResetSingleSeriesColor(), () => true, false, false);
            // All five expression builder commands share the CanShowExpressionBuilder gate.
            OnShowExpressionBuilderCatCmd = new RelayCommand(async () => await ShowExpressionBuilderCat(), () => CanShowExpressionBuilder, true, true);
            OnShowExpressionBuilderXCmd = new RelayCommand(async () => await ShowExpressionBuilderX(), () => CanShowExpressionBuilder, true, true);
            OnShowExpressionBuilderYCmd = new RelayCommand(async () => await ShowExpressionBuilderY(), () => CanShowExpressionBuilder, true, true);
            OnShowExpressionBuilderZCmd = new RelayCommand(async () => await ShowExpressionBuilderZ(), () => CanShowExpressionBuilder, true, true);
            OnShowExpressionBuilderTooltipCmd = new RelayCommand(async () => await ShowExpressionBuilderTooltip(), () => CanShowExpressionBuilder, true, true);

            CreateDisplayOptionList();
        }

        /// <summary>
        /// The finalizer goes through the same Dispose path, which returns at once on the finalizer
        /// thread, so no managed teardown runs there.
        /// </summary>
        ~ScatterPlotDataViewModel()
        {
            Dispose(false);
        }

        /// <summary>
        /// Tears down only a view model that finished InitializeAsync, and only when called with
        /// true. It unsubscribes both events, detaches the per-item and collection handlers,
        /// removes the area graphic, disconnects commands and releases the sketch tools before the
        /// base cleanup.
        /// </summary>
        public override void Dispose(bool garbageCollector)
        {
            if (Disposed || !ViewModelInitialized || !garbageCollector)
                return;
            ChartMetaDataChangedEvent.Unsubscribe(OnChartMetaDataChanged);
            ChartElementStyleChangedEvent.Unsubscribe(OnChartElementStyleChangedAsync);
            foreach (ValueInfoWithList info in _seriesInfoCollection)
                info.PropertyChanged -= new PropertyChangedEventHandler(OnSeriesInfo_ItemPropertyChanged);
            _seriesInfoCollection.CollectionChanged -= OnSeriesInfo_CollectionChanged;

            // The graphic must be removed before UninitializeSketchTools nulls _sketchToolset,
            // since removal goes through that toolset.
            if (_customAOIGraphicID >= 0)
                _sketchToolset?.RemoveOverlayGraphic(_customAOIGraphicID);
            _seriesSelectionChangeCmd.Disconnect();
            _seriesRowEditingCmd.Disconnect();
            (OnShowExpressionBuilderCatCmd as RelayCommand).Disconnect();
            (OnShowExpressionBuilderXCmd as RelayCommand).Disconnect();
            (OnShowExpressionBuilderYCmd as RelayCommand).Disconnect();
            (OnShowExpressionBuilderZCmd as RelayCommand).Disconnect();
            (OnShowExpressionBuilderTooltipCmd as RelayCommand).Disconnect();
            // This also disconnects the remove command, which is why it is not in the list above.
            UninitializeSketchTools();
            base.Dispose(garbageCollector);
        }
    }
}
