/*
 * Exposes chart operations to the assistant as static functions. Each one resolves an
 * AILayerInformation in the active map to a MapMember before it acts. The five create functions
 * queue the chart work onto the WPF dispatcher and return a result right away; the queued work
 * picks a unique chart name, creates the chart, applies series and parameters, commits it and
 * opens its pane. OpenChart and UpdateChartProperties instead look up an existing chart by name
 * and list the choices when several charts match. UpdateChartProperties serializes the chart to
 * JSON, asks the assistant model for changed JSON, applies that JSON by reflection, diffs the
 * result against an untouched copy, and uses the diff to keep series colors in step and to refresh
 * the cached chart view model.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Charts.ViewModels;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Internal.Core.Utilities;

namespace ArcGIS.Desktop.Charts.AIAssistant
{
    /// <summary>
    /// Every member is static and the class holds no fields, so calls share no state and each call
    /// redoes its layer and chart lookup from the active map.
    /// </summary>
    [Description("The single extension for ALL chart operations in ArcGIS Pro." +
        "Handles functionalities for interacting with charts and data visualization: " +
        "creating chart, opening chart and updating chart properties" +
        "The following MUST be handled by this extension: scatter plot, box plot, data clock")]
    internal class ChartAssistantExtension : AIAssistantExtension
    {
        /// <summary>
        /// The lookup steps run synchronously, but the chart itself is built later on the
        /// dispatcher, so the returned result only confirms that the request was queued. binCount
        /// is passed through unchanged; no default is applied in this method, so a 0 from the
        /// caller reaches UpdateParameters_Histogram as 0.
        /// </summary>
        [AIAssistantFunction]
        [Description("Create a histogram using the chart given the field name for the x axis and the layer name.")]
        public static AIFunctionResult CreateHistogram(
            [Description("Layer information object that represents the layer in the map.")] AILayerInformation layerInformation,
            [Description("The field name for the x-axis variable. The field must be a numeric field.")] string x,
            [Description("A categorical field that adds a separate series for each unique value in the field.")] string splitCategory,
            [Description("The number of bins to display in the histogram. This is an optional parameter. If the user has not specified the bin count, then the value of 8 will be used")] int binCount
            )
        {
            try
            {
                // This check comes first so that the catch block, which reads
                // layerInformation.URI, is not reached with a null argument through the lookups
                // below.
                if (layerInformation == null)
                    return new AIFunctionError("Layer is not valid");

                // FindInActiveMap yields either an AIFunctionError, which is returned as is, or a
                // result whose Result holds the layer found.
                AIFunctionResult foundLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                if (foundLayerResult is AIFunctionError)
                    return foundLayerResult;

                // The "as Layer" cast yields null when Result is not a Layer. A null map member
                // ends the call with an error telling the assistant that this layer cannot hold
                // charts.
                MapMember mapMember = AIChartUtilities.GetMapMemberFromLayer(foundLayerResult.Result as Layer);
                if (mapMember == null)
                    return new AIFunctionError($"{layerInformation.Name} does not support the action.");

                // BeginInvoke only queues the async lambda and returns at once, and the operation
                // is discarded. As an Action the lambda is async void, so nothing waits for it and
                // its failures never reach this method's catch.
                _ = Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
                {
                    try
                    {
                    // The name is unique among the charts of this map member for the histogram
                    // type, so repeated requests create new charts rather than clashing with
                    // existing ones.
                    string newChartName = await ChartUtils.CreateUniqueChartName(mapMember, SeriesType.enumSeriesType_Histogram);
                    Chart newChart = new Chart(mapMember.URI, newChartName);
                    // The chart has to exist before UpdateParameters_Histogram can set series on
                    // it. The value this call returns is discarded.
                    _ = await newChart.createChart(SeriesType.enumSeriesType_Histogram);
                    // There is one Count series on field x. The fourth argument is x only when no
                    // split category is given. For example, splitCategory "" passes x, while
                    // splitCategory "Type" passes null and leaves the split to the splitCategory
                    // argument.
                    Chart.HistogramSeries[] histogramSeriesArray = [new(ChartDataTransformationType.Count, null, x, string.IsNullOrEmpty(splitCategory) ? x : null, "", null)];
                    var (updateResult, newChartCIM) = await newChart.UpdateParameters_Histogram(histogramSeriesArray, null, plotData: true, binCount: binCount, splitCategory: splitCategory);
                    // When the update reports failure the lambda returns before the commit, so the
                    // chart is never committed or shown.
                    if (!updateResult)
                        return;
                    await newChart.setDataChanged(false);
                    // Unlike the other create functions, the histogram applies the CIM returned by
                    // UpdateParameters_Histogram directly and does not re-read it with
                    // getCIMChartAsync.
                    await newChart.updateCIMChart(newChartCIM);
                    // Committing comes before opening the pane, so the pane shows the saved
                    // definition.
                    await newChart.CommitAsync();
                    await newChart.openChartPane();
                    }
                    catch (Exception)
                    {
                    }
                }));
                // The message is built from the map member URI and field x, and is returned before
                // the queued work has run.
                return new AIFunctionResult("Create the histogram for '" + mapMember.URI + "' using the field " + x);
            }
            catch (Exception)
            {
                // Only failures in the synchronous lookups land here; failures inside the queued
                // lambda are caught by its own empty handler.
                return new AIFunctionError("Failed to create the histogram '" + layerInformation.URI + "'" + "using the field " + x);
            }
        }

        /// <summary>
        /// This follows the same lookup-then-queue pattern as CreateHistogram and returns before
        /// the scatter chart exists.
        /// </summary>
        [AIAssistantFunction]
        [Description("Create a scatter plot using the chart given the field name for the x axis, the field name for the y axis and the layer name.")]
        public static AIFunctionResult CreateScatterPlot(
            [Description("The name of the layer to create the chart")] AILayerInformation layerInformation,
            [Description("The field name for the x-axis variable. The field must be a numeric field.")] string x,
            [Description("The field name for the y-axis variable. The field must be a numeric field.")] string y,
            [Description("A categorical field that adds a separate series for each unique value in the field.")] string splitCategory,
            [Description("The field that determines the size of proportional symbols when creating a bubble plot. The field must be a numeric field.")] string sizeField,
            [Description("The field that is used for displaying the values in the tooltip when mouse over the points.")] string tooltipField
            )
        {
            try
            {
                if (layerInformation == null)
                    return new AIFunctionError("Layer is not valid");

                AIFunctionResult foundLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                if (foundLayerResult is AIFunctionError)
                    return foundLayerResult;

                MapMember mapMember = AIChartUtilities.GetMapMemberFromLayer(foundLayerResult.Result as Layer);
                if (mapMember == null)
                    return new AIFunctionError($"{layerInformation.Name} does not support the action.");

                _ = Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
                {
                    try
                    {
                    // The unique name is scoped to the scatter series type.
                    string newChartName = await ChartUtils.CreateUniqueChartName(mapMember, SeriesType.enumSeriesType_Scatter);
                    Chart newChart = new Chart(mapMember.URI, newChartName);
                    _ = await newChart.createChart(SeriesType.enumSeriesType_Scatter);
                    // The single series pairs x with y. Splitting by category is left to the
                    // splitCategory argument rather than done by building extra series.
                    Chart.Series[] series = [new(x, y, null, "", null, null, null, null, null)];
                    // Point sizes are fixed at 0 to 10 for the bubble size field. tooltipField is
                    // passed as the tooltipFields value.
                    var (updateResult, newChartCIM) = await newChart.UpdateParameters_ScatterPlot(series, null, plotData: true,
                        splitCategory: splitCategory,
                        sizeField: sizeField, minPointSize: 0, maxPointSize: 10, tooltipFields: tooltipField);
                    if (!updateResult)
                        return;
                    // The CIM returned by the update is replaced by the chart's current CIM before
                    // it is applied and committed.
                    newChartCIM = await newChart.getCIMChartAsync();
                    await newChart.setDataChanged(false);
                    await newChart.updateCIMChart(newChartCIM);
                    await newChart.CommitAsync();
                    await newChart.openChartPane();
                    }
                    catch (Exception)
                    {
                    }
                }));
                // This reports only the x field, although y also defines the chart.
                return new AIFunctionResult("Create the scatter plot for '" + mapMember.URI + "' using the field " + x);
            }
            catch (Exception)
            {
                // Only failures before the dispatcher call reach this handler.
                return new AIFunctionError("Failed to create the scatter plot '" + layerInformation.URI + "'" + "using the field " + x);
            }
        }

        /// <summary>
        /// This follows the same lookup-then-queue pattern and builds one bar series per y field,
        /// all sharing x.
        /// </summary>
        [AIAssistantFunction]
        [Description("Create a bar chart using the chart given the field name for the x axis, a single field or a list of fields for the y axis, and the layer name.")]
        public static AIFunctionResult CreateBarChart(
            [Description("The name of the layer to create the chart")] AILayerInformation layerInformation,
            [Description("The field name for the x-axis variable. Must be a category or date field.If empty, matches layer symbology.")] string x,
            [Description("The numeric field name(s). A single field or a list of fields can be provided. If it's a single field, it will be the first element in the array.")] string[] y,
            [Description("The statistical aggregation applied to values in each bar: None, Count, Sum, Mean, Median, Min, Max.")] string aggregation,
            [Description("A categorical field that adds a separate series for each unique value in the field.")] string splitCategory
            )
        {
            try
            {
                if (layerInformation == null)
                    return new AIFunctionError("Layer is not valid");

                AIFunctionResult foundLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                if (foundLayerResult is AIFunctionError)
                    return foundLayerResult;

                MapMember mapMember = AIChartUtilities.GetMapMemberFromLayer(foundLayerResult.Result as Layer);
                if (mapMember == null)
                    return new AIFunctionError($"{layerInformation.Name} does not support the action.");

                _ = Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
                {
                    try
                    {
                    // The unique name is scoped to the bar series type.
                    string newChartName = await ChartUtils.CreateUniqueChartName(mapMember, SeriesType.enumSeriesType_Bar);
                    Chart newChart = new Chart(mapMember.URI, newChartName);
                    _ = await newChart.createChart(SeriesType.enumSeriesType_Bar);
                    // Each y field becomes its own series that shares the x field. If the array is
                    // empty the chart has no series, and if y is null the queued work throws and
                    // no chart is created.
                    Chart.Series[] series = new Chart.Series[y.Length];
                    for (int index = 0; index < y.Length; index++)
                    {
                        series[index] = new Chart.Series(x, y[index], null, "", null, null, null, null, null);
                    }
                    // The aggregation string is passed through unparsed, and multiBarType is
                    // always Side, so several y fields appear as bars next to each other.
                    var (updateResult, newChartCIM) = await newChart.UpdateParameters_BarChart(series, null, plotData: true,
                        aggregationMethod: aggregation,
                        multiBarType: ChartMultiBarType.Side,
                        splitCategory: splitCategory);
                    if (!updateResult)
                        return;
                    // The chart is re-read so the CIM committed below is the chart's own current
                    // state, not the tuple value from the update.
                    newChartCIM = await newChart.getCIMChartAsync();
                    await newChart.setDataChanged(false);
                    await newChart.updateCIMChart(newChartCIM);
                    await newChart.CommitAsync();
                    await newChart.openChartPane();
                    }
                    catch (Exception)
                    {
                    }
                }));
                // The message names only x, although y and the aggregation also shape the chart.
                return new AIFunctionResult("Create the bar chart for '" + mapMember.URI + "' using the field " + x);
            }
            catch (Exception)
            {
                return new AIFunctionError("Failed to create the bar chart '" + layerInformation.URI + "'" + "using the field " + x);
            }
        }

        /// <summary>
        /// This mirrors CreateBarChart and builds one line series per y field, but passes no
        /// multi-bar type.
        /// </summary>
        [AIAssistantFunction]
        [Description("Create a line chart using the chart given the field name for the x axis, a single field or a list of fields for the y axis, and the layer name.")]
        public static AIFunctionResult CreateLineChart(
            [Description("The name of the layer to create the chart")] AILayerInformation layerInformation,
            [Description("The field name for the x-axis variable. Must be a category or date field.")] string x,
            [Description("The numeric field name(s). A single field or a list of fields can be provided. If it's a single field, it will be the first element in the array.")] string[] y,
            [Description("The statistical aggregation applied to values in each bar: None, Count, Sum, Mean, Median, Min, Max.")] string aggregation,
            [Description("A categorical field that adds a separate series for each unique value in the field.")] string splitCategory
            )
        {
            try
            {
                if (layerInformation == null)
                    return new AIFunctionError("Layer is not valid");

                AIFunctionResult foundLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                if (foundLayerResult is AIFunctionError)
                    return foundLayerResult;

                MapMember mapMember = AIChartUtilities.GetMapMemberFromLayer(foundLayerResult.Result as Layer);
                if (mapMember == null)
                    return new AIFunctionError($"{layerInformation.Name} does not support the action.");

                _ = Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
                {
                    try
                    {
                    // The unique name is scoped to the line series type.
                    string newChartName = await ChartUtils.CreateUniqueChartName(mapMember, SeriesType.enumSeriesType_Line);
                    Chart newChart = new Chart(mapMember.URI, newChartName);
                    _ = await newChart.createChart(SeriesType.enumSeriesType_Line);
                    // Each y field becomes a series sharing x. An empty y yields no series, and a
                    // null y throws inside the queued lambda, so no chart is committed.
                    Chart.Series[] series = new Chart.Series[y.Length];
                    for (int index = 0; index < y.Length; index++)
                    {
                        series[index] = new Chart.Series(x, y[index], null, "", null, null, null, null, null);
                    }
                    // The aggregation string goes through unchanged, so validating values such as
                    // "Mean" is left to UpdateParameters_LineChart.
                    var (updateResult, newChartCIM) = await newChart.UpdateParameters_LineChart(series, null, plotData: true,
                        aggregationMethod: aggregation,
                        splitCategory: splitCategory);
                    if (!updateResult)
                        return;
                    // The chart is re-read before committing, as in the bar and scatter functions.
                    newChartCIM = await newChart.getCIMChartAsync();
                    await newChart.setDataChanged(false);
                    await newChart.updateCIMChart(newChartCIM);
                    await newChart.CommitAsync();
                    await newChart.openChartPane();
                    }
                    catch (Exception)
                    {
                    }
                }));
                return new AIFunctionResult("Create the line chart for '" + mapMember.URI + "' using the field " + x);
            }
            catch (Exception)
            {
                return new AIFunctionError("Failed to create the line chart '" + layerInformation.URI + "'" + "using the field " + x);
            }
        }

        /// <summary>
        /// This follows the same lookup-then-queue pattern. How y is turned into series depends on
        /// whether x or splitCategory is set.
        /// </summary>
        [AIAssistantFunction]
        [Description("Create a box plot using the chart given the field name for the x axis, a single field or a list of fields for the y axis, and the layer name.")]
        public static AIFunctionResult CreateBoxPlot(
            [Description("The name of the layer to create the chart")] AILayerInformation layerInformation,
            [Description("The field name for the x-axis variable. This field is optional and can be left blank if not specified. When it's not empty, it has to be a category field.")] string x,
            [Description("The fields to display as boxes. This value is mandatory and has to be provided. Provide a single field name or a list of field names. If it's a single field, it will be the first element in the array.")] string[] y,
            [Description("A second categorical field that adds a separate series or box for each unique value in the field.")] string splitCategory,
            [Description("Specifies whether multiple-series box plots that are created with a split field will be displayed as mean lines or side-by-side boxes. The default value is false.")] bool splitCategoryAsMeanLine,
            [Description("Specifies whether box plots that are created from multiple fields will be standardized. The default value is true.")] bool standardizeValues,
            [Description("Specifies whether outliers will be shown as points extending beyond the whiskers. The default value is false.")] bool showOutliers
            )
        {
            try
            {
                if (layerInformation == null)
                    return new AIFunctionError("Layer is not valid");

                AIFunctionResult foundLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                if (foundLayerResult is AIFunctionError)
                    return foundLayerResult;

                MapMember mapMember = AIChartUtilities.GetMapMemberFromLayer(foundLayerResult.Result as Layer);
                if (mapMember == null)
                    return new AIFunctionError($"{layerInformation.Name} does not support the action.");

                _ = Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
                {
                    try
                    {
                    // The unique name is scoped to the box plot series type.
                    string newChartName = await ChartUtils.CreateUniqueChartName(mapMember, SeriesType.enumSeriesType_BoxPlot);
                    Chart newChart = new Chart(mapMember.URI, newChartName);
                    _ = await newChart.createChart(SeriesType.enumSeriesType_BoxPlot);
                    Chart.Series[] series;
                    // With neither x nor splitCategory set, all y fields go into one series as a
                    // comma-joined field list. For example, y = ["Pop","Area"] becomes one series
                    // with y "Pop,Area". Otherwise each field gets its own series on x.
                    if (string.IsNullOrEmpty(x) && string.IsNullOrEmpty(splitCategory))
                    {
                        series = [new(x, string.Join(",", y), null, "", null, null, null, null, null)];
                    }
                    else
                    {
                        series = new Chart.Series[y.Length];
                        for (int index = 0; index < y.Length; index++)
                        {
                            series[index] = new Chart.Series(x, y[index], null, "", null, null, null, null, null);
                        }
                    }

                    // standardizeValues is passed by position, so it must stay in the slot right
                    // after plotData, ahead of the named arguments.
                    var (updateResult, newChartCIM) = await newChart.UpdateParameters_BoxPlot(series, null,
                                plotData: true,
                                standardizeValues,
                                splitCategory: splitCategory,
                                showOutliers: showOutliers, splitCategoryAsMeanLine: splitCategoryAsMeanLine);
                    if (!updateResult)
                        return;
                    // The chart is re-read before committing, as in the other non-histogram
                    // functions.
                    newChartCIM = await newChart.getCIMChartAsync();
                    await newChart.setDataChanged(false);
                    await newChart.updateCIMChart(newChartCIM);
                    await newChart.CommitAsync();
                    await newChart.openChartPane();
                    }
                    catch (Exception)
                    {
                    }
                }));
                // x may be empty here, which leaves the message ending in "using the field " with
                // no name.
                return new AIFunctionResult("Create the box plot for '" + mapMember.URI + "' using the field " + x);
            }
            catch (Exception)
            {
                return new AIFunctionError("Failed to create the box plot '" + layerInformation.URI + "'" + "using the field " + x);
            }
        }

        /// <summary>
        /// This follows the same lookup-then-queue pattern and maps the ring/wedge string and the
        /// classification name onto typed values before applying parameters.
        /// </summary>
        [AIAssistantFunction]
        [Description("Create a data clock using the chart given the field name for the date, a single field for the number, and the layer name.")]
        public static AIFunctionResult CreateDataClock(
            [Description("The name of the layer to create the chart")] AILayerInformation layerInformation,
            [Description("The name of the date field that is used to create the chart.")] string dateField,
            [Description("The name of the field that is aggregated and used to determine the color of the chart cells. This field can be empty and if this field is empty, the aggregation will be Count")] string numberField,
            [Description("Specifies the time-unit pair that is supported in the data clock chart: YEARS_MONTHS, YEARS_WEEKS, YEARS_DAYS, WEEKS_DAYS, DAYS_HOURS")] string timeUnitsRingWedge,
            [Description("Specifies the statistical calculation that will be applied to values aggregated into each cell: Count, Sum, Mean, Median, Min, Max.")] string aggregation,
            [Description("Specifies the classification method that will be used to visualize cell color and classify data: EqualInterval, GeometricalInterval, NaturalBreaks, Quantile")] string classificationMethod,
            [Description("The number of classes used in the classification method.")] int classCount
            )
        {
            try
            {
                if (layerInformation == null)
                    return new AIFunctionError("Layer is not valid");

                AIFunctionResult foundLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                if (foundLayerResult is AIFunctionError)
                    return foundLayerResult;

                MapMember mapMember = AIChartUtilities.GetMapMemberFromLayer(foundLayerResult.Result as Layer);
                if (mapMember == null)
                    return new AIFunctionError($"{layerInformation.Name} does not support the action.");

                _ = Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
                {
                    try
                    {
                    // The unique name is scoped to the data clock series type.
                    string newChartName = await ChartUtils.CreateUniqueChartName(mapMember, SeriesType.enumSeriesType_DataClock);
                    Chart newChart = new Chart(mapMember.URI, newChartName);
                    _ = await newChart.createChart(SeriesType.enumSeriesType_DataClock);
                    // The date field takes the x position and numberField the y position. An empty
                    // numberField is passed as given.
                    Chart.Series[] series = [new(dateField, numberField, null, "", null, null, null, null, null)];

                    // The Boolean result of TryParse is ignored and case is ignored. When the name
                    // does not parse, method keeps the default value of ClassificationMethod.
                    Enum.TryParse(classificationMethod, true, out ClassificationMethod method);

                    // Both units start as Unknown and stay that way when timeUnitsRingWedge
                    // matches no case below. The switch is case-sensitive, so "years_months"
                    // leaves both Unknown.
                    esriTimeUnits ringUnit = esriTimeUnits.esriTimeUnitsUnknown;
                    esriTimeUnits wedgeUnit = esriTimeUnits.esriTimeUnitsUnknown;

                    switch (timeUnitsRingWedge)
                    {
                        // Each case sets the outer ring unit first and the wedge unit second. For
                        // example, "DAYS_HOURS" gives rings of days split into hourly wedges.
                        case "YEARS_MONTHS":
                            ringUnit = esriTimeUnits.esriTimeUnitsYears;
                            wedgeUnit = esriTimeUnits.esriTimeUnitsMonths;
                            break;
                        case "YEARS_WEEKS":
                            ringUnit = esriTimeUnits.esriTimeUnitsYears;
                            wedgeUnit = esriTimeUnits.esriTimeUnitsWeeks;
                            break;
                        case "YEARS_DAYS":
                            ringUnit = esriTimeUnits.esriTimeUnitsYears;
                            wedgeUnit = esriTimeUnits.esriTimeUnitsDays;
                            break;
                        case "WEEKS_DAYS":
                            ringUnit = esriTimeUnits.esriTimeUnitsWeeks;
                            wedgeUnit = esriTimeUnits.esriTimeUnitsDays;
                            break;
                        case "DAYS_HOURS":
                            ringUnit = esriTimeUnits.esriTimeUnitsDays;
                            wedgeUnit = esriTimeUnits.esriTimeUnitsHours;
                            break;
                    }

                    // ringUnit, wedgeUnit, method and classCount are positional after plotData, so
                    // their order must match the parameters of UpdateParameters_DataClock. Only
                    // aggregation is named.
                    var (updateResult, newChartCIM) = await newChart.UpdateParameters_DataClock(series, null, plotData: true,
                        ringUnit, wedgeUnit, method, classCount, aggregateMethod: aggregation);
                    if (!updateResult)
                        return;
                    // The chart is re-read before committing, as in the other functions.
                    newChartCIM = await newChart.getCIMChartAsync();
                    await newChart.setDataChanged(false);
                    await newChart.updateCIMChart(newChartCIM);
                    await newChart.CommitAsync();
                    await newChart.openChartPane();
                    }
                    catch (Exception)
                    {
                    }
                }));
                // The message names dateField, since a data clock has no x field.
                return new AIFunctionResult("Create the data clock for '" + mapMember.URI + "' using the field " + dateField);
            }
            catch (Exception)
            {
                return new AIFunctionError("Failed to create the data clock '" + layerInformation.URI + "'" + "using the field " + dateField);
            }
        }

        /// <summary>
        /// Unlike the create functions, this runs to completion before returning. It activates an
        /// existing pane for the chart or, when none exists, creates a new chart view pane on the
        /// dispatcher.
        /// </summary>
        [AIAssistantFunction]
        [Description("Open the chart from a layer given the chart name.")]
        public static async Task<AIFunctionResult> OpenChart(
            [Description("The name of the layer that has the chart to be opened")] AILayerInformation layerInformation,
            [Description("The name of the chart to be opened.")] string chartName)
        {
            // Declared outside the try but assigned and read only inside it.
            string[] seriesTypes;
            try
            {
                if (layerInformation == null)
                    return new AIFunctionError("Layer is not valid");

                AIFunctionResult foundLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                if (foundLayerResult is AIFunctionError)
                    return foundLayerResult;

                MapMember mapMember = AIChartUtilities.GetMapMemberFromLayer(foundLayerResult.Result as Layer);
                if (mapMember == null)
                    return new AIFunctionError($"{layerInformation.Name} does not support the action.");

                // All charts of the map member are fetched and filtered by name. Exactly one match
                // is required to go on.
                var charts = await ChartUtils.GetChartsAsync(mapMember);
                var candidateCharts = AIChartUtilities.GetCandidateCharts(chartName, charts);
                CIMChart cimChart;
                if (candidateCharts.Count == 1)
                    cimChart = candidateCharts[0];
                else if (candidateCharts.Count > 1)
                {
                    // The counter is captured by the lazy Select and only increments when
                    // String.Join enumerates it once. For example, candidates "A" and "B" give
                    // "\n\n 1. A,\n 2. B\n\n" inside the message.
                    int x = 1;
                    var nameList = candidateCharts.Select(item => $" {x++}. {item.Name}");
                    var messageList = "\n\n" + String.Join(",\n", nameList) + '\n' + '\n';
                    return new AIFunctionError(string.Format("The active map has the following charts {0} Would you like to use a chart from the list?", messageList));
                }
                else
                {
                    // No candidate matched the given name.
                    return new AIFunctionError("Can't not find the chart");
                }
                // The requested name is replaced by the matched chart's stored name, so the pane
                // comparison and the returned message use that exact name.
                chartName = cimChart.Name;
                // Profile graphs get the fixed series type "combo" instead of the types read from
                // the chart.
                if (cimChart.ChartType == ChartType.ProfileGraph)
                {
                    seriesTypes = ["combo"];
                }
                else
                {
                    seriesTypes = ChartUtils.GetSeriesTypes(cimChart);
                }

                // Without at least one series type there is nothing to pass to CreateChartViewPane
                // below.
                if (seriesTypes == null || seriesTypes.Length == 0)
                {
                    return new AIFunctionError("Chart can not be opened due to invalid states");
                }

                // Open panes are scanned for a chart pane with the same parent layer URI and chart
                // name. The first match is activated instead of opening a second pane.
                bool tab_exist = false;
                int count = FrameworkApplication.Panes.Count;
                for (int index = 0; index < count; index++)
                {
                    Pane pane = FrameworkApplication.Panes[index];
                    if (pane is ChartPaneViewModel cpvm && cpvm.ChartParentLayer == mapMember.URI && cpvm.ChartName == chartName)
                    {
                        pane.Activate();
                        // The project is marked dirty only when an existing pane is activated. A
                        // null Project.Current skips this step.
                        var project = Project.Current;
                        if (project is not null)
                            project.SetDirty(true);
                        tab_exist = true;
                        break;
                    }
                }
                if (!tab_exist)
                {
                    // Awaiting the DispatcherOperation waits until the pane creation has run, so
                    // the success message follows it. Only the first series type is used to pick
                    // the pane.
                    await Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        Commands.CreateChartViewPane(mapMember, chartName, seriesTypes[0], true, tableOnly: false);
                    });
                }
                return new AIFunctionResult("The chart in the name of '" + chartName + "' is opened");
            }
            catch (Exception e)
            {
                // Any exception from lookup, matching or pane handling becomes an error carrying
                // its message.
                return new AIFunctionError(e.Message);
            }
        }

        /// <summary>
        /// The chart is changed in place from JSON that the model produces. The method waits for
        /// the commit and the view-model refresh on the dispatcher before returning success.
        /// </summary>
        [AIAssistantFunction]
        [Description("Updates a property using a new value on a chart given the layer name and the chart name.")]
        public static async Task<AIFunctionResult> UpdateChartProperties([Description("The name of the layer that has the chart to be opened")] AILayerInformation layerInformation,
            [Description("The name of the chart to be opened.")] string chartName,
            [Description("User request without any modifications. Only include information from the most recent user request, DO NOT include information from the previous user requests or context.")] string propertyNameAndValue)
        {
            // Confirm the yaml to build the chart schema is loaded.
            if (string.IsNullOrEmpty(AIAssistantUtils.LoadYaml("ArcGIS.Desktop.Charts.AIAssistant.CIMChart_schema.json", Assembly.GetExecutingAssembly())))
            {
                // This returns before any layer lookup, so a missing schema resource blocks every
                // property update.
                return new AIFunctionError("Cannot load required schema document.");
            }

            try
            {
                //Validate the input map member and chart.
                if (layerInformation == null)
                    return new AIFunctionError("Layer is not valid");

                // The layer lookup and chart matching are the same as in OpenChart, including the
                // list message when several charts match.
                AIFunctionResult foundLayerResult = AIUtilities.FindInActiveMap(layerInformation);
                if (foundLayerResult is AIFunctionError)
                    return foundLayerResult;

                MapMember mapMember = AIChartUtilities.GetMapMemberFromLayer(foundLayerResult.Result as Layer);
                if (mapMember == null)
                    return new AIFunctionError($"{layerInformation.Name} does not support the action.");

                var charts = await ChartUtils.GetChartsAsync(mapMember);
                var candidateCharts = AIChartUtilities.GetCandidateCharts(chartName, charts);
                CIMChart cimChart;
                if (candidateCharts.Count == 1)
                    cimChart = candidateCharts[0];
                else if (candidateCharts.Count > 1)
                {
                    int x = 1;
                    var nameList = candidateCharts.Select(item => $" {x++}. {item.Name}");
                    var messageList = "\n\n" + String.Join(",\n", nameList) + '\n' + '\n';
                    return new AIFunctionError(string.Format("The active map has the following charts {0} Would you like to use a chart from the list?", messageList));
                }
                else
                {
                    return new AIFunctionError("Can't not find the chart");
                }

                // OmitDefaults = false writes every property, including defaults, so the model
                // sees the full structure and the copy made below has all values to compare
                // against.
                string chartJSON = cimChart.ToJson(new ArcGIS.Core.CIM.JsonSerializationSettings() { OmitDefaults = false });

                // Step1: Ask AIAssistant to generate json for the property modification, based on the current chart and the request, on Mini model
                var res = await AIAssistant.Instance.InvokeFunctionFromYamlAsync("ArcGIS.Desktop.Charts.AIAssistant.UpdateChartProperty.yaml", Assembly.GetExecutingAssembly(),
                    new AIArguments { { "request", propertyNameAndValue }, { "request_type", "UPDATE" }, { "property_schema", chartJSON } },
                    ModelName.Mini);

                // Step2: Prepare for the explaination prompt, creating a chart based on the current chart JSON, and comparing the differences between these two
                CIMChart expChart = CIMChart.FromJson(chartJSON);

                // A null res means the model produced no JSON, and nothing is changed.
                if (res != null)
                {
                    // JObject.Parse throws on text that is not a JSON object, which ends in the
                    // catch below. The update mutates cimChart while expChart keeps the pre-update
                    // values, so the diff lists OldValue from expChart and NewValue from cimChart.
                    UpdateCimChartWithJObject(JObject.Parse(res), cimChart);
                    var comp = DetailedCompare(expChart, cimChart); // # Step3: Get the changed properties by comparing the objects.

                    // InvokeAsync with an async lambda yields an operation whose result is a Task.
                    // The first await gets that Task and the second waits for the lambda itself,
                    // so commit and refresh finish before success is returned.
                    await await Application.Current.Dispatcher.InvokeAsync(async () =>
                    {
                        for (int i = 0; i < comp.Count; i++)
                        {
                            // Only changes under Series are handled in this loop. Names look like
                            // "Series[2].LineSymbolProperties.Color.Values", as built by
                            // DetailedCompare.
                            if (comp[i].PropertyName.StartsWith("Series"))
                            {
                                // The first run of digits in the path is taken as the series
                                // index. "Series" itself has no digits, so for
                                // "Series[2].Marker..." the index is 2. With no digits the index
                                // stays 0.
                                Regex rx = new Regex(@"\d+");
                                Match seriesIndex = rx.Match(comp[i].PropertyName);
                                int seriesNum = 0;
                                if (seriesIndex.Success)
                                {
                                    seriesNum = int.Parse(seriesIndex.Value);
                                }

                                // When the line color changed, the series switches to a single
                                // color and its marker color is set to a clone of the line color,
                                // so the two properties do not share one CIMColor object.
                                if (comp[i].PropertyName.Contains(".LineSymbolProperties.Color.Values"))
                                {
                                    cimChart.Series[seriesNum].ColorType = ChartColorType.SingleColor;
                                    if (cimChart.Series[seriesNum] is CIMChartLineSeries cimChartLineSeries)
                                    {
                                        cimChartLineSeries.MarkerSymbolProperties.Color = (CIMColor) (CIMObject.Clone(cimChartLineSeries.LineSymbolProperties.Color));
                                    }
                                    else if (cimChart.Series[seriesNum] is CIMChartProfileGraphSeries cimChartProfileGraphSeries)
                                    {
                                        cimChartProfileGraphSeries.MarkerSymbolProperties.Color = (CIMColor)(CIMObject.Clone(cimChartProfileGraphSeries.LineSymbolProperties.Color));
                                    }
                                }
                                else if (comp[i].PropertyName.Contains(".MarkerSymbolProperties.Color.Values"))
                                {
                                    cimChart.Series[seriesNum].ColorType = ChartColorType.SingleColor;
                                    if (cimChart.Series[seriesNum] is CIMChartLineSeries cimChartLineSeries)
                                    {
                                        cimChartLineSeries.LineSymbolProperties.Color = (CIMColor)(CIMObject.Clone(cimChartLineSeries.MarkerSymbolProperties.Color));
                                    }
                                    else if (cimChart.Series[seriesNum] is CIMChartProfileGraphSeries cimChartProfileGraphSeries)
                                    {
                                        cimChartProfileGraphSeries.LineSymbolProperties.Color = (CIMColor)( CIMObject.Clone(cimChartProfileGraphSeries.MarkerSymbolProperties.Color));
                                    }
                                }
                            }
                        }
                        // A new Chart wrapper is built from the layer URI and chart name to write
                        // the edited CIM back.
                        var newChart = new Chart(mapMember.URI, cimChart.Name);
                        // setDataChanged(false) is called only when at least one changed path
                        // starts with Series.
                        if (comp.Any(change => change.PropertyName.StartsWith("Series")))
                        {
                            await newChart.setDataChanged(false);
                        }
                        await newChart.updateCIMChart(cimChart);
                        await newChart.CommitAsync();

                        // When a cached view model exists for this chart, it and its sub view
                        // models are marked uninitialized and then initialized again from the
                        // committed chart.
                        var cachedChart = ChartsModule.GetModule().FindCachedChartVM(mapMember.URI, cimChart.Name);
                        if (cachedChart is not null)
                        {
                            cachedChart.ViewModelInitialized = false;

                            // Only properties declared with exactly ChartViewModelBase as their
                            // type are reset. Properties declared with a derived type fail the
                            // equality test and are skipped.
                            foreach (PropertyInfo n in cachedChart.GetType().GetProperties())
                            {
                                if (n.PropertyType == typeof(ChartViewModelBase))
                                {
                                    if (n.GetValue(cachedChart, null) is ChartViewModelBase iChartSetting)
                                    {
                                        iChartSetting.ViewModelInitialized = false;
                                    }
                                }
                            }
                            await cachedChart.InitializeAsync();
                        }
                    });
                    // This is reached after the dispatcher work has finished, even when the diff
                    // found no changes.
                    return new AIFunctionResult("The chart in the name of '" + chartName + "' is updated with the request.");
                }
                else
                {
                    // Only reached when res is null, so the message interpolates a null value.
                    return new AIFunctionError($"Property '{res}' not found.");
                }
            }
            catch (Exception e)
            {
                // Errors from parsing, reflection, conversion or the commit all end here as their
                // exception message.
                return new AIFunctionError(e.Message);
            }
        }
        
        // Check if type T is a value type or a type that has provides a value equality operator.
        internal static bool TypeSupportsValueEqualityOperator(Type type)
        {
            // Primitives and string are accepted at once. For example, int and bool return true
            // here.
            if (type.IsPrimitive || type == typeof(string)) 
            {
                return true; // types that can be compared using == operator safely
            }
            // Interfaces fail this test and return false. Value types and classes go on to look
            // for an operator.
            if (type.IsValueType || type.IsClass)
            {               
                // Without FlattenHierarchy, only operators declared on the type itself are found,
                // not ones inherited from a base class.
                const BindingFlags flags = BindingFlags.Static | BindingFlags.Public ;
                // The operator must take two parameters of exactly this type. decimal and DateTime
                // pass here although they are not primitive.
                if (type.GetMethod("op_Equality", flags, null, new Type[] { type, type }, null) != null)
                {
                    return true; //if equality method is provided this type supports value equality.
                }
            }
            return false;
        }


        #region Compare arbitrary object values.
        //Class to store information about the differences between the 2 objects
        internal class Variance
        {
            /// <summary>
            /// The path is dotted with bracketed array indexes, for example
            /// "Series[0].LineSymbolProperties.Color.Values", and UpdateChartProperties parses this
            /// shape.
            /// </summary>
            public string PropertyName { get; set; }
            public object OldValue { get; set; }
            public object NewValue { get; set; }
        }

        //Compare the 2 objects and return a list with all variances between them.
        public static List<Variance> DetailedCompare<T>(T objectA, T objectB)
        {
            // One flat list collects differences from every level of recursion, with nested names
            // prefixed by their parent path.
            List<Variance> differences = new List<Variance>();

            // Properties come from objectA's runtime type and are read from objectB with the same
            // PropertyInfo, so objectB must be of that type or a derived one, or GetValue throws.
            foreach (PropertyInfo property in objectA.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                object valueA = property.GetValue(objectA, null);
                object valueB = property.GetValue(objectB, null);

                // For example, a null on one side and an empty array on the other is skipped,
                // producing no variance.
                if ((valueA == null || (valueA as Array) is Array { Length: 0 }) && 
                    (valueB == null || (valueB as Array) is Array { Length: 0 }))
                        continue; // nulls and zero length arrays are treated as equal, ignore.

                // XOR is true when exactly one side is null. The whole property is then recorded
                // without recursing.
                if (valueA == null ^ valueB == null)
                {
                    // One of them is null
                    differences.Add(new Variance()
                    {
                        PropertyName = property.Name,
                        OldValue = valueA,
                        NewValue = valueB
                    });
                }           
                else if (valueA.GetType().IsArray)
                {
                    // A length change records the whole array as one variance, with no per-element
                    // entries.
                    if (((Array)valueA).Length != ((Array)valueB).Length)
                    {
                        differences.Add(new Variance()
                        {
                            PropertyName = property.Name,
                            OldValue = valueA,
                            NewValue = valueB
                        });
                    }
                    else if (((Array)valueA).GetType().GetElementType().IsEnum || TypeSupportsValueEqualityOperator(((Array)valueA).GetType().GetElementType()))
                    {
                        if (!((Array)valueA).Cast<object>().SequenceEqual(((Array)valueB).Cast<object>()))
                        {
                            differences.Add(new Variance()
                            {
                                PropertyName = property.Name,
                                OldValue = valueA,
                                NewValue = valueB
                            });
                        }
                    }
                    else // Array of complex objects
                    {
                        // Equal-length arrays of other element types are compared element by
                        // element. For example, a change to the Name of the second element is
                        // reported as "Series[1].Name".
                        Array arrayA = (Array)valueA;
                        Array arrayB = (Array)valueB;
                        for (int i = 0; i < arrayA.Length; i++)
                        {
                            var temp = DetailedCompare(arrayA.GetValue(i), arrayB.GetValue(i));
                            foreach (Variance difference in temp)
                            {
                                difference.PropertyName = property.Name + $"[{i}]." + difference.PropertyName;
                            }

                            differences.AddRange(temp);
                        }
                    }
                }
                else if (valueA is Enum || TypeSupportsValueEqualityOperator(valueA.GetType()))
                {
                    // Boxed values are compared with Equals rather than ==, since == on object
                    // would compare references.
                    if (!valueA.Equals(valueB))
                    {
                        differences.Add(new Variance()
                        {
                            PropertyName = property.Name,
                            OldValue = valueA,
                            NewValue = valueB
                        });
                    }
                }
                else
                {
                    // Any other object is compared recursively, and its differences are prefixed
                    // with "PropertyName.".
                    var temp = DetailedCompare(valueA, valueB);
                    foreach (Variance difference in temp)
                    {
                        difference.PropertyName = property.Name + "." + difference.PropertyName;
                    }

                    differences.AddRange(temp);
                }
            }

            return differences;
        }

        // Update the curCIMObject with the values in the JObject curJObject
        public static bool UpdateCimChartWithJObject(JObject curJObject, object curCIMObject)
        {
            // Each key of the JSON object is matched to a public instance property of the target.
            // Keys with no matching property are ignored.
            foreach (var property in curJObject)
            {
                // IgnoreCase lets keys such as "series" match a property named Series.
                PropertyInfo propInfo = curCIMObject.GetType().GetProperty(property.Key,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                object cimSubObj;

                if (propInfo != null)
                {
                    cimSubObj = propInfo.GetValue(curCIMObject, null);

                    if (property.Value.Type == JTokenType.Object)
                    {
                        // A missing nested object is created only when the property is writable,
                        // its type is concrete and it has a parameterless constructor. Otherwise
                        // the nested JSON is dropped.
                        if (cimSubObj == null && propInfo.CanWrite && !propInfo.PropertyType.IsAbstract && propInfo.PropertyType.GetConstructor(Type.EmptyTypes) != null)
                            propInfo.SetValue(curCIMObject, cimSubObj = Activator.CreateInstance(propInfo.PropertyType));
                        if (cimSubObj != null)
                            UpdateCimChartWithJObject((JObject)property.Value, cimSubObj);
                    }
                    else if (property.Value.Type == JTokenType.Array)
                    {
                        JArray jsonSubValArray = (JArray)property.Value;
                        // Arrays are updated only when the JSON array has the same length as the
                        // existing one, so this path can change elements but cannot add or remove
                        // them.
                        if (cimSubObj is Array && (cimSubObj as Array).Length == jsonSubValArray.Count)
                        {
                            for (int i = 0; i < jsonSubValArray.Count; i++)
                            {
                                // Structured elements are merged into the existing element object.
                                // Scalar elements are converted to the runtime type of the current
                                // element and stored at the same index.
                                if (jsonSubValArray[i].Type == JTokenType.Object || jsonSubValArray[i].Type == JTokenType.Array)
                                {
                                    UpdateCimChartWithJObject((JObject)jsonSubValArray[i], (cimSubObj as Array).GetValue(i));
                                }
                                else
                                {
                                    (cimSubObj as Array).SetValue(Convert.ChangeType(jsonSubValArray[i], (cimSubObj as Array).GetValue(i).GetType()), i);
                                }
                            }
                        }
                    }
                    else //Must be value here
                    {
                        // Scalars are converted to the property's declared type with
                        // Convert.ChangeType and written through the setter.
                        Type propertyType = propInfo.PropertyType;
                        propInfo.SetValue(curCIMObject, Convert.ChangeType(property.Value, propertyType));
                    }
                }
            }
            // The method always returns true, and UpdateChartProperties does not read this value.
            return true;
        }
        #endregion
    }
}
