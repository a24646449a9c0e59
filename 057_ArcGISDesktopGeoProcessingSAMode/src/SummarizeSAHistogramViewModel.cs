/*
 * Draws the suitability-area histogram tab in an embedded WebView2 browser. Attaching a browser
 * creates a JavaScript helper. When the page loads, the plot method reads the pane's selected
 * suitability-area row, picks a chart template by series type, sends culture, colors and mouse
 * mode, and then passes chart and series JSON to the helper. Continuous histogram data is
 * requested through SAModelsUtil once per row and kept on the row, so replotting that row reuses
 * it. Each failed check ends the plot without drawing or reporting anything.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Commands;
using ArcGIS.Desktop.Internal.Mapping.EditingTemplate;
using ArcGIS.Desktop.Internal.Mapping.MapPane;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xaml;
using System.Globalization;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using ArcGIS.Core.Internal.CIM.Conversion;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class SummarizeSAHistogramViewModel : SuitabilityEvaluateViewModel
    {
        /// <summary>
        /// Null until a browser is set. The plot method returns at once while it is null.
        /// </summary>
        public JSEvaluateHelper _jsHelper = null;
        /// <summary>
        /// Holds the template from the most recent plot that got past the color service check, even
        /// if that plot stopped before drawing.
        /// </summary>
        public CIMChart _cimChart = null;

        private CoreWebView2 _summarizeSAHistogramWebBrowser;
        /// <summary>
        /// Backing field for SummarizeSAHistogramItem. The plot reads its row from the evaluate
        /// pane, not from here.
        /// </summary>
        private EvaluateSummarizeViewModel.SuitabilityAreaStatInfo _summarizeSAHistogramItem;

        public override string Tag { get { return "SSAH"; } }

        public override string Title { get { return LocalResources.SaModelsResources.EvaluateHistogramTab; } }

        public CoreWebView2 SummarizeSAHistogramWebBrowser
        {
            get { return _summarizeSAHistogramWebBrowser; }
            set
            {
                SetProperty(ref _summarizeSAHistogramWebBrowser, value, () => SummarizeSAHistogramWebBrowser);

                // A fresh helper is built for each non-null browser. Setting null drops it, which
                // stops plotting until another browser is set.
                if (value != null)
                {
                    _jsHelper = new JSEvaluateHelper(this, value);
                }
                else
                {
                    _jsHelper = null;
                }
            }
        }
        public EvaluateSummarizeViewModel.SuitabilityAreaStatInfo SummarizeSAHistogramItem
        {
            get { return _summarizeSAHistogramItem; }
            set { SetProperty(ref _summarizeSAHistogramItem, value, () => SummarizeSAHistogramItem); }
        }

        // Event Handling

        internal void OnLoadStarted()
        {
        }

        /// <summary>
        /// Plotting waits for the page's load-completed event; the load-started handler is empty.
        /// </summary>
        internal void OnLoadCompleted()
        {
            PlotSummarizeSuitabilityAreasHistogram();
        }

        // Summarize SA Histogram Plot

        internal void PlotSummarizeSuitabilityAreasHistogram()
        {
            if (_jsHelper == null)
            {
                return;
            }

            var SAMUtil = new SAModelsUtil();
            // Fetched on every plot, so the chart follows whatever row the pane holds at call
            // time.
            var symPRO = SAMUtil.GetSuitabilityEvaluatePaneVM();
            if (symPRO == null)
            {
                return;
            }
            if (symPRO.EvaluateSummarize == null)
            {
                return;
            }

            EvaluateSummarizeViewModel.SuitabilityAreaStatInfo saStatRow = null;
            if (symPRO.EvaluateSummarize != null)
            {
                // The row comes from the pane's SummarizeSAHistogramItem. If it is unset, nothing
                // is sent to the page.
                saStatRow = symPRO.EvaluateSummarize.SummarizeSAHistogramItem;
            }
            if (saStatRow == null)
            {
                return;
            }

            // Falls back from the full UI culture name, to its two-letter language, to en-US,
            // according to which folder exists under Resources\Charts in the install path. For
            // example, de-AT uses the de-AT folder if present, else de, else en-US. An en-US UI
            // culture needs no folder checks.
            string arcGISCulture = CultureInfo.CurrentUICulture.Name;
            if (arcGISCulture != "en-US")
            {
                var chartPath = Path.Combine(SysToolsUtil.InstallPath, @"Resources\Charts", arcGISCulture);
                if (!Directory.Exists(chartPath))
                {
                    var culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                    chartPath = Path.Combine(SysToolsUtil.InstallPath, @"Resources\Charts", culture);
                    if (Directory.Exists(chartPath))
                    {
                        arcGISCulture = culture;
                    }
                    else
                    {
                        arcGISCulture = "en-US";
                    }
                }
            }

            // Needed for the background color conversion below; without it the plot stops.
            var svc = ServiceManager.Find<IColorService>();
            if (svc == null)
            {
                return;
            }

            // Type 0 gets the discrete template and all other types the continuous one. Only types
            // 0 and 1 lead to a CreateChart call below.
            if (saStatRow.SeriesType == 0) // eCategorical
            {
                _cimChart = SuitabilityChartModule.getDiscreteTransformChart(String.Empty, false);
            }
            else // eContinuous, eString
            {
                _cimChart = SuitabilityChartModule.getSuitabilityCIMChart();
            }

            // A null template ends the plot with _cimChart left null.
            if (_cimChart == null)
            {
                return;
            }

            // A statistic item may not be selected; the title then has no statistic name.
            _cimChart.GeneralProperties.Title = LocalResources.SaModelsResources.HistoTitle1 + symPRO.EvaluateSummarize.SelectedSummarizeSAStatisticItem?.StatisticName;

            // Default mouse mode
            MouseModeType mouseModeType = MouseModeType.MouseModeType_Select;

            // Background color
            IColorMgmtArgsInterop colorSettingsArgs = Utilities.CreateColorSettingsArgsFromActiveView(true);
            // The background color round-trips through XML and the color service, so that the page
            // receives a CIMRGBColor matching the active view's color settings.
            var colChart = _cimChart.GeneralProperties.BackgroundSymbolProperties.Color;
            var bgColor = XmlUtil.DeserializeXMLEx<CIMRGBColor>(svc.ConvertToColorSpace(XmlUtil.SerializeCartoXObject(colChart), NativeColorSpaceType.NativeColorSpaceType_CIMRGBColor, colorSettingsArgs), false);

            // General Properties
            _jsHelper.SetCulture(CultureInfo.CurrentCulture.Name, arcGISCulture, bgColor);
            _jsHelper.SetMiscColor(SelectionEnvironment.DefaultColor, MiscColorType.enumMiscColorType_Selection); // Set to default selection marker color
            _jsHelper.SetMouseModeType(mouseModeType, DisplaySettingsInternal.MouseWheelZoomsIn);

            // Tooltip Colors
            var rb = System.Windows.Application.Current.FindResource("Esri_Gray100") as SolidColorBrush;
            // A missing resource key makes FindResource throw, so this check only filters a
            // resource that is not a SolidColorBrush. The alpha channel is not passed on.
            if (rb != null)
            {
                _jsHelper.SetMiscColor(CIMColor.CreateRGBColor(rb.Color.R, rb.Color.G, rb.Color.B), MiscColorType.enumMiscColorType_TooltipBG);
            }
            rb = System.Windows.Application.Current.FindResource("Esri_Gray155") as SolidColorBrush;
            if (rb != null)
            {
                _jsHelper.SetMiscColor(CIMColor.CreateRGBColor(rb.Color.R, rb.Color.G, rb.Color.B), MiscColorType.enumMiscColorType_TooltipText);
            }
            rb = System.Windows.Application.Current.FindResource("Esri_Gray140") as SolidColorBrush;
            if (rb != null)
            {
                _jsHelper.SetMiscColor(CIMColor.CreateRGBColor(rb.Color.R, rb.Color.G, rb.Color.B), MiscColorType.enumMiscColorType_TooltipBorder);
            }

            if (saStatRow.SeriesType == 0) // eCategorical
            {
                if (!ComputeDiscreteChartSeries(saStatRow))
                {
                    return;
                }
                if (saStatRow.DiscreteSeriesData == null)
                {
                    return;
                }
                var seriesData = Newtonsoft.Json.JsonConvert.SerializeObject(saStatRow.DiscreteSeriesData.getSeriesData());
                var cimChart = Newtonsoft.Json.JsonConvert.SerializeObject(_cimChart);
                var selectSeries = "{\"series\":[null]}";
                _jsHelper.CreateChart(seriesData, cimChart, selectSeries, null);
            }
            else if (saStatRow.SeriesType == 1) // eContinuous
            {
                // Builds Series and SeriesData on the row, or reuses them if present. False stops
                // the plot.
                if (!ComputeContinuousChartSeries(saStatRow))
                {
                    return;
                }
                // These can still be null after a true return, when the histogram request gives no
                // properties or no arrays.
                if (saStatRow.Series == null || saStatRow.SeriesData == null)
                {
                    return;
                }
                // The row's Series is sent as the only selected series. The chart template is
                // written with its CIM JSON writer, while series data uses Newtonsoft.
                ChartSeriesData selectSeries = new ChartSeriesData(new object[] { saStatRow.Series });
                var seriesData = JsonConvert.SerializeObject(saStatRow.SeriesData);
                var series = JsonConvert.SerializeObject(selectSeries);
                var cimChart = ((CIMObject)_cimChart).ToJson();
                _jsHelper.CreateChart(seriesData, cimChart, series, null);
            }
        }

        private bool ComputeDiscreteChartSeries(EvaluateSummarizeViewModel.SuitabilityAreaStatInfo saStatRow)
        {
            return false;
        }

        // Retrieve SA Histogram Chart series properties and series data
        private bool ComputeContinuousChartSeries(EvaluateSummarizeViewModel.SuitabilityAreaStatInfo saStatRow)
        {
            if (saStatRow == null)
            {
                return false;
            }
            SAModelsUtil _samUtil = new SAModelsUtil();
            if (_samUtil.GetSuitabilityEvaluatePaneVM() == null)
            {
                return false;
            }

            // Connect is what GetHistogramProperties is asked about, so an empty value means
            // nothing can be requested.
            if (string.IsNullOrEmpty(saStatRow.Connect))
            {
                return false;
            }

            // Once both are cached on the row, later calls return here and skip the histogram
            // request.
            if (!String.IsNullOrEmpty(saStatRow.Connect) && saStatRow.SeriesData != null &&
                saStatRow.Series != null)
            {
                return true; // Already initialized
            }

            try
            {
                int roundType = 2;   //chart is configured always to 2 decimals, even if we set 6 auto decimals
                var bJenks = false;
                // Twenty bins are requested without Jenks breaks. The loop and color lookup use
                // the count actually returned.
                int numberOfBins = 20;

                var profs = _samUtil.GetHistogramProperties(saStatRow.Connect, numberOfBins, bJenks, "");
                if (profs != null)
                {
                    var histoCounts = profs.GetValue("HistogramCounts") as double[];
                    var histoBins = profs.GetValue("HistogramBreaks") as double[];
                    if (histoCounts != null && histoBins != null)
                    {
                        // For 20 counts, the color table entry keyed 20 is looked up and must hold
                        // exactly 20 colors.
                        int _nActualHistogramBins = histoCounts.Count();
                        ContinuousSeries[] continuousSeriesArray = new ContinuousSeries[] { };
                        if (_nActualHistogramBins > 0)
                        {
                            CIMColor[] cimColors = null; // Assume min to max color ramp
                            // Only the ramp type picks the color table here; there is no per-row
                            // table as in the criteria-area version. Any other ramp type leaves
                            // cimColors null.
                            if (saStatRow.RampType == eRampType.Suitable)
                            {
                                SAMColors.Instance.colors.TryGetValue(_nActualHistogramBins, out cimColors);
                            }
                            else if (saStatRow.RampType == eRampType.EvaluateStat)
                            {
                                SAMColors.Instance.evaluate_stat_colors.TryGetValue(_nActualHistogramBins, out cimColors);
                            }

                            // Without a matching table, no points are built, yet Series and an
                            // empty SeriesData are still stored and true is returned.
                            if (cimColors != null && cimColors.Count() == _nActualHistogramBins)
                            {
                                for (var i = 0; i < _nActualHistogramBins; i++)
                                {
                                    // Compute series data for chart
                                    ContinuousSeries continuousSeriesArrayElement = new ContinuousSeries();
                                    // Point i uses break i, count i and color i; for example, i =
                                    // 0 gives the first break, the first count and the first
                                    // color.
                                    continuousSeriesArrayElement.x = histoBins[i];
                                    continuousSeriesArrayElement.y = histoCounts[i];
                                    continuousSeriesArrayElement.SetValues(cimColors[i].Values);
                                    continuousSeriesArray = continuousSeriesArray.Append(continuousSeriesArrayElement).ToArray();
                                }
                            }
                        }
                        // Series holds the row's min, max, mean and standard deviation, the
                        // requested and returned bin counts, and the largest count; counts {3, 9,
                        // 4} give 9. Max on an empty counts array throws, and the catch then
                        // returns false.
                        saStatRow.Series = new Series(saStatRow.Min, saStatRow.Max,
                            numberOfBins, _nActualHistogramBins, histoCounts.Max(), saStatRow.Mean, roundType, saStatRow.Stdv);
                        saStatRow.SeriesData = new ContinuousSeriesArray(
                            new string[] { "histogram" }, new[] { continuousSeriesArray });
                    }
                }
            }
            catch
            {
                // Every exception, from the request or from building the series, ends as a plain
                // false.
                return false;
            }

            return true;
        }
    }
}
