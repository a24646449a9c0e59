namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class RasterLayerRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.RasterLayerRes", typeof(RasterLayerRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            if (global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    value = global::System.Text.RegularExpressions.Regex.Replace(value, "\\bArcGIS Pro\\b", global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            }
            return value;
        }
        
        public static string BandCombination123 {
            get {
                return GetResourceString("BandCombination123");
            }
        }
        
        public static string BandCombination321 {
            get {
                return GetResourceString("BandCombination321");
            }
        }
        
        public static string BandCombination432 {
            get {
                return GetResourceString("BandCombination432");
            }
        }
        
        public static string BandCombinationColorInfraRed432 {
            get {
                return GetResourceString("BandCombinationColorInfraRed432");
            }
        }
        
        public static string BandCombinationNaturalColor {
            get {
                return GetResourceString("BandCombinationNaturalColor");
            }
        }
        
        public static string BandCombinationColorInfraRed {
            get {
                return GetResourceString("BandCombinationColorInfraRed");
            }
        }
        
        public static string RasterClassifyColorizer {
            get {
                return GetResourceString("RasterClassifyColorizer");
            }
        }
        
        public static string RasterCMYKColorizer {
            get {
                return GetResourceString("RasterCMYKColorizer");
            }
        }
        
        public static string RasterColorMapColorizer {
            get {
                return GetResourceString("RasterColorMapColorizer");
            }
        }
        
        public static string RasterResamplingTypeBilinear {
            get {
                return GetResourceString("RasterResamplingTypeBilinear");
            }
        }
        
        public static string RasterResamplingTypeBilinearTip {
            get {
                return GetResourceString("RasterResamplingTypeBilinearTip");
            }
        }
        
        public static string RasterResamplingTypeCubic {
            get {
                return GetResourceString("RasterResamplingTypeCubic");
            }
        }
        
        public static string RasterResamplingTypeCubicTip {
            get {
                return GetResourceString("RasterResamplingTypeCubicTip");
            }
        }
        
        public static string RasterResamplingTypeMajority {
            get {
                return GetResourceString("RasterResamplingTypeMajority");
            }
        }
        
        public static string RasterResamplingTypeMajorityTip {
            get {
                return GetResourceString("RasterResamplingTypeMajorityTip");
            }
        }
        
        public static string RasterResamplingTypeNearest {
            get {
                return GetResourceString("RasterResamplingTypeNearest");
            }
        }
        
        public static string RasterResamplingTypeNearestTip {
            get {
                return GetResourceString("RasterResamplingTypeNearestTip");
            }
        }
        
        public static string RasterRGBColorizer {
            get {
                return GetResourceString("RasterRGBColorizer");
            }
        }
        
        public static string RasterRotationTypeDefault {
            get {
                return GetResourceString("RasterRotationTypeDefault");
            }
        }
        
        public static string RasterRotationTypeDefaultTip {
            get {
                return GetResourceString("RasterRotationTypeDefaultTip");
            }
        }
        
        public static string RasterRotationTypeNorth {
            get {
                return GetResourceString("RasterRotationTypeNorth");
            }
        }
        
        public static string RasterRotationTypeNorthTip {
            get {
                return GetResourceString("RasterRotationTypeNorthTip");
            }
        }
        
        public static string RasterRotationTypeUp {
            get {
                return GetResourceString("RasterRotationTypeUp");
            }
        }
        
        public static string RasterRotationTypeUpTip {
            get {
                return GetResourceString("RasterRotationTypeUpTip");
            }
        }
        
        public static string RasterRotationTypeShadowDown {
            get {
                return GetResourceString("RasterRotationTypeShadowDown");
            }
        }
        
        public static string RasterRotationTypeShadowDownTip {
            get {
                return GetResourceString("RasterRotationTypeShadowDownTip");
            }
        }
        
        public static string RasterStretchColorizer {
            get {
                return GetResourceString("RasterStretchColorizer");
            }
        }
        
        public static string RasterStretchTypeESRI {
            get {
                return GetResourceString("RasterStretchTypeESRI");
            }
        }
        
        public static string RasterStretchTypeESRITip {
            get {
                return GetResourceString("RasterStretchTypeESRITip");
            }
        }
        
        public static string RasterStretchTypeMinMax {
            get {
                return GetResourceString("RasterStretchTypeMinMax");
            }
        }
        
        public static string RasterStretchTypeMinMaxTip {
            get {
                return GetResourceString("RasterStretchTypeMinMaxTip");
            }
        }
        
        public static string RasterStretchTypeNone {
            get {
                return GetResourceString("RasterStretchTypeNone");
            }
        }
        
        public static string RasterStretchTypePercentClip {
            get {
                return GetResourceString("RasterStretchTypePercentClip");
            }
        }
        
        public static string RasterStretchTypePercentClipTip {
            get {
                return GetResourceString("RasterStretchTypePercentClipTip");
            }
        }
        
        public static string RasterStretchTypeStdDev {
            get {
                return GetResourceString("RasterStretchTypeStdDev");
            }
        }
        
        public static string RasterStretchTypeStdDevTip {
            get {
                return GetResourceString("RasterStretchTypeStdDevTip");
            }
        }
        
        public static string RasterStretchTypeHistogramEqualize {
            get {
                return GetResourceString("RasterStretchTypeHistogramEqualize");
            }
        }
        
        public static string RasterStretchTypeHistogramEqualizeTip {
            get {
                return GetResourceString("RasterStretchTypeHistogramEqualizeTip");
            }
        }
        
        public static string RasterStretchTypeHistogramSpec {
            get {
                return GetResourceString("RasterStretchTypeHistogramSpec");
            }
        }
        
        public static string RasterStretchTypeHistogramSpecTip {
            get {
                return GetResourceString("RasterStretchTypeHistogramSpecTip");
            }
        }
        
        public static string RasterStretchTypeCustom {
            get {
                return GetResourceString("RasterStretchTypeCustom");
            }
        }
        
        public static string RasterStretchTypeCustomTip {
            get {
                return GetResourceString("RasterStretchTypeCustomTip");
            }
        }
        
        public static string RasterStretchTypeSquareRoot {
            get {
                return GetResourceString("RasterStretchTypeSquareRoot");
            }
        }
        
        public static string RasterStretchTypeSquareRootTip {
            get {
                return GetResourceString("RasterStretchTypeSquareRootTip");
            }
        }
        
        public static string RasterStretchTypeLogarithm {
            get {
                return GetResourceString("RasterStretchTypeLogarithm");
            }
        }
        
        public static string RasterStretchTypeLogarithmTip {
            get {
                return GetResourceString("RasterStretchTypeLogarithmTip");
            }
        }
        
        public static string RasterUniqueValueColorizer {
            get {
                return GetResourceString("RasterUniqueValueColorizer");
            }
        }
        
        public static string RasterStretchTypeNoneTip {
            get {
                return GetResourceString("RasterStretchTypeNoneTip");
            }
        }
        
        public static string PansharpenBrovey {
            get {
                return GetResourceString("PansharpenBrovey");
            }
        }
        
        public static string PansharpenESRI {
            get {
                return GetResourceString("PansharpenESRI");
            }
        }
        
        public static string PansharpenGramSchmidt {
            get {
                return GetResourceString("PansharpenGramSchmidt");
            }
        }
        
        public static string PansharpenIHS {
            get {
                return GetResourceString("PansharpenIHS");
            }
        }
        
        public static string PansharpenMean {
            get {
                return GetResourceString("PansharpenMean");
            }
        }
        
        public static string SensorGeoEye {
            get {
                return GetResourceString("SensorGeoEye");
            }
        }
        
        public static string SensorIKONOS {
            get {
                return GetResourceString("SensorIKONOS");
            }
        }
        
        public static string SensorKOMPSAT2 {
            get {
                return GetResourceString("SensorKOMPSAT2");
            }
        }
        
        public static string SensorLandsat1 {
            get {
                return GetResourceString("SensorLandsat1");
            }
        }
        
        public static string SensorLandsat7 {
            get {
                return GetResourceString("SensorLandsat7");
            }
        }
        
        public static string SensorPleiades1 {
            get {
                return GetResourceString("SensorPleiades1");
            }
        }
        
        public static string SensorQuickBird {
            get {
                return GetResourceString("SensorQuickBird");
            }
        }
        
        public static string SensorSPOT5 {
            get {
                return GetResourceString("SensorSPOT5");
            }
        }
        
        public static string SensorSPOT6 {
            get {
                return GetResourceString("SensorSPOT6");
            }
        }
        
        public static string SensorUltraCam {
            get {
                return GetResourceString("SensorUltraCam");
            }
        }
        
        public static string SensorUnknown {
            get {
                return GetResourceString("SensorUnknown");
            }
        }
        
        public static string SensorWorldView2 {
            get {
                return GetResourceString("SensorWorldView2");
            }
        }
        
        public static string BuildColorCorrection {
            get {
                return GetResourceString("BuildColorCorrection");
            }
        }
        
        public static string BuildFootprints {
            get {
                return GetResourceString("BuildFootprints");
            }
        }
        
        public static string BuildOverviews {
            get {
                return GetResourceString("BuildOverviews");
            }
        }
        
        public static string BuildSeamlines {
            get {
                return GetResourceString("BuildSeamlines");
            }
        }
        
        public static string ProcessApply {
            get {
                return GetResourceString("ProcessApply");
            }
        }
        
        public static string ProcessApplyNew {
            get {
                return GetResourceString("ProcessApplyNew");
            }
        }
        
        public static string ProcessCopyTo {
            get {
                return GetResourceString("ProcessCopyTo");
            }
        }
        
        public static string ProcessEdit {
            get {
                return GetResourceString("ProcessEdit");
            }
        }
        
        public static string ProcessExport {
            get {
                return GetResourceString("ProcessExport");
            }
        }
        
        public static string ProcessRemove {
            get {
                return GetResourceString("ProcessRemove");
            }
        }
        
        public static string CustomRFTCategory {
            get {
                return GetResourceString("CustomRFTCategory");
            }
        }
        
        public static string CustomRFTName {
            get {
                return GetResourceString("CustomRFTName");
            }
        }
        
        public static string ProcessMoveTo {
            get {
                return GetResourceString("ProcessMoveTo");
            }
        }
        
        public static string ProcessUpload {
            get {
                return GetResourceString("ProcessUpload");
            }
        }
        
        public static string RasterDiscreteColorizer {
            get {
                return GetResourceString("RasterDiscreteColorizer");
            }
        }
        
        public static string RGB_Alpha {
            get {
                return GetResourceString("RGB_Alpha");
            }
        }
        
        public static string RGB_Blue {
            get {
                return GetResourceString("RGB_Blue");
            }
        }
        
        public static string RGB_Green {
            get {
                return GetResourceString("RGB_Green");
            }
        }
        
        public static string RGB_Red {
            get {
                return GetResourceString("RGB_Red");
            }
        }
        
        public static string StretchType {
            get {
                return GetResourceString("StretchType");
            }
        }
        
        public static string NumberOfColors {
            get {
                return GetResourceString("NumberOfColors");
            }
        }
        
        public static string DisplayNoData {
            get {
                return GetResourceString("DisplayNoData");
            }
        }
        
        public static string ApplyGamma {
            get {
                return GetResourceString("ApplyGamma");
            }
        }
        
        public static string ColorRamp {
            get {
                return GetResourceString("ColorRamp");
            }
        }
        
        public static string Background {
            get {
                return GetResourceString("Background");
            }
        }
        
        public static string Stretch {
            get {
                return GetResourceString("Stretch");
            }
        }
        
        public static string DisplayBackgroundValue {
            get {
                return GetResourceString("DisplayBackgroundValue");
            }
        }
        
        public static string Options {
            get {
                return GetResourceString("Options");
            }
        }
        
        public static string Statistics {
            get {
                return GetResourceString("Statistics");
            }
        }
        
        public static string Max {
            get {
                return GetResourceString("Max");
            }
        }
        
        public static string Min {
            get {
                return GetResourceString("Min");
            }
        }
        
        public static string NumberOfStdDev {
            get {
                return GetResourceString("NumberOfStdDev");
            }
        }
        
        public static string Label {
            get {
                return GetResourceString("Label");
            }
        }
        
        public static string Value {
            get {
                return GetResourceString("Value");
            }
        }
        
        public static string Maximum {
            get {
                return GetResourceString("Maximum");
            }
        }
        
        public static string Mean {
            get {
                return GetResourceString("Mean");
            }
        }
        
        public static string Minimum {
            get {
                return GetResourceString("Minimum");
            }
        }
        
        public static string StandardDeviation {
            get {
                return GetResourceString("StandardDeviation");
            }
        }
        
        public static string FromGraphics {
            get {
                return GetResourceString("FromGraphics");
            }
        }
        
        public static string Import {
            get {
                return GetResourceString("Import");
            }
        }
        
        public static string ImportFromLayerFile {
            get {
                return GetResourceString("ImportFromLayerFile");
            }
        }
        
        public static string ImportFromLayer {
            get {
                return GetResourceString("ImportFromLayer");
            }
        }
        
        public static string LoadXML {
            get {
                return GetResourceString("LoadXML");
            }
        }
        
        public static string SaveAsXML {
            get {
                return GetResourceString("SaveAsXML");
            }
        }
        
        public static string ExportColormap {
            get {
                return GetResourceString("ExportColormap");
            }
        }
        
        public static string ExportRFT {
            get {
                return GetResourceString("ExportRFT");
            }
        }
        
        public static string ImportColormap {
            get {
                return GetResourceString("ImportColormap");
            }
        }
        
        public static string ManageSymbology {
            get {
                return GetResourceString("ManageSymbology");
            }
        }
        
        public static string RegisterSymbology {
            get {
                return GetResourceString("RegisterSymbology");
            }
        }
        
        public static string All {
            get {
                return GetResourceString("All");
            }
        }
        
        public static string CreateFromSelectedLayer {
            get {
                return GetResourceString("CreateFromSelectedLayer");
            }
        }
        
        public static string CreateNew {
            get {
                return GetResourceString("CreateNew");
            }
        }
        
        public static string Custom {
            get {
                return GetResourceString("Custom");
            }
        }
        
        public static string FindProcesses {
            get {
                return GetResourceString("FindProcesses");
            }
        }
        
        public static string Online {
            get {
                return GetResourceString("Online");
            }
        }
        
        public static string System {
            get {
                return GetResourceString("System");
            }
        }
        
        public static string GroupRasterLayer {
            get {
                return GetResourceString("GroupRasterLayer");
            }
        }
        
        public static string RasterClassifyColorizerDescription {
            get {
                return GetResourceString("RasterClassifyColorizerDescription");
            }
        }
        
        public static string RasterColorMapColorizerDescription {
            get {
                return GetResourceString("RasterColorMapColorizerDescription");
            }
        }
        
        public static string RasterDiscreteColorizerDescription {
            get {
                return GetResourceString("RasterDiscreteColorizerDescription");
            }
        }
        
        public static string RasterRGBColorizerDescription {
            get {
                return GetResourceString("RasterRGBColorizerDescription");
            }
        }
        
        public static string RasterStretchColorizerDescription {
            get {
                return GetResourceString("RasterStretchColorizerDescription");
            }
        }
        
        public static string RasterUniqueValueColorizerDescription {
            get {
                return GetResourceString("RasterUniqueValueColorizerDescription");
            }
        }
        
        public static string AddCategory {
            get {
                return GetResourceString("AddCategory");
            }
        }
        
        public static string CannotAddCategory {
            get {
                return GetResourceString("CannotAddCategory");
            }
        }
        
        public static string CannotMoveItem {
            get {
                return GetResourceString("CannotMoveItem");
            }
        }
        
        public static string CannotRemoveCategory {
            get {
                return GetResourceString("CannotRemoveCategory");
            }
        }
        
        public static string CannotRemoveItem {
            get {
                return GetResourceString("CannotRemoveItem");
            }
        }
        
        public static string ManageCategories {
            get {
                return GetResourceString("ManageCategories");
            }
        }
        
        public static string RemoveCategory {
            get {
                return GetResourceString("RemoveCategory");
            }
        }
        
        public static string ShowItemsInCategory {
            get {
                return GetResourceString("ShowItemsInCategory");
            }
        }
        
        public static string RemoveCategoryMsg {
            get {
                return GetResourceString("RemoveCategoryMsg");
            }
        }
        
        public static string AlreadyExists {
            get {
                return GetResourceString("AlreadyExists");
            }
        }
        
        public static string CancelToStop {
            get {
                return GetResourceString("CancelToStop");
            }
        }
        
        public static string CannotCopyItem {
            get {
                return GetResourceString("CannotCopyItem");
            }
        }
        
        public static string FindCategories {
            get {
                return GetResourceString("FindCategories");
            }
        }
        
        public static string GenerateFromSelectedLayer {
            get {
                return GetResourceString("GenerateFromSelectedLayer");
            }
        }
        
        public static string OKToContinue {
            get {
                return GetResourceString("OKToContinue");
            }
        }
        
        public static string Process {
            get {
                return GetResourceString("Process");
            }
        }
        
        public static string RemoveSelectedProcesses {
            get {
                return GetResourceString("RemoveSelectedProcesses");
            }
        }
        
        public static string StdDev {
            get {
                return GetResourceString("StdDev");
            }
        }
        
        public static string RasterStretchStatsTypeAreaOfView {
            get {
                return GetResourceString("RasterStretchStatsTypeAreaOfView");
            }
        }
        
        public static string RasterStretchStatsTypeDataset {
            get {
                return GetResourceString("RasterStretchStatsTypeDataset");
            }
        }
        
        public static string RasterStretchStatsTypeGlobalStats {
            get {
                return GetResourceString("RasterStretchStatsTypeGlobalStats");
            }
        }
        
        public static string DisableDRA {
            get {
                return GetResourceString("DisableDRA");
            }
        }
        
        public static string DRA {
            get {
                return GetResourceString("DRA");
            }
        }
        
        public static string EnableDRA {
            get {
                return GetResourceString("EnableDRA");
            }
        }
        
        public static string FailedToRename {
            get {
                return GetResourceString("FailedToRename");
            }
        }
        
        public static string OFF {
            get {
                return GetResourceString("OFF");
            }
        }
        
        public static string ON {
            get {
                return GetResourceString("ON");
            }
        }
        
        public static string Rename {
            get {
                return GetResourceString("Rename");
            }
        }
        
        public static string CategoryExists {
            get {
                return GetResourceString("CategoryExists");
            }
        }
        
        public static string CopyOfCategory {
            get {
                return GetResourceString("CopyOfCategory");
            }
        }
        
        public static string Duplicate {
            get {
                return GetResourceString("Duplicate");
            }
        }
        
        public static string RasterFunction {
            get {
                return GetResourceString("RasterFunction");
            }
        }
        
        public static string SelectRasterLayer {
            get {
                return GetResourceString("SelectRasterLayer");
            }
        }
        
        public static string Export {
            get {
                return GetResourceString("Export");
            }
        }
        
        public static string FailedToExport {
            get {
                return GetResourceString("FailedToExport");
            }
        }
        
        public static string NoneAvailable {
            get {
                return GetResourceString("NoneAvailable");
            }
        }
        
        public static string CompressionMethod {
            get {
                return GetResourceString("CompressionMethod");
            }
        }
        
        public static string CompressionQuality {
            get {
                return GetResourceString("CompressionQuality");
            }
        }
        
        public static string CompressionTolerance {
            get {
                return GetResourceString("CompressionTolerance");
            }
        }
        
        public static string BandCombination {
            get {
                return GetResourceString("BandCombination");
            }
        }
        
        public static string DisplayISFootprint {
            get {
                return GetResourceString("DisplayISFootprint");
            }
        }
        
        public static string DisplayISFootprintAll {
            get {
                return GetResourceString("DisplayISFootprintAll");
            }
        }
        
        public static string DisplayISFootprintPrimary {
            get {
                return GetResourceString("DisplayISFootprintPrimary");
            }
        }
        
        public static string DisplayISFootprintSymbolLabel {
            get {
                return GetResourceString("DisplayISFootprintSymbolLabel");
            }
        }
        
        public static string DisplayISFootprintGroupLabel {
            get {
                return GetResourceString("DisplayISFootprintGroupLabel");
            }
        }
        
        public static string Project {
            get {
                return GetResourceString("Project");
            }
        }
        
        public static string RasterFunctionTemplatesContainer {
            get {
                return GetResourceString("RasterFunctionTemplatesContainer");
            }
        }
        
        public static string CustomRFTDescription {
            get {
                return GetResourceString("CustomRFTDescription");
            }
        }
        
        public static string CustomRFTHelp {
            get {
                return GetResourceString("CustomRFTHelp");
            }
        }
        
        public static string AddToProject {
            get {
                return GetResourceString("AddToProject");
            }
        }
        
        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }
        
        public static string FailedToAddToProject {
            get {
                return GetResourceString("FailedToAddToProject");
            }
        }
        
        public static string FailedToCreateFromSelectedLayer {
            get {
                return GetResourceString("FailedToCreateFromSelectedLayer");
            }
        }
        
        public static string FailedToCreateFunctionLayer {
            get {
                return GetResourceString("FailedToCreateFunctionLayer");
            }
        }
        
        public static string FailedToExportProcess {
            get {
                return GetResourceString("FailedToExportProcess");
            }
        }
        
        public static string FailedToRemoveFromProject {
            get {
                return GetResourceString("FailedToRemoveFromProject");
            }
        }
        
        public static string RemoveFromProject {
            get {
                return GetResourceString("RemoveFromProject");
            }
        }
        
        public static string RFTExtension {
            get {
                return GetResourceString("RFTExtension");
            }
        }
        
        public static string TemplateDescription {
            get {
                return GetResourceString("TemplateDescription");
            }
        }
        
        public static string TemplateHelp {
            get {
                return GetResourceString("TemplateHelp");
            }
        }
        
        public static string TemplateName {
            get {
                return GetResourceString("TemplateName");
            }
        }
        
        public static string TemplateVariables {
            get {
                return GetResourceString("TemplateVariables");
            }
        }
        
        public static string ReturnRawOnIdentifyLabel {
            get {
                return GetResourceString("ReturnRawOnIdentifyLabel");
            }
        }
        
        public static string AddProcessingTemplateVariable {
            get {
                return GetResourceString("AddProcessingTemplateVariable");
            }
        }
        
        public static string TemplateVariablesName {
            get {
                return GetResourceString("TemplateVariablesName");
            }
        }
        
        public static string TemplateVariablesValue {
            get {
                return GetResourceString("TemplateVariablesValue");
            }
        }
        
        public static string AddVariableToTemplateTooltip {
            get {
                return GetResourceString("AddVariableToTemplateTooltip");
            }
        }
        
        public static string RemoveVariableFromTemplateTooltip {
            get {
                return GetResourceString("RemoveVariableFromTemplateTooltip");
            }
        }
        
        public static string AddRastersAsGroupLayerFieldName {
            get {
                return GetResourceString("AddRastersAsGroupLayerFieldName");
            }
        }
        
        public static string AddRastersAsGroupLayerName {
            get {
                return GetResourceString("AddRastersAsGroupLayerName");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }
        
        public static string AddRastersAsGroupLayerPickerCaption {
            get {
                return GetResourceString("AddRastersAsGroupLayerPickerCaption");
            }
        }
        
        public static string ErrorCalculateUniqueValues {
            get {
                return GetResourceString("ErrorCalculateUniqueValues");
            }
        }
        
        public static string ErrorEditingSelectedValue {
            get {
                return GetResourceString("ErrorEditingSelectedValue");
            }
        }
        
        public static string ErrorEditingSymbols {
            get {
                return GetResourceString("ErrorEditingSymbols");
            }
        }
        
        public static string ErrorExportColormapFromLayer {
            get {
                return GetResourceString("ErrorExportColormapFromLayer");
            }
        }
        
        public static string ErrorGroupingSelectedValue {
            get {
                return GetResourceString("ErrorGroupingSelectedValue");
            }
        }
        
        public static string ErrorImportStatsFromXml {
            get {
                return GetResourceString("ErrorImportStatsFromXml");
            }
        }
        
        public static string ErrorInitializeColormapColorizer {
            get {
                return GetResourceString("ErrorInitializeColormapColorizer");
            }
        }
        
        public static string ErrorInitializeRGBColorizer {
            get {
                return GetResourceString("ErrorInitializeRGBColorizer");
            }
        }
        
        public static string ErrorInitializeStretchColorizer {
            get {
                return GetResourceString("ErrorInitializeStretchColorizer");
            }
        }
        
        public static string ErrorIntializeDiscreteColorizer {
            get {
                return GetResourceString("ErrorIntializeDiscreteColorizer");
            }
        }
        
        public static string ErrorInitializeClassifyColorizer {
            get {
                return GetResourceString("ErrorInitializeClassifyColorizer");
            }
        }
        
        public static string ErrorInitializeUniqueValuesColorizer {
            get {
                return GetResourceString("ErrorInitializeUniqueValuesColorizer");
            }
        }
        
        public static string ErrorInitializeVectorFieldColorizer {
            get {
                return GetResourceString("ErrorInitializeVectorFieldColorizer");
            }
        }
        
        public static string ErrorInvalidClassifycolorizer {
            get {
                return GetResourceString("ErrorInvalidClassifycolorizer");
            }
        }
        
        public static string ErrorInvalidStatsHistogram {
            get {
                return GetResourceString("ErrorInvalidStatsHistogram");
            }
        }
        
        public static string ErrorLoadClassifyColorizer {
            get {
                return GetResourceString("ErrorLoadClassifyColorizer");
            }
        }
        
        public static string ErrorLoadColorFromCLRfile {
            get {
                return GetResourceString("ErrorLoadColorFromCLRfile");
            }
        }
        
        public static string ErrorLoadColormapFromLayer {
            get {
                return GetResourceString("ErrorLoadColormapFromLayer");
            }
        }
        
        public static string ErrorLoadDiscreteColorizerFromLayer {
            get {
                return GetResourceString("ErrorLoadDiscreteColorizerFromLayer");
            }
        }
        
        public static string ErrorLoadRGBColorizerFromLayer {
            get {
                return GetResourceString("ErrorLoadRGBColorizerFromLayer");
            }
        }
        
        public static string ErrorLoadStatsFromLayer {
            get {
                return GetResourceString("ErrorLoadStatsFromLayer");
            }
        }
        
        public static string ErrorNoColormap {
            get {
                return GetResourceString("ErrorNoColormap");
            }
        }
        
        public static string ErrorReadFileFromDisk {
            get {
                return GetResourceString("ErrorReadFileFromDisk");
            }
        }
        
        public static string ErrorRemovingSelectedBreaks {
            get {
                return GetResourceString("ErrorRemovingSelectedBreaks");
            }
        }
        
        public static string ErrorReversingBreakOrder {
            get {
                return GetResourceString("ErrorReversingBreakOrder");
            }
        }
        
        public static string ErrorReversingSymbolOrder {
            get {
                return GetResourceString("ErrorReversingSymbolOrder");
            }
        }
        
        public static string ErrorSaveFileFromDisk {
            get {
                return GetResourceString("ErrorSaveFileFromDisk");
            }
        }
        
        public static string ErrorSetStatsFromLayer {
            get {
                return GetResourceString("ErrorSetStatsFromLayer");
            }
        }
        
        public static string ErrorShowAdvanced {
            get {
                return GetResourceString("ErrorShowAdvanced");
            }
        }
        
        public static string ErrorShowingExcludedValue {
            get {
                return GetResourceString("ErrorShowingExcludedValue");
            }
        }
        
        public static string ErrorUpdateColorizer {
            get {
                return GetResourceString("ErrorUpdateColorizer");
            }
        }
        
        public static string ErrorUpdatingBreakProperties {
            get {
                return GetResourceString("ErrorUpdatingBreakProperties");
            }
        }
        
        public static string ErrorValidDiscreteColorizer {
            get {
                return GetResourceString("ErrorValidDiscreteColorizer");
            }
        }
        
        public static string WarningBuildAttributeTable {
            get {
                return GetResourceString("WarningBuildAttributeTable");
            }
        }
        
        public static string WarningComputeHistogram {
            get {
                return GetResourceString("WarningComputeHistogram");
            }
        }
        
        public static string WarningNoUniqueValues {
            get {
                return GetResourceString("WarningNoUniqueValues");
            }
        }
        
        public static string WarningUniqueValuesLimitPART1 {
            get {
                return GetResourceString("WarningUniqueValuesLimitPART1");
            }
        }
        
        public static string WarningUniqueValuesLimitPART2 {
            get {
                return GetResourceString("WarningUniqueValuesLimitPART2");
            }
        }
        
        public static string WarningManyUniqueValuesPART1 {
            get {
                return GetResourceString("WarningManyUniqueValuesPART1");
            }
        }
        
        public static string WarningManyUniqueValuesPART2 {
            get {
                return GetResourceString("WarningManyUniqueValuesPART2");
            }
        }
        
        public static string WarningFailedColorizer {
            get {
                return GetResourceString("WarningFailedColorizer");
            }
        }
        
        public static string ErrorDragAndDropSelectedValues {
            get {
                return GetResourceString("ErrorDragAndDropSelectedValues");
            }
        }
        
        public static string ErrorEditingSelectedSymbols {
            get {
                return GetResourceString("ErrorEditingSelectedSymbols");
            }
        }
        
        public static string ErrorGroupingSelectedValues {
            get {
                return GetResourceString("ErrorGroupingSelectedValues");
            }
        }
        
        public static string ErrorLoadStretchColorizerFromLayer {
            get {
                return GetResourceString("ErrorLoadStretchColorizerFromLayer");
            }
        }
        
        public static string ErrorLoadUniqueValueColorizer {
            get {
                return GetResourceString("ErrorLoadUniqueValueColorizer");
            }
        }
        
        public static string ErrorMovingSelectedValues {
            get {
                return GetResourceString("ErrorMovingSelectedValues");
            }
        }
        
        public static string ErrorMovingSelectedValuesToHeading {
            get {
                return GetResourceString("ErrorMovingSelectedValuesToHeading");
            }
        }
        
        public static string ErrorOpeningUniqueValueSymbolizer {
            get {
                return GetResourceString("ErrorOpeningUniqueValueSymbolizer");
            }
        }
        
        public static string ErrorRefreshingCounts {
            get {
                return GetResourceString("ErrorRefreshingCounts");
            }
        }
        
        public static string ErrorRemovingAllValues {
            get {
                return GetResourceString("ErrorRemovingAllValues");
            }
        }
        
        public static string ErrorRemovingGoupHeading {
            get {
                return GetResourceString("ErrorRemovingGoupHeading");
            }
        }
        
        public static string ErrorRemovingSelectedValues {
            get {
                return GetResourceString("ErrorRemovingSelectedValues");
            }
        }
        
        public static string ErrorSelectedColorChanged {
            get {
                return GetResourceString("ErrorSelectedColorChanged");
            }
        }
        
        public static string ErrorSortingLabels {
            get {
                return GetResourceString("ErrorSortingLabels");
            }
        }
        
        public static string ErrorSortingValues {
            get {
                return GetResourceString("ErrorSortingValues");
            }
        }
        
        public static string ErrorUngroupingSelectedValues {
            get {
                return GetResourceString("ErrorUngroupingSelectedValues");
            }
        }
        
        public static string ErrorUpdatingDescription {
            get {
                return GetResourceString("ErrorUpdatingDescription");
            }
        }
        
        public static string ErrorUpdatingGroupHeading {
            get {
                return GetResourceString("ErrorUpdatingGroupHeading");
            }
        }
        
        public static string ErrorValidUniqueValueColorizer {
            get {
                return GetResourceString("ErrorValidUniqueValueColorizer");
            }
        }
        
        public static string ErrorInvalidBandCombination {
            get {
                return GetResourceString("ErrorInvalidBandCombination");
            }
        }
        
        public static string Clip {
            get {
                return GetResourceString("Clip");
            }
        }
        
        public static string CompositeBands {
            get {
                return GetResourceString("CompositeBands");
            }
        }
        
        public static string FailedToApplyFxChainOpen {
            get {
                return GetResourceString("FailedToApplyFxChainOpen");
            }
        }
        
        public static string Details {
            get {
                return GetResourceString("Details");
            }
        }
        
        public static string ErrorDetails {
            get {
                return GetResourceString("ErrorDetails");
            }
        }
        
        public static string NoStats {
            get {
                return GetResourceString("NoStats");
            }
        }
        
        public static string StatsInfo {
            get {
                return GetResourceString("StatsInfo");
            }
        }
        
        public static string StatsParams {
            get {
                return GetResourceString("StatsParams");
            }
        }
        
        public static string NA {
            get {
                return GetResourceString("NA");
            }
        }
        
        public static string RadianceBias {
            get {
                return GetResourceString("RadianceBias");
            }
        }
        
        public static string RadianceGain {
            get {
                return GetResourceString("RadianceGain");
            }
        }
        
        public static string SolarIrradiance {
            get {
                return GetResourceString("SolarIrradiance");
            }
        }
        
        public static string SourceBandIndex {
            get {
                return GetResourceString("SourceBandIndex");
            }
        }
        
        public static string WavelengthMax {
            get {
                return GetResourceString("WavelengthMax");
            }
        }
        
        public static string WavelengthMin {
            get {
                return GetResourceString("WavelengthMin");
            }
        }
        
        public static string WavelengthInCm {
            get {
                return GetResourceString("WavelengthInCm");
            }
        }
        
        public static string Frequency {
            get {
                return GetResourceString("Frequency");
            }
        }
        
        public static string DisableISCacheViewMode {
            get {
                return GetResourceString("DisableISCacheViewMode");
            }
        }
        
        public static string EnableISCacheViewMode {
            get {
                return GetResourceString("EnableISCacheViewMode");
            }
        }
        
        public static string StretchColorizerReadError {
            get {
                return GetResourceString("StretchColorizerReadError");
            }
        }
        
        public static string StretchColorizerSaveError {
            get {
                return GetResourceString("StretchColorizerSaveError");
            }
        }
        
        public static string StretchColorizerStatisticsXml {
            get {
                return GetResourceString("StretchColorizerStatisticsXml");
            }
        }
        
        public static string CustomBandCombination {
            get {
                return GetResourceString("CustomBandCombination");
            }
        }
        
        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }
        
        public static string AcqDate {
            get {
                return GetResourceString("AcqDate");
            }
        }
        
        public static string IPFVersion {
            get {
                return GetResourceString("IPFVersion");
            }
        }
        
        public static string ProductID {
            get {
                return GetResourceString("ProductID");
            }
        }
        
        public static string LookDirection {
            get {
                return GetResourceString("LookDirection");
            }
        }
        
        public static string ProductVersion {
            get {
                return GetResourceString("ProductVersion");
            }
        }
        
        public static string BeamID {
            get {
                return GetResourceString("BeamID");
            }
        }
        
        public static string ProcessingHistory {
            get {
                return GetResourceString("ProcessingHistory");
            }
        }
        
        public static string ApplyOrbitCorrection {
            get {
                return GetResourceString("ApplyOrbitCorrection");
            }
        }
        
        public static string OrbitFile {
            get {
                return GetResourceString("OrbitFile");
            }
        }
        
        public static string ThermalNoiseRemoval {
            get {
                return GetResourceString("ThermalNoiseRemoval");
            }
        }
        
        public static string RadiometricCalibration {
            get {
                return GetResourceString("RadiometricCalibration");
            }
        }
        
        public static string CalibrationType {
            get {
                return GetResourceString("CalibrationType");
            }
        }
        
        public static string FilterType {
            get {
                return GetResourceString("FilterType");
            }
        }
        
        public static string FilterSize {
            get {
                return GetResourceString("FilterSize");
            }
        }
        
        public static string NLooks {
            get {
                return GetResourceString("NLooks");
            }
        }
        
        public static string DampFactor {
            get {
                return GetResourceString("DampFactor");
            }
        }
        
        public static string NoiseVar {
            get {
                return GetResourceString("NoiseVar");
            }
        }
        
        public static string NoiseModel {
            get {
                return GetResourceString("NoiseModel");
            }
        }
        
        public static string AdditiveNoiseMean {
            get {
                return GetResourceString("AdditiveNoiseMean");
            }
        }
        
        public static string MultiplicativeNoiseMean {
            get {
                return GetResourceString("MultiplicativeNoiseMean");
            }
        }
        
        public static string TerrainFlatten {
            get {
                return GetResourceString("TerrainFlatten");
            }
        }
        
        public static string GeometricTerrainCorrection {
            get {
                return GetResourceString("GeometricTerrainCorrection");
            }
        }
        
        public static string UnitConversion {
            get {
                return GetResourceString("UnitConversion");
            }
        }
        
        public static string ConversionType {
            get {
                return GetResourceString("ConversionType");
            }
        }
        
        public static string MultitemporalCoherence {
            get {
                return GetResourceString("MultitemporalCoherence");
            }
        }
        
        public static string AngularUnit {
            get {
                return GetResourceString("AngularUnit");
            }
        }
        
        public static string BandName {
            get {
                return GetResourceString("BandName");
            }
        }
        
        public static string Bottom {
            get {
                return GetResourceString("Bottom");
            }
        }
        
        public static string BuildParameters {
            get {
                return GetResourceString("BuildParameters");
            }
        }
        
        public static string CellSizeY {
            get {
                return GetResourceString("CellSizeY");
            }
        }
        
        public static string CloudCover {
            get {
                return GetResourceString("CloudCover");
            }
        }
        
        public static string Colormap {
            get {
                return GetResourceString("Colormap");
            }
        }
        
        public static string Compression {
            get {
                return GetResourceString("Compression");
            }
        }
        
        public static string Database {
            get {
                return GetResourceString("Database");
            }
        }
        
        public static string DataType {
            get {
                return GetResourceString("DataType");
            }
        }
        
        public static string Datum {
            get {
                return GetResourceString("Datum");
            }
        }
        
        public static string Folder {
            get {
                return GetResourceString("Folder");
            }
        }
        
        public static string Format {
            get {
                return GetResourceString("Format");
            }
        }
        
        public static string HasBoundary {
            get {
                return GetResourceString("HasBoundary");
            }
        }
        
        public static string HasSeamline {
            get {
                return GetResourceString("HasSeamline");
            }
        }
        
        public static string IsCurrentVersion {
            get {
                return GetResourceString("IsCurrentVersion");
            }
        }
        
        public static string IsReferenced {
            get {
                return GetResourceString("IsReferenced");
            }
        }
        
        public static string Left {
            get {
                return GetResourceString("Left");
            }
        }
        
        public static string LinearUnit {
            get {
                return GetResourceString("LinearUnit");
            }
        }
        
        public static string MensurationCaps {
            get {
                return GetResourceString("MensurationCaps");
            }
        }
        
        public static string NBands {
            get {
                return GetResourceString("NBands");
            }
        }
        
        public static string NoDataValue {
            get {
                return GetResourceString("NoDataValue");
            }
        }
        
        public static string OffNadir {
            get {
                return GetResourceString("OffNadir");
            }
        }
        
        public static string PixelDepth {
            get {
                return GetResourceString("PixelDepth");
            }
        }
        
        public static string PixelType {
            get {
                return GetResourceString("PixelType");
            }
        }
        
        public static string ProductName {
            get {
                return GetResourceString("ProductName");
            }
        }
        
        public static string Pyramids {
            get {
                return GetResourceString("Pyramids");
            }
        }
        
        public static string Raster {
            get {
                return GetResourceString("Raster");
            }
        }
        
        public static string ReferencedMDPath {
            get {
                return GetResourceString("ReferencedMDPath");
            }
        }
        
        public static string ReflectanceBias {
            get {
                return GetResourceString("ReflectanceBias");
            }
        }
        
        public static string ReflectanceGain {
            get {
                return GetResourceString("ReflectanceGain");
            }
        }
        
        public static string RemoteDatabase {
            get {
                return GetResourceString("RemoteDatabase");
            }
        }
        
        public static string RemoteInstance {
            get {
                return GetResourceString("RemoteInstance");
            }
        }
        
        public static string RemoteServer {
            get {
                return GetResourceString("RemoteServer");
            }
        }
        
        public static string RemoteUser {
            get {
                return GetResourceString("RemoteUser");
            }
        }
        
        public static string Right {
            get {
                return GetResourceString("Right");
            }
        }
        
        public static string SensorAzimuth {
            get {
                return GetResourceString("SensorAzimuth");
            }
        }
        
        public static string SensorElevation {
            get {
                return GetResourceString("SensorElevation");
            }
        }
        
        public static string SensorName {
            get {
                return GetResourceString("SensorName");
            }
        }
        
        public static string SourceType {
            get {
                return GetResourceString("SourceType");
            }
        }
        
        public static string SunAzimuth {
            get {
                return GetResourceString("SunAzimuth");
            }
        }
        
        public static string SunElevation {
            get {
                return GetResourceString("SunElevation");
            }
        }
        
        public static string SupportsStereo {
            get {
                return GetResourceString("SupportsStereo");
            }
        }
        
        public static string Top {
            get {
                return GetResourceString("Top");
            }
        }
        
        public static string UncompressedSize {
            get {
                return GetResourceString("UncompressedSize");
            }
        }
        
        public static string Version {
            get {
                return GetResourceString("Version");
            }
        }
        
        public static string CellSizeX {
            get {
                return GetResourceString("CellSizeX");
            }
        }
        
        public static string Cols {
            get {
                return GetResourceString("Cols");
            }
        }
        
        public static string Rows {
            get {
                return GetResourceString("Rows");
            }
        }
        
        public static string BuildStatsParams {
            get {
                return GetResourceString("BuildStatsParams");
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        public static string PixelDepth16Bit {
            get {
                return GetResourceString("PixelDepth16Bit");
            }
        }
        
        public static string PixelDepth1Bit {
            get {
                return GetResourceString("PixelDepth1Bit");
            }
        }
        
        public static string PixelDepth2Bit {
            get {
                return GetResourceString("PixelDepth2Bit");
            }
        }
        
        public static string PixelDepth32Bit {
            get {
                return GetResourceString("PixelDepth32Bit");
            }
        }
        
        public static string PixelDepth4Bit {
            get {
                return GetResourceString("PixelDepth4Bit");
            }
        }
        
        public static string PixelDepth64Bit {
            get {
                return GetResourceString("PixelDepth64Bit");
            }
        }
        
        public static string PixelDepth8Bit {
            get {
                return GetResourceString("PixelDepth8Bit");
            }
        }
        
        public static string Unknown {
            get {
                return GetResourceString("Unknown");
            }
        }
        
        public static string TooltipReset {
            get {
                return GetResourceString("TooltipReset");
            }
        }
        
        public static string SelectRFT {
            get {
                return GetResourceString("SelectRFT");
            }
        }
        
        public static string Browse {
            get {
                return GetResourceString("Browse");
            }
        }
        
        public static string CustomBandAdd {
            get {
                return GetResourceString("CustomBandAdd");
            }
        }
        
        public static string RasterResamplingTypeMaximum {
            get {
                return GetResourceString("RasterResamplingTypeMaximum");
            }
        }
        
        public static string RasterResamplingTypeMaximumTip {
            get {
                return GetResourceString("RasterResamplingTypeMaximumTip");
            }
        }
        
        public static string RasterResamplingTypeMinimum {
            get {
                return GetResourceString("RasterResamplingTypeMinimum");
            }
        }
        
        public static string RasterResamplingTypeMinimumTip {
            get {
                return GetResourceString("RasterResamplingTypeMinimumTip");
            }
        }
        
        public static string RasterResamplingTypeVectorAverage {
            get {
                return GetResourceString("RasterResamplingTypeVectorAverage");
            }
        }
        
        public static string RasterResamplingTypeVectorAverageTip {
            get {
                return GetResourceString("RasterResamplingTypeVectorAverageTip");
            }
        }
        
        public static string RasterVectorFieldColorizer {
            get {
                return GetResourceString("RasterVectorFieldColorizer");
            }
        }
        
        public static string RasterVectorFieldColorizerDescription {
            get {
                return GetResourceString("RasterVectorFieldColorizerDescription");
            }
        }
        
        public static string RasterDataExclusionToolTip {
            get {
                return GetResourceString("RasterDataExclusionToolTip");
            }
        }
        
        public static string Desc {
            get {
                return GetResourceString("Desc");
            }
        }
        
        public static string VariablesFilterViewCaption {
            get {
                return GetResourceString("VariablesFilterViewCaption");
            }
        }
        
        public static string RasterUVComponents {
            get {
                return GetResourceString("RasterUVComponents");
            }
        }
        
        public static string RasterReferenceSystem {
            get {
                return GetResourceString("RasterReferenceSystem");
            }
        }
        
        public static string RasterFlowRepresentation {
            get {
                return GetResourceString("RasterFlowRepresentation");
            }
        }
        
        public static string RasterSymbolizationType {
            get {
                return GetResourceString("RasterSymbolizationType");
            }
        }
        
        public static string RasterSymbolDirectionOpposite {
            get {
                return GetResourceString("RasterSymbolDirectionOpposite");
            }
        }
        
        public static string RasterSymbolDirectionOppositeDesc {
            get {
                return GetResourceString("RasterSymbolDirectionOppositeDesc");
            }
        }
        
        public static string RasterSymbolDensity {
            get {
                return GetResourceString("RasterSymbolDensity");
            }
        }
        
        public static string RasterSymbolSize {
            get {
                return GetResourceString("RasterSymbolSize");
            }
        }
        
        public static string RasterMagnitude {
            get {
                return GetResourceString("RasterMagnitude");
            }
        }
        
        public static string RasterUnit {
            get {
                return GetResourceString("RasterUnit");
            }
        }
        
        public static string RasterFromUnit {
            get {
                return GetResourceString("RasterFromUnit");
            }
        }
        
        public static string RasterToUnit {
            get {
                return GetResourceString("RasterToUnit");
            }
        }

        public static string UComponent {
            get {
                return GetResourceString("UComponent");
            }
        }

        public static string VComponent {
            get {
                return GetResourceString("VComponent");
            }
        }
        
        public static string MagnitudeComponent {
            get {
                return GetResourceString("MagnitudeComponent");
            }
        }
        
        public static string DirectionComponent {
            get {
                return GetResourceString("DirectionComponent");
            }
        }
        
        public static string Scalar {
            get {
                return GetResourceString("Scalar");
            }
        }
        
        public static string SingleArrow {
            get {
                return GetResourceString("SingleArrow");
            }
        }
        
        public static string WindBarb {
            get {
                return GetResourceString("WindBarb");
            }
        }
        
        public static string BeaufortWindknots {
            get {
                return GetResourceString("BeaufortWindknots");
            }
        }
        
        public static string BeaufortWindms {
            get {
                return GetResourceString("BeaufortWindms");
            }
        }
        
        public static string BeaufortWindmh {
            get {
                return GetResourceString("BeaufortWindmh");
            }
        }
        
        public static string BeaufortWindkmh {
            get {
                return GetResourceString("BeaufortWindkmh");
            }
        }
        
        public static string OceanCurrentknots {
            get {
                return GetResourceString("OceanCurrentknots");
            }
        }
        
        public static string OceanCurrentms {
            get {
                return GetResourceString("OceanCurrentms");
            }
        }
        
        public static string ClassifiedArrow {
            get {
                return GetResourceString("ClassifiedArrow");
            }
        }
        
        public static string ScreenPixels {
            get {
                return GetResourceString("ScreenPixels");
            }
        }
        
        public static string Meters {
            get {
                return GetResourceString("Meters");
            }
        }
        
        public static string Feet {
            get {
                return GetResourceString("Feet");
            }
        }
        
        public static string Kilometers {
            get {
                return GetResourceString("Kilometers");
            }
        }
        
        public static string Miles {
            get {
                return GetResourceString("Miles");
            }
        }
        
        public static string NauticalMiles {
            get {
                return GetResourceString("NauticalMiles");
            }
        }
        
        public static string DecimalDegrees {
            get {
                return GetResourceString("DecimalDegrees");
            }
        }
        
        public static string Geographic {
            get {
                return GetResourceString("Geographic");
            }
        }
        
        public static string Arithmetic {
            get {
                return GetResourceString("Arithmetic");
            }
        }
        
        public static string ms {
            get {
                return GetResourceString("ms");
            }
        }  
        
        public static string kmh {
            get {
                return GetResourceString("kmh");
            }
        }
        
        public static string knots {
            get {
                return GetResourceString("knots");
            }
        }
        
        public static string ftsec {
            get {
                return GetResourceString("ftsec");
            }
        }
        
        public static string mph {
            get {
                return GetResourceString("mph");
            }
        }
        
        public static string DefineClassBreaks {
            get {
                return GetResourceString("DefineClassBreaks");
            }
        }
        
        public static string ImportFromFeatureLayer {
            get {
                return GetResourceString("ImportFromFeatureLayer");
            }
        }
        
        public static string PropertiesInputData {
            get {
                return GetResourceString("PropertiesInputData");
            }
        }
        
        public static string ErrorLoadVectorFieldColorizerFromLayer {
            get {
                return GetResourceString("ErrorLoadVectorFieldColorizerFromLayer");
            }
        }
        
        public static string ErrorLoadShadedReliefColorizerFromLayer {
            get {
                return GetResourceString("ErrorLoadShadedReliefColorizerFromLayer");
            }
        }
        
        public static string ErrorVectorFieldColorizerClassify {
            get {
                return GetResourceString("ErrorVectorFieldColorizerClassify");
            }
        }
        
        public static string MinBaseSymbolSize {
            get {
                return GetResourceString("MinBaseSymbolSize");
            }
        }
        
        public static string MaxBaseSymbolSize {
            get {
                return GetResourceString("MaxBaseSymbolSize");
            }
        }
        
        public static string RFTFailedToValidate {
            get {
                return GetResourceString("RFTFailedToValidate");
            }
        }
        
        public static string RasterStatsTypeDRA {
            get {
                return GetResourceString("RasterStatsTypeDRA");
            }
        }
        
        public static string RasterStatsTypeDRATip {
            get {
                return GetResourceString("RasterStatsTypeDRATip");
            }
        }
        
        public static string RasterStatsTypeDataset {
            get {
                return GetResourceString("RasterStatsTypeDataset");
            }
        }
        
        public static string RasterStatsTypeDatasetTip {
            get {
                return GetResourceString("RasterStatsTypeDatasetTip");
            }
        }
        
        public static string RasterStatsTypeCustom {
            get {
                return GetResourceString("RasterStatsTypeCustom");
            }
        }
        
        public static string RasterStatsTypeCustomTip {
            get {
                return GetResourceString("RasterStatsTypeCustomTip");
            }
        }
        
        public static string C128 {
            get {
                return GetResourceString("C128");
            }
        }
        
        public static string C64 {
            get {
                return GetResourceString("C64");
            }
        }
        
        public static string F32 {
            get {
                return GetResourceString("F32");
            }
        }
        
        public static string F64 {
            get {
                return GetResourceString("F64");
            }
        }
        
        public static string SignedInt {
            get {
                return GetResourceString("SignedInt");
            }
        }
        
        public static string UnsignedInt {
            get {
                return GetResourceString("UnsignedInt");
            }
        }
        
        public static string PixelDepth128Bit {
            get {
                return GetResourceString("PixelDepth128Bit");
            }
        }
        
        public static string GeographicCoordinateSystem {
            get {
                return GetResourceString("GeographicCoordinateSystem");
            }
        }
        
        public static string ProjectedCoordinateSystem {
            get {
                return GetResourceString("ProjectedCoordinateSystem");
            }
        }
        
        public static string VerticalCoordinateSystem {
            get {
                return GetResourceString("VerticalCoordinateSystem");
            }
        }
        
        public static string VerticalShift {
            get {
                return GetResourceString("VerticalShift");
            }
        }
        
        public static string InverseFlattening {
            get {
                return GetResourceString("InverseFlattening");
            }
        }
        
        public static string SemimajorAxis {
            get {
                return GetResourceString("SemimajorAxis");
            }
        }
        
        public static string SemiminorAxis {
            get {
                return GetResourceString("SemiminorAxis");
            }
        }
        
        public static string PreviousWKID {
            get {
                return GetResourceString("PreviousWKID");
            }
        }
        
        public static string PrimeMeridian {
            get {
                return GetResourceString("PrimeMeridian");
            }
        }
        
        public static string ScaleFactor {
            get {
                return GetResourceString("ScaleFactor");
            }
        }
        
        public static string ImportSymbology {
            get {
                return GetResourceString("ImportSymbology");
            }
        }
        
        public static string ImportStatistics {
            get {
                return GetResourceString("ImportStatistics");
            }
        }
        
        public static string ErrorEditingBreakValue {
            get {
                return GetResourceString("ErrorEditingBreakValue");
            }
        }
        
        public static string ErrorInsertBreakAbove {
            get {
                return GetResourceString("ErrorInsertBreakAbove");
            }
        }
        
        public static string ErrorInsertBreakBelow {
            get {
                return GetResourceString("ErrorInsertBreakBelow");
            }
        }
        
        public static string ComputingStatsHistogram {
            get {
                return GetResourceString("ComputingStatsHistogram");
            }
        }
        
        public static string NumberOfTiles {
            get {
                return GetResourceString("NumberOfTiles");
            }
        }
        
        public static string DotsPerInch {
            get {
                return GetResourceString("DotsPerInch");
            }
        }
        
        public static string Dimensions {
            get {
                return GetResourceString("Dimensions");
            }
        }
        
        public static string TileFormat {
            get {
                return GetResourceString("TileFormat");
            }
        }
        
        public static string StorageFormat {
            get {
                return GetResourceString("StorageFormat");
            }
        }
        
        public static string TileOriginX {
            get {
                return GetResourceString("TileOriginX");
            }
        }
        
        public static string TileOriginY {
            get {
                return GetResourceString("TileOriginY");
            }
        }
        
        public static string Resolution {
            get {
                return GetResourceString("Resolution");
            }
        }
        
        public static string Scale {
            get {
                return GetResourceString("Scale");
            }
        }
        
        public static string CacheSize {
            get {
                return GetResourceString("CacheSize");
            }
        }
        
        public static string ProductDefinition {
            get {
                return GetResourceString("ProductDefinition");
            }
        }
        
        public static string Color {
            get {
                return GetResourceString("Color");
            }
        }
        
        public static string ImageSpaceNoIALicenseSwitchingToMapSpaceMsg {
            get {
                return GetResourceString("ImageSpaceNoIALicenseSwitchingToMapSpaceMsg");
            }
        }
        
        public static string NotLicensed {
            get {
                return GetResourceString("NotLicensed");
            }
        }
        
        public static string StereoMapNoIALicenseCannotOpenMapMsg {
            get {
                return GetResourceString("StereoMapNoIALicenseCannotOpenMapMsg");
            }
        }
        
        public static string StereoMapNoIALicenseCloseAllOpenMapsMsg {
            get {
                return GetResourceString("StereoMapNoIALicenseCloseAllOpenMapsMsg");
            }
        }
        
        public static string NoIAELicense {
            get {
                return GetResourceString("NoIAELicense");
            }
        }
        
        public static string GeoDataXform {
            get {
                return GetResourceString("GeoDataXform");
            }
        }
        
        public static string RasterHistogram {
            get {
                return GetResourceString("RasterHistogram");
            }
        }
        
        public static string HistogramLine {
            get {
                return GetResourceString("HistogramLine");
            }
        }
        
        public static string HistogramSpline {
            get {
                return GetResourceString("HistogramSpline");
            }
        }
        
        public static string HistogramSmooth {
            get {
                return GetResourceString("HistogramSmooth");
            }
        }
        
        public static string HistogramCumulative {
            get {
                return GetResourceString("HistogramCumulative");
            }
        }
        
        public static string HistogramManualInput {
            get {
                return GetResourceString("HistogramManualInput");
            }
        }
        
        public static string HistogramAddPoint {
            get {
                return GetResourceString("HistogramAddPoint");
            }
        }
        
        public static string HistogramInputPixel {
            get {
                return GetResourceString("HistogramInputPixel");
            }
        }
        
        public static string HistogramOutputPixel {
            get {
                return GetResourceString("HistogramOutputPixel");
            }
        }
        
        public static string HistogramInputCount {
            get {
                return GetResourceString("HistogramInputCount");
            }
        }
        
        public static string HistogramOutputCount {
            get {
                return GetResourceString("HistogramOutputCount");
            }
        }
        
        public static string HistogramInformation {
            get {
                return GetResourceString("HistogramInformation");
            }
        }
        
        public static string HistogramInfoSelectedArea {
            get {
                return GetResourceString("HistogramInfoSelectedArea");
            }
        }
        
        public static string HistogramClip16BitData {
            get {
                return GetResourceString("HistogramClip16BitData");
            }
        }
        
        public static string ErrorHistogramCalcStats {
            get {
                return GetResourceString("ErrorHistogramCalcStats");
            }
        }
        
        public static string ErrorLoadHistogramXML {
            get {
                return GetResourceString("ErrorLoadHistogramXML");
            }
        }
        
        public static string LoadHistogramXML {
            get {
                return GetResourceString("LoadHistogramXML");
            }
        }
        
        public static string NoHistogramToolTip {
            get {
                return GetResourceString("NoHistogramToolTip");
            }
        }
        
        public static string EditedHistogramToolTip {
            get {
                return GetResourceString("EditedHistogramToolTip");
            }
        }
        
        public static string Load {
            get {
                return GetResourceString("Load");
            }
        }
        
        public static string Validate {
            get {
                return GetResourceString("Validate");
            }
        }
        
        public static string RasterTabMask {
            get {
                return GetResourceString("RasterTabMask");
            }
        }
        
        public static string PixelDepth10Bit {
            get {
                return GetResourceString("PixelDepth10Bit");
            }
        }
        
        public static string PixelDepth12Bit {
            get {
                return GetResourceString("PixelDepth12Bit");
            }
        }
        
        public static string PixelDepth20Bit {
            get {
                return GetResourceString("PixelDepth20Bit");
            }
        }
        
        public static string PixelDepth24Bit {
            get {
                return GetResourceString("PixelDepth24Bit");
            }
        }
        
        public static string PixelDepth36Bit {
            get {
                return GetResourceString("PixelDepth36Bit");
            }
        }

        public static string Data {
            get {
                return GetResourceString("Data");
            }
        }
        
        public static string DeleteSelectedPoint {
            get {
                return GetResourceString("DeleteSelectedPoint");
            }
        }
        
        public static string C16 {
            get {
                return GetResourceString("C16");
            }
        }
        
        public static string WarningcalculateStatistics {
            get {
                return GetResourceString("WarningcalculateStatistics");
            }
        }
        
        public static string Variables {
            get {
                return GetResourceString("Variables");
            }
        }
        
        public static string MultidimensionalInfo {
            get {
                return GetResourceString("MultidimensionalInfo");
            }
        }
        
        public static string Irregular {
            get {
                return GetResourceString("Irregular");
            }
        }
        
        public static string Regular {
            get {
                return GetResourceString("Regular");
            }
        }
        
        public static string AddRastersAsGroupLayerSortOrder {
            get {
                return GetResourceString("AddRastersAsGroupLayerSortOrder");
            }
        }
        
        public static string SortAsc {
            get {
                return GetResourceString("SortAsc");
            }
        }
        
        public static string SortDesc {
            get {
                return GetResourceString("SortDesc");
            }
        }
        
        public static string Default {
            get {
                return GetResourceString("Default");
            }
        }
        
        public static string Clear {
            get {
                return GetResourceString("Clear");
            }
        }
        
        public static string NumberOfIntervals {
            get {
                return GetResourceString("NumberOfIntervals");
            }
        }
        
        public static string IntervalSize {
            get {
                return GetResourceString("IntervalSize");
            }
        }
        
        public static string AdvancedLabeling {
            get {
                return GetResourceString("AdvancedLabeling");
            }
        }
        
        public static string Absent {
            get {
                return GetResourceString("Absent");
            }
        }
        
        public static string Present {
            get {
                return GetResourceString("Present");
            }
        }
        
        public static string Transpose {
            get {
                return GetResourceString("Transpose");
            }
        }
        
        public static string ImageServiceLayerHasNoCache {
            get {
                return GetResourceString("ImageServiceLayerHasNoCache");
            }
        }
        
        public static string ImageServiceLayerIsTilesOnly {
            get {
                return GetResourceString("ImageServiceLayerIsTilesOnly");
            }
        }
        
        public static string DefaultVariable {
            get {
                return GetResourceString("DefaultVariable");
            }
        }
        
        public static string StretchClassAdvancedLabelInputValueError {
            get {
                return GetResourceString("StretchClassAdvancedLabelInputValueError");
            }
        }
        
        public static string UpDecimalPointsTooltip {
            get {
                return GetResourceString("UpDecimalPointsTooltip");
            }
        }
        
        public static string DownDecimalPointsTooltip {
            get {
                return GetResourceString("DownDecimalPointsTooltip");
            }
        }
        
        public static string UpDecimalPointsText {
            get {
                return GetResourceString("UpDecimalPointsText");
            }
        }
        
        public static string DownDecimalPointsText {
            get {
                return GetResourceString("DownDecimalPointsText");
            }
        }
        
        public static string RasterShadedReliefColorizer {
            get {
                return GetResourceString("RasterShadedReliefColorizer");
            }
        }
        
        public static string RasterShadedReliefColorizerDescription {
            get {
                return GetResourceString("RasterShadedReliefColorizerDescription");
            }
        }
        
        public static string ErrorInitializeShadedReliefColorizer {
            get {
                return GetResourceString("ErrorInitializeShadedReliefColorizer");
            }
        }
        
        public static string ZScaleFactor {
            get {
                return GetResourceString("ZScaleFactor");
            }
        }
        
        public static string Hillshade {
            get {
                return GetResourceString("Hillshade");
            }
        }
        
        public static string HillshadeType {
            get {
                return GetResourceString("HillshadeType");
            }
        }
        
        public static string Scaling {
            get {
                return GetResourceString("Scaling");
            }
        }
        
        public static string Azimuth {
            get {
                return GetResourceString("Azimuth");
            }
        }
        
        public static string Altitude {
            get {
                return GetResourceString("Altitude");
            }
        }
        
        public static string PixelSizePower {
            get {
                return GetResourceString("PixelSizePower");
            }
        }
        
        public static string PixelSizeFactor {
            get {
                return GetResourceString("PixelSizeFactor");
            }
        }
        
        public static string Traditional {
            get {
                return GetResourceString("Traditional");
            }
        }
        
        public static string Multidirectional {
            get {
                return GetResourceString("Multidirectional");
            }
        }
        
        public static string Adjusted {
            get {
                return GetResourceString("Adjusted");
            }
        }
        
        public static string EditMinMaxValues {
            get {
                return GetResourceString("EditMinMaxValues");
            }
        }
        
        public static string LockStats {
            get {
                return GetResourceString("LockStats");
            }
        }
        
        public static string LockStatsTipHeader {
            get {
                return GetResourceString("LockStatsTipHeader");
            }
        }
        
        public static string LockStatsTipDescription {
            get {
                return GetResourceString("LockStatsTipDescription");
            }
        }

        public static string LockStatsTipDisabledText {
            get {
                return GetResourceString("LockStatsTipDisabledText");
            }
        }
        
        public static string StretchDRATipHeader {
            get {
                return GetResourceString("StretchDRATipHeader");
            }
        }
        
        public static string StretchDRATipDescription {
            get {
                return GetResourceString("StretchDRATipDescription");
            }
        }
        
        public static string StretchDRATipDisabledText {
            get {
                return GetResourceString("StretchDRATipDisabledText");
            }
        }
        
        public static string OrthoMapNoLicenseCannotOpenMapMsg {
            get {
                return GetResourceString("OrthoMapNoLicenseCannotOpenMapMsg");
            }
        }
        
        public static string OrthoMapNoLicenseCloseAllOpenMapsMsg {
            get {
                return GetResourceString("OrthoMapNoLicenseCloseAllOpenMapsMsg");
            }
        }
        
        public static string RealityMapNoLicenseCannotOpenMapMsg {
            get {
                return GetResourceString("RealityMapNoLicenseCannotOpenMapMsg");
            }
        }
        
        public static string RealityMapNoLicenseCloseAllOpenMapsMsg {
            get {
                return GetResourceString("RealityMapNoLicenseCloseAllOpenMapsMsg");
            }
        }
        
        public static string NoOMLicense {
            get {
                return GetResourceString("NoOMLicense");
            }
        }
        
        public static string NoRMELicense {
            get {
                return GetResourceString("NoRMELicense");
            }
        }
        
        public static string UserDefinedHeading {
            get {
                return GetResourceString("UserDefinedHeading");
            }
        }
        
        public static string ManageSymbologyTitle {
            get {
                return GetResourceString("ManageSymbologyTitle");
            }
        }
        
        public static string Copy {
            get {
                return GetResourceString("Copy");
            }
        }
        
        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }
        
        public static string Type {
            get {
                return GetResourceString("Type");
            }
        }
        
        public static string EditSymbol {
            get {
                return GetResourceString("EditSymbol");
            }
        }
        
        public static string EditItem {
            get {
                return GetResourceString("EditItem");
            }
        }
        
        public static string SymbologyName {
            get {
                return GetResourceString("SymbologyName");
            }
        }
        
        public static string SymbologyType {
            get {
                return GetResourceString("SymbologyType");
            }
        }
        
        public static string ProcessingType {
            get {
                return GetResourceString("ProcessingType");
            }
        }
        
        public static string SymbologyItemProperties {
            get {
                return GetResourceString("SymbologyItemProperties");
            }
        }
        
        public static string ValidationError {
            get {
                return GetResourceString("ValidationError");
            }
        }
        
        public static string Nanometers {
            get {
                return GetResourceString("Nanometers");
            }
        }
        
        public static string Wavelength {
            get {
                return GetResourceString("Wavelength");
            }
        }
        
        public static string ElectromagneticSpectrum {
            get {
                return GetResourceString("ElectromagneticSpectrum");
            }
        }
        
        public static string UVColorizerAllOtherValuesCountMessage {
            get {
                return GetResourceString("UVColorizerAllOtherValuesCountMessage");
            }
        }

        public static string ShowBand {
            get {
                return GetResourceString("ShowBand");
            }
        }

        public static string Saturation {
            get {
                return GetResourceString("Saturation");
            }
        }

        public static string Sharpening {
            get {
                return GetResourceString("Sharpening");
            }
        }

        public static string RVI {
            get {
                return GetResourceString("RVI");
            }
        }

        public static string RVITip {
            get {
                return GetResourceString("RVITip");
            }
        }

        public static string RFDI {
            get {
                return GetResourceString("RFDI");
            }
        }

        public static string RFDITip {
            get {
                return GetResourceString("RFDITip");
            }
        }

        public static string CSI {
            get {
                return GetResourceString("CSI");
            }
        }

        public static string CSITip {
            get {
                return GetResourceString("CSITip");
            }
        }

        public static string ColorizedVV {
            get {
                return GetResourceString("ColorizedVV");
            }
        }

        public static string ColorizedVVTip {
            get {
                return GetResourceString("ColorizedVVTip");
            }
        }

        public static string ColorizedVH {
            get {
                return GetResourceString("ColorizedVH");
            }
        }

        public static string ColorizedVHTip {
            get {
                return GetResourceString("ColorizedVHTip");
            }
        }

        public static string ColorizedHH {
            get {
                return GetResourceString("ColorizedHH");
            }
        }

        public static string ColorizedHHTip {
            get {
                return GetResourceString("ColorizedHHTip");
            }
        }

        public static string ColorizedHV {
            get {
                return GetResourceString("ColorizedHV");
            }
        }

        public static string ColorizedHVTip {
            get {
                return GetResourceString("ColorizedHVTip");
            }
        }

        public static string AllPolsTip {
            get {
                return GetResourceString("AllPolsTip");
            }
        }
    }
}
