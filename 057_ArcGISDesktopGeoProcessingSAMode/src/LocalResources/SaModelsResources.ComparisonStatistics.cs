/*
 * Supplies the display text for the model comparison and statistics screens as read-only static
 * string properties, each of which passes a fixed key to GetResourceString and returns that call's
 * result unchanged. In every property here the key literal is spelled exactly like the property's
 * own name, so callers use the property while the resource entry is found by the literal. Each
 * getter is expression-bodied, so the lookup runs again on every read and no value is stored in a
 * field. The class holds no state of its own and needs no particular call order.
 */
namespace ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources
{
    internal partial class SaModelsResources
    {
        /// <summary>
        /// The string literal, not the property name, decides which entry is read. Renaming the
        /// property leaves the lookup unchanged, while editing the literal points the property at a
        /// different entry, or at one that may not exist.
        /// </summary>
        public static string UpdateModelMsg => GetResourceString("UpdateModelMsg");

        /// <summary>
        /// These four LR-prefixed labels are separate keys with nothing linking them in code.
        /// Adding another label to the group means adding both a property here and a resource entry
        /// under the same key.
        /// </summary>
        public static string LROrientationLabel => GetResourceString("LROrientationLabel");
        public static string LREvalMethodLabel => GetResourceString("LREvalMethodLabel");
        public static string LRBasedOnInpLabel => GetResourceString("LRBasedOnInpLabel");
        public static string LRBasedOnRegLabel => GetResourceString("LRBasedOnRegLabel");

        /// <summary>
        /// Each read calls GetResourceString again, so a caller that needs the same string across
        /// several reads must keep the returned value itself.
        /// </summary>
        public static string GroupComparisonTab => GetResourceString("GroupComparisonTab");

        public static string AdvancedComparisonTab => GetResourceString("AdvancedComparisonTab");

        /// <summary>
        /// Tip properties add no formatting, trimming or fallback. Whatever the lookup returns for
        /// the key, including a null or empty result, reaches the caller as is.
        /// </summary>
        public static string RunStatisticsTip => GetResourceString("RunStatisticsTip");

        public static string ExploreStatisticsTip => GetResourceString("ExploreStatisticsTip");
        public static string ExploreStatisticsLabel => GetResourceString("ExploreStatisticsLabel");
        public static string ExploreStatisticsText => GetResourceString("ExploreStatisticsText");
        public static string ReturnToComparisonText => GetResourceString("ReturnToComparisonText");

        /// <summary>
        /// InfoTableHdr1 and InfoTableHdr2 differ only by the trailing digit. The digit is part of
        /// the key, so it must match the resource entry exactly.
        /// </summary>
        public static string ExploreSelectedStatistic => GetResourceString("ExploreSelectedStatistic");
        public static string InfoTableHdr1 => GetResourceString("InfoTableHdr1");
        public static string InfoTableHdr2 => GetResourceString("InfoTableHdr2");

        /// <summary>
        /// The five Group-prefixed keys on this and the following lines are grouped only by their
        /// names. This class neither orders nor connects them, so moving the declarations has no
        /// effect on behaviour.
        /// </summary>
        public static string GroupExploreParams => GetResourceString("GroupExploreParams");

        public static string GroupSimilarDiffs => GetResourceString("GroupSimilarDiffs");

        public static string GroupAnalyzeValues => GetResourceString("GroupAnalyzeValues");

        public static string GroupInvestChanges => GetResourceString("GroupInvestChanges");

        public static string GroupRegionsOverlap => GetResourceString("GroupRegionsOverlap");

        /// <summary>
        /// Fourteen Statistic-prefixed keys run from here to StatisticRegionOverlapSuit. Like every
        /// property in this class, each is looked up on its own, and their order in the source
        /// carries no meaning.
        /// </summary>
        public static string StatisticModelParams => GetResourceString("StatisticModelParams");

        public static string StatisticSuitAndLocate => GetResourceString("StatisticSuitAndLocate");

        public static string StatisticDiffSuitability => GetResourceString("StatisticDiffSuitability");

        public static string StatisticSimBetModels => GetResourceString("StatisticSimBetModels");

        public static string StatisticSimVsDiffs => GetResourceString("StatisticSimVsDiffs");

        public static string StatisticClustDiffs => GetResourceString("StatisticClustDiffs");

        public static string StatisticSimHighSuit => GetResourceString("StatisticSimHighSuit");

        public static string StatisticPctChangeHighSuit => GetResourceString("StatisticPctChangeHighSuit");

        public static string StatisticSimDiffHighSuit => GetResourceString("StatisticSimDiffHighSuit");

        public static string StatisticSimLowSuit => GetResourceString("StatisticSimLowSuit");

        public static string StatisticSpatialAssocSuit => GetResourceString("StatisticSpatialAssocSuit");

        public static string StatisticChangeInSuit => GetResourceString("StatisticChangeInSuit");

        public static string StatisticRegionOverlap => GetResourceString("StatisticRegionOverlap");

        public static string StatisticRegionOverlapSuit => GetResourceString("StatisticRegionOverlapSuit");

        /// <summary>
        /// Declared singly like the rest, this key belongs to no numbered or suffixed family.
        /// </summary>
        public static string SuitabilityMapMeansText => GetResourceString("SuitabilityMapMeansText");

        /// <summary>
        /// The six Msg properties return the raw entry. If an entry holds placeholders, filling
        /// them is left to the code that shows the message.
        /// </summary>
        public static string ShowingMsg => GetResourceString("ShowingMsg");
        public static string RunningMsg => GetResourceString("RunningMsg");
        public static string UpdatingLayerMsg => GetResourceString("UpdatingLayerMsg");
        public static string UpdatingChartInfoMsg => GetResourceString("UpdatingChartInfoMsg");
        public static string RunningSelectedStatMsg => GetResourceString("RunningSelectedStatMsg");
        public static string ShowsStatResultInfoMsg => GetResourceString("ShowsStatResultInfoMsg");

        /// <summary>
        /// A single label key with no paired tip or text property in this class.
        /// </summary>
        public static string DisplayLabel => GetResourceString("DisplayLabel");

        /// <summary>
        /// NoTransformsErr is a string like the others, not an exception type. Reading it only
        /// fetches text, so any handling of the condition belongs to the caller.
        /// </summary>
        public static string NoTransformsErr => GetResourceString("NoTransformsErr");

        /// <summary>
        /// These eight ColHdr keys hold header wording only. Changing what a column header says
        /// means editing the resource entry, and this code stays the same.
        /// </summary>
        public static string ModelsColHdr => GetResourceString("ModelsColHdr");
        public static string CriteriaColHdr => GetResourceString("CriteriaColHdr");
        public static string TransformsColHdr => GetResourceString("TransformsColHdr");
        public static string WeightsColHdr => GetResourceString("WeightsColHdr");
        public static string LocationsColHdr => GetResourceString("LocationsColHdr");
        public static string NumRegionsColHdr => GetResourceString("NumRegionsColHdr");
        public static string TotAreaColHdr => GetResourceString("TotAreaColHdr");
        public static string RegionMeanColHdr => GetResourceString("RegionMeanColHdr");

        /// <summary>
        /// AddModelsText and AddModelsTip are two keys, so a button's caption and its tooltip can
        /// be changed independently.
        /// </summary>
        public static string AddModelsText => GetResourceString("AddModelsText");
        public static string AddModelsTip => GetResourceString("AddModelsTip");

        public static string CompareLabel => GetResourceString("CompareLabel");
        public static string AllStatsTip => GetResourceString("AllStatsTip");

        /// <summary>
        /// ComparisonLimitMsg returns text only. No limit value is stored or checked here.
        /// </summary>
        public static string ComparisonLimitMsg => GetResourceString("ComparisonLimitMsg");

        /// <summary>
        /// The underscore and the _PctChange or _PctDiff suffix are part of the key literal, so
        /// both must match the resource entry character for character.
        /// </summary>
        public static string InfoDiffsInSuit_PctChange => GetResourceString("InfoDiffsInSuit_PctChange");
        public static string InfoDiffsInSuit_PctDiff => GetResourceString("InfoDiffsInSuit_PctDiff");

        /// <summary>
        /// This family follows a shape repeated below for InfoSimVsDiffs, InfoSimWithHighSuit,
        /// InfoSimWithLowSuit and InfoSimAndDiffWithHighSuit. Each has four keys: ByPctCells and
        /// ByValues, each with suffix 1 and 2. Any joining of the numbered halves happens outside
        /// this class.
        /// </summary>
        public static string InfoSimBetModels_ByPctCells1 => GetResourceString("InfoSimBetModels_ByPctCells1");
        public static string InfoSimBetModels_ByPctCells2 => GetResourceString("InfoSimBetModels_ByPctCells2");
        public static string InfoSimBetModels_ByValues1 => GetResourceString("InfoSimBetModels_ByValues1");
        public static string InfoSimBetModels_ByValues2 => GetResourceString("InfoSimBetModels_ByValues2");
        /// <summary>
        /// These parameter labels and threshold choices are independent keys. SimParamThreshByCells
        /// and SimParamThreshByValues echo the ByPctCells and ByValues wording above, but they are
        /// separate entries.
        /// </summary>
        public static string SimParamDiffLabel => GetResourceString("SimParamDiffLabel");
        public static string SimParamThreshSpecLabel => GetResourceString("SimParamThreshSpecLabel");
        public static string SimParamThreshValueLabel => GetResourceString("SimParamThreshValueLabel");
        public static string DiffParamThreshValueLabel => GetResourceString("DiffParamThreshValueLabel");
        public static string SimParamThreshByCells => GetResourceString("SimParamThreshByCells");
        public static string SimParamThreshByValues => GetResourceString("SimParamThreshByValues");
        /// <summary>
        /// DefaultsText is a single shared key. Every caller that reads it gets the same entry.
        /// </summary>
        public static string DefaultsText => GetResourceString("DefaultsText");

        public static string InfoSimVsDiffs_ByPctCells1 => GetResourceString("InfoSimVsDiffs_ByPctCells1");
        public static string InfoSimVsDiffs_ByPctCells2 => GetResourceString("InfoSimVsDiffs_ByPctCells2");
        public static string InfoSimVsDiffs_ByValues1 => GetResourceString("InfoSimVsDiffs_ByValues1");
        public static string InfoSimVsDiffs_ByValues2 => GetResourceString("InfoSimVsDiffs_ByValues2");
        /// <summary>
        /// SimParamDiffPctChange and SimParamDiffPctDiff repeat the PctChange and PctDiff pairing
        /// of InfoDiffsInSuit, but they are looked up under their own keys. Editing one pair leaves
        /// the other untouched.
        /// </summary>
        public static string SimParamDiffPctChange => GetResourceString("SimParamDiffPctChange");
        public static string SimParamDiffPctDiff => GetResourceString("SimParamDiffPctDiff");

        /// <summary>
        /// SpatialRelshLabel and DistMethodLabel are different keys from ConceptSpatialRelshLabel
        /// and DistanceMethodLabel further down. Changing the wording of one does not change the
        /// other.
        /// </summary>
        public static string SpatialRelshLabel => GetResourceString("SpatialRelshLabel");
        public static string DistMethodLabel => GetResourceString("DistMethodLabel");
        public static string DistThresholdLabel => GetResourceString("DistThresholdLabel");
        public static string PctSamplingLabel => GetResourceString("PctSamplingLabel");

        public static string InfoSimWithHighSuit_ByPctCells1 => GetResourceString("InfoSimWithHighSuit_ByPctCells1");
        public static string InfoSimWithHighSuit_ByPctCells2 => GetResourceString("InfoSimWithHighSuit_ByPctCells2");
        public static string InfoSimWithHighSuit_ByValues1 => GetResourceString("InfoSimWithHighSuit_ByValues1");
        public static string InfoSimWithHighSuit_ByValues2 => GetResourceString("InfoSimWithHighSuit_ByValues2");
        /// <summary>
        /// HSParamThreshValueLabel and LSParamThreshValueLabel are kept as they are named, and each
        /// reads its own entry.
        /// </summary>
        public static string HSParamThreshValueLabel => GetResourceString("HSParamThreshValueLabel");

        /// <summary>
        /// Declared singly, this key has no paired or numbered variant.
        /// </summary>
        public static string GettingModelInfoMsg => GetResourceString("GettingModelInfoMsg");

        /// <summary>
        /// The two axis texts are separate keys, so either axis caption can change without
        /// affecting the other.
        /// </summary>
        public static string SimilarityAxisText => GetResourceString("SimilarityAxisText");
        public static string DifferenceAxisText => GetResourceString("DifferenceAxisText");

        public static string LSParamThreshValueLabel => GetResourceString("LSParamThreshValueLabel");

        /// <summary>
        /// The same four-key ByPctCells/ByValues shape as the earlier Info families, under its own
        /// prefix.
        /// </summary>
        public static string InfoSimWithLowSuit_ByPctCells1 => GetResourceString("InfoSimWithLowSuit_ByPctCells1");
        public static string InfoSimWithLowSuit_ByPctCells2 => GetResourceString("InfoSimWithLowSuit_ByPctCells2");
        public static string InfoSimWithLowSuit_ByValues1 => GetResourceString("InfoSimWithLowSuit_ByValues1");
        public static string InfoSimWithLowSuit_ByValues2 => GetResourceString("InfoSimWithLowSuit_ByValues2");

        /// <summary>
        /// Unlike its neighbours, InfoPctDiffInHighSuit has only two keys, one per
        /// ByPctCells/ByValues variant, with no numbered suffix.
        /// </summary>
        public static string InfoPctDiffInHighSuit_ByPctCells => GetResourceString("InfoPctDiffInHighSuit_ByPctCells");
        public static string InfoPctDiffInHighSuit_ByValues => GetResourceString("InfoPctDiffInHighSuit_ByValues");

        /// <summary>
        /// The last four-key Info family. Its keys share only their wording with the
        /// InfoSimWithHighSuit keys above.
        /// </summary>
        public static string InfoSimAndDiffWithHighSuit_ByPctCells1 => GetResourceString("InfoSimAndDiffWithHighSuit_ByPctCells1");
        public static string InfoSimAndDiffWithHighSuit_ByPctCells2 => GetResourceString("InfoSimAndDiffWithHighSuit_ByPctCells2");
        public static string InfoSimAndDiffWithHighSuit_ByValues1 => GetResourceString("InfoSimAndDiffWithHighSuit_ByValues1");
        public static string InfoSimAndDiffWithHighSuit_ByValues2 => GetResourceString("InfoSimAndDiffWithHighSuit_ByValues2");

        /// <summary>
        /// The three Choice keys provide option text only. Which option is selected is not tracked
        /// here.
        /// </summary>
        public static string SuitabilityValuesChoice => GetResourceString("SuitabilityValuesChoice");
        public static string SuitabilityAndRegionsChoice => GetResourceString("SuitabilityAndRegionsChoice");
        public static string MeanSuitabilityChoice => GetResourceString("MeanSuitabilityChoice");

        public static string ExploreOverviewInterpLabel => GetResourceString("ExploreOverviewInterpLabel");
        public static string ExploreOverviewInterpCriteriaLabel => GetResourceString("ExploreOverviewInterpCriteriaLabel");
        public static string ExploreOverviewInterpTransformationsLabel => GetResourceString("ExploreOverviewInterpTransformationsLabel");
        public static string ExploreOverviewInterpWeightsLabel => GetResourceString("ExploreOverviewInterpWeightsLabel");
        public static string ExploreOverviewInterpExtentsLabel => GetResourceString("ExploreOverviewInterpExtentsLabel");
        public static string ExploreOverviewInterpExtentsSameText => GetResourceString("ExploreOverviewInterpExtentsSameText");
        public static string ExploreOverviewInterpExtentsDiffText => GetResourceString("ExploreOverviewInterpExtentsDiffText");
        public static string ExploreOverviewInterpIsInText => GetResourceString("ExploreOverviewInterpIsInText");
        public static string ExploreOverviewInterpIsNotInText => GetResourceString("ExploreOverviewInterpIsNotInText");
        public static string ExploreOverviewInterpAndInText => GetResourceString("ExploreOverviewInterpAndInText");
        public static string ExploreOverviewInterpAndNotInText => GetResourceString("ExploreOverviewInterpAndNotInText");
        public static string ExploreOverviewInterpSameXFText => GetResourceString("ExploreOverviewInterpSameXFText");
        public static string ExploreOverviewInterpDiffFuncText => GetResourceString("ExploreOverviewInterpDiffFuncText");
        public static string ExploreOverviewInterpCritXFMissingText => GetResourceString("ExploreOverviewInterpCritXFMissingText");

        public static string ExploreOverviewInterpDiffXFText => GetResourceString("ExploreOverviewInterpDiffXFText");
        public static string ExploreOverviewInterpSameWTText => GetResourceString("ExploreOverviewInterpSameWTText");
        public static string ExploreOverviewInterpDiffWTText => GetResourceString("ExploreOverviewInterpDiffWTText");
        public static string ExploreOverviewInterpMissingWTText => GetResourceString("ExploreOverviewInterpMissingWTText");

        public static string ExploreOverviewInterpLocationsLabel => GetResourceString("ExploreOverviewInterpLocationsLabel");
        public static string ExploreOverviewInterpNRegionsSameText => GetResourceString("ExploreOverviewInterpNRegionsSameText");
        public static string ExploreOverviewInterpNRegionsDiffText => GetResourceString("ExploreOverviewInterpNRegionsDiffText");
        public static string ExploreOverviewInterpTotalAreaSameText => GetResourceString("ExploreOverviewInterpTotalAreaSameText");
        public static string ExploreOverviewInterpTotalAreaDiffText => GetResourceString("ExploreOverviewInterpTotalAreaDiffText");

        public static string ExploreOverviewInfoModelsHdr => GetResourceString("ExploreOverviewInfoModelsHdr");
        public static string ExploreOverviewInfoCriteriaHdr => GetResourceString("ExploreOverviewInfoCriteriaHdr");
        public static string ExploreOverviewInfoSubmodelsHdr => GetResourceString("ExploreOverviewInfoSubmodelsHdr");
        public static string ExploreOverviewInfoXFormsHdr => GetResourceString("ExploreOverviewInfoXFormsHdr");
        public static string ExploreOverviewInfoWeightsHdr => GetResourceString("ExploreOverviewInfoWeightsHdr");
        public static string ExploreOverviewInfoCritDiffsLabel => GetResourceString("ExploreOverviewInfoCritDiffsLabel");
        public static string ExploreOverviewInfoCritSameText => GetResourceString("ExploreOverviewInfoCritSameText");
        public static string ExploreOverviewInfoCritDiffText => GetResourceString("ExploreOverviewInfoCritDiffText");
        public static string ExploreOverviewInfoIsDiffText => GetResourceString("ExploreOverviewInfoIsDiffText");
        public static string ExploreOverviewInfoAreDiffText => GetResourceString("ExploreOverviewInfoAreDiffText");
        public static string ExploreOverviewInfoIsMissingText => GetResourceString("ExploreOverviewInfoIsMissingText");
        public static string ExploreOverviewInfoAreMissingText => GetResourceString("ExploreOverviewInfoAreMissingText");

        public static string ExploreOverviewInfoXFormsSameText => GetResourceString("ExploreOverviewInfoXFormsSameText");
        public static string ExploreOverviewInfoXFormsDiffText => GetResourceString("ExploreOverviewInfoXFormsDiffText");
        public static string ExploreOverviewInfoXFormIsDiffText => GetResourceString("ExploreOverviewInfoXFormIsDiffText");
        public static string ExploreOverviewInfoXFormsAreDiffText => GetResourceString("ExploreOverviewInfoXFormsAreDiffText");
        public static string ExploreOverviewInfoXFormRangeText => GetResourceString("ExploreOverviewInfoXFormRangeText");
        public static string ExploreOverviewInfoXFormUniqueText => GetResourceString("ExploreOverviewInfoXFormUniqueText");
        public static string ExploreOverviewInfoXFormContText => GetResourceString("ExploreOverviewInfoXFormContText");
        public static string ExploreOverviewInfoNoXFormText => GetResourceString("ExploreOverviewInfoNoXFormText");

        /// <summary>
        /// These four header keys sit among the ExploreOverviewInfo entries but use the Hdr suffix,
        /// like the five header keys at the top of this group.
        /// </summary>
        public static string ExploreOverviewInfoModelLocHdr => GetResourceString("ExploreOverviewInfoModelLocHdr");
        public static string ExploreOverviewInfoNumRegHdr => GetResourceString("ExploreOverviewInfoNumRegHdr");
        public static string ExploreOverviewInfoTotAreaHdr => GetResourceString("ExploreOverviewInfoTotAreaHdr");
        public static string ExploreOverviewInfoMeanSuitHdr => GetResourceString("ExploreOverviewInfoMeanSuitHdr");

        public static string ExploreOverviewInfoWeightsSameText => GetResourceString("ExploreOverviewInfoWeightsSameText");
        public static string ExploreOverviewInfoWeightsDiffText => GetResourceString("ExploreOverviewInfoWeightsDiffText");
        public static string ExploreOverviewInfoWeightIsDiffText => GetResourceString("ExploreOverviewInfoWeightIsDiffText");
        public static string ExploreOverviewInfoWeightsAreDiffText => GetResourceString("ExploreOverviewInfoWeightsAreDiffText");

        /// <summary>
        /// Tip and Title keys come in Overview/Transform pairs, and each of the four is looked up
        /// separately.
        /// </summary>
        public static string ExploreParametersOverviewTip => GetResourceString("ExploreParametersOverviewTip");
        public static string ExploreParametersTransformTip => GetResourceString("ExploreParametersTransformTip");

        public static string ExploreParametersOverviewTitle => GetResourceString("ExploreParametersOverviewTitle");
        public static string ExploreParametersTransformTitle => GetResourceString("ExploreParametersTransformTitle");

        /// <summary>
        /// ExploreParametersInfoCriteriaText and ExploreParametersInfoCriterionText differ only by
        /// Criteria versus Criterion. Both are separate keys, so a one-letter slip in either
        /// literal reads a different entry.
        /// </summary>
        public static string ExploreParametersInfoCriteriaText => GetResourceString("ExploreParametersInfoCriteriaText");
        public static string ExploreParametersInfoCriterionText => GetResourceString("ExploreParametersInfoCriterionText");

        /// <summary>
        /// Both ExploreParametersXFM keys are kept as named, and each returns its own entry.
        /// </summary>
        public static string ExploreParametersXFMInfoMsg => GetResourceString("ExploreParametersXFMInfoMsg");
        public static string ExploreParametersXFMInvertText => GetResourceString("ExploreParametersXFMInvertText");

        /// <summary>
        /// The three map-name keys are independent strings.
        /// </summary>
        public static string ExploreOverviewSuitabilityMap => GetResourceString("ExploreOverviewSuitabilityMap");
        public static string ExploreOverviewLocateMap => GetResourceString("ExploreOverviewLocateMap");
        public static string ExploreOverviewBackgroundMap => GetResourceString("ExploreOverviewBackgroundMap");

        public static string ConceptSpatialRelshLabel => GetResourceString("ConceptSpatialRelshLabel");

        /// <summary>
        /// The five SpatialRelsh option keys provide text only. Nothing here maps them to values or
        /// fixes their order in a list.
        /// </summary>
        public static string SpatialRelshFixedDistBandOpt => GetResourceString("SpatialRelshFixedDistBandOpt");
        public static string SpatialRelshInvDistOpt => GetResourceString("SpatialRelshInvDistOpt");
        public static string SpatialRelshInvDistSQOpt => GetResourceString("SpatialRelshInvDistSQOpt");
        public static string SpatialRelshZoneIndiffOpt => GetResourceString("SpatialRelshZoneIndiffOpt");
        public static string SpatialRelshKNNOpt => GetResourceString("SpatialRelshKNNOpt");

        public static string DistanceMethodLabel => GetResourceString("DistanceMethodLabel");

        /// <summary>
        /// The two DistanceMethod option keys are followed by standalone labels for band, neighbour
        /// count, class count and sampling. Each label is its own key.
        /// </summary>
        public static string DistanceMethodEucOpt => GetResourceString("DistanceMethodEucOpt");
        public static string DistanceMethodManOpt => GetResourceString("DistanceMethodManOpt");
        public static string DistBandOrThreshDistLabel => GetResourceString("DistBandOrThreshDistLabel");
        public static string DistanceBandLabel => GetResourceString("DistanceBandLabel");
        public static string NumberOfNbrsLabel => GetResourceString("NumberOfNbrsLabel");
        public static string NumberOfClassesLabel => GetResourceString("NumberOfClassesLabel");
        public static string PctSampleSuitMapLabel => GetResourceString("PctSampleSuitMapLabel");

        /// <summary>
        /// The interpretation text is split across two numbered keys. Joining them, if a caller
        /// does, happens outside this class.
        /// </summary>
        public static string ClustOfDiffsInterpText1 => GetResourceString("ClustOfDiffsInterpText1");
        public static string ClustOfDiffsInterpText2 => GetResourceString("ClustOfDiffsInterpText2");

        /// <summary>
        /// The seven ClusterCategory keys are separate properties, not a collection. A caller
        /// choosing one by number must map the number to the property itself.
        /// </summary>
        public static string ClusterCategory1Text => GetResourceString("ClusterCategory1Text");
        public static string ClusterCategory2Text => GetResourceString("ClusterCategory2Text");
        public static string ClusterCategory3Text => GetResourceString("ClusterCategory3Text");
        public static string ClusterCategory4Text => GetResourceString("ClusterCategory4Text");
        public static string ClusterCategory5Text => GetResourceString("ClusterCategory5Text");
        public static string ClusterCategory6Text => GetResourceString("ClusterCategory6Text");
        public static string ClusterCategory7Text => GetResourceString("ClusterCategory7Text");

        /// <summary>
        /// This single label key has no numbered or paired variant.
        /// </summary>
        public static string SpatialAssocNbrTypeLabel => GetResourceString("SpatialAssocNbrTypeLabel");

        /// <summary>
        /// Another pair of numbered interpretation keys, each fetched on its own.
        /// </summary>
        public static string SpatialAssocInterpText1 => GetResourceString("SpatialAssocInterpText1");
        public static string SpatialAssocInterpText2 => GetResourceString("SpatialAssocInterpText2");

        /// <summary>
        /// ChangeInSuitInterpText1 and 2 follow the same split as the other interp pairs.
        /// ChangeUsing3ClassesMsg and ChangeUsing5ClassesMsg are two separate messages, and the
        /// digits in their names are part of the keys.
        /// </summary>
        public static string ChangeInSuitInterpText1 => GetResourceString("ChangeInSuitInterpText1");
        public static string ChangeInSuitInterpText2 => GetResourceString("ChangeInSuitInterpText2");
        public static string ChangeUsing3ClassesMsg => GetResourceString("ChangeUsing3ClassesMsg");
        public static string ChangeUsing5ClassesMsg => GetResourceString("ChangeUsing5ClassesMsg");

        /// <summary>
        /// The four ZoneModelClass keys end the class. ZoneModelClassLow_High is an entry of its
        /// own, not a string assembled from the Low and High entries.
        /// </summary>
        public static string ZoneModelClassLow => GetResourceString("ZoneModelClassLow");
        public static string ZoneModelClassMedium => GetResourceString("ZoneModelClassMedium");
        public static string ZoneModelClassHigh => GetResourceString("ZoneModelClassHigh");
        public static string ZoneModelClassLow_High => GetResourceString("ZoneModelClassLow_High");
    }
}
