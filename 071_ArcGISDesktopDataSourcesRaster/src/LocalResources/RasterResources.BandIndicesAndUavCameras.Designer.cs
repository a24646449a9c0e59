namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources {
    using System;
    
    
    internal partial class RasterResources {
        
        public static string OutputLocation {
            get {
                return GetResourceString("OutputLocation", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterFunctions {
            get {
                return GetResourceString("RasterFunctions", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectProcessingTemplates {
            get {
                return GetResourceString("SelectProcessingTemplates", global::System.Array.Empty<string>());
            }
        }
        
        public static string FailedToGenerateThumbnailFor {
            get {
                return GetResourceString("FailedToGenerateThumbnailFor", global::System.Array.Empty<string>());
            }
        }
        
        public static string GenerateThumbnailFromExtent {
            get {
                return GetResourceString("GenerateThumbnailFromExtent", global::System.Array.Empty<string>());
            }
        }
        
        public static string GenerateThumbnailTooltip {
            get {
                return GetResourceString("GenerateThumbnailTooltip", global::System.Array.Empty<string>());
            }
        }
        
        public static string GenerateThumbnails {
            get {
                return GetResourceString("GenerateThumbnails", global::System.Array.Empty<string>());
            }
        }
        
        public static string GenerateThumbnailsDesc {
            get {
                return GetResourceString("GenerateThumbnailsDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string BAI {
            get {
                return GetResourceString("BAI", global::System.Array.Empty<string>());
            }
        }
        
        public static string BAIDesc {
            get {
                return GetResourceString("BAIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string ClayMinerals {
            get {
                return GetResourceString("ClayMinerals", global::System.Array.Empty<string>());
            }
        }
        
        public static string ClayMineralsDesc {
            get {
                return GetResourceString("ClayMineralsDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string VARI {
            get {
                return GetResourceString("VARI", global::System.Array.Empty<string>());
            }
        }
        
        public static string VARIDesc {
            get {
                return GetResourceString("VARIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string FerrousMinerals {
            get {
                return GetResourceString("FerrousMinerals", global::System.Array.Empty<string>());
            }
        }
        
        public static string FerrousMineralsDesc {
            get {
                return GetResourceString("FerrousMineralsDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string GEMI {
            get {
                return GetResourceString("GEMI", global::System.Array.Empty<string>());
            }
        }
        
        public static string GEMIDesc {
            get {
                return GetResourceString("GEMIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string Geology {
            get {
                return GetResourceString("Geology", global::System.Array.Empty<string>());
            }
        }
        
        public static string GVI {
            get {
                return GetResourceString("GVI", global::System.Array.Empty<string>());
            }
        }
        
        public static string GVIDesc {
            get {
                return GetResourceString("GVIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string IronOxide {
            get {
                return GetResourceString("IronOxide", global::System.Array.Empty<string>());
            }
        }
        
        public static string IronOxideDesc {
            get {
                return GetResourceString("IronOxideDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string Landscape {
            get {
                return GetResourceString("Landscape", global::System.Array.Empty<string>());
            }
        }
        
        public static string MSAVI {
            get {
                return GetResourceString("MSAVI", global::System.Array.Empty<string>());
            }
        }
        
        public static string MSAVIDesc {
            get {
                return GetResourceString("MSAVIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string NBR {
            get {
                return GetResourceString("NBR", global::System.Array.Empty<string>());
            }
        }
        
        public static string NBRDesc {
            get {
                return GetResourceString("NBRDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string NDBI {
            get {
                return GetResourceString("NDBI", global::System.Array.Empty<string>());
            }
        }
        
        public static string NDBIDesc {
            get {
                return GetResourceString("NDBIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string NDMI {
            get {
                return GetResourceString("NDMI", global::System.Array.Empty<string>());
            }
        }
        
        public static string NDMIDesc {
            get {
                return GetResourceString("NDMIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string NDSI {
            get {
                return GetResourceString("NDSI", global::System.Array.Empty<string>());
            }
        }
        
        public static string NDSIDesc {
            get {
                return GetResourceString("NDSIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string NDVI {
            get {
                return GetResourceString("NDVI", global::System.Array.Empty<string>());
            }
        }
        
        public static string NDVIDesc {
            get {
                return GetResourceString("NDVIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string NDWI {
            get {
                return GetResourceString("NDWI", global::System.Array.Empty<string>());
            }
        }
        
        public static string NDWIDesc {
            get {
                return GetResourceString("NDWIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string PVI {
            get {
                return GetResourceString("PVI", global::System.Array.Empty<string>());
            }
        }
        
        public static string PVIDesc {
            get {
                return GetResourceString("PVIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string SAVI {
            get {
                return GetResourceString("SAVI", global::System.Array.Empty<string>());
            }
        }
        
        public static string SAVIDesc {
            get {
                return GetResourceString("SAVIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string Sultan {
            get {
                return GetResourceString("Sultan", global::System.Array.Empty<string>());
            }
        }
        
        public static string SultanDesc {
            get {
                return GetResourceString("SultanDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string TSAVI {
            get {
                return GetResourceString("TSAVI", global::System.Array.Empty<string>());
            }
        }
        
        public static string TSAVIDesc {
            get {
                return GetResourceString("TSAVIDesc", global::System.Array.Empty<string>());
            }
        }
        
        public static string VegetationSoils {
            get {
                return GetResourceString("VegetationSoils", global::System.Array.Empty<string>());
            }
        }
        
        public static string Water {
            get {
                return GetResourceString("Water", global::System.Array.Empty<string>());
            }
        }
        
        public static string BlueBandIndex {
            get {
                return GetResourceString("BlueBandIndex", global::System.Array.Empty<string>());
            }
        }
        
        public static string GreenBandIndex {
            get {
                return GetResourceString("GreenBandIndex", global::System.Array.Empty<string>());
            }
        }
        
        public static string NIRBandIndex {
            get {
                return GetResourceString("NIRBandIndex", global::System.Array.Empty<string>());
            }
        }
        
        public static string RedBandIndex {
            get {
                return GetResourceString("RedBandIndex", global::System.Array.Empty<string>());
            }
        }
        
        public static string SoilAdjustmentFactor {
            get {
                return GetResourceString("SoilAdjustmentFactor", global::System.Array.Empty<string>());
            }
        }
        
        public static string SoilBrtCorrection {
            get {
                return GetResourceString("SoilBrtCorrection", global::System.Array.Empty<string>());
            }
        }
        
        public static string SoilLineGradient {
            get {
                return GetResourceString("SoilLineGradient", global::System.Array.Empty<string>());
            }
        }
        
        public static string SoilLineIntercept {
            get {
                return GetResourceString("SoilLineIntercept", global::System.Array.Empty<string>());
            }
        }
        
        public static string SoilLineSlope {
            get {
                return GetResourceString("SoilLineSlope", global::System.Array.Empty<string>());
            }
        }
        
        public static string SWIR1BandIndex {
            get {
                return GetResourceString("SWIR1BandIndex", global::System.Array.Empty<string>());
            }
        }
        
        public static string SWIR2BandIndex {
            get {
                return GetResourceString("SWIR2BandIndex", global::System.Array.Empty<string>());
            }
        }
        
        public static string SWIRBandIndex {
            get {
                return GetResourceString("SWIRBandIndex", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASCameraFile {
            get {
                return GetResourceString("RTUAVUASCameraFile", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASCameraMaker {
            get {
                return GetResourceString("RTUAVUASCameraMaker", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASCameraModel {
            get {
                return GetResourceString("RTUAVUASCameraModel", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASCameraParameters {
            get {
                return GetResourceString("RTUAVUASCameraParameters", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASColumns {
            get {
                return GetResourceString("RTUAVUASColumns", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASFocalLength {
            get {
                return GetResourceString("RTUAVUASFocalLength", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASK1 {
            get {
                return GetResourceString("RTUAVUASK1", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASK2 {
            get {
                return GetResourceString("RTUAVUASK2", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASK3 {
            get {
                return GetResourceString("RTUAVUASK3", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASP1 {
            get {
                return GetResourceString("RTUAVUASP1", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASP2 {
            get {
                return GetResourceString("RTUAVUASP2", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASPixelSize {
            get {
                return GetResourceString("RTUAVUASPixelSize", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASRows {
            get {
                return GetResourceString("RTUAVUASRows", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASX0 {
            get {
                return GetResourceString("RTUAVUASX0", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASY0 {
            get {
                return GetResourceString("RTUAVUASY0", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASLoadCamFilesTitle {
            get {
                return GetResourceString("RTUAVUASLoadCamFilesTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASEstimatedFlightHeight {
            get {
                return GetResourceString("RTUAVUASEstimatedFlightHeight", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASGPSOrientationFile {
            get {
                return GetResourceString("RTUAVUASGPSOrientationFile", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASSelectGPSFile {
            get {
                return GetResourceString("RTUAVUASSelectGPSFile", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASK0 {
            get {
                return GetResourceString("RTUAVUASK0", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASP3 {
            get {
                return GetResourceString("RTUAVUASP3", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASSaveCameraFile {
            get {
                return GetResourceString("RTUAVUASSaveCameraFile", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASAltitude {
            get {
                return GetResourceString("RTUAVUASAltitude", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASColumnIdentification {
            get {
                return GetResourceString("RTUAVUASColumnIdentification", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASDelimiter {
            get {
                return GetResourceString("RTUAVUASDelimiter", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASGPSFileImportOptionComma {
            get {
                return GetResourceString("RTUAVUASGPSFileImportOptionComma", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASGPSFileImportOptions {
            get {
                return GetResourceString("RTUAVUASGPSFileImportOptions", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASGPSFileImportOptionSemiColon {
            get {
                return GetResourceString("RTUAVUASGPSFileImportOptionSemiColon", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASGPSFileImportOptionSpace {
            get {
                return GetResourceString("RTUAVUASGPSFileImportOptionSpace", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASGPSFileImportOptionSpaceAndTab {
            get {
                return GetResourceString("RTUAVUASGPSFileImportOptionSpaceAndTab", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASGPSFileImportOptionTab {
            get {
                return GetResourceString("RTUAVUASGPSFileImportOptionTab", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASImageID {
            get {
                return GetResourceString("RTUAVUASImageID", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASKappa {
            get {
                return GetResourceString("RTUAVUASKappa", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASLatitude {
            get {
                return GetResourceString("RTUAVUASLatitude", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASLongitude {
            get {
                return GetResourceString("RTUAVUASLongitude", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASOmega {
            get {
                return GetResourceString("RTUAVUASOmega", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASPhi {
            get {
                return GetResourceString("RTUAVUASPhi", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASDecentering {
            get {
                return GetResourceString("RTUAVUASDecentering", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASKonrady {
            get {
                return GetResourceString("RTUAVUASKonrady", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASPrincipalPoint {
            get {
                return GetResourceString("RTUAVUASPrincipalPoint", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASCombineDelimiters {
            get {
                return GetResourceString("RTUAVUASCombineDelimiters", global::System.Array.Empty<string>());
            }
        }
        
        public static string Composite {
            get {
                return GetResourceString("Composite", global::System.Array.Empty<string>());
            }
        }
        
        public static string Difference {
            get {
                return GetResourceString("Difference", global::System.Array.Empty<string>());
            }
        }
        
        public static string Mask {
            get {
                return GetResourceString("Mask", global::System.Array.Empty<string>());
            }
        }
        
        public static string RFTGPAdapterCostMsg {
            get {
                return GetResourceString("RFTGPAdapterCostMsg", global::System.Array.Empty<string>());
            }
        }
        
        public static string RFxGPAdapterCostMsg {
            get {
                return GetResourceString("RFxGPAdapterCostMsg", global::System.Array.Empty<string>());
            }
        }
        
        public static string FileFilter {
            get {
                return GetResourceString("FileFilter", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProcessingTemplate {
            get {
                return GetResourceString("ProcessingTemplate", global::System.Array.Empty<string>());
            }
        }
        
        public static string RTUAVUASStartFromRow {
            get {
                return GetResourceString("RTUAVUASStartFromRow", global::System.Array.Empty<string>());
            }
        }
        
        public static string Copy {
            get {
                return GetResourceString("Copy", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectAll {
            get {
                return GetResourceString("SelectAll", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterAnalysisEnvCellsize {
            get {
                return GetResourceString("RasterAnalysisEnvCellsize", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterAnalysisEnvExtent {
            get {
                return GetResourceString("RasterAnalysisEnvExtent", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterAnalysisEnviornment {
            get {
                return GetResourceString("RasterAnalysisEnviornment", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterAnalysisEnvMask {
            get {
                return GetResourceString("RasterAnalysisEnvMask", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterAnalysisEnvResampling {
            get {
                return GetResourceString("RasterAnalysisEnvResampling", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterAnalysisEnvSnapRaster {
            get {
                return GetResourceString("RasterAnalysisEnvSnapRaster", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterAnalysisEnvCoordSys {
            get {
                return GetResourceString("RasterAnalysisEnvCoordSys", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterAnalysisOutputNameError {
            get {
                return GetResourceString("RasterAnalysisOutputNameError", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterAnalysisValidationFailed {
            get {
                return GetResourceString("RasterAnalysisValidationFailed", global::System.Array.Empty<string>());
            }
        }
        
        public static string HonorRASettingsInGPEnv {
            get {
                return GetResourceString("HonorRASettingsInGPEnv", global::System.Array.Empty<string>());
            }
        }
        
        public static string LasBrowserTitle {
            get {
                return GetResourceString("LasBrowserTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string LasDatasetBrowserTitle {
            get {
                return GetResourceString("LasDatasetBrowserTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string TerrainBrowserTitle {
            get {
                return GetResourceString("TerrainBrowserTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string AverageElevationFromImageMetadata {
            get {
                return GetResourceString("AverageElevationFromImageMetadata", global::System.Array.Empty<string>());
            }
        }
        
        public static string Select {
            get {
                return GetResourceString("Select", global::System.Array.Empty<string>());
            }
        }
        
        public static string AddToProject {
            get {
                return GetResourceString("AddToProject", global::System.Array.Empty<string>());
            }
        }
        
        public static string NewItemTemplate {
            get {
                return GetResourceString("NewItemTemplate", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectedTemplateInvalid {
            get {
                return GetResourceString("SelectedTemplateInvalid", global::System.Array.Empty<string>());
            }
        }
        
        public static string FailedToSaveFxChain {
            get {
                return GetResourceString("FailedToSaveFxChain", global::System.Array.Empty<string>());
            }
        }
        
        public static string RetrievingItemsInfo {
            get {
                return GetResourceString("RetrievingItemsInfo", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterPropertiesDialogTitle {
            get {
                return GetResourceString("RasterPropertiesDialogTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterSourceIsInaccessible {
            get {
                return GetResourceString("RasterSourceIsInaccessible", global::System.Array.Empty<string>());
            }
        }
        
        public static string BuildRFxChain {
            get {
                return GetResourceString("BuildRFxChain", global::System.Array.Empty<string>());
            }
        }
        
        public static string InsertRasterFunctions {
            get {
                return GetResourceString("InsertRasterFunctions", global::System.Array.Empty<string>());
            }
        }
        
        public static string InsertRFxAfterTheLastRFx {
            get {
                return GetResourceString("InsertRFxAfterTheLastRFx", global::System.Array.Empty<string>());
            }
        }
        
        public static string InsertRFxAfterTheLastRFxOfAll {
            get {
                return GetResourceString("InsertRFxAfterTheLastRFxOfAll", global::System.Array.Empty<string>());
            }
        }
        
        public static string KeyRFxVariableIsMissingForBatchInsert {
            get {
                return GetResourceString("KeyRFxVariableIsMissingForBatchInsert", global::System.Array.Empty<string>());
            }
        }
        
        public static string ObjectIDsOfSelectedItems {
            get {
                return GetResourceString("ObjectIDsOfSelectedItems", global::System.Array.Empty<string>());
            }
        }
        
        public static string OnlyRFxItemCanBeRemoved {
            get {
                return GetResourceString("OnlyRFxItemCanBeRemoved", global::System.Array.Empty<string>());
            }
        }
        
        public static string OnlyRFxItemCanBeUpdated {
            get {
                return GetResourceString("OnlyRFxItemCanBeUpdated", global::System.Array.Empty<string>());
            }
        }
        
        public static string Operation {
            get {
                return GetResourceString("Operation", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProcessingDetails {
            get {
                return GetResourceString("ProcessingDetails", global::System.Array.Empty<string>());
            }
        }
        
        public static string RemoveRasterFunction {
            get {
                return GetResourceString("RemoveRasterFunction", global::System.Array.Empty<string>());
            }
        }
        
        public static string ResolveInputs {
            get {
                return GetResourceString("ResolveInputs", global::System.Array.Empty<string>());
            }
        }
        
        public static string ResolveInputsOnRemoveRFxHint {
            get {
                return GetResourceString("ResolveInputsOnRemoveRFxHint", global::System.Array.Empty<string>());
            }
        }
        
        public static string RFxBatchEditorWizardTitle {
            get {
                return GetResourceString("RFxBatchEditorWizardTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string RFxChainIsInvalid {
            get {
                return GetResourceString("RFxChainIsInvalid", global::System.Array.Empty<string>());
            }
        }
        
        public static string Search {
            get {
                return GetResourceString("Search", global::System.Array.Empty<string>());
            }
        }
        
        public static string SearchByItemPathQualifiedByRFxName {
            get {
                return GetResourceString("SearchByItemPathQualifiedByRFxName", global::System.Array.Empty<string>());
            }
        }
        
        public static string SearchByItemPathQualifiedByRFxType {
            get {
                return GetResourceString("SearchByItemPathQualifiedByRFxType", global::System.Array.Empty<string>());
            }
        }
        
        public static string SearchByRFxName {
            get {
                return GetResourceString("SearchByRFxName", global::System.Array.Empty<string>());
            }
        }
        
        public static string SearchByRFxType {
            get {
                return GetResourceString("SearchByRFxType", global::System.Array.Empty<string>());
            }
        }
        
        public static string SearchForInserting {
            get {
                return GetResourceString("SearchForInserting", global::System.Array.Empty<string>());
            }
        }
        
        public static string SearchForRemoving {
            get {
                return GetResourceString("SearchForRemoving", global::System.Array.Empty<string>());
            }
        }
        
        public static string SearchForUpdating {
            get {
                return GetResourceString("SearchForUpdating", global::System.Array.Empty<string>());
            }
        }
        
        public static string SearchMethod {
            get {
                return GetResourceString("SearchMethod", global::System.Array.Empty<string>());
            }
        }
        
        public static string SearchWasCancelled {
            get {
                return GetResourceString("SearchWasCancelled", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectedItemCannotBeRemoved {
            get {
                return GetResourceString("SelectedItemCannotBeRemoved", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectedItemToInsertTheRFxAfter {
            get {
                return GetResourceString("SelectedItemToInsertTheRFxAfter", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectedItemToRemove {
            get {
                return GetResourceString("SelectedItemToRemove", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectedItemToUpdate {
            get {
                return GetResourceString("SelectedItemToUpdate", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectedSearchMethod {
            get {
                return GetResourceString("SelectedSearchMethod", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectOpToPerform {
            get {
                return GetResourceString("SelectOpToPerform", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectPropsAndParamsToUpdate {
            get {
                return GetResourceString("SelectPropsAndParamsToUpdate", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectSearchResultToProceed {
            get {
                return GetResourceString("SelectSearchResultToProceed", global::System.Array.Empty<string>());
            }
        }
        
        public static string TotalItemsThatWillBeModified {
            get {
                return GetResourceString("TotalItemsThatWillBeModified", global::System.Array.Empty<string>());
            }
        }
        
        public static string TotalOccurancesOfSearchResultItem {
            get {
                return GetResourceString("TotalOccurancesOfSearchResultItem", global::System.Array.Empty<string>());
            }
        }
        
        public static string UpdateProgressMessage {
            get {
                return GetResourceString("UpdateProgressMessage", global::System.Array.Empty<string>());
            }
        }
        
        public static string UpdateRasterFunction {
            get {
                return GetResourceString("UpdateRasterFunction", global::System.Array.Empty<string>());
            }
        }
        
        public static string UpdateSelectedRFx {
            get {
                return GetResourceString("UpdateSelectedRFx", global::System.Array.Empty<string>());
            }
        }
        
        public static string VerifyPropsAndParamsForUpdate {
            get {
                return GetResourceString("VerifyPropsAndParamsForUpdate", global::System.Array.Empty<string>());
            }
        }
        
        public static string AsSpecifiedBelow {
            get {
                return GetResourceString("AsSpecifiedBelow", global::System.Array.Empty<string>());
            }
        }
        
        public static string CurrentDisplayExtent {
            get {
                return GetResourceString("CurrentDisplayExtent", global::System.Array.Empty<string>());
            }
        }
        
        public static string CurrentMapWithName {
            get {
                return GetResourceString("CurrentMapWithName", global::System.Array.Empty<string>());
            }
        }
        
        public static string Default {
            get {
                return GetResourceString("Default", global::System.Array.Empty<string>());
            }
        }
        
        public static string IntersectionOfInputs {
            get {
                return GetResourceString("IntersectionOfInputs", global::System.Array.Empty<string>());
            }
        }
        
        public static string MaximumOfInputs {
            get {
                return GetResourceString("MaximumOfInputs", global::System.Array.Empty<string>());
            }
        }
        
        public static string MinimumOfInputs {
            get {
                return GetResourceString("MinimumOfInputs", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectCoordSys {
            get {
                return GetResourceString("SelectCoordSys", global::System.Array.Empty<string>());
            }
        }
        
        public static string UnionOfInputs {
            get {
                return GetResourceString("UnionOfInputs", global::System.Array.Empty<string>());
            }
        }
        
        public static string XMaxTT {
            get {
                return GetResourceString("XMaxTT", global::System.Array.Empty<string>());
            }
        }
        
        public static string XMinTT {
            get {
                return GetResourceString("XMinTT", global::System.Array.Empty<string>());
            }
        }
        
        public static string YMaxTT {
            get {
                return GetResourceString("YMaxTT", global::System.Array.Empty<string>());
            }
        }
        
        public static string YMinTT {
            get {
                return GetResourceString("YMinTT", global::System.Array.Empty<string>());
            }
        }
        
        public static string RFxBatchEditorUpdateSettingsTab {
            get {
                return GetResourceString("RFxBatchEditorUpdateSettingsTab", global::System.Array.Empty<string>());
            }
        }
        
        public static string RFxRasterAnalysisEnvSettingsTab {
            get {
                return GetResourceString("RFxRasterAnalysisEnvSettingsTab", global::System.Array.Empty<string>());
            }
        }
        
        public static string RFxRasterAnalysisOutputLyrPropsTab {
            get {
                return GetResourceString("RFxRasterAnalysisOutputLyrPropsTab", global::System.Array.Empty<string>());
            }
        }
        
        public static string RFxGenPropsToUpdate {
            get {
                return GetResourceString("RFxGenPropsToUpdate", global::System.Array.Empty<string>());
            }
        }
        
        public static string RFxParamsToUpdate {
            get {
                return GetResourceString("RFxParamsToUpdate", global::System.Array.Empty<string>());
            }
        }
        
        public static string SameAsLayer {
            get {
                return GetResourceString("SameAsLayer", global::System.Array.Empty<string>());
            }
        }
        
        public static string Levels {
            get {
                return GetResourceString("Levels", global::System.Array.Empty<string>());
            }
        }
        
        public static string Logs {
            get {
                return GetResourceString("Logs", global::System.Array.Empty<string>());
            }
        }
        
        public static string RasterType {
            get {
                return GetResourceString("RasterType", global::System.Array.Empty<string>());
            }
        }
        
        public static string Stereo {
            get {
                return GetResourceString("Stereo", global::System.Array.Empty<string>());
            }
        }
        
        public static string BlueBandWeight {
            get {
                return GetResourceString("BlueBandWeight", global::System.Array.Empty<string>());
            }
        }
        
        public static string GreenBandWeight {
            get {
                return GetResourceString("GreenBandWeight", global::System.Array.Empty<string>());
            }
        }
        
        public static string IRBandWeight {
            get {
                return GetResourceString("IRBandWeight", global::System.Array.Empty<string>());
            }
        }
        
        public static string RedBandWeight {
            get {
                return GetResourceString("RedBandWeight", global::System.Array.Empty<string>());
            }
        }
        
        public static string LevelID {
            get {
                return GetResourceString("LevelID", global::System.Array.Empty<string>());
            }
        }
        
        public static string Resolution {
            get {
                return GetResourceString("Resolution", global::System.Array.Empty<string>());
            }
        }
        
        public static string Scale {
            get {
                return GetResourceString("Scale", global::System.Array.Empty<string>());
            }
        }
        
        public static string CacheSize {
            get {
                return GetResourceString("CacheSize", global::System.Array.Empty<string>());
            }
        }
        
        public static string LevelsOfDetail {
            get {
                return GetResourceString("LevelsOfDetail", global::System.Array.Empty<string>());
            }
        }
        
        public static string TotalSize {
            get {
                return GetResourceString("TotalSize", global::System.Array.Empty<string>());
            }
        }
        
        public static string MB {
            get {
                return GetResourceString("MB", global::System.Array.Empty<string>());
            }
        }
        
        public static string GB {
            get {
                return GetResourceString("GB", global::System.Array.Empty<string>());
            }
        }
        
        public static string CalculateDiskSpace {
            get {
                return GetResourceString("CalculateDiskSpace", global::System.Array.Empty<string>());
            }
        }
        
        public static string TileInformation {
            get {
                return GetResourceString("TileInformation", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProductDefinition {
            get {
                return GetResourceString("ProductDefinition", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProductBandDefinitions {
            get {
                return GetResourceString("ProductBandDefinitions", global::System.Array.Empty<string>());
            }
        }
        
        public static string Add {
            get {
                return GetResourceString("Add", global::System.Array.Empty<string>());
            }
        }
        
        public static string Defined {
            get {
                return GetResourceString("Defined", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectGT {
            get {
                return GetResourceString("SelectGT", global::System.Array.Empty<string>());
            }
        }
        
        public static string PollingStoppedWarningMsg {
            get {
                return GetResourceString("PollingStoppedWarningMsg", global::System.Array.Empty<string>());
            }
        }
        
        public static string ValidationWarnings {
            get {
                return GetResourceString("ValidationWarnings", global::System.Array.Empty<string>());
            }
        }
        
        public static string Size {
            get {
                return GetResourceString("Size", global::System.Array.Empty<string>());
            }
        }
        
        public static string MDItemRFxEditorDisabledTT {
            get {
                return GetResourceString("MDItemRFxEditorDisabledTT", global::System.Array.Empty<string>());
            }
        }
        
        public static string ClassicNetCDFRaster {
            get {
                return GetResourceString("ClassicNetCDFRaster", global::System.Array.Empty<string>());
            }
        }
    }
}
