using System;
using ArcGIS.Desktop.DefenseMapping.Internal.Controls;
namespace ArcGIS.Desktop.DefenseMapping.Internal
{
	/// <summary>
	///  These constants are used in various places in the product.
	/// </summary>
	internal static class Constants
	{
		/// <summary>DefenseMappingModuleName esri_defensemapping_defensemodule </summary>
		public const string DefenseMappingModuleName = "esri_defensemapping_defensemodule";

		/// <summary>ReviewerResultsPane esri_dataReviewer_reviewerResultsDockPane </summary>
		public const string ReviewerResultsPane = "esri_dataReviewer_reviewerResultsDockPane";

		/// <summary>EditCreateFeaturesPane esri_editing_CreateFeaturesDockPane</summary>
		public const string EditCreateFeaturesPane = "esri_editing_CreateFeaturesDockPane";

		/// <summary>
		/// Built-in map tool dock pane ID, used as it stands.
		/// </summary>
		public const string MapToolDockPane = "esri_mapping_MapToolDockPane";

			/// <summary>
		/// The ID of the MapExplore tool. This is built in to ArcGIS Desktop.
		/// </summary>
		public const string MapExploreToolID = "esri_mapping_exploreTool";

		/// <summary>
		/// The ID of the SelectByTrace tool. This is built in to ArcGIS Desktop.
		/// </summary>
		public const string SelectByTraceToolID = "esri_mapping_selectByTraceTool";

		/// <summary>
		/// The ID of the SelectByRectangle tool. This is built in to ArcGIS Desktop.
		/// </summary>
		public const string SelectByRectangleToolID = "esri_mapping_selectByRectangleTool";

		/// <summary>
		/// Must match the ID of the context menu declared for the tree; the menu buttons below are
		/// looked up by their own IDs.
		/// </summary>
		public const string TreeContextMenuID = "esri_defensemapping_treecontextmenu";

		/// <summary>
		/// The context menu button to flash features.
		/// </summary>
		public const string TreeContextMenuFlashID = "esri_defensemapping_treecontextflash";

		/// <summary>
		/// The context menu button to pan to features.
		/// </summary>
		public const string TreeContextMenuPanID = "esri_defensemapping_treecontextpan";

		/// <summary>
		/// The context menu button to zoom to features.
		/// </summary>
		public const string TreeContextMenuZoomID = "esri_defensemapping_treecontextzoom";

		/// <summary>
		/// The context menu button to unselect highlighted features.
		/// </summary>
		public const string TreeContextMenuUnselectID = "esri_defensemapping_treecontextunselect";

		/// <summary>
		/// The context menu button to select only the highlighted features.
		/// </summary>
		public const string TreeContextMenuSelectID = "esri_defensemapping_treecontextselectonly";

		/// <summary>
		/// The ID of the Populate Angle tool.
		/// </summary>
		public const string PopulateAngleToolID = "esri_defensemapping_populateangle";

		/// <summary>
		/// The dockpane for creating new features.
		/// </summary>
		public const string EditFeaturesDockPaneID = "esri_editing_EditFeaturesDockPane";

		/// <summary>
		/// The ID of create structures tool.
		/// </summary>
		public const string CreateStructuresToolID = "esri_defensemapping_createstructures";
		/// <summary>
		/// The ID of the GeonameToFeature tool.
		/// </summary>
		public const string GeonameToFeatureToolID = "esri_defensemapping_geonametofeature";

		/// <summary>
		/// The ID of the ElevationPointFromDEM tool.
		/// </summary>
		public const string ElevationPointFromDEMToolID = "esri_defensemapping_elevationpointfromdem";
		/// <summary>
		/// The ID of the ElevationPointFromContour tool; pairs with the DEM variant above.
		/// </summary>
		public const string ElevationPointFromContourToolID = "esri_defensemapping_elevationpointfromcontour";

		/// <summary>
		/// The dockpane for creating GeonameToFeature after populating a layer.
		/// </summary>
		public const string GeonameToFeatureToolPaneID = "esri_defensemapping_geonametofeat_eembeddablecontrol";

		/// <summary>
		/// The embeddable control for the Populate Angle tool, spelled as registered; a corrected
		/// spelling would no longer match.
		/// </summary>
		public const string PopulateAngleToolPaneID = "esri_defensemapping_populateangle_eembeddablecontrol";
		/// <summary>
		/// The dockpane for creating CreateStructure after populating a layer.
		/// </summary>
		public const string CreateStructureToolPaneID = "esri_defensemapping_createstructureembeddablecontrol";

        /// <summary>
        /// esri_defensemapping_activeselect
		/// Is a filler for the Active Selection or Object selection tree metaphor for discoverability.
        /// </summary>
        public const string ActiveSelect = "esri_defensemapping_activeselect";

        /// <summary>
        /// These integer codes are compared as they stand, so each value must stay as given and
        /// distinct from the others.
        /// </summary>
        public const int TMExtensionCode = 97;
        public const int DMExtensionCode = 49;
        public const int PMExtensionCode = 46;
        public const int AirportsExtensionCode = 70;
        public const int MaritimeExtensionCode = 50;
        public const int AeroExtensionCode = 53;

		/// <summary>
		/// Pack URI into the ArcGIS.Desktop.Editing assembly; it resolves only while that assembly
		/// ships the cursor at this path.
		/// </summary>
		internal const string CrosshairCursor = @"/ArcGIS.Desktop.Editing;component/Cursors/crosshair.cur";

	}
}
