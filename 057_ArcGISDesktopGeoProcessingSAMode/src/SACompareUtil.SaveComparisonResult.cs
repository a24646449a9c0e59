/*
 * Saves a grouped comparison in one round trip to the SA service. SaveComparisonResultAsync
 * gathers the panel state into a native property set: the selected statistic outputs that ran but
 * are not yet saved, the normalized connections of the active models, the explore map choices, and
 * the mean and percent-difference connections. It then runs SaveComparisonResults on a QueuedTask.
 * The returned connections are written back into GroupedComparisonParameters, and matching map
 * layers are repointed at the saved rasters. Results are paired with requests by position, so the
 * parallel lists built while gathering must stay index-aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.GeoProcessing.ToolParameters;
using ArcGIS.Desktop.Internal.Geoprocessing.Hosting;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using System.IO;
using static ArcGIS.Desktop.GeoProcessing.SAModels.CompareModelDockPaneViewModel;
using System.Data;
using static ArcGIS.Desktop.GeoProcessing.SAModels.GroupedComparisonParameters;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Geoprocessing;
using static ArcGIS.Desktop.GeoProcessing.SAModels.InspectModelsConstants;
using ArcGIS.Desktop.GeoProcessing.SAModels.FieldManager;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SACompareUtil
    {
        #region Save Compare Results

        /// <summary>
        /// Workhorse function for saving the Comparison Results.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> SaveComparisonResultAsync()
        {
            CompareModelDockPaneViewModel pCMVM = GetCompareModelPaneVM();
            GetExploreStatisticsPaneVM();
            // The "Grouped" key selects the grouped panel's parameters; the as-cast yields null
            // for any other type, which ends the save with false.
            GroupedComparisonParameters pPara = GetPanelParameters("Grouped") as GroupedComparisonParameters;
            if (pCMVM == null || pPara == null)
                return false;

            // Without the comparison group layer or the run statistic rows, there is nothing to
            // save and no layer to repoint.
            if (pCMVM.ComparisonModelLayer == null || pPara.RunStatisticRows == null)
                return false;

            //Properties for saving results done on background thread
            var pProps = GeoprocessingModule.SAService.CreateNativePropertySet();
            // A null property set gives nothing to hand to the service, so the save stops before
            // any path is built.
            if (pProps == null)
                return false;

            try
            {
                // Every save path below, including the normalized, mean, percent-difference and
                // explore outputs, is combined under the project's default geodatabase.
                string pSaveWorkspace = ArcGIS.Desktop.Core.Project.Current.DefaultGeodatabasePath;
                // These six lists are parallel: entry k in each describes the same queued output.
                // The loop after the save reads them all with one index, so they must always be
                // appended together.
                var pStatisticConnections = new List<string>();
                var pStatisticDatapaths = new List<string>();
                var pStatisticSavePaths = new List<string>();
                var pStatisticKeys = new List<string>();
                var pStatisticSaveKeys = new List<string>();
                var pStatisticButtonInds = new List<int>();
                // The parameters-in-models row is not queued as a statistic output; it drives the
                // explore maps instead. If several are selected, the last one visited wins.
                RunStatisticRow pParamStats = null;
                foreach (var statisticRow in pPara.RunStatisticRows)
                {
                    var pStatRowList = statisticRow.Value;
                    foreach (var iRow in pStatRowList)
                    {
                        if (iRow.IsSelected)
                        {
                            if (iRow.StatisticKey == "KEY_PARAMETERS_IN_MODELS")
                                pParamStats = iRow;
                            else if (null != iRow.StatsData)
                            {
                                // IsRun, IsSaved, StatisticSubKey and StatisticConnect are indexed
                                // per output. Example: IsRun [true,true,false] and IsSaved
                                // [true,false,false] queue only index 1, so a repeated save skips
                                // outputs already written.
                                for (int i = 0; i < iRow.StatsData.IsRun.Count; i++)
                                {
                                    if (iRow.StatsData.IsRun[i] && !iRow.StatsData.IsSaved[i])
                                    {
                                        // The path is derived from the compare model name,
                                        // workspace, statistic key and sub key. The same value
                                        // goes into both pStatisticSavePaths, kept for
                                        // SavedOutputPath, and pStatisticDatapaths, sent to the
                                        // service.
                                        var pPath = GetSavedOutputPath(pPara.CompareModelName, pSaveWorkspace, iRow.StatisticKey, iRow.StatsData.StatisticSubKey[i]);
                                        pStatisticSavePaths.Add(pPath);
                                        pStatisticKeys.Add(statisticRow.Key);
                                        pStatisticSaveKeys.Add(iRow.StatisticKey);
                                        // Records the index within the row's StatsData arrays, so
                                        // the saved state can be written back to the exact output
                                        // that was queued.
                                        pStatisticButtonInds.Add(i);
                                        pStatisticConnections.Add(iRow.StatsData.StatisticConnect[i]);
                                        pStatisticDatapaths.Add(pPath);
                                    }
                                }
                            }
                        }
                    }
                }

                //normalizedSaveDatapaths - previously saved normalized datasets - are passed in like this because this doesn't use
                //the GeoprocessingModule.RunGPToolAsync and so GetFullPathAndDatasetNameFromConnectionAsync isn't called
                var pNormalizedDatapath_m1 = System.IO.Path.Combine(pSaveWorkspace, GetValidatedGDBName(pPara.CompareModelName + "_norm_m1"));
                // Always two normalized targets are built, suffixed _norm_m1 and _norm_m2; each
                // name goes through GetValidatedGDBName before being joined to the workspace.
                var pNormalzedDatapath_m2 = System.IO.Path.Combine(pSaveWorkspace, GetValidatedGDBName(pPara.CompareModelName + "_norm_m2"));
                var pNormalizedDatapaths = new List<string>
                {
                    pNormalizedDatapath_m1,
                    pNormalzedDatapath_m2
                };

                // Only active rows contribute, in collection order. The same filter is applied
                // again after the save so that the returned normalized connects line up with these
                // rows by position.
                var pNormalizedConnectionsURL = new List<string>();
                foreach (var row in pPara.ComparisonModelRows)
                {
                    if (row.IsActive)
                        pNormalizedConnectionsURL.Add(row.SuitabilityNormalizedConnect);
                }

                // These stay empty when no parameters row is selected or a choice is not found,
                // and the empty strings are what the service receives.
                var statisticMapConnect = "";
                var statisticMapDatapath = "";

                var pParamSaveDatapath = System.IO.Path.Combine(pSaveWorkspace, GetValidatedGDBName(pPara.CompareModelName + "_exp_s"));
                // Existence is checked before saving. If the dataset was already there, its
                // connection is later resolved from this path instead of taken from the service
                // result.
                var pParamSaveExists = GeoprocessingModule.SAService.DatasetExists(string.Empty, pParamSaveDatapath);
                var statisticParamMapConnect = "";
                var statisticParamMapDatapath = "";

                var pBGSavePath = System.IO.Path.Combine(pSaveWorkspace, GetValidatedGDBName(pPara.CompareModelName + "_exp_bg"));
                var pBGExists = GeoprocessingModule.SAService.DatasetExists(string.Empty, pBGSavePath);

                //Get the values needed for the Explore maps.
                if (null != pParamStats)
                {
                    var pOverview1Name = pCMVM.StatisticParamsInModelsVM.ExploreParamsOVM.ExploreOverviewParam1SelectedItem;
                    // Overview 1 feeds the ExploreLayer keys. statisticMapDatapath receives the
                    // choice's ColorizerXML, which is later passed to
                    // UpdateExploreParametersSavedConnections.
                    if (!String.IsNullOrEmpty(pOverview1Name) && pPara.ParameterChoices.TryGetValue(pOverview1Name, out var pOverview1Choice) && null != pOverview1Choice)
                    {
                        statisticMapDatapath = pOverview1Choice.ColorizerXML;
                        statisticMapConnect = pOverview1Choice.Connect;
                    }

                    var pOverview2Name = pCMVM.StatisticParamsInModelsVM.ExploreParamsOVM.ExploreOverviewParam2SelectedItem;
                    // Overview 2 feeds the ExploreBG keys, with its ColorizerXML held in
                    // statisticParamMapDatapath.
                    if (!String.IsNullOrEmpty(pOverview2Name) && pPara.ParameterChoices.TryGetValue(pOverview2Name, out var pOverview2Choice) && null != pOverview2Choice)
                    {
                        statisticParamMapDatapath = pOverview2Choice.ColorizerXML;
                        statisticParamMapConnect = pOverview2Choice.Connect;
                    }
                }

                // The interpolated string wraps the combined path unchanged.
                var pMeanDatapath = $@"{System.IO.Path.Combine(pSaveWorkspace, GetValidatedGDBName(pPara.CompareModelName + "_mean"))}";
                var pNormMeanDatapath = $@"{System.IO.Path.Combine(pSaveWorkspace, GetValidatedGDBName(pPara.CompareModelName + "_nmean"))}";
                var pPctDiffDatapath = $@"{System.IO.Path.Combine(pSaveWorkspace, GetValidatedGDBName(pPara.CompareModelName + "_pd"))}";
                var pNormPctDiffDatapath = $@"{System.IO.Path.Combine(pSaveWorkspace, GetValidatedGDBName(pPara.CompareModelName + "_npd"))}";

                // The flags are sent as they stand before this save; each one is set to true only
                // after the service returns a result.
                pProps.AddKeyValue("HasSavedNormalize", pPara.HasSavedNormalize);
                pProps.AddKeyValue("HasSavedMean", pPara.HasSavedMean);
                pProps.AddKeyValue("HasSavedNormalizedMean", pPara.HasSavedNormalizedMean);
                pProps.AddKeyValue("HasSavedPD", pPara.HasSavedPD);
                pProps.AddKeyValue("HasSavedNormalizedPD", pPara.HasSavedNormalizedPD);

                // These are the current connections of the computed comparison rasters that the
                // service reads from.
                pProps.AddKeyValue("ComparisonMeanConnection", pPara.ComparisonInfo.MeanConnect);
                pProps.AddKeyValue("ComparisonNormalizedMeanConnection", pPara.ComparisonInfo.NormalizedMeanConnect);
                pProps.AddKeyValue("ComparisonPctDiffConnection", pPara.ComparisonInfo.PercentDiffConnect);
                pProps.AddKeyValue("ComparisonNormalizedPctDiffConnection", pPara.ComparisonInfo.NormalizedPercentDiffConnect);

                pProps.AddKeyValue("ExploreLayerExists", pParamSaveExists);
                pProps.AddKeyValue("ExploreLayerConnect", statisticMapConnect);
                pProps.AddKeyValue("ExploreLayerSavePath", pParamSaveDatapath);

                pProps.AddKeyValue("ExploreBGLayerExists", pBGExists);
                pProps.AddKeyValue("ExploreBGConnect", statisticParamMapConnect);
                pProps.AddKeyValue("ExploreBGSavePath", pBGSavePath);

                // The number of connections follows the number of active rows, while
                // NormalizedSaveDatapaths always holds two paths.
                pProps.AddKeyValue("NormalizedConnections", pNormalizedConnectionsURL.ToArray());
                pProps.AddKeyValue("NormalizedSaveDatapaths", pNormalizedDatapaths.ToArray());

                pProps.AddKeyValue("StatisticConnections", pStatisticConnections.ToArray());

                pProps.AddKeyValue("MeanDatapath", pMeanDatapath);
                pProps.AddKeyValue("NormalizedMeanDatapath", pNormMeanDatapath);
                pProps.AddKeyValue("PercentDifferenceDatapath", pPctDiffDatapath);
                pProps.AddKeyValue("NormalizedPercentDifferenceDatapath", pNormPctDiffDatapath);

                pProps.AddKeyValue("StatisticDatapaths", pStatisticDatapaths.ToArray());

                pProps.AddKeyValue("StatisticSaveWorkspace", ArcGIS.Desktop.Core.Project.Current.DefaultGeodatabasePath);

                var savedResults = await QueuedTask.Run(() => GeoprocessingModule.SAService.SaveComparisonResults(pProps));

                // A null result returns before any flag or connection in pPara has been changed.
                if (savedResults == null)
                    return false;
                else
                {
                    var pSAUtil = new SAModelsUtil();
                    // Each block below runs only on the first successful save for its output. Once
                    // its flag is true, later saves keep the stored connection.
                    if (!pPara.HasSavedNormalize)
                    {
                        pPara.HasSavedNormalize = true;
                        var pNormalizedSavedDatapaths = (string[])savedResults.GetValue("NormalizedSavedConnects");
                        // This rebuilds the active rows with the same filter used for
                        // pNormalizedConnectionsURL, so index i refers to the model whose
                        // connection was sent at position i.
                        var pActiveModelRows = pPara.ComparisonModelRows.Where(x => x.IsActive).ToList();
                        for (int i = 0; i < pNormalizedSavedDatapaths.Length; i++)
                        {
                            // The returned normalized connections are indexed against the active
                            // ComparisonModelRows by position, matching the order they were sent.
                            pActiveModelRows[i].SuitabilityNormalizedConnect = pNormalizedSavedDatapaths[i];
                            // The model's group layer is found by ComparisonItem, then the child
                            // named after SuitabilityMapName with " Normalized" appended. For
                            // example, "Sites" gives "Sites Normalized", and that layer's raster
                            // source is switched to the saved dataset.
                            var pModelLayer = pSAUtil.FindMatchingLayerBasic(pCMVM.ComparisonModelLayer.Layers, pActiveModelRows[i].ComparisonItem);
                            if (null != pModelLayer
                                && pModelLayer is GroupLayer pSuitabilityModelLayer
                                && null != pSuitabilityModelLayer)
                            {
                                var pLayerName = $"{pActiveModelRows[i].SuitabilityMapName} Normalized";
                                var pNormalizedLayer = pSAUtil.FindMatchingLayerBasic(pSuitabilityModelLayer.Layers, pLayerName);
                                if (null != pNormalizedLayer)
                                    await pSAUtil.SetRasterDataConnectionForLayer(pNormalizedLayer, pNormalizedSavedDatapaths[i]);
                            }
                        }
                    }

                    if (!pPara.HasSavedMean)
                    {
                        pPara.HasSavedMean = true;
                        // The saved connection goes into MeanConnectSaved, and MeanConnect is left
                        // as it was; the next three blocks follow the same pattern.
                        pPara.ComparisonInfo.MeanConnectSaved = (string)savedResults.GetValue("SavedMeanConnect");
                    }

                    if (!pPara.HasSavedNormalizedMean)
                    {
                        pPara.HasSavedNormalizedMean = true;
                        pPara.ComparisonInfo.NormalizedMeanConnectSaved = (string)savedResults.GetValue("SavedNormMeanConnect");
                    }

                    if (!pPara.HasSavedPD)
                    {
                        pPara.HasSavedPD = true;
                        pPara.ComparisonInfo.PercentDiffConnectSaved = (string)savedResults.GetValue("SavedPercentDiffConnect");
                    }

                    if (!pPara.HasSavedNormalizedPD)
                    {
                        pPara.HasSavedNormalizedPD = true;
                        pPara.ComparisonInfo.NormalizedPercentDiffConnectSaved = (string)savedResults.GetValue("SavedNormalizedPercentDiffConnect");
                    }

                    // The returned connection is used unless the dataset existed before the save,
                    // in which case its connection is resolved from the save path.
                    var pExploreSavedConnection = (string)savedResults.GetValue("ExploreLayerSavedConnect");
                    if (pParamSaveExists)
                    {
                        pExploreSavedConnection = await pSAUtil.GetDatasetConnectionFromLayerOrDatasetAsync(null, pParamSaveDatapath);
                    }

                    var pExploreBGSavedConnection = (string)savedResults.GetValue("ExploreBGSavedConnect");
                    if (pBGExists)
                    {
                        pExploreBGSavedConnection = await pSAUtil.GetDatasetConnectionFromLayerOrDatasetAsync(null, pBGSavePath);
                    }

                    // This is called whether or not a parameters row was selected, passing each
                    // saved connection with the ColorizerXML of its overview choice.
                    await UpdateExploreParametersSavedConnections(pParamStats, pExploreSavedConnection, statisticMapDatapath, pExploreBGSavedConnection, statisticParamMapDatapath);

                    var pStatisticSavedConnections = (string[])savedResults.GetValue("StatisticSavedConnects");
                    // Write-back happens only when the service returned exactly one connection per
                    // queued output, because the pairing is by index. On a count mismatch, no
                    // statistic row is updated.
                    if (null != pStatisticSavedConnections && pStatisticSavedConnections.Length > 0 && (pStatisticSavedConnections.Length == pStatisticConnections.Count))
                    {
                        //update all the saved outputs into the Panel Parameters and UI
                        for (int i = 0; i < pStatisticSavedConnections.Length; i++)
                        {
                            // pStatisticKeys[i] selects the group, and FirstOrDefault picks the
                            // first row in it whose StatisticKey matches the saved key.
                            if (pPara.RunStatisticRows.TryGetValue(pStatisticKeys[i], out var pStatisticList) && null != pStatisticList)
                            {
                                var pStatisticItem = pStatisticList.FirstOrDefault(x => x.StatisticKey == pStatisticSaveKeys[i]);
                                if (null != pStatisticItem)
                                {
                                    // Marking this index saved makes the IsSaved check in the
                                    // gathering loop skip it on the next call.
                                    pStatisticItem.StatsData.IsSaved[pStatisticButtonInds[i]] = true;
                                    pStatisticItem.StatsData.SavedOutputPath[pStatisticButtonInds[i]] = pStatisticSavePaths[i];
                                    pStatisticItem.StatsData.StatisticConnect[pStatisticButtonInds[i]] = pStatisticSavedConnections[i];

                                    var pLayerName = pStatisticItem.StatsData.StatisticLayerURI[pStatisticButtonInds[i]];
                                    // StatisticLayerURI is searched recursively under the
                                    // comparison group layer; if no layer is found, the data is
                                    // still recorded as saved.
                                    var pStatisticLayer = pCMVM.ComparisonModelLayer.FindLayer(pLayerName, true);
                                    if (null != pStatisticLayer)
                                        await pSAUtil.SetRasterDataConnectionForLayer(pStatisticLayer, pStatisticSavedConnections[i]);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception inside the try block returns false, and any flags or connections
                // already updated before the failure keep their new values.
                return false;
            }

            return true;
        }

        #endregion Save Compare Results
    }
}
