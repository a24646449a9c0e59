namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class SymbolizerRes {
        
        public static string DisplayFilterRenamed {
            get {
                return GetResourceString("DisplayFilterRenamed");
            }
        }
        
        public static string DisplayFilterScaleRangeChanged {
            get {
                return GetResourceString("DisplayFilterScaleRangeChanged");
            }
        }
        
        public static string DisplayFilterUpdated {
            get {
                return GetResourceString("DisplayFilterUpdated");
            }
        }
        
        public static string UniqueValueLabelUpdatedOperationMessage {
            get {
                return GetResourceString("UniqueValueLabelUpdatedOperationMessage");
            }
        }
        
        public static string BinningComputingRendererStatsProgressorCaption {
            get {
                return GetResourceString("BinningComputingRendererStatsProgressorCaption");
            }
        }
        
        public static string AdvancedMasking {
            get {
                return GetResourceString("AdvancedMasking");
            }
        }
        
        public static string DataExclusionMenuToolTip {
            get {
                return GetResourceString("DataExclusionMenuToolTip");
            }
        }
        
        public static string BinningUnclassedLevel {
            get {
                return GetResourceString("BinningUnclassedLevel");
            }
        }
        
        public static string BinningUnclassedLowerRangeGreater {
            get {
                return GetResourceString("BinningUnclassedLowerRangeGreater");
            }
        }
        
        public static string BinningUnclassedLowerValue {
            get {
                return GetResourceString("BinningUnclassedLowerValue");
            }
        }
        
        public static string BinningUnclassedRangeValue {
            get {
                return GetResourceString("BinningUnclassedRangeValue");
            }
        }
        
        public static string BinningUnclassedUpperRangeGreater {
            get {
                return GetResourceString("BinningUnclassedUpperRangeGreater");
            }
        }
        
        public static string BinningUnclassedUpperValue {
            get {
                return GetResourceString("BinningUnclassedUpperValue");
            }
        }
        
        public static string BinningUnClassedValueRangeCalc {
            get {
                return GetResourceString("BinningUnClassedValueRangeCalc");
            }
        }
        
        public static string BinningUnclassedValueRangeCalcInfo {
            get {
                return GetResourceString("BinningUnclassedValueRangeCalcInfo");
            }
        }
        
        public static string ClientSideBinningUnclassedValueRangeCalcInfo {
            get {
                return GetResourceString("ClientSideBinningUnclassedValueRangeCalcInfo");
            }
        }
        
        public static string RefreshValuesTooltip {
            get {
                return GetResourceString("RefreshValuesTooltip");
            }
        }
        
        public static string RefreshValuesUsingRangesTooltip {
            get {
                return GetResourceString("RefreshValuesUsingRangesTooltip");
            }
        }
        
        public static string RefreshValuesUsingRangesTooltip_Disabled {
            get {
                return GetResourceString("RefreshValuesUsingRangesTooltip_Disabled");
            }
        }
        
        public static string ColorSchemeOptionsDisabledTooltip {
            get {
                return GetResourceString("ColorSchemeOptionsDisabledTooltip");
            }
        }
        
        public static string ColorSchemeOptionsTooltip {
            get {
                return GetResourceString("ColorSchemeOptionsTooltip");
            }
        }
        
        public static string Colon {
            get {
                return GetResourceString("Colon");
            }
        }
        
        public static string BinningCurrentLODTooltip {
            get {
                return GetResourceString("BinningCurrentLODTooltip");
            }
        }
        
        public static string NullValueOverrides {
            get {
                return GetResourceString("NullValueOverrides");
            }
        }
        
        public static string OutOfRangeOverrides {
            get {
                return GetResourceString("OutOfRangeOverrides");
            }
        }
        
        public static string UncommittedDisplayFilterMessage {
            get {
                return GetResourceString("UncommittedDisplayFilterMessage");
            }
        }
        
        public static string UncommittedDisplayFilterMessageTitle {
            get {
                return GetResourceString("UncommittedDisplayFilterMessageTitle");
            }
        }
        
        public static string UVVisibilityOperationMessage {
            get {
                return GetResourceString("UVVisibilityOperationMessage");
            }
        }
        
        public static string AppearanceUpdatedMessage {
            get {
                return GetResourceString("AppearanceUpdatedMessage");
            }
        }
        
        public static string AxesSymbol {
            get {
                return GetResourceString("AxesSymbol");
            }
        }
        
        public static string BackgroundColorUpdated {
            get {
                return GetResourceString("BackgroundColorUpdated");
            }
        }

        public static string BarChart {
            get {
                return GetResourceString("BarChart");
            }
        }
        
        public static string BarSpacing {
            get {
                return GetResourceString("BarSpacing");
            }
        }
        
        public static string BarWidth {
            get {
                return GetResourceString("BarWidth");
            }
        }
        
        public static string ChangedTo {
            get {
                return GetResourceString("ChangedTo");
            }
        }
        
        public static string ChartColorUpdated {
            get {
                return GetResourceString("ChartColorUpdated");
            }
        }
        
        public static string ChartTypes {
            get {
                return GetResourceString("ChartTypes");
            }
        }
        
        public static string Clockwise {
            get {
                return GetResourceString("Clockwise");
            }
        }
        
        public static string CounterClockwise {
            get {
                return GetResourceString("CounterClockwise");
            }
        }
        
        public static string DisplayIn3D {
            get {
                return GetResourceString("DisplayIn3D");
            }
        }
        
        public static string DisplayOptions {
            get {
                return GetResourceString("DisplayOptions");
            }
        }
        
        public static string DIsplayOptionsUpdated {
            get {
                return GetResourceString("DIsplayOptionsUpdated");
            }
        }
        
        public static string ExclusionColorUpdated {
            get {
                return GetResourceString("ExclusionColorUpdated");
            }
        }
        
        public static string FieldAdded {
            get {
                return GetResourceString("FieldAdded");
            }
        }
        
        public static string FieldDeleted {
            get {
                return GetResourceString("FieldDeleted");
            }
        }
        
        public static string FieldOrderReversed {
            get {
                return GetResourceString("FieldOrderReversed");
            }
        }
        
        public static string FieldOrderUpdated {
            get {
                return GetResourceString("FieldOrderUpdated");
            }
        }
        
        public static string FieldSelectionUpdated {
            get {
                return GetResourceString("FieldSelectionUpdated");
            }
        }
        
        public static string FixedLength {
            get {
                return GetResourceString("FixedLength");
            }
        }
        
        public static string FixedSize {
            get {
                return GetResourceString("FixedSize");
            }
        }
        
        public static string FlanneryCompensation {
            get {
                return GetResourceString("FlanneryCompensation");
            }
        }
        
        public static string FormatAxesSymbol {
            get {
                return GetResourceString("FormatAxesSymbol");
            }
        }
        
        public static string FormatOutlineSymbol {
            get {
                return GetResourceString("FormatOutlineSymbol");
            }
        }
        
        public static string LeaderLinePropertiesUpdated {
            get {
                return GetResourceString("LeaderLinePropertiesUpdated");
            }
        }
        
        public static string LeaderLines {
            get {
                return GetResourceString("LeaderLines");
            }
        }
        
        public static string LeaderLineType {
            get {
                return GetResourceString("LeaderLineType");
            }
        }
        
        public static string LeaderLineTypeUpdated {
            get {
                return GetResourceString("LeaderLineTypeUpdated");
            }
        }
        
        public static string LegendLeaderlineColor {
            get {
                return GetResourceString("LegendLeaderlineColor");
            }
        }
        
        public static string LegendOutlineColor {
            get {
                return GetResourceString("LegendOutlineColor");
            }
        }
        
        public static string LengthType {
            get {
                return GetResourceString("LengthType");
            }
        }
        
        public static string MaxBarLength {
            get {
                return GetResourceString("MaxBarLength");
            }
        }
        
        public static string MaxLength {
            get {
                return GetResourceString("MaxLength");
            }
        }
        
        public static string NoPieSizeFieldFound {
            get {
                return GetResourceString("NoPieSizeFieldFound");
            }
        }
        
        public static string NormalizationUpdated {
            get {
                return GetResourceString("NormalizationUpdated");
            }
        }
        
        public static string OrientationUpdated {
            get {
                return GetResourceString("OrientationUpdated");
            }
        }
        
        public static string OutlineSymbol {
            get {
                return GetResourceString("OutlineSymbol");
            }
        }
        
        public static string PieChart {
            get {
                return GetResourceString("PieChart");
            }
        }
        
        public static string PieSizeTypeField {
            get {
                return GetResourceString("PieSizeTypeField");
            }
        }
        
        public static string PieSizeTypeFieldInvalid {
            get {
                return GetResourceString("PieSizeTypeFieldInvalid");
            }
        }
        
        public static string PieSizeTypeNormField {
            get {
                return GetResourceString("PieSizeTypeNormField");
            }
        }
        
        public static string PieSizeTypeNormFieldInvalid {
            get {
                return GetResourceString("PieSizeTypeNormFieldInvalid");
            }
        }
        
        public static string PreventChartOverlap {
            get {
                return GetResourceString("PreventChartOverlap");
            }
        }
        
        public static string PreventChartOverlapUpdated {
            get {
                return GetResourceString("PreventChartOverlapUpdated");
            }
        }
        
        public static string SelectedChartType {
            get {
                return GetResourceString("SelectedChartType");
            }
        }
        
        public static string SelectedLengthType {
            get {
                return GetResourceString("SelectedLengthType");
            }
        }
        
        public static string SelectedOrientation {
            get {
                return GetResourceString("SelectedOrientation");
            }
        }
        
        public static string SelectedSizeType {
            get {
                return GetResourceString("SelectedSizeType");
            }
        }
        
        public static string ShowAxes {
            get {
                return GetResourceString("ShowAxes");
            }
        }
        
        public static string ShowExcludedValuesUpdated {
            get {
                return GetResourceString("ShowExcludedValuesUpdated");
            }
        }
        
        public static string ShowOutline {
            get {
                return GetResourceString("ShowOutline");
            }
        }
        
        public static string SizeLegendUpdatedMessage {
            get {
                return GetResourceString("SizeLegendUpdatedMessage");
            }
        }
        
        public static string SizeType {
            get {
                return GetResourceString("SizeType");
            }
        }
        
        public static string StackedChart {
            get {
                return GetResourceString("StackedChart");
            }
        }
        
        public static string SumOfSelectedFields {
            get {
                return GetResourceString("SumOfSelectedFields");
            }
        }
        
        public static string SymbolOrderReversed {
            get {
                return GetResourceString("SymbolOrderReversed");
            }
        }
        
        public static string SymbolsUpdated {
            get {
                return GetResourceString("SymbolsUpdated");
            }
        }
        
        public static string Thickness {
            get {
                return GetResourceString("Thickness");
            }
        }
        
        public static string ChartDescription {
            get {
                return GetResourceString("ChartDescription");
            }
        }
        
        public static string Charts {
            get {
                return GetResourceString("Charts");
            }
        }
        
        public static string BarOrientation {
            get {
                return GetResourceString("BarOrientation");
            }
        }
        
        public static string ColumnOrientation {
            get {
                return GetResourceString("ColumnOrientation");
            }
        }
        
        public static string MatchLayerSymbologyToAStyle {
            get {
                return GetResourceString("MatchLayerSymbologyToAStyle");
            }
        }

        public static string ChartRendererWarning {
            get {
                return GetResourceString("ChartRendererWarning");
            }
        }
        
        public static string NewDisplayFilter {
            get {
                return GetResourceString("NewDisplayFilter");
            }
        }
        
        public static string NoDisplayFilters {
            get {
                return GetResourceString("NoDisplayFilters");
            }
        }
        
        public static string DisplayFiltersInfoToolTip {
            get {
                return GetResourceString("DisplayFiltersInfoToolTip");
            }
        }
        
        public static string NoDisplayFiltersEx {
            get {
                return GetResourceString("NoDisplayFiltersEx");
            }
        }
        
        public static string AddDisplayFiltersFromFiles {
            get {
                return GetResourceString("AddDisplayFiltersFromFiles");
            }
        }
        
        public static string CreateNewDisplayFilter {
            get {
                return GetResourceString("CreateNewDisplayFilter");
            }
        }
        
        public static string CreateNewDisplayFilterInSQL {
            get {
                return GetResourceString("CreateNewDisplayFilterInSQL");
            }
        }
        
        public static string RemoveDisplayFiltersWarningMessage {
            get {
                return GetResourceString("RemoveDisplayFiltersWarningMessage");
            }
        }
        
        public static string RateFactorInvalid {
            get {
                return GetResourceString("RateFactorInvalid");
            }
        }
        
        public static string ClassificationFailed {
            get {
                return GetResourceString("ClassificationFailed");
            }
        }
        
        public static string ClassBreaksLargerThanMaxDefinedInterval {
            get {
                return GetResourceString("ClassBreaksLargerThanMaxDefinedInterval");
            }
        }
        
        public static string ClassBreaksSmallerThanMinDefinedInterval {
            get {
                return GetResourceString("ClassBreaksSmallerThanMinDefinedInterval");
            }
        }

        public static string ClassBreaksUnableToClassify {
            get {
                return GetResourceString("ClassBreaksUnableToClassify");
            }
        }
        
        public static string FilterBy {
            get {
                return GetResourceString("FilterBy");
            }
        }
        
        public static string FilterByChoice {
            get {
                return GetResourceString("FilterByChoice");
            }
        }
        
        public static string FilterByScale {
            get {
                return GetResourceString("FilterByScale");
            }
        }
        
        public static string FilterChoiceComboBox {
            get {
                return GetResourceString("FilterChoiceComboBox");
            }
        }

        public static string CannotModifySymbologyForSubtypeGroupLayerOnSceneMessage {
            get {
                return GetResourceString("CannotModifySymbologyForSubtypeGroupLayerOnSceneMessage");
            }
        }

        public static string BivaraiteChoroplethLabelSides {
            get {
                return GetResourceString("BivaraiteChoroplethLabelSides");
            }
        }

        public static string BivarateChoroplethLegendNoneDescription {
            get {
                return GetResourceString("BivarateChoroplethLegendNoneDescription");
            }
        }

        public static string BivariateChoroplethClassificationMethodUpdated {
            get {
                return GetResourceString("BivariateChoroplethClassificationMethodUpdated");
            }
        }

        public static string BivariateChoroplethColorSchemeUpdated {
            get {
                return GetResourceString("BivariateChoroplethColorSchemeUpdated");
            }
        }

        public static string BivariateChoroplethField1 {
            get {
                return GetResourceString("BivariateChoroplethField1");
            }
        }

        public static string BivariateChoroplethField1Updated {
            get {
                return GetResourceString("BivariateChoroplethField1Updated");
            }
        }

        public static string BivariateChoroplethField2 {
            get {
                return GetResourceString("BivariateChoroplethField2");
            }
        }

        public static string BivariateChoroplethField2Updated {
            get {
                return GetResourceString("BivariateChoroplethField2Updated");
            }
        }

        public static string BivariateChoroplethFieldLabelUpdated {
            get {
                return GetResourceString("BivariateChoroplethFieldLabelUpdated");
            }
        }

        public static string BivariateChoroplethFields {
            get {
                return GetResourceString("BivariateChoroplethFields");
            }
        }

        public static string BivariateChoroplethFormatOutOfRange {
            get {
                return GetResourceString("BivariateChoroplethFormatOutOfRange");
            }
        }

        public static string BivariateChoroplethGridSize {
            get {
                return GetResourceString("BivariateChoroplethGridSize");
            }
        }

        public static string BivariateChoroplethGridSize2by2 {
            get {
                return GetResourceString("BivariateChoroplethGridSize2by2");
            }
        }

        public static string BivariateChoroplethGridSize3by3 {
            get {
                return GetResourceString("BivariateChoroplethGridSize3by3");
            }
        }

        public static string BivariateChoroplethGridSize4by4 {
            get {
                return GetResourceString("BivariateChoroplethGridSize4by4");
            }
        }

        public static string BivariateChoroplethGridSizeUpdated {
            get {
                return GetResourceString("BivariateChoroplethGridSizeUpdated");
            }
        }

        public static string BivariateChoroplethHistogram1 {
            get {
                return GetResourceString("BivariateChoroplethHistogram1");
            }
        }

        public static string BivariateChoroplethHistogramUpdated {
            get {
                return GetResourceString("BivariateChoroplethHistogramUpdated");
            }
        }

        public static string BivariateChoroplethInvalidField {
            get {
                return GetResourceString("BivariateChoroplethInvalidField");
            }
        }

        public static string BivariateChoroplethLabelCorners {
            get {
                return GetResourceString("BivariateChoroplethLabelCorners");
            }
        }

        public static string BivariateChoroplethLabels {
            get {
                return GetResourceString("BivariateChoroplethLabels");
            }
        }

        public static string BivariateChoroplethLegend {
            get {
                return GetResourceString("BivariateChoroplethLegend");
            }
        }

        public static string BivariateChoroplethLegendHigh {
            get {
                return GetResourceString("BivariateChoroplethLegendHigh");
            }
        }

        public static string BivariateChoroplethLegendHighDescription {
            get {
                return GetResourceString("BivariateChoroplethLegendHighDescription");
            }
        }

        public static string BivariateChoroplethLegendHighLow {
            get {
                return GetResourceString("BivariateChoroplethLegendHighLow");
            }
        }

        public static string BivariateChoroplethLegendHighLowDescription {
            get {
                return GetResourceString("BivariateChoroplethLegendHighLowDescription");
            }
        }

        public static string BivariateChoroplethLegendLabelUpdated {
            get {
                return GetResourceString("BivariateChoroplethLegendLabelUpdated");
            }
        }

        public static string BivariateChoroplethLegendLow {
            get {
                return GetResourceString("BivariateChoroplethLegendLow");
            }
        }

        public static string BivariateChoroplethLegendLowDescription {
            get {
                return GetResourceString("BivariateChoroplethLegendLowDescription");
            }
        }

        public static string BivariateChoroplethLegendLowHigh {
            get {
                return GetResourceString("BivariateChoroplethLegendLowHigh");
            }
        }

        public static string BivariateChoroplethLegendNone {
            get {
                return GetResourceString("BivariateChoroplethLegendNone");
            }
        }

        public static string BivariateChoroplethLegendStrategyUpdated {
            get {
                return GetResourceString("BivariateChoroplethLegendStrategyUpdated");
            }
        }        
        public static string BivariateChoroplethNoFields {
            get {
                return GetResourceString("BivariateChoroplethNoFields");
            }
        }

        public static string BivariateChoroplethNorm1 {
            get {
                return GetResourceString("BivariateChoroplethNorm1");
            }
        }

        public static string BivariateChoroplethNorm2 {
            get {
                return GetResourceString("BivariateChoroplethNorm2");
            }
        }

        public static string BivariateChoroplethNormField1Updated {
            get {
                return GetResourceString("BivariateChoroplethNormField1Updated");
            }
        }

        public static string BivariateChoroplethNormField2Updated {
            get {
                return GetResourceString("BivariateChoroplethNormField2Updated");
            }
        }

        public static string BivariateChoroplethOutOfRange {
            get {
                return GetResourceString("BivariateChoroplethOutOfRange");
            }
        }

        public static string BivariateChoroplethOutOfRangeDescriptionUpdated {
            get {
                return GetResourceString("BivariateChoroplethOutOfRangeDescriptionUpdated");
            }
        }

        public static string BivariateChoroplethOutOfRangeSymbolUpdated {
            get {
                return GetResourceString("BivariateChoroplethOutOfRangeSymbolUpdated");
            }
        }

        public static string BivariateChoroplethOutOfRangeUpdated {
            get {
                return GetResourceString("BivariateChoroplethOutOfRangeUpdated");
            }
        }

        public static string BivariateChoroplethOutORangeLabelUpdated {
            get {
                return GetResourceString("BivariateChoroplethOutORangeLabelUpdated");
            }
        }

        public static string BivariateChoroplethRefreshValues {
            get {
                return GetResourceString("BivariateChoroplethRefreshValues");
            }
        }

        public static string BivariateChoroplethRegenerateSymbol {
            get {
                return GetResourceString("BivariateChoroplethRegenerateSymbol");
            }
        }

        public static string BivariateChoroplethRenderer {
            get {
                return GetResourceString("BivariateChoroplethRenderer");
            }
        }

        public static string BivariateChoroplethSampleSizeUpdated {
            get {
                return GetResourceString("BivariateChoroplethSampleSizeUpdated");
            }
        }

        public static string BivariateChoroplethTemplateSymbolUpdated {
            get {
                return GetResourceString("BivariateChoroplethTemplateSymbolUpdated");
            }
        }

        public static string BivariateChorplethHistogram2 {
            get {
                return GetResourceString("BivariateChorplethHistogram2");
            }
        }

        public static string BivariateChorplethLegendOrientationUpdated {
            get {
                return GetResourceString("BivariateChorplethLegendOrientationUpdated");
            }
        }

        public static string BivariateChorplethOrientation {
            get {
                return GetResourceString("BivariateChorplethOrientation");
            }
        }

        public static string BivariatehChoroplethLegendLowHighDescription {
            get {
                return GetResourceString("BivariatehChoroplethLegendLowHighDescription");
            }
        }

        public static string DescriptionBivariateChoroplethRenderer {
            get {
                return GetResourceString("DescriptionBivariateChoroplethRenderer");
            }
        }

        public static string BivariateLabelBothHigh {
            get {
                return GetResourceString("BivariateLabelBothHigh");
            }
        }

        public static string BivariateLabelBothLow {
            get {
                return GetResourceString("BivariateLabelBothLow");
            }
        }

        public static string GraphicsLayerDrawInvisibleGraphics {
            get {
                return GetResourceString("GraphicsLayerDrawInvisibleGraphics");
            }
        }

        public static string GraphicsLayerDrawInvisibleWithColor {
            get {
                return GetResourceString("GraphicsLayerDrawInvisibleWithColor");
            }
        }

        public static string WebStyle {
            get {
                return GetResourceString("WebStyle");
            }
        }

        public static string GraphicsLayerDrawInvisibleGraphicsToolTip {
            get {
                return GetResourceString("GraphicsLayerDrawInvisibleGraphicsToolTip");
            }
        }

        public static string GraphicsLayerDrawInvisibleWithColorToolTip {
            get {
                return GetResourceString("GraphicsLayerDrawInvisibleWithColorToolTip");
            }
        }

        public static string MaximumSampleSizeReached {
            get {
                return GetResourceString("MaximumSampleSizeReached");
            }
        }

        public static string FeatureLayerInvalidSLD {
            get {
                return GetResourceString("FeatureLayerInvalidSLD");
            }
        }

        public static string UniqueValueUsedEnteredDuplicate {
            get {
                return GetResourceString("UniqueValueUsedEnteredDuplicate");
            }
        }

        public static string CustomDateFormatHelpTootip {
            get {
                return GetResourceString("CustomDateFormatHelpTootip");
            }
        }

        public static string CustomDateFormatOption {
            get {
                return GetResourceString("CustomDateFormatOption");
            }
        }

        public static string CustomDateFormatTooltip {
            get {
                return GetResourceString("CustomDateFormatTooltip");
            }
        }

        public static string Format {
            get {
                return GetResourceString("Format");
            }
        }

        public static string FormatDate {
            get {
                return GetResourceString("FormatDate");
            }
        }

        public static string FormatDateDescription {
            get {
                return GetResourceString("FormatDateDescription");
            }
        }

        public static string SystemDefault {
            get {
                return GetResourceString("SystemDefault");
            }
        }

        public static string DisplayFiltersFieldSettings {
            get {
                return GetResourceString("DisplayFiltersFieldSettings");
            }
        }

        public static string DisplayFiltersFieldSettingsToolTip {
            get {
                return GetResourceString("DisplayFiltersFieldSettingsToolTip");
            }
        }

        public static string Symbolizer_UVHeadingMoveDown {
            get {
                return GetResourceString("Symbolizer_UVHeadingMoveDown");
            }
        }

        public static string Symbolizer_UVHeadingMoveUp {
            get {
                return GetResourceString("Symbolizer_UVHeadingMoveUp");
            }
        }

        public static string Symbolizer_UVHeadingOperations {
            get {
                return GetResourceString("Symbolizer_UVHeadingOperations");
            }
        }

        public static string Symbolizer_UVRemoveHeading {
            get {
                return GetResourceString("Symbolizer_UVRemoveHeading");
            }
        }

        #region NITF Symbology
        public static string NitfLayerSymbology {
            get {
                return GetResourceString("NitfLayerSymbology");
            }
        }
        #endregion

        public static string DefaultDotDensitySymbolLabel {
            get {
                return GetResourceString("DefaultDotDensitySymbolLabel");
            }
        }

        public static string SelectedDictionary {
            get {
                return GetResourceString("SelectedDictionary");
            }
        }
       
        public static string SelectedSymbolPatchShape {
            get {
                return GetResourceString("SelectedSymbolPatchShape");
            }
        }

        public static string AlternateSymbols {
            get {
                return GetResourceString("AlternateSymbols");
            }
        }

        public static string ManageStyles {
            get {
                return GetResourceString("ManageStyles");
            }
        }

        public static string Clusters {
            get {
                return GetResourceString("Clusters");
            }
        }

        #region class breaks
        public static string ClassBreaksMinBreakError {
            get {
                return GetResourceString("ClassBreaksMinBreakError");
            }
        }

        #endregion

        #region clusters

        public static string ClustersSettingTitle {
            get {
                return GetResourceString("ClustersSettingTitle");
            }
        }

        public static string ClusterLabelMarker {
            get {
                return GetResourceString("ClusterLabelMarker");
            }
        }

        public static string ClusterRadius {
            get {
                return GetResourceString("ClusterRadius");
            }
        }

        public static string LabelField {
            get {
                return GetResourceString("LabelField");
            }
        }

        public static string LabelMarker {
            get {
                return GetResourceString("LabelMarker");
            }
        }

        public static string LabelTemplate {
            get {
                return GetResourceString("LabelTemplate");
            }
        }

        public static string UVInvalidValueFormat {
            get {
                return GetResourceString("UVInvalidValueFormat");
            }
        }

        public static string LabelMarkerField {
            get {
                return GetResourceString("LabelMarkerField");
            }
        }

        public static string ClusterTextExpression {
            get {
                return GetResourceString("ClusterTextExpression");
            }
        }

        public static string ClusterTextExpressionOperationMessage {
            get {
                return GetResourceString("ClusterTextExpressionOperationMessage");
            }
        }

        public static string ClusterSettingsInvalidField {
            get {
                return GetResourceString("ClusterSettingsInvalidField");
            }
        }

        public static string ClusteringUVRendererNoField {
            get {
                return GetResourceString("ClusteringUVRendererNoField");
            }
        }

        #endregion clusters
        
        public static string UniqueValueSummaryFieldLabel {
            get {
                return GetResourceString("UniqueValueSummaryFieldLabel");
            }
        }
    }
}
