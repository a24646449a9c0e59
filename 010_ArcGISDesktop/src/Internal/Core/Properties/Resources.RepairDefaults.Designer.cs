namespace ArcGIS.Desktop.Internal.Core.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {

        public static string PortalProjectConflictResolutionDlg_AnotherUserDeletedThis {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_AnotherUserDeletedThis", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_ChangeColumnTitle {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_ChangeColumnTitle", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_ItemColumnTitle {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_ItemColumnTitle", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_OutcomeColumnTitle {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_OutcomeColumnTitle", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_PullChangesTitle {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_PullChangesTitle", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_PushChangesTitle {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_PushChangesTitle", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_SomeoneAddedThis {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_SomeoneAddedThis", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_SomeoneDeletedThis {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_SomeoneDeletedThis", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_SomeoneModifiedThis {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_SomeoneModifiedThis", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_YouAddedThis {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_YouAddedThis", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_YouDeletedThis {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_YouDeletedThis", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_YouModifiedThis {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_YouModifiedThis", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_YourChangesAreKept {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_YourChangesAreKept", Array.Empty<string>());
            }
        }

        public static string PortalProjectConflictResolutionDlg_YourChangesAreLost {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_YourChangesAreLost", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_ChangeTimeNow {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_ChangeTimeNow", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_NoChangesToPull {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_NoChangesToPull", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_NoChangesToPush {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_NoChangesToPush", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectConflictResolutionDlg_NoConflict {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_NoConflict", Array.Empty<string>());
            }
        }

        public static string PortalProjectConflictResolutionDlg_ChangesMadeByUserAreLost {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_ChangesMadeByUserAreLost", Array.Empty<string>());
            }
        }

        public static string PortalProjectConflictResolutionDlg_SomeoneModifiedThisItem {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_SomeoneModifiedThisItem", Array.Empty<string>());
            }
        }

        public static string PortalProjectConflictResolutionDlg_ChangesMadeByOtherUsersAreLost {
            get {
                return GetResourceString("PortalProjectConflictResolutionDlg_ChangesMadeByOtherUsersAreLost", Array.Empty<string>());
            }
        }

        public static string ApplicationReporting {
            get {
                return GetResourceString("ApplicationReporting", Array.Empty<string>());
            }
        }
        
        public static string ErrorReportBlockedByAdmin {
            get {
                return GetResourceString("ErrorReportBlockedByAdmin", Array.Empty<string>());
            }
        }
        
        public static string ErrorReportCheckbox {
            get {
                return GetResourceString("ErrorReportCheckbox", Array.Empty<string>());
            }
        }
        
        public static string ErrorReportHelp {
            get {
                return GetResourceString("ErrorReportHelp", Array.Empty<string>());
            }
        }
        
        public static string ErrorReporting {
            get {
                return GetResourceString("ErrorReporting", Array.Empty<string>());
            }
        }
        
        public static string EueiCheckbox {
            get {
                return GetResourceString("EueiCheckbox", Array.Empty<string>());
            }
        }
        
        public static string EueiRegionDisabledByAdmindAndUsers_Tooltip {
            get {
                return GetResourceString("EueiRegionDisabledByAdmindAndUsers_Tooltip", Array.Empty<string>());
            }
        }
        
        public static string EueiRegionDisabledByAdmin_Tooltip {
            get {
                return GetResourceString("EueiRegionDisabledByAdmin_Tooltip", Array.Empty<string>());
            }
        }
        
        public static string EueiRegionDisabledByUsers_Tooltip {
            get {
                return GetResourceString("EueiRegionDisabledByUsers_Tooltip", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectWizard_DefaultGeodatabasePageView_ValidateButtonText_Check {
            get {
                return GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_ValidateButtonText_Check", Array.Empty<string>());
            }
        }
        
        public static string ParquetRowCountWarning {
            get {
                return GetResourceString("ParquetRowCountWarning", Array.Empty<string>());
            }
        }
        
        public static string CreateCache {
            get {
                return GetResourceString("CreateCache", Array.Empty<string>());
            }
        }
        
        public static string CreateCacheDetails {
            get {
                return GetResourceString("CreateCacheDetails", Array.Empty<string>());
            }
        }
        
        public static string CreateCacheLearnMore {
            get {
                return GetResourceString("CreateCacheLearnMore", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_PortalProjectSaveChanges_ExpanderHeader {
            get {
                return GetResourceString(nameof(ApplicationOptionsView_PortalProjectSaveChanges_ExpanderHeader), Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_PortalProjectSaveChanges_SavePointLocationLabelText {
            get {
                return GetResourceString(nameof(ApplicationOptionsView_PortalProjectSaveChanges_SavePointLocationLabelText), Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_PortalProjectSaveChanges_SavePointLimitLabelText {
            get {
                return GetResourceString(nameof(ApplicationOptionsView_PortalProjectSaveChanges_SavePointLimitLabelText), Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_SavePointFolderDoesNotExist {
            get {
                return GetResourceString(nameof(ApplicationOptionsView_SavePointFolderDoesNotExist), Array.Empty<string>());
            }
        }

        public static string OptionsGeneralCreateProjects_SavePointLocationBrowseDialogTitle {
            get {
                return GetResourceString(nameof(OptionsGeneralCreateProjects_SavePointLocationBrowseDialogTitle), Array.Empty<string>());
            }
        }

        public static string ExportSaveHistoryError {
            get {
                return GetResourceString(nameof(ExportSaveHistoryError), Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_PortalProjectSaveChanges_TimerSettingsDescription {
            get {
                return GetResourceString(nameof(ApplicationOptionsView_PortalProjectSaveChanges_TimerSettingsDescription), Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_PortalProjectSaveChanges_WarningTimeLabel {
            get {
                return GetResourceString(nameof(ApplicationOptionsView_PortalProjectSaveChanges_WarningTimeLabel), Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_PortalProjectSaveChanges_WarningMessageDuration {
            get {
                return GetResourceString(nameof(ApplicationOptionsView_PortalProjectSaveChanges_WarningMessageDuration), Array.Empty<string>());
            }
        }

        public static string PortalProjectInfoView_ProjectNotFound {
            get {
                return GetResourceString(nameof(PortalProjectInfoView_ProjectNotFound), Array.Empty<string>());
            }
        }

        public static string PortalProjectInfoView_ProjectWasDeletedLabel {
            get {
                return GetResourceString(nameof(PortalProjectInfoView_ProjectWasDeletedLabel), Array.Empty<string>());
            }
        }

        public static string PortalProjectInfoView_CannotSaveOrGetUpdates {
            get {
                return GetResourceString("PortalProjectInfoView_CannotSaveOrGetUpdates", Array.Empty<string>());
            }
        }

        public static string PortalProjectInfoView_NoConnection {
            get {
                return GetResourceString("PortalProjectInfoView_NoConnection", Array.Empty<string>());
            }
        }

        public static string PortalProjectInfoView_NoPermissionToSave {
            get {
                return GetResourceString("PortalProjectInfoView_NoPermissionToSave", Array.Empty<string>());
            }
        }
        
        public static string PortalProjectInfoView_WrongActivePortal {
            get {
                return GetResourceString("PortalProjectInfoView_WrongActivePortal", Array.Empty<string>());
            }
        }

        public static string PortalProjectInfoView_SignedOutOfSavePortal {
            get {
                return GetResourceString("PortalProjectInfoView_SignedOutOfSavePortal", Array.Empty<string>());
            }
        }

        public static string TabKeptActive {
            get {
                return GetResourceString("TabKeptActive", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_PortalProjects_InvalidDownloadPath_OneDrive {
            get {
                return GetResourceString("ApplicationOptionsView_PortalProjects_InvalidDownloadPath_OneDrive", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Cancel {
            get {
                return GetResourceString("UpgradeOnOpenView_Cancel", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Checkbox_SubText_ChooseLocalCopy {
            get {
                return GetResourceString("UpgradeOnOpenView_Checkbox_SubText_ChooseLocalCopy", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Checkbox_SubText_GetUpdates {
            get {
                return GetResourceString("UpgradeOnOpenView_Checkbox_SubText_GetUpdates", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Checkbox_SubText_SaveACopyAsYourNewerVersion {
            get {
                return GetResourceString("UpgradeOnOpenView_Checkbox_SubText_SaveACopyAsYourNewerVersion", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Checkbox_SubText_SaveACopyAsYourOlderVersion {
            get {
                return GetResourceString("UpgradeOnOpenView_Checkbox_SubText_SaveACopyAsYourOlderVersion", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Checkbox_SubText_SaveACopyShort {
            get {
                return GetResourceString("UpgradeOnOpenView_Checkbox_SubText_SaveACopyShort", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Checkbox_Text_ChooseLocalCopy {
            get {
                return GetResourceString("UpgradeOnOpenView_Checkbox_Text_ChooseLocalCopy", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Checkbox_Text_GetUpdates {
            get {
                return GetResourceString("UpgradeOnOpenView_Checkbox_Text_GetUpdates", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Checkbox_Text_RetryUpgrade {
            get {
                return GetResourceString("UpgradeOnOpenView_Checkbox_Text_RetryUpgrade", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Checkbox_Text_SaveACopyAsYourNewerVersion {
            get {
                return GetResourceString("UpgradeOnOpenView_Checkbox_Text_SaveACopyAsYourNewerVersion", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Checkbox_Text_SaveACopyAsYourOlderVersion {
            get {
                return GetResourceString("UpgradeOnOpenView_Checkbox_Text_SaveACopyAsYourOlderVersion", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Checkbox_Text_UpgradeAndOpen {
            get {
                return GetResourceString("UpgradeOnOpenView_Checkbox_Text_UpgradeAndOpen", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_InfoBanner_Header_HowDidIGetHere {
            get {
                return GetResourceString("UpgradeOnOpenView_InfoBanner_Header_HowDidIGetHere", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_InfoBanner_Header_YouOwnProject {
            get {
                return GetResourceString("UpgradeOnOpenView_InfoBanner_Header_YouOwnProject", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_InfoBanner_SubHeader_YouOwnProject {
            get {
                return GetResourceString("UpgradeOnOpenView_InfoBanner_SubHeader_YouOwnProject", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_LearnMore {
            get {
                return GetResourceString("UpgradeOnOpenView_LearnMore", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_OK {
            get {
                return GetResourceString("UpgradeOnOpenView_OK", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Open {
            get {
                return GetResourceString("UpgradeOnOpenView_Open", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_Save {
            get {
                return GetResourceString("UpgradeOnOpenView_Save", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_SubTitle_CantUpgrade {
            get {
                return GetResourceString("UpgradeOnOpenView_SubTitle_CantUpgrade", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_SubTitle_OwnerMustUpgrade {
            get {
                return GetResourceString("UpgradeOnOpenView_SubTitle_OwnerMustUpgrade", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_SubTitle_UserCanUpgrade {
            get {
                return GetResourceString("UpgradeOnOpenView_SubTitle_UserCanUpgrade", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_WindowTitle {
            get {
                return GetResourceString("UpgradeOnOpenView_WindowTitle", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_WindowTitleInterruptedUpgrade {
            get {
                return GetResourceString("UpgradeOnOpenView_WindowTitleInterruptedUpgrade", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_InfoBanner_Header_YouDontOwnProject {
            get {
                return GetResourceString("UpgradeOnOpenView_InfoBanner_Header_YouDontOwnProject", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_InfoBanner_SubHeader_YouDontOwnProject {
            get {
                return GetResourceString("UpgradeOnOpenView_InfoBanner_SubHeader_YouDontOwnProject", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_SaveAs {
            get {
                return GetResourceString("UpgradeOnOpenView_SaveAs", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_SubTitle_UserCanUpgrade2 {
            get {
                return GetResourceString("UpgradeOnOpenView_SubTitle_UserCanUpgrade2", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_BrowseDialogTitle_SaveAs {
            get {
                return GetResourceString("UpgradeOnOpenView_BrowseDialogTitle_SaveAs", Array.Empty<string>());
            }
        }

        public static string UpgradeOnOpenView_NoSavePoint {
            get {
                return GetResourceString("UpgradeOnOpenView_NoSavePoint", Array.Empty<string>());
            }
        }

        public static string NoSearchResultsBecauseOnOnDrive {
            get {
                return GetResourceString(nameof(NoSearchResultsBecauseOnOnDrive), Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_ExpanderText {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_ExpanderText", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_GDBAutoChoiceText {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_GDBAutoChoiceText", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_GDBDescription {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_GDBDescription", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_GDBHeader {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_GDBHeader", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_GDBPromptChoiceText {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_GDBPromptChoiceText", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_HomeAutoChoiceText {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_HomeAutoChoiceText", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_HomeDescription {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_HomeDescription", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_HomeHeader {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_HomeHeader", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_HomePromptChoiceText {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_HomePromptChoiceText", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_ToolboxAutoChoiceText {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_ToolboxAutoChoiceText", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_ToolboxDescription {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_ToolboxDescription", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_ToolboxHeader {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_ToolboxHeader", Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsView_Repair_ToolboxPromptChoiceText {
            get {
                return GetResourceString("ApplicationOptionsView_Repair_ToolboxPromptChoiceText", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_DefaultButtonText {
            get {
                return GetResourceString("RepairDefaultView_DefaultButtonText", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_DontShowText {
            get {
                return GetResourceString("RepairDefaultView_DontShowText", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_LearnHowHelpText_GDB {
            get {
                return GetResourceString("RepairDefaultView_LearnHowHelpText_GDB", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_LearnHowHelpText_HomeFolder {
            get {
                return GetResourceString("RepairDefaultView_LearnHowHelpText_HomeFolder", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_LearnHowHelpText_Toolbox {
            get {
                return GetResourceString("RepairDefaultView_LearnHowHelpText_Toolbox", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_OpenSettingsText_GDB {
            get {
                return GetResourceString("RepairDefaultView_OpenSettingsText_GDB", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_OpenSettingsText_HomeFolder {
            get {
                return GetResourceString("RepairDefaultView_OpenSettingsText_HomeFolder", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_OpenSettingsText_Toolbox {
            get {
                return GetResourceString("RepairDefaultView_OpenSettingsText_Toolbox", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_ProblemDescription_GDB {
            get {
                return GetResourceString("RepairDefaultView_ProblemDescription_GDB", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_ProblemDescription_HomeFolder {
            get {
                return GetResourceString("RepairDefaultView_ProblemDescription_HomeFolder", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_ProblemDescription_Toolbox {
            get {
                return GetResourceString("RepairDefaultView_ProblemDescription_Toolbox", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_RepairDescription_GDB {
            get {
                return GetResourceString("RepairDefaultView_RepairDescription_GDB", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_RepairDescription_HomeFolder {
            get {
                return GetResourceString("RepairDefaultView_RepairDescription_HomeFolder", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_RepairDescription_Toolbox {
            get {
                return GetResourceString("RepairDefaultView_RepairDescription_Toolbox", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_WindowTitle_GDB {
            get {
                return GetResourceString("RepairDefaultView_WindowTitle_GDB", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_WindowTitle_HomeFolder {
            get {
                return GetResourceString("RepairDefaultView_WindowTitle_HomeFolder", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_WindowTitle_Toolbox {
            get {
                return GetResourceString("RepairDefaultView_WindowTitle_Toolbox", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_RepairDescription2_Choose {
            get {
                return GetResourceString("RepairDefaultView_RepairDescription2_Choose", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_RepairDescription2_NewCreated {
            get {
                return GetResourceString("RepairDefaultView_RepairDescription2_NewCreated", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_RepairDescription2_Auto_GDB {
            get {
                return GetResourceString("RepairDefaultView_RepairDescription2_Auto_GDB", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_RepairDescription2_Auto_HomeFolder {
            get {
                return GetResourceString("RepairDefaultView_RepairDescription2_Auto_HomeFolder", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_RepairDescription2_Auto_Toolbox {
            get {
                return GetResourceString("RepairDefaultView_RepairDescription2_Auto_Toolbox", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_YouCanEdit {
            get {
                return GetResourceString("RepairDefaultView_YouCanEdit", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_WindowTitle_GDB_Select {
            get {
                return GetResourceString("RepairDefaultView_WindowTitle_GDB_Select", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_WindowTitle_HomeFolder_Select {
            get {
                return GetResourceString("RepairDefaultView_WindowTitle_HomeFolder_Select", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_WindowTitle_Toolbox_Select {
            get {
                return GetResourceString("RepairDefaultView_WindowTitle_Toolbox_Select", Array.Empty<string>());
            }
        }

        public static string ProjectShowAllItems {
            get {
                return GetResourceString(nameof(ProjectShowAllItems), Array.Empty<string>());
            }
        }

        public static string NumItemsOfTotal {
            get {
                return GetResourceString(nameof(NumItemsOfTotal), Array.Empty<string>());
            }
        }

        public static string ProjectShowMoreResults {
            get {
                return GetResourceString(nameof(ProjectShowMoreResults), Array.Empty<string>());
            }
        }

        public static string ProjectNoMoreResults {
            get {
                return GetResourceString(nameof(ProjectNoMoreResults), Array.Empty<string>());
            }
        }

        public static string ProjectDefaultItemValidation_GDB_DoesNotExist {
            get {
                return GetResourceString("ProjectDefaultItemValidation_GDB_DoesNotExist", Array.Empty<string>());
            }
        }

        public static string ProjectDefaultItemValidation_GDB_IsInvalid {
            get {
                return GetResourceString("ProjectDefaultItemValidation_GDB_IsInvalid", Array.Empty<string>());
            }
        }

        public static string ProjectDefaultItemValidation_HomeFolder_Invalid {
            get {
                return GetResourceString("ProjectDefaultItemValidation_HomeFolder_Invalid", Array.Empty<string>());
            }
        }

        public static string ProjectDefaultItemValidation_Toolbox_WrongExtension {
            get {
                return GetResourceString("ProjectDefaultItemValidation_Toolbox_WrongExtension", Array.Empty<string>());
            }
        }

        public static string UserInterfaceAnnouncementsCheckOnStartupTooltip {
            get {
                return GetResourceString(nameof(UserInterfaceAnnouncementsCheckOnStartupTooltip), Array.Empty<string>());
            }
        }

        public static string UserInterfaceAnnouncementsShowToasts {
            get {
                return GetResourceString(nameof(UserInterfaceAnnouncementsShowToasts), Array.Empty<string>());
            }
        }

        public static string Announcements {
            get {
                return GetResourceString(nameof(Announcements), Array.Empty<string>());
            }
        }

        public static string ProjectDefaultItemValidation_DefaultFolder_MustBeRooted {
            get {
                return GetResourceString("ProjectDefaultItemValidation_DefaultFolder_MustBeRooted", Array.Empty<string>());
            }
        }

        public static string ProjectDefaultItemValidation_GDB_MustBeRooted {
            get {
                return GetResourceString("ProjectDefaultItemValidation_GDB_MustBeRooted", Array.Empty<string>());
            }
        }

        public static string ProjectDefaultItemValidation_Toolbox_MustBeRooted {
            get {
                return GetResourceString("ProjectDefaultItemValidation_Toolbox_MustBeRooted", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_ErrorDialogMsg_GDB {
            get {
                return GetResourceString("RepairDefaultView_ErrorDialogMsg_GDB", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_ErrorDialogMsg_Toolbox {
            get {
                return GetResourceString("RepairDefaultView_ErrorDialogMsg_Toolbox", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_ErrorDialogTitle_GDB {
            get {
                return GetResourceString("RepairDefaultView_ErrorDialogTitle_GDB", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_ErrorDialogTitle_Toolbox {
            get {
                return GetResourceString("RepairDefaultView_ErrorDialogTitle_Toolbox", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_ErrorDialogUnknownMsg_GDB {
            get {
                return GetResourceString("RepairDefaultView_ErrorDialogUnknownMsg_GDB", Array.Empty<string>());
            }
        }

        public static string RepairDefaultView_ErrorDialogUnknownMsg_Toolbox {
            get {
                return GetResourceString("RepairDefaultView_ErrorDialogUnknownMsg_Toolbox", Array.Empty<string>());
            }
        }

        public static string SavePortalProject_ToVersion_DialogTitle_1 {
            get {
                return GetResourceString("SavePortalProject_ToVersion_DialogTitle_1", Array.Empty<string>());
            }
        }

        public static string SavePortalProject_UpgradeProject_DialogText_1 {
            get {
                return GetResourceString("SavePortalProject_UpgradeProject_DialogText_1", Array.Empty<string>());
            }
        }

        public static string SavePortalProject_UpgradeProject_DialogText_2 {
            get {
                return GetResourceString("SavePortalProject_UpgradeProject_DialogText_2", Array.Empty<string>());
            }
        }

        public static string SavePortalProject_UpgradeProject_DialogText_3 {
            get {
                return GetResourceString("SavePortalProject_UpgradeProject_DialogText_3", Array.Empty<string>());
            }
        }

        public static string SavePortalProject_UpgradeProject_DialogTitle_1 {
            get {
                return GetResourceString("SavePortalProject_UpgradeProject_DialogTitle_1", Array.Empty<string>());
            }
        }

        public static string SavePortalProject_UpgradeProject_DialogTitle_2 {
            get {
                return GetResourceString("SavePortalProject_UpgradeProject_DialogTitle_2", Array.Empty<string>());
            }
        }

        public static string SavePortalProject_UpgradeProject_DialogTitle_3 {
            get {
                return GetResourceString("SavePortalProject_UpgradeProject_DialogTitle_3", Array.Empty<string>());
            }
        }

        public static string SavePortalProject_VersionMismatch_DialogText_User {
            get {
                return GetResourceString("SavePortalProject_VersionMismatch_DialogText_User", Array.Empty<string>());
            }
        }
    }
}
