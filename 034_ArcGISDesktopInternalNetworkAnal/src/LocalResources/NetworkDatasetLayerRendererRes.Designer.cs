namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources {
    using System;
    
    
    /// <summary>
    ///   Classe de ressource fortement typée, destinée entre autres à la consultation des chaînes localisées.
    /// </summary>
    internal class NetworkDatasetLayerRendererRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Retourne l'instance ResourceManager en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Transportation.LocalResources.NetworkDatasetLayerRendererRes", typeof(NetworkDatasetLayerRendererRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
			System.Globalization.CultureInfo resourceCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, resourceCulture);
            for (int i = 0; i < tokens.Length; i += 2) {
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                // When not running in ArcGIS Pro, substitute "ArcGIS Pro" with the actual app name
                try {
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch {
                }
            }
            return resourceString;
        }

        public static string DirtyAreasPolygonSymbolTip {
            get {
                return GetResourceString("DirtyAreasPolygonSymbolTip");
            }
        }
        
        public static string AutomationName_RendererCategoriesSelectorPanel {
            get {
                return GetResourceString("AutomationName_RendererCategoriesSelectorPanel");
            }
        }
        
        public static string AutomationName_RendererCategorySelectorEdges {
            get {
                return GetResourceString("AutomationName_RendererCategorySelectorEdges");
            }
        }
        
        public static string AutomationName_RendererCategorySelectorUserJunctions {
            get {
                return GetResourceString("AutomationName_RendererCategorySelectorUserJunctions");
            }
        }
        
        public static string AutomationName_RendererCategorySelectorSystemJunctions {
            get {
                return GetResourceString("AutomationName_RendererCategorySelectorSystemJunctions");
            }
        }
        
        public static string AutomationName_RendererCategorySelectorTurns {
            get {
                return GetResourceString("AutomationName_RendererCategorySelectorTurns");
            }
        }
        
        public static string AutomationName_RendererCategorySelectorTraffic {
            get {
                return GetResourceString("AutomationName_RendererCategorySelectorTraffic");
            }
        }
        
        public static string AutomationName_RendererCategorySelectorDirtyAreas {
            get {
                return GetResourceString("AutomationName_RendererCategorySelectorDirtyAreas");
            }
        }
        
        public static string NoRendererTypeForRendererTargetFormat1ArgRendererTargetDescription {
            get {
                return GetResourceString("NoRendererTypeForRendererTargetFormat1ArgRendererTargetDescription");
            }
        }
        
        public static string DirtyAreasRendererTarget {
            get {
                return GetResourceString("DirtyAreasRendererTarget");
            }
        }
        
        public static string EdgesRendererTarget {
            get {
                return GetResourceString("EdgesRendererTarget");
            }
        }
        
        public static string SystemJunctionsRendererTarget {
            get {
                return GetResourceString("SystemJunctionsRendererTarget");
            }
        }
        
        public static string TrafficRendererTarget {
            get {
                return GetResourceString("TrafficRendererTarget");
            }
        }
        
        public static string TurnsRendererTarget {
            get {
                return GetResourceString("TurnsRendererTarget");
            }
        }
        
        public static string UserJunctionsRendererTarget {
            get {
                return GetResourceString("UserJunctionsRendererTarget");
            }
        }
        
        public static string TargetRendererTypeHeaderWithAccessKey {
            get {
                return GetResourceString("TargetRendererTypeHeaderWithAccessKey");
            }
        }
        
        public static string DrawDirtyAreasHeaderWithAccessKey {
            get {
                return GetResourceString("DrawDirtyAreasHeaderWithAccessKey");
            }
        }
        
        public static string DrawEdgesHeaderWithAccessKey {
            get {
                return GetResourceString("DrawEdgesHeaderWithAccessKey");
            }
        }
        
        public static string DrawSystemJunctionsHeaderWithAccessKey {
            get {
                return GetResourceString("DrawSystemJunctionsHeaderWithAccessKey");
            }
        }
        
        public static string DrawTrafficHeaderWithAccessKey {
            get {
                return GetResourceString("DrawTrafficHeaderWithAccessKey");
            }
        }
        
        public static string DrawTurnsHeaderWithAccessKey {
            get {
                return GetResourceString("DrawTurnsHeaderWithAccessKey");
            }
        }
        
        public static string DrawUserJunctionsHeaderWithAccessKey {
            get {
                return GetResourceString("DrawUserJunctionsHeaderWithAccessKey");
            }
        }
        
        public static string EdgesLineSymbolTip {
            get {
                return GetResourceString("EdgesLineSymbolTip");
            }
        }
        
        public static string AutomationName_SymbologyOptionsSelector {
            get {
                return GetResourceString("AutomationName_SymbologyOptionsSelector");
            }
        }
        
        public static string SymbologyOptionsTip {
            get {
                return GetResourceString("SymbologyOptionsTip");
            }
        }
        
        public static string Label {
            get {
                return GetResourceString("Label");
            }
        }
        
        public static string LayerInvalidSource {
            get {
                return GetResourceString("LayerInvalidSource");
            }
        }
        
        public static string LoadingSymbology {
            get {
                return GetResourceString("LoadingSymbology");
            }
        }
        
        public static string More {
            get {
                return GetResourceString("More");
            }
        }
        
        public static string RendererOperationFailed {
            get {
                return GetResourceString("RendererOperationFailed");
            }
        }
        
        public static string SimpleRendererCurrentSymbolHeader {
            get {
                return GetResourceString("SimpleRendererCurrentSymbolHeader");
            }
        }
        
        public static string SimpleRendererDescriptionsHeader {
            get {
                return GetResourceString("SimpleRendererDescriptionsHeader");
            }
        }
        
        public static string SimpleRendererName {
            get {
                return GetResourceString("SimpleRendererName");
            }
        }
        
        public static string LegendItemLabelHeader {
            get {
                return GetResourceString("LegendItemLabelHeader");
            }
        }
        
        public static string LegendItemDescriptionHeader {
            get {
                return GetResourceString("LegendItemDescriptionHeader");
            }
        }
        
        public static string AutomationName_SimpleRendererLegendSymbolPatch {
            get {
                return GetResourceString("AutomationName_SimpleRendererLegendSymbolPatch");
            }
        }
        
        public static string RendererTarget_DirtyAreas {
            get {
                return GetResourceString("RendererTarget_DirtyAreas");
            }
        }
        
        public static string RendererTarget_Edges {
            get {
                return GetResourceString("RendererTarget_Edges");
            }
        }
        
        public static string RendererTarget_SystemJunctions {
            get {
                return GetResourceString("RendererTarget_SystemJunctions");
            }
        }
        
        public static string RendererTarget_Traffic {
            get {
                return GetResourceString("RendererTarget_Traffic");
            }
        }
        
        public static string RendererTarget_Turns {
            get {
                return GetResourceString("RendererTarget_Turns");
            }
        }
        
        public static string SymbologyOptionsHeader {
            get {
                return GetResourceString("SymbologyOptionsHeader");
            }
        }
        
        public static string RendererTarget_UserJunctions {
            get {
                return GetResourceString("RendererTarget_UserJunctions");
            }
        }
        
        public static string RestrictionStatusRendererName {
            get {
                return GetResourceString("RestrictionStatusRendererName");
            }
        }
        
        public static string Symbol {
            get {
                return GetResourceString("Symbol");
            }
        }
        
        public static string RestrictionStatusRendererStatusValues {
            get {
                return GetResourceString("RestrictionStatusRendererStatusValues");
            }
        }
        
        public static string TrafficRendererClassBreaks {
            get {
                return GetResourceString("TrafficRendererClassBreaks");
            }
        }
        
        public static string SpeedRatioRangeEditUpperValue {
            get {
                return GetResourceString("SpeedRatioRangeEditUpperValue");
            }
        }
        
        public static string TrafficRendererUpperValue {
            get {
                return GetResourceString("TrafficRendererUpperValue");
            }
        }
        
        public static string ShowLiveTrafficOnlyWithAccessKey {
            get {
                return GetResourceString("ShowLiveTrafficOnlyWithAccessKey");
            }
        }
        
        public static string AutomationName_ShowLiveTrafficOnly_CheckBox {
            get {
                return GetResourceString("AutomationName_ShowLiveTrafficOnly_CheckBox");
            }
        }
        
        public static string SymbologyHyphenFormat1Arg {
            get {
                return GetResourceString("SymbologyHyphenFormat1Arg");
            }
        }
        
        public static string Symbols {
            get {
                return GetResourceString("Symbols");
            }
        }
        
        public static string SystemJunctionsPointSymbolTip {
            get {
                return GetResourceString("SystemJunctionsPointSymbolTip");
            }
        }
        
        public static string TrafficLineSymbolsTip {
            get {
                return GetResourceString("TrafficLineSymbolsTip");
            }
        }
        
        public static string TrafficRendererName {
            get {
                return GetResourceString("TrafficRendererName");
            }
        }
        
        public static string TurnsLineSymbolTip {
            get {
                return GetResourceString("TurnsLineSymbolTip");
            }
        }
        
        public static string SpeedRatioRangeEditLabel {
            get {
                return GetResourceString("SpeedRatioRangeEditLabel");
            }
        }
        
        public static string SpeedRatioRangeEditSymbol {
            get {
                return GetResourceString("SpeedRatioRangeEditSymbol");
            }
        }
        
        public static string SymbolPropertiesAll {
            get {
                return GetResourceString("SymbolPropertiesAll");
            }
        }
        
        public static string UpperBoundWarning {
            get {
                return GetResourceString("UpperBoundWarning");
            }
        }
        
        public static string UserJunctionsPointSymbolTip {
            get {
                return GetResourceString("UserJunctionsPointSymbolTip");
            }
        }
        
        public static string TrafficRendererAllOtherSpeedRatios {
            get {
                return GetResourceString("TrafficRendererAllOtherSpeedRatios");
            }
        }
        
        public static string Exception_QuerySymbologyTravelMode_InvalidArg {
            get {
                return GetResourceString("Exception_QuerySymbologyTravelMode_InvalidArg");
            }
        }
        
        public static string Exception_UpdateSymbologyTravelMode_InvalidArg {
            get {
                return GetResourceString("Exception_UpdateSymbologyTravelMode_InvalidArg");
            }
        }
        
        public static string Exception_UpdateRendererType_InvalidArg {
            get {
                return GetResourceString("Exception_UpdateRendererType_InvalidArg");
            }
        }
        
        public static string Exception_ReplaceRenderer_InvalidArg {
            get {
                return GetResourceString("Exception_ReplaceRenderer_InvalidArg");
            }
        }
        
        public static string Exception_ReplaceRenderer_MismatchedType {
            get {
                return GetResourceString("Exception_ReplaceRenderer_MismatchedType");
            }
        }
        
        public static string EnumValueEditLabel {
            get {
                return GetResourceString("EnumValueEditLabel");
            }
        }
        
        public static string EnumValueEditSymbol {
            get {
                return GetResourceString("EnumValueEditSymbol");
            }
        }
        
        public static string EnumValueHeader {
            get {
                return GetResourceString("EnumValueHeader");
            }
        }
        
        public static string RestrictionStatusAvoidPreferenceLevelTraversable {
            get {
                return GetResourceString("RestrictionStatusAvoidPreferenceLevelTraversable");
            }
        }
        
        public static string RestrictionStatusGeneralTraversable {
            get {
                return GetResourceString("RestrictionStatusGeneralTraversable");
            }
        }
        
        public static string RestrictionStatusInvalid {
            get {
                return GetResourceString("RestrictionStatusInvalid");
            }
        }
        
        public static string RestrictionStatusMixedPreferenceLevelTraversable {
            get {
                return GetResourceString("RestrictionStatusMixedPreferenceLevelTraversable");
            }
        }
        
        public static string RestrictionStatusNeutralPreferenceLevelTraversable {
            get {
                return GetResourceString("RestrictionStatusNeutralPreferenceLevelTraversable");
            }
        }
        
        public static string RestrictionStatusPreferPreferenceLevelTraversable {
            get {
                return GetResourceString("RestrictionStatusPreferPreferenceLevelTraversable");
            }
        }
        
        public static string RestrictionStatusProhibited {
            get {
                return GetResourceString("RestrictionStatusProhibited");
            }
        }
        
        public static string AutomationName_RestrictionStatusOneWayLegendSymbolPatch {
            get {
                return GetResourceString("AutomationName_RestrictionStatusOneWayLegendSymbolPatch");
            }
        }
        
        public static string RestrictionStatusEdgeOneWaySymbolHeader {
            get {
                return GetResourceString("RestrictionStatusEdgeOneWaySymbolHeader");
            }
        }
        
        public static string SymbologyOptions_RestrictionStatus_ClassifyByPreferenceLevelWithAccessKey {
            get {
                return GetResourceString("SymbologyOptions_RestrictionStatus_ClassifyByPreferenceLevelWithAccessKey");
            }
        }
        
        public static string AutomationName_SymbologyOptions_RestrictionStatus_ClassifyByPreferenceLevel_CheckBox {
            get {
                return GetResourceString("AutomationName_SymbologyOptions_RestrictionStatus_ClassifyByPreferenceLevel_CheckBox");
            }
        }
        
        public static string AutomationName_SymbologyOptions_TravelMode_Message {
            get {
                return GetResourceString("AutomationName_SymbologyOptions_TravelMode_Message");
            }
        }
        
        public static string AutomationName_SymbologyOptions_TravelMode_AttributesDetails_Message {
            get {
                return GetResourceString("AutomationName_SymbologyOptions_TravelMode_AttributesDetails_Message");
            }
        }
        
        public static string SymbologyOptions_TravelMode_NotFound_LayerSourced_Warning {
            get {
                return GetResourceString("SymbologyOptions_TravelMode_NotFound_LayerSourced_Warning");
            }
        }
        
        public static string SymbologyOptions_TravelMode_NotFound_NetworkSourced_Error {
            get {
                return GetResourceString("SymbologyOptions_TravelMode_NotFound_NetworkSourced_Error");
            }
        }
        
        public static string SymbologyOptions_TravelMode_ImplicitUsedButHasAnyNamedTravelModes_NetworkSourced_Warning {
            get {
                return GetResourceString("SymbologyOptions_TravelMode_ImplicitUsedButHasAnyNamedTravelModes_NetworkSourced_Warning");
            }
        }
        
        public static string SymbologyOptions_TravelMode_OutOfDate_Warning {
            get {
                return GetResourceString("SymbologyOptions_TravelMode_OutOfDate_Warning");
            }
        }
        
        public static string SymbologyOptions_TravelMode_NoRestrictions_Info {
            get {
                return GetResourceString("SymbologyOptions_TravelMode_NoRestrictions_Info");
            }
        }
        
        public static string RestrictionStatusAutomationNameStringFormat4Arg {
            get {
                return GetResourceString("RestrictionStatusAutomationNameStringFormat4Arg");
            }
        }
    }
}
