namespace ArcGIS.Desktop.Internal.Core.Properties
{
  internal partial class Resources
  {
    public static string InfoBackstageView_RefreshButtonText
    {
      get
      {
        return Resources.GetResourceString("InfoBackstageView_RefreshButtonText");
      }
    }

    public static string PortalProjectConfigView_Validation_ToolboxMustBeATBX
    {
      get
      {
        return Resources.GetResourceString("PortalProjectConfigView_Validation_ToolboxMustBeATBX");
      }
    }

    public static string RibbonFooterMessage_ReadOnly
    {
      get
      {
        return Resources.GetResourceString("RibbonFooterMessage_ReadOnly");
      }
    }

    public static string ConflictResolution_ContinueDialog_Description
    {
      get
      {
        return Resources.GetResourceString("ConflictResolution_ContinueDialog_Description");
      }
    }

    public static string ConflictResolution_ContinueDialog_Title
    {
      get
      {
        return Resources.GetResourceString("ConflictResolution_ContinueDialog_Title");
      }
    }

    public static string ConflictResolution_ContinueDialog_OKButtonText
    {
      get
      {
        return Resources.GetResourceString("ConflictResolution_ContinueDialog_OKButtonText");
      }
    }

    public static string PortalProjectConflictResolutionDlgView_Description2
    {
      get
      {
        return Resources.GetResourceString("PortalProjectConflictResolutionDlgView_Description2");
      }
    }

    public static string PortalProjectConflictResolutionDlgView_Description3
    {
      get
      {
        return Resources.GetResourceString("PortalProjectConflictResolutionDlgView_Description3");
      }
    }

    public static string PortalProjectConflictResolutionDlgView_Description4
    {
      get
      {
        return Resources.GetResourceString("PortalProjectConflictResolutionDlgView_Description4");
      }
    }

    public static string SaveProjectAsErrorExceedFileSizeLimit
    {
      get
      {
        return Resources.GetResourceString("SaveProjectAsErrorExceedFileSizeLimit");
      }
    }

    public static string InfoBackstageView_OverwriteSectionDescription
    {
      get
      {
        return Resources.GetResourceString("InfoBackstageView_OverwriteSectionDescription");
      }
    }

    public static string InfoBackstageView_OverwriteSectionOvewriteButtonText
    {
      get
      {
        return Resources.GetResourceString("InfoBackstageView_OverwriteSectionOvewriteButtonText");
      }
    }

    public static string InfoBackstageView_OverwriteSectionTitle
    {
      get
      {
        return Resources.GetResourceString("InfoBackstageView_OverwriteSectionTitle");
      }
    }

    public static string OverwritePortalProjectDlg_CancelButtonText
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_CancelButtonText");
      }
    }

    public static string OverwritePortalProjectDlg_ChooseLocalCopyText
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_ChooseLocalCopyText");
      }
    }

    public static string OverwritePortalProjectDlg_ColumnHeader_SaveID
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_ColumnHeader_SaveID");
      }
    }

    public static string OverwritePortalProjectDlg_ColumnHeader_Time
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_ColumnHeader_Time");
      }
    }

    public static string OverwritePortalProjectDlg_ColumnHeader_UserID
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_ColumnHeader_UserID");
      }
    }

    public static string OverwritePortalProjectDlg_ColumnHeader_UserName
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_ColumnHeader_UserName");
      }
    }

    public static string OverwritePortalProjectDlg_CurrentProgressText1
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_CurrentProgressText1");
      }
    }

    public static string OverwritePortalProjectDlg_CurrentProgressText2
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_CurrentProgressText2");
      }
    }

    public static string OverwritePortalProjectDlg_OpenButtonText
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_OpenButtonText");
      }
    }

    public static string OverwritePortalProjectDlg_Title
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_Title");
      }
    }

    public static string OverwritePortalProjectDlg_WarningMessage
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_WarningMessage");
      }
    }

    public static string OverwriteConfirmationDlg_CurrentProgressText
    {
      get
      {
        return Resources.GetResourceString("OverwriteConfirmationDlg_CurrentProgressText");
      }
    }

    public static string OverwriteConfirmationDlg_SelectedSaveText
    {
      get
      {
        return Resources.GetResourceString("OverwriteConfirmationDlg_SelectedSaveText");
      }
    }

    public static string OverwriteConfirmationDlg_Title
    {
      get
      {
        return Resources.GetResourceString("OverwriteConfirmationDlg_Title");
      }
    }

    public static string OverwritePortalProjectDlg_ColumnHeader_Machine
    {
      get
      {
        return Resources.GetResourceString("OverwritePortalProjectDlg_ColumnHeader_Machine");
      }
    }

    public static string PortalProjectConflictResolutionDlgView_ConflictListHelpText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectConflictResolutionDlgView_ConflictListHelpText");
      }
    }

    public static string SaveProjectErrorExceedSizeLimit
    {
      get
      {
        return Resources.GetResourceString("SaveProjectErrorExceedSizeLimit");
      }
    }

    public static string OverwriteProjectErrorExceedCountLimit
    {
      get
      {
        return Resources.GetResourceString("OverwriteProjectErrorExceedCountLimit");
      }
    }

    public static string OverwriteProjectErrorExceedSizeLimit
    {
      get
      {
        return Resources.GetResourceString("OverwriteProjectErrorExceedSizeLimit");
      }
    }

    public static string ProjectErrorOnSaveCannotAquireLockLess
    {
      get
      {
        return Resources.GetResourceString("ProjectErrorOnSaveCannotAquireLockLess");
      }
    }

    public static string InterruptedSaveView_AcceptButtonText_Open
    {
      get
      {
        return Resources.GetResourceString("InterruptedSaveView_AcceptButtonText_Open");
      }
    }

    public static string InterruptedSaveView_AcceptButtonText_Save
    {
      get
      {
        return Resources.GetResourceString("InterruptedSaveView_AcceptButtonText_Save");
      }
    }

    public static string InterruptedSaveView_Choice1SubText
    {
      get
      {
        return Resources.GetResourceString("InterruptedSaveView_Choice1SubText");
      }
    }

    public static string InterruptedSaveView_Choice1TitleText
    {
      get
      {
        return Resources.GetResourceString("InterruptedSaveView_Choice1TitleText");
      }
    }

    public static string InterruptedSaveView_Choice2SubText
    {
      get
      {
        return Resources.GetResourceString("InterruptedSaveView_Choice2SubText");
      }
    }

    public static string InterruptedSaveView_Choice2TitleText
    {
      get
      {
        return Resources.GetResourceString("InterruptedSaveView_Choice2TitleText");
      }
    }

    public static string InterruptedSaveView_Description
    {
      get
      {
        return Resources.GetResourceString("InterruptedSaveView_Description");
      }
    }

    public static string InterruptedSaveView_Title
    {
      get
      {
        return Resources.GetResourceString("InterruptedSaveView_Title");
      }
    }

    public static string LocalCacheHasNotPushedContent
    {
      get
      {
        return Resources.GetResourceString("LocalCacheHasNotPushedContent");
      }
    }

    public static string InterruptedSave_MergeFailureDlgDefaultButtonText
    {
      get
      {
        return Resources.GetResourceString("InterruptedSave_MergeFailureDlgDefaultButtonText");
      }
    }

    public static string InterruptedSave_MergeFailureDlgText
    {
      get
      {
        return Resources.GetResourceString("InterruptedSave_MergeFailureDlgText");
      }
    }

    public static string PortalProjectOpen_MultiInstanceError_Message
    {
      get
      {
        return Resources.GetResourceString("PortalProjectOpen_MultiInstanceError_Message");
      }
    }

    public static string PortalProjectOpen_MultiInstanceError_Title
    {
      get
      {
        return Resources.GetResourceString("PortalProjectOpen_MultiInstanceError_Title");
      }
    }

    public static string PortalProjectSave_DownloadError_Message
    {
      get
      {
        return Resources.GetResourceString("PortalProjectSave_DownloadError_Message");
      }
    }

    public static string PortalProjectSave_MiscError_CancelMessage
    {
      get
      {
        return Resources.GetResourceString("PortalProjectSave_MiscError_CancelMessage");
      }
    }

    public static string PortalProjectGetUpdates_InsufficientPrivileges
    {
      get
      {
        return Resources.GetResourceString("PortalProjectGetUpdates_InsufficientPrivileges");
      }
    }

    public static string PortalProjectSaveUpdates_InsufficientPrivileges
    {
      get
      {
        return Resources.GetResourceString("PortalProjectSaveUpdates_InsufficientPrivileges");
      }
    }

    public static string GetProjectUpdatesNotActivePortal
    {
      get
      {
        return Resources.GetResourceString("GetProjectUpdatesNotActivePortal");
      }
    }

    public static string GetProjectUpdatesLocked
    {
      get
      {
        return Resources.GetResourceString("GetProjectUpdatesLocked");
      }
    }

    public static string GetProjectUpdatesNoNetwork
    {
      get
      {
        return Resources.GetResourceString("GetProjectUpdatesNoNetwork");
      }
    }

    public static string GetProjectUpdatesNotSignedOn
    {
      get
      {
        return Resources.GetResourceString("GetProjectUpdatesNotSignedOn");
      }
    }

    public static string GetProjectUpdatesNotExist
    {
      get
      {
        return Resources.GetResourceString("GetProjectUpdatesNotExist");
      }
    }

    public static string GetPortalProjectUpdatesTitle
    {
      get
      {
        return Resources.GetResourceString("GetPortalProjectUpdatesTitle");
      }
    }

    public static string GetProjectUpdatesGeneralFailure
    {
      get
      {
        return Resources.GetResourceString("GetProjectUpdatesGeneralFailure");
      }
    }

    public static string ProjectErrorOnOpenCorruptedProject
    {
      get
      {
        return Resources.GetResourceString("ProjectErrorOnOpenCorruptedProject");
      }
    }

    public static string ProjectErrorOnOpenOlderVersion
    {
      get
      {
        return Resources.GetResourceString("ProjectErrorOnOpenOlderVersion");
      }
    }

    public static string ProjectErrorOnOpenOlderCache
    {
      get
      {
        return Resources.GetResourceString("ProjectErrorOnOpenOlderCache");
      }
    }

    public static string ProjectErrorOnOpenOlderCacheVersion
    {
      get
      {
        return Resources.GetResourceString("ProjectErrorOnOpenOlderCacheVersion");
      }
    }

    public static string SaveProjectErrorOlderVersion
    {
      get
      {
        return Resources.GetResourceString("SaveProjectErrorOlderVersion");
      }
    }

    public static string PortalProjectDownloadMD5HashComparisonFailMessage
    {
      get
      {
        return Resources.GetResourceString("PortalProjectDownloadMD5HashComparisonFailMessage");
      }
    }

    public static string ProgressorLoading
    {
      get
      {
        return Resources.GetResourceString("ProgressorLoading");
      }
    }

    public static string InfoView_DetailsSectionSaveIdText
    {
      get
      {
        return Resources.GetResourceString("InfoView_DetailsSectionSaveIdText");
      }
    }

    public static string InfoView_DetailsSectionSaveIdTitle
    {
      get
      {
        return Resources.GetResourceString("InfoView_DetailsSectionSaveIdTitle");
      }
    }

    public static string SavingTimedOut
    {
      get
      {
        return Resources.GetResourceString("SavingTimedOut");
      }
    }

    public static string SavingWasCanceled
    {
      get
      {
        return Resources.GetResourceString("SavingWasCanceled");
      }
    }

    public static string InfoBackstageView_SaveHistoryButton
    {
      get
      {
        return Resources.GetResourceString("InfoBackstageView_SaveHistoryButton");
      }
    }

    public static string SaveHistoryView_CloseButtonText
    {
      get
      {
        return Resources.GetResourceString("SaveHistoryView_CloseButtonText");
      }
    }

    public static string SaveHistoryView_ExportBrowseTitle
    {
      get
      {
        return Resources.GetResourceString("SaveHistoryView_ExportBrowseTitle");
      }
    }

    public static string SaveHistoryView_ExportButtonText
    {
      get
      {
        return Resources.GetResourceString("SaveHistoryView_ExportButtonText");
      }
    }

    public static string SaveHistoryView_ExportButtonTooltip
    {
      get
      {
        return Resources.GetResourceString("SaveHistoryView_ExportButtonTooltip");
      }
    }

    public static string SaveHistoryView_SaveTime
    {
      get
      {
        return Resources.GetResourceString("SaveHistoryView_SaveTime");
      }
    }

    public static string SaveHistoryView_Title
    {
      get
      {
        return Resources.GetResourceString("SaveHistoryView_Title");
      }
    }

    public static string UseFlashEffects
    {
      get
      {
        return Resources.GetResourceString("UseFlashEffects");
      }
    }

    public static string ValidatingGBDMessage
    {
      get
      {
        return Resources.GetResourceString("ValidatingGBDMessage");
      }
    }

    public static string PortalProjectWizard_CollaborationChoicePageView_DocLinkText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_CollaborationChoicePageView_DocLinkText");
      }
    }

    public static string PortalProjectWizard_CollaborationChoicePageView_EnterpriseGeodatabaseInstruction
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_CollaborationChoicePageView_EnterpriseGeodatabaseInstruction");
      }
    }

    public static string PortalProjectWizard_CollaborationChoicePageView_GeodatabaseInstruction
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_CollaborationChoicePageView_GeodatabaseInstruction");
      }
    }

    public static string PortalProjectWizard_CollaborationChoicePageView_HomeFolderInstruction
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_CollaborationChoicePageView_HomeFolderInstruction");
      }
    }

    public static string PortalProjectWizard_CollaborationChoicePageView_Title
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_CollaborationChoicePageView_Title");
      }
    }

    public static string PortalProjectWizard_CollaborationChoicePageView_ToolboxInstruction
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_CollaborationChoicePageView_ToolboxInstruction");
      }
    }

    public static string PortalProjectWizard_CollaborationChoicePageView_YouWillNeed
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_CollaborationChoicePageView_YouWillNeed");
      }
    }

    public static string PortalProjectWizard_IntroductionPageView_CancelButtonText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_IntroductionPageView_CancelButtonText");
      }
    }

    public static string PortalProjectWizard_IntroductionPageView_GetStartedButtonText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_IntroductionPageView_GetStartedButtonText");
      }
    }

    public static string PortalProjectWizard_IntroductionPageView_SubTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_IntroductionPageView_SubTitle");
      }
    }

    public static string PortalProjectWizard_IntroductionPageView_Title
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_IntroductionPageView_Title");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_HelpLinkText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_HelpLinkText");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_InfoText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_InfoText");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_SubTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_SubTitle");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_Title
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_Title");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_ValidateButtonText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_ValidateButtonText");
      }
    }

    public static string PortalProjectWizard_DefaultHomePageView_HelpLinkText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultHomePageView_HelpLinkText");
      }
    }

    public static string PortalProjectWizard_DefaultHomePageView_InfoText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultHomePageView_InfoText");
      }
    }

    public static string PortalProjectWizard_DefaultHomePageView_SubTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultHomePageView_SubTitle");
      }
    }

    public static string PortalProjectWizard_DefaultHomePageView_Title
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultHomePageView_Title");
      }
    }

    public static string PortalProjectWizard_DefaultToolboxPageView_HelpLinkText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultToolboxPageView_HelpLinkText");
      }
    }

    public static string PortalProjectWizard_DefaultToolboxPageView_InfoText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultToolboxPageView_InfoText");
      }
    }

    public static string PortalProjectWizard_DefaultToolboxPageView_SubTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultToolboxPageView_SubTitle");
      }
    }

    public static string PortalProjectWizard_DefaultToolboxPageView_Title
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultToolboxPageView_Title");
      }
    }

    public static string PortalProjectWizard_DetailsPageView_PortalFolderLabel
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DetailsPageView_PortalFolderLabel");
      }
    }

    public static string PortalProjectWizard_DetailsPageView_ProjectNameLabel
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DetailsPageView_ProjectNameLabel");
      }
    }

    public static string PortalProjectWizard_DetailsPageView_Title
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DetailsPageView_Title");
      }
    }

    public static string PortalProjectWizard_MetadataPageView_SubTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_MetadataPageView_SubTitle");
      }
    }

    public static string PortalProjectWizard_MetadataPageView_SummaryLabelText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_MetadataPageView_SummaryLabelText");
      }
    }

    public static string PortalProjectWizard_MetadataPageView_TagsLabelText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_MetadataPageView_TagsLabelText");
      }
    }

    public static string PortalProjectWizard_MetadataPageView_Title
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_MetadataPageView_Title");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_DefaultsSubTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_DefaultsSubTitle");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_DontShowAgainCheckboxText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_DontShowAgainCheckboxText");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_GroupsLabelText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_GroupsLabelText");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_MetadataSubTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_MetadataSubTitle");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_MetadataSummaryLabelText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_MetadataSummaryLabelText");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_MetadataTagsLabelText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_MetadataTagsLabelText");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_ProjectDetailsSubTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_ProjectDetailsSubTitle");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_SavePreferencesCheckboxText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_SavePreferencesCheckboxText");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_SharingLevelLabelText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_SharingLevelLabelText");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_Title
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_Title");
      }
    }

    public static string PortalProjectWizard_SharingPageView_Groups
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SharingPageView_Groups");
      }
    }

    public static string PortalProjectWizard_SharingPageView_InfoText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SharingPageView_InfoText");
      }
    }

    public static string PortalProjectWizard_SharingPageView_Organization
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SharingPageView_Organization");
      }
    }

    public static string PortalProjectWizard_SharingPageView_OrganizationInfo
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SharingPageView_OrganizationInfo");
      }
    }

    public static string PortalProjectWizard_SharingPageView_Owner
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SharingPageView_Owner");
      }
    }

    public static string PortalProjectWizard_SharingPageView_OwnerInfo
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SharingPageView_OwnerInfo");
      }
    }

    public static string PortalProjectWizard_SharingPageView_SharingOptions
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SharingPageView_SharingOptions");
      }
    }

    public static string PortalProjectWizard_SharingPageView_SubTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SharingPageView_SubTitle");
      }
    }

    public static string PortalProjectWizard_SharingPageView_Title
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SharingPageView_Title");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_PortalFolderLabelText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_PortalFolderLabelText");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_PortalLabelText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_PortalLabelText");
      }
    }

    public static string PortalProjectWizard_SummaryPageView_ProjectNameLabelText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_SummaryPageView_ProjectNameLabelText");
      }
    }

    public static string PortalProjectWizard_CollaborationChoicePageView_GeodatabaseInstructionWritable
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_CollaborationChoicePageView_GeodatabaseInstructionWritable");
      }
    }

    public static string PortalProjectWizard_CollaborationChoicePageView_HomeFolderInstructionWritable
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_CollaborationChoicePageView_HomeFolderInstructionWritable");
      }
    }

    public static string PortalProjectWizard_CollaborationChoicePageView_ToolboxInstructionWritable
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_CollaborationChoicePageView_ToolboxInstructionWritable");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_CheckingDatabase
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_CheckingDatabase");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_EntGdbText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_EntGdbText");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_ValGoodText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_ValGoodText");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_ValGoodTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_ValGoodTitle");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_ValInfoText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_ValInfoText");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_ValInfoTextLearnMore
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_ValInfoTextLearnMore");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_ValInfoTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_ValInfoTitle");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_ValWarningText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_ValWarningText");
      }
    }

    public static string PortalProjectWizard_DefaultGeodatabasePageView_ValWarningTitle
    {
      get
      {
        return Resources.GetResourceString("PortalProjectWizard_DefaultGeodatabasePageView_ValWarningTitle");
      }
    }

    public static string ProjectErrorOnOpenOlderVersionWithOptions
    {
      get
      {
        return Resources.GetResourceString("ProjectErrorOnOpenOlderVersionWithOptions");
      }
    }

    public static string PortalProjectInfoView_ResetButtonText
    {
      get
      {
        return Resources.GetResourceString("PortalProjectInfoView_ResetButtonText");
      }
    }

    public static string PortalProjectInfoView_ResetButtonTooltip
    {
      get
      {
        return Resources.GetResourceString("PortalProjectInfoView_ResetButtonTooltip");
      }
    }

    public static string ApplicationOptionsView_UseNewPortalProjectWizardCheckboxText
    {
      get
      {
        return Resources.GetResourceString("ApplicationOptionsView_UseNewPortalProjectWizardCheckboxText");
      }
    }

    public static string UserInterfaceNotifications
    {
      get
      {
        return Resources.GetResourceString("UserInterfaceNotifications");
      }
    }

    public static string UserInterfaceNotificationsPlaySound
    {
      get
      {
        return Resources.GetResourceString("UserInterfaceNotificationsPlaySound");
      }
    }

    public static string UserInterfaceNotificationsPlaySoundTooltip
    {
      get
      {
        return Resources.GetResourceString("UserInterfaceNotificationsPlaySoundTooltip");
      }
    }

    public static string UserInterfaceAnnouncementsCheckOnStartup
    {
      get
      {
        return Resources.GetResourceString("UserInterfaceAnnouncementsCheckOnStartup");
      }
    }

    public static string PortalProjectConflictResolutionDlg_ConflictsTabHeader
    {
      get
      {
        return Resources.GetResourceString("PortalProjectConflictResolutionDlg_ConflictsTabHeader");
      }
    }

    public static string PortalProjectConflictResolutionDlg_DetailsTabHeader
    {
      get
      {
        return Resources.GetResourceString("PortalProjectConflictResolutionDlg_DetailsTabHeader");
      }
    }

    public static string PortalProjectConflictResolutionDlg_AnotherUserAddedThis
    {
      get
      {
        return Resources.GetResourceString("PortalProjectConflictResolutionDlg_AnotherUserAddedThis");
      }
    }
  }
}
