namespace ArcGIS.Desktop.Internal.Core.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Favorites.
        /// </summary>
        public static string Favorites {
            get {
                return GetResourceString("Favorites", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to save the project.
        /// </summary>
        public static string ProjectSaveCmdErrorMsg {
            get {
                return GetResourceString("ProjectSaveCmdErrorMsg", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Project.
        /// </summary>
        public static string ProjectSaveCmdErrorTitle {
            get {
                return GetResourceString("ProjectSaveCmdErrorTitle", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Pro does not support managing project connection files for geodatabases, database servers or ArcGIS servers in the Catalog pane. To access this information, use the Catalog view.
        /// </summary>
        public static string AddToFavoritesForLocalConnectionFilesMsg {
            get {
                return GetResourceString("AddToFavoritesForLocalConnectionFilesMsg", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string Warning {
            get {
                return GetResourceString("Warning", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language of Help modal.
        /// </summary>
        public static string ApplicationOptionsHelpLanguage {
            get {
                return GetResourceString("ApplicationOptionsHelpLanguage", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current ArcGIS Pro project will be upgraded to the latest version of ArcGIS Pro. This will effectively prevent this project from being opened in previous versions of ArcGIS Pro..
        /// </summary>
        public static string UpgradingProjectToCurrentElraVoVersionWarning {
            get {
                return GetResourceString("UpgradingProjectToCurrentElraVoVersionWarning", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to add item {0} to project.
        /// </summary>
        public static string AddToProjectByDropError {
            get {
                return GetResourceString("AddToProjectByDropError", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to add item {0} to Favorites.
        /// </summary>
        public static string AddToFavoritesByDropError {
            get {
                return GetResourceString("AddToFavoritesByDropError", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid file name.
        /// </summary>
        public static string InvalidFileName {
            get {
                return GetResourceString("InvalidFileName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canceled.
        /// </summary>
        public static string Canceled {
            get {
                return GetResourceString("Canceled", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string Close {
            get {
                return GetResourceString("Close", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pop Out.
        /// </summary>
        public static string PopOut {
            get {
                return GetResourceString("PopOut", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today at.
        /// </summary>
        public static string TodayAt {
            get {
                return GetResourceString("TodayAt", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Environments.
        /// </summary>
        public static string Environments {
            get {
                return GetResourceString("Environments", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Messages.
        /// </summary>
        public static string Messages {
            get {
                return GetResourceString("Messages", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameters.
        /// </summary>
        public static string Parameters {
            get {
                return GetResourceString("Parameters", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ascending.
        /// </summary>
        public static string Ascending {
            get {
                return GetResourceString("Ascending", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Descending.
        /// </summary>
        public static string Descending {
            get {
                return GetResourceString("Descending", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Progress.
        /// </summary>
        public static string InProgress {
            get {
                return GetResourceString("InProgress", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local.
        /// </summary>
        public static string Local {
            get {
                return GetResourceString("Local", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portal.
        /// </summary>
        public static string Portal {
            get {
                return GetResourceString("Portal", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Time.
        /// </summary>
        public static string StartTime {
            get {
                return GetResourceString("StartTime", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string Status {
            get {
                return GetResourceString("Status", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string Type {
            get {
                return GetResourceString("Type", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click for Help.
        /// </summary>
        public static string ClickForHelp {
            get {
                return GetResourceString("ClickForHelp", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open File.
        /// </summary>
        public static string OpenFile {
            get {
                return GetResourceString("OpenFile", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pending.
        /// </summary>
        public static string Pending {
            get {
                return GetResourceString("Pending", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timed Out.
        /// </summary>
        public static string TimedOut {
            get {
                return GetResourceString("TimedOut", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete the selected item(s) from the History list?.
        /// </summary>
        public static string DeleteHistoryItemsConfMsg {
            get {
                return GetResourceString("DeleteHistoryItemsConfMsg", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List View.
        /// </summary>
        public static string ListView {
            get {
                return GetResourceString("ListView", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tile View.
        /// </summary>
        public static string TileView {
            get {
                return GetResourceString("TileView", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string Category {
            get {
                return GetResourceString("Category", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string Date {
            get {
                return GetResourceString("Date", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key.
        /// </summary>
        public static string Key {
            get {
                return GetResourceString("Key", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Name {
            get {
                return GetResourceString("Name", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Results.
        /// </summary>
        public static string SearchResultsCaption {
            get {
                return GetResourceString("SearchResultsCaption", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} item.
        /// </summary>
        public static string NumItems {
            get {
                return GetResourceString("NumItems", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} of {1} item selected.
        /// </summary>
        public static string NumItemSelected {
            get {
                return GetResourceString("NumItemSelected", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} of {1} items selected.
        /// </summary>
        public static string NumItemsSelected {
            get {
                return GetResourceString("NumItemsSelected", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} items.
        /// </summary>
        public static string NumItem {
            get {
                return GetResourceString("NumItem", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your project must be saved as a .ppkx project package file to track sharing, search and view historical item events from Enterprise and additional keyword and summary info from the server, while supporting offline use. Would you like to convert your project?.
        /// </summary>
        public static string PortalPPKXUpdateDetailMsg {
            get {
                return GetResourceString("PortalPPKXUpdateDetailMsg", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} project.
        /// </summary>
        public static string PortalPPKXUpdateMsg {
            get {
                return GetResourceString("PortalPPKXUpdateMsg", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Project.
        /// </summary>
        public static string UpdateProject {
            get {
                return GetResourceString("UpdateProject", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string HistoryFilter {
            get {
                return GetResourceString("HistoryFilter", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter history entries of your search to identify specific output and status.
        /// </summary>
        public static string HistoryFilterDesc {
            get {
                return GetResourceString("HistoryFilterDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to filter history entries.
        /// </summary>
        public static string HistoryFilterDisabledMsg {
            get {
                return GetResourceString("HistoryFilterDisabledMsg", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove selected item(s) from search results list.
        /// </summary>
        public static string HistoryRemoveDesc {
            get {
                return GetResourceString("HistoryRemoveDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to remove item from the History result list.
        /// </summary>
        public static string HistoryRemoveDisabledMsg {
            get {
                return GetResourceString("HistoryRemoveDisabledMsg", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort history entries by Name, Data, or Category of process.
        /// </summary>
        public static string HistorySort {
            get {
                return GetResourceString("HistorySort", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort history entries by Name, Date, or Category of process.
        /// </summary>
        public static string HistorySortDesc {
            get {
                return GetResourceString("HistorySortDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to filter history entries.
        /// </summary>
        public static string HistorySortDisabledMsg {
            get {
                return GetResourceString("HistorySortDisabledMsg", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show In Portal.
        /// </summary>
        public static string OpenPortalItem {
            get {
                return GetResourceString("OpenPortalItem", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to History.
        /// </summary>
        public static string History {
            get {
                return GetResourceString("History", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order.
        /// </summary>
        public static string Order {
            get {
                return GetResourceString("Order", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search History.
        /// </summary>
        public static string SearchHistory {
            get {
                return GetResourceString("SearchHistory", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select All.
        /// </summary>
        public static string SelectAll {
            get {
                return GetResourceString("SelectAll", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort By.
        /// </summary>
        public static string SortBy {
            get {
                return GetResourceString("SortBy", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Tooltips.
        /// </summary>
        public static string ShowTooltips {
            get {
                return GetResourceString("ShowTooltips", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Owner.
        /// </summary>
        public static string Owner {
            get {
                return GetResourceString("Owner", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Owner.
        /// </summary>
        public static string ProjectItemPopupField_Owner {
            get {
                return GetResourceString("ProjectItemPopupField_Owner", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading...
        /// </summary>
        public static string NoContentFoundLoading {
            get {
                return GetResourceString("NoContentFoundLoading", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indexing is disabled. Only exact matches of the search text are returned.
        /// </summary>
        public static string NoMatchingRecordFoundIndexingDisabled {
            get {
                return GetResourceString("NoMatchingRecordFoundIndexingDisabled", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string Delete {
            get {
                return GetResourceString("Delete", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Folder.
        /// </summary>
        public static string NewFolder {
            get {
                return GetResourceString("NewFolder", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename.
        /// </summary>
        public static string Rename {
            get {
                return GetResourceString("Rename", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Untitled Folder {0}.
        /// </summary>
        public static string NewFolderCount {
            get {
                return GetResourceString("NewFolderCount", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Item.
        /// </summary>
        public static string NewItem {
            get {
                return GetResourceString("NewItem", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organize.
        /// </summary>
        public static string Organize {
            get {
                return GetResourceString("Organize", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to rename {0}: item(s) with same name and type already exist: {1}.
        /// </summary>
        public static string RenameFailed {
            get {
                return GetResourceString("RenameFailed", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Failed.
        /// </summary>
        public static string RenameFailedHeading {
            get {
                return GetResourceString("RenameFailedHeading", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear.
        /// </summary>
        public static string SortClear {
            get {
                return GetResourceString("SortClear", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search methods.
        /// </summary>
        public static string BurgerButtonTooltip {
            get {
                return GetResourceString("BurgerButtonTooltip", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string ProjectPaneBackButtonTooltip {
            get {
                return GetResourceString("ProjectPaneBackButtonTooltip", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forward.
        /// </summary>
        public static string ProjectPaneForwardButtonTooltip {
            get {
                return GetResourceString("ProjectPaneForwardButtonTooltip", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up.
        /// </summary>
        public static string ProjectPaneUpButtonTooltip {
            get {
                return GetResourceString("ProjectPaneUpButtonTooltip", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string SpellCheckLanguage {
            get {
                return GetResourceString("SpellCheckLanguage", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spelling.
        /// </summary>
        public static string SpellChecking {
            get {
                return GetResourceString("SpellChecking", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete the selected item(s): {0} {1}{1}Note: this is a folder within your portal.  Deleting this folder removes it from the categories list..
        /// </summary>
        public static string Delete_Confirm_Message_PortalFolder {
            get {
                return GetResourceString("Delete_Confirm_Message_PortalFolder", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List view.
        /// </summary>
        public static string ListViewName {
            get {
                return GetResourceString("ListViewName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tile view.
        /// </summary>
        public static string TileViewName {
            get {
                return GetResourceString("TileViewName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repair Project Item.
        /// </summary>
        public static string RepairProjectItem {
            get {
                return GetResourceString("RepairProjectItem", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Untitled.
        /// </summary>
        public static string Untitled {
            get {
                return GetResourceString("Untitled", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projects.
        /// </summary>
        public static string UntitledMode {
            get {
                return GetResourceString("UntitledMode", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data types.
        /// </summary>
        public static string DataTypeFilter {
            get {
                return GetResourceString("DataTypeFilter", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string NameTextBox {
            get {
                return GetResourceString("NameTextBox", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table of contents.
        /// </summary>
        public static string TOCTreeView {
            get {
                return GetResourceString("TOCTreeView", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Living Atlas.
        /// </summary>
        public static string LivingAtlasControl {
            get {
                return GetResourceString("LivingAtlasControl", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repair.
        /// </summary>
        public static string Repair {
            get {
                return GetResourceString("Repair", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repair All Items.
        /// </summary>
        public static string RepairAllItems {
            get {
                return GetResourceString("RepairAllItems", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show start page when the application starts.
        /// </summary>
        public static string ApplicationOptionsShowStartPage {
            get {
                return GetResourceString("ApplicationOptionsShowStartPage", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates that the project will be created using the default project template. The project won&apos;t have one if the default template isn&apos;t specified..
        /// </summary>
        public static string ApplicationOptionsWithDefaultTemplate {
            get {
                return GetResourceString("ApplicationOptionsWithDefaultTemplate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates that the project will not use a project template..
        /// </summary>
        public static string ApplicationOptionsWithoutTemplate {
            get {
                return GetResourceString("ApplicationOptionsWithoutTemplate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string ApplicationOptions_GeneralOptions {
            get {
                return GetResourceString("ApplicationOptions_GeneralOptions", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start ArcGIS Pro.
        /// </summary>
        public static string ApplicationOptions_StartElraVo {
            get {
                return GetResourceString("ApplicationOptions_StartElraVo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When a new project is created from a template, browse to the project file you want to use for the new project.
        /// </summary>
        public static string ApplicationOptionsDefaultProject {
            get {
                return GetResourceString("ApplicationOptionsDefaultProject", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot find the selected template..
        /// </summary>
        public static string InvalidDefaultProject {
            get {
                return GetResourceString("InvalidDefaultProject", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tables.
        /// </summary>
        public static string ItemDetails_Table {
            get {
                return GetResourceString("ItemDetails_Table", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No preview available.
        /// </summary>
        public static string ItemDetails_TableUnsupported {
            get {
                return GetResourceString("ItemDetails_TableUnsupported", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display Units.
        /// </summary>
        public static string DisplayUnits {
            get {
                return GetResourceString("DisplayUnits", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy Extent.
        /// </summary>
        public static string CopyExtent {
            get {
                return GetResourceString("CopyExtent", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste Extent.
        /// </summary>
        public static string PasteExtent {
            get {
                return GetResourceString("PasteExtent", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position of bottom edge.
        /// </summary>
        public static string ExtentBottom {
            get {
                return GetResourceString("ExtentBottom", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position of left edge.
        /// </summary>
        public static string ExtentLeft {
            get {
                return GetResourceString("ExtentLeft", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lower Left.
        /// </summary>
        public static string ExtentLowerLeft {
            get {
                return GetResourceString("ExtentLowerLeft", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position of right edge.
        /// </summary>
        public static string ExtentRight {
            get {
                return GetResourceString("ExtentRight", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position of top edge.
        /// </summary>
        public static string ExtentTop {
            get {
                return GetResourceString("ExtentTop", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper Right.
        /// </summary>
        public static string ExtentUpperRight {
            get {
                return GetResourceString("ExtentUpperRight", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Display Units.
        /// </summary>
        public static string SelectedDisplayUnits {
            get {
                return GetResourceString("SelectedDisplayUnits", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global Scene.
        /// </summary>
        public static string GlobalSceneTemplateName {
            get {
                return GetResourceString("GlobalSceneTemplateName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local Scene.
        /// </summary>
        public static string LocalSceneTemplateName {
            get {
                return GetResourceString("LocalSceneTemplateName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map.
        /// </summary>
        public static string MapTemplateName {
            get {
                return GetResourceString("MapTemplateName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn More.
        /// </summary>
        public static string LearnMore {
            get {
                return GetResourceString("LearnMore", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Project from Existing Template.
        /// </summary>
        public static string CreateProjectFromExistingTemplate {
            get {
                return GetResourceString("CreateProjectFromExistingTemplate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Project.
        /// </summary>
        public static string CreateProjectFromSystemTemplate {
            get {
                return GetResourceString("CreateProjectFromSystemTemplate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Saved Projects.
        /// </summary>
        public static string NoSavedProjects {
            get {
                return GetResourceString("NoSavedProjects", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Saved Templates.
        /// </summary>
        public static string NoSavedTemplates {
            get {
                return GetResourceString("NoSavedTemplates", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pinned.
        /// </summary>
        public static string PinnedProjects {
            get {
                return GetResourceString("PinnedProjects", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pinned.
        /// </summary>
        public static string PinnedTemplates {
            get {
                return GetResourceString("PinnedTemplates", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recent.
        /// </summary>
        public static string RecentProjects {
            get {
                return GetResourceString("RecentProjects", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recent.
        /// </summary>
        public static string RecentTemplates {
            get {
                return GetResourceString("RecentTemplates", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Without a Template.
        /// </summary>
        public static string StartWithoutTemplate {
            get {
                return GetResourceString("StartWithoutTemplate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pin.
        /// </summary>
        public static string Pin {
            get {
                return GetResourceString("Pin", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unpin.
        /// </summary>
        public static string UnPin {
            get {
                return GetResourceString("UnPin", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove this Project.
        /// </summary>
        public static string RemoveProjectHeader {
            get {
                return GetResourceString("RemoveProjectHeader", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove this Custom Template.
        /// </summary>
        public static string RemoveTemplateHeader {
            get {
                return GetResourceString("RemoveTemplateHeader", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Templates.
        /// </summary>
        public static string backstage_ProjectTemplates {
            get {
                return GetResourceString("backstage_ProjectTemplates", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Project from Template.
        /// </summary>
        public static string BackStageCreateProjectFromComputer {
            get {
                return GetResourceString("BackStageCreateProjectFromComputer", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Project from Portal.
        /// </summary>
        public static string BackStageCreateProjectFromPortal {
            get {
                return GetResourceString("BackStageCreateProjectFromPortal", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projects.
        /// </summary>
        public static string backstage_Projects {
            get {
                return GetResourceString("backstage_Projects", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        public static string BackstageLearnMore {
            get {
                return GetResourceString("BackstageLearnMore", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove the selected item from pinned projects?.
        /// </summary>
        public static string warningMsg_pinnedProjects {
            get {
                return GetResourceString("warningMsg_pinnedProjects", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove the selected item from the recent projects list?.
        /// </summary>
        public static string warningMsg_recentProjects {
            get {
                return GetResourceString("warningMsg_recentProjects", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove the selected item from pinned templates?.
        /// </summary>
        public static string warningMsg_pinnedTemplates {
            get {
                return GetResourceString("warningMsg_pinnedTemplates", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove the selected item from the recent templates list?.
        /// </summary>
        public static string warningMsg_recentTemplates {
            get {
                return GetResourceString("warningMsg_recentTemplates", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The template file is missing. Create a new project or browse for another template..
        /// </summary>
        public static string MissingTemplate {
            get {
                return GetResourceString("MissingTemplate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Template.
        /// </summary>
        public static string MissingTemplateCaption {
            get {
                return GetResourceString("MissingTemplateCaption", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A maximum number of 7 projects can be pinned..
        /// </summary>
        public static string MaxPinnedProjectsWarning {
            get {
                return GetResourceString("MaxPinnedProjectsWarning", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A maximum number of 7 templates can be pinned..
        /// </summary>
        public static string MaxPinnedProjectTemplatesWarning {
            get {
                return GetResourceString("MaxPinnedProjectTemplatesWarning", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading....
        /// </summary>
        public static string IndexingInProgress {
            get {
                return GetResourceString("IndexingInProgress", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repair is to ensure the project opens smoothly by sanitizing saved data..
        /// </summary>
        public static string ProjectWarningAutorepair {
            get {
                return GetResourceString("ProjectWarningAutorepair", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Microsoft ACE OLEDB driver is not installed..
        /// </summary>
        public static string ErrorMsg_MSDriverNotInstalled {
            get {
                return GetResourceString("ErrorMsg_MSDriverNotInstalled", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Excel file is taking too long to read..
        /// </summary>
        public static string ErrorMsg_ExcelReadingTimeout {
            get {
                return GetResourceString("ErrorMsg_ExcelReadingTimeout", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Parquet file is taking too long to read. Try to make the Parquet file smaller..
        /// </summary>
        public static string ErrorMsg_ParquetReadingTimeout {
            get {
                return GetResourceString("ErrorMsg_ParquetReadingTimeout", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refreshing..
        /// </summary>
        public static string PortalListRefresh {
            get {
                return GetResourceString("PortalListRefresh", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign in using browser.
        /// </summary>
        public static string SignInUsingBrowser {
            get {
                return GetResourceString("SignInUsingBrowser", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Pro will stay signed in with your browser.
        ///You can change this setting in {0}..
        /// </summary>
        public static string SignInFromBrowserSettingMsg {
            get {
                return GetResourceString("SignInFromBrowserSettingMsg", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        public static string Size {
            get {
                return GetResourceString("Size", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y minimum.
        /// </summary>
        public static string Field_Bottom {
            get {
                return GetResourceString("Field_Bottom", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X minimum.
        /// </summary>
        public static string Field_Left {
            get {
                return GetResourceString("Field_Left", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X maximum.
        /// </summary>
        public static string Field_Right {
            get {
                return GetResourceString("Field_Right", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y maximum.
        /// </summary>
        public static string Field_Top {
            get {
                return GetResourceString("Field_Top", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blank.
        /// </summary>
        public static string Backstage_BlankSeedName {
            get {
                return GetResourceString("Backstage_BlankSeedName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string Backstage_DefaultSeedName {
            get {
                return GetResourceString("Backstage_DefaultSeedName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Charts.
        /// </summary>
        public static string UIOptions_Charts {
            get {
                return GetResourceString("UIOptions_Charts", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose the position of the first reports in this project.
        /// </summary>
        public static string UIOptions_ChoosePositionOfFirstTableView {
            get {
                return GetResourceString("UIOptions_ChoosePositionOfFirstTableView", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Settings.
        /// </summary>
        public static string UIOptions_DefaultSettingsTitle {
            get {
                return GetResourceString("UIOptions_DefaultSettingsTitle", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Docked.
        /// </summary>
        public static string UIOptions_DockedOption {
            get {
                return GetResourceString("UIOptions_DockedOption", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floating.
        /// </summary>
        public static string UIOptions_FloatingOption {
            get {
                return GetResourceString("UIOptions_FloatingOption", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a default position for the first reports in this project. This setting will apply to future projects.
        /// </summary>
        public static string UIOptions_HelpString {
            get {
                return GetResourceString("UIOptions_HelpString", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Always start stacking additional table views as tabs.
        /// </summary>
        public static string UIOptions_StackAdditionalTableViews {
            get {
                return GetResourceString("UIOptions_StackAdditionalTableViews", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stacked.
        /// </summary>
        public static string UIOptions_StackedOption {
            get {
                return GetResourceString("UIOptions_StackedOption", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tables.
        /// </summary>
        public static string UIOptions_Tables {
            get {
                return GetResourceString("UIOptions_Tables", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Always start stacking additional chart views as tabs.
        /// </summary>
        public static string UIOptions_StackAdditionalChartViews {
            get {
                return GetResourceString("UIOptions_StackAdditionalChartViews", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to create the project location {0}. Choose another location and try again..
        /// </summary>
        public static string ProjectCreateFailureLocationMessage {
            get {
                return GetResourceString("ProjectCreateFailureLocationMessage", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completed.
        /// </summary>
        public static string Completed {
            get {
                return GetResourceString("Completed", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elapsed.
        /// </summary>
        public static string Elapsed {
            get {
                return GetResourceString("Elapsed", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Started.
        /// </summary>
        public static string Started {
            get {
                return GetResourceString("Started", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completed.
        /// </summary>
        public static string status_completed {
            get {
                return GetResourceString("status_completed", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completed with warnings.
        /// </summary>
        public static string status_completed_warning {
            get {
                return GetResourceString("status_completed_warning", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        public static string status_failed {
            get {
                return GetResourceString("status_failed", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EUEI.
        /// </summary>
        public static string Euei {
            get {
                return GetResourceString("Euei", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To enable the EUEI, please contact your administrator..
        /// </summary>
        public static string EueiBlockedByAdmin {
            get {
                return GetResourceString("EueiBlockedByAdmin", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup Options.
        /// </summary>
        public static string ProjectBackup {
            get {
                return GetResourceString("ProjectBackup", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save a project backup file every.
        /// </summary>
        public static string ProjectBackupCheckbox {
            get {
                return GetResourceString("ProjectBackupCheckbox", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save a project backup file every.
        /// </summary>
        public static string ProjectBackupIntervalTextbox {
            get {
                return GetResourceString("ProjectBackupIntervalTextbox", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to minutes..
        /// </summary>
        public static string ProjectBackupIntervalTextbox2 {
            get {
                return GetResourceString("ProjectBackupIntervalTextbox2", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide Tooltips.
        /// </summary>
        public static string HideTooltips {
            get {
                return GetResourceString("HideTooltips", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Tooltips.
        /// </summary>
        public static string ShowAdvancedTooltips {
            get {
                return GetResourceString("ShowAdvancedTooltips", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tags.
        /// </summary>
        public static string ProjectItemField_Tags {
            get {
                return GetResourceString("ProjectItemField_Tags", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model Builder.
        /// </summary>
        public static string UIOptions_ModelBuilder {
            get {
                return GetResourceString("UIOptions_ModelBuilder", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Always start stacking additional model View as tabs.
        /// </summary>
        public static string UIOptions_StackAdditionalModelBuilderViews {
            get {
                return GetResourceString("UIOptions_StackAdditionalModelBuilderViews", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding item....
        /// </summary>
        public static string AddingProjectItem {
            get {
                return GetResourceString("AddingProjectItem", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blank templates.
        /// </summary>
        public static string AutomationPropBlankTemplates {
            get {
                return GetResourceString("AutomationPropBlankTemplates", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of pinned recent projects.
        /// </summary>
        public static string AutomationPropPinnedRecentProjects {
            get {
                return GetResourceString("AutomationPropPinnedRecentProjects", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of pinned recent project templates.
        /// </summary>
        public static string AutomationPropPinnedRecentTemplates {
            get {
                return GetResourceString("AutomationPropPinnedRecentTemplates", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of recent projects.
        /// </summary>
        public static string AutomationPropRecentProjects {
            get {
                return GetResourceString("AutomationPropRecentProjects", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of recent project templates.
        /// </summary>
        public static string AutomationPropRecentTemplates {
            get {
                return GetResourceString("AutomationPropRecentTemplates", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are {0} results found..
        /// </summary>
        public static string NarratorManyItemsFound {
            get {
                return GetResourceString("NarratorManyItemsFound", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press down arrow to enter the results list..
        /// </summary>
        public static string NarratorOneResultFound {
            get {
                return GetResourceString("NarratorOneResultFound", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching completed..
        /// </summary>
        public static string NarratorSearchCompleted {
            get {
                return GetResourceString("NarratorSearchCompleted", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No results were found..
        /// </summary>
        public static string NarratorZeroResultsFound {
            get {
                return GetResourceString("NarratorZeroResultsFound", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forget Certificate.
        /// </summary>
        public static string PKIForgetCertificate {
            get {
                return GetResourceString("PKIForgetCertificate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Image Services.
        /// </summary>
        public static string HostedViewService {
            get {
                return GetResourceString("HostedViewService", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Always start stacking additional FMV views as tabs.
        /// </summary>
        public static string UIOptions_StackAdditionalFMVViews {
            get {
                return GetResourceString("UIOptions_StackAdditionalFMVViews", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to FMV.
        /// </summary>
        public static string UIOptions_FMV {
            get {
                return GetResourceString("UIOptions_FMV", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration Files.
        /// </summary>
        public static string ProjectOnlineMyFavorites {
            get {
                return GetResourceString("ProjectOnlineMyFavorites", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Groups.
        /// </summary>
        public static string ProjectOnlineMyGroups {
            get {
                return GetResourceString("ProjectOnlineMyGroups", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Organization.
        /// </summary>
        public static string ProjectOnlineMyOrganization {
            get {
                return GetResourceString("ProjectOnlineMyOrganization", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alphabetical.
        /// </summary>
        public static string Alphabetical {
            get {
                return GetResourceString("Alphabetical", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recent, Least.
        /// </summary>
        public static string RecentLeast {
            get {
                return GetResourceString("RecentLeast", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recent, Most.
        /// </summary>
        public static string RecentMost {
            get {
                return GetResourceString("RecentMost", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse Alphabetical.
        /// </summary>
        public static string ReverseAlphabetical {
            get {
                return GetResourceString("ReverseAlphabetical", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date Modified.
        /// </summary>
        public static string DateModified {
            get {
                return GetResourceString("DateModified", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relevance.
        /// </summary>
        public static string Relevance {
            get {
                return GetResourceString("Relevance", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string Title {
            get {
                return GetResourceString("Title", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content.
        /// </summary>
        public static string Content {
            get {
                return GetResourceString("Content", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Groups.
        /// </summary>
        public static string Groups {
            get {
                return GetResourceString("Groups", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Content.
        /// </summary>
        public static string SearchContent {
            get {
                return GetResourceString("SearchContent", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Groups.
        /// </summary>
        public static string SearchGroups {
            get {
                return GetResourceString("SearchGroups", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filters.
        /// </summary>
        public static string Filters {
            get {
                return GetResourceString("Filters", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort.
        /// </summary>
        public static string Sort {
            get {
                return GetResourceString("Sort", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date Created.
        /// </summary>
        public static string DateCreated {
            get {
                return GetResourceString("DateCreated", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item Type.
        /// </summary>
        public static string ItemType {
            get {
                return GetResourceString("ItemType", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sharing.
        /// </summary>
        public static string Sharing {
            get {
                return GetResourceString("Sharing", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tags.
        /// </summary>
        public static string Tags {
            get {
                return GetResourceString("Tags", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collapse folders.
        /// </summary>
        public static string CollapseFolders {
            get {
                return GetResourceString("CollapseFolders", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string TagsCategory {
            get {
                return GetResourceString("TagsCategory", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created:.
        /// </summary>
        public static string TagsCreated {
            get {
                return GetResourceString("TagsCreated", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modified:.
        /// </summary>
        public static string TagsModified {
            get {
                return GetResourceString("TagsModified", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Share:.
        /// </summary>
        public static string TagsShared {
            get {
                return GetResourceString("TagsShared", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string TagsStatus {
            get {
                return GetResourceString("TagsStatus", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tags.
        /// </summary>
        public static string TagsTag {
            get {
                return GetResourceString("TagsTag", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string TagsTypes {
            get {
                return GetResourceString("TagsTypes", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore from Project backup file.
        /// </summary>
        public static string RestoreFromProjectBackupMsg {
            get {
                return GetResourceString("RestoreFromProjectBackupMsg", Array.Empty<string>());
            }
        }
    }
}
