namespace ArcGIS.Desktop.Internal.Layouts.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        public static string AfterLabels {
            get {
                return GetResourceString("AfterLabels", System.Array.Empty<string>());
            }
        }
        
        public static string AlignToBottomBar {
            get {
                return GetResourceString("AlignToBottomBar", System.Array.Empty<string>());
            }
        }
        
        public static string AlignToTopBar {
            get {
                return GetResourceString("AlignToTopBar", System.Array.Empty<string>());
            }
        }
        
        public static string AlignToZero1 {
            get {
                return GetResourceString("AlignToZero1", System.Array.Empty<string>());
            }
        }
        
        public static string All1 {
            get {
                return GetResourceString("All1", System.Array.Empty<string>());
            }
        }
        
        public static string AllFiles {
            get {
                return GetResourceString("AllFiles", System.Array.Empty<string>());
            }
        }
        
        public static string AnchorPointDiagramTooltipDescription {
            get {
                return GetResourceString("AnchorPointDiagramTooltipDescription", System.Array.Empty<string>());
            }
        }
        
        public static string AnchorPointDiagramTooltipHeader {
            get {
                return GetResourceString("AnchorPointDiagramTooltipHeader", System.Array.Empty<string>());
            }
        }
        
        public static string Angle {
            get {
                return GetResourceString("Angle", System.Array.Empty<string>());
            }
        }
        
        public static string AngularUnits {
            get {
                return GetResourceString("AngularUnits", System.Array.Empty<string>());
            }
        }
        
        public static string Appearance {
            get {
                return GetResourceString("Appearance", System.Array.Empty<string>());
            }
        }
        
        public static string Apply {
            get {
                return GetResourceString("Apply", System.Array.Empty<string>());
            }
        }
        
        public static string AreaUnits {
            get {
                return GetResourceString("AreaUnits", System.Array.Empty<string>());
            }
        }
        
        public static string Arrangement {
            get {
                return GetResourceString("Arrangement", System.Array.Empty<string>());
            }
        }
        
        public static string ArrangementTip {
            get {
                return GetResourceString("ArrangementTip", System.Array.Empty<string>());
            }
        }
        
        public static string Author {
            get {
                return GetResourceString("Author", System.Array.Empty<string>());
            }
        }
        
        public static string Auto {
            get {
                return GetResourceString("Auto", System.Array.Empty<string>());
            }
        }
        
        public static string AutoAdd {
            get {
                return GetResourceString("AutoAdd", System.Array.Empty<string>());
            }
        }
        
        public static string AutoAddTip {
            get {
                return GetResourceString("AutoAddTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoAdjust {
            get {
                return GetResourceString("AutoAdjust", System.Array.Empty<string>());
            }
        }
        
        public static string AutoAdjustTooltip {
            get {
                return GetResourceString("AutoAdjustTooltip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoAdjustToolTip1 {
            get {
                return GetResourceString("AutoAdjustToolTip1", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraCenter {
            get {
                return GetResourceString("AutoCameraCenter", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraCenterAndHeight {
            get {
                return GetResourceString("AutoCameraCenterAndHeight", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraCenterAndScale {
            get {
                return GetResourceString("AutoCameraCenterAndScale", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraExtent {
            get {
                return GetResourceString("AutoCameraExtent", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraFixedCenterAndScaleTip {
            get {
                return GetResourceString("AutoCameraFixedCenterAndScaleTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraFixedCenterTip {
            get {
                return GetResourceString("AutoCameraFixedCenterTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraFixedExtentTip {
            get {
                return GetResourceString("AutoCameraFixedExtentTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraFixedScaleTip {
            get {
                return GetResourceString("AutoCameraFixedScaleTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraHeight {
            get {
                return GetResourceString("AutoCameraHeight", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraMapFrameLinkCenterAndScaleTip {
            get {
                return GetResourceString("AutoCameraMapFrameLinkCenterAndScaleTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraMapFrameLinkCenterTip {
            get {
                return GetResourceString("AutoCameraMapFrameLinkCenterTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraMapFrameLinkExtentTip {
            get {
                return GetResourceString("AutoCameraMapFrameLinkExtentTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraMapFrameLinkScaleTip {
            get {
                return GetResourceString("AutoCameraMapFrameLinkScaleTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraMapSeriesLinkCenterAndScaleTip {
            get {
                return GetResourceString("AutoCameraMapSeriesLinkCenterAndScaleTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraMapSeriesLinkCenterTip {
            get {
                return GetResourceString("AutoCameraMapSeriesLinkCenterTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraMapSeriesLinkExtentTip {
            get {
                return GetResourceString("AutoCameraMapSeriesLinkExtentTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraMapSeriesLinkScaleTip {
            get {
                return GetResourceString("AutoCameraMapSeriesLinkScaleTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoCameraScale {
            get {
                return GetResourceString("AutoCameraScale", System.Array.Empty<string>());
            }
        }
        
        public static string AutoFonts {
            get {
                return GetResourceString("AutoFonts", System.Array.Empty<string>());
            }
        }
        
        public static string AutoFontsTip {
            get {
                return GetResourceString("AutoFontsTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutomaticallyAdjust {
            get {
                return GetResourceString("AutomaticallyAdjust", System.Array.Empty<string>());
            }
        }
        
        public static string AutoReorder {
            get {
                return GetResourceString("AutoReorder", System.Array.Empty<string>());
            }
        }
        
        public static string AutoReorderTip {
            get {
                return GetResourceString("AutoReorderTip", System.Array.Empty<string>());
            }
        }
        
        public static string AutoVisibility {
            get {
                return GetResourceString("AutoVisibility", System.Array.Empty<string>());
            }
        }
        
        public static string AutoVisibilityTip {
            get {
                return GetResourceString("AutoVisibilityTip", System.Array.Empty<string>());
            }
        }
        
        public static string AvoidLabelConflict {
            get {
                return GetResourceString("AvoidLabelConflict", System.Array.Empty<string>());
            }
        }
        
        public static string AvoidLabelConflictTip {
            get {
                return GetResourceString("AvoidLabelConflictTip", System.Array.Empty<string>());
            }
        }
        
        public static string Azimuth {
            get {
                return GetResourceString("Azimuth", System.Array.Empty<string>());
            }
        }
        
        public static string BackToLayout {
            get {
                return GetResourceString("BackToLayout", System.Array.Empty<string>());
            }
        }
        
        public static string BaseExtentOnAnotherMapFrame {
            get {
                return GetResourceString("BaseExtentOnAnotherMapFrame", System.Array.Empty<string>());
            }
        }
        
        public static string BeforeAndAfterBar {
            get {
                return GetResourceString("BeforeAndAfterBar", System.Array.Empty<string>());
            }
        }
        
        public static string BeforeAndAfterLabels {
            get {
                return GetResourceString("BeforeAndAfterLabels", System.Array.Empty<string>());
            }
        }
        
        public static string BeforeBar {
            get {
                return GetResourceString("BeforeBar", System.Array.Empty<string>());
            }
        }
        
        public static string BeforeLabels {
            get {
                return GetResourceString("BeforeLabels", System.Array.Empty<string>());
            }
        }
        
        public static string BelowBar {
            get {
                return GetResourceString("BelowBar", System.Array.Empty<string>());
            }
        }
        
        public static string BelowBothEnds {
            get {
                return GetResourceString("BelowBothEnds", System.Array.Empty<string>());
            }
        }
        
        public static string BelowCenter {
            get {
                return GetResourceString("BelowCenter", System.Array.Empty<string>());
            }
        }
        
        public static string BelowLeft {
            get {
                return GetResourceString("BelowLeft", System.Array.Empty<string>());
            }
        }
        
        public static string BelowRight {
            get {
                return GetResourceString("BelowRight", System.Array.Empty<string>());
            }
        }
        
        public static string BestFit {
            get {
                return GetResourceString("BestFit", System.Array.Empty<string>());
            }
        }
        
        public static string BestFit1 {
            get {
                return GetResourceString("BestFit1", System.Array.Empty<string>());
            }
        }
        
        public static string BestFitTip {
            get {
                return GetResourceString("BestFitTip", System.Array.Empty<string>());
            }
        }
        
        public static string BMPFile {
            get {
                return GetResourceString("BMPFile", System.Array.Empty<string>());
            }
        }

        public static string LoadingMapViews
        {
            get
            {
                return GetResourceString("LoadingMapViews", System.Array.Empty<string>());
            }
        }

        public static string ZoomToMapViewDisabled
        {
            get
            {
                return GetResourceString("ZoomToMapViewDisabled", System.Array.Empty<string>());
            }
        }

        public static string BookmarkDesc {
            get {
                return GetResourceString("BookmarkDesc", System.Array.Empty<string>());
            }
        }
        
        public static string Bookmarks {
            get {
                return GetResourceString("Bookmarks", System.Array.Empty<string>());
            }
        }
        
        public static string Both {
            get {
                return GetResourceString("Both", System.Array.Empty<string>());
            }
        }
        
        public static string ByPageNumber {
            get {
                return GetResourceString("ByPageNumber", System.Array.Empty<string>());
            }
        }
        
        public static string CalculatedAngle {
            get {
                return GetResourceString("CalculatedAngle", System.Array.Empty<string>());
            }
        }
        
        public static string CalibratedAngle {
            get {
                return GetResourceString("CalibratedAngle", System.Array.Empty<string>());
            }
        }
        
        public static string CalloutBlowup {
            get {
                return GetResourceString("CalloutBlowup", System.Array.Empty<string>());
            }
        }
        
        public static string CalloutCenters {
            get {
                return GetResourceString("CalloutCenters", System.Array.Empty<string>());
            }
        }
        
        public static string CalloutEdge {
            get {
                return GetResourceString("CalloutEdge", System.Array.Empty<string>());
            }
        }
        
        public static string Camera {
            get {
                return GetResourceString("Camera", System.Array.Empty<string>());
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel", System.Array.Empty<string>());
            }
        }
        
        public static string Category {
            get {
                return GetResourceString("Category", System.Array.Empty<string>());
            }
        }
        
        public static string CategoryField {
            get {
                return GetResourceString("CategoryField", System.Array.Empty<string>());
            }
        }
        
        public static string CategoryFieldTip {
            get {
                return GetResourceString("CategoryFieldTip", System.Array.Empty<string>());
            }
        }
        
        public static string Center {
            get {
                return GetResourceString("Center", System.Array.Empty<string>());
            }
        }
        
        public static string Center1 {
            get {
                return GetResourceString("Center1", System.Array.Empty<string>());
            }
        }
        
        public static string CenterBar {
            get {
                return GetResourceString("CenterBar", System.Array.Empty<string>());
            }
        }
        
        public static string CenterScale {
            get {
                return GetResourceString("CenterScale", System.Array.Empty<string>());
            }
        }
        
        public static string CenterScaleTip {
            get {
                return GetResourceString("CenterScaleTip", System.Array.Empty<string>());
            }
        }
        
        public static string Centimeters {
            get {
                return GetResourceString("Centimeters", System.Array.Empty<string>());
            }
        }
        
        public static string CentralMeridian {
            get {
                return GetResourceString("CentralMeridian", System.Array.Empty<string>());
            }
        }
        
        public static string CentralParallel {
            get {
                return GetResourceString("CentralParallel", System.Array.Empty<string>());
            }
        }
        
        public static string Transparency {
            get {
                return GetResourceString("Transparency", System.Array.Empty<string>());
            }
        }
        
        public static string PictureTransparencyTip {
            get {
                return GetResourceString("PictureTransparencyTip", System.Array.Empty<string>());
            }
        }
        
        public static string ChangePicture {
            get {
                return GetResourceString("ChangePicture", System.Array.Empty<string>());
            }
        }
        
        public static string ChangePictureTip {
            get {
                return GetResourceString("ChangePictureTip", System.Array.Empty<string>());
            }
        }
        
        public static string ChangeSettingMapView {
            get {
                return GetResourceString("ChangeSettingMapView", System.Array.Empty<string>());
            }
        }
        
        public static string ChooseField {
            get {
                return GetResourceString("ChooseField", System.Array.Empty<string>());
            }
        }
        
        public static string CloseActivatedMapframe {
            get {
                return GetResourceString("CloseActivatedMapframe", System.Array.Empty<string>());
            }
        }
        
        public static string CollapseSize {
            get {
                return GetResourceString("CollapseSize", System.Array.Empty<string>());
            }
        }
        
        public static string CollapseSizeTip {
            get {
                return GetResourceString("CollapseSizeTip", System.Array.Empty<string>());
            }
        }
        
        public static string CollapseToPoint {
            get {
                return GetResourceString("CollapseToPoint", System.Array.Empty<string>());
            }
        }
        
        public static string ColorModel {
            get {
                return GetResourceString("ColorModel", System.Array.Empty<string>());
            }
        }
        
        public static string ColorModel_CMYK {
            get {
                return GetResourceString("ColorModel_CMYK", System.Array.Empty<string>());
            }
        }
        
        public static string ColorModel_RGB {
            get {
                return GetResourceString("ColorModel_RGB", System.Array.Empty<string>());
            }
        }
        
        public static string Comments {
            get {
                return GetResourceString("Comments", System.Array.Empty<string>());
            }
        }
        
        public static string ComponentsLabel {
            get {
                return GetResourceString("ComponentsLabel", System.Array.Empty<string>());
            }
        }
        
        public static string Constraints {
            get {
                return GetResourceString("Constraints", System.Array.Empty<string>());
            }
        }
        
        public static string CopyMarginsFromPrinter {
            get {
                return GetResourceString("CopyMarginsFromPrinter", System.Array.Empty<string>());
            }
        }
        
        public static string Count {
            get {
                return GetResourceString("Count", System.Array.Empty<string>());
            }
        }
        
        public static string CreateFailure {
            get {
                return GetResourceString("CreateFailure", System.Array.Empty<string>());
            }
        }
        
        public static string CreateLegend {
            get {
                return GetResourceString("CreateLegend", System.Array.Empty<string>());
            }
        }
        
        public static string CreateMapSeries {
            get {
                return GetResourceString("CreateMapSeries", System.Array.Empty<string>());
            }
        }
        
        public static string CreatePicture {
            get {
                return GetResourceString("CreatePicture", System.Array.Empty<string>());
            }
        }
        
        public static string CreatingDefaultStyles {
            get {
                return GetResourceString("CreatingDefaultStyles", System.Array.Empty<string>());
            }
        }
        
        public static string Credits {
            get {
                return GetResourceString("Credits", System.Array.Empty<string>());
            }
        }
        
        public static string CSName {
            get {
                return GetResourceString("CSName", System.Array.Empty<string>());
            }
        }
        
        public static string CurrentScaleTip {
            get {
                return GetResourceString("CurrentScaleTip", System.Array.Empty<string>());
            }
        }
        
        public static string CustomOffset {
            get {
                return GetResourceString("CustomOffset", System.Array.Empty<string>());
            }
        }
        
        public static string CustomOffsetToolTip {
            get {
                return GetResourceString("CustomOffsetToolTip", System.Array.Empty<string>());
            }
        }
        
        public static string DataDriven {
            get {
                return GetResourceString("DataDriven", System.Array.Empty<string>());
            }
        }
        
        public static string DataDrivenTip {
            get {
                return GetResourceString("DataDrivenTip", System.Array.Empty<string>());
            }
        }
        
        public static string DateExported {
            get {
                return GetResourceString("DateExported", System.Array.Empty<string>());
            }
        }
        
        public static string DatePrinted {
            get {
                return GetResourceString("DatePrinted", System.Array.Empty<string>());
            }
        }
        
        public static string DateSaved {
            get {
                return GetResourceString("DateSaved", System.Array.Empty<string>());
            }
        }
        
        public static string Datum {
            get {
                return GetResourceString("Datum", System.Array.Empty<string>());
            }
        }
        
        public static string DecimalDegrees {
            get {
                return GetResourceString("DecimalDegrees", System.Array.Empty<string>());
            }
        }
        
        public static string DecimalDegrees1 {
            get {
                return GetResourceString("DecimalDegrees1", System.Array.Empty<string>());
            }
        }
        
        public static string Decimeters {
            get {
                return GetResourceString("Decimeters", System.Array.Empty<string>());
            }
        }
        
        public static string DefaultFolder {
            get {
                return GetResourceString("DefaultFolder", System.Array.Empty<string>());
            }
        }
        
        public static string DefaultGeodatabase {
            get {
                return GetResourceString("DefaultGeodatabase", System.Array.Empty<string>());
            }
        }
        
        public static string DefaultPatchHeight {
            get {
                return GetResourceString("DefaultPatchHeight", System.Array.Empty<string>());
            }
        }
        
        public static string DefaultToolbox {
            get {
                return GetResourceString("DefaultToolbox", System.Array.Empty<string>());
            }
        }
        
        public static string DegreesDecimalMinutes {
            get {
                return GetResourceString("DegreesDecimalMinutes", System.Array.Empty<string>());
            }
        }
        
        public static string DegreesMinutesSeconds {
            get {
                return GetResourceString("DegreesMinutesSeconds", System.Array.Empty<string>());
            }
        }
        
        public static string DeleteExtentIndicators {
            get {
                return GetResourceString("DeleteExtentIndicators", System.Array.Empty<string>());
            }
        }
        
        public static string DeleteExtentIndicatorsOption {
            get {
                return GetResourceString("DeleteExtentIndicatorsOption", System.Array.Empty<string>());
            }
        }
        
        public static string DeleteExtentIndicatorsTitle {
            get {
                return GetResourceString("DeleteExtentIndicatorsTitle", System.Array.Empty<string>());
            }
        }
        
        public static string DeleteMapFrameOfSeries {
            get {
                return GetResourceString("DeleteMapFrameOfSeries", System.Array.Empty<string>());
            }
        }
        
        public static string DeleteMapFrameOfSeriesTitle {
            get {
                return GetResourceString("DeleteMapFrameOfSeriesTitle", System.Array.Empty<string>());
            }
        }
        
        public static string DeleteSurroundsMsg {
            get {
                return GetResourceString("DeleteSurroundsMsg", System.Array.Empty<string>());
            }
        }
        
        public static string DeleteSurroundsTitle {
            get {
                return GetResourceString("DeleteSurroundsTitle", System.Array.Empty<string>());
            }
        }
        
        public static string Description {
            get {
                return GetResourceString("Description", System.Array.Empty<string>());
            }
        }
        
        public static string DisabledIntervalToolTip {
            get {
                return GetResourceString("DisabledIntervalToolTip", System.Array.Empty<string>());
            }
        }
        
        public static string DisplayUnits {
            get {
                return GetResourceString("DisplayUnits", System.Array.Empty<string>());
            }
        }
        
        public static string DistanceCoordinateTooltip {
            get {
                return GetResourceString("DistanceCoordinateTooltip", System.Array.Empty<string>());
            }
        }
        
        public static string DistanceUnits {
            get {
                return GetResourceString("DistanceUnits", System.Array.Empty<string>());
            }
        }
        
        public static string Divisions {
            get {
                return GetResourceString("Divisions", System.Array.Empty<string>());
            }
        }
        
        public static string DivisionsAndFirstMidPoint {
            get {
                return GetResourceString("DivisionsAndFirstMidPoint", System.Array.Empty<string>());
            }
        }
        
        public static string DivisionsAndFirstSubdivisions {
            get {
                return GetResourceString("DivisionsAndFirstSubdivisions", System.Array.Empty<string>());
            }
        }
        
        public static string DivisionsAndSubdivisions {
            get {
                return GetResourceString("DivisionsAndSubdivisions", System.Array.Empty<string>());
            }
        }
        
        public static string DontRemindMe {
            get {
                return GetResourceString("DontRemindMe", System.Array.Empty<string>());
            }
        }
        
        public static string DrawOrder {
            get {
                return GetResourceString("DrawOrder", System.Array.Empty<string>());
            }
        }
        
        public static string DynamicLegendShapeTip {
            get {
                return GetResourceString("DynamicLegendShapeTip", System.Array.Empty<string>());
            }
        }
        
        public static string DynamicLegendUseMapFrameShape {
            get {
                return GetResourceString("DynamicLegendUseMapFrameShape", System.Array.Empty<string>());
            }
        }
        
        public static string DynamicLegendUseMapSeriesShape {
            get {
                return GetResourceString("DynamicLegendUseMapSeriesShape", System.Array.Empty<string>());
            }
        }
        
        public static string DynamicOptions {
            get {
                return GetResourceString("DynamicOptions", System.Array.Empty<string>());
            }
        }

        public static string East {
            get {
                return GetResourceString("East", System.Array.Empty<string>());
            }
        }
        
        public static string Element {
            get {
                return GetResourceString("Element", System.Array.Empty<string>());
            }
        }
        
        public static string ElementMustHaveAName {
            get {
                return GetResourceString("ElementMustHaveAName", System.Array.Empty<string>());
            }
        }
        
        public static string ElementNameMustBeUnique {
            get {
                return GetResourceString("ElementNameMustBeUnique", System.Array.Empty<string>());
            }
        }
        
        public static string ElementNameTip {
            get {
                return GetResourceString("ElementNameTip", System.Array.Empty<string>());
            }
        }
        
        public static string ElementOptions {
            get {
                return GetResourceString("ElementOptions", System.Array.Empty<string>());
            }
        }
        
        public static string ElementOptionsTip {
            get {
                return GetResourceString("ElementOptionsTip", System.Array.Empty<string>());
            }
        }

        public static string FormatPaneCaption
        {
            get
            {
                return GetResourceString("FormatPaneCaption", System.Array.Empty<string>());
            }
        }

        public static string ElementPlacement {
            get {
                return GetResourceString("ElementPlacement", System.Array.Empty<string>());
            }
        }
        
        public static string ElementPlacementTip {
            get {
                return GetResourceString("ElementPlacementTip", System.Array.Empty<string>());
            }
        }
        
        public static string EmbeddedPicture {
            get {
                return GetResourceString("EmbeddedPicture", System.Array.Empty<string>());
            }
        }
        
        public static string EMFFile {
            get {
                return GetResourceString("EMFFile", System.Array.Empty<string>());
            }
        }
        
        public static string EndTime {
            get {
                return GetResourceString("EndTime", System.Array.Empty<string>());
            }
        }
        
        public static string ExportCanceling {
            get {
                return GetResourceString("ExportCanceling", System.Array.Empty<string>());
            }
        }
        
        public static string ExportingMapSeries {
            get {
                return GetResourceString("ExportingMapSeries", System.Array.Empty<string>());
            }
        }
        
        public static string ExportProgress {
            get {
                return GetResourceString("ExportProgress", System.Array.Empty<string>());
            }
        }
        
        public static string Extent {
            get {
                return GetResourceString("Extent", System.Array.Empty<string>());
            }
        }
        
        public static string Extent1 {
            get {
                return GetResourceString("Extent1", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentConstraint {
            get {
                return GetResourceString("ExtentConstraint", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentConstraintTip {
            get {
                return GetResourceString("ExtentConstraintTip", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentHeader {
            get {
                return GetResourceString("ExtentHeader", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicator {
            get {
                return GetResourceString("ExtentIndicator", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorAppearance {
            get {
                return GetResourceString("ExtentIndicatorAppearance", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorEmptyName {
            get {
                return GetResourceString("ExtentIndicatorEmptyName", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorLeader {
            get {
                return GetResourceString("ExtentIndicatorLeader", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorLeaderTip {
            get {
                return GetResourceString("ExtentIndicatorLeaderTip", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorOptions {
            get {
                return GetResourceString("ExtentIndicatorOptions", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorPanelTip {
            get {
                return GetResourceString("ExtentIndicatorPanelTip", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicators {
            get {
                return GetResourceString("ExtentIndicators", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorShapeFrame {
            get {
                return GetResourceString("ExtentIndicatorShapeFrame", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorShapeFrameTip {
            get {
                return GetResourceString("ExtentIndicatorShapeFrameTip", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorShapeMapSeries {
            get {
                return GetResourceString("ExtentIndicatorShapeMapSeries", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorShapeMapSeriesTip {
            get {
                return GetResourceString("ExtentIndicatorShapeMapSeriesTip", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorShapeRectangle {
            get {
                return GetResourceString("ExtentIndicatorShapeRectangle", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorShapeType {
            get {
                return GetResourceString("ExtentIndicatorShapeType", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentIndicatorShapeTypeTip {
            get {
                return GetResourceString("ExtentIndicatorShapeTypeTip", System.Array.Empty<string>());
            }
        }

        public static string ExtentIndicatorUniqueName {
            get {
                return GetResourceString("ExtentIndicatorUniqueName", System.Array.Empty<string>());
            }
        }
        
        public static string ExtentTip {
            get {
                return GetResourceString("ExtentTip", System.Array.Empty<string>());
            }
        }
        
        public static string FalseEasting {
            get {
                return GetResourceString("FalseEasting", System.Array.Empty<string>());
            }
        }
        
        public static string FalseNorthing {
            get {
                return GetResourceString("FalseNorthing", System.Array.Empty<string>());
            }
        }
        
        public static string Feet {
            get {
                return GetResourceString("Feet", System.Array.Empty<string>());
            }
        }
        
        public static string Field {
            get {
                return GetResourceString("Field", System.Array.Empty<string>());
            }
        }
        
        public static string FieldTip {
            get {
                return GetResourceString("FieldTip", System.Array.Empty<string>());
            }
        }
        
        public static string Fitting {
            get {
                return GetResourceString("Fitting", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategy {
            get {
                return GetResourceString("FittingStrategy", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategyAdjustColumns {
            get {
                return GetResourceString("FittingStrategyAdjustColumns", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategyAdjustColumnsAndSize {
            get {
                return GetResourceString("FittingStrategyAdjustColumnsAndSize", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategyAdjustColumnsAndSizeTip {
            get {
                return GetResourceString("FittingStrategyAdjustColumnsAndSizeTip", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategyAdjustColumnsTip {
            get {
                return GetResourceString("FittingStrategyAdjustColumnsTip", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategyAdjustFrame {
            get {
                return GetResourceString("FittingStrategyAdjustFrame", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategyAdjustFrameTip {
            get {
                return GetResourceString("FittingStrategyAdjustFrameTip", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategyAdjustSize {
            get {
                return GetResourceString("FittingStrategyAdjustSize", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategyAdjustSizeTip {
            get {
                return GetResourceString("FittingStrategyAdjustSizeTip", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategyColumnsAndAdjustSizeTip {
            get {
                return GetResourceString("FittingStrategyColumnsAndAdjustSizeTip", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategyHeader {
            get {
                return GetResourceString("FittingStrategyHeader", System.Array.Empty<string>());
            }
        }
        
        public static string FittingStrategyTip {
            get {
                return GetResourceString("FittingStrategyTip", System.Array.Empty<string>());
            }
        }
        
        public static string FittingTip {
            get {
                return GetResourceString("FittingTip", System.Array.Empty<string>());
            }
        }
        
        public static string Fixed {
            get {
                return GetResourceString("Fixed", System.Array.Empty<string>());
            }
        }
        
        public static string FixedExtentToolTip {
            get {
                return GetResourceString("FixedExtentToolTip", System.Array.Empty<string>());
            }
        }
        
        public static string FlagsHeaderText {
            get {
                return GetResourceString("FlagsHeaderText", System.Array.Empty<string>());
            }
        }
        
        public static string Folder {
            get {
                return GetResourceString("Folder", System.Array.Empty<string>());
            }
        }
        
        public static string FrameOptionsTip {
            get {
                return GetResourceString("FrameOptionsTip", System.Array.Empty<string>());
            }
        }
        
        public static string GalleryBackgrounds {
            get {
                return GetResourceString("GalleryBackgrounds", System.Array.Empty<string>());
            }
        }
        
        public static string GalleryBorders {
            get {
                return GetResourceString("GalleryBorders", System.Array.Empty<string>());
            }
        }
        
        public static string GalleryShadows {
            get {
                return GetResourceString("GalleryShadows", System.Array.Empty<string>());
            }
        }
        
        public static string Gap {
            get {
                return GetResourceString("Gap", System.Array.Empty<string>());
            }
        }
        
        public static string Gaps {
            get {
                return GetResourceString("Gaps", System.Array.Empty<string>());
            }
        }
        
        public static string GCS {
            get {
                return GetResourceString("GCS", System.Array.Empty<string>());
            }
        }
        
        public static string GeneralizationOptions {
            get {
                return GetResourceString("GeneralizationOptions", System.Array.Empty<string>());
            }
        }
        
        public static string GeneralOptions {
            get {
                return GetResourceString("GeneralOptions", System.Array.Empty<string>());
            }
        }
        
        public static string GIFFile {
            get {
                return GetResourceString("GIFFile", System.Array.Empty<string>());
            }
        }
        
        public static string GraphicElements {
            get {
                return GetResourceString("GraphicElements", System.Array.Empty<string>());
            }
        }
        
        public static string GraticuleOptions {
            get {
                return GetResourceString("GraticuleOptions", System.Array.Empty<string>());
            }
        }
        
        public static string Gridlines {
            get {
                return GetResourceString("Gridlines", System.Array.Empty<string>());
            }
        }
        
        public static string GridLines1 {
            get {
                return GetResourceString("GridLines1", System.Array.Empty<string>());
            }
        }
        
        public static string GridNorth {
            get {
                return GetResourceString("GridNorth", System.Array.Empty<string>());
            }
        }
        
        public static string GridNorthTip {
            get {
                return GetResourceString("GridNorthTip", System.Array.Empty<string>());
            }
        }

        public static string Grids
        {
            get
            {
                return GetResourceString("Grids", System.Array.Empty<string>());
            }
        }

        public static string GroupElements {
            get {
                return GetResourceString("GroupElements", System.Array.Empty<string>());
            }
        }
    }
}
