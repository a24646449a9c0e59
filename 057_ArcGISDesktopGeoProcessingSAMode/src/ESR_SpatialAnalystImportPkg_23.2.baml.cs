/*
 * Builds the histogram charts shown in the compare-maps panel and applies data and colorizer
 * changes to layers in the compare map views. PlotCompareHistogram reads the statistic row
 * selected for one of four map types. It picks a CIM chart template from the row's suitability
 * layer type and passes culture, background, selection and tooltip colors to the JS helper. It
 * then hands the row's data to one of four Compute methods, which share one result shape: a tuple
 * of chart summary object, continuous series data and discrete series data. Each Compute method
 * returns the row's cached series unchanged when present, and newly computed overview results are
 * written back to the row. UpdateMapViewData works on its own, finding a compare layer by ID and
 * resetting its data connection, colorizer and name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Media;
using Newtonsoft.Json;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels;

internal partial class SACompareUtil
{
    /// <summary>
    /// Because this method is async void, callers cannot await it or observe its result. Each
    /// missing input (helper, panel view model, row, chart template, connection, color service)
    /// ends it quietly with no chart drawn.
    /// </summary>
    internal async void PlotCompareHistogram(JSCompareMapsHelper jsHelper, eCompareMapsType mapType)
    {
        if (jsHelper == null)
            return;
        var cvm = GetCompareMapsPanelVM();
        if (cvm == null)
            return;
        if (cvm.OverviewMapsVM == null || cvm.CompareMapsVM == null)
            return;
        // These rows are read once, before any await. The write-back at the end uses them rather
        // than whatever row is selected once the awaits finish.
        var overviewSuitabilityRow = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow;
        var overviewCriteriaRow = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow;

        // If the selected row for the chosen map type is null, these defaults remain: suitType
        // stays Invalid, no chart template is picked, and the method returns at the template
        // check.
        object series = null, seriesData = null;
        ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries discreteSeriesData = null;
        string histTitle = string.Empty, inputConnect = string.Empty, uniqueField = string.Empty, colorizerXML = string.Empty;
        bool isStringField = false;
        // The min and max defaults only matter when a CriterionClasses row feeds
        // ComputeClassifiedValuesChart, because that method uses them for the chart's range.
        double min = double.MinValue, max = double.MaxValue;
        List<int> rasterValues = null;
        System.Collections.Generic.Dictionary<int, System.Tuple<string, ArcGIS.Core.CIM.CIMColor>> uniqueValues = null;
        eSuitabilityLayerType suitType = eSuitabilityLayerType.Invalid;
        if (mapType == eCompareMapsType.OverviewSuitability)
        {
            // Overview rows supply InputConnect, RasterValues and IsStringField. The compare
            // branches below take OutputConnect instead and never set rasterValues or
            // isStringField, so those stay null and false.
            if (cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow != null)
            {
                histTitle = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.HistogramTitle;
                inputConnect = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.InputConnect;
                uniqueField = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.UniqueField;
                suitType = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.SuitabilityType;
                rasterValues = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.RasterValues;
                uniqueValues = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.ColorValues;
                isStringField = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.IsStringField;
                colorizerXML = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.LayerColorizerXML;
                min = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.Min;
                max = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.Max;

                series = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.Series;
                seriesData = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.SeriesData;
                discreteSeriesData = cvm.OverviewMapsVM.OverviewSuitabilitySelectedStatisticRow.DiscreteSeriesData;
            }
        }
        else if (mapType == eCompareMapsType.OverviewCriteria)
        {
            if (cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow != null)
            {
                histTitle = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.HistogramTitle;
                inputConnect = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.InputConnect;
                uniqueField = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.UniqueField;
                suitType = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.SuitabilityType;
                rasterValues = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.RasterValues;
                uniqueValues = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.ColorValues;
                isStringField = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.IsStringField;
                colorizerXML = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.LayerColorizerXML;
                min = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.Min;
                max = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.Max;

                series = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.Series;
                seriesData = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.SeriesData;
                discreteSeriesData = cvm.OverviewMapsVM.OverviewCriteriaSelectedStatisticRow.DiscreteSeriesData;
            }
        }
        else if (mapType == eCompareMapsType.CompareSuitability)
        {
            // With rasterValues left null for compare rows, a unique-type row without ColorValues
            // falls through to the continuous histogram. A CriterionClasses or RangeTransform
            // compare row without them gets null from ComputeDiscreteChart.
            if (cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow != null)
            {
                histTitle = cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow.HistogramTitle;
                inputConnect = cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow.OutputConnect;
                uniqueField = cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow.UniqueField;
                suitType = cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow.SuitabilityType;
                uniqueValues = cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow.ColorValues;
                colorizerXML = cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow.LayerColorizerXML;
                min = cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow.Min;
                max = cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow.Max;

                series = cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow.Series;
                seriesData = cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow.SeriesData;
                discreteSeriesData = cvm.CompareMapsVM.CompareSuitabilitySelectedStatisticRow.DiscreteSeriesData;
            }
        }
        else if (mapType == eCompareMapsType.CompareCriteria)
        {
            if (cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow != null)
            {
                histTitle = cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow.HistogramTitle;
                inputConnect = cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow.OutputConnect;
                uniqueField = cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow.UniqueField;
                suitType = cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow.SuitabilityType;
                colorizerXML = cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow.LayerColorizerXML;
                uniqueValues = cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow.ColorValues;
                min = cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow.Min;
                max = cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow.Max;

                series = cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow.Series;
                seriesData = cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow.SeriesData;
                discreteSeriesData = cvm.CompareMapsVM.CompareCriteriaSelectedStatisticRow.DiscreteSeriesData;
            }
        }
        SAModelsUtil sauti = new SAModelsUtil();
        ArcGIS.Core.CIM.CIMChart cimChart = null;
        // Continuous layer types get the suitability chart template and discrete layer types get
        // the discrete-transform template. Any other type, including Invalid, leaves cimChart null
        // and ends the method.
        if (suitType == eSuitabilityLayerType.Criterion || suitType == eSuitabilityLayerType.ContinuousTransform
            || suitType == eSuitabilityLayerType.StatisticGeneral
            || suitType == eSuitabilityLayerType.StatisticFromMean || suitType == eSuitabilityLayerType.SuitabilityMap)
        {
            cimChart = SuitabilityChartModule.getSuitabilityCIMChart();
        }
        else if (suitType == eSuitabilityLayerType.CriterionUnique || suitType == eSuitabilityLayerType.UniqueTransform
                 || suitType == eSuitabilityLayerType.CriterionClasses || suitType == eSuitabilityLayerType.SuitableLocations
                 || suitType == eSuitabilityLayerType.RangeTransform)
        {
            cimChart = SuitabilityChartModule.getDiscreteTransformChart();
        }
        if (cimChart == null)
            return;
        if (string.IsNullOrEmpty(inputConnect) || suitType == eSuitabilityLayerType.Invalid)
            return;

        // The chart resource folder is chosen in order: the full UI culture name, then its
        // two-letter language code, then en-US. For example, fr-CA with no "fr-CA" folder but an
        // existing "fr" folder resolves to "fr".
        var languageID = Thread.CurrentThread.CurrentUICulture.Name;
        if (languageID != "en-US")
        {
            if (!System.IO.Directory.Exists(System.IO.Path.Combine(SysToolsUtil.InstallPath, "Resources\\Charts\\" + languageID)))
            {
                if (System.IO.Directory.Exists(System.IO.Path.Combine(SysToolsUtil.InstallPath, "Resources\\Charts\\" + Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)))
                {
                    languageID = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
                }
                else
                {
                    languageID = "en-US";
                }
            }
        }

        // The color service converts the template's background color into RGB below. Without the
        // service nothing is plotted.
        ArcGIS.Desktop.Internal.Mapping.IColorService service = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<ArcGIS.Desktop.Internal.Mapping.IColorService>();
        if (service == null)
            return;

        // The template's title is replaced on every call, so the histogram title from the row
        // follows a fixed resource prefix.
        cimChart.GeneralProperties.Title = SaModelsResources.HistoTitle1 + histTitle;

        // Chart properties are updated on the template before it is serialized, so the serialized
        // JSON carries these changes.
        sauti.UpdateCIMChartProperties(cimChart, 10, false);
        MouseModeType mouseModeType = MouseModeType.MouseModeType_Select;

        // Color conversion settings come from the active view, so the converted background follows
        // that view's color settings.
        var settings = ArcGIS.Desktop.Internal.Mapping.Utilities.CreateColorSettingsArgsFromActiveView(true);

        // convert CIM values to RGB, and create ESRI color (RGB or LAB) from the values array
        ArcGIS.Core.CIM.CIMRGBColor background = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMRGBColor>(service.ConvertToColorSpace(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(cimChart.GeneralProperties.BackgroundSymbolProperties.Color), ArcGIS.Desktop.Internal.Mapping.NativeColorSpaceType.RGB, settings), false);
        // The UI culture name and the resolved chart language are passed separately; they differ
        // whenever the language fell back to a two-letter code or to en-US.
        jsHelper.SetCulture(System.Globalization.CultureInfo.CurrentCulture.Name, languageID, background);
        jsHelper.SetMiscColor(ArcGIS.Desktop.Mapping.SelectionEnvironment.DefaultColor, MiscColorType.enumMiscColorType_Selection);
        jsHelper.SetMouseModeType(mouseModeType, ArcGIS.Desktop.Internal.Mapping.DisplaySettingsInternal.MouseWheelZoomsIn);

        // Tooltip background, text and border colors come from application theme brushes, each
        // with alpha 100. A resource that is not a SolidColorBrush is skipped and leaves that
        // color unset.
        var resBrush = System.Windows.Application.Current.FindResource("Esri_Gray100") as SolidColorBrush;
        if (resBrush != null)
            jsHelper.SetMiscColor(ArcGIS.Core.CIM.CIMColor.CreateRGBColor(resBrush.Color.R, resBrush.Color.G, resBrush.Color.B, 100), MiscColorType.enumMiscColorType_TooltipBG);

        resBrush = System.Windows.Application.Current.FindResource("Esri_Gray155") as SolidColorBrush;
        if (resBrush != null)
            jsHelper.SetMiscColor(ArcGIS.Core.CIM.CIMColor.CreateRGBColor(resBrush.Color.R, resBrush.Color.G, resBrush.Color.B, 100), MiscColorType.enumMiscColorType_TooltipText);

        resBrush = System.Windows.Application.Current.FindResource("Esri_Gray140") as SolidColorBrush;
        if (resBrush != null)
            jsHelper.SetMiscColor(ArcGIS.Core.CIM.CIMColor.CreateRGBColor(resBrush.Color.R, resBrush.Color.G, resBrush.Color.B, 100), MiscColorType.enumMiscColorType_TooltipBorder);

        // Because both halves require series to be null, this is true only when there is no cached
        // summary and at least one of the two data parts is missing. For example, series null,
        // seriesData set and discreteSeriesData null gives true; any non-null series gives false.
        bool needsUpdate = (series == null && seriesData == null) || (series == null && discreteSeriesData == null);

        Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries> histData = null;
        // Continuous types always build a binned histogram. Unique types prefer the color
        // dictionary, then the raster values, then the continuous histogram. CriterionClasses
        // prefers the class colors, then the raster values, and RangeTransform always uses the
        // raster values. A type matched by none of these leaves histData null.
        if (suitType == eSuitabilityLayerType.Criterion || suitType == eSuitabilityLayerType.ContinuousTransform || suitType == eSuitabilityLayerType.StatisticGeneral
            || suitType == eSuitabilityLayerType.StatisticFromMean || suitType == eSuitabilityLayerType.SuitabilityMap)
        {
            histData = await ComputeContinuousChart(inputConnect, series, seriesData, suitType, colorizerXML);
        }
        else if (suitType == eSuitabilityLayerType.CriterionUnique || suitType == eSuitabilityLayerType.SuitableLocations || suitType == eSuitabilityLayerType.UniqueTransform)
        {
            if (uniqueValues != null)
                histData = ComputeUniqueValuesChart(inputConnect, series, discreteSeriesData, suitType, uniqueValues, uniqueField, isStringField);
            else if (rasterValues != null)
                histData = ComputeDiscreteChart(inputConnect, series, discreteSeriesData, suitType, rasterValues);
            else //fallback
                histData = await ComputeContinuousChart(inputConnect, series, seriesData, suitType, colorizerXML);
        }
        else if (suitType == eSuitabilityLayerType.CriterionClasses)
        {
            if (uniqueValues != null)
                histData = ComputeClassifiedValuesChart(inputConnect, series, discreteSeriesData, uniqueValues, min, max);
            else
                histData = ComputeDiscreteChart(inputConnect, series, discreteSeriesData, suitType, rasterValues);
        }
        else if (suitType == eSuitabilityLayerType.RangeTransform)
        {
            histData = ComputeDiscreteChart(inputConnect, series, discreteSeriesData, suitType, rasterValues);
        }

        // Item1 is the chart summary (range, bin count, y-axis maximum). Item2 holds continuous
        // series data and Item3 discrete series data; a Compute method fills at most one of the
        // two.
        if (histData != null)
        {
            var outseries = histData.Item1;
            var outserieData = histData.Item2;
            var outdiscreteSeries = histData.Item3;

            // For continuous data the template is serialized through its own ToJson, and the
            // summary is wrapped in a one-element series array.
            if (outseries != null && outserieData != null)
            {
                {
                    var srs = new object[] { outseries };
                    var jsonObjectSetter = JsonConvert.SerializeObject(outserieData);
                    var jsonDataArray = JsonConvert.SerializeObject(new { series = srs });
                    jsHelper.CreateChart(jsonObjectSetter, cimChart.ToJson(), jsonDataArray);
                }
            }
            else if (outseries != null && outdiscreteSeries != null)
            {
                {
                    var jsonObjectSetter = JsonConvert.SerializeObject(outdiscreteSeries.getSeriesData());
                    var jsonDataArray = JsonConvert.SerializeObject(cimChart);
                    jsHelper.CreateChart(jsonObjectSetter, jsonDataArray, "{\"series\":[null]}");
                }
            }

            // This method writes computed results back only to overview rows, so later calls for
            // those rows take the cached shortcut in the Compute methods. Compare rows are not
            // written here.
            if (needsUpdate)
            {
                if (mapType == eCompareMapsType.OverviewSuitability)
                {
                    overviewSuitabilityRow.Series = outseries;
                    overviewSuitabilityRow.SeriesData = outserieData;
                    overviewSuitabilityRow.DiscreteSeriesData = outdiscreteSeries;
                }
                else if (mapType == eCompareMapsType.OverviewCriteria)
                {
                    overviewCriteriaRow.Series = outseries;
                    overviewCriteriaRow.SeriesData = outserieData;
                    overviewCriteriaRow.DiscreteSeriesData = outdiscreteSeries;
                }
            }
        }
    }

    /// <summary>
    /// It returns the caller's series unchanged when both parts are cached. Otherwise it asks for a
    /// 20-bin histogram of the connection and colors each bin from the layer's color ramp. Any
    /// exception yields null. A null histogram result still returns a tuple of nulls, and the
    /// caller then draws nothing.
    /// </summary>
    async System.Threading.Tasks.Task<Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries>> ComputeContinuousChart(string connect, object series, object seriesData, eSuitabilityLayerType suitType, string colorizerXML)
    {
        if (string.IsNullOrEmpty(connect))
            return null;

        if (series != null && seriesData != null)
            return new Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries>(series, seriesData, null);

        SAModelsUtil sauti = new SAModelsUtil();
        object outseries = null;
        object outserieData = null;
        try
        {
            var binSize = 20;
            var histProp = sauti.GetHistogramProperties(connect, binSize);

            if (histProp != null)
            {
                // The four statistics are cast straight to double; if one is not a boxed double
                // the cast throws and the catch returns null.
                var histCounts = histProp.GetValue("HistogramCounts") as double[];
                var histBreaks = histProp.GetValue("HistogramBreaks") as double[];
                if (histCounts != null && histBreaks != null)
                {
                    var mean = (double)histProp.GetValue("StatsMean");
                    var stdv = (double)histProp.GetValue("StatsStdv");
                    var min = (double)histProp.GetValue("StatsMin");
                    var max = (double)histProp.GetValue("StatsMax");

                    var histSize = histCounts.Count();
                    ContinuousSeries[] dataseries = Array.Empty<ContinuousSeries>();
                    if (histSize > 0)
                    {
                        // Bars are built only when the ramp gives exactly one color per bin.
                        // Otherwise dataseries stays empty but the summary and data objects are
                        // still created, with numSeries 0.
                        var colors = await GetColorsFromColorRamp(suitType, histSize, colorizerXML);
                        if (colors != null && colors.Count() == histSize)
                        {
                            for (int i = 0; i < histSize; i++)
                            {
                                var singleSeries = new ContinuousSeries();
                                // Breaks are read at the same index as counts, so each bar sits at
                                // its bin's break value; histBreaks needs at least as many entries
                                // as histCounts.
                                singleSeries.x = histBreaks[i];
                                singleSeries.y = histCounts[i];
                                singleSeries.SetValues(colors[i].Values);
                                dataseries = dataseries.Append(singleSeries).ToArray();
                            }
                        }
                        // The interval spreads the statistics range across the bars. For example,
                        // min 0, max 100 and 20 bars give an xvalueinterval of 5.
                        outseries = new
                        {
                            min = min,
                            max = max,
                            numBin = binSize,
                            numSeries = dataseries.Length,
                            yaxesmax = histCounts.Max(),
                            xvalueinterval = (max - min) / dataseries.Length,
                            mean = mean,
                            stdv = stdv
                        };
                        outserieData = new
                        {
                            seriesType = new string[] { "histogram" },
                            series = new ContinuousSeries[][] { dataseries }
                        };
                    }
                }
            }
        }
        catch
        {
            return null;
        }
        return new Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries>(outseries, outserieData, null);
    }

    /// <summary>
    /// It returns the cached pair when both parts are present. Otherwise it asks for a histogram
    /// over the "VALUE" field using the raster values as breaks. Breaks are sorted with their
    /// counts, and each bar is colored from a shared palette keyed by the number of raster values.
    /// A null rasterValues list or any exception yields null.
    /// </summary>
    Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries> ComputeDiscreteChart(string connect, object series, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries discreteSeriesData, eSuitabilityLayerType layerType, List<int> rasterValues)
    {
        if (string.IsNullOrEmpty(connect) || rasterValues == null)
            return null;

        if (series != null && discreteSeriesData != null)
            return new Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries>(series, null, discreteSeriesData);

        SAModelsUtil sauti = new SAModelsUtil();
        object outseries = null;
        ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries outdiscreteSeries = null;
        try
        {
            List<double> doublevals = new List<double>();
            foreach (var intVal in rasterValues)
            {
                // The histogram call takes doubles, so each integer raster value is widened; for
                // example, 3 becomes 3.0.
                doublevals.Add(Convert.ToDouble(intVal));
            }
            double[] convertedRaster = doublevals.ToArray();
            int rasterSize = rasterValues.Count();
            var histProp = sauti.GetHistogramProperties(connect, rasterSize, true, "VALUE", convertedRaster, true);

            if (histProp != null)
            {
                var histCounts = histProp.GetValue("HistogramCounts") as double[];
                var histBreaks = histProp.GetValue("HistogramBreaks") as double[];
                // The palette is looked up by how many raster values there are, so a list of 5
                // values takes the 5-color entry, and bar i gets color i.
                SAMColors.Instance.colors.TryGetValue(rasterSize, out var colors);

                if (histCounts != null && histBreaks != null)
                {
                    var histSize = histCounts.Count();

                    // Array.Sort with a key and an item array sorts the breaks ascending and moves
                    // each count along with its break. For example, breaks [3,1,2] with counts
                    // [30,10,20] become [1,2,3] and [10,20,30].
                    Array.Sort<double, double>(histBreaks, histCounts);
                    DiscreteSeries[] dataseries = Array.Empty<DiscreteSeries>();
                    for (int i = 0; i < histSize; i++)
                    {
                        // Criterion, CriterionUnique and SuitableLocations label bar i with
                        // rasterValues[i] in the list's own order. Other layer types label it with
                        // the sorted break value.
                        string converterBreak = Convert.ToString(histBreaks[i]);
                        string converterValue = Convert.ToString(rasterValues[i]);
                        var singleSeries = new DiscreteSeries()
                        {
                            x = (layerType == eSuitabilityLayerType.Criterion) ||
                                (layerType == eSuitabilityLayerType.CriterionUnique) ||
                                (layerType == eSuitabilityLayerType.SuitableLocations) ?
                                converterValue :
                                converterBreak,
                            y = histCounts[i]
                        };
                        singleSeries.SetValues(colors[i].Values);
                        dataseries = dataseries.Append(singleSeries).ToArray();
                    }
                    // The range comes from the breaks themselves. For example, breaks 1 to 5 over
                    // 5 bars give an xvalueinterval of 0.8.
                    outseries = new
                    {
                        min = histBreaks.Min(),
                        max = histBreaks.Max(),
                        numBin = dataseries.Length,
                        yaxesmax = histCounts.Max(),
                        numSeries = dataseries.Length,
                        xvalueinterval = (histBreaks.Max() - histBreaks.Min()) / dataseries.Length,
                    };
                    var discreteSeries = new ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries();
                    discreteSeries.SeriesType = new string[] { "histogram" };
                    discreteSeries.Series = new DiscreteSeries[][] { dataseries };
                    outdiscreteSeries = discreteSeries;
                }
            }
        }
        catch
        {
            return null;
        }
        return new Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries>(outseries, null, outdiscreteSeries);
    }

    /// <summary>
    /// It returns the cached pair when both parts are present. Otherwise it asks for a histogram
    /// over uniqueField, one class per dictionary entry, and keeps only bars whose break matches a
    /// dictionary key. Each kept bar takes its label and color from that entry. A missing
    /// connection, field or dictionary, or any exception, yields null.
    /// </summary>
    Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries> ComputeUniqueValuesChart(string connect, object series, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries discreteSeriesData, eSuitabilityLayerType layerType, System.Collections.Generic.Dictionary<int, System.Tuple<string, ArcGIS.Core.CIM.CIMColor>> uniqueValues, string uniqueField, bool isStringField)
    {
        if (string.IsNullOrEmpty(connect) || string.IsNullOrEmpty(uniqueField) || uniqueValues == null)
            return null;

        if (series != null && discreteSeriesData != null)
            return new Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries>(series, null, discreteSeriesData);

        SAModelsUtil sauti = new SAModelsUtil();
        object outseries = null;
        ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries outdiscreteSeries = null;
        try
        {
            double[] convertedValues = null;
            // For a numeric field the dictionary keys are passed as the histogram values. For a
            // string field convertedValues stays null, and the histogram call gets no values.
            if (!isStringField)
            {
                List<double> doublevals = new List<double>();
                foreach (var intVal in uniqueValues)
                {
                    doublevals.Add(Convert.ToDouble(intVal.Key));
                }
                convertedValues = doublevals.ToArray();
            }
            int classCount = uniqueValues.Count();
            var histProp = sauti.GetHistogramProperties(connect, classCount, true, uniqueField, convertedValues, true);
            if (histProp != null)
            {
                var histCounts = histProp.GetValue("HistogramCounts") as double[];
                var histBreaks = histProp.GetValue("HistogramBreaks") as double[];
                if (histCounts != null && histBreaks != null)
                {
                    var histSize = histCounts.Count();

                    Array.Sort<double, double>(histBreaks, histCounts);
                    DiscreteSeries[] dataseries = Array.Empty<DiscreteSeries>();
                    for (int i = 0; i < histSize; i++)
                    {
                        // The break is truncated to an integer before lookup, so 2.0 and 2.7 both
                        // look up key 2. A break with no matching key is dropped, which makes
                        // numBin count only matched bars.
                        var key = (int)histBreaks[i];
                        if (uniqueValues.TryGetValue(key, out var uniqueValue) && uniqueValue != null)
                        {
                            var singleSeries = new DiscreteSeries()
                            {
                                x = uniqueValue.Item1,
                                y = histCounts[i]
                            };
                            // Unlike the classified method, there is no null check on the color,
                            // so a null CIMColor throws here and the catch returns null for the
                            // whole chart.
                            singleSeries.SetValues(uniqueValue.Item2.Values);
                            dataseries = dataseries.Append(singleSeries).ToArray();
                        }
                    }
                    outseries = new
                    {
                        min = histBreaks.Min(),
                        max = histBreaks.Max(),
                        numBin = dataseries.Length,
                        yaxesmax = histCounts.Max(),
                        numSeries = dataseries.Length,
                        xvalueinterval = (histBreaks.Max() - histBreaks.Min()) / dataseries.Length,
                    };
                    var discreteSeries = new ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries();
                    discreteSeries.SeriesType = new string[] { "histogram" };
                    discreteSeries.Series = new DiscreteSeries[][] { dataseries };
                    outdiscreteSeries = discreteSeries;
                }
            }
        }
        catch
        {
            return null;
        }
        return new Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries>(outseries, null, outdiscreteSeries);
    }

    /// <summary>
    /// It returns the cached pair when both parts are present. Otherwise it asks for a histogram of
    /// the "Value" field with one value per class, numbered from 1. Bar i is paired with the
    /// classColors entry keyed i, so class keys are expected to run from 0. The range comes from
    /// the min and max arguments rather than from the histogram.
    /// </summary>
    Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries> ComputeClassifiedValuesChart(string connect, object series, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries discreteSeriesData, System.Collections.Generic.Dictionary<int, System.Tuple<string, ArcGIS.Core.CIM.CIMColor>> classColors, double min, double max)
    {
        if (string.IsNullOrEmpty(connect) || classColors == null)
            return null;

        if (series != null && discreteSeriesData != null)
            return new Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries>(series, null, discreteSeriesData);

        SAModelsUtil sauti = new SAModelsUtil();
        object outseries = null;
        ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries outdiscreteSeries = null;
        try
        {
            var classCount = classColors == null ? (int)max - (int)min + 1 : classColors.Count();

            //convert breaks and values
            double[] doublevals = new double[classCount];
            // Class values are numbered from 1 while bars are looked up by index from 0. For
            // example, three classes send values 1, 2, 3, and the count for value 1 is labelled
            // from key 0.
            for (int i = 0; i < classCount; i++)
            {
                doublevals[i] = (i + 1);
            }
            var histProp = sauti.GetHistogramProperties(connect, classCount, false, "Value", doublevals, true);
            if (histProp != null)
            {
                var histCounts = histProp.GetValue("HistogramCounts") as double[];
                var histBreaks = histProp.GetValue("HistogramBreaks") as double[];
                if (histCounts != null && histBreaks != null)
                {
                    var histSize = histCounts.Count();
                    DiscreteSeries[] dataseries = Array.Empty<DiscreteSeries>();
                    // When the histogram's bin count differs from the number of classes, no
                    // summary is built and the tuple holds nulls, so no chart is drawn.
                    if (classColors.Count() == histSize)
                    {
                        for (int i = 0; i < histSize; i++)
                        {
                            System.Tuple<string, ArcGIS.Core.CIM.CIMColor> vals = null;
                            var mayhaveClassValues = classColors.TryGetValue(i, out vals);
                            if (mayhaveClassValues && vals != null)
                            {
                                var singleSeries = new DiscreteSeries()
                                {
                                    x = vals.Item1,
                                    y = histCounts[i]
                                };
                                // A class with a null color keeps the DiscreteSeries default color
                                // but still gets its bar.
                                if (vals.Item2 != null)
                                {
                                    singleSeries.SetValues(vals.Item2.Values);
                                }

                                dataseries = dataseries.Append(singleSeries).ToArray();
                            }
                        }
                        // For example, min 1, max 5 and 5 bars give an xvalueinterval of 0.8.
                        outseries = new
                        {
                            min = min,
                            max = max,
                            numBin = dataseries.Length,
                            yaxesmax = histCounts.Max(),
                            numSeries = dataseries.Length,
                            xvalueinterval = (max - min) / dataseries.Length,
                        };
                        var discreteSeries = new ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries();
                        discreteSeries.SeriesType = new string[] { "histogram" };
                        discreteSeries.Series = new DiscreteSeries[][] { dataseries };
                        outdiscreteSeries = discreteSeries;
                    }
                }
            }
        }
        catch
        {
            return null;
        }
        return new Tuple<object, object, ArcGIS.Desktop.GeoProcessing.SAModels.DiscreteChartSeries>(outseries, null, outdiscreteSeries);
    }

    /// <summary>
    /// It checks the three strings, picks the left or right compare view from the layer ID, and
    /// finds the layer through that view's URI map. It then applies the connection and colorizer
    /// and renames the layer. It returns false as soon as any piece is missing, and true only after
    /// both updates have been awaited.
    /// </summary>
    internal async System.Threading.Tasks.Task<bool> UpdateMapViewData(int compareLayerID, string connectXML, string colorizerXML, string name)
    {
        if (string.IsNullOrEmpty(connectXML) || string.IsNullOrEmpty(colorizerXML) || string.IsNullOrEmpty(name))
            return false;

        CompareModelDockPaneViewModel pavm = GetCompareModelPaneVM();
        if (pavm == null)
            return false;

        // Only IDs 6, 10, 14 and 18 select the left view; every other ID, including an unknown
        // one, uses the right view.
        var isOnLeftView = compareLayerID == 6
                        || compareLayerID == 10
                        || compareLayerID == 14
                        || compareLayerID == 18;

        // Right-view values are taken first and replaced when the ID belongs to the left view. A
        // view with no MapView leaves viewMap null and the method returns false.
        var urilist = pavm.RightViewCompareURIs;
        var viewMap = pavm.CompareRightMapView != null ? pavm.CompareRightMapView.ViewMap : null;
        if (isOnLeftView)
        {
            urilist = pavm.LeftViewCompareURIs;
            viewMap = pavm.CompareLeftMapView != null ? pavm.CompareLeftMapView.ViewMap : null;
        }

        if (urilist == null || viewMap == null)
            return false;

        ArcGIS.Desktop.Mapping.Layer outputLayer = null;
        // The URI map turns the compare layer ID into a layer URI in the chosen view's map. An ID
        // missing from the map leaves outputLayer null and the method returns false.
        if (urilist.TryGetValue(compareLayerID, out var layerID))
        {
            outputLayer = viewMap.FindLayer(layerID, true); //get layer to colorize
        }

        if (outputLayer == null)
            return false;

        SAModelsUtil sauti = new SAModelsUtil();
        // The colorizer is deserialized from XML before any layer change, so the connection and
        // colorizer can be applied together in one call.
        var colorizer = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMRasterColorizer>(colorizerXML, false);
        //apply overview data and layer
        await sauti.SetRasterDataConnectionAndColorizerForLayer(outputLayer, connectXML, colorizer);
        // The name is updated only after the data connection and colorizer calls have finished.
        await sauti.UpdateMapMemberProperty(outputLayer, name);
        return true;
    }
}
