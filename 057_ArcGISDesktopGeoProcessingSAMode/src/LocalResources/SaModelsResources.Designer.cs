namespace ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources {
    using System;
    
    
    internal partial class SaModelsResources {
        
        public static string ValidateSAPolyMostInfluCriterionTip {
            get {
                return GetResourceString("ValidateSAPolyMostInfluCriterionTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPolyLowestValueTip {
            get {
                return GetResourceString("ValidateSAPolyLowestValueTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPolyLeastInfluCriterionTip {
            get {
                return GetResourceString("ValidateSAPolyLeastInfluCriterionTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointOIDSuitValuesTip {
            get {
                return GetResourceString("ValidateSAPointOIDSuitValuesTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointOIDMagnitudeTip {
            get {
                return GetResourceString("ValidateSAPointOIDMagnitudeTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointOIDRandomPtsTip {
            get {
                return GetResourceString("ValidateSAPointOIDRandomPtsTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointSuitValuesTip {
            get {
                return GetResourceString("ValidateSAPointSuitValuesTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointMagnitudeTip {
            get {
                return GetResourceString("ValidateSAPointMagnitudeTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointCategoryComparisonTip {
            get {
                return GetResourceString("ValidateSAPointCategoryComparisonTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointMeanTip {
            get {
                return GetResourceString("ValidateSAPointMeanTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointRangeTip {
            get {
                return GetResourceString("ValidateSAPointRangeTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointStdvTip {
            get {
                return GetResourceString("ValidateSAPointStdvTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointHighestValueTip {
            get {
                return GetResourceString("ValidateSAPointHighestValueTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointMostInfluCriterionTip {
            get {
                return GetResourceString("ValidateSAPointMostInfluCriterionTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointLowestValueTip {
            get {
                return GetResourceString("ValidateSAPointLowestValueTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateSAPointLeastInfluCriterionTip {
            get {
                return GetResourceString("ValidateSAPointLeastInfluCriterionTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolyCriterionValuesTip {
            get {
                return GetResourceString("ValidateCAPolyCriterionValuesTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolyMeanTip {
            get {
                return GetResourceString("ValidateCAPolyMeanTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolyHighestValueTip {
            get {
                return GetResourceString("ValidateCAPolyHighestValueTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolyLowestValueTip {
            get {
                return GetResourceString("ValidateCAPolyLowestValueTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolyWXFMValuesTip {
            get {
                return GetResourceString("ValidateCAPolyWXFMValuesTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolyWXFMSumTip {
            get {
                return GetResourceString("ValidateCAPolyWXFMSumTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolyWXFMMeanTip {
            get {
                return GetResourceString("ValidateCAPolyWXFMMeanTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolyWXFMRangeTip {
            get {
                return GetResourceString("ValidateCAPolyWXFMRangeTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolySumTip {
            get {
                return GetResourceString("ValidateCAPolySumTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolyWXFMStdvTip {
            get {
                return GetResourceString("ValidateCAPolyWXFMStdvTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolyWXFMHighestValueTip {
            get {
                return GetResourceString("ValidateCAPolyWXFMHighestValueTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPolyWXFMLowestValueTip {
            get {
                return GetResourceString("ValidateCAPolyWXFMLowestValueTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointOIDCriterionValuesTip {
            get {
                return GetResourceString("ValidateCAPointOIDCriterionValuesTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointOIDMagnitudeTip {
            get {
                return GetResourceString("ValidateCAPointOIDMagnitudeTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointOIDRandomPtsTip {
            get {
                return GetResourceString("ValidateCAPointOIDRandomPtsTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointOIDWXFMValuesTip {
            get {
                return GetResourceString("ValidateCAPointOIDWXFMValuesTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointOIDWXFMMagnitudeTip {
            get {
                return GetResourceString("ValidateCAPointOIDWXFMMagnitudeTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointOIDWXFMRandomPtsTip {
            get {
                return GetResourceString("ValidateCAPointOIDWXFMRandomPtsTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointCriterionValuesTip {
            get {
                return GetResourceString("ValidateCAPointCriterionValuesTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointMagnitudeTip {
            get {
                return GetResourceString("ValidateCAPointMagnitudeTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointCategoryComparisonTip {
            get {
                return GetResourceString("ValidateCAPointCategoryComparisonTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointMeanTip {
            get {
                return GetResourceString("ValidateCAPointMeanTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointRangeTip {
            get {
                return GetResourceString("ValidateCAPointRangeTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointStdvTip {
            get {
                return GetResourceString("ValidateCAPointStdvTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointHighestValueTip {
            get {
                return GetResourceString("ValidateCAPointHighestValueTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointLowestValueTip {
            get {
                return GetResourceString("ValidateCAPointLowestValueTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointWXFMValuesTip {
            get {
                return GetResourceString("ValidateCAPointWXFMValuesTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointWXFMMagnitudeTip {
            get {
                return GetResourceString("ValidateCAPointWXFMMagnitudeTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointWXFMCategoryComparisonTip {
            get {
                return GetResourceString("ValidateCAPointWXFMCategoryComparisonTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointWXFMMeanTip {
            get {
                return GetResourceString("ValidateCAPointWXFMMeanTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointWXFMRangeTip {
            get {
                return GetResourceString("ValidateCAPointWXFMRangeTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointWXFMStdvTip {
            get {
                return GetResourceString("ValidateCAPointWXFMStdvTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointWXFMHighestValueTip {
            get {
                return GetResourceString("ValidateCAPointWXFMHighestValueTip", Array.Empty<string>());
            }
        }
        
        public static string ValidateCAPointWXFMLowestValueTip {
            get {
                return GetResourceString("ValidateCAPointWXFMLowestValueTip", Array.Empty<string>());
            }
        }
        
        public static string LocateSASuitValuesTip {
            get {
                return GetResourceString("LocateSASuitValuesTip", Array.Empty<string>());
            }
        }
        
        public static string LocateSAUniqueValuesTip {
            get {
                return GetResourceString("LocateSAUniqueValuesTip", Array.Empty<string>());
            }
        }
        
        public static string LocateSASumTip {
            get {
                return GetResourceString("LocateSASumTip", Array.Empty<string>());
            }
        }
        
        public static string LocateSAMeanTip {
            get {
                return GetResourceString("LocateSAMeanTip", Array.Empty<string>());
            }
        }
        
        public static string LocateSARangeTip {
            get {
                return GetResourceString("LocateSARangeTip", Array.Empty<string>());
            }
        }
        
        public static string LocateSAStdvTip {
            get {
                return GetResourceString("LocateSAStdvTip", Array.Empty<string>());
            }
        }
        
        public static string LocateSAHighestValueTip {
            get {
                return GetResourceString("LocateSAHighestValueTip", Array.Empty<string>());
            }
        }
        
        public static string LocateSAMostInfluCriterionTip {
            get {
                return GetResourceString("LocateSAMostInfluCriterionTip", Array.Empty<string>());
            }
        }
        
        public static string LocateSALowestValueTip {
            get {
                return GetResourceString("LocateSALowestValueTip", Array.Empty<string>());
            }
        }
        
        public static string LocateSALeastInfluCriterionTip {
            get {
                return GetResourceString("LocateSALeastInfluCriterionTip", Array.Empty<string>());
            }
        }
        
        public static string LocateCACritValuesTip {
            get {
                return GetResourceString("LocateCACritValuesTip", Array.Empty<string>());
            }
        }
        
        public static string LocateCAMeanTip {
            get {
                return GetResourceString("LocateCAMeanTip", Array.Empty<string>());
            }
        }
        
        public static string LocateCAHighestValueTip {
            get {
                return GetResourceString("LocateCAHighestValueTip", Array.Empty<string>());
            }
        }
        
        public static string LocateCALowestValueTip {
            get {
                return GetResourceString("LocateCALowestValueTip", Array.Empty<string>());
            }
        }
        
        public static string LocateCAWXFMValuesTip {
            get {
                return GetResourceString("LocateCAWXFMValuesTip", Array.Empty<string>());
            }
        }
        
        public static string LocateCAWXFMSumTip {
            get {
                return GetResourceString("LocateCAWXFMSumTip", Array.Empty<string>());
            }
        }
        
        public static string LocateCAWXFMMeanTip {
            get {
                return GetResourceString("LocateCAWXFMMeanTip", Array.Empty<string>());
            }
        }
        
        public static string LocateCAWXFMRangeTip {
            get {
                return GetResourceString("LocateCAWXFMRangeTip", Array.Empty<string>());
            }
        }
        
        public static string LocateCAWXFMStdvTip {
            get {
                return GetResourceString("LocateCAWXFMStdvTip", Array.Empty<string>());
            }
        }
        
        public static string LocateCAWXFMHighestValueTip {
            get {
                return GetResourceString("LocateCAWXFMHighestValueTip", Array.Empty<string>());
            }
        }
        
        public static string LocateCAWXFMLowestValueTip {
            get {
                return GetResourceString("LocateCAWXFMLowestValueTip", Array.Empty<string>());
            }
        }
        
        public static string ValidatePointsBoxPlotTitle {
            get {
                return GetResourceString("ValidatePointsBoxPlotTitle", Array.Empty<string>());
            }
        }
        
        public static string ObservedPointsLabel {
            get {
                return GetResourceString("ObservedPointsLabel", Array.Empty<string>());
            }
        }
        
        public static string RandomPointsLabel {
            get {
                return GetResourceString("RandomPointsLabel", Array.Empty<string>());
            }
        }
        
        public static string PointsCategoryHdr {
            get {
                return GetResourceString("PointsCategoryHdr", Array.Empty<string>());
            }
        }
        
        public static string PointsCountHdr {
            get {
                return GetResourceString("PointsCountHdr", Array.Empty<string>());
            }
        }
        
        public static string PointsMinHdr {
            get {
                return GetResourceString("PointsMinHdr", Array.Empty<string>());
            }
        }
        
        public static string PointsMaxHdr {
            get {
                return GetResourceString("PointsMaxHdr", Array.Empty<string>());
            }
        }
        
        public static string PointsMeanHdr {
            get {
                return GetResourceString("PointsMeanHdr", Array.Empty<string>());
            }
        }
        
        public static string PointsStdvHdr {
            get {
                return GetResourceString("PointsStdvHdr", Array.Empty<string>());
            }
        }
        
        public static string StatPlotTabTip {
            get {
                return GetResourceString("StatPlotTabTip", Array.Empty<string>());
            }
        }
        
        public static string HistogramTabTip {
            get {
                return GetResourceString("HistogramTabTip", Array.Empty<string>());
            }
        }
        
        public static string StatisticsTabTip {
            get {
                return GetResourceString("StatisticsTabTip", Array.Empty<string>());
            }
        }
        
        public static string QueryTabTip {
            get {
                return GetResourceString("QueryTabTip", Array.Empty<string>());
            }
        }
        
        public static string RandomPointsPrompt {
            get {
                return GetResourceString("RandomPointsPrompt", Array.Empty<string>());
            }
        }
        
        public static string RandomPointsTip {
            get {
                return GetResourceString("RandomPointsTip", Array.Empty<string>());
            }
        }
        
        public static string ModelAlreadyUsed {
            get {
                return GetResourceString("ModelAlreadyUsed", Array.Empty<string>());
            }
        }
        
        public static string ObserverPointsLegend {
            get {
                return GetResourceString("ObserverPointsLegend", Array.Empty<string>());
            }
        }
        
        public static string RandomPointsLegend {
            get {
                return GetResourceString("RandomPointsLegend", Array.Empty<string>());
            }
        }
        
        public static string RandomPointCountMsg {
            get {
                return GetResourceString("RandomPointCountMsg", Array.Empty<string>());
            }
        }
        
        public static string RestrictedLocLabel {
            get {
                return GetResourceString("RestrictedLocLabel", Array.Empty<string>());
            }
        }
        
        public static string RestrictedAreasGroupName {
            get {
                return GetResourceString("RestrictedAreasGroupName", Array.Empty<string>());
            }
        }
        
        public static string RestrictedMapLayerName {
            get {
                return GetResourceString("RestrictedMapLayerName", Array.Empty<string>());
            }
        }
        
        public static string RestrictedMaskLayerName {
            get {
                return GetResourceString("RestrictedMaskLayerName", Array.Empty<string>());
            }
        }
        
        public static string RestrictedForPrefix {
            get {
                return GetResourceString("RestrictedForPrefix", Array.Empty<string>());
            }
        }
        
        public static string ProgressRestrictedAreasMsg {
            get {
                return GetResourceString("ProgressRestrictedAreasMsg", Array.Empty<string>());
            }
        }
        
        public static string RestrictedQueryAddClauseMsg {
            get {
                return GetResourceString("RestrictedQueryAddClauseMsg", Array.Empty<string>());
            }
        }
        
        public static string ApplyRestrictedLabel {
            get {
                return GetResourceString("ApplyRestrictedLabel", Array.Empty<string>());
            }
        }
        
        public static string ApplyRestrictedTip {
            get {
                return GetResourceString("ApplyRestrictedTip", Array.Empty<string>());
            }
        }
        
        public static string UseVisionDefShades {
            get {
                return GetResourceString("UseVisionDefShades", Array.Empty<string>());
            }
        }
        
        public static string SourcesCriteriaEmpty2 {
            get {
                return GetResourceString("SourcesCriteriaEmpty2", Array.Empty<string>());
            }
        }
        
        public static string SourcesCriteriaEmpty3 {
            get {
                return GetResourceString("SourcesCriteriaEmpty3", Array.Empty<string>());
            }
        }
        
        public static string SourcesCriteriaEmpty4 {
            get {
                return GetResourceString("SourcesCriteriaEmpty4", Array.Empty<string>());
            }
        }
        
        public static string SourcesCriteriaEmpty5 {
            get {
                return GetResourceString("SourcesCriteriaEmpty5", Array.Empty<string>());
            }
        }
        
        public static string SourcesSubmodelsEmpty2 {
            get {
                return GetResourceString("SourcesSubmodelsEmpty2", Array.Empty<string>());
            }
        }
        
        public static string SourcesSubmodelsEmpty3 {
            get {
                return GetResourceString("SourcesSubmodelsEmpty3", Array.Empty<string>());
            }
        }
        
        public static string SourcesSubmodelsEmpty5 {
            get {
                return GetResourceString("SourcesSubmodelsEmpty5", Array.Empty<string>());
            }
        }
        
        public static string GenerateReportMsg {
            get {
                return GetResourceString("GenerateReportMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressGetReportLayersMsg {
            get {
                return GetResourceString("ProgressGetReportLayersMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressBuildingReportMsg {
            get {
                return GetResourceString("ProgressBuildingReportMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingCritMsg {
            get {
                return GetResourceString("ProgressExportingCritMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingXFMMsg {
            get {
                return GetResourceString("ProgressExportingXFMMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingSuitMsg {
            get {
                return GetResourceString("ProgressExportingSuitMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingLocMsg {
            get {
                return GetResourceString("ProgressExportingLocMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingMsg {
            get {
                return GetResourceString("ProgressExportingMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressCreatingReportMsg {
            get {
                return GetResourceString("ProgressCreatingReportMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingCritLegendMsg {
            get {
                return GetResourceString("ProgressExportingCritLegendMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingXFMLegendMsg {
            get {
                return GetResourceString("ProgressExportingXFMLegendMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingSuitLegendMsg {
            get {
                return GetResourceString("ProgressExportingSuitLegendMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingLocLegendMsg {
            get {
                return GetResourceString("ProgressExportingLocLegendMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingXFMChartMsg {
            get {
                return GetResourceString("ProgressExportingXFMChartMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingSuitChartMsg {
            get {
                return GetResourceString("ProgressExportingSuitChartMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressExportingLocChartMsg {
            get {
                return GetResourceString("ProgressExportingLocChartMsg", Array.Empty<string>());
            }
        }
        
        public static string ProgressUpdRepTableMsg {
            get {
                return GetResourceString("ProgressUpdRepTableMsg", Array.Empty<string>());
            }
        }
        
        public static string LastAppliedLabel {
            get {
                return GetResourceString("LastAppliedLabel", Array.Empty<string>());
            }
        }
        
        public static string LastAppliedTip {
            get {
                return GetResourceString("LastAppliedTip", Array.Empty<string>());
            }
        }
        
        public static string ModelReportDlgTitle {
            get {
                return GetResourceString("ModelReportDlgTitle", Array.Empty<string>());
            }
        }
        
        public static string ReportItemLabel {
            get {
                return GetResourceString("ReportItemLabel", Array.Empty<string>());
            }
        }
        
        public static string ReportItemNames {
            get {
                return GetResourceString("ReportItemNames", Array.Empty<string>());
            }
        }
        
        public static string SumRepFilename {
            get {
                return GetResourceString("SumRepFilename", Array.Empty<string>());
            }
        }
        
        public static string GenerateReportLabel {
            get {
                return GetResourceString("GenerateReportLabel", Array.Empty<string>());
            }
        }
        
        public static string ReportItemNotesLabel {
            get {
                return GetResourceString("ReportItemNotesLabel", Array.Empty<string>());
            }
        }
        
        public static string CloseUserTextTip {
            get {
                return GetResourceString("CloseUserTextTip", Array.Empty<string>());
            }
        }
        
        public static string ItemUserTextLabel {
            get {
                return GetResourceString("ItemUserTextLabel", Array.Empty<string>());
            }
        }
        
        public static string CriteriaCharsLabel {
            get {
                return GetResourceString("CriteriaCharsLabel", Array.Empty<string>());
            }
        }
        
        public static string CriteriaMaxCharsLabel {
            get {
                return GetResourceString("CriteriaMaxCharsLabel", Array.Empty<string>());
            }
        }
        
        public static string EraseUserTextTip {
            get {
                return GetResourceString("EraseUserTextTip", Array.Empty<string>());
            }
        }
        
        public static string ResetUserTextTip {
            get {
                return GetResourceString("ResetUserTextTip", Array.Empty<string>());
            }
        }
        
        public static string ReportItemNotesTip {
            get {
                return GetResourceString("ReportItemNotesTip", Array.Empty<string>());
            }
        }
        
        public static string PreferenceGauss {
            get {
                return GetResourceString("PreferenceGauss", Array.Empty<string>());
            }
        }
        
        public static string PreferenceSmall {
            get {
                return GetResourceString("PreferenceSmall", Array.Empty<string>());
            }
        }
        
        public static string PreferenceLarge {
            get {
                return GetResourceString("PreferenceLarge", Array.Empty<string>());
            }
        }
        
        public static string PreferenceNear {
            get {
                return GetResourceString("PreferenceNear", Array.Empty<string>());
            }
        }
        
        public static string PreferenceMSSmall {
            get {
                return GetResourceString("PreferenceMSSmall", Array.Empty<string>());
            }
        }
        
        public static string PreferenceMSLarge {
            get {
                return GetResourceString("PreferenceMSLarge", Array.Empty<string>());
            }
        }
        
        public static string PreferenceLinear {
            get {
                return GetResourceString("PreferenceLinear", Array.Empty<string>());
            }
        }
        
        public static string PreferenceSymLinear {
            get {
                return GetResourceString("PreferenceSymLinear", Array.Empty<string>());
            }
        }
        
        public static string PreferenceExpo {
            get {
                return GetResourceString("PreferenceExpo", Array.Empty<string>());
            }
        }
        
        public static string PreferenceLog {
            get {
                return GetResourceString("PreferenceLog", Array.Empty<string>());
            }
        }
        
        public static string PreferencePower {
            get {
                return GetResourceString("PreferencePower", Array.Empty<string>());
            }
        }
        
        public static string PreferenceLogGrow {
            get {
                return GetResourceString("PreferenceLogGrow", Array.Empty<string>());
            }
        }
        
        public static string PreferenceLogDecay {
            get {
                return GetResourceString("PreferenceLogDecay", Array.Empty<string>());
            }
        }
        
        public static string PreferenceUniqCat {
            get {
                return GetResourceString("PreferenceUniqCat", Array.Empty<string>());
            }
        }
        
        public static string PreferenceRangeCls {
            get {
                return GetResourceString("PreferenceRangeCls", Array.Empty<string>());
            }
        }
        
        public static string ContXFMTypeLabel {
            get {
                return GetResourceString("ContXFMTypeLabel", Array.Empty<string>());
            }
        }
        
        public static string ContXFMTypeValue {
            get {
                return GetResourceString("ContXFMTypeValue", Array.Empty<string>());
            }
        }
        
        public static string ContXFMInvLabel {
            get {
                return GetResourceString("ContXFMInvLabel", Array.Empty<string>());
            }
        }
        
        public static string YesLabel {
            get {
                return GetResourceString("YesLabel", Array.Empty<string>());
            }
        }
        
        public static string NoLabel {
            get {
                return GetResourceString("NoLabel", Array.Empty<string>());
            }
        }
        
        public static string BrowseReportFile {
            get {
                return GetResourceString("BrowseReportFile", Array.Empty<string>());
            }
        }
        
        public static string SumReportFileErrorTip {
            get {
                return GetResourceString("SumReportFileErrorTip", Array.Empty<string>());
            }
        }
        
        public static string SumReportFileWarningTip {
            get {
                return GetResourceString("SumReportFileWarningTip", Array.Empty<string>());
            }
        }
        
        public static string ViewReportLabel {
            get {
                return GetResourceString("ViewReportLabel", Array.Empty<string>());
            }
        }
        
        public static string ViewReportTip {
            get {
                return GetResourceString("ViewReportTip", Array.Empty<string>());
            }
        }
        
        public static string CloseReportTip {
            get {
                return GetResourceString("CloseReportTip", Array.Empty<string>());
            }
        }
        
        public static string GenerateReportTip {
            get {
                return GetResourceString("GenerateReportTip", Array.Empty<string>());
            }
        }
        
        public static string SumoLabel {
            get {
                return GetResourceString("SumoLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummMainLabel {
            get {
                return GetResourceString("ExecSummMainLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummSumoLabel {
            get {
                return GetResourceString("ExecSummSumoLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummInpLabel {
            get {
                return GetResourceString("ExecSummInpLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummStatLabel {
            get {
                return GetResourceString("ExecSummStatLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummAvgStatLabel {
            get {
                return GetResourceString("ExecSummAvgStatLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummRegSpecLabel {
            get {
                return GetResourceString("ExecSummRegSpecLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummCritLabel {
            get {
                return GetResourceString("ExecSummCritLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummPrefLabel {
            get {
                return GetResourceString("ExecSummPrefLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummWtsLabel {
            get {
                return GetResourceString("ExecSummWtsLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummMinLabel {
            get {
                return GetResourceString("ExecSummMinLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummMaxLabel {
            get {
                return GetResourceString("ExecSummMaxLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummMeanLabel {
            get {
                return GetResourceString("ExecSummMeanLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummCSizLabel {
            get {
                return GetResourceString("ExecSummCSizLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummColsLabel {
            get {
                return GetResourceString("ExecSummColsLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummRowsLabel {
            get {
                return GetResourceString("ExecSummRowsLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummNumRegLabel {
            get {
                return GetResourceString("ExecSummNumRegLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummNumCellsLabel {
            get {
                return GetResourceString("ExecSummNumCellsLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummTotSuitLabel {
            get {
                return GetResourceString("ExecSummTotSuitLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummAverageLabel {
            get {
                return GetResourceString("ExecSummAverageLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummMedianLabel {
            get {
                return GetResourceString("ExecSummMedianLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummHighestLabel {
            get {
                return GetResourceString("ExecSummHighestLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummLowestLabel {
            get {
                return GetResourceString("ExecSummLowestLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummLTTotAreaLabel {
            get {
                return GetResourceString("ExecSummLTTotAreaLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummLTAreaUnitsLabel {
            get {
                return GetResourceString("ExecSummLTAreaUnitsLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummLTNumRegLabel {
            get {
                return GetResourceString("ExecSummLTNumRegLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummLTRegMinLabel {
            get {
                return GetResourceString("ExecSummLTRegMinLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummLTRegMaxLabel {
            get {
                return GetResourceString("ExecSummLTRegMaxLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummLTMinDistLabel {
            get {
                return GetResourceString("ExecSummLTMinDistLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummLTMaxDistLabel {
            get {
                return GetResourceString("ExecSummLTMaxDistLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummLTDistUnitsLabel {
            get {
                return GetResourceString("ExecSummLTDistUnitsLabel", Array.Empty<string>());
            }
        }
        
        public static string ExecSummLTExistRegLabel {
            get {
                return GetResourceString("ExecSummLTExistRegLabel", Array.Empty<string>());
            }
        }
        
        public static string FlowDiagTitleLabel {
            get {
                return GetResourceString("FlowDiagTitleLabel", Array.Empty<string>());
            }
        }
        
        public static string FlowDiagLabel {
            get {
                return GetResourceString("FlowDiagLabel", Array.Empty<string>());
            }
        }
        
        public static string FlowDiagBaseCritLabel {
            get {
                return GetResourceString("FlowDiagBaseCritLabel", Array.Empty<string>());
            }
        }
        
        public static string FlowDiagTransformLabel {
            get {
                return GetResourceString("FlowDiagTransformLabel", Array.Empty<string>());
            }
        }
        
        public static string FlowDiagWeightLabel {
            get {
                return GetResourceString("FlowDiagWeightLabel", Array.Empty<string>());
            }
        }
        
        public static string FlowDiagLocateLabel {
            get {
                return GetResourceString("FlowDiagLocateLabel", Array.Empty<string>());
            }
        }
        
        public static string FlowDiagEvaluateLabel {
            get {
                return GetResourceString("FlowDiagEvaluateLabel", Array.Empty<string>());
            }
        }
    }
}
