namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources {
    using System;
    using System.Globalization;
    using System.Resources;
    using System.Text.RegularExpressions;

    internal class CommandsRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Transportation.LocalResources.CommandsRes", typeof(CommandsRes).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Get the resource string for the given key and replace the occurrences of tokens with values
        /// if the appname is not "ArcGIS Pro" then replace all occurrences of "ArcGIS Pro" with the appname
        /// </summary>
        /// <param name="key">Key for the resource</param>
        /// <param name="tokens">Tokens to replace</param>
        /// <returns>Localized string</returns>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static String GetResourceString(string key, params string[] tokens)
        {
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);

            for (var i = 0; i < tokens.Length; i += 2) {
                str = str.Replace(tokens[i], tokens[i + 1]);
            }

            if (Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                //replace all occurrences of ArcGIS Pro, but don't touch ElraVo.exe, 
                //or help site or http etc, or $/ArcGIS Pro or ArcGIS Pro\\ or ArcGIS Pro"
                //look for \b before and after e.g "ArcGIS Pro" is the only thing we want to match
                try {
                    str = Regex.Replace(str, @"\bArcGIS Pro\b", Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return str;
        }

        public static string NALayers_Selected_Multiple {
            get {
                return GetResourceString("NALayers_Selected_Multiple");
            }
        }

        public static string NALayers_Selected_None {
            get {
                return GetResourceString("NALayers_Selected_None");
            }
        }

        public static string Delete_Confirm_Message {
            get {
                return GetResourceString("Delete_Confirm_Message");
            }
        }

        public static string Delete_Confirm_Title {
            get {
                return GetResourceString("Delete_Confirm_Title");
            }
        }
        public static string DelimitedComparableValuesDescription_EmptySet {
            get {
                return GetResourceString("DelimitedComparableValuesDescription_EmptySet");
            }
        }

        public static string HeaderValuePairFormat2ArgHeaderAndValue {
            get {
                return GetResourceString("HeaderValuePairFormat2ArgHeaderAndValue");
            }
        }

        public static string AccumulateAttributesHeader {
            get {
                return GetResourceString("AccumulateAttributesHeader");
            }
        }
        public static string AccumulateCandidateCostAttributeHeader {
            get {
                return GetResourceString("AccumulateCandidateCostAttributeHeader");
            }
        }
        public static string AccumulateAttributeItemState_Off {
            get {
                return GetResourceString("AccumulateAttributeItemState_Off");
            }
        }

        public static string AccumulateAttributeItemState_On {
            get {
                return GetResourceString("AccumulateAttributeItemState_On");
            }
        }

        public static string AccumulateAttributeItemState_Partial {
            get {
                return GetResourceString("AccumulateAttributeItemState_Partial");
            }
        }

        public static string AccumulateAttributeItem_AdornedDescriptionFormat2ArgNameAndState {
            get {
                return GetResourceString("AccumulateAttributeItem_AdornedDescriptionFormat2ArgNameAndState");
            }
        }

        public static string ExcludeSourcesHeader {
            get {
                return GetResourceString("ExcludeSourcesHeader");
            }
        }

        public static string PolygonTrimDistanceHeader {
            get {
                return GetResourceString("PolygonTrimDistanceHeader");
            }
        }

        public static string Error_NumberConversion_AboveMaxValueFormat1Arg {
            get {
                return GetResourceString("Error_NumberConversion_AboveMaxValueFormat1Arg");
            }
        }

        public static string Error_NumberConversion_BelowMinValueFormat1Arg {
            get {
                return GetResourceString("Error_NumberConversion_BelowMinValueFormat1Arg");
            }
        }

        public static string Error_NumberConversion_EmptyValue {
            get {
                return GetResourceString("Error_NumberConversion_EmptyValue");
            }
        }

        public static string Error_NumberConversion_NegativeValue {
            get {
                return GetResourceString("Error_NumberConversion_NegativeValue");
            }
        }

        public static string Error_NumberConversion_ZeroValue {
            get {
                return GetResourceString("Error_NumberConversion_ZeroValue");
            }
        }

        public static string Error_PolygonTrimDistance_MagnitudeHeader {
            get {
                return GetResourceString("Error_PolygonTrimDistance_MagnitudeHeader");
            }
        }

        public static string Error_NumberConversion_InvalidFormat {
            get {
                return GetResourceString("Error_NumberConversion_InvalidFormat");
            }
        }

        public static string ReferenceTimeZoneHeader {
            get {
                return GetResourceString("ReferenceTimeZoneHeader");
            }
        }

        public static string PenaltyFactorType_Custom {
            get {
                return GetResourceString("PenaltyFactorType_Custom");
            }
        }

        public static string PenaltyFactor_ExcessTransitTime_Description {
            get {
                return GetResourceString("PenaltyFactor_ExcessTransitTime_Description");
            }
        }

        public static string PenaltyFactor_ExcessTransitTime_Header {
            get {
                return GetResourceString("PenaltyFactor_ExcessTransitTime_Header");
            }
        }

        public static string PenaltyFactorType_Importance_Header {
            get {
                return GetResourceString("PenaltyFactorType_Importance_Header");
            }
        }

        public static string PenaltyFactorType_High {
            get {
                return GetResourceString("PenaltyFactorType_High");
            }
        }

        public static string PenaltyFactorType_Low {
            get {
                return GetResourceString("PenaltyFactorType_Low");
            }
        }

        public static string PenaltyFactorType_Medium {
            get {
                return GetResourceString("PenaltyFactorType_Medium");
            }
        }

        public static string PenaltyFactor_TimeWindowViolation_Description {
            get {
                return GetResourceString("PenaltyFactor_TimeWindowViolation_Description");
            }
        }

        public static string PenaltyFactor_TimeWindowViolation_Header {
            get {
                return GetResourceString("PenaltyFactor_TimeWindowViolation_Header");
            }
        }

        public static string SpatiallyClusterOrdersToggleItemStateFlags_Header {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlags_Header");
            }
        }

        public static string SpatiallyClusterOrdersToggleItemStateFlagOff_HeaderWithAccessKey {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOff_HeaderWithAccessKey");
            }
        }

        public static string SpatiallyClusterOrdersToggleItemStateFlagOff_Verbose {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOff_Verbose");
            }
        }

        public static string SpatiallyClusterOrdersToggleItemStateFlagOn_HeaderWithAccessKey {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOn_HeaderWithAccessKey");
            }
        }

        public static string SpatiallyClusterOrdersToggleItemStateFlagOn_Verbose {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOn_Verbose");
            }
        }

        public static string ClusterRadioButtonAutomationNameType {
            get {
                return GetResourceString("ClusterRadioButtonAutomationNameType");
            }
        }

        public static string DateAutomationName {
            get {
                return GetResourceString("DateAutomationName");
            }
        }

        public static string DefaultDateAutomationName {
            get {
                return GetResourceString("DefaultDateAutomationName");
            }
        }

        public static string TimeAutomationName {
            get {
                return GetResourceString("TimeAutomationName");
            }
        }

        public static string DefaultTimeAutomationName {
            get {
                return GetResourceString("DefaultTimeAutomationName");
            }
        }

        public static string GroupLayerOfNetworkDataSourcesNameFormat1Arg {
            get {
                return GetResourceString("GroupLayerOfNetworkDataSourcesNameFormat1Arg");
            }
        }

        public static string Singleton_DuplicateInstanceErrorFormat1ArgClassName {
            get {
                return GetResourceString("Singleton_DuplicateInstanceErrorFormat1ArgClassName");
            }
        }

        public static string NetworkCatalogPath_DescriptionFormat2ArgNameAndWorkspace {
            get {
                return GetResourceString("NetworkCatalogPath_DescriptionFormat2ArgNameAndWorkspace");
            }
        }

        public static string ArriveDepartDatePlaceHolderText {
            get {
                return GetResourceString("ArriveDepartDatePlaceHolderText");
            }
        }

        public static string ArriveDepartTimeOfDayPlaceHolderText {
            get {
                return GetResourceString("ArriveDepartTimeOfDayPlaceHolderText");
            }
        }

        public static string StartNullableDatePlaceHolderText {
            get {
                return GetResourceString("StartNullableDatePlaceHolderText");
            }
        }

        public static string StartNullableTimeOfDayPlaceHolderText {
            get {
                return GetResourceString("StartNullableTimeOfDayPlaceHolderText");
            }
        }

        public static string StartIsNullDate {
            get {
                return GetResourceString("StartIsNullDate");
            }
        }

        public static string StartIsNullTimeOfDay {
            get {
                return GetResourceString("StartIsNullTimeOfDay");
            }
        }

        public static string TipText_CostAttributeFormat3ArgNameAndDomainAndUnits {
            get {
                return GetResourceString("TipText_CostAttributeFormat3ArgNameAndDomainAndUnits");
            }
        }

        public static string TipText_UnitLabelFormat2ArgDomainNameAndUnitDescription {
            get {
                return GetResourceString("TipText_UnitLabelFormat2ArgDomainNameAndUnitDescription");
            }
        }

        public static string TipText_UnitLabel_UnitDescriptionPartFormat2ArgFullAndAbbreviatedUnitNames {
            get {
                return GetResourceString("TipText_UnitLabel_UnitDescriptionPartFormat2ArgFullAndAbbreviatedUnitNames");
            }
        }

        public static string TipText_UnitLabel_UnitDescriptionPart_Undefined {
            get {
                return GetResourceString("TipText_UnitLabel_UnitDescriptionPart_Undefined");
            }
        }

        public static string Exception_Caption_General {
            get {
                return GetResourceString("Exception_Caption_General");
            }
        }

        public static string MultipleValuesLabel {
            get {
                return GetResourceString("MultipleValuesLabel");
            }
        }

        public static string MultipleValuesTooltip_Format1ArgPropertyName {
            get {
                return GetResourceString("MultipleValuesTooltip_Format1ArgPropertyName");
            }
        }

        public static string OutputGeometryTypesPropertyAlias {
            get {
                return GetResourceString("OutputGeometryTypesPropertyAlias");
            }
        }

        public static string Exception_AnalysisSettings_GetFormat1Arg {
            get {
                return GetResourceString("Exception_AnalysisSettings_GetFormat1Arg");
            }
        }

        public static string Exception_NDDataSourceDefault_Get {
            get {
                return GetResourceString("Exception_NDDataSourceDefault_Get");
            }
        }

        public static string Exception_NetworkSchema_Get {
            get {
                return GetResourceString("Exception_NetworkSchema_Get");
            }
        }

        public static string Exception_CommonAnalysisSettings_Get {
            get {
                return GetResourceString("Exception_CommonAnalysisSettings_Get");
            }
        }

        public static string Exception_ComplementaryCollectionStops_Get {
            get {
                return GetResourceString("Exception_ComplementaryCollectionStops_Get");
            }
        }

        public static string Exception_DirectionsFeatureClasses_Get {
            get {
                return GetResourceString("Exception_DirectionsFeatureClasses_Get");
            }
        }

        public static string Cost {
            get {
                return GetResourceString("Cost");
            }
        }

        public static string Domain {
            get {
                return GetResourceString("Domain");
            }
        }

        public static string TravelMode {
            get {
                return GetResourceString("TravelMode");
            }
        }

        public static string Units {
            get {
                return GetResourceString("Units");
            }
        }

        public static string Restrictions {
            get {
                return GetResourceString("Restrictions");
            }
        }

        public static string TimeUsageArriveShort {
            get {
                return GetResourceString("TimeUsageArriveShort");
            }
        }

        public static string TimeUsageDepartShort {
            get {
                return GetResourceString("TimeUsageDepartShort");
            }
        }

        public static string CustomDate_TooltipFormat1Arg {
            get {
                return GetResourceString("CustomDate_TooltipFormat1Arg");
            }
        }

        public static string CustomTimeOfDay_TooltipFormat1Arg {
            get {
                return GetResourceString("CustomTimeOfDay_TooltipFormat1Arg");
            }
        }

        public static string DayOfWeek_TooltipFormat1Arg {
            get {
                return GetResourceString("DayOfWeek_TooltipFormat1Arg");
            }
        }

        public static string Today_TooltipFormat2Arg {
            get {
                return GetResourceString("Today_TooltipFormat2Arg");
            }
        }

        public static string Now_TooltipFormat2Arg {
            get {
                return GetResourceString("Now_TooltipFormat2Arg");
            }
        }

        public static string TravelMode_Default {
            get {
                return GetResourceString("TravelMode_Default");
            }
        }

        public static string TravelMode_Custom {
            get {
                return GetResourceString("TravelMode_Custom");
            }
        }

        public static string NullValue {
            get {
                return GetResourceString("NullValue");
            }
        }

        public static string LocationAllocation_ProblemType_Label {
            get {
                return GetResourceString("LocationAllocation_ProblemType_Label");
            }
        }

        public static string LocationAllocation_ProblemType_Current_Mixed_Description {
            get {
                return GetResourceString("LocationAllocation_ProblemType_Current_Mixed_Description");
            }
        }

        public static string LocationAllocation_ProblemType_Current_HeaderFormat1Arg {
            get {
                return GetResourceString("LocationAllocation_ProblemType_Current_HeaderFormat1Arg");
            }
        }

        public static string Delete_Progress_Title {
            get {
                return GetResourceString("Delete_Progress_Title");
            }
        }

        public static string Filters_AddNewFilters_Title {
            get {
                return GetResourceString("Filters_AddNewFilters_Title");
            }
        }

        public static string Filters_AddNewNotSupported_EmptyPrimarySelection {
            get {
                return GetResourceString("Filters_AddNewNotSupported_EmptyPrimarySelection");
            }
        }

        public static string Filters_AddNewNotSupported_General {
            get {
                return GetResourceString("Filters_AddNewNotSupported_General");
            }
        }

        public static string Filters_AddNewNotSupported_NonPluralPrimaryRowCount {
            get {
                return GetResourceString("Filters_AddNewNotSupported_NonPluralPrimaryRowCount");
            }
        }

        public static string Filters_AssignFilters_Title {
            get {
                return GetResourceString("Filters_AssignFilters_Title");
            }
        }

        public static string Filters_AssignNotSupported_BrokenLayer {
            get {
                return GetResourceString("Filters_AssignNotSupported_BrokenLayer");
            }
        }

        public static string Filters_AssignNotSupported_General {
            get {
                return GetResourceString("Filters_AssignNotSupported_General");
            }
        }

        public static string Filters_AssignNotSupported_SolveType {
            get {
                return GetResourceString("Filters_AssignNotSupported_SolveType");
            }
        }

        public static string Report_FleetRouting_Title {
            get {
                return GetResourceString("Report_FleetRouting_Title");
            }
        }

        public static string Report_FleetRouting_Error {
            get {
                return GetResourceString("Report_FleetRouting_Error");
            }
        }

        public static string SubLayerRelateNotFound_Format2Arg {
            get {
                return GetResourceString("SubLayerRelateNotFound_Format2Arg");
            }
        }

        public static string SubLayerNotFound_Format1Arg {
            get {
                return GetResourceString("SubLayerNotFound_Format1Arg");
            }
        }

        public static string Routes {
            get {
                return GetResourceString("Routes");
            }
        }

        public static string Route_Lines {
            get {
                return GetResourceString("Route_Lines");
            }
        }

        public static string LoxploreTitle {
            get {
                return GetResourceString("LoxploreTitle");
            }
        }

        public static string LoxploreMessageInfoDefault {
            get {
                return GetResourceString("LoxploreMessageInfoDefault");
            }
        }

        public static string LoxploreMessageInfoNoContextAnalysisLayer {
            get {
                return GetResourceString("LoxploreMessageInfoNoContextAnalysisLayer");
            }
        }

        public static string LoxploreFlash {
            get {
                return GetResourceString("LoxploreFlash");
            }
        }

        public static string LoxplorePanTo {
            get {
                return GetResourceString("LoxplorePanTo");
            }
        }

        public static string LoxploreZoomTo {
            get {
                return GetResourceString("LoxploreZoomTo");
            }
        }

        public static string LoxploreSingleSelectActiveLocation {
            get {
                return GetResourceString("LoxploreSingleSelectActiveLocation");
            }
        }

        public static string LoxploreLoadMapSelectionSet {
            get {
                return GetResourceString("LoxploreLoadMapSelectionSet");
            }
        }

        public static string LoxploreRemoveAll {
            get {
                return GetResourceString("LoxploreRemoveAll");
            }
        }

        public static string LoxploreClose {
            get {
                return GetResourceString("LoxploreClose");
            }
        }

        public static string LoxploreHeaderOID {
            get {
                return GetResourceString("LoxploreHeaderOID");
            }
        }

        public static string LoxploreHeaderName {
            get {
                return GetResourceString("LoxploreHeaderName");
            }
        }

        public static string LoxploreHeaderStatus {
            get {
                return GetResourceString("LoxploreHeaderStatus");
            }
        }

        public static string LoxploreHeaderDistanceToNetworkInMeters {
            get {
                return GetResourceString("LoxploreHeaderDistanceToNetworkInMeters");
            }
        }

        public static string ResetConfirmMessage {
            get {
                return GetResourceString("ResetConfirmMessage");
            }
        }
    }
}
