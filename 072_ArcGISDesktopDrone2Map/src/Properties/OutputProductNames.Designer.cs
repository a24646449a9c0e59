namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class OutputProductNames {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.OutputProductNames", typeof(OutputProductNames).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        #region Allow changing the App back to ArcGIS Pro
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    if (!DontChangeStrings.Contains(key)) {
                        value = System.Text.RegularExpressions.Regex.Replace(value, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                    }
                }
                catch {}
            }
            return value;
        }
        private static System.Collections.Generic.List<string> DontChangeStrings = new System.Collections.Generic.List<string> {
            "OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation",
        };
        #endregion
        public static string Images {
            get {
                return GetResourceString("Images");
            }
        }
        
        public static string FlightLines {
            get {
                return GetResourceString("FlightLines");
            }
        }
        
        public static string ClipArea {
            get {
                return GetResourceString("ClipArea");
            }
        }
        
        public static string Control {
            get {
                return GetResourceString("Control");
            }
        }
        
        public static string Dsm {
            get {
                return GetResourceString("Dsm");
            }
        }
        
        public static string DsmContours {
            get {
                return GetResourceString("DsmContours");
            }
        }
        
        public static string DsmHillshade {
            get {
                return GetResourceString("DsmHillshade");
            }
        }
        
        public static string Dtm {
            get {
                return GetResourceString("Dtm");
            }
        }
        
        public static string DtmContours {
            get {
                return GetResourceString("DtmContours");
            }
        }
        
        public static string DtmHillshade {
            get {
                return GetResourceString("DtmHillshade");
            }
        }
        
        public static string Ndvi {
            get {
                return GetResourceString("Ndvi");
            }
        }
        
        public static string Las3DPointCloud {
            get {
                return GetResourceString("Las3DPointCloud");
            }
        }
        
        public static string PointCloudLas {
            get {
                return GetResourceString("PointCloudLas");
            }
        }
        
        public static string PointCloudzLas {
            get {
                return GetResourceString("PointCloudzLas");
            }
        }
        
        public static string SlpkMesh {
            get {
                return GetResourceString("SlpkMesh");
            }
        }
        
        public static string Slpk3DPointCloud {
            get {
                return GetResourceString("Slpk3DPointCloud");
            }
        }
        
        public static string DynamicMosaic {
            get {
                return GetResourceString("DynamicMosaic");
            }
        }
        
        public static string MapNotesLine {
            get {
                return GetResourceString("MapNotesLine");
            }
        }
        
        public static string MapNotesPoint {
            get {
                return GetResourceString("MapNotesPoint");
            }
        }
        
        public static string MapNotesPolygon {
            get {
                return GetResourceString("MapNotesPolygon");
            }
        }
        
        public static string MapNotesText {
            get {
                return GetResourceString("MapNotesText");
            }
        }
        
        public static string GreenNdvi {
            get {
                return GetResourceString("GreenNdvi");
            }
        }
        
        public static string RedEdgeNdvi {
            get {
                return GetResourceString("RedEdgeNdvi");
            }
        }
        
        public static string SAVI {
            get {
                return GetResourceString("SAVI");
            }
        }
        
        public static string TSAVI {
            get {
                return GetResourceString("TSAVI");
            }
        }
        
        public static string Msavi {
            get {
                return GetResourceString("Msavi");
            }
        }
        
        public static string DigitalSurfaceModel {
            get {
                return GetResourceString("DigitalSurfaceModel");
            }
        }
        
        public static string DigitalTerrainModel {
            get {
                return GetResourceString("DigitalTerrainModel");
            }
        }
        
        public static string ElevationProfile {
            get {
                return GetResourceString("ElevationProfile");
            }
        }
        
        public static string CameraTable {
            get {
                return GetResourceString("CameraTable");
            }
        }
        
        public static string DsmTiles {
            get {
                return GetResourceString("DsmTiles");
            }
        }
        
        public static string DtmTiles {
            get {
                return GetResourceString("DtmTiles");
            }
        }
        
        public static string Pdf3d {
            get {
                return GetResourceString("Pdf3d");
            }
        }
        
        public static string PlyMesh {
            get {
                return GetResourceString("PlyMesh");
            }
        }
        
        public static string Ply3DPointCloud {
            get {
                return GetResourceString("Ply3DPointCloud");
            }
        }
        
        public static string Xyz3DPointCloud {
            get {
                return GetResourceString("Xyz3DPointCloud");
            }
        }
        
        public static string ObjMesh {
            get {
                return GetResourceString("ObjMesh");
            }
        }
        
        public static string Osgb {
            get {
                return GetResourceString("Osgb");
            }
        }
        
        public static string DxfMesh {
            get {
                return GetResourceString("DxfMesh");
            }
        }
        
        public static string FbxMesh {
            get {
                return GetResourceString("FbxMesh");
            }
        }
        
        public static string ImageCenters {
            get {
                return GetResourceString("ImageCenters");
            }
        }
        
        public static string MensurationLine {
            get {
                return GetResourceString("MensurationLine");
            }
        }
        
        public static string MensurationPoint {
            get {
                return GetResourceString("MensurationPoint");
            }
        }
        
        public static string MensurationPolygon {
            get {
                return GetResourceString("MensurationPolygon");
            }
        }
        
        public static string ProcessingReport {
            get {
                return GetResourceString("ProcessingReport");
            }
        }
        
        public static string SolutionPointTable {
            get {
                return GetResourceString("SolutionPointTable");
            }
        }
        
        public static string SolutionTable {
            get {
                return GetResourceString("SolutionTable");
            }
        }
        
        public static string BlockAdjustmentInfo {
            get {
                return GetResourceString("BlockAdjustmentInfo");
            }
        }
        
        public static string SurfaceReconstruction {
            get {
                return GetResourceString("SurfaceReconstruction");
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
        
        public static string TiepointTable {
            get {
                return GetResourceString("TiepointTable");
            }
        }
        
        public static string WaterBody {
            get {
                return GetResourceString("WaterBody");
            }
        }
        
        public static string DEM {
            get {
                return GetResourceString("DEM");
            }
        }
        
        public static string ElevationSource {
            get {
                return GetResourceString("ElevationSource");
            }
        }
        
        public static string MergedLasTiles {
            get {
                return GetResourceString("MergedLasTiles");
            }
        }
        
        public static string MergedDSMLasTiles {
            get {
                return GetResourceString("MergedDSMLasTiles");
            }
        }
        
        public static string ProjectArea {
            get {
                return GetResourceString("ProjectArea");
            }
        }
        
        public static string ImageCollection {
            get {
                return GetResourceString("ImageCollection");
            }
        }
        
        public static string CorrectionFeature {
            get {
                return GetResourceString("CorrectionFeature");
            }
        }
        
        public static string MultipatchCorrectionFeature {
            get {
                return GetResourceString("MultipatchCorrectionFeature");
            }
        }
        
        public static string ProcessingReportContents {
            get {
                return GetResourceString("ProcessingReportContents");
            }
        }
        
        public static string ProcessingReportPDF {
            get {
                return GetResourceString("ProcessingReportPDF");
            }
        }
        
        public static string DSMShadedRelief {
            get {
                return GetResourceString("DSMShadedRelief");
            }
        }
        
        public static string DTMShadedRelief {
            get {
                return GetResourceString("DTMShadedRelief");
            }
        }
        
        public static string InspectionAOIs {
            get {
                return GetResourceString("InspectionAOIs");
            }
        }
        
        public static string InspectionPoints {
            get {
                return GetResourceString("InspectionPoints");
            }
        }
        
        public static string InspectionLines {
            get {
                return GetResourceString("InspectionLines");
            }
        }
        
        public static string InspectionReport {
            get {
                return GetResourceString("InspectionReport");
            }
        }
        
        public static string Export {
            get {
                return GetResourceString("Export");
            }
        }
        
        public static string ClippedDSM {
            get {
                return GetResourceString("ClippedDSM");
            }
        }
        
        public static string ClippedDTM {
            get {
                return GetResourceString("ClippedDTM");
            }
        }
        
        public static string DetectedControl {
            get {
                return GetResourceString("DetectedControl");
            }
        }
        
        public static string DSMPointCloud {
            get {
                return GetResourceString("DSMPointCloud");
            }
        }
        
        public static string SlpkDSMPointCloud {
            get {
                return GetResourceString("SlpkDSMPointCloud");
            }
        }
        
        public static string DSMPointCloudzLas {
            get {
                return GetResourceString("DSMPointCloudzLas");
            }
        }
        
        public static string DSMLASPointCloud {
            get {
                return GetResourceString("DSMLASPointCloud");
            }
        }
        
        public static string Clipped3DPointCloudLas {
            get {
                return GetResourceString("Clipped3DPointCloudLas");
            }
        }
        
        public static string ThreeDPointCloud {
            get {
                return GetResourceString("ThreeDPointCloud");
            }
        }
        
        public static string CorrectionFeature2D {
            get {
                return GetResourceString("CorrectionFeature2D");
            }
        }
        
        public static string ThreeDTilesMesh {
            get {
                return GetResourceString("ThreeDTilesMesh");
            }
        }
        
        public static string CorrectionFeature3D {
            get {
                return GetResourceString("CorrectionFeature3D");
            }
        }
        
        public static string ThreeDTilesDsmMesh {
            get {
                return GetResourceString("ThreeDTilesDsmMesh");
            }
        }
        
        public static string Ply3dGaussianSplats {
            get {
                return GetResourceString("Ply3dGaussianSplats");
            }
        }
        
        public static string ThreeDTiles3DGaussianSplats {
            get {
                return GetResourceString("ThreeDTiles3DGaussianSplats");
            }
        }
        
        public static string GaussianSplats {
            get {
                return GetResourceString("GaussianSplats");
            }
        }
    }
}
