namespace ArcGIS.Desktop.Framework.Properties {
using System;
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
internal class Resources {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    private static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.Equals(null, resourceMan)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Framework.Properties.Resources", typeof(Resources).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
        
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    private static string GetResourceString(string key, params string[] tokens) {
      global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
      string str = ResourceManager.GetString(key, culture);
      for (int i = 0; i < tokens.Length; i += 2) {
        str = str.Replace(tokens[i], tokens[i + 1]);
      }
      if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
        try {
          str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
        }
        catch {}
      }        
      return str;
    }

    public static string About {
      get {
        return GetResourceString("About");
      }
    }
    
    public static string Acknowledgements {
      get {
        return GetResourceString("Acknowledgements");
      }
    }

    public static string ViewDetails {
      get {
        return GetResourceString("ViewDetails");
      }
    }

    public static string AddInTab_Caption {
      get {
        return GetResourceString("AddInTab_Caption");
      }
    }

    public static string AppName {
      get {
        return GetResourceString("AppName");
      }
    }
    
    public static string AppTitle {
      get {
        return GetResourceString("AppTitle");
      }
    }
    
    public static string Cancel {
      get {
        return GetResourceString("Cancel");
      }
    }
    
    public static string Canceling {
      get {
        return GetResourceString("Canceling");
      }
    }
    
    public static string Category_All {
      get {
        return GetResourceString("Category_All");
      }
    }
    
    public static string Category_AllGrouped {
      get {
        return GetResourceString("Category_AllGrouped");
      }
    }
    
    public static string CheckForUpdates {
      get {
        return GetResourceString("CheckForUpdates");
      }
    }
    
    public static string CommitChanges {
      get {
        return GetResourceString("CommitChanges");
      }
    }
    
    public static string CommitChangesTitle {
      get {
        return GetResourceString("CommitChangesTitle");
      }
    }
    
    public static string Copyright {
      get {
        return GetResourceString("Copyright");
      }
    }
    
    public static string DockPaneKeyTip {
      get {
        return GetResourceString("DockPaneKeyTip");
      }
    }
    
    public static string DownloadNow {
      get {
        return GetResourceString("DownloadNow");
      }
    }
    
    public static string ERROR_NoToolTip {
      get {
        return GetResourceString("ERROR_NoToolTip");
      }
    }
    
    public static string ERROR_TypeNotFound {
      get {
        return GetResourceString("ERROR_TypeNotFound");
      }
    }
    
    public static string Exclamation {
      get {
        return GetResourceString("Exclamation");
      }
    }
    
    public static string FolderBrowserDialogNoRootFolder {
      get {
        return GetResourceString("FolderBrowserDialogNoRootFolder");
      }
    }
    
    public static string ForMoreInfo {
      get {
        return GetResourceString("ForMoreInfo");
      }
    }
    
    public static string ID {
      get {
        return GetResourceString("ID");
      }
    }
    
    public static string InvalidDelegateRerefenceTypeException {
      get {
        return GetResourceString("InvalidDelegateRerefenceTypeException");
      }
    }
    
    public static string InvalidPages {
      get {
        return GetResourceString("InvalidPages");
      }
    }
    
    public static string InvalidPagesTitle {
      get {
        return GetResourceString("InvalidPagesTitle");
      }
    }
    
    public static string LoadingMsg {
      get {
        return GetResourceString("LoadingMsg");
      }
    }
    
    public static string LoadingMsgNoFmt {
      get {
        return GetResourceString("LoadingMsgNoFmt");
      }
    }
    
    public static string NeedHelp {
      get {
        return GetResourceString("NeedHelp");
      }
    }
    
    public static string NoRedo {
      get {
        return GetResourceString("NoRedo");
      }
    }
    
    public static string NoInternetConnection {
      get {
        return GetResourceString("NoInternetConnection");
      }
    }

    public static string NotConnected {
      get {
        return GetResourceString("NotConnected");
      }
    }
    
    public static string NoUndo {
      get {
        return GetResourceString("NoUndo");
      }
    }
    
    public static string PageCount {
      get {
        return GetResourceString("PageCount");
      }
    }
    
    public static string PaneKeyTip {
      get {
        return GetResourceString("PaneKeyTip");
      }
    }
    
    public static string ProductInfo {
      get {
        return GetResourceString("ProductInfo");
      }
    }
    
    public static string RedoAction_p {
      get {
        return GetResourceString("RedoAction_p");
      }
    }
    
    public static string RedoAction_s {
      get {
        return GetResourceString("RedoAction_s");
      }
    }
    
    public static string ServiceUnavailable {
      get {
        return GetResourceString("ServiceUnavailable");
      }
    }
    
    public static string SoftwareUpdate {
      get {
        return GetResourceString("SoftwareUpdate");
      }
    }
    
    public static string ToggleButton_Off {
      get {
        return GetResourceString("ToggleButton_Off");
      }
    }
    
    public static string ToggleButton_On {
      get {
        return GetResourceString("ToggleButton_On");
      }
    }
    
    public static string UndoAction_p {
      get {
        return GetResourceString("UndoAction_p");
      }
    }
    
    public static string UndoAction_s {
      get {
        return GetResourceString("UndoAction_s");
      }
    }
    
    public static string VersionCopyright {
      get {
        return GetResourceString("VersionCopyright");
      }
    }
    
    public static string VersionCurrent {
      get {
        return GetResourceString("VersionCurrent");
      }
    }
    
    public static string VersionInfo {
      get {
        return GetResourceString("VersionInfo");
      }
    }
    
    public static string VersionUpdate {
      get {
        return GetResourceString("VersionUpdate");
      }
    }
    
    public static string ViewCopyright {
      get {
        return GetResourceString("ViewCopyright");
      }
    }

    public static string ClearHistory {
      get {
        return GetResourceString("ClearHistory");
      }
    }

    public static string RescentSearch {
      get {
        return GetResourceString("RescentSearch");
      }
    }

    public static string UpdateAvailable {
      get {
        return GetResourceString("UpdateAvailable");
      }

    }

    public static string ShuttingDown {
      get {
        return GetResourceString("ShuttingDown");
      }
    }

    public static string AddToQAT {
      get {
        return GetResourceString("AddToQAT");
      }
    }

    public static string InvalidPage {
      get {
        return GetResourceString("InvalidPage");
      }
    }

    public static string Initializing {
      get {
        return GetResourceString("Initializing");
      }
    }

    public static string AddCommand {
      get {
        return GetResourceString("AddCommand");
      }
    }

    public static string AllCommands {
      get {
        return GetResourceString("AllCommands");
      }
    }

    public static string ChooseCommandsFrom {
      get {
        return GetResourceString("ChooseCommandsFrom");
      }
    }

    public static string Customizations {
      get {
        return GetResourceString("Customizations");
      }
    }

    public static string CustomizeRibbon {
      get {
        return GetResourceString("CustomizeRibbon");
      }
    }

    public static string CustomizeQAT {
      get {
        return GetResourceString("CustomizeQAT");
      }
    }

    public static string DamlIDs {
      get {
        return GetResourceString("DamlIDs");
      }
    }

    public static string LearnMoreCustRibbon {
      get {
        return GetResourceString("LearnMoreCustRibbon");
      }
    }

    public static string LearnMoreCustQAT {
      get {
        return GetResourceString("LearnMoreCustQAT");
      }
    }

    public static string ListOfTabs {
      get {
        return GetResourceString("ListOfTabs");
      }
    }

    public static string PopularCommands {
      get {
        return GetResourceString("PopularCommands");
      }
    }

    public static string PopularGPTools {
      get {
        return GetResourceString("PopularGPTools");
      }
    }

    public static string AllGPTools {
      get {
        return GetResourceString("AllGPTools");
      }
    }

    public static string NewGroup {
      get {
        return GetResourceString("NewGroup");
      }
    }

    public static string NewTab {
      get {
        return GetResourceString("NewTab");
      }
    }

    public static string Remove {
      get {
        return GetResourceString("Remove");
      }
    }

    public static string RemoveCommand {
      get {
        return GetResourceString("RemoveCommand");
      }
    }

    public static string Rename {
      get {
        return GetResourceString("Rename");
      }
    }

    public static string Reset {
      get {
        return GetResourceString("Reset");
      }
    }

    public static string ResetAll {
      get {
        return GetResourceString("ResetAll");
      }
    }

    public static string ResetSelectedItem {
      get {
        return GetResourceString("ResetSelectedItem");
      }
    }

    public static string ShowIDs {
      get {
        return GetResourceString("ShowIDs");
      }
    }

    public static string ShowIDsTooltip {
      get {
        return GetResourceString("ShowIDsTooltip");
      }
    }

    public static string TwoInstances {
      get {
        return GetResourceString("TwoInstances");
      }
    }

    public static string CopyID {
      get {
        return GetResourceString("CopyID");
      }
    }
    
    public static string ExtendedCaption {
      get {
        return GetResourceString("ExtendedCaption");
      }
    }
    
    public static string CancelButtonText {
      get {
        return GetResourceString("CancelButtonText");
      }
    }
    
    public static string NoButtonText {
      get {
        return GetResourceString("NoButtonText");
      }
    }
    
    public static string OkButtonText {
      get {
        return GetResourceString("OkButtonText");
      }
    }
    
    public static string YesButtonText {
      get {
        return GetResourceString("YesButtonText");
      }
    }
    
    public static string LicenseRequired {
      get {
        return GetResourceString("LicenseRequired");
      }
    }

    public static string AddInManager {
      get {
        return GetResourceString("AddInManager");
      }
    }
    
    public static string AddIns {
      get {
        return GetResourceString("AddIns");
      }
    }

    public static string Close {
      get {
        return GetResourceString("Close");
      }
    }
    
    public static string CreatedBy {
      get {
        return GetResourceString("CreatedBy");
      }
    }
    
    public static string Date {
      get {
        return GetResourceString("Date");
      }
    }
    
    public static string DeleteAddIn {
      get {
        return GetResourceString("DeleteAddIn");
      }
    }
    
    public static string DigitalSignature {
      get {
        return GetResourceString("DigitalSignature");
      }
    }
    
    public static string MyAddIns {
      get {
        return GetResourceString("MyAddIns");
      }
    }

    public static string Options {
      get {
        return GetResourceString("Options");
      }
    }

    public static string SharedAddIns {
      get {
        return GetResourceString("SharedAddIns");
      }
    }

    public static string Version {
      get {
        return GetResourceString("Version");
      }
    }

    public static string Apply {
      get {
        return GetResourceString("Apply");
      }
    }

    public static string LeastSecure {
      get {
        return GetResourceString("LeastSecure");
      }
    }

    public static string MediumSecure {
      get {
        return GetResourceString("MediumSecure");
      }
    }

    public static string MostSecure {
      get {
        return GetResourceString("MostSecure");
      }
    }

    public static string UnknownGroupName {
      get {
        return GetResourceString("UnknownGroupName");
      }
    }

    public static string UnableToDelete {
      get {
        return GetResourceString("UnableToDelete");
      }
    }

    public static string AddTags {
      get {
        return GetResourceString("AddTags");
      }
    }

    public static string CmdAlreadyExistsInGroup {
      get {
        return GetResourceString("CmdAlreadyExistsInGroup");
      }
    }

    public static string CmdOnlyInCustomGroup {
      get {
        return GetResourceString("CmdOnlyInCustomGroup");
      }
    }

    public static string NoCmdSelected {
      get {
        return GetResourceString("NoCmdSelected");
      }
    }

    public static string NoDeleteTabs {
      get {
        return GetResourceString("NoDeleteTabs");
      }
    }

    public static string NoTargetGroup {
      get {
        return GetResourceString("NoTargetGroup");
      }
    }
    
    public static string CheckingForUpdates
    {
        get
        {
            return GetResourceString("CheckingForUpdates");
        }
    }
    public static string Downloading
    {
        get
        {
            return GetResourceString("Downloading");
        }
    }

    public static string UnknownControlName {
      get {
        return GetResourceString("UnknownControlName");
      }
    }
    
    public static string BlockedCheckingForUpdates {
      get {
        return GetResourceString("BlockedCheckingForUpdates");
      }
    }
    
    public static string DisplayName {
      get {
        return GetResourceString("DisplayName");
      }
    }
    
    public static string DigitalSig_Authenticated {
      get {
        return GetResourceString("DigitalSig_Authenticated");
      }
    }
    
    public static string DigitalSig_Invalid {
      get {
        return GetResourceString("DigitalSig_Invalid");
      }
    }
    
    public static string DigitalSig_None {
      get {
        return GetResourceString("DigitalSig_None");
      }
    }
    
    public static string DigitalSig_Untrusted {
      get {
        return GetResourceString("DigitalSig_Untrusted");
      }
    }
    
    public static string Location {
      get {
        return GetResourceString("Location");
      }
    }
    
    public static string NoAddIns {
      get {
        return GetResourceString("NoAddIns");
      }
    }

    public static string LoginRequired {
      get {
        return GetResourceString("LoginRequired");
      }
    }
    
    public static string Download {
      get {
        return GetResourceString("Download");
      }
    }
    
    public static string AddFolder {
      get {
        return GetResourceString("AddFolder");
      }
    }

    public static string RemoveFolder {
      get {
        return GetResourceString("RemoveFolder");
      }
    }

    public static string SearchAddIns {
      get {
        return GetResourceString("SearchAddIns");
      }
    }

    public static string Search {
      get {
        return GetResourceString("Search");
      }
    }

    public static string MainTabs {
      get {
        return GetResourceString("MainTabs");
      }
    }

    public static string Unknown {
      get {
        return GetResourceString("Unknown");
      }
    }
    
    public static string StartupMetricsMessage {
      get {
        return GetResourceString("StartupMetricsMessage");
      }
    }
    
    public static string StartupMetricsTitle {
      get {
        return GetResourceString("StartupMetricsTitle");
      }
    }
    
    public static string CategoryName {
      get {
        return GetResourceString("CategoryName");
      }
    }
    
    public static string AddInTabKeyTip {
      get {
        return GetResourceString("AddInTabKeyTip");
      }
    }
    
    public static string SelectAddInCaption {
      get {
        return GetResourceString("SelectAddInCaption");
      }
    }

    public static string AddInChangesRequireRestart {
      get {
        return GetResourceString("AddInChangesRequireRestart");
      }
    }

    public static string BrowserNotAvailable {
      get {
        return GetResourceString("BrowserNotAvailable");
      }
    }

    public static string ResetCurrentPage {
      get {
        return GetResourceString("ResetCurrentPage");
      }
    }

    public static string ResetCaption {
      get {
        return GetResourceString("ResetCaption");
      }
    }

    public static string ResetPage {
      get {
        return GetResourceString("ResetPage");
      }
    }

    public static string ResetWarning {
      get {
        return GetResourceString("ResetWarning");
      }
    }

    public static string TargetVersion {
      get {
        return GetResourceString("TargetVersion");
      }
    }

    public static string InCompatible {
      get {
        return GetResourceString("InCompatible");
      }
    }

    public static string Infinity {
      get {
        return GetResourceString("Infinity");
      }
    }

    public static string Copy {
      get {
        return GetResourceString("Copy");
      }
    }

    public static string Cut {
      get {
        return GetResourceString("Cut");
      }
    }

    public static string Paste {
      get {
        return GetResourceString("Paste");
      }
    }

    public static string UpdateAlreadyRunning {
      get {
        return GetResourceString("UpdateAlreadyRunning");
      }
    }

    public static string LearnMore {
      get {
        return GetResourceString("LearnMore");
      }
    }

    public static string MessageBoxNag {
      get {
        return GetResourceString("MessageBoxNag");
      }
    }

    public static string SystemWarningText {
      get {
        return GetResourceString("SystemWarningText");
      }
    }

    public static string KB2533623Error
    {
        get
        {
            return GetResourceString("KB2533623Error");
        }
    }

    public static string GalleryCustomize_AddGroup {
      get {
        return GetResourceString("GalleryCustomize_AddGroup");
      }
    }

    public static string GalleryCustomize_DefaultTitle {
      get {
        return GetResourceString("GalleryCustomize_DefaultTitle");
      }
    }

    public static string GalleryCustomize_Delete {
      get {
        return GetResourceString("GalleryCustomize_Delete");
      }
    }

    public static string GalleryCustomize_Find {
      get {
        return GetResourceString("GalleryCustomize_Find");
      }
    }

    public static string GalleryCustomize_Groups {
      get {
        return GetResourceString("GalleryCustomize_Groups");
      }
    }

    public static string GalleryCustomize_Items {
      get {
        return GetResourceString("GalleryCustomize_Items");
      }
    }

    public static string GalleryCustomize_Move_Down {
      get {
        return GetResourceString("GalleryCustomize_Move_Down");
      }
    }

    public static string GalleryCustomize_Move_To {
      get {
        return GetResourceString("GalleryCustomize_Move_To");
      }
    }

    public static string GalleryCustomize_Move_Up {
      get {
        return GetResourceString("GalleryCustomize_Move_Up");
      }
    }

    public static string GalleryCustomize_NewGroup {
      get {
        return GetResourceString("GalleryCustomize_NewGroup");
      }
    }

    public static string GalleryCustomize_Rename {
      get {
        return GetResourceString("GalleryCustomize_Rename");
      }
    }

    public static string GalleryCustomize_Reset {
      get {
        return GetResourceString("GalleryCustomize_Reset");
      }
    }

    public static string LicenseError {
      get {
        return GetResourceString("LicenseError");
      }
    }

    public static string LicenseErrorTitle {
      get {
        return GetResourceString("LicenseErrorTitle");
      }
    }

    public static string LicenseErrorTitleLicensingWarning {
      get {
        return GetResourceString("LicenseErrorTitleLicensingWarning");
      }
    }

    public static string CorruptConfig {
      get {
        return GetResourceString("CorruptConfig");
      }
    }

    public static string Error {
      get {
        return GetResourceString("Error");
      }
    }

    public static string Unrecoverable {
      get {
        return GetResourceString("Unrecoverable");
      }
    }

    public static string LearnMoreAddIns {
      get {
        return GetResourceString("LearnMoreAddIns");
      }
    }

    public static string DismissAll {
      get {
        return GetResourceString("DismissAll");
      }
    }

    public static string CheckForNotification {
      get {
        return GetResourceString("CheckForNotification");
      }
    }

    public static string DisableNotifications {
      get {
        return GetResourceString("DisableNotifications");
      }
    }

    public static string Notification1Hour {
      get {
        return GetResourceString("Notification1Hour");
      }
    }

    public static string Notification2Hour {
      get {
        return GetResourceString("Notification2Hour");
      }
    }

    public static string NotificationCurrentSession {
      get {
        return GetResourceString("NotificationCurrentSession");
      }
    }

    public static string NotificationProperties {
      get {
        return GetResourceString("NotificationProperties");
      }
    }

    public static string NotificationAlwaysDismiss {
      get {
        return GetResourceString("NotificationAlwaysDismiss");
      }
    }

    public static string NotficationDetails {
      get {
        return GetResourceString("NotficationDetails");
      }
    }

    public static string NotificationLessDetails {
      get {
        return GetResourceString("NotificationLessDetails");
      }
    }

    public static string Application {
      get {
        return GetResourceString("Application");
      }
    }

    public static string Project {
      get {
        return GetResourceString("Project");
      }
    }

    public static string AcceleratorInUse {
      get {
        return GetResourceString("AcceleratorInUse");
      }
    }

    public static string MultiAcceleratorInUse {
      get {
        return GetResourceString("MultiAcceleratorInUse");
      }
    }

    public static string Accelerator {
      get {
        return GetResourceString("Accelerator");
      }
    }

    public static string Finish {
      get {
        return GetResourceString("Finish");
      }
    }

    public static string Next {
      get {
        return GetResourceString("Next");
      }
    }

    public static string Previous {
      get {
        return GetResourceString("Previous");
      }
    }

    public static string PageButton {
      get {
        return GetResourceString("PageButton");
      }
    }

    public static string PageButtonClickConfirmation {
      get {
        return GetResourceString("PageButtonClickConfirmation");
      }
    }

    public static string Add {
      get {
        return GetResourceString("Add");
      }
    }

    public static string Delete {
      get {
        return GetResourceString("Delete");
      }
    }

    public static string DeleteAll {
      get {
        return GetResourceString("DeleteAll");
      }
    }

    public static string Dictionary {
      get {
        return GetResourceString("Dictionary");
      }
    }

    public static string Words {
      get {
        return GetResourceString("Words");
      }
    }

    public static string SpellCheckEditWordList {
      get {
        return GetResourceString("SpellCheckEditWordList");
      }
    }

    public static string SpellChecking {
      get {
        return GetResourceString("SpellChecking");
      }
    }

    public static string SpellCheckingEnable {
      get {
        return GetResourceString("SpellCheckingEnable");
      }
    }

    public static string SpellCheckLanguage {
      get {
        return GetResourceString("SpellCheckLanguage");
      }
    }

    public static string DictionaryAdd {
      get {
        return GetResourceString("DictionaryAdd");
      }
    }

    public static string DictionaryIgnore {
      get {
        return GetResourceString("DictionaryIgnore");
      }
    }

    public static string GPTools {
      get {
        return GetResourceString("GPTools");
      }
    }

    public static string DeletedAddIn {
      get {
        return GetResourceString("DeletedAddIn");
      }
    }

    public static string Deleted {
      get {
        return GetResourceString("Deleted");
      }
    }

    public static string DictionaryLearnMore {
      get {
        return GetResourceString("DictionaryLearnMore");
      }
    }

    public static string MemoryWarning {
      get {
        return GetResourceString("MemoryWarning");
      }
    }

    public static string WPFRenderingWarning {
      get {
        return GetResourceString("WPFRenderingWarning");
      }
    }

    public static string ClipboardWarning {
      get {
        return GetResourceString("ClipboardWarning");
      }
    }

    public static string ExportCustomizations {
      get {
        return GetResourceString("ExportCustomizations");
      }
    }

    public static string ImportCustomizations {
      get {
        return GetResourceString("ImportCustomizations");
      }
    }

    public static string ImportExport {
      get {
        return GetResourceString("ImportExport");
      }
    }

    public static string OverwriteCustomizations {
      get {
        return GetResourceString("OverwriteCustomizations");
      }
    }

    public static string ExportCustomizationsFile {
      get {
        return GetResourceString("ExportCustomizationsFile");
      }
    }

    public static string ImportCustomizationsTitle {
      get {
        return GetResourceString("ImportCustomizationsTitle");
      }
    }

    public static string ImportExportTip {
      get {
        return GetResourceString("ImportExportTip");
      }
    }

    public static string ImportOrExport {
      get {
        return GetResourceString("ImportOrExport");
      }
    }

    public static string NewTabContextual {
      get {
        return GetResourceString("NewTabContextual");
      }
    }

    public static string NewTabContextualTip {
      get {
        return GetResourceString("NewTabContextualTip");
      }
    }

    public static string NewTabTip {
      get {
        return GetResourceString("NewTabTip");
      }
    }

    public static string NewTabTooltipDisabled {
      get {
        return GetResourceString("NewTabTooltipDisabled");
      }
    }

    public static string NewTabContextualTooltipDisabled {
      get {
        return GetResourceString("NewTabContextualTooltipDisabled");
      }
    }

    public static string SyntaxEditorShowLineNumbers {
      get {
        return GetResourceString("SyntaxEditorShowLineNumbers");
      }
    }

    public static string Custom {
      get {
        return GetResourceString("Custom");
      }
    }

    public static string EueiRegionAmerica {
      get {
        return GetResourceString("EueiRegionAmerica");
      }
    }

    public static string EueiRegionEU {
      get {
        return GetResourceString("EueiRegionEU");
      }
    }

    public static string AssignDisabledTooltip {
      get {
        return GetResourceString("AssignDisabledTooltip");
      }
    }

    public static string AdminLock {
      get {
        return GetResourceString("AdminLock");
      }
    }
    public static string SelectFolder
    {
        get
        {
            return GetResourceString("SelectFolder");
        }
    }

    public static string TellMeHint {
      get {
        return GetResourceString("TellMeHint");
      }
    }

    public static string TellMeCtrl
    {
        get
        {
            return GetResourceString("TellMeCtrl");
        }
    }
    public static string ImproveSearchWindowTitle { 
       get { 
          return GetResourceString("ImproveSearchWindowTitle"); 
       } 
    }

    public static string TimeZoneUnknown { 
       get { 
          return GetResourceString("TimeZoneUnknown"); 
       } 
    }

    public static string QuaneniaNextPane { 
       get { 
          return GetResourceString("QuaneniaNextPane"); 
       } 
    }

    public static string ProjectButton { 
       get { 
          return GetResourceString("ProjectButton"); 
       } 
    }

    public static string CommandSearchHelpCaption {
      get {
        return GetResourceString("CommandSearchHelpCaption");
      }
    }

    public static string CommandSearchHelpLabel {
      get {
        return GetResourceString("CommandSearchHelpLabel");
      }
    }

    public static string CommandSearchNoResult {
      get {
        return GetResourceString("CommandSearchNoResult");
      }
    }

    public static string CommandSearchRecentLabel {
      get {
        return GetResourceString("CommandSearchRecentLabel");
      }
    }

    public static string CommandSearchSuggestionLabel {
      get {
        return GetResourceString("CommandSearchSuggestionLabel");
      }
    }

    public static string CommandSearchNoHelp {
      get {
        return GetResourceString("CommandSearchNoHelp");
      }
    }

    public static string CommandSearchNoHelpTitle {
      get {
        return GetResourceString("CommandSearchNoHelpTitle");
      }
    }

    public static string CommandSearchTooltip_Backstage {
      get {
        return GetResourceString("CommandSearchTooltip_Backstage");
      }
    }

    public static string CommandSearchTooltip_PropertyPage {
      get {
        return GetResourceString("CommandSearchTooltip_PropertyPage");
      }
    }

    public static string CommandSearchTooltip_PropertySheet {
      get {
        return GetResourceString("CommandSearchTooltip_PropertySheet");
      }
    }

    public static string CommandSearchCaption_Backstage {
      get {
        return GetResourceString("CommandSearchCaption_Backstage");
      }
    }

    public static string WebViewRuntimeMsg {
      get {
        return GetResourceString("WebViewRuntimeMsg");
      }
    }

    public static string WebViewUnmatchedVersionMsg {
      get {
        return GetResourceString("WebViewUnmatchedVersionMsg");
      }
    }

    public static string ViewHelp {
      get {
        return GetResourceString("ViewHelp");
      }
    }

    public static string BurgerMenuCaption {
      get {
        return GetResourceString("BurgerMenuCaption");
      }
    }


    public static string CommandSearchMoreResultsLabel {
      get {
        return GetResourceString("CommandSearchMoreResultsLabel");
      }
    }

    public static string CommandSearchNoResultsLabel {
      get {
        return GetResourceString("CommandSearchNoResultsLabel");
      }
    }

    public static string Clear {
      get {
        return GetResourceString("Clear");
      }
    }

    public static string Function
    {
        get
        {
            return GetResourceString("Function");
        }
    }
    public static string FunctionTip
    {
        get
        {
            return GetResourceString("FunctionTip");
        }
    }
    public static string HangDuration
    {
        get
        {
            return GetResourceString("HangDuration");
        }
    }
    public static string HangDurationTip
    {
        get
        {
            return GetResourceString("HangDurationTip");
        }
    }
    public static string HangLogCaption
    {
        get
        {
            return GetResourceString("HangLogCaption");
        }
    }
    public static string HangStart
    {
        get
        {
            return GetResourceString("HangStart");
        }
    }
    public static string HangStartTip
    {
        get
        {
            return GetResourceString("HangStartTip");
        }
    }
    public static string QueuedTime
    {
        get
        {
            return GetResourceString("QueuedTime");
        }
    }
    public static string QueuedTimeTip
    {
        get
        {
            return GetResourceString("QueuedTimeTip");
        }
    } 
    public static string ResumeTimeTip
    {
        get
        {
            return GetResourceString("ResumeTimeTip");
        }
    }
    public static string SequenceID
    {
        get
        {
            return GetResourceString("SequenceID");
        }
    }
    public static string SequenceIDTip
    {
        get
        {
            return GetResourceString("SequenceIDTip");
        }
    }

    public static string TaskID
    {
        get
        {
            return GetResourceString("TaskID");
        }
    }
    public static string IDTip
    {
        get
        {
            return GetResourceString("IDTip");
        }
    }
    public static string TaskLogCaption
    {
        get
        {
            return GetResourceString("TaskLogCaption");
        }
    }
    public static string TaskSeqNumber
    {
        get
        {
            return GetResourceString("TaskSeqNumber");
        }
    }
    public static string TaskSeqNumberTip
    {
        get
        {
            return GetResourceString("TaskSeqNumberTip");
        }
    }

    public static string TaskTime
    {
        get
        {
            return GetResourceString("TaskTime");
        }
    }
    public static string TaskTimeTip
    {
        get
        {
            return GetResourceString("TaskTimeTip");
        }
    }
    public static string TotalTime
    {
        get
        {
            return GetResourceString("TotalTime");
        }
    }
    public static string TotalTimeTip
    {
        get
        {
            return GetResourceString("TotalTimeTip");
        }
    }
    public static string WaitTime
    {
        get
        {
            return GetResourceString("WaitTime");
        }
    }
    public static string WaitTimeTip
    {
        get
        {
            return GetResourceString("WaitTimeTip");
        }
    }
    public static string DebugCaption
    {
        get
        {
            return GetResourceString("DebugCaption");
        }
    }
    public static string RefreshCaption
    {
        get
        {
            return GetResourceString("RefreshCaption");
        }
    }
    public static string AutoRefreshCaption
    {
        get
        {
            return GetResourceString("AutoRefreshCaption");
        }
    }
    public static string RefreshTooltip
    {
        get
        {
            return GetResourceString("RefreshTooltip");
        }
    }
    public static string FilterCaption
    {
        get
        {
            return GetResourceString("FilterCaption");
        }
    }
    public static string InformationCaption
    {
        get
        {
            return GetResourceString("InformationCaption");
        }
    }
    public static string WarningsCaption
    {
        get
        {
            return GetResourceString("WarningsCaption");
        }
    }
    public static string ClearLogContents
    {
        get
        {
            return GetResourceString("ClearLogContents");
        }
    }
    public static string Code
    {
        get
        {
            return GetResourceString("Code");
        }
    }
    public static string CopySelected
    {
        get
        {
            return GetResourceString("CopySelected");
        }
    }
    public static string Elapsed
    {
        get
        {
            return GetResourceString("Elapsed");
        }
    }
    public static string Entry
    {
        get
        {
            return GetResourceString("Entry");
        }
    }
    public static string Events
    {
        get
        {
            return GetResourceString("Events");
        }
    }
    public static string ThreadCaption
    {
        get
        {
            return GetResourceString("ThreadCaption");
        }
    }
    public static string TimeCaption
    {
        get
        {
            return GetResourceString("TimeCaption");
        }
    }
    public static string HTTPStartTimeCaption
    {
        get
        {
            return GetResourceString("HTTPStartTimeCaption");
        }
    }
    public static string HTTPTimeCaption
    {
        get
        {
            return GetResourceString("HTTPTimeCaption");
        }
    }

    public static string TypeCaption
    {
        get
        {
            return GetResourceString("TypeCaption");
        }
    }

    public static string ApplicationCounterInformation
    {
        get
        {
            return GetResourceString("ApplicationCounterInformation");
        }
    }

    public static string EventLogInformation
    {
        get
        {
            return GetResourceString("EventLogInformation");
        }
    }

    public static string TaskInformation
    {
        get
        {
            return GetResourceString("TaskInformation");
        }
    }

    public static string BackgroundGP
    {
        get
        {
            return GetResourceString("BackgroundGP");
        }
    }
    public static string BackgroundGP_Tooltip
    {
        get
        {
            return GetResourceString("BackgroundGP_Tooltip");
        }
    }
    public static string Counters
    {
        get
        {
            return GetResourceString("Counters");
        }
    }
    public static string Counters_Info
    {
        get
        {
            return GetResourceString("Counters_Info");
        }
    }
    public static string DiagnosticMonitorTitle
    {
        get
        {
            return GetResourceString("DiagnosticMonitorTitle");
        }
    }
    public static string ForegroundThread1_Tooltip
    {
        get
        {
            return GetResourceString("ForegroundThread1_Tooltip");
        }
    }
    public static string ForegroundThread2_Tooltip
    {
        get
        {
            return GetResourceString("ForegroundThread2_Tooltip");
        }
    }
    public static string ForegroundThread3_Tooltip
    {
        get
        {
            return GetResourceString("ForegroundThread3_Tooltip");
        }
    }
    public static string ForegroundThread4_Tooltip
    {
        get
        {
            return GetResourceString("ForegroundThread4_Tooltip");
        }
    }
    public static string ForegroundThreads
    {
        get
        {
            return GetResourceString("ForegroundThreads");
        }
    }
    public static string HighBackgroundThread1_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread1_Tooltip");
        }
    }
    public static string HighBackgroundThread2_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread2_Tooltip");
        }
    }
    public static string HighBackgroundThread3_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread3_Tooltip");
        }
    }
    public static string HighBackgroundThread4_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread4_Tooltip");
        }
    }
    public static string HighBackgroundThread5_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread5_Tooltip");
        }
    }
    public static string HighBackgroundThread6_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread6_Tooltip");
        }
    }
    public static string HighBackgroundThread7_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread7_Tooltip");
        }
    }
    public static string HighBackgroundThread8_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread8_Tooltip");
        }
    }
    public static string HighBackgroundThread9_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread9_Tooltip");
        }
    }
    public static string HighBackgroundThread10_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread10_Tooltip");
        }
    }
    public static string HighBackgroundThread11_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread11_Tooltip");
        }
    }
    public static string HighBackgroundThread12_Tooltip
    {
        get
        {
            return GetResourceString("HighBackgroundThread12_Tooltip");
        }
    }
    public static string HighBackgroundThreads
    {
        get
        {
            return GetResourceString("HighBackgroundThreads");
        }
    }
    public static string Log
    {
        get
        {
            return GetResourceString("Log");
        }
    }
    public static string Log_Info
    {
        get
        {
            return GetResourceString("Log_Info");
        }
    }

    public static string LowBackgroundThread1_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread1_Tooltip");
        }
    }
    public static string LowBackgroundThread2_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread2_Tooltip");
        }
    }
    public static string LowBackgroundThread3_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread3_Tooltip");
        }
    }
    public static string LowBackgroundThread4_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread4_Tooltip");
        }
    }
    public static string LowBackgroundThread5_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread5_Tooltip");
        }
    }
    public static string LowBackgroundThread6_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread6_Tooltip");
        }
    }
    public static string LowBackgroundThread7_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread7_Tooltip");
        }
    }
    public static string LowBackgroundThread8_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread8_Tooltip");
        }
    }
    public static string LowBackgroundThread9_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread9_Tooltip");
        }
    }
    public static string LowBackgroundThread10_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread10_Tooltip");
        }
    }
    public static string LowBackgroundThread11_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread11_Tooltip");
        }
    }
    public static string LowBackgroundThread12_Tooltip
    {
        get
        {
            return GetResourceString("LowBackgroundThread12_Tooltip");
        }
    }
    public static string LowBackgroundThreads
    {
        get
        {
            return GetResourceString("LowBackgroundThreads");
        }
    }
    public static string Miscellaneous
    {
        get
        {
            return GetResourceString("Miscellaneous");
        }
    }
    public static string SharedBackground
    {
        get
        {
            return GetResourceString("SharedBackground");
        }
    }
    public static string SharedBackground_Tooltip
    {
        get
        {
            return GetResourceString("SharedBackground_Tooltip");
        }
    }

    public static string Status_DockBusy
    {
        get
        {
            return GetResourceString("Status_DockBusy");
        }
    }
    public static string Status_DockBusy_Tooltip
    {
        get
        {
            return GetResourceString("Status_DockBusy_Tooltip");
        }
    }
    public static string Status_Feedback
    {
        get
        {
            return GetResourceString("Status_Feedback");
        }
    }
    public static string Status_Feedback_Tooltip
    {
        get
        {
            return GetResourceString("Status_Feedback_Tooltip");
        }
    }
    public static string Status_Geoprocessing
    {
        get
        {
            return GetResourceString("Status_Geoprocessing");
        }
    }
    public static string Status_Geoprocessing_Tooltip
    {
        get
        {
            return GetResourceString("Status_Geoprocessing_Tooltip");
        }
    }
    public static string Status_HTTP
    {
        get
        {
            return GetResourceString("Status_HTTP");
        }
    }
    public static string Status_HTTP_Info
    {
        get
        {
            return GetResourceString("Status_HTTP_Info");
        }
    }
    public static string Status_HTTP_Tooltip
    {
        get
        {
            return GetResourceString("Status_HTTP_Tooltip");
        }
    }
    public static string Status_Hung_Tooltip
    {
        get
        {
            return GetResourceString("Status_Hung_Tooltip");
        }
    }
    public static string Status_Resuming
    {
        get
        {
            return GetResourceString("Status_Resuming");
        }
    }
    public static string Status_Resuming_Tooltip
    {
        get
        {
            return GetResourceString("Status_Resuming_Tooltip");
        }
    }
    public static string Status_TaskBusy
    {
        get
        {
            return GetResourceString("Status_TaskBusy");
        }
    }
    public static string Status_TaskRate
    {
        get
        {
            return GetResourceString("Status_TaskRate");
        }
    }
    public static string Status_TaskRate_Tooltip
    {
        get
        {
            return GetResourceString("Status_TaskRate_Tooltip");
        }
    }
    public static string Status_Task_Tooltip
    {
        get
        {
            return GetResourceString("Status_Task_Tooltip");
        }
    }
    public static string Status_Unresponsive
    {
        get
        {
            return GetResourceString("Status_Unresponsive");
        }
    }
    public static string Status_ViewBusy
    {
        get
        {
            return GetResourceString("Status_ViewBusy");
        }
    }
    public static string Status_ViewBusy_Tooltip
    {
        get
        {
            return GetResourceString("Status_ViewBusy_Tooltip");
        }
    }
    public static string Status_Waiting
    {
        get
        {
            return GetResourceString("Status_Waiting");
        }
    }
    public static string Status_Waiting_Tooltip
    {
        get
        {
            return GetResourceString("Status_Waiting_Tooltip");
        }
    }
    public static string Tasks
    {
        get
        {
            return GetResourceString("Tasks");
        }
    }
    public static string Tasks_Info
    {
        get
        {
            return GetResourceString("Tasks_Info");
        }
    }
    public static string LicenseRequiredMultipleOR
    {
        get
        {
            return GetResourceString("LicenseRequiredMultipleOR");
        }
    }

    public static string AlwaysOnTop
    {
        get
        {
            return GetResourceString("AlwaysOnTop");
        }
    }

    public static string ResumeTime
    {
        get
        {
            return GetResourceString("ResumeTime");
        }
    }

    public static string Status
    {
        get
        {
            return GetResourceString("Status");
        }
    }

    public static string ShowMore
    {
        get
        {
            return GetResourceString("ShowMore");
        }
    }

    public static string WebView2ProcessFailedMsg
    {
        get
        {
            return GetResourceString("WebView2ProcessFailedMsg");
        }
    }

    public static string ScrollbarColumnLeft
    {
        get
        {
            return GetResourceString("ScrollbarColumnLeft");
        }
    }

    public static string ScrollbarColumnRight
    {
        get
        {
            return GetResourceString("ScrollbarColumnRight");
        }
    }

    public static string ScrollbarLineDown
    {
        get
        {
            return GetResourceString("ScrollbarLineDown");
        }
    }

    public static string ScrollbarLineUp
    {
        get
        {
            return GetResourceString("ScrollbarLineUp");
        }
    }

    public static string ScrollbarPageDown
    {
        get
        {
            return GetResourceString("ScrollbarPageDown");
        }
    }

    public static string ScrollbarPageLeft
    {
        get
        {
            return GetResourceString("ScrollbarPageLeft");
        }
    }

    public static string ScrollbarPageRight
    {
        get
        {
            return GetResourceString("ScrollbarPageRight");
        }
    }

    public static string ScrollbarPageUp
    {
        get
        {
            return GetResourceString("ScrollbarPageUp");
        }
    }

    public static string ScrollbarThumb
    {
        get
        {
            return GetResourceString("ScrollbarThumb");
        }
    }

    public static string ScrollbarThumbHorizontal
    {
        get
        {
            return GetResourceString("ScrollbarThumbHorizontal");
        }
    }

    public static string Commands
    {
        get
        {
            return GetResourceString("Commands");
        }
    }

    public static string Name
    {
        get
        {
            return GetResourceString("Name");
        }
    }

    public static string Save
    {
        get
        {
            return GetResourceString("Save");
        }
    }

    public static string ShortcutsAddNew
    {
        get
        {
            return GetResourceString("ShortcutsAddNew");
        }
    }

    public static string ShortcutsAlt
    {
        get
        {
            return GetResourceString("ShortcutsAlt");
        }
    }

    public static string ShortcutsCtrl
    {
        get
        {
            return GetResourceString("ShortcutsCtrl");
        }
    }

    public static string ShortcutsCurrent
    {
        get
        {
            return GetResourceString("ShortcutsCurrent");
        }
    }

    public static string ShortcutsEnable
    {
        get
        {
            return GetResourceString("ShortcutsEnable");
        }
    }

    public static string ShortcutsError
    {
        get
        {
            return GetResourceString("ShortcutsError");
        }
    }

    public static string ShortcutsGlobal
    {
        get
        {
            return GetResourceString("ShortcutsGlobal");
        }
    }

    public static string ShortcutsKeystroke
    {
        get
        {
            return GetResourceString("ShortcutsKeystroke");
        }
    }

    public static string ShortcutsMisc
    {
        get
        {
            return GetResourceString("ShortcutsMisc");
        }
    }

    public static string ShortcutsRemove
    {
        get
        {
            return GetResourceString("ShortcutsRemove");
        }
    }

    public static string ShortcutsResetAll
    {
        get
        {
            return GetResourceString("ShortcutsResetAll");
        }
    }

    public static string ShortcutsResetTable
    {
        get
        {
            return GetResourceString("ShortcutsResetTable");
        }
    }

    public static string ShortcutsResetTableTooltip
    {
        get
        {
            return GetResourceString("ShortcutsResetTableTooltip");
        }
    }

    public static string ShortcutsRestore
    {
        get
        {
            return GetResourceString("ShortcutsRestore");
        }
    }

    public static string ShortcutsSearchIDs
    {
        get
        {
            return GetResourceString("ShortcutsSearchIDs");
        }
    }

    public static string ShortcutsSearchKeystrokes
    {
        get
        {
            return GetResourceString("ShortcutsSearchKeystrokes");
        }
    }

    public static string ShortcutsShift
    {
        get
        {
            return GetResourceString("ShortcutsShift");
        }
    }

    public static string ShortcutsValidKey
    {
        get
        {
            return GetResourceString("ShortcutsValidKey");
        }
    }

    public static string ShortcutsValidKeySpecial
    {
        get
        {
            return GetResourceString("ShortcutsValidKeySpecial");
        }
    }

    public static string ShortcutsPressKey
    {
        get
        {
            return GetResourceString("ShortcutsPressKey");
        }
    }

    public static string ShortcutsHelp1
    {
        get
        {
            return GetResourceString("ShortcutsHelp1");
        }
    }

    public static string ShortcutsHelp2
    {
        get
        {
            return GetResourceString("ShortcutsHelp2");
        }
    }

    public static string ShortcutsHelp3
    {
        get
        {
            return GetResourceString("ShortcutsHelp3");
        }
    }

    public static string ShortcutsHelp4
    {
        get
        {
            return GetResourceString("ShortcutsHelp4");
        }
    }

    public static string ShortcutsHelpTitle
    {
        get
        {
            return GetResourceString("ShortcutsHelpTitle");
        }
    }

    public static string ShortcutsConflictWarning
    {
        get
        {
            return GetResourceString("ShortcutsConflictWarning");
        }
    }

    public static string ShortcutsAddNewShortcutTip
    {
        get
        {
            return GetResourceString("ShortcutsAddNewShortcutTip");
        }
    }

    public static string AltKey
    {
        get
        {
            return GetResourceString("AltKey");
        }
    }

    public static string CtrlKey
    {
        get
        {
            return GetResourceString("CtrlKey");
        }
    }

    public static string ShortcutsAdvanced
    {
        get
        {
            return GetResourceString("ShortcutsAdvanced");
        }
    }

    public static string DiagnosticProperties
    {
        get
        {
            return GetResourceString("DiagnosticProperties");
        }
    }

    public static string Diagnostic_Info
    {
        get
        {
            return GetResourceString("Diagnostic_Info");
        }
    }

    public static string NameCaption
    {
        get
        {
            return GetResourceString("NameCaption");
        }
    }

    public static string ValueCaption
    {
        get
        {
            return GetResourceString("ValueCaption");
        }
    }

    public static string URLCaption
    {
        get
        {
            return GetResourceString("URLCaption");
        }
    }

    public static string InfoButton
    {
        get
        {
            return GetResourceString("InfoButton");
        }
    }

    public static string TellMeHintPlain
    {
        get
        {
            return GetResourceString("TellMeHintPlain");
        }
    }

    public static string ShortcutsTitle
    {
        get
        {
            return GetResourceString("ShortcutsTitle");
        }
    }

    public static string URLWarning
    {
        get
        {
            return GetResourceString("URLWarning");
        }
    }

    public static string DateTimePickerNow
    {
        get
        {
            return GetResourceString("DateTimePickerNow");
        }
    }

    public static string DateTimePickerToday
    {
        get
        {
            return GetResourceString("DateTimePickerToday");
        }
    }

    public static string DateTimePickerCurrentTimeZoneFormat
    {
        get
        {
            return GetResourceString("DateTimePickerCurrentTimeZoneFormat");
        }
    }

    public static string DateTimePickerDateAndTime
    {
        get
        {
            return GetResourceString("DateTimePickerDateAndTime");
        }
    }

    public static string DateTimePickerDate
    {
        get
        {
            return GetResourceString("DateTimePickerDate");
        }
    }

    public static string DateTimePickerTime
    {
        get
        {
            return GetResourceString("DateTimePickerTime");
        }
    }

    public static string DateTimePickerMapTimeZone
    {
        get
        {
            return GetResourceString("DateTimePickerMapTimeZone");
        }
    }

    public static string DateTimePickerMapTimeOffset
    {
        get
        {
            return GetResourceString("DateTimePickerMapTimeOffset");
        }
    }

    public static string ShortcutsReadOnly
    {
        get
        {
            return GetResourceString("ShortcutsReadOnly");
        }
    }

    public static string ShortcutsLocalDuplicate
    {
        get
        {
            return GetResourceString("ShortcutsLocalDuplicate");
        }
    }

    public static string ShortcutsAssign
    {
        get
        {
            return GetResourceString("ShortcutsAssign");
        }
    }

    public static string ShortcutsModifierRequired
    {
        get
        {
            return GetResourceString("ShortcutsModifierRequired");
        }
    }

    public static string ShortcutsGlobalDescription
    {
        get
        {
            return GetResourceString("ShortcutsGlobalDescription");
        }
    }

    public static string ShortcutsMissingKey
    {
        get
        {
            return GetResourceString("ShortcutsMissingKey");
        }
    }

    public static string PaneCount
    {
        get
        {
            return GetResourceString("PaneCount");
        }
    }

    public static string ActiveViewStates
    {
        get
        {
            return GetResourceString("ActiveViewStates");
        }
    }

    public static string AppStates
    {
        get
        {
            return GetResourceString("AppStates");
        }
    }

    public static string States
    {
        get
        {
            return GetResourceString("States");
        }
    }

    public static string States_Info
    {
        get
        {
            return GetResourceString("States_Info");
        }
    }

    public static string CopyCmdIDCaption
    {
        get
        {
            return GetResourceString("CopyCmdIDCaption");
        }
    }

    public static string CopyCmdIDTooltip
    {
        get
        {
            return GetResourceString("CopyCmdIDTooltip");
        }
    }

    public static string F1Help
    {
        get
        {
            return GetResourceString("F1Help");
        }
    }

    public static string UIScreenTipDisabledTitle
    {
        get
        {
            return GetResourceString("UIScreenTipDisabledTitle");
        }
    }

    public static string ShortcutsNoResult
    {
        get
        {
            return GetResourceString("ShortcutsNoResult");
        }
    }

    public static string ShortcutsLearnMore
    {
        get
        {
            return GetResourceString("ShortcutsLearnMore");
        }
    }

    public static string ShortcutsInvalidType
    {
        get
        {
            return GetResourceString("ShortcutsInvalidType");
        }
    }

    public static string ShortcutsConfigure
    {
        get
        {
            return GetResourceString("ShortcutsConfigure");
        }
    }

    public static string InvalidCondition
    {
        get
        {
            return GetResourceString("InvalidCondition");
        }
    }

    public static string ClearButtonText
    {
        get
        {
            return GetResourceString("ClearButtonText");
        }
    }

    public static string CustomSort
    {
        get
        {
            return GetResourceString("CustomSort");
        }
    }

    public static string FieldColumnHeader
    {
        get
        {
            return GetResourceString("FieldColumnHeader");
        }
    }

    public static string SortAscending
    {
        get
        {
            return GetResourceString("SortAscending");
        }
    }

    public static string SortColumnHeader
    {
        get
        {
            return GetResourceString("SortColumnHeader");
        }
    }

    public static string SortDescending
    {
        get
        {
            return GetResourceString("SortDescending");
        }
    }

    public static string SortNone
    {
        get
        {
            return GetResourceString("SortNone");
        }
    }

    public static string CaseSensitive
    {
        get
        {
            return GetResourceString("CaseSensitive");
        }
    }

    public static string AddInDelete
    {
        get
        {
            return GetResourceString("AddInDelete");
        }
    }

    public static string AddInDeleteTitle
    {
        get
        {
            return GetResourceString("AddInDeleteTitle");
        }
    }

    public static string ShortcutsSaveAsPDF
    {
        get
        {
            return GetResourceString("ShortcutsSaveAsPDF");
        }
    }

    public static string ShortcutsPrintTitle
    {
        get
        {
            return GetResourceString("ShortcutsPrintTitle");
        }
    }

    public static string SemanticSearchDesc
    {
        get
        {
            return GetResourceString("SemanticSearchDesc");
        }
    }

    public static string SemanticSearchDisabledDesc
    {
        get
        {
            return GetResourceString("SemanticSearchDisabledDesc");
        }
    }

    public static string SemanticSearchHeader
    {
        get
        {
            return GetResourceString("SemanticSearchHeader");
        }
    }

    public static string Reinitializing
    {
        get
        {
            return GetResourceString("Reinitializing");
        }
    }

    public static string HttpDecodeParams
    {
        get
        {
            return GetResourceString("HttpDecodeParams");
        }
    }

    public static string HttpDecodeResponse
    {
        get
        {
            return GetResourceString("HttpDecodeResponse");
        }
    }

    public static string HttpDecodeParamCaption
    {
        get
        {
            return GetResourceString("HttpDecodeParamCaption");
        }
    }

    public static string HttpDecodeParamValueCaption
    {
        get
        {
            return GetResourceString("HttpDecodeParamValueCaption");
        }
    }

    public static string HttpSelectedAddress
    {
        get
        {
            return GetResourceString("HttpSelectedAddress");
        }
    }

    public static string ContentType
    {
        get
        {
            return GetResourceString("ContentType");
        }
    }

    public static string IncompleteHttpResponse
    {
        get
        {
            return GetResourceString("IncompleteHttpResponse");
        }
    }

    public static string NoHttpResponse
    {
        get
        {
            return GetResourceString("NoHttpResponse");
        }
    }

    public static string DisabledDownloadInfo
    {
        get
        {
            return GetResourceString("DisabledDownloadInfo");
        }
    }

    public static string RestrictedMessage
    {
        get
        {
            return GetResourceString("RestrictedMessage");
        }
    }

    public static string RestrictedMessageInfo
    {
        get
        {
            return GetResourceString("RestrictedMessageInfo");
        }
    }

    public static string SearchNoResult
    {
        get
        {
            return GetResourceString("SearchNoResult");
        }
    }

    public static string ConfirmationCaption
    {
        get
        {
            return GetResourceString("ConfirmationCaption");
        }
    }

    public static string LockCaption
    {
        get
        {
            return GetResourceString("LockCaption");
        }
    }

    public static string WarningCaption
    {
        get
        {
            return GetResourceString("WarningCaption");
        }
    }

    public static string ErrorCaption
    {
        get
        {
            return GetResourceString("ErrorCaption");
        }
    }

    public static string ClearAll
    {
        get
        {
            return GetResourceString("ClearAll");
        }
    }

    public static string SelectedCountText
    {
        get
        {
            return GetResourceString("SelectedCountText");
        }
    }

    public static string PaneStateCreate
    {
        get
        {
            return GetResourceString("PaneStateCreate");
        }
    }

    public static string PaneStateEdit
    {
        get
        {
            return GetResourceString("PaneStateEdit");
        }
    }

    public static string PaneStateNameError
    {
        get
        {
            return GetResourceString("PaneStateNameError");
        }
    }

    public static string PaneStateNameExists
    {
        get
        {
            return GetResourceString("PaneStateNameExists");
        }
    }

    public static string PaneStateNameAlreadyExists
    {
        get
        {
            return GetResourceString("PaneStateNameAlreadyExists");
        }
    }

    public static string PaneStateNewTitle
    {
        get
        {
            return GetResourceString("PaneStateNewTitle");
        }
    }

    public static string Update
    {
        get
        {
            return GetResourceString("Update");
        }
    }

    public static string Default
    {
        get
        {
            return GetResourceString("Default");
        }
    }

    public static string Edit
    {
        get
        {
            return GetResourceString("Edit");
        }
    }

    public static string New
    {
        get
        {
            return GetResourceString("New");
        }
    }

    public static string PaneStateModify
    {
        get
        {
            return GetResourceString("PaneStateModify");
        }
    }

    public static string PaneStateNew
    {
        get
        {
            return GetResourceString("PaneStateNew");
        }
    }

    public static string PaneStateRemove
    {
        get
        {
            return GetResourceString("PaneStateRemove");
        }
    }

    public static string PaneStateRename
    {
        get
        {
            return GetResourceString("PaneStateRename");
        }
    }

    public static string PaneStateUpdate
    {
        get
        {
            return GetResourceString("PaneStateUpdate");
        }
    }

    public static string PaneStateTooltip
    {
        get
        {
            return GetResourceString("PaneStateTooltip");
        }
    }

    public static string PaneStateEditTitle
    {
        get
        {
            return GetResourceString("PaneStateEditTitle");
        }
    }

    public static string DeleteAllSearches
    {
        get
        {
            return GetResourceString("DeleteAllSearches");
        }
    }

    public static string TaskStatusCancelled
    {
        get
        {
            return GetResourceString("TaskStatusCancelled");
        }
    }

    public static string TaskStatusCompleted
    {
        get
        {
            return GetResourceString("TaskStatusCompleted");
        }
    }

    public static string TaskStatusExecuting
    {
        get
        {
            return GetResourceString("TaskStatusExecuting");
        }
    }

    public static string TaskStatusFaulted
    {
        get
        {
            return GetResourceString("TaskStatusFaulted");
        }
    }

    public static string TaskStatusQueued
    {
        get
        {
            return GetResourceString("TaskStatusQueued");
        }
    }

    public static string TaskStatusWaitingForActivation
    {
        get
        {
            return GetResourceString("TaskStatusWaitingForActivation");
        }
    }

    public static string TaskStatusWaitingForChildrenToComplete
    {
        get
        {
            return GetResourceString("TaskStatusWaitingForChildrenToComplete");
        }
    }

    public static string ExecuteStatusTip
    {
        get
        {
            return GetResourceString("ExecuteStatusTip");
        }
    }

    public static string SheetInvalidWarning
    {
        get
        {
            return GetResourceString("SheetInvalidWarning");
        }
    }

    public static string CodeEditorActionChangeAllLabel
    {
        get
        {
            return GetResourceString("CodeEditorActionChangeAllLabel");
        }
    }

    public static string CodeEditorActionCommandPaletteLabel
    {
        get
        {
            return GetResourceString("CodeEditorActionCommandPaletteLabel");
        }
    }

    public static string CodeEditorActionFontZoomInLabel
    {
        get
        {
            return GetResourceString("CodeEditorActionFontZoomInLabel");
        }
    }

    public static string CodeEditorActionFontZoomOutLabel
    {
        get
        {
            return GetResourceString("CodeEditorActionFontZoomOutLabel");
        }
    }

    public static string CodeEditorActionFormatDocumentLabel
    {
        get
        {
            return GetResourceString("CodeEditorActionFormatDocumentLabel");
        }
    }

    public static string DateTimePickerCalendar
    {
        get
        {
            return GetResourceString("DateTimePickerCalendar");
        }
    }

    public static string DateTimePickerTimeZone
    {
        get
        {
            return GetResourceString("DateTimePickerTimeZone");
        }
    }

    public static string ExportTooltipPendingEdits
    {
        get
        {
            return GetResourceString("ExportTooltipPendingEdits");
        }
    }

    public static string ExportTooltipNoCustomizations
    {
        get
        {
            return GetResourceString("ExportTooltipNoCustomizations");
        }
    }

    public static string CreateMiniDumpTooltip
    {
        get
        {
            return GetResourceString("CreateMiniDumpTooltip");
        }
    }

    public static string CreateFullDumpTooltip
    {
        get
        {
            return GetResourceString("CreateFullDumpTooltip");
        }
    }

    public static string CreateMiniDumpCaption
    {
        get
        {
            return GetResourceString("CreateMiniDumpCaption");
        }
    }

    public static string CreateFullDumpCaption
    {
        get
        {
            return GetResourceString("CreateFullDumpCaption");
        }
    }

    public static string CreateDumpWindowStatus_Finish
    {
        get
        {
            return GetResourceString("CreateDumpWindowStatus_Finish");
        }
    }

    public static string CreateDumpWindowStatus_Start
    {
        get
        {
            return GetResourceString("CreateDumpWindowStatus_Start");
        }
    }

    public static string CreateDumpWindowCaption
    {
        get
        {
            return GetResourceString("CreateDumpWindowCaption");
        }
    }

    public static string CreateDumpWindow_OkButton
    {
        get
        {
            return GetResourceString("CreateDumpWindow_OkButton");
        }
    }

    public static string CreateDumpWindow_OpenFileLocation
    {
        get
        {
            return GetResourceString("CreateDumpWindow_OpenFileLocation");
        }
    }

    public static string TaskStatusCancelling
    {
        get
        {
            return GetResourceString("TaskStatusCancelling");
        }
    }

    public static string ScrollButtons
    {
        get
        {
            return GetResourceString("ScrollButtons");
        }
    }

    public static string ScrollButtonShow
    {
        get
        {
            return GetResourceString("ScrollButtonShow");
        }
    }

    public static string ScrollButtonsTip
    {
        get
        {
            return GetResourceString("ScrollButtonsTip");
        }
    }

    public static string TaskType
    {
        get
        {
            return GetResourceString("TaskType");
        }
    }

    public static string TaskTypeTip
    {
        get
        {
            return GetResourceString("TaskTypeTip");
        }
    }

    public static string ResetCounter
    {
        get
        {
            return GetResourceString("ResetCounter");
        }
    }

    public static string CounterAverage
    {
        get
        {
            return GetResourceString("CounterAverage");
        }
    }

    public static string CounterValue
    {
        get
        {
            return GetResourceString("CounterValue");
        }
    }

    public static string CounterMinimum
    {
        get
        {
            return GetResourceString("CounterMinimum");
        }
    }

    public static string CounterMaximum
    {
        get
        {
            return GetResourceString("CounterMaximum");
        }
    }

    public static string RebaseCounter
    {
        get
        {
            return GetResourceString("RebaseCounter");
        }
    }

    public static string RebasedCounterTooltip
    {
        get
        {
            return GetResourceString("RebasedCounterTooltip");
        }
    }

    public static string ResetAllCounters
    {
        get
        {
            return GetResourceString("ResetAllCounters");
        }
    }

    public static string CopyAll
    {
        get
        {
            return GetResourceString("CopyAll");
        }
    }

    public static string NoItemFound
    {
        get
        {
            return GetResourceString("NoItemFound");
        }
    }

    public static string ArcMonLinkedTaskItem
    {
        get
        {
            return GetResourceString("ArcMonLinkedTaskItem");
        }
    }

    public static string ArcMonLinkedHttpItem
    {
        get
        {
            return GetResourceString("ArcMonLinkedHttpItem");
        }
    }

    public static string ArcMonLinkedLogItem
    {
        get
        {
            return GetResourceString("ArcMonLinkedLogItem");
        }
    }

    public static string AddInLoadContext
    {
        get
        {
            return GetResourceString("AddInLoadContext");
        }
    }

    public static string AddInLoadContextMore
    {
        get
        {
            return GetResourceString("AddInLoadContextMore");
        }
    }

    public static string AddInLoadContextTitle
    {
        get
        {
            return GetResourceString("AddInLoadContextTitle");
        }
    }

    public static string SearchTextBoxDisabledToolTip
    {
        get
        {
            return GetResourceString("SearchTextBoxDisabledToolTip");
        }
    }

    public static string Announcements
    {
        get
        {
            return GetResourceString("Announcements");
        }
    }

    public static string AnnouncementHide
    {
        get
        {
            return GetResourceString("AnnouncementHide");
        }
    }

    public static string AnnouncementUpdateDialogText
    {
        get
        {
            return GetResourceString("AnnouncementUpdateDialogText");
        }
    }

    public static string Proceed
    {
        get
        {
            return GetResourceString("Proceed");
        }
    }
  }
}
