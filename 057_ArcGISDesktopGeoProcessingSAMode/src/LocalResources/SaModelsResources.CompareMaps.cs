/*
 * Exposes read-only static string properties on SaModelsResources, each of which gets its text by
 * passing a fixed key to GetResourceString and returning the result unchanged. In every property
 * here the key literal is spelled exactly like the property name, so callers can use a
 * compile-checked name instead of repeating the key. Nothing is cached: each read calls
 * GetResourceString again, so the value comes from whatever that method returns at the moment of
 * access. There is no shared state and no setup order, so any property can be read at any time and
 * in any order. The class is internal and partial, so these members join the rest of
 * SaModelsResources at compile time and are visible only inside this assembly.
 */
namespace ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources
{
    internal partial class SaModelsResources
    {
    /// <summary>
    /// The XFMCrit group starts here. Each property has its own key, so adding a new numbered
    /// variant needs both a new property and a matching resource entry. Renaming the property does
    /// not change the string literal, so a rename must leave the literal as it is unless the
    /// resource entry is renamed too.
    /// </summary>
    public static string  XFMCrit12Label =>  GetResourceString("XFMCrit12Label");
    
    public static string  XFMCrit22Label =>  GetResourceString("XFMCrit22Label");
    
    public static string  XFMCrit13Label =>  GetResourceString("XFMCrit13Label");
    
    public static string  XFMCrit23Label =>  GetResourceString("XFMCrit23Label");
    
    public static string  XFMCrit33Label =>  GetResourceString("XFMCrit33Label");
    
    public static string  XFMCrit14Label =>  GetResourceString("XFMCrit14Label");
    
    public static string  XFMCrit24Label =>  GetResourceString("XFMCrit24Label");
    
    public static string  XFMCrit34Label =>  GetResourceString("XFMCrit34Label");
    
    public static string  XFMCrit44Label =>  GetResourceString("XFMCrit44Label");
    
    public static string  XFMCrit15Label =>  GetResourceString("XFMCrit15Label");
    
    public static string  XFMCrit25Label =>  GetResourceString("XFMCrit25Label");
    
    public static string  XFMCrit35Label =>  GetResourceString("XFMCrit35Label");
    
    public static string  XFMCrit45Label =>  GetResourceString("XFMCrit45Label");
    
    public static string  XFMCrit55Label =>  GetResourceString("XFMCrit55Label");
    
    /// <summary>
    /// XFMCritLabel has no digit suffix, and its three single-digit siblings follow it. These are
    /// separate keys, not computed from the two-digit ones, so each needs its own entry in the
    /// resource data.
    /// </summary>
    public static string  XFMCritLabel =>  GetResourceString("XFMCritLabel");
    
    public static string  XFMCrit2Label =>  GetResourceString("XFMCrit2Label");
    
    public static string  XFMCrit3Label =>  GetResourceString("XFMCrit3Label");
    
    public static string  XFMCrit4Label =>  GetResourceString("XFMCrit4Label");
    
    /// <summary>
    /// The two SMap properties return text from two distinct keys. Nothing in this file links them,
    /// so each one can be changed on its own.
    /// </summary>
    public static string  SMapSuitWeightsLabel =>  GetResourceString("SMapSuitWeightsLabel");
    
    public static string  SMapCritWeightsLabel =>  GetResourceString("SMapCritWeightsLabel");
    
    /// <summary>
    /// The LR group runs from here through LRTableSelMethLabel. The seven LRTable entries fetch
    /// labels one at a time, so a caller building a table reads each property separately rather
    /// than getting a collection.
    /// </summary>
    public static string  LRLocateLabel =>  GetResourceString("LRLocateLabel");
    
    public static string  LRRegStatsLabel =>  GetResourceString("LRRegStatsLabel");
    
    public static string  LRTableParamLabel =>  GetResourceString("LRTableParamLabel");
    
    public static string  LRTableRegShapeLabel =>  GetResourceString("LRTableRegShapeLabel");
    
    public static string  LRTableTradePctLabel =>  GetResourceString("LRTableTradePctLabel");
    
    public static string  LRTableEvalMethLabel =>  GetResourceString("LRTableEvalMethLabel");
    
    public static string  LRTableNbrGrowLabel =>  GetResourceString("LRTableNbrGrowLabel");
    
    public static string  LRTableIsleAllowLabel =>  GetResourceString("LRTableIsleAllowLabel");
    
    public static string  LRTableSeedGrowLabel =>  GetResourceString("LRTableSeedGrowLabel");
    
    public static string  LRTableResolGrowthLabel =>  GetResourceString("LRTableResolGrowthLabel");
    
    public static string  LRTableSelMethLabel =>  GetResourceString("LRTableSelMethLabel");
    
    /// <summary>
    /// Page1OfLabel through Page10OfLabel are ten fixed properties, one key apiece. No property
    /// takes a page number, so a caller needing an eleventh entry would have to add another
    /// property and key in the same pattern.
    /// </summary>
    public static string  Page1OfLabel =>  GetResourceString("Page1OfLabel");
    
    public static string  Page2OfLabel =>  GetResourceString("Page2OfLabel");
    
    public static string  Page3OfLabel =>  GetResourceString("Page3OfLabel");
    
    public static string  Page4OfLabel =>  GetResourceString("Page4OfLabel");
    
    public static string  Page5OfLabel =>  GetResourceString("Page5OfLabel");
    
    public static string  Page6OfLabel =>  GetResourceString("Page6OfLabel");
    
    public static string  Page7OfLabel =>  GetResourceString("Page7OfLabel");
    
    public static string  Page8OfLabel =>  GetResourceString("Page8OfLabel");
    
    public static string  Page9OfLabel =>  GetResourceString("Page9OfLabel");
    
    public static string  Page10OfLabel =>  GetResourceString("Page10OfLabel");
    
    /// <summary>
    /// The UserDefText properties mostly come in First/Next pairs, for example
    /// UserDefTextFirstGaussian with UserDefTextNextGaussian. Each member of a pair is looked up by
    /// its own key, so changing one never affects the other.
    /// </summary>
    public static string  UserDefTextFirstMSSmall =>  GetResourceString("UserDefTextFirstMSSmall");
    
    public static string  UserDefTextNextMSSmall =>  GetResourceString("UserDefTextNextMSSmall");
    
    public static string  UserDefTextFirstGaussian =>  GetResourceString("UserDefTextFirstGaussian");
    
    public static string  UserDefTextNextGaussian =>  GetResourceString("UserDefTextNextGaussian");
    
    public static string  UserDefTextFirstNear =>  GetResourceString("UserDefTextFirstNear");
    
    public static string  UserDefTextNextNear =>  GetResourceString("UserDefTextNextNear");
    
    public static string  UserDefTextFirstSmall =>  GetResourceString("UserDefTextFirstSmall");
    
    public static string  UserDefTextNextSmall =>  GetResourceString("UserDefTextNextSmall");
    
    public static string  UserDefTextFirstLarge =>  GetResourceString("UserDefTextFirstLarge");
    
    public static string  UserDefTextNextLarge =>  GetResourceString("UserDefTextNextLarge");
    
    public static string  UserDefTextFirstMSLarge =>  GetResourceString("UserDefTextFirstMSLarge");
    
    public static string  UserDefTextNextMSLarge =>  GetResourceString("UserDefTextNextMSLarge");
    
    public static string  UserDefTextFirstLinear =>  GetResourceString("UserDefTextFirstLinear");
    
    public static string  UserDefTextNextLinear =>  GetResourceString("UserDefTextNextLinear");
    
    public static string  UserDefTextFirstSymLinear =>  GetResourceString("UserDefTextFirstSymLinear");
    
    public static string  UserDefTextNextSymLinear =>  GetResourceString("UserDefTextNextSymLinear");
    
    public static string  UserDefTextFirstExpo =>  GetResourceString("UserDefTextFirstExpo");
    
    public static string  UserDefTextNextExpo =>  GetResourceString("UserDefTextNextExpo");
    
    public static string  UserDefTextFirstLog =>  GetResourceString("UserDefTextFirstLog");
    
    public static string  UserDefTextNextLog =>  GetResourceString("UserDefTextNextLog");
    
    public static string  UserDefTextFirstPower =>  GetResourceString("UserDefTextFirstPower");
    
    public static string  UserDefTextNextPower =>  GetResourceString("UserDefTextNextPower");
    
    public static string  UserDefTextFirstLogGrow =>  GetResourceString("UserDefTextFirstLogGrow");
    
    public static string  UserDefTextNextLogGrow =>  GetResourceString("UserDefTextNextLogGrow");
    
    public static string  UserDefTextFirstLogDecay =>  GetResourceString("UserDefTextFirstLogDecay");
    
    public static string  UserDefTextNextLogDecay =>  GetResourceString("UserDefTextNextLogDecay");
    
    public static string  UserDefTextFirstUniqueCat =>  GetResourceString("UserDefTextFirstUniqueCat");
    
    public static string  UserDefTextNextUniqueCat =>  GetResourceString("UserDefTextNextUniqueCat");
    
    public static string  UserDefTextFirstRangeCls =>  GetResourceString("UserDefTextFirstRangeCls");
    
    public static string  UserDefTextNextRangeCls =>  GetResourceString("UserDefTextNextRangeCls");
    
    /// <summary>
    /// UserDefTextSuitMap and UserDefTextLocateReg break the First/Next pattern and stand as single
    /// keys.
    /// </summary>
    public static string  UserDefTextSuitMap =>  GetResourceString("UserDefTextSuitMap");
    
    public static string  UserDefTextLocateReg =>  GetResourceString("UserDefTextLocateReg");
    
    /// <summary>
    /// LocateRemoveMsg and ReportLimitMsg are returned exactly as GetResourceString gives them.
    /// This file does no formatting or placeholder substitution, so any argument filling happens at
    /// the call site.
    /// </summary>
    public static string  LocateRemoveMsg =>  GetResourceString("LocateRemoveMsg");
    
    public static string  ReportLimitMsg =>  GetResourceString("ReportLimitMsg");
    
    /// <summary>
    /// The four RestrictedQuery tooltip properties are independent lookups. Reading one does not
    /// prepare or cache the others.
    /// </summary>
    public static string  RestrictedQueryAddClauseTip =>  GetResourceString("RestrictedQueryAddClauseTip");
    
    public static string  RestrictedQueryApplyClausesTip =>  GetResourceString("RestrictedQueryApplyClausesTip");
    
    public static string  RestrictedQueryRemoveClauseTip =>  GetResourceString("RestrictedQueryRemoveClauseTip");
    
    public static string  RestrictedQueryClearClausesTip =>  GetResourceString("RestrictedQueryClearClausesTip");
    
    /// <summary>
    /// These four header strings are fetched one by one, so a grid that shows all four makes four
    /// separate GetResourceString calls.
    /// </summary>
    public static string  LocateTabValueHdr =>  GetResourceString("LocateTabValueHdr");
    
    public static string  LocateTabCountHdr =>  GetResourceString("LocateTabCountHdr");
    
    public static string  LocateTabAverageHdr =>  GetResourceString("LocateTabAverageHdr");
    
    public static string  LocateTabTotalHdr =>  GetResourceString("LocateTabTotalHdr");
    
    /// <summary>
    /// SuitabilityBGName and LocateBGName give back whatever text is stored for their keys. Code
    /// that later matches against these strings depends on the same lookup returning the same text
    /// each time.
    /// </summary>
    public static string  SuitabilityBGName =>  GetResourceString("SuitabilityBGName");
    
    public static string  LocateBGName =>  GetResourceString("LocateBGName");
    
    /// <summary>
    /// The compare-models block starts here. Each tooltip and label is a plain lookup, with no
    /// logic that chooses between keys.
    /// </summary>
    public static string  RemoveCompareModel =>  GetResourceString("RemoveCompareModel");
    
    public static string  SelectUnselectModTip =>  GetResourceString("SelectUnselectModTip");
    
    public static string  AddSelectedModelsTip =>  GetResourceString("AddSelectedModelsTip");
    
    public static string  CompModelName =>  GetResourceString("CompModelName");
    
    public static string  CompareModels =>  GetResourceString("CompareModels");
    
    public static string  ActiveModelLabel =>  GetResourceString("ActiveModelLabel");
    
    public static string  ActiveModelTip =>  GetResourceString("ActiveModelTip");
    
    public static string  InputModelsTip =>  GetResourceString("InputModelsTip");
    
    public static string  InputModelsHdr =>  GetResourceString("InputModelsHdr");
    
    public static string  AddModelDataBrowseTip =>  GetResourceString("AddModelDataBrowseTip");
    
    public static string  AddModelDataPickTip =>  GetResourceString("AddModelDataPickTip");
    
    public static string  CompParamLabel =>  GetResourceString("CompParamLabel");
    
    public static string  CompParamTip =>  GetResourceString("CompParamTip");
    
    public static string  NormModelsLabel =>  GetResourceString("NormModelsLabel");
    
    /// <summary>
    /// The three Normalize properties give display text only. No enum or numeric value is tied to
    /// them here, so any mapping from a choice to these strings lives with the caller.
    /// </summary>
    public static string  NormalizeNone =>  GetResourceString("NormalizeNone");
    
    public static string  NormalizeGRange =>  GetResourceString("NormalizeGRange");
    
    public static string  NormalizeSRange =>  GetResourceString("NormalizeSRange");
    
    public static string  CompareBGLabel =>  GetResourceString("CompareBGLabel");
    
    public static string  AnalyzeMapsLabel =>  GetResourceString("AnalyzeMapsLabel");
    
    public static string  AnalyzeMapsTip =>  GetResourceString("AnalyzeMapsTip");
    
    public static string  CompareGroupName =>  GetResourceString("CompareGroupName");
    
    public static string  AddingCompMsg =>  GetResourceString("AddingCompMsg");
    
    public static string  AddingModelMsg =>  GetResourceString("AddingModelMsg");
    
    public static string  ActiveInfoLabel =>  GetResourceString("ActiveInfoLabel");
    
    public static string  Compare =>  GetResourceString("Compare");
    
    /// <summary>
    /// The four Comparison properties, followed by the left and right map labels, are separate
    /// keys. A caller that shows them together reads each property on its own.
    /// </summary>
    public static string  ComparisonOverview =>  GetResourceString("ComparisonOverview");
    
    public static string  ComparisonCompare =>  GetResourceString("ComparisonCompare");
    
    public static string  ComparisonSummarize =>  GetResourceString("ComparisonSummarize");
    
    public static string  ComparisonValidate =>  GetResourceString("ComparisonValidate");
    
    public static string  ComparisonLeftMap =>  GetResourceString("ComparisonLeftMap");
    
    public static string  ComparisonRightMap =>  GetResourceString("ComparisonRightMap");
    
    public static string  SetupMapsPaneMsg =>  GetResourceString("SetupMapsPaneMsg");
    
    public static string  OverviewCompareParamsTip =>  GetResourceString("OverviewCompareParamsTip");
    
    public static string  CriteriaCompareParamsTip =>  GetResourceString("CriteriaCompareParamsTip");
    
    public static string  TransformCompareParamsTip =>  GetResourceString("TransformCompareParamsTip");
    
    public static string  SuitabilityCompareParamsTip =>  GetResourceString("SuitabilityCompareParamsTip");
    
    public static string  LocateCompareParamsTip =>  GetResourceString("LocateCompareParamsTip");
    
    /// <summary>
    /// The ParametersComparison tab names and the MapsComparison tips and tabs that follow come in
    /// parallel sets. The sets share no code, so adding a tab in one set does not add it to the
    /// other.
    /// </summary>
    public static string  ParametersComparisonOverviewTab =>  GetResourceString("ParametersComparisonOverviewTab");
    
    public static string  ParametersComparisonCriteriaTab =>  GetResourceString("ParametersComparisonCriteriaTab");
    
    public static string  ParametersComparisonTransformTab =>  GetResourceString("ParametersComparisonTransformTab");
    
    public static string  ParametersComparisonSuitabilityTab =>  GetResourceString("ParametersComparisonSuitabilityTab");
    
    public static string  ParametersComparisonLocateTab =>  GetResourceString("ParametersComparisonLocateTab");
    
    public static string  MapsComparisonOverviewTip =>  GetResourceString("MapsComparisonOverviewTip");
    
    public static string  MapsComparisonCompareTip =>  GetResourceString("MapsComparisonCompareTip");
    
    public static string  MapsComparisonSummarizeTip =>  GetResourceString("MapsComparisonSummarizeTip");
    
    public static string  MapsComparisonValidateTip =>  GetResourceString("MapsComparisonValidateTip");
    
    public static string  MapsComparisonOverviewTab =>  GetResourceString("MapsComparisonOverviewTab");
    
    public static string  MapsComparisonCompareTab =>  GetResourceString("MapsComparisonCompareTab");
    
    public static string  MapsComparisonSummarizeTab =>  GetResourceString("MapsComparisonSummarizeTab");
    
    public static string  MapsComparisonValidateTab =>  GetResourceString("MapsComparisonValidateTab");
    
    public static string  ExploreModel =>  GetResourceString("ExploreModel");
    
    public static string  LayerLabel =>  GetResourceString("LayerLabel");
    
    public static string  CompareModelsLabel =>  GetResourceString("CompareModelsLabel");
    
    public static string  ModelsCompared =>  GetResourceString("ModelsCompared");
    
    public static string  CompModelCritLabel =>  GetResourceString("CompModelCritLabel");
    
    public static string  InitColorRampsMsg =>  GetResourceString("InitColorRampsMsg");
    
    public static string  LocateMapTitle =>  GetResourceString("LocateMapTitle");
    
    public static string  ApplyCompChgMsg =>  GetResourceString("ApplyCompChgMsg");
    
    public static string  UpdViewSelModMsg =>  GetResourceString("UpdViewSelModMsg");
    
    /// <summary>
    /// The CompareMaps group from here on is the largest run of keys. Each property, whether a
    /// label or a tooltip, costs one GetResourceString call per read.
    /// </summary>
    public static string  CompareMapsPctContrib =>  GetResourceString("CompareMapsPctContrib");
    
    public static string  CompareMapsFromMean =>  GetResourceString("CompareMapsFromMean");
    
    public static string  CompareMapsSuitValues =>  GetResourceString("CompareMapsSuitValues");
    
    public static string  CompareMapsSuitRegValues =>  GetResourceString("CompareMapsSuitRegValues");
    
    public static string  CompareMapsRankPos =>  GetResourceString("CompareMapsRankPos");
    
    public static string  CompareMapsOCCritValuesTip =>  GetResourceString("CompareMapsOCCritValuesTip");
    
    public static string  CompareMapsOCWXFMValuesTip =>  GetResourceString("CompareMapsOCWXFMValuesTip");
    
    public static string  CompareMapsOCPctContribTip =>  GetResourceString("CompareMapsOCPctContribTip");
    
    public static string  CompareMapsOCFromMeanTip =>  GetResourceString("CompareMapsOCFromMeanTip");
    
    public static string  CompareMapsOCSuitValuesTip =>  GetResourceString("CompareMapsOCSuitValuesTip");
    
    public static string  CompareMapsOCRankPosTip =>  GetResourceString("CompareMapsOCRankPosTip");
    
    public static string  CompareMapsMean =>  GetResourceString("CompareMapsMean");
    
    public static string  CompareMapsDiff =>  GetResourceString("CompareMapsDiff");
    
    public static string  CompareMapsPctDiff =>  GetResourceString("CompareMapsPctDiff");
    
    public static string  CompareMapsHValue =>  GetResourceString("CompareMapsHValue");
    
    public static string  CompareMapsHModel =>  GetResourceString("CompareMapsHModel");
    
    public static string  CompareMapsLValue =>  GetResourceString("CompareMapsLValue");
    
    public static string  CompareMapsLModel =>  GetResourceString("CompareMapsLModel");
    
    public static string  CompareMapsPearson =>  GetResourceString("CompareMapsPearson");
    
    public static string  CompareMapsKappa =>  GetResourceString("CompareMapsKappa");
    
    /// <summary>
    /// The CS tooltip keys mirror the label keys above them, for example CompareMapsMean with
    /// CompareMapsCSMeanTip. The pairing exists only in the names; the code does not enforce it.
    /// </summary>
    public static string  CompareMapsCSMeanTip =>  GetResourceString("CompareMapsCSMeanTip");
    
    public static string  CompareMapsCSDiffTip =>  GetResourceString("CompareMapsCSDiffTip");
    
    public static string  CompareMapsCSPctDiffTip =>  GetResourceString("CompareMapsCSPctDiffTip");
    
    public static string  CompareMapsCSHValueTip =>  GetResourceString("CompareMapsCSHValueTip");
    
    public static string  CompareMapsCSHModelTip =>  GetResourceString("CompareMapsCSHModelTip");
    
    public static string  CompareMapsCSLValueTip =>  GetResourceString("CompareMapsCSLValueTip");
    
    public static string  CompareMapsCSLModelTip =>  GetResourceString("CompareMapsCSLModelTip");
    
    public static string  CompareMapsCSPearsonTip =>  GetResourceString("CompareMapsCSPearsonTip");
    
    public static string  CompareMapsCSKappaTip =>  GetResourceString("CompareMapsCSKappaTip");
    
    /// <summary>
    /// The variability labels and their CS tooltips follow the same label-then-tip layout as the
    /// block before them.
    /// </summary>
    public static string  CompareMapsVariability =>  GetResourceString("CompareMapsVariability");
    
    public static string  CompareMapsRange =>  GetResourceString("CompareMapsRange");
    
    public static string  CompareMapsStdv =>  GetResourceString("CompareMapsStdv");
    
    public static string  CompareMapsGMeanModel =>  GetResourceString("CompareMapsGMeanModel");
    
    public static string  CompareMapsLMeanModel =>  GetResourceString("CompareMapsLMeanModel");
    
    public static string  CompareMapsCSVariabilityTip =>  GetResourceString("CompareMapsCSVariabilityTip");
    
    public static string  CompareMapsCSRangeTip =>  GetResourceString("CompareMapsCSRangeTip");
    
    public static string  CompareMapsCSStdvTip =>  GetResourceString("CompareMapsCSStdvTip");
    
    public static string  CompareMapsCSGMeanTip =>  GetResourceString("CompareMapsCSGMeanTip");
    
    public static string  CompareMapsCSLMeanTip =>  GetResourceString("CompareMapsCSLMeanTip");
    
    /// <summary>
    /// AndLabel and WithLabel return single connecting strings. Any joining of these with other
    /// text happens outside this file.
    /// </summary>
    public static string  AndLabel =>  GetResourceString("AndLabel");
    
    public static string  WithLabel =>  GetResourceString("WithLabel");
    
    /// <summary>
    /// NewComparisonModel and NewComparisonModelCount are distinct keys, and ComparisonNewFailed
    /// follows them. None of them takes arguments here.
    /// </summary>
    public static string  NewComparisonModel =>  GetResourceString("NewComparisonModel");
    
    public static string  NewComparisonModelCount =>  GetResourceString("NewComparisonModelCount");
    
    public static string  ComparisonNewFailed =>  GetResourceString("ComparisonNewFailed");
    
    /// <summary>
    /// The FromHighest and FromLowest labels come before their OC tooltip counterparts, keeping the
    /// label-then-tip order used elsewhere in this file.
    /// </summary>
    public static string  CompareMapsFromHighest =>  GetResourceString("CompareMapsFromHighest");
    
    public static string  CompareMapsFromLowest =>  GetResourceString("CompareMapsFromLowest");
    
    public static string  CompareMapsOCFromHighestTip =>  GetResourceString("CompareMapsOCFromHighestTip");
    
    public static string  CompareMapsOCFromLowestTip =>  GetResourceString("CompareMapsOCFromLowestTip");
    
    /// <summary>
    /// The CC tooltip keys repeat the CS set under a different prefix. Each one is still its own
    /// lookup, so editing a CS entry leaves the matching CC entry unchanged.
    /// </summary>
    public static string  CompareMapsCCMeanTip =>  GetResourceString("CompareMapsCCMeanTip");
    
    public static string  CompareMapsCCDiffTip =>  GetResourceString("CompareMapsCCDiffTip");
    
    public static string  CompareMapsCCPctDiffTip =>  GetResourceString("CompareMapsCCPctDiffTip");
    
    public static string  CompareMapsCCHValueTip =>  GetResourceString("CompareMapsCCHValueTip");
    
    public static string  CompareMapsCCHModelTip =>  GetResourceString("CompareMapsCCHModelTip");
    
    public static string  CompareMapsCCLValueTip =>  GetResourceString("CompareMapsCCLValueTip");
    
    public static string  CompareMapsCCLModelTip =>  GetResourceString("CompareMapsCCLModelTip");
    
    public static string  CompareMapsCCPearsonTip =>  GetResourceString("CompareMapsCCPearsonTip");
    
    public static string  CompareMapsCCKappaTip =>  GetResourceString("CompareMapsCCKappaTip");
    
    public static string  CompareMapsCCRangeTip =>  GetResourceString("CompareMapsCCRangeTip");
    
    public static string  CompareMapsCCVariabilityTip =>  GetResourceString("CompareMapsCCVariabilityTip");
    
    public static string  CompareMapsCCStdvTip =>  GetResourceString("CompareMapsCCStdvTip");

        /// <summary>
        /// From here the indentation changes, but the members are built the same way:
        /// expression-bodied, getter-only, and keyed by their own name.
        /// </summary>
        public static string ModelAnalyzeLabel => GetResourceString("ModelAnalyzeLabel");

        public static string CriteriaHdr => GetResourceString("CriteriaHdr");

        public static string PreferencesHdr => GetResourceString("PreferencesHdr");

        public static string WeightsHdr => GetResourceString("WeightsHdr");

        public static string CriteriaInfoHdr => GetResourceString("CriteriaInfoHdr");

        public static string SuitabilityInfoHdr => GetResourceString("SuitabilityInfoHdr");

        public static string LocateParamInfoHdr => GetResourceString("LocateParamInfoHdr");

        public static string LocateRegionsInfoHdr => GetResourceString("LocateRegionsInfoHdr");

        /// <summary>
        /// The six Suit header properties return column header text one key at a time. The order of
        /// declaration here does not set any column order.
        /// </summary>
        public static string SuitMinHdr => GetResourceString("SuitMinHdr");

        public static string SuitMaxHdr => GetResourceString("SuitMaxHdr");

        public static string SuitMeanHdr => GetResourceString("SuitMeanHdr");

        public static string SuitCSizHdr => GetResourceString("SuitCSizHdr");

        public static string SuitColsHdr => GetResourceString("SuitColsHdr");

        /// <summary>
        /// SuitRowsHdr is the last lookup in this file and follows the same single-key pattern as
        /// every property above it.
        /// </summary>
        public static string SuitRowsHdr => GetResourceString("SuitRowsHdr");
    }
}
