namespace ArcGIS.Desktop.Internal.Layouts.Properties {

    internal partial class Resources {

        public static string TableTextDelimiter {
            get {
                return GetResourceString("TableTextDelimiter", System.Array.Empty<string>());
            }
        }

        public static string ExpressionOption {
            get {
                return GetResourceString("ExpressionOption", System.Array.Empty<string>());
            }
        }

        public static string TableTextExpressionTip {
            get {
                return GetResourceString("TableTextExpressionTip", System.Array.Empty<string>());
            }
        }

        public static string DecimalPlaces {
            get {
                return GetResourceString("DecimalPlaces", System.Array.Empty<string>());
            }
        }

        public static string TableTextDecimalPlacesTip {
            get {
                return GetResourceString("TableTextDecimalPlacesTip", System.Array.Empty<string>());
            }
        }

        public static string TableTextDistinctTip {
            get {
                return GetResourceString("TableTextDistinctTip", System.Array.Empty<string>());
            }
        }

        public static string TableTextDistinctDisabledTip {
            get {
                return GetResourceString("TableTextDistinctDisabledTip", System.Array.Empty<string>());
            }
        }

        public static string Distinct {
            get {
                return GetResourceString("Distinct", System.Array.Empty<string>());
            }
        }

        public static string TableTextThousandsSeparatorTip {
            get {
                return GetResourceString("TableTextThousandsSeparatorTip", System.Array.Empty<string>());
            }
        }

        public static string ThousandsSeparator {
            get {
                return GetResourceString("ThousandsSeparator", System.Array.Empty<string>());
            }
        }

        public static string OpenLayoutViewError {
            get {
                return GetResourceString("OpenLayoutViewError", System.Array.Empty<string>());
            }
        }

        public static string AddField {
            get {
                return GetResourceString("AddField", System.Array.Empty<string>());
            }
        }

        public static string ElevationGuideBar {
            get {
                return GetResourceString("ElevationGuideBar", System.Array.Empty<string>());
            }
        }

        public static string IsUTMClipped {
            get {
                return GetResourceString("IsUTMClipped", System.Array.Empty<string>());
            }
        }

        public static string IsUTMClippedTip {
            get {
                return GetResourceString("IsUTMClippedTip", System.Array.Empty<string>());
            }
        }

        public static string PauseDrawingTooltip {
            get {
                return GetResourceString("PauseDrawingTooltip", System.Array.Empty<string>());
            }
        }

        public static string PauseSymbolAnimationTooltip {
            get {
                return GetResourceString("PauseSymbolAnimationTooltip", System.Array.Empty<string>());
            }
        }

        public static string DynamicText {
            get {
                return GetResourceString("DynamicText", System.Array.Empty<string>());
            }
        }

        public static string DynamicTextTagsTip {
            get {
                return GetResourceString("DynamicTextTagsTip", System.Array.Empty<string>());
            }
        }

        public static string Cut {
            get {
                return GetResourceString("Cut", System.Array.Empty<string>());
            }
        }

        public static string Copy {
            get {
                return GetResourceString("Copy", System.Array.Empty<string>());
            }
        }

        public static string Paste {
            get {
                return GetResourceString("Paste", System.Array.Empty<string>());
            }
        }

        public static string Delete {
            get {
                return GetResourceString("Delete", System.Array.Empty<string>());
            }
        }

        public static string Arc {
            get {
                return GetResourceString("Arc", System.Array.Empty<string>());
            }
        }

        public static string Cross {
            get {
                return GetResourceString("Cross", System.Array.Empty<string>());
            }
        }

        public static string HalfCircle {
            get {
                return GetResourceString("HalfCircle", System.Array.Empty<string>());
            }
        }

        public static string LayoutX {
            get {
                return GetResourceString("LayoutX", System.Array.Empty<string>());
            }
        }

        public static string Arrow {
            get {
                return GetResourceString("Arrow", System.Array.Empty<string>());
            }
        }

        public static string LineArrow {
            get {
                return GetResourceString("LineArrow", System.Array.Empty<string>());
            }
        }

        public static string BlockArrow {
            get {
                return GetResourceString("BlockArrow", System.Array.Empty<string>());
            }
        }

        public static string RightTriangle {
            get {
                return GetResourceString("RightTriangle", System.Array.Empty<string>());
            }
        }

        public static string Triangle {
            get {
                return GetResourceString("Triangle", System.Array.Empty<string>());
            }
        }

        public static string TwoSidedBlockArrow {
            get {
                return GetResourceString("TwoSidedBlockArrow", System.Array.Empty<string>());
            }
        }

        public static string TwoSidedCurvedArrow {
            get {
                return GetResourceString("TwoSidedCurvedArrow", System.Array.Empty<string>());
            }
        }

        public static string TwoSidedLinearArrow {
            get {
                return GetResourceString("TwoSidedLinearArrow", System.Array.Empty<string>());
            }
        }

        public static string Cloud {
            get {
                return GetResourceString("Cloud", System.Array.Empty<string>());
            }
        }

        public static string ArrowheadSymbolTip {
            get {
                return GetResourceString("ArrowheadSymbolTip", System.Array.Empty<string>());
            }
        }

        public static string LineArrowSymbolTip {
            get {
                return GetResourceString("LineArrowSymbolTip", System.Array.Empty<string>());
            }
        }

        public static string CustomizeArrow {
            get {
                return GetResourceString("CustomizeArrow", System.Array.Empty<string>());
            }
        }

        public static string ArrowHeadAlignmentHelp {
            get {
                return GetResourceString("ArrowHeadAlignmentHelp", System.Array.Empty<string>());
            }
        }

        public static string DynamicTextHelp {
            get {
                return GetResourceString("DynamicTextHelp", System.Array.Empty<string>());
            }
        }

        public static string ApplyText {
            get {
                return GetResourceString("ApplyText", System.Array.Empty<string>());
            }
        }

        public static string ApplyTextTip {
            get {
                return GetResourceString("ApplyTextTip", System.Array.Empty<string>());
            }
        }

        public static string TextView {
            get {
                return GetResourceString("TextView", System.Array.Empty<string>());
            }
        }

        public static string TextViewTip {
            get {
                return GetResourceString("TextViewTip", System.Array.Empty<string>());
            }
        }

        public static string Unknown {
            get {
                return GetResourceString("Unknown", System.Array.Empty<string>());
            }
        }

        public static string DynamicTextEnter {
            get {
                return GetResourceString("DynamicTextEnter", System.Array.Empty<string>());
            }
        }

        public static string InsertMetadataText {
            get {
                return GetResourceString("InsertMetadataText", System.Array.Empty<string>());
            }
        }

        public static string UpdateMetadataText {
            get {
                return GetResourceString("UpdateMetadataText", System.Array.Empty<string>());
            }
        }

        public static string GroupTableStats {
            get {
                return GetResourceString("GroupTableStats", System.Array.Empty<string>());
            }
        }

        public static string InsertTableStatistic {
            get {
                return GetResourceString("InsertTableStatistic", System.Array.Empty<string>());
            }
        }

        public static string InsertTableStatisticCaption {
            get {
                return GetResourceString("InsertTableStatisticCaption", System.Array.Empty<string>());
            }
        }

        public static string Statistic {
            get {
                return GetResourceString("Statistic", System.Array.Empty<string>());
            }
        }

        public static string TableTextAddData {
            get {
                return GetResourceString("TableTextAddData", System.Array.Empty<string>());
            }
        }

        public static string MapSeriesPageFilter {
            get {
                return GetResourceString("MapSeriesPageFilter", System.Array.Empty<string>());
            }
        }

        public static string AddSortField {
            get {
                return GetResourceString("AddSortField", System.Array.Empty<string>());
            }
        }

        public static string TextTagViewTip {
            get {
                return GetResourceString("TextTagViewTip", System.Array.Empty<string>());
            }
        }

        public static string SEProfileFrame {
            get {
                return GetResourceString("SEProfileFrame", System.Array.Empty<string>());
            }
        }

        public static string SEProfileObstacle {
            get {
                return GetResourceString("SEProfileObstacle", System.Array.Empty<string>());
            }
        }

        public static string SEProfileOIS {
            get {
                return GetResourceString("SEProfileOIS", System.Array.Empty<string>());
            }
        }

        public static string FormatProfileOIS {
            get {
                return GetResourceString("FormatProfileOIS", System.Array.Empty<string>());
            }
        }

        public static string MultipleProfileOIS {
            get {
                return GetResourceString("MultipleProfileOIS", System.Array.Empty<string>());
            }
        }

        public static string OperationUpdateProfileFrameOIS {
            get {
                return GetResourceString("OperationUpdateProfileFrameOIS", System.Array.Empty<string>());
            }
        }

        public static string ProfileOISTooltip {
            get {
                return GetResourceString("ProfileOISTooltip", System.Array.Empty<string>());
            }
        }

        public static string OperationMoveProfileFrameOIS {
            get {
                return GetResourceString("OperationMoveProfileFrameOIS", System.Array.Empty<string>());
            }
        }

        public static string OperationReorderProfileFrameOIS {
            get {
                return GetResourceString("OperationReorderProfileFrameOIS", System.Array.Empty<string>());
            }
        }

        public static string OperationRenameOISLabel {
            get {
                return GetResourceString("OperationRenameOISLabel", System.Array.Empty<string>());
            }
        }

        public static string FormatProfileObstacle {
            get {
                return GetResourceString("FormatProfileObstacle", System.Array.Empty<string>());
            }
        }

        public static string MultipleProfileObstacle {
            get {
                return GetResourceString("MultipleProfileObstacle", System.Array.Empty<string>());
            }
        }

        public static string OperationUpdateProfileFrameObstacle {
            get {
                return GetResourceString("OperationUpdateProfileFrameObstacle", System.Array.Empty<string>());
            }
        }

        public static string ProfileObstacleTooltip {
            get {
                return GetResourceString("ProfileObstacleTooltip", System.Array.Empty<string>());
            }
        }

        public static string OperationMoveProfileFrameObstacle {
            get {
                return GetResourceString("OperationMoveProfileFrameObstacle", System.Array.Empty<string>());
            }
        }

        public static string OperationReorderProfileFrameObstacle {
            get {
                return GetResourceString("OperationReorderProfileFrameObstacle", System.Array.Empty<string>());
            }
        }

        public static string OperationRenameObstacleLabel {
            get {
                return GetResourceString("OperationRenameObstacleLabel", System.Array.Empty<string>());
            }
        }

        public static string TerrainObstacleProfile {
            get {
                return GetResourceString("TerrainObstacleProfile", System.Array.Empty<string>());
            }
        }

        public static string Aviation {
            get {
                return GetResourceString("Aviation", System.Array.Empty<string>());
            }
        }

        public static string CategoryTerrainObstacleProfiles {
            get {
                return GetResourceString("CategoryTerrainObstacleProfiles", System.Array.Empty<string>());
            }
        }

        public static string ProfileOptions {
            get {
                return GetResourceString("ProfileOptions", System.Array.Empty<string>());
            }
        }

        public static string OperationUpdateProfileFrame {
            get {
                return GetResourceString("OperationUpdateProfileFrame", System.Array.Empty<string>());
            }
        }

        public static string TagView {
            get {
                return GetResourceString("TagView", System.Array.Empty<string>());
            }
        }

        public static string TableTextExpression {
            get {
                return GetResourceString("TableTextExpression", System.Array.Empty<string>());
            }
        }

        public static string UpdateCustomProperty {
            get {
                return GetResourceString("UpdateCustomProperty", System.Array.Empty<string>());
            }
        }

        public static string ClearSelection {
            get {
                return GetResourceString("ClearSelection", System.Array.Empty<string>());
            }
        }

        public static string CornerAbbrev {
            get {
                return GetResourceString("CornerAbbrev", System.Array.Empty<string>());
            }
        }

        public static string DefineEdges {
            get {
                return GetResourceString("DefineEdges", System.Array.Empty<string>());
            }
        }

        public static string EdgeAbbrev {
            get {
                return GetResourceString("EdgeAbbrev", System.Array.Empty<string>());
            }
        }

        public static string MaxInteriorAngle {
            get {
                return GetResourceString("MaxInteriorAngle", System.Array.Empty<string>());
            }
        }

        public static string MinLength {
            get {
                return GetResourceString("MinLength", System.Array.Empty<string>());
            }
        }

        public static string ShowEdgesAndCorners {
            get {
                return GetResourceString("ShowEdgesAndCorners", System.Array.Empty<string>());
            }
        }

        public static string ShowEdgeVisIndicators {
            get {
                return GetResourceString("ShowEdgeVisIndicators", System.Array.Empty<string>());
            }
        }

        public static string Edges {
            get {
                return GetResourceString("Edges", System.Array.Empty<string>());
            }
        }

        public static string Edge {
            get {
                return GetResourceString("Edge", System.Array.Empty<string>());
            }
        }

        public static string EdgesAndCorners {
            get {
                return GetResourceString("EdgesAndCorners", System.Array.Empty<string>());
            }
        }

        public static string EastWest {
            get {
                return GetResourceString("EastWest", System.Array.Empty<string>());
            }
        }

        public static string NorthSouth {
            get {
                return GetResourceString("NorthSouth", System.Array.Empty<string>());
            }
        }

        public static string VisibilityEastWest {
            get {
                return GetResourceString("VisibilityEastWest", System.Array.Empty<string>());
            }
        }

        public static string VisibilityNorthSouth {
            get {
                return GetResourceString("VisibilityNorthSouth", System.Array.Empty<string>());
            }
        }

        public static string MapSeriesType {
            get {
                return GetResourceString("MapSeriesType", System.Array.Empty<string>());
            }
        }

        public static string DoNotAsk {
            get {
                return GetResourceString("DoNotAsk", System.Array.Empty<string>());
            }
        }

        public static string ShowMapFrameDeleteWarning {
            get {
                return GetResourceString("ShowMapFrameDeleteWarning", System.Array.Empty<string>());
            }
        }

        public static string UpdateElementFlag {
            get {
                return GetResourceString("UpdateElementFlag", System.Array.Empty<string>());
            }
        }

        public static string MapSeriesHelp {
            get {
                return GetResourceString("MapSeriesHelp", System.Array.Empty<string>());
            }
        }

        public static string CreatingElement {
            get {
                return GetResourceString("CreatingElement", System.Array.Empty<string>());
            }
        }

        public static string MapSnappingControl {
            get {
                return GetResourceString("MapSnappingControl", System.Array.Empty<string>());
            }
        }

        public static string DisabledSpellCheckMessage {
            get {
                return GetResourceString("DisabledSpellCheckMessage", System.Array.Empty<string>());
            }
        }

        public static string AllTextElements {
            get {
                return GetResourceString("AllTextElements", System.Array.Empty<string>());
            }
        }

        public static string CategorySlopeGuide {
            get {
                return GetResourceString("CategorySlopeGuide", System.Array.Empty<string>());
            }
        }

        public static string FormatSlopeGuide {
            get {
                return GetResourceString("FormatSlopeGuide", System.Array.Empty<string>());
            }
        }

        public static string SESlopeGuide {
            get {
                return GetResourceString("SESlopeGuide", System.Array.Empty<string>());
            }
        }

        public static string SlopeGuide {
            get {
                return GetResourceString("SlopeGuide", System.Array.Empty<string>());
            }
        }

        public static string SlopeGuideOptions {
            get {
                return GetResourceString("SlopeGuideOptions", System.Array.Empty<string>());
            }
        }

        public static string SESlopeGuideFootnoteSymbol {
            get {
                return GetResourceString("SESlopeGuideFootnoteSymbol", System.Array.Empty<string>());
            }
        }

        public static string SESlopeGuideHorizontalLineSymbol {
            get {
                return GetResourceString("SESlopeGuideHorizontalLineSymbol", System.Array.Empty<string>());
            }
        }

        public static string SESlopeGuideTextSymbol {
            get {
                return GetResourceString("SESlopeGuideTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string SESlopeGuideTickLineSymbol {
            get {
                return GetResourceString("SESlopeGuideTickLineSymbol", System.Array.Empty<string>());
            }
        }

        public static string SESlopeGuideTitleTextSymbol {
            get {
                return GetResourceString("SESlopeGuideTitleTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string SESlopeGuideUnitTextSymbol {
            get {
                return GetResourceString("SESlopeGuideUnitTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string SESlopeGuideVerticalLineSymbol {
            get {
                return GetResourceString("SESlopeGuideVerticalLineSymbol", System.Array.Empty<string>());
            }
        }

        public static string ProductFeatureGuide {
            get {
                return GetResourceString("ProductFeatureGuide", System.Array.Empty<string>());
            }
        }

        public static string SEProductFeatureGuide {
            get {
                return GetResourceString("SEProductFeatureGuide", System.Array.Empty<string>());
            }
        }

        public static string ProductFeatureGuideOptions {
            get {
                return GetResourceString("ProductFeatureGuideOptions", System.Array.Empty<string>());
            }
        }

        public static string SEProductFeatureGuideTitleTextSymbol {
            get {
                return GetResourceString("SEProductFeatureGuideTitleTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string SEProductFeatureGuideHeaderTextSymbol {
            get {
                return GetResourceString("SEProductFeatureGuideHeaderTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string SEProductFeatureGuideGroupTextSymbol {
            get {
                return GetResourceString("SEProductFeatureGuideGroupTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string SEProductFeatureGuideTextSymbol {
            get {
                return GetResourceString("SEProductFeatureGuideTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string OperationUpdateFeatureGuides {
            get {
                return GetResourceString("OperationUpdateFeatureGuides", System.Array.Empty<string>());
            }
        }

        public static string ProductGridStreetIndex {
            get {
                return GetResourceString("ProductGridStreetIndex", System.Array.Empty<string>());
            }
        }

        public static string SEProductGridStreetIndex {
            get {
                return GetResourceString("SEProductGridStreetIndex", System.Array.Empty<string>());
            }
        }

        public static string ProductGridStreetIndexOptions {
            get {
                return GetResourceString("ProductGridStreetIndexOptions", System.Array.Empty<string>());
            }
        }

        public static string SEProductGridStreetIndexTextSymbol {
            get {
                return GetResourceString("SEProductGridStreetIndexTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string SEProductGridStreetIndexHeaderSymbol {
            get {
                return GetResourceString("SEProductGridStreetIndexHeaderSymbol", System.Array.Empty<string>());
            }
        }

        public static string SEProductGridStreetIndexTitleTextSymbol {
            get {
                return GetResourceString("SEProductGridStreetIndexTitleTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string OperationUpdateGridStreetIndex {
            get {
                return GetResourceString("OperationUpdateGridStreetIndex", System.Array.Empty<string>());
            }
        }

        public static string GlossaryTable {
            get {
                return GetResourceString("GlossaryTable", System.Array.Empty<string>());
            }
        }

        public static string SEGlossaryTable {
            get {
                return GetResourceString("SEGlossaryTable", System.Array.Empty<string>());
            }
        }

        public static string GlossaryTableOptions {
            get {
                return GetResourceString("GlossaryTableOptions", System.Array.Empty<string>());
            }
        }

        public static string SEGlossaryTableTextSymbol {
            get {
                return GetResourceString("SEGlossaryTableTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string SEGlossaryTableHeadingSymbol {
            get {
                return GetResourceString("SEGlossaryTableHeadingSymbol", System.Array.Empty<string>());
            }
        }

        public static string SEGlossaryTableTitleTextSymbol {
            get {
                return GetResourceString("SEGlossaryTableTitleTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string SEGlossaryTableDelimiterTextSymbol {
            get {
                return GetResourceString("SEGlossaryTableDelimiterTextSymbol", System.Array.Empty<string>());
            }
        }

        public static string OperationUpdateGlossaryTable {
            get {
                return GetResourceString("OperationUpdateGlossaryTable", System.Array.Empty<string>());
            }
        }

        public static string Alt {
            get {
                return GetResourceString("Alt", System.Array.Empty<string>());
            }
        }

        public static string AlternatingSymbols {
            get {
                return GetResourceString("AlternatingSymbols", System.Array.Empty<string>());
            }
        }

        public static string Continuous {
            get {
                return GetResourceString("Continuous", System.Array.Empty<string>());
            }
        }

        public static string LabelSchemes {
            get {
                return GetResourceString("LabelSchemes", System.Array.Empty<string>());
            }
        }

        public static string Rounded {
            get {
                return GetResourceString("Rounded", System.Array.Empty<string>());
            }
        }

        public static string RoundedRectangle {
            get {
                return GetResourceString("RoundedRectangle", System.Array.Empty<string>());
            }
        }

        public static string Squared {
            get {
                return GetResourceString("Squared", System.Array.Empty<string>());
            }
        }

        public static string Symbol1 {
            get {
                return GetResourceString("Symbol1", System.Array.Empty<string>());
            }
        }

        public static string Symbol2 {
            get {
                return GetResourceString("Symbol2", System.Array.Empty<string>());
            }
        }

        public static string TabHeight {
            get {
                return GetResourceString("TabHeight", System.Array.Empty<string>());
            }
        }

        public static string TabWidth {
            get {
                return GetResourceString("TabWidth", System.Array.Empty<string>());
            }
        }

        public static string NumberOfColumns {
            get {
                return GetResourceString("NumberOfColumns", System.Array.Empty<string>());
            }
        }

        public static string NumberOfRows {
            get {
                return GetResourceString("NumberOfRows", System.Array.Empty<string>());
            }
        }

        public static string AddTabsDesc {
            get {
                return GetResourceString("AddTabsDesc", System.Array.Empty<string>());
            }
        }

        public static string AddTabs {
            get {
                return GetResourceString("AddTabs", System.Array.Empty<string>());
            }
        }

        public static string Tabs {
            get {
                return GetResourceString("Tabs", System.Array.Empty<string>());
            }
        }

        public static string RowsAndColumns {
            get {
                return GetResourceString("RowsAndColumns", System.Array.Empty<string>());
            }
        }

        public static string AutoAdjustTooltip2 {
            get {
                return GetResourceString("AutoAdjustTooltip2", System.Array.Empty<string>());
            }
        }

        public static string NumberOfColumnsTip {
            get {
                return GetResourceString("NumberOfColumnsTip", System.Array.Empty<string>());
            }
        }

        public static string NumberOfRowsTip {
            get {
                return GetResourceString("NumberOfRowsTip", System.Array.Empty<string>());
            }
        }

        public static string RefGridLabelSchemeColumnsTip {
            get {
                return GetResourceString("RefGridLabelSchemeColumnsTip", System.Array.Empty<string>());
            }
        }

        public static string RefGridLabelSchemeRowsTip {
            get {
                return GetResourceString("RefGridLabelSchemeRowsTip", System.Array.Empty<string>());
            }
        }

        public static string TabAlternatingSymbolsTip {
            get {
                return GetResourceString("TabAlternatingSymbolsTip", System.Array.Empty<string>());
            }
        }

        public static string TabHeightTip {
            get {
                return GetResourceString("TabHeightTip", System.Array.Empty<string>());
            }
        }

        public static string TabSymbol1Tip {
            get {
                return GetResourceString("TabSymbol1Tip", System.Array.Empty<string>());
            }
        }

        public static string TabSymbol2Tip {
            get {
                return GetResourceString("TabSymbol2Tip", System.Array.Empty<string>());
            }
        }

        public static string TabTypeTip {
            get {
                return GetResourceString("TabTypeTip", System.Array.Empty<string>());
            }
        }

        public static string TabVerticalColumnsTip {
            get {
                return GetResourceString("TabVerticalColumnsTip", System.Array.Empty<string>());
            }
        }

        public static string TabVerticalRowsTip {
            get {
                return GetResourceString("TabVerticalRowsTip", System.Array.Empty<string>());
            }
        }

        public static string TabWidthTip {
            get {
                return GetResourceString("TabWidthTip", System.Array.Empty<string>());
            }
        }

        public static string Custom {
            get {
                return GetResourceString("Custom", System.Array.Empty<string>());
            }
        }

        public static string LabelScheme {
            get {
                return GetResourceString("LabelScheme", System.Array.Empty<string>());
            }
        }

        public static string Values {
            get {
                return GetResourceString("Values", System.Array.Empty<string>());
            }
        }

        public static string NewCustomPrompt {
            get {
                return GetResourceString("NewCustomPrompt", System.Array.Empty<string>());
            }
        }

        public static string Alphabet {
            get {
                return GetResourceString("Alphabet", System.Array.Empty<string>());
            }
        }

        public static string CharacterLabelSchemeName {
            get {
                return GetResourceString("CharacterLabelSchemeName", System.Array.Empty<string>());
            }
        }

        public static string DigitLabelSchemeName {
            get {
                return GetResourceString("DigitLabelSchemeName", System.Array.Empty<string>());
            }
        }

        public static string AddToDictionary {
            get {
                return GetResourceString("AddToDictionary", System.Array.Empty<string>());
            }
        }

        public static string IgnoreAll {
            get {
                return GetResourceString("IgnoreAll", System.Array.Empty<string>());
            }
        }

        public static string Add {
            get {
                return GetResourceString("Add", System.Array.Empty<string>());
            }
        }

        public static string AllEdgesTip {
            get {
                return GetResourceString("AllEdgesTip", System.Array.Empty<string>());
            }
        }

        public static string ClearSelectedCornersTip {
            get {
                return GetResourceString("ClearSelectedCornersTip", System.Array.Empty<string>());
            }
        }

        public static string ClearSelectedEdgesTip {
            get {
                return GetResourceString("ClearSelectedEdgesTip", System.Array.Empty<string>());
            }
        }

        public static string CoordinateSystem {
            get {
                return GetResourceString("CoordinateSystem", System.Array.Empty<string>());
            }
        }

        public static string CoordinateSystemTip {
            get {
                return GetResourceString("CoordinateSystemTip", System.Array.Empty<string>());
            }
        }

        public static string CustomGridOriginTip {
            get {
                return GetResourceString("CustomGridOriginTip", System.Array.Empty<string>());
            }
        }

        public static string DefineEdgesTip {
            get {
                return GetResourceString("DefineEdgesTip", System.Array.Empty<string>());
            }
        }

        public static string DisabledCornerSelectionTip {
            get {
                return GetResourceString("DisabledCornerSelectionTip", System.Array.Empty<string>());
            }
        }

        public static string DisabledEdgeSelectionTip {
            get {
                return GetResourceString("DisabledEdgeSelectionTip", System.Array.Empty<string>());
            }
        }

        public static string EastVisTip {
            get {
                return GetResourceString("EastVisTip", System.Array.Empty<string>());
            }
        }

        public static string EastWestVisTip {
            get {
                return GetResourceString("EastWestVisTip", System.Array.Empty<string>());
            }
        }

        public static string EditCustomColumnLabelSchemeTip {
            get {
                return GetResourceString("EditCustomColumnLabelSchemeTip", System.Array.Empty<string>());
            }
        }

        public static string EditCustomLabelSchemeTipTitle {
            get {
                return GetResourceString("EditCustomLabelSchemeTipTitle", System.Array.Empty<string>());
            }
        }

        public static string EditCustomRowLabelSchemeTip {
            get {
                return GetResourceString("EditCustomRowLabelSchemeTip", System.Array.Empty<string>());
            }
        }

        public static string GapInteriorYDescription {
            get {
                return GetResourceString("GapInteriorYDescription", System.Array.Empty<string>());
            }
        }

        public static string IntPointSymbolTip {
            get {
                return GetResourceString("IntPointSymbolTip", System.Array.Empty<string>());
            }
        }

        public static string LabelHalfTipTitle {
            get {
                return GetResourceString("LabelHalfTipTitle", System.Array.Empty<string>());
            }
        }

        public static string LabelPosTip {
            get {
                return GetResourceString("LabelPosTip", System.Array.Empty<string>());
            }
        }

        public static string LabelQuarterTipTitle {
            get {
                return GetResourceString("LabelQuarterTipTitle", System.Array.Empty<string>());
            }
        }

        public static string LabelSchemeNameTip {
            get {
                return GetResourceString("LabelSchemeNameTip", System.Array.Empty<string>());
            }
        }

        public static string LabelThirdTipTitle {
            get {
                return GetResourceString("LabelThirdTipTitle", System.Array.Empty<string>());
            }
        }

        public static string LabelXOffsetTip {
            get {
                return GetResourceString("LabelXOffsetTip", System.Array.Empty<string>());
            }
        }

        public static string LabelYOffsetTip {
            get {
                return GetResourceString("LabelYOffsetTip", System.Array.Empty<string>());
            }
        }

        public static string MinimumLengthTip {
            get {
                return GetResourceString("MinimumLengthTip", System.Array.Empty<string>());
            }
        }

        public static string MoveItemDownTip {
            get {
                return GetResourceString("MoveItemDownTip", System.Array.Empty<string>());
            }
        }

        public static string MoveItemDownTipTitle {
            get {
                return GetResourceString("MoveItemDownTipTitle", System.Array.Empty<string>());
            }
        }

        public static string MoveItemUpTip {
            get {
                return GetResourceString("MoveItemUpTip", System.Array.Empty<string>());
            }
        }

        public static string MoveItemUpTipTitle {
            get {
                return GetResourceString("MoveItemUpTipTitle", System.Array.Empty<string>());
            }
        }

        public static string MoveLabelSchemeDownTip {
            get {
                return GetResourceString("MoveLabelSchemeDownTip", System.Array.Empty<string>());
            }
        }

        public static string MoveLabelSchemeUpTip {
            get {
                return GetResourceString("MoveLabelSchemeUpTip", System.Array.Empty<string>());
            }
        }

        public static string NorthSouthVisTip {
            get {
                return GetResourceString("NorthSouthVisTip", System.Array.Empty<string>());
            }
        }

        public static string NorthVisTip {
            get {
                return GetResourceString("NorthVisTip", System.Array.Empty<string>());
            }
        }

        public static string PreviewEdgesAndCornersTip {
            get {
                return GetResourceString("PreviewEdgesAndCornersTip", System.Array.Empty<string>());
            }
        }

        public static string Remove {
            get {
                return GetResourceString("Remove", System.Array.Empty<string>());
            }
        }

        public static string RemoveLabelSchemeTip {
            get {
                return GetResourceString("RemoveLabelSchemeTip", System.Array.Empty<string>());
            }
        }

        public static string SelectAllCornersTip {
            get {
                return GetResourceString("SelectAllCornersTip", System.Array.Empty<string>());
            }
        }

        public static string SelectCornerTipFmt {
            get {
                return GetResourceString("SelectCornerTipFmt", System.Array.Empty<string>());
            }
        }

        public static string SelectedCornersTip {
            get {
                return GetResourceString("SelectedCornersTip", System.Array.Empty<string>());
            }
        }

        public static string SelectedEdgesTip {
            get {
                return GetResourceString("SelectedEdgesTip", System.Array.Empty<string>());
            }
        }

        public static string SelectedEdgeTipFmt {
            get {
                return GetResourceString("SelectedEdgeTipFmt", System.Array.Empty<string>());
            }
        }

        public static string ShowCornerVisibilityIndicatorsTip {
            get {
                return GetResourceString("ShowCornerVisibilityIndicatorsTip", System.Array.Empty<string>());
            }
        }

        public static string ShowEdgeIndicatorsTip {
            get {
                return GetResourceString("ShowEdgeIndicatorsTip", System.Array.Empty<string>());
            }
        }

        public static string ShowEdgeVisTip {
            get {
                return GetResourceString("ShowEdgeVisTip", System.Array.Empty<string>());
            }
        }

        public static string SouthVisTip {
            get {
                return GetResourceString("SouthVisTip", System.Array.Empty<string>());
            }
        }
    }
}
