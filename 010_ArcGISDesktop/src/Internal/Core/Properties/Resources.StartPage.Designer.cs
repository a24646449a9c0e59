namespace ArcGIS.Desktop.Internal.Core.Properties {
    internal partial class Resources {
        
        public static string RestoreFromProjectBackupTitle {
            get {
                return GetResourceString("RestoreFromProjectBackupTitle", new string[] {});

            }
        }

        public static string RestoreFromProjectBackupErrorMsg {
            get {
                return GetResourceString("RestoreFromProjectBackupErrorMsg", new string[] {});

            }
        }

        public static string SpellCheckStatus {
            get {
                return GetResourceString("SpellCheckStatus", new string[] {});

            }
        }

        public static string NewNotebook {
            get {
                return GetResourceString("NewNotebook", new string[] {});

            }
        }

        public static string PortalTypeSort {
            get {
                return GetResourceString("PortalTypeSort", new string[] { });

            }
        }

        public static string Filter {
            get {
                return GetResourceString("Filter", new string[] {});

            }
        }

        public static string RenameItem {
            get {
                return GetResourceString("RenameItem", new string[] { });

            }
        }

        public static string EndDate {
            get {
                return GetResourceString("EndDate", new string[] { });

            }
        }

        public static string FilterMonth {
            get {
                return GetResourceString("FilterMonth", new string[] { });

            }
        }

        public static string FilterRange {
            get {
                return GetResourceString("FilterRange", new string[] {});

            }
        }

        public static string FilterToday {
            get {
                return GetResourceString("FilterToday", new string[] {});

            }
        }

        public static string FilterWeek {
            get {
                return GetResourceString("FilterWeek", new string[] {});

            }
        }

        public static string FilterYesterday {
            get {
                return GetResourceString("FilterYesterday", new string[] {});

            }
        }

        public static string StartDate {
            get {
                return GetResourceString("StartDate", new string[] { });

            }
        }

        public static string Regions {
            get {
                return GetResourceString("Regions", new string[] {});

            }
        }

        public static string EueiHelp {
            get {
                return GetResourceString("EueiHelp", new string[] { });

            }
        }

        public static string EueiRegionCrashDumpOnlyDisabledTooltip {
            get {
                return GetResourceString("EueiRegionCrashDumpOnlyDisabledTooltip", new string[] { });

            }
        }

        public static string EueiRegionDisabledTooltip {
            get {
                return GetResourceString("EueiRegionDisabledTooltip", new string[] { });

            }
        }

        public static string EueiRegionEnabledTooltip {
            get {
                return GetResourceString("EueiRegionEnabledTooltip", new string[] { });

            }
        }

        public static string EueiRegionForCrashDumpEnabledTooltip {
            get {
                return GetResourceString("EueiRegionForCrashDumpEnabledTooltip", new string[] { });

            }
        }

        public static string EueiRegionUpdate {
            get {
                return GetResourceString("EueiRegionUpdate", new string[] { });

            }
        }

        public static string EueiText {
            get {
                return GetResourceString("EueiText", new string[] { });

            }
        }

        public static string ProjectItemPopupField_DataSource {
            get {
                return GetResourceString("ProjectItemPopupField_DataSource", new string[] { });

            }
        }

        public static string Clear {
            get {
                return GetResourceString("Clear", new string[] { });

            }
        }

        public static string ClearFilters {
            get {
                return GetResourceString("ClearFilters", new string[] {});

            }
        }

        public static string AdminLockTip {
            get {
                return GetResourceString("AdminLockTip", new string[] { });

            }
        }

        public static string ArcGISLearnResourceText {
            get {
                return GetResourceString("ArcGISLearnResourceText", new string[] { });

            }
        }

        public static string BlogResourceText {
            get {
                return GetResourceString("BlogResourceText", new string[] { });

            }
        }

        public static string EsriAcademyResourceText {
            get {
                return GetResourceString("EsriAcademyResourceText", new string[] { });

            }
        }

        public static string GeoNetResourceText {
            get {
                return GetResourceString("GeoNetResourceText", new string[] { });

            }
        }

        public static string HelpResourceText {
            get {
                return GetResourceString("HelpResourceText", new string[] { });

            }
        }

        public static string HelpSection1Title {
            get {
                return GetResourceString("HelpSection1Title", new string[] { });

            }
        }

        public static string HelpSection1_Link1 {
            get {
                return GetResourceString("HelpSection1_Link1", new string[] { });

            }
        }

        public static string HelpSection1_Link2 {
            get {
                return GetResourceString("HelpSection1_Link2", new string[] { });

            }
        }

        public static string HelpSection1_Link3 {
            get {
                return GetResourceString("HelpSection1_Link3", new string[] { });

            }
        }

        public static string HelpSection2Title {
            get {
                return GetResourceString("HelpSection2Title", new string[] { });

            }
        }

        public static string QuickStartResourceText {
            get {
                return GetResourceString("QuickStartResourceText", new string[] { });

            }
        }

        public static string StartPageResources {
            get {
                return GetResourceString("StartPageResources", new string[] { });

            }
        }

        public static string String1 {
            get {
                return GetResourceString("String1", new string[] { });

            }
        }

        public static string WhatsNewResourceText {
            get {
                return GetResourceString("WhatsNewResourceText", new string[] { });

            }
        }

        public static string HelpSection2_Link1 {
            get {
                return GetResourceString("HelpSection2_Link1", new string[] { });

            }
        }

        public static string HelpSection2_Link2 {
            get {
                return GetResourceString("HelpSection2_Link2", new string[] { });

            }
        }

        public static string HelpSection2_Link3 {
            get {
                return GetResourceString("HelpSection2_Link3", new string[] { });

            }
        }

        public static string HelpSection2_Link4 {
            get {
                return GetResourceString("HelpSection2_Link4", new string[] { });

            }
        }

        public static string HelpSection2_Text1 {
            get {
                return GetResourceString("HelpSection2_Text1", new string[] { });

            }
        }

        public static string HelpSection2_Text2 {
            get {
                return GetResourceString("HelpSection2_Text2", new string[] { });

            }
        }

        public static string HelpSection2_Text3 {
            get {
                return GetResourceString("HelpSection2_Text3", new string[] { });

            }
        }

        public static string HelpSection2_Text4 {
            get {
                return GetResourceString("HelpSection2_Text4", new string[] { });

            }
        }

        public static string StickyMenus {
            get {
                return GetResourceString("StickyMenus", new string[] { });

            }
        }

        public static string General {
            get {
                return GetResourceString("General", new string[] { });

            }
        }

        public static string InterfaceOptions {
            get {
                return GetResourceString("InterfaceOptions", new string[] { });

            }
        }

        public static string UIOptions_Notebook {
            get {
                return GetResourceString("UIOptions_Notebook", new string[] { });

            }
        }

        public static string UIOptions_StackAdditionalNotebookViews {
            get {
                return GetResourceString("UIOptions_StackAdditionalNotebookViews", new string[] { });

            }
        }

        public static string Options {
            get {
                return GetResourceString("Options", new string[] { });

            }
        }

        public static string MinimumFreeDiskSpaceReached {
            get {
                return GetResourceString("MinimumFreeDiskSpaceReached", new string[] { });

            }
        }

        public static string Path {
            get {
                return GetResourceString("Path", new string[] { });

            }
        }

        public static string Adding {
            get {
                return GetResourceString("Adding", new string[] { });

            }
        }

        public static string OpenPortalItem_FailedToLoadModule {
            get {
                return GetResourceString("OpenPortalItem_FailedToLoadModule", new string[] { });

            }
        }

        public static string OpenPortalItem_FailedToReadModule {
            get {
                return GetResourceString("OpenPortalItem_FailedToReadModule", new string[] { });

            }
        }

        public static string ImportThumbnail {
            get {
                return GetResourceString("ImportThumbnail", new string[] { });

            }
        }

        public static string ImageFiles {
            get {
                return GetResourceString("ImageFiles", new string[] { });

            }
        }

        public static string ProjectView_SelectStyle {
            get {
                return GetResourceString("ProjectView_SelectStyle", new string[] { });

            }
        }

        public static string CatalogBrowsingOptions_PageTitle {
            get {
                return GetResourceString("CatalogBrowsingOptions_PageTitle", new string[] { });

            }
        }

        public static string CatalogBrowsingOptions_DisplayNameDesc {
            get {
                return GetResourceString("CatalogBrowsingOptions_DisplayNameDesc", new string[] { });

            }
        }

        public static string CatalogBrowsingOptions_DisplayNameHeader {
            get {
                return GetResourceString("CatalogBrowsingOptions_DisplayNameHeader", new string[] { });

            }
        }

        public static string CatalogBrowsingOptions_NameOption {
            get {
                return GetResourceString("CatalogBrowsingOptions_NameOption", new string[] { });

            }
        }

        public static string CatalogBrowsingOptions_PathOption {
            get {
                return GetResourceString("CatalogBrowsingOptions_PathOption", new string[] { });

            }
        }

        public static string CatalogBrowsingOptions_Help {
            get {
                return GetResourceString("CatalogBrowsingOptions_Help", new string[] { });

            }
        }

        public static string CatalogBrowsingOptions_DisplayName_RestartMessage {
            get {
                return GetResourceString("CatalogBrowsingOptions_DisplayName_RestartMessage", new string[] { });

            }
        }

        public static string ProjectEditDialogNext {
            get {
                return GetResourceString("ProjectEditDialogNext", new string[] {});

            }
        }

        public static string PortalProjectInfoView_Cancel {
            get {
                return GetResourceString("PortalProjectInfoView_Cancel", new string[] { });

            }
        }

        public static string PortalProjectInfoView_Everyone {
            get {
                return GetResourceString("PortalProjectInfoView_Everyone", new string[] { });

            }
        }

        public static string PortalProjectInfoView_Folder {
            get {
                return GetResourceString("PortalProjectInfoView_Folder", new string[] { });

            }
        }

        public static string PortalProjectInfoView_Location {
            get {
                return GetResourceString("PortalProjectInfoView_Location", new string[] { });

            }
        }

        public static string PortalProjectInfoView_Name {
            get {
                return GetResourceString("PortalProjectInfoView_Name", new string[] { });

            }
        }

        public static string PortalProjectInfoView_OK {
            get {
                return GetResourceString("PortalProjectInfoView_OK", new string[] { });

            }
        }

        public static string PortalProjectInfoView_ShareWith {
            get {
                return GetResourceString("PortalProjectInfoView_ShareWith", new string[] { });

            }
        }

        public static string PortalProjectInfoView_Summary {
            get {
                return GetResourceString("PortalProjectInfoView_Summary", new string[] { });

            }
        }

        public static string PortalProjectInfoView_Tags {
            get {
                return GetResourceString("PortalProjectInfoView_Tags", new string[] { });

            }
        }

        public static string PortalProjectInfoView_Title {
            get {
                return GetResourceString("PortalProjectInfoView_Title", new string[] { });

            }
        }

        public static string PortalProjectInfoView_GroupsButtonContent {
            get {
                return GetResourceString("PortalProjectInfoView_GroupsButtonContent", new string[] { });

            }
        }


        public static string PortalProjectInfoView_FolderWatermarkText {
            get {
                return GetResourceString("PortalProjectInfoView_FolderWatermarkText", new string[] {});

            }
        }

        public static string PortalFolderRoot {
            get {
                return GetResourceString("PortalFolderRoot", new string[] {});

            }
        }

        public static string PortalProjectInfoView_CreateNewFolder {
            get {
                return GetResourceString("PortalProjectInfoView_CreateNewFolder", new string[] { });

            }
        }

        public static string PortalProjectInfoView_FolderDoesNotExist {
            get {
                return GetResourceString("PortalProjectInfoView_FolderDoesNotExist", new string[] { });

            }
        }

        public static string PortalProjectInfoView_FolderDoesNotExistPortal {
            get {
                return GetResourceString("PortalProjectInfoView_FolderDoesNotExistPortal", new string[] { });

            }
        }

        public static string PortalProjectInfoView_InvalidServiceFolderFormat {
            get {
                return GetResourceString("PortalProjectInfoView_InvalidServiceFolderFormat", new string[] { });

            }
        }

        public static string PortalProjectInfoView_NewFolderNumbered {
            get {
                return GetResourceString("PortalProjectInfoView_NewFolderNumbered", new string[] { });

            }
        }

        public static string PortalProjectInfoView_PortalFolderTooltip {
            get {
                return GetResourceString("PortalProjectInfoView_PortalFolderTooltip", new string[] { });

            }
        }

        public static string PortalProjectInfoView_TagsExceedLimitMessage {
            get {
                return GetResourceString("PortalProjectInfoView_TagsExceedLimitMessage", new string[] { });

            }
        }

        public static string AuthoritativeRecommend
        {
            get
            {
                return GetResourceString("AuthoritativeRecommend", new string[] { });

            }
        }

        public static string AuthoritativeRecommendOrg
        {
            get
            {
                return GetResourceString("AuthoritativeRecommendOrg", new string[] { });

            }
        }

        public static string SharingOrg {
            get {
                return GetResourceString("SharingOrg", new string[] { });

            }
        }

        public static string SharingOwner {
            get {
                return GetResourceString("SharingOwner", new string[] { });

            }
        }

        public static string SharingPublic {
            get {
                return GetResourceString("SharingPublic", new string[] { });

            }
        }

        public static string SharingShared {
            get {
                return GetResourceString("SharingShared", new string[] { });

            }
        }

        public static string Portal_Badge_DataCollection {
            get {
                return GetResourceString("Portal_Badge_DataCollection", new string[] { });

            }
        }

        public static string Portal_Badge_Deprecated {
            get {
                return GetResourceString("Portal_Badge_Deprecated", new string[] { });

            }
        }

        public static string Portal_Badge_LivingAtlas {
            get {
                return GetResourceString("Portal_Badge_LivingAtlas", new string[] { });

            }
        }

        public static string Portal_Badge_Premium {
            get {
                return GetResourceString("Portal_Badge_Premium", new string[] { });

            }
        }

        public static string Portal_Badge_Retired {
            get {
                return GetResourceString("Portal_Badge_Retired", new string[] { });

            }
        }

        public static string Portal_Badge_Subscriber {
            get {
                return GetResourceString("Portal_Badge_Subscriber", new string[] { });

            }
        }

        public static string BrowserClear {
            get {
                return GetResourceString("BrowserClear", new string[] { });

            }
        }

        public static string BrowserDefault {
            get {
                return GetResourceString("BrowserDefault", new string[] { });

            }
        }

        public static string BrowserLocations {
            get {
                return GetResourceString("BrowserLocations", new string[] { });

            }
        }

        public static string BrowserOpening {
            get {
                return GetResourceString("BrowserOpening", new string[] { });

            }
        }

        public static string BrowserSave {
            get {
                return GetResourceString("BrowserSave", new string[] { });

            }
        }

        public static string BrowserStart {
            get {
                return GetResourceString("BrowserStart", new string[] { });

            }
        }

        public static string CatalogViewLocations {
            get {
                return GetResourceString("CatalogViewLocations", new string[] { });

            }
        }

        public static string CatalogView {
            get {
                return GetResourceString("CatalogView", new string[] { });

            }
        }

        public static string CatalogViewOpening {
            get {
                return GetResourceString("CatalogViewOpening", new string[] { });

            }
        }

        public static string BrowserForAll {
            get {
                return GetResourceString("BrowserForAll", new string[] { });

            }
        }

        public static string BrowserClearDescription {
            get {
                return GetResourceString("BrowserClearDescription", new string[] { });

            }
        }

        public static string BrowserClearHeading {
            get {
                return GetResourceString("BrowserClearHeading", new string[] { });

            }
        }

        public static string BrowserOpeningDescription {
            get {
                return GetResourceString("BrowserOpeningDescription", new string[] { });

            }
        }

        public static string BrowserOpeningHeading {
            get {
                return GetResourceString("BrowserOpeningHeading", new string[] { });

            }
        }

        public static string PreviousLocations {
            get {
                return GetResourceString("PreviousLocations", new string[] { });

            }
        }

        public static string HidePopUps_Tooltip {
            get {
                return GetResourceString("HidePopUps_Tooltip", new string[] { });

            }
        }

        public static string ProjectSwitchToView_Tooltip {
            get {
                return GetResourceString("ProjectSwitchToView_Tooltip", new string[] { });

            }
        }

        public static string Refresh_Tooltip {
            get {
                return GetResourceString("Refresh_Tooltip", new string[] { });

            }
        }

        public static string ShowDetailedPopUps_Tooltip {
            get {
                return GetResourceString("ShowDetailedPopUps_Tooltip", new string[] { });

            }
        }

        public static string ShowPopUps_Tooltip {
            get {
                return GetResourceString("ShowPopUps_Tooltip", new string[] { });

            }
        }

        public static string RenameAliasFailed {
            get {
                return GetResourceString("RenameAliasFailed", new string[] { });

            }
        }

        public static string RenameAliasFailedHeading {
            get {
                return GetResourceString("RenameAliasFailedHeading", new string[] { });

            }
        }

        public static string Alias {
            get {
                return GetResourceString("Alias", new string[] { });

            }
        }

        public static string ChangeAlias {
            get {
                return GetResourceString("ChangeAlias", new string[] { });

            }
        }

        public static string ChangeAliasExtended {
            get {
                return GetResourceString("ChangeAliasExtended", new string[] { });

            }
        }

        public static string RemoveAlias {
            get {
                return GetResourceString("RemoveAlias", new string[] { });

            }
        }

        public static string RemoveAliasExtended {
            get {
                return GetResourceString("RemoveAliasExtended", new string[] { });

            }
        }

        public static string AliasLabel {
            get {
                return GetResourceString("AliasLabel", new string[] { });

            }
        }

        public static string InvalidAliasWithSpecialChars {
            get {
                return GetResourceString("InvalidAliasWithSpecialChars", new string[] { });

            }
        }



        public static string RestartScale {
            get {
                return GetResourceString("RestartScale", new string[] {});

            }
        }

        public static string Scale {
            get {
                return GetResourceString("Scale", new string[] { });

            }
        }

        public static string ScaleFactor {
            get {
                return GetResourceString("ScaleFactor", new string[] { });

            }
        }

        public static string ScaleFactorTip {
            get {
                return GetResourceString("ScaleFactorTip", new string[] { });

            }
        }

        public static string EaseOfAccess {
            get {
                return GetResourceString("EaseOfAccess", new string[] { });

            }
        }

        public static string DragToolTip_AddAndOpen {
            get {
                return GetResourceString("DragToolTip_AddAndOpen", new string[] { });

            }
        }

        public static string DragToolTip_AddToProject {
            get {
                return GetResourceString("DragToolTip_AddToProject", new string[] { });

            }
        }

        public static string DragToolTip_Copy {
            get {
                return GetResourceString("DragToolTip_Copy", new string[] { });

            }
        }

        public static string DragToolTip_ImportAndOpen {
            get {
                return GetResourceString("DragToolTip_ImportAndOpen", new string[] { });

            }
        }

        public static string DragToolTip_Move {
            get {
                return GetResourceString("DragToolTip_Move", new string[] { });

            }
        }

        public static string ArcGISOnlineOrganizationName {
            get {
                return GetResourceString("ArcGISOnlineOrganizationName", new string[] { });

            }
        }

        public static string ArcGISEnterpriseOrganizationName {
            get {
                return GetResourceString("ArcGISEnterpriseOrganizationName", new string[] { });

            }
        }

        public static string SignOnRibbonTooltip {
            get {
                return GetResourceString("SignOnRibbonTooltip", new string[] { });

            }
        }

        public static string ExportPresetPathTitle {
            get {
                return GetResourceString("ExportPresetPathTitle", new string[] { });

            }
        }

        public static string StartPageNavigation_Home {
            get {
                return GetResourceString("StartPageNavigation_Home", new string[] { });

            }
        }

        public static string StartPageNavigation_Resources {
            get {
                return GetResourceString("StartPageNavigation_Resources", new string[] { });

            }
        }

        public static string StartPageNavigation_Settings {
            get {
                return GetResourceString("StartPageNavigation_Settings", new string[] { });

            }
        }

        public static string TestAvailabilityCmdToolTip {
            get {
                return GetResourceString("TestAvailabilityCmdToolTip", new string[] { });

            }
        }

        public static string TestAvailabilityButtonText {
            get {
                return GetResourceString("TestAvailabilityButtonText", new string[] { });

            }
        }

        public static string NewProject {
            get {
                return GetResourceString("NewProject", new string[] { });

            }
        }

        public static string AlphabeticallyAsc {
            get {
                return GetResourceString("AlphabeticallyAsc", new string[] { });

            }
        }

        public static string AlphabeticallyDesc {
            get {
                return GetResourceString("AlphabeticallyDesc", new string[] { });
            }
        }

        public static string DateModifiedAsc {
            get {
                return GetResourceString("DateModifiedAsc", new string[] { });
            }
        }

        public static string DateModifiedDesc {
            get {
                return GetResourceString("DateModifiedDesc", new string[] { });
            }
        }

        public static string Find {
            get {
                return GetResourceString("Find", new string[] { });

            }
        }

        public static string TipProjectSorting {
            get {
                return GetResourceString("TipProjectSorting", new string[] { });

            }
        }

        public static string Learn {
            get {
                return GetResourceString("Learn", new string[] { });

            }
        }

        public static string StartPageStartWithAnotherTemplate {
            get {
                return GetResourceString("StartPageStartWithAnotherTemplate", new string[] { });

            }
        }

        public static string StartPage_QS1Description {
            get {
                return GetResourceString("StartPage_QS1Description", new string[] { });

            }
        }

        public static string StartPage_QS1Title {
            get {
                return GetResourceString("StartPage_QS1Title", new string[] { });

            }
        }

        public static string StartPage_QS2Description {
            get {
                return GetResourceString("StartPage_QS2Description", new string[] { });

            }
        }

        public static string StartPage_QS2Title {
            get {
                return GetResourceString("StartPage_QS2Title", new string[] { });

            }
        }

        public static string StartPage_QS3Description {
            get {
                return GetResourceString("StartPage_QS3Description", new string[] { });

            }
        }

        public static string StartPage_QS3Title {
            get {
                return GetResourceString("StartPage_QS3Title", new string[] { });

            }
        }

        public static string StartPage_QS4Description {
            get {
                return GetResourceString("StartPage_QS4Description", new string[] { });

            }
        }

        public static string StartPage_QS4Title {
            get {
                return GetResourceString("StartPage_QS4Title", new string[] { });

            }
        }


        public static string StartPage_QS5Description {
            get {
                return GetResourceString("StartPage_QS5Description", new string[] { });

            }
        }

        public static string StartPage_QS5Title {
            get {
                return GetResourceString("StartPage_QS5Title", new string[] { });

            }
        }

        public static string StartPage_QuickStartTutorialsSubtitle {
            get {
                return GetResourceString("StartPage_QuickStartTutorialsSubtitle", new string[] { });

            }
        }

        public static string StartPage_QuickStartTutorialsTitle {
            get {
                return GetResourceString("StartPage_QuickStartTutorialsTitle", new string[] { });

            }
        }

        public static string More {
            get {
                return GetResourceString("More", new string[] { });

            }
        }

        public static string StartPageResourcesDiscoveryPaths_SubTitle {
            get {
                return GetResourceString("StartPageResourcesDiscoveryPaths_SubTitle", new string[] { });

            }
        }

        public static string StartPageResourcesDiscoveryPaths_Title {
            get {
                return GetResourceString("StartPageResourcesDiscoveryPaths_Title", new string[] { });

            }
        }

        public static string StartPage_DP1Description {
            get {
                return GetResourceString("StartPage_DP1Description", new string[] { });

            }
        }

        public static string StartPage_DP1Title {
            get {
                return GetResourceString("StartPage_DP1Title", new string[] { });

            }
        }

        public static string StartPage_DP2Description {
            get {
                return GetResourceString("StartPage_DP2Description", new string[] { });

            }
        }

        public static string StartPage_DP2Title {
            get {
                return GetResourceString("StartPage_DP2Title", new string[] { });

            }
        }

        public static string StartPage_DP3Description {
            get {
                return GetResourceString("StartPage_DP3Description", new string[] { });

            }
        }

        public static string StartPage_DP3Title {
            get {
                return GetResourceString("StartPage_DP3Title", new string[] { });

            }
        }

        public static string StartPage_DP4Description {
            get {
                return GetResourceString("StartPage_DP4Description", new string[] { });

            }
        }

        public static string StartPage_DP4Title {
            get {
                return GetResourceString("StartPage_DP4Title", new string[] { });

            }
        }

        public static string StartPage_DP5Description {
            get {
                return GetResourceString("StartPage_DP5Description", new string[] { });
            }
        }

        public static string StartPage_DP5Title {
            get {
                return GetResourceString("StartPage_DP5Title", new string[] { });
            }
        }

        public static string StartThisPath {
            get {
                return GetResourceString("StartThisPath", new string[] { });

            }
        }

        public static string StartPageResources_CybeRixLinkText1 {
            get {
                return GetResourceString("StartPageResources_CybeRixLinkText1", new string[] { });

            }
        }

        public static string StartPageResources_CybeRixLinkText2 {
            get {
                return GetResourceString("StartPageResources_CybeRixLinkText2", new string[] { });

            }
        }

        public static string StartPageResources_CybeRixLinkText3 {
            get {
                return GetResourceString("StartPageResources_CybeRixLinkText3", new string[] { });

            }
        }

        public static string StartPageResources_CybeRixTitle {
            get {
                return GetResourceString("StartPageResources_CybeRixTitle", new string[] { });

            }
        }

        public static string StartPage_OL1Description {
            get {
                return GetResourceString("StartPage_OL1Description", new string[] { });

            }
        }

        public static string StartPage_OL1Title {
            get {
                return GetResourceString("StartPage_OL1Title", new string[] { });

            }
        }

        public static string StartPage_OL2Description {
            get {
                return GetResourceString("StartPage_OL2Description", new string[] { });

            }
        }

        public static string StartPage_OL2Title {
            get {
                return GetResourceString("StartPage_OL2Title", new string[] { });

            }
        }

        public static string StartPage_OL3Description {
            get {
                return GetResourceString("StartPage_OL3Description", new string[] { });

            }
        }

        public static string StartPage_OL3Title {
            get {
                return GetResourceString("StartPage_OL3Title", new string[] { });

            }
        }

        public static string StartPage_OL4Description {
            get {
                return GetResourceString("StartPage_OL4Description", new string[] { });

            }
        }

        public static string StartPage_OL4Title {
            get {
                return GetResourceString("StartPage_OL4Title", new string[] { });

            }
        }

        public static string StartPage_OL5Description {
            get {
                return GetResourceString("StartPage_OL5Description", new string[] { });

            }
        }

        public static string StartPage_OL5Title {
            get {
                return GetResourceString("StartPage_OL5Title", new string[] { });

            }
        }

        public static string StartPage_OL6Description {
            get {
                return GetResourceString("StartPage_OL6Description", new string[] { });

            }
        }

        public static string StartPage_OL6Title {
            get {
                return GetResourceString("StartPage_OL6Title", new string[] { });

            }
        }

        public static string StartPage_NoRecentProjects {
            get {
                return GetResourceString("StartPage_NoRecentProjects", new string[] { });

            }
        }

        public static string StartPage_ResourcesButtonText {
            get {
                return GetResourceString("StartPage_ResourcesButtonText", new string[] { });

            }
        }

        public static string YouCanSaveLater {
            get {
                return GetResourceString("YouCanSaveLater", new string[] { });

            }
        }

        public static string MoreDiscovertyPaths {
            get {
                return GetResourceString("MoreDiscovertyPaths", new string[] { });

            }
        }

        public static string MoreTutorials {
            get {
                return GetResourceString("MoreTutorials", new string[] { });

            }
        }

        public static string LastAccessedDateDescending {
            get {
                return GetResourceString("LastAccessedDateDescending", new string[] { });

            }
        }

        public static string ModifiedDateAscending {
            get {
                return GetResourceString("ModifiedDateAscending", new string[] { });

            }
        }
        
        public static string ModifiedDateDescending {
            get {
                return GetResourceString("ModifiedDateDescending", new string[] { });
            }
        }

        public static string NameAscending {
            get {
                return GetResourceString("NameAscending", new string[] { });
            }
        }

        public static string NameDescending {
            get {
                return GetResourceString("NameDescending", new string[] { });
            }
        }
    }
}
