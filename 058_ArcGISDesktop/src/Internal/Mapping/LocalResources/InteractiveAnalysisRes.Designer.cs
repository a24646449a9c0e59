namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class InteractiveAnalysisRes {
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.InteractiveAnalysisRes", typeof(InteractiveAnalysisRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture) ;
            for (int i = 0; i < tokens.Length; i+=2) {
                value = value.Replace(tokens[i], tokens[i+1]);
            }
            if (Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    value = System.Text.RegularExpressions.Regex.Replace(value, @"\bArcGIS Pro\b", Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                }
            }
            return value;
        }

        public static string Adding {
            get {
                return GetResourceString("Adding");
            }
        }

        public static string AddNewTemplateTooltip {
            get {
                return GetResourceString("AddNewTemplateTooltip");
            }
        }

        public static string AffectedLayers {
            get {
                return GetResourceString("AffectedLayers");
            }
        }

        public static string All {
            get {
                return GetResourceString("All");
            }
        }

        public static string AlongALine {
            get {
                return GetResourceString("AlongALine");
            }
        }

        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }

        public static string AreaCut {
            get {
                return GetResourceString("AreaCut");
            }
        }

        public static string AreaFill {
            get {
                return GetResourceString("AreaFill");
            }
        }

        public static string AverageElevation {
            get {
                return GetResourceString("AverageElevation");
            }
        }

        public static string AverageSlope {
            get {
                return GetResourceString("AverageSlope");
            }
        }

        public static string AvgLabel {
            get {
                return GetResourceString("AvgLabel");
            }
        }

        public static string Azimuth {
            get {
                return GetResourceString("Azimuth");
            }
        }

        public static string Background {
            get {
                return GetResourceString("Background");
            }
        }

        public static string Box {
            get {
                return GetResourceString("Box");
            }
        }

        public static string BrowseDLPKTooltip {
            get {
                return GetResourceString("BrowseDLPKTooltip");
            }
        }

        public static string Camera {
            get {
                return GetResourceString("Camera");
            }
        }

        public static string CalcSteepestPath {
            get {
                return GetResourceString("CalcSteepestPath");
            }
        }

        public static string CapturingView {
            get {
                return GetResourceString("CapturingView");
            }
        }

        public static string CheckMaxRise {
            get {
                return GetResourceString("CheckMaxRise");
            }
        }

        public static string Classes {
            get {
                return GetResourceString("Classes");
            }
        }

        public static string ClearAll {
            get {
                return GetResourceString("ClearAll");
            }
        }

        public static string Click {
            get {
                return GetResourceString("Click");
            }
        }

        public static string ClickViewToCreateFacingPoint {
            get {
                return GetResourceString("ClickViewToCreateFacingPoint");
            }
        }

        public static string ClickViewToCreateObserver {
            get {
                return GetResourceString("ClickViewToCreateObserver");
            }
        }

        public static string Close {
            get {
                return GetResourceString("Close");
            }
        }

        public static string CloseProfileLabel {
            get {
                return GetResourceString("CloseProfileLabel");
            }
        }

        public static string CloseProfileTooltip {
            get {
                return GetResourceString("CloseProfileTooltip");
            }
        }

        public static string CoordinateX {
            get {
                return GetResourceString("CoordinateX");
            }
        }

        public static string CoordinateY {
            get {
                return GetResourceString("CoordinateY");
            }
        }

        public static string CoordinateZ {
            get {
                return GetResourceString("CoordinateZ");
            }
        }

        public static string CountSelectedFormat {
            get {
                return GetResourceString("CountSelectedFormat");
            }
        }

        public static string ClipInwards {
            get {
                return GetResourceString("ClipInwards");
            }
        }

        public static string ClipOutwards {
            get {
                return GetResourceString("ClipOutwards");
            }
        }

        public static string Confidence {
            get {
                return GetResourceString("Confidence");
            }
        }

        public static string Create {
            get {
                return GetResourceString("Create");
            }
        }

        public static string CreateObjectDetectionFromCameraTooltip {
            get {
                return GetResourceString("CreateObjectDetectionFromCameraTooltip");
            }
        }

        public static string CreatingLayer {
            get {
                return GetResourceString("CreatingLayer");
            }
        }

        public static string CreationDate {
            get {
                return GetResourceString("CreationDate");
            }
        }

        public static string CreationMethod {
            get {
                return GetResourceString("CreationMethod");
            }
        }

        public static string CullDirection {
            get {
                return GetResourceString("CullDirection");
            }
        }

        public static string Culling {
            get {
                return GetResourceString("Culling");
            }
        }

        public static string CurrentSymbology {
            get {
                return GetResourceString("CurrentSymbology");
            }
        }

        public static string CutAndFill {
            get {
                return GetResourceString("CutAndFill");
            }
        }

        public static string CutAndFillOneClickInfo {
            get {
                return GetResourceString("CutAndFillOneClickInfo");
            }
        }

        public static string CutAndFillTwoClicksInfo {
            get {
                return GetResourceString("CutAndFillTwoClicksInfo");
            }
        }

        public static string CutFill_Cut {
            get {
                return GetResourceString("CutFill_Cut");
            }
        }

        public static string CutFill_CutColorTooltip {
            get {
                return GetResourceString("CutFill_CutColorTooltip");
            }
        }

        public static string CutFill_Fill {
            get {
                return GetResourceString("CutFill_Fill");
            }
        }

        public static string CutFill_FillColorTooltip {
            get {
                return GetResourceString("CutFill_FillColorTooltip");
            }
        }

        public static string CutFill_WireframeColorTooltip {
            get {
                return GetResourceString("CutFill_WireframeColorTooltip");
            }
        }

        public static string CutFill_WireframeFillColorTooltip {
            get {
                return GetResourceString("CutFill_WireframeFillColorTooltip");
            }
        }

        public static string CutFillExportRasterTooltip {
            get {
                return GetResourceString("CutFillExportRasterTooltip");
            }
        }

        public static string CutFillExportTooltip {
            get {
                return GetResourceString("CutFillExportTooltip");
            }
        }

        public static string CutFillFromLayerApplyTooltip {
            get {
                return GetResourceString("CutFillFromLayerApplyTooltip");
            }
        }

        public static string CutFillFromLayerTooltip {
            get {
                return GetResourceString("CutFillFromLayerTooltip");
            }
        }

        public static string CutFillPoly {
            get {
                return GetResourceString("CutFillPoly");
            }
        }

        public static string CutFillPolygonLayerTooltip {
            get {
                return GetResourceString("CutFillPolygonLayerTooltip");
            }
        }

        public static string CutFillPolyTooltip {
            get {
                return GetResourceString("CutFillPolyTooltip");
            }
        }

        public static string CutFillRect {
            get {
                return GetResourceString("CutFillRect");
            }
        }

        public static string CutFillRectTooltip {
            get {
                return GetResourceString("CutFillRectTooltip");
            }
        }

        public static string CutFillSurfaceTooltip {
            get {
                return GetResourceString("CutFillSurfaceTooltip");
            }
        }

        public static string CutOutline {
            get {
                return GetResourceString("CutOutline");
            }
        }

        public static string CycleObserverTooltip {
            get {
                return GetResourceString("CycleObserverTooltip");
            }
        }

        public static string Cylinder {
            get {
                return GetResourceString("Cylinder");
            }
        }

        public static string DeepLearningClassTooltip {
            get {
                return GetResourceString("DeepLearningClassTooltip");
            }
        }

        public static string DeepLearningLibraryMissing {
            get {
                return GetResourceString("DeepLearningLibraryMissing");
            }
        }

        public static string DeepLearningMaxOverlapTooltip {
            get {
                return GetResourceString("DeepLearningMaxOverlapTooltip");
            }
        }

        public static string DeepLearningMinConfLevelTooltip {
            get {
                return GetResourceString("DeepLearningMinConfLevelTooltip");
            }
        }

        public static string DeepLearningModel {
            get {
                return GetResourceString("DeepLearningModel");
            }
        }

        public static string DeepLearningModelTooltip {
            get {
                return GetResourceString("DeepLearningModelTooltip");
            }
        }

        public static string DeepLearningGenericObject {
            get {
                return GetResourceString("DeepLearningGenericObject");
            }
        }

        public static string DeepLearningPackage {
            get {
                return GetResourceString("DeepLearningPackage");
            }
        }

        public static string DeleteItemTooltip {
            get {
                return GetResourceString("DeleteItemTooltip");
            }
        }

        public static string DeletePreset {
            get {
                return GetResourceString("DeletePreset");
            }
        }

        public static string DeleteTemplateTooltip {
            get {
                return GetResourceString("DeleteTemplateTooltip");
            }
        }

        public static string Depth {
            get {
                return GetResourceString("Depth");
            }
        }

        public static string Description {
            get {
                return GetResourceString("Description");
            }
        }

        public static string Detatch {
            get {
                return GetResourceString("Detatch");
            }
        }

        public static string DetatchSliceFromCameraTooltip {
            get {
                return GetResourceString("DetatchSliceFromCameraTooltip");
            }
        }

        public static string DetectFromCamera {
            get {
                return GetResourceString("DetectFromCamera");
            }
        }

        public static string DetectingObjects {
            get {
                return GetResourceString("DetectingObjects");
            }
        }

        public static string DetectObjectFeatureLayerTooltip {
            get {
                return GetResourceString("DetectObjectFeatureLayerTooltip");
            }
        }

        public static string Dimension {
            get {
                return GetResourceString("Dimension");
            }
        }

        public static string Dimensions {
            get {
                return GetResourceString("Dimensions");
            }
        }

        public static string Direction {
            get {
                return GetResourceString("Direction");
            }
        }

        public static string Distance {
            get {
                return GetResourceString("Distance");
            }
        }

        public static string DistanceCurrent {
            get {
                return GetResourceString("DistanceCurrent");
            }
        }

        public static string DistanceTotal {
            get {
                return GetResourceString("DistanceTotal");
            }
        }

        public static string DistanceUnits {
            get {
                return GetResourceString("DistanceUnits");
            }
        }

        public static string DistanceUnitsTooltip {
            get {
                return GetResourceString("DistanceUnitsTooltip");
            }
        }

        public static string Elevation {
            get {
                return GetResourceString("Elevation");
            }
        }

        public static string ElevationChange {
            get {
                return GetResourceString("ElevationChange");
            }
        }

        public static string ElevationProfile {
            get {
                return GetResourceString("ElevationProfile");
            }
        }

        public static string ElevationProfileExportTooltip {
            get {
                return GetResourceString("ElevationProfileExportTooltip");
            }
        }

        public static string ElevationProfileFromLineApplyTooltip {
            get {
                return GetResourceString("ElevationProfileFromLineApplyTooltip");
            }
        }

        public static string ElevationProfileFromLineTooltip {
            get {
                return GetResourceString("ElevationProfileFromLineTooltip");
            }
        }

        public static string ElevationProfileFromLineLayerTooltip {
            get {
                return GetResourceString("ElevationProfileFromLineLayerTooltip");
            }
        }

        public static string ElevationProfileTooltip {
            get {
                return GetResourceString("ElevationProfileTooltip");
            }
        }

        public static string ElevationProfileTwoClicksInfo {
            get {
                return GetResourceString("ElevationProfileTwoClicksInfo");
            }
        }

        public static string Excluded {
            get {
                return GetResourceString("Excluded");
            }
        }

        public static string ExportAsFeatures {
            get {
                return GetResourceString("ExportAsFeatures");
            }
        }

        public static string ExportAsRaster {
            get {
                return GetResourceString("ExportAsRaster");
            }
        }

        public static string ExportCSV {
            get {
                return GetResourceString("ExportCSV");
            }
        }

        public static string ExportCSVTooltip {
            get {
                return GetResourceString("ExportCSVTooltip");
            }
        }

        public static string ExportCutFill {
            get {
                return GetResourceString("ExportCutFill");
            }
        }

        public static string ExportFailedAddFields {
            get {
                return GetResourceString("ExportFailedAddFields");
            }
        }

        public static string ExportFailedCreateFeatureClass {
            get {
                return GetResourceString("ExportFailedCreateFeatureClass");
            }
        }

        public static string ExportFailedCreateTable {
            get {
                return GetResourceString("ExportFailedCreateTable");
            }
        }

        public static string ExportFailedTitle {
            get {
                return GetResourceString("ExportFailedTitle");
            }
        }

        public static string ExportFeature {
            get {
                return GetResourceString("ExportFeature");
            }
        }

        public static string ExportFeatureTooltip {
            get {
                return GetResourceString("ExportFeatureTooltip");
            }
        }

        public static string ExportGDB {
            get {
                return GetResourceString("ExportGDB");
            }
        }

        public static string ExportGDBTooltip {
            get {
                return GetResourceString("ExportGDBTooltip");
            }
        }

        public static string ExportGraph {
            get {
                return GetResourceString("ExportGraph");
            }
        }

        public static string ExportImage {
            get {
                return GetResourceString("ExportImage");
            }
        }

        public static string ExportImageTooltip {
            get {
                return GetResourceString("ExportImageTooltip");
            }
        }

        public static string ExportLineOfSightLines {
            get {
                return GetResourceString("ExportLineOfSightLines");
            }
        }

        public static string ExportPresets {
            get {
                return GetResourceString("ExportPresets");
            }
        }

        public static string ExportSlicePoints {
            get {
                return GetResourceString("ExportSlicePoints");
            }
        }

        public static string ExportThreatDomePoints {
            get {
                return GetResourceString("ExportThreatDomePoints");
            }
        }

        public static string ExportViewshedPoints {
            get {
                return GetResourceString("ExportViewshedPoints");
            }
        }

        public static string FaceBackward {
            get {
                return GetResourceString("FaceBackward");
            }
        }

        public static string FaceForward {
            get {
                return GetResourceString("FaceForward");
            }
        }

        public static string FaceLeft {
            get {
                return GetResourceString("FaceLeft");
            }
        }

        public static string FaceRight {
            get {
                return GetResourceString("FaceRight");
            }
        }

        public static string FaceTowardsCamera {
            get {
                return GetResourceString("FaceTowardsCamera");
            }
        }

        public static string FaceTowardsFeature {
            get {
                return GetResourceString("FaceTowardsFeature");
            }
        }

        public static string FacingDirection {
            get {
                return GetResourceString("FacingDirection");
            }
        }

        public static string FeatureLayer {
            get {
                return GetResourceString("FeatureLayer");
            }
        }

        public static string FilterResults {
            get {
                return GetResourceString("FilterResults");
            }
        }

        public static string FromLayer {
            get {
                return GetResourceString("FromLayer");
            }
        }

        public static string FullExtent {
            get {
                return GetResourceString("FullExtent");
            }
        }

        public static string FullExtentTooltip {
            get {
                return GetResourceString("FullExtentTooltip");
            }
        }

        public static string GainLabel {
            get {
                return GetResourceString("GainLabel");
            }
        }

        public static string GeometryType {
            get {
                return GetResourceString("GeometryType");
            }
        }

        public static string GlobalProperties {
            get {
                return GetResourceString("GlobalProperties");
            }
        }

        public static string Graph {
            get {
                return GetResourceString("Graph");
            }
        }

        public static string GroundMissing {
            get {
                return GetResourceString("GroundMissing");
            }
        }

        public static string Height {
            get {
                return GetResourceString("Height");
            }
        }

        public static string Highlight {
            get {
                return GetResourceString("Highlight");
            }
        }

        public static string Horizontal {
            get {
                return GetResourceString("Horizontal");
            }
        }

        public static string HorizontalAngle {
            get {
                return GetResourceString("HorizontalAngle");
            }
        }

        public static string HorizontalBoundingBox {
            get {
                return GetResourceString("HorizontalBoundingBox");
            }
        }

        public static string ImportPresets {
            get {
                return GetResourceString("ImportPresets");
            }
        }

        public static string Included {
            get {
                return GetResourceString("Included");
            }
        }

        public static string InitialViewpoint {
            get {
                return GetResourceString("InitialViewpoint");
            }
        }

        public static string InteractiveClick {
            get {
                return GetResourceString("InteractiveClick");
            }
        }

        public static string InteractiveClickInfo {
            get {
                return GetResourceString("InteractiveClickInfo");
            }
        }

        public static string InteractiveDetection {
            get {
                return GetResourceString("InteractiveDetection");
            }
        }

        public static string InteractiveOrientation {
            get {
                return GetResourceString("InteractiveOrientation");
            }
        }

        public static string InteractiveOrientationInfo {
            get {
                return GetResourceString("InteractiveOrientationInfo");
            }
        }

        public static string InteractivePlane {
            get {
                return GetResourceString("InteractivePlane");
            }
        }

        public static string InteractivePlaneHorizontalInfo {
            get {
                return GetResourceString("InteractivePlaneHorizontalInfo");
            }
        }

        public static string InteractivePlaneVerticalInfo {
            get {
                return GetResourceString("InteractivePlaneVerticalInfo");
            }
        }

        public static string ItemLimitReached {
            get {
                return GetResourceString("ItemLimitReached");
            }
        }

        public static string ItemNameTooltip {
            get {
                return GetResourceString("ItemNameTooltip");
            }
        }

        public static string KeepAllPaths {
            get {
                return GetResourceString("KeepAllPaths");
            }
        }

        public static string KeepAllPathsTooltip {
            get {
                return GetResourceString("KeepAllPathsTooltip");
            }
        }

        public static string Label {
            get {
                return GetResourceString("Label");
            }
        }

        public static string LayerLabel {
            get {
                return GetResourceString("LayerLabel");
            }
        }

        public static string LayerSearchTooltip {
            get {
                return GetResourceString("LayerSearchTooltip");
            }
        }

        public static string Line {
            get {
                return GetResourceString("Line");
            }
        }

        public static string LineLayer {
            get {
                return GetResourceString("LineLayer");
            }
        }

        public static string LineOfSight {
            get {
                return GetResourceString("LineOfSight");
            }
        }

        public static string LineOfSightWidth {
            get {
                return GetResourceString("LineOfSightWidth");
            }
        }

        public static string LineOther {
            get {
                return GetResourceString("LineOther");
            }
        }

        public static string LineSelected {
            get {
                return GetResourceString("LineSelected");
            }
        }

        public static string LoadingModel {
            get {
                return GetResourceString("LoadingModel");
            }
        }

        public static string LoadTemplateGalleryTooltip {
            get {
                return GetResourceString("LoadTemplateGalleryTooltip");
            }
        }

        public static string LocationPoint {
            get {
                return GetResourceString("LocationPoint");
            }
        }

        public static string LOSAlongALineLineLayerTooltip {
            get {
                return GetResourceString("LOSAlongALineLineLayerTooltip");
            }
        }

        public static string LOSAlongLineApplyTooltip {
            get {
                return GetResourceString("LOSAlongLineApplyTooltip");
            }
        }

        public static string LOSCycleTargetTooltip {
            get {
                return GetResourceString("LOSCycleTargetTooltip");
            }
        }

        public static string LOSExportTooltip {
            get {
                return GetResourceString("LOSExportTooltip");
            }
        }

        public static string LOSFromCameraClickInfo {
            get {
                return GetResourceString("LOSFromCameraClickInfo");
            }
        }

        public static string LOSFromCameraMultiClickInfo {
            get {
                return GetResourceString("LOSFromCameraMultiClickInfo");
            }
        }

        public static string LOSFromCamTargetTooltip {
            get {
                return GetResourceString("LOSFromCamTargetTooltip");
            }
        }

        public static string LOSFromLayerApplyTooltip {
            get {
                return GetResourceString("LOSFromLayerApplyTooltip");
            }
        }

        public static string LOSFromLayerLineLayerTooltip {
            get {
                return GetResourceString("LOSFromLayerLineLayerTooltip");
            }
        }

        public static string LOSFromLayerTooltip {
            get {
                return GetResourceString("LOSFromLayerTooltip");
            }
        }

        public static string LOSInteractiveClickInfo {
            get {
                return GetResourceString("LOSInteractiveClickInfo");
            }
        }

        public static string LOSInteractiveMultiClickInfo {
            get {
                return GetResourceString("LOSInteractiveMultiClickInfo");
            }
        }

        public static string LOSInteractivePlacementTargetTooltip {
            get {
                return GetResourceString("LOSInteractivePlacementTargetTooltip");
            }
        }

        public static string LOSInteractivePlacementTooltip {
            get {
                return GetResourceString("LOSInteractivePlacementTooltip");
            }
        }

        public static string LOSMaxDistance {
            get {
                return GetResourceString("LOSMaxDistance");
            }
        }

        public static string LOSMaxDistanceTooltip {
            get {
                return GetResourceString("LOSMaxDistanceTooltip");
            }
        }

        public static string LOSMaximumDistanceTooltip {
            get {
                return GetResourceString("LOSMaximumDistanceTooltip");
            }
        }

        public static string LOSMinimumDistanceTooltip {
            get {
                return GetResourceString("LOSMinimumDistanceTooltip");
            }
        }

        public static string LOSNotVisibleColorTooltip {
            get {
                return GetResourceString("LOSNotVisibleColorTooltip");
            }
        }

        public static string LOSNumberOfTargetsTooltip {
            get {
                return GetResourceString("LOSNumberOfTargetsTooltip");
            }
        }

        public static string LOSObserverFromCameraTooltip {
            get {
                return GetResourceString("LOSObserverFromCameraTooltip");
            }
        }

        public static string LOSObserverTooltip {
            get {
                return GetResourceString("LOSObserverTooltip");
            }
        }

        public static string LOSObserverVerticalOffsetTooltip {
            get {
                return GetResourceString("LOSObserverVerticalOffsetTooltip");
            }
        }

        public static string LOSOutOfRangeColorTooltip {
            get {
                return GetResourceString("LOSOutOfRangeColorTooltip");
            }
        }

        public static string LossLabel {
            get {
                return GetResourceString("LossLabel");
            }
        }

        public static string LOSSegmentLengthTooltip {
            get {
                return GetResourceString("LOSSegmentLengthTooltip");
            }
        }

        public static string LOSTargetsAlongALineTooltip {
            get {
                return GetResourceString("LOSTargetsAlongALineTooltip");
            }
        }

        public static string LOSTargetVerticalOffsetTooltip {
            get {
                return GetResourceString("LOSTargetVerticalOffsetTooltip");
            }
        }

        public static string LOSVisibleColorTooltip {
            get {
                return GetResourceString("LOSVisibleColorTooltip");
            }
        }

        public static string LOSWidthTooltip {
            get {
                return GetResourceString("LOSWidthTooltip");
            }
        }

        public static string LOSWireframeColorTooltip {
            get {
                return GetResourceString("LOSWireframeColorTooltip");
            }
        }

        public static string MagFOV {
            get {
                return GetResourceString("MagFOV");
            }
        }

        public static string MagHeight {
            get {
                return GetResourceString("MagHeight");
            }
        }

        public static string Magnifier {
            get {
                return GetResourceString("Magnifier");
            }
        }

        public static string MagPercent {
            get {
                return GetResourceString("MagPercent");
            }
        }

        public static string MagPinCamera {
            get {
                return GetResourceString("MagPinCamera");
            }
        }

        public static string MagScale {
            get {
                return GetResourceString("MagScale");
            }
        }

        public static string Maximum {
            get {
                return GetResourceString("Maximum");
            }
        }

        public static string MaxDistance {
            get {
                return GetResourceString("MaxDistance");
            }
        }

        public static string MaxDistanceFieldName {
            get {
                return GetResourceString("MaxDistanceFieldName");
            }
        }

        public static string MaximumDistance {
            get {
                return GetResourceString("MaximumDistance");
            }
        }

        public static string MaximumElevation {
            get {
                return GetResourceString("MaximumElevation");
            }
        }

        public static string MaximumSlope {
            get {
                return GetResourceString("MaximumSlope");
            }
        }

        public static string MaximumZ {
            get {
                return GetResourceString("MaximumZ");
            }
        }

        public static string MaxLabel {
            get {
                return GetResourceString("MaxLabel");
            }
        }

        public static string MaxOverlapThreshold {
            get {
                return GetResourceString("MaxOverlapThreshold");
            }
        }

        public static string MaxRise {
            get {
                return GetResourceString("MaxRise");
            }
        }

        public static string MaxRiseTooltip {
            get {
                return GetResourceString("MaxRiseTooltip");
            }
        }

        public static string MinConfidenceLevel {
            get {
                return GetResourceString("MinConfidenceLevel");
            }
        }

        public static string Minimum {
            get {
                return GetResourceString("Minimum");
            }
        }

        public static string MinDistance {
            get {
                return GetResourceString("MinDistance");
            }
        }

        public static string MinDistanceFieldName {
            get {
                return GetResourceString("MinDistanceFieldName");
            }
        }

        public static string MinimumDistance {
            get {
                return GetResourceString("MinimumDistance");
            }
        }

        public static string MinimumElevation {
            get {
                return GetResourceString("MinimumElevation");
            }
        }

        public static string MinimumZ {
            get {
                return GetResourceString("MinimumZ");
            }
        }

        public static string MinLabel {
            get {
                return GetResourceString("MinLabel");
            }
        }

        public static string Model {
            get {
                return GetResourceString("Model");
            }
        }

        public static string MoveForward {
            get {
                return GetResourceString("MoveForward");
            }
        }

        public static string MoveForwardTooltip {
            get {
                return GetResourceString("MoveForwardTooltip");
            }
        }

        public static string MoveBackward {
            get {
                return GetResourceString("MoveBackward");
            }
        }

        public static string MoveBackwardTooltip {
            get {
                return GetResourceString("MoveBackwardTooltip");
            }
        }

        public static string Multiple {
            get {
                return GetResourceString("Multiple");
            }
        }

        public static string MultipleCoverage {
            get {
                return GetResourceString("MultipleCoverage");
            }
        }

        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }

        public static string NotVisible {
            get {
                return GetResourceString("NotVisible");
            }
        }

        public static string NumberOfTargets {
            get {
                return GetResourceString("NumberOfTargets");
            }
        }

        public static string NumberOfViewsheds {
            get {
                return GetResourceString("NumberOfViewsheds");
            }
        }

        public static string ObjectDetection {
            get {
                return GetResourceString("ObjectDetection");
            }
        }

        public static string ObjectDetectionDescriptionTooltip {
            get {
                return GetResourceString("ObjectDetectionDescriptionTooltip");
            }
        }

        public static string ObjectDetectionFromCameraInfo {
            get {
                return GetResourceString("ObjectDetectionFromCameraInfo");
            }
        }

        public static string ObjectDetectionFromCameraTooltip {
            get {
                return GetResourceString("ObjectDetectionFromCameraTooltip");
            }
        }

        public static string ObjectDetectionGenericClickInfo {
            get {
                return GetResourceString("ObjectDetectionGenericClickInfo");
            }
        }

        public static string ObjectDetectionGenericClickTooltip {
            get {
                return GetResourceString("ObjectDetectionGenericClickTooltip");
            }
        }

        public static string ObjectDetectionMaximumDistanceTooltip {
            get {
                return GetResourceString("ObjectDetectionMaximumDistanceTooltip");
            }
        }

        public static string ObjectDetectionMaxHeightTooltip {
            get {
                return GetResourceString("ObjectDetectionMaxHeightTooltip");
            }
        }

        public static string ObjectDetectionMaxWidthTooltip {
            get {
                return GetResourceString("ObjectDetectionMaxWidthTooltip");
            }
        }

        public static string ObjectDetectionMinHeightTooltip {
            get {
                return GetResourceString("ObjectDetectionMinHeightTooltip");
            }
        }

        public static string ObjectDetectionMinWidthTooltip {
            get {
                return GetResourceString("ObjectDetectionMinWidthTooltip");
            }
        }

        public static string ObjectDetectionOrientationTooltip {
            get {
                return GetResourceString("ObjectDetectionOrientationTooltip");
            }
        }

        public static string ObjectDetectionRepositionInfo {
            get {
                return GetResourceString("ObjectDetectionRepositionInfo");
            }
        }

        public static string Observer {
            get {
                return GetResourceString("Observer");
            }
        }

        public static string ObserverID {
            get {
                return GetResourceString("ObserverID");
            }
        }

        public static string Offset {
            get {
                return GetResourceString("Offset");
            }
        }

        public static string OptionsHide {
            get {
                return GetResourceString("OptionsHide");
            }
        }

        public static string OptionsShow {
            get {
                return GetResourceString("OptionsShow");
            }
        }

        public static string Other {
            get {
                return GetResourceString("Other");
            }
        }

        public static string OutOfRange {
            get {
                return GetResourceString("OutOfRange");
            }
        }

        public static string Output {
            get {
                return GetResourceString("Output");
            }
        }

        public static string OutputFeatureClass {
            get {
                return GetResourceString("OutputFeatureClass");
            }
        }

        public static string OutputTableName {
            get {
                return GetResourceString("OutputTableName");
            }
        }

        public static string PlaneDirection {
            get {
                return GetResourceString("PlaneDirection");
            }
        }

        public static string PointLayer {
            get {
                return GetResourceString("PointLayer");
            }
        }

        public static string PointOfInterestLayer {
            get {
                return GetResourceString("PointOfInterestLayer");
            }
        }

        public static string PolygonLayer {
            get {
                return GetResourceString("PolygonLayer");
            }
        }

        public static string ProcessUsingGPU {
            get {
                return GetResourceString("ProcessUsingGPU");
            }
        }

        public static string ProcessUsingGPUTooltip {
            get {
                return GetResourceString("ProcessUsingGPUTooltip");
            }
        }

        public static string Profile_BackgroundColorTooltip {
            get {
                return GetResourceString("Profile_BackgroundColorTooltip");
            }
        }

        public static string Profile_GraphColorTooltip {
            get {
                return GetResourceString("Profile_GraphColorTooltip");
            }
        }

        public static string Profile_HighlightColorTooltip {
            get {
                return GetResourceString("Profile_HighlightColorTooltip");
            }
        }

        public static string Profile_LineColorTooltip {
            get {
                return GetResourceString("Profile_LineColorTooltip");
            }
        }

        public static string ProfileViewAlongSelectedLine {
            get {
                return GetResourceString("ProfileViewAlongSelectedLine");
            }
        }

        public static string ProfileViewNoSelectedLine {
            get {
                return GetResourceString("ProfileViewNoSelectedLine");
            }
        }

        public static string Properties {
            get {
                return GetResourceString("Properties");
            }
        }

        public static string Radius {
            get {
                return GetResourceString("Radius");
            }
        }

        public static string RepositionCamera {
            get {
                return GetResourceString("RepositionCamera");
            }
        }

        public static string RepositionCameraTooltip {
            get {
                return GetResourceString("RepositionCameraTooltip");
            }
        }

        public static string RestoreDefaults {
            get {
                return GetResourceString("RestoreDefaults");
            }
        }

        public static string RestoreGlobalDefaultsTooltip {
            get {
                return GetResourceString("RestoreGlobalDefaultsTooltip");
            }
        }

        public static string ReverseDirection {
            get {
                return GetResourceString("ReverseDirection");
            }
        }

        public static string Rotation {
            get {
                return GetResourceString("Rotation");
            }
        }

        public static string SaveNewPreset {
            get {
                return GetResourceString("SaveNewPreset");
            }
        }

        public static string SavePreset {
            get {
                return GetResourceString("SavePreset");
            }
        }

        public static string SaveTemplateGalleryTooltip {
            get {
                return GetResourceString("SaveTemplateGalleryTooltip");
            }
        }

        public static string SceneNeeded {
            get {
                return GetResourceString("SceneNeeded");
            }
        }

        public static string SegmentLength {
            get {
                return GetResourceString("SegmentLength");
            }
        }

        public static string SelectAll {
            get {
                return GetResourceString("SelectAll");
            }
        }

        public static string SelectAllTooltip {
            get {
                return GetResourceString("SelectAllTooltip");
            }
        }

        public static string SelectDeepLearningPackage {
            get {
                return GetResourceString("SelectDeepLearningPackage");
            }
        }

        public static string SelectFeature {
            get {
                return GetResourceString("SelectFeature");
            }
        }

        public static string SelectLine {
            get {
                return GetResourceString("SelectLine");
            }
        }

        public static string SelectLineLayer {
            get {
                return GetResourceString("SelectLineLayer");
            }
        }

        public static string SelectPoint {
            get {
                return GetResourceString("SelectPoint");
            }
        }

        public static string SelectPointLayer {
            get {
                return GetResourceString("SelectPointLayer");
            }
        }

        public static string SelectPolygonLayer {
            get {
                return GetResourceString("SelectPolygonLayer");
            }
        }

        public static string Settings {
            get {
                return GetResourceString("Settings");
            }
        }

        public static string SettingsTooltip {
            get {
                return GetResourceString("SettingsTooltip");
            }
        }

        public static string Shape {
            get {
                return GetResourceString("Shape");
            }
        }

        public static string ShowEditOverlay {
            get {
                return GetResourceString("ShowEditOverlay");
            }
        }

        public static string ShowEditOverlayTooltip {
            get {
                return GetResourceString("ShowEditOverlayTooltip");
            }
        }

        public static string ShowLOSInViewDistance {
            get {
                return GetResourceString("ShowLOSInViewDistance");
            }
        }

        public static string ShowLOSInViewDistanceTooltip {
            get {
                return GetResourceString("ShowLOSInViewDistanceTooltip");
            }
        }

        public static string ShowPathInProfile {
            get {
                return GetResourceString("ShowPathInProfile");
            }
        }

        public static string ShowPathInProfileTooltip {
            get {
                return GetResourceString("ShowPathInProfileTooltip");
            }
        }

        public static string Single {
            get {
                return GetResourceString("Single");
            }
        }

        public static string Slice {
            get {
                return GetResourceString("Slice");
            }
        }

        public static string SliceBox {
            get {
                return GetResourceString("SliceBox");
            }
        }

        public static string SliceCutOutlineColorTooltip {
            get {
                return GetResourceString("SliceCutOutlineColorTooltip");
            }
        }

        public static string SliceCylinder {
            get {
                return GetResourceString("SliceCylinder");
            }
        }

        public static string SliceDepthFromCameraTooltip {
            get {
                return GetResourceString("SliceDepthFromCameraTooltip");
            }
        }

        public static string SliceDepthTooltip {
            get {
                return GetResourceString("SliceDepthTooltip");
            }
        }

        public static string SliceExportTooltip {
            get {
                return GetResourceString("SliceExportTooltip");
            }
        }

        public static string SliceFromCamera {
            get {
                return GetResourceString("SliceFromCamera");
            }
        }

        public static string SliceFromCameraInfo {
            get {
                return GetResourceString("SliceFromCameraInfo");
            }
        }

        public static string SliceFromCameraTooltip {
            get {
                return GetResourceString("SliceFromCameraTooltip");
            }
        }

        public static string SliceFromFeature {
            get {
                return GetResourceString("SliceFromFeature");
            }
        }

        public static string SliceFromFeatureInfo {
            get {
                return GetResourceString("SliceFromFeatureInfo");
            }
        }

        public static string SliceFromFeatureTooltip {
            get {
                return GetResourceString("SliceFromFeatureTooltip");
            }
        }

        public static string SliceFromLayerApplyTooltip {
            get {
                return GetResourceString("SliceFromLayerApplyTooltip");
            }
        }

        public static string SliceFromLayerTooltip {
            get {
                return GetResourceString("SliceFromLayerTooltip");
            }
        }

        public static string SliceHeadingTooltip {
            get {
                return GetResourceString("SliceHeadingTooltip");
            }
        }

        public static string SliceHeightTooltip {
            get {
                return GetResourceString("SliceHeightTooltip");
            }
        }

        public static string SliceInteractivePlaneTooltip {
            get {
                return GetResourceString("SliceInteractivePlaneTooltip");
            }
        }

        public static string SliceLayersTooltip {
            get {
                return GetResourceString("SliceLayersTooltip");
            }
        }

        public static string SlicePlaneDirectionTooltip {
            get {
                return GetResourceString("SlicePlaneDirectionTooltip");
            }
        }

        public static string SlicePointLayerTooltip {
            get {
                return GetResourceString("SlicePointLayerTooltip");
            }
        }

        public static string SliceRadiusTooltip {
            get {
                return GetResourceString("SliceRadiusTooltip");
            }
        }

        public static string SliceRect {
            get {
                return GetResourceString("SliceRect");
            }
        }

        public static string SliceShapeBoxInfo {
            get {
                return GetResourceString("SliceShapeBoxInfo");
            }
        }

        public static string SliceShapeCylinderInfo {
            get {
                return GetResourceString("SliceShapeCylinderInfo");
            }
        }

        public static string SliceShapeSphereInfo {
            get {
                return GetResourceString("SliceShapeSphereInfo");
            }
        }

        public static string SliceShapeTooltip {
            get {
                return GetResourceString("SliceShapeTooltip");
            }
        }

        public static string SliceSphere {
            get {
                return GetResourceString("SliceSphere");
            }
        }

        public static string SliceTiltTooltip {
            get {
                return GetResourceString("SliceTiltTooltip");
            }
        }

        public static string SliceVolume {
            get {
                return GetResourceString("SliceVolume");
            }
        }

        public static string SliceVolumeTooltip {
            get {
                return GetResourceString("SliceVolumeTooltip");
            }
        }

        public static string SliceWidthTooltip {
            get {
                return GetResourceString("SliceWidthTooltip");
            }
        }

        public static string SliceWireframeColorTooltip {
            get {
                return GetResourceString("SliceWireframeColorTooltip");
            }
        }

        public static string Slope {
            get {
                return GetResourceString("Slope");
            }
        }

        public static string Sort {
            get {
                return GetResourceString("Sort");
            }
        }

        public static string SortAToZ {
            get {
                return GetResourceString("SortAToZ");
            }
        }

        public static string SortZToA {
            get {
                return GetResourceString("SortZToA");
            }
        }

        public static string Sphere {
            get {
                return GetResourceString("Sphere");
            }
        }

        public static string Starting {
            get {
                return GetResourceString("Starting");
            }
        }

        public static string Statistics {
            get {
                return GetResourceString("Statistics");
            }
        }

        public static string SteepestPath {
            get {
                return GetResourceString("SteepestPath");
            }
        }

        public static string SteepestPathExportTooltip {
            get {
                return GetResourceString("SteepestPathExportTooltip");
            }
        }

        public static string SteepestPathFromLastPoint {
            get {
                return GetResourceString("SteepestPathFromLastPoint");
            }
        }

        public static string SteepestPathFromLastPointTooltip {
            get {
                return GetResourceString("SteepestPathFromLastPointTooltip");
            }
        }

        public static string SteepestPathFromLayerApplyTooltip {
            get {
                return GetResourceString("SteepestPathFromLayerApplyTooltip");
            }
        }

        public static string SteepestPathFromLayerTooltip {
            get {
                return GetResourceString("SteepestPathFromLayerTooltip");
            }
        }

        public static string SteepestPathInteractivePlacementTooltip {
            get {
                return GetResourceString("SteepestPathInteractivePlacementTooltip");
            }
        }

        public static string SteepestPathLineColorTooltip {
            get {
                return GetResourceString("SteepestPathLineColorTooltip");
            }
        }

        public static string SteepestPathOneClickInfo {
            get {
                return GetResourceString("SteepestPathOneClickInfo");
            }
        }

        public static string SteepestPathPointLayerTooltip {
            get {
                return GetResourceString("SteepestPathPointLayerTooltip");
            }
        }

        public static string StepOffset {
            get {
                return GetResourceString("StepOffset");
            }
        }

        public static string StepOffsetTooltip {
            get {
                return GetResourceString("StepOffsetTooltip");
            }
        }

        public static string Surface {
            get {
                return GetResourceString("Surface");
            }
        }

        public static string Symbology {
            get {
                return GetResourceString("Symbology");
            }
        }

        public static string SymbologyTooltip {
            get {
                return GetResourceString("SymbologyTooltip");
            }
        }

        public static string Target {
            get {
                return GetResourceString("Target");
            }
        }

        public static string TargetCoordinateX {
            get {
                return GetResourceString("TargetCoordinateX");
            }
        }

        public static string TargetCoordinateY {
            get {
                return GetResourceString("TargetCoordinateY");
            }
        }

        public static string TargetCoordinateZ {
            get {
                return GetResourceString("TargetCoordinateZ");
            }
        }

        public static string TargetsAlongALine {
            get {
                return GetResourceString("TargetsAlongALine");
            }
        }

        public static string TDOneClickInfo {
            get {
                return GetResourceString("TDOneClickInfo");
            }
        }

        public static string TDTwoClicks {
            get {
                return GetResourceString("TDTwoClicks");
            }
        }

        public static string TDTwoClicksInfo {
            get {
                return GetResourceString("TDTwoClicksInfo");
            }
        }

        public static string ThreatDome {
            get {
                return GetResourceString("ThreatDome");
            }
        }

        public static string ThreatDomeExportTooltip {
            get {
                return GetResourceString("ThreatDomeExportTooltip");
            }
        }

        public static string ThreatDomeFromLayerApplyTooltip {
            get {
                return GetResourceString("ThreatDomeFromLayerApplyTooltip");
            }
        }

        public static string ThreatDomeFromLayerTooltip {
            get {
                return GetResourceString("ThreatDomeFromLayerTooltip");
            }
        }

        public static string ThreatDomeInteractivePlacementTooltip {
            get {
                return GetResourceString("ThreatDomeInteractivePlacementTooltip");
            }
        }

        public static string ThreatDomeInteractiveSizeTooltip {
            get {
                return GetResourceString("ThreatDomeInteractiveSizeTooltip");
            }
        }

        public static string ThreatDomeMaximumDistanceTooltip {
            get {
                return GetResourceString("ThreatDomeMaximumDistanceTooltip");
            }
        }

        public static string ThreatDomeMinimumDistanceTooltip {
            get {
                return GetResourceString("ThreatDomeMinimumDistanceTooltip");
            }
        }

        public static string ThreatDomeNotVisibleColorTooltip {
            get {
                return GetResourceString("ThreatDomeNotVisibleColorTooltip");
            }
        }

        public static string ThreatDomePointLayerTooltip {
            get {
                return GetResourceString("ThreatDomePointLayerTooltip");
            }
        }

        public static string ThreatDomeVerticalOffsetTooltip {
            get {
                return GetResourceString("ThreatDomeVerticalOffsetTooltip");
            }
        }

        public static string ThreatDomeVisibleColorTooltip {
            get {
                return GetResourceString("ThreatDomeVisibleColorTooltip");
            }
        }

        public static string ThreatDomeWireframeColorTooltip {
            get {
                return GetResourceString("ThreatDomeWireframeColorTooltip");
            }
        }

        public static string Tilt {
            get {
                return GetResourceString("Tilt");
            }
        }

        public static string TOCOrder {
            get {
                return GetResourceString("TOCOrder");
            }
        }

        public static string Type {
            get {
                return GetResourceString("Type");
            }
        }

        public static string UndoAddCutAndFill {
            get {
                return GetResourceString("UndoAddCutAndFill");
            }
        }

        public static string UndoAddLOS {
            get {
                return GetResourceString("UndoAddLOS");
            }
        }

        public static string UndoAddLOSTarget {
            get {
                return GetResourceString("UndoAddLOSTarget");
            }
        }

        public static string UndoAddSlice {
            get {
                return GetResourceString("UndoAddSlice");
            }
        }

        public static string UndoAddViewDome {
            get {
                return GetResourceString("UndoAddViewDome");
            }
        }

        public static string UndoAddViewshed {
            get {
                return GetResourceString("UndoAddViewshed");
            }
        }

        public static string UndoDeleteCutAndFill {
            get {
                return GetResourceString("UndoDeleteCutAndFill");
            }
        }

        public static string UndoDeleteLOS {
            get {
                return GetResourceString("UndoDeleteLOS");
            }
        }

        public static string UndoDeleteLOSTarget {
            get {
                return GetResourceString("UndoDeleteLOSTarget");
            }
        }

        public static string UndoDeleteSlice {
            get {
                return GetResourceString("UndoDeleteSlice");
            }
        }

        public static string UndoDeleteViewDome {
            get {
                return GetResourceString("UndoDeleteViewDome");
            }
        }

        public static string UndoDeleteViewshed {
            get {
                return GetResourceString("UndoDeleteViewshed");
            }
        }

        public static string UndoEATUpdate {
            get {
                return GetResourceString("UndoEATUpdate");
            }
        }

        public static string UndoUpdateCutAndFill {
            get {
                return GetResourceString("UndoUpdateCutAndFill");
            }
        }

        public static string UndoUpdateLOSDistance {
            get {
                return GetResourceString("UndoUpdateLOSDistance");
            }
        }

        public static string UndoUpdateLOSPosition {
            get {
                return GetResourceString("UndoUpdateLOSPosition");
            }
        }

        public static string UndoUpdateSliceDirection {
            get {
                return GetResourceString("UndoUpdateSliceDirection");
            }
        }

        public static string UndoUpdateSlicePosition {
            get {
                return GetResourceString("UndoUpdateSlicePosition");
            }
        }

        public static string UndoUpdateSliceRotation {
            get {
                return GetResourceString("UndoUpdateSliceRotation");
            }
        }

        public static string UndoUpdateSliceSize {
            get {
                return GetResourceString("UndoUpdateSliceSize");
            }
        }

        public static string UndoUpdateViewDomeDistance {
            get {
                return GetResourceString("UndoUpdateViewDomeDistance");
            }
        }

        public static string UndoUpdateViewDomePosition {
            get {
                return GetResourceString("UndoUpdateViewDomePosition");
            }
        }

        public static string UndoUpdateViewshedDistance {
            get {
                return GetResourceString("UndoUpdateViewshedDistance");
            }
        }

        public static string UndoUpdateViewshedPosition {
            get {
                return GetResourceString("UndoUpdateViewshedPosition");
            }
        }

        public static string UndoUpdateViewshedRotation {
            get {
                return GetResourceString("UndoUpdateViewshedRotation");
            }
        }

        public static string UndoUpdateViewshedViewAngle {
            get {
                return GetResourceString("UndoUpdateViewshedViewAngle");
            }
        }

        public static string UpdateTemplateTooltip {
            get {
                return GetResourceString("UpdateTemplateTooltip");
            }
        }

        public static string UseCamera {
            get {
                return GetResourceString("UseCamera");
            }
        }

        public static string UseCameraInfo {
            get {
                return GetResourceString("UseCameraInfo");
            }
        }

        public static string Vertical {
            get {
                return GetResourceString("Vertical");
            }
        }

        public static string VerticalAngle {
            get {
                return GetResourceString("VerticalAngle");
            }
        }

        public static string VerticalBoundingBox {
            get {
                return GetResourceString("VerticalBoundingBox");
            }
        }

        public static string VerticalOffset {
            get {
                return GetResourceString("VerticalOffset");
            }
        }

        public static string ViewDirection {
            get {
                return GetResourceString("ViewDirection");
            }
        }

        public static string Viewpoint {
            get {
                return GetResourceString("Viewpoint");
            }
        }

        public static string Viewshed {
            get {
                return GetResourceString("Viewshed");
            }
        }

        public static string ViewshedAlongALineApplyTooltip {
            get {
                return GetResourceString("ViewshedAlongALineApplyTooltip");
            }
        }

        public static string ViewshedAlongALineTooltip {
            get {
                return GetResourceString("ViewshedAlongALineTooltip");
            }
        }

        public static string ViewshedAlongLinePointLayerTooltip {
            get {
                return GetResourceString("ViewshedAlongLinePointLayerTooltip");
            }
        }

        public static string ViewshedAngles {
            get {
                return GetResourceString("ViewshedAngles");
            }
        }

        public static string ViewshedExportTooltip {
            get {
                return GetResourceString("ViewshedExportTooltip");
            }
        }

        public static string ViewshedFacingDirectionTooltip {
            get {
                return GetResourceString("ViewshedFacingDirectionTooltip");
            }
        }

        public static string ViewshedFromLayerApplyTooltip {
            get {
                return GetResourceString("ViewshedFromLayerApplyTooltip");
            }
        }

        public static string ViewshedFromLayerTooltip {
            get {
                return GetResourceString("ViewshedFromLayerTooltip");
            }
        }

        public static string ViewshedHeadingTooltip {
            get {
                return GetResourceString("ViewshedHeadingTooltip");
            }
        }

        public static string ViewshedHorizontalAngleTooltip {
            get {
                return GetResourceString("ViewshedHorizontalAngleTooltip");
            }
        }

        public static string ViewshedInteractiveOrientationTooltip {
            get {
                return GetResourceString("ViewshedInteractiveOrientationTooltip");
            }
        }

        public static string ViewshedInteractivePlacementTooltip {
            get {
                return GetResourceString("ViewshedInteractivePlacementTooltip");
            }
        }

        public static string ViewshedLineLayerTooltip {
            get {
                return GetResourceString("ViewshedLineLayerTooltip");
            }
        }

        public static string ViewshedMaximumDistanceTooltip {
            get {
                return GetResourceString("ViewshedMaximumDistanceTooltip");
            }
        }

        public static string ViewshedMinimumDistanceTooltip {
            get {
                return GetResourceString("ViewshedMinimumDistanceTooltip");
            }
        }

        public static string ViewshedMultipleCoverageColorTooltip {
            get {
                return GetResourceString("ViewshedMultipleCoverageColorTooltip");
            }
        }

        public static string ViewshedNotVisibleColorTooltip {
            get {
                return GetResourceString("ViewshedNotVisibleColorTooltip");
            }
        }

        public static string ViewshedNumberOfViewshedsTooltip {
            get {
                return GetResourceString("ViewshedNumberOfViewshedsTooltip");
            }
        }

        public static string ViewshedObserverFromCameraTooltip {
            get {
                return GetResourceString("ViewshedObserverFromCameraTooltip");
            }
        }

        public static string ViewshedOffsetTooltip {
            get {
                return GetResourceString("ViewshedOffsetTooltip");
            }
        }

        public static string ViewshedPointLayerTooltip {
            get {
                return GetResourceString("ViewshedPointLayerTooltip");
            }
        }

        public static string ViewshedRange {
            get {
                return GetResourceString("ViewshedRange");
            }
        }

        public static string ViewshedSegmentLengthTooltip {
            get {
                return GetResourceString("ViewshedSegmentLengthTooltip");
            }
        }

        public static string ViewshedTiltTooltip {
            get {
                return GetResourceString("ViewshedTiltTooltip");
            }
        }

        public static string ViewshedVerticalAngleTooltip {
            get {
                return GetResourceString("ViewshedVerticalAngleTooltip");
            }
        }

        public static string ViewshedVisibleColorTooltip {
            get {
                return GetResourceString("ViewshedVisibleColorTooltip");
            }
        }

        public static string ViewshedWireframeColorTooltip {
            get {
                return GetResourceString("ViewshedWireframeColorTooltip");
            }
        }

        public static string Visible {
            get {
                return GetResourceString("Visible");
            }
        }

        public static string VolumeCut {
            get {
                return GetResourceString("VolumeCut");
            }
        }

        public static string VolumeFill {
            get {
                return GetResourceString("VolumeFill");
            }
        }

        public static string VolumeNet {
            get {
                return GetResourceString("VolumeNet");
            }
        }

        public static string Width {
            get {
                return GetResourceString("Width");
            }
        }

        public static string Wireframe {
            get {
                return GetResourceString("Wireframe");
            }
        }

        public static string WireframeFill {
            get {
                return GetResourceString("WireframeFill");
            }
        }
    }
}
