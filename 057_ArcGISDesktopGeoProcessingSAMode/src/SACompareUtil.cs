/*
 * Writes the current state of the grouped model-comparison pane into an existing JSON file, under
 * the SAComparisonModels section and keyed by the given model name. The file is read and parsed
 * first. When the name is new, a default entry is created and the name and type are added to the
 * Info lists. Then the General, ComparisonModels, result, threshold and statistics sections are
 * overwritten from the pane view model and its GroupedComparisonParameters. All edits go to one
 * in-memory tree, which is written back over the same file only after the reader has closed and no
 * exception was raised. The method returns false on any failed check or exception, and true after
 * a successful write, which also sets the module's ComparisonModelSaved flag.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Internal.Catalog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SACompareUtil
    {
        /// <summary>
        /// Saves one named comparison model into the file at path. The file must already exist and
        /// hold a SAComparisonModels object. When name has no entry yet, one is built from the
        /// default template and type is recorded beside it. type is not used for an entry that
        /// already exists. When fromSaveAs is true, the panel's saved-result flags are cleared
        /// before they are written, so the target file records nothing as saved. Returns false
        /// without touching the file when any check, parse or build step fails.
        /// </summary>
        internal async Task<bool> SaveSAComparisonModel(string path, string name, string type, bool fromSaveAs = false)
        {
            // A null or empty path is rejected before FileInfo is built, since the FileInfo
            // constructor throws on an empty string.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            System.IO.FileInfo FileInfo = new System.IO.FileInfo(path);
            // Only an existing file is updated; this method never creates the file, it only reads
            // and rewrites it.
            if (!FileInfo.Exists || string.IsNullOrEmpty(FileInfo.Name))
            {
                return false;
            }
            // Every value written below is read from this pane view model, so nothing can be saved
            // without it. These early returns happen before the progress dialog is shown.
            CompareModelDockPaneViewModel pane = GetCompareModelPaneVM();
            if (pane == null)
                return false;
            var glp = pane.ComparisonModelLayer;
            // Both the comparison layer and the grouped panel parameters must exist, and the
            // grouped parameters must hold a row collection, because that collection drives the
            // ComparisonModels section and the two-model test further down.
            var gcp = GetPanelParameters("Grouped") as GroupedComparisonParameters;
            if (glp == null || gcp == null)
                return false;
            if (gcp.ComparisonModelRows == null)
                return false;
            var saModelsUtil = new SAModelsUtil();

            // The using block closes the dialog on every exit path, including the false returns
            // and the caught exceptions inside it.
            using (var progDlg = new ProgressDialog(SaModelsResources.SavingComparisonModelMsg, false))
            {
                progDlg.Show();

                JObject jObj;
                // Parsing and every edit happen while this reader is open, including the await on
                // the comparison results. The file is rewritten only after this block ends and the
                // reader has been disposed.
                using (System.IO.StreamReader file = new System.IO.StreamReader(path))
                {
                    try
                    {
                        string content = file.ReadToEnd();
                        jObj = JObject.Parse(content);

                        // If SAComparisonModels is missing, indexing into null throws, and the
                        // catch below turns that into a false return. A missing name yields null
                        // here and takes the creation branch.
                        var modObj = (JObject)jObj["SAComparisonModels"][name];
                        if (modObj == null)
                        {
                            // ModelNames and ModelTypes are grown together, so a name and its type
                            // share an index. For example, names [A, B] with types [t1, t2] become
                            // [A, B, C] and [t1, t2, t3] after adding C with t3.
                            var infoObj = (JObject)jObj["SAComparisonModels"]["Info"];
                            ((JArray)infoObj["ModelNames"]).Add(name);
                            ((JArray)infoObj["ModelTypes"]).Add(type);
                            var temp = (JObject)jObj["SAComparisonModels"];
                            var itemObjTemplate = GetDefaultSAComparisonPropertiesTemplate(name, type);
                            modObj = new JObject(new JProperty(name, itemObjTemplate));
                            // Merging a single-property object into SAComparisonModels adds the
                            // new entry under name. Because the name was absent, no existing
                            // property is overwritten.
                            temp.Merge(modObj);
                            // The rebuilt root is a copy of the whole file's root, so its other
                            // top-level sections are kept, and every later lookup goes through this
                            // new root.
                            var r = new JObject(jObj);
                            jObj = r;
                            // The copy holds copies of the nodes. The node is therefore looked up
                            // again, so that later edits reach the tree that gets written.
                            modObj = (JObject)jObj["SAComparisonModels"][name];
                        }
                        // modObj is still needed further down for inserting a missing
                        // PercentDifferenceInfo, so a failed lookup ends the save here with false.
                        if (modObj == null)
                            return false;

                        var date = DateTime.Now;
                        // DateTime.ToString() with no format uses the current culture, so the
                        // stored ModifyDate text depends on the machine's regional settings.
                        var dateString = date.ToString();

                        var generalObj = (JObject)jObj["SAComparisonModels"][name]["General"];
                        if (generalObj != null)
                        {
                            generalObj["ModifyDate"] = dateString;
                            // LoadedModelsCount matches the number of rows that the loop below
                            // writes into ComparisonModels, one object per row.
                            generalObj["LoadedModelsCount"] = gcp.ComparisonModelRows.Count;
                            // NormalizeData is written as true only when the checkbox exists and
                            // is checked.
                            generalObj["NormalizeData"] = (gcp.NormalizeCheckBox != null && gcp.NormalizeCheckBox.IsChecked.Value ? true : false);
                            // This false is overwritten after the Save As reset below, which then
                            // writes the panel's current HasSavedNormalize.
                            generalObj["HasSavedNormalize"] = false;
                            var savedMapViewName = string.Empty;
                            if (pane.ComparisonMapView != null)
                                savedMapViewName = pane.ComparisonMapView.Name;
                            // Written as an empty string when no comparison map view is open.
                            generalObj["ComparisonMapViewName"] = savedMapViewName;
                        }

                        var comparisonLayers = (JArray)jObj["SAComparisonModels"][name]["ComparisonModels"]; // this is for the models 
                        if (comparisonLayers != null)
                        {
                            // The array is cleared and rebuilt from the rows in their current
                            // order. Models that were removed from the panel therefore disappear
                            // from the file, and no row is added twice. If the entry has no
                            // ComparisonModels array, no models are written.
                            comparisonLayers.Clear();
                            foreach (ComparisonModelRow row in gcp.ComparisonModelRows)
                            {
                                var lObj = new JObject();
                                lObj.Add(new JProperty("ContainerPath", row.ComparisonItemPath));
                                lObj.Add(new JProperty("SuitabilityModel", row.ComparisonItem));

                                lObj.Add(new JProperty("BaseSuitabilityMapConnect", row.BaseSuitabilityMapConnect));
                                lObj.Add(new JProperty("SuitabilityMapConnect", row.SuitabilityMapConnect));
                                lObj.Add(new JProperty("NormalizedSuitabilityConnectXML", row.SuitabilityNormalizedConnect));
                                lObj.Add(new JProperty("NormalizedSuitabilityColorizerXML", row.SuitabilityNormalizedColorizerXML));
                                lObj.Add(new JProperty("ActiveModel", row.IsActive));

                                comparisonLayers.Add(lObj);
                            }
                        }

                        // Save As writes to a new file that holds no saved outputs yet. The saved
                        // flags on the panel are therefore cleared before they are written. This
                        // changes the panel's state in memory, even if the write later fails.
                        if (fromSaveAs)
                        {
                            gcp.HasSavedMean = false;
                            gcp.HasSavedNormalizedMean = false;
                            gcp.HasSavedNormalize = false;

                            //reset statistics results save status as well
                            foreach (var kvp in gcp.RunStatisticRows)
                            {
                                // Each value in RunStatisticRows is cast to a list of
                                // RunStatisticRow, so every value must be that list type.
                                var lstRows = (List<GroupedComparisonParameters.RunStatisticRow>)kvp.Value;
                                foreach (var row in lstRows)
                                {
                                    if (row.StatsData == null)
                                        continue;
                                    if (row.StatsData.IsSaved == null)
                                        continue;
                                    // Replaces IsSaved with a new list of the same length with
                                    // every entry false. For example, [true, false, true] becomes
                                    // [false, false, false]. The IsRun and other per-index lists
                                    // are left as they were.
                                    row.StatsData.IsSaved = row.StatsData.IsSaved.Select(x =>
                                    {
                                        x = false;
                                        return x;
                                    }).ToList();
                                }
                            }
                        }

                        // Runs after the Save As reset, so on Save As this writes false, and
                        // otherwise it writes the flag the panel already holds.
                        generalObj["HasSavedNormalize"] = gcp.HasSavedNormalize;

                        // With zero or one model there is nothing to compare. The four result
                        // sections are replaced with empty arrays, which drops results left from
                        // an earlier save with more models, and the comparison results are not
                        // saved.
                        if (gcp.ComparisonModelRows.Count() < 2)
                        {
                            jObj["SAComparisonModels"][name]["MeanInfo"] = new JArray();
                            jObj["SAComparisonModels"][name]["NormalizedMeanInfo"] = new JArray();
                            jObj["SAComparisonModels"][name]["PercentDifferenceInfo"] = new JArray();
                            jObj["SAComparisonModels"][name]["ThresholdDefaults"] = new JArray();
                        }
                        else
                        {
                            // Awaited before any ComparisonInfo or HasSaved value below is read,
                            // so the file gets the values as they stand after it completes.
                            await SaveComparisonResultAsync();
                            var meanInfo = (JArray)jObj["SAComparisonModels"][name]["MeanInfo"];
                            if (meanInfo != null)
                            {
                                // Each result section holds a single object. Clearing first keeps
                                // repeated saves from adding more entries. If the entry has no
                                // MeanInfo array, the mean results are not written.
                                meanInfo.Clear();
                                var lObj = new JObject();
                                lObj.Add(new JProperty("HasSavedMean", gcp.HasSavedMean));
                                lObj.Add(new JProperty("MeanConnect", gcp.ComparisonInfo.MeanConnectSaved));
                                lObj.Add(new JProperty("MeanColorizer", gcp.ComparisonInfo.MeanColorizerXML));
                                lObj.Add(new JProperty("MeanStatsMin", gcp.ComparisonInfo.MeanStatsMin));
                                lObj.Add(new JProperty("MeanStatsMax", gcp.ComparisonInfo.MeanStatsMax));
                                lObj.Add(new JProperty("MeanStatsMean", gcp.ComparisonInfo.MeanStatsMean));
                                lObj.Add(new JProperty("MeanStatsStdv", gcp.ComparisonInfo.MeanStatsStdv));
                                meanInfo.Add(lObj);
                            }

                            var normalizedMeanInfo = (JArray)jObj["SAComparisonModels"][name]["NormalizedMeanInfo"];
                            if (normalizedMeanInfo != null)
                            {
                                // Same single-object layout as MeanInfo, using the normalized mean
                                // values and their saved flag.
                                normalizedMeanInfo.Clear();
                                var lObj = new JObject();
                                lObj.Add(new JProperty("HasSavedNormalizedMean", gcp.HasSavedNormalizedMean));
                                lObj.Add(new JProperty("NormalizedMeanConnect", gcp.ComparisonInfo.NormalizedMeanConnectSaved));
                                lObj.Add(new JProperty("NormalizedMeanColorizer", gcp.ComparisonInfo.NormalizedMeanColorizerXML));
                                lObj.Add(new JProperty("NormalizedMeanStatsMin", gcp.ComparisonInfo.NormalizedMeanStatsMin));
                                lObj.Add(new JProperty("NormalizedMeanStatsMax", gcp.ComparisonInfo.NormalizedMeanStatsMax));
                                lObj.Add(new JProperty("NormalizedMeanStatsMean", gcp.ComparisonInfo.NormalizedMeanStatsMean));
                                lObj.Add(new JProperty("NormalizedMeanStatsStdv", gcp.ComparisonInfo.NormalizedMeanStatsStdv));
                                normalizedMeanInfo.Add(lObj);
                            }

                            var percentDifferenceInfo = (JArray)jObj["SAComparisonModels"][name]["PercentDifferenceInfo"];
                            // Unlike the other sections, a missing PercentDifferenceInfo is
                            // created. modObj is the node inside jObj, so the insert shows up in
                            // the lookup through jObj on the next line.
                            if (percentDifferenceInfo == null)
                            {
                                // JProperty turns a non-string enumerable into a JArray, so the
                                // empty object array becomes an empty JArray and the JArray cast
                                // after the lookup succeeds.
                                modObj.InsertThreadSafely(4, new JProperty("PercentDifferenceInfo", Array.Empty<object>()));
                                percentDifferenceInfo = (JArray)jObj["SAComparisonModels"][name]["PercentDifferenceInfo"];
                            }
                            if (percentDifferenceInfo != null)
                            {
                                percentDifferenceInfo.Clear();
                                var lObj = new JObject();
                                // One object holds both the raw and the normalized
                                // percent-difference values, each with its own saved flag.
                                lObj.Add(new JProperty("HasSavedPercentDifference", gcp.HasSavedPD));
                                lObj.Add(new JProperty("PercentDifferenceConnect", gcp.ComparisonInfo.PercentDiffConnectSaved));
                                lObj.Add(new JProperty("PercentDifferenceStatsMin", gcp.ComparisonInfo.PercentDifferenceStatsMin));
                                lObj.Add(new JProperty("PercentDifferenceStatsMax", gcp.ComparisonInfo.PercentDifferenceStatsMax));
                                lObj.Add(new JProperty("PercentDifferenceStatsMean", gcp.ComparisonInfo.PercentDifferenceStatsMean));
                                lObj.Add(new JProperty("PercentDifferenceStatsStdv", gcp.ComparisonInfo.PercentDifferenceStatsStdv));
                                lObj.Add(new JProperty("HasSavedNormalizedPercentDifference", gcp.HasSavedNormalizedPD));
                                lObj.Add(new JProperty("NormalizedPercentDifferenceConnect", gcp.ComparisonInfo.NormalizedPercentDiffConnectSaved));
                                lObj.Add(new JProperty("NormalizedPercentDifferenceStatsMin", gcp.ComparisonInfo.NormalizedPercentDifferenceStatsMin));
                                lObj.Add(new JProperty("NormalizedPercentDifferenceStatsMax", gcp.ComparisonInfo.NormalizedPercentDifferenceStatsMax));
                                lObj.Add(new JProperty("NormalizedPercentDifferenceStatsMean", gcp.ComparisonInfo.NormalizedPercentDifferenceStatsMean));
                                lObj.Add(new JProperty("NormalizedPercentDifferenceStatsStdv", gcp.ComparisonInfo.NormalizedPercentDifferenceStatsStdv));
                                percentDifferenceInfo.Add(lObj);
                            }

                            var thresholdDefaults = (JArray)jObj["SAComparisonModels"][name]["ThresholdDefaults"];
                            if (thresholdDefaults != null)
                            {
                                // The threshold defaults are copied from ComparisonInfo as they
                                // stand after the comparison results were saved. If the entry has
                                // no ThresholdDefaults array, they are not written.
                                thresholdDefaults.Clear();
                                var lObj = new JObject();
                                lObj.Add(new JProperty("ClusteringPercentSamplingLowerLimit", gcp.ComparisonInfo.ClusteringPercentSamplingLowerLimit));
                                lObj.Add(new JProperty("ClusteringPercentSamplingUpperLimit", gcp.ComparisonInfo.ClusteringPercentSamplingUpperLimit));
                                lObj.Add(new JProperty("SpatialAssocPercentSamplingLowerLimit", gcp.ComparisonInfo.SpatialAssocPercentSamplingLowerLimit));
                                lObj.Add(new JProperty("SpatialAssocPercentSamplingUpperLimit", gcp.ComparisonInfo.SpatialAssocPercentSamplingUpperLimit));
                                lObj.Add(new JProperty("DefaultSuitabilityThreshold", gcp.ComparisonInfo.DefaultSuitabilityThreshold));
                                lObj.Add(new JProperty("DefaultSimilarityThresholdByValues", gcp.ComparisonInfo.DefaultSimilarityThresholdByValues));
                                lObj.Add(new JProperty("DefaultDifferenceThresholdByValues", gcp.ComparisonInfo.DefaultDifferenceThresholdByValues));
                                lObj.Add(new JProperty("DefaultHighSuitabilityThresholdByValues", gcp.ComparisonInfo.DefaultHighSuitabilityThresholdByValues));
                                lObj.Add(new JProperty("DefaultLowSuitabilityThresholdByValues", gcp.ComparisonInfo.DefaultLowSuitabilityThresholdByValues));
                                lObj.Add(new JProperty("DefaultMediumSuitabilityThresholdByValues", gcp.ComparisonInfo.DefaultMediumSuitabilityThresholdByValues));
                                lObj.Add(new JProperty("DefaultNormalizedSuitabilityThreshold", gcp.ComparisonInfo.DefaultNormalizedSuitabilityThreshold));
                                lObj.Add(new JProperty("DefaultNormalizedSimilarityThresholdByValues", gcp.ComparisonInfo.DefaultNormalizedSimilarityThresholdByValues));
                                lObj.Add(new JProperty("DefaultNormalizedDifferenceThresholdByValues", gcp.ComparisonInfo.DefaultNormalizedDifferenceThresholdByValues));
                                lObj.Add(new JProperty("DefaultNormalizedHighSuitabilityThresholdByValues", gcp.ComparisonInfo.DefaultNormalizedHighSuitabilityThresholdByValues));
                                lObj.Add(new JProperty("DefaultNormalizedLowSuitabilityThresholdByValues", gcp.ComparisonInfo.DefaultNormalizedLowSuitabilityThresholdByValues));
                                lObj.Add(new JProperty("DefaultNormalizedMediumSuitabilityThresholdByValues", gcp.ComparisonInfo.DefaultNormalizedMediumSuitabilityThresholdByValues));
                                thresholdDefaults.Add(lObj);
                            }
                        }

                        #region Comparison Statistics Last Run Parameters Save

                        //save current statistic..................
                        if (gcp.CompareStatisticGroups.Any(x => x[0].StatisticItems.Any(y => y.StatisticCheckBox != null && y.StatisticCheckBox.IsChecked.Value == true)))
                        {
                            // CurrentStatistic holds at most one object, taken from the selected
                            // group and the selected statistic. If no statistic is selected, the
                            // array keeps whatever the file already held.
                            var currentStatArray = (JArray)jObj["SAComparisonModels"][name]["CurrentStatistic"];
                            if (currentStatArray != null && gcp.SelectedStatistic != null)
                            {
                                currentStatArray.Clear();
                                var propObj = new JObject();
                                propObj.Add(new JProperty("StatisticGroup", gcp.SelectedGroup.GroupStatistic));
                                propObj.Add(new JProperty("StatisticName", gcp.SelectedStatistic.StatisticName));
                                propObj.Add(new JProperty("StatisticKey", gcp.SelectedStatistic.StatisticKey));
                                currentStatArray.Add(propObj);
                            }
                            //save all completed statistics results...........................
                            var statResultsArray = (JArray)jObj["SAComparisonModels"][name]["StatisticsInfo"];
                            if (statResultsArray != null)
                            {
                                // Rebuilt from scratch on each save. Only rows marked as selected,
                                // across every list in RunStatisticRows, produce an entry.
                                statResultsArray.Clear();
                                foreach (var stat in gcp.RunStatisticRows)
                                {
                                    var lstRows = (List<GroupedComparisonParameters.RunStatisticRow>)stat.Value;
                                    foreach (var row in lstRows)
                                    {
                                        if (!row.IsSelected)
                                            continue;
                                        // The parameters-in-models statistic takes its data from
                                        // gcp.ParameterChoices rather than from row.StatsData. A
                                        // selected row with this key is written even when
                                        // StatsData is null.
                                        if (row.StatisticKey == "KEY_PARAMETERS_IN_MODELS")
                                        {
                                            var parChoicesArray = new JArray();
                                            foreach (var item in gcp.ParameterChoices)
                                            {
                                                // Series data is stored as a JSON string nested
                                                // inside the JSON document, not as a JSON subtree,
                                                // so a reader must parse these strings a second
                                                // time. A null series is written as an empty string,
                                                // not as JSON null.
                                                var serAndDataString = item.Value.Series == null ? string.Empty : JsonConvert.SerializeObject(item.Value.Series);
                                                var serData = item.Value.SeriesData == null ? string.Empty : JsonConvert.SerializeObject(item.Value.SeriesData);
                                                var discretSerStr = item.Value.DiscreteSeries == null ? string.Empty : JsonConvert.SerializeObject(item.Value.DiscreteSeries);
                                                var valObj = new JObject();
                                                valObj.Add(new JProperty("ParameterChoice", item.Key));
                                                valObj.Add(new JProperty("StatisticModelName", item.Value.ComparisonItem));
                                                valObj.Add(new JProperty("ComparisonType", item.Value.ComparisonType));

                                                valObj.Add(new JProperty("StatisticConnect", item.Value.Connect));
                                                valObj.Add(new JProperty("StatisticColorizerXML", item.Value.ColorizerXML));
                                                valObj.Add(new JProperty("StatisticMin", item.Value.Min));
                                                valObj.Add(new JProperty("StatisticMax", item.Value.Max));
                                                valObj.Add(new JProperty("StatisticMean", item.Value.Mean));
                                                valObj.Add(new JProperty("StatisticStdv", item.Value.Stdv));

                                                valObj.Add(new JProperty("StatisticSeries", serAndDataString));
                                                valObj.Add(new JProperty("StatisticSeriesData", serData));
                                                valObj.Add(new JProperty("StatisticDiscreteSeries", discretSerStr));
                                                parChoicesArray.Add(valObj);
                                            }
                                            var statObj = new JObject();
                                            statObj.Add(new JProperty("StatisticGroupName", row.GroupStatistic));
                                            statObj.Add(new JProperty("StatisticName", row.StatisticName));
                                            statObj.Add(new JProperty("StatisticKey", row.StatisticKey));
                                            // These three selections are read from the pane's
                                            // explore view models at the moment of saving. They
                                            // are not taken from the row.
                                            statObj.Add(new JProperty("StatisticSelectedModelLayer", pane.StatisticParamsInModelsVM.ExploreParamsOVM.ExploreOverviewParam1SelectedItem));
                                            statObj.Add(new JProperty("StatisticSelectedBGLayer", pane.StatisticParamsInModelsVM.ExploreParamsOVM.ExploreOverviewParam2SelectedItem));
                                            statObj.Add(new JProperty("StatisticSelectedTransform", pane.StatisticParamsInModelsVM.ExploreParamsXVM.ExploreTransformParam1SelectedItem));
                                            statObj.Add(new JProperty("StatisticsData", parChoicesArray));
                                            statResultsArray.Add(statObj);
                                        }
                                        else if (row.StatsData != null)
                                        {
                                            // Any other selected row is written only when it has
                                            // StatsData. A selected row with null StatsData
                                            // produces no entry.
                                            var statArray = new JArray();
                                            // IsRun sets the number of entries. Every other
                                            // StatsData list is read at the same index i, so each
                                            // must have at least as many items as IsRun, or the
                                            // indexing throws and the save returns false.
                                            for (int i = 0; i < row.StatsData.IsRun.Count(); i++)
                                            {
                                                var serps = row.StatsData.Series[i];
                                                var serData = row.StatsData.SeriesData[i];
                                                var discretSerie = row.StatsData.DiscreteSeriesData[i];
                                                var uniqueCategories = row.StatsData.UniqueCategories[i];
                                                var zones = row.StatsData.ZoneCategories[i];

                                                var sr = serps == null ? string.Empty : JsonConvert.SerializeObject(serps);
                                                var cd = serData == null ? string.Empty : JsonConvert.SerializeObject(serData);
                                                var dis = discretSerie == null ? string.Empty : JsonConvert.SerializeObject(discretSerie);
                                                string zs = string.Empty;
                                                if (uniqueCategories != null)
                                                {
                                                    // Each unique category is flattened to a Tuple of
                                                    // ID, count and the color serialized to text.
                                                    // Json.NET writes a Tuple as Item1, Item2 and Item3
                                                    // properties.
                                                    var dct = new Dictionary<string, Tuple<int, int, string>>();
                                                    foreach (var item in uniqueCategories)
                                                    {
                                                        var col = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(item.Value.CategoryColor);
                                                        dct.Add(item.Key, new Tuple<int, int, string>(item.Value.CategoryID, item.Value.CategoryCount, col));
                                                    }
                                                    zs = JsonConvert.SerializeObject(dct);
                                                }
                                                string z2 = string.Empty;
                                                if (zones != null)
                                                {
                                                    // Zone classes are flattened the same way, to a
                                                    // Tuple of the used flag and the color text.
                                                    var zoneClassDictionary = new Dictionary<string, Tuple<bool, string>>();
                                                    foreach (var item in zones.ZoneClasses)
                                                    {
                                                        var col = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(item.Value.CategoryColor);
                                                        zoneClassDictionary.Add(item.Key, new Tuple<bool, string>(item.Value.CategoryUsed, col));
                                                    }

                                                    // The zone data is rebuilt as a ChangeZoneItem, with
                                                    // the colors already turned into text, and stored as
                                                    // a nested JSON string like the series.
                                                    z2 = JsonConvert.SerializeObject(new ChangeZoneItem()
                                                    {
                                                        ZoneCount = zones.ZoneCount,
                                                        ZoneChoice = zones.ZoneChoice,
                                                        ModelClasses = zones.ModelClasses,
                                                        ZoneClasses = zoneClassDictionary
                                                    });
                                                }
                                                // One entry per run index, keeping the saved, failed
                                                // and output-path state together with that index's
                                                // statistics.
                                                var valObj = new JObject();
                                                valObj.Add(new JProperty("StatisticIsRun", row.StatsData.IsRun[i]));
                                                valObj.Add(new JProperty("StatisticIsSaved", row.StatsData.IsSaved[i]));
                                                valObj.Add(new JProperty("StatisticRunFailed", row.StatsData.RunFailed[i]));

                                                valObj.Add(new JProperty("StatisticConnect", row.StatsData.StatisticConnect[i]));
                                                valObj.Add(new JProperty("StatisticColorXML", row.StatsData.StatisticColorXML[i]));

                                                valObj.Add(new JProperty("SavedOutputPath", row.StatsData.SavedOutputPath[i]));
                                                valObj.Add(new JProperty("StatisticMin", row.StatsData.Min[i]));
                                                valObj.Add(new JProperty("StatisticMax", row.StatsData.Max[i]));
                                                valObj.Add(new JProperty("StatisticMean", row.StatsData.Mean[i]));
                                                valObj.Add(new JProperty("StatisticStdv", row.StatsData.Stdv[i]));
                                                valObj.Add(new JProperty("StatisticSeries", sr));
                                                valObj.Add(new JProperty("StatisticSeriesData", cd));
                                                valObj.Add(new JProperty("StatisticDiscreteSeries", dis));
                                                valObj.Add(new JProperty("StatisticUniqueCategories", zs));
                                                valObj.Add(new JProperty("StatisticZoneCategories", z2));
                                                statArray.Add(valObj);
                                            }
                                            // Fields that every statistic has. StatisticsData
                                            // carries the per-index entries built above.
                                            var statObj = new JObject();
                                            statObj.Add(new JProperty("StatisticGroupName", row.GroupStatistic));
                                            statObj.Add(new JProperty("StatisticName", row.StatisticName));
                                            statObj.Add(new JProperty("StatisticKey", row.StatisticKey));
                                            statObj.Add(new JProperty("StatisticRegionConnect", row.RegionConnect));
                                            statObj.Add(new JProperty("StatisticRegionColorXML", row.RegionColorXML));
                                            statObj.Add(new JProperty("StatisticActiveIndex", row.ActiveIndex));
                                            statObj.Add(new JProperty("StatisticIsInitialized", row.IsInitialized));
                                            statObj.Add(new JProperty("StatisticIsSelected", row.IsSelected));
                                            statObj.Add(new JProperty("StatisticsData", statArray));
                                            // The key chooses which statistic view model supplies
                                            // the extra settings. These are the view model's
                                            // current selections and threshold texts at the moment
                                            // of saving. A key not listed here gets only the
                                            // common fields.
                                            if (row.StatisticKey == "KEY_DIFF_IN_SUIT")
                                            {
                                                statObj.Add(new JProperty("StatisticSelectedItem", pane.StatisticDifferenceInSuitVM.DifferenceMethodSelectedItem));
                                            }
                                            else if (row.StatisticKey == "KEY_SIMILAR_BET_MODELS")
                                            {
                                                statObj.Add(new JProperty("StatisticSelectedItem", pane.StatisticSimilarBetModelsVM.SimThresholdMethodSelectedItem));
                                                statObj.Add(new JProperty("StatisticSimilarityThreshold", pane.StatisticSimilarBetModelsVM.SimThreshTextValue));
                                            }
                                            else if (row.StatisticKey == "KEY_SIMILAR_VS_DIFFS")
                                            {
                                                statObj.Add(new JProperty("StatisticSelectedItem", pane.StatisticSimilarVsDiffVM.ThresholdSpecificSelectedItem));
                                                statObj.Add(new JProperty("StatisticSimilarityThreshold", pane.StatisticSimilarVsDiffVM.SimilarityThresholdTextValue));
                                                statObj.Add(new JProperty("StatisticDifferenceThreshold", pane.StatisticSimilarVsDiffVM.DifferenceThresholdTextValue));
                                            }
                                            else if (row.StatisticKey == "KEY_CLUST_OF_DIFFS")
                                            {
                                                // Both the distance band and the neighbor count are
                                                // stored, whatever spatial relationship is selected.
                                                statObj.Add(new JProperty("StatisticSpatialRelationship", pane.StatisticClusterOfDiffsVM.ClustOfDiffsSelectedItem));
                                                statObj.Add(new JProperty("StatisticSelectedDistanceMethod", pane.StatisticClusterOfDiffsVM.DistanceMethodSelectedItem));
                                                statObj.Add(new JProperty("StatisticDistanceBand", pane.StatisticClusterOfDiffsVM.DistanceBandText));
                                                statObj.Add(new JProperty("StatisticNumberOfNeighbors", pane.StatisticClusterOfDiffsVM.NumberOfNeighborsText));
                                                statObj.Add(new JProperty("StatisticPercentSampleValue", pane.StatisticClusterOfDiffsVM.PercentSamplingUsed));
                                            }
                                            else if (row.StatisticKey == "KEY_SIMILAR_WITH_HIGHSUIT")
                                            {
                                                statObj.Add(new JProperty("StatisticSelectedItem", pane.StatisticSimWithHighSuitVM.SimilarHSThreshSelectedItem));
                                                statObj.Add(new JProperty("StatisticSimilarityThreshold", pane.StatisticSimWithHighSuitVM.SimilarityParamThreshTextValue));
                                                statObj.Add(new JProperty("StatisticHighSuitabilityThreshold", pane.StatisticSimWithHighSuitVM.HighSuitParamThreshTextValue));
                                            }
                                            else if (row.StatisticKey == "KEY_PCT_CHANGE_IN_HIGHSUIT")
                                            {
                                                statObj.Add(new JProperty("StatisticSelectedItem", pane.StatisticPctChangeInHighSuitVM.PctThresholdMethodSelectedItem));
                                                statObj.Add(new JProperty("StatisticHighSuitabilityThreshold", pane.StatisticPctChangeInHighSuitVM.HSThreshTextValue));
                                            }
                                            else if (row.StatisticKey == "KEY_SIMILAR_DIFF_WITH_HIGHSUIT")
                                            {
                                                statObj.Add(new JProperty("StatisticSelectedItem", pane.StatisticSimAndDiffWithHighSuitVM.ThresholdSpecSelectedItem));
                                                statObj.Add(new JProperty("StatisticSimilarityThreshold", pane.StatisticSimAndDiffWithHighSuitVM.SimilarityThreshTextValue));
                                                statObj.Add(new JProperty("StatisticDifferenceThreshold", pane.StatisticSimAndDiffWithHighSuitVM.DifferenceThreshTextValue));
                                                statObj.Add(new JProperty("StatisticHighSuitabilityThreshold", pane.StatisticSimAndDiffWithHighSuitVM.HighSuitabilityThreshTextValue));
                                            }
                                            else if (row.StatisticKey == "KEY_SIMILAR_WITH_LOWSUIT")
                                            {
                                                statObj.Add(new JProperty("StatisticSelectedItem", pane.StatisticSimWithLowSuitVM.SimilarLSThreshSelectedItem));
                                                statObj.Add(new JProperty("StatisticSimilarityThreshold", pane.StatisticSimWithLowSuitVM.SimilarWithLSThreshTextValue));
                                                statObj.Add(new JProperty("StatisticLowSuitabilityThreshold", pane.StatisticSimWithLowSuitVM.LowSuitParamThreshTextValue));
                                            }
                                            else if (row.StatisticKey == "KEY_SPATIAL_ASSOC_BET_SUIT")
                                            {
                                                // The spatial association statistic stores its
                                                // neighborhood type, distance band, neighbor count
                                                // and sampling percentage.
                                                statObj.Add(new JProperty("StatisticSelectedINbhdType", pane.StatisticSpatialAssocVM.NbrhoodTypeSelectedItem));
                                                statObj.Add(new JProperty("StatisticDistanceBand", pane.StatisticSpatialAssocVM.DistanceBandText));
                                                statObj.Add(new JProperty("StatisticNumberOfNeighbors", pane.StatisticSpatialAssocVM.NumberOfNbrsText));
                                                statObj.Add(new JProperty("StatisticPctSamplingOfSuitability", pane.StatisticSpatialAssocVM.PercentSamplingUsed));
                                            }
                                            else if (row.StatisticKey == "KEY_CHANGE_IN_SUITABILITY")
                                            {
                                                statObj.Add(new JProperty("StatisticSelectedItem", pane.StatisticChangeInSuitVM.NumClassesSelectedItem));
                                            }
                                            else if (row.StatisticKey == "KEY_REGION_OVERLAP_WITH_SUIT")
                                            {
                                                statObj.Add(new JProperty("StatisticSelectedItem", pane.StatisticRegionOverlapWithSuitVM.SimilarBetModelsSelectedItem));
                                                statObj.Add(new JProperty("StatisticHighSuitabilityThreshold", pane.StatisticRegionOverlapWithSuitVM.HSThreshTextValue));
                                                statObj.Add(new JProperty("StatisticMediumSuitabilityThreshold", pane.StatisticRegionOverlapWithSuitVM.MSThreshTextValue));
                                            }
                                            // The entry is added after the key-specific fields, so
                                            // each statistic appears once in StatisticsInfo with
                                            // all its settings.
                                            statResultsArray.Add(statObj);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no statistic checked, both arrays are replaced with empty ones,
                            // so statistics from an earlier save are not kept.
                            jObj["SAComparisonModels"][name]["CurrentStatistic"] = new JArray();
                            jObj["SAComparisonModels"][name]["StatisticsInfo"] = new JArray();
                        }

                        #endregion Comparison Statistics Last Run Parameters Save
                    }
                    catch (Exception ex)
                    {
                        // Any exception while parsing or building the tree returns false here. The
                        // writer below has not opened the file yet, so the file on disk stays as
                        // it was read.
                        var msg = ex.Message;
                        return false;
                    }
                }

                // Runs only after the reader above has been disposed, so the file is no longer
                // held open. File.CreateText truncates the existing file and the whole tree is
                // written back, including all sections this method did not touch.
                using (System.IO.StreamWriter writer = System.IO.File.CreateText(path))
                {
                    try
                    {
                        writer.Write(JsonConvert.SerializeObject(jObj, Newtonsoft.Json.Formatting.Indented));

                        // The module's saved flag is set only after the write call returns without
                        // an exception.
                        SAModelsModule.Current.ComparisonModelSaved = true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            // Reached only when both the build and the write finished without an exception. By
            // this point the progress dialog has been closed by its using block.
            return true;
        }
    }
}
