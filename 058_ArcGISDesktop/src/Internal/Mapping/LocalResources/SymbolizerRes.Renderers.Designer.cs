namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class SymbolizerRes {

        public static string FormatRateDescription {
            get {
                return GetResourceString("FormatRateDescription", System.Array.Empty<string>());
            }
        }
        
        public static string FormatScientific {
            get {
                return GetResourceString("FormatScientific", System.Array.Empty<string>());
            }
        }
        
        public static string FormatScientificDescription {
            get {
                return GetResourceString("FormatScientificDescription", System.Array.Empty<string>());
            }
        }
        
        public static string RepresentationSymbolizerHeading {
            get {
                return GetResourceString("RepresentationSymbolizerHeading", System.Array.Empty<string>());
            }
        }
        
        public static string Representation2DSymbolizerDescription {
            get {
                return GetResourceString("Representation2DSymbolizerDescription", System.Array.Empty<string>());
            }
        }
        
        public static string GroupRepresentation {
            get {
                return GetResourceString("GroupRepresentation", System.Array.Empty<string>());
            }
        }
        
        public static string DegreesMinutes {
            get {
                return GetResourceString("DegreesMinutes", System.Array.Empty<string>());
            }
        }

        public static string SymbolizerAddField {
            get {
                return GetResourceString("SymbolizerAddField", System.Array.Empty<string>());
            }
        }

        public static string NorthAzimuth {
            get {
                return GetResourceString("NorthAzimuth", System.Array.Empty<string>());
            }
        }

        public static string NorthAzimuthDescription {
            get {
                return GetResourceString("NorthAzimuthDescription", System.Array.Empty<string>());
            }
        }

        public static string Polar {
            get {
                return GetResourceString("Polar", System.Array.Empty<string>());
            }
        }

        public static string PolarDescription {
            get {
                return GetResourceString("PolarDescription", System.Array.Empty<string>());
            }
        }

        public static string QuadrantBearingDescription {
            get {
                return GetResourceString("QuadrantBearingDescription", System.Array.Empty<string>());
            }
        }

        public static string SouthAzimuth {
            get {
                return GetResourceString("SouthAzimuth", System.Array.Empty<string>());
            }
        }

        public static string SouthAzimuthDescription {
            get {
                return GetResourceString("SouthAzimuthDescription", System.Array.Empty<string>());
            }
        }
        
        public static string Empty {
            get {
                return GetResourceString("Empty", System.Array.Empty<string>());
            }
        }
        
        public static string SimpleSymbolizerCurrentSymbol {
            get {
                return GetResourceString("SimpleSymbolizerCurrentSymbol", System.Array.Empty<string>());
            }
        }
        
        public static string SimpleSymbolizerDescriptions {
            get {
                return GetResourceString("SimpleSymbolizerDescriptions", System.Array.Empty<string>());
            }
        }
        
        public static string SimpleSymbolizerLabel {
            get {
                return GetResourceString("SimpleSymbolizerLabel", System.Array.Empty<string>());
            }
        }
        
        public static string SimpleSymbolizerLegendDescription {
            get {
                return GetResourceString("SimpleSymbolizerLegendDescription", System.Array.Empty<string>());
            }
        }
        
        public static string BarChartSymbolizerHeading {
            get {
                return GetResourceString("BarChartSymbolizerHeading", System.Array.Empty<string>());
            }
        }
        
        public static string DotDensitySymbolizerHeading {
            get {
                return GetResourceString("DotDensitySymbolizerHeading", System.Array.Empty<string>());
            }
        }
        
        public static string GraduatedColorsHeading {
            get {
                return GetResourceString("GraduatedColorsHeading", System.Array.Empty<string>());
            }
        }
        
        public static string GraduatedSymbolsHeading {
            get {
                return GetResourceString("GraduatedSymbolsHeading", System.Array.Empty<string>());
            }
        }
        
        public static string PieChartSymbolizerHeading {
            get {
                return GetResourceString("PieChartSymbolizerHeading", System.Array.Empty<string>());
            }
        }
        
        public static string ProportionalSymbolizerHeading {
            get {
                return GetResourceString("ProportionalSymbolizerHeading", System.Array.Empty<string>());
            }
        }
        
        public static string SingleSymbolizerHeading {
            get {
                return GetResourceString("SingleSymbolizerHeading", System.Array.Empty<string>());
            }
        }
        
        public static string StackedChartSymbolizerHeading {
            get {
                return GetResourceString("StackedChartSymbolizerHeading", System.Array.Empty<string>());
            }
        }
        
        public static string UniqueValueSymbolizerHeading {
            get {
                return GetResourceString("UniqueValueSymbolizerHeading", System.Array.Empty<string>());
            }
        }
        
        public static string AngularUnits {
            get {
                return GetResourceString("AngularUnits", System.Array.Empty<string>());
            }
        }
        
        public static string AreaUnits {
            get {
                return GetResourceString("AreaUnits", System.Array.Empty<string>());
            }
        }
        
        public static string LinearUnits {
            get {
                return GetResourceString("LinearUnits", System.Array.Empty<string>());
            }
        }
        
        public static string NumericFormatSuffix {
            get {
                return GetResourceString("NumericFormatSuffix", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerDataExclusion {
            get {
                return GetResourceString("SymbolizerDataExclusion", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerNoUIMessage {
            get {
                return GetResourceString("SymbolizerNoUIMessage", System.Array.Empty<string>());
            }
        }
        
        public static string ConvertRepToUniqueValueUIMessage {
            get {
                return GetResourceString("ConvertRepToUniqueValueUIMessage", System.Array.Empty<string>());
            }
        }
        
        public static string ConvertRepToUniqueValueUIHelp {
            get {
                return GetResourceString("ConvertRepToUniqueValueUIHelp", System.Array.Empty<string>());
            }
        }
        
        public static string ConvertRepToUniqueValueNoOverride {
            get {
                return GetResourceString("ConvertRepToUniqueValueNoOverride", System.Array.Empty<string>());
            }
        }
        
        public static string ConvertRepToUniqueValueSomeOverrides {
            get {
                return GetResourceString("ConvertRepToUniqueValueSomeOverrides", System.Array.Empty<string>());
            }
        }
        
        public static string ConvertRepToUniqueValueViewLog {
            get {
                return GetResourceString("ConvertRepToUniqueValueViewLog", System.Array.Empty<string>());
            }
        }
        
        public static string Analyze {
            get {
                return GetResourceString("Analyze", System.Array.Empty<string>());
            }
        }
        
        public static string Convert {
            get {
                return GetResourceString("Convert", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerRasterDataExclusionDescription {
            get {
                return GetResourceString("SymbolizerRasterDataExclusionDescription", System.Array.Empty<string>());
            }
        }
        
        public static string SkipFactorX {
            get {
                return GetResourceString("SkipFactorX", System.Array.Empty<string>());
            }
        }
        
        public static string SkipFactorY {
            get {
                return GetResourceString("SkipFactorY", System.Array.Empty<string>());
            }
        }
        
        public static string IgnoreValues {
            get {
                return GetResourceString("IgnoreValues", System.Array.Empty<string>());
            }
        }
        
        public static string SemicolonSep {
            get {
                return GetResourceString("SemicolonSep", System.Array.Empty<string>());
            }
        }
        
        public static string RasterStatsRecalc {
            get {
                return GetResourceString("RasterStatsRecalc", System.Array.Empty<string>());
            }
        }
        
        public static string DecimalDegrees {
            get {
                return GetResourceString("DecimalDegrees", System.Array.Empty<string>());
            }
        }
        
        public static string CustomNumberFormatPhNo {
            get {
                return GetResourceString("CustomNumberFormatPhNo", System.Array.Empty<string>());
            }
        }
        
        public static string CustomNumberFormatPhNoWithBraces {
            get {
                return GetResourceString("CustomNumberFormatPhNoWithBraces", System.Array.Empty<string>());
            }
        }
        
        public static string CustomNumberFormatZero {
            get {
                return GetResourceString("CustomNumberFormatZero", System.Array.Empty<string>());
            }
        }
        
        public static string CustomNumberFormatZeroWithDecimal {
            get {
                return GetResourceString("CustomNumberFormatZeroWithDecimal", System.Array.Empty<string>());
            }
        }
        
        public static string CustomNumberFormatZip {
            get {
                return GetResourceString("CustomNumberFormatZip", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerCannotModifySymbol {
            get {
                return GetResourceString("SymbolizerCannotModifySymbol", System.Array.Empty<string>());
            }
        }
        
        public static string RemoveCriticalBreak {
            get {
                return GetResourceString("RemoveCriticalBreak", System.Array.Empty<string>());
            }
        }
        
        public static string SetCriticalBreak {
            get {
                return GetResourceString("SetCriticalBreak", System.Array.Empty<string>());
            }
        }
        
        public static string ExpressionBuilderAdd {
            get {
                return GetResourceString("ExpressionBuilderAdd", System.Array.Empty<string>());
            }
        }
        
        public static string ExpressionBuilderBraces {
            get {
                return GetResourceString("ExpressionBuilderBraces", System.Array.Empty<string>());
            }
        }
        
        public static string ExpressionBuilderDivide {
            get {
                return GetResourceString("ExpressionBuilderDivide", System.Array.Empty<string>());
            }
        }
        
        public static string ExpressionBuilderMultiply {
            get {
                return GetResourceString("ExpressionBuilderMultiply", System.Array.Empty<string>());
            }
        }
        
        public static string ExpressionBuilderSubtract {
            get {
                return GetResourceString("ExpressionBuilderSubtract", System.Array.Empty<string>());
            }
        }
        
        public static string EnableSymbolLayerDrawing {
            get {
                return GetResourceString("EnableSymbolLayerDrawing", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolUnderscore {
            get {
                return GetResourceString("SymbolUnderscore", System.Array.Empty<string>());
            }
        }
        
        public static string ExpressionBuilderNoFields {
            get {
                return GetResourceString("ExpressionBuilderNoFields", System.Array.Empty<string>());
            }
        }
        
        public static string AddFieldToolTip {
            get {
                return GetResourceString("AddFieldToolTip", System.Array.Empty<string>());
            }
        }
        
        public static string SortAscending {
            get {
                return GetResourceString("SortAscending", System.Array.Empty<string>());
            }
        }
        
        public static string SortDescending {
            get {
                return GetResourceString("SortDescending", System.Array.Empty<string>());
            }
        }
        
        public static string UpdateDescription {
            get {
                return GetResourceString("UpdateDescription", System.Array.Empty<string>());
            }
        }
        
        public static string UpperBoundWarning {
            get {
                return GetResourceString("UpperBoundWarning", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerRemoveHeading {
            get {
                return GetResourceString("SymbolizerRemoveHeading", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerRemoveValueField {
            get {
                return GetResourceString("SymbolizerRemoveValueField", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerGalleryLoadingFailed {
            get {
                return GetResourceString("SymbolizerGalleryLoadingFailed", System.Array.Empty<string>());
            }
        }
        
        public static string MinMaxError {
            get {
                return GetResourceString("MinMaxError", System.Array.Empty<string>());
            }
        }
        
        public static string SampleSizeError {
            get {
                return GetResourceString("SampleSizeError", System.Array.Empty<string>());
            }
        }
        
        public static string Update {
            get {
                return GetResourceString("Update", System.Array.Empty<string>());
            }
        }
        
        public static string LoadingSymbology {
            get {
                return GetResourceString("LoadingSymbology", System.Array.Empty<string>());
            }
        }
        
        public static string ClassBreaksNoField {
            get {
                return GetResourceString("ClassBreaksNoField", System.Array.Empty<string>());
            }
        }
        
        public static string ClassBreaksGraduatedColorNoField {
            get {
                return GetResourceString("ClassBreaksGraduatedColorNoField", System.Array.Empty<string>());
            }
        }
        
        public static string LayerInvalidSource {
            get {
                return GetResourceString("LayerInvalidSource", System.Array.Empty<string>());
            }
        }
        
        public static string RendererAdvancedFailed {
            get {
                return GetResourceString("RendererAdvancedFailed", System.Array.Empty<string>());
            }
        }
        
        public static string RendererOpenFailed {
            get {
                return GetResourceString("RendererOpenFailed", System.Array.Empty<string>());
            }
        }
        
        public static string RendererOperationFailed {
            get {
                return GetResourceString("RendererOperationFailed", System.Array.Empty<string>());
            }
        }
        
        public static string UniqueValueNoField {
            get {
                return GetResourceString("UniqueValueNoField", System.Array.Empty<string>());
            }
        }
        
        public static string UndoRedoUpdateColorScheme {
            get {
                return GetResourceString("UndoRedoUpdateColorScheme", System.Array.Empty<string>());
            }
        }
        
        public static string UndoRedoUpdateRenderer {
            get {
                return GetResourceString("UndoRedoUpdateRenderer", System.Array.Empty<string>());
            }
        }
        
        public static string UndoRedoUpdateSLD {
            get {
                return GetResourceString("UndoRedoUpdateSLD", System.Array.Empty<string>());
            }
        }
        
        public static string UndoRedoUpdateColorSchemeRaster {
            get {
                return GetResourceString("UndoRedoUpdateColorSchemeRaster", System.Array.Empty<string>());
            }
        }
        
        public static string UndoRedoUpdateRendererRaster {
            get {
                return GetResourceString("UndoRedoUpdateRendererRaster", System.Array.Empty<string>());
            }
        }
        
        public static string SLDGroup {
            get {
                return GetResourceString("SLDGroup", System.Array.Empty<string>());
            }
        }
        
        public static string SLDLevel {
            get {
                return GetResourceString("SLDLevel", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerGraduatedSymbol {
            get {
                return GetResourceString("SymbolizerGraduatedSymbol", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerMaxSize {
            get {
                return GetResourceString("SymbolizerMaxSize", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerMinSize {
            get {
                return GetResourceString("SymbolizerMinSize", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerTemplate {
            get {
                return GetResourceString("SymbolizerTemplate", System.Array.Empty<string>());
            }
        }
        
        public static string AttributeDriven {
            get {
                return GetResourceString("AttributeDriven", System.Array.Empty<string>());
            }
        }
        
        public static string RendererAttributeDrivenPropertiesFailed {
            get {
                return GetResourceString("RendererAttributeDrivenPropertiesFailed", System.Array.Empty<string>());
            }
        }
        
        public static string ShowConnectableProperties {
            get {
                return GetResourceString("ShowConnectableProperties", System.Array.Empty<string>());
            }
        }
        
        public static string Background {
            get {
                return GetResourceString("Background", System.Array.Empty<string>());
            }
        }
        
        public static string FieldPickerNoFields {
            get {
                return GetResourceString("FieldPickerNoFields", System.Array.Empty<string>());
            }
        }
        
        public static string FieldPickerSelectField {
            get {
                return GetResourceString("FieldPickerSelectField", System.Array.Empty<string>());
            }
        }
        
        public static string UnsupportedRenderer {
            get {
                return GetResourceString("UnsupportedRenderer", System.Array.Empty<string>());
            }
        }
        
        public static string UnsupportedRendererDescription {
            get {
                return GetResourceString("UnsupportedRendererDescription", System.Array.Empty<string>());
            }
        }
        
        public static string Band {
            get {
                return GetResourceString("Band", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedDisableMsg {
            get {
                return GetResourceString("SymbolizerAdvancedDisableMsg", System.Array.Empty<string>());
            }
        }
        
        public static string ShowConnectablePropertiesDescription {
            get {
                return GetResourceString("ShowConnectablePropertiesDescription", System.Array.Empty<string>());
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None", System.Array.Empty<string>());
            }
        }
        
        public static string ChangeSymbology {
            get {
                return GetResourceString("ChangeSymbology", System.Array.Empty<string>());
            }
        }
        
        public static string InsertBreakAbove {
            get {
                return GetResourceString("InsertBreakAbove", System.Array.Empty<string>());
            }
        }
        
        public static string InsertBreakBelow {
            get {
                return GetResourceString("InsertBreakBelow", System.Array.Empty<string>());
            }
        }
        
        public static string GenerateUniqueValues {
            get {
                return GetResourceString("GenerateUniqueValues", System.Array.Empty<string>());
            }
        }
        
        public static string GenerateUniqueValuesCancel {
            get {
                return GetResourceString("GenerateUniqueValuesCancel", System.Array.Empty<string>());
            }
        }
        
        public static string UniqueValuesAddAll {
            get {
                return GetResourceString("UniqueValuesAddAll", System.Array.Empty<string>());
            }
        }
        
        public static string UniqueValueAddUnlistedSelectAll {
            get {
                return GetResourceString("UniqueValueAddUnlistedSelectAll", System.Array.Empty<string>());
            }
        }
        
        public static string Symbology {
            get {
                return GetResourceString("Symbology", System.Array.Empty<string>());
            }
        }
        
        public static string DragDropUniqueValues {
            get {
                return GetResourceString("DragDropUniqueValues", System.Array.Empty<string>());
            }
        }
        
        public static string ImportSymbology {
            get {
                return GetResourceString("ImportSymbology", System.Array.Empty<string>());
            }
        }
        
        public static string RestoreServiceDefault {
            get {
                return GetResourceString("RestoreServiceDefault", System.Array.Empty<string>());
            }
        }
        
        public static string More {
            get {
                return GetResourceString("More", System.Array.Empty<string>());
            }
        }
        
        public static string DictionaryDescription {
            get {
                return GetResourceString("DictionaryDescription", System.Array.Empty<string>());
            }
        }
        
        public static string DictionaryRendererHeading {
            get {
                return GetResourceString("DictionaryRendererHeading", System.Array.Empty<string>());
            }
        }
        
        public static string GroupDictionary {
            get {
                return GetResourceString("GroupDictionary", System.Array.Empty<string>());
            }
        }
        
        public static string DictionaryRendererDictionaryField {
            get {
                return GetResourceString("DictionaryRendererDictionaryField", System.Array.Empty<string>());
            }
        }
        
        public static string DictionaryRendererDictionaryName {
            get {
                return GetResourceString("DictionaryRendererDictionaryName", System.Array.Empty<string>());
            }
        }
        
        public static string DictionaryRendererLayerField {
            get {
                return GetResourceString("DictionaryRendererLayerField", System.Array.Empty<string>());
            }
        }
        
        public static string DictionaryRendererSymbologyFields {
            get {
                return GetResourceString("DictionaryRendererSymbologyFields", System.Array.Empty<string>());
            }
        }
        
        public static string DictionaryRendererTextFields {
            get {
                return GetResourceString("DictionaryRendererTextFields", System.Array.Empty<string>());
            }
        }
        
        public static string DictionaryRendererInvalidFields {
            get {
                return GetResourceString("DictionaryRendererInvalidFields", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedSize_H {
            get {
                return GetResourceString("SymbolizerAdvancedSize_H", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedSize_W {
            get {
                return GetResourceString("SymbolizerAdvancedSize_W", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedSize_Zxy {
            get {
                return GetResourceString("SymbolizerAdvancedSize_Zxy", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedSize_XY_Z {
            get {
                return GetResourceString("SymbolizerAdvancedSize_XY_Z", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedSize_Z {
            get {
                return GetResourceString("SymbolizerAdvancedSize_Z", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedSizingMode {
            get {
                return GetResourceString("SymbolizerAdvancedSizingMode", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedExpressionTooltip {
            get {
                return GetResourceString("SymbolizerAdvancedExpressionTooltip", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedRotationMode {
            get {
                return GetResourceString("SymbolizerAdvancedRotationMode", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedRotation_XYZ {
            get {
                return GetResourceString("SymbolizerAdvancedRotation_XYZ", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedRotation_Z {
            get {
                return GetResourceString("SymbolizerAdvancedRotation_Z", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedSizeHeightY {
            get {
                return GetResourceString("SymbolizerAdvancedSizeHeightY", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedSizeHeightZ {
            get {
                return GetResourceString("SymbolizerAdvancedSizeHeightZ", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedSizeWidthX {
            get {
                return GetResourceString("SymbolizerAdvancedSizeWidthX", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedSizeWidthXY {
            get {
                return GetResourceString("SymbolizerAdvancedSizeWidthXY", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedZAxis_3D {
            get {
                return GetResourceString("SymbolizerAdvancedZAxis_3D", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedSetExpressionTooltip {
            get {
                return GetResourceString("SymbolizerAdvancedSetExpressionTooltip", System.Array.Empty<string>());
            }
        }
        
        public static string MoveToNewSL {
            get {
                return GetResourceString("MoveToNewSL", System.Array.Empty<string>());
            }
        }
        
        public static string ValueCount {
            get {
                return GetResourceString("ValueCount", System.Array.Empty<string>());
            }
        }
        
        public static string SLDAlreadySetupOnParent {
            get {
                return GetResourceString("SLDAlreadySetupOnParent", System.Array.Empty<string>());
            }
        }
        
        public static string RendererExclusionWarning {
            get {
                return GetResourceString("RendererExclusionWarning", System.Array.Empty<string>());
            }
        }
        
        public static string log {
            get {
                return GetResourceString("log", System.Array.Empty<string>());
            }
        }
        
        public static string PercentageOfTotal {
            get {
                return GetResourceString("PercentageOfTotal", System.Array.Empty<string>());
            }
        }
        
        public static string CalculateUniqueValuesCounts {
            get {
                return GetResourceString("CalculateUniqueValuesCounts", System.Array.Empty<string>());
            }
        }
        
        public static string ExpresionBuilderOpenFailed {
            get {
                return GetResourceString("ExpresionBuilderOpenFailed", System.Array.Empty<string>());
            }
        }
        
        public static string ExpressionBuilderLoadFailed {
            get {
                return GetResourceString("ExpressionBuilderLoadFailed", System.Array.Empty<string>());
            }
        }
        
        public static string ExpressionBuilderSaveFailed {
            get {
                return GetResourceString("ExpressionBuilderSaveFailed", System.Array.Empty<string>());
            }
        }
        
        public static string ExpressionBuilderUpdateFailed {
            get {
                return GetResourceString("ExpressionBuilderUpdateFailed", System.Array.Empty<string>());
            }
        }
        
        public static string ExpressionBuilderValidateFailed {
            get {
                return GetResourceString("ExpressionBuilderValidateFailed", System.Array.Empty<string>());
            }
        }
        
        public static string RasterColorRamp {
            get {
                return GetResourceString("RasterColorRamp", System.Array.Empty<string>());
            }
        }
        
        public static string RasterColorRampFailed {
            get {
                return GetResourceString("RasterColorRampFailed", System.Array.Empty<string>());
            }
        }
        
        public static string Warning {
            get {
                return GetResourceString("Warning", System.Array.Empty<string>());
            }
        }
        
        public static string ClassBreaksInvalidNumber {
            get {
                return GetResourceString("ClassBreaksInvalidNumber", System.Array.Empty<string>());
            }
        }
        
        public static string ClassBreaksNormalizeByField {
            get {
                return GetResourceString("ClassBreaksNormalizeByField", System.Array.Empty<string>());
            }
        }
        
        public static string ClassBreaksNormalizeByLog {
            get {
                return GetResourceString("ClassBreaksNormalizeByLog", System.Array.Empty<string>());
            }
        }
        
        public static string ClassBreaksNormalizeByPercent {
            get {
                return GetResourceString("ClassBreaksNormalizeByPercent", System.Array.Empty<string>());
            }
        }
        
        public static string WMSSymbolizer {
            get {
                return GetResourceString("WMSSymbolizer", System.Array.Empty<string>());
            }
        }
        
        public static string LegendHeightLabel {
            get {
                return GetResourceString("LegendHeightLabel", System.Array.Empty<string>());
            }
        }
        
        public static string LegendURLLabel {
            get {
                return GetResourceString("LegendURLLabel", System.Array.Empty<string>());
            }
        }
        
        public static string ClearAllFields {
            get {
                return GetResourceString("ClearAllFields", System.Array.Empty<string>());
            }
        }
        
        public static string ClearSymbologyFields {
            get {
                return GetResourceString("ClearSymbologyFields", System.Array.Empty<string>());
            }
        }
        
        public static string ClearTextFields {
            get {
                return GetResourceString("ClearTextFields", System.Array.Empty<string>());
            }
        }
        
        public static string LegendWidthLabel {
            get {
                return GetResourceString("LegendWidthLabel", System.Array.Empty<string>());
            }
        }
        
        public static string WMSSubLayerStyleDescription {
            get {
                return GetResourceString("WMSSubLayerStyleDescription", System.Array.Empty<string>());
            }
        }
        
        public static string RestoreDefaultFields {
            get {
                return GetResourceString("RestoreDefaultFields", System.Array.Empty<string>());
            }
        }
        
        public static string AddDictionary {
            get {
                return GetResourceString("AddDictionary", System.Array.Empty<string>());
            }
        }
        
        public static string AddDictionaryToProject {
            get {
                return GetResourceString("AddDictionaryToProject", System.Array.Empty<string>());
            }
        }
        
        public static string DictionaryNotFound {
            get {
                return GetResourceString("DictionaryNotFound", System.Array.Empty<string>());
            }
        }
        
        public static string InvalidStyle {
            get {
                return GetResourceString("InvalidStyle", System.Array.Empty<string>());
            }
        }
        
        public static string InvalidDictionary {
            get {
                return GetResourceString("InvalidDictionary", System.Array.Empty<string>());
            }
        }
        
        public static string UnsupportedStyle {
            get {
                return GetResourceString("UnsupportedStyle", System.Array.Empty<string>());
            }
        }
        
        public static string UnsupportedDictionary {
            get {
                return GetResourceString("UnsupportedDictionary", System.Array.Empty<string>());
            }
        }
        
        public static string GroupDensity {
            get {
                return GetResourceString("GroupDensity", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizerDescription {
            get {
                return GetResourceString("HeatMapSymbolizerDescription", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizerHeading {
            get {
                return GetResourceString("HeatMapSymbolizerHeading", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_BestQualityLabel {
            get {
                return GetResourceString("HeatMapSymbolizer_BestQualityLabel", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_BlurLabel {
            get {
                return GetResourceString("HeatMapSymbolizer_BlurLabel", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_FastestQualityLabel {
            get {
                return GetResourceString("HeatMapSymbolizer_FastestQualityLabel", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_WeightFieldLabel {
            get {
                return GetResourceString("HeatMapSymbolizer_WeightFieldLabel", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_RadiusLabel {
            get {
                return GetResourceString("HeatMapSymbolizer_RadiusLabel", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_ReferenceScaleCheckboxLabel {
            get {
                return GetResourceString("HeatMapSymbolizer_ReferenceScaleCheckboxLabel", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_ReferenceScaleEnabledDescription {
            get {
                return GetResourceString("HeatMapSymbolizer_ReferenceScaleEnabledDescription", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_ReferenceScaleDisabledDescription {
            get {
                return GetResourceString("HeatMapSymbolizer_ReferenceScaleDisabledDescription", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_ReferenceScaleLabel {
            get {
                return GetResourceString("HeatMapSymbolizer_ReferenceScaleLabel", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_RenderingQualityLabel {
            get {
                return GetResourceString("HeatMapSymbolizer_RenderingQualityLabel", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_ColorSchemeLabel {
            get {
                return GetResourceString("HeatMapSymbolizer_ColorSchemeLabel", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizerMaxLabelInitialValue {
            get {
                return GetResourceString("HeatMapSymbolizerMaxLabelInitialValue", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizerMinLabelInitialValue {
            get {
                return GetResourceString("HeatMapSymbolizerMinLabelInitialValue", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_LowerLabel {
            get {
                return GetResourceString("HeatMapSymbolizer_LowerLabel", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapSymbolizer_UpperLabel {
            get {
                return GetResourceString("HeatMapSymbolizer_UpperLabel", System.Array.Empty<string>());
            }
        }
        
        public static string ScaleRange {
            get {
                return GetResourceString("ScaleRange", System.Array.Empty<string>());
            }
        }
        
        public static string LabelView {
            get {
                return GetResourceString("LabelView", System.Array.Empty<string>());
            }
        }
        
        public static string ScaleRangeView {
            get {
                return GetResourceString("ScaleRangeView", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerNullValue {
            get {
                return GetResourceString("SymbolizerNullValue", System.Array.Empty<string>());
            }
        }
        
        public static string ClassBreaksDefaultLabel {
            get {
                return GetResourceString("ClassBreaksDefaultLabel", System.Array.Empty<string>());
            }
        }
        
        public static string ClassBreaksNoValueFeatures {
            get {
                return GetResourceString("ClassBreaksNoValueFeatures", System.Array.Empty<string>());
            }
        }
        
        public static string UnclassedChoroplethSymbolizerDescription {
            get {
                return GetResourceString("UnclassedChoroplethSymbolizerDescription", System.Array.Empty<string>());
            }
        }
        
        public static string UnclassedChoroplethSymbolizerHeading {
            get {
                return GetResourceString("UnclassedChoroplethSymbolizerHeading", System.Array.Empty<string>());
            }
        }
        
        public static string DividedBy {
            get {
                return GetResourceString("DividedBy", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerHistogram {
            get {
                return GetResourceString("SymbolizerHistogram", System.Array.Empty<string>());
            }
        }
        
        public static string UnclassedColorScheme {
            get {
                return GetResourceString("UnclassedColorScheme", System.Array.Empty<string>());
            }
        }
        
        public static string UnclassedField {
            get {
                return GetResourceString("UnclassedField", System.Array.Empty<string>());
            }
        }
        
        public static string UnclassedLowerLabel {
            get {
                return GetResourceString("UnclassedLowerLabel", System.Array.Empty<string>());
            }
        }
    }
}
