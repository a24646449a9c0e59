namespace ArcGIS.Desktop.Internal.Core.Properties {
    using System;
    
    
    internal partial class Resources {
        
        public static string ProjectEditDialogDefaultSpatialReferenceLabel {
            get {
                return GetResourceString("ProjectEditDialogDefaultSpatialReferenceLabel", Array.Empty<string>());
            }
        }
        
        public static string ProjectEditDialogDefaultToolboxLabel {
            get {
                return GetResourceString("ProjectEditDialogDefaultToolboxLabel", Array.Empty<string>());
            }
        }
        
        public static string BrowseProject_OK {
            get {
                return GetResourceString("BrowseProject_OK", Array.Empty<string>());
            }
        }
        
        public static string BrowseProject_Save {
            get {
                return GetResourceString("BrowseProject_Save", Array.Empty<string>());
            }
        }
        
        public static string BrowseProject_Open {
            get {
                return GetResourceString("BrowseProject_Open", Array.Empty<string>());
            }
        }
        
        public static string ProjectViewOptionDetails {
            get {
                return GetResourceString("ProjectViewOptionDetails", Array.Empty<string>());
            }
        }
        
        public static string SearchPlaceholder {
            get {
                return GetResourceString("SearchPlaceholder", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemField_Location {
            get {
                return GetResourceString("ProjectItemField_Location", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemField_Path {
            get {
                return GetResourceString("ProjectItemField_Path", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemField_Modified {
            get {
                return GetResourceString("ProjectItemField_Modified", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemField_Summary {
            get {
                return GetResourceString("ProjectItemField_Summary", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemField_Owner {
            get {
                return GetResourceString("ProjectItemField_Owner", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemField_Type {
            get {
                return GetResourceString("ProjectItemField_Type", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemPopupField_Location {
            get {
                return GetResourceString("ProjectItemPopupField_Location", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemPopupField_Path {
            get {
                return GetResourceString("ProjectItemPopupField_Path", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemPopupField_Tags {
            get {
                return GetResourceString("ProjectItemPopupField_Tags", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemPopupField_Modified {
            get {
                return GetResourceString("ProjectItemPopupField_Modified", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemPopupField_Summary {
            get {
                return GetResourceString("ProjectItemPopupField_Summary", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemPopupField_Type {
            get {
                return GetResourceString("ProjectItemPopupField_Type", Array.Empty<string>());
            }
        }
        
        public static string VersionInfo {
            get {
                return GetResourceString("VersionInfo", Array.Empty<string>());
            }
        }
        
        public static string VersionCopyright {
            get {
                return GetResourceString("VersionCopyright", Array.Empty<string>());
            }
        }
        
        public static string VersionCurrent {
            get {
                return GetResourceString("VersionCurrent", Array.Empty<string>());
            }
        }
        
        public static string VersionUpdate {
            get {
                return GetResourceString("VersionUpdate", Array.Empty<string>());
            }
        }
        
        public static string ViewHelp {
            get {
                return GetResourceString("ViewHelp", Array.Empty<string>());
            }
        }
        
        public static string StartPageProjectNotFound {
            get {
                return GetResourceString("StartPageProjectNotFound", Array.Empty<string>());
            }
        }
        
        public static string DeletingLocalDisplayCache {
            get {
                return GetResourceString("DeletingLocalDisplayCache", Array.Empty<string>());
            }
        }
        
        public static string ProjectEditDialogDefaultFolderLabel {
            get {
                return GetResourceString("ProjectEditDialogDefaultFolderLabel", Array.Empty<string>());
            }
        }
        
        public static string CreateProjectDialog_CannotCreateProjectCaption {
            get {
                return GetResourceString("CreateProjectDialog_CannotCreateProjectCaption", Array.Empty<string>());
            }
        }
        
        public static string CreateProjectDialog_FilenameExistsMessage {
            get {
                return GetResourceString("CreateProjectDialog_FilenameExistsMessage", Array.Empty<string>());
            }
        }
        
        public static string CreateProjectDialog_InvalidLocationMessage {
            get {
                return GetResourceString("CreateProjectDialog_InvalidLocationMessage", Array.Empty<string>());
            }
        }
        
        public static string AddPortal {
            get {
                return GetResourceString("AddPortal", Array.Empty<string>());
            }
        }
        
        public static string EditPortalConnectionCmd {
            get {
                return GetResourceString("EditPortalConnectionCmd", Array.Empty<string>());
            }
        }
        
        public static string EditPortalTitle {
            get {
                return GetResourceString("EditPortalTitle", Array.Empty<string>());
            }
        }
        
        public static string EnterPortalURLMessage {
            get {
                return GetResourceString("EnterPortalURLMessage", Array.Empty<string>());
            }
        }
        
        public static string PortalHasReverseProxy {
            get {
                return GetResourceString("PortalHasReverseProxy", Array.Empty<string>());
            }
        }
        
        public static string ExamplePortalURL {
            get {
                return GetResourceString("ExamplePortalURL", Array.Empty<string>());
            }
        }
        
        public static string PortalItemAvailableFormat {
            get {
                return GetResourceString("PortalItemAvailableFormat", Array.Empty<string>());
            }
        }
        
        public static string PortalItemAvailableNotSignIn {
            get {
                return GetResourceString("PortalItemAvailableNotSignIn", Array.Empty<string>());
            }
        }
        
        public static string PortalItemNotAvailableNotSignIn {
            get {
                return GetResourceString("PortalItemNotAvailableNotSignIn", Array.Empty<string>());
            }
        }
        
        public static string SetAsActivePortalCmd {
            get {
                return GetResourceString("SetAsActivePortalCmd", Array.Empty<string>());
            }
        }
        
        public static string TestAvailabilityCmd {
            get {
                return GetResourceString("TestAvailabilityCmd", Array.Empty<string>());
            }
        }
        
        public static string RemovePortalCmd {
            get {
                return GetResourceString("RemovePortalCmd", Array.Empty<string>());
            }
        }
        
        public static string Initializing {
            get {
                return GetResourceString("Initializing", Array.Empty<string>());
            }
        }
        
        public static string UnitNameFeetUS {
            get {
                return GetResourceString("UnitNameFeetUS", Array.Empty<string>());
            }
        }
        
        public static string UnitNameFootUS {
            get {
                return GetResourceString("UnitNameFootUS", Array.Empty<string>());
            }
        }
        
        public static string UnitNameSqFeetUS {
            get {
                return GetResourceString("UnitNameSqFeetUS", Array.Empty<string>());
            }
        }
        
        public static string UnitNameSqFootUS {
            get {
                return GetResourceString("UnitNameSqFootUS", Array.Empty<string>());
            }
        }
        
        public static string BrowseDialogProjectCreate {
            get {
                return GetResourceString("BrowseDialogProjectCreate", Array.Empty<string>());
            }
        }
        
        public static string BrowseDialogProjectOpen {
            get {
                return GetResourceString("BrowseDialogProjectOpen", Array.Empty<string>());
            }
        }
        
        public static string CreateProjectDialog_InvalidNameMessage {
            get {
                return GetResourceString("CreateProjectDialog_InvalidNameMessage", Array.Empty<string>());
            }
        }
        
        public static string ProjectDockPaneNotifications {
            get {
                return GetResourceString("ProjectDockPaneNotifications", Array.Empty<string>());
            }
        }
        
        public static string ProjectDockPaneNotificationsUnread {
            get {
                return GetResourceString("ProjectDockPaneNotificationsUnread", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameInch {
            get {
                return GetResourceString("LocationUnitAbbrevNameInch", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameCentimeter {
            get {
                return GetResourceString("LocationUnitAbbrevNameCentimeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameDDM {
            get {
                return GetResourceString("LocationUnitAbbrevNameDDM", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameDecimalDegree {
            get {
                return GetResourceString("LocationUnitAbbrevNameDecimalDegree", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameDecimeter {
            get {
                return GetResourceString("LocationUnitAbbrevNameDecimeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameDMS {
            get {
                return GetResourceString("LocationUnitAbbrevNameDMS", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameFoot {
            get {
                return GetResourceString("LocationUnitAbbrevNameFoot", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameKilometer {
            get {
                return GetResourceString("LocationUnitAbbrevNameKilometer", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameMeter {
            get {
                return GetResourceString("LocationUnitAbbrevNameMeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameMGRS {
            get {
                return GetResourceString("LocationUnitAbbrevNameMGRS", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameMile {
            get {
                return GetResourceString("LocationUnitAbbrevNameMile", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameMillimeter {
            get {
                return GetResourceString("LocationUnitAbbrevNameMillimeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameNauticalMile {
            get {
                return GetResourceString("LocationUnitAbbrevNameNauticalMile", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameUSNG {
            get {
                return GetResourceString("LocationUnitAbbrevNameUSNG", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameUTM {
            get {
                return GetResourceString("LocationUnitAbbrevNameUTM", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNameYard {
            get {
                return GetResourceString("LocationUnitAbbrevNameYard", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitAbbrevNamePoint {
            get {
                return GetResourceString("LocationUnitAbbrevNamePoint", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameCentimeter {
            get {
                return GetResourceString("LocationUnitNameCentimeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameDDM {
            get {
                return GetResourceString("LocationUnitNameDDM", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameDecimalDegree {
            get {
                return GetResourceString("LocationUnitNameDecimalDegree", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameDecimeter {
            get {
                return GetResourceString("LocationUnitNameDecimeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameDMS {
            get {
                return GetResourceString("LocationUnitNameDMS", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameFoot {
            get {
                return GetResourceString("LocationUnitNameFoot", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameInch {
            get {
                return GetResourceString("LocationUnitNameInch", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameKilometer {
            get {
                return GetResourceString("LocationUnitNameKilometer", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameMeter {
            get {
                return GetResourceString("LocationUnitNameMeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameMGRS {
            get {
                return GetResourceString("LocationUnitNameMGRS", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameMile {
            get {
                return GetResourceString("LocationUnitNameMile", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameMillimeter {
            get {
                return GetResourceString("LocationUnitNameMillimeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameNauticalMile {
            get {
                return GetResourceString("LocationUnitNameNauticalMile", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameDecimalDegree {
            get {
                return GetResourceString("LocationUnitPluralNameDecimalDegree", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNamePoint {
            get {
                return GetResourceString("LocationUnitNamePoint", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameUSNG {
            get {
                return GetResourceString("LocationUnitNameUSNG", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameUTM {
            get {
                return GetResourceString("LocationUnitNameUTM", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitNameYard {
            get {
                return GetResourceString("LocationUnitNameYard", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameCentimeter {
            get {
                return GetResourceString("LocationUnitPluralNameCentimeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameDDM {
            get {
                return GetResourceString("LocationUnitPluralNameDDM", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameDecimeter {
            get {
                return GetResourceString("LocationUnitPluralNameDecimeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameDMS {
            get {
                return GetResourceString("LocationUnitPluralNameDMS", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameFoot {
            get {
                return GetResourceString("LocationUnitPluralNameFoot", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameInch {
            get {
                return GetResourceString("LocationUnitPluralNameInch", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameKilometer {
            get {
                return GetResourceString("LocationUnitPluralNameKilometer", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameMeter {
            get {
                return GetResourceString("LocationUnitPluralNameMeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameMGRS {
            get {
                return GetResourceString("LocationUnitPluralNameMGRS", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameMile {
            get {
                return GetResourceString("LocationUnitPluralNameMile", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameMillimeter {
            get {
                return GetResourceString("LocationUnitPluralNameMillimeter", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameNauticalMile {
            get {
                return GetResourceString("LocationUnitPluralNameNauticalMile", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameUSNG {
            get {
                return GetResourceString("LocationUnitPluralNameUSNG", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameUTM {
            get {
                return GetResourceString("LocationUnitPluralNameUTM", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNameYard {
            get {
                return GetResourceString("LocationUnitPluralNameYard", Array.Empty<string>());
            }
        }
        
        public static string LocationUnitPluralNamePoint {
            get {
                return GetResourceString("LocationUnitPluralNamePoint", Array.Empty<string>());
            }
        }
        
        public static string ProjectFindMoreItems {
            get {
                return GetResourceString("ProjectFindMoreItems", Array.Empty<string>());
            }
        }
        
        public static string LearnAboutCreatingProjectTemplates {
            get {
                return GetResourceString("LearnAboutCreatingProjectTemplates", Array.Empty<string>());
            }
        }
        
        public static string ManagePortalConnectionsHelpText {
            get {
                return GetResourceString("ManagePortalConnectionsHelpText", Array.Empty<string>());
            }
        }
        
        public static string ImportToProjectCancel {
            get {
                return GetResourceString("ImportToProjectCancel", Array.Empty<string>());
            }
        }
        
        public static string ImportToProjectTitle {
            get {
                return GetResourceString("ImportToProjectTitle", Array.Empty<string>());
            }
        }
        
        public static string ImportToProjectError {
            get {
                return GetResourceString("ImportToProjectError", Array.Empty<string>());
            }
        }
        
        public static string AddToMapCancel {
            get {
                return GetResourceString("AddToMapCancel", Array.Empty<string>());
            }
        }
        
        public static string AddToMapError {
            get {
                return GetResourceString("AddToMapError", Array.Empty<string>());
            }
        }
        
        public static string AddToMapTitle {
            get {
                return GetResourceString("AddToMapTitle", Array.Empty<string>());
            }
        }
        
        public static string Error {
            get {
                return GetResourceString("Error", Array.Empty<string>());
            }
        }
        
        public static string ItemAddFailedMessage {
            get {
                return GetResourceString("ItemAddFailedMessage", Array.Empty<string>());
            }
        }
        
        public static string AGOLSignedInStatusMsg {
            get {
                return GetResourceString("AGOLSignedInStatusMsg", Array.Empty<string>());
            }
        }
        
        public static string PortalSettingCmd {
            get {
                return GetResourceString("PortalSettingCmd", Array.Empty<string>());
            }
        }
        
        public static string SwitchActivePortalCmd {
            get {
                return GetResourceString("SwitchActivePortalCmd", Array.Empty<string>());
            }
        }
        
        public static string Blank {
            get {
                return GetResourceString("Blank", Array.Empty<string>());
            }
        }
        
        public static string Desktop {
            get {
                return GetResourceString("Desktop", Array.Empty<string>());
            }
        }
        
        public static string Documents {
            get {
                return GetResourceString("Documents", Array.Empty<string>());
            }
        }
        
        public static string EmptyTemplate {
            get {
                return GetResourceString("EmptyTemplate", Array.Empty<string>());
            }
        }
        
        public static string MyContent {
            get {
                return GetResourceString("MyContent", Array.Empty<string>());
            }
        }
        
        public static string RecentProjectsTitle {
            get {
                return GetResourceString("RecentProjectsTitle", Array.Empty<string>());
            }
        }
        
        public static string System {
            get {
                return GetResourceString("System", Array.Empty<string>());
            }
        }
        
        public static string Template {
            get {
                return GetResourceString("Template", Array.Empty<string>());
            }
        }
        
        public static string User {
            get {
                return GetResourceString("User", Array.Empty<string>());
            }
        }
        
        public static string ManagePortalsCmdTooltip {
            get {
                return GetResourceString("ManagePortalsCmdTooltip", Array.Empty<string>());
            }
        }
        
        public static string SignInCmdTooltip {
            get {
                return GetResourceString("SignInCmdTooltip", Array.Empty<string>());
            }
        }
        
        public static string SignOutCmdTooltip {
            get {
                return GetResourceString("SignOutCmdTooltip", Array.Empty<string>());
            }
        }
        
        public static string SwitchActivePortalCmdTooltip {
            get {
                return GetResourceString("SwitchActivePortalCmdTooltip", Array.Empty<string>());
            }
        }
        
        public static string CancellingMessage {
            get {
                return GetResourceString("CancellingMessage", Array.Empty<string>());
            }
        }
        
        public static string DownloadingMessage {
            get {
                return GetResourceString("DownloadingMessage", Array.Empty<string>());
            }
        }
        
        public static string NoItemSelected {
            get {
                return GetResourceString("NoItemSelected", Array.Empty<string>());
            }
        }
        
        public static string BackstageAboutElraVo {
            get {
                return GetResourceString("BackstageAboutElraVo", Array.Empty<string>());
            }
        }
        
        public static string Bottom {
            get {
                return GetResourceString("Bottom", Array.Empty<string>());
            }
        }
        
        public static string Left {
            get {
                return GetResourceString("Left", Array.Empty<string>());
            }
        }
        
        public static string Right {
            get {
                return GetResourceString("Right", Array.Empty<string>());
            }
        }
        
        public static string ShowLocationUnitsFormat {
            get {
                return GetResourceString("ShowLocationUnitsFormat", Array.Empty<string>());
            }
        }
        
        public static string Top {
            get {
                return GetResourceString("Top", Array.Empty<string>());
            }
        }
        
        public static string Extent {
            get {
                return GetResourceString("Extent", Array.Empty<string>());
            }
        }
        
        public static string InvalidCoordinateValue {
            get {
                return GetResourceString("InvalidCoordinateValue", Array.Empty<string>());
            }
        }
        
        public static string LocalHelp {
            get {
                return GetResourceString("LocalHelp", Array.Empty<string>());
            }
        }
        
        public static string OnlineHelp {
            get {
                return GetResourceString("OnlineHelp", Array.Empty<string>());
            }
        }
        
        public static string HelpLabel {
            get {
                return GetResourceString("HelpLabel", Array.Empty<string>());
            }
        }
        
        public static string ProjectItemRenameError {
            get {
                return GetResourceString("ProjectItemRenameError", Array.Empty<string>());
            }
        }
        
        public static string ProjectRefresh {
            get {
                return GetResourceString("ProjectRefresh", Array.Empty<string>());
            }
        }
        
        public static string ProjectSearchInOrganization {
            get {
                return GetResourceString("ProjectSearchInOrganization", Array.Empty<string>());
            }
        }
        
        public static string ProjectSwitchToView {
            get {
                return GetResourceString("ProjectSwitchToView", Array.Empty<string>());
            }
        }
        
        public static string DirectionUnitNameDecimalDegree {
            get {
                return GetResourceString("DirectionUnitNameDecimalDegree", Array.Empty<string>());
            }
        }
        
        public static string DirectionUnitPluralNameDecimalDegree {
            get {
                return GetResourceString("DirectionUnitPluralNameDecimalDegree", Array.Empty<string>());
            }
        }
        
        public static string DirectionUnitAbbrevNorthAzimuth {
            get {
                return GetResourceString("DirectionUnitAbbrevNorthAzimuth", Array.Empty<string>());
            }
        }
        
        public static string DirectionUnitAbbrevPolar {
            get {
                return GetResourceString("DirectionUnitAbbrevPolar", Array.Empty<string>());
            }
        }
        
        public static string DirectionUnitAbbrevQuadrantBearing {
            get {
                return GetResourceString("DirectionUnitAbbrevQuadrantBearing", Array.Empty<string>());
            }
        }
        
        public static string DirectionUnitAbbrevSouthAzimuth {
            get {
                return GetResourceString("DirectionUnitAbbrevSouthAzimuth", Array.Empty<string>());
            }
        }
        
        public static string DirectionUnitNameNorthAzimuth {
            get {
                return GetResourceString("DirectionUnitNameNorthAzimuth", Array.Empty<string>());
            }
        }
        
        public static string DirectionUnitNamePolar {
            get {
                return GetResourceString("DirectionUnitNamePolar", Array.Empty<string>());
            }
        }
        
        public static string DirectionUnitNameQuadrantBearing {
            get {
                return GetResourceString("DirectionUnitNameQuadrantBearing", Array.Empty<string>());
            }
        }
        
        public static string DirectionUnitNameSouthAzimuth {
            get {
                return GetResourceString("DirectionUnitNameSouthAzimuth", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsBrowseTooltip {
            get {
                return GetResourceString("ApplicationOptionsBrowseTooltip", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsCreateFolder {
            get {
                return GetResourceString("ApplicationOptionsCreateFolder", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptions_AlwaysCreateNewFolder {
            get {
                return GetResourceString("ApplicationOptions_AlwaysCreateNewFolder", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsCreateGDB {
            get {
                return GetResourceString("ApplicationOptionsCreateGDB", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsCreateTBX {
            get {
                return GetResourceString("ApplicationOptionsCreateTBX", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsDefaultFolder {
            get {
                return GetResourceString("ApplicationOptionsDefaultFolder", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptions_AlwaysCreateNewGDB {
            get {
                return GetResourceString("ApplicationOptions_AlwaysCreateNewGDB", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptions_CreateNewDefaultTBX {
            get {
                return GetResourceString("ApplicationOptions_CreateNewDefaultTBX", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptions_CreateNewProjectsElsewhere {
            get {
                return GetResourceString("ApplicationOptions_CreateNewProjectsElsewhere", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsDefaultGDB {
            get {
                return GetResourceString("ApplicationOptionsDefaultGDB", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsDefaultLocation {
            get {
                return GetResourceString("ApplicationOptionsDefaultLocation", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsDefaultTBX {
            get {
                return GetResourceString("ApplicationOptionsDefaultTBX", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsSpecificLocation {
            get {
                return GetResourceString("ApplicationOptionsSpecificLocation", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptions_CreateNewProjectsInDefaultLocation {
            get {
                return GetResourceString("ApplicationOptions_CreateNewProjectsInDefaultLocation", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptions_CreatingNewProjects {
            get {
                return GetResourceString("ApplicationOptions_CreatingNewProjects", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptions_DefaultFolder {
            get {
                return GetResourceString("ApplicationOptions_DefaultFolder", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptions_DefaultGeodatabase {
            get {
                return GetResourceString("ApplicationOptions_DefaultGeodatabase", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsTitle {
            get {
                return GetResourceString("ApplicationOptionsTitle", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsUseGDB {
            get {
                return GetResourceString("ApplicationOptionsUseGDB", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptionsUseTBX {
            get {
                return GetResourceString("ApplicationOptionsUseTBX", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptions_DefaultToolbox {
            get {
                return GetResourceString("ApplicationOptions_DefaultToolbox", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptions_UseSameGDBForAllProjects {
            get {
                return GetResourceString("ApplicationOptions_UseSameGDBForAllProjects", Array.Empty<string>());
            }
        }
        
        public static string ApplicationOptions_UseSameTBXForAllProjects {
            get {
                return GetResourceString("ApplicationOptions_UseSameTBXForAllProjects", Array.Empty<string>());
            }
        }
        
        public static string BackstageRecentProjects {
            get {
                return GetResourceString("BackstageRecentProjects", Array.Empty<string>());
            }
        }
        
        public static string BrowseDialogBreadcrumbHome {
            get {
                return GetResourceString("BrowseDialogBreadcrumbHome", Array.Empty<string>());
            }
        }
        
        public static string ProjectNotifications_FullStop {
            get {
                return GetResourceString("ProjectNotifications_FullStop", Array.Empty<string>());
            }
        }
        
        public static string ProjectNotifications_Imported_ {
            get {
                return GetResourceString("ProjectNotifications_Imported_", Array.Empty<string>());
            }
        }
        
        public static string ProjectNotifications_SeeTheResult {
            get {
                return GetResourceString("ProjectNotifications_SeeTheResult", Array.Empty<string>());
            }
        }
        
        public static string ProjectView_NoItemSelected {
            get {
                return GetResourceString("ProjectView_NoItemSelected", Array.Empty<string>());
            }
        }
        
        public static string SignOn_NoAvailablePortal {
            get {
                return GetResourceString("SignOn_NoAvailablePortal", Array.Empty<string>());
            }
        }
        
        public static string Splash_Initializing {
            get {
                return GetResourceString("Splash_Initializing", Array.Empty<string>());
            }
        }
        
        public static string MissingProject {
            get {
                return GetResourceString("MissingProject", Array.Empty<string>());
            }
        }
        
        public static string MissingProjectCaption {
            get {
                return GetResourceString("MissingProjectCaption", Array.Empty<string>());
            }
        }
        
        public static string Browse {
            get {
                return GetResourceString("Browse", Array.Empty<string>());
            }
        }
        
        public static string LowerLeft {
            get {
                return GetResourceString("LowerLeft", Array.Empty<string>());
            }
        }
        
        public static string UpperRight {
            get {
                return GetResourceString("UpperRight", Array.Empty<string>());
            }
        }
        
        public static string ProjectEditDialogCreateFolderLabelForLocalProject {
            get {
                return GetResourceString("ProjectEditDialogCreateFolderLabelForLocalProject", Array.Empty<string>());
            }
        }
        
        public static string DisplayLanguage {
            get {
                return GetResourceString("DisplayLanguage", Array.Empty<string>());
            }
        }
        
        public static string MatchWindows {
            get {
                return GetResourceString("MatchWindows", Array.Empty<string>());
            }
        }
        
        public static string RestartLanguage {
            get {
                return GetResourceString("RestartLanguage", Array.Empty<string>());
            }
        }
        
        public static string SelectLanguage {
            get {
                return GetResourceString("SelectLanguage", Array.Empty<string>());
            }
        }
        
        public static string BrowseDialogBreadcrumbProject {
            get {
                return GetResourceString("BrowseDialogBreadcrumbProject", Array.Empty<string>());
            }
        }
        
        public static string AccessError {
            get {
                return GetResourceString("AccessError", Array.Empty<string>());
            }
        }
    }
}
