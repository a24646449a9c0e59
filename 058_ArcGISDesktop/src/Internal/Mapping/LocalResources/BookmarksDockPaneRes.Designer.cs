namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class BookmarksDockPaneRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.BookmarksDockPaneRes", typeof(BookmarksDockPaneRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, culture);
            for (int idx = 0; idx < tokens.Length; idx += 2)
            {
                val = val.Replace(tokens[idx], tokens[idx+1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return val;
        }
        
        public static string CybeRixBookmarkFilterName {
            get {
                return GetResourceString("CybeRixBookmarkFilterName", new string[] {});
            }
        }
        
        public static string BookmarkList {
            get {
                return GetResourceString("BookmarkList", new string[] {});
            }
        }
        
        public static string BookmarkToolbar {
            get {
                return GetResourceString("BookmarkToolbar", new string[] {});
            }
        }
        
        public static string Camera {
            get {
                return GetResourceString("Camera", new string[] {});
            }
        }
        
        public static string CancelUpdateAllThumbnails {
            get {
                return GetResourceString("CancelUpdateAllThumbnails", new string[] {});
            }
        }
        
        public static string CancelUpdateAllThumbnailsTip {
            get {
                return GetResourceString("CancelUpdateAllThumbnailsTip", new string[] {});
            }
        }
        
        public static string ClearSelection {
            get {
                return GetResourceString("ClearSelection", new string[] {});
            }
        }
        
        public static string ClearSelectionDisabledTip {
            get {
                return GetResourceString("ClearSelectionDisabledTip", new string[] {});
            }
        }
        
        public static string ClearSelectionTip {
            get {
                return GetResourceString("ClearSelectionTip", new string[] {});
            }
        }
        
        public static string CollapseAllDescriptions {
            get {
                return GetResourceString("CollapseAllDescriptions", new string[] {});
            }
        }
        
        public static string CollapseAllDescriptionsDisabledTooltip {
            get {
                return GetResourceString("CollapseAllDescriptionsDisabledTooltip", new string[] {});
            }
        }
        
        public static string CollapseAllDescriptionsTip {
            get {
                return GetResourceString("CollapseAllDescriptionsTip", new string[] {});
            }
        }
        
        public static string CreateBookmark {
            get {
                return GetResourceString("CreateBookmark", new string[] {});
            }
        }
        
        public static string CreateBookmarkFolder {
            get {
                return GetResourceString("CreateBookmarkFolder", new string[] {});
            }
        }
        
        public static string CreateBookmarkFolderDisabledTip {
            get {
                return GetResourceString("CreateBookmarkFolderDisabledTip", new string[] {});
            }
        }
        
        public static string CreateBookmarkFolderTip {
            get {
                return GetResourceString("CreateBookmarkFolderTip", new string[] {});
            }
        }
        
        public static string Description {
            get {
                return GetResourceString("Description", new string[] {});
            }
        }
        
        public static string DescriptionExpander {
            get {
                return GetResourceString("DescriptionExpander", new string[] {});
            }
        }
        
        public static string DisplayBookmarkLabel {
            get {
                return GetResourceString("DisplayBookmarkLabel", new string[] {});
            }
        }
        
        public static string DisplayBookmarkLabelTip {
            get {
                return GetResourceString("DisplayBookmarkLabelTip", new string[] {});
            }
        }
        
        public static string EditDescriptionToolTip {
            get {
                return GetResourceString("EditDescriptionToolTip", new string[] {});
            }
        }
        
        public static string EditDescriptionToolTipDescription {
            get {
                return GetResourceString("EditDescriptionToolTipDescription", new string[] {});
            }
        }
        
        public static string EditName {
            get {
                return GetResourceString("EditName", new string[] {});
            }
        }
        
        public static string EmptyDescriptionText {
            get {
                return GetResourceString("EmptyDescriptionText", new string[] {});
            }
        }
        
        public static string ExpandAllDescriptions {
            get {
                return GetResourceString("ExpandAllDescriptions", new string[] {});
            }
        }
        
        public static string ExpandAllDescriptionsDisabledTooltip {
            get {
                return GetResourceString("ExpandAllDescriptionsDisabledTooltip", new string[] {});
            }
        }
        
        public static string ExpandAllDescriptionsTip {
            get {
                return GetResourceString("ExpandAllDescriptionsTip", new string[] {});
            }
        }
        
        public static string ExpandCollapseDescriptionToolTip {
            get {
                return GetResourceString("ExpandCollapseDescriptionToolTip", new string[] {});
            }
        }
        
        public static string ExpandOrCollapseToolTip {
            get {
                return GetResourceString("ExpandOrCollapseToolTip", new string[] {});
            }
        }
        
        public static string Export {
            get {
                return GetResourceString("Export", new string[] {});
            }
        }
        
        public static string ExportAllBookmarks {
            get {
                return GetResourceString("ExportAllBookmarks", new string[] {});
            }
        }
        
        public static string ExportAllBookmarksTip {
            get {
                return GetResourceString("ExportAllBookmarksTip", new string[] {});
            }
        }
        
        public static string ExportBookmarks {
            get {
                return GetResourceString("ExportBookmarks", new string[] {});
            }
        }
        
        public static string ExportBookmarksTip {
            get {
                return GetResourceString("ExportBookmarksTip", new string[] {});
            }
        }
        
        public static string ExportDisabledNoActiveViewTip {
            get {
                return GetResourceString("ExportDisabledNoActiveViewTip", new string[] {});
            }
        }
        
        public static string ExportDisabledNoBookmarksTip {
            get {
                return GetResourceString("ExportDisabledNoBookmarksTip", new string[] {});
            }
        }
        
        public static string ExportFolderBookmarksTip {
            get {
                return GetResourceString("ExportFolderBookmarksTip", new string[] {});
            }
        }
        
        public static string ExportSelectedBookmarks {
            get {
                return GetResourceString("ExportSelectedBookmarks", new string[] {});
            }
        }
        
        public static string ExportSelectedBookmarksTip {
            get {
                return GetResourceString("ExportSelectedBookmarksTip", new string[] {});
            }
        }
        
        public static string Gallery {
            get {
                return GetResourceString("Gallery", new string[] {});
            }
        }
        
        public static string Import {
            get {
                return GetResourceString("Import", new string[] {});
            }
        }
        
        public static string ImportBookmarks {
            get {
                return GetResourceString("ImportBookmarks", new string[] {});
            }
        }
        
        public static string ImportBookmarksTip {
            get {
                return GetResourceString("ImportBookmarksTip", new string[] {});
            }
        }
        
        public static string ImportBookmarksToSelectedMapTip {
            get {
                return GetResourceString("ImportBookmarksToSelectedMapTip", new string[] {});
            }
        }
        
        public static string ImportDisabledNoActiveViewTip {
            get {
                return GetResourceString("ImportDisabledNoActiveViewTip", new string[] {});
            }
        }
        
        public static string ModeSwitchTip {
            get {
                return GetResourceString("ModeSwitchTip", new string[] {});
            }
        }
        
        public static string NoDescription {
            get {
                return GetResourceString("NoDescription", new string[] {});
            }
        }
        
        public static string NotMapViewDisabledTip {
            get {
                return GetResourceString("NotMapViewDisabledTip", new string[] {});
            }
        }
        
        public static string OpenMapView {
            get {
                return GetResourceString("OpenMapView", new string[] {});
            }
        }
        
        public static string OpenMapViewDisabledTooltip {
            get {
                return GetResourceString("OpenMapViewDisabledTooltip", new string[] {});
            }
        }
        
        public static string OpenMapViewTip {
            get {
                return GetResourceString("OpenMapViewTip", new string[] {});
            }
        }
        
        public static string Outline {
            get {
                return GetResourceString("Outline", new string[] {});
            }
        }
        
        public static string PanToBookmark {
            get {
                return GetResourceString("PanToBookmark", new string[] {});
            }
        }
        
        public static string PanToolTip {
            get {
                return GetResourceString("PanToolTip", new string[] {});
            }
        }
        
        public static string PanToolTipDescription {
            get {
                return GetResourceString("PanToolTipDescription", new string[] {});
            }
        }
        
        public static string ProBookmarkFilterName {
            get {
                return GetResourceString("ProBookmarkFilterName", new string[] {});
            }
        }
        
        public static string Range {
            get {
                return GetResourceString("Range", new string[] {});
            }
        }
        
        public static string RangeEnabledHeader {
            get {
                return GetResourceString("RangeEnabledHeader", new string[] {});
            }
        }
        
        public static string RangeEnabledTip {
            get {
                return GetResourceString("RangeEnabledTip", new string[] {});
            }
        }
        
        public static string Remove {
            get {
                return GetResourceString("Remove", new string[] {});
            }
        }
        
        public static string RemoveAllBookmarks {
            get {
                return GetResourceString("RemoveAllBookmarks", new string[] {});
            }
        }
        
        public static string RemoveAllBookmarksTip {
            get {
                return GetResourceString("RemoveAllBookmarksTip", new string[] {});
            }
        }
        
        public static string RemoveBookmark {
            get {
                return GetResourceString("RemoveBookmark", new string[] {});
            }
        }
        
        public static string RemoveFolderTip {
            get {
                return GetResourceString("RemoveFolderTip", new string[] {});
            }
        }
        
        public static string RemoveRangeExtent {
            get {
                return GetResourceString("RemoveRangeExtent", new string[] {});
            }
        }
        
        public static string RemoveRangeExtentDisabledTip {
            get {
                return GetResourceString("RemoveRangeExtentDisabledTip", new string[] {});
            }
        }
        
        public static string RemoveRangeExtentTip {
            get {
                return GetResourceString("RemoveRangeExtentTip", new string[] {});
            }
        }
        
        public static string RemoveSelectedBookmarksTip {
            get {
                return GetResourceString("RemoveSelectedBookmarksTip", new string[] {});
            }
        }
        
        public static string RemoveTimeExtent {
            get {
                return GetResourceString("RemoveTimeExtent", new string[] {});
            }
        }
        
        public static string RemoveTimeExtentDisabledTip {
            get {
                return GetResourceString("RemoveTimeExtentDisabledTip", new string[] {});
            }
        }
        
        public static string RemoveTimeExtentTip {
            get {
                return GetResourceString("RemoveTimeExtentTip", new string[] {});
            }
        }
        
        public static string RemoveToolTip {
            get {
                return GetResourceString("RemoveToolTip", new string[] {});
            }
        }
        
        public static string RemoveTooltipRibbon {
            get {
                return GetResourceString("RemoveTooltipRibbon", new string[] {});
            }
        }
        
        public static string Rename {
            get {
                return GetResourceString("Rename", new string[] {});
            }
        }
        
        public static string RenameBookmarkTip {
            get {
                return GetResourceString("RenameBookmarkTip", new string[] {});
            }
        }
        
        public static string RenameFolderTip {
            get {
                return GetResourceString("RenameFolderTip", new string[] {});
            }
        }
        
        public static string SearchBookmarks {
            get {
                return GetResourceString("SearchBookmarks", new string[] {});
            }
        }
        
        public static string SelectAll {
            get {
                return GetResourceString("SelectAll", new string[] {});
            }
        }
        
        public static string SelectAllDisabledTip {
            get {
                return GetResourceString("SelectAllDisabledTip", new string[] {});
            }
        }
        
        public static string SelectAllTip {
            get {
                return GetResourceString("SelectAllTip", new string[] {});
            }
        }
        
        public static string SortAscending {
            get {
                return GetResourceString("SortAscending", new string[] {});
            }
        }
        
        public static string SortAscendingTip {
            get {
                return GetResourceString("SortAscendingTip", new string[] {});
            }
        }
        
        public static string SortDescending {
            get {
                return GetResourceString("SortDescending", new string[] {});
            }
        }
        
        public static string SortDescendingTip {
            get {
                return GetResourceString("SortDescendingTip", new string[] {});
            }
        }
        
        public static string SortDisabledTip {
            get {
                return GetResourceString("SortDisabledTip", new string[] {});
            }
        }
        
        public static string SortFolderAscendingTip {
            get {
                return GetResourceString("SortFolderAscendingTip", new string[] {});
            }
        }
        
        public static string SortFolderDescendingTip {
            get {
                return GetResourceString("SortFolderDescendingTip", new string[] {});
            }
        }
        
        public static string Time {
            get {
                return GetResourceString("Time", new string[] {});
            }
        }
        
        public static string TimeEnabledHeader {
            get {
                return GetResourceString("TimeEnabledHeader", new string[] {});
            }
        }
        
        public static string TimeEnabledTip {
            get {
                return GetResourceString("TimeEnabledTip", new string[] {});
            }
        }
        
        public static string Toolbar {
            get {
                return GetResourceString("Toolbar", new string[] {});
            }
        }
        
        public static string UpdateAllThumbnails {
            get {
                return GetResourceString("UpdateAllThumbnails", new string[] {});
            }
        }
        
        public static string UpdateAllThumbnailsTip {
            get {
                return GetResourceString("UpdateAllThumbnailsTip", new string[] {});
            }
        }
        
        public static string UpdateBookmark {
            get {
                return GetResourceString("UpdateBookmark", new string[] {});
            }
        }
        
        public static string UpdateDisabledTooltipRibbon {
            get {
                return GetResourceString("UpdateDisabledTooltipRibbon", new string[] {});
            }
        }
        
        public static string UpdateToolTip {
            get {
                return GetResourceString("UpdateToolTip", new string[] {});
            }
        }
        
        public static string UpdateToolTipDescription {
            get {
                return GetResourceString("UpdateToolTipDescription", new string[] {});
            }
        }
        
        public static string UpdateTooltipRibbon {
            get {
                return GetResourceString("UpdateTooltipRibbon", new string[] {});
            }
        }
        
        public static string VideoEnabledTip {
            get {
                return GetResourceString("VideoEnabledTip", new string[] {});
            }
        }
        
        public static string ZoomDescriptionToolTip {
            get {
                return GetResourceString("ZoomDescriptionToolTip", new string[] {});
            }
        }
        
        public static string ZoomTo {
            get {
                return GetResourceString("ZoomTo", new string[] {});
            }
        }
        
        public static string ZoomToBookmark {
            get {
                return GetResourceString("ZoomToBookmark", new string[] {});
            }
        }
        
        public static string ZoomToCameraHeader {
            get {
                return GetResourceString("ZoomToCameraHeader", new string[] {});
            }
        }
        
        public static string ZoomToCameraTooltip {
            get {
                return GetResourceString("ZoomToCameraTooltip", new string[] {});
            }
        }
        
        public static string ZoomToolTip {
            get {
                return GetResourceString("ZoomToolTip", new string[] {});
            }
        }
        
        public static string ZoomToRangeDisabledTip {
            get {
                return GetResourceString("ZoomToRangeDisabledTip", new string[] {});
            }
        }
        
        public static string ZoomToRangeHeader {
            get {
                return GetResourceString("ZoomToRangeHeader", new string[] {});
            }
        }
        
        public static string ZoomToRangeTooltip {
            get {
                return GetResourceString("ZoomToRangeTooltip", new string[] {});
            }
        }
        
        public static string ZoomToTimeDisabledTip {
            get {
                return GetResourceString("ZoomToTimeDisabledTip", new string[] {});
            }
        }
        
        public static string ZoomToTimeHeader {
            get {
                return GetResourceString("ZoomToTimeHeader", new string[] {});
            }
        }

        public static string ZoomToTimeTooltip {
            get {
                return GetResourceString("ZoomToTimeTooltip", new string[] {});
            }
        }
    }
}
