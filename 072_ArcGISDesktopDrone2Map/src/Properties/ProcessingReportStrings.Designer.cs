namespace ArcGIS.Desktop.Drone2Map.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ProcessingReportStrings {
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.ProcessingReportStrings", typeof(ProcessingReportStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        private static readonly System.Collections.Generic.List<string> DontChangeStrings = new System.Collections.Generic.List<string>() { "OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation" };

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, culture);

            // handle tokens
            for (int index = 0; index < tokens.Length; index += 2) {
                val = val.Replace(tokens[index], tokens[index + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    // the resource string is not replaced in the    "OpenInElraVo", "OpenInElraVoRequiresMin" resource as they require the 'ArcGIS Pro' path as part of the expression
                    if (!DontChangeStrings.Contains(key)) {
                        val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                    }
                }
                catch {
                    //catch all exceptions
                }
            }
            return val;
        }
    
        /// <summary>
        ///   Looks up a localized string similar to Acres.
        /// </summary>
        public static string acres {
            get {
                return GetResourceString("acres");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjusted Image Positions.
        /// </summary>
        public static string AdjustedImagePositions {
            get {
                return GetResourceString("AdjustedImagePositions");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust Images.
        /// </summary>
        public static string AdjustImages {
            get {
                return GetResourceString("AdjustImages");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced.
        /// </summary>
        public static string Advanced {
            get {
                return GetResourceString("Advanced");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic.
        /// </summary>
        public static string Automatic {
            get {
                return GetResourceString("Automatic");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Average.
        /// </summary>
        public static string Average {
            get {
                return GetResourceString("Average");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibrated Images.
        /// </summary>
        public static string CalibratedImages {
            get {
                return GetResourceString("CalibratedImages");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera Model.
        /// </summary>
        public static string CameraModel {
            get {
                return GetResourceString("CameraModel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checkpoints.
        /// </summary>
        public static string Checkpoints {
            get {
                return GetResourceString("Checkpoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checkpoints RMSE (Root Mean Square Error), related to the specified Ground X, Y and Z allowed errors.
        /// </summary>
        public static string CheckPointsRMSE {
            get {
                return GetResourceString("CheckPointsRMSE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to cm/pixel.
        /// </summary>
        public static string cmpixel {
            get {
                return GetResourceString("cmpixel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color Balance.
        /// </summary>
        public static string ColorBalance {
            get {
                return GetResourceString("ColorBalance");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ground Control.
        /// </summary>
        public static string ControlCS {
            get {
                return GetResourceString("ControlCS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinate Info.
        /// </summary>
        public static string CoordinateInfo {
            get {
                return GetResourceString("CoordinateInfo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Correction Feature.
        /// </summary>
        public static string CorrectionFeature {
            get {
                return GetResourceString("CorrectionFeature");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Correction features.
        /// </summary>
        public static string CorrectionFeatures {
            get {
                return GetResourceString("CorrectionFeatures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CPU.
        /// </summary>
        public static string CPU {
            get {
                return GetResourceString("CPU");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create 3D Textured Mesh.
        /// </summary>
        public static string Create3DTexturedMesh {
            get {
                return GetResourceString("Create3DTexturedMesh");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Digital Surface Model (DSM).
        /// </summary>
        public static string CreateDigitalSurfaceModel {
            get {
                return GetResourceString("CreateDigitalSurfaceModel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Digital Terrain Model (DTM).
        /// </summary>
        public static string CreateDigitalTerrainModel {
            get {
                return GetResourceString("CreateDigitalTerrainModel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Textured Mesh from DSM.
        /// </summary>
        public static string CreateDSMTexturedMesh {
            get {
                return GetResourceString("CreateDSMTexturedMesh");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create 3D Point Cloud.
        /// </summary>
        public static string Create3DPointCloud {
            get {
                return GetResourceString("Create3DPointCloud");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cross-Matches.
        /// </summary>
        public static string CrossMatches {
            get {
                return GetResourceString("CrossMatches");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dense Matching GSD (cm/pixel).
        /// </summary>
        public static string DenseMatching {
            get {
                return GetResourceString("DenseMatching");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Difference.
        /// </summary>
        public static string Difference {
            get {
                return GetResourceString("Difference");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver.
        /// </summary>
        public static string Driver {
            get {
                return GetResourceString("Driver");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DSM Time.
        /// </summary>
        public static string DSMTime {
            get {
                return GetResourceString("DSMTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DTM Time.
        /// </summary>
        public static string DTMTime {
            get {
                return GetResourceString("DTMTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DX .
        /// </summary>
        public static string DX {
            get {
                return GetResourceString("DX");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DY.
        /// </summary>
        public static string DY {
            get {
                return GetResourceString("DY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DZ.
        /// </summary>
        public static string DZ {
            get {
                return GetResourceString("DZ");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enhance textured mesh.
        /// </summary>
        public static string EnhanceTexturedMesh {
            get {
                return GetResourceString("EnhanceTexturedMesh");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filtered Point Cloud Density.
        /// </summary>
        public static string FilteredPointCloudDensity {
            get {
                return GetResourceString("FilteredPointCloudDensity");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Focal Length.
        /// </summary>
        public static string FocalLength {
            get {
                return GetResourceString("FocalLength");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GB.
        /// </summary>
        public static string GB {
            get {
                return GetResourceString("GB");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geolocation Details.
        /// </summary>
        public static string GeolocationDetails {
            get {
                return GetResourceString("GeolocationDetails");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GPU.
        /// </summary>
        public static string GPU {
            get {
                return GetResourceString("GPU");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ground Control Points.
        /// </summary>
        public static string GroundControlPoints {
            get {
                return GetResourceString("GroundControlPoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ground Control Points RMSE (Root Mean Square Error), related to the specified Ground X, Y and Z allowed errors.
        /// </summary>
        public static string GroundControlPointsRMSE {
            get {
                return GetResourceString("GroundControlPointsRMSE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ground Resolution.
        /// </summary>
        public static string GroundResolution {
            get {
                return GetResourceString("GroundResolution");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GSD.
        /// </summary>
        public static string GSD {
            get {
                return GetResourceString("GSD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ha.
        /// </summary>
        public static string ha {
            get {
                return GetResourceString("ha");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hardware Specifications.
        /// </summary>
        public static string Hardware {
            get {
                return GetResourceString("Hardware");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image Coordinate System.
        /// </summary>
        public static string ImageCS {
            get {
                return GetResourceString("ImageCS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Images.
        /// </summary>
        public static string Images {
            get {
                return GetResourceString("Images");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Images.
        /// </summary>
        public static string ImagesString {
            get {
                return GetResourceString("ImagesString");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial Image Scale.
        /// </summary>
        public static string InitialImageScale {
            get {
                return GetResourceString("InitialImageScale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial Processing Time.
        /// </summary>
        public static string InitialProcessingTime {
            get {
                return GetResourceString("InitialProcessingTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal Camera Parameters.
        /// </summary>
        public static string InternalCameraParameters {
            get {
                return GetResourceString("InternalCameraParameters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to K1.
        /// </summary>
        public static string K1 {
            get {
                return GetResourceString("K1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to K2.
        /// </summary>
        public static string K2 {
            get {
                return GetResourceString("K2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to K3.
        /// </summary>
        public static string K3 {
            get {
                return GetResourceString("K3");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kappa.
        /// </summary>
        public static string Kappa {
            get {
                return GetResourceString("Kappa");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to km².
        /// </summary>
        public static string km2 {
            get {
                return GetResourceString("km2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Matches: Filtered interest points detected on image_i and also detected on image_j (matching/tiepoints)..
        /// </summary>
        public static string MatchesDesc {
            get {
                return GetResourceString("MatchesDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Matching Neighborhood.
        /// </summary>
        public static string MatchingNeighborhood {
            get {
                return GetResourceString("MatchingNeighborhood");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max.
        /// </summary>
        public static string Max {
            get {
                return GetResourceString("Max");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RMSE (Root Mean Square Error) OF THE TIE-POINT REPROJECTED ERROR (DISTANCE BETWEEN THE CORRESPONDING TIE-POINT PAIRS IN IMAGE SPACE).
        /// </summary>
        public static string RMSEReprojectionError {
            get {
                return GetResourceString("RMSEReprojectionError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Median.
        /// </summary>
        public static string Median {
            get {
                return GetResourceString("Median");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge LAS Tiles.
        /// </summary>
        public static string MergeLASTiles {
            get {
                return GetResourceString("MergeLASTiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge Tiles.
        /// </summary>
        public static string MergeTiles {
            get {
                return GetResourceString("MergeTiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D Mesh Time.
        /// </summary>
        public static string Mesh3DTime {
            get {
                return GetResourceString("Mesh3DTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mesh DSM Time.
        /// </summary>
        public static string MeshDSMTime {
            get {
                return GetResourceString("MeshDSMTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min.
        /// </summary>
        public static string Min {
            get {
                return GetResourceString("Min");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string No {
            get {
                return GetResourceString("No");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Points .
        /// </summary>
        public static string NumberOfPoints {
            get {
                return GetResourceString("NumberOfPoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Solution Points.
        /// </summary>
        public static string NumberOfSolutionPoints {
            get {
                return GetResourceString("NumberOfSolutionPoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Tie-points .
        /// </summary>
        public static string NumberOfTiePoints {
            get {
                return GetResourceString("NumberOfTiePoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Tiles.
        /// </summary>
        public static string NumberOfTiles {
            get {
                return GetResourceString("NumberOfTiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Omega.
        /// </summary>
        public static string Omega {
            get {
                return GetResourceString("Omega");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operating System.
        /// </summary>
        public static string OperatingSystem {
            get {
                return GetResourceString("OperatingSystem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overlap  surface(km­²) divided by project area (km­²) .
        /// </summary>
        public static string OverlapDesc {
            get {
                return GetResourceString("OverlapDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image Overlap.
        /// </summary>
        public static string ImageOverlap {
            get {
                return GetResourceString("ImageOverlap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Cloud Creation Time.
        /// </summary>
        public static string PCCTime {
            get {
                return GetResourceString("PCCTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phi.
        /// </summary>
        public static string Phi {
            get {
                return GetResourceString("Phi");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pixels.
        /// </summary>
        public static string Pixels {
            get {
                return GetResourceString("Pixels");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Cloud Density (Points/m²).
        /// </summary>
        public static string PointCloudDensity {
            get {
                return GetResourceString("PointCloudDensity");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Density.
        /// </summary>
        public static string PointDensity {
            get {
                return GetResourceString("PointDensity");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positions: Image locations before and after bundle adjustment. (In the rare case camera position and orientation information cannot be applied, initial images positions are displayed with a gaussian adjustment to illustrate relative deviation).
        /// </summary>
        public static string PositionsDesc {
            get {
                return GetResourceString("PositionsDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-Processing.
        /// </summary>
        public static string PreProcessing {
            get {
                return GetResourceString("PreProcessing");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Principal Point X.
        /// </summary>
        public static string PrincipalPointX {
            get {
                return GetResourceString("PrincipalPointX");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Principal Point Y.
        /// </summary>
        public static string PrincipalPointY {
            get {
                return GetResourceString("PrincipalPointY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processed On.
        /// </summary>
        public static string ProcessedOn {
            get {
                return GetResourceString("ProcessedOn");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing Area.
        /// </summary>
        public static string ProcessingArea {
            get {
                return GetResourceString("ProcessingArea");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing Options.
        /// </summary>
        public static string ProcessingOptions {
            get {
                return GetResourceString("ProcessingOptions");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing Report.
        /// </summary>
        public static string ProcessingReport {
            get {
                return GetResourceString("ProcessingReport");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing Time.
        /// </summary>
        public static string ProcessingTime {
            get {
                return GetResourceString("ProcessingTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2D Product(s).
        /// </summary>
        public static string Product2D {
            get {
                return GetResourceString("Product2D");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D Product(s).
        /// </summary>
        public static string Product3D {
            get {
                return GetResourceString("Product3D");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Area.
        /// </summary>
        public static string ProjectArea {
            get {
                return GetResourceString("ProjectArea");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Coordinate System.
        /// </summary>
        public static string ProjectCS {
            get {
                return GetResourceString("ProjectCS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Coordinate System.
        /// </summary>
        public static string ProjectCSSystem {
            get {
                return GetResourceString("ProjectCSSystem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projection Error (Pixel).
        /// </summary>
        public static string ProjectionErrorPx {
            get {
                return GetResourceString("ProjectionErrorPx");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Name.
        /// </summary>
        public static string ProjectName {
            get {
                return GetResourceString("ProjectName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Resolution.
        /// </summary>
        public static string ProjectResolution {
            get {
                return GetResourceString("ProjectResolution");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Settings.
        /// </summary>
        public static string ProjectSettings {
            get {
                return GetResourceString("ProjectSettings");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Summary.
        /// </summary>
        public static string ProjectSummary {
            get {
                return GetResourceString("ProjectSummary");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RAM.
        /// </summary>
        public static string RAM {
            get {
                return GetResourceString("RAM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refine Adjustments.
        /// </summary>
        public static string RefineAdjustmentScale {
            get {
                return GetResourceString("RefineAdjustmentScale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RMSE.
        /// </summary>
        public static string RMSE {
            get {
                return GetResourceString("RMSE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sigma Naught (Pixel).
        /// </summary>
        public static string SigmaNaughtPixel {
            get {
                return GetResourceString("SigmaNaughtPixel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Average number of tie-points per solution point. Higher values mean more tie-points are used to generate a solution point, generally a sign of higher solution accuracy..
        /// </summary>
        public static string SolutionPointDesc {
            get {
                return GetResourceString("SolutionPointDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solution Points.
        /// </summary>
        public static string SolutionPoints {
            get {
                return GetResourceString("SolutionPoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to sqmi.
        /// </summary>
        public static string sqmi {
            get {
                return GetResourceString("sqmi");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard.
        /// </summary>
        public static string Standard {
            get {
                return GetResourceString("Standard");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard Deviation of External Camera Parameters.
        /// </summary>
        public static string StandardDevExterior {
            get {
                return GetResourceString("StandardDevExterior");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string Status {
            get {
                return GetResourceString("Status");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        public static string Summary {
            get {
                return GetResourceString("Summary");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System Information.
        /// </summary>
        public static string SystemInformation {
            get {
                return GetResourceString("SystemInformation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P1 .
        /// </summary>
        public static string P1 {
            get {
                return GetResourceString("P1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P2.
        /// </summary>
        public static string P2 {
            get {
                return GetResourceString("P2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to STANDARD DEVIATION (RMSE FROM MEAN REPROJECTED ERROR) OF THE TIE-POINT PAIRS.
        /// </summary>
        public static string TiePointReprojectionError {
            get {
                return GetResourceString("TiePointReprojectionError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of tie-points per image.
        /// </summary>
        public static string TiePointsDesc1 {
            get {
                return GetResourceString("TiePointsDesc1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of TiePoints per Image.
        /// </summary>
        public static string TiePointsPerImage {
            get {
                return GetResourceString("TiePointsPerImage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total.
        /// </summary>
        public static string Total {
            get {
                return GetResourceString("Total");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical Coordinate System.
        /// </summary>
        public static string VCS {
            get {
                return GetResourceString("VCS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Water bodies.
        /// </summary>
        public static string WaterBodies {
            get {
                return GetResourceString("WaterBodies");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waterbody Mask.
        /// </summary>
        public static string WaterbodyMask {
            get {
                return GetResourceString("WaterbodyMask");
            }
        }
        
        /// <summary>
        ///  X.
        /// </summary>
        public static string X {
            get {
                return GetResourceString("X");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to YES.
        /// </summary>
        public static string Yes {
            get {
                return GetResourceString("Yes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y.
        /// </summary>
        public static string Y {
            get {
                return GetResourceString("Y");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z.
        /// </summary>
        public static string Z {
            get {
                return GetResourceString("Z");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to International Feet.
        /// </summary>
        public static string UnitsFeet {
            get {
                return GetResourceString("UnitsFeet");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meters.
        /// </summary>
        public static string UnitsMeters {
            get {
                return GetResourceString("UnitsMeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to US Feet.
        /// </summary>
        public static string UnitsUSFeet {
            get {
                return GetResourceString("UnitsUSFeet");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ImageID.
        /// </summary>
        public static string ImageID {
            get {
                return GetResourceString("ImageID");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projection Error.
        /// </summary>
        public static string ProjectionError {
            get {
                return GetResourceString("ProjectionError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TiePoints.
        /// </summary>
        public static string TiePoints {
            get {
                return GetResourceString("TiePoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mean.
        /// </summary>
        public static string Mean {
            get {
                return GetResourceString("Mean");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera Name.
        /// </summary>
        public static string CameraID {
            get {
                return GetResourceString("CameraID");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drone2Map Version.
        /// </summary>
        public static string D2MVersion {
            get {
                return GetResourceString("D2MVersion");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tie-point Reprojection Error.
        /// </summary>
        public static string TiePointReprojectionErrorDesc {
            get {
                return GetResourceString("TiePointReprojectionErrorDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tie-point Reprojection.
        /// </summary>
        public static string TiePointReprojection {
            get {
                return GetResourceString("TiePointReprojection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transformation.
        /// </summary>
        public static string Transformation {
            get {
                return GetResourceString("Transformation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rolling Shutter.
        /// </summary>
        public static string RollingShutterMode {
            get {
                return GetResourceString("RollingShutterMode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fix camera locations.
        /// </summary>
        public static string FixImageLocations {
            get {
                return GetResourceString("FixImageLocations");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Improve camera alignment with camera orientation: roll, pitch and yaw.
        /// </summary>
        public static string UseImageOrientations {
            get {
                return GetResourceString("UseImageOrientations");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overview.
        /// </summary>
        public static string Overview {
            get {
                return GetResourceString("Overview");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing Summary.
        /// </summary>
        public static string ProcessingSummary {
            get {
                return GetResourceString("ProcessingSummary");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission Size.
        /// </summary>
        public static string MissionSize {
            get {
                return GetResourceString("MissionSize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coverage Area.
        /// </summary>
        public static string CoverageArea {
            get {
                return GetResourceString("CoverageArea");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mean Ground Sampling Distance (GSD).
        /// </summary>
        public static string MeanGroundSamplingDistance {
            get {
                return GetResourceString("MeanGroundSamplingDistance");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quality Checks.
        /// </summary>
        public static string QualityChecks {
            get {
                return GetResourceString("QualityChecks");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibrated Focal Length.
        /// </summary>
        public static string CalibratedFocalLength {
            get {
                return GetResourceString("CalibratedFocalLength");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tie-point Mean Reprojection Error.
        /// </summary>
        public static string TiePointMeanReprojectionError {
            get {
                return GetResourceString("TiePointMeanReprojectionError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mean Number of Tie-points per Solution Point.
        /// </summary>
        public static string MeanNumberOfTiepointsPerSolutionPoint {
            get {
                return GetResourceString("MeanNumberOfTiepointsPerSolutionPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checkpoints Used.
        /// </summary>
        public static string CheckpointsUsed {
            get {
                return GetResourceString("CheckpointsUsed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ground Control Points Used.
        /// </summary>
        public static string GroundControlPointsUsed {
            get {
                return GetResourceString("GroundControlPointsUsed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image Adjustment.
        /// </summary>
        public static string ImageAdjustment {
            get {
                return GetResourceString("ImageAdjustment");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orientation Uncertainties: These values are statistical estimates (standard deviations) of the orientations positions after bundle adjustment.
        /// </summary>
        public static string OrientationUncertaintiesDesc {
            get {
                return GetResourceString("OrientationUncertaintiesDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 	Orientation Uncertainties.
        /// </summary>
        public static string OrientationUncertainties {
            get {
                return GetResourceString("OrientationUncertainties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial vs Adjusted Image Positions.
        /// </summary>
        public static string InitialVsAdjustedImagePositions {
            get {
                return GetResourceString("InitialVsAdjustedImagePositions");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera Parameters.
        /// </summary>
        public static string CameraParameters {
            get {
                return GetResourceString("CameraParameters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Number.
        /// </summary>
        public static string SerialNumber {
            get {
                return GetResourceString("SerialNumber");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Images Used vs Total.
        /// </summary>
        public static string ImagesUsedVsTotal {
            get {
                return GetResourceString("ImagesUsedVsTotal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Acquisition date.
        /// </summary>
        public static string AcquisitionDate {
            get {
                return GetResourceString("AcquisitionDate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optimized Camera Parameters.
        /// </summary>
        public static string OptimizedCameraParameters {
            get {
                return GetResourceString("OptimizedCameraParameters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial: Factory camera model / Adjusted: averaged based on images that successfully aligned / Optimized: cleaned up for internal consistency..
        /// </summary>
        public static string InitialAdjustedOptimized {
            get {
                return GetResourceString("InitialAdjustedOptimized");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Principal Point.
        /// </summary>
        public static string PrincipalPoint {
            get {
                return GetResourceString("PrincipalPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distortion Coefficient.
        /// </summary>
        public static string DistortionCoefficient {
            get {
                return GetResourceString("DistortionCoefficient");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survey Accuracy.
        /// </summary>
        public static string SurveyAccuracy {
            get {
                return GetResourceString("SurveyAccuracy");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Residual Error.
        /// </summary>
        public static string ResidualError {
            get {
                return GetResourceString("ResidualError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reprojection Error.
        /// </summary>
        public static string ReprojectionError {
            get {
                return GetResourceString("ReprojectionError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Used.
        /// </summary>
        public static string Used {
            get {
                return GetResourceString("Used");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked.
        /// </summary>
        public static string Linked {
            get {
                return GetResourceString("Linked");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XY.
        /// </summary>
        public static string XY {
            get {
                return GetResourceString("XY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This graph details the checkpoint errors for the user-specified error. Each bar above or below the line represents, respectively, an overestimated or underestimated Z error..
        /// </summary>
        public static string CheckpointsDesc {
            get {
                return GetResourceString("CheckpointsDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard Deviation.
        /// </summary>
        public static string StandardDeviation {
            get {
                return GetResourceString("StandardDeviation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product(s) - General.
        /// </summary>
        public static string ProductOptionsGeneral {
            get {
                return GetResourceString("ProductOptionsGeneral");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product(s) - Adjust Images.
        /// </summary>
        public static string ProductOptionsAdjustImages {
            get {
                return GetResourceString("ProductOptionsAdjustImages");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product(s) - 2D.
        /// </summary>
        public static string ProductOptions2D {
            get {
                return GetResourceString("ProductOptions2D");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product(s) - 3D.
        /// </summary>
        public static string ProductOptions3D {
            get {
                return GetResourceString("ProductOptions3D");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create DSM Point Cloud.
        /// </summary>
        public static string CreateDSMPointCloud {
            get {
                return GetResourceString("CreateDSMPointCloud");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GCPs and CPs.
        /// </summary>
        public static string GPx {
            get {
                return GetResourceString("GPx");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GCPs.
        /// </summary>
        public static string GCPs {
            get {
                return GetResourceString("GCPs");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CPs.
        /// </summary>
        public static string CPs {
            get {
                return GetResourceString("CPs");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checkpoints tell us the accuracy of the aerial results. Ground Control Points assist in image optimization therefore they will generally report better accuracies than Checkpoints..
        /// </summary>
        public static string ControlPointDesc {
            get {
                return GetResourceString("ControlPointDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was no images count data..
        /// </summary>
        public static string CalibratedImagesCloserLookWarning {
            get {
                return GetResourceString("CalibratedImagesCloserLookWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was no images count data..
        /// </summary>
        public static string CalibratedImagesCloserLookError {
            get {
                return GetResourceString("CalibratedImagesCloserLookError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was no camera calibration data available. Please check the processing logs..
        /// </summary>
        public static string CameraCalibrationCloserLookError {
            get {
                return GetResourceString("CameraCalibrationCloserLookError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was no reprojection error calculation..
        /// </summary>
        public static string ReprojectionCloserLookWarning {
            get {
                return GetResourceString("ReprojectionCloserLookWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was no reprojection error calculation..
        /// </summary>
        public static string ReprojectionCloserLookError {
            get {
                return GetResourceString("ReprojectionCloserLookError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no control points marked as &apos;Used&apos; for processing.
        /// </summary>
        public static string ControlCloserLookInfo {
            get {
                return GetResourceString("ControlCloserLookInfo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was no control point count data..
        /// </summary>
        public static string ControlCloserLookWarning {
            get {
                return GetResourceString("ControlCloserLookWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no checkpoints associated with the project. There are no accuracy results to view without checkpoints..
        /// </summary>
        public static string CheckpointsCloserLookInfo {
            get {
                return GetResourceString("CheckpointsCloserLookInfo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was no Checkpoints count data..
        /// </summary>
        public static string CheckpointsCloserLookWarning {
            get {
                return GetResourceString("CheckpointsCloserLookWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no estimated camera internal parameters. If you do not have any high relative Distortion Coefficient values, then you may consider running the Rematch process.
        /// </summary>
        public static string CameraParametersFlagInfo {
            get {
                return GetResourceString("CameraParametersFlagInfo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your project might be operating using GCPs that are outside of the surveyed area.
        /// </summary>
        public static string CameraParametersFlagWarning {
            get {
                return GetResourceString("CameraParametersFlagWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your project might be operating using GCPs that are outside of the surveyed area.
        /// </summary>
        public static string ControlFlagWarning {
            get {
                return GetResourceString("ControlFlagWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your project might be operating using checkpoints that are out of bounds of the surveyed area of interest..
        /// </summary>
        public static string CheckpointFlagWarning {
            get {
                return GetResourceString("CheckpointFlagWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to here.
        /// </summary>
        public static string here {
            get {
                return GetResourceString("here");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more of the average file observations are zero or null. Inspect the processing log for any messages around input images that were not processed..
        /// </summary>
        public static string AverageObservationCloserLookWarning {
            get {
                return GetResourceString("AverageObservationCloserLookWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no checkpoints with Y and Z errors..
        /// </summary>
        public static string ReprojectionErrorFlagInfo {
            get {
                return GetResourceString("ReprojectionErrorFlagInfo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your project might be operating using checkpoints that are out of bounds of the surveyed area of interest.Images might have not been captured in either overlapping pattern and/or might miss the overlap. Consider re-taking some or all of the images..
        /// </summary>
        public static string ReprojectionErrorFlagWarning {
            get {
                return GetResourceString("ReprojectionErrorFlagWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closer Look.
        /// </summary>
        public static string CloserLook {
            get {
                return GetResourceString("CloserLook");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XYZ.
        /// </summary>
        public static string XYZ {
            get {
                return GetResourceString("XYZ");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image Positioning Deviations: X, Y and Z differences between initial and adjusted image locations..
        /// </summary>
        public static string ImagePositioningDeviations {
            get {
                return GetResourceString("ImagePositioningDeviations");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Gaussian Splats.
        /// </summary>
        public static string CreateGaussianSplats {
            get {
                return GetResourceString("CreateGaussianSplats");
            }
        }
    }
}
