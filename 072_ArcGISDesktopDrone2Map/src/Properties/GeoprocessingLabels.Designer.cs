namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class GeoprocessingLabels {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.GeoprocessingLabels", typeof(GeoprocessingLabels).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceValue = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
                resourceValue = resourceValue.Replace(tokens[i], tokens[i + 1]);
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    if (!DontChangeStrings.Contains(key))
                        resourceValue = System.Text.RegularExpressions.Regex.Replace(resourceValue, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
            return resourceValue;
        }
        private static System.Collections.Generic.List<string> DontChangeStrings = new System.Collections.Generic.List<string>
		{
		  "OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation"
		};
       
        public static string AddingDataField {
            get {
                return GetResourceString("AddingDataField");
            }
        }
        
        public static string AddingRastersToMosaicDataset {
            get {
                return GetResourceString("AddingRastersToMosaicDataset");
            }
        }
        
        public static string AppendingGCPs {
            get {
                return GetResourceString("AppendingGCPs");
            }
        }
        
        public static string AppendingTiePoints {
            get {
                return GetResourceString("AppendingTiePoints");
            }
        }
        
        public static string BuildingOverviews {
            get {
                return GetResourceString("BuildingOverviews");
            }
        }
        
        public static string BuildingPyramids {
            get {
                return GetResourceString("BuildingPyramids");
            }
        }
        
        public static string BuildingPyramidsAndStats {
            get {
                return GetResourceString("BuildingPyramidsAndStats");
            }
        }
        
        public static string BuildingSeamlines {
            get {
                return GetResourceString("BuildingSeamlines");
            }
        }
        
        public static string CalculatingHistogram {
            get {
                return GetResourceString("CalculatingHistogram");
            }
        }
        
        public static string CalculatingProjectChanges {
            get {
                return GetResourceString("CalculatingProjectChanges");
            }
        }
        
        public static string CalculatingStatistics {
            get {
                return GetResourceString("CalculatingStatistics");
            }
        }
        
        public static string CalculatingStatsTemplate {
            get {
                return GetResourceString("CalculatingStatsTemplate");
            }
        }
        
        public static string CalculatingTileIntersection {
            get {
                return GetResourceString("CalculatingTileIntersection");
            }
        }
        
        public static string Canceling {
            get {
                return GetResourceString("Canceling");
            }
        }
        
        public static string ClassifyingGround {
            get {
                return GetResourceString("ClassifyingGround");
            }
        }
        
        public static string ClippingFeatures {
            get {
                return GetResourceString("ClippingFeatures");
            }
        }
        
        public static string ClippingLAS {
            get {
                return GetResourceString("ClippingLAS");
            }
        }
        
        public static string ClipRaster {
            get {
                return GetResourceString("ClipRaster");
            }
        }
        
        public static string ColorBalancing {
            get {
                return GetResourceString("ColorBalancing");
            }
        }
        
        public static string ColorizingLAS {
            get {
                return GetResourceString("ColorizingLAS");
            }
        }
        
        public static string CompositeBandsTemplate {
            get {
                return GetResourceString("CompositeBandsTemplate");
            }
        }
        
        public static string ComputingMosaicCandidates {
            get {
                return GetResourceString("ComputingMosaicCandidates");
            }
        }
        
        public static string ConvertLAS {
            get {
                return GetResourceString("ConvertLAS");
            }
        }
        
        public static string CopyingFeatureClass {
            get {
                return GetResourceString("CopyingFeatureClass");
            }
        }
        
        public static string CopyingFeatureDataset {
            get {
                return GetResourceString("CopyingFeatureDataset");
            }
        }
        
        public static string CopyRaster {
            get {
                return GetResourceString("CopyRaster");
            }
        }
        
        public static string CountOverlapping {
            get {
                return GetResourceString("CountOverlapping");
            }
        }
        
        public static string CreateLasDataset {
            get {
                return GetResourceString("CreateLasDataset");
            }
        }
        
        public static string CreatingClipArea {
            get {
                return GetResourceString("CreatingClipArea");
            }
        }
        
        public static string CreatingContours {
            get {
                return GetResourceString("CreatingContours");
            }
        }
        
        public static string CreatingCorrectionFeature {
            get {
                return GetResourceString("CreatingCorrectionFeature");
            }
        }
        
        public static string CreatingMultipatchCorrectionFeature {
            get {
                return GetResourceString("CreatingMultipatchCorrectionFeature");
            }
        }
        
        public static string CreatingProjectArea {
            get {
                return GetResourceString("CreatingProjectArea");
            }
        }
        
        public static string CreatingRasterAnalysisServiceItem {
            get {
                return GetResourceString("CreatingRasterAnalysisServiceItem");
            }
        }
        
        public static string CreatingWaterbody {
            get {
                return GetResourceString("CreatingWaterbody");
            }
        }
        
        public static string DetectingControl {
            get {
                return GetResourceString("DetectingControl");
            }
        }
        
        public static string ExportingShapefile {
            get {
                return GetResourceString("ExportingShapefile");
            }
        }
        
        public static string Generating3DTilesPackage {
            get {
                return GetResourceString("Generating3DTilesPackage");
            }
        }
        
        public static string GeneratingClippedTemplate {
            get {
                return GetResourceString("GeneratingClippedTemplate");
            }
        }
        
        public static string GeneratingElevationSource {
            get {
                return GetResourceString("GeneratingElevationSource");
            }
        }
        
        public static string GeneratingHillshadeTemplate {
            get {
                return GetResourceString("GeneratingHillshadeTemplate");
            }
        }
        
        public static string GeneratingPointCloudSLPK {
            get {
                return GetResourceString("GeneratingPointCloudSLPK");
            }
        }
        
        public static string GeneratingRaster {
            get {
                return GetResourceString("GeneratingRaster");
            }
        }
        
        public static string GeneratingTileCache {
            get {
                return GetResourceString("GeneratingTileCache");
            }
        }
        
        public static string GeneratingTilePackage {
            get {
                return GetResourceString("GeneratingTilePackage");
            }
        }
        
        public static string MergingLasTiles {
            get {
                return GetResourceString("MergingLasTiles");
            }
        }
        
        public static string PreparingMeshForShare {
            get {
                return GetResourceString("PreparingMeshForShare");
            }
        }
        
        public static string PreparingPointCloudForShare {
            get {
                return GetResourceString("PreparingPointCloudForShare");
            }
        }
        
        public static string PreparingRasterForShare {
            get {
                return GetResourceString("PreparingRasterForShare");
            }
        }
        
        public static string PreparingTileCache {
            get {
                return GetResourceString("PreparingTileCache");
            }
        }
        
        public static string ProcessingNoDataOnTile {
            get {
                return GetResourceString("ProcessingNoDataOnTile");
            }
        }
        
        public static string RecalculateFeatureClassExtent {
            get {
                return GetResourceString("RecalculateFeatureClassExtent");
            }
        }
        
        public static string RemovingRastersFromMosaicDataset {
            get {
                return GetResourceString("RemovingRastersFromMosaicDataset");
            }
        }
        
        public static string RepairingGeometries {
            get {
                return GetResourceString("RepairingGeometries");
            }
        }
        
        public static string RepairMosaicDatasetPaths {
            get {
                return GetResourceString("RepairMosaicDatasetPaths");
            }
        }
        
        public static string SetRasterProperties {
            get {
                return GetResourceString("SetRasterProperties");
            }
        }
        
        public static string SettingMDProperties {
            get {
                return GetResourceString("SettingMDProperties");
            }
        }
        
        public static string SettingNoData {
            get {
                return GetResourceString("SettingNoData");
            }
        }
        
        public static string SettingNoDataOnFileTemplate {
            get {
                return GetResourceString("SettingNoDataOnFileTemplate");
            }
        }
        
        public static string StagingService {
            get {
                return GetResourceString("StagingService");
            }
        }
        
        public static string UpdatingAttachmentStateToTemplate {
            get {
                return GetResourceString("UpdatingAttachmentStateToTemplate");
            }
        }
        
        public static string UpdatingLayerItemProperties {
            get {
                return GetResourceString("UpdatingLayerItemProperties");
            }
        }
        
        public static string UploadingFiles {
            get {
                return GetResourceString("UploadingFiles");
            }
        }
        
        public static string UploadingServiceDefinition {
            get {
                return GetResourceString("UploadingServiceDefinition");
            }
        }
        
        public static string ValidatingProcessingGeometries {
            get {
                return GetResourceString("ValidatingProcessingGeometries");
            }
        }
    }
}
