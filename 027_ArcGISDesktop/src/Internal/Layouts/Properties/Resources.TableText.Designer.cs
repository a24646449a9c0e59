namespace ArcGIS.Desktop.Internal.Layouts.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        public static string TableFrameFieldAndAliasTip {
            get {
                return ResourceManager.GetString("TableFrameFieldAndAliasTip", resourceCulture);
            }
        }
        
        public static string TableFittingStrategyAdjustColumns {
            get {
                return ResourceManager.GetString("TableFittingStrategyAdjustColumns", resourceCulture);
            }
        }
        
        public static string TableFittingStrategyAdjustColumnsAndSize {
            get {
                return ResourceManager.GetString("TableFittingStrategyAdjustColumnsAndSize", resourceCulture);
            }
        }
        
        public static string TableFittingStrategyTip {
            get {
                return ResourceManager.GetString("TableFittingStrategyTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cell Line Symbol.
        /// </summary>
        public static string CellLineSymbol {
            get {
                return ResourceManager.GetString("CellLineSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the line symbol for cell lines..
        /// </summary>
        public static string CellLineSymbolTip {
            get {
                return ResourceManager.GetString("CellLineSymbolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the text symbol for headings and records..
        /// </summary>
        public static string RowTextSymbolTip {
            get {
                return ResourceManager.GetString("RowTextSymbolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Corner Labels.
        /// </summary>
        public static string AddCornerLabels {
            get {
                return ResourceManager.GetString("AddCornerLabels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Corners.
        /// </summary>
        public static string AddCorners {
            get {
                return ResourceManager.GetString("AddCorners", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner.
        /// </summary>
        public static string Corner {
            get {
                return ResourceManager.GetString("Corner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corners.
        /// </summary>
        public static string Corners {
            get {
                return ResourceManager.GetString("Corners", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner Visibility.
        /// </summary>
        public static string CornerVisibility {
            get {
                return ResourceManager.GetString("CornerVisibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected.
        /// </summary>
        public static string Selected {
            get {
                return ResourceManager.GetString("Selected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the line symbol for neat lines..
        /// </summary>
        public static string NeatLineTooltip {
            get {
                return ResourceManager.GetString("NeatLineTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        public static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }
        
        public static string LineWidth {
            get {
                return ResourceManager.GetString("LineWidth", resourceCulture);
            }
        }
        
        public static string BackgroundColorTip {
            get {
                return ResourceManager.GetString("BackgroundColorTip", resourceCulture);
            }
        }
        
        public static string ShadowColorTip {
            get {
                return ResourceManager.GetString("ShadowColorTip", resourceCulture);
            }
        }
        
        public static string LineColorHeader {
            get {
                return ResourceManager.GetString("LineColorHeader", resourceCulture);
            }
        }
        
        public static string LineSymbolHeader {
            get {
                return ResourceManager.GetString("LineSymbolHeader", resourceCulture);
            }
        }
        
        public static string LineWidthHeader {
            get {
                return ResourceManager.GetString("LineWidthHeader", resourceCulture);
            }
        }
        
        public static string SETopoNorthArrow {
            get {
                return ResourceManager.GetString("SETopoNorthArrow", resourceCulture);
            }
        }
        
        public static string AddIntersectionPoints {
            get {
                return ResourceManager.GetString("AddIntersectionPoints", resourceCulture);
            }
        }
        
        public static string IntersectionPoints {
            get {
                return ResourceManager.GetString("IntersectionPoints", resourceCulture);
            }
        }
        
        public static string SETopoNorthArrowLineSym {
            get {
                return ResourceManager.GetString("SETopoNorthArrowLineSym", resourceCulture);
            }
        }
        
        public static string CornerLabels {
            get {
                return ResourceManager.GetString("CornerLabels", resourceCulture);
            }
        }
        
        public static string Add100000mGridLabels {
            get {
                return ResourceManager.GetString("Add100000mGridLabels", resourceCulture);
            }
        }
        
        public static string S100000mGridLabels {
            get {
                return ResourceManager.GetString("S100000mGridLabels", resourceCulture);
            }
        }
        
        public static string XOffset {
            get {
                return ResourceManager.GetString("XOffset", resourceCulture);
            }
        }
        
        public static string YOffset {
            get {
                return ResourceManager.GetString("YOffset", resourceCulture);
            }
        }
        
        public static string Positioning {
            get {
                return ResourceManager.GetString("Positioning", resourceCulture);
            }
        }
        
        public static string SETopoNorthArrowTextSym {
            get {
                return ResourceManager.GetString("SETopoNorthArrowTextSym", resourceCulture);
            }
        }
        
        public static string DefaultLegendItem {
            get {
                return ResourceManager.GetString("DefaultLegendItem", resourceCulture);
            }
        }
        
        public static string DefaultTableFrameField {
            get {
                return ResourceManager.GetString("DefaultTableFrameField", resourceCulture);
            }
        }
        
        public static string OutlineWidth {
            get {
                return ResourceManager.GetString("OutlineWidth", resourceCulture);
            }
        }
        
        public static string OutlineColor {
            get {
                return ResourceManager.GetString("OutlineColor", resourceCulture);
            }
        }
        
        public static string SEAlternate1RowBackground {
            get {
                return ResourceManager.GetString("SEAlternate1RowBackground", resourceCulture);
            }
        }
        
        public static string SEAlternate2RowBackground {
            get {
                return ResourceManager.GetString("SEAlternate2RowBackground", resourceCulture);
            }
        }
        
        public static string SECellBorder {
            get {
                return ResourceManager.GetString("SECellBorder", resourceCulture);
            }
        }
        
        public static string SECellLine {
            get {
                return ResourceManager.GetString("SECellLine", resourceCulture);
            }
        }
        
        public static string SEColumnBorder {
            get {
                return ResourceManager.GetString("SEColumnBorder", resourceCulture);
            }
        }
        
        public static string SEHeadingBackground {
            get {
                return ResourceManager.GetString("SEHeadingBackground", resourceCulture);
            }
        }
        
        public static string SEHeadingBorder {
            get {
                return ResourceManager.GetString("SEHeadingBorder", resourceCulture);
            }
        }
        
        public static string SEHeadingLine {
            get {
                return ResourceManager.GetString("SEHeadingLine", resourceCulture);
            }
        }
        
        public static string SERowBorder {
            get {
                return ResourceManager.GetString("SERowBorder", resourceCulture);
            }
        }
        
        public static string SEFieldBackground {
            get {
                return ResourceManager.GetString("SEFieldBackground", resourceCulture);
            }
        }
        
        public static string SEFieldBorder {
            get {
                return ResourceManager.GetString("SEFieldBorder", resourceCulture);
            }
        }
        
        public static string SEFieldLine {
            get {
                return ResourceManager.GetString("SEFieldLine", resourceCulture);
            }
        }
        
        public static string TextSize {
            get {
                return ResourceManager.GetString("TextSize", resourceCulture);
            }
        }
        
        public static string SEHeadingText {
            get {
                return ResourceManager.GetString("SEHeadingText", resourceCulture);
            }
        }
        
        public static string SERowText {
            get {
                return ResourceManager.GetString("SERowText", resourceCulture);
            }
        }

        public static string RemoveMGRSComponent {
            get {
                return ResourceManager.GetString("RemoveMGRSComponent", resourceCulture);
            }
        }
        
        public static string RemoveMGRSComponentTitle {
            get {
                return ResourceManager.GetString("RemoveMGRSComponentTitle", resourceCulture);
            }
        }
        
        public static string RowsLower {
            get {
                return ResourceManager.GetString("RowsLower", resourceCulture);
            }
        }
        
        public static string RowLower {
            get {
                return ResourceManager.GetString("RowLower", resourceCulture);
            }
        }
        
        public static string AddInteriorLabels {
            get {
                return ResourceManager.GetString("AddInteriorLabels", resourceCulture);
            }
        }
        
        public static string GapInteriorXDescription {
            get {
                return ResourceManager.GetString("GapInteriorXDescription", resourceCulture);
            }
        }
        
        public static string InteriorLabels {
            get {
                return ResourceManager.GetString("InteriorLabels", resourceCulture);
            }
        }
        
        public static string LadderHalfDescription {
            get {
                return ResourceManager.GetString("LadderHalfDescription", resourceCulture);
            }
        }
        
        public static string LadderQuarterDescription {
            get {
                return ResourceManager.GetString("LadderQuarterDescription", resourceCulture);
            }
        }
        
        public static string LadderThirdDescription {
            get {
                return ResourceManager.GetString("LadderThirdDescription", resourceCulture);
            }
        }
        
        public static string XGap {
            get {
                return ResourceManager.GetString("XGap", resourceCulture);
            }
        }
        
        public static string YGap {
            get {
                return ResourceManager.GetString("YGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Corner Visibility Indicators.
        /// </summary>
        public static string ShowCornerVisibilityIndicators {
            get {
                return ResourceManager.GetString("ShowCornerVisibilityIndicators", resourceCulture);
            }
        }
        
        public static string OperationDeleteLegendLayer {
            get {
                return ResourceManager.GetString("OperationDeleteLegendLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meter Reference Guide.
        /// </summary>
        public static string CategoryMeterReferenceGuides {
            get {
                return ResourceManager.GetString("CategoryMeterReferenceGuides", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Guide Bar.
        /// </summary>
        public static string CategoryElevationGuideBar {
            get {
                return ResourceManager.GetString("CategoryElevationGuideBar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meter Reference Guide.
        /// </summary>
        public static string MeterReferenceGuide {
            get {
                return ResourceManager.GetString("MeterReferenceGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create and position an instance of the Meter Reference Guide object on your map layout..
        /// </summary>
        public static string CreateMeterReferenceGuide {
            get {
                return ResourceManager.GetString("CreateMeterReferenceGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a predefined style.
        /// </summary>
        public static string ChooseMeterReferenceGuideStyle {
            get {
                return ResourceManager.GetString("ChooseMeterReferenceGuideStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a predefined style.
        /// </summary>
        public static string ChooseElevationGuideBarStyle {
            get {
                return ResourceManager.GetString("ChooseElevationGuideBarStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image City Maps.
        /// </summary>
        public static string ImageCityMaps {
            get {
                return ResourceManager.GetString("ImageCityMaps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint Operation Graphic.
        /// </summary>
        public static string JointOperationGraphics {
            get {
                return ResourceManager.GetString("JointOperationGraphics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Meter Reference Guide.
        /// </summary>
        public static string OperationUpdateMeterReferenceGuides {
            get {
                return ResourceManager.GetString("OperationUpdateMeterReferenceGuides", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meter Reference Guide.
        /// </summary>
        public static string SEMeterReferenceGuide {
            get {
                return ResourceManager.GetString("SEMeterReferenceGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Guide Bar.
        /// </summary>
        public static string SEElevationGuideBar {
            get {
                return ResourceManager.GetString("SEElevationGuideBar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Guide Bar Line.
        /// </summary>
        public static string SEElevationGuideBarLine {
            get {
                return ResourceManager.GetString("SEElevationGuideBarLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Guide Bar Text Symbol.
        /// </summary>
        public static string SEElevationGuideBarText {
            get {
                return ResourceManager.GetString("SEElevationGuideBarText", resourceCulture);
            }
        }
        
        public static string SEElevationGuideBarHighestBand {
            get {
                return ResourceManager.GetString("SEElevationGuideBarHighestBand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Guide Bar High Band Symbol.
        /// </summary>
        public static string SEElevationGuideBarHighBand {
            get {
                return ResourceManager.GetString("SEElevationGuideBarHighBand", resourceCulture);
            }
        }
        
        public static string SEElevationGuideBarMediumBand {
            get {
                return ResourceManager.GetString("SEElevationGuideBarMediumBand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Guide Bar Low Band Symbol.
        /// </summary>
        public static string SEElevationGuideBarLowBand {
            get {
                return ResourceManager.GetString("SEElevationGuideBarLowBand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Topographic Maps.
        /// </summary>
        public static string TopographicMaps {
            get {
                return ResourceManager.GetString("TopographicMaps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format Meter Reference Guide.
        /// </summary>
        public static string FormatMeterReferenceGuide {
            get {
                return ResourceManager.GetString("FormatMeterReferenceGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format Elevation Guide Bar.
        /// </summary>
        public static string FormatElevationGuideBar {
            get {
                return ResourceManager.GetString("FormatElevationGuideBar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ImageCityMaps.Meter Reference Guide.
        /// </summary>
        public static string ICMMeterReferenceGuide {
            get {
                return ResourceManager.GetString("ICMMeterReferenceGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to JointOperationGraphics.Meter Reference Guide.
        /// </summary>
        public static string JOGMeterReferenceGuide {
            get {
                return ResourceManager.GetString("JOGMeterReferenceGuide", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Layout Surrounds Component is Missing.
        /// </summary>
        public static string MapSurroundsMissing {
            get {
                return ResourceManager.GetString("MapSurroundsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Topographic Maps.Meter Reference Guide.
        /// </summary>
        public static string TMMeterReferenceGuide {
            get {
                return ResourceManager.GetString("TMMeterReferenceGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Topographic.
        /// </summary>
        public static string Topographic {
            get {
                return ResourceManager.GetString("Topographic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magnetic North Positive Degree Label Symbol.
        /// </summary>
        public static string SETopoNorthArrowMNPositiveSym {
            get {
                return ResourceManager.GetString("SETopoNorthArrowMNPositiveSym", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to True North Degree Label Symbol.
        /// </summary>
        public static string SETopoNorthArrowTNSym {
            get {
                return ResourceManager.GetString("SETopoNorthArrowTNSym", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magnetic North Negative Degree Label Symbol.
        /// </summary>
        public static string SETopoNorthArrowMNNegativeSym {
            get {
                return ResourceManager.GetString("SETopoNorthArrowMNNegativeSym", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magnetic North Zero Degree Label Symbol.
        /// </summary>
        public static string SETopoNorthArrowMNZeroSym {
            get {
                return ResourceManager.GetString("SETopoNorthArrowMNZeroSym", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to True And Magnetic North Arc Line Symbol.
        /// </summary>
        public static string SETopoNorthArrowArcSym {
            get {
                return ResourceManager.GetString("SETopoNorthArrowArcSym", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync Values.
        /// </summary>
        public static string SyncValues {
            get {
                return ResourceManager.GetString("SyncValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map series page.
        /// </summary>
        public static string MapSeriesPage {
            get {
                return ResourceManager.GetString("MapSeriesPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A layout component must have a name..
        /// </summary>
        public static string ComponentMustHaveAName {
            get {
                return ResourceManager.GetString("ComponentMustHaveAName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout component names within the same parent must be unique..
        /// </summary>
        public static string ComponentNameMustBeUnique {
            get {
                return ResourceManager.GetString("ComponentNameMustBeUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Masking.
        /// </summary>
        public static string Masking {
            get {
                return ResourceManager.GetString("Masking", resourceCulture);
            }
        }
        
        public static string VerticalX {
            get {
                return ResourceManager.GetString("VerticalX", resourceCulture);
            }
        }
        
        public static string VerticalY {
            get {
                return ResourceManager.GetString("VerticalY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grid Zone Labels.
        /// </summary>
        public static string GridZoneLabels {
            get {
                return ResourceManager.GetString("GridZoneLabels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add {0} Grid Labels.
        /// </summary>
        public static string AddMGRSLabelsFmt {
            get {
                return ResourceManager.GetString("AddMGRSLabelsFmt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MGRS Grid.
        /// </summary>
        public static string MGRSGrid {
            get {
                return ResourceManager.GetString("MGRSGrid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Symbols found for the labels.
        /// </summary>
        public static string SymbolsFound {
            get {
                return ResourceManager.GetString("SymbolsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number of major divisions.
        /// </summary>
        public static string DivisionsDescription {
            get {
                return ResourceManager.GetString("DivisionsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Division Value.
        /// </summary>
        public static string DivisionValue {
            get {
                return ResourceManager.GetString("DivisionValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value assigned to the division tick marks.
        /// </summary>
        public static string DivisionValueDescription {
            get {
                return ResourceManager.GetString("DivisionValueDescription", resourceCulture);
            }
        }
        
        public static string LabelOffsetDescription {
            get {
                return ResourceManager.GetString("LabelOffsetDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label Position.
        /// </summary>
        public static string LabelPosition {
            get {
                return ResourceManager.GetString("LabelPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the division labels above or below the bar..
        /// </summary>
        public static string LabelPositionDescription {
            get {
                return ResourceManager.GetString("LabelPositionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numbers Symbol.
        /// </summary>
        public static string LabelSymbol {
            get {
                return ResourceManager.GetString("LabelSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the text symbol for the division labels..
        /// </summary>
        public static string LabelSymbolDescription {
            get {
                return ResourceManager.GetString("LabelSymbolDescription", resourceCulture);
            }
        }
        
        public static string LabelText {
            get {
                return ResourceManager.GetString("LabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the text for the division labels..
        /// </summary>
        public static string LabelTextDescription {
            get {
                return ResourceManager.GetString("LabelTextDescription", resourceCulture);
            }
        }
        
        public static string ResizeBehavior {
            get {
                return ResourceManager.GetString("ResizeBehavior", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose whether to adjust the division or subdivision thickness or length during resizing..
        /// </summary>
        public static string ResizeBehaviorDescription {
            get {
                return ResourceManager.GetString("ResizeBehaviorDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the unit of measure for the scale bar..
        /// </summary>
        public static string ScalebarUnitsDescription {
            get {
                return ResourceManager.GetString("ScalebarUnitsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show One Division.
        /// </summary>
        public static string ShowOneDivision {
            get {
                return ResourceManager.GetString("ShowOneDivision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leave only the first division on the scale bar..
        /// </summary>
        public static string ShowOneDivisionDescription {
            get {
                return ResourceManager.GetString("ShowOneDivisionDescription", resourceCulture);
            }
        }
        
        public static string ShowOneDivisionHeader {
            get {
                return ResourceManager.GetString("ShowOneDivisionHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number of minor divisions within each division.
        /// </summary>
        public static string SubdivisionsDescription {
            get {
                return ResourceManager.GetString("SubdivisionsDescription", resourceCulture);
            }
        }
        
        public static string SubdivisionsLabel {
            get {
                return ResourceManager.GetString("SubdivisionsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternate Bar 1.
        /// </summary>
        public static string AlternateBar1 {
            get {
                return ResourceManager.GetString("AlternateBar1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternate Bar 2.
        /// </summary>
        public static string AlternateBar2 {
            get {
                return ResourceManager.GetString("AlternateBar2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternating Bars.
        /// </summary>
        public static string Alternating {
            get {
                return ResourceManager.GetString("Alternating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Bar.
        /// </summary>
        public static string Bar {
            get {
                return ResourceManager.GetString("Bar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double Alternating Bars.
        /// </summary>
        public static string DoubleAlternating {
            get {
                return ResourceManager.GetString("DoubleAlternating", resourceCulture);
            }
        }
        
        public static string Frequency {
            get {
                return ResourceManager.GetString("Frequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hollow.
        /// </summary>
        public static string Hollow {
            get {
                return ResourceManager.GetString("Hollow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Marks.
        /// </summary>
        public static string Marks {
            get {
                return ResourceManager.GetString("Marks", resourceCulture);
            }
        }
        
        public static string NumberOfDecimalPlaces {
            get {
                return ResourceManager.GetString("NumberOfDecimalPlaces", resourceCulture);
            }
        }
        
        public static string NumberOfSignificantDigits {
            get {
                return ResourceManager.GetString("NumberOfSignificantDigits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Marks and Numbers.
        /// </summary>
        public static string Numbers {
            get {
                return ResourceManager.GetString("Numbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pad with Zeros.
        /// </summary>
        public static string PadWithZeros {
            get {
                return ResourceManager.GetString("PadWithZeros", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pad the distance units with zeros if necessary..
        /// </summary>
        public static string PadWithZerosDescription {
            get {
                return ResourceManager.GetString("PadWithZerosDescription", resourceCulture);
            }
        }
        
        public static string PadWithZerosHeader {
            get {
                return ResourceManager.GetString("PadWithZerosHeader", resourceCulture);
            }
        }
        
        public static string Rounding {
            get {
                return ResourceManager.GetString("Rounding", resourceCulture);
            }
        }
        
        public static string RoundingValue {
            get {
                return ResourceManager.GetString("RoundingValue", resourceCulture);
            }
        }
        
        public static string SBFrequencyDescription {
            get {
                return ResourceManager.GetString("SBFrequencyDescription", resourceCulture);
            }
        }
        
        public static string SBWidthDescription {
            get {
                return ResourceManager.GetString("SBWidthDescription", resourceCulture);
            }
        }
        
        public static string SBWidth {
            get {
                return ResourceManager.GetString("SBWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The thickness of the scale bar..
        /// </summary>
        public static string SBHeightDescription {
            get {
                return ResourceManager.GetString("SBHeightDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the length of the scale marks in page units..
        /// </summary>
        public static string SBMarkLengthDescription {
            get {
                return ResourceManager.GetString("SBMarkLengthDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the placement of the scale marks above or below the bar..
        /// </summary>
        public static string SBMarkPositionDescription {
            get {
                return ResourceManager.GetString("SBMarkPositionDescription", resourceCulture);
            }
        }
        
        public static string SBMarkSymbolDescription {
            get {
                return ResourceManager.GetString("SBMarkSymbolDescription", resourceCulture);
            }
        }
        
        public static string SBNumberFrequencyDescription {
            get {
                return ResourceManager.GetString("SBNumberFrequencyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the scale numbers above or below the bar..
        /// </summary>
        public static string SBNumberPositionDescription {
            get {
                return ResourceManager.GetString("SBNumberPositionDescription", resourceCulture);
            }
        }
        
        public static string SBNumbersSymbolDescription {
            get {
                return ResourceManager.GetString("SBNumbersSymbolDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the space between the top of the scale bar and the top of the scale marks..
        /// </summary>
        public static string SBOffsetDescription {
            get {
                return ResourceManager.GetString("SBOffsetDescription", resourceCulture);
            }
        }
        
        public static string SBRoundingDescription {
            get {
                return ResourceManager.GetString("SBRoundingDescription", resourceCulture);
            }
        }
        
        public static string SBRoundingValueDescription {
            get {
                return ResourceManager.GetString("SBRoundingValueDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Separate this scale bar into smaller fixed-width sections..
        /// </summary>
        public static string SBSteppedDescription {
            get {
                return ResourceManager.GetString("SBSteppedDescription", resourceCulture);
            }
        }
        
        public static string SBStyleDescription {
            get {
                return ResourceManager.GetString("SBStyleDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length of the subdivisions in page units..
        /// </summary>
        public static string SBSubdivisionLengthDescription {
            get {
                return ResourceManager.GetString("SBSubdivisionLengthDescription", resourceCulture);
            }
        }
        
        public static string SBSubdivisionSymbolDescription {
            get {
                return ResourceManager.GetString("SBSubdivisionSymbolDescription", resourceCulture);
            }
        }
        
        public static string SBSymbol1Description {
            get {
                return ResourceManager.GetString("SBSymbol1Description", resourceCulture);
            }
        }
        
        public static string SBSymbol2Description {
            get {
                return ResourceManager.GetString("SBSymbol2Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbol.
        /// </summary>
        public static string SBSymbolDescription {
            get {
                return ResourceManager.GetString("SBSymbolDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Plus Sign.
        /// </summary>
        public static string ShowPlusSign {
            get {
                return ResourceManager.GetString("ShowPlusSign", resourceCulture);
            }
        }
        
        public static string ShowPlusSignHeader {
            get {
                return ResourceManager.GetString("ShowPlusSignHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Separate zeros into groups of three..
        /// </summary>
        public static string ShowThousandsSeparatorDescription {
            get {
                return ResourceManager.GetString("ShowThousandsSeparatorDescription", resourceCulture);
            }
        }
        
        public static string ShowThousandsSeparatorHeader {
            get {
                return ResourceManager.GetString("ShowThousandsSeparatorHeader", resourceCulture);
            }
        }
        
        public static string ShowThousandsSeparators {
            get {
                return ResourceManager.GetString("ShowThousandsSeparators", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stepped Bar.
        /// </summary>
        public static string Stepped {
            get {
                return ResourceManager.GetString("Stepped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Fractional Characters.
        /// </summary>
        public static string UseFractionalCharacters {
            get {
                return ResourceManager.GetString("UseFractionalCharacters", resourceCulture);
            }
        }
        
        public static string UseFractionalCharactersDescription {
            get {
                return ResourceManager.GetString("UseFractionalCharactersDescription", resourceCulture);
            }
        }
        
        public static string UseFractionalCharactersHeader {
            get {
                return ResourceManager.GetString("UseFractionalCharactersHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Align a division division or subdivision division on zero.
        /// </summary>
        public static string AlignToZeroDescription {
            get {
                return ResourceManager.GetString("AlignToZeroDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Align To Zero.
        /// </summary>
        public static string AlignToZeroLabel {
            get {
                return ResourceManager.GetString("AlignToZeroLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        public static string GroupTable{
            get {
                return ResourceManager.GetString("GroupTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Table Value.
        /// </summary>
        public static string ShowTableValue {
            get {
                return ResourceManager.GetString("ShowTableValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Value Format.
        /// </summary>
        public static string TableValueFormat {
            get {
                return ResourceManager.GetString("TableValueFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Value.
        /// </summary>
        public static string TableValue {
            get {
                return ResourceManager.GetString("TableValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Value Text.
        /// </summary>
        public static string TableValueText {
            get {
                return ResourceManager.GetString("TableValueText", resourceCulture);
            }
        }

        public static string ChooseLayout {
            get {
                return ResourceManager.GetString("ChooseLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Columns.
        /// </summary>
        public static string Columns {
            get {
                return ResourceManager.GetString("Columns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        public static string InsertTableGroup {
            get {
                return ResourceManager.GetString("InsertTableGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert a table element into the map layout. Before inserting the table, first select the map frame
        ///that will act as the basis for the table, then choose the table type.
        ///.
        /// </summary>
        public static string InsertTableGroupCaption {
            get {
                return ResourceManager.GetString("InsertTableGroupCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        public static string TableGroup {
            get {
                return ResourceManager.GetString("TableGroup", resourceCulture);
            }
        }
        
        public static string InsertTableText {
            get {
                return ResourceManager.GetString("InsertTableText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert table text into the selected layout component..
        /// </summary>
        public static string InsertTableTextCaption {
            get {
                return ResourceManager.GetString("InsertTableTextCaption", resourceCulture);
            }
        }
        
        public static string TableTextLayoutTip {
            get {
                return ResourceManager.GetString("TableTextLayoutTip", resourceCulture);
            }
        }
        
        public static string TableTextMapMemberTip {
            get {
                return ResourceManager.GetString("TableTextMapMemberTip", resourceCulture);
            }
        }
        
        public static string Destination {
            get {
                return ResourceManager.GetString("Destination", resourceCulture);
            }
        }
        
        public static string TableTextFieldTip {
            get {
                return ResourceManager.GetString("TableTextFieldTip", resourceCulture);
            }
        }
        
        public static string TableTextSortFieldTip {
            get {
                return ResourceManager.GetString("TableTextSortFieldTip", resourceCulture);
            }
        }
        
        public static string TableTextTypeTip {
            get {
                return ResourceManager.GetString("TableTextTypeTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string TableTextValue {
            get {
                return ResourceManager.GetString("TableTextValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display the value of a single record from the selected map or query table. If the selected table represents more than one record, choose which record to display..
        /// </summary>
        public static string TableTextValueTip {
            get {
                return ResourceManager.GetString("TableTextValueTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distinct Values.
        /// </summary>
        public static string TableTextDistinctValues {
            get {
                return ResourceManager.GetString("TableTextDistinctValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display a list of values for a field. Each distinct field value will appear only once in the list..
        /// </summary>
        public static string TableTextDistinctValuesTip {
            get {
                return ResourceManager.GetString("TableTextDistinctValuesTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Count.
        /// </summary>
        public static string TableTextCount {
            get {
                return ResourceManager.GetString("TableTextCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display a count of all records in the selected map or query table..
        /// </summary>
        public static string TableTextCountTip {
            get {
                return ResourceManager.GetString("TableTextCountTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distinct Count.
        /// </summary>
        public static string TableTextDistinctCount {
            get {
                return ResourceManager.GetString("TableTextDistinctCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display a count of all unique values in the seleced table..
        /// </summary>
        public static string TableTextDistinctCountTip {
            get {
                return ResourceManager.GetString("TableTextDistinctCountTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Null Count.
        /// </summary>
        public static string TableTextNullCount {
            get {
                return ResourceManager.GetString("TableTextNullCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display a count of all null values for the chosen field..
        /// </summary>
        public static string TableTextNullCountTip {
            get {
                return ResourceManager.GetString("TableTextNullCountTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        public static string TableTextMin {
            get {
                return ResourceManager.GetString("TableTextMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the Minimum type specifies the smallest (minimum) number value for the chosen field. The Minimum type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextMinTip {
            get {
                return ResourceManager.GetString("TableTextMinTip", resourceCulture);
            }
        }
        
        public static string TableTextMax {
            get {
                return ResourceManager.GetString("TableTextMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the Maximum type specifies the largest (maximum) number value for the chosen field. The Maximum type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextMaxTip {
            get {
                return ResourceManager.GetString("TableTextMaxTip", resourceCulture);
            }
        }
        
        public static string TableTextRange {
            get {
                return ResourceManager.GetString("TableTextRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Range type is the difference between the minimum and maximum number values for the chosen field. The Range type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextRangeTip {
            get {
                return ResourceManager.GetString("TableTextRangeTip", resourceCulture);
            }
        }
        
        public static string TableTextMean {
            get {
                return ResourceManager.GetString("TableTextMean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Mean type is the value obtained by dividing the totaling of all number values by the number of values for the chosen field. The Mean type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextMeanTip {
            get {
                return ResourceManager.GetString("TableTextMeanTip", resourceCulture);
            }
        }

        
        public static string TableTextSum {
            get {
                return ResourceManager.GetString("TableTextSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Sum type is  all number values for the chosen field added together. The Sum type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextSumTip {
            get {
                return ResourceManager.GetString("TableTextSumTip", resourceCulture);
            }
        }
        
        public static string TableTextMedian {
            get {
                return ResourceManager.GetString("TableTextMedian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Median type is the mid-point of all data values for the chosen field when those values are arranged in ascending or descending order. The Median type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextMedianTip {
            get {
                return ResourceManager.GetString("TableTextMedianTip", resourceCulture);
            }
        }
        
        public static string TableTextMode {
            get {
                return ResourceManager.GetString("TableTextMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Mode type is the most frequently occurring value from all number values for the chosen field. The Mode type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextModeTip {
            get {
                return ResourceManager.GetString("TableTextModeTip", resourceCulture);
            }
        }
        
        public static string TableTextStdDev {
            get {
                return ResourceManager.GetString("TableTextStdDev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Standard Deviation type is the square root of the variance of number values for the chosen field. The Standard Deviation type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextStdDevTip {
            get {
                return ResourceManager.GetString("TableTextStdDevTip", resourceCulture);
            }
        }
        
        public static string TableTextVariance {
            get {
                return ResourceManager.GetString("TableTextVariance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Variance type is the figure that shows how widely the number values of the chosen field are dispersed from the mean. The Variance type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextVarianceTip {
            get {
                return ResourceManager.GetString("TableTextVarianceTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skewness.
        /// </summary>
        public static string TableTextSkewness {
            get {
                return ResourceManager.GetString("TableTextSkewness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the Skewness type is the statistic for the given field of a streamed pixel image, a measure of asymmetry of the distribution with respect to the mean. The Skewness type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextSkewnessTip {
            get {
                return ResourceManager.GetString("TableTextSkewnessTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kurtosis.
        /// </summary>
        public static string TableTextKurtosis {
            get {
                return ResourceManager.GetString("TableTextKurtosis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Kurtosis type is a statistic for the given field of a streamed pixel image, a measure of asymmetry of the distribution with respect to the mean. The Kurtosis type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextKurtosisTip {
            get {
                return ResourceManager.GetString("TableTextKurtosisTip", resourceCulture);
            }
        }
        
        public static string TableTextQuantile25 {
            get {
                return ResourceManager.GetString("TableTextQuantile25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the Quantile 25 type specifies the quartiles of values for the chosen field. The Quantile 25 type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextQuantile25Tip {
            get {
                return ResourceManager.GetString("TableTextQuantile25Tip", resourceCulture);
            }
        }
        
        public static string TableTextQuantile75 {
            get {
                return ResourceManager.GetString("TableTextQuantile75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the Quantile 75 type specifies the quartiles of values for the chosen field. The Quantile 75 type only applies to Double, Single, Integer, and Short fields..
        /// </summary>
        public static string TableTextQuantile75Tip {
            get {
                return ResourceManager.GetString("TableTextQuantile75Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expression.
        /// </summary>
        public static string Expression {
            get {
                return ResourceManager.GetString("Expression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show the value of the resulting definition query expression..
        /// </summary>
        public static string TableFieldExpressionTip {
            get {
                return ResourceManager.GetString("TableFieldExpressionTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show an optional title for the expression..
        /// </summary>
        public static string TableFieldExpressionTitleTip {
            get {
                return ResourceManager.GetString("TableFieldExpressionTitleTip", resourceCulture);
            }
        }
        
        public static string TableTextMapFrameTip {
            get {
                return ResourceManager.GetString("TableTextMapFrameTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A query table can only be used as the destination when the query is based on one information table.
        /// </summary>
        public static string TableTextQueryTip {
            get {
                return ResourceManager.GetString("TableTextQueryTip", resourceCulture);
            }
        }
        
        public static string TableTextDelimiterTip {
            get {
                return ResourceManager.GetString("TableTextDelimiterTip", resourceCulture);
            }
        }
    }
}
