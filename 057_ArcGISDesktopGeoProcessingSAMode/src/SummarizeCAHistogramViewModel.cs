/*
 * Draws the criteria-area histogram tab in an embedded WebView2 browser. Setting the browser
 * property builds a JavaScript helper around it. When the page finishes loading, the plot method
 * reads the selected statistics row from the suitability evaluate pane and picks a chart template
 * by the row's series type. It then pushes culture, colors and mouse mode to the helper and hands
 * it the chart and series as JSON. For continuous rows the histogram is fetched through
 * SAModelsUtil and stored on the row itself, so later plots of the same row skip the request. Each
 * failed check returns without drawing or reporting anything.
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
using ArcGIS.Desktop.Mapping;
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
    internal class SummarizeCAHistogramViewModel : SuitabilityEvaluateViewModel
    {
        /// <summary>
        /// Created and cleared by the browser setter. The plot method does nothing while this is
        /// null, so a chart can only be drawn after a browser is attached.
        /// </summary>
        public JSEvaluateHelper _jsHelper = null;
        /// <summary>
        /// Chart template from the last plot call that got past the color service check. It is
        /// replaced on each such call, including calls that later return before drawing.
        /// </summary>
        public CIMChart _cimChart = null;

        private CoreWebView2 _summarizeCAHistogramWebBrowser;
        /// <summary>
        /// Backing field for SummarizeCAHistogramItem. The plot method never reads it and takes its
        /// row from the evaluate pane instead.
        /// </summary>
        private EvaluateSummarizeViewModel.SuitabilityAreaStatInfo _summarizeCAHistogramItem;

        public override string Tag { get { return "SCAH"; } }

        public override string Title { get { return LocalResources.SaModelsResources.EvaluateHistogramTab; } }

        public CoreWebView2 SummarizeCAHistogramWebBrowser
        {
            get { return _summarizeCAHistogramWebBrowser; }
            set
            {
                SetProperty(ref _summarizeCAHistogramWebBrowser, value, () => SummarizeCAHistogramWebBrowser);
                if (value != null)
                {
                    // The helper is rebuilt for each non-null browser; assigning null drops the
                    // old helper.
                    _jsHelper = new JSEvaluateHelper(this, value);
                }
                else
                {
                    _jsHelper = null;
                }
            }
        }
        public EvaluateSummarizeViewModel.SuitabilityAreaStatInfo SummarizeCAHistogramItem
        {
            get { return _summarizeCAHistogramItem; }
            set { SetProperty(ref _summarizeCAHistogramItem, value, () => SummarizeCAHistogramItem); }
        }

        // Event Handling

        internal void OnLoadStarted()
        {
        }

        /// <summary>
        /// Drawing starts here, after the browser page has loaded, because OnLoadStarted does
        /// nothing.
        /// </summary>
        internal void OnLoadCompleted()
        {
            PlotSummarizeCriteriaAreasHistogram();
        }

        // Summarize CA Histogram Plot

        internal void PlotSummarizeCriteriaAreasHistogram()
        {
            // No browser is attached yet, so there is nothing to draw into.
            if (_jsHelper == null)
            {
                return;
            }

            // The pane view model is looked up on every plot rather than kept, so the chart uses
            // the pane's selection at the time of the call.
            var SAMUtil = new SAModelsUtil();
            var symPRO = SAMUtil.GetSuitabilityEvaluatePaneVM();
            if (symPRO == null)
            {
                return;
            }
            if (symPRO.EvaluateSummarize == null)
            {
                return;
            }

            // A statistic item may not be selected; SelectedSummarizeCAStatisticItem is
            // read further down with a null-conditional access.
            EvaluateSummarizeViewModel.CriterionAreaStatInfo saStatRow = symPRO.EvaluateSummarize.SummarizeCAHistogramItem;
            // With no row selected, nothing is sent to the page.
            if (saStatRow == null)
            {
                return;
            }

            // Chooses the chart resource culture by falling back from the full UI culture name, to
            // its two-letter language, to en-US, depending on which folder exists under
            // Resources\Charts in the install path. For example, fr-CA uses Resources\Charts\fr-CA
            // if present, else Resources\Charts\fr, else en-US. An en-US UI culture skips the
            // folder checks.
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

            // The color service converts the chart background into the active view's color space
            // below, so without it no chart is drawn.
            var svc = ServiceManager.Find<IColorService>();
            if (svc == null)
            {
                return;
            }

            // SeriesType 0 takes the discrete template and every other value takes the continuous
            // one. However, only 0 and 1 reach a CreateChart call further down, so other types end
            // with no chart sent.
            if (saStatRow.SeriesType == 0) // eCategorical
            {
                _cimChart = SuitabilityChartModule.getDiscreteTransformChart(String.Empty, false);
            }
            else // eContinuous, eString
            {
                _cimChart = SuitabilityChartModule.getSuitabilityCIMChart();
            }

            // A null template ends the plot and leaves _cimChart null.
            if (_cimChart == null)
            {
                return;
            }

            // When no statistic item is selected, the null-conditional yields null and the title
            // is just the HistoTitle1 text.
            _cimChart.GeneralProperties.Title = LocalResources.SaModelsResources.HistoTitle1 + symPRO.EvaluateSummarize.SelectedSummarizeCAStatisticItem?.StatisticName;

            // Default mouse mode
            MouseModeType mouseModeType = MouseModeType.MouseModeType_Select;

            // Background color
            IColorMgmtArgsInterop colorSettingsArgs = Utilities.CreateColorSettingsArgsFromActiveView(true);
            // The template's background color is serialized to XML, converted by the color service
            // into a CIMRGBColor using the active view's color settings, and deserialized back.
            // This way the page receives RGB values whatever color model the template uses.
            var colChart = _cimChart.GeneralProperties.BackgroundSymbolProperties.Color;
            var bgColor = XmlUtil.DeserializeXMLEx<CIMRGBColor>(svc.ConvertToColorSpace(XmlUtil.SerializeCartoXObject(colChart), NativeColorSpaceType.NativeColorSpaceType_CIMRGBColor, colorSettingsArgs), false);

            // General Properties
            _jsHelper.SetCulture(CultureInfo.CurrentCulture.Name, arcGISCulture, bgColor);
            _jsHelper.SetMiscColor(SelectionEnvironment.DefaultColor, MiscColorType.enumMiscColorType_Selection); // Set to default selection marker color
            _jsHelper.SetMouseModeType(mouseModeType, DisplaySettingsInternal.MouseWheelZoomsIn);

            // Tooltip Colors
            var rb = System.Windows.Application.Current.FindResource("Esri_Gray100") as SolidColorBrush;
            // FindResource throws for a missing key, so this check only skips a resource that
            // exists but is not a SolidColorBrush. Only R, G and B are passed on; the brush's
            // alpha is dropped.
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
                // Fills Series and SeriesData on the row, or reuses them if they are already
                // there. False means the histogram could not be fetched or built.
                if (!ComputeContinuousChartSeries(saStatRow))
                {
                    return;
                }
                // ComputeContinuousChartSeries returns true without setting these when the
                // histogram request yields no properties, or no count and break arrays.
                if (saStatRow.Series == null || saStatRow.SeriesData == null)
                {
                    return;
                }
                // The row's Series summary is wrapped as the single selected series. The series
                // data is written with Newtonsoft, while the chart template uses the CIM object's
                // own JSON writer.
                ChartSeriesData selectSeries = new ChartSeriesData(new object[] { saStatRow.Series });
                var seriesData = JsonConvert.SerializeObject(saStatRow.SeriesData);
                var series = JsonConvert.SerializeObject(selectSeries);
                var cimChart = ((CIMObject)_cimChart).ToJson();
                _jsHelper.CreateChart(seriesData, cimChart, series, null);
            }
        }

        private bool ComputeDiscreteChartSeries(EvaluateSummarizeViewModel.CriterionAreaStatInfo summStatRow)
        {
            return false;
        }

        // Retrieve CA Histogram Chart series properties and series data
        private bool ComputeContinuousChartSeries(EvaluateSummarizeViewModel.CriterionAreaStatInfo summStatRow)
        {
            if (summStatRow == null)
            {
                return false;
            }
            SAModelsUtil _samUtil = new SAModelsUtil();
            if (_samUtil.GetSuitabilityEvaluatePaneVM() == null)
            {
                return false;
            }

            // Connect is the source handed to GetHistogramProperties, so without it nothing can be
            // requested.
            if (string.IsNullOrEmpty(summStatRow.Connect))
            {
                return false;
            }

            // Both results are stored on the row, so once a row has them, later calls return here
            // without requesting the histogram again.
            if (!String.IsNullOrEmpty(summStatRow.Connect) && summStatRow.SeriesData != null &&
                summStatRow.Series != null)
            {
                return true; // Already initialized
            }

            try
            {
                int roundType = 2;   //chart is configured always to 2 decimals, even if we set 6 auto decimals
                var bJenks = false;
                // Twenty bins are requested without Jenks breaks. The number actually returned is
                // taken from the counts array below rather than assumed.
                int numberOfBins = 20;

                var profs = _samUtil.GetHistogramProperties(summStatRow.Connect, numberOfBins, bJenks, "");
                if (profs != null)
                {
                    var histoCounts = profs.GetValue("HistogramCounts") as double[];
                    var histoBins = profs.GetValue("HistogramBreaks") as double[];
                    if (histoCounts != null && histoBins != null)
                    {
                        // For 20 returned counts this is 20, and the color table entry keyed 20
                        // must then hold exactly 20 colors for points to be built.
                        int _nActualHistogramBins = histoCounts.Count();
                        ContinuousSeries[] continuousSeriesArray = new ContinuousSeries[] { };
                        if (_nActualHistogramBins > 0)
                        {
                            CIMColor[] cimColors = null;
                            // A row showing criterion values uses its own color table when it has
                            // one. Otherwise the ramp type selects one of the shared SAMColors
                            // tables, and any other ramp type leaves cimColors null.
                            if (summStatRow.StatName == LocalResources.SaModelsResources.CriterionValues && summStatRow.Colors != null)
                            {
                                summStatRow.Colors.TryGetValue(_nActualHistogramBins, out cimColors);
                            }
                            else if (summStatRow.RampType == eRampType.Suitable)
                            {
                                SAMColors.Instance.colors.TryGetValue(_nActualHistogramBins, out cimColors);
                            }
                            else if (summStatRow.RampType == eRampType.EvaluateStat)
                            {
                                SAMColors.Instance.evaluate_stat_colors.TryGetValue(_nActualHistogramBins, out cimColors);
                            }

                            // When no table matches the bin count, continuousSeriesArray stays
                            // empty. Series and SeriesData are still set and the method returns
                            // true, so the chart receives an empty histogram series.
                            if (cimColors != null && cimColors.Count() == _nActualHistogramBins)
                            {
                                for (var i = 0; i < _nActualHistogramBins; i++)
                                {
                                    // Compute series data for chart
                                    ContinuousSeries continuousSeriesArrayElement = new ContinuousSeries();
                                    // Bin i pairs the i-th break with the i-th count and the i-th
                                    // color. For example, i = 3 gives x = histoBins[3], y =
                                    // histoCounts[3], and the fourth color of the table.
                                    continuousSeriesArrayElement.x = histoBins[i];
                                    continuousSeriesArrayElement.y = histoCounts[i];
                                    continuousSeriesArrayElement.SetValues(cimColors[i].Values);
                                    continuousSeriesArray = continuousSeriesArray.Append(continuousSeriesArrayElement).ToArray();
                                }
                            }
                        }
                        // Series records the row's min, max, mean and standard deviation, the
                        // requested and actual bin counts, and the highest count, so counts {5,
                        // 12, 7} pass 12. An empty counts array makes Max throw, which the catch
                        // turns into false.
                        summStatRow.Series = new Series(summStatRow.Min, summStatRow.Max,
                            numberOfBins, _nActualHistogramBins, histoCounts.Max(), summStatRow.Mean, roundType, summStatRow.Stdv);
                        summStatRow.SeriesData = new ContinuousSeriesArray(
                            new string[] { "histogram" }, new[] { continuousSeriesArray });
                    }
                }
            }
            catch
            {
                // Any exception, including one from the histogram request, is reported only as a
                // false return.
                return false;
            }

            return true;
        }
    }
}
