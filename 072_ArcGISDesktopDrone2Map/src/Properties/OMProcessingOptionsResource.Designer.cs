namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class OMProcessingOptionsResource {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.OMProcessingOptionsResource", typeof(OMProcessingOptionsResource).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        static string GetResourceString(string key, params string[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            var resourceValue = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                resourceValue = resourceValue.Replace (tokens[i], tokens[i+1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    if (!DontChangeStrings.Contains(key)) {
                        resourceValue = System.Text.RegularExpressions.Regex.Replace(resourceValue, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                    }                    
                } catch {}
            }
            return resourceValue;
        }

        private static System.Collections.Generic.List<string> DontChangeStrings = 
            new System.Collections.Generic.List<string>() { "OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation" };

        public static string CRF {
            get {
                return GetResourceString("CRF");
            }
        }
        
        public static string Dodging {
            get {
                return GetResourceString("Dodging");
            }
        }
        
        public static string DSM {
            get {
                return GetResourceString("DSM");
            }
        }
        
        public static string DTM {
            get {
                return GetResourceString("DTM");
            }
        }
        
        public static string ESGM {
            get {
                return GetResourceString("ESGM");
            }
        }
        
        public static string ETM {
            get {
                return GetResourceString("ETM");
            }
        }
        
        public static string FactorOfSourceResolution {
            get {
                return GetResourceString("FactorOfSourceResolution");
            }
        }
        
        public static string High {
            get {
                return GetResourceString("High");
            }
        }
        
        public static string Histogram {
            get {
                return GetResourceString("Histogram");
            }
        }
        
        public static string IDW {
            get {
                return GetResourceString("IDW");
            }
        }
        
        public static string JPEG {
            get {
                return GetResourceString("JPEG");
            }
        }
        
        public static string JPEG2000 {
            get {
                return GetResourceString("JPEG2000");
            }
        }
        
        public static string Low {
            get {
                return GetResourceString("Low");
            }
        }
        
        public static string Medium {
            get {
                return GetResourceString("Medium");
            }
        }
        
        public static string MRF {
            get {
                return GetResourceString("MRF");
            }
        }
        
        public static string NaturalNeighbor {
            get {
                return GetResourceString("NaturalNeighbor");
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        public static string NoSmoothing {
            get {
                return GetResourceString("NoSmoothing");
            }
        }
        
        public static string Random {
            get {
                return GetResourceString("Random");
            }
        }
        
        public static string Regular {
            get {
                return GetResourceString("Regular");
            }
        }
        
        public static string SGM {
            get {
                return GetResourceString("SGM");
            }
        }
        
        public static string SmoothingG3 {
            get {
                return GetResourceString("SmoothingG3");
            }
        }
        
        public static string SmoothingG5 {
            get {
                return GetResourceString("SmoothingG5");
            }
        }
        
        public static string SmoothingG7 {
            get {
                return GetResourceString("SmoothingG7");
            }
        }
        
        public static string SmoothingG9 {
            get {
                return GetResourceString("SmoothingG9");
            }
        }
        
        public static string StdDev {
            get {
                return GetResourceString("StdDev");
            }
        }
        
        public static string TIFF {
            get {
                return GetResourceString("TIFF");
            }
        }
        
        public static string Triangulation {
            get {
                return GetResourceString("Triangulation");
            }
        }
        
        public static string VeryLow {
            get {
                return GetResourceString("VeryLow");
            }
        }
        
        public static string Both {
            get {
                return GetResourceString("Both");
            }
        }
        
        public static string ByAttribute {
            get {
                return GetResourceString("ByAttribute");
            }
        }
        
        public static string ClosestToViewpoint {
            get {
                return GetResourceString("ClosestToViewpoint");
            }
        }
        
        public static string ColorGrid {
            get {
                return GetResourceString("ColorGrid");
            }
        }
        
        public static string Disparity {
            get {
                return GetResourceString("Disparity");
            }
        }
        
        public static string EdgeDetection {
            get {
                return GetResourceString("EdgeDetection");
            }
        }
        
        public static string FirstOrder {
            get {
                return GetResourceString("FirstOrder");
            }
        }
        
        public static string Geometry {
            get {
                return GetResourceString("Geometry");
            }
        }
        
        public static string GroundUnits {
            get {
                return GetResourceString("GroundUnits");
            }
        }
        
        public static string Inside {
            get {
                return GetResourceString("Inside");
            }
        }
        
        public static string NorthWest {
            get {
                return GetResourceString("NorthWest");
            }
        }
        
        public static string Outside {
            get {
                return GetResourceString("Outside");
            }
        }
        
        public static string Pixels {
            get {
                return GetResourceString("Pixels");
            }
        }
        
        public static string PixelSizeFactor {
            get {
                return GetResourceString("PixelSizeFactor");
            }
        }
        
        public static string Radiometry {
            get {
                return GetResourceString("Radiometry");
            }
        }
        
        public static string SecondOrder {
            get {
                return GetResourceString("SecondOrder");
            }
        }
        
        public static string SingleColor {
            get {
                return GetResourceString("SingleColor");
            }
        }
        
        public static string ThirdOrder {
            get {
                return GetResourceString("ThirdOrder");
            }
        }
        
        public static string Voronoi {
            get {
                return GetResourceString("Voronoi");
            }
        }
        
        public static string TiePoints {
            get {
                return GetResourceString("TiePoints");
            }
        }
        
        public static string BuildingPS {
            get {
                return GetResourceString("BuildingPS");
            }
        }
        
        public static string PreColorBalance {
            get {
                return GetResourceString("PreColorBalance");
            }
        }
        
        public static string CreateDSM {
            get {
                return GetResourceString("CreateDSM");
            }
        }
        
        public static string CreateDTM {
            get {
                return GetResourceString("CreateDTM");
            }
        }
        
        public static string MeshDSM {
            get {
                return GetResourceString("MeshDSM");
            }
        }
        
        public static string Mesh3D {
            get {
                return GetResourceString("Mesh3D");
            }
        }
        
        public static string MeshEnhance {
            get {
                return GetResourceString("MeshEnhance");
            }
        }
        
        public static string FixImageLocation {
            get {
                return GetResourceString("FixImageLocation");
            }
        }
        
        public static string MatchingNeighborhood {
            get {
                return GetResourceString("MatchingNeighborhood");
            }
        }
        
        public static string ImageScale {
            get {
                return GetResourceString("ImageScale");
            }
        }
        
        public static string SourceImageAccuracy {
            get {
                return GetResourceString("SourceImageAccuracy");
            }
        }
        
        public static string TiePointOptions {
            get {
                return GetResourceString("TiePointOptions");
            }
        }
        
        public static string TiePointResidual {
            get {
                return GetResourceString("TiePointResidual");
            }
        }
        
        public static string SourceResolutionX1 {
            get {
                return GetResourceString("SourceResolutionX1");
            }
        }
        
        public static string SourceResolutionX2 {
            get {
                return GetResourceString("SourceResolutionX2");
            }
        }
        
        public static string SourceResolutionX4 {
            get {
                return GetResourceString("SourceResolutionX4");
            }
        }
        
        public static string SourceResolutionX8 {
            get {
                return GetResourceString("SourceResolutionX8");
            }
        }
        
        public static string Ultra {
            get {
                return GetResourceString("Ultra");
            }
        }
        
        public static string VeryHigh {
            get {
                return GetResourceString("VeryHigh");
            }
        }
        
        public static string ZFactor {
            get {
                return GetResourceString("ZFactor");
            }
        }
        
        public static string ZOffset {
            get {
                return GetResourceString("ZOffset");
            }
        }

        public static string CurrentXY {
            get {
                return GetResourceString("CurrentXY");
            }
        }

        public static string CurrentZ {
            get {
                return GetResourceString("CurrentZ");
            }
        }

        public static string RefineAdjustment {
            get {
                return GetResourceString("RefineAdjustment");
            }
        }

        public static string ClipArea {
            get {
                return GetResourceString("ClipArea");
            }
        }

        public static string Base {
            get {
                return GetResourceString("Base");
            }
        }

        public static string Interval {
            get {
                return GetResourceString("Interval");
            }
        }

        public static string DensePointCloud {
            get {
                return GetResourceString("DensePointCloud");
            }
        }

        public static string DensePointCloudOptions {
            get {
                return GetResourceString("DensePointCloudOptions");
            }
        }

        public static string SparsePointCloud {
            get {
                return GetResourceString("SparsePointCloud");
            }
        }

        public static string SparsePointCloudOptions {
            get {
                return GetResourceString("SparsePointCloudOptions");
            }
        }

        public static string ProductSource2d {
            get {
                return GetResourceString("ProductSource2d");
            }
        }

        public static string Source {
            get {
                return GetResourceString("Source");
            }
        }

        public static string Automatic {
            get {
                return GetResourceString("Automatic");
            }
        }

        public static string CMPerPixel {
            get {
                return GetResourceString("CMPerPixel");
            }
        }

        public static string ColorBalancing {
            get {
                return GetResourceString("ColorBalancing");
            }
        }

        public static string ColorBalanceTooltip {
            get {
                return GetResourceString("ColorBalanceTooltip");
            }
        }

        public static string No {
            get {
                return GetResourceString("No");
            }
        }

        public static string Resolution {
            get {
                return GetResourceString("Resolution");
            }
        }

        public static string UserDefined {
            get {
                return GetResourceString("UserDefined");
            }
        }

        public static string xGSD {
            get {
                return GetResourceString("xGSD");
            }
        }

        public static string Yes {
            get {
                return GetResourceString("Yes");
            }
        }

        public static string CreateDSMMesh {
            get {
                return GetResourceString("CreateDSMMesh");
            }
        }
        
        public static string LinearInterpolation {
            get {
                return GetResourceString("LinearInterpolation");
            }
        }
        
        public static string NaturalInterpolation {
            get {
                return GetResourceString("NaturalInterpolation");
            }
        }
        
        public static string InterpolationMethod {
            get {
                return GetResourceString("InterpolationMethod");
            }
        }
        
        public static string SmoothingMethod {
            get {
                return GetResourceString("SmoothingMethod");
            }
        }
        
        public static string PointCloudDensity {
            get {
                return GetResourceString("PointCloudDensity");
            }
        }
        
        public static string EnhanceTexturedMeshTooltip {
            get {
                return GetResourceString("EnhanceTexturedMeshTooltip");
            }
        }
        
        public static string PointCloudDensityTooltip1 {
            get {
                return GetResourceString("PointCloudDensityTooltip1");
            }
        }
        
        public static string PointCloudDensityTooltip2 {
            get {
                return GetResourceString("PointCloudDensityTooltip2");
            }
        }

        public static string General {
            get {
                return GetResourceString("General");
            }
        }
        
        public static string DenseMatching {
            get {
                return GetResourceString("DenseMatching");
            }
        }

        public static string CalibrateFocalLength {
            get {
                return GetResourceString("CalibrateFocalLength");
            }
        }

        public static string CalibrateK1K2K3 {
            get {
                return GetResourceString("CalibrateK1K2K3");
            }
        }

        public static string CalibrateP1P2 {
            get {
                return GetResourceString("CalibrateP1P2");
            }
        }

        public static string CalibratePrincipalPoint {
            get {
                return GetResourceString("CalibratePrincipalPoint");
            }
        }

        public static string CameraCalibration {
            get {
                return GetResourceString("CameraCalibration");
            }
        }

        public static string FocalLength {
            get {
                return GetResourceString("FocalLength");
            }
        }

        public static string K1K2K3 {
            get {
                return GetResourceString("K1K2K3");
            }
        }

        public static string P1P2 {
            get {
                return GetResourceString("P1P2");
            }
        }

        public static string PrincipalPoint {
            get {
                return GetResourceString("PrincipalPoint");
            }
        }

        public static string ThreeDTilesOverimpose {
            get {
                return GetResourceString("ThreeDTilesOverimpose");
            }
        }

        public static string ThreeDTilesOverimposeTooltipHeader {
            get {
                return GetResourceString("ThreeDTilesOverimposeTooltipHeader");
            }
        }

        public static string ThreeDTilesOverimposeTooltipDesc {
            get {
                return GetResourceString("ThreeDTilesOverimposeTooltipDesc");
            }
        }

        public static string DAE {
            get {
                return GetResourceString("DAE");
            }
        }

        public static string OBJ {
            get {
                return GetResourceString("OBJ");
            }
        }

        public static string OSGB {
            get {
                return GetResourceString("OSGB");
            }
        }

        public static string Resolution1x {
            get {
                return GetResourceString("Resolution1x");
            }
        }

        public static string Resolution4x {
            get {
                return GetResourceString("Resolution4x");
            }
        }

        public static string Resolution8x {
            get {
                return GetResourceString("Resolution8x");
            }
        }

        public static string Hardware {
            get {
                return GetResourceString("Hardware");
            }
        }

        public static string HardwareTooltip {
            get {
                return GetResourceString("HardwareTooltip");
            }
        }

        public static string KeepIntermediateProducts {
            get {
                return GetResourceString("KeepIntermediateProducts");
            }
        }

        public static string KeepIntermediateProductsTooltip {
            get {
                return GetResourceString("KeepIntermediateProductsTooltip");
            }
        }

        public static string ProjectResolution {
            get {
                return GetResourceString("ProjectResolution");
            }
        }

        public static string ProjectResolutionTooltip {
            get {
                return GetResourceString("ProjectResolutionTooltip");
            }
        }

        public static string DSMPointCloud {
            get {
                return GetResourceString("DSMPointCloud");
            }
        }

        public static string PointCloud3D {
            get {
                return GetResourceString("PointCloud3D");
            }
        }

        public static string ResourceImageInformationTooltip {
            get {
                return GetResourceString("ResourceImageInformationTooltip");
            }
        }

        public static string ResourceLocationsTooltip {
            get {
                return GetResourceString("ResourceLocationsTooltip");
            }
        }

        public static string Gigapixels {
            get {
                return GetResourceString("Gigapixels");
            }
        }

        public static string GigapixelTemplate {
            get {
                return GetResourceString("GigapixelTemplate");
            }
        }

        public static string ImageCount {
            get {
                return GetResourceString("ImageCount");
            }
        }

        public static string ImageInformation {
            get {
                return GetResourceString("ImageInformation");
            }
        }

        public static string Locations {
            get {
                return GetResourceString("Locations");
            }
        }

        public static string GigapixelLimitExceededWithProjectNameMessage {
            get {
                return GetResourceString("GigapixelLimitExceededWithProjectNameMessage");
            }
        }

        public static string StandardLicenseGigapixelLimitExceededWithProjectNameMessage {
            get {
                return GetResourceString("StandardLicenseGigapixelLimitExceededWithProjectNameMessage");
            }
        }

        public static string GigapixelLimitWarning {
            get {
                return GetResourceString("GigapixelLimitWarning");
            }
        }

        public static string LearnMoreAboutProcessingLimits {
            get {
                return GetResourceString("LearnMoreAboutProcessingLimits");
            }
        }

        public static string GigapixelLimitExceeded {
            get {
                return GetResourceString("GigapixelLimitExceeded");
            }
        }

        public static string EnabledImages {
            get {
                return GetResourceString("EnabledImages");
            }
        }

        public static string GigapixelLimitExceededMessage {
            get {
                return GetResourceString("GigapixelLimitExceededMessage");
            }
        }

        public static string StandardGigapixelLimitExceededMessage {
            get {
                return GetResourceString("StandardGigapixelLimitExceededMessage");
            }
        }

        public static string DTMCreatedAt5xGSD {
            get {
                return GetResourceString("DTMCreatedAt5xGSD");
            }
        }

        public static string ImageCollectionInfoDescription {
            get {
                return GetResourceString("ImageCollectionInfoDescription");
            }
        }

        public static string MergeTiles {
            get {
                return GetResourceString("MergeTiles");
            }
        }

        public static string DoubleImageSize {
            get {
                return GetResourceString("DoubleImageSize");
            }
        }

        public static string MNLarge {
            get {
                return GetResourceString("MNLarge");
            }
        }

        public static string MNSmall {
            get {
                return GetResourceString("MNSmall");
            }
        }

        public static string MNXLarge {
            get {
                return GetResourceString("MNXLarge");
            }
        }

        public static string OriginalImageSize {
            get {
                return GetResourceString("OriginalImageSize");
            }
        }

        public static string UseImageOrientations {
            get {
                return GetResourceString("UseImageOrientations");
            }
        }

        public static string UseImageOrientationsTooltip {
            get {
                return GetResourceString("UseImageOrientationsTooltip");
            }
        }

        public static string CreateShadedRelief {
            get {
                return GetResourceString("CreateShadedRelief");
            }
        }

        public static string Altitude {
            get {
                return GetResourceString("Altitude");
            }
        }

        public static string Azimuth {
            get {
                return GetResourceString("Azimuth");
            }
        }

        public static string HillshadeType {
            get {
                return GetResourceString("HillshadeType");
            }
        }

        public static string ZFactorTooltip {
            get {
                return GetResourceString("ZFactorTooltip");
            }
        }

        public static string BaseTooltip {
            get {
                return GetResourceString("BaseTooltip");
            }
        }

        public static string IntervalTooltip {
            get {
                return GetResourceString("IntervalTooltip");
            }
        }

        public static string AzimuthTooltip {
            get {
                return GetResourceString("AzimuthTooltip");
            }
        }

        public static string AltitudeTooltip {
            get {
                return GetResourceString("AltitudeTooltip");
            }
        }

        public static string HillshadeTypeTooltip {
            get {
                return GetResourceString("HillshadeTypeTooltip");
            }
        }

        public static string ThreeDTiles {
            get {
                return GetResourceString("ThreeDTiles");
            }
        }

        public static string GroundClassification {
            get {
                return GetResourceString("GroundClassification");
            }
        }

        public static string MinimumDepthBelowGround {
            get {
                return GetResourceString("MinimumDepthBelowGround");
            }
        }

        public static string MinimumHeightAboveGround {
            get {
                return GetResourceString("MinimumHeightAboveGround");
            }
        }

        public static string ClassifyLowNoise {
            get {
                return GetResourceString("ClassifyLowNoise");
            }
        }

        public static string UseEnhancedDetection {
            get {
                return GetResourceString("UseEnhancedDetection");
            }
        }

        public static string Aggressive {
            get {
                return GetResourceString("Aggressive");
            }
        }

        public static string Conservative {
            get {
                return GetResourceString("Conservative");
            }
        }

        public static string Default {
            get {
                return GetResourceString("Default");
            }
        }

        public static string MaximumObjectSize {
            get {
                return GetResourceString("MaximumObjectSize");
            }
        }

        public static string Method {
            get {
                return GetResourceString("Method");
            }
        }

        public static string ReuseExistingGround {
            get {
                return GetResourceString("ReuseExistingGround");
            }
        }

        public static string ReuseExistingLowNoise {
            get {
                return GetResourceString("ReuseExistingLowNoise");
            }
        }

        public static string ClassifyHighNoise {
            get {
                return GetResourceString("ClassifyHighNoise");
            }
        }

        public static string ReuseExistingHighNoise {
            get {
                return GetResourceString("ReuseExistingHighNoise");
            }
        }

        public static string DepthMapImages {
            get {
                return GetResourceString("DepthMapImages");
            }
        }

        public static string DepthMapImagesTooltip {
            get {
                return GetResourceString("DepthMapImagesTooltip");
            }
        }

        public static string RollingShutterMode {
            get {
                return GetResourceString("RollingShutterMode");
            }
        }

        public static string RollingShutterModeTooltip {
            get {
                return GetResourceString("RollingShutterModeTooltip");
            }
        }

        public static string CreateElevationSurface {
            get {
                return GetResourceString("CreateElevationSurface");
            }
        }

        public static string CreateElevationSurfaceTooltip {
            get {
                return GetResourceString("CreateElevationSurfaceTooltip");
            }
        }

        public static string GroundClassificationMethodTooltip {
            get {
                return GetResourceString("GroundClassificationMethodTooltip");
            }
        }

        public static string GroundClassificationEnhancedDetectionTooltip {
            get {
                return GetResourceString("GroundClassificationEnhancedDetectionTooltip");
            }
        }

        public static string GroundClassificationReuseExistingGroundTooltip {
            get {
                return GetResourceString("GroundClassificationReuseExistingGroundTooltip");
            }
        }

        public static string GroundClassificationClassifyLowNoiseTooltip {
            get {
                return GetResourceString("GroundClassificationClassifyLowNoiseTooltip");
            }
        }

        public static string GroundClassificationReuseLowNoiseTooltip {
            get {
                return GetResourceString("GroundClassificationReuseLowNoiseTooltip");
            }
        }

        public static string GroundClassificationLowNoiseMinumimDepthTooltip {
            get {
                return GetResourceString("GroundClassificationLowNoiseMinumimDepthTooltip");
            }
        }

        public static string GroundClassificationClassifyHighNoiseTooltip {
            get {
                return GetResourceString("GroundClassificationClassifyHighNoiseTooltip");
            }
        }

        public static string GroundClassificationReuseExistingHighNoiseTooltip {
            get {
                return GetResourceString("GroundClassificationReuseExistingHighNoiseTooltip");
            }
        }

        public static string GroundClassificationMinHeightAboveGroundTooltip {
            get {
                return GetResourceString("GroundClassificationMinHeightAboveGroundTooltip");
            }
        }

        public static string CreateDSMPointClouds {
            get {
                return GetResourceString("CreateDSMPointClouds");
            }
        }

        public static string ClassifyGround {
            get {
                return GetResourceString("ClassifyGround");
            }
        }

        public static string MergeTrueOrthoTiles {
            get {
                return GetResourceString("MergeTrueOrthoTiles");
            }
        }

        public static string DeleteTrueOrthoTiles {
            get {
                return GetResourceString("DeleteTrueOrthoTiles");
            }
        }

        public static string MergeDsmTiles {
            get {
                return GetResourceString("MergeDsmTiles");
            }
        }

        public static string DeleteDsmTiles {
            get {
                return GetResourceString("DeleteDsmTiles");
            }
        }

        public static string MergeDsmTilesTooltip {
            get {
                return GetResourceString("MergeDsmTilesTooltip");
            }
        }

        public static string DeleteTiles {
            get {
                return GetResourceString("DeleteTiles");
            }
        }

        public static string PLY {
            get {
                return GetResourceString("PLY");
            }
        }

        public static string CUDAComputeVersion {
            get {
                return GetResourceString("CUDAComputeVersion");
            }
        }

        public static string GPUVRam {
            get {
                return GetResourceString("GPUVRam");
            }
        }
    }
}
