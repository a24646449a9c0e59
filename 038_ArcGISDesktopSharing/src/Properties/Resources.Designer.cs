// The part's resource class: the strings that its files read, from Resources.resx beside it.
namespace ArcGIS.Desktop.Sharing.Properties {
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Sharing.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AGONotSupportLinkChartMessage {
            get {
                return ResourceManager.GetString("AGONotSupportLinkChartMessage", resourceCulture);
            }
        }
        
        internal static string AGOTilingSchemeTooltip {
            get {
                return ResourceManager.GetString("AGOTilingSchemeTooltip", resourceCulture);
            }
        }
        
        internal static string AddMissingClassesToMapSolution {
            get {
                return ResourceManager.GetString("AddMissingClassesToMapSolution", resourceCulture);
            }
        }
        
        internal static string AllFilesDlgFormat {
            get {
                return ResourceManager.GetString("AllFilesDlgFormat", resourceCulture);
            }
        }
        
        internal static string AnalyzerPublisherDoesNotHaveRegisterDataStorePrivilege {
            get {
                return ResourceManager.GetString("AnalyzerPublisherDoesNotHaveRegisterDataStorePrivilege", resourceCulture);
            }
        }
        
        internal static string AnalyzerSolutionErrorMessage {
            get {
                return ResourceManager.GetString("AnalyzerSolutionErrorMessage", resourceCulture);
            }
        }
        
        internal static string AnalyzingProgress {
            get {
                return ResourceManager.GetString("AnalyzingProgress", resourceCulture);
            }
        }
        
        internal static string AndStandaloneTables {
            get {
                return ResourceManager.GetString("AndStandaloneTables", resourceCulture);
            }
        }
        
        internal static string ApplyEscapeSequence {
            get {
                return ResourceManager.GetString("ApplyEscapeSequence", resourceCulture);
            }
        }
        
        internal static string ArcGISOnlineTilingScheme {
            get {
                return ResourceManager.GetString("ArcGISOnlineTilingScheme", resourceCulture);
            }
        }
        
        internal static string ArcgisOnlineNotSupportGeodataMessage {
            get {
                return ResourceManager.GetString("ArcgisOnlineNotSupportGeodataMessage", resourceCulture);
            }
        }
        
        internal static string ArcgisOnlineNotSupportLocatorMessage {
            get {
                return ResourceManager.GetString("ArcgisOnlineNotSupportLocatorMessage", resourceCulture);
            }
        }
        
        internal static string AutoAssignLayerID {
            get {
                return ResourceManager.GetString("AutoAssignLayerID", resourceCulture);
            }
        }
        
        internal static string AutoSuggestTilingScheme {
            get {
                return ResourceManager.GetString("AutoSuggestTilingScheme", resourceCulture);
            }
        }
        
        internal static string AutoSuggestTilingSchemeForDataTooltip {
            get {
                return ResourceManager.GetString("AutoSuggestTilingSchemeForDataTooltip", resourceCulture);
            }
        }
        
        internal static string AutoSuggestTilingSchemeForMapTooltip {
            get {
                return ResourceManager.GetString("AutoSuggestTilingSchemeForMapTooltip", resourceCulture);
            }
        }
        
        internal static string AutoSuggestTilingSchemeForSceneTooltip {
            get {
                return ResourceManager.GetString("AutoSuggestTilingSchemeForSceneTooltip", resourceCulture);
            }
        }
        
        internal static string AxisOrderLatitudeLongitude {
            get {
                return ResourceManager.GetString("AxisOrderLatitudeLongitude", resourceCulture);
            }
        }
        
        internal static string AxisOrderLongitudeLatitude {
            get {
                return ResourceManager.GetString("AxisOrderLongitudeLatitude", resourceCulture);
            }
        }
        
        internal static string BasemapTilingSchemeNoSupported {
            get {
                return ResourceManager.GetString("BasemapTilingSchemeNoSupported", resourceCulture);
            }
        }
        
        internal static string BrowseForFolder {
            get {
                return ResourceManager.GetString("BrowseForFolder", resourceCulture);
            }
        }
        
        internal static string CDWOptionCreateMV {
            get {
                return ResourceManager.GetString("CDWOptionCreateMV", resourceCulture);
            }
        }
        
        internal static string CDWOptionCreateSnapshot {
            get {
                return ResourceManager.GetString("CDWOptionCreateSnapshot", resourceCulture);
            }
        }
        
        internal static string CDWOptionNoMVSnapshot {
            get {
                return ResourceManager.GetString("CDWOptionNoMVSnapshot", resourceCulture);
            }
        }
        
        internal static string CDWOptionNone {
            get {
                return ResourceManager.GetString("CDWOptionNone", resourceCulture);
            }
        }
        
        internal static string CGCS2000TilingScheme {
            get {
                return ResourceManager.GetString("CGCS2000TilingScheme", resourceCulture);
            }
        }
        
        internal static string CGCS2000TilingSchemeTooltip {
            get {
                return ResourceManager.GetString("CGCS2000TilingSchemeTooltip", resourceCulture);
            }
        }
        
        internal static string CalculateCacheSizeTitle {
            get {
                return ResourceManager.GetString("CalculateCacheSizeTitle", resourceCulture);
            }
        }
        
        internal static string Calculating {
            get {
                return ResourceManager.GetString("Calculating", resourceCulture);
            }
        }
        
        internal static string CancelSharingMessage {
            get {
                return ResourceManager.GetString("CancelSharingMessage", resourceCulture);
            }
        }
        
        internal static string CancelingMessage {
            get {
                return ResourceManager.GetString("CancelingMessage", resourceCulture);
            }
        }
        
        internal static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }
        
        internal static string CannotFindItemInActivePortal {
            get {
                return ResourceManager.GetString("CannotFindItemInActivePortal", resourceCulture);
            }
        }
        
        internal static string CannotFindWebLayerInActivePortal {
            get {
                return ResourceManager.GetString("CannotFindWebLayerInActivePortal", resourceCulture);
            }
        }
        
        internal static string CannotFindWebLinkChartItemInActivePortal {
            get {
                return ResourceManager.GetString("CannotFindWebLinkChartItemInActivePortal", resourceCulture);
            }
        }
        
        internal static string CannotFindWebSceneItemInActivePortal {
            get {
                return ResourceManager.GetString("CannotFindWebSceneItemInActivePortal", resourceCulture);
            }
        }
        
        internal static string CannotOverwriteErrorMessage {
            get {
                return ResourceManager.GetString("CannotOverwriteErrorMessage", resourceCulture);
            }
        }
        
        internal static string CannotOverwriteMapServiceErrorMessage {
            get {
                return ResourceManager.GetString("CannotOverwriteMapServiceErrorMessage", resourceCulture);
            }
        }
        
        internal static string CannotOverwritePortalItemDoesNotExist {
            get {
                return ResourceManager.GetString("CannotOverwritePortalItemDoesNotExist", resourceCulture);
            }
        }
        
        internal static string ChangeConfiguration {
            get {
                return ResourceManager.GetString("ChangeConfiguration", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmGPServiceMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmGPServiceMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmGeocodeServiceMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmGeocodeServiceMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmGeodataMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmGeodataMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmImageServiceMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmImageServiceMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmKnowledgeGraphLayerMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmKnowledgeGraphLayerMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmMapServiceMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmMapServiceMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmPackageMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmPackageMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmSdcxMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmSdcxMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmTaskItemMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmTaskItemMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmTemplateMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmTemplateMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmVideoLayerMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmVideoLayerMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmWebLayerMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmWebLayerMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmWebLinkChartMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmWebLinkChartMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmWebMapMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmWebMapMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmWebSceneMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmWebSceneMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmWebStyleMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmWebStyleMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmWebTableMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmWebTableMessage", resourceCulture);
            }
        }
        
        internal static string ChangeConfirmWebToolMessage {
            get {
                return ResourceManager.GetString("ChangeConfirmWebToolMessage", resourceCulture);
            }
        }
        
        internal static string ChangeCoordinateSystem {
            get {
                return ResourceManager.GetString("ChangeCoordinateSystem", resourceCulture);
            }
        }
        
        internal static string ChangeServiceName {
            get {
                return ResourceManager.GetString("ChangeServiceName", resourceCulture);
            }
        }
        
        internal static string ChangeSetting {
            get {
                return ResourceManager.GetString("ChangeSetting", resourceCulture);
            }
        }
        
        internal static string ChangeTilingSchemeWarningMessage {
            get {
                return ResourceManager.GetString("ChangeTilingSchemeWarningMessage", resourceCulture);
            }
        }
        
        internal static string CheckingServiceProgress {
            get {
                return ResourceManager.GetString("CheckingServiceProgress", resourceCulture);
            }
        }
        
        internal static string ClearMapPropertiesSolution {
            get {
                return ResourceManager.GetString("ClearMapPropertiesSolution", resourceCulture);
            }
        }
        
        internal static string CollaspeGroup {
            get {
                return ResourceManager.GetString("CollaspeGroup", resourceCulture);
            }
        }
        
        internal static string ConfigOnlyWebMapDisableTooltip {
            get {
                return ResourceManager.GetString("ConfigOnlyWebMapDisableTooltip", resourceCulture);
            }
        }
        
        internal static string ConfigOnlyWebSceneDisableTooltip {
            get {
                return ResourceManager.GetString("ConfigOnlyWebSceneDisableTooltip", resourceCulture);
            }
        }
        
        internal static string ConfigTitleFormat {
            get {
                return ResourceManager.GetString("ConfigTitleFormat", resourceCulture);
            }
        }
        
        internal static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }
        
        internal static string ConfirmChangingTitle {
            get {
                return ResourceManager.GetString("ConfirmChangingTitle", resourceCulture);
            }
        }
        
        internal static string ConfirmOverwriteFormat {
            get {
                return ResourceManager.GetString("ConfirmOverwriteFormat", resourceCulture);
            }
        }
        
        internal static string ConfirmSaveAsTitle {
            get {
                return ResourceManager.GetString("ConfirmSaveAsTitle", resourceCulture);
            }
        }
        
        internal static string ConnectionError {
            get {
                return ResourceManager.GetString("ConnectionError", resourceCulture);
            }
        }
        
        internal static string Content {
            get {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }
        
        internal static string ContentType3DTilesService {
            get {
                return ResourceManager.GetString("ContentType3DTilesService", resourceCulture);
            }
        }
        
        internal static string ContentTypeCloudStore {
            get {
                return ResourceManager.GetString("ContentTypeCloudStore", resourceCulture);
            }
        }
        
        internal static string ContentTypeFolder {
            get {
                return ResourceManager.GetString("ContentTypeFolder", resourceCulture);
            }
        }
        
        internal static string ContentTypeGaussianSplatLayer {
            get {
                return ResourceManager.GetString("ContentTypeGaussianSplatLayer", resourceCulture);
            }
        }
        
        internal static string ContentTypeNoSQL {
            get {
                return ResourceManager.GetString("ContentTypeNoSQL", resourceCulture);
            }
        }
        
        internal static string ContentTypeVideoService {
            get {
                return ResourceManager.GetString("ContentTypeVideoService", resourceCulture);
            }
        }
        
        internal static string CreateLayerPublishingPropsFailMessage {
            get {
                return ResourceManager.GetString("CreateLayerPublishingPropsFailMessage", resourceCulture);
            }
        }
        
        internal static string CustomProjection {
            get {
                return ResourceManager.GetString("CustomProjection", resourceCulture);
            }
        }
        
        internal static string DLGettingPackageProperties {
            get {
                return ResourceManager.GetString("DLGettingPackageProperties", resourceCulture);
            }
        }
        
        internal static string DLInferenceError {
            get {
                return ResourceManager.GetString("DLInferenceError", resourceCulture);
            }
        }
        
        internal static string DLInferenceErrorCaption {
            get {
                return ResourceManager.GetString("DLInferenceErrorCaption", resourceCulture);
            }
        }
        
        internal static string DLPropertiesError {
            get {
                return ResourceManager.GetString("DLPropertiesError", resourceCulture);
            }
        }
        
        internal static string DLPropertiesErrorCaption {
            get {
                return ResourceManager.GetString("DLPropertiesErrorCaption", resourceCulture);
            }
        }
        
        internal static string DLPropertiesInfoButton {
            get {
                return ResourceManager.GetString("DLPropertiesInfoButton", resourceCulture);
            }
        }
        
        internal static string DLReading {
            get {
                return ResourceManager.GetString("DLReading", resourceCulture);
            }
        }
        
        internal static string DLUnkown {
            get {
                return ResourceManager.GetString("DLUnkown", resourceCulture);
            }
        }
        
        internal static string DLUpdatePackagePropertiesStatusMessage {
            get {
                return ResourceManager.GetString("DLUpdatePackagePropertiesStatusMessage", resourceCulture);
            }
        }
        
        internal static string DREnableFSMessage {
            get {
                return ResourceManager.GetString("DREnableFSMessage", resourceCulture);
            }
        }
        
        internal static string DREnableWFLMessage {
            get {
                return ResourceManager.GetString("DREnableWFLMessage", resourceCulture);
            }
        }
        
        internal static string DataStoreDataTooltip {
            get {
                return ResourceManager.GetString("DataStoreDataTooltip", resourceCulture);
            }
        }
        
        internal static string DataStoreStatusCouldNotConnect {
            get {
                return ResourceManager.GetString("DataStoreStatusCouldNotConnect", resourceCulture);
            }
        }
        
        internal static string DataStoreStatusUnknown {
            get {
                return ResourceManager.GetString("DataStoreStatusUnknown", resourceCulture);
            }
        }
        
        internal static string DataStoreStatusValid {
            get {
                return ResourceManager.GetString("DataStoreStatusValid", resourceCulture);
            }
        }
        
        internal static string DataStoreTypeDatabase {
            get {
                return ResourceManager.GetString("DataStoreTypeDatabase", resourceCulture);
            }
        }
        
        internal static string DataStoreTypeGraphStore {
            get {
                return ResourceManager.GetString("DataStoreTypeGraphStore", resourceCulture);
            }
        }
        
        internal static string DataStoreTypeManaged {
            get {
                return ResourceManager.GetString("DataStoreTypeManaged", resourceCulture);
            }
        }
        
        internal static string DataStoreTypeReferenced {
            get {
                return ResourceManager.GetString("DataStoreTypeReferenced", resourceCulture);
            }
        }
        
        internal static string DataStoreTypeRelational {
            get {
                return ResourceManager.GetString("DataStoreTypeRelational", resourceCulture);
            }
        }
        
        internal static string DataStoreTypeReplaced {
            get {
                return ResourceManager.GetString("DataStoreTypeReplaced", resourceCulture);
            }
        }
        
        internal static string DataStoreTypeSpatiotemporal {
            get {
                return ResourceManager.GetString("DataStoreTypeSpatiotemporal", resourceCulture);
            }
        }
        
        internal static string DataStoreTypeTileCache {
            get {
                return ResourceManager.GetString("DataStoreTypeTileCache", resourceCulture);
            }
        }
        
        internal static string DataStoreTypeTooltip {
            get {
                return ResourceManager.GetString("DataStoreTypeTooltip", resourceCulture);
            }
        }
        
        internal static string Dataset {
            get {
                return ResourceManager.GetString("Dataset", resourceCulture);
            }
        }
        
        internal static string DeepLearningPackageCaption {
            get {
                return ResourceManager.GetString("DeepLearningPackageCaption", resourceCulture);
            }
        }
        
        internal static string DeepLearningPackageModelDefinitionFilter {
            get {
                return ResourceManager.GetString("DeepLearningPackageModelDefinitionFilter", resourceCulture);
            }
        }
        
        internal static string DeepLearningPackageTitle {
            get {
                return ResourceManager.GetString("DeepLearningPackageTitle", resourceCulture);
            }
        }
        
        internal static string DeepLearningPropertiesCaption {
            get {
                return ResourceManager.GetString("DeepLearningPropertiesCaption", resourceCulture);
            }
        }
        
        internal static string DisabledCAPSourceIsMissingSR {
            get {
                return ResourceManager.GetString("DisabledCAPSourceIsMissingSR", resourceCulture);
            }
        }
        
        internal static string Downloading {
            get {
                return ResourceManager.GetString("Downloading", resourceCulture);
            }
        }
        
        internal static string ElevationServiceAutoBuildCacheTooltip {
            get {
                return ResourceManager.GetString("ElevationServiceAutoBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string ElevationServiceLocalBuildCacheTooltip {
            get {
                return ResourceManager.GetString("ElevationServiceLocalBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string ElevationServiceManuBuildCacheTooltip {
            get {
                return ResourceManager.GetString("ElevationServiceManuBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string EnableFeatrueServiceTitle {
            get {
                return ResourceManager.GetString("EnableFeatrueServiceTitle", resourceCulture);
            }
        }
        
        internal static string EnableWebFeatrueLayerTitle {
            get {
                return ResourceManager.GetString("EnableWebFeatrueLayerTitle", resourceCulture);
            }
        }
        
        internal static string EndeavourSystemCacheStoreName {
            get {
                return ResourceManager.GetString("EndeavourSystemCacheStoreName", resourceCulture);
            }
        }
        
        internal static string ErrorPKGMessage {
            get {
                return ResourceManager.GetString("ErrorPKGMessage", resourceCulture);
            }
        }
        
        internal static string ErrorShareMessage {
            get {
                return ResourceManager.GetString("ErrorShareMessage", resourceCulture);
            }
        }
        
        internal static string ErrorTitle {
            get {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }
        
        internal static string EstimateQualityStatic {
            get {
                return ResourceManager.GetString("EstimateQualityStatic", resourceCulture);
            }
        }
        
        internal static string ExistingMax {
            get {
                return ResourceManager.GetString("ExistingMax", resourceCulture);
            }
        }
        
        internal static string ExistingMin {
            get {
                return ResourceManager.GetString("ExistingMin", resourceCulture);
            }
        }
        
        internal static string ExpandGroup {
            get {
                return ResourceManager.GetString("ExpandGroup", resourceCulture);
            }
        }
        
        internal static string ExportedFiles {
            get {
                return ResourceManager.GetString("ExportedFiles", resourceCulture);
            }
        }
        
        internal static string FaileToSaveMessage {
            get {
                return ResourceManager.GetString("FaileToSaveMessage", resourceCulture);
            }
        }
        
        internal static string FailedCacheMapServiceErrorMessage {
            get {
                return ResourceManager.GetString("FailedCacheMapServiceErrorMessage", resourceCulture);
            }
        }
        
        internal static string FailedCacheWebLayerErrorMessage {
            get {
                return ResourceManager.GetString("FailedCacheWebLayerErrorMessage", resourceCulture);
            }
        }
        
        internal static string FailedCacheWebLayerWithFailedSnapshotMessageFormat {
            get {
                return ResourceManager.GetString("FailedCacheWebLayerWithFailedSnapshotMessageFormat", resourceCulture);
            }
        }
        
        internal static string FailedCheckCacheMapServiceErrorMessage {
            get {
                return ResourceManager.GetString("FailedCheckCacheMapServiceErrorMessage", resourceCulture);
            }
        }
        
        internal static string FailedCheckCacheWebLayerErrorMessage {
            get {
                return ResourceManager.GetString("FailedCheckCacheWebLayerErrorMessage", resourceCulture);
            }
        }
        
        internal static string FailedCheckCacheWebLayerWithFailedSnapshotMessageFormat {
            get {
                return ResourceManager.GetString("FailedCheckCacheWebLayerWithFailedSnapshotMessageFormat", resourceCulture);
            }
        }
        
        internal static string FailedCheckProcessMsg {
            get {
                return ResourceManager.GetString("FailedCheckProcessMsg", resourceCulture);
            }
        }
        
        internal static string FailedCheckServerMessage {
            get {
                return ResourceManager.GetString("FailedCheckServerMessage", resourceCulture);
            }
        }
        
        internal static string FailedImportTilesWebLayerErrorMessage {
            get {
                return ResourceManager.GetString("FailedImportTilesWebLayerErrorMessage", resourceCulture);
            }
        }
        
        internal static string FailedLoadFileTilingSchemeMsg {
            get {
                return ResourceManager.GetString("FailedLoadFileTilingSchemeMsg", resourceCulture);
            }
        }
        
        internal static string FailedLoadServiceTilingSchemeMsg {
            get {
                return ResourceManager.GetString("FailedLoadServiceTilingSchemeMsg", resourceCulture);
            }
        }
        
        internal static string FailedTitle {
            get {
                return ResourceManager.GetString("FailedTitle", resourceCulture);
            }
        }
        
        internal static string FailedToCreateFolder {
            get {
                return ResourceManager.GetString("FailedToCreateFolder", resourceCulture);
            }
        }
        
        internal static string FeatureServiceLayer {
            get {
                return ResourceManager.GetString("FeatureServiceLayer", resourceCulture);
            }
        }
        
        internal static string FeaturesByRefTooltip {
            get {
                return ResourceManager.GetString("FeaturesByRefTooltip", resourceCulture);
            }
        }
        
        internal static string FeaturesByValueTooltip {
            get {
                return ResourceManager.GetString("FeaturesByValueTooltip", resourceCulture);
            }
        }
        
        internal static string FileDoesNotExistMsg {
            get {
                return ResourceManager.GetString("FileDoesNotExistMsg", resourceCulture);
            }
        }
        
        internal static string FinishPackageMessage {
            get {
                return ResourceManager.GetString("FinishPackageMessage", resourceCulture);
            }
        }
        
        internal static string FinishStaging {
            get {
                return ResourceManager.GetString("FinishStaging", resourceCulture);
            }
        }
        
        internal static string GPInvalidHistoryItem {
            get {
                return ResourceManager.GetString("GPInvalidHistoryItem", resourceCulture);
            }
        }
        
        internal static string GPPackageCaption {
            get {
                return ResourceManager.GetString("GPPackageCaption", resourceCulture);
            }
        }
        
        internal static string GPServiceNeedAdminPrivilegeTooltip {
            get {
                return ResourceManager.GetString("GPServiceNeedAdminPrivilegeTooltip", resourceCulture);
            }
        }
        
        internal static string GPServiceNotSupportedByLicense {
            get {
                return ResourceManager.GetString("GPServiceNotSupportedByLicense", resourceCulture);
            }
        }
        
        internal static string GPServiceNotSupportedByServerVersion {
            get {
                return ResourceManager.GetString("GPServiceNotSupportedByServerVersion", resourceCulture);
            }
        }
        
        internal static string GPShowWebtoolMetadataPane {
            get {
                return ResourceManager.GetString("GPShowWebtoolMetadataPane", resourceCulture);
            }
        }
        
        internal static string GPWebToolDirectSharingNotSupported {
            get {
                return ResourceManager.GetString("GPWebToolDirectSharingNotSupported", resourceCulture);
            }
        }
        
        internal static string GPWebToolHistoryCantBeServerTool {
            get {
                return ResourceManager.GetString("GPWebToolHistoryCantBeServerTool", resourceCulture);
            }
        }
        
        internal static string GPWebToolHistoryMustBeSucceeded {
            get {
                return ResourceManager.GetString("GPWebToolHistoryMustBeSucceeded", resourceCulture);
            }
        }
        
        internal static string GPWebToolProOnlySharingNotSupported {
            get {
                return ResourceManager.GetString("GPWebToolProOnlySharingNotSupported", resourceCulture);
            }
        }
        
        internal static string GPWebToolRequiresIndoorsOrganizationExtension {
            get {
                return ResourceManager.GetString("GPWebToolRequiresIndoorsOrganizationExtension", resourceCulture);
            }
        }
        
        internal static string GPWebToolSharingNotSupported {
            get {
                return ResourceManager.GetString("GPWebToolSharingNotSupported", resourceCulture);
            }
        }
        
        internal static string GPWebToolSharingNotSupportedTitle {
            get {
                return ResourceManager.GetString("GPWebToolSharingNotSupportedTitle", resourceCulture);
            }
        }
        
        internal static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        internal static string GenerateDrawMetricsHeader {
            get {
                return ResourceManager.GetString("GenerateDrawMetricsHeader", resourceCulture);
            }
        }
        
        internal static string GeodataLower {
            get {
                return ResourceManager.GetString("GeodataLower", resourceCulture);
            }
        }
        
        internal static string GeodataNotSupportedByServerVersion {
            get {
                return ResourceManager.GetString("GeodataNotSupportedByServerVersion", resourceCulture);
            }
        }
        
        internal static string GroupDescription {
            get {
                return ResourceManager.GetString("GroupDescription", resourceCulture);
            }
        }
        
        internal static string HasEditsWarningMessage {
            get {
                return ResourceManager.GetString("HasEditsWarningMessage", resourceCulture);
            }
        }
        
        internal static string HasOrphanedCacheMessage {
            get {
                return ResourceManager.GetString("HasOrphanedCacheMessage", resourceCulture);
            }
        }
        
        internal static string HasStandaloneServerOrphanedCacheMessage {
            get {
                return ResourceManager.GetString("HasStandaloneServerOrphanedCacheMessage", resourceCulture);
            }
        }
        
        internal static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        internal static string HostedMSUnsupportOldPortal {
            get {
                return ResourceManager.GetString("HostedMSUnsupportOldPortal", resourceCulture);
            }
        }
        
        internal static string HostedMSUnsupportOnline {
            get {
                return ResourceManager.GetString("HostedMSUnsupportOnline", resourceCulture);
            }
        }
        
        internal static string HostedMSUnsupportOwnPortal {
            get {
                return ResourceManager.GetString("HostedMSUnsupportOwnPortal", resourceCulture);
            }
        }
        
        internal static string HostingServerFormat {
            get {
                return ResourceManager.GetString("HostingServerFormat", resourceCulture);
            }
        }
        
        internal static string ImageServiceAutoBuildCacheTooltip {
            get {
                return ResourceManager.GetString("ImageServiceAutoBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string ImageServiceExistingCacheInfotip {
            get {
                return ResourceManager.GetString("ImageServiceExistingCacheInfotip", resourceCulture);
            }
        }
        
        internal static string ImageServiceLayer {
            get {
                return ResourceManager.GetString("ImageServiceLayer", resourceCulture);
            }
        }
        
        internal static string ImageServiceManuBuildCacheTooltip {
            get {
                return ResourceManager.GetString("ImageServiceManuBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string ImageServiceTilesTooltip {
            get {
                return ResourceManager.GetString("ImageServiceTilesTooltip", resourceCulture);
            }
        }
        
        internal static string InAccessibleFederatedServerTooltip {
            get {
                return ResourceManager.GetString("InAccessibleFederatedServerTooltip", resourceCulture);
            }
        }
        
        internal static string InProgress {
            get {
                return ResourceManager.GetString("InProgress", resourceCulture);
            }
        }
        
        internal static string InValidPrefixName {
            get {
                return ResourceManager.GetString("InValidPrefixName", resourceCulture);
            }
        }
        
        internal static string InstanceTypeChangedOverwriteServiceMsg {
            get {
                return ResourceManager.GetString("InstanceTypeChangedOverwriteServiceMsg", resourceCulture);
            }
        }
        
        internal static string InstanceTypeChangedOverwriteWebLayerMsg {
            get {
                return ResourceManager.GetString("InstanceTypeChangedOverwriteWebLayerMsg", resourceCulture);
            }
        }
        
        internal static string InvalidIndexPolygonPath {
            get {
                return ResourceManager.GetString("InvalidIndexPolygonPath", resourceCulture);
            }
        }
        
        internal static string InvalidItemsWillBeRemoved {
            get {
                return ResourceManager.GetString("InvalidItemsWillBeRemoved", resourceCulture);
            }
        }
        
        internal static string NameTooLongErrorMsg {
            get {
                return ResourceManager.GetString("NameTooLongErrorMsg", resourceCulture);
            }
        }
        
        internal static string NoNameTooltip {
            get {
                return ResourceManager.GetString("NoNameTooltip", resourceCulture);
            }
        }
        
        internal static string InvalidPathErrorMsg {
            get {
                return ResourceManager.GetString("InvalidPathErrorMsg", resourceCulture);
            }
        }
        
        internal static string InvalidPrefixReservedName {
            get {
                return ResourceManager.GetString("InvalidPrefixReservedName", resourceCulture);
            }
        }
        
        internal static string InvalidServiceNameFormat {
            get {
                return ResourceManager.GetString("InvalidServiceNameFormat", resourceCulture);
            }
        }
        
        internal static string InvalidTempPath {
            get {
                return ResourceManager.GetString("InvalidTempPath", resourceCulture);
            }
        }
        
        internal static string InvalidTilingSchemeFileMsg {
            get {
                return ResourceManager.GetString("InvalidTilingSchemeFileMsg", resourceCulture);
            }
        }
        
        internal static string InvalidWFSProperties {
            get {
                return ResourceManager.GetString("InvalidWFSProperties", resourceCulture);
            }
        }
        
        internal static string ItemsStatics {
            get {
                return ResourceManager.GetString("ItemsStatics", resourceCulture);
            }
        }
        
        internal static string KnowledgeGraphLayerNameExistMessage {
            get {
                return ResourceManager.GetString("KnowledgeGraphLayerNameExistMessage", resourceCulture);
            }
        }
        
        internal static string LREnableFSMessage {
            get {
                return ResourceManager.GetString("LREnableFSMessage", resourceCulture);
            }
        }
        
        internal static string LREnableWFLMessage {
            get {
                return ResourceManager.GetString("LREnableWFLMessage", resourceCulture);
            }
        }
        
        internal static string LargeCachWarningCaption {
            get {
                return ResourceManager.GetString("LargeCachWarningCaption", resourceCulture);
            }
        }
        
        internal static string LargeCachWarningMessage {
            get {
                return ResourceManager.GetString("LargeCachWarningMessage", resourceCulture);
            }
        }
        
        internal static string Layer {
            get {
                return ResourceManager.GetString("Layer", resourceCulture);
            }
        }
        
        internal static string LayerSaveAsCaption {
            get {
                return ResourceManager.GetString("LayerSaveAsCaption", resourceCulture);
            }
        }
        
        internal static string Layers {
            get {
                return ResourceManager.GetString("Layers", resourceCulture);
            }
        }
        
        internal static string LayoutSaveAsCaption {
            get {
                return ResourceManager.GetString("LayoutSaveAsCaption", resourceCulture);
            }
        }
        
        internal static string LoadTilingSchemeTitle {
            get {
                return ResourceManager.GetString("LoadTilingSchemeTitle", resourceCulture);
            }
        }
        
        internal static string LocalCacheNonHostedServerDisableTooltip {
            get {
                return ResourceManager.GetString("LocalCacheNonHostedServerDisableTooltip", resourceCulture);
            }
        }
        
        internal static string Locator {
            get {
                return ResourceManager.GetString("Locator", resourceCulture);
            }
        }
        
        internal static string LocatorLower {
            get {
                return ResourceManager.GetString("LocatorLower", resourceCulture);
            }
        }
        
        internal static string LocatorNotSupportedByServerVersion {
            get {
                return ResourceManager.GetString("LocatorNotSupportedByServerVersion", resourceCulture);
            }
        }
        
        internal static string LocatorsInProject {
            get {
                return ResourceManager.GetString("LocatorsInProject", resourceCulture);
            }
        }
        
        internal static string Map {
            get {
                return ResourceManager.GetString("Map", resourceCulture);
            }
        }
        
        internal static string MapImageAutoBuildCacheTooltip {
            get {
                return ResourceManager.GetString("MapImageAutoBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string MapImageByValTooltip {
            get {
                return ResourceManager.GetString("MapImageByValTooltip", resourceCulture);
            }
        }
        
        internal static string MapImageDisableTooltip {
            get {
                return ResourceManager.GetString("MapImageDisableTooltip", resourceCulture);
            }
        }
        
        internal static string MapImageExistingCacheInfotip {
            get {
                return ResourceManager.GetString("MapImageExistingCacheInfotip", resourceCulture);
            }
        }
        
        internal static string MapImageManuBuildCacheTooltip {
            get {
                return ResourceManager.GetString("MapImageManuBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string MapPackageCaption {
            get {
                return ResourceManager.GetString("MapPackageCaption", resourceCulture);
            }
        }
        
        internal static string MapSaveAsCaption {
            get {
                return ResourceManager.GetString("MapSaveAsCaption", resourceCulture);
            }
        }
        
        internal static string MapServiceAutoBuildCacheTooltip {
            get {
                return ResourceManager.GetString("MapServiceAutoBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string MapServiceExistingCacheInfotip {
            get {
                return ResourceManager.GetString("MapServiceExistingCacheInfotip", resourceCulture);
            }
        }
        
        internal static string MapServiceManuBuildCacheTooltip {
            get {
                return ResourceManager.GetString("MapServiceManuBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string MapServiceProperties {
            get {
                return ResourceManager.GetString("MapServiceProperties", resourceCulture);
            }
        }
        
        internal static string Messages {
            get {
                return ResourceManager.GetString("Messages", resourceCulture);
            }
        }
        
        internal static string MobileMapPackageCaption {
            get {
                return ResourceManager.GetString("MobileMapPackageCaption", resourceCulture);
            }
        }
        
        internal static string MyContent {
            get {
                return ResourceManager.GetString("MyContent", resourceCulture);
            }
        }
        
        internal static string NeedPrivilegeAccountTooltip {
            get {
                return ResourceManager.GetString("NeedPrivilegeAccountTooltip", resourceCulture);
            }
        }
        
        internal static string NewMax {
            get {
                return ResourceManager.GetString("NewMax", resourceCulture);
            }
        }
        
        internal static string NewMin {
            get {
                return ResourceManager.GetString("NewMin", resourceCulture);
            }
        }
        
        internal static string NewWebToolCaption {
            get {
                return ResourceManager.GetString("NewWebToolCaption", resourceCulture);
            }
        }
        
        internal static string NoConnection {
            get {
                return ResourceManager.GetString("NoConnection", resourceCulture);
            }
        }
        
        internal static string NoEditsWereMade {
            get {
                return ResourceManager.GetString("NoEditsWereMade", resourceCulture);
            }
        }
        
        internal static string NoFederatedServerMessage {
            get {
                return ResourceManager.GetString("NoFederatedServerMessage", resourceCulture);
            }
        }
        
        internal static string NoHostingServerMessage {
            get {
                return ResourceManager.GetString("NoHostingServerMessage", resourceCulture);
            }
        }
        
        internal static string NoHostingServerVTLTooltip {
            get {
                return ResourceManager.GetString("NoHostingServerVTLTooltip", resourceCulture);
            }
        }
        
        internal static string NoHostingServerWFLTooltip {
            get {
                return ResourceManager.GetString("NoHostingServerWFLTooltip", resourceCulture);
            }
        }
        
        internal static string NoHostingServerWTLTooltip {
            get {
                return ResourceManager.GetString("NoHostingServerWTLTooltip", resourceCulture);
            }
        }
        
        internal static string NoItems {
            get {
                return ResourceManager.GetString("NoItems", resourceCulture);
            }
        }
        
        internal static string NoOrphanedCacheDisableTooltip {
            get {
                return ResourceManager.GetString("NoOrphanedCacheDisableTooltip", resourceCulture);
            }
        }
        
        internal static string NoOrphanedCacheMessage {
            get {
                return ResourceManager.GetString("NoOrphanedCacheMessage", resourceCulture);
            }
        }
        
        internal static string NoPermissionWriteMessage {
            get {
                return ResourceManager.GetString("NoPermissionWriteMessage", resourceCulture);
            }
        }
        
        internal static string NoPermissionWriteStageFolderMessage {
            get {
                return ResourceManager.GetString("NoPermissionWriteStageFolderMessage", resourceCulture);
            }
        }
        
        internal static string NoPublishingPrivilegesAccountMessage {
            get {
                return ResourceManager.GetString("NoPublishingPrivilegesAccountMessage", resourceCulture);
            }
        }
        
        internal static string NoSQLConnectionTitle {
            get {
                return ResourceManager.GetString("NoSQLConnectionTitle", resourceCulture);
            }
        }
        
        internal static string NoScaleLevelSelectedMessage {
            get {
                return ResourceManager.GetString("NoScaleLevelSelectedMessage", resourceCulture);
            }
        }
        
        internal static string NoShareServerServicePrivilegeTooltip {
            get {
                return ResourceManager.GetString("NoShareServerServicePrivilegeTooltip", resourceCulture);
            }
        }
        
        internal static string NoVideoServerMessage {
            get {
                return ResourceManager.GetString("NoVideoServerMessage", resourceCulture);
            }
        }
        
        internal static string NoWritePermissionPath {
            get {
                return ResourceManager.GetString("NoWritePermissionPath", resourceCulture);
            }
        }
        
        internal static string NonOwnerCannotOverwriteErrorMessage {
            get {
                return ResourceManager.GetString("NonOwnerCannotOverwriteErrorMessage", resourceCulture);
            }
        }
        
        internal static string NotAnalyzed {
            get {
                return ResourceManager.GetString("NotAnalyzed", resourceCulture);
            }
        }
        
        internal static string NotStarted {
            get {
                return ResourceManager.GetString("NotStarted", resourceCulture);
            }
        }
        
        internal static string OpeDisableEditorTrackingTool {
            get {
                return ResourceManager.GetString("OpeDisableEditorTrackingTool", resourceCulture);
            }
        }
        
        internal static string OpeLayer3DToFeatureClassTool {
            get {
                return ResourceManager.GetString("OpeLayer3DToFeatureClassTool", resourceCulture);
            }
        }
        
        internal static string OpenAdd3DFormatsToMultipatchTool {
            get {
                return ResourceManager.GetString("OpenAdd3DFormatsToMultipatchTool", resourceCulture);
            }
        }
        
        internal static string OpenMapIlluminationProperties {
            get {
                return ResourceManager.GetString("OpenMapIlluminationProperties", resourceCulture);
            }
        }
        
        internal static string OpenSymbologyPane {
            get {
                return ResourceManager.GetString("OpenSymbologyPane", resourceCulture);
            }
        }
        
        internal static string OverwriteFileError {
            get {
                return ResourceManager.GetString("OverwriteFileError", resourceCulture);
            }
        }
        
        internal static string OverwriteGPServiceCaption {
            get {
                return ResourceManager.GetString("OverwriteGPServiceCaption", resourceCulture);
            }
        }
        
        internal static string OverwriteGPServiceWarningMessage {
            get {
                return ResourceManager.GetString("OverwriteGPServiceWarningMessage", resourceCulture);
            }
        }
        
        internal static string OverwriteGeocodeService {
            get {
                return ResourceManager.GetString("OverwriteGeocodeService", resourceCulture);
            }
        }
        
        internal static string OverwriteGeodata {
            get {
                return ResourceManager.GetString("OverwriteGeodata", resourceCulture);
            }
        }
        
        internal static string OverwriteHostedTableSOEWarning {
            get {
                return ResourceManager.GetString("OverwriteHostedTableSOEWarning", resourceCulture);
            }
        }
        
        internal static string OverwriteImageServiceCaption {
            get {
                return ResourceManager.GetString("OverwriteImageServiceCaption", resourceCulture);
            }
        }
        
        internal static string OverwriteInvalidConnectionErrorMessage {
            get {
                return ResourceManager.GetString("OverwriteInvalidConnectionErrorMessage", resourceCulture);
            }
        }
        
        internal static string OverwriteItemIDNotExistInfo {
            get {
                return ResourceManager.GetString("OverwriteItemIDNotExistInfo", resourceCulture);
            }
        }
        
        internal static string OverwriteItemNameChangedInfo {
            get {
                return ResourceManager.GetString("OverwriteItemNameChangedInfo", resourceCulture);
            }
        }
        
        internal static string OverwriteLocator {
            get {
                return ResourceManager.GetString("OverwriteLocator", resourceCulture);
            }
        }
        
        internal static string OverwriteMIByRefLayerWarningMessage {
            get {
                return ResourceManager.GetString("OverwriteMIByRefLayerWarningMessage", resourceCulture);
            }
        }
        
        internal static string OverwriteMILFederatedServerToolTip {
            get {
                return ResourceManager.GetString("OverwriteMILFederatedServerToolTip", resourceCulture);
            }
        }
        
        internal static string OverwriteMapService {
            get {
                return ResourceManager.GetString("OverwriteMapService", resourceCulture);
            }
        }
        
        internal static string OverwriteMissExtWarningFormat {
            get {
                return ResourceManager.GetString("OverwriteMissExtWarningFormat", resourceCulture);
            }
        }
        
        internal static string OverwriteNoNameWebLayerErrorMessage {
            get {
                return ResourceManager.GetString("OverwriteNoNameWebLayerErrorMessage", resourceCulture);
            }
        }
        
        internal static string OverwriteService {
            get {
                return ResourceManager.GetString("OverwriteService", resourceCulture);
            }
        }
        
        internal static string OverwriteServiceMissExtWarningFormat {
            get {
                return ResourceManager.GetString("OverwriteServiceMissExtWarningFormat", resourceCulture);
            }
        }
        
        internal static string OverwriteServiceTitleFormat {
            get {
                return ResourceManager.GetString("OverwriteServiceTitleFormat", resourceCulture);
            }
        }
        
        internal static string OverwriteSwitchPortalErrorMessage {
            get {
                return ResourceManager.GetString("OverwriteSwitchPortalErrorMessage", resourceCulture);
            }
        }
        
        internal static string OverwriteWebLayerCaption {
            get {
                return ResourceManager.GetString("OverwriteWebLayerCaption", resourceCulture);
            }
        }
        
        internal static string OverwriteWebLayerTitleFormat {
            get {
                return ResourceManager.GetString("OverwriteWebLayerTitleFormat", resourceCulture);
            }
        }
        
        internal static string OverwriteWebLayerWarningMessage {
            get {
                return ResourceManager.GetString("OverwriteWebLayerWarningMessage", resourceCulture);
            }
        }
        
        internal static string OverwriteWebLinkChartSwitchAccountErrorMessage {
            get {
                return ResourceManager.GetString("OverwriteWebLinkChartSwitchAccountErrorMessage", resourceCulture);
            }
        }
        
        internal static string OverwriteWebLinkChartSwitchAccountTooltip {
            get {
                return ResourceManager.GetString("OverwriteWebLinkChartSwitchAccountTooltip", resourceCulture);
            }
        }
        
        internal static string OverwriteWebMapSwitchAccountErrorMessage {
            get {
                return ResourceManager.GetString("OverwriteWebMapSwitchAccountErrorMessage", resourceCulture);
            }
        }
        
        internal static string OverwriteWebMapSwitchAccountTooltip {
            get {
                return ResourceManager.GetString("OverwriteWebMapSwitchAccountTooltip", resourceCulture);
            }
        }
        
        internal static string OverwriteWebSceneSwitchAccountErrorMessage {
            get {
                return ResourceManager.GetString("OverwriteWebSceneSwitchAccountErrorMessage", resourceCulture);
            }
        }
        
        internal static string OverwriteWebSceneSwitchAccountTooltip {
            get {
                return ResourceManager.GetString("OverwriteWebSceneSwitchAccountTooltip", resourceCulture);
            }
        }
        
        internal static string OverwriteWebTableCaption {
            get {
                return ResourceManager.GetString("OverwriteWebTableCaption", resourceCulture);
            }
        }
        
        internal static string OverwriteWebTableWarningMessage {
            get {
                return ResourceManager.GetString("OverwriteWebTableWarningMessage", resourceCulture);
            }
        }
        
        internal static string OverwriteWebToolCaption {
            get {
                return ResourceManager.GetString("OverwriteWebToolCaption", resourceCulture);
            }
        }
        
        internal static string PPKXErrorReportPath {
            get {
                return ResourceManager.GetString("PPKXErrorReportPath", resourceCulture);
            }
        }
        
        internal static string PPKXErrorReportTitle {
            get {
                return ResourceManager.GetString("PPKXErrorReportTitle", resourceCulture);
            }
        }
        
        internal static string Package {
            get {
                return ResourceManager.GetString("Package", resourceCulture);
            }
        }
        
        internal static string PackageBasemapCaption {
            get {
                return ResourceManager.GetString("PackageBasemapCaption", resourceCulture);
            }
        }
        
        internal static string PackageDeepLearningModelTooltip {
            get {
                return ResourceManager.GetString("PackageDeepLearningModelTooltip", resourceCulture);
            }
        }
        
        internal static string PackageLayerCaption {
            get {
                return ResourceManager.GetString("PackageLayerCaption", resourceCulture);
            }
        }
        
        internal static string PackageLower {
            get {
                return ResourceManager.GetString("PackageLower", resourceCulture);
            }
        }
        
        internal static string PackageProjectCaption {
            get {
                return ResourceManager.GetString("PackageProjectCaption", resourceCulture);
            }
        }
        
        internal static string PipelinesServerFormat {
            get {
                return ResourceManager.GetString("PipelinesServerFormat", resourceCulture);
            }
        }
        
        internal static string PortalNotSupportLinkChartMessage {
            get {
                return ResourceManager.GetString("PortalNotSupportLinkChartMessage", resourceCulture);
            }
        }
        
        internal static string PortalNotSupportOverwrite {
            get {
                return ResourceManager.GetString("PortalNotSupportOverwrite", resourceCulture);
            }
        }
        
        internal static string PortalNotSupportedKnowledgeGraphLayerMessage {
            get {
                return ResourceManager.GetString("PortalNotSupportedKnowledgeGraphLayerMessage", resourceCulture);
            }
        }
        
        internal static string PortalUnSupportedDatasetMessage {
            get {
                return ResourceManager.GetString("PortalUnSupportedDatasetMessage", resourceCulture);
            }
        }
        
        internal static string ProjectTemplateCaption {
            get {
                return ResourceManager.GetString("ProjectTemplateCaption", resourceCulture);
            }
        }
        
        internal static string PublicDataCollectionExistItemEnableShareErrorMessage {
            get {
                return ResourceManager.GetString("PublicDataCollectionExistItemEnableShareErrorMessage", resourceCulture);
            }
        }
        
        internal static string PublishGPServiceCaption {
            get {
                return ResourceManager.GetString("PublishGPServiceCaption", resourceCulture);
            }
        }
        
        internal static string PublishGPServiceTitle {
            get {
                return ResourceManager.GetString("PublishGPServiceTitle", resourceCulture);
            }
        }
        
        internal static string PublishGeodataCaption {
            get {
                return ResourceManager.GetString("PublishGeodataCaption", resourceCulture);
            }
        }
        
        internal static string PublishGeodataServiceTitle {
            get {
                return ResourceManager.GetString("PublishGeodataServiceTitle", resourceCulture);
            }
        }
        
        internal static string PublishHDSTitleFormat {
            get {
                return ResourceManager.GetString("PublishHDSTitleFormat", resourceCulture);
            }
        }
        
        internal static string PublishImageService {
            get {
                return ResourceManager.GetString("PublishImageService", resourceCulture);
            }
        }
        
        internal static string PublishLayerFromFeaturesCaption {
            get {
                return ResourceManager.GetString("PublishLayerFromFeaturesCaption", resourceCulture);
            }
        }
        
        internal static string PublishLocatorCaption {
            get {
                return ResourceManager.GetString("PublishLocatorCaption", resourceCulture);
            }
        }
        
        internal static string PublishLocatorServiceTitle {
            get {
                return ResourceManager.GetString("PublishLocatorServiceTitle", resourceCulture);
            }
        }
        
        internal static string PublishMapService {
            get {
                return ResourceManager.GetString("PublishMapService", resourceCulture);
            }
        }
        
        internal static string PublishMapServiceTitle {
            get {
                return ResourceManager.GetString("PublishMapServiceTitle", resourceCulture);
            }
        }
        
        internal static string PublishMapServiceTooltip {
            get {
                return ResourceManager.GetString("PublishMapServiceTooltip", resourceCulture);
            }
        }
        
        internal static string PublishingProgress {
            get {
                return ResourceManager.GetString("PublishingProgress", resourceCulture);
            }
        }
        
        internal static string ReAnalyze {
            get {
                return ResourceManager.GetString("ReAnalyze", resourceCulture);
            }
        }
        
        internal static string ReadOnlyFederatedServerTooltip {
            get {
                return ResourceManager.GetString("ReadOnlyFederatedServerTooltip", resourceCulture);
            }
        }
        
        internal static string ReadOnlyFormat {
            get {
                return ResourceManager.GetString("ReadOnlyFormat", resourceCulture);
            }
        }
        
        internal static string ReadOnlyPortalTooltip {
            get {
                return ResourceManager.GetString("ReadOnlyPortalTooltip", resourceCulture);
            }
        }
        
        internal static string ReenterPassword {
            get {
                return ResourceManager.GetString("ReenterPassword", resourceCulture);
            }
        }
        
        internal static string RegisterDataStoreMessageTitle {
            get {
                return ResourceManager.GetString("RegisterDataStoreMessageTitle", resourceCulture);
            }
        }
        
        internal static string RegisterDataStoreSolution {
            get {
                return ResourceManager.GetString("RegisterDataStoreSolution", resourceCulture);
            }
        }
        
        internal static string RegisterDatabaseDescription {
            get {
                return ResourceManager.GetString("RegisterDatabaseDescription", resourceCulture);
            }
        }
        
        internal static string RegisterDatabasePathLabel {
            get {
                return ResourceManager.GetString("RegisterDatabasePathLabel", resourceCulture);
            }
        }
        
        internal static string RegisterFolderDescription {
            get {
                return ResourceManager.GetString("RegisterFolderDescription", resourceCulture);
            }
        }
        
        internal static string RegisterFolderPathLabel {
            get {
                return ResourceManager.GetString("RegisterFolderPathLabel", resourceCulture);
            }
        }
        
        internal static string RegisterSharedDatastoreGenericFailure {
            get {
                return ResourceManager.GetString("RegisterSharedDatastoreGenericFailure", resourceCulture);
            }
        }
        
        internal static string RegisteringDataStoreServer {
            get {
                return ResourceManager.GetString("RegisteringDataStoreServer", resourceCulture);
            }
        }
        
        internal static string RemoveGPItemsWithErrors {
            get {
                return ResourceManager.GetString("RemoveGPItemsWithErrors", resourceCulture);
            }
        }
        
        internal static string RemoveLayer {
            get {
                return ResourceManager.GetString("RemoveLayer", resourceCulture);
            }
        }
        
        internal static string ReportCustomTemplate {
            get {
                return ResourceManager.GetString("ReportCustomTemplate", resourceCulture);
            }
        }
        
        internal static string ReportSaveAsCaption {
            get {
                return ResourceManager.GetString("ReportSaveAsCaption", resourceCulture);
            }
        }
        
        internal static string ReportSaveAsTemplate {
            get {
                return ResourceManager.GetString("ReportSaveAsTemplate", resourceCulture);
            }
        }
        
        internal static string Resolved {
            get {
                return ResourceManager.GetString("Resolved", resourceCulture);
            }
        }
        
        internal static string SRSameAsLayerDisableTooltip {
            get {
                return ResourceManager.GetString("SRSameAsLayerDisableTooltip", resourceCulture);
            }
        }
        
        internal static string SRSameAsLayerTooltip {
            get {
                return ResourceManager.GetString("SRSameAsLayerTooltip", resourceCulture);
            }
        }
        
        internal static string SameAsBasemapTilingScheme {
            get {
                return ResourceManager.GetString("SameAsBasemapTilingScheme", resourceCulture);
            }
        }
        
        internal static string SameAsBasemapTilingSchemeTooltip {
            get {
                return ResourceManager.GetString("SameAsBasemapTilingSchemeTooltip", resourceCulture);
            }
        }
        
        internal static string SameAsServiceTilingSchemeFormat {
            get {
                return ResourceManager.GetString("SameAsServiceTilingSchemeFormat", resourceCulture);
            }
        }
        
        internal static string SaveAsOfflineServiceDefinitionCaption {
            get {
                return ResourceManager.GetString("SaveAsOfflineServiceDefinitionCaption", resourceCulture);
            }
        }
        
        internal static string SaveAsServiceDefinitionTooltip {
            get {
                return ResourceManager.GetString("SaveAsServiceDefinitionTooltip", resourceCulture);
            }
        }
        
        internal static string SaveKnowledgeGraphLayerCaption {
            get {
                return ResourceManager.GetString("SaveKnowledgeGraphLayerCaption", resourceCulture);
            }
        }
        
        internal static string SaveKnowledgeGraphLayerTooltip {
            get {
                return ResourceManager.GetString("SaveKnowledgeGraphLayerTooltip", resourceCulture);
            }
        }
        
        internal static string SaveSDDisabledSDSFStooltip {
            get {
                return ResourceManager.GetString("SaveSDDisabledSDSFStooltip", resourceCulture);
            }
        }
        
        internal static string SaveSDDisabledVTtooltip {
            get {
                return ResourceManager.GetString("SaveSDDisabledVTtooltip", resourceCulture);
            }
        }
        
        internal static string SaveWebKnowledgeGraphLayerTitleFormat {
            get {
                return ResourceManager.GetString("SaveWebKnowledgeGraphLayerTitleFormat", resourceCulture);
            }
        }
        
        internal static string SaveWebLayerCaption {
            get {
                return ResourceManager.GetString("SaveWebLayerCaption", resourceCulture);
            }
        }
        
        internal static string SaveWebLinkChartCaption {
            get {
                return ResourceManager.GetString("SaveWebLinkChartCaption", resourceCulture);
            }
        }
        
        internal static string SaveWebMapCaption {
            get {
                return ResourceManager.GetString("SaveWebMapCaption", resourceCulture);
            }
        }
        
        internal static string SaveWebSceneCaption {
            get {
                return ResourceManager.GetString("SaveWebSceneCaption", resourceCulture);
            }
        }
        
        internal static string SavingAsLayoutFile {
            get {
                return ResourceManager.GetString("SavingAsLayoutFile", resourceCulture);
            }
        }
        
        internal static string SavingAsMapFile {
            get {
                return ResourceManager.GetString("SavingAsMapFile", resourceCulture);
            }
        }
        
        internal static string SavingAsReportFile {
            get {
                return ResourceManager.GetString("SavingAsReportFile", resourceCulture);
            }
        }
        
        internal static string SavingAsReportTemplate {
            get {
                return ResourceManager.GetString("SavingAsReportTemplate", resourceCulture);
            }
        }
        
        internal static string SavingLayerFile {
            get {
                return ResourceManager.GetString("SavingLayerFile", resourceCulture);
            }
        }
        
        internal static string SelectElevationLayerInTOC {
            get {
                return ResourceManager.GetString("SelectElevationLayerInTOC", resourceCulture);
            }
        }
        
        internal static string SelectExistingCloudStore {
            get {
                return ResourceManager.GetString("SelectExistingCloudStore", resourceCulture);
            }
        }
        
        internal static string SelectExistingGeodatabase {
            get {
                return ResourceManager.GetString("SelectExistingGeodatabase", resourceCulture);
            }
        }
        
        internal static string SelectImageWebLyrToOverwrite {
            get {
                return ResourceManager.GetString("SelectImageWebLyrToOverwrite", resourceCulture);
            }
        }
        
        internal static string SelectIndexPolygons {
            get {
                return ResourceManager.GetString("SelectIndexPolygons", resourceCulture);
            }
        }
        
        internal static string SelectInput {
            get {
                return ResourceManager.GetString("SelectInput", resourceCulture);
            }
        }
        
        internal static string SelectLayerInTOC {
            get {
                return ResourceManager.GetString("SelectLayerInTOC", resourceCulture);
            }
        }
        
        internal static string SelectLayerTableInTOC {
            get {
                return ResourceManager.GetString("SelectLayerTableInTOC", resourceCulture);
            }
        }
        
        internal static string SelectLocator {
            get {
                return ResourceManager.GetString("SelectLocator", resourceCulture);
            }
        }
        
        internal static string SelectLocatorTitle {
            get {
                return ResourceManager.GetString("SelectLocatorTitle", resourceCulture);
            }
        }
        
        internal static string SelectMapInTOC {
            get {
                return ResourceManager.GetString("SelectMapInTOC", resourceCulture);
            }
        }
        
        internal static string SelectMapTitle {
            get {
                return ResourceManager.GetString("SelectMapTitle", resourceCulture);
            }
        }
        
        internal static string SelectModelDefinition {
            get {
                return ResourceManager.GetString("SelectModelDefinition", resourceCulture);
            }
        }
        
        internal static string SelectRasterTitle {
            get {
                return ResourceManager.GetString("SelectRasterTitle", resourceCulture);
            }
        }
        
        internal static string SelectSLDFile {
            get {
                return ResourceManager.GetString("SelectSLDFile", resourceCulture);
            }
        }
        
        internal static string SelectStandaloneTableInTOC {
            get {
                return ResourceManager.GetString("SelectStandaloneTableInTOC", resourceCulture);
            }
        }
        
        internal static string SelectStandaloneVideoInTOC {
            get {
                return ResourceManager.GetString("SelectStandaloneVideoInTOC", resourceCulture);
            }
        }
        
        internal static string SelectStoredQueryFile {
            get {
                return ResourceManager.GetString("SelectStoredQueryFile", resourceCulture);
            }
        }
        
        internal static string SelectStyle {
            get {
                return ResourceManager.GetString("SelectStyle", resourceCulture);
            }
        }
        
        internal static string SelectTempCacheFolder {
            get {
                return ResourceManager.GetString("SelectTempCacheFolder", resourceCulture);
            }
        }
        
        internal static string ServerConnectionWarningMsg {
            get {
                return ResourceManager.GetString("ServerConnectionWarningMsg", resourceCulture);
            }
        }
        
        internal static string ServerFolderRoot {
            get {
                return ResourceManager.GetString("ServerFolderRoot", resourceCulture);
            }
        }
        
        internal static string ServiceLower {
            get {
                return ResourceManager.GetString("ServiceLower", resourceCulture);
            }
        }
        
        internal static string SetCapabilities {
            get {
                return ResourceManager.GetString("SetCapabilities", resourceCulture);
            }
        }
        
        internal static string SetFieldsReadOnly {
            get {
                return ResourceManager.GetString("SetFieldsReadOnly", resourceCulture);
            }
        }
        
        internal static string SetInstanceType {
            get {
                return ResourceManager.GetString("SetInstanceType", resourceCulture);
            }
        }
        
        internal static string SeverityHigh {
            get {
                return ResourceManager.GetString("SeverityHigh", resourceCulture);
            }
        }
        
        internal static string SeverityLow {
            get {
                return ResourceManager.GetString("SeverityLow", resourceCulture);
            }
        }
        
        internal static string SeverityMedium {
            get {
                return ResourceManager.GetString("SeverityMedium", resourceCulture);
            }
        }
        
        internal static string ShareExtractedCacheTooltip {
            get {
                return ResourceManager.GetString("ShareExtractedCacheTooltip", resourceCulture);
            }
        }
        
        internal static string ShareGeodataCaption {
            get {
                return ResourceManager.GetString("ShareGeodataCaption", resourceCulture);
            }
        }
        
        internal static string ShareImageAsWebLayerTooltip {
            get {
                return ResourceManager.GetString("ShareImageAsWebLayerTooltip", resourceCulture);
            }
        }
        
        internal static string ShareLocatorCaption {
            get {
                return ResourceManager.GetString("ShareLocatorCaption", resourceCulture);
            }
        }
        
        internal static string ShareLocatorNotSupported {
            get {
                return ResourceManager.GetString("ShareLocatorNotSupported", resourceCulture);
            }
        }
        
        internal static string ShareMultiSelectTableTooltip {
            get {
                return ResourceManager.GetString("ShareMultiSelectTableTooltip", resourceCulture);
            }
        }
        
        internal static string ShareMultiSelectWebLayerTooltip {
            get {
                return ResourceManager.GetString("ShareMultiSelectWebLayerTooltip", resourceCulture);
            }
        }
        
        internal static string ShareSdcxCaption {
            get {
                return ResourceManager.GetString("ShareSdcxCaption", resourceCulture);
            }
        }
        
        internal static string ShareSingleSelectTableTooltip {
            get {
                return ResourceManager.GetString("ShareSingleSelectTableTooltip", resourceCulture);
            }
        }
        
        internal static string ShareSingleSelectWebLayerTooltip {
            get {
                return ResourceManager.GetString("ShareSingleSelectWebLayerTooltip", resourceCulture);
            }
        }
        
        internal static string ShareTDSTitle {
            get {
                return ResourceManager.GetString("ShareTDSTitle", resourceCulture);
            }
        }
        
        internal static string ShareUnsupportFederatedServerTooltip {
            get {
                return ResourceManager.GetString("ShareUnsupportFederatedServerTooltip", resourceCulture);
            }
        }
        
        internal static string ShareUnsupportedPortalTooltip {
            get {
                return ResourceManager.GetString("ShareUnsupportedPortalTooltip", resourceCulture);
            }
        }
        
        internal static string ShareVideoLayerTitle {
            get {
                return ResourceManager.GetString("ShareVideoLayerTitle", resourceCulture);
            }
        }
        
        internal static string ShareVideoLayerTooltip {
            get {
                return ResourceManager.GetString("ShareVideoLayerTooltip", resourceCulture);
            }
        }
        
        internal static string ShareWebLayerCaption {
            get {
                return ResourceManager.GetString("ShareWebLayerCaption", resourceCulture);
            }
        }
        
        internal static string ShareWebLayerTooltip {
            get {
                return ResourceManager.GetString("ShareWebLayerTooltip", resourceCulture);
            }
        }
        
        internal static string ShareWebMapCaption {
            get {
                return ResourceManager.GetString("ShareWebMapCaption", resourceCulture);
            }
        }
        
        internal static string ShareWebTableCaption {
            get {
                return ResourceManager.GetString("ShareWebTableCaption", resourceCulture);
            }
        }
        
        internal static string SharingMultiSelectionWeLayerTitle {
            get {
                return ResourceManager.GetString("SharingMultiSelectionWeLayerTitle", resourceCulture);
            }
        }
        
        internal static string SharingSceneLocalViewErrorMsg {
            get {
                return ResourceManager.GetString("SharingSceneLocalViewErrorMsg", resourceCulture);
            }
        }
        
        internal static string SharingSingleSelectionWeLayerTitle {
            get {
                return ResourceManager.GetString("SharingSingleSelectionWeLayerTitle", resourceCulture);
            }
        }
        
        internal static string SharingTitle {
            get {
                return ResourceManager.GetString("SharingTitle", resourceCulture);
            }
        }
        
        internal static string SharingWebLayerTitle {
            get {
                return ResourceManager.GetString("SharingWebLayerTitle", resourceCulture);
            }
        }
        
        internal static string ShowCachingMapServiceMessageFormat {
            get {
                return ResourceManager.GetString("ShowCachingMapServiceMessageFormat", resourceCulture);
            }
        }
        
        internal static string ShowCachingWebLayerMessageFormat {
            get {
                return ResourceManager.GetString("ShowCachingWebLayerMessageFormat", resourceCulture);
            }
        }
        
        internal static string ShowCachingWebLayerWithFailedSnapshotMessageFormat {
            get {
                return ResourceManager.GetString("ShowCachingWebLayerWithFailedSnapshotMessageFormat", resourceCulture);
            }
        }
        
        internal static string ShowDataSourceOption {
            get {
                return ResourceManager.GetString("ShowDataSourceOption", resourceCulture);
            }
        }
        
        internal static string ShowFeatureServiceProperties {
            get {
                return ResourceManager.GetString("ShowFeatureServiceProperties", resourceCulture);
            }
        }
        
        internal static string ShowFieldsDesignView {
            get {
                return ResourceManager.GetString("ShowFieldsDesignView", resourceCulture);
            }
        }
        
        internal static string ShowGPHistoryPaneSolution {
            get {
                return ResourceManager.GetString("ShowGPHistoryPaneSolution", resourceCulture);
            }
        }
        
        internal static string ShowLabelingPane {
            get {
                return ResourceManager.GetString("ShowLabelingPane", resourceCulture);
            }
        }
        
        internal static string ShowLayerDefinitionQuery {
            get {
                return ResourceManager.GetString("ShowLayerDefinitionQuery", resourceCulture);
            }
        }
        
        internal static string ShowLayerDescription {
            get {
                return ResourceManager.GetString("ShowLayerDescription", resourceCulture);
            }
        }
        
        internal static string ShowLayerDisplay {
            get {
                return ResourceManager.GetString("ShowLayerDisplay", resourceCulture);
            }
        }
        
        internal static string ShowLayerElevation {
            get {
                return ResourceManager.GetString("ShowLayerElevation", resourceCulture);
            }
        }
        
        internal static string ShowLayerProperties {
            get {
                return ResourceManager.GetString("ShowLayerProperties", resourceCulture);
            }
        }
        
        internal static string ShowLayerQueryLayer {
            get {
                return ResourceManager.GetString("ShowLayerQueryLayer", resourceCulture);
            }
        }
        
        internal static string ShowLayerRelates {
            get {
                return ResourceManager.GetString("ShowLayerRelates", resourceCulture);
            }
        }
        
        internal static string ShowLayerTime {
            get {
                return ResourceManager.GetString("ShowLayerTime", resourceCulture);
            }
        }
        
        internal static string ShowManageDataStoresPane {
            get {
                return ResourceManager.GetString("ShowManageDataStoresPane", resourceCulture);
            }
        }
        
        internal static string ShowMapDescription {
            get {
                return ResourceManager.GetString("ShowMapDescription", resourceCulture);
            }
        }
        
        internal static string ShowMapProperties {
            get {
                return ResourceManager.GetString("ShowMapProperties", resourceCulture);
            }
        }
        
        internal static string ShowMapPropertiesAllowAssignment {
            get {
                return ResourceManager.GetString("ShowMapPropertiesAllowAssignment", resourceCulture);
            }
        }
        
        internal static string ShowMessageFormat {
            get {
                return ResourceManager.GetString("ShowMessageFormat", resourceCulture);
            }
        }
        
        internal static string ShowMessageMapServiceCacheInfoFormat {
            get {
                return ResourceManager.GetString("ShowMessageMapServiceCacheInfoFormat", resourceCulture);
            }
        }
        
        internal static string ShowMessageMapServiceManualCacheInfoFormat {
            get {
                return ResourceManager.GetString("ShowMessageMapServiceManualCacheInfoFormat", resourceCulture);
            }
        }
        
        internal static string ShowMessageWebLayerCacheInfoFormat {
            get {
                return ResourceManager.GetString("ShowMessageWebLayerCacheInfoFormat", resourceCulture);
            }
        }
        
        internal static string ShowMessageWebLayerManualCacheInfoFormat {
            get {
                return ResourceManager.GetString("ShowMessageWebLayerManualCacheInfoFormat", resourceCulture);
            }
        }
        
        internal static string ShowMessageWebLayerManualCacheWithFailedSnapshotInfoFormat {
            get {
                return ResourceManager.GetString("ShowMessageWebLayerManualCacheWithFailedSnapshotInfoFormat", resourceCulture);
            }
        }
        
        internal static string ShowNameAndFolder {
            get {
                return ResourceManager.GetString("ShowNameAndFolder", resourceCulture);
            }
        }
        
        internal static string ShowStandaloneTableDefinitionQueryPage {
            get {
                return ResourceManager.GetString("ShowStandaloneTableDefinitionQueryPage", resourceCulture);
            }
        }
        
        internal static string ShowStandaloneTableProperties {
            get {
                return ResourceManager.GetString("ShowStandaloneTableProperties", resourceCulture);
            }
        }
        
        internal static string ShowStandaloneTableRelatesPage {
            get {
                return ResourceManager.GetString("ShowStandaloneTableRelatesPage", resourceCulture);
            }
        }
        
        internal static string ShowStandaloneTableTimePage {
            get {
                return ResourceManager.GetString("ShowStandaloneTableTimePage", resourceCulture);
            }
        }
        
        internal static string ShowTimeZoneControl {
            get {
                return ResourceManager.GetString("ShowTimeZoneControl", resourceCulture);
            }
        }
        
        internal static string ShowWCSPropertySolution {
            get {
                return ResourceManager.GetString("ShowWCSPropertySolution", resourceCulture);
            }
        }
        
        internal static string ShowWFSPropertySolution {
            get {
                return ResourceManager.GetString("ShowWFSPropertySolution", resourceCulture);
            }
        }
        
        internal static string ShowWMSPropertySolution {
            get {
                return ResourceManager.GetString("ShowWMSPropertySolution", resourceCulture);
            }
        }
        
        internal static string SizeByte {
            get {
                return ResourceManager.GetString("SizeByte", resourceCulture);
            }
        }
        
        internal static string SizeGByte {
            get {
                return ResourceManager.GetString("SizeGByte", resourceCulture);
            }
        }
        
        internal static string SizeKByte {
            get {
                return ResourceManager.GetString("SizeKByte", resourceCulture);
            }
        }
        
        internal static string SizeMByte {
            get {
                return ResourceManager.GetString("SizeMByte", resourceCulture);
            }
        }
        
        internal static string SizeTByte {
            get {
                return ResourceManager.GetString("SizeTByte", resourceCulture);
            }
        }
        
        internal static string StageMultiSelectionWeLayerTitle {
            get {
                return ResourceManager.GetString("StageMultiSelectionWeLayerTitle", resourceCulture);
            }
        }
        
        internal static string StageSingleSelectionWeLayerTitle {
            get {
                return ResourceManager.GetString("StageSingleSelectionWeLayerTitle", resourceCulture);
            }
        }
        
        internal static string StageWebLayerTitle {
            get {
                return ResourceManager.GetString("StageWebLayerTitle", resourceCulture);
            }
        }
        
        internal static string StagingFolderError {
            get {
                return ResourceManager.GetString("StagingFolderError", resourceCulture);
            }
        }
        
        internal static string StandaloneServerError {
            get {
                return ResourceManager.GetString("StandaloneServerError", resourceCulture);
            }
        }
        
        internal static string StandaloneTable {
            get {
                return ResourceManager.GetString("StandaloneTable", resourceCulture);
            }
        }
        
        internal static string StandaloneTables {
            get {
                return ResourceManager.GetString("StandaloneTables", resourceCulture);
            }
        }
        
        internal static string SuccessDLPKMessage {
            get {
                return ResourceManager.GetString("SuccessDLPKMessage", resourceCulture);
            }
        }
        
        internal static string SuccessShareMapServiceMessage {
            get {
                return ResourceManager.GetString("SuccessShareMapServiceMessage", resourceCulture);
            }
        }
        
        internal static string SuccessShareWebLayerMessage {
            get {
                return ResourceManager.GetString("SuccessShareWebLayerMessage", resourceCulture);
            }
        }
        
        internal static string SuccessShareWebLayerWithFailedSnapshotMessage {
            get {
                return ResourceManager.GetString("SuccessShareWebLayerWithFailedSnapshotMessage", resourceCulture);
            }
        }
        
        internal static string SuccessShareWebTableMessage {
            get {
                return ResourceManager.GetString("SuccessShareWebTableMessage", resourceCulture);
            }
        }
        
        internal static string SuccessStageWebLayerMessage {
            get {
                return ResourceManager.GetString("SuccessStageWebLayerMessage", resourceCulture);
            }
        }
        
        internal static string SuccessStagedMapServiceMessage {
            get {
                return ResourceManager.GetString("SuccessStagedMapServiceMessage", resourceCulture);
            }
        }
        
        internal static string SwitchUsingExistingCache {
            get {
                return ResourceManager.GetString("SwitchUsingExistingCache", resourceCulture);
            }
        }
        
        internal static string TDLevelsLayerIsMissed {
            get {
                return ResourceManager.GetString("TDLevelsLayerIsMissed", resourceCulture);
            }
        }
        
        internal static string TaskItemCaption {
            get {
                return ResourceManager.GetString("TaskItemCaption", resourceCulture);
            }
        }
        
        internal static string TileScaleFormat {
            get {
                return ResourceManager.GetString("TileScaleFormat", resourceCulture);
            }
        }
        
        internal static string TilesByValueTooltip {
            get {
                return ResourceManager.GetString("TilesByValueTooltip", resourceCulture);
            }
        }
        
        internal static string TilesDisableTooltip {
            get {
                return ResourceManager.GetString("TilesDisableTooltip", resourceCulture);
            }
        }
        
        internal static string TilesQualityBest {
            get {
                return ResourceManager.GetString("TilesQualityBest", resourceCulture);
            }
        }
        
        internal static string TilesQualityGood {
            get {
                return ResourceManager.GetString("TilesQualityGood", resourceCulture);
            }
        }
        
        internal static string TilingSchemeLocalSceneTooltip {
            get {
                return ResourceManager.GetString("TilingSchemeLocalSceneTooltip", resourceCulture);
            }
        }
        
        internal static string TilingSchemeTooltip {
            get {
                return ResourceManager.GetString("TilingSchemeTooltip", resourceCulture);
            }
        }
        
        internal static string Tool {
            get {
                return ResourceManager.GetString("Tool", resourceCulture);
            }
        }
        
        internal static string Toolbox {
            get {
                return ResourceManager.GetString("Toolbox", resourceCulture);
            }
        }
        
        internal static string TurnOnSymbolClassVisibilitySolution {
            get {
                return ResourceManager.GetString("TurnOnSymbolClassVisibilitySolution", resourceCulture);
            }
        }
        
        internal static string URLDefaultMessage {
            get {
                return ResourceManager.GetString("URLDefaultMessage", resourceCulture);
            }
        }
        
        internal static string UnKnown {
            get {
                return ResourceManager.GetString("UnKnown", resourceCulture);
            }
        }
        
        internal static string UnSupportStandaloneServerTooltip {
            get {
                return ResourceManager.GetString("UnSupportStandaloneServerTooltip", resourceCulture);
            }
        }
        
        internal static string UnableSaveWebLayer {
            get {
                return ResourceManager.GetString("UnableSaveWebLayer", resourceCulture);
            }
        }
        
        internal static string UnableSaveWebLinkChart {
            get {
                return ResourceManager.GetString("UnableSaveWebLinkChart", resourceCulture);
            }
        }
        
        internal static string UnableSaveWebMap {
            get {
                return ResourceManager.GetString("UnableSaveWebMap", resourceCulture);
            }
        }
        
        internal static string UnableSaveWebScene {
            get {
                return ResourceManager.GetString("UnableSaveWebScene", resourceCulture);
            }
        }
        
        internal static string Unresolved {
            get {
                return ResourceManager.GetString("Unresolved", resourceCulture);
            }
        }
        
        internal static string UpdateLayerPublishingPropsFailMessage {
            get {
                return ResourceManager.GetString("UpdateLayerPublishingPropsFailMessage", resourceCulture);
            }
        }
        
        internal static string UpdateMapSRToMatchBasemap {
            get {
                return ResourceManager.GetString("UpdateMapSRToMatchBasemap", resourceCulture);
            }
        }
        
        internal static string VALEnableFSMessage {
            get {
                return ResourceManager.GetString("VALEnableFSMessage", resourceCulture);
            }
        }
        
        internal static string VALEnableWFLMessage {
            get {
                return ResourceManager.GetString("VALEnableWFLMessage", resourceCulture);
            }
        }
        
        internal static string VMEnableFSMessage {
            get {
                return ResourceManager.GetString("VMEnableFSMessage", resourceCulture);
            }
        }
        
        internal static string VMEnableWFLMessage {
            get {
                return ResourceManager.GetString("VMEnableWFLMessage", resourceCulture);
            }
        }
        
        internal static string VTLFederatedServerTooltip {
            get {
                return ResourceManager.GetString("VTLFederatedServerTooltip", resourceCulture);
            }
        }
        
        internal static string VectorTileServiceLayer {
            get {
                return ResourceManager.GetString("VectorTileServiceLayer", resourceCulture);
            }
        }
        
        internal static string VectorTileTilingSchemeTooltip {
            get {
                return ResourceManager.GetString("VectorTileTilingSchemeTooltip", resourceCulture);
            }
        }
        
        internal static string VectorTilesByValueTooltip {
            get {
                return ResourceManager.GetString("VectorTilesByValueTooltip", resourceCulture);
            }
        }
        
        internal static string VectorTilesDisableTooltip {
            get {
                return ResourceManager.GetString("VectorTilesDisableTooltip", resourceCulture);
            }
        }
        
        internal static string VoxelSceneLayerUnsupportedInGlobalScene {
            get {
                return ResourceManager.GetString("VoxelSceneLayerUnsupportedInGlobalScene", resourceCulture);
            }
        }
        
        internal static string WGS84TilingScheme {
            get {
                return ResourceManager.GetString("WGS84TilingScheme", resourceCulture);
            }
        }
        
        internal static string WGS84TilingSchemeTooltip {
            get {
                return ResourceManager.GetString("WGS84TilingSchemeTooltip", resourceCulture);
            }
        }
        
        internal static string WSLFederatedServerTooltip {
            get {
                return ResourceManager.GetString("WSLFederatedServerTooltip", resourceCulture);
            }
        }
        
        internal static string WTLAutoBuildCacheTooltip {
            get {
                return ResourceManager.GetString("WTLAutoBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string WTLLocalBuildCacheTooltip {
            get {
                return ResourceManager.GetString("WTLLocalBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string WTLManuBuildCacheTooltip {
            get {
                return ResourceManager.GetString("WTLManuBuildCacheTooltip", resourceCulture);
            }
        }
        
        internal static string WarningTitle {
            get {
                return ResourceManager.GetString("WarningTitle", resourceCulture);
            }
        }
        
        internal static string WebElevationLayer {
            get {
                return ResourceManager.GetString("WebElevationLayer", resourceCulture);
            }
        }
        
        internal static string WebFeatureLayer {
            get {
                return ResourceManager.GetString("WebFeatureLayer", resourceCulture);
            }
        }
        
        internal static string WebFeatureLayerLower {
            get {
                return ResourceManager.GetString("WebFeatureLayerLower", resourceCulture);
            }
        }
        
        internal static string WebImageLayerExistingCacheInfotip {
            get {
                return ResourceManager.GetString("WebImageLayerExistingCacheInfotip", resourceCulture);
            }
        }
        
        internal static string WebLayerNameExistMessage {
            get {
                return ResourceManager.GetString("WebLayerNameExistMessage", resourceCulture);
            }
        }
        
        internal static string WebLayerNameExistRecycleBinMessage {
            get {
                return ResourceManager.GetString("WebLayerNameExistRecycleBinMessage", resourceCulture);
            }
        }
        
        internal static string WebLayerNameInUseMessage {
            get {
                return ResourceManager.GetString("WebLayerNameInUseMessage", resourceCulture);
            }
        }
        
        internal static string WebLinkChartNameExistMessage {
            get {
                return ResourceManager.GetString("WebLinkChartNameExistMessage", resourceCulture);
            }
        }
        
        internal static string WebLinkChartNotExist {
            get {
                return ResourceManager.GetString("WebLinkChartNotExist", resourceCulture);
            }
        }
        
        internal static string WebMapNameExistMessage {
            get {
                return ResourceManager.GetString("WebMapNameExistMessage", resourceCulture);
            }
        }
        
        internal static string WebMapNotExist {
            get {
                return ResourceManager.GetString("WebMapNotExist", resourceCulture);
            }
        }
        
        internal static string WebSceneNameExistMessage {
            get {
                return ResourceManager.GetString("WebSceneNameExistMessage", resourceCulture);
            }
        }
        
        internal static string WebSceneNotExist {
            get {
                return ResourceManager.GetString("WebSceneNotExist", resourceCulture);
            }
        }
        
        internal static string WebStyleCaption {
            get {
                return ResourceManager.GetString("WebStyleCaption", resourceCulture);
            }
        }
        
        internal static string WebTileLayer {
            get {
                return ResourceManager.GetString("WebTileLayer", resourceCulture);
            }
        }
        
        internal static string WebTileLayerSRMismatchLinkChartMessage {
            get {
                return ResourceManager.GetString("WebTileLayerSRMismatchLinkChartMessage", resourceCulture);
            }
        }
        
        internal static string WebTileLayerSRMismatchMapMessage {
            get {
                return ResourceManager.GetString("WebTileLayerSRMismatchMapMessage", resourceCulture);
            }
        }
        
        internal static string WebTileLayerSRMismatchSceneMessage {
            get {
                return ResourceManager.GetString("WebTileLayerSRMismatchSceneMessage", resourceCulture);
            }
        }
        
        internal static string WebToolCaption {
            get {
                return ResourceManager.GetString("WebToolCaption", resourceCulture);
            }
        }
        
        internal static string WindowTitleEditRegisterDatabase {
            get {
                return ResourceManager.GetString("WindowTitleEditRegisterDatabase", resourceCulture);
            }
        }
        
        internal static string WindowTitleEditRegisterFolder {
            get {
                return ResourceManager.GetString("WindowTitleEditRegisterFolder", resourceCulture);
            }
        }
        
        internal static string WindowTitleRegisterDatabase {
            get {
                return ResourceManager.GetString("WindowTitleRegisterDatabase", resourceCulture);
            }
        }
        
        internal static string WindowTitleRegisterFolder {
            get {
                return ResourceManager.GetString("WindowTitleRegisterFolder", resourceCulture);
            }
        }
        
        internal static string Workspace {
            get {
                return ResourceManager.GetString("Workspace", resourceCulture);
            }
        }
        
        internal static string WrongFederatedServerVersionForGeodataService {
            get {
                return ResourceManager.GetString("WrongFederatedServerVersionForGeodataService", resourceCulture);
            }
        }
    }
}
