namespace ArcGIS.Desktop.Internal.Layouts.Properties {
    using System;

    internal partial class Resources {

        public static string MissingColorProfileWarning {
            get {
                return GetResourceString("MissingColorProfileWarning", Array.Empty<string>());
            }
        }

        public static string NoDescription {
            get {
                return GetResourceString("NoDescription", Array.Empty<string>());
            }
        }

        public static string Effects {
            get {
                return GetResourceString("Effects", Array.Empty<string>());
            }
        }

        public static string AddBookmarkMapSeriesTip {
            get {
                return GetResourceString("AddBookmarkMapSeriesTip", Array.Empty<string>());
            }
        }

        public static string AddThematicMapSeriesTip {
            get {
                return GetResourceString("AddThematicMapSeriesTip", Array.Empty<string>());
            }
        }

        public static string AddNoneMapSeriesTip {
            get {
                return GetResourceString("AddNoneMapSeriesTip", Array.Empty<string>());
            }
        }

        public static string AddSpatialMapSeriesTip {
            get {
                return GetResourceString("AddSpatialMapSeriesTip", Array.Empty<string>());
            }
        }

        public static string DisabledBookmarkMapSeriesTip {
            get {
                return GetResourceString("DisabledBookmarkMapSeriesTip", Array.Empty<string>());
            }
        }

        public static string DisabledThematicMapSeriesTip {
            get {
                return GetResourceString("DisabledThematicMapSeriesTip", Array.Empty<string>());
            }
        }

        public static string DisabledSpatialMapSeriesTip {
            get {
                return GetResourceString("DisabledSpatialMapSeriesTip", Array.Empty<string>());
            }
        }

        public static string MoveBookmarkToBottomTip {
            get {
                return GetResourceString("MoveBookmarkToBottomTip", Array.Empty<string>());
            }
        }

        public static string MoveBookmarkToTopTip {
            get {
                return GetResourceString("MoveBookmarkToTopTip", Array.Empty<string>());
            }
        }

        public static string ReplaceMapSeries {
            get {
                return GetResourceString("ReplaceMapSeries", Array.Empty<string>());
            }
        }

        public static string ReplaceMapSeriesMsg {
            get {
                return GetResourceString("ReplaceMapSeriesMsg", Array.Empty<string>());
            }
        }

        public static string ReplaceMapSeriesToNoneMsg {
            get {
                return GetResourceString("ReplaceMapSeriesToNoneMsg", Array.Empty<string>());
            }
        }

        public static string RemoveMapSeriesMsg {
            get {
                return GetResourceString("RemoveMapSeriesMsg", Array.Empty<string>());
            }
        }

        public static string PrintOverlapGuides {
            get {
                return GetResourceString("PrintOverlapGuides", Array.Empty<string>());
            }
        }

        public static string ShowTheBookmarkMapSeriesDescription {
            get {
                return GetResourceString("ShowTheBookmarkMapSeriesDescription", Array.Empty<string>());
            }
        }

        public static string ShowTheThematicMapSeriesDescription {
            get {
                return GetResourceString("ShowTheThematicMapSeriesDescription", Array.Empty<string>());
            }
        }

        public static string PictureExpressionTip {
            get {
                return GetResourceString("PictureExpressionTip", Array.Empty<string>());
            }
        }

        public static string PictureFromFile {
            get {
                return GetResourceString("PictureFromFile", Array.Empty<string>());
            }
        }

        public static string PictureFromFileTip {
            get {
                return GetResourceString("PictureFromFileTip", Array.Empty<string>());
            }
        }

        public static string PictureFromURL {
            get {
                return GetResourceString("PictureFromURL", Array.Empty<string>());
            }
        }

        public static string InsertPictureFromURL {
            get {
                return GetResourceString("InsertPictureFromURL", Array.Empty<string>());
            }
        }

        public static string PictureFromURLTip {
            get {
                return GetResourceString("PictureFromURLTip", Array.Empty<string>());
            }
        }

        public static string PictureFromDynamic {
            get {
                return GetResourceString("PictureFromDynamic", Array.Empty<string>());
            }
        }

        public static string InsertPictureFromDynamic {
            get {
                return GetResourceString("InsertPictureFromDynamic", Array.Empty<string>());
            }
        }

        public static string PictureFromDynamicTip {
            get {
                return GetResourceString("PictureFromDynamicTip", Array.Empty<string>());
            }
        }

        public static string PictureFromDynamicReportTip {
            get {
                return GetResourceString("PictureFromDynamicReportTip", Array.Empty<string>());
            }
        }

        public static string PictureFromDynamicUnavailableTip {
            get {
                return GetResourceString("PictureFromDynamicUnavailableTip", Array.Empty<string>());
            }
        }

        public static string MoveDown {
            get {
                return GetResourceString("MoveDown", Array.Empty<string>());
            }
        }

        public static string MoveToBottom {
            get {
                return GetResourceString("MoveToBottom", Array.Empty<string>());
            }
        }

        public static string MoveToTop {
            get {
                return GetResourceString("MoveToTop", Array.Empty<string>());
            }
        }

        public static string MoveUp {
            get {
                return GetResourceString("MoveUp", Array.Empty<string>());
            }
        }

        public static string ExportOverwriteFiles {
            get {
                return GetResourceString("ExportOverwriteFiles", Array.Empty<string>());
            }
        }

        public static string ExportViewExportedFiles {
            get {
                return GetResourceString("ExportViewExportedFiles", Array.Empty<string>());
            }
        }

        public static string AIXKeepLayoutBackgroundLabel {
            get {
                return GetResourceString("AIXKeepLayoutBackgroundLabel", Array.Empty<string>());
            }
        }

        public static string AIXKeepLayoutBackgroundTooltip {
            get {
                return GetResourceString("AIXKeepLayoutBackgroundTooltip", Array.Empty<string>());
            }
        }

        public static string AIXKeepLayoutBackgroundTooltipHeader {
            get {
                return GetResourceString("AIXKeepLayoutBackgroundTooltipHeader", Array.Empty<string>());
            }
        }

        public static string PDFRemoveLayoutBackgroundLabel {
            get {
                return GetResourceString("PDFRemoveLayoutBackgroundLabel", Array.Empty<string>());
            }
        }

        public static string PDFRemoveLayoutBackgroundTooltip {
            get {
                return GetResourceString("PDFRemoveLayoutBackgroundTooltip", Array.Empty<string>());
            }
        }

        public static string PDFRemoveLayoutBackgroundTooltipHeader {
            get {
                return GetResourceString("PDFRemoveLayoutBackgroundTooltipHeader", Array.Empty<string>());
            }
        }

        public static string PointSize {
            get {
                return GetResourceString("PointSize", Array.Empty<string>());
            }
        }

        public static string DefaultLineSymbol {
            get {
                return GetResourceString("DefaultLineSymbol", Array.Empty<string>());
            }
        }

        public static string DefaultLineSymbolTip {
            get {
                return GetResourceString("DefaultLineSymbolTip", Array.Empty<string>());
            }
        }

        public static string DefaultPointSymbol {
            get {
                return GetResourceString("DefaultPointSymbol", Array.Empty<string>());
            }
        }

        public static string DefaultPointSymbolTip {
            get {
                return GetResourceString("DefaultPointSymbolTip", Array.Empty<string>());
            }
        }

        public static string DefaultPolygonSymbol {
            get {
                return GetResourceString("DefaultPolygonSymbol", Array.Empty<string>());
            }
        }

        public static string DefaultPolygonSymbolTip {
            get {
                return GetResourceString("DefaultPolygonSymbolTip", Array.Empty<string>());
            }
        }

        public static string DefaultTextSymbol {
            get {
                return GetResourceString("DefaultTextSymbol", Array.Empty<string>());
            }
        }

        public static string DefaultTextSymbolTip {
            get {
                return GetResourceString("DefaultTextSymbolTip", Array.Empty<string>());
            }
        }

        public static string LearnMoreAboutTextAndGraphicsSymbols {
            get {
                return GetResourceString("LearnMoreAboutTextAndGraphicsSymbols", Array.Empty<string>());
            }
        }

        public static string DefaultGraphicSymbols {
            get {
                return GetResourceString("DefaultGraphicSymbols", Array.Empty<string>());
            }
        }

        public static string DefaultLineSymbolTitle {
            get {
                return GetResourceString("DefaultLineSymbolTitle", Array.Empty<string>());
            }
        }

        public static string DefaultPointSymbolTitle {
            get {
                return GetResourceString("DefaultPointSymbolTitle", Array.Empty<string>());
            }
        }

        public static string DefaultPolygonSymbolTitle {
            get {
                return GetResourceString("DefaultPolygonSymbolTitle", Array.Empty<string>());
            }
        }

        public static string DefaultTextSymbolTitle {
            get {
                return GetResourceString("DefaultTextSymbolTitle", Array.Empty<string>());
            }
        }

        public static string TextAndGraphicsTitle {
            get {
                return GetResourceString("TextAndGraphicsTitle", Array.Empty<string>());
            }
        }

        public static string WarningGridIntervalDensity {
            get {
                return GetResourceString("WarningGridIntervalDensity", Array.Empty<string>());
            }
        }

        public static string ExportSimulateOverprint {
            get {
                return GetResourceString("ExportSimulateOverprint", Array.Empty<string>());
            }
        }

        public static string ExportSimulateOverprintTooltip {
            get {
                return GetResourceString("ExportSimulateOverprintTooltip", Array.Empty<string>());
            }
        }

        public static string ExportSimulateOverprintDisabledTooltip {
            get {
                return GetResourceString("ExportSimulateOverprintDisabledTooltip", Array.Empty<string>());
            }
        }

        public static string IncludeNonVisibleMapLayers {
            get {
                return GetResourceString("IncludeNonVisibleMapLayers", Array.Empty<string>());
            }
        }

        public static string IncludeNonVisibleMapLayersTooltip {
            get {
                return GetResourceString("IncludeNonVisibleMapLayersTooltip", Array.Empty<string>());
            }
        }

        public static string StopExportingLayout {
            get {
                return GetResourceString("StopExportingLayout", Array.Empty<string>());
            }
        }

        public static string StopExportingMap {
            get {
                return GetResourceString("StopExportingMap", Array.Empty<string>());
            }
        }

        public static string ExportConvertMarkerToPolygon {
            get {
                return GetResourceString("ExportConvertMarkerToPolygon", Array.Empty<string>());
            }
        }

        public static string ExportConvertMarkerToPolygonTooltip {
            get {
                return GetResourceString("ExportConvertMarkerToPolygonTooltip", Array.Empty<string>());
            }
        }

        public static string FlipHorizontal {
            get {
                return GetResourceString("FlipHorizontal", Array.Empty<string>());
            }
        }

        public static string FlipVertical {
            get {
                return GetResourceString("FlipVertical", Array.Empty<string>());
            }
        }

        public static string ConvertToStraightText {
            get {
                return GetResourceString("ConvertToStraightText", Array.Empty<string>());
            }
        }

        public static string ConvertToRectangleText {
            get {
                return GetResourceString("ConvertToRectangleText", Array.Empty<string>());
            }
        }

        public static string MapUnitsLabel {
            get {
                return GetResourceString("MapUnitsLabel", Array.Empty<string>());
            }
        }

        public static string Authority {
            get {
                return GetResourceString("Authority", Array.Empty<string>());
            }
        }

        public static string WKID {
            get {
                return GetResourceString("WKID", Array.Empty<string>());
            }
        }

        public static string GMAngleDD {
            get {
                return GetResourceString("GMAngleDD", Array.Empty<string>());
            }
        }

        public static string GMAngleDDM {
            get {
                return GetResourceString("GMAngleDDM", Array.Empty<string>());
            }
        }

        public static string GMAngleTip {
            get {
                return GetResourceString("GMAngleTip", Array.Empty<string>());
            }
        }

        public static string GMAngleDMS {
            get {
                return GetResourceString("GMAngleDMS", Array.Empty<string>());
            }
        }

        public static string RangeMultiDuplicate {
            get {
                return GetResourceString("RangeMultiDuplicate", Array.Empty<string>());
            }
        }

        public static string ExportHeightTooltipDescription {
            get {
                return GetResourceString("ExportHeightTooltipDescription", Array.Empty<string>());
            }
        }

        public static string ExportVideoHeightTooltipDescription {
            get {
                return GetResourceString("ExportVideoHeightTooltipDescription", Array.Empty<string>());
            }
        }

        public static string ExportWidthTooltipDescription {
            get {
                return GetResourceString("ExportWidthTooltipDescription", Array.Empty<string>());
            }
        }

        public static string ExportVideoWidthTooltipDescription {
            get {
                return GetResourceString("ExportVideoWidthTooltipDescription", Array.Empty<string>());
            }
        }

        public static string IntersectShapes {
            get {
                return GetResourceString("IntersectShapes", Array.Empty<string>());
            }
        }

        public static string RemoveOverlapShapes {
            get {
                return GetResourceString("RemoveOverlapShapes", Array.Empty<string>());
            }
        }

        public static string SubtractShapes {
            get {
                return GetResourceString("SubtractShapes", Array.Empty<string>());
            }
        }

        public static string UnionShapes {
            get {
                return GetResourceString("UnionShapes", Array.Empty<string>());
            }
        }

        public static string DefaultFontName {
            get {
                return GetResourceString("DefaultFontName", Array.Empty<string>());
            }
        }

        public static string DefaultFontStyle {
            get {
                return GetResourceString("DefaultFontStyle", Array.Empty<string>());
            }
        }

        public static string ElementCountReached {
            get {
                return GetResourceString("ElementCountReached", Array.Empty<string>());
            }
        }

        public static string ElementStorageReached {
            get {
                return GetResourceString("ElementStorageReached", Array.Empty<string>());
            }
        }

        public static string DefaultFontExpanderTitle {
            get {
                return GetResourceString("DefaultFontExpanderTitle", Array.Empty<string>());
            }
        }

        public static string DefaultFontInfoButtonHeader {
            get {
                return GetResourceString("DefaultFontInfoButtonHeader", Array.Empty<string>());
            }
        }

        public static string DefaultFontInfoButtonText {
            get {
                return GetResourceString("DefaultFontInfoButtonText", Array.Empty<string>());
            }
        }

        public static string ResetToDefaults {
            get {
                return GetResourceString("ResetToDefaults", Array.Empty<string>());
            }
        }

        public static string ResetToDefaultsTip {
            get {
                return GetResourceString("ResetToDefaultsTip", Array.Empty<string>());
            }
        }

        public static string ResetDefaultFontTip {
            get {
                return GetResourceString("ResetDefaultFontTip", Array.Empty<string>());
            }
        }

        public static string ResetGuideColorTip {
            get {
                return GetResourceString("ResetGuideColorTip", Array.Empty<string>());
            }
        }

        public static string Refresh {
            get {
                return GetResourceString("Refresh", Array.Empty<string>());
            }
        }

        public static string MapSeriesSelectedPages {
            get {
                return GetResourceString("MapSeriesSelectedPages", Array.Empty<string>());
            }
        }

        public static string PrintTilingAll {
            get {
                return GetResourceString("PrintTilingAll", Array.Empty<string>());
            }
        }

        public static string ShowTilingLines {
            get {
                return GetResourceString("ShowTilingLines", Array.Empty<string>());
            }
        }

        public static string ShowTilingLinesTooltip {
            get {
                return GetResourceString("ShowTilingLinesTooltip", Array.Empty<string>());
            }
        }

        public static string PrintTilingOverlap {
            get {
                return GetResourceString("PrintTilingOverlap", Array.Empty<string>());
            }
        }

        public static string PrintTilingOverlapGuides {
            get {
                return GetResourceString("PrintTilingOverlapGuides", Array.Empty<string>());
            }
        }

        public static string PrintTilingTiles {
            get {
                return GetResourceString("PrintTilingTiles", Array.Empty<string>());
            }
        }

        public static string PrintToFileTooltip {
            get {
                return GetResourceString("PrintToFileTooltip", Array.Empty<string>());
            }
        }

        public static string SelectedPages {
            get {
                return GetResourceString("SelectedPages", Array.Empty<string>());
            }
        }

        public static string SetPaperSize {
            get {
                return GetResourceString("SetPaperSize", Array.Empty<string>());
            }
        }

        public static string SetPaperSource {
            get {
                return GetResourceString("SetPaperSource", Array.Empty<string>());
            }
        }

        public static string SetPrinterProperties {
            get {
                return GetResourceString("SetPrinterProperties", Array.Empty<string>());
            }
        }

        public static string AspectRatio {
            get {
                return GetResourceString("AspectRatio", Array.Empty<string>());
            }
        }

        public static string CenterPoint {
            get {
                return GetResourceString("CenterPoint", Array.Empty<string>());
            }
        }

        public static string CenterPointTip {
            get {
                return GetResourceString("CenterPointTip", Array.Empty<string>());
            }
        }

        public static string FixedCenter {
            get {
                return GetResourceString("FixedCenter", Array.Empty<string>());
            }
        }

        public static string FixedCenterAndScale {
            get {
                return GetResourceString("FixedCenterAndScale", Array.Empty<string>());
            }
        }

        public static string FixedExtent {
            get {
                return GetResourceString("FixedExtent", Array.Empty<string>());
            }
        }

        public static string FixedScale {
            get {
                return GetResourceString("FixedScale", Array.Empty<string>());
            }
        }

        public static string LinkedMapFrameCenter {
            get {
                return GetResourceString("LinkedMapFrameCenter", Array.Empty<string>());
            }
        }

        public static string LinkedMapFrameCenterAndScale {
            get {
                return GetResourceString("LinkedMapFrameCenterAndScale", Array.Empty<string>());
            }
        }

        public static string LinkedMapFrameExtent {
            get {
                return GetResourceString("LinkedMapFrameExtent", Array.Empty<string>());
            }
        }

        public static string LinkedMapFrameScale {
            get {
                return GetResourceString("LinkedMapFrameScale", Array.Empty<string>());
            }
        }

        public static string LinkedMapSeriesShape {
            get {
                return GetResourceString("LinkedMapSeriesShape", Array.Empty<string>());
            }
        }

        public static string Lock {
            get {
                return GetResourceString("Lock", Array.Empty<string>());
            }
        }

        public static string MapRotationTip {
            get {
                return GetResourceString("MapRotationTip", Array.Empty<string>());
            }
        }

        public static string MapScaleTip {
            get {
                return GetResourceString("MapScaleTip", Array.Empty<string>());
            }
        }

        public static string ExportPanePageSettingsTab {
            get {
                return GetResourceString("ExportPanePageSettingsTab", Array.Empty<string>());
            }
        }

        public static string AltText {
            get {
                return GetResourceString("AltText", Array.Empty<string>());
            }
        }

        public static string AltTextTip {
            get {
                return GetResourceString("AltTextTip", Array.Empty<string>());
            }
        }

        public static string OperationInsertGraphicsName {
            get {
                return GetResourceString("OperationInsertGraphicsName", Array.Empty<string>());
            }
        }

        public static string ConvertingProgress {
            get {
                return GetResourceString("ConvertingProgress", Array.Empty<string>());
            }
        }

        public static string ConvertToFeaturesFailed {
            get {
                return GetResourceString("ConvertToFeaturesFailed", Array.Empty<string>());
            }
        }

        public static string GeoDatabase {
            get {
                return GetResourceString("GeoDatabase", Array.Empty<string>());
            }
        }

        public static string OperationConvertManyToFeaturesName {
            get {
                return GetResourceString("OperationConvertManyToFeaturesName", Array.Empty<string>());
            }
        }

        public static string OperationConvertOneToFeaturesName {
            get {
                return GetResourceString("OperationConvertOneToFeaturesName", Array.Empty<string>());
            }
        }

        public static string ManualLegendColumns {
            get {
                return GetResourceString("ManualLegendColumns", Array.Empty<string>());
            }
        }

        public static string ManualLegendColumnsTip {
            get {
                return GetResourceString("ManualLegendColumnsTip", Array.Empty<string>());
            }
        }

        public static string FittingStrategyManualColumnsAdjustSize {
            get {
                return GetResourceString("FittingStrategyManualColumnsAdjustSize", Array.Empty<string>());
            }
        }

        public static string FittingStrategyManualColumnsAdjustSizeTip {
            get {
                return GetResourceString("FittingStrategyManualColumnsAdjustSizeTip", Array.Empty<string>());
            }
        }

        public static string Column {
            get {
                return GetResourceString("Column", Array.Empty<string>());
            }
        }

        public static string BalanceColumns {
            get {
                return GetResourceString("BalanceColumns", Array.Empty<string>());
            }
        }

        public static string BalanceColumnsTip {
            get {
                return GetResourceString("BalanceColumnsTip", Array.Empty<string>());
            }
        }

        public static string Accessibility {
            get {
                return GetResourceString("Accessibility", Array.Empty<string>());
            }
        }

        public static string BrowseGeodatabaseTip {
            get {
                return GetResourceString("BrowseGeodatabaseTip", Array.Empty<string>());
            }
        }

        public static string GridName {
            get {
                return GetResourceString("GridName", Array.Empty<string>());
            }
        }

        public static string GridNameTip {
            get {
                return GetResourceString("GridNameTip", Array.Empty<string>());
            }
        }

        public static string OutputGeodatabase {
            get {
                return GetResourceString("OutputGeodatabase", Array.Empty<string>());
            }
        }

        public static string OutputGeodatabaseTip {
            get {
                return GetResourceString("OutputGeodatabaseTip", Array.Empty<string>());
            }
        }

        public static string CopyElements {
            get {
                return GetResourceString("CopyElements", Array.Empty<string>());
            }
        }

        public static string ExportButtonCaption {
            get {
                return GetResourceString("ExportButtonCaption", Array.Empty<string>());
            }
        }

        public static string DisplayFirstOutside {
            get {
                return GetResourceString("DisplayFirstOutside", Array.Empty<string>());
            }
        }

        public static string DisplayFirstOutsideTip {
            get {
                return GetResourceString("DisplayFirstOutsideTip", Array.Empty<string>());
            }
        }

        public static string DivisionsFirstSubAndFirstMidpoint {
            get {
                return GetResourceString("DivisionsFirstSubAndFirstMidpoint", Array.Empty<string>());
            }
        }

        public static string EndsAndFirstDivision {
            get {
                return GetResourceString("EndsAndFirstDivision", Array.Empty<string>());
            }
        }

        public static string LeftOnBar {
            get {
                return GetResourceString("LeftOnBar", Array.Empty<string>());
            }
        }

        public static string Midpoint {
            get {
                return GetResourceString("Midpoint", Array.Empty<string>());
            }
        }

        public static string MidpointLengthTip {
            get {
                return GetResourceString("MidpointLengthTip", Array.Empty<string>());
            }
        }

        public static string MidpointSymbolTip {
            get {
                return GetResourceString("MidpointSymbolTip", Array.Empty<string>());
            }
        }

        public static string OnBarAfterFirstDivision {
            get {
                return GetResourceString("OnBarAfterFirstDivision", Array.Empty<string>());
            }
        }

        public static string RightOnBar {
            get {
                return GetResourceString("RightOnBar", Array.Empty<string>());
            }
        }

        public static string SEScaleBarMidpointMarks {
            get {
                return GetResourceString("SEScaleBarMidpointMarks", Array.Empty<string>());
            }
        }

        public static string ViewConstraintMapSeriesCenter {
            get {
                return GetResourceString("ViewConstraintMapSeriesCenter", Array.Empty<string>());
            }
        }

        public static string ViewConstraintMapSeriesCenterTip {
            get {
                return GetResourceString("ViewConstraintMapSeriesCenterTip", Array.Empty<string>());
            }
        }

        public static string ConvertGridToFeaturesTitle {
            get {
                return GetResourceString("ConvertGridToFeaturesTitle", Array.Empty<string>());
            }
        }

        public static string GridLayerNameGridAnno {
            get {
                return GetResourceString("GridLayerNameGridAnno", Array.Empty<string>());
            }
        }

        public static string GridLayerNameGridInteriorTicks {
            get {
                return GetResourceString("GridLayerNameGridInteriorTicks", Array.Empty<string>());
            }
        }

        public static string GridLayerNameGridIntersectionPoints {
            get {
                return GetResourceString("GridLayerNameGridIntersectionPoints", Array.Empty<string>());
            }
        }

        public static string GridLayerNameGridLines {
            get {
                return GetResourceString("GridLayerNameGridLines", Array.Empty<string>());
            }
        }

        public static string GridLayerNameGridMask {
            get {
                return GetResourceString("GridLayerNameGridMask", Array.Empty<string>());
            }
        }

        public static string GridLayerNameGridNeatlines {
            get {
                return GetResourceString("GridLayerNameGridNeatlines", Array.Empty<string>());
            }
        }

        public static string GridLayerNameGridTicks {
            get {
                return GetResourceString("GridLayerNameGridTicks", Array.Empty<string>());
            }
        }

        public static string DisplayLastOutside {
            get {
                return GetResourceString("DisplayLastOutside", Array.Empty<string>());
            }
        }

        public static string DisplayLastOutsideTip {
            get {
                return GetResourceString("DisplayLastOutsideTip", Array.Empty<string>());
            }
        }

        public static string SETableFrameCellBorders {
            get {
                return GetResourceString("SETableFrameCellBorders", Array.Empty<string>());
            }
        }

        public static string SETableFrameCellLines {
            get {
                return GetResourceString("SETableFrameCellLines", Array.Empty<string>());
            }
        }

        public static string GdbAndFds {
            get {
                return GetResourceString("GdbAndFds", Array.Empty<string>());
            }
        }

        public static string StopExportingReport {
            get {
                return GetResourceString("StopExportingReport", Array.Empty<string>());
            }
        }

        public static string ExportPaneAccessibilityTab {
            get {
                return GetResourceString("ExportPaneAccessibilityTab", Array.Empty<string>());
            }
        }

        public static string PDFIncludeAccessibilityTags {
            get {
                return GetResourceString("PDFIncludeAccessibilityTags", Array.Empty<string>());
            }
        }

        public static string PDFLanguageLabel {
            get {
                return GetResourceString("PDFLanguageLabel", Array.Empty<string>());
            }
        }

        public static string PDFMetadata {
            get {
                return GetResourceString("PDFMetadata", Array.Empty<string>());
            }
        }

        public static string PDFAccessibilityReadingOrder {
            get {
                return GetResourceString("PDFAccessibilityReadingOrder", Array.Empty<string>());
            }
        }

        public static string MoveElementToBottomTip {
            get {
                return GetResourceString("MoveElementToBottomTip", Array.Empty<string>());
            }
        }

        public static string MoveElementToTopTip {
            get {
                return GetResourceString("MoveElementToTopTip", Array.Empty<string>());
            }
        }

        public static string MoveElementDownTip {
            get {
                return GetResourceString("MoveElementDownTip", Array.Empty<string>());
            }
        }

        public static string MoveElementUpTip {
            get {
                return GetResourceString("MoveElementUpTip", Array.Empty<string>());
            }
        }

        public static string SEAviationNorthArrow {
            get {
                return GetResourceString("SEAviationNorthArrow", Array.Empty<string>());
            }
        }

        public static string DrawParallelLabels {
            get {
                return GetResourceString("DrawParallelLabels", Array.Empty<string>());
            }
        }

        public static string DrawPerpendicularTicks {
            get {
                return GetResourceString("DrawPerpendicularTicks", Array.Empty<string>());
            }
        }

        public static string NoMapSeriesPagesSelectedForExport {
            get {
                return GetResourceString("NoMapSeriesPagesSelectedForExport", Array.Empty<string>());
            }
        }

        public static string FortyBitCMYKWithAlpha {
            get {
                return GetResourceString("FortyBitCMYKWithAlpha", Array.Empty<string>());
            }
        }

        public static string ThirtyTwoBitCMYK {
            get {
                return GetResourceString("ThirtyTwoBitCMYK", Array.Empty<string>());
            }
        }

        public static string CaptureLayoutToClipboardTitle {
            get {
                return GetResourceString("CaptureLayoutToClipboardTitle", Array.Empty<string>());
            }
        }

        public static string CaptureTaldaFenClipboardTitle {
            get {
                return GetResourceString("CaptureTaldaFenClipboardTitle", Array.Empty<string>());
            }
        }

        public static string CaptureToClipboardFailedCapturing {
            get {
                return GetResourceString("CaptureToClipboardFailedCapturing", Array.Empty<string>());
            }
        }

        public static string CaptureToClipboardFailedSettingToClipboard {
            get {
                return GetResourceString("CaptureToClipboardFailedSettingToClipboard", Array.Empty<string>());
            }
        }

        public static string CaptureToClipboardSuccessfull {
            get {
                return GetResourceString("CaptureToClipboardSuccessfull", Array.Empty<string>());
            }
        }

        public static string PageSizeFormatInches {
            get {
                return GetResourceString("PageSizeFormatInches", Array.Empty<string>());
            }
        }

        public static string PageSizeFormat {
            get {
                return GetResourceString("PageSizeFormat", Array.Empty<string>());
            }
        }

        public static string CruisingAltitudeDiagram {
            get {
                return GetResourceString("CruisingAltitudeDiagram", Array.Empty<string>());
            }
        }

        public static string MapGridStyle {
            get {
                return GetResourceString("MapGridStyle", Array.Empty<string>());
            }
        }

        public static string LegendItemStyle {
            get {
                return GetResourceString("LegendItemStyle", Array.Empty<string>());
            }
        }

        public static string LegendItemType {
            get {
                return GetResourceString("LegendItemType", Array.Empty<string>());
            }
        }

        public static string Show {
            get {
                return GetResourceString("Show", Array.Empty<string>());
            }
        }

        public static string Leader {
            get {
                return GetResourceString("Leader", Array.Empty<string>());
            }
        }

        public static string Outline {
            get {
                return GetResourceString("Outline", Array.Empty<string>());
            }
        }

        public static string LegendItemShowLeaderTip {
            get {
                return GetResourceString("LegendItemShowLeaderTip", Array.Empty<string>());
            }
        }

        public static string LegendItemLeaderLengthTip {
            get {
                return GetResourceString("LegendItemLeaderLengthTip", Array.Empty<string>());
            }
        }

        public static string LegendItemAngleAbove {
            get {
                return GetResourceString("LegendItemAngleAbove", Array.Empty<string>());
            }
        }

        public static string LegendItemAngleAboveTip {
            get {
                return GetResourceString("LegendItemAngleAboveTip", Array.Empty<string>());
            }
        }

        public static string LegendItemAngleBelow {
            get {
                return GetResourceString("LegendItemAngleBelow", Array.Empty<string>());
            }
        }

        public static string LegendItemAngleBelowTip {
            get {
                return GetResourceString("LegendItemAngleBelowTip", Array.Empty<string>());
            }
        }

        public static string LegendItemAutoLayout {
            get {
                return GetResourceString("LegendItemAutoLayout", Array.Empty<string>());
            }
        }

        public static string LegendItemAutoLayoutTip {
            get {
                return GetResourceString("LegendItemAutoLayoutTip", Array.Empty<string>());
            }
        }

        public static string LegendItemLabelEnds {
            get {
                return GetResourceString("LegendItemLabelEnds", Array.Empty<string>());
            }
        }

        public static string LegendItemLabelEndsTip {
            get {
                return GetResourceString("LegendItemLabelEndsTip", Array.Empty<string>());
            }
        }
    }
}
