namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   Strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class SymbolizerRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.SymbolizerRes", typeof(SymbolizerRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceStringValue = ResourceManager.GetString(key, culture);
            for (int t = 0; t < tokens.Length; t+=2) {
                resourceStringValue = resourceStringValue.Replace(tokens[t], tokens[t+1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try { resourceStringValue = System.Text.RegularExpressions.Regex.Replace(resourceStringValue, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName); }
                catch {/* We don't want to fail loading a resource if this substitution fails for some reason. */}
            }

            return resourceStringValue;
        }
        
        public static string Advanced {
            get {
                return GetResourceString("Advanced");
            }
        }
        
        public static string Bottom {
            get {
                return GetResourceString("Bottom");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }

        public static string ColorRamp {
            get {
                return GetResourceString("ColorRamp");
            }
        }

        public static string Count {
            get {
                return GetResourceString("Count");
            }
        }
        
        public static string Down {
            get {
                return GetResourceString("Down");
            }
        }
        
        public static string ExpressionBuilderFields {
            get {
                return GetResourceString("ExpressionBuilderFields");
            }
        }
        
        public static string ExpressionBuilderFunctions {
            get {
                return GetResourceString("ExpressionBuilderFunctions");
            }
        }
        
        public static string ExpressionBuilderLoad {
            get {
                return GetResourceString("ExpressionBuilderLoad");
            }
        }
        
        public static string ExpressionBuilderSave {
            get {
                return GetResourceString("ExpressionBuilderSave");
            }
        }
        
        public static string ExpressionBuilderValidate {
            get {
                return GetResourceString("ExpressionBuilderValidate");
            }
        }
        
        public static string Label {
            get {
                return GetResourceString("Label");
            }
        }
        
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }
        
        public static string Options {
            get {
                return GetResourceString("Options");
            }
        }
        
        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }
        
        public static string RemoveAll {
            get {
                return GetResourceString("RemoveAll");
            }
        }
        
        public static string SortBy {
            get {
                return GetResourceString("SortBy");
            }
        }
        
        public static string Symbol {
            get {
                return GetResourceString("Symbol");
            }
        }
        
        public static string SymbolizerChooseField {
            get {
                return GetResourceString("SymbolizerChooseField");
            }
        }
        
        public static string SymbolizerExclusion {
            get {
                return GetResourceString("SymbolizerExclusion");
            }
        }
        
        public static string SymbolizerMaximum {
            get {
                return GetResourceString("SymbolizerMaximum");
            }
        }
        
        public static string SymbolizerMinimum {
            get {
                return GetResourceString("SymbolizerMinimum");
            }
        }
        
        public static string SymbolizerRotation {
            get {
                return GetResourceString("SymbolizerRotation");
            }
        }
        
        public static string SymbolizerRotationAxis {
            get {
                return GetResourceString("SymbolizerRotationAxis");
            }
        }
        
        public static string SymbolizerRotationField {
            get {
                return GetResourceString("SymbolizerRotationField");
            }
        }
        
        public static string SymbolizerRotationStyle {
            get {
                return GetResourceString("SymbolizerRotationStyle");
            }
        }
        
        public static string SymbolizerRotationStyleArithmetic {
            get {
                return GetResourceString("SymbolizerRotationStyleArithmetic");
            }
        }
        
        public static string SymbolizerRotationStyleGeographic {
            get {
                return GetResourceString("SymbolizerRotationStyleGeographic");
            }
        }
        
        public static string SymbolizerSize {
            get {
                return GetResourceString("SymbolizerSize");
            }
        }
        
        public static string SymbolizerSymbolLevels {
            get {
                return GetResourceString("SymbolizerSymbolLevels");
            }
        }
        
        public static string SymbolizerTransparency {
            get {
                return GetResourceString("SymbolizerTransparency");
            }
        }
        
        public static string SymbolizerTransparencyText {
            get {
                return GetResourceString("SymbolizerTransparencyText");
            }
        }
        
        public static string Symbols {
            get {
                return GetResourceString("Symbols");
            }
        }
        
        public static string Top {
            get {
                return GetResourceString("Top");
            }
        }
        
        public static string UniqueValueAddUnlistedAddNew {
            get {
                return GetResourceString("UniqueValueAddUnlistedAddNew");
            }
        }
        
        public static string UniqueValueAddUnlistedClearSelection {
            get {
                return GetResourceString("UniqueValueAddUnlistedClearSelection");
            }
        }
        
        public static string UniqueValueAddUnlistedSelectValues {
            get {
                return GetResourceString("UniqueValueAddUnlistedSelectValues");
            }
        }
        
        public static string UniqueValueDescription {
            get {
                return GetResourceString("UniqueValueDescription");
            }
        }
        
        public static string UniqueValueEditLabel {
            get {
                return GetResourceString("UniqueValueEditLabel");
            }
        }
        
        public static string UniqueValueEditSymbol {
            get {
                return GetResourceString("UniqueValueEditSymbol");
            }
        }
        
        public static string UniqueValueEmptyHeading {
            get {
                return GetResourceString("UniqueValueEmptyHeading");
            }
        }
        
        public static string UniqueValueGroupValues {
            get {
                return GetResourceString("UniqueValueGroupValues");
            }
        }
        
        public static string UniqueValueMove {
            get {
                return GetResourceString("UniqueValueMove");
            }
        }
        
        public static string UniqueValueMoveBottom {
            get {
                return GetResourceString("UniqueValueMoveBottom");
            }
        }
        
        public static string UniqueValueMoveHeading {
            get {
                return GetResourceString("UniqueValueMoveHeading");
            }
        }
        
        public static string UniqueValueMoveToHeading {
            get {
                return GetResourceString("UniqueValueMoveToHeading");
            }
        }
        
        public static string UniqueValueMoveTop {
            get {
                return GetResourceString("UniqueValueMoveTop");
            }
        }
        
        public static string UniqueValueNewHeading {
            get {
                return GetResourceString("UniqueValueNewHeading");
            }
        }
        
        public static string UniqueValueRefreshCount {
            get {
                return GetResourceString("UniqueValueRefreshCount");
            }
        }
        
        public static string UniqueValueReverseSymbols {
            get {
                return GetResourceString("UniqueValueReverseSymbols");
            }
        }
        
        public static string UniqueValuesAdd {
            get {
                return GetResourceString("UniqueValuesAdd");
            }
        }
        
        public static string UniqueValueShowCount {
            get {
                return GetResourceString("UniqueValueShowCount");
            }
        }
        
        public static string UniqueValueShowDescription {
            get {
                return GetResourceString("UniqueValueShowDescription");
            }
        }
        
        public static string UniqueValueShowOtherValues {
            get {
                return GetResourceString("UniqueValueShowOtherValues");
            }
        }
        
        public static string UniqueValuesMoveDown {
            get {
                return GetResourceString("UniqueValuesMoveDown");
            }
        }
        
        public static string UniqueValuesMoveUp {
            get {
                return GetResourceString("UniqueValuesMoveUp");
            }
        }
        
        public static string UniqueValueSymbolPropertiesAll {
            get {
                return GetResourceString("UniqueValueSymbolPropertiesAll");
            }
        }
        
        public static string UniqueValueSymbolPropertiesSelected {
            get {
                return GetResourceString("UniqueValueSymbolPropertiesSelected");
            }
        }
        
        public static string UniqueValueUnGroupValues {
            get {
                return GetResourceString("UniqueValueUnGroupValues");
            }
        }
        
        public static string Up {
            get {
                return GetResourceString("Up");
            }
        }
        
        public static string Value {
            get {
                return GetResourceString("Value");
            }
        }
        
        public static string Values {
            get {
                return GetResourceString("Values");
            }
        }
        
        public static string ChartSymbolizer {
            get {
                return GetResourceString("ChartSymbolizer");
            }
        }
        
        public static string ChartSymbolizerBarDescription {
            get {
                return GetResourceString("ChartSymbolizerBarDescription");
            }
        }
        
        public static string ChartSymbolizerPieDescription {
            get {
                return GetResourceString("ChartSymbolizerPieDescription");
            }
        }
        
        public static string ChartSymbolizerStackedDescription {
            get {
                return GetResourceString("ChartSymbolizerStackedDescription");
            }
        }
        
        public static string ClassBreaksSymbolizer {
            get {
                return GetResourceString("ClassBreaksSymbolizer");
            }
        }

        public static string ClassBreaksSymbolizerGraduatedColorsDescription {
            get {
                return GetResourceString("ClassBreaksSymbolizerGraduatedColorsDescription");
            }
        }
        
        public static string ClassBreaksSymbolizerGraduatedSymbolsDescription {
            get {
                return GetResourceString("ClassBreaksSymbolizerGraduatedSymbolsDescription");
            }
        }
        
        public static string DotDensitySymbolizer {
            get {
                return GetResourceString("DotDensitySymbolizer");
            }
        }
        
        public static string DotDensitySymbolizerDescription {
            get {
                return GetResourceString("DotDensitySymbolizerDescription");
            }
        }
        
        public static string GroupCategory {
            get {
                return GetResourceString("GroupCategory");
            }
        }
        
        public static string GroupCharts {
            get {
                return GetResourceString("GroupCharts");
            }
        }
        
        public static string GroupMultipleAttributes {
            get {
                return GetResourceString("GroupMultipleAttributes");
            }
        }
        
        public static string GroupQuantities {
            get {
                return GetResourceString("GroupQuantities");
            }
        }
        
        public static string GroupSingleSymbol {
            get {
                return GetResourceString("GroupSingleSymbol");
            }
        }
        
        public static string MultipleAttributesSymbolizer {
            get {
                return GetResourceString("MultipleAttributesSymbolizer");
            }
        }
        
        public static string ProportionalSymbolizer {
            get {
                return GetResourceString("ProportionalSymbolizer");
            }
        }
        
        public static string ProportionalSymbolizerDescription {
            get {
                return GetResourceString("ProportionalSymbolizerDescription");
            }
        }
        
        public static string SimpleSymbolizer {
            get {
                return GetResourceString("SimpleSymbolizer");
            }
        }
        
        public static string SimpleSymbolizerDescription {
            get {
                return GetResourceString("SimpleSymbolizerDescription");
            }
        }
        
        public static string SymbolizerAdvancedExpression {
            get {
                return GetResourceString("SymbolizerAdvancedExpression");
            }
        }
        
        public static string SymbolizerAdvancedRandom {
            get {
                return GetResourceString("SymbolizerAdvancedRandom");
            }
        }
        
        public static string SymbolizerAdvancedXAxis {
            get {
                return GetResourceString("SymbolizerAdvancedXAxis");
            }
        }
        
        public static string SymbolizerAdvancedYAxis {
            get {
                return GetResourceString("SymbolizerAdvancedYAxis");
            }
        }
        
        public static string SymbolizerAdvancedZAxis_2D {
            get {
                return GetResourceString("SymbolizerAdvancedZAxis_2D");
            }
        }
        
        public static string UniqueValueDefaultNewHeading {
            get {
                return GetResourceString("UniqueValueDefaultNewHeading");
            }
        }
        
        public static string UniqueValueSymbolizer {
            get {
                return GetResourceString("UniqueValueSymbolizer");
            }
        }
        
        public static string UniqueValueSymbolizerWithFieldsDescription {
            get {
                return GetResourceString("UniqueValueSymbolizerWithFieldsDescription");
            }
        }
        
        public static string ExpressionBuilderApply {
            get {
                return GetResourceString("ExpressionBuilderApply");
            }
        }
        
        public static string ExpressionBuilder {
            get {
                return GetResourceString("ExpressionBuilder");
            }
        }
        
        public static string Expression {
            get {
                return GetResourceString("Expression");
            }
        }
        
        public static string ExpressionInvalid {
            get {
                return GetResourceString("ExpressionInvalid");
            }
        }
        
        public static string ExpressionsFileFilter {
            get {
                return GetResourceString("ExpressionsFileFilter");
            }
        }
        
        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }
        
        public static string UniqueValueDefaultValue {
            get {
                return GetResourceString("UniqueValueDefaultValue");
            }
        }
        
        public static string UniqueValueGroupSeparator {
            get {
                return GetResourceString("UniqueValueGroupSeparator");
            }
        }

        public static string UniqueValueSeparator {
            get {
                return GetResourceString("UniqueValueSeparator");
            }
        }
        
        public static string Comma {
            get {
                return GetResourceString("Comma");
            }
        }
        
        public static string ExcludedValues {
            get {
                return GetResourceString("ExcludedValues");
            }
        }
        
        public static string LessThanEqual {
            get {
                return GetResourceString("LessThanEqual");
            }
        }
        
        public static string Mean {
            get {
                return GetResourceString("Mean");
            }
        }
        
        public static string StandardDeviation {
            get {
                return GetResourceString("StandardDeviation");
            }
        }
        
        public static string SymbolizerClassBreaks {
            get {
                return GetResourceString("SymbolizerClassBreaks");
            }
        }
        
        public static string SymbolizerClasses {
            get {
                return GetResourceString("SymbolizerClasses");
            }
        }
        
        public static string SymbolizerClassificationMethod {
            get {
                return GetResourceString("SymbolizerClassificationMethod");
            }
        }

        public static string FeatureLevelMasking {
            get {
                return GetResourceString("FeatureLevelMasking");
            }
        }

        public static string MaskFeatureClass {
            get {
                return GetResourceString("MaskFeatureClass");
            }
        }

        public static string RelationshipClass {
            get {
                return GetResourceString("RelationshipClass");
            }
        }

        public static string Refresh {
            get {
                return GetResourceString("Refresh");
            }
        }

        public static string SymbolizerMultipleLayersSelected {
            get {
                return GetResourceString("SymbolizerMultipleLayersSelected");
            }
        }

        public static string SymbolizerEditValue
        {
            get
            {
                return GetResourceString("SymbolizerEditValue");
            }
        }

        public static string SymbolizerNoLayerSelected
        {
            get
            {
                return GetResourceString("SymbolizerNoLayerSelected");
            }
        }

        public static string SymbolPicker
        {
            get
            {
                return GetResourceString("SymbolPicker");
            }
        }

        public static string SymbolizerCombineClasses {
            get {
                return GetResourceString("SymbolizerCombineClasses");
            }
        }

        public static string SymbolizerCriticalBreak {
            get {
                return GetResourceString("SymbolizerCriticalBreak");
            }
        }

        public static string SymbolizerDefinedInterval {
            get {
                return GetResourceString("SymbolizerDefinedInterval");
            }
        }

        public static string SymbolizerDefinedIntervalDesc {
            get {
                return GetResourceString("SymbolizerDefinedIntervalDesc");
            }
        }

        public static string SymbolizerEditUpper {
            get {
                return GetResourceString("SymbolizerEditUpper");
            }
        }

        public static string SymbolizerEqualInterval {
            get {
                return GetResourceString("SymbolizerEqualInterval");
            }
        }

        public static string SymbolizerEqualIntervalDesc {
            get {
                return GetResourceString("SymbolizerEqualIntervalDesc");
            }
        }

        public static string SymbolizerField {
            get {
                return GetResourceString("SymbolizerField");
            }
        }

        public static string SymbolizerGeometricInterval {
            get {
                return GetResourceString("SymbolizerGeometricInterval");
            }
        }

        public static string SymbolizerGeometricIntervalDesc {
            get {
                return GetResourceString("SymbolizerGeometricIntervalDesc");
            }
        }

        public static string SymbolizerIntervalHalf {
            get {
                return GetResourceString("SymbolizerIntervalHalf");
            }
        }

        public static string SymbolizerIntervalOne {
            get {
                return GetResourceString("SymbolizerIntervalOne");
            }
        }
        
        public static string SymbolizerIntervalOneThird {
            get {
                return GetResourceString("SymbolizerIntervalOneThird");
            }
        }
        
        public static string SymbolizerIntervalQuarter {
            get {
                return GetResourceString("SymbolizerIntervalQuarter");
            }
        }
        
        public static string SymbolizerIntervalSize {
            get {
                return GetResourceString("SymbolizerIntervalSize");
            }
        }
        
        public static string SymbolizerManualInterval {
            get {
                return GetResourceString("SymbolizerManualInterval");
            }
        }
        
        public static string SymbolizerManualIntervalDesc {
            get {
                return GetResourceString("SymbolizerManualIntervalDesc");
            }
        }
        
        public static string SymbolizerNaturalBreaks {
            get {
                return GetResourceString("SymbolizerNaturalBreaks");
            }
        }
        
        public static string SymbolizerNaturalBreaksDesc {
            get {
                return GetResourceString("SymbolizerNaturalBreaksDesc");
            }
        }
        
        public static string SymbolizerNormalization {
            get {
                return GetResourceString("SymbolizerNormalization");
            }
        }
        
        public static string SymbolizerNormalizationLog {
            get {
                return GetResourceString("SymbolizerNormalizationLog");
            }
        }
        
        public static string SymbolizerNormalizationPercent {
            get {
                return GetResourceString("SymbolizerNormalizationPercent");
            }
        }
        
        public static string SymbolizerQuantile {
            get {
                return GetResourceString("SymbolizerQuantile");
            }
        }
        
        public static string SymbolizerQuantileDesc {
            get {
                return GetResourceString("SymbolizerQuantileDesc");
            }
        }
        
        public static string SymbolizerRemoveClasses {
            get {
                return GetResourceString("SymbolizerRemoveClasses");
            }
        }
        
        public static string SymbolizerResetCeil {
            get {
                return GetResourceString("SymbolizerResetCeil");
            }
        }
        
        public static string SymbolizerResetFloor {
            get {
                return GetResourceString("SymbolizerResetFloor");
            }
        }
        
        public static string SymbolizerReverseOrder {
            get {
                return GetResourceString("SymbolizerReverseOrder");
            }
        }
        
        public static string SymbolizerShowExcluded {
            get {
                return GetResourceString("SymbolizerShowExcluded");
            }
        }
        
        public static string SymbolizerShowMean {
            get {
                return GetResourceString("SymbolizerShowMean");
            }
        }
        
        public static string SymbolizerShowStatistics {
            get {
                return GetResourceString("SymbolizerShowStatistics");
            }
        }
        
        public static string SymbolizerShowStdDev {
            get {
                return GetResourceString("SymbolizerShowStdDev");
            }
        }
        
        public static string SymbolizerSnapBreaks {
            get {
                return GetResourceString("SymbolizerSnapBreaks");
            }
        }
        
        public static string SymbolizerStatistics {
            get {
                return GetResourceString("SymbolizerStatistics");
            }
        }

        public static string SymbolizerStdDev {
            get {
                return GetResourceString("SymbolizerStdDev");
            }
        }
        
        public static string SymbolizerStdDevDesc {
            get {
                return GetResourceString("SymbolizerStdDevDesc");
            }
        }
        
        public static string SymbolizerUpperValue {
            get {
                return GetResourceString("SymbolizerUpperValue");
            }
        }
        
        public static string ValueField {
            get {
                return GetResourceString("ValueField");
            }
        }
        
        public static string UniqueValueChooseField {
            get {
                return GetResourceString("UniqueValueChooseField");
            }
        }
        
        public static string UniqueValueSymbolizerWarning {
            get {
                return GetResourceString("UniqueValueSymbolizerWarning");
            }
        }
        
        public static string UniqueValueColorizer2048LimitWarning {
            get {
                return GetResourceString("UniqueValueColorizer2048LimitWarning");
            }
        }
        
        public static string UniqueValueSortLabels {
            get {
                return GetResourceString("UniqueValueSortLabels");
            }
        }

        public static string UniqueValueSortValues {
            get {
                return GetResourceString("UniqueValueSortValues");
            }
        }
        
        public static string ScaleFactor {
            get {
                return GetResourceString("ScaleFactor");
            }
        }
        
        public static string SymbolizerSymbolScaling {
            get {
                return GetResourceString("SymbolizerSymbolScaling");
            }
        }
        
        public static string SymbolizerFormatLabels {
            get {
                return GetResourceString("SymbolizerFormatLabels");
            }
        }
        
        public static string SymbolizerMaxSampleSize {
            get {
                return GetResourceString("SymbolizerMaxSampleSize");
            }
        }
        
        public static string SymbolizerSampleSize {
            get {
                return GetResourceString("SymbolizerSampleSize");
            }
        }

        public static string Category {
            get {
                return GetResourceString("Category");
            }
        }
        
        public static string ChoosePredefinedDenominator {
            get {
                return GetResourceString("ChoosePredefinedDenominator");
            }
        }
        
        public static string DecimalPlaces {
            get {
                return GetResourceString("DecimalPlaces");
            }
        }
        
        public static string Degrees {
            get {
                return GetResourceString("Degrees");
            }
        }
        
        public static string DegreesMinutesSeconds {
            get {
                return GetResourceString("DegreesMinutesSeconds");
            }
        }

        public static string Direction {
            get {
                return GetResourceString("Direction");
            }
        }

        public static string DisplayTheValueIn {
            get {
                return GetResourceString("DisplayTheValueIn");
            }
        }
        
        public static string Eights {
            get {
                return GetResourceString("Eights");
            }
        }
        
        public static string Factor {
            get {
                return GetResourceString("Factor");
            }
        }
        
        public static string FormatString {
            get {
                return GetResourceString("FormatString");
            }
        }
        
        public static string Halves {
            get {
                return GetResourceString("Halves");
            }
        }
        
        public static string Hundredths {
            get {
                return GetResourceString("Hundredths");
            }
        }
        
        public static string Left {
            get {
                return GetResourceString("Left");
            }
        }
        
        public static string NumberFormatAlignment {
            get {
                return GetResourceString("NumberFormatAlignment");
            }
        }
        
        public static string NumberFormatRounding {
            get {
                return GetResourceString("NumberFormatRounding");
            }
        }
        
        public static string NumberFormatSample {
            get {
                return GetResourceString("NumberFormatSample");
            }
        }
        
        public static string PadWithZeros {
            get {
                return GetResourceString("PadWithZeros");
            }
        }
        
        public static string Percentage {
            get {
                return GetResourceString("Percentage");
            }
        }
        
        public static string PercentageOption1 {
            get {
                return GetResourceString("PercentageOption1");
            }
        }
        
        public static string PercentageOption2 {
            get {
                return GetResourceString("PercentageOption2");
            }
        }
        
        public static string QuadrantBearing {
            get {
                return GetResourceString("QuadrantBearing");
            }
        }
        
        public static string Quarters {
            get {
                return GetResourceString("Quarters");
            }
        }
        
        public static string Radians {
            get {
                return GetResourceString("Radians");
            }
        }
        
        public static string Right {
            get {
                return GetResourceString("Right");
            }
        }
        
        public static string ShowPlusSign {
            get {
                return GetResourceString("ShowPlusSign");
            }
        }
        
        public static string ShowThousandsSeparators {
            get {
                return GetResourceString("ShowThousandsSeparators");
            }
        }
        
        public static string SignificantDigits {
            get {
                return GetResourceString("SignificantDigits");
            }
        }
        
        public static string Sixteenths {
            get {
                return GetResourceString("Sixteenths");
            }
        }
        
        public static string SpecifyDenominator {
            get {
                return GetResourceString("SpecifyDenominator");
            }
        }
        
        public static string SpecifyMaxNumberOfDigitsInDenominator {
            get {
                return GetResourceString("SpecifyMaxNumberOfDigitsInDenominator");
            }
        }
        
        public static string Suffix {
            get {
                return GetResourceString("Suffix");
            }
        }
        
        public static string Tenths {
            get {
                return GetResourceString("Tenths");
            }
        }
        
        public static string TheValueRepresentsAnAngleIn {
            get {
                return GetResourceString("TheValueRepresentsAnAngleIn");
            }
        }
        
        public static string UpToOneDigit {
            get {
                return GetResourceString("UpToOneDigit");
            }
        }
        
        public static string UpToThreeDigits {
            get {
                return GetResourceString("UpToThreeDigits");
            }
        }
        
        public static string UpToTwoDigits {
            get {
                return GetResourceString("UpToTwoDigits");
            }
        }
        
        public static string FormatAngle {
            get {
                return GetResourceString("FormatAngle");
            }
        }
        
        public static string FormatAngleDescription {
            get {
                return GetResourceString("FormatAngleDescription");
            }
        }
        
        public static string FormatCurrency {
            get {
                return GetResourceString("FormatCurrency");
            }
        }
        
        public static string FormatCurrencyDescription {
            get {
                return GetResourceString("FormatCurrencyDescription");
            }
        }
        
        public static string FormatCustom {
            get {
                return GetResourceString("FormatCustom");
            }
        }
        
        public static string FormatCustomDescription {
            get {
                return GetResourceString("FormatCustomDescription");
            }
        }
        
        public static string FormatDirection {
            get {
                return GetResourceString("FormatDirection");
            }
        }
        
        public static string FormatDirectionDescription {
            get {
                return GetResourceString("FormatDirectionDescription");
            }
        }
        
        public static string FormatFraction {
            get {
                return GetResourceString("FormatFraction");
            }
        }
        
        public static string FormatFractionDescription {
            get {
                return GetResourceString("FormatFractionDescription");
            }
        }
        
        public static string FormatNone {
            get {
                return GetResourceString("FormatNone");
            }
        }
        
        public static string FormatNoneDescription {
            get {
                return GetResourceString("FormatNoneDescription");
            }
        }
        
        public static string FormatNumeric {
            get {
                return GetResourceString("FormatNumeric");
            }
        }
        
        public static string FormatNumericDescription {
            get {
                return GetResourceString("FormatNumericDescription");
            }
        }

        public static string FormatPercentage {
            get {
                return GetResourceString("FormatPercentage");
            }
        }
        
        public static string FormatPercentageDescription {
            get {
                return GetResourceString("FormatPercentageDescription");
            }
        }

        public static string FormatRate {
            get {
                return GetResourceString("FormatRate");
            }
        }
    }
}
