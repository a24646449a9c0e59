/*
 * Gathers table names as string constants, so callers refer to a table through an identifier the
 * compiler checks instead of a repeated literal. Most constants hold a value spelled exactly like
 * their identifier, but a few in the last block do not, and only the value reaches a table lookup.
 * The names fall into a long, mostly sorted run, two all-capital names, three plts_ names and a
 * final block of chart preference tables. Nothing here checks or groups the names at run time;
 * they are plain strings.
 */
namespace ArcGIS.Desktop.Aviation
{
    /// <summary>
    /// Every member is a public const string, so it is read through the type name, and the C#
    /// compiler copies each value into any assembly that uses it. An edited value therefore reaches
    /// other assemblies only after they are rebuilt. The class is not static, though nothing in it
    /// needs an instance.
    /// </summary>
    public class AeroTableNames
   {
       /// <summary>
       /// The run from here to Unit_C follows ordinal string order: uppercase letters sort before
       /// lowercase ones, and the underscore sorts after uppercase. That is why ADHP_C comes after
       /// ADHPUsageLim and Address comes after ATSRoute. Order has no effect on behavior. Two
       /// members with the same identifier fail to compile, but two identifiers with the same value
       /// compile without any warning.
       /// </summary>
       public const string ADHP = "ADHP";
		public const string ADHPCollocation = "ADHPCollocation";
		public const string ADHPGroundService = "ADHPGroundService";
		public const string ADHPHotSpot = "ADHPHotSpot";
		/// <summary>
		/// Many names, like this one, have a twin whose identifier and value add a _C suffix. Each
		/// twin is an independent string, and no member links ADHPHotSpot to ADHPHotSpot_C, so code
		/// that works with both must name both.
		/// </summary>
		public const string ADHPHotSpot_C = "ADHPHotSpot_C";
		public const string ADHPNavaid = "ADHPNavaid";
		public const string ADHPObstacle = "ADHPObstacle";
		public const string ADHPPassengerFacility = "ADHPPassengerFacility";
		public const string ADHPSupply = "ADHPSupply";
		public const string ADHPSurfaceArea = "ADHPSurfaceArea";
		public const string ADHPSurfaceArea_C = "ADHPSurfaceArea_C";
		public const string ADHPSurfaceElement = "ADHPSurfaceElement";
		public const string ADHPSurfaceElement_C = "ADHPSurfaceElement_C";
		public const string ADHPSurfaceLine = "ADHPSurfaceLine";
		public const string ADHPSurfaceLine_C = "ADHPSurfaceLine_C";
		public const string ADHPSurfacePoint = "ADHPSurfacePoint";
		public const string ADHPSurfacePoint_C = "ADHPSurfacePoint_C";
		public const string ADHPThreshold = "ADHPThreshold";
		public const string ADHPThresholdDeclaredDist = "ADHPThresholdDeclaredDist";
		public const string ADHPThresholdObstacle = "ADHPThresholdObstacle";
		public const string ADHPThresholdProcedure = "ADHPThresholdProcedure";
		public const string ADHPThreshold_C = "ADHPThreshold_C";
		public const string ADHPUsageCond = "ADHPUsageCond";
		public const string ADHPUsageLim = "ADHPUsageLim";
		/// <summary>
		/// This _C twin of ADHP comes after every other ADHP-prefixed name, because ordinal order
		/// puts the underscore after uppercase letters.
		/// </summary>
		public const string ADHP_C = "ADHP_C";
		public const string ATSRoute = "ATSRoute";
		public const string ATSRouteLevel = "ATSRouteLevel";
		public const string ATSRoute_C = "ATSRoute_C";
		public const string Address = "Address";
		/// <summary>
		/// AdvisoryRoute_C has no unsuffixed twin in this class, and neither do DMEMileage_C,
		/// DerivedAirspace_C, HPEntry_C, RangeMarker_C and others. A _C name does not imply that a
		/// base name exists here.
		/// </summary>
		public const string AdvisoryRoute_C = "AdvisoryRoute_C";

		public const string AeroGroundLight = "AeroGroundLight";
		public const string AeroGroundLight_C = "AeroGroundLight_C";
		public const string AircraftCapability = "AircraftCapability";
		public const string AircraftCharacteristic = "AircraftCharacteristic";
		public const string AirportBuilding = "AirportBuilding";
		public const string AirportBuilding_C = "AirportBuilding_C";
		public const string Airspace = "Airspace";
		public const string AirspaceArea = "AirspaceArea";
		public const string AirspaceArea_C = "AirspaceArea_C";
		public const string AirspaceAssociation = "AirspaceAssociation";
		public const string AirspaceAuth = "AirspaceAuth";
		public const string AirspaceDescription = "AirspaceDescription";
		public const string AirspaceLine = "AirspaceLine";
		public const string AirspaceLine_C = "AirspaceLine_C";
		public const string Airspace_C = "Airspace_C";
		public const string ApproachLightSys = "ApproachLightSys";
		public const string ArrestingGear = "ArrestingGear";
		public const string ArrestingGear_C = "ArrestingGear_C";
		public const string Availability = "Availability";
		public const string Callsign = "Callsign";
		public const string ChangeOver = "ChangeOver";
		public const string ChangeOver_C = "ChangeOver_C";
		public const string Clearance = "Clearance";
		public const string Clearance_C = "Clearance_C";
		public const string ClimbRate = "ClimbRate";
		public const string Contour = "Contour";
		public const string Contour_C = "Contour_C";
		public const string DMEMileage_C = "DMEMileage_C";
		public const string DerivedAirspace_C = "DerivedAirspace_C";
		/// <summary>
		/// An underscore inside a name is part of the name itself and not the _C suffix pattern.
		/// This holds here and in ProcLegPt_NavSysAssoc, ProcLeg_NavSysAssoc, SurfaceArea_Threshold
		/// and PD_ElementCatalog.
		/// </summary>
		public const string DesigPoint_NavaidAssoc = "DesigPoint_NavaidAssoc";
		public const string DesignatedPoint = "DesignatedPoint";
		public const string DesignatedPointAirspace = "DesignatedPointAirspace";
		public const string DesignatedPoint_C = "DesignatedPoint_C";
		public const string EnrouteInformation = "EnrouteInformation";
		public const string FlightCharacteristic = "FlightCharacteristic";
		public const string Frequency = "Frequency";
		public const string GeoBorder = "GeoBorder";
		public const string HPEntry_C = "HPEntry_C";
		public const string HoldingPattern = "HoldingPattern";
		public const string HoldingPattern_C = "HoldingPattern_C";
		public const string LightElement = "LightElement";
		public const string LightElement_C = "LightElement_C";
		public const string LineObstacleArea = "LineObstacleArea";
		public const string MSA = "MSA";
		public const string MSAGroup = "MSAGroup";
		public const string MSAGroup_C = "MSAGroup_C";
		public const string MSA_C = "MSA_C";
		public const string MTRPoint = "MTRPoint";
		public const string MTRPoint_C = "MTRPoint_C";
		public const string MTRSegment = "MTRSegment";
		public const string MTRSegment_C = "MTRSegment_C";
		public const string Minima = "Minima";
		public const string MinimaApproach = "MinimaApproach";
		public const string MinimaAssociation = "MinimaAssociation";
		public const string MissedApproachProc_C = "MissedApproachProc_C";
		public const string MultiAirspace = "MultiAirspace";
		public const string MultiFeaturePoint_C = "MultiFeaturePoint_C";
		public const string MultiNavaid = "MultiNavaid";
		public const string NavSysCheckPt = "NavSysCheckPt";
		public const string NavSysCheckPt_C = "NavSysCheckPt_C";
		public const string NavUsageLimit = "NavUsageLimit";
		public const string NavaidAssociation = "NavaidAssociation";
		public const string NavaidComponent = "NavaidComponent";
		public const string NavaidComponent_C = "NavaidComponent_C";
		public const string NavaidIndication = "NavaidIndication";
		public const string NavaidLimitation = "NavaidLimitation";
		public const string NavaidSystem = "NavaidSystem";
		public const string NavaidSystemAirspace = "NavaidSystemAirspace";
		public const string NavaidSystem_C = "NavaidSystem_C";
		public const string NoCircling = "NoCircling";
		public const string NoCirclingAssociation = "NoCirclingAssociation";
		public const string NoCirclingGroup = "NoCirclingGroup";
		public const string NoCircling_C = "NoCircling_C";
		public const string Notes = "Notes";
		public const string Notes_C = "Notes_C";
		public const string Obstacle = "Obstacle";
		public const string ObstacleArea = "ObstacleArea";
		public const string ObstacleArea_C = "ObstacleArea_C";
		public const string ObstacleClearance = "ObstacleClearance";
		public const string ObstacleLine = "ObstacleLine";
		public const string ObstacleLine_C = "ObstacleLine_C";
		public const string ObstaclePoint = "ObstaclePoint";
		public const string ObstaclePoint_C = "ObstaclePoint_C";
		public const string ObstaclePolygon = "ObstaclePolygon";
		public const string ObstaclePolygon_C = "ObstaclePolygon_C";
		public const string ObstacleStructure = "ObstacleStructure";
		public const string ObstacleSurfaceParameter = "ObstacleSurfaceParameter";
		public const string Obstacle_C = "Obstacle_C";
		/// <summary>
		/// This name and the next three sit after Obstacle_C, outside the ordinal order. They are
		/// ordinary members and behave like the rest.
		/// </summary>
		public const string ObstacleGroup = "ObstacleGroup";
		public const string ObstacleGroupArea = "ObstacleGroupArea";
		public const string ObstacleGroupAreaAssoc = "ObstacleGroupAreaAssoc";
		public const string ObstacleAssociation = "ObstacleAssociation";
		public const string OrgAuth = "OrgAuth";
		public const string OrgAuthAssoc = "OrgAuthAssoc";
		public const string PD_ElementCatalog = "PD_ElementCatalog";
		public const string PointObstacleArea = "PointObstacleArea";
		public const string PolygonalObstacleArea = "PolygonalObstacleArea";
		public const string PosAug = "PosAug";
		public const string PredefinedLevel = "PredefinedLevel";
		public const string PredefinedLevelColumn = "PredefinedLevelColumn";
		public const string ProcLegPt_NavSysAssoc = "ProcLegPt_NavSysAssoc";
		public const string ProcLeg_NavSysAssoc = "ProcLeg_NavSysAssoc";
		public const string ProcedureLeg = "ProcedureLeg";
		public const string ProcedureLegPoint = "ProcedureLegPoint";
		public const string ProcedureLegPoint_C = "ProcedureLegPoint_C";
		public const string ProcedureLeg_C = "ProcedureLeg_C";
		public const string ProcedurePage = "ProcedurePage";
		public const string ProcedureUsage = "ProcedureUsage";

		
		/// <summary>
		/// These two all-capital names sit apart from the sorted run, and their values use the same
		/// capitals. Callers pass exactly this text, casing included.
		/// </summary>
		public const string PROPERTYFOLDERS = "PROPERTYFOLDERS";
		public const string PROPERTIES = "PROPERTIES";

		
		public const string RadialBearing = "RadialBearing";
		public const string RadialBearing_C = "RadialBearing_C";
		public const string RangeMarker_C = "RangeMarker_C";
		public const string RangeRing = "RangeRing";
		public const string RangeRing_C = "RangeRing_C";
		public const string ReferenceArc = "ReferenceArc";
		public const string ReferenceArc_C = "ReferenceArc_C";
		public const string RefuelingPoint = "RefuelingPoint";
		public const string RefuelingPoint_C = "RefuelingPoint_C";
		public const string RefuelingTrack = "RefuelingTrack";
		public const string RefuelingTrack_C = "RefuelingTrack_C";
		public const string RoutePortion = "RoutePortion";
		public const string Service = "Service";
		public const string ServiceAtADHP = "ServiceAtADHP";
		public const string ServiceInAirspace = "ServiceInAirspace";
		public const string ServiceOnHoldingProc = "ServiceOnHoldingProc";
		public const string ServiceOnNavaid = "ServiceOnNavaid";
		public const string ServiceOnRoute = "ServiceOnRoute";
		public const string ServiceOnTerminalProc = "ServiceOnTerminalProc";
		public const string Service_C = "Service_C";
		public const string SpecialDate = "SpecialDate";
		public const string SpecialNavStation = "SpecialNavStation";
		public const string SpecialNavStation_C = "SpecialNavStation_C";
		public const string SpecialNavSystem = "SpecialNavSystem";
		public const string SpotHeight = "SpotHeight";
		public const string SpotHeight_C = "SpotHeight_C";
		public const string SurfaceArea_Threshold = "SurfaceArea_Threshold";
		public const string SurfaceCharacteristic = "SurfaceCharacteristic";
		public const string SurfaceLightSys = "SurfaceLightSys";
		public const string TAA = "TAA";
		public const string TAA_C = "TAA_C";
		public const string TerminalProcedure = "TerminalProcedure";
		public const string Timesheet = "Timesheet";
		public const string Unit = "Unit";
		public const string UnitAssoc = "UnitAssoc";
		public const string Unit_C = "Unit_C";

		
		/// <summary>
		/// These are obsolete and or reside in the Database directly
		/// </summary>
		public const string plts_CartoException = "plts_CartoException"; /*CartoExceptions, CartoExceptions_MakePageUnnumbered_Line, ..., CartoExceptions_MakePageUnnumbered_ComplexObjects */
		/// <summary>
		/// Like plts_CartoException above, this keeps the plts_ prefix in both identifier and
		/// value. None of the names in its trailing comment is the value of any constant here, so
		/// code that needs those tables must supply the strings itself.
		/// </summary>
		public const string plts_TOCShortCut = "plts_TOCShortCut"; /*TOCShortCuts, TOCShortCuts_LogicalOperatorPhrases_Polygons */
		public const string plts_TOCShortCutsDesc = "plts_TOCShortCutsDesc"; /*TOCShortCutsDesc, TOCShortCutDesc_LogicalOperatorPhrases_Polygons */
		
		// Tables stored in the chart preferences DBMS
       public const string Panels = "ChartPanels";
		/// <summary>
		/// SummaryTableAbbreviations and the SummaryTable_ names below keep values equal to their
		/// identifiers, unlike Panels just above, whose value is ChartPanels.
		/// </summary>
		public const string SummaryTableAbbreviations = "SummaryTableAbbreviations";
		/// <summary>
		/// Identifier and value differ here: the stored text is AirportsAbbreviations, so a search
		/// for the identifier will not find the table name.
		/// </summary>
		public const string AirportsSummaryTableAbbreviations = "AirportsAbbreviations";
		public const string SummaryTable_SUA = "SummaryTable_SUA";
		public const string SummaryTable_ADHP = "SummaryTable_ADHP";
		public const string SummaryTable_DesignatedPoint = "SummaryTable_DesignatedPoint";
		public const string SummaryTable_MTRSegment = "SummaryTable_MTRSegment";
		public const string SummaryTable_Navaid = "SummaryTable_Navaid";
		/// <summary>
		/// AirwayFloors and AIS_AirwayFloors are two distinct names. The AIS_ form appears again
		/// below beside the obsolete-prefixed constants.
		/// </summary>
		public const string AirwayFloors = "AirwayFloors";
		public const string AIS_AirwayFloors = "AIS_AirwayFloors";
		public const string VFRAbbreviations = "VFRAbbreviations";
		public const string SummaryTable_VFR = "SummaryTable_VFR";
		/// <summary>
		/// From here on, each obsolete-prefixed constant holds the unprefixed value and is followed
		/// by a constant whose identifier and value add AIS_. For example, obsoletePreferences is
		/// Preferences, while AIS_Preferences is AIS_Preferences. Both forms stay defined, so code
		/// can address either table.
		/// </summary>
		public const string obsoleteCartoExceptions = "CartoExceptions";
		public const string AIS_CartoExceptions = "AIS_CartoExceptions";
		public const string obsoletePreferences = "Preferences";
		public const string AIS_Preferences = "AIS_Preferences";
		public const string obsoleteChartChanges = "ChartChanges";
		public const string AIS_ChartChanges = "AIS_ChartChanges";
		public const string obsoleteChartChangesSession = "ChartChangesSession";
		public const string AIS_ChartChangesSession = "AIS_ChartChangesSession";
		public const string obsoleteExtractionQuery = "ExtractionQuery";
		public const string AIS_ExtractionQuery = "AIS_ExtractionQuery";
		/// <summary>
		/// Airport sits after the preference tables instead of in the sorted run. Its position has
		/// no effect on how it is used.
		/// </summary>
		public const string Airport = "Airport";
    }
}
