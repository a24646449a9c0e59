namespace ArcGIS.Desktop.Internal.Core.Properties {
    using System;
    
    
    internal partial class Resources {
        
        public static string PortalProjectInfoView_SharingValidationMessage_ShouldShare {
            get {
                return GetResourceString("PortalProjectInfoView_SharingValidationMessage_ShouldShare", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_ValidationTitle_ConfigProblems {
            get {
                return GetResourceString("PortalProjectInfoView_ValidationTitle_ConfigProblems", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_ValidationTitle_GeneralAndConfigProblems {
            get {
                return GetResourceString("PortalProjectInfoView_ValidationTitle_GeneralAndConfigProblems", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_ValidationTitle_GeneralProblems {
            get {
                return GetResourceString("PortalProjectInfoView_ValidationTitle_GeneralProblems", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_GDBValidation_AuthCouldNotBeDetermined {
            get {
                return GetResourceString("PortalProjectConfigView_GDBValidation_AuthCouldNotBeDetermined", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_GDBValidation_DBMSIsWrongAuth {
            get {
                return GetResourceString("PortalProjectConfigView_GDBValidation_DBMSIsWrongAuth", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_GeodatabaseValidation_EntGDBMustBeUsed {
            get {
                return GetResourceString("PortalProjectConfigView_GeodatabaseValidation_EntGDBMustBeUsed", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_ValidateButtonText {
            get {
                return GetResourceString("PortalProjectInfoView_ValidateButtonText", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_ValidationProgessDialogText {
            get {
                return GetResourceString("PortalProjectInfoView_ValidationProgessDialogText", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_WarningsExistOnSaveCaption {
            get {
                return GetResourceString("PortalProjectInfoView_WarningsExistOnSaveCaption", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_WarningsExistOnSaveMessage {
            get {
                return GetResourceString("PortalProjectInfoView_WarningsExistOnSaveMessage", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_Validation_HomeFolderPathIsNotUNC {
            get {
                return GetResourceString("PortalProjectConfigView_Validation_HomeFolderPathIsNotUNC", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_Validation_HomeFolderPathCannotBeOneDriveOrSharePoint {
            get {
                return GetResourceString("PortalProjectConfigView_Validation_HomeFolderPathCannotBeOneDriveOrSharePoint", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_Validation_GeodatabaseShouldNotBeTemp {
            get {
                return GetResourceString("PortalProjectConfigView_Validation_GeodatabaseShouldNotBeTemp", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_Validation_HomeShouldNotBeTemp {
            get {
                return GetResourceString("PortalProjectConfigView_Validation_HomeShouldNotBeTemp", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_Validation_ToolboxShouldNotBeTemp {
            get {
                return GetResourceString("PortalProjectConfigView_Validation_ToolboxShouldNotBeTemp", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlgView_MainToggleLocal {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlgView_MainToggleLocal", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlgView_MainTogglePortal {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlgView_MainTogglePortal", global::System.Array.Empty<string>());
            }
        }
        
        public static string StartPageProjectTemplateNotFound {
            get {
                return GetResourceString("StartPageProjectTemplateNotFound", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Analysis {
            get {
                return GetResourceString("TypeKeyword_Analysis", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Basemap {
            get {
                return GetResourceString("TypeKeyword_Basemap", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Connection {
            get {
                return GetResourceString("TypeKeyword_Connection", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Data {
            get {
                return GetResourceString("TypeKeyword_Data", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_DataReviewer {
            get {
                return GetResourceString("TypeKeyword_DataReviewer", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Dataset {
            get {
                return GetResourceString("TypeKeyword_Dataset", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_DeepLearning {
            get {
                return GetResourceString("TypeKeyword_DeepLearning", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Folder {
            get {
                return GetResourceString("TypeKeyword_Folder", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Geocoding {
            get {
                return GetResourceString("TypeKeyword_Geocoding", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Investigation {
            get {
                return GetResourceString("TypeKeyword_Investigation", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Layer {
            get {
                return GetResourceString("TypeKeyword_Layer", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_LayerFile {
            get {
                return GetResourceString("TypeKeyword_LayerFile", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Layout {
            get {
                return GetResourceString("TypeKeyword_Layout", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_LinkChart {
            get {
                return GetResourceString("TypeKeyword_LinkChart", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Map {
            get {
                return GetResourceString("TypeKeyword_Map", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_MapFile {
            get {
                return GetResourceString("TypeKeyword_MapFile", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_MosaicDatasetItem {
            get {
                return GetResourceString("TypeKeyword_MosaicDatasetItem", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Notebook {
            get {
                return GetResourceString("TypeKeyword_Notebook", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_OtherProFile {
            get {
                return GetResourceString("TypeKeyword_OtherProFile", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_ProMap {
            get {
                return GetResourceString("TypeKeyword_ProMap", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_ProMapLayer {
            get {
                return GetResourceString("TypeKeyword_ProMapLayer", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_ProScene {
            get {
                return GetResourceString("TypeKeyword_ProScene", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_RasterData {
            get {
                return GetResourceString("TypeKeyword_RasterData", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Report {
            get {
                return GetResourceString("TypeKeyword_Report", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_SpatialAnalystModel {
            get {
                return GetResourceString("TypeKeyword_SpatialAnalystModel", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_StandaloneTable {
            get {
                return GetResourceString("TypeKeyword_StandaloneTable", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_StereoMap {
            get {
                return GetResourceString("TypeKeyword_StereoMap", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Style {
            get {
                return GetResourceString("TypeKeyword_Style", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Table {
            get {
                return GetResourceString("TypeKeyword_Table", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_TaskItem {
            get {
                return GetResourceString("TypeKeyword_TaskItem", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Tool {
            get {
                return GetResourceString("TypeKeyword_Tool", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_Toolbox {
            get {
                return GetResourceString("TypeKeyword_Toolbox", global::System.Array.Empty<string>());
            }
        }
        
        public static string TypeKeyword_VectorData {
            get {
                return GetResourceString("TypeKeyword_VectorData", global::System.Array.Empty<string>());
            }
        }
        
        public static string UnknownUnitAbbreviation {
            get {
                return GetResourceString("UnknownUnitAbbreviation", global::System.Array.Empty<string>());
            }
        }
        
        public static string AdminLocationNotValid {
            get {
                return GetResourceString("AdminLocationNotValid", global::System.Array.Empty<string>());
            }
        }
        
        public static string FailedDirectory {
            get {
                return GetResourceString("FailedDirectory", global::System.Array.Empty<string>());
            }
        }
        
        public static string InvalidLocation {
            get {
                return GetResourceString("InvalidLocation", global::System.Array.Empty<string>());
            }
        }
        
        public static string DefaultSort {
            get {
                return GetResourceString("DefaultSort", global::System.Array.Empty<string>());
            }
        }
        
        public static string SortTipCatalog {
            get {
                return GetResourceString("SortTipCatalog", global::System.Array.Empty<string>());
            }
        }
        
        public static string SortTipRelevance {
            get {
                return GetResourceString("SortTipRelevance", global::System.Array.Empty<string>());
            }
        }
        
        public static string SortTipStyles {
            get {
                return GetResourceString("SortTipStyles", global::System.Array.Empty<string>());
            }
        }
        
        public static string CaptionExtentComparison {
            get {
                return GetResourceString("CaptionExtentComparison", global::System.Array.Empty<string>());
            }
        }
        
        public static string CaptionMapOrScene {
            get {
                return GetResourceString("CaptionMapOrScene", global::System.Array.Empty<string>());
            }
        }
        
        public static string SpatialOperationIntersects {
            get {
                return GetResourceString("SpatialOperationIntersects", global::System.Array.Empty<string>());
            }
        }
        
        public static string SpatialOperationWithin {
            get {
                return GetResourceString("SpatialOperationWithin", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlgView_KeepLocalButtonText {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlgView_KeepLocalButtonText", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlgView_PullButtonText {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlgView_PullButtonText", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlgView_PushButtonText {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlgView_PushButtonText", global::System.Array.Empty<string>());
            }
        }
        
        public static string AdminLock_CreatePortalProjects {
            get {
                return GetResourceString("AdminLock_CreatePortalProjects", global::System.Array.Empty<string>());
            }
        }
        
        public static string EditProjectView_AdminLockLocalLocation {
            get {
                return GetResourceString("EditProjectView_AdminLockLocalLocation", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectErrorOnOpenUnableToDetermineProjectType {
            get {
                return GetResourceString("ProjectErrorOnOpenUnableToDetermineProjectType", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectErrorOnOpenUnableToOpenReadOnlyPortalProject {
            get {
                return GetResourceString("ProjectErrorOnOpenUnableToOpenReadOnlyPortalProject", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectOpenErrorReasonNotLoggedIn {
            get {
                return GetResourceString("ProjectOpenErrorReasonNotLoggedIn", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectOpenErrorReasonWriteCacheFailure {
            get {
                return GetResourceString("ProjectOpenErrorReasonWriteCacheFailure", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectOpenErrorWithReason {
            get {
                return GetResourceString("ProjectOpenErrorWithReason", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectOpenPortalProjectCaption {
            get {
                return GetResourceString("ProjectOpenPortalProjectCaption", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectSaveCmdErrorMsg_DiskFull {
            get {
                return GetResourceString("ProjectSaveCmdErrorMsg_DiskFull", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectSaveCmdErrorMsg_FailToWrite {
            get {
                return GetResourceString("ProjectSaveCmdErrorMsg_FailToWrite", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectSaveCmdErrorMsg_PathNotFound {
            get {
                return GetResourceString("ProjectSaveCmdErrorMsg_PathNotFound", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectOpenErrorReasonPortalConnectionDoesNotExist {
            get {
                return GetResourceString("ProjectOpenErrorReasonPortalConnectionDoesNotExist", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectOpenErrorReasonPortalNotActive {
            get {
                return GetResourceString("ProjectOpenErrorReasonPortalNotActive", global::System.Array.Empty<string>());
            }
        }
        
        public static string SwitchActivePortal {
            get {
                return GetResourceString("SwitchActivePortal", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectErrorCannotGetToken {
            get {
                return GetResourceString("SaveProjectErrorCannotGetToken", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectErrorGeneralPortalIssue {
            get {
                return GetResourceString("SaveProjectErrorGeneralPortalIssue", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectErrorNoPortal {
            get {
                return GetResourceString("SaveProjectErrorNoPortal", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectErrorNotActivePortal {
            get {
                return GetResourceString("SaveProjectErrorNotActivePortal", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectErrorPortalNotSignedIn {
            get {
                return GetResourceString("SaveProjectErrorPortalNotSignedIn", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectErrorNotAuthorized {
            get {
                return GetResourceString("SaveProjectErrorNotAuthorized", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectAsErrorExceedLimitPreCheck {
            get {
                return GetResourceString("SaveProjectAsErrorExceedLimitPreCheck", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectErrorExceedLimitPreCheck {
            get {
                return GetResourceString("SaveProjectErrorExceedLimitPreCheck", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectErrorExceedLimitPostCheck {
            get {
                return GetResourceString("SaveProjectErrorExceedLimitPostCheck", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectErrorFailedToConnect {
            get {
                return GetResourceString("SaveProjectErrorFailedToConnect", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectErrorPortalToPortalNotImplemented {
            get {
                return GetResourceString("SaveProjectErrorPortalToPortalNotImplemented", global::System.Array.Empty<string>());
            }
        }
        
        public static string SavePortalProjectCaption {
            get {
                return GetResourceString("SavePortalProjectCaption", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectErrorOnOpenNotAuthorized {
            get {
                return GetResourceString("ProjectErrorOnOpenNotAuthorized", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectErrorOnOpenNotExist {
            get {
                return GetResourceString("ProjectErrorOnOpenNotExist", global::System.Array.Empty<string>());
            }
        }
        
        public static string OpenPortalProjectCaption {
            get {
                return GetResourceString("OpenPortalProjectCaption", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectErrorOnOpenNetworkNotAvailable {
            get {
                return GetResourceString("ProjectErrorOnOpenNetworkNotAvailable", global::System.Array.Empty<string>());
            }
        }
        
        public static string CreateProjectErrorNoAuthorized {
            get {
                return GetResourceString("CreateProjectErrorNoAuthorized", global::System.Array.Empty<string>());
            }
        }
        
        public static string CreateProjectFromSaveAsErrorNoAuthorized {
            get {
                return GetResourceString("CreateProjectFromSaveAsErrorNoAuthorized", global::System.Array.Empty<string>());
            }
        }
        
        public static string CreatePortalProjectCaption {
            get {
                return GetResourceString("CreatePortalProjectCaption", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectSaveAsCmd_Failure_FolderAlreadyExists {
            get {
                return GetResourceString("ProjectSaveAsCmd_Failure_FolderAlreadyExists", global::System.Array.Empty<string>());
            }
        }
        
        public static string ConfirmPortalProjectGetUpdatesText {
            get {
                return GetResourceString("ConfirmPortalProjectGetUpdatesText", global::System.Array.Empty<string>());
            }
        }
        
        public static string ConfirmPortalProjectGetUpdatesTitle {
            get {
                return GetResourceString("ConfirmPortalProjectGetUpdatesTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string GetUpdateProgress {
            get {
                return GetResourceString("GetUpdateProgress", global::System.Array.Empty<string>());
            }
        }
        
        public static string SaveProjectErrorNotExist {
            get {
                return GetResourceString("SaveProjectErrorNotExist", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_CollaborationChoiceSubtitle1 {
            get {
                return GetResourceString("PortalProjectInfoView_CollaborationChoiceSubtitle1", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_CollaborationChoiceSubtitle2 {
            get {
                return GetResourceString("PortalProjectInfoView_CollaborationChoiceSubtitle2", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_CollaborationChoiceSubtitle3 {
            get {
                return GetResourceString("PortalProjectInfoView_CollaborationChoiceSubtitle3", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_CollaborationChoiceSubtitle4 {
            get {
                return GetResourceString("PortalProjectInfoView_CollaborationChoiceSubtitle4", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_CollaborationChoiceTitle1 {
            get {
                return GetResourceString("PortalProjectInfoView_CollaborationChoiceTitle1", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_CollaborationChoiceTitle2 {
            get {
                return GetResourceString("PortalProjectInfoView_CollaborationChoiceTitle2", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_CollaborationChoiceTitle3 {
            get {
                return GetResourceString("PortalProjectInfoView_CollaborationChoiceTitle3", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_CollaborationChoiceTitle4 {
            get {
                return GetResourceString("PortalProjectInfoView_CollaborationChoiceTitle4", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_CollaborationSubTitle {
            get {
                return GetResourceString("PortalProjectInfoView_CollaborationSubTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_CollaborationTitle {
            get {
                return GetResourceString("PortalProjectInfoView_CollaborationTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_CollabAltDesc1 {
            get {
                return GetResourceString("PortalProjectConfigView_CollabAltDesc1", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_CollabAltDesc2 {
            get {
                return GetResourceString("PortalProjectConfigView_CollabAltDesc2", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_CollabAltDesc3 {
            get {
                return GetResourceString("PortalProjectConfigView_CollabAltDesc3", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_CollabAltDesc4 {
            get {
                return GetResourceString("PortalProjectConfigView_CollabAltDesc4", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_SharingDescription {
            get {
                return GetResourceString("PortalProjectConfigView_SharingDescription", global::System.Array.Empty<string>());
            }
        }
        
        public static string InfoView_ProjectIsLockedMessage {
            get {
                return GetResourceString("InfoView_ProjectIsLockedMessage", global::System.Array.Empty<string>());
            }
        }
        
        public static string InfoView_ProjectIsUnlockedMessage {
            get {
                return GetResourceString("InfoView_ProjectIsUnlockedMessage", global::System.Array.Empty<string>());
            }
        }
        
        public static string IanaTimeZones {
            get {
                return GetResourceString("IanaTimeZones", global::System.Array.Empty<string>());
            }
        }
        
        public static string IanaTimeZonesTooltip {
            get {
                return GetResourceString("IanaTimeZonesTooltip", global::System.Array.Empty<string>());
            }
        }
        
        public static string IanaTimeZonesAbbreviated {
            get {
                return GetResourceString("IanaTimeZonesAbbreviated", global::System.Array.Empty<string>());
            }
        }
        
        public static string IanaTimeZonesAbbreviatedTooltip {
            get {
                return GetResourceString("IanaTimeZonesAbbreviatedTooltip", global::System.Array.Empty<string>());
            }
        }
        
        public static string WindowsTimeZones {
            get {
                return GetResourceString("WindowsTimeZones", global::System.Array.Empty<string>());
            }
        }
        
        public static string WindowsTimeZonesTooltip {
            get {
                return GetResourceString("WindowsTimeZonesTooltip", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_Validation_DefaultGDBPathCannotBeOneDriveOrSharePoint {
            get {
                return GetResourceString("PortalProjectConfigView_Validation_DefaultGDBPathCannotBeOneDriveOrSharePoint", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_Validation_DefaultGDBPathIsNotUNC {
            get {
                return GetResourceString("PortalProjectConfigView_Validation_DefaultGDBPathIsNotUNC", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_Validation_DefaultToolboxPathCannotBeOneDriveOrSharePoint {
            get {
                return GetResourceString("PortalProjectConfigView_Validation_DefaultToolboxPathCannotBeOneDriveOrSharePoint", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_Validation_DefaultToolboxPathIsNotUNC {
            get {
                return GetResourceString("PortalProjectConfigView_Validation_DefaultToolboxPathIsNotUNC", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectNameValidationError_EmptyName {
            get {
                return GetResourceString("ProjectNameValidationError_EmptyName", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectNameValidationError_InvalidCharacterLocal {
            get {
                return GetResourceString("ProjectNameValidationError_InvalidCharacterLocal", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectNameValidationError_InvalidCharacterPortalProject {
            get {
                return GetResourceString("ProjectNameValidationError_InvalidCharacterPortalProject", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectNameValidationError_LeadingTrailingWhitespace {
            get {
                return GetResourceString("ProjectNameValidationError_LeadingTrailingWhitespace", global::System.Array.Empty<string>());
            }
        }
        
        public static string ConfirmPortalProjectPushChangesText {
            get {
                return GetResourceString("ConfirmPortalProjectPushChangesText", global::System.Array.Empty<string>());
            }
        }
        
        public static string ConfirmPortalProjectPushChangesTitle {
            get {
                return GetResourceString("ConfirmPortalProjectPushChangesTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string InfoView_PushChangesButtonText {
            get {
                return GetResourceString("InfoView_PushChangesButtonText", global::System.Array.Empty<string>());
            }
        }
        
        public static string PushChangesProgress {
            get {
                return GetResourceString("PushChangesProgress", global::System.Array.Empty<string>());
            }
        }
        
        public static string LastModifiedByText {
            get {
                return GetResourceString("LastModifiedByText", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectTitleBarPopupView_LastUpdatedLabel {
            get {
                return GetResourceString("ProjectTitleBarPopupView_LastUpdatedLabel", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectTitleBarPopupView_OverwriteDescription {
            get {
                return GetResourceString("ProjectTitleBarPopupView_OverwriteDescription", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectTitleBarPopupView_PullButtonText {
            get {
                return GetResourceString("ProjectTitleBarPopupView_PullButtonText", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectTitleBarPopupView_PullSubTitle {
            get {
                return GetResourceString("ProjectTitleBarPopupView_PullSubTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectTitleBarPopupView_PullTitle {
            get {
                return GetResourceString("ProjectTitleBarPopupView_PullTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string LastModifiedTimeText {
            get {
                return GetResourceString("LastModifiedTimeText", global::System.Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsGDBLabel {
            get {
                return GetResourceString("ApplicationOptionsGDBLabel", global::System.Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsTBXLabel {
            get {
                return GetResourceString("ApplicationOptionsTBXLabel", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteProjectGeneralFailure {
            get {
                return GetResourceString("OverwriteProjectGeneralFailure", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteExistingFailureCaption {
            get {
                return GetResourceString("OverwriteExistingFailureCaption", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteProjectErrorNotAuthorized {
            get {
                return GetResourceString("OverwriteProjectErrorNotAuthorized", global::System.Array.Empty<string>());
            }
        }
        
        public static string InfoBackstageView_MaintenanceHeader {
            get {
                return GetResourceString("InfoBackstageView_MaintenanceHeader", global::System.Array.Empty<string>());
            }
        }
        
        public static string InfoBackstageView_PullButtonText {
            get {
                return GetResourceString("InfoBackstageView_PullButtonText", global::System.Array.Empty<string>());
            }
        }
        
        public static string InfoBackstageView_PullHeader {
            get {
                return GetResourceString("InfoBackstageView_PullHeader", global::System.Array.Empty<string>());
            }
        }
        
        public static string InfoBackstageView_PullInfoText {
            get {
                return GetResourceString("InfoBackstageView_PullInfoText", global::System.Array.Empty<string>());
            }
        }
        
        public static string InfoBackstageView_PullLastUpdated {
            get {
                return GetResourceString("InfoBackstageView_PullLastUpdated", global::System.Array.Empty<string>());
            }
        }
        
        public static string InfoBackstageView_PullText {
            get {
                return GetResourceString("InfoBackstageView_PullText", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectOpenBackupUsedSuggestion {
            get {
                return GetResourceString("ProjectOpenBackupUsedSuggestion", global::System.Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConfigView_SelectHomeFolder {
            get {
                return GetResourceString("PortalProjectConfigView_SelectHomeFolder", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteProjectErrorCannotGetToken {
            get {
                return GetResourceString("OverwriteProjectErrorCannotGetToken", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteProjectErrorExceedLimitPostCheck {
            get {
                return GetResourceString("OverwriteProjectErrorExceedLimitPostCheck", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteProjectErrorExceedLimitPreCheck {
            get {
                return GetResourceString("OverwriteProjectErrorExceedLimitPreCheck", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteProjectErrorFailedToConnect {
            get {
                return GetResourceString("OverwriteProjectErrorFailedToConnect", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteProjectErrorNoPortal {
            get {
                return GetResourceString("OverwriteProjectErrorNoPortal", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteProjectErrorNotActivePortal {
            get {
                return GetResourceString("OverwriteProjectErrorNotActivePortal", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteProjectErrorNotExist {
            get {
                return GetResourceString("OverwriteProjectErrorNotExist", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteProjectErrorPortalNotSignedIn {
            get {
                return GetResourceString("OverwriteProjectErrorPortalNotSignedIn", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteProjectErrorCannotAquireLock {
            get {
                return GetResourceString("OverwriteProjectErrorCannotAquireLock", global::System.Array.Empty<string>());
            }
        }
        
        public static string InfoBackstageView_BlockedByMessage {
            get {
                return GetResourceString("InfoBackstageView_BlockedByMessage", global::System.Array.Empty<string>());
            }
        }
        
        public static string InfoBackstageView_ProjectStatusHeader {
            get {
                return GetResourceString("InfoBackstageView_ProjectStatusHeader", global::System.Array.Empty<string>());
            }
        }
    }
}
