/*
 * Builds the chart data for the grouped model comparison panel and passes it, with chart
 * properties, to a JSComparisonHelper that draws the chart. PlotComparisonChart is the entry
 * point. It reads the "Grouped" comparison parameters, picks a CIM chart template by statistic key
 * or transform mode, and sets the title, labels, culture and colors. It then hands off to one
 * plotting routine: a discrete or continuous histogram built from native histogram properties, a
 * transform histogram with its curve, or a bar chart from the geoprocessing service's chart data.
 * Computed series are written back into the run row, the transform data or the parameter info, and
 * are reused while both parts are present. The _transform fields are instance state filled by
 * SetCurrentTransformInfo, so it must run before a transform chart is plotted.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.Internal.CIM;
using static ArcGIS.Desktop.GeoProcessing.SAModels.GroupedComparisonParameters;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// Keeps the transform chosen for charting in its own fields between calls, so one instance
    /// must be used for SetCurrentTransformInfo and for the PlotComparisonChart call that follows
    /// it; every other lookup goes through a new SACompareUtil or SAModelsUtil each time.
    /// </summary>
    internal class SAChartsUtil
    {
        /// <summary>
        /// Selects the transform histogram in PlotComparisonChart: 0 plots unique classes, 1 plots
        /// ranges and 2 plots a continuous function. InitXFMParams sets -1, and -1 matches no
        /// branch.
        /// </summary>
        private int _transformType { get; set; }
        /// <summary>
        /// Lower end of the selected model's suitability scale; NaN until SetCurrentTransformInfo
        /// finds a matching criterion. With _transformToScale it sets the color scheme size and the
        /// y range of transform charts.
        /// </summary>
        public double _transformFromScale { get; set; }
        /// <summary>
        /// Upper end of the selected model's suitability scale. For example, 1 and 10 give a
        /// ten-color scheme in the unique and range transform histograms.
        /// </summary>
        public double _transformToScale { get; set; }
        private string _transformModel { get; set; }
        private string _transformCriterion { get; set; }
        private string _transformConnect { get; set; }
        /// <summary>
        /// Cached chart summary for the current criterion, copied from the row's XFMData; when it
        /// and the matching series data are both non-null, the transform plotters return them
        /// without recomputing.
        /// </summary>
        private object _transformSeries { get; set; }
        private object _transformSeriesData { get; set; }
        /// <summary>
        /// Cached discrete series data for unique and range transforms; UpdateTransformSeriesData
        /// writes new results back to XFMData, not to this field.
        /// </summary>
        private DiscreteChartSeries _transformDiscreteSeriesData { get; set; }
        /// <summary>
        /// Cached continuous series data for the continuous transform, paired with _transformSeries
        /// in the same way as the discrete cache.
        /// </summary>
        private ContinuousChartSeries _transformContinuousSeriesData { get; set; }
        /// <summary>
        /// Unique-value transform settings for the criterion;
        /// PlotComparisonUniqueTransformHistogram reads its classes, categories, field name and
        /// suitabilities.
        /// </summary>
        private CompareUniqueTransformInfo _transformUniqueParams { get; set; }
        /// <summary>
        /// Range transform settings; its FromValues and ToValues give the bar labels and its
        /// ToValues give the class values.
        /// </summary>
        private CompareRangeTransformInfo _transformRangeParams { get; set; }
        /// <summary>
        /// Continuous transform settings: function code, TransformValues layout and the invert flag
        /// used to draw the curve.
        /// </summary>
        private CompareContinuousTransformInfo _transformContinuousParams { get; set; }
        /// <summary>
        /// Maps the codes "1" and "2" to the similarity and difference axis labels from the
        /// localized resources.
        /// </summary>
        private Dictionary<string, string> _simiarVsDiffs;
        /// <summary>
        /// Maps the codes "1", "2" and "3" to the region overlap headers: model 1 only, model 2
        /// only, and both models.
        /// </summary>
        private Dictionary<string, string> _regionOverlay;

        /// <summary>
        /// Builds the two label lookups once per instance. The transform fields keep their defaults
        /// until InitXFMParams or SetCurrentTransformInfo runs.
        /// </summary>
        internal SAChartsUtil()
        {
            _simiarVsDiffs = new Dictionary<string, string>
            {
                { "1",  ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.SimilarityAxisText},
                { "2", ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.DifferenceAxisText}
            };

            _regionOverlay = new Dictionary<string, string>
            {
                { "1",  ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.RegionOverlapModel1OnlyHdr},
                { "2", ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.RegionOverlapModel2OnlyHdr},
                { "3", ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.RegionOverlapModel1And2Hdr}
            };
        }

        /// <summary>
        /// Clears all transform state to "nothing selected", with a type of -1, empty names, NaN
        /// scales and null series and params, so no value from an earlier criterion can reach the
        /// plotters.
        /// </summary>
        private void InitXFMParams()
        {
            _transformType = -1;
            _transformModel = string.Empty;
            _transformCriterion = string.Empty;
            _transformConnect = string.Empty;
            _transformFromScale = double.NaN;
            _transformToScale = double.NaN;
            _transformSeries = null;
            _transformSeriesData = null;
            _transformDiscreteSeriesData = null;
            _transformContinuousSeriesData = null;
            _transformUniqueParams = null;
            _transformRangeParams = null;
            _transformContinuousParams = null;
        }

        /// <summary>
        /// Loads the transform of one criterion into the instance fields. modelIndex picks one of
        /// the active comparison models, item is the criterion name and the match is searched in
        /// that model's RunTransformRows entry. Every field is taken from the same position in the
        /// parallel XFMData lists. When the model has no such criterion, the chart is cleared
        /// through jsHelper, if one is given.
        /// </summary>
        internal void SetCurrentTransformInfo(int modelIndex, string item, JSComparisonHelper? jsHelper)
        {
            SACompareUtil cu = new SACompareUtil();

            if (!(cu.GetPanelParameters("Grouped") is GroupedComparisonParameters gcp))
                return;

            // The reset comes before the validity checks, so any early return below leaves the
            // state cleared rather than holding the previous criterion.
            InitXFMParams();

            if (modelIndex < 0 || string.IsNullOrEmpty(item) || gcp == null)
                return;

            //validity check
            int active = gcp.ComparisonModelRows?.Where(x => x.IsActive).Count() ?? 0;
            // Transforms are charted only when exactly two comparison models are active. With one
            // or three active models the method returns, and the fields stay cleared.
            if (active != 2 || gcp.RunTransformRows == null)
                return;

            // modelIndex counts only active rows, so 0 and 1 address the first and second active
            // model, whatever inactive rows lie between them.
            List<ComparisonModelRow> models = gcp.ComparisonModelRows.Where(x => x.IsActive).ToList();
            // The run row is matched by model name against the active model's ComparisonItem; if
            // no row matches, nothing is loaded and the chart is left as it is.
            var row = gcp.RunTransformRows.FirstOrDefault(x => x.ModelName == models[modelIndex].ComparisonItem);
            if (row != null)
            {
                // The criterion's position in CriterionName is the shared index into every
                // parallel XFMData list read below, such as TransformType, StatisticConnect,
                // Series and CriteriaXFormInfo.
                int index = row.XFMData.CriterionName.IndexOf(item);
                if (index >= 0)
                {
                    _transformCriterion = item;
                    _transformModel = models[modelIndex].ComparisonItem;
                    _transformFromScale = models[modelIndex].FromScale;
                    _transformToScale = models[modelIndex].ToScale;
                    _transformType = row.XFMData.TransformType[index];
                    _transformConnect = row.XFMData.StatisticConnect[index];
                    _transformSeries = row.XFMData.Series[index];
                    _transformSeriesData = row.XFMData.SeriesData[index];
                    _transformDiscreteSeriesData = row.XFMData.DiscreteSeriesData[index];
                    _transformContinuousSeriesData = row.XFMData.ContinuousSeriesData[index];
                    _transformUniqueParams = row.XFMData.CriteriaXFormInfo[index].UniqueXFM;
                    _transformRangeParams = row.XFMData.CriteriaXFormInfo[index].RangeXFM;
                    _transformContinuousParams = row.XFMData.CriteriaXFormInfo[index].ContinuousXFM;
                }
                else if (jsHelper != null)
                {
                    jsHelper.ClearChart();
                }
            }
        }

        /// <summary>
        /// Stores freshly computed transform series back into the grouped parameters, so the next
        /// plot of the same criterion can reuse them. The row and index are found again from
        /// _transformModel and _transformCriterion, which SetCurrentTransformInfo set.
        /// </summary>
        private void UpdateTransformSeriesData(object series, object seriesData, DiscreteChartSeries discreteData,
                                               ContinuousChartSeries continuousData)
        {
            SACompareUtil cu = new SACompareUtil();
            // Returns without storing anything when the explore statistics pane is not available,
            // even though the data is kept in the grouped parameters.
            ExploreStatisticsPanelViewModel? esvm = cu.GetExploreStatisticsPaneVM();
            if (esvm == null)
                return;

            if (!(cu.GetPanelParameters("Grouped") is GroupedComparisonParameters gcp))
                return;

            if (gcp.RunTransformRows == null)
                return;

            int index = -1;
            var row = gcp.RunTransformRows.FirstOrDefault(x => x.ModelName == _transformModel);
            if (row != null)
            {
                // If the row exists but the criterion is missing, index stays -1 and nothing is
                // written.
                index = row.XFMData.CriterionName.IndexOf(_transformCriterion);
            }
            if (index >= 0)
            {
                // The four slots are overwritten together. Callers pass null for the kind they do
                // not produce, so a continuous result clears the discrete slot and a discrete one
                // clears the continuous slot.
                row.XFMData.Series[index] = series;
                row.XFMData.SeriesData[index] = seriesData;
                row.XFMData.DiscreteSeriesData[index] = discreteData;
                row.XFMData.ContinuousSeriesData[index] = continuousData;
            }
        }

        /// <summary>
        /// Returns the chart as a JSON string whose axis 1 has the given minimum and maximum, or an
        /// empty string for a null chart.
        /// </summary>
        private string ApplyMinAndMaxToChart(CIMChart chart, double min, double max)
        {            
            if (chart == null)
                return string.Empty;

            // Serializing and then deserializing to a dynamic object gives a separate copy, so the
            // axis edits below do not change the CIMChart that was passed in.
            var chartCopy = JsonConvert.DeserializeObject<dynamic>(JsonConvert.SerializeObject(chart));
            // Assumes the chart has at least two axes; the edit goes through dynamic access, so a
            // missing axis fails only at run time.
            chartCopy.Axes[1].Minimum = min;
            chartCopy.Axes[1].Maximum = max;
            return JsonConvert.SerializeObject(chartCopy);
        }

        /// <summary>
        /// Turns the category table of the statistic at position index into a name to color map for
        /// the bar charts; returns an empty map when the explore statistics pane is not open.
        /// </summary>
        internal Dictionary<string, CIMColor> GetUniqueCategories(GroupedComparisonParameters.RunStatisticRow stat, int index)
        {
            SACompareUtil cu = new SACompareUtil();
            if (cu.GetExploreStatisticsPaneVM() == null)
                return new Dictionary<string, CIMColor>();

            Dictionary<string, CIMColor> categories = new Dictionary<string, CIMColor>();
            foreach (var category in stat.StatsData.UniqueCategories[index])
            {
                // Keys come from the category table, so the map holds one entry per category, each
                // with the stored CategoryColor.
                categories.Add(category.Key, category.Value.CategoryColor);
            }

            return categories;
        }

        /// <summary>
        /// Builds the category number to (label, color) map used by the unique histograms. For
        /// KEY_PARAMETERS_IN_MODELS, regions are numbered from the colors of the locate map layer;
        /// for other keys, entries come from the selected run row's first category table. An empty
        /// map is returned when the pane, the parameters or a selected statistic is missing.
        /// </summary>
        internal async Task<Dictionary<int, Tuple<string, CIMColor>>> GetPlottingCategories(string statKey)
        {
            SAModelsUtil smu = new SAModelsUtil();
            SACompareUtil cu = new SACompareUtil();
            if (cu.GetExploreStatisticsPaneVM() == null)
                return new Dictionary<int, Tuple<string, CIMColor>>();

            if (!(cu.GetPanelParameters("Grouped") is GroupedComparisonParameters gcp))
                return new Dictionary<int, Tuple<string, CIMColor>>();

            // Reads the currently selected run row and statistic index from the grouped
            // parameters; both are needed before any category can be read.
            gcp.GetSelectedRunStatisticRowAndIndex(out var runRow, out var statIndex);
            if (runRow == null || statIndex < 0)
                return new Dictionary<int, Tuple<string, CIMColor>>();

            Dictionary<int, Tuple<string, CIMColor>> plotInfo = new Dictionary<int, Tuple<string, CIMColor>>();

            //special case for Key Parameters in Models - colors come from the LocateRegion layer in the
            //comparison model layer (not the group layer)
            if (statKey == "KEY_PARAMETERS_IN_MODELS")
            {
                // The region colors sit in the comparison model group layer, found through the
                // compare model pane, not in the statistic's own group layer.
                CompareModelDockPaneViewModel? cmvm = cu.GetCompareModelPaneVM();
                GroupLayer? cml = cmvm?.ComparisonModelLayer;
                if (cml != null)
                {
                    CIMColor[]? rColors = null;
                    // The first StatisticLayerURI identifies the comparison's group layer; the
                    // second argument makes the search go into sublayers. Each step below
                    // continues only when the step before found something.
                    var l = cml.FindLayer(runRow.StatsData.StatisticLayerURI[0], true);//group layer for this comparison
                    var gl = l != null ? l as GroupLayer : null;
                    // The locate map layer is matched by its localized name among all layers
                    // nested under that group layer.
                    var ll = gl != null ? smu.FindMatchingLayerBasic(gl.GetLayersAsFlattenedList(), ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.ExploreOverviewLocateMap) : null;
                    if (ll != null)
                    {
                        // The colors come from the unique value colorizer of that layer, awaited
                        // asynchronously, in the order that call returns them.
                        var colors = await smu.GetUniqueColorizerColorsFromLayer(ll);
                        rColors = colors?.ToArray();
                    }

                    // No layer or no colorizer gives an empty map, so the histogram caller gets no
                    // categories.
                    if (rColors == null)
                        return new Dictionary<int, Tuple<string, CIMColor>>();

                    // Regions are numbered from 1, so three colors give the keys 1, 2 and 3,
                    // labeled as the region label resource followed by "1", "2" and "3", and
                    // paired with colors 0, 1 and 2.
                    for (int r = 1; r <= rColors.Length; r++)
                    {
                        string name = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.ExploreOverviewRegionLabel + Convert.ToString(r);
                        plotInfo.Add(r, new Tuple<string, CIMColor>(name, rColors[r - 1]));
                    }
                }
            }
            else
            {
                // Only the first category table is read, whatever statIndex is. Keys are
                // CategoryID values, and Add throws if two categories share the same ID.
                foreach (var category in runRow.StatsData.UniqueCategories[0])
                {
                    plotInfo.Add(category.Value.CategoryID, new Tuple<string, CIMColor>(category.Key, category.Value.CategoryColor));
                }
            }

            return plotInfo;
        }

        /// <summary>
        /// Works out the chart title, and for the explore parameters group the layer type, from the
        /// selected group and statistic. compareType stays Statistic except in that group;
        /// PlotComparisonChart uses it to choose the LocateRegion or SuitabilityMap branch.
        /// </summary>
        private void GetChartInfo(ExploreStatisticsPanelViewModel esvm, bool showingTransforms, out string title, out eCompareLayerType compareType)
        {
            title = string.Empty;
            // Defaults are set first so every early return still leaves both out values assigned,
            // with an empty title and the Statistic type.
            compareType = eCompareLayerType.Statistic;

            if (esvm == null)
                return;

            SACompareUtil cu = new SACompareUtil();

            CompareModelDockPaneViewModel? cmvm = cu.GetCompareModelPaneVM();
            if (!(cu.GetPanelParameters("Grouped") is GroupedComparisonParameters gcp))
                return;

            if (cmvm == null)
                return;

            gcp.GetSelectedRunStatisticRowAndIndex(out var runRow, out var statIndex);
            if (runRow == null || statIndex < 0)
                return;

            // The explore parameters group is matched against the localized resource text, not a
            // key, so the comparison depends on the current UI language.
            if (gcp.SelectedGroup.GroupStatistic == ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.GroupExploreParams)
            {
                // When transforms are shown, the title is the transform model's name and
                // compareType stays Statistic.
                if (showingTransforms)
                {
                    title = _transformModel;
                    return;
                }

                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoTitle1 +
                        cmvm.StatisticParamsInModelsVM.ExploreParamsOVM.SelectedModelLayerName;

                // The layer type of the selected model layer decides whether PlotComparisonChart
                // plots locate regions or a continuous suitability histogram.
                compareType = cmvm.StatisticParamsInModelsVM.ExploreParamsOVM.SelectedModelLayerType;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_DIFF_IN_SUIT")
            {
                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoTitle1 + " " +
                        cmvm.StatisticDifferenceInSuitVM.DifferenceMethodSelectedItem;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_SIMILAR_BET_MODELS")
            {
                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoTitle1 +
                        ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.SimParamDiffPctDiff;
                // The statistic name is added in parentheses; for a run row named "Run A", the
                // title ends with "(Run A)".
                title = title + "(" + runRow.StatisticName + ")";
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_PCT_CHANGE_IN_HIGHSUIT")
            {
                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoTitle1 + " " + runRow.StatisticName;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_SIMILAR_VS_DIFFS")
            {
                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoSimAndDiffLabel;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_SIMILAR_WITH_HIGHSUIT")
            {
                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoSimilarWithHSLabel;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_SIMILAR_WITH_LOWSUIT")
            {
                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoSimilarWithLSLabel;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_CLUST_OF_DIFFS")
            {
                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoClusterOfDiffLabel;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_SIMILAR_DIFF_WITH_HIGHSUIT")
            {
                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoSimAndDiffWithHSLabel;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_SPATIAL_ASSOC_BET_SUIT")
            {
                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoSpatialAssocLabel;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_CHANGE_IN_SUITABILITY")
            {
                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoChangeInSuitLabel;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_REGION_OVERLAP")
            {
                title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.HistoRegionOverlapLabel;
            }
        }

        /// <summary>
        /// Sets the axis and legend titles that differ by statistic key on the chart template,
        /// before it is serialized.
        /// </summary>
        private void UpdateChartLabels(ExploreStatisticsPanelViewModel esvm, CIMChart cimChart)
        {
            if (esvm == null || cimChart == null)
                return;

            SACompareUtil cu = new SACompareUtil();
            GroupedComparisonParameters? gcp = cu.GetPanelParameters("Grouped") as GroupedComparisonParameters;
            if (gcp == null)
                return;

            if (gcp.SelectedStatistic == null)
                return;

            // These three keys plot counts per category, so only the title of axis 1 is changed.
            if ((gcp.SelectedStatistic.StatisticKey == "KEY_SIMILAR_VS_DIFFS") ||
                (gcp.SelectedStatistic.StatisticKey == "KEY_SIMILAR_DIFF_WITH_HIGHSUIT") ||
                (gcp.SelectedStatistic.StatisticKey == "KEY_REGION_OVERLAP"))
            {
                cimChart.Axes[1].Title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.Count;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_CHANGE_IN_SUITABILITY")
            {
                // The change-in-suitability key sets both axis titles and the legend title;
                // PlotComparisonChart later replaces them again for that key when it has zone
                // classes.
                cimChart.Axes[0].Title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.ChangeInSuitXAxisTitle;
                cimChart.Axes[1].Title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.ChangeInSuitYAxisTitle;
                cimChart.Legend.Title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.ChangeInSuitLegendLabel;
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_REGION_OVERLAP")
            {
                cimChart.Axes[0].Title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.RegionOverlapXAxisTitle;
                cimChart.Axes[1].Title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.RegionOverlapYAxisTitle;
            }
        }

        /// <summary>
        /// Entry point that draws the chart for the selected comparison statistic. It checks that
        /// the statistic has run, picks a template and styling, and then uses the plotting branch
        /// that fits the statistic key, the transform mode or the layer type. Being async void, it
        /// returns to the caller at its first await, and the caller cannot await it or catch its
        /// exceptions.
        /// </summary>
        internal async void PlotComparisonChart(JSComparisonHelper jsHelper)
        {
            if (jsHelper == null)
                return;

            SACompareUtil cu = new SACompareUtil();
            CompareModelDockPaneViewModel? pane = cu.GetCompareModelPaneVM();
            ExploreStatisticsPanelViewModel? esvm = cu.GetExploreStatisticsPaneVM();
            if (pane == null || esvm == null)
                return;

            GroupedComparisonParameters? gcp = cu.GetPanelParameters("Grouped") as GroupedComparisonParameters;
            if (gcp == null)
                return;

            // The selected run row and statistic index must both be present; otherwise nothing is
            // drawn and the existing chart is left as it is.
            gcp.GetSelectedRunStatisticRowAndIndex(out var runRow, out int statIndex);
            if (runRow == null || statIndex < 0)
                return;

            if (runRow.StatsData == null)
                return;

            //statistic index
            int index = runRow != null ? runRow.ActiveIndex : -1;
            if (index < 0)
                return;

            // A failed run is never plotted. KEY_PARAMETERS_IN_MODELS is exempt from the IsRun
            // check because its data comes from the selected model layer, not from a run.
            if ((runRow.StatsData.RunFailed[index]) ||
                (gcp.SelectedStatistic.StatisticKey != "KEY_PARAMETERS_IN_MODELS" && !runRow.StatsData.IsRun[index]))
                return;

            bool showingTransforms = false;
            // Transform mode means the parameters-in-models statistic with the second explore
            // option (index 1) selected; the transform state from SetCurrentTransformInfo is then
            // used.
            if ((gcp.SelectedStatistic.StatisticKey == "KEY_PARAMETERS_IN_MODELS") && 
                (pane.StatisticParamsInModelsVM.SelectedExploreParameterIndex == 1))
            {
                showingTransforms = true;
            }

            //fall back to the language or to en-US when the culture has no chart resources
            string localeCode = System.Globalization.CultureInfo.CurrentUICulture.Name;
            // For example, with "fr-CA" the helper gets "fr-CA" if Resources\Charts\fr-CA exists
            // under the install path, otherwise "fr" if that folder exists, otherwise "en-US".
            if (localeCode != "en-US")
            {
                if (!Directory.Exists(Path.Combine(SysToolsUtil.InstallPath, "Resources\\Charts\\" + localeCode)))
                {
                    if (Directory.Exists(Path.Combine(SysToolsUtil.InstallPath, "Resources\\Charts\\" + System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)))
                        localeCode = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                    else
                        localeCode = "en-US";
                }
            }

            // Without the color service the background cannot be converted to sRGB, so the method
            // returns before creating any chart.
            IColorService service = ServiceManager.Find<IColorService>();
            if (service == null)
                return;

            CIMChart? cimChart = null;
            // Count-based and categorical statistics use the discrete template; transform mode
            // chooses discrete or continuous by _transformType; every other case uses the
            // suitability chart template.
            if ((gcp.SelectedStatistic.StatisticKey == "KEY_SIMILAR_VS_DIFFS") ||
                (gcp.SelectedStatistic.StatisticKey == "KEY_SIMILAR_DIFF_WITH_HIGHSUIT") ||
                (gcp.SelectedStatistic.StatisticKey == "KEY_CLUST_OF_DIFFS") ||
                (gcp.SelectedStatistic.StatisticKey == "KEY_SPATIAL_ASSOC_BET_SUIT") ||
                (gcp.SelectedStatistic.StatisticKey == "KEY_CHANGE_IN_SUITABILITY") ||
                (gcp.SelectedStatistic.StatisticKey == "KEY_REGION_OVERLAP"))
            {
                cimChart = SuitabilityChartModule.getDiscreteTransformChart("", false);
            }
            else if (showingTransforms)
            {
                // With _transformType still -1, as after a failed SetCurrentTransformInfo, no
                // template is set and the null check below returns.
                if ((_transformType == 0) || (_transformType == 1))
                {
                    cimChart = SuitabilityChartModule.getDiscreteTransformChart("", false);
                }
                else if (_transformType == 2)
                {
                    // The continuous transform template receives the scale's lower end.
                    cimChart = SuitabilityChartModule.getContinuousTransformChart("", _transformFromScale);
                }
            }
            else
            {
                cimChart = SuitabilityChartModule.getSuitabilityCIMChart();
            }

            if (cimChart == null)
                return;

            // The title and compare type are needed both for the template and for choosing the
            // LocateRegion branch below.
            GetChartInfo(esvm, showingTransforms, out var title, out var compType);
            cimChart.GeneralProperties.Title = title;

            SAModelsUtil sauti = new SAModelsUtil();
            // Styling is applied before UpdateChartLabels so the per-key titles set there are not
            // overwritten by the general properties.
            sauti.UpdateCIMChartProperties(cimChart, 6.0, true);
            UpdateChartLabels(esvm, cimChart);

            MouseModeType chartMode = MouseModeType.MouseModeType_Select;
            // The chart background color is converted into sRGB for the active view's color
            // settings by serializing it to XML, converting it through the color service and
            // deserializing the result as a CIMRGBColor.
            IColorMgmtArgsInterop pColorArgs = ArcGIS.Desktop.Internal.Mapping.Utilities.CreateColorSettingsArgsFromActiveView(true);
            CIMRGBColor CIMBackgroundColor = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMRGBColor>(service.ConvertToColorSpace(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(cimChart.GeneralProperties.BackgroundSymbolProperties.Color),
                NativeColorSpaceType.enumColorSpaceSRGB, pColorArgs), false);

            // The helper gets the formatting culture, the chart resource locale worked out above,
            // and the converted background color.
            jsHelper.SetCulture(System.Globalization.CultureInfo.CurrentCulture.Name, localeCode, CIMBackgroundColor);
            jsHelper.SetMiscColor(SelectionEnvironment.DefaultColor, MiscColorType.enumMiscColorType_Selection);
            jsHelper.SetMouseModeType(chartMode, DisplaySettingsInternal.MouseWheelZoomsIn);

            // Three gray brush resources become the tooltip background, text and border colors
            // with alpha 100; a missing or non-solid brush leaves that color unset.
            SolidColorBrush? fill = System.Windows.Application.Current.FindResource("Esri_Gray100") as SolidColorBrush;
            if (fill != null)
                jsHelper.SetMiscColor(CIMColor.CreateRGBColor(fill.Color.R, fill.Color.G, fill.Color.B, 100), MiscColorType.enumMiscColorType_TooltipBG);

            fill = System.Windows.Application.Current.FindResource("Esri_Gray155") as SolidColorBrush;
            if (fill != null)
                jsHelper.SetMiscColor(CIMColor.CreateRGBColor(fill.Color.R, fill.Color.G, fill.Color.B, 100), MiscColorType.enumMiscColorType_TooltipText);

            fill = System.Windows.Application.Current.FindResource("Esri_Gray140") as SolidColorBrush;
            if (fill != null)
                jsHelper.SetMiscColor(CIMColor.CreateRGBColor(fill.Color.R, fill.Color.G, fill.Color.B, 100), MiscColorType.enumMiscColorType_TooltipBorder);

            // Transform mode: one of the three transform plotters builds or reuses the series,
            // which are then drawn and stored back through UpdateTransformSeriesData.
            if (showingTransforms)
            {
                Tuple<object, ContinuousChartSeries>? cc_series = null;
                Tuple<object, DiscreteChartSeries>? dc_series = null;
                if (_transformType == 0)
                {
                    dc_series = PlotComparisonUniqueTransformHistogram(_transformConnect, _transformSeries, _transformDiscreteSeriesData);
                }
                else if (_transformType == 1)
                {
                    dc_series = PlotComparisonRangeTransformHistogram(_transformConnect, _transformSeries, _transformDiscreteSeriesData);
                }
                else if (_transformType == 2)
                {
                    cc_series = PlotComparisonContinuousTransformHistogram(_transformConnect, _transformSeries, _transformContinuousSeriesData);
                }

                // The continuous plotter returns its input pair on failure, so a null Item2 means
                // nothing was computed and no chart is drawn.
                if (cc_series != null && cc_series.Item2 != null)
                {
                    // The data summary wraps the single summary object in a series array, the same
                    // shape used for the continuous statistics histogram below.
                    var XY = new { series = new object[] { cc_series.Item1 } };
                    string ChartPropertiesJson = JsonConvert.SerializeObject(cimChart);
                    string DataSummaryJson = JsonConvert.SerializeObject(XY);
                    string DataJson = JsonConvert.SerializeObject(cc_series.Item2.getSeriesData());
                    jsHelper.CreateChart(DataJson, ChartPropertiesJson, DataSummaryJson, null);

                    // Only the continuous series data is stored; the discrete slot is cleared and
                    // the series data slot is left null.
                    UpdateTransformSeriesData(cc_series.Item1, null, null, cc_series.Item2);
                }
                else if (dc_series != null)
                {
                    string DataJson = JsonConvert.SerializeObject(dc_series.Item2.getSeriesData());
                    string ChartPropertiesJson = JsonConvert.SerializeObject(cimChart);
                    // Discrete charts pass a summary whose series array holds one null entry
                    // instead of a computed summary.
                    jsHelper.CreateChart(DataJson, ChartPropertiesJson, "{\"series\":[null]}", null);

                    UpdateTransformSeriesData(dc_series.Item1, null, dc_series.Item2, null);
                }
            }
            else if ((gcp.SelectedStatistic.StatisticKey == "KEY_CLUST_OF_DIFFS") || 
                     (gcp.SelectedStatistic.StatisticKey == "KEY_SPATIAL_ASSOC_BET_SUIT"))
            {
                Tuple<object, DiscreteChartSeries>? dc_series = null;
                // For these two keys the categories come from the first category table of the
                // selected run row, keyed by CategoryID.
                var plottingCategories = await GetPlottingCategories(gcp.SelectedStatistic.StatisticKey);
                // The hotspot statistic counts the string field HOTSPOTS, while spatial
                // association counts ASSOC_CAT.
                string fieldName = "HOTSPOTS";
                if (gcp.SelectedStatistic.StatisticKey == "KEY_SPATIAL_ASSOC_BET_SUIT")
                    fieldName = "ASSOC_CAT";

                // Cached series for this statistic index are passed in, so a second plot of the
                // same statistic reuses them instead of rebuilding the histogram.
                dc_series = PlotComparisonUniqueStatisticsHistogram(runRow.StatsData.StatisticConnect[index],
                            fieldName, true, runRow.StatsData.Series[index],
                            runRow.StatsData.DiscreteSeriesData[index], plottingCategories);

                if (dc_series != null)
                {
                    string DataJson = JsonConvert.SerializeObject(dc_series.Item2.getSeriesData());
                    string ChartPropertiesJson = JsonConvert.SerializeObject(cimChart);
                    jsHelper.CreateChart(DataJson, ChartPropertiesJson, "{\"series\":[null]}", null);
                    // Storing both parts makes the next call use the cached early return in
                    // PlotComparisonUniqueStatisticsHistogram.
                    runRow.StatsData.Series[index] = dc_series.Item1;
                    runRow.StatsData.DiscreteSeriesData[index] = dc_series.Item2;
                }
            }
            else if ((gcp.SelectedStatistic.StatisticKey == "KEY_SIMILAR_VS_DIFFS") || 
                     (gcp.SelectedStatistic.StatisticKey == "KEY_SIMILAR_DIFF_WITH_HIGHSUIT") || 
                     (gcp.SelectedStatistic.StatisticKey == "KEY_REGION_OVERLAP"))
            {
                // Region overlap tables group by Region and the others by Category; the name must
                // match a field of the statistic layer.
                string categoryField = "Category";
                if (gcp.SelectedStatistic.StatisticKey == "KEY_REGION_OVERLAP")
                    categoryField = "Region";

                // Colors are looked up by category name, so the x values returned by the service
                // must equal these keys to get a color.
                var categories = GetUniqueCategories(runRow, index);
                await PlotComparisonStatisticsBarChart(jsHelper, cimChart, runRow.StatisticName,
                                                       runRow.StatisticKey, categoryField, categories);
            }
            else if (gcp.SelectedStatistic.StatisticKey == "KEY_CHANGE_IN_SUITABILITY")
            {
                // Change in suitability draws a bar per used zone class; without zone classes
                // nothing is drawn.
                ZoneItem? zItem = runRow.StatsData.ZoneCategories[index];
                if (zItem != null && zItem.ZoneClasses != null)
                {
                    // These settings replace the axis and legend titles that UpdateChartLabels set
                    // for this key: the legend and x axis get no title and axis 1 shows counts.
                    if (cimChart.Legend != null)
                        cimChart.Legend.Title = String.Empty;

                    if (cimChart.Axes != null && cimChart.Axes.Length == 2)
                    {
                        cimChart.Axes[0].Title = String.Empty;
                        cimChart.Axes[1].Title = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources.Count;
                    }

                    // Unused zone classes are left out, so their bars get no color from the map.
                    Dictionary<string, CIMColor> categories = new Dictionary<string, CIMColor>();
                    foreach (var zClass in zItem.ZoneClasses)
                    {
                        if (zClass.Value.CategoryUsed)
                            categories.Add(zClass.Key, zClass.Value.CategoryColor);
                    }
                    await PlotComparisonStatisticsBarChart(jsHelper, cimChart, runRow.StatisticName, runRow.StatisticKey, "Classes", categories);
                }
            }
            else if (compType == eCompareLayerType.LocateRegion)
            {
                var plottingCategories = await GetPlottingCategories(gcp.SelectedStatistic.StatisticKey);
                var paramInfo = pane.StatisticParamsInModelsVM.ExploreParamsOVM.GetSelectedParameterInfo();

                // GetPlottingCategories never returns null, but it can return an empty map, and
                // then PlotComparisonUniqueStatisticsHistogram returns null and nothing is drawn.
                if (paramInfo != null && plottingCategories != null)
                {
                    Tuple<object, DiscreteChartSeries>? dc_series = PlotComparisonUniqueStatisticsHistogram(
                                    paramInfo.Connect, "VALUE", false, paramInfo.Series,
                                    paramInfo.DiscreteSeries, plottingCategories);

                    if (dc_series != null)
                    {
                        string DataJson = JsonConvert.SerializeObject(dc_series.Item2.getSeriesData());
                        string ChartPropertiesJson = JsonConvert.SerializeObject(cimChart);
                        jsHelper.CreateChart(DataJson, ChartPropertiesJson , "{\"series\":[null]}", null);
                        // The new series are stored on the selected parameter so reselecting it
                        // reuses them.
                        pane.StatisticParamsInModelsVM.ExploreParamsOVM.SetSelectedParameterInfo(dc_series.Item1, null, dc_series.Item2);
                    }
                }
            }
            else
            {
                object? plotSeries = null;
                object? plotSeriesData = null;

                double min = double.NaN;
                double max = double.NaN;
                double mean = double.NaN;
                double stdv = double.NaN;
                string connect = string.Empty;

                ParametersInModelsItem? paramInfo = null;

                // Suitability-map layers in the parameters-in-models statistic take their series
                // and statistics from the selected parameter; all other cases take them from the
                // run row at index.
                if ((compType == eCompareLayerType.SuitabilityMap) && (runRow.StatisticKey == "KEY_PARAMETERS_IN_MODELS"))
                {
                    // paramInfo is dereferenced without a null check, so this branch expects a
                    // parameter to be selected whenever the layer type is SuitabilityMap.
                    paramInfo = pane.StatisticParamsInModelsVM.ExploreParamsOVM.GetSelectedParameterInfo();
                    plotSeries = paramInfo.Series;
                    plotSeriesData = paramInfo.SeriesData;
                    connect = paramInfo.Connect;
                    min = paramInfo.Min;
                    max = paramInfo.Max;
                    mean = paramInfo.Mean;
                    stdv = paramInfo.Stdv;
                }
                else
                {
                    plotSeries = runRow.StatsData.Series[index];
                    plotSeriesData = runRow.StatsData.SeriesData[index];
                    connect = runRow.StatsData.StatisticConnect[index];
                    min = runRow.StatsData.Min[index];
                    max = runRow.StatsData.Max[index];
                    mean = runRow.StatsData.Mean[index];
                    stdv = runRow.StatsData.Stdv[index];
                }

                // For KEY_PARAMETERS_IN_MODELS the cached series are ignored and the histogram is
                // always rebuilt.
                Tuple<object, object, string>? plotInfo =  await PlotComparisonContinuousStatisticsHistogram(runRow.StatisticKey, connect, plotSeries, plotSeriesData, min, max, mean, stdv, compType);
                if (plotInfo != null)
                {
                    var DataSummaryObj = new { series = new object[] { plotInfo.Item1 } };
                    string DataSummaryJson = JsonConvert.SerializeObject(DataSummaryObj);
                    string DataJson = JsonConvert.SerializeObject(plotInfo.Item2);

                    //the axis labeling for these charts is handled on the JS side
                    jsHelper.CreateChart(DataJson, cimChart.ToJson(), DataSummaryJson, null);

                    if (paramInfo != null)
                    {
                        // The parameter read before the await keeps the series, even if another one is chosen meanwhile.
                        paramInfo.Series = plotInfo.Item1;
                        paramInfo.SeriesData = plotInfo.Item2;
                    }
                    else
                    {
                        // Both parts are stored at index so a later plot of this statistic returns
                        // them without building a new histogram.
                        runRow.StatsData.Series[index] = plotInfo.Item1;
                        runRow.StatsData.SeriesData[index] = plotInfo.Item2;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a histogram with one bar per category. It asks SAModelsUtil for counts grouped by
        /// the categories, then labels and colors each bar from the category map, and returns the
        /// chart summary with the series data. It returns the cached pair when both are supplied,
        /// and null when connect is empty, categories is null or empty, or no histogram values come
        /// back.
        /// </summary>
        private Tuple<object, DiscreteChartSeries> PlotComparisonUniqueStatisticsHistogram(string connect, string fieldName, bool isStringField,
                                                                                           object series, DiscreteChartSeries discreteSeriesData,
                                                                                           Dictionary<int, Tuple<string, CIMColor>> categories)
        {
            if (string.IsNullOrEmpty(connect) || categories == null)
                return null;

            // The cached pair is returned only when both parts exist; a single cached part is
            // ignored and both are rebuilt.
            if (series != null && discreteSeriesData != null)
                return new Tuple<object, DiscreteChartSeries>(series, discreteSeriesData);

            int categoryCount = categories.Count();
            if (categoryCount == 0)
                return null;

            //get the histogram count values and break values
            double[] classValues = null;
            // For numeric fields the category keys are passed as class values; for example, keys
            // 1, 2 and 3 give 1.0, 2.0 and 3.0. For string fields null is passed.
            if (!isStringField)
            {
                var valuesList = new List<double>();
                foreach (var category in categories)
                {
                    valuesList.Add(Convert.ToDouble(category.Key));
                }

                classValues = valuesList.ToArray();
            }

            object PlotSeries = null;
            DiscreteChartSeries PlotSeriesData = null;

            SAModelsUtil sauti = new SAModelsUtil();
            // The category count is the number of classes asked for; the counts and breaks come
            // back in the property set under the keys read below.
            INativePropertySet histP = sauti.GetHistogramProperties(connect, categoryCount, true,
                                                                    fieldName, classValues, true);
            if (histP == null)
                return null;

            double[] histCounts = histP.GetValue("HistogramCounts") as double[];
            double[] histBreaks = histP.GetValue("HistogramBreaks") as double[];
            if (histCounts == null || histBreaks == null)
                return null;

            var histSize = histCounts.Count();

            // Sorting the breaks also reorders the counts in step, so each count stays with its
            // break value.
            Array.Sort(histBreaks, histCounts);

            //restore colors and by category SOH if available
            DiscreteSeries[] dataseries = Array.Empty<DiscreteSeries>();
            int step = 0;
            // Bars take the categories in the map's enumeration order and the counts in sorted
            // break order. Labels match counts only when the categories were added in ascending
            // key order, and the map must not have more entries than there are counts.
            foreach (var category in categories)
            {
                //set the colors if provided
                DiscreteSeries val = new DiscreteSeries
                {
                    x = category.Value.Item1.ToString(),
                    y = histCounts[step++],
                };

                // A category without a color gets a bar with no color values.
                if (category.Value.Item2 != null)//color
                    val.SetValues(category.Value.Item2.Values);

                dataseries = dataseries.Append(val).ToArray();
            }

            // Summary read by the chart script. For breaks 1 to 5 over 5 bars, hInterval is (5 -
            // 1) / 5 = 0.8; bins and hBins both equal the bar count.
            PlotSeries = new
            {
                min = histBreaks.Min(),
                max = histBreaks.Max(),
                bins = dataseries.Length,
                hMax = histCounts.Max(),
                hBins = dataseries.Length,
                hInterval = (histBreaks.Max() - histBreaks.Min()) / dataseries.Length,
            };

            PlotSeriesData = new DiscreteChartSeries
            {
                SeriesType = new[] { "histogram" },
                Series = new DiscreteSeries[][] { dataseries }
            };

            return new Tuple<object, DiscreteChartSeries>(PlotSeries, PlotSeriesData);
        }

        /// <summary>
        /// Builds a 20-bin histogram of a continuous raster, colored by the suitability ramp or by
        /// the comparison statistic ramp. It returns the summary, the series data and an axis
        /// format string that stays empty. It returns null when connect is empty, when no histogram
        /// values come back or when any step throws.
        /// </summary>
        private async Task<Tuple<object, object, string>> PlotComparisonContinuousStatisticsHistogram(string statKey, string connect, object series, object seriesData, double min, double max, double mean, double stdv, eCompareLayerType compareType)
        {
            if (string.IsNullOrEmpty(connect))
                return null;

            string axisFormat = string.Empty;

            //do not re-plot if the parameter is Key Parameters in Models as the layer chosen may have changed
            if (series != null && seriesData != null && (statKey != "KEY_PARAMETERS_IN_MODELS"))
                return new Tuple<object, object, string>(series, seriesData, axisFormat);

            SAModelsUtil sauti = new SAModelsUtil();
            object PlotSeries = null;
            object PlotSeriesData = null;

            try
            {
                //dummy histogram to get stats
                int binSize = 20;
                // A 20-bin request, which also gives the statistics read below; if the property
                // set is null, the null checks that follow end the method.
                INativePropertySet histP = sauti.GetHistogramProperties(connect, binSize, false, "", null, true);

                double[] histCounts = histP?.GetValue("HistogramCounts") as double[];
                double[] histBreaks = histP?.GetValue("HistogramBreaks") as double[];

                if (histCounts == null || histBreaks == null)
                    return null;

                //restore mean and stdv
                mean = (double)histP.GetValue("StatsMean");
                stdv = (double)histP.GetValue("StatsStdv");
                // The histogram statistics replace the min, max, mean and stdv passed in, so the
                // summary always shows the values of the current raster.
                min = (double)histP.GetValue("StatsMin");
                max = (double)histP.GetValue("StatsMax");

                int histSize = histCounts.Count();

                if (histSize <= 0)
                    return null;

                //get the histogram count values and break values
                ContinuousSeries[] dataseries = Array.Empty<ContinuousSeries>();

                CIMColor[]? rColors = null;
                // Colors are first looked up in the shared SAMColors cache by bin count: the
                // suitability map palette for SuitabilityMap layers and the evaluate statistic
                // palette for the rest.
                if (compareType == eCompareLayerType.SuitabilityMap)
                    SAMColors.Instance.colors.TryGetValue(histSize, out rColors);
                else
                    SAMColors.Instance.evaluate_stat_colors.TryGetValue(histSize, out rColors);

                if (rColors == null)
                {
                    // If the cache has no entry for this count, colors are generated from the
                    // matching ramp on the queued task; the result is not added to the cache.
                    rColors = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                    {
                        List<CIMColor> newRampColors = null;
                        if (compareType == eCompareLayerType.SuitabilityMap)
                            newRampColors = ArcGIS.Desktop.Mapping.ColorFactory.Instance.GenerateColorsFromColorRamp(SAMColors.Instance.ColorRamp, histSize);
                        else
                            newRampColors = ArcGIS.Desktop.Mapping.ColorFactory.Instance.GenerateColorsFromColorRamp(SAMColors.Instance.Comparison_Stat_ColorRamp, histSize);
                        if (newRampColors == null) return null;
                        return newRampColors.ToArray();
                    });
                }

                // Bars are built only when there is exactly one color per bin. Otherwise the
                // series stays empty, hBins becomes 0 and hInterval is a division by zero in
                // doubles rather than an exception.
                if (rColors != null && rColors.Count() == histSize)
                {
                    for (int i = 0; i < histSize; i++)
                    {
                        ContinuousSeries val = new ContinuousSeries();

                        val.x = histBreaks[i];
                        val.y = histCounts[i];

                        val.SetValues(rColors[i].Values);

                        dataseries = dataseries.Append(val).ToArray();
                    }
                }

                // bins reports the 20 bins requested, while hBins reports the bars actually built;
                // the two differ when the bars were skipped or the service returned another bin
                // count.
                PlotSeries = new
                {
                    min = min,
                    max = max,
                    bins = binSize,
                    hBins = dataseries.Length,
                    hMax = histCounts.Max(),
                    hInterval = (max - min) / dataseries.Length,
                    mean = mean,
                    stdv = stdv,
                };

                PlotSeriesData = new
                {
                    SeriesType = new[] { "histogram" },
                    Series = new ContinuousSeries[][] { dataseries }
                };
            }
            catch { return null; }

            return new Tuple<object, object, string>(PlotSeries, PlotSeriesData, axisFormat);
        }

        /// <summary>
        /// Builds the unique-value transform histogram: one bar per class, labeled with its
        /// category and colored by the suitability assigned to it. Uses _transformUniqueParams and
        /// the scale fields from SetCurrentTransformInfo, and returns null when params, classes or
        /// histogram values are missing.
        /// </summary>
        private Tuple<object, DiscreteChartSeries> PlotComparisonUniqueTransformHistogram(string connect, object series,
                                                                                          DiscreteChartSeries discreteSeriesData)
        {
            if (string.IsNullOrEmpty(connect) || _transformUniqueParams == null)
                return null;

            if (series != null && discreteSeriesData != null)
                return new Tuple<object, DiscreteChartSeries>(series, discreteSeriesData);

            //get the classes
            int categoryCount = 0;
            // The class count, not the category count, sets the number of bins requested.
            if ((_transformUniqueParams.Classes != null) &&
                (_transformUniqueParams.Classes.Count() > 0))
            {
                categoryCount = _transformUniqueParams.Classes.Count();
            }

            if (categoryCount == 0)
                return null;

            //get the histogram count values and break values
            double[] classValues = null;
            // Numeric fields pass their categories converted to doubles as class values; string
            // fields pass null and group by field value.
            if (!_transformUniqueParams.UsingStringField)
            {
                var valuesList = new List<double>();
                foreach (var category in _transformUniqueParams.Categories)
                {
                    valuesList.Add(Convert.ToDouble(category));
                }

                classValues = valuesList.ToArray();
            }

            object PlotSeries = null;
            DiscreteChartSeries PlotSeriesData = null;

            SAModelsUtil sauti = new SAModelsUtil();
            // The transform's own field name is used, unlike the range transform, which always
            // reads VALUE.
            INativePropertySet histP = sauti.GetHistogramProperties(connect, categoryCount,
                                                                    true, _transformUniqueParams.FieldName,
                                                                    classValues, true);

            if (histP == null)
                return null;

            double[] histCounts = histP.GetValue("HistogramCounts") as double[];
            double[] histBreaks = histP.GetValue("HistogramBreaks") as double[];
            if (histCounts == null || histBreaks == null)
                return null;

            var histSize = histCounts.Count();

            Array.Sort(histBreaks, histCounts);

            //build up colors from suitability levels
            int scheme = (int)_transformToScale - (int)_transformFromScale + 1;
            // The scheme size is the number of suitability levels; for a scale from 1 to 10 it is
            // 10 - 1 + 1 = 10, and the ten-color entry of SAMColors is used. If no palette has
            // that size, the bars get no color.
            CIMColor[]? rColors = null;
            SAMColors.Instance.colors.TryGetValue(scheme, out rColors);

            //restore colors and by category SOH if available
            DiscreteSeries[] dataseries = Array.Empty<DiscreteSeries>();
            // Categories and Suitabilities are read at the same positions as the sorted counts, so
            // both lists need at least as many entries as there are counts.
            for (int i = 0; i < histSize; i++)
            {
                //set the colors if provided
                DiscreteSeries val = new DiscreteSeries
                {
                    x = _transformUniqueParams.Categories[i],
                    y = histCounts[i],
                };

                if (rColors != null)
                {
                    // Suitabilities are shifted to a 0-based palette index when the scale starts
                    // above 0. On a scale from 1 to 5, suitability 5 gives index 4.
                    int sIndex = _transformUniqueParams.Suitabilities[i];
                    if (_transformFromScale > 0)
                        sIndex--;

                    // An index outside the palette falls back to the first color; on a scale from
                    // 1 to 5, suitability 6 gives 5, which becomes 0.
                    if (sIndex < 0 || sIndex >= scheme)
                        sIndex = 0;

                    val.SetValues(rColors[sIndex].Values);
                }

                dataseries = dataseries.Append(val).ToArray();
            }

            PlotSeries = new
            {
                min = histBreaks.Min(),
                max = histBreaks.Max(),
                bins = dataseries.Length,
                hMax = histCounts.Max(),
                hBins = dataseries.Length,
                hInterval = (histBreaks.Max() - histBreaks.Min()) / dataseries.Length,
            };

            PlotSeriesData = new DiscreteChartSeries
            {
                SeriesType = new[] { "histogram" },
                Series = new DiscreteSeries[][] { dataseries }
            };

            return new Tuple<object, DiscreteChartSeries>(PlotSeries, PlotSeriesData);
        }

        /// <summary>
        /// Builds the range transform histogram: one bar per range, labeled "from - to" and colored
        /// by the suitability of its range. Uses _transformRangeParams and the scale fields, and
        /// returns null when params, classes or histogram values are missing.
        /// </summary>
        private Tuple<object, DiscreteChartSeries> PlotComparisonRangeTransformHistogram(string connect, object series,
                                                                                         DiscreteChartSeries discreteSeriesData)
        {
            if (string.IsNullOrEmpty(connect) || _transformRangeParams == null)
                return null;

            if (series != null && discreteSeriesData != null)
                return new Tuple<object, DiscreteChartSeries>(series, discreteSeriesData);

            //get the classes
            int categoryCount = 0;
            if ((_transformRangeParams.Classes != null) &&
                (_transformRangeParams.Classes.Count() > 0))
            {
                categoryCount = _transformRangeParams.Classes.Count();
            }

            if (categoryCount == 0)
                return null;

            //get the histogram count values and break values
            double[] classValues = null;
            // The upper bound of each range is passed as a class value; string-field ranges pass
            // null.
            if (!_transformRangeParams.UsingStringField)
            {
                var valuesList = new List<double>();
                foreach (var category in _transformRangeParams.ToValues)
                {
                    valuesList.Add(Convert.ToDouble(category));
                }

                classValues = valuesList.ToArray();
            }

            object PlotSeries = null;
            DiscreteChartSeries PlotSeriesData = null;

            SAModelsUtil sauti = new SAModelsUtil();
            // Ranges always count the VALUE field.
            INativePropertySet histP = sauti.GetHistogramProperties(connect, categoryCount, 
                                                                    false, "VALUE", 
                                                                    classValues, true);
            if (histP == null)
                return null;

            double[] histCounts = histP.GetValue("HistogramCounts") as double[];
            double[] histBreaks = histP.GetValue("HistogramBreaks") as double[];
            if (histCounts == null || histBreaks == null)
                return null;

            var histSize = histCounts.Count();

            Array.Sort(histBreaks, histCounts);

            //build up colors from suitability levels
            int scheme = (int)_transformToScale - (int)_transformFromScale + 1;
            CIMColor[] rColors;
            SAMColors.Instance.colors.TryGetValue(scheme, out rColors);

            //restore colors and by category SOH if available
            DiscreteSeries[] dataseries = Array.Empty<DiscreteSeries>();
            // Each bar's label joins the range bounds, such as "0 - 10". Its color follows the
            // same suitability-to-palette rule as the unique transform: shifted down by one when
            // the scale starts above 0, with out-of-range values set to the first color.
            for (int i = 0; i < histSize; i++)
            {
                //set the colors if provided
                DiscreteSeries val = new DiscreteSeries
                {
                    x = _transformRangeParams.FromValues[i].ToString() + " - " + _transformRangeParams.ToValues[i].ToString(),
                    y = histCounts[i],
                };

                if (rColors != null)
                {
                    int sIndex = _transformRangeParams.Suitabilities[i];
                    if (_transformFromScale > 0)
                        sIndex--;

                    if (sIndex < 0 || sIndex >= scheme)
                        sIndex = 0;

                    val.SetValues(rColors[sIndex].Values);
                }

                dataseries = dataseries.Append(val).ToArray();
            }

            PlotSeries = new
            {
                min = histBreaks.Min(),
                max = histBreaks.Max(),
                bins = dataseries.Length,
                hMax = histCounts.Max(),
                hBins = dataseries.Length,
                hInterval = (histBreaks.Max() - histBreaks.Min()) / dataseries.Length,
            };

            PlotSeriesData = new DiscreteChartSeries
            {
                SeriesType = new[] { "histogram" },
                Series = new DiscreteSeries[][] { dataseries }
            };

            return new Tuple<object, DiscreteChartSeries>(PlotSeries, PlotSeriesData);
        }

        /// <summary>
        /// Builds the continuous transform chart: a 20-bin histogram of the input, scaled onto the
        /// suitability range, with a second series holding the transform curve at 100 points. Bars
        /// are colored by the curve value at their positions. On most failures it returns the
        /// series and seriesData it was given, which may be null; when the whole curve is zero it
        /// returns null.
        /// </summary>
        private Tuple<object, ContinuousChartSeries> PlotComparisonContinuousTransformHistogram(string connect,
                                                                                                object series,
                                                                                                ContinuousChartSeries seriesData)
        {
            // Missing transform params return the inputs unchanged rather than null, so the
            // caller's Item2 check decides whether anything is drawn.
            if (string.IsNullOrEmpty(connect) || _transformContinuousParams == null)
                return new Tuple<object, ContinuousChartSeries>(series, seriesData);

            if (series != null && seriesData != null)
                return new Tuple<object, ContinuousChartSeries>(series, seriesData);

            SAModelsUtil sauti = new SAModelsUtil();

            //get the original function histogram for all cells
            int binSize = 20;
            // A 20-bin histogram of the whole input gives both the bar data and the statistics
            // passed to the curve calculation.
            INativePropertySet histP = sauti.GetHistogramProperties(connect, binSize, false, "", null, true);

            if (histP == null)
                return new Tuple<object, ContinuousChartSeries>(series, seriesData);

            double[] histCounts = histP.GetValue("HistogramCounts") as double[];
            double[] histBreaks = histP.GetValue("HistogramBreaks") as double[];

            if (histCounts == null || histBreaks == null)
                return new Tuple<object, ContinuousChartSeries>(series, seriesData);

            // The bar colors always come from the ten-color palette, whatever the suitability
            // scale is; histSize is the upper limit for the color index.
            int histSize = 10;

            CIMColor[] rColors;
            SAMColors.Instance.colors.TryGetValue(10, out rColors);

            if (rColors == null)
                return new Tuple<object, ContinuousChartSeries>(series, seriesData);

            int total = histCounts.Count();
            double statsMin = (double)histP.GetValue("StatsMin");
            double statsMax = (double)histP.GetValue("StatsMax");
            double statsMean = (double)histP.GetValue("StatsMean");
            double statsStdv = (double)histP.GetValue("StatsStdv");

            //build the transform curve from the transform params and user settings
            int index = 0;
            int numEvalPoints = 100;
            int funcType = _transformContinuousParams.Function;
            // TransformValues is read in order: xmin and xmax, then lambda for function codes 11
            // and 12 only, then the original min, max, mean and standard deviation. For code 11
            // that uses positions 0 to 6; for other codes, 0 to 5.
            double xmin = _transformContinuousParams.TransformValues[index++];
            double xmax = _transformContinuousParams.TransformValues[index++];
            double lambda = double.NaN;
            if (funcType == 11 || funcType == 12)
                lambda = _transformContinuousParams.TransformValues[index++];
            double origMin = _transformContinuousParams.TransformValues[index++];
            double origMax = _transformContinuousParams.TransformValues[index++];
            double origMean = _transformContinuousParams.TransformValues[index++];
            double origStdv = _transformContinuousParams.TransformValues[index];
            bool[] appliedFlags = new bool[] { true, true, true, true };

            TransformUtil tutil = new TransformUtil();
            // The curve is evaluated at 100 points from the current statistics, the scale ends,
            // the transform settings and the original statistics. Item3 holds the curve positions
            // used to color the bars.
            var curvePoints = tutil.GetTransformCurve(funcType, numEvalPoints, statsMin, statsMax,
                                                      statsMean, statsStdv, _transformFromScale,
                                                      _transformToScale, xmin, xmax, lambda,
                                                      origMin, origMax, origMean, origStdv, appliedFlags);

            double[] xValues = curvePoints?.Item1;
            double[] yValues = curvePoints?.Item2;
            int[] indexes = curvePoints?.Item3;

            // A missing curve part returns the inputs, so nothing new is drawn or stored.
            if (xValues == null || yValues == null || indexes == null)
                return new Tuple<object, ContinuousChartSeries>(series, seriesData);

            // The x range covers both the current and the original data ranges, so neither the
            // bars nor the curve are cut off.
            double xMin = Math.Min(statsMin, origMin);
            double xMax = Math.Max(statsMax, origMax);

            double sugMin = _transformFromScale;
            double sugMax = _transformToScale;
            if (_transformContinuousParams.InvertFunction)
            {
                var swap = sauti.SwapValues(sugMin, sugMax);
                sugMin = swap.Item1;
                sugMax = swap.Item2;
            }

            // The bar heights use the scale ends in ascending order, whether or not the function
            // is inverted.
            double yMin = Math.Min(sugMin, sugMax);
            double yMax = Math.Max(sugMin, sugMax);

            //histograms
            double cMin = histCounts.Min();
            double cMax = histCounts.Max();

            ContinuousSeries[] dataseries = Array.Empty<ContinuousSeries>();

            for (int i = 0; i < total; i++)
            {
                // Counts are scaled onto the suitability range. With counts from 2 to 10 on a
                // scale from 1 to 10, a count of 6 gives (6 - 2) / 8 * 9 + 1 = 5.5. When all
                // counts are equal, every bar sits at the upper scale end and the division by zero
                // is avoided.
                double val = _transformToScale;
                if (cMax != cMin)
                    val = (histCounts[i] - cMin) / (cMax - cMin) * (yMax - yMin) + yMin;

                ContinuousSeries hist = new ContinuousSeries
                {
                    x = histBreaks[i],
                    y = val,
                };

                dataseries = dataseries.Append(hist).ToArray();
            }

            var PlotSeries = new
            {
                min = xMin,
                max = xMax,
                bins = dataseries.Length,
                hMax = histCounts.Max(),
                hBins = dataseries.Length,
                hInterval = (xMax - xMin) / dataseries.Length,
            };

            ContinuousChartSeries PlotSeriesData = new ContinuousChartSeries
            {
                SeriesType = new[] { "histogram" },
                Series = new ContinuousSeries[][] { dataseries }
            };

            double dMin = curvePoints.Item2.Min();
            double dMax = curvePoints.Item2.Max();
            // A curve that is zero everywhere returns null rather than the inputs.
            if (dMin == 0 && dMax == 0)
                return null;

            // For an inverted function the curve is rescaled so dMin maps to yyMin and dMax maps
            // to yyMax, after the scale ends go through SwapValues; curves that are not inverted
            // keep their computed values.
            double yyMin = _transformFromScale;
            double yyMax = _transformToScale;
            if (_transformContinuousParams.InvertFunction)
            {
                var swap = sauti.SwapValues(yyMin, yyMax);
                yyMin = swap.Item1;
                yyMax = swap.Item2;
            }

            //create the series with index values from TransformValues
            int ii = 0;
            ContinuousSeries[] curve = Array.Empty<ContinuousSeries>();
            // Reads yValues, xValues and indexes by position, so the curve result must hold at
            // least 100 points.
            for (int i = 0; i < numEvalPoints; i++)
            {
                double v = yValues[i];
                if (_transformContinuousParams.InvertFunction)
                    v = (yValues[i] - dMin) / (dMax - dMin) * (yyMax - yyMin) + yyMin;

                ContinuousSeries add = new ContinuousSeries
                {
                    x = xValues[i],
                    y = v
                };

                // Bar ii is colored when the curve reaches the ii-th position listed in indexes;
                // at most 20 bars are colored, and indexes must be ascending for each one to be
                // reached.
                if (ii < binSize && i == indexes[ii])
                {
                    // The curve value is mapped from [dMin, dMax] onto 1..10 and shifted to a
                    // 0-based index into the 10-color ramp. For example, v = dMax gives 9 and
                    // v = dMin gives 0.
                    int scheme = Convert.ToInt32(tutil.LinearTransform(v, dMin, dMax, 1.0, 10.0)) - 1;
                    if (scheme < 0)
                        scheme = 0;
                    else if (scheme >= histSize)
                        scheme = histSize - 1;

                    CIMColor rColor = rColors[scheme];
                    if (rColor != null)
                        dataseries[ii].SetValues(rColor.Values);

                    ii++;
                }

                curve = curve.Append(add).ToArray();
            }            

            // The curve becomes the second series, drawn as a line without symbols over the
            // histogram series.
            PlotSeriesData.SeriesType = PlotSeriesData.SeriesType.Append("lineNoSymbols").ToArray();
            PlotSeriesData.Series = PlotSeriesData.Series.Append(curve).ToArray();

            Tuple<object, ContinuousChartSeries> plotInfo = new Tuple<object, ContinuousChartSeries>(PlotSeries, PlotSeriesData);
            return plotInfo;
        }

        /// <summary>
        /// Builds a bar chart of summed COUNT values per category from the statistic layer shown in
        /// the comparison map. The first bar series of the template is set up, the chart is
        /// serialized to XML and the geoprocessing service returns the chart data. Returns false
        /// when there are no categories, no matching layer or no property set; otherwise returns
        /// true, whether or not data came back.
        /// </summary>
        private async Task<bool> PlotComparisonStatisticsBarChart(JSComparisonHelper jsHelper, CIMChart cimChart, string stat, 
                                                           string statKey, 
                                                           string categoryField, Dictionary<string, CIMColor> categories)
        {
            if (categories == null)
                return false;

            string fieldName = "COUNT";
            SAModelsUtil sauti = new SAModelsUtil();
            SACompareUtil cu = new SACompareUtil();
            string layerDataPath = string.Empty;
            var mapview = cu.GetComparisonMapView();
            if (mapview != null)
            {
                // The statistic layer is the first layer in the comparison map view whose name
                // equals the statistic name; its URI is the data path sent to the service.
                var layer = mapview.GetLayersAsFlattenedList().FirstOrDefault(x => x.Name == stat);
                if (layer != null)
                    layerDataPath = layer.URI;
            }

            if (string.IsNullOrEmpty(layerDataPath))
                return false;

            // The template's first series must be a bar series; with any other type, val is null
            // and setting its fields throws.
            CIMChartBarSeries val = (cimChart.Series[0] as CIMChartBarSeries);
            // Fields, aggregation, grouping and ordering all use the category field, so the
            // service sums COUNT once per category value, in category order.
            val.FieldAggregation = new string[2] { "", "SUM" };
            val.Fields = new string[2] { categoryField, fieldName };
            val.GroupFields = new string[1] { categoryField };
            val.OrderFields = new string[1] { categoryField };
            val.OrderFieldsSortTypes = new int[1];
            val.SortedCategoryValues = new string[0];
            val.UniqueName = categoryField + "_Chart";

            // The service receives the chart as CIM XML, while the JS helper later receives it as
            // JSON.
            string chartXML = XmlUtil.SerializeCartoXObject(cimChart); 

            //set up params
            INativePropertySet pProperties = GeoprocessingModule.SAService.CreateNativePropertySet();
            if ((pProperties == null))
                return false;

            // The request names the current project, the layer data path and the chart XML.
            pProperties.SetValue("RepositoryID", Project.Current.GetID());
            pProperties.SetValue("LayerDataPath", layerDataPath);
            pProperties.SetValue("ChartXML", chartXML);

            // GetChartData runs on the queued task, and the method resumes with the returned
            // property set.
            var respNP = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                return GeoprocessingModule.SAService.GetChartData(pProperties);
            });

            if (respNP != null)
            {
                //update the symbology JSON for the categories from properties
                string chartMetaData = (string)respNP.GetValue("ChartSeriesMetaData");
                string data = (string)respNP.GetValue("ChartSeriesData");
                string newData = data;

                JArray? dataJArray = null;
                // The series data is parsed as a JSON object whose "series" array holds one array
                // of points per series.
                var response =  JObject.Parse(data);
                if (response != null)
                {
                    //use the series data to update the color
                    dataJArray = (JArray)JObject.Parse(data)["series"];
                }

                if (dataJArray != null)
                {
                    //ensure the dataset order is retained---ideally, this is why we want 'SortedCategoryValues'
                    var newDataJArray = sauti.ReorderSeriesItems(dataJArray);
                    if (newDataJArray != null)
                    {
                        if (Enumerable.Count(newDataJArray) == Enumerable.Count(dataJArray))
                            dataJArray = newDataJArray;
                    }

                    //this is most likely 1 'series' in dataJArray with all categories
                    foreach (var datajj in dataJArray)
                    {
                        int yChangeCount = 0;
                        string dataY0 = string.Empty;
                        foreach (var dataj in datajj)
                        {
                            string dataY = dataj["y"].ToString();
                            // yChangeCount counts changes in y between neighbouring items. It does not
                            // affect the output.
                            if (!string.IsNullOrEmpty(dataY0) && (dataY != dataY0))
                                yChangeCount++;

                            string colorString = string.Empty;
                            string chartX = dataj["x"].ToString();
                            // A point is colored only when its x value equals a category key
                            // exactly; its color string goes into the "cf" property, and other
                            // points keep the color from the service.
                            if (categories.TryGetValue(chartX, out var catColorVal))
                            {
                                if (catColorVal != null)
                                {
                                    colorString = sauti.GetColorAsString(catColorVal.Values);
                                    dataj["cf"] = colorString;
                                }
                            }

                            dataY0 = dataY;
                        }
                    }

                    // The edited series replaces the original array, and the whole response object
                    // is sent on as chart data.
                    response["series"] = dataJArray;
                    newData = response.ToString();
                }

                // The chart properties sent to the helper are the modified template serialized as
                // JSON, with the service's series metadata as the summary.
                string ChartPropertiesJson = JsonConvert.SerializeObject(cimChart);
                jsHelper.CreateChart(newData, ChartPropertiesJson, chartMetaData, null);
            }

            return true;
        }

        /// <summary>
        /// Overload that builds a stacked bar chart from a zone item. It makes one bar series per
        /// model class, each filtered to rows whose Model2 equals that class and grouped by Model1.
        /// The service fills the chart data for these series. Returns false when an argument, the
        /// zone classes or the statistic layer is missing, or when no property set can be created.
        /// </summary>
        private async Task<bool> PlotComparisonStatisticsBarChart(JSComparisonHelper jsHelper, CIMChart cimChart,
                                                           ZoneItem zItem,
                                                           string stat, string statKey)
        {
            if (jsHelper == null || cimChart == null || zItem == null)
                return false;

            if (zItem.ZoneClasses == null)
                return false;

            // The model classes set both the number of stacked series and the category order of
            // each series.
            string[] catStrings = zItem.ModelClasses.ToArray();
            Dictionary<string, CIMColor> categories = new Dictionary<string, CIMColor>();
            foreach (var zClass in zItem.ZoneClasses)
            {
                if (zClass.Value.CategoryUsed)
                    categories.Add(zClass.Key, zClass.Value.CategoryColor);
            }

            //get the number of categories
            int catCount = catStrings.Length;
            SAModelsUtil sauti = new SAModelsUtil();
            SACompareUtil cu = new SACompareUtil();
            string layerDataPath = string.Empty;
            var mapview = cu.GetComparisonMapView();
            if (mapview != null)
            {
                var layer = mapview.GetLayersAsFlattenedList().FirstOrDefault(x => x.Name == stat);
                if (layer != null)
                    layerDataPath = layer.URI;
            }

            if (string.IsNullOrEmpty(layerDataPath))
                return false;

            //create the series
            CIMChartBarSeries[] newSeries = Array.Empty<CIMChartBarSeries>();
            // Each class gets its own series named after it, with UniqueName "Series0", "Series1"
            // and so on, and every series shares SortedCategoryValues.
            for (int i = 0; i < catCount; i++)
            {
                // A class missing from the used zone classes gets a null fill color. In the WHERE
                // clause single quotes are doubled, so a class named A's becomes Model2 = 'A''s'.
                categories.TryGetValue(catStrings[i], out var color);
                //template bar series
                CIMChartBarSeries val = new CIMChartBarSeries
                {
                    Name = catStrings[i],
                    FieldAggregation = new string[2] { "", "SUM" },
                    Fields = new string[2] { "Model1", "Count" },
                    GroupFields = new string[1] { "Model1" },
                    OrderFields = new string[1] { "Model1" },
                    OrderFieldsSortTypes = new int[1] { 0 },
                    SortedCategoryValues = catStrings,
                    UniqueName = "Series" + Convert.ToString(i),
                    VerticalOrientation = true,
                    FillSymbolProperties = new CIMChartFillSymbolProperties
                    {
                        Color = color,
                        Visible = true
                    },
                    MultipleBarType = ChartMultiBarType.Stacked,
                    WhereClause = "Model2 = " + "'" + (catStrings[i] ?? string.Empty).Replace("'", "''") + "'"
                };

                newSeries = newSeries.Append(val).ToArray();
            }

            // The generated series replace all series of the template before it is serialized, so
            // the service computes data only for these.
            cimChart.Series = newSeries;
            string chartXML = XmlUtil.SerializeCartoXObject(cimChart);

            //set up params
            INativePropertySet pProperties = GeoprocessingModule.SAService.CreateNativePropertySet();
            if ((pProperties == null))
                return false;

            pProperties.SetValue("RepositoryID", Project.Current.GetID());
            pProperties.SetValue("LayerDataPath", layerDataPath);
            pProperties.SetValue("ChartXML", chartXML);

            // As in the other overload, the chart data is requested on the queued task; here the
            // response is passed to the helper without recoloring.
            var respNP = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                return GeoprocessingModule.SAService.GetChartData(pProperties);
            });

            if (respNP != null)
            {
                string chartMetaData = (string)respNP.GetValue("ChartSeriesMetaData");
                string data = (string)respNP.GetValue("ChartSeriesData");

                string ChartPropertiesJson = JsonConvert.SerializeObject(cimChart);
                jsHelper.CreateChart(data, ChartPropertiesJson, chartMetaData, null);
            }

            // Returns true once the request is made, even if the service returned no data and no
            // chart was drawn.
            return true;
        }
    }
}
