using System.Resources;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources
{
    #region Summary

    /// <summary>
    /// This class is used to store the specific resources for the Suitability Modeler controls
    /// For language support, specific resources can be created per culture This is only used in the
    /// event that standard UI strings residing in the GeoEnrichment and GeoProcessing lib are not adequate
    /// List all resources associated with the Suitability Modeler controls
    /// </summary>
    internal partial class SaModelsResources
    {
        /// <summary>
        /// Statistics per region: title in summary and validate controls
        /// </summary>
        public static string StatisticPerRegion => GetResourceString("StatisticPerRegion");

        /// <summary>
        /// Explore Criteria and Influence: Title in suitability and summarize controls
        /// </summary>
        public static string ExploreCritInflu => GetResourceString("ExploreCritInflu");

        /// <summary>
        /// Criteria and Transforms: Title in suitability and summarize controls
        /// </summary>
        public static string CriteriaAndXForms => GetResourceString("CriteriaAndXForms");

        /// <summary>
        /// Eplore Model IO: Title in suitability control
        /// </summary>
        public static string ExploreModelIO => GetResourceString("ExploreModelIO");

        /// <summary>
        /// Layer: Used in tables as column header in overview and criteria tabs
        /// </summary>
        public static string Layer => GetResourceString("Layer");

        /// <summary>
        /// Removals reduce coverage by: tooltip in suitability control, overview tab
        /// </summary>
        public static string PctChangeRemCrit => GetResourceString("PctChangeRemCrit");

        /// <summary>
        /// Selected raster criteria will be removed from evaluation calculation: tooltip in suitability control, criteria tab
        /// </summary>
        public static string CritToRemove => GetResourceString("CritToRemove");

        /// <summary>
        /// Selected raster criteria will be removed from evaluation calculation: tooltip in suitability control, criteria tab
        /// </summary>
        public static string ShowPctChange => GetResourceString("ShowPctChange");

        /// <summary>
        /// Evaluate tab -> Statistics table; header 'Min'
        /// </summary>
        public static string EvaluateMin => GetResourceString("EvaluateMin");

        /// <summary>
        /// Evaluate tab -> Statistics table; header 'Max'
        /// </summary>
        public static string EvaluateMax => GetResourceString("EvaluateMax");

        /// <summary>
        /// Evaluate tab -> Statistics table; header 'Mean'
        /// </summary>
        public static string EvaluateMean => GetResourceString("EvaluateMean");

        /// <summary>
        /// Evaluate tab -> Statistics table; header 'Stdv'
        /// </summary>
        public static string EvaluateStdv => GetResourceString("EvaluateStdv");

        /// <summary>
        /// Evaluate tab -> Statistics table; header 'Cell size'
        /// </summary>
        public static string EvaluateCellSize => GetResourceString("EvaluateCellSize");

        /// <summary>
        /// Evaluate tab -> Statistics table; header '# Rows'
        /// </summary>
        public static string EvaluateNumRows => GetResourceString("EvaluateNumRows");

        /// <summary>
        /// Evaluate tab -> Statistics table; header '# Columns'
        /// </summary>
        public static string EvaluateNumCols => GetResourceString("EvaluateNumCols");

        /// <summary>
        /// Warning in MessageBox: please update percent change
        /// </summary>
        public static string WarnUpdPctChange => GetResourceString("WarnUpdPctChange");

        /// <summary>
        /// Warning in MessageBox: removing all criteria from analysis
        /// </summary>
        public static string WarnAllCritRemove => GetResourceString("WarnAllCritRemove");

        /// <summary>
        /// Statistics table; Title before layer name: Statistics for
        /// </summary>
        public static string StatisticsFor => GetResourceString("StatisticsFor");

        /// <summary>
        /// Statistics table; header: Percent change in
        /// </summary>
        public static string PctChangeIn => GetResourceString("PctChangeIn");

        /// <summary>
        /// The name of the suitability map and list of removed criteria: title in suitability control
        /// </summary>
        public static string SuitMapAndRemCrit => GetResourceString("SuitMapAndRemCrit");

        /// <summary>
        /// Histogram title: Histogram of
        /// </summary>
        public static string HistoTitle1 => GetResourceString("HistoTitle1");

        /// <summary>
        /// Statistics: Statistics for
        /// </summary>
        public static string StatsTitle => GetResourceString("StatsTitle");

        /// <summary>
        /// The titles of summary raster query layers used in the overview tab- they do not get added to map
        /// </summary>
        public static string OverviewExploreQLName => GetResourceString("OverviewExploreQLName");

        /// <returns>The text to use for summary raster query layer name: Suitability Model Change</returns>
        public static string OverviewChangeQLName => GetResourceString("OverviewChangeQLName");

        #region Statistic Tab dialog strings
        /// <summary>
        /// Statistic tab dialog: Suitability Values
        /// </summary>
        public static string StatisticSuitValues => GetResourceString("StatisticSuitValues");

        /// <summary>
        /// Statistic tab dialog: Unique Values
        /// </summary>
        public static string StatisticUniqueValues => GetResourceString("StatisticUniqueValues");

        /// <summary>
        /// Statistic tab dialog: Locate Values
        /// </summary>
        public static string StatisticLocateValues => GetResourceString("StatisticLocateValues");

        /// <summary>
        /// Statistic tab dialog: Criteria Values
        /// </summary>
        public static string StatisticCritValues => GetResourceString("StatisticCritValues");

        /// <summary>
        /// Statistic tab dialog string: percent remaining
        /// </summary>
        public static string StatisticRemainingPercent => GetResourceString("StatisticRemainingPercent");

        /// <summary>
        /// Statistic tab dialog string: percent change in suitability
        /// </summary>
        public static string StatisticPercentChange => GetResourceString("StatisticPercentChange");

        /// <summary>
        /// Statistic tab dialog: Min
        /// </summary>
        public static string StatisticMin => GetResourceString("StatisticMin");

        /// <summary>
        /// Statistic tab dialog: Max
        /// </summary>
        public static string StatisticMax => GetResourceString("StatisticMax");

        /// <summary>
        /// Statistic tab dialog: Mean
        /// </summary>
        public static string StatisticMean => GetResourceString("StatisticMean");

        /// <summary>
        /// Statistic tab dialog: Stdv
        /// </summary>
        public static string StatisticStdv => GetResourceString("StatisticStdv");

        /// <summary>
        /// Statistic tab dialog: Highest value
        /// </summary>
        public static string StatisticHighestValue => GetResourceString("StatisticHighestValue");

        /// <summary>
        /// Statistic tab dialog: Criterion
        /// </summary>
        public static string StatisticHighestCriterion => GetResourceString("StatisticHighestCriterion");

        /// <summary>
        /// Statistic tab dialog: Lowest value
        /// </summary>
        public static string StatisticLowestValue => GetResourceString("StatisticLowestValue");

        /// <summary>
        /// Statistic tab dialog: Criterion
        /// </summary>
        public static string StatisticLowestCriterion => GetResourceString("StatisticLowestCriterion");
        #endregion

        #region Criteria Influence dialog strings
        /// <summary>
        /// Criteria dialog: The following is how each criterion: Influence on
        /// </summary>
        public static string InfluenceOn => GetResourceString("InfluenceOn");

        /// <summary>
        /// Criteria dialog, table header: Influence Values
        /// </summary>
        public static string CriteriaInfluenceValues => GetResourceString("CriteriaInfluenceValues");

        /// <summary>
        /// Criteria dialog, table header: Transformed Values
        /// </summary>
        public static string TransformedValues => GetResourceString("TransformedValues");

        /// <summary>
        /// Criteria dialog, table header: Weighted & Transformed Values
        /// </summary>
        public static string WeightedTransformedValues => GetResourceString("WeightedTransformedValues");

        /// <summary>
        /// Criteria dialog, table header: Percent Contribution
        /// </summary>
        public static string CriteriaInfluencePctContrib => GetResourceString("CriteriaInfluencePctContrib");

        /// <summary>
        /// Criteria dialog, table header: Influence from mean
        /// </summary>
        public static string CriteriaInfluenceFromMean => GetResourceString("CriteriaInfluenceFromMean");

        /// <summary>
        /// Criteria dialog, table header: Influence Rank
        /// </summary>
        public static string CriteriaInfluenceRank => GetResourceString("CriteriaInfluenceRank");

        /// <summary>
        /// Criteria dialog, table header: HHS style weight
        /// </summary>
        public static string CriteriaInfluenceHHS => GetResourceString("CriteriaInfluenceHHS");

        /// <summary>
        /// Criteria dialog, table header: LLS style weight
        /// </summary>
        public static string CriteriaInfluenceLLS => GetResourceString("CriteriaInfluenceLLS");

        /// <summary>
        /// Criteria dialog, table header: HLS style weight
        /// </summary>
        public static string CriteriaInfluenceHLS => GetResourceString("CriteriaInfluenceHLS");

        /// <summary>
        /// Criteria dialog, table header: LHS style weight
        /// </summary>
        public static string CriteriaInfluenceLHS => GetResourceString("CriteriaInfluenceLHS");

        /// <summary>
        /// shortened version of minus: influence
        /// </summary>
        public static string CriteriaInfluenceMinus => GetResourceString("CriteriaInfluenceMinus");
        #endregion

        #region Progress strings
        /// <summary>
        /// Progress strings: Please wait while initializing suitability evaluation steps...
        /// </summary>
        public static string ProgressInitEvaluateMsg => GetResourceString("ProgressInitEvaluateMsg");

        /// <summary>
        /// Progress strings: Loading suitability evaluation...
        /// </summary>
        public static string ProgressLoadEvaluateMsg => GetResourceString("ProgressLoadEvaluateMsg");

        /// <summary>
        /// Progress strings: The following are criteria layers to evaluate: 
        /// </summary>
        public static string ProgressEvalLyrsMsg => GetResourceString("ProgressEvalLyrsMsg");

        /// <summary>
        /// Progress strings: Creating summary suitability map for Suitability tab...
        /// </summary>
        public static string ProgressEvalLeftMapMsg => GetResourceString("ProgressEvalLeftMapMsg");

        /// <summary>
        /// Progress strings: Creating summary suitability map for Compare tab...
        /// </summary>
        public static string ProgressEvalRightMapMsg => GetResourceString("ProgressEvalRightMapMsg");

        /// <summary>
        /// Progress strings: Final evaluation...
        /// </summary>
        public static string ProgressEvaluateUpdateMsg => GetResourceString("ProgressEvaluateUpdateMsg");

        /// <summary>
        /// Progress strings: Updating active views with results...
        /// </summary>
        public static string ProgressUpdateViewsMsg => GetResourceString("ProgressUpdateViewsMsg");

        /// <summary>
        /// Progress strings: Preparing to update the suitability evaluation...
        /// </summary>
        public static string ProgressUpdateQueryMsg => GetResourceString("ProgressUpdateQueryMsg");

        /// <summary>
        /// Progress strings: Disconnecting process...
        /// </summary>
        public static string ProgressUpdateBGMsg => GetResourceString("ProgressUpdateBGMsg");

        /// <summary>
        /// Progress strings: Please wait while project, map, remove all layers, create analysis task instance and seamless draw off...
        /// </summary>
        public static string ProgressEvaluateViewsMsg => GetResourceString("ProgressEvaluateViewsMsg");

        /// <summary>
        /// Progress strings: Initializing and seamless draw off to left view...
        /// </summary>
        public static string ProgressLeftViewDrawMsg => GetResourceString("ProgressLeftViewDrawMsg");

        /// <summary>
        /// Progress strings: Initializing and seamless draw off to right view...
        /// </summary>
        public static string ProgressRightViewDrawMsg => GetResourceString("ProgressRightViewDrawMsg");

        /// <summary>
        /// Progress strings: Halting evaluation processing, please wait...
        /// </summary>
        public static string ProgressDisconnectSuitMsg => GetResourceString("ProgressDisconnectSuitMsg");

        /// <summary>
        /// The title of statistic query layer used when criteria layer is added to map in the summary tab- 
        /// </summary>
        /// <returns>The text to use for criteria query layer name: Explore Criteria</returns>

        public static string CriteriaExploreStatisticQLName => GetResourceString("CriteriaExploreStatisticQLName");

        /// <returns>The text to use for influence query layer name: Criteria Influence</returns>
        public static string CriteriaInfluenceStatisticQLName => GetResourceString("CriteriaInfluenceStatisticQLName");
        #endregion

        #region Evaluate constants and resources

        /// <summary>
        /// Evaluate title: Evaluate
        /// </summary>
        public static string Evaluate => GetResourceString("Evaluate");

        /// <summary>
        /// Evaluate sub title: Evaluate suitability by area, point, table, or other dataset.
        /// </summary>
        public static string EvaluateSuitabilitySubTitle => GetResourceString("EvaluateSuitabilitySubTitle");

        /// <summary>
        /// Evaluate Model Name text: Model name:
        /// </summary>
        public static string EvaluateModelNameText => GetResourceString("EvaluateModelNameText");

        /// <summary>
        /// Evaluate Number of Criteria text: Number of criteria: 
        /// </summary>
        public static string EvaluateNumCritText => GetResourceString("EvaluateNumCritText");

        /// <summary>
        /// Evaluate Criteria header: Criteria
        /// </summary>
        public static string EvaluateCriteriaHdr => GetResourceString("EvaluateCriteriaHdr");

        /// <summary>
        /// Evaluate Criteria header: Weight
        /// </summary>
        public static string EvaluateWeightHdr => GetResourceString("EvaluateWeightHdr");

        /// <summary>
        /// Evaluate Criteria header: State
        /// </summary>
        public static string EvaluateStateHdr => GetResourceString("EvaluateStateHdr");

        /// <summary>
        /// Evaluate Number of Inputs Sources text: Number of input sources:
        /// </summary>
        public static string EvaluateNumISText => GetResourceString("EvaluateNumISText");

        /// <summary>
        /// Evaluate Suitability button: Suitability
        /// </summary>
        public static string EvaluateSuitabilityText => GetResourceString("EvaluateSuitabilityText");

        /// <summary>
        /// Evaluate button: Locate
        /// </summary>
        public static string EvaluateLocateText => GetResourceString("EvaluateLocateText");

        /// <summary>
        /// Evaluate Statistics button: Statistics
        /// </summary>
        public static string EvaluateStatisticsText => GetResourceString("EvaluateStatisticsText");

        /// <summary>
        /// Evaluate Explore Area button: Suitability areas
        /// </summary>
        public static string ExploreSuitAreas => GetResourceString("ExploreSuitAreas");

        /// <summary>
        /// Evaluate Explore Area button: Criteria areas
        /// </summary>
        public static string ExploreCritAreas => GetResourceString("ExploreCritAreas");

        /// <summary>
        /// Label for the layer used to summarize areas
        /// </summary>
        public static string LayerToSummAreas => GetResourceString("LayerToSummAreas");

        /// <summary>
        /// Statistic tab dialog: Range
        /// </summary>
        public static string StatisticRange => GetResourceString("StatisticRange");

        /// <summary>
        /// Statistic tab dialog: Sum
        /// </summary>
        public static string StatisticSum => GetResourceString("StatisticSum");

        /// <summary>
        /// Statistic tab dialog: Sum by area
        /// </summary>
        public static string StatisticSumByArea => GetResourceString("StatisticSumByArea");

        /// <summary>
        /// Statistic tab dialog: Sum normalized by area
        /// </summary>
        public static string StatisticSumNormalizedByArea => GetResourceString("StatisticSumNormalizedByArea");

        /// <summary>
        /// Statistic tab dialog: Value per suitability unit
        /// </summary>
        public static string StatisticValuePerSuitabilityUnit => GetResourceString("StatisticValuePerSuitabilityUnit");

        /// <summary>
        /// Statistic tab dialog: Most influential criterion
        /// </summary>
        public static string StatisticMostInfluCriterion => GetResourceString("StatisticMostInfluCriterion");

        /// <summary>
        /// Statistic tab dialog: Least influential criterion
        /// </summary>
        public static string StatisticLeastInfluCriterion => GetResourceString("StatisticLeastInfluCriterion");

        /// <summary>
        /// Label for criterion or transform choice
        /// </summary>
        public static string CriterionOrXfm => GetResourceString("CriterionOrXfm");

        /// <summary>
        /// Label for criterion values
        /// </summary>
        public static string CriterionValues => GetResourceString("CriterionValues");

        /// <summary>
        /// Title for validating suitability with observations
        /// </summary>
        public static string ValidateSuitWithObs => GetResourceString("ValidateSuitWithObs");

        /// <summary>
        /// Title for validating criteria with observations
        /// </summary>
        public static string ValidateCritWithObs => GetResourceString("ValidateCritWithObs");

        /// <summary>
        /// Label for validation data
        /// </summary>
        public static string ValidationData => GetResourceString("ValidationData");
        #endregion

        #region Summarize constants and resources

        /// <summary>
        /// the title of overview suitability change query layer used when criteria layer is added to map in the overview tab- 
        /// </summary>
        /// <returns>The text to use for summary raster query layer name: Suitability Model Change</returns>
        public static string OverviewSuitChangeLayerName => GetResourceString("OverviewSuitChangeLayerName");

        /// <summary>
        /// the title of overview suitability change query layer used when criteria layer is added to map in the overview tab- 
        /// </summary>
        /// <returns>The text to use for summary raster query layer name: Suitability Model Change</returns>
        public static string OverviewRemChangeLayerName => GetResourceString("OverviewRemChangeLayerName");

        /// <summary>
        /// the title of overview suitability change query layer used when criteria layer is added to map in the overview tab- 
        /// </summary>
        /// <returns>The text to use for summary raster query layer name: Suitability Model Change</returns>
        public static string OverviewPctChangeLayerName => GetResourceString("OverviewPctChangeLayerName");

        /// <summary>
        /// Threshold dialog: Criterion threshold
        /// </summary>
        public static string CriterionThresh => GetResourceString("CriterionThresh");

        /// <summary>
        /// Threshold dialog: Suitability threshold
        /// </summary>
        public static string SuitabilityThresh => GetResourceString("SuitabilityThresh");

        /// <summary>
        /// Prompt in dialog: Please select criterion to remove from evaluation!
        /// </summary>
        public static string SelMinusItemPrompt => GetResourceString("SelMinusItemPrompt");

        /// <summary>
        /// Apply button on threshold dialog
        /// </summary>
        public static string ApplyText => GetResourceString("ApplyText");
        #endregion

        #region Summarize Area and Criteria Summary Control constants

        /// <summary>
        /// Label for input background layer to be summarized
        /// </summary>
        public static string InputBGLayer => GetResourceString("InputBGLayer");

        /// <summary>
        /// Prompt for input background layer to be summarized
        /// </summary>
        public static string SelInputBGLayer => GetResourceString("SelInputBGLayer");

        /// <summary>
        /// Prompt for select field input background layer to be summarized
        /// </summary>
        public static string SelField => GetResourceString("SelField");

        /// <summary>
        /// A constant placeholder summarize dialog string used for error checking and labels
        /// </summary>
        public static string ValidationField => GetResourceString("ValidationField");

        /// <summary>
        /// Summary tab: Compute summary statistics for areas or points within a raster zones dataset and do accuracy assessment.
        /// </summary>
        public static string ComputeSAZones => GetResourceString("ComputeSAZones");

        /// <summary>
        /// Summary tab: Compute summary statistics for areas or points within a raster zones dataset and do accuracy assessment.
        /// </summary>
        public static string ComputeCAZones => GetResourceString("ComputeCAZones");

        /// <summary>
        /// A string used to find appended statistic name appended to zone area field - after userStatisticField {0}
        /// </summary>
        public static string ZoneArea => GetResourceString("ZoneArea");

        /// <summary>
        /// A string used to find appended statistic name appended to zone value field then - after userStatisticField {0}
        /// </summary>
        public static string ZoneValue => GetResourceString("ZoneValue");

        /// <summary>
        /// Title summarize suitability area statistics
        /// </summary>
        public static string SummarizeSuitabilityAreaStatisticQLName => GetResourceString("SummarizeSuitabilityAreaStatisticQLName");

        /// <summary>
        /// Title summarize criterion area statistics
        /// </summary>
        public static string SummarizeCriterionAreaStatisticQLName => GetResourceString("SummarizeCriterionAreaStatisticQLName");

        /// <summary>
        /// Prompt select intput zone data
        /// </summary>
        public static string SelInputZoneData => GetResourceString("SelInputZoneData");

        /// <summary>
        ///Prompt select input observation data
        /// </summary>
        public static string SelInputObsData => GetResourceString("SelInputObsData");

        // Label to indicate validation tab is running
        public static string ValidateSuitabilityStatisticQLName => GetResourceString("ValidateSuitabilityStatisticQLName");

        // Label to indicate validation tab is running
        public static string ValidateCriteriaStatisticQLName => GetResourceString("ValidateCriteriaStatisticQLName");

        /// <summary>
        /// Labels for the graphs
        /// </summary>
        public static string ObservationArea => GetResourceString("ObservationArea");
        #endregion       

        #region Locate Area Summary Control constants

        /// <summary>
        /// Label to evaluate data for Suitability and AggIndex
        /// </summary>
        public static string EvaluateLocateData => GetResourceString("EvaluateLocateData");

        /// <summary>
        /// Prompt locate values that exceed threshold distance
        /// </summary>
        public static string LocateSuitDist => GetResourceString("LocateSuitDist");

        /// <summary>
        /// Title for locate dialog
        /// </summary>
        public static string LocateSuitTitle => GetResourceString("LocateSuitTitle");

        /// <summary>
        /// Label for the locate columns
        /// </summary>
        public static string LocationRegion => GetResourceString("LocationRegion");

        /// <summary>
        /// Values in table, for transpose
        /// </summary>
        public static string LocateStatRegion => GetResourceString("LocateStatRegion");

        /// <summary>
        /// Suffix parenthesis to be appended after "Suitable locations" and "Range of suitable values"
        /// </summary>
        public static string SuitableLocationsText => GetResourceString("SuitableLocationsText");

        /// <summary>
        /// Progress message preparing the locate evaluation        
        /// </summary>
        public static string PrepLocateEval => GetResourceString("PrepLocateEval");

        /// <summary>
        /// The file prefix to use for the left suitability location query layer name *_Exp
        /// </summary>
        public static string EvalLocateExploreSuit => GetResourceString("EvalLocateExploreSuit");

        /// <summary>
        /// The file prefix to use for the right suitability location query layer name *_Exp
        /// </summary>
        public static string EvalLocateExploreCrit => GetResourceString("EvalLocateExploreCrit");

        /// <summary>
        /// Title of the locate suitability statistics
        /// </summary>
        public static string LocateSuitabilityStatisticQLName => GetResourceString("LocateSuitabilityStatisticQLName");

        /// <summary>
        /// Title of the locate criteria statistics
        /// </summary>
        public static string LocateCriteriaStatisticQLName => GetResourceString("LocateCriteriaStatisticQLName");
        #endregion

        #region ValidateTab
        // Values for use in UI
        public static string StatisticZoneArea => GetResourceString("StatisticZoneArea");

        /// <summary>
        /// Zone value label for the Validate tab UI. Like every property here it is
        /// expression-bodied, so GetResourceString runs again on each read and nothing is cached in
        /// this class; a culture change is picked up on the next read.
        /// </summary>
        public static string StatisticZoneValue => GetResourceString("StatisticZoneValue");

        /// <summary>
        /// Observation area label for the Validate tab UI. The key string must match the entry name
        /// in the resource table exactly, because the lookup goes by key.
        /// </summary>
        public static string StatisticObservationArea => GetResourceString("StatisticObservationArea");

        /// <summary>
        /// Label for the area per value per mean statistic. It is shown with
        /// SummarizeSAAreaPerValuePerMeanTip, so a new culture should translate both entries
        /// together.
        /// </summary>
        public static string StatisticAreaPerValuePerMean => GetResourceString("StatisticAreaPerValuePerMean");

        // Fixed field names associated for thresholding and value per unit computation
        public static string ThreshAreaField => GetResourceString("ThreshAreaField");

        /// <summary>
        /// Fixed field name for the value used in thresholding and value-per-unit computation. It
        /// is read from the resources like a label, so each culture's entry must still match the
        /// field name that other code writes and reads. It pairs with ThreshAreaField.
        /// </summary>
        public static string ThreshValueField => GetResourceString("ThreshValueField");

        // Values for use stratifying the suitability
        public static string AreaThreshValue => GetResourceString("AreaThreshValue");

        /// <summary>
        /// Value used when stratifying the suitability by value. A translated entry changes what
        /// this returns, so every culture must keep the text that the stratifying code expects.
        /// </summary>
        public static string ValueThreshValue => GetResourceString("ValueThreshValue");

        /// <summary>
        /// Value used when stratifying the suitability by mean. It belongs with AreaThreshValue and
        /// ValueThreshValue, and the same per-culture rule applies to all three.
        /// </summary>
        public static string MeanThreshValue => GetResourceString("MeanThreshValue");

        /// <summary>
        /// Progress message Mean suitability values within intervals...
        /// </summary>
        public static string ProgressMeanThreshMsg => GetResourceString("ProgressMeanThreshMsg");

        /// <summary>
        /// Warning message valid area statistic field
        /// </summary>
        public static string ValidAreaStatFieldMsg => GetResourceString("ValidAreaStatFieldMsg");

        // Strings for error checking
        public static string StatisticMagnitude => GetResourceString("StatisticMagnitude");

        // Statistic tab dialog: Random Pts
        public static string StatisticRandomPts => GetResourceString("StatisticRandomPts");

        // Statistic tab dialog: Category comparison
        public static string StatisticCategoryComparison => GetResourceString("StatisticCategoryComparison");

        // if training data with at least two explanatory variables - uses range
        public static string NeedMoreCriteriaMsg => GetResourceString("NeedMoreCriteriaMsg");

        // the title of point validation layer
        public static string ValidationPointStatsMsg => GetResourceString("ValidationPointStatsMsg");
        #endregion

        #region Graph strings
        /// <summary>
        /// Composite title: scatter plot
        /// </summary>
        public static string ScatterPlotTitlePart => GetResourceString("ScatterPlotTitlePart");

        /// <summary>
        ///Scatter plot x-axis label
        /// </summary>
        public static string ScatterPlotXLabel => GetResourceString("ScatterPlotXLabel");

        /// <summary>
        /// Text of to be used in composite labels
        /// </summary>
        public static string LabelTextOf => GetResourceString("LabelTextOf");

        /// <summary>
        /// txt by to be used in composite labels
        /// </summary>
        public static string LabelTextBy => GetResourceString("LabelTextBy");
        #endregion

        #region Map Change message box
        /// <summary>
        /// Tip for Suitability area on the map
        /// </summary>
        public static string SuitabilityMapTip => GetResourceString("SuitabilityMapTip");

        /// <summary>
        /// Tip for Locate area on the map
        /// </summary>
        public static string LocateMapTip => GetResourceString("LocateMapTip");
        #endregion

        #region Tab Tips

        /// <summary>
        /// Overview tooltip 1: Shows the change in coverage by criteria removals.
        /// </summary>
        public static string OverviewTabTip1 => GetResourceString("OverviewTabTip1");

        /// <summary>
        /// Overview tooltip 2: Shows the suitability areas.
        /// </summary>
        public static string OverviewTabTip2 => GetResourceString("OverviewTabTip2");

        /// <summary>
        /// Criteria tooltip1: Shows suitability statistics and allows mapping by criteria or influence.
        /// </summary>
        public static string CriteriaTabTip1 => GetResourceString("CriteriaTabTip1");

        /// <summary>
        /// Criteria tooltip2: Statistics table is dynamic-hover over cell and right-click for options. 
        /// </summary>
        public static string CriteriaTabTip2 => GetResourceString("CriteriaTabTip2");

        /// <summary>
        /// Summary tab tooltip1: Computes suitability and criteria statistics using thresholds or model removals
        /// </summary>
        public static string SummarizeTabTip1 => GetResourceString("SummarizeTabTip1");

        /// <summary>
        /// Summary tab tooltip2: Uses overlap areas from input zone raster or proximity to locations from input feature or raster
        /// </summary>
        public static string SummarizeTabTip2 => GetResourceString("SummarizeTabTip2");
        #endregion
        #region Validate Tab
        /// <summary>
        /// Validate tooltip1: Computes suitability and criteria statistics using thresholds or revoking model removals
        /// </summary>
        public static string ValidateTabTip1 => GetResourceString("ValidateTabTip1");

        /// <summary>
        /// Validate tooltip2: Uses overlap areas from input zone raster or proximity to locations from input feature or raster
        /// </summary>
        public static string ValidateTabTip2 => GetResourceString("ValidateTabTip2");
        #endregion

        #region Apply tooltip
        /// <summary>
        /// Apply tip
        /// </summary>
        public static string ApplyTip => GetResourceString("ApplyTip");
        #endregion

        /// <summary>
        /// Overview tab change in stdv tip 
        /// </summary>
        public static string OverviewChangeSuitTip => GetResourceString("OverviewChangeSuitTip");

        /// <summary>
        /// Overview tab change in stdv tip 
        /// </summary>
        public static string OverviewChangeRemTip => GetResourceString("OverviewChangeRemTip");

        /// <summary>
        /// Overview tab percent tip 
        /// </summary>
        public static string OverviewChangePctTip => GetResourceString("OverviewChangePctTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string StatisticSuitValuesTip => GetResourceString("StatisticSuitValuesTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string StatisticMeanTip => GetResourceString("StatisticMeanTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string StatisticRangeTip => GetResourceString("StatisticRangeTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string StatisticHighestValueTip => GetResourceString("StatisticHighestValueTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string StatisticHighestCriterionTip => GetResourceString("StatisticHighestCriterionTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string StatisticLowestValueTip => GetResourceString("StatisticLowestValueTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string StatisticLowestCriterionTip => GetResourceString("StatisticLowestCriterionTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string BaseCriteriaInfluenceValuesTip => GetResourceString("BaseCriteriaInfluenceValuesTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string BaseCriteriaInfluenceHHSTip => GetResourceString("BaseCriteriaInfluenceHHSTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string BaseCriteriaInfluenceLLSTip => GetResourceString("BaseCriteriaInfluenceLLSTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string BaseCriteriaInfluenceHLSTip => GetResourceString("BaseCriteriaInfluenceHLSTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string BaseCriteriaInfluenceLHSTip => GetResourceString("BaseCriteriaInfluenceLHSTip");

        /// <summary>
        /// Tip for Criteria tab
        /// </summary>
        public static string WeightedTransformedValuesTip => GetResourceString("WeightedTransformedValuesTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string WeightedTransformCriteriaPctContribTip => GetResourceString("WeightedTransformCriteriaPctContribTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string WeightedTransformCriteriaFromMeanTip => GetResourceString("WeightedTransformCriteriaFromMeanTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string WeightedTransformCriteriaHHSTip => GetResourceString("WeightedTransformCriteriaHHSTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string WeightedTransformCriteriaLLSTip => GetResourceString("WeightedTransformCriteriaLLSTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string WeightedTransformCriteriaHLSTip => GetResourceString("WeightedTransformCriteriaHLSTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string WeightedTransformCriteriaLHSTip => GetResourceString("WeightedTransformCriteriaLHSTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string WeightedTransformCriteriaMinusTip => GetResourceString("WeightedTransformCriteriaMinusTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSASuitValuesTip => GetResourceString("SummarizeSASuitValuesTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSASumTip => GetResourceString("SummarizeSASumTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSAZoneAreaTip => GetResourceString("SummarizeSAZoneAreaTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSASumNormalizedByAreaTip => GetResourceString("SummarizeSASumNormalizedByAreaTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSAZoneValueTip => GetResourceString("SummarizeSAZoneValueTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSAValuePerSuitabilityUnitTip => GetResourceString("SummarizeSAValuePerSuitabilityUnitTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSAAreaPerValuePerMeanTip => GetResourceString("SummarizeSAAreaPerValuePerMeanTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSAStdvTip => GetResourceString("SummarizeSAStdvTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSARangeTip => GetResourceString("SummarizeSARangeTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSAHighestValueTip => GetResourceString("SummarizeSAHighestValueTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSAMostInfluCriterionTip => GetResourceString("SummarizeSAMostInfluCriterionTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSALowestValueTip => GetResourceString("SummarizeSALowestValueTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeSALeastInfluCriterionTip => GetResourceString("SummarizeSALeastInfluCriterionTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeCAWXFMValuesTip => GetResourceString("SummarizeCAWXFMValuesTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeCAWXFMSumTip => GetResourceString("SummarizeCAWXFMSumTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeCAWXFMSumNormalizedByAreaTip => GetResourceString("SummarizeCAWXFMSumNormalizedByAreaTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeCAWXFMRangeTip => GetResourceString("SummarizeCAWXFMRangeTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeCAWXFMStdvTip => GetResourceString("SummarizeCAWXFMStdvTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeCAWXFMHighestValueTip => GetResourceString("SummarizeCAWXFMHighestValueTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeCAWXFMLowestValueTip => GetResourceString("SummarizeCAWXFMLowestValueTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeCACritValuesTip => GetResourceString("SummarizeCACritValuesTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeCACritMeanTip => GetResourceString("SummarizeCACritMeanTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeCACritHighestValueTip => GetResourceString("SummarizeCACritHighestValueTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string SummarizeCACritLowestValueTip => GetResourceString("SummarizeCACritLowestValueTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string ValidateSANoFeatSuitValuesTip => GetResourceString("ValidateSANoFeatSuitValuesTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string ValidateCANoFeatCritValuesTip => GetResourceString("ValidateCANoFeatCritValuesTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string ValidateCANoFeatWXFMValuesTip => GetResourceString("ValidateCANoFeatWXFMValuesTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string ValidateSAPolySuitValuesTip => GetResourceString("ValidateSAPolySuitValuesTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string ValidateSAPolySumTip => GetResourceString("ValidateSAPolySumTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string ValidateSAPolyObservationAreaTip => GetResourceString("ValidateSAPolyObservationAreaTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string ValidateSAPolySumNormalizedByAreaTip => GetResourceString("ValidateSAPolySumNormalizedByAreaTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string ValidateSAPolyRangeTip => GetResourceString("ValidateSAPolyRangeTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string ValidateSAPolyStdvTip => GetResourceString("ValidateSAPolyStdvTip");

        /// <summary>
        /// Tip for Statistics tab
        /// </summary>
        public static string ValidateSAPolyHighestValueTip => GetResourceString("ValidateSAPolyHighestValueTip");
        #endregion
    }
}
