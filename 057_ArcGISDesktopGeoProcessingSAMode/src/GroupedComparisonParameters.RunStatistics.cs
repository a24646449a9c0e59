/*
 * Keeps the statistic check boxes, the run rows and the map's comparison layers in step for a
 * grouped model comparison. Check box clicks go through SetAllStatisticsState or
 * SetGroupStatisticsState, which set both the check boxes and the IsSelected flag of the matching
 * RunStatisticRows entries, and InitializeRunStatisticsList then builds RunStatistics from
 * whatever is checked. AlterRunStatistics runs after the normalize option changes: once the user
 * confirms, it adds or removes normalized layers, resets parameters and stored results, removes
 * old statistic layers and reruns the selected statistics. Shared state includes _allSelected, the
 * run/explore label fields and _runStatistics.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class GroupedComparisonParameters : ComparisonBase, IDisposable
    {
        #region Common methods
        /// <summary>
        /// Applies the current _allSelected value to every group and flips it afterwards, so
        /// repeated calls alternate. Example: with _allSelected false, everything is cleared and
        /// the field becomes true, so the next call selects everything.
        /// </summary>
        internal void SetAllStatisticsState()
        {
            // True only when exactly two active model rows have a non-empty LocateMapConnect; one
            // or three such rows leave it false.
            bool hasModelCompare = false;
            if (_comparisonModelRows != null)
            {
                var activeModels = _comparisonModelRows.Where(x => x.IsActive && !string.IsNullOrEmpty(x.LocateMapConnect));
                hasModelCompare = activeModels != null && activeModels.Count() == 2;
            }

            // Each entry is a collection of groups, and only its first element is read here.
            foreach (var statVMList in CompareStatisticGroups)
            {
                bool allSelected = _allSelected;

                /* Model compare is needed for all VMs in this group
                 */
                if (statVMList[0].GroupIndex == 4)
                {
                    // On a select-all pass, group index 4 still ends up unchecked unless the
                    // two-model condition holds, so its rows are not marked selected either.
                    if (!hasModelCompare)
                        allSelected = false;
                }

                // The group box, its item boxes and the run rows stored under the group's
                // GroupStatistic key all receive the same value, so the UI and the run list agree.
                statVMList[0].GroupCheckBox.IsChecked = allSelected;
                if (statVMList[0].StatisticItems != null)
                {
                    foreach (var statGroup in statVMList[0].StatisticItems)
                    {
                        if (statGroup.StatisticCheckBox != null)
                        {
                            statGroup.StatisticCheckBox.IsChecked = allSelected;
                        }
                    }
                }

                // A group whose GroupStatistic has no entry in RunStatisticRows only has its check
                // boxes updated.
                if (RunStatisticRows.TryGetValue(statVMList[0].GroupStatistic, out List<RunStatisticRow> statRowList))
                {
                    if (statRowList != null)
                    {
                        foreach (var statRow in statRowList)
                        {
                            statRow.IsSelected = allSelected;
                        }
                    }
                }
            }

            // The flip happens after the loop, so this call used the value from before the call.
            _allSelected = !_allSelected;
            // Any change in selection switches the button back to the run label and tip.
            SetRunOrExploreLabel();
        }

        /// <summary>
        /// The default argument selects the run label and tip, and false selects the explore ones.
        /// The backing fields are written directly, so both change notifications are raised to
        /// refresh the bound label and tooltip.
        /// </summary>
        internal void SetRunOrExploreLabel(bool setRun = true)
        {
            if (setRun)
            {
                _runOrExploreLabel = SaModelsResources.RunLabel;
                _runOrExploreTip = SaModelsResources.RunStatisticsTip;
            }
            else
            {
                _runOrExploreLabel = SaModelsResources.ExploreStatisticsLabel;
                _runOrExploreTip = SaModelsResources.ExploreStatisticsTip;
            }
            NotifyPropertyChanged("RunOrExploreLabel");
            NotifyPropertyChanged("RunOrExploreTip");
        }

        /// <summary>
        /// Returns false only when the model rows or run rows are missing. Every other path returns
        /// true, including when the user declines or nothing is selected. The steps run in this
        /// order: confirm, update normalized layers, reset states, initialize zone categories,
        /// remove old layers, then run.
        /// </summary>
        internal async Task<bool> AlterRunStatistics()
        {
            if (_comparisonModelRows == null || RunStatisticRows == null)
                return false;

            var activeModels = _comparisonModelRows.Where(x => x.IsActive);
            // With no active model there is nothing to recompute, so no prompt is shown.
            if (activeModels == null || activeModels.Count() <= 0)
                return true;

            MessageBoxResult alterStatsWarnResult = ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
                SaModelsResources.AlterStatsWarn, SaModelsResources.WarningTitle, 
                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);

            // Declining negates NormalizeCheckBox.IsChecked, which puts the box back to its
            // previous state so it matches the layers, which stay unchanged.
            if (alterStatsWarnResult == System.Windows.MessageBoxResult.No)
            {
                if (NormalizeCheckBox != null)
                    NormalizeCheckBox.IsChecked = !NormalizeCheckBox.IsChecked;

                return true;
            }

            // Normalized layers are updated before selections are checked, so the map follows the
            // option even when no statistic is selected.
            await AddOrRemoveNormalizedLayers();

            // A group key counts as selected when any one of its rows has IsSelected set.
            var selectedStatVMs = RunStatisticRows.Where(x => x.Value.Any(y => y.IsSelected));
            bool hasSelections = selectedStatVMs != null ? selectedStatVMs.Count() > 0 : false;

            if (!hasSelections)
                return true;

            //reset all parameters and checked/completed
            ResetThresholdsAndRunStates();

            //Initialize zone categories
            InitializeZoneCategories();

            // Passing true removes the layer of every row that has StatsData, selected or not, so
            // no layer from the earlier results stays in the comparison group before the rerun.
            await SyncRunStatisticsWithTOC(true);
            _updateComparisonInfo = true;

            if (hasSelections)
                await RunSelectedStatistics();

            return true;
        }

        /// <summary>
        /// Restores default parameters on each statistic view model of the comparison pane, then
        /// clears stored results on every run row. If the pane view model cannot be found, nothing
        /// is reset.
        /// </summary>
        internal void ResetThresholdsAndRunStates()
        {
            SACompareUtil sacu = new SACompareUtil();
            CompareModelDockPaneViewModel cvm = sacu.GetCompareModelPaneVM();

            if (cvm == null)
                return;

            // The difference-in-suitability statistic is marked dirty instead of being given
            // default parameters.
            if (cvm.StatisticDifferenceInSuitVM != null)
                cvm.StatisticDifferenceInSuitVM.SetStatisticDirty();

            //[1] Compare outputs
            if (cvm.StatisticSimilarBetModelsVM != null)
                cvm.StatisticSimilarBetModelsVM.SetSimilarityParameterDefaults();
            if (cvm.StatisticSimilarVsDiffVM != null)
                cvm.StatisticSimilarVsDiffVM.SetSimilarityVsDifferencesParameterDefaults();
            if (cvm.StatisticClusterOfDiffsVM != null)
                cvm.StatisticClusterOfDiffsVM.SetClusteringOfDiffsParameterDefaults();
            //[2] Analyze suitability values
            if (cvm.StatisticSimWithHighSuitVM != null)
                cvm.StatisticSimWithHighSuitVM.SetSimilarWithHighSuitParameterDefaults();
            if (cvm.StatisticPctChangeInHighSuitVM != null)
                cvm.StatisticPctChangeInHighSuitVM.SetPctDiffInHighSuitParameterDefaults();
            if (cvm.StatisticSimWithLowSuitVM != null)
                cvm.StatisticSimWithLowSuitVM.SetSimilarWithLowSuitParameterDefaults();
            //[3] Investigate change between models
            if (cvm.StatisticSpatialAssocVM != null)
                cvm.StatisticSpatialAssocVM.SetSpatialAssociationParameterDefaults();
            if (cvm.StatisticChangeInSuitVM != null)
                cvm.StatisticChangeInSuitVM.SetChangeInSuitabilityParameterDefaults();

            //[4] Model regions overlap
            if (_comparisonModelRows.All(x => x.IsActive && !string.IsNullOrEmpty(x.LocateMapConnect) && x.LocateMapInfo != null))
            {
                if (cvm.StatisticRegionOverlapWithSuitVM != null)
                    cvm.StatisticRegionOverlapWithSuitVM.SetRegionOverlapWithSuitDefaults();
            }

            // Each row with StatsData returns to index 0 and is no longer marked initialized. Each
            // result list is replaced by a list of the same length holding false or null. Example:
            // IsRun [true, false, true] becomes [false, false, false], and Series with two entries
            // becomes [null, null].
            foreach (var keyValue in RunStatisticRows)
            {
                foreach (var runRow in keyValue.Value)
                {
                    if (runRow.StatsData != null)
                    {
                        runRow.ActiveIndex = 0;
                        runRow.IsInitialized = false;
                        if (runRow.StatsData.IsRun != null)
                            runRow.StatsData.IsRun = runRow.StatsData.IsRun.Select(x => { x = false; return x; }).ToList();
                        if (runRow.StatsData.IsSaved != null)
                            runRow.StatsData.IsSaved = runRow.StatsData.IsSaved.Select(x => { x = false; return x; }).ToList();
                        if (runRow.StatsData.RunFailed != null)
                            runRow.StatsData.RunFailed = runRow.StatsData.RunFailed.Select(x => { x = false; return x; }).ToList();
                        if (runRow.StatsData.Series != null)
                            runRow.StatsData.Series = runRow.StatsData.Series.Select(x => { x = null; return x; }).ToList();
                        if (runRow.StatsData.SeriesData != null)
                            runRow.StatsData.SeriesData = runRow.StatsData.SeriesData.Select(x => { x = null; return x; }).ToList();
                        if (runRow.StatsData.DiscreteSeriesData != null)
                            runRow.StatsData.DiscreteSeriesData = runRow.StatsData.DiscreteSeriesData.Select(x => { x = null; return x; }).ToList();

                        //Reset Explored Parameter Charts
                        if (runRow.StatisticKey == "KEY_PARAMETERS_IN_MODELS" &&
                            cvm.StatisticParamsInModelsVM != null && cvm.StatisticParamsInModelsVM.ExploreParamsOVM != null)
                        {
                            // For the parameters statistic, the explore overview's current
                            // selections are passed back to their setters so its charts are
                            // rebuilt from the cleared data.
                            cvm.StatisticParamsInModelsVM.ExploreParamsOVM.SelectExploreOverviewParam1Value(cvm.StatisticParamsInModelsVM.ExploreParamsOVM.ExploreOverviewParam1SelectedItem);
                            cvm.StatisticParamsInModelsVM.ExploreParamsOVM.SelectExploreOverviewParam2Value(cvm.StatisticParamsInModelsVM.ExploreParamsOVM.ExploreOverviewParam2SelectedItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each active model, finds the model's group layer under the comparison layer and adds
        /// or removes the child named "&lt;SuitabilityMapName&gt; Normalized" to match
        /// NormalizeCheckBox. Returns false when the pane, model rows, check box or
        /// ComparisonModelLayer is missing. Otherwise it returns true, even if no layer changed.
        /// </summary>
        internal async Task<bool> AddOrRemoveNormalizedLayers()
        {
            SAModelsUtil sauti = new SAModelsUtil();
            SACompareUtil sacu = new SACompareUtil();
            var pane = sacu.GetCompareModelPaneVM();

            if (pane == null || _comparisonModelRows == null || NormalizeCheckBox == null)
                return false;

            if (pane.ComparisonModelLayer == null)
                return false;

            var activeModels = _comparisonModelRows.Where(x => x.IsActive);
            if (activeModels == null)
                return false;

            foreach (var comparisonModel in activeModels)
            {
                // Layers are matched by the model's ComparisonItem, and a model with no matching
                // layer, or whose layer is not a group layer, is skipped.
                var modelLayer = sauti.FindMatchingLayerBasic(pane.ComparisonModelLayer.Layers, comparisonModel.ComparisonItem);
                if (modelLayer != null)
                {
                    if (modelLayer is GroupLayer modelGroup)
                    {
                        if (modelGroup != null)
                        {
                            // The normalized layer's data connection and colorizer are rebuilt
                            // from XML stored on the model row.
                            var normDC = XmlUtil.DeserializeXMLEx<CIMDataConnection>(comparisonModel.SuitabilityNormalizedConnect);
                            var normRC = XmlUtil.DeserializeXMLEx<CIMRasterColorizer>(comparisonModel.SuitabilityNormalizedColorizerXML);
                            var normLayerName = comparisonModel.SuitabilityMapName + " Normalized";
                            var normLayer = sauti.FindMatchingLayerBasic(modelGroup.Layers, normLayerName);

                            // Requires IsChecked to hold a value, because reading Value on a null
                            // bool? throws InvalidOperationException.
                            if (NormalizeCheckBox.IsChecked.Value)
                            {
                                // A layer is created only when none exists yet and the connection
                                // XML deserialized, so repeated calls do not add duplicates.
                                if (normLayer == null && normDC != null)
                                {
                                    var refLayer = modelGroup.FindLayer(comparisonModel.LocateMapURI, true);
                                    // The index is 1 when the group contains the layer found by
                                    // LocateMapURI and 0 otherwise, and it is used with
                                    // MapMemberPosition.Below.
                                    int posIndex = 0;
                                    if (refLayer != null)
                                        posIndex++;

                                    // Layer creation and the colorizer change run inside
                                    // QueuedTask.Run, because ArcGIS Pro requires map changes to
                                    // be made on its queued worker thread.
                                    await QueuedTask.Run(async () =>
                                    {
                                        var layerCp = new LayerCreationParams(normDC)
                                        {
                                            MapMemberPosition = MapMemberPosition.Below,
                                            MapMemberIndex = posIndex,
                                            Name = normLayerName,
                                            IsVisible = true
                                        };

                                        normLayer = LayerFactory.Instance.CreateLayer<Layer>(layerCp, modelLayer as GroupLayer);
                                        if (normLayer != null)
                                        {
                                            // The new layer is collapsed in the contents pane
                                            // before its stored colorizer is applied.
                                            normLayer.SetExpanded(false);
                                            await sauti.SetRasterColorizerForLayer(normLayer, normRC);
                                        }
                                    });
                                }
                            }
                            else
                            {
                                // When the option is off, an existing normalized layer is removed,
                                // and if there is none, nothing happens.
                                if (normLayer != null)
                                {
                                    await QueuedTask.Run(() =>
                                    {
                                        modelGroup.RemoveLayer(normLayer);
                                    });
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// obj is either a single statistic item or a whole group. Any other object, like null,
        /// only resets the run label or returns early.
        /// </summary>
        internal void SetGroupStatisticsState(object obj, bool isChecked)
        {
            if (obj == null)
                return;

            if (obj is CompareStatisticItem statisticItem)
            {
                // Items are looked up by StatisticIndex in ItemGroups, and only the first group
                // stored under that index is used.
                if (ItemGroups.TryGetValue(statisticItem.StatisticIndex, out ObservableCollection<CompareStatisticGroup> statGroups))
                {
                    var statGroup = statGroups.FirstOrDefault();
                    if (statGroup != null)
                    {
                        // Counts the checked item boxes. Example: with 3 items and 1 checked, the
                        // group is partially used, its box is unchecked and it is painted with
                        // _usedItemBrush. With 0 or 3 checked, it is not partial, and its box is
                        // checked only when all 3 are.
                        int selectedCount = statGroup.StatisticItems.Count(x => x.StatisticCheckBox != null && x.StatisticCheckBox.IsChecked.Value);
                        if (statGroup.GroupCheckBox != null)
                        {
                            if (selectedCount > 0 && selectedCount != statGroup.StatisticItems.Count())
                            {
                                statGroup.PartiallyUsed = true;
                                statGroup.GroupCheckBox.IsChecked = false;
                                statGroup.GroupCheckBox.Background = _usedItemBrush;
                            }
                            else
                            {
                                statGroup.PartiallyUsed = false;
                                statGroup.GroupCheckBox.Background = _unusedItemBrush;
                                statGroup.GroupCheckBox.IsChecked = selectedCount == statGroup.StatisticItems.Count();
                            }

                            // Only the run row whose StatisticName matches the clicked item takes
                            // the passed isChecked value. This happens inside the GroupCheckBox
                            // null check, so a group without a box leaves its rows untouched.
                            if (RunStatisticRows.TryGetValue(statGroup.GroupStatistic, out List<RunStatisticRow> statRowList))
                            {
                                if (statRowList != null)
                                {
                                    var selectedRow = statRowList.FirstOrDefault(x => x.StatisticName == statisticItem.StatisticName);
                                    if (selectedRow != null)
                                        selectedRow.IsSelected = isChecked;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (obj is CompareStatisticGroup statGroup)
                {
                    // Clicking a group clears its partial state and applies isChecked to every
                    // item box and every run row of the group.
                    statGroup.PartiallyUsed = false;
                    //set them to the group

                    foreach (var statItem in statGroup.StatisticItems)
                    {
                        if (statItem.StatisticCheckBox != null)
                            statItem.StatisticCheckBox.IsChecked = isChecked;
                    }

                    if (RunStatisticRows.TryGetValue(statGroup.GroupStatistic, out List<RunStatisticRow> statRowList))
                    {
                        if (statRowList != null)
                        {
                            foreach (var statRow in statRowList)
                            {
                                statRow.IsSelected = isChecked;
                            }
                        }
                    }
                }
            }

            SetRunOrExploreLabel();
        }

        /// <summary>
        /// Unchecks every group and item and paints group boxes and borders with _collapsedBrush.
        /// The IsSelected flags on run rows are left unchanged.
        /// </summary>
        internal void ClearGroupStatisticsState()
        {
            if (CompareStatisticGroups == null)
                return;

            foreach (var statGroups in CompareStatisticGroups)
            {
                foreach (var statGroup in statGroups)
                {
                    //clear state
                    statGroup.PartiallyUsed = false;
                    if (statGroup.GroupCheckBox != null)
                    {
                        statGroup.GroupCheckBox.IsChecked = false;
                        statGroup.GroupCheckBox.Background = _collapsedBrush;
                    }

                    if (statGroup.GroupBorder != null)
                        statGroup.GroupBorder.Background = _collapsedBrush;

                    foreach (var statItem in statGroup.StatisticItems)
                    {
                        if (statItem.StatisticCheckBox != null)
                            statItem.StatisticCheckBox.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Outputs null and -1 when nothing is selected or no row matches. Otherwise it searches
        /// every group's rows for the selected statistic's name and takes the first match found
        /// across the groups.
        /// </summary>
        internal void GetSelectedRunStatisticRowAndIndex(out RunStatisticRow runRow, out int activeIndex)
        {
            runRow = null;
            activeIndex = -1;

            if (SelectedStatistic != null)
            {
                var listRunRows = RunStatisticRows.Select(x => x.Value.FirstOrDefault(y => y.StatisticName == SelectedStatistic.StatisticName));
                runRow = listRunRows != null ? listRunRows.FirstOrDefault(z => z != null) : null;
                if (runRow != null)
                {
                    activeIndex = runRow.ActiveIndex;
                }
            }
        }

        /// <summary>
        /// Rebuilds _runStatistics from scratch from the check boxes. A group is included when its
        /// box is checked or it is partially used, and only checked items are copied into it.
        /// </summary>
        internal void InitializeRunStatisticsList()
        {
            _runStatistics = new ObservableCollection<RunStatisticGroup>();

            foreach (var statGroups in CompareStatisticGroups)
            {
                foreach (var statGroup in statGroups)
                {
                    //Not all group items can be selected for running
                    bool groupChecked = statGroup.GroupCheckBox != null && statGroup.GroupCheckBox.IsChecked.GetValueOrDefault();
                    if (!groupChecked && !statGroup.PartiallyUsed)
                        continue;

                    //Get Common Group Image
                    ImageSource imgGroup = null;
                    // The icon is chosen by comparing GroupStatistic with the resource group
                    // names, and a group matching none of them gets a null image.
                    if (statGroup.GroupStatistic == LocalResources.SaModelsResources.GroupExploreParams)
                        imgGroup = System.Windows.Application.Current.Resources["SuitabilityComparisonExploreParameters16"] as ImageSource;
                    else if (statGroup.GroupStatistic == LocalResources.SaModelsResources.GroupSimilarDiffs)
                        imgGroup = System.Windows.Application.Current.Resources["SuitabilityComparisonCompareSimilaritiesandDifferences16"] as ImageSource;
                    else if (statGroup.GroupStatistic == LocalResources.SaModelsResources.GroupAnalyzeValues)
                        imgGroup = System.Windows.Application.Current.Resources["SuitabilityComparisonAnalyzeSuitabilityValues16"] as ImageSource;
                    else if (statGroup.GroupStatistic == LocalResources.SaModelsResources.GroupInvestChanges)
                        imgGroup = System.Windows.Application.Current.Resources["SuitabilityComparisonInvestigateChangeBetweenModels16"] as ImageSource;
                    else if (statGroup.GroupStatistic == LocalResources.SaModelsResources.GroupRegionsOverlap)
                        imgGroup = System.Windows.Application.Current.Resources["SuitabilityComparisonExamineWhereRegionsOverlap16"] as ImageSource;

                    var groupItem = new RunStatisticGroup()
                    {
                        GroupImage = imgGroup,
                        GroupStatistic = statGroup.GroupStatistic,
                        StatisticItems = new ObservableCollection<RunStatisticItem>()
                    };

                    //Can be more than 1
                    foreach (var statItem in statGroup.StatisticItems)
                    {
                        if (statItem.StatisticCheckBox != null)
                        {
                            if (statItem.StatisticCheckBox.IsChecked.GetValueOrDefault())
                            {
                                var runItem = new RunStatisticItem()
                                {
                                    StatisticKey = statItem.StatisticKey,
                                    StatisticButton = statItem.StatisticButton,
                                    StatisticIndex = statItem.StatisticIndex,
                                    StatisticName = statItem.StatisticName,
                                    TemplateType = statItem.TemplateType
                                };
                                groupItem.StatisticItems.Add(runItem);
                            }
                        }
                    }
                    // A group whose box is checked but which has no checked item box is still
                    // added, with an empty item list.
                    _runStatistics.Add(groupItem);
                }
            }

            NotifyPropertyChanged("RunStatistics");
        }

        /// <summary>
        /// Removes from the comparison layer the layers of rows that have StatsData and are
        /// unselected, or of all such rows when forceRemove is true. Layers are matched by
        /// StatisticName. Returns false when there are no rows, no pane or no comparison layer, and
        /// true otherwise.
        /// </summary>
        private async Task<bool> SyncRunStatisticsWithTOC(bool forceRemove = false)
        {
            if (RunStatisticRows == null || (RunStatisticRows != null && RunStatisticRows.Count == 0))
                return false;

            SAModelsUtil sauti = new SAModelsUtil();
            SACompareUtil sacu = new SACompareUtil();
            CompareModelDockPaneViewModel cvm = sacu.GetCompareModelPaneVM();

            if (cvm == null)
                return false;

            if (cvm.ComparisonModelLayer == null)
                return false;

            // Matches are collected first, so the layer list is not changed while it is being
            // searched and every removal happens in a single QueuedTask call.
            List<Layer> removeLayers = new List<Layer>();
            foreach (var statVMs in RunStatisticRows)
            {
                foreach (var statVM in statVMs.Value)
                {
                    if (!statVM.IsSelected || forceRemove)
                    {
                        if (statVM.StatsData != null)
                        {
                            var matchLayer = sauti.FindMatchingLayerBasic(cvm.ComparisonModelLayer.Layers, statVM.StatisticName);
                            if (matchLayer != null)
                            {
                                removeLayers.Add(matchLayer);
                            }
                        }
                    }
                }
            }

            if (removeLayers.Count > 0)
            {
                await QueuedTask.Run(() =>
                {
                    foreach (var layer in removeLayers)
                    {
                        cvm.ComparisonModelLayer.RemoveLayer(layer);
                    }
                });
            }

            return true;
        }
        #endregion
    }
}
