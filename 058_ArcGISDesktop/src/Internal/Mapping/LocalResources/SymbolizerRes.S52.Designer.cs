namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {

    using System;

    internal partial class SymbolizerRes {

        public static string SummaryFieldClusteringToolTip {
            get {
                return GetResourceString("SummaryFieldClusteringToolTip", Array.Empty<string>());
            }
        }

        public static string BivariateCreatedOperationMessage {
            get {
                return GetResourceString("BivariateCreatedOperationMessage", Array.Empty<string>());
            }
        }
        public static string UVSymbolClasses {
            get {
                return GetResourceString("UVSymbolClasses", Array.Empty<string>());
            }
        }
        public static string UniqueValueHeadingNameInvalidError {
            get {
                return GetResourceString("UniqueValueHeadingNameInvalidError", Array.Empty<string>());
            }
        }
        public static string UniqueValueMoveClassToHeading {
            get {
                return GetResourceString("UniqueValueMoveClassToHeading", Array.Empty<string>());
            }
        }
        public static string ClearSelectionCmdTooltip {
            get {
                return GetResourceString("ClearSelectionCmdTooltip", Array.Empty<string>());
            }
        }
        public static string ClearSelectionCmdTooltipHeader {
            get {
                return GetResourceString("ClearSelectionCmdTooltipHeader", Array.Empty<string>());
            }
        }
        public static string ConvertPresetLayerMessage {
            get {
                return GetResourceString("ConvertPresetLayerMessage", Array.Empty<string>());
            }
        }
        public static string ReturnToPreviousPage {
            get {
                return GetResourceString("ReturnToPreviousPage", Array.Empty<string>());
            }
        }
        public static string CollapseAll {
            get {
                return GetResourceString("CollapseAll", Array.Empty<string>());
            }
        }
        public static string ExpandAll {
            get {
                return GetResourceString("ExpandAll", Array.Empty<string>());
            }
        }
        public static string UnselectAll {
            get {
                return GetResourceString("UnselectAll", Array.Empty<string>());
            }
        }
        public static string SingleSymbolSampleSizeOperationMessage {
            get {
                return GetResourceString("SingleSymbolSampleSizeOperationMessage", Array.Empty<string>());
            }
        }
        public static string UniqueValueSampleSizeOperationMessage {
            get {
                return GetResourceString("UniqueValueSampleSizeOperationMessage", Array.Empty<string>());
            }
        }
        public static string MaximumSampleSizeReachedVariableAttribute {
            get {
                return GetResourceString("MaximumSampleSizeReachedVariableAttribute", Array.Empty<string>());
            }
        }
        public static string FormatDateOnly {
            get {
                return GetResourceString("FormatDateOnly", Array.Empty<string>());
            }
        }
        public static string FormatDateOnlyDescription {
            get {
                return GetResourceString("FormatDateOnlyDescription", Array.Empty<string>());
            }
        }
        public static string FormatTime {
            get {
                return GetResourceString("FormatTime", Array.Empty<string>());
            }
        }
        public static string FormatTimeDescription {
            get {
                return GetResourceString("FormatTimeDescription", Array.Empty<string>());
            }
        }
        public static string FormatTimestampOffset {
            get {
                return GetResourceString("FormatTimestampOffset", Array.Empty<string>());
            }
        }
        public static string FormatTimestampOffsetDescription {
            get {
                return GetResourceString("FormatTimestampOffsetDescription", Array.Empty<string>());
            }
        }
        public static string InvalidMenuItemTooltip {
            get {
                return GetResourceString("InvalidMenuItemTooltip", Array.Empty<string>());
            }
        }
        public static string ThresholdMenuItemTooltip {
            get {
                return GetResourceString("ThresholdMenuItemTooltip", Array.Empty<string>());
            }
        }
        public static string InvalidValuesColorUpdatedOperationMessage {
            get {
                return GetResourceString("InvalidValuesColorUpdatedOperationMessage", Array.Empty<string>());
            }
        }
        public static string PieChartInvalidValue {
            get {
                return GetResourceString("PieChartInvalidValue", Array.Empty<string>());
            }
        }
        public static string PieChartOtherValues {
            get {
                return GetResourceString("PieChartOtherValues", Array.Empty<string>());
            }
        }
        public static string PieChartShowInvalidValues {
            get {
                return GetResourceString("PieChartShowInvalidValues", Array.Empty<string>());
            }
        }
        public static string PieChartSliceThreshold {
            get {
                return GetResourceString("PieChartSliceThreshold", Array.Empty<string>());
            }
        }
        public static string PieChartUseSliceThreshold {
            get {
                return GetResourceString("PieChartUseSliceThreshold", Array.Empty<string>());
            }
        }
        public static string SliceThresholdColorUpdatedOperationMessage {
            get {
                return GetResourceString("SliceThresholdColorUpdatedOperationMessage", Array.Empty<string>());
            }
        }
        public static string PieChartFormatInvalidValuesSymbol {
            get {
                return GetResourceString("PieChartFormatInvalidValuesSymbol", Array.Empty<string>());
            }
        }
        public static string PieChartFormatSliceThresholdSymbol {
            get {
                return GetResourceString("PieChartFormatSliceThresholdSymbol", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderChangeSort {
            get {
                return GetResourceString("FeatureDrawingOrderChangeSort", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderDefaultOrder {
            get {
                return GetResourceString("FeatureDrawingOrderDefaultOrder", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderDefaultOrderWithFieldName {
            get {
                return GetResourceString("FeatureDrawingOrderDefaultOrderWithFieldName", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderDeleteField {
            get {
                return GetResourceString("FeatureDrawingOrderDeleteField", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderField {
            get {
                return GetResourceString("FeatureDrawingOrderField", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderFieldInfoText {
            get {
                return GetResourceString("FeatureDrawingOrderFieldInfoText", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderHeading {
            get {
                return GetResourceString("FeatureDrawingOrderHeading", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderLayertypeUnsupported {
            get {
                return GetResourceString("FeatureDrawingOrderLayertypeUnsupported", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderLearnMore {
            get {
                return GetResourceString("FeatureDrawingOrderLearnMore", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderNotAvailable {
            get {
                return GetResourceString("FeatureDrawingOrderNotAvailable", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderSortMethod {
            get {
                return GetResourceString("FeatureDrawingOrderSortMethod", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderSymbologyUnsupported {
            get {
                return GetResourceString("FeatureDrawingOrderSymbologyUnsupported", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderUpdateFailed {
            get {
                return GetResourceString("FeatureDrawingOrderUpdateFailed", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderUpdated {
            get {
                return GetResourceString("FeatureDrawingOrderUpdated", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderChangeSortDisabledText {
            get {
                return GetResourceString("FeatureDrawingOrderChangeSortDisabledText", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderHighestOnTop {
            get {
                return GetResourceString("FeatureDrawingOrderHighestOnTop", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderInvalidDataSource {
            get {
                return GetResourceString("FeatureDrawingOrderInvalidDataSource", Array.Empty<string>());
            }
        }
        public static string FeatureDrawingOrderLowestOnTop {
            get {
                return GetResourceString("FeatureDrawingOrderLowestOnTop", Array.Empty<string>());
            }
        }
        public static string SelectedPieChartField {
            get {
                return GetResourceString("SelectedPieChartField", Array.Empty<string>());
            }
        }
        public static string FeatureDrawOrderTitle {
            get {
                return GetResourceString("FeatureDrawOrderTitle", Array.Empty<string>());
            }
        }
        public static string S52_ColorScheme_Day => GetResourceString("S52_ColorScheme_Day", Array.Empty<string>());

        public static string S52_ColorScheme_Dusk => GetResourceString("S52_ColorScheme_Dusk", Array.Empty<string>());

        public static string S52_ColorScheme_Night => GetResourceString("S52_ColorScheme_Night", Array.Empty<string>());

        public static string S52_DepthDisplayUnits_Meters {
            get {
                return GetResourceString("S52_DepthDisplayUnits_Meters", Array.Empty<string>());
            }
        }
        public static string S52_DepthDisplayUnits_Feet {
            get {
                return GetResourceString("S52_DepthDisplayUnits_Feet", Array.Empty<string>());
            }
        }
        public static string S52_DepthDisplayUnits_Fathoms {
            get {
                return GetResourceString("S52_DepthDisplayUnits_Fathoms", Array.Empty<string>());
            }
        }
        public static string S52_PointSymbolizationType_PaperChart => GetResourceString("S52_PointSymbolizationType_PaperChart", Array.Empty<string>());

        public static string S52_PointSymbolizationType_Simplified => GetResourceString("S52_PointSymbolizationType_Simplified", Array.Empty<string>());

        public static string S52_AreaSymbolizationType_Plain {
            get {
                return GetResourceString("S52_AreaSymbolizationType_Plain", Array.Empty<string>());
            }
        }
        public static string S52_AreaSymbolizationType_Symbolized {
            get {
                return GetResourceString("S52_AreaSymbolizationType_Symbolized", Array.Empty<string>());
            }
        }
        public static string S52_ShowLowAccuracy {
            get {
                return GetResourceString("S52_ShowLowAccuracy", Array.Empty<string>());
            }
        }
        public static string S52_ShowDataQuality {
            get {
                return GetResourceString("S52_ShowDataQuality", Array.Empty<string>());
            }
        }
        public static string S52_AbbrevMeter => GetResourceString("S52_AbbrevMeter", Array.Empty<string>());

        public static string FeatureDrawingOrderInvalidFields {
            get {
                return GetResourceString("FeatureDrawingOrderInvalidFields", Array.Empty<string>());
            }
        }
        public static string S52_DeepContourDepth {
            get {
                return GetResourceString("S52_DeepContourDepth", Array.Empty<string>());
            }
        }
        public static string S52_DepthContours => GetResourceString("S52_DepthContours", Array.Empty<string>());

        public static string S52_SafetyContourDepth {
            get {
                return GetResourceString("S52_SafetyContourDepth", Array.Empty<string>());
            }
        }
        public static string S52_ShallowContourDepth {
            get {
                return GetResourceString("S52_ShallowContourDepth", Array.Empty<string>());
            }
        }
        public static string S52_Symbology {
            get {
                return GetResourceString("S52_Symbology", Array.Empty<string>());
            }
        }
        public static string S52_ApplyToAll {
            get {
                return GetResourceString("S52_ApplyToAll", Array.Empty<string>());
            }
        }
        public static string S52_AllIsolatedDangers {
            get {
                return GetResourceString("S52_AllIsolatedDangers", Array.Empty<string>());
            }
        }
        public static string S52_ArchipelagicSeaLanes {
            get {
                return GetResourceString("S52_ArchipelagicSeaLanes", Array.Empty<string>());
            }
        }
        public static string S52_AreaSymbolization {
            get {
                return GetResourceString("S52_AreaSymbolization", Array.Empty<string>());
            }
        }
        public static string S52_BerthNumber {
            get {
                return GetResourceString("S52_BerthNumber", Array.Empty<string>());
            }
        }
        public static string S52_BoundariesAndLimits {
            get {
                return GetResourceString("S52_BoundariesAndLimits", Array.Empty<string>());
            }
        }
        public static string S52_BuoysBeaconsAidsToNavigation {
            get {
                return GetResourceString("S52_BuoysBeaconsAidsToNavigation", Array.Empty<string>());
            }
        }
        public static string S52_BuoysBeaconsStructures {
            get {
                return GetResourceString("S52_BuoysBeaconsStructures", Array.Empty<string>());
            }
        }
        public static string S52_ChartScaleBoundaries {
            get {
                return GetResourceString("S52_ChartScaleBoundaries", Array.Empty<string>());
            }
        }
        public static string S52_ColorScheme {
            get {
                return GetResourceString("S52_ColorScheme", Array.Empty<string>());
            }
        }
        public static string S52_CurrentVelocity {
            get {
                return GetResourceString("S52_CurrentVelocity", Array.Empty<string>());
            }
        }
        public static string S52_DepthInformation {
            get {
                return GetResourceString("S52_DepthInformation", Array.Empty<string>());
            }
        }
        public static string S52_DisplayBase {
            get {
                return GetResourceString("S52_DisplayBase", Array.Empty<string>());
            }
        }
        public static string S52_DisplayCategories {
            get {
                return GetResourceString("S52_DisplayCategories", Array.Empty<string>());
            }
        }
        public static string S52_DisplayDepthUnits {
            get {
                return GetResourceString("S52_DisplayDepthUnits", Array.Empty<string>());
            }
        }
        public static string S52_DryingLine {
            get {
                return GetResourceString("S52_DryingLine", Array.Empty<string>());
            }
        }
        public static string S52_GeogName => GetResourceString("S52_GeogName", Array.Empty<string>());

        public static string S52_HeightOfIsletOrLandFeature {
            get {
                return GetResourceString("S52_HeightOfIsletOrLandFeature", Array.Empty<string>());
            }
        }
        public static string S52_ImportantText {
            get {
                return GetResourceString("S52_ImportantText", Array.Empty<string>());
            }
        }
        public static string S52_LabelDepthContours {
            get {
                return GetResourceString("S52_LabelDepthContours", Array.Empty<string>());
            }
        }
        public static string S52_LabelSafetyContours {
            get {
                return GetResourceString("S52_LabelSafetyContours", Array.Empty<string>());
            }
        }
        public static string S52_LightDescriptions {
            get {
                return GetResourceString("S52_LightDescriptions", Array.Empty<string>());
            }
        }
        public static string S52_Lights {
            get {
                return GetResourceString("S52_Lights", Array.Empty<string>());
            }
        }
        public static string S52_MagneticVarAndSweptDepth {
            get {
                return GetResourceString("S52_MagneticVarAndSweptDepth", Array.Empty<string>());
            }
        }
        public static string S52_MagneticVariation {
            get {
                return GetResourceString("S52_MagneticVariation", Array.Empty<string>());
            }
        }
        public static string S52_NamesForPositionReporting {
            get {
                return GetResourceString("S52_NamesForPositionReporting", Array.Empty<string>());
            }
        }
        public static string S52_NatureOfSeabed {
            get {
                return GetResourceString("S52_NatureOfSeabed", Array.Empty<string>());
            }
        }
        public static string S52_NOBJNM => GetResourceString("S52_NOBJNM", Array.Empty<string>());

        public static string S52_NotesOnChartData {
            get {
                return GetResourceString("S52_NotesOnChartData", Array.Empty<string>());
            }
        }
        public static string S52_OtherDisplay {
            get {
                return GetResourceString("S52_OtherDisplay", Array.Empty<string>());
            }
        }
        public static string S52_OtherMiscellaneous {
            get {
                return GetResourceString("S52_OtherMiscellaneous", Array.Empty<string>());
            }
        }
        public static string S52_PointSymbolization {
            get {
                return GetResourceString("S52_PointSymbolization", Array.Empty<string>());
            }
        }
        public static string S52_ProhibitedAndRestrictedAreas {
            get {
                return GetResourceString("S52_ProhibitedAndRestrictedAreas", Array.Empty<string>());
            }
        }
        public static string S52_SCAMIN => GetResourceString("S52_SCAMIN", Array.Empty<string>());

        public static string S52_Seabed => GetResourceString("S52_Seabed", Array.Empty<string>());

        public static string S52_ShipsRoutingSystemsAndFerryRoutes {
            get {
                return GetResourceString("S52_ShipsRoutingSystemsAndFerryRoutes", Array.Empty<string>());
            }
        }
        public static string S52_ShowIsolatedDangerShallow {
            get {
                return GetResourceString("S52_ShowIsolatedDangerShallow", Array.Empty<string>());
            }
        }
        public static string S52_SpotSoundings {
            get {
                return GetResourceString("S52_SpotSoundings", Array.Empty<string>());
            }
        }
        public static string S52_StandardDisplay {
            get {
                return GetResourceString("S52_StandardDisplay", Array.Empty<string>());
            }
        }
        public static string S52_StandardMiscellaneous {
            get {
                return GetResourceString("S52_StandardMiscellaneous", Array.Empty<string>());
            }
        }
        public static string S52_SubmarineCablesAndPipeline {
            get {
                return GetResourceString("S52_SubmarineCablesAndPipeline", Array.Empty<string>());
            }
        }
        public static string S52_Symbolization {
            get {
                return GetResourceString("S52_Symbolization", Array.Empty<string>());
            }
        }
        public static string S52_TextGroups => GetResourceString("S52_TextGroups", Array.Empty<string>());

        public static string S52_Tidal => GetResourceString("S52_Tidal", Array.Empty<string>());

        public static string S52_TwoShades => GetResourceString("S52_TwoShades", Array.Empty<string>());

        public static string S52_UseShallowDepthPattern {
            get {
                return GetResourceString("S52_UseShallowDepthPattern", Array.Empty<string>());
            }
        }
        public static string S52_VGDepthContours {
            get {
                return GetResourceString("S52_VGDepthContours", Array.Empty<string>());
            }
        }
        public static string S52_ViewingGroups => GetResourceString("S52_ViewingGroups", Array.Empty<string>());

        public static string S52_DisplayOptions {
            get {
                return GetResourceString("S52_DisplayOptions", Array.Empty<string>());
            }
        }
        public static string S52_Show => GetResourceString("S52_Show", Array.Empty<string>());

        public static string ShowLegendDisabledTooltip {
            get {
                return GetResourceString("ShowLegendDisabledTooltip", Array.Empty<string>());
            }
        }
        public static string LabelWithUnitPreviewFormatString {
            get {
                return GetResourceString("LabelWithUnitPreviewFormatString", Array.Empty<string>());
            }
        }
        public static string CBExcludedValuesCountMessage {
            get {
                return GetResourceString("CBExcludedValuesCountMessage", Array.Empty<string>());
            }
        }
        public static string CBOutOfRangeCountMessage {
            get {
                return GetResourceString("CBOutOfRangeCountMessage", Array.Empty<string>());
            }
        }
        public static string UVAllOtherValuesCountMessage {
            get {
                return GetResourceString("UVAllOtherValuesCountMessage", Array.Empty<string>());
            }
        }
        public static string SimulationAOIMessage {
            get {
                return GetResourceString("SimulationAOIMessage", Array.Empty<string>());
            }
        }
        public static string ChartRendendererDrawAboveAllOperationMessage {
            get {
                return GetResourceString("ChartRendendererDrawAboveAllOperationMessage", Array.Empty<string>());
            }
        }
        public static string ChartRendererDrawAboveAll {
            get {
                return GetResourceString("ChartRendererDrawAboveAll", Array.Empty<string>());
            }
        }
        public static string ChartRendererDrawAboveAllScreenTip {
            get {
                return GetResourceString("ChartRendererDrawAboveAllScreenTip", Array.Empty<string>());
            }
        }
        public static string GraduatedSymbolsDrawAboveAllOperationMessage {
            get {
                return GetResourceString("GraduatedSymbolsDrawAboveAllOperationMessage", Array.Empty<string>());
            }
        }
        public static string GraduatedSymbolsDrawAboveAllScreenTip {
            get {
                return GetResourceString("GraduatedSymbolsDrawAboveAllScreenTip", Array.Empty<string>());
            }
        }
        public static string GraudatedSymbolsDrawAboveAll {
            get {
                return GetResourceString("GraudatedSymbolsDrawAboveAll", Array.Empty<string>());
            }
        }
        public static string ProportionalSymbolsDrawAboveAll {
            get {
                return GetResourceString("ProportionalSymbolsDrawAboveAll", Array.Empty<string>());
            }
        }
        public static string ProportionalSymbolsDrawAboveAllScreenTip {
            get {
                return GetResourceString("ProportionalSymbolsDrawAboveAllScreenTip", Array.Empty<string>());
            }
        }
        public static string ProportionalSymbolsDrawAboveAllOperationMessage {
            get {
                return GetResourceString("ProportionalSymbolsDrawAboveAllOperationMessage", Array.Empty<string>());
            }
        }
        public static string PointSymbolDrawOrderInScene {
            get {
                return GetResourceString("PointSymbolDrawOrderInScene", Array.Empty<string>());
            }
        }
        public static string ClassBreakDescriptionOperationMessage {
            get {
                return GetResourceString("ClassBreakDescriptionOperationMessage", Array.Empty<string>());
            }
        }
        public static string UseFeatureValuesInLabels {
            get {
                return GetResourceString("UseFeatureValuesInLabels", Array.Empty<string>());
            }
        }
        public static string ClassifyData {
            get {
                return GetResourceString("ClassifyData", Array.Empty<string>());
            }
        }
        public static string ColorVisualVariableColorSchemeTarget {
            get {
                return GetResourceString("ColorVisualVariableColorSchemeTarget", Array.Empty<string>());
            }
        }
        public static string ColorVisualVariableColorSchemeTarget_Hues {
            get {
                return GetResourceString("ColorVisualVariableColorSchemeTarget_Hues", Array.Empty<string>());
            }
        }
        public static string ColorVisualVariableColorSchemeTarget_OverrideAll {
            get {
                return GetResourceString("ColorVisualVariableColorSchemeTarget_OverrideAll", Array.Empty<string>());
            }
        }
        public static string DrawSizeMarkersAboveOthers {
            get {
                return GetResourceString("DrawSizeMarkersAboveOthers", Array.Empty<string>());
            }
        }
        public static string MarkerSizeVisualVariable {
            get {
                return GetResourceString("MarkerSizeVisualVariable", Array.Empty<string>());
            }
        }
        public static string ReverseSizeOrder {
            get {
                return GetResourceString("ReverseSizeOrder", Array.Empty<string>());
            }
        }
        public static string ShowExpandedLegend {
            get {
                return GetResourceString("ShowExpandedLegend", Array.Empty<string>());
            }
        }
        public static string ReverseColorOrder {
            get {
                return GetResourceString("ReverseColorOrder", Array.Empty<string>());
            }
        }
        public static string MarkerSizeVVAndSld {
            get {
                return GetResourceString("MarkerSizeVVAndSld", Array.Empty<string>());
            }
        }
        public static string SymbolLayerDrawingNoBasicView {
            get {
                return GetResourceString("SymbolLayerDrawingNoBasicView", Array.Empty<string>());
            }
        }
        public static string SymbolLayerDrawingCollapseAllGroups {
            get {
                return GetResourceString("SymbolLayerDrawingCollapseAllGroups", Array.Empty<string>());
            }
        }
        public static string SymbolLayerDrawingCollapseAllGroupsTooltip {
            get {
                return GetResourceString("SymbolLayerDrawingCollapseAllGroupsTooltip", Array.Empty<string>());
            }
        }
        public static string SymbolLayerDrawingExpandAllGroups {
            get {
                return GetResourceString("SymbolLayerDrawingExpandAllGroups", Array.Empty<string>());
            }
        }
        public static string SymbolLayerDrawingExpandAllGroupsTooltip {
            get {
                return GetResourceString("SymbolLayerDrawingExpandAllGroupsTooltip", Array.Empty<string>());
            }
        }
        public static string ChooseLegendPatch {
            get {
                return GetResourceString("ChooseLegendPatch", Array.Empty<string>());
            }
        }
        public static string ShapesFoundCount {
            get {
                return GetResourceString("ShapesFoundCount", Array.Empty<string>());
            }
        }
        public static string ShowCustomPatchSymbols {
            get {
                return GetResourceString("ShowCustomPatchSymbols", Array.Empty<string>());
            }
        }

        public static string ClassVisibilityToggleOn {
            get {
                return GetResourceString("ClassVisibilityToggleOn", Array.Empty<string>());
            }
        }

        public static string ClassVisibilityToggleOff {
            get {
                return GetResourceString("ClassVisibilityToggleOff", Array.Empty<string>());
            }
        }

        public static string AlwaysUpdateClassLabels {
            get {
                return GetResourceString("AlwaysUpdateClassLabels", Array.Empty<string>());
            }
        }
        public static string ClassBreaksAlwaysUpdateClassLabelsOperationMessage {
            get {
                return GetResourceString("ClassBreaksAlwaysUpdateClassLabelsOperationMessage", Array.Empty<string>());
            }
        }
        public static string CustomUnits {
            get {
                return GetResourceString("CustomUnits", Array.Empty<string>());
            }
        }
        public static string ToggleVisibilityInContents {
            get {
                return GetResourceString("ToggleVisibilityInContents", Array.Empty<string>());
            }
        }
        public static string UVShowVisibilityInContentsOperationMessage {
            get {
                return GetResourceString("UVShowVisibilityInContentsOperationMessage", Array.Empty<string>());
            }
        }
        public static string UVClassVisibilityTooltip {
            get {
                return GetResourceString("UVClassVisibilityTooltip", Array.Empty<string>());
            }
        }

        public static string AddEffects {
            get {
                return GetResourceString("AddEffects", Array.Empty<string>());
            }
        }
        public static string AddEffectsDescription {
            get {
                return GetResourceString("AddEffectsDescription", Array.Empty<string>());
            }
        }
        public static string BloomEffect {
            get {
                return GetResourceString("BloomEffect", Array.Empty<string>());
            }
        }
        public static string BlurEffect {
            get {
                return GetResourceString("BlurEffect", Array.Empty<string>());
            }
        }
        public static string BrightnessContrastEffect {
            get {
                return GetResourceString("BrightnessContrastEffect", Array.Empty<string>());
            }
        }
        public static string ColorEffectsCategory {
            get {
                return GetResourceString("ColorEffectsCategory", Array.Empty<string>());
            }
        }
        public static string CurrentEffects {
            get {
                return GetResourceString("CurrentEffects", Array.Empty<string>());
            }
        }
        public static string DropshadowEffect {
            get {
                return GetResourceString("DropshadowEffect", Array.Empty<string>());
            }
        }
        public static string EffectPropertyOpacity {
            get {
                return GetResourceString("EffectPropertyOpacity", Array.Empty<string>());
            }
        }
        public static string EffectPropertyXOffset {
            get {
                return GetResourceString("EffectPropertyXOffset", Array.Empty<string>());
            }
        }
        public static string EffectPropertyYOffset {
            get {
                return GetResourceString("EffectPropertyYOffset", Array.Empty<string>());
            }
        }
        public static string EffectsLockSizes {
            get {
                return GetResourceString("EffectsLockSizes", Array.Empty<string>());
            }
        }
        public static string EnableLayerEffects {
            get {
                return GetResourceString("EnableLayerEffects", Array.Empty<string>());
            }
        }
        public static string FeatureEffectsUpdated {
            get {
                return GetResourceString("FeatureEffectsUpdated", Array.Empty<string>());
            }
        }
        public static string FeatureEffectsWhereClauseUpdated {
            get {
                return GetResourceString("FeatureEffectsWhereClauseUpdated", Array.Empty<string>());
            }
        }
        public static string GrayscaleEffect {
            get {
                return GetResourceString("GrayscaleEffect", Array.Empty<string>());
            }
        }
        public static string HueRotateEffect {
            get {
                return GetResourceString("HueRotateEffect", Array.Empty<string>());
            }
        }
        public static string InvertEffect {
            get {
                return GetResourceString("InvertEffect", Array.Empty<string>());
            }
        }
        public static string LayerEffects {
            get {
                return GetResourceString("LayerEffects", Array.Empty<string>());
            }
        }
        public static string LayerEffectsEnabledDisabled {
            get {
                return GetResourceString("LayerEffectsEnabledDisabled", Array.Empty<string>());
            }
        }
        public static string LayerEffectsUpdated {
            get {
                return GetResourceString("LayerEffectsUpdated", Array.Empty<string>());
            }
        }
        public static string MatchingFeatureEffects {
            get {
                return GetResourceString("MatchingFeatureEffects", Array.Empty<string>());
            }
        }
        public static string NonMatchingFeatureEffects {
            get {
                return GetResourceString("NonMatchingFeatureEffects", Array.Empty<string>());
            }
        }
        public static string RasterizedEffectsCategory {
            get {
                return GetResourceString("RasterizedEffectsCategory", Array.Empty<string>());
            }
        }
        public static string RasterizedEffectsNoDuplicate {
            get {
                return GetResourceString("RasterizedEffectsNoDuplicate", Array.Empty<string>());
            }
        }
        public static string SaturateEffect {
            get {
                return GetResourceString("SaturateEffect", Array.Empty<string>());
            }
        }
        public static string SepiaEffect {
            get {
                return GetResourceString("SepiaEffect", Array.Empty<string>());
            }
        }
        public static string ToggleLayerFeatureEffects {
            get {
                return GetResourceString("ToggleLayerFeatureEffects", Array.Empty<string>());
            }
        }
        public static string TransparencyEffect {
            get {
                return GetResourceString("TransparencyEffect", Array.Empty<string>());
            }
        }
        public static string RasterizedEffectsScale {
            get {
                return GetResourceString("RasterizedEffectsScale", Array.Empty<string>());
            }
        }

        public static string LabelFormattingNotAvailable {
            get {
                return GetResourceString("LabelFormattingNotAvailable", Array.Empty<string>());
            }
        }

        public static string MarkerSizeLearnMore {
            get {
                return GetResourceString("MarkerSizeLearnMore", Array.Empty<string>());
            }
        }

        public static string ToggleVisibilityInContentsDisabledTooltip {
            get {
                return GetResourceString("ToggleVisibilityInContentsDisabledTooltip", Array.Empty<string>());
            }
        }
        public static string UVMoveValues {
            get {
                return GetResourceString("UVMoveValues", Array.Empty<string>());
            }
        }
        public static string SelectedLegendLeaderlineColor {
            get {
                return GetResourceString("SelectedLegendLeaderlineColor", Array.Empty<string>());
            }
        }

        public static string SelectedLegendOutlineColor {
            get {
                return GetResourceString("SelectedLegendOutlineColor", Array.Empty<string>());
            }
        }
    }
}
