#pragma warning disable 1591

namespace ArcGIS.Desktop.Internal.Core.Properties {
    
    
    internal partial class Resources {
        
        public static string SizeWarning {
            get {
                return GetResourceString("SizeWarning");
            }
        }
        
        public static string ShowMenuShortcuts {
            get {
                return GetResourceString("ShowMenuShortcuts");
            }
        }
        
        public static string RestartMenus {
            get {
                return GetResourceString("RestartMenus");
            }
        }
        
        public static string ClearRecentItems {
            get {
                return GetResourceString("ClearRecentItems");
            }
        }
        
        public static string ClearRecentProjects {
            get {
                return GetResourceString("ClearRecentProjects");
            }
        }
        
        public static string ClearRecentTemplates {
            get {
                return GetResourceString("ClearRecentTemplates");
            }
        }
        
        public static string ShowInFileExplorer {
            get {
                return GetResourceString("ShowInFileExplorer");
            }
        }
        
        public static string UnableToOpenFolder {
            get {
                return GetResourceString("UnableToOpenFolder");
            }
        }

        public static string RestartGeneric {
            get {
                return GetResourceString("RestartGeneric");
            }
        }

        public static string CatalogItemDetails {
            get {
                return GetResourceString("CatalogItemDetails");
            }
        }

        public static string FileGdbDetails {
            get {
                return GetResourceString("FileGdbDetails");
            }
        }
        
        public static string Next {
            get {
                return GetResourceString("Next");
            }
        }
        
        public static string TZCUnknownTimeZone {
            get {
                return GetResourceString("TZCUnknownTimeZone");
            }
        }
        
        public static string CreateANewProjectDlg_Configuration {
            get {
                return GetResourceString("CreateANewProjectDlg_Configuration");
            }
        }
        
        public static string CreateANewProjectDlg_General {
            get {
                return GetResourceString("CreateANewProjectDlg_General");
            }
        }
        
        public static string CreateProjectConfig_DefaultProjectItemsLabel {
            get {
                return GetResourceString("CreateProjectConfig_DefaultProjectItemsLabel");
            }
        }
        
        public static string CreateProjectConfig_DownloadProjectLocationLabel {
            get {
                return GetResourceString("CreateProjectConfig_DownloadProjectLocationLabel");
            }
        }
        
        public static string CreateProjectConfig_OfflineLocationLabel {
            get {
                return GetResourceString("CreateProjectConfig_OfflineLocationLabel");
            }
        }
        
        public static string CreateProjectConfig_ProjectNameLabel {
            get {
                return GetResourceString("CreateProjectConfig_ProjectNameLabel");
            }
        }
        
        public static string BrowseOfflineProjectLocationDialogTitle {
            get {
                return GetResourceString("BrowseOfflineProjectLocationDialogTitle");
            }
        }
        
        public static string AvgRating {
            get {
                return GetResourceString("AvgRating");
            }
        }
        
        public static string NumViews {
            get {
                return GetResourceString("NumViews");
            }
        }
        
        public static string ScoreCompleteness {
            get {
                return GetResourceString("ScoreCompleteness");
            }
        }
        
        public static string DragFavoritesTooltip {
            get {
                return GetResourceString("DragFavoritesTooltip");
            }
        }
        
        public static string ModifiedLabel {
            get {
                return GetResourceString("ModifiedLabel");
            }
        }
        
        public static string PathLabel {
            get {
                return GetResourceString("PathLabel");
            }
        }
        
        public static string RecentProjectListListViewName {
            get {
                return GetResourceString("RecentProjectListListViewName");
            }
        }
        
        public static string RecentProjectListTilesViewName {
            get {
                return GetResourceString("RecentProjectListTilesViewName");
            }
        }
        
        public static string EntProjectNameExistsDlg_Message {
            get {
                return GetResourceString("EntProjectNameExistsDlg_Message");
            }
        }
        
        public static string BackstageLearningResourcesTitle {
            get {
                return GetResourceString("BackstageLearningResourcesTitle");
            }
        }
        
        public static string OptionsGeneralCreateProjects_ClearCacheOnClose {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_ClearCacheOnClose");
            }
        }
        
        public static string OptionsGeneralCreateProjects_Folder {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_Folder");
            }
        }
        
        public static string OptionsGeneralCreateProjects_DefaultGeodatabase {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_DefaultGeodatabase");
            }
        }
        
        public static string OptionsGeneralCreateProjects_HomeFolder {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_HomeFolder");
            }
        }
        
        public static string OptionsGeneralCreateProjects_HomeFolderDescription {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_HomeFolderDescription");
            }
        }
        
        public static string OptionsGeneralCreateProjects_LocalExpanderText {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_LocalExpanderText");
            }
        }
        
        public static string OptionsGeneralCreateProjects_DownloadLocation {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_DownloadLocation");
            }
        }
        
        public static string OptionsGeneralCreateProjects_OnlineExpanderText {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_OnlineExpanderText");
            }
        }
        
        public static string OptionsGeneralCreateProjects_Portal {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_Portal");
            }
        }
        
        public static string OptionsGeneralCreateProjects_PortalLocation {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_PortalLocation");
            }
        }
        
        public static string OptionsGeneralCreateProjects_DefaultToolbox {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_DefaultToolbox");
            }
        }
        
        public static string OptionsGeneralCreateProjects_GeodatabaseLocationBrowseDialogTitle {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_GeodatabaseLocationBrowseDialogTitle");
            }
        }
        
        public static string OptionsGeneralCreateProjects_HomeLocationBrowseDialogTitle {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_HomeLocationBrowseDialogTitle");
            }
        }
        
        public static string OptionsGeneralCreateProjects_OfflineLocationBrowseDialogTitle {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_OfflineLocationBrowseDialogTitle");
            }
        }
        
        public static string OptionsGeneralCreateProjects_PortalFolderBrowseDialogTitle {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_PortalFolderBrowseDialogTitle");
            }
        }
        
        public static string OptionsGeneralCreateProjects_ToolboxLocationBrowseDialogTitle {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_ToolboxLocationBrowseDialogTitle");
            }
        }
        
        public static string OptionsGeneralCreateProjects_PortalDoesNotExist {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_PortalDoesNotExist");
            }
        }
        
        public static string OptionsGeneralCreateProjects_PortalFolderDoesNotExist {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_PortalFolderDoesNotExist");
            }
        }
        
        public static string OptionsGeneralCreateProjects_PortalProjectDefaultGeodatabaseIsInvalid {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_PortalProjectDefaultGeodatabaseIsInvalid");
            }
        }
        
        public static string OptionsGeneralCreateProjects_PortalProjectDefaultToolboxIsInvalid {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_PortalProjectDefaultToolboxIsInvalid");
            }
        }
        
        public static string OptionsGeneralCreateProjects_PortalProjectDownloadFolderDoesNotExist {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_PortalProjectDownloadFolderDoesNotExist");
            }
        }
        
        public static string OptionsGeneralCreateProjects_PortalProjectHomeFolderDoesNotExist {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_PortalProjectHomeFolderDoesNotExist");
            }
        }
        
        public static string InfoView_DetailsHeader {
            get {
                return GetResourceString("InfoView_DetailsHeader");
            }
        }
        
        public static string InfoView_DetailsSectionLastModifiedBy {
            get {
                return GetResourceString("InfoView_DetailsSectionLastModifiedBy");
            }
        }
        
        public static string InfoView_DetailsSectionModified {
            get {
                return GetResourceString("InfoView_DetailsSectionModified");
            }
        }
        
        public static string InfoView_DetailsSectionOwner {
            get {
                return GetResourceString("InfoView_DetailsSectionOwner");
            }
        }
        
        public static string InfoView_Header {
            get {
                return GetResourceString("InfoView_Header");
            }
        }
        
        public static string InfoView_LearnMoreAboutProjectsLinkText {
            get {
                return GetResourceString("InfoView_LearnMoreAboutProjectsLinkText");
            }
        }
        
        public static string InfoView_MetadataRegionHeader {
            get {
                return GetResourceString("InfoView_MetadataRegionHeader");
            }
        }
        
        public static string InfoView_MetadataSectionHeaderCredits {
            get {
                return GetResourceString("InfoView_MetadataSectionHeaderCredits");
            }
        }
        
        public static string InfoView_MetadataSectionHeaderTags {
            get {
                return GetResourceString("InfoView_MetadataSectionHeaderTags");
            }
        }
        
        public static string InfoView_MetadataSectionHeaderTermsOfUse {
            get {
                return GetResourceString("InfoView_MetadataSectionHeaderTermsOfUse");
            }
        }
        
        public static string InfoView_MetadataSectionHeaderTitle {
            get {
                return GetResourceString("InfoView_MetadataSectionHeaderTitle");
            }
        }
        
        public static string InfoView_ProjectIsLockedHeader {
            get {
                return GetResourceString("InfoView_ProjectIsLockedHeader");
            }
        }
        
        public static string InfoView_ProjectIsUnlockedHeader {
            get {
                return GetResourceString("InfoView_ProjectIsUnlockedHeader");
            }
        }
        
        public static string InfoView_UnlockProject {
            get {
                return GetResourceString("InfoView_UnlockProject");
            }
        }
        
        public static string InfoView_CopyUrlButtonText {
            get {
                return GetResourceString("InfoView_CopyUrlButtonText");
            }
        }
        
        public static string InfoView_OpenOnWebButtonText {
            get {
                return GetResourceString("InfoView_OpenOnWebButtonText");
            }
        }
        
        public static string InfoView_ShareButtonText {
            get {
                return GetResourceString("InfoView_ShareButtonText");
            }
        }
        
        public static string InfoView_CopyPathButtonText {
            get {
                return GetResourceString("InfoView_CopyPathButtonText");
            }
        }
        
        public static string InfoView_EditMetadataButtonText {
            get {
                return GetResourceString("InfoView_EditMetadataButtonText");
            }
        }
        
        public static string InfoView_EditThumbnailButtonText {
            get {
                return GetResourceString("InfoView_EditThumbnailButtonText");
            }
        }
        
        public static string InfoView_ShowInFileExplorerButtonText {
            get {
                return GetResourceString("InfoView_ShowInFileExplorerButtonText");
            }
        }
        
        public static string InfoView_MetadataCreditsNoValue {
            get {
                return GetResourceString("InfoView_MetadataCreditsNoValue");
            }
        }
        
        public static string InfoView_MetadataDescriptionNoValue {
            get {
                return GetResourceString("InfoView_MetadataDescriptionNoValue");
            }
        }
        
        public static string InfoView_MetadataTagsNoValue {
            get {
                return GetResourceString("InfoView_MetadataTagsNoValue");
            }
        }
        
        public static string InfoView_MetadataTermsOfUseNoValue {
            get {
                return GetResourceString("InfoView_MetadataTermsOfUseNoValue");
            }
        }
        
        public static string InfoView_MetadataSectionHeaderDescription {
            get {
                return GetResourceString("InfoView_MetadataSectionHeaderDescription");
            }
        }
        
        public static string InfoView_MetadataSectionHeaderSummary {
            get {
                return GetResourceString("InfoView_MetadataSectionHeaderSummary");
            }
        }
        
        public static string InfoView_MetadataSummaryNoValue {
            get {
                return GetResourceString("InfoView_MetadataSummaryNoValue");
            }
        }

        public static string DatabaseConnectionObjectDetails {
            get {
                return GetResourceString("DatabaseConnectionObjectDetails");
            }
        }
        
        public static string DatabaseConnectionRefreshWarning {
            get {
                return GetResourceString("DatabaseConnectionRefreshWarning");
            }
        }

        public static string LocationBar {
            get {
                return GetResourceString("LocationBar");
            }
        }
        
        public static string LocationBarText {
            get {
                return GetResourceString("LocationBarText");
            }
        }
        
        public static string CatalogBrowsingOptions_DatabaseConnection {
            get {
                return GetResourceString("CatalogBrowsingOptions_DatabaseConnection");
            }
        }
        
        public static string ProjectThumbnailOptionsView_AutomaticActiveMapRadioButtonText {
            get {
                return GetResourceString("ProjectThumbnailOptionsView_AutomaticActiveMapRadioButtonText");
            }
        }
        
        public static string ProjectThumbnailOptionsView_AutomaticRadioButtonText {
            get {
                return GetResourceString("ProjectThumbnailOptionsView_AutomaticRadioButtonText");
            }
        }
        
        public static string ProjectThumbnailOptionsView_AutomaticSpecificMapRadioButtonText {
            get {
                return GetResourceString("ProjectThumbnailOptionsView_AutomaticSpecificMapRadioButtonText");
            }
        }
        
        public static string ProjectThumbnailOptionsView_CancelButtonText {
            get {
                return GetResourceString("ProjectThumbnailOptionsView_CancelButtonText");
            }
        }
        
        public static string ProjectThumbnailOptionsView_Description {
            get {
                return GetResourceString("ProjectThumbnailOptionsView_Description");
            }
        }
        
        public static string ProjectThumbnailOptionsView_ManualRadioButtonText {
            get {
                return GetResourceString("ProjectThumbnailOptionsView_ManualRadioButtonText");
            }
        }
        
        public static string ProjectThumbnailOptionsView_OKButtonText {
            get {
                return GetResourceString("ProjectThumbnailOptionsView_OKButtonText");
            }
        }
        
        public static string ProjectThumbnailOptionsView_Title {
            get {
                return GetResourceString("ProjectThumbnailOptionsView_Title");
            }
        }
        
        public static string FeatureType {
            get {
                return GetResourceString("FeatureType");
            }
        }
        
        public static string UrlLabel {
            get {
                return GetResourceString("UrlLabel");
            }
        }
        
        public static string ContentsPane {
            get {
                return GetResourceString("ContentsPane");
            }
        }

        public static string ExpandFolder {
            get {
                return GetResourceString("ExpandFolder");
            }
        }
        
        public static string PortalGroupAnyOrg {
            get {
                return GetResourceString("PortalGroupAnyOrg");
            }
        }
        
        public static string PortalGroupDistributed {
            get {
                return GetResourceString("PortalGroupDistributed");
            }
        }
        
        public static string PortalGroupOpenData {
            get {
                return GetResourceString("PortalGroupOpenData");
            }
        }
        
        public static string PortalGroupPartnered {
            get {
                return GetResourceString("PortalGroupPartnered");
            }
        }
        
        public static string PortalGroupSharedUpdate {
            get {
                return GetResourceString("PortalGroupSharedUpdate");
            }
        }
        
        public static string Default {
            get {
                return GetResourceString("Default");
            }
        }
        
        public static string MyContentErrorMessage_NoActivePortal {
            get {
                return GetResourceString("MyContentErrorMessage_NoActivePortal");
            }
        }
        
        public static string MyContentErrorMessage_NotSignedIn {
            get {
                return GetResourceString("MyContentErrorMessage_NotSignedIn");
            }
        }
        
        public static string MyContentErrorMessage_PortalProjectsNotEnabled {
            get {
                return GetResourceString("MyContentErrorMessage_PortalProjectsNotEnabled");
            }
        }
        
        public static string MyContentErrorMessage_PortalUnavailable {
            get {
                return GetResourceString("MyContentErrorMessage_PortalUnavailable");
            }
        }
        
        public static string MyContentErrorMessage_PortalVersionNotSupported {
            get {
                return GetResourceString("MyContentErrorMessage_PortalVersionNotSupported");
            }
        }
        
        public static string MyContentErrorMessage_AGOLNotSupported {
            get {
                return GetResourceString("MyContentErrorMessage_AGOLNotSupported");
            }
        }

        public static string MyContentErrorMessage_UserDoesNotHavePermission {
            get {
                return GetResourceString("MyContentErrorMessage_UserDoesNotHavePermission");
            }
        }
        
        public static string RecentLocations {
            get {
                return GetResourceString("RecentLocations");
            }
        }
        
        public static string GeometryType_Anno {
            get {
                return GetResourceString("GeometryType_Anno");
            }
        }
        
        public static string GeometryType_Dimension {
            get {
                return GetResourceString("GeometryType_Dimension");
            }
        }
        
        public static string GeometryType_Line {
            get {
                return GetResourceString("GeometryType_Line");
            }
        }
        
        public static string GeometryType_Multipoint {
            get {
                return GetResourceString("GeometryType_Multipoint");
            }
        }
        
        public static string GeometryType_Multipatch {
            get {
                return GetResourceString("GeometryType_Multipatch");
            }
        }
        
        public static string GeometryType_Point {
            get {
                return GetResourceString("GeometryType_Point");
            }
        }
        
        public static string GeometryType_Polygon {
            get {
                return GetResourceString("GeometryType_Polygon");
            }
        }
        
        public static string GeometryType_Polyline {
            get {
                return GetResourceString("GeometryType_Polyline");
            }
        }

        public static string PortalProjectInfoView_InvalidGeodatabaseErrorMessage {
            get {
                return GetResourceString("PortalProjectInfoView_InvalidGeodatabaseErrorMessage");
            }
        }

        public static string PortalProjectInfoView_InvalidToolboxErrorMessage {
            get {
                return GetResourceString("PortalProjectInfoView_InvalidToolboxErrorMessage");
            }
        }

        public static string PortalProjectInfoView_GeodatabaseDoesNotExist {
            get {
                return GetResourceString("PortalProjectInfoView_GeodatabaseDoesNotExist");
            }
        }
        
        public static string PortalProjectInfoView_ToolboxDoesNotExist {
            get {
                return GetResourceString("PortalProjectInfoView_ToolboxDoesNotExist");
            }
        }
        
        public static string InfoView_ProjectLockInfoMessage {
            get {
                return GetResourceString("InfoView_ProjectLockInfoMessage");
            }
        }
        
        public static string InfoView_ProjectLockLearnMoreButtonText {
            get {
                return GetResourceString("InfoView_ProjectLockLearnMoreButtonText");
            }
        }
        
        public static string InfoView_ProjectLockStatusUnknownHeader {
            get {
                return GetResourceString("InfoView_ProjectLockStatusUnknownHeader");
            }
        }
        public static string InfoView_LockProject {
            get {
                return GetResourceString("InfoView_LockProject");
            }
        }
        
        public static string Location {
            get {
                return GetResourceString("Location");
            }
        }
        
        public static string MapExtent {
            get {
                return GetResourceString("MapExtent");
            }
        }
        
        public static string Region {
            get {
                return GetResourceString("Region");
            }
        }
        
        public static string TagsLocation {
            get {
                return GetResourceString("TagsLocation");
            }
        }
        
        public static string TagsMapExtent {
            get {
                return GetResourceString("TagsMapExtent");
            }
        }
        
        public static string TagsRegion {
            get {
                return GetResourceString("TagsRegion");
            }
        }
        
        public static string FindLocation {
            get {
                return GetResourceString("FindLocation");
            }
        }
        
        public static string SecurityOptionsHelpText {
            get {
                return GetResourceString("SecurityOptionsHelpText");
            }
        }
        
        public static string PortalProjectInfoView_PortalFolderCannotBeCreated {
            get {
                return GetResourceString("PortalProjectInfoView_PortalFolderCannotBeCreated");
            }
        }
        
        public static string PersistUndoRedoFilter {
            get {
                return GetResourceString("PersistUndoRedoFilter");
            }
        }
        
        public static string PersistUndoRedoFilterHeader {
            get {
                return GetResourceString("PersistUndoRedoFilterHeader");
            }
        }
        
        public static string PersistUndoRedoFilterTip {
            get {
                return GetResourceString("PersistUndoRedoFilterTip");
            }
        }
        
        public static string PortalProjectConflictResolutionDlgView_CancelBtnText {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlgView_CancelBtnText");
            }
        }
        
        public static string PortalProjectConflictResolutionDlgView_Description1 {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlgView_Description1");
            }
        }
        
        public static string PortalProjectConflictResolutionDlgView_ResolveBtnText {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlgView_ResolveBtnText");
            }
        }
        
        public static string PortalProjectConflictResolutionDlgView_Title {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlgView_Title");
            }
        }
        
        public static string OptionsGeneralCreateProjects_DefaultGeodatabaseDescription {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_DefaultGeodatabaseDescription");
            }
        }
        
        public static string OptionsGeneralCreateProjects_DefaultToolboxDescription {
            get {
                return GetResourceString("OptionsGeneralCreateProjects_DefaultToolboxDescription");
            }
        }
        
        public static string PortalProjectInfoView_SaveSettingsCaption {
            get {
                return GetResourceString("PortalProjectInfoView_SaveSettingsCaption");
            }
        }
        
        public static string PortalProjectInfoView_SaveSettingsMessage {
            get {
                return GetResourceString("PortalProjectInfoView_SaveSettingsMessage");
            }
        }
        
        public static string PortalProjectConfigView_DefaultProjectItems {
            get {
                return GetResourceString("PortalProjectConfigView_DefaultProjectItems");
            }
        }
        
        public static string PortalProjectConfigView_DefaultProjectItemsDescription_CreateForSomeoneElse {
            get {
                return GetResourceString("PortalProjectConfigView_DefaultProjectItemsDescription_CreateForSomeoneElse");
            }
        }
        
        public static string PortalProjectConfigView_DefaultProjectItemsDescription_UsedByManyPeople {
            get {
                return GetResourceString("PortalProjectConfigView_DefaultProjectItemsDescription_UsedByManyPeople");
            }
        }
        
        public static string PortalProjectConfigView_DefaultProjectItemsDescription_UseOnManyComputers {
            get {
                return GetResourceString("PortalProjectConfigView_DefaultProjectItemsDescription_UseOnManyComputers");
            }
        }
        
        public static string PortalProjectConfigView_DefaultProjectItemsDescription_UseOnOneComputer {
            get {
                return GetResourceString("PortalProjectConfigView_DefaultProjectItemsDescription_UseOnOneComputer");
            }
        }
        
        public static string PortalProjectConfigView_GeodatabaseDescription_CreateForSomeoneElse {
            get {
                return GetResourceString("PortalProjectConfigView_GeodatabaseDescription_CreateForSomeoneElse");
            }
        }
        
        public static string PortalProjectConfigView_GeodatabaseDescription_UsedByManyPeople {
            get {
                return GetResourceString("PortalProjectConfigView_GeodatabaseDescription_UsedByManyPeople");
            }
        }
        
        public static string PortalProjectConfigView_GeodatabaseDescription_UseOnManyComputers {
            get {
                return GetResourceString("PortalProjectConfigView_GeodatabaseDescription_UseOnManyComputers");
            }
        }
        
        public static string PortalProjectConfigView_GeodatabaseDescription_UseOnOneComputer {
            get {
                return GetResourceString("PortalProjectConfigView_GeodatabaseDescription_UseOnOneComputer");
            }
        }
        
        public static string PortalProjectConfigView_HomeFolderDescription_CreateForSomeoneElse {
            get {
                return GetResourceString("PortalProjectConfigView_HomeFolderDescription_CreateForSomeoneElse");
            }
        }
        
        public static string PortalProjectConfigView_HomeFolderDescription_UsedByManyPeople {
            get {
                return GetResourceString("PortalProjectConfigView_HomeFolderDescription_UsedByManyPeople");
            }
        }
        
        public static string PortalProjectConfigView_HomeFolderDescription_UseOnManyComputers {
            get {
                return GetResourceString("PortalProjectConfigView_HomeFolderDescription_UseOnManyComputers");
            }
        }
        
        public static string PortalProjectConfigView_HomeFolderDescription_UseOnOneComputer {
            get {
                return GetResourceString("PortalProjectConfigView_HomeFolderDescription_UseOnOneComputer");
            }
        }
        
        public static string PortalProjectConfigView_ToolboxDescription_CreateForSomeoneElse {
            get {
                return GetResourceString("PortalProjectConfigView_ToolboxDescription_CreateForSomeoneElse");
            }
        }
        
        public static string PortalProjectConfigView_ToolboxDescription_UsedByManyPeople {
            get {
                return GetResourceString("PortalProjectConfigView_ToolboxDescription_UsedByManyPeople");
            }
        }
        
        public static string PortalProjectConfigView_ToolboxDescription_UseOnManyComputers {
            get {
                return GetResourceString("PortalProjectConfigView_ToolboxDescription_UseOnManyComputers");
            }
        }
        
        public static string PortalProjectConfigView_ToolboxDescription_UseOnOneComputer {
            get {
                return GetResourceString("PortalProjectConfigView_ToolboxDescription_UseOnOneComputer");
            }
        }
        
        public static string PortalProjectConfigView_WhoWillUseThisProject {
            get {
                return GetResourceString("PortalProjectConfigView_WhoWillUseThisProject");
            }
        }
        
        public static string PortalProjectUsageEnum_CreateForSomeoneElse {
            get {
                return GetResourceString("PortalProjectUsageEnum_CreateForSomeoneElse");
            }
        }
        
        public static string PortalProjectUsageEnum_UsedByManyPeople {
            get {
                return GetResourceString("PortalProjectUsageEnum_UsedByManyPeople");
            }
        }
        
        public static string PortalProjectUsageEnum_UseOnManyComputers {
            get {
                return GetResourceString("PortalProjectUsageEnum_UseOnManyComputers");
            }
        }
        
        public static string PortalProjectUsageEnum_UseOnOneComputer {
            get {
                return GetResourceString("PortalProjectUsageEnum_UseOnOneComputer");
            }
        }
        public static string PortalProjectInfoView_SharingValidationMessage_ShouldNotShare {
            get {
                return GetResourceString("PortalProjectInfoView_SharingValidationMessage_ShouldNotShare");
            }
        }
    }
}
#pragma warning restore 1591
