/*
 * Gathers the add-in's fixed string identifiers and numeric codes in one place: condition states,
 * context menu, dock pane and tool IDs, license extension codes, annotation attribute names, map
 * and layer custom property keys, preference names, airspace units and overrides, and obstacle
 * table names. Every member is a const, so its value is copied into each use when the code is
 * compiled. Any string here that is compared or registered elsewhere must match that other value
 * exactly, because a changed string breaks the match silently and does not cause a build error. A
 * small enum at the end gives a name to one COM result code.
 */
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Aviation
{
	internal static class Constants
	{
		// Add-in ID
		public const string AviationModuleName = "esri_Aviation_Aviationmodule";

		//Condition State IDs
		public const string AviationChartingDataPresent = "esri_aviation_charting_data";
		public const string AviationChartingAbbreviateAnnotationID = "esri_aviation_charting_abbreviate_annotation_condition";
		public const string AviationChartingResizeAnnotationID = "esri_aviation_charting_resize_annotation_condition";
		public const string AnnoSelectedID = "esri_aviation_anno_selected";

		//Context Menu IDs
		public const string TreeContextMenuID = "esri_Aviation_treecontextmenu";
		public const string TreeContextMenuFlashID = "esri_Aviation_treecontextflash";
		public const string TreeContextMenuPanID = "esri_Aviation_treecontextpan";
		public const string TreeContextMenuZoomID = "esri_Aviation_treecontextzoom";
		public const string TreeContextMenuUnselectID = "esri_Aviation_treecontextunselect";
		public const string TreeContextMenuSelectID = "esri_Aviation_treecontextselectonly";

		//DockPane IDs
		public const string ManageSignsDockPaneID = "esri_Aviation_managesignsdockpane";
		/// <summary>
		/// This ID and several of the tool IDs below use the esri_editing or esri_mapping prefix
		/// instead of the add-in's own esri_Aviation prefix.
		/// </summary>
		public const string EditFeaturesDockPaneID = "esri_editing_EditFeaturesDockPane";

		//License Extensions
		public const int AirportExtensionCode = 70;
		public const int ChartingExtensionCode = 53;
		public const string AirportsLicenseStateID = "esri_Aviation_airports_licenseCondition";
		public const string ChartingLicenseStateID = "esri_Aviation_charting_licenseCondition";
		public const string AirportsOrChartingLicenseStateID = "esri_Aviation_both_licenseCondition";

		//Tool IDs and Cursors
		public const string SelectByTraceToolID = "esri_mapping_selectByTraceTool";
		public const string SelectByRectangleToolID = "esri_mapping_selectByRectangleTool";
		public const string CreateCNSToolID = "esri_Aviation_createcns";
		public const string PushPullTOolID = "esri_editing_PushPullTool";

		//Annotation classification codes
		//Attributes of Airport Sign annotation
		public const string AIRPORTSIGNTYPECODE = "AIRPORTSIGNTYPECODE";
		public const string AIRPORTSIGNMSGBACK = "AIRPORTSIGNMSGBACK";
		public const string AIRPORTSIGNMSGFRONT = "AIRPORTSIGNMSGFRONT";

		//Charting Map properties
		public const string AviationMapID_CustomProperty = "esri_aviation_mapID";
		public const string AviationMapIDWorkspace_CustomProperty = "esri_aviation_mapID_workspace";
		public const string AviationMapIDRotation_CustomProperty = "esri_aviation_mapID_rotation";
		public const string AviationMapIDReferenceScale_CustomProperty = "esri_aviation_mapID_referenceScale";
		public const string AviationMapIDTag_CustomProperty = "esri_aviation_mapID_tag";
		public const string AviationMapIDUseExtent_CustomProperty = "esri_aviation_mapID_useExtent";

		//Charting Layer Properties
		public const string AviationMapIDPropertyPageID = "esri_aviation_mapIDPage";
		public const string AviationMapIDSetState = "esri_Aviation_mapidsetCondition";
		public const string AviationAOILayer_CustomProperty = "esri_aviation_aoi_layer";
		public const string ExceptionStatisticsDockPane = "esri_aviation_cartoExceptionInfoDockPane";
		public const string ChangeReporterPane = "esri_aviation_changeReporterPane";
		public const string EvaluateObstaclePane = "esri_aviation_evaluateObstaclePane";


		#region Process Route Utilities
		/// <summary>
		/// Each string equals a member name of PreferenceType. Because the long names there share
		/// values with the short ones, Enum.Parse of "ReportChartChanges" yields the same value as
		/// ChangeReporter.
		/// </summary>
		public const string PreferenceType_ChangeReporter = "ReportChartChanges";
		public const string PreferenceType_AirpsaceLines = "GenerateAirspaceLines";
		public const string PreferenceType_AirspaceArea = "GenerateAirspaceAreas";
		public const string PreferenceType_ProcessATSRoutes = "ProcessATSRoutes";
		public const string PreferenceType_GenerateChartLeads = "GenerateChartLeads";
		public const string PreferenceType_SummaryTable = "SummaryTable";
		public const string PreferenceType_AbbreviateAnnotation = "AbbreviateAnnotation";
		#endregion
		#region Airspace Area Utilities
		//Airspace Area View
		public const string AirspaceAreaUnit_FlightLevel = "FlightLevel";
		public const string AirspaceAreaUnit_Feet = "Feet";
		public const string AirspaceAreaUnit_Meters = "Meters";
		/// <summary>
		/// These three strings equal the member names of the AirspaceAreaFLOverride enum, which is
		/// serialized by name through JsonStringEnumConverter.
		/// </summary>
		public const string AirspaceAreaFLOverride_None = "None";
		public const string AirspaceAreaFLOverride_High = "High";
		public const string AirspaceAreaFLOverride_Low = "Low"; 
		#endregion

		#region Evaluate Obstacle Strings
		// Table names
		public const string Obstacle_Coordinate = "ObstacleCoordinate";
		public const string Ground_Elevation = "GroundElevation";
		public const string Obstacle_Elevation = "ObstacleElevation";
		public const string Intersected_Surfaces = "IntersectedSurfaces";
		public const string Inersected_Elevation = "InersectedElevation";
		public const string Delta_Height = "DeltaHeight";

		#endregion Constants
	}

	/// <summary>
	/// The enum's underlying type is int, so its values can be compared directly with
	/// Exception.HResult, which is also an int.
	/// </summary>
	internal enum ServiceErrorCodes
	{
		/// <summary>
		/// 0x80004004 is larger than int.MaxValue, so unchecked lets the cast wrap to the negative
		/// int −2147467260 while keeping the same 32-bit pattern.
		/// </summary>
		E_ABORT = unchecked((int)0x80004004)
	}
}
