using System;


namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources {


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class RasterResources {

        public static string RTRadarRCM30m {
            get {
                return GetResourceString("RTRadarRCM30m", global::System.Array.Empty<string>());
            }
        }

        public static string RTRadarRCMQuadPolarization {
            get {
                return GetResourceString("RTRadarRCMQuadPolarization", global::System.Array.Empty<string>());
            }
        }

        public static string RTRadarRCMShipDetection {
            get {
                return GetResourceString("RTRadarRCMShipDetection", global::System.Array.Empty<string>());
            }
        }

        public static string RTRadarRCMSpotLight {
            get {
                return GetResourceString("RTRadarRCMSpotLight", global::System.Array.Empty<string>());
            }
        }

        public static string RTRadarRCM3m {
            get {
                return GetResourceString("RTRadarRCM3m", global::System.Array.Empty<string>());
            }
        }

        public static string RTRadarBeams {
            get {
                return GetResourceString("RTRadarBeams", global::System.Array.Empty<string>());
            }
        }

        public static string RTRadarRCMPRFm {
            get {
                return GetResourceString("RTRadarRCMPRFm", global::System.Array.Empty<string>());
            }
        }

        public static string RTRadarRCMCP {
            get {
                return GetResourceString("RTRadarRCMCP", global::System.Array.Empty<string>());
            }
        }

        public static string RTUAVUASCameraSource {
            get {
                return GetResourceString("RTUAVUASCameraSource", global::System.Array.Empty<string>());
            }
        }

        public static string RTUAVUASSerialNumber {
            get {
                return GetResourceString("RTUAVUASSerialNumber", global::System.Array.Empty<string>());
            }
        }

        public static string Auto {
            get {
                return GetResourceString("Auto", global::System.Array.Empty<string>());
            }
        }

        public static string RTUAVUASCameraSourceTooltipAdvanced {
            get {
                return GetResourceString("RTUAVUASCameraSourceTooltipAdvanced", global::System.Array.Empty<string>());
            }
        }

        public static string RTUAVUASCameraSourceTooltipStandard {
            get {
                return GetResourceString("RTUAVUASCameraSourceTooltipStandard", global::System.Array.Empty<string>());
            }
        }

        public static string RTUAVUASCameraMakerTooltip {
            get {
                return GetResourceString("RTUAVUASCameraMakerTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string RTUAVUASCameraModelTooltip {
            get {
                return GetResourceString("RTUAVUASCameraModelTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string RTUAVUASCameraSerialNumberTooltip {
            get {
                return GetResourceString("RTUAVUASCameraSerialNumberTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string RFxDeprecationMsg {
            get {
                return GetResourceString("RFxDeprecationMsg", global::System.Array.Empty<string>());
            }
        }

        public static string RTUAVUASHeaderRow {
            get {
                return GetResourceString("RTUAVUASHeaderRow", global::System.Array.Empty<string>());
            }
        }

        public static string GenericDimensions {
            get {
                return GetResourceString("GenericDimensions", global::System.Array.Empty<string>());
            }
        }

        public static string Beam0000 {
            get {
                return GetResourceString("Beam0000", global::System.Array.Empty<string>());
            }
        }

        public static string Beam0001 {
            get {
                return GetResourceString("Beam0001", global::System.Array.Empty<string>());
            }
        }

        public static string Beam0010 {
            get {
                return GetResourceString("Beam0010", global::System.Array.Empty<string>());
            }
        }

        public static string Beam0011 {
            get {
                return GetResourceString("Beam0011", global::System.Array.Empty<string>());
            }
        }

        public static string Beam0101 {
            get {
                return GetResourceString("Beam0101", global::System.Array.Empty<string>());
            }
        }

        public static string Beam0110 {
            get {
                return GetResourceString("Beam0110", global::System.Array.Empty<string>());
            }
        }

        public static string Beam1000 {
            get {
                return GetResourceString("Beam1000", global::System.Array.Empty<string>());
            }
        }

        public static string Beam1011 {
            get {
                return GetResourceString("Beam1011", global::System.Array.Empty<string>());
            }
        }

        public static string GEDIL2A {
            get {
                return GetResourceString("GEDIL2A", global::System.Array.Empty<string>());
            }
        }

        public static string GEDIL2B {
            get {
                return GetResourceString("GEDIL2B", global::System.Array.Empty<string>());
            }
        }

        public static string GEDIL4A {
            get {
                return GetResourceString("GEDIL4A", global::System.Array.Empty<string>());
            }
        }

        public static string JASONREDUCED {
            get {
                return GetResourceString("JASONREDUCED", global::System.Array.Empty<string>());
            }
        }

        public static string JASONNATIVE {
            get {
                return GetResourceString("JASONNATIVE", global::System.Array.Empty<string>());
            }
        }

        public static string JASONSENSOR {
            get {
                return GetResourceString("JASONSENSOR", global::System.Array.Empty<string>());
            }
        }

        public static string SWOTREDUCED {
            get {
                return GetResourceString("SWOTREDUCED", global::System.Array.Empty<string>());
            }
        }

        public static string SWOTNATIVE {
            get {
                return GetResourceString("SWOTNATIVE", global::System.Array.Empty<string>());
            }
        }

        public static string SWOTSENSOR {
            get {
                return GetResourceString("SWOTSENSOR", global::System.Array.Empty<string>());
            }
        }

        public static string CreateSTACConnectionTitle {
            get {
                return GetResourceString("CreateSTACConnectionTitle", global::System.Array.Empty<string>());
            }
        }

        public static string SaveAsStacConnectionFile {
            get {
                return GetResourceString("SaveAsStacConnectionFile", global::System.Array.Empty<string>());
            }
        }

        public static string STACConnectionName {
            get {
                return GetResourceString("STACConnectionName", global::System.Array.Empty<string>());
            }
        }

        public static string STACCustomURL {
            get {
                return GetResourceString("STACCustomURL", global::System.Array.Empty<string>());
            }
        }

        public static string STACURL {
            get {
                return GetResourceString("STACURL", global::System.Array.Empty<string>());
            }
        }

        public static string STACAuthentication {
            get {
                return GetResourceString("STACAuthentication", global::System.Array.Empty<string>());
            }
        }

        public static string STACCloudStorageConnection {
            get {
                return GetResourceString("STACCloudStorageConnection", global::System.Array.Empty<string>());
            }
        }

        public static string STACCustomHeaders {
            get {
                return GetResourceString("STACCustomHeaders", global::System.Array.Empty<string>());
            }
        }

        public static string STACPassword {
            get {
                return GetResourceString("STACPassword", global::System.Array.Empty<string>());
            }
        }

        public static string STACUsername {
            get {
                return GetResourceString("STACUsername", global::System.Array.Empty<string>());
            }
        }

        public static string SaveToSTACConnectionFile {
            get {
                return GetResourceString("SaveToSTACConnectionFile", global::System.Array.Empty<string>());
            }
        }

        public static string STACNoCollectionDesc {
            get {
                return GetResourceString("STACNoCollectionDesc", global::System.Array.Empty<string>());
            }
        }

        public static string AddToMosaicDataset {
            get {
                return GetResourceString("AddToMosaicDataset", global::System.Array.Empty<string>());
            }
        }

        public static string AddToMosaicDatasetDesc {
            get {
                return GetResourceString("AddToMosaicDatasetDesc", global::System.Array.Empty<string>());
            }
        }

        public static string AddAllToMosaicDataset {
            get {
                return GetResourceString("AddAllToMosaicDataset", global::System.Array.Empty<string>());
            }
        }

        public static string AddAllToMosaicDatasetDesc {
            get {
                return GetResourceString("AddAllToMosaicDatasetDesc", global::System.Array.Empty<string>());
            }
        }

        public static string AddToMDMultipleCollectionsError {
            get {
                return GetResourceString("AddToMDMultipleCollectionsError", global::System.Array.Empty<string>());
            }
        }

        public static string AddToMD_CSV_CreateError {
            get {
                return GetResourceString("AddToMD_CSV_CreateError", global::System.Array.Empty<string>());
            }
        }

        public static string AddAllToMD_FetchedItems {
            get {
                return GetResourceString("AddAllToMD_FetchedItems", global::System.Array.Empty<string>());
            }
        }

        public static string STACPanelHeaderResults {
            get {
                return GetResourceString("STACPanelHeaderResults", global::System.Array.Empty<string>());
            }
        }

        public static string STACPanelHeaderParameters {
            get {
                return GetResourceString("STACPanelHeaderParameters", global::System.Array.Empty<string>());
            }
        }

        public static string STACPanelHeaderCatalogs {
            get {
                return GetResourceString("STACPanelHeaderCatalogs", global::System.Array.Empty<string>());
            }
        }

        public static string STACPanelHeaderItems {
            get {
                return GetResourceString("STACPanelHeaderItems", global::System.Array.Empty<string>());
            }
        }

        public static string STACAllCollections {
            get {
                return GetResourceString("STACAllCollections", global::System.Array.Empty<string>());
            }
        }

        public static string STACErrorRetrieveCollections {
            get {
                return GetResourceString("STACErrorRetrieveCollections", global::System.Array.Empty<string>());
            }
        }

        public static string STACResultsNext {
            get {
                return GetResourceString("STACResultsNext", global::System.Array.Empty<string>());
            }
        }

        public static string STACResultsPrevious {
            get {
                return GetResourceString("STACResultsPrevious", global::System.Array.Empty<string>());
            }
        }

        public static string STACItemsPerPage {
            get {
                return GetResourceString("STACItemsPerPage", global::System.Array.Empty<string>());
            }
        }

        public static string STACSearch {
            get {
                return GetResourceString("STACSearch", global::System.Array.Empty<string>());
            }
        }

        public static string STACSearchCollections {
            get {
                return GetResourceString("STACSearchCollections", global::System.Array.Empty<string>());
            }
        }

        public static string RasterOptGroupMultidimensionalDataset {
            get {
                return GetResourceString("RasterOptGroupMultidimensionalDataset", global::System.Array.Empty<string>());
            }
        }

        public static string RasterOptRenderTimeSeries {
            get {
                return GetResourceString("RasterOptRenderTimeSeries", global::System.Array.Empty<string>());
            }
        }

        public static string DialogMessageRenderTimeSeries {
            get {
                return GetResourceString("DialogMessageRenderTimeSeries", global::System.Array.Empty<string>());
            }
        }

        public static string DialogCaptionRenderTimeSeries {
            get {
                return GetResourceString("DialogCaptionRenderTimeSeries", global::System.Array.Empty<string>());
            }
        }

        public static string STACSelectACSTitle {
            get {
                return GetResourceString("STACSelectACSTitle", global::System.Array.Empty<string>());
            }
        }

        public static string DefineACSTitle {
            get {
                return GetResourceString("DefineACSTitle", global::System.Array.Empty<string>());
            }
        }

        public static string STACAddingData {
            get {
                return GetResourceString("STACAddingData", global::System.Array.Empty<string>());
            }
        }

        public static string Double {
            get {
                return GetResourceString("Double", global::System.Array.Empty<string>());
            }
        }

        public static string Integer {
            get {
                return GetResourceString("Integer", global::System.Array.Empty<string>());
            }
        }

        public static string String {
            get {
                return GetResourceString("String", global::System.Array.Empty<string>());
            }
        }

        public static string Number {
            get {
                return GetResourceString("Number", global::System.Array.Empty<string>());
            }
        }

        public static string Page {
            get {
                return GetResourceString("Page", global::System.Array.Empty<string>());
            }
        }

        public static string AcquisitionDate {
            get {
                return GetResourceString("AcquisitionDate", global::System.Array.Empty<string>());
            }
        }

        public static string CloudCover {
            get {
                return GetResourceString("CloudCover", global::System.Array.Empty<string>());
            }
        }

        public static string DisplayThumbnails {
            get {
                return GetResourceString("DisplayThumbnails", global::System.Array.Empty<string>());
            }
        }

        public static string SensorName {
            get {
                return GetResourceString("SensorName", global::System.Array.Empty<string>());
            }
        }

        public static string STACID {
            get {
                return GetResourceString("STACID", global::System.Array.Empty<string>());
            }
        }

        public static string STACCollection {
            get {
                return GetResourceString("STACCollection", global::System.Array.Empty<string>());
            }
        }

        public static string STACAddToMapError {
            get {
                return GetResourceString("STACAddToMapError", global::System.Array.Empty<string>());
            }
        }

        public static string STACAddToMDError {
            get {
                return GetResourceString("STACAddToMDError", global::System.Array.Empty<string>());
            }
        }

        public static string STACAttributes {
            get {
                return GetResourceString("STACAttributes", global::System.Array.Empty<string>());
            }
        }

        public static string STACDateTime {
            get {
                return GetResourceString("STACDateTime", global::System.Array.Empty<string>());
            }
        }

        public static string STACConnectionDescription {
            get {
                return GetResourceString("STACConnectionDescription", global::System.Array.Empty<string>());
            }
        }

        public static string STACSelectedItems {
            get {
                return GetResourceString("STACSelectedItems", global::System.Array.Empty<string>());
            }
        }

        public static string STACShowSelectedItems {
            get {
                return GetResourceString("STACShowSelectedItems", global::System.Array.Empty<string>());
            }
        }

        public static string STACItemMetadata {
            get {
                return GetResourceString("STACItemMetadata", global::System.Array.Empty<string>());
            }
        }

        public static string STACItemAssets {
            get {
                return GetResourceString("STACItemAssets", global::System.Array.Empty<string>());
            }
        }

        public static string InvalidQuery {
            get {
                return GetResourceString("InvalidQuery", global::System.Array.Empty<string>());
            }
        }

        public static string STACShowAllCollections {
            get {
                return GetResourceString("STACShowAllCollections", global::System.Array.Empty<string>());
            }
        }

        public static string STACShowSelectedCollections {
            get {
                return GetResourceString("STACShowSelectedCollections", global::System.Array.Empty<string>());
            }
        }

        public static string SelectAllDesc {
            get {
                return GetResourceString("SelectAllDesc", global::System.Array.Empty<string>());
            }
        }

        public static string STACSelectCollection {
            get {
                return GetResourceString("STACSelectCollection", global::System.Array.Empty<string>());
            }
        }

        public static string STACSearchAssets {
            get {
                return GetResourceString("STACSearchAssets", global::System.Array.Empty<string>());
            }
        }

        public static string ConfigureAssets {
            get {
                return GetResourceString("ConfigureAssets", global::System.Array.Empty<string>());
            }
        }

        public static string ConfigureAssetsDescription {
            get {
                return GetResourceString("ConfigureAssetsDescription", global::System.Array.Empty<string>());
            }
        }

        public static string STACShowAllAssets {
            get {
                return GetResourceString("STACShowAllAssets", global::System.Array.Empty<string>());
            }
        }

        public static string STACShowSelectedAssets {
            get {
                return GetResourceString("STACShowSelectedAssets", global::System.Array.Empty<string>());
            }
        }

        public static string STACConfigureAssets {
            get {
                return GetResourceString("STACConfigureAssets", global::System.Array.Empty<string>());
            }
        }

        public static string Configure {
            get {
                return GetResourceString("Configure", global::System.Array.Empty<string>());
            }
        }

        public static string STACItemMissingDatasetError {
            get {
                return GetResourceString("STACItemMissingDatasetError", global::System.Array.Empty<string>());
            }
        }

        public static string STACSelectSTACConnectionsFile {
            get {
                return GetResourceString("STACSelectSTACConnectionsFile", global::System.Array.Empty<string>());
            }
        }

        public static string STACNumberOfItemsPerPage {
            get {
                return GetResourceString("STACNumberOfItemsPerPage", global::System.Array.Empty<string>());
            }
        }

        public static string SkipMissingAssets {
            get {
                return GetResourceString("SkipMissingAssets", global::System.Array.Empty<string>());
            }
        }

        public static string NoAuthentication {
            get {
                return GetResourceString("NoAuthentication", global::System.Array.Empty<string>());
            }
        }

        public static string HyperExcludeBadBands {
            get {
                return GetResourceString("HyperExcludeBadBands", global::System.Array.Empty<string>());
            }
        }

        public static string BoxThreshold {
            get {
                return GetResourceString("BoxThreshold", global::System.Array.Empty<string>());
            }
        }

        public static string TestThreshold {
            get {
                return GetResourceString("TestThreshold", global::System.Array.Empty<string>());
            }
        }

        public static string TextThreshold {
            get {
                return GetResourceString("TextThreshold", global::System.Array.Empty<string>());
            }
        }

        public static string IDs {
            get {
                return GetResourceString("IDs", global::System.Array.Empty<string>());
            }
        }

        public static string Delimiters {
            get {
                return GetResourceString("Delimiters", global::System.Array.Empty<string>());
            }
        }

        public static string DelimitersDesc {
            get {
                return GetResourceString("DelimitersDesc", global::System.Array.Empty<string>());
            }
        }

        public static string StacIDsMatchAll {
            get {
                return GetResourceString("StacIDsMatchAll", global::System.Array.Empty<string>());
            }
        }

        public static string StacIDsMatchOne {
            get {
                return GetResourceString("StacIDsMatchOne", global::System.Array.Empty<string>());
            }
        }

        public static string Wildcards {
            get {
                return GetResourceString("Wildcards", global::System.Array.Empty<string>());
            }
        }

        public static string Undo {
            get {
                return GetResourceString("Undo", global::System.Array.Empty<string>());
            }
        }


        public static string LearnMoreAboutSTAC {
            get {
                return GetResourceString("LearnMoreAboutSTAC", global::System.Array.Empty<string>());
            }
        }

        public static string EditACSTitle {
            get {
                return GetResourceString("EditACSTitle", global::System.Array.Empty<string>());
            }
        }

        public static string STACConfigureAssetsTitle {
            get {
                return GetResourceString("STACConfigureAssetsTitle", global::System.Array.Empty<string>());
            }
        }

        public static string STACAcsTooltip {
            get {
                return GetResourceString("STACAcsTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string STACTotalSelected {
            get {
                return GetResourceString("STACTotalSelected", global::System.Array.Empty<string>());
            }
        }

        public static string STACComposite {
            get {
                return GetResourceString("STACComposite", global::System.Array.Empty<string>());
            }
        }

        public static string STACDefineACSDesc {
            get {
                return GetResourceString("STACDefineACSDesc", global::System.Array.Empty<string>());
            }
        }

        public static string STACSelectACSDesc {
            get {
                return GetResourceString("STACSelectACSDesc", global::System.Array.Empty<string>());
            }
        }

        public static string SignIn {
            get {
                return GetResourceString("SignIn", global::System.Array.Empty<string>());
            }
        }

        public static string SignOut {
            get {
                return GetResourceString("SignOut", global::System.Array.Empty<string>());
            }
        }

        public static string SemanticObjectDetectionInfoText {
            get {
                return GetResourceString("SemanticObjectDetectionInfoText", global::System.Array.Empty<string>());
            }
        }

        public static string STAC {
            get {
                return GetResourceString("STAC", global::System.Array.Empty<string>());
            }
        }

        public static string ColorMode {
            get {
                return GetResourceString("ColorMode", global::System.Array.Empty<string>());
            }
        }

        public static string ColorModeRGBTrueColor {
            get {
                return GetResourceString("ColorModeRGBTrueColor", global::System.Array.Empty<string>());
            }
        }

        public static string Neatlines {
            get {
                return GetResourceString("Neatlines", global::System.Array.Empty<string>());
            }
        }

        public static string PDFMap {
            get {
                return GetResourceString("PDFMap", global::System.Array.Empty<string>());
            }
        }

        public static string PDFResolution {
            get {
                return GetResourceString("PDFResolution", global::System.Array.Empty<string>());
            }
        }

        public static string Bands {
            get {
                return GetResourceString("Bands", global::System.Array.Empty<string>());
            }
        }

        public static string PDFOptions {
            get {
                return GetResourceString("PDFOptions", global::System.Array.Empty<string>());
            }
        }

        public static string Pages {
            get {
                return GetResourceString("Pages", global::System.Array.Empty<string>());
            }
        }

        public static string CreatingPDFRasterLayer {
            get {
                return GetResourceString("CreatingPDFRasterLayer", global::System.Array.Empty<string>());
            }
        }

        public static string EnterPassword {
            get {
                return GetResourceString("EnterPassword", global::System.Array.Empty<string>());
            }
        }

        public static string ColorModeRGBATrueColor {
            get {
                return GetResourceString("ColorModeRGBATrueColor", global::System.Array.Empty<string>());
            }
        }

        public static string InsertAbove {
            get {
                return GetResourceString("InsertAbove", global::System.Array.Empty<string>());
            }
        }

        public static string InsertBelow {
            get {
                return GetResourceString("InsertBelow", global::System.Array.Empty<string>());
            }
        }

        public static string STACDockPaneTitle {
            get {
                return GetResourceString("STACDockPaneTitle", global::System.Array.Empty<string>());
            }
        }

        public static string DynamicSTACDockPaneTitle {
            get {
                return GetResourceString("DynamicSTACDockPaneTitle", global::System.Array.Empty<string>());
            }
        }

        public static string StaticSTACDockPaneTitle {
            get {
                return GetResourceString("StaticSTACDockPaneTitle", global::System.Array.Empty<string>());
            }
        }

        public static string AutoPopulate {
            get {
                return GetResourceString("AutoPopulate", global::System.Array.Empty<string>());
            }
        }

        public static string Delete {
            get {
                return GetResourceString("Delete", global::System.Array.Empty<string>());
            }
        }

        public static string ViewResults {
            get {
                return GetResourceString("ViewResults", global::System.Array.Empty<string>());
            }
        }

        public static string Layers {
            get {
                return GetResourceString("Layers", global::System.Array.Empty<string>());
            }
        }

        public static string DPI {
            get {
                return GetResourceString("DPI", global::System.Array.Empty<string>());
            }
        }

        public static string DPIInputErrorInfo {
            get {
                return GetResourceString("DPIInputErrorInfo", global::System.Array.Empty<string>());
            }
        }

        public static string PageOnly {
            get {
                return GetResourceString("PageOnly", global::System.Array.Empty<string>());
            }
        }

        public static string OrientationAngleFmtOPK {
            get {
                return GetResourceString("OrientationAngleFmtOPK", global::System.Array.Empty<string>());
            }
        }

        public static string OrientationAngleFmtRPKFW {
            get {
                return GetResourceString("OrientationAngleFmtRPKFW", global::System.Array.Empty<string>());
            }
        }

        public static string OrientationAngleFmtRPKROT {
            get {
                return GetResourceString("OrientationAngleFmtRPKROT", global::System.Array.Empty<string>());
            }
        }

        public static string OrientationAngleFormat {
            get {
                return GetResourceString("OrientationAngleFormat", global::System.Array.Empty<string>());
            }
        }

        public static string RTUAVUASPitch {
            get {
                return GetResourceString("RTUAVUASPitch", global::System.Array.Empty<string>());
            }
        }

        public static string RTUAVUASRoll {
            get {
                return GetResourceString("RTUAVUASRoll", global::System.Array.Empty<string>());
            }
        }

        public static string RTUAVUASYaw {
            get {
                return GetResourceString("RTUAVUASYaw", global::System.Array.Empty<string>());
            }
        }

        public static string AutoSemanticObjectDetection {
            get {
                return GetResourceString("AutoSemanticObjectDetection", global::System.Array.Empty<string>());
            }
        }

        public static string CancelAutoSemanticObjectDetection {
            get {
                return GetResourceString("CancelAutoSemanticObjectDetection", global::System.Array.Empty<string>());
            }
        }

        public static string STACFootrpintDescription {
            get {
                return GetResourceString("STACFootrpintDescription", global::System.Array.Empty<string>());
            }
        }

        public static string STACFootprint {
            get {
                return GetResourceString("STACFootprint", global::System.Array.Empty<string>());
            }
        }

        public static string InputImageFile {
            get {
                return GetResourceString("InputImageFile", global::System.Array.Empty<string>());
            }
        }

        public static string AddHyperspectralData {
            get {
                return GetResourceString("AddHyperspectralData", global::System.Array.Empty<string>());
            }
        }

        public static string BandSelectionMethod {
            get {
                return GetResourceString("BandSelectionMethod", global::System.Array.Empty<string>());
            }
        }

        public static string ExcludeBadBands {
            get {
                return GetResourceString("ExcludeBadBands", global::System.Array.Empty<string>());
            }
        }

        public static string CreatingHyperspectralLayer {
            get {
                return GetResourceString("CreatingHyperspectralLayer", global::System.Array.Empty<string>());
            }
        }

        public static string InvalidBand {
            get {
                return GetResourceString("InvalidBand", global::System.Array.Empty<string>());
            }
        }

        public static string STACCustomParameters {
            get {
                return GetResourceString("STACCustomParameters", global::System.Array.Empty<string>());
            }
        }

        public static string RFTFailedToOpen {
            get {
                return GetResourceString("RFTFailedToOpen", global::System.Array.Empty<string>());
            }
        }

        public static string RFTForTitle {
            get {
                return GetResourceString("RFTForTitle", global::System.Array.Empty<string>());
            }
        }

        public static string DRA {
            get {
                return GetResourceString("DRA", global::System.Array.Empty<string>());
            }
        }

        public static string PyramidsStatistics {
            get {
                return GetResourceString("PyramidsStatistics", global::System.Array.Empty<string>());
            }
        }

        public static string DisplayOptions {
            get {
                return GetResourceString("DisplayOptions", global::System.Array.Empty<string>());
            }
        }

        public static string HyperspectarlDRAInfo {
            get {
                return GetResourceString("HyperspectarlDRAInfo", global::System.Array.Empty<string>());
            }
        }

        public static string VexcelImageType {
            get {
                return GetResourceString("VexcelImageType", global::System.Array.Empty<string>());
            }
        }

        public static string VexcelImageTypeNadirOnly {
            get {
                return GetResourceString("VexcelImageTypeNadirOnly", global::System.Array.Empty<string>());
            }
        }

        public static string VexcelImageTypeNadirOblique {
            get {
                return GetResourceString("VexcelImageTypeNadirOblique", global::System.Array.Empty<string>());
            }
        }

        public static string SemanticObjectDetectionOptionsError {
            get {
                return GetResourceString("SemanticObjectDetectionOptionsError", global::System.Array.Empty<string>());
            }
        }

        public static string RemoveAnomalies {
            get {
                return GetResourceString("RemoveAnomalies", global::System.Array.Empty<string>());
            }
        }

        public static string HyperspectarlBuildPyramidsStatisticsInfo {
            get {
                return GetResourceString("HyperspectarlBuildPyramidsStatisticsInfo", global::System.Array.Empty<string>());
            }
        }

        public static string AddColumn {
            get {
                return GetResourceString("AddColumn", global::System.Array.Empty<string>());
            }
        }

        public static string AddColumnDesc {
            get {
                return GetResourceString("AddColumnDesc", global::System.Array.Empty<string>());
            }
        }

        public static string AddComposerError {
            get {
                return GetResourceString("AddComposerError", global::System.Array.Empty<string>());
            }
        }

        public static string AddComposerErrorMsg {
            get {
                return GetResourceString("AddComposerErrorMsg", global::System.Array.Empty<string>());
            }
        }

        public static string AdditionalOptions {
            get {
                return GetResourceString("AdditionalOptions", global::System.Array.Empty<string>());
            }
        }

        public static string AngleUnitDegrees {
            get {
                return GetResourceString("AngleUnitDegrees", global::System.Array.Empty<string>());
            }
        }

        public static string AngleUnitGons {
            get {
                return GetResourceString("AngleUnitGons", global::System.Array.Empty<string>());
            }
        }

        public static string AngleUnitRadians {
            get {
                return GetResourceString("AngleUnitRadians", global::System.Array.Empty<string>());
            }
        }

        public static string ApplyFormat {
            get {
                return GetResourceString("ApplyFormat", global::System.Array.Empty<string>());
            }
        }

        public static string ApplyFormatDesc {
            get {
                return GetResourceString("ApplyFormatDesc", global::System.Array.Empty<string>());
            }
        }

        public static string ApplyRecord {
            get {
                return GetResourceString("ApplyRecord", global::System.Array.Empty<string>());
            }
        }

        public static string ApplyRecordMsg {
            get {
                return GetResourceString("ApplyRecordMsg", global::System.Array.Empty<string>());
            }
        }

        public static string DeleteColumn {
            get {
                return GetResourceString("DeleteColumn", global::System.Array.Empty<string>());
            }
        }

        public static string DeleteColumnDesc {
            get {
                return GetResourceString("DeleteColumnDesc", global::System.Array.Empty<string>());
            }
        }

        public static string DeleteComposerError {
            get {
                return GetResourceString("DeleteComposerError", global::System.Array.Empty<string>());
            }
        }

        public static string DeleteComposerErrorMsg {
            get {
                return GetResourceString("DeleteComposerErrorMsg", global::System.Array.Empty<string>());
            }
        }

        public static string DisplayStdKappa {
            get {
                return GetResourceString("DisplayStdKappa", global::System.Array.Empty<string>());
            }
        }

        public static string DisplayStdOmega {
            get {
                return GetResourceString("DisplayStdOmega", global::System.Array.Empty<string>());
            }
        }

        public static string DisplayStdPhi {
            get {
                return GetResourceString("DisplayStdPhi", global::System.Array.Empty<string>());
            }
        }

        public static string DisplayStdX {
            get {
                return GetResourceString("DisplayStdX", global::System.Array.Empty<string>());
            }
        }

        public static string DisplayStdY {
            get {
                return GetResourceString("DisplayStdY", global::System.Array.Empty<string>());
            }
        }

        public static string DisplayStdZ {
            get {
                return GetResourceString("DisplayStdZ", global::System.Array.Empty<string>());
            }
        }

        public static string EditImageNameComposerWarning {
            get {
                return GetResourceString("EditImageNameComposerWarning", global::System.Array.Empty<string>());
            }
        }

        public static string EOFilesFilter {
            get {
                return GetResourceString("EOFilesFilter", global::System.Array.Empty<string>());
            }
        }

        public static string ImageNameComposer {
            get {
                return GetResourceString("ImageNameComposer", global::System.Array.Empty<string>());
            }
        }

        public static string KeyDuplicated {
            get {
                return GetResourceString("KeyDuplicated", global::System.Array.Empty<string>());
            }
        }

        public static string NameFieldMatch {
            get {
                return GetResourceString("NameFieldMatch", global::System.Array.Empty<string>());
            }
        }

        public static string OrientationAngleFmtPOK {
            get {
                return GetResourceString("OrientationAngleFmtPOK", global::System.Array.Empty<string>());
            }
        }

        public static string ResetComposer {
            get {
                return GetResourceString("ResetComposer", global::System.Array.Empty<string>());
            }
        }

        public static string ResetComposerMsg {
            get {
                return GetResourceString("ResetComposerMsg", global::System.Array.Empty<string>());
            }
        }

        public static string ResetRecord {
            get {
                return GetResourceString("ResetRecord", global::System.Array.Empty<string>());
            }
        }

        public static string ResetRecordDesc {
            get {
                return GetResourceString("ResetRecordDesc", global::System.Array.Empty<string>());
            }
        }

        public static string UniqueImageID {
            get {
                return GetResourceString("UniqueImageID", global::System.Array.Empty<string>());
            }
        }

        public static string UniqueImageIDInfoTooltip {
            get {
                return GetResourceString("UniqueImageIDInfoTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string ParallelProcessingFactorTooltip {
            get {
                return GetResourceString("ParallelProcessingFactorTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string AdditionalOptionsValue {
            get {
                return GetResourceString("AdditionalOptionsValue", global::System.Array.Empty<string>());
            }
        }

        public static string SelectBands {
            get {
                return GetResourceString("SelectBands", global::System.Array.Empty<string>());
            }
        }

        public static string Boresight {
            get {
                return GetResourceString("Boresight", global::System.Array.Empty<string>());
            }
        }
    }
}
