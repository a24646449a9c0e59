/*
 * Holds string identifiers for panes, tools and tree context-menu commands, two integer extension
 * codes, a cursor resource path and one error-code enum member, so other code can refer to each
 * value by a single shared name.
 */
namespace ArcGIS.Desktop.DefenseMapping
{
    internal static class Constants
    {
        public const string DefenseMappingModuleName = "esri_defensemapping_defensemodule";
        public const string ReviewerResultsPane = "esri_dataReviewer_reviewerResultsDockPane";
        public const string EditCreateFeaturesPane = "esri_editing_CreateFeaturesDockPane";
        public const string MapToolDockPane = "esri_mapping_MapToolDockPane";
        public const string MapExploreToolID = "esri_mapping_exploreTool";
        public const string SelectByTraceToolID = "esri_mapping_selectByTraceTool";
        public const string SelectByRectangleToolID = "esri_mapping_selectByRectangleTool";
        public const string TreeContextMenuID = "esri_defensemapping_treecontextmenu";
        public const string TreeContextMenuFlashID = "esri_defensemapping_treecontextflash";
        public const string TreeContextMenuPanID = "esri_defensemapping_treecontextpan";
        public const string TreeContextMenuZoomID = "esri_defensemapping_treecontextzoom";
        public const string TreeContextMenuUnselectID = "esri_defensemapping_treecontextunselect";
        public const string TreeContextMenuSelectID = "esri_defensemapping_treecontextselectonly";
        public const string PopulateAngleToolID = "esri_defensemapping_populateangle";
        public const string EditFeaturesDockPaneID = "esri_editing_EditFeaturesDockPane";
        public const string CreateStructuresToolID = "esri_defensemapping_createstructures";
        public const string GeonameToFeatureToolID = "esri_defensemapping_geonametofeature";
        /// <summary>
        /// Both pane IDs are their tool's ID with an _eembeddablecontrol suffix, spelled exactly as
        /// it stands.
        /// </summary>
        public const string GeonameToFeatureToolPaneID = "esri_defensemapping_geonametofeat_eembeddablecontrol";
        public const string PopulateAngleToolPaneID = "esri_defensemapping_populateangle_eembeddablecontrol";
        /// <summary>
        /// These are const, so each use is replaced by the literal value at compile time.
        /// </summary>
        public const int DMExtensionCode = 49;
        public const int PMExtensionCode = 46;
        /// <summary>
        /// This is a WPF pack-style path: the text before ;component names the assembly holding the
        /// cursor, and the rest is the file's path inside it.
        /// </summary>
        internal const string CrosshairCursor = @"/ArcGIS.Desktop.Editing;component/Cursors/crosshair.cur";
    }

    /// <summary>
    /// 0x80004004 exceeds int.MaxValue, so the member uses an unchecked cast, which keeps the same
    /// 32 bits as a negative int; a checked constant cast would not compile.
    /// </summary>
    internal enum ServiceErrorCodes : int
    {
        /*
            #define E_ABORT                          _HRESULT_TYPEDEF_(0x80004004L)
        */
        E_ABORT = unchecked((int)0x80004004),
    }
}
