namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties {
    using System;
    using System.Reflection;
    using ArcGIS.Desktop.Internal.Framework;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Transportation.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string result = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                result = result.Replace(tokens[i], tokens[i + 1]);
            }
            if (FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    result = System.Text.RegularExpressions.Regex.Replace(result, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch {}
            }
            return result;
        }
    
        /// <summary>
        ///   Looks up a localized string similar to Away from.
        /// </summary>
        public static string TravelDirectionAwayFrom {
            get {
                return GetResourceString("TravelDirectionAwayFrom");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Towards.
        /// </summary>
        public static string TravelDirectionTowards {
            get {
                return GetResourceString("TravelDirectionTowards");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detailed Output On.
        /// </summary>
        public static string OutputDirectionsToggleItemStateFlagOn {
            get {
                return GetResourceString("OutputDirectionsToggleItemStateFlagOn");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detailed Output Off.
        /// </summary>
        public static string OutputDirectionsToggleItemStateFlagOff {
            get {
                return GetResourceString("OutputDirectionsToggleItemStateFlagOff");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Detailed Output.
        /// </summary>
        public static string OutputDirectionsToggleItemStateFlagMixed {
            get {
                return GetResourceString("OutputDirectionsToggleItemStateFlagMixed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lines.
        /// </summary>
        public static string ServiceAreaGeometryTypeLine {
            get {
                return GetResourceString("ServiceAreaGeometryTypeLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polygons.
        /// </summary>
        public static string ServiceAreaGeometryTypePolygon {
            get {
                return GetResourceString("ServiceAreaGeometryTypePolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detailed Polygons and Lines.
        /// </summary>
        public static string ServiceAreaGeometryTypePolygonAndLine {
            get {
                return GetResourceString("ServiceAreaGeometryTypePolygonAndLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dissolve.
        /// </summary>
        public static string BoundaryDissolve {
            get {
                return GetResourceString("BoundaryDissolve");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overlap.
        /// </summary>
        public static string BoundaryOverlap {
            get {
                return GetResourceString("BoundaryOverlap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split.
        /// </summary>
        public static string BoundarySplit {
            get {
                return GetResourceString("BoundarySplit");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High.
        /// </summary>
        public static string QualityHigh {
            get {
                return GetResourceString("QualityHigh");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low.
        /// </summary>
        public static string QualityLow {
            get {
                return GetResourceString("QualityLow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium.
        /// </summary>
        public static string QualityMedium {
            get {
                return GetResourceString("QualityMedium");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disk.
        /// </summary>
        public static string TopologyTypeDisk {
            get {
                return GetResourceString("TopologyTypeDisk");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ring.
        /// </summary>
        public static string TopologyTypeRing {
            get {
                return GetResourceString("TopologyTypeRing");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to cm.
        /// </summary>
        public static string UnitAbbreviationCentimeters {
            get {
                return GetResourceString("UnitAbbreviationCentimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to days.
        /// </summary>
        public static string UnitAbbreviationDays {
            get {
                return GetResourceString("UnitAbbreviationDays");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dd.
        /// </summary>
        public static string UnitAbbreviationDecimalDegrees {
            get {
                return GetResourceString("UnitAbbreviationDecimalDegrees");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dm.
        /// </summary>
        public static string UnitAbbreviationDecimeters {
            get {
                return GetResourceString("UnitAbbreviationDecimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ft.
        /// </summary>
        public static string UnitAbbreviationFeet {
            get {
                return GetResourceString("UnitAbbreviationFeet");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to hours.
        /// </summary>
        public static string UnitAbbreviationHours {
            get {
                return GetResourceString("UnitAbbreviationHours");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to in.
        /// </summary>
        public static string UnitAbbreviationInches {
            get {
                return GetResourceString("UnitAbbreviationInches");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to km.
        /// </summary>
        public static string UnitAbbreviationKilometers {
            get {
                return GetResourceString("UnitAbbreviationKilometers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to m.
        /// </summary>
        public static string UnitAbbreviationMeters {
            get {
                return GetResourceString("UnitAbbreviationMeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mi.
        /// </summary>
        public static string UnitAbbreviationMiles {
            get {
                return GetResourceString("UnitAbbreviationMiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mm.
        /// </summary>
        public static string UnitAbbreviationMillimeters {
            get {
                return GetResourceString("UnitAbbreviationMillimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to min.
        /// </summary>
        public static string UnitAbbreviationMinutes {
            get {
                return GetResourceString("UnitAbbreviationMinutes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to nmi.
        /// </summary>
        public static string UnitAbbreviationNauticalMiles {
            get {
                return GetResourceString("UnitAbbreviationNauticalMiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to units.
        /// </summary>
        public static string UnitAbbreviationOther {
            get {
                return GetResourceString("UnitAbbreviationOther");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to sec.
        /// </summary>
        public static string UnitAbbreviationSeconds {
            get {
                return GetResourceString("UnitAbbreviationSeconds");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to yd.
        /// </summary>
        public static string UnitAbbreviationYards {
            get {
                return GetResourceString("UnitAbbreviationYards");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distance Unit.
        /// </summary>
        public static string UnitDomainDistance {
            get {
                return GetResourceString("UnitDomainDistance");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other Unit.
        /// </summary>
        public static string UnitDomainOther {
            get {
                return GetResourceString("UnitDomainOther");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Unit.
        /// </summary>
        public static string UnitDomainTime {
            get {
                return GetResourceString("UnitDomainTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Centimeters.
        /// </summary>
        public static string UnitNameCentimeters {
            get {
                return GetResourceString("UnitNameCentimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Days.
        /// </summary>
        public static string UnitNameDays {
            get {
                return GetResourceString("UnitNameDays");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decimal Degrees.
        /// </summary>
        public static string UnitNameDecimalDegrees {
            get {
                return GetResourceString("UnitNameDecimalDegrees");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decimeters.
        /// </summary>
        public static string UnitNameDecimeters {
            get {
                return GetResourceString("UnitNameDecimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feet.
        /// </summary>
        public static string UnitNameFeet {
            get {
                return GetResourceString("UnitNameFeet");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hours.
        /// </summary>
        public static string UnitNameHours {
            get {
                return GetResourceString("UnitNameHours");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inches.
        /// </summary>
        public static string UnitNameInches {
            get {
                return GetResourceString("UnitNameInches");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kilometers.
        /// </summary>
        public static string UnitNameKilometers {
            get {
                return GetResourceString("UnitNameKilometers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meters.
        /// </summary>
        public static string UnitNameMeters {
            get {
                return GetResourceString("UnitNameMeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Miles.
        /// </summary>
        public static string UnitNameMiles {
            get {
                return GetResourceString("UnitNameMiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Millimeters.
        /// </summary>
        public static string UnitNameMillimeters {
            get {
                return GetResourceString("UnitNameMillimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minutes.
        /// </summary>
        public static string UnitNameMinutes {
            get {
                return GetResourceString("UnitNameMinutes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nautical Miles.
        /// </summary>
        public static string UnitNameNauticalMiles {
            get {
                return GetResourceString("UnitNameNauticalMiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string UnitNameOther {
            get {
                return GetResourceString("UnitNameOther");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seconds.
        /// </summary>
        public static string UnitNameSeconds {
            get {
                return GetResourceString("UnitNameSeconds");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yards.
        /// </summary>
        public static string UnitNameYards {
            get {
                return GetResourceString("UnitNameYards");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Now.
        /// </summary>
        public static string TimeSynchronizeUsageNow {
            get {
                return GetResourceString("TimeSynchronizeUsageNow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specified day and time.
        /// </summary>
        public static string TimeSynchronizeUsageSpecifiedDayAndTime {
            get {
                return GetResourceString("TimeSynchronizeUsageSpecifiedDayAndTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specified day.
        /// </summary>
        public static string DaySynchronizeUsageSpecifiedDay {
            get {
                return GetResourceString("DaySynchronizeUsageSpecifiedDay");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map day and time.
        /// </summary>
        public static string TimeSynchronizeUsageMapDayAndTime {
            get {
                return GetResourceString("TimeSynchronizeUsageMapDayAndTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string TimeSynchronizeUsageNone {
            get {
                return GetResourceString("TimeSynchronizeUsageNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day of week.
        /// </summary>
        public static string TimeSynchronizeUsageDayOfWeek {
            get {
                return GetResourceString("TimeSynchronizeUsageDayOfWeek");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day of week.
        /// </summary>
        public static string DaySynchronizeUsageDayOfWeek {
            get {
                return GetResourceString("DaySynchronizeUsageDayOfWeek");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today.
        /// </summary>
        public static string Today {
            get {
                return GetResourceString("Today");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Route.
        /// </summary>
        public static string SolveTypeRoute {
            get {
                return GetResourceString("SolveTypeRoute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finds best route between two or more stops. Optionally optimizes order of stops.
        /// </summary>
        public static string SolveTypeRouteDescription {
            get {
                return GetResourceString("SolveTypeRouteDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Area.
        /// </summary>
        public static string SolveTypeServiceArea {
            get {
                return GetResourceString("SolveTypeServiceArea");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finds areas that can be reach (or are reachable from) a fixed location within a given cost value or distance.
        /// </summary>
        public static string SolveTypeServiceAreaDescription {
            get {
                return GetResourceString("SolveTypeServiceAreaDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closest Facility.
        /// </summary>
        public static string SolveTypeClosestFacility {
            get {
                return GetResourceString("SolveTypeClosestFacility");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finds closest facility from an incident (and optionally route from incident to facility).
        /// </summary>
        public static string SolveTypeClosestFacilityDescription {
            get {
                return GetResourceString("SolveTypeClosestFacilityDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location Allocation.
        /// </summary>
        public static string SolveTypeLocationAllocation {
            get {
                return GetResourceString("SolveTypeLocationAllocation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finds locations of facilities and how to assign demand points to them.
        /// </summary>
        public static string SolveTypeLocationAllocationDescription {
            get {
                return GetResourceString("SolveTypeLocationAllocationDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OD Cost Matrix.
        /// </summary>
        public static string SolveTypeOriginDestinationCostMatrix {
            get {
                return GetResourceString("SolveTypeOriginDestinationCostMatrix");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finds patterns of travel cost between sets of origins and destinations.
        /// </summary>
        public static string SolveTypeOriginDestinationCostMatrixDescription {
            get {
                return GetResourceString("SolveTypeOriginDestinationCostMatrixDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle Routing Problem.
        /// </summary>
        public static string SolveTypeVehicleRoutingProblem {
            get {
                return GetResourceString("SolveTypeVehicleRoutingProblem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finds routes for a shared pool of vehicles to serve a set of customers.
        /// </summary>
        public static string SolveTypeVehicleRoutingProblemDescription {
            get {
                return GetResourceString("SolveTypeVehicleRoutingProblemDescription");
            }
        }

        
        /// <summary>
        ///   Looks up a localized string similar to Call to constructor `{0}` after an instance has already been created. Access it via the Instance property..
        /// </summary>
        public static string Singleton_DuplicateInstanceErrorFormat1ArgClassName {
            get {
                return GetResourceString("Singleton_DuplicateInstanceErrorFormat1ArgClassName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When you analyze a network dataset on your device or Enterprise ArcGIS Server, you&apos;re only limited by your system hardware and performance. However, analysis on a network dataset from ArcGIS Online uses credits.
        ///For more details about which tools consume credits, see http://pro.arcgis.com/en/pro-app/tool-reference/network-analyst/an-overview-of-the-network-analysis-tools.htm and http://doc.arcgis.com/en/network-analyst/.
        ///This analysis will consume ~{0} of ~{1} remaining free credits..
        /// </summary>
        public static string Inform_AGOL_UsesCredits_Solve_NALayer {
            get {
                return GetResourceString("Inform_AGOL_UsesCredits_Solve_NALayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: Unknown network analysis layer type. Unable to create abbreviation..
        /// </summary>
        public static string SolveType_Abbreviation_UnknownFormat1ArgSolveType {
            get {
                return GetResourceString("SolveType_Abbreviation_UnknownFormat1ArgSolveType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NDDataSourceDefault get exception..
        /// </summary>
        public static string Exception_NDDataSourceDefault_Get {
            get {
                return GetResourceString("Exception_NDDataSourceDefault_Get");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} from {1}.
        /// </summary>
        public static string NetworkCatalogPath_DescriptionFormat2ArgNameAndWorkspace {
            get {
                return GetResourceString("NetworkCatalogPath_DescriptionFormat2ArgNameAndWorkspace");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cost Attribute: {0}; Cost Attribute Domain: {1}; Cost Attribute Units: {2}.
        /// </summary>
        public static string TipText_CostAttributeFormat3ArgNameAndDomainAndUnits {
            get {
                return GetResourceString("TipText_CostAttributeFormat3ArgNameAndDomainAndUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Units: {1}.
        /// </summary>
        public static string TipText_UnitLabelFormat2ArgDomainNameAndUnitDescription {
            get {
                return GetResourceString("TipText_UnitLabelFormat2ArgDomainNameAndUnitDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1}).
        /// </summary>
        public static string TipText_UnitLabel_UnitDescriptionPartFormat2ArgFullAndAbbreviatedUnitNames {
            get {
                return GetResourceString("TipText_UnitLabel_UnitDescriptionPartFormat2ArgFullAndAbbreviatedUnitNames");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undefined.
        /// </summary>
        public static string TipText_UnitLabel_UnitDescriptionPart_Undefined {
            get {
                return GetResourceString("TipText_UnitLabel_UnitDescriptionPart_Undefined");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Exception_Caption_General {
            get {
                return GetResourceString("Exception_Caption_General");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change {0} setting.
        /// </summary>
        public static string Exception_DoSetSolverPropertyOperation {
            get {
                return GetResourceString("Exception_DoSetSolverPropertyOperation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undo Change {0} setting.
        /// </summary>
        public static string Exception_UnDoSetSolverPropertyOperation {
            get {
                return GetResourceString("Exception_UnDoSetSolverPropertyOperation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redo Change {0} setting.
        /// </summary>
        public static string Exception_ReDoSetSolverPropertyOperation {
            get {
                return GetResourceString("Exception_ReDoSetSolverPropertyOperation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Multiple Values).
        /// </summary>
        public static string MultipleValuesLabel {
            get {
                return GetResourceString("MultipleValuesLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple values selected for {0}.
        /// </summary>
        public static string MultipleValuesTooltip_Format1ArgPropertyName {
            get {
                return GetResourceString("MultipleValuesTooltip_Format1ArgPropertyName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Geometry Types.
        /// </summary>
        public static string OutputGeometryTypesPropertyAlias {
            get {
                return GetResourceString("OutputGeometryTypesPropertyAlias");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network schema get exception.
        /// </summary>
        public static string Exception_NetworkSchema_Get {
            get {
                return GetResourceString("Exception_NetworkSchema_Get");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {BundleName=&quot;Analysis&quot;}CommonAnalysisSettings get exception.
        /// </summary>
        public static string Exception_CommonAnalysisSettings_Get {
            get {
                return GetResourceString("Exception_CommonAnalysisSettings_Get");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cost.
        /// </summary>
        public static string Cost {
            get {
                return GetResourceString("Cost");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain.
        /// </summary>
        public static string Domain {
            get {
                return GetResourceString("Domain");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Travel Mode.
        /// </summary>
        public static string TravelMode {
            get {
                return GetResourceString("TravelMode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string Units {
            get {
                return GetResourceString("Units");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AnalysisSettings {0} get exception..
        /// </summary>
        public static string Exception_AnalysisSettings_GetFormat1Arg {
            get {
                return GetResourceString("Exception_AnalysisSettings_GetFormat1Arg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to km/h.
        /// </summary>
        public static string UnitAbbreviationKilometersPerHour {
            get {
                return GetResourceString("UnitAbbreviationKilometersPerHour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mph.
        /// </summary>
        public static string UnitAbbreviationMilesPerHour {
            get {
                return GetResourceString("UnitAbbreviationMilesPerHour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kilometers per Hour.
        /// </summary>
        public static string UnitNameKilometersPerHour {
            get {
                return GetResourceString("UnitNameKilometersPerHour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Miles Per Hour.
        /// </summary>
        public static string UnitNameMilesPerHour {
            get {
                return GetResourceString("UnitNameMilesPerHour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed Unit.
        /// </summary>
        public static string UnitDomainSpeed {
            get {
                return GetResourceString("UnitDomainSpeed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrive.
        /// </summary>
        public static string TimeUsageArrive {
            get {
                return GetResourceString("TimeUsageArrive");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Depart.
        /// </summary>
        public static string TimeUsageDepart {
            get {
                return GetResourceString("TimeUsageDepart");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string TimeUsageNone {
            get {
                return GetResourceString("TimeUsageNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restrictions.
        /// </summary>
        public static string Restrictions {
            get {
                return GetResourceString("Restrictions");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today.
        /// </summary>
        public static string TimeSynchronizeUsageToday {
            get {
                return GetResourceString("TimeSynchronizeUsageToday");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today.
        /// </summary>
        public static string DaySynchronizeUsageToday {
            get {
                return GetResourceString("DaySynchronizeUsageToday");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arr.
        /// </summary>
        public static string TimeUsageArriveShort {
            get {
                return GetResourceString("TimeUsageArriveShort");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dep.
        /// </summary>
        public static string TimeUsageDepartShort {
            get {
                return GetResourceString("TimeUsageDepartShort");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}. Currently set to a specific date. Click to activate.
        /// </summary>
        public static string CustomDate_TooltipFormat1Arg {
            get {
                return GetResourceString("CustomDate_TooltipFormat1Arg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}. Currently set to a specific time of day. Click to activate.
        /// </summary>
        public static string CustomTimeOfDay_TooltipFormat1Arg {
            get {
                return GetResourceString("CustomTimeOfDay_TooltipFormat1Arg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}. Currently set to a specific day of week. Click to activate.
        /// </summary>
        public static string DayOfWeek_TooltipFormat1Arg {
            get {
                return GetResourceString("DayOfWeek_TooltipFormat1Arg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {1} ({0}). Click to activate.
        /// </summary>
        public static string Today_TooltipFormat2Arg {
            get {
                return GetResourceString("Today_TooltipFormat2Arg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {1} ({0}). Click to activate.
        /// </summary>
        public static string Now_TooltipFormat2Arg {
            get {
                return GetResourceString("Now_TooltipFormat2Arg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specific Date....
        /// </summary>
        public static string ArriveDepartDatePlaceHolderText {
            get {
                return GetResourceString("ArriveDepartDatePlaceHolderText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specific Time of Day....
        /// </summary>
        public static string ArriveDepartTimeOfDayPlaceHolderText {
            get {
                return GetResourceString("ArriveDepartTimeOfDayPlaceHolderText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string RouteStopReorderTypeAll {
            get {
                return GetResourceString("RouteStopReorderTypeAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string RouteStopReorderTypeNone {
            get {
                return GetResourceString("RouteStopReorderTypeNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Except Last.
        /// </summary>
        public static string RouteStopReorderTypeAllButLast {
            get {
                return GetResourceString("RouteStopReorderTypeAllButLast");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Except First.
        /// </summary>
        public static string RouteStopReorderTypeAllButFirst {
            get {
                return GetResourceString("RouteStopReorderTypeAllButFirst");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Except First and Last.
        /// </summary>
        public static string RouteStopReorderTypeAllButFirstAndLast {
            get {
                return GetResourceString("RouteStopReorderTypeAllButFirstAndLast");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reorder all stops..
        /// </summary>
        public static string RouteStopReorderTypeTooltipAll {
            get {
                return GetResourceString("RouteStopReorderTypeTooltipAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reorder all stops except the first stop, keeping those earlier in the stop order before the first stop..
        /// </summary>
        public static string RouteStopReorderTypeTooltipAllButFirst {
            get {
                return GetResourceString("RouteStopReorderTypeTooltipAllButFirst");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reorder all stops except the first and last stops, keeping those earlier in the stop order before the first stop and those later in the stop order after the last stop..
        /// </summary>
        public static string RouteStopReorderTypeTooltipAllButFirstAndLast {
            get {
                return GetResourceString("RouteStopReorderTypeTooltipAllButFirstAndLast");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reorder all stops except the last stop, keeping those later in the stop order after the last stop..
        /// </summary>
        public static string RouteStopReorderTypeTooltipAllButLast {
            get {
                return GetResourceString("RouteStopReorderTypeTooltipAllButLast");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not reorder any stops..
        /// </summary>
        public static string RouteStopReorderTypeTooltipNone {
            get {
                return GetResourceString("RouteStopReorderTypeTooltipNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Points or polygon output can exist between several boundaries..
        /// </summary>
        public static string BoundaryTooltipDissolve {
            get {
                return GetResourceString("BoundaryTooltipDissolve");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polygon output can exist between several boundaries, creating overlapping or stacked polygons of the same output property (Ex. drive time)..
        /// </summary>
        public static string BoundaryTooltipOverlap {
            get {
                return GetResourceString("BoundaryTooltipOverlap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polygon output can exist between several boundaries, splitting along those boundary arcs..
        /// </summary>
        public static string BoundaryTooltipSplit {
            get {
                return GetResourceString("BoundaryTooltipSplit");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate fine polygon boundaries (more computation time).
        /// </summary>
        public static string QualityTooltipHigh {
            get {
                return GetResourceString("QualityTooltipHigh");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate coarse polygon boundaries (quickest computation time).
        /// </summary>
        public static string QualityTooltipLow {
            get {
                return GetResourceString("QualityTooltipLow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate medium-fine polygon boundaries.
        /// </summary>
        public static string QualityTooltipMedium {
            get {
                return GetResourceString("QualityTooltipMedium");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generates polygons around every reachable network location..
        /// </summary>
        public static string TopologyTypeTooltipDisk {
            get {
                return GetResourceString("TopologyTypeTooltipDisk");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generates a ring of polygon around part of the network reachable from the facility within the impedance cutoff..
        /// </summary>
        public static string TopologyTypeTooltipRing {
            get {
                return GetResourceString("TopologyTypeTooltipRing");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string Description {
            get {
                return GetResourceString("Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Travel Mode Category.
        /// </summary>
        public static string TravelModeCategory {
            get {
                return GetResourceString("TravelModeCategory");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automobile.
        /// </summary>
        public static string TravelModeCategoryAutomobile {
            get {
                return GetResourceString("TravelModeCategoryAutomobile");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string TravelModeCategoryOther {
            get {
                return GetResourceString("TravelModeCategoryOther");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Truck.
        /// </summary>
        public static string TravelModeCategoryTruck {
            get {
                return GetResourceString("TravelModeCategoryTruck");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Walk.
        /// </summary>
        public static string TravelModeCategoryWalk {
            get {
                return GetResourceString("TravelModeCategoryWalk");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        public static string TravelMode_Active {
            get {
                return GetResourceString("TravelMode_Active");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  (Default).
        /// </summary>
        public static string TravelMode_Default {
            get {
                return GetResourceString("TravelMode_Default");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal.
        /// </summary>
        public static string TravelMode_Internal {
            get {
                return GetResourceString("TravelMode_Internal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string CostCutoffNull {
            get {
                return GetResourceString("CostCutoffNull");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No line segments will be generated..
        /// </summary>
        public static string LinearShapeTypeNone {
            get {
                return GetResourceString("LinearShapeTypeNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generates very simple straight line segments between stops. Results will be generated faster..
        /// </summary>
        public static string LinearShapeTypeStraight {
            get {
                return GetResourceString("LinearShapeTypeStraight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No line segments will be generated.
        /// </summary>
        public static string LinearShapeTypeTooltipNone {
            get {
                return GetResourceString("LinearShapeTypeTooltipNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generates very simple straight line segments between stops.
        /// </summary>
        public static string LinearShapeTypeTooltipStraight {
            get {
                return GetResourceString("LinearShapeTypeTooltipStraight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generates True Shape line segments along the network. Attributes useful for queries and visualization are included..
        /// </summary>
        public static string LinearShapeTypeTooltipTrueShapeAndMeasures {
            get {
                return GetResourceString("LinearShapeTypeTooltipTrueShapeAndMeasures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generates True Shape line segments along the network..
        /// </summary>
        public static string LinearShapeTypeTooltipTrueShapeNoMeasures {
            get {
                return GetResourceString("LinearShapeTypeTooltipTrueShapeNoMeasures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to True Shape and Measures.
        /// </summary>
        public static string LinearShapeTypeTrueShapeAndMeasures {
            get {
                return GetResourceString("LinearShapeTypeTrueShapeAndMeasures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to True Shape.
        /// </summary>
        public static string LinearShapeTypeTrueShapeNoMeasures {
            get {
                return GetResourceString("LinearShapeTypeTrueShapeNoMeasures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximize Attendance.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeAttendance {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeAttendance");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chooses a given number of facilities to maximize the number of demand points that are attended by at least one facility.
        ///The maximum travel time to reach the facilities can be specified..
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeAttendance_Description {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeAttendance_Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attendance.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeAttendance_ShortName {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeAttendance_ShortName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximize Capacitated Coverage.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeCapacitatedCoverage {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeCapacitatedCoverage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chooses a given number of facilities to maximize the number of demand points that are influenced within the impedance cutoff .
        ///Facilities are capacitated and have a limited amount of demand that can be allocated to them. Capacitated and noncapacitated problems can be solved in either weighted or unweighted configurations..
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeCapacitatedCoverage_Description {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeCapacitatedCoverage_Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capacitated Coverage.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeCapacitatedCoverage_ShortName {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeCapacitatedCoverage_ShortName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximize Coverage.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeCoverage {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeCoverage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximize Coverage and Minimize Facilities.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chooses the optimal number of facilities to cover specified percentage of demand points .
        ///Demand that is covered by a facility is demand that is located within the impedance cutoff of that facility. The total number of facilities is not user-specified in the problem formulation, rather it is a solution of the problem, using the fewest number of facilities to cover the most demand..
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities_Description {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities_Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coverage (Minimize Facilities).
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities_ShortName {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities_ShortName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chooses the target number of facilities to maximize the number of demand points that are influenced within the impedance cutoff. Demand points can be weighted to give some higher priority in the solution..
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeCoverage_Description {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeCoverage_Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coverage.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeCoverage_ShortName {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeCoverage_ShortName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximize Market Share.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeMarketShare {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeMarketShare");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chooses a given number of facilities to maximize market share or probability of attendance.
        ///The sub-problem is to assign demand points to specific facilities in order to maximize market share or probability of attendance, given the chosen facilities..
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeMarketShare_Description {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeMarketShare_Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Market Share.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeMarketShare_ShortName {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeMarketShare_ShortName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximize Target Market Share.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeTargetMarketShare {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeTargetMarketShare");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chooses the optimal number of facilities to achieve a specified percent of market share .
        ///The total number of facilities is not user-specified in the problem formulation, rather it is a solution of the problem, typically using the fewest number of facilities to achieve the target..
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeTargetMarketShare_Description {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeTargetMarketShare_Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Market Share.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeTargetMarketShare_ShortName {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MaximizeTargetMarketShare_ShortName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimize Weighted Impedance.
        /// </summary>
        public static string LocationAllocation_ProblemType_MinimizeWeightedImpedance {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MinimizeWeightedImpedance");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chooses a given number of facilities to minimize the weighted time / distance for each demand point to get to its closest facility .
        ///A p-median problem is also known as minimize total travel time..
        /// </summary>
        public static string LocationAllocation_ProblemType_MinimizeWeightedImpedance_Description {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MinimizeWeightedImpedance_Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weighted Impedance.
        /// </summary>
        public static string LocationAllocation_ProblemType_MinimizeWeightedImpedance_ShortName {
            get {
                return GetResourceString("LocationAllocation_ProblemType_MinimizeWeightedImpedance_ShortName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Problem Type.
        /// </summary>
        public static string LocationAllocation_ProblemType_Label {
            get {
                return GetResourceString("LocationAllocation_ProblemType_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exponential.
        /// </summary>
        public static string CompositeFunctionTypeExponential {
            get {
                return GetResourceString("CompositeFunctionTypeExponential");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string CompositeFunctionTypeLinear {
            get {
                return GetResourceString("CompositeFunctionTypeLinear");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power.
        /// </summary>
        public static string CompositeFunctionTypePower {
            get {
                return GetResourceString("CompositeFunctionTypePower");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exponential.
        /// </summary>
        public static string CompositeFunctionTypeTooltipExponential {
            get {
                return GetResourceString("CompositeFunctionTypeTooltipExponential");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string CompositeFunctionTypeTooltipLinear {
            get {
                return GetResourceString("CompositeFunctionTypeTooltipLinear");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power.
        /// </summary>
        public static string CompositeFunctionTypeTooltipPower {
            get {
                return GetResourceString("CompositeFunctionTypeTooltipPower");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string CountCutoffNull {
            get {
                return GetResourceString("CountCutoffNull");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mixed Problem Types.
        /// </summary>
        public static string LocationAllocation_ProblemType_Current_Mixed_Description {
            get {
                return GetResourceString("LocationAllocation_ProblemType_Current_Mixed_Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}.
        /// </summary>
        public static string LocationAllocation_ProblemType_Current_HeaderFormat1Arg {
            get {
                return GetResourceString("LocationAllocation_ProblemType_Current_HeaderFormat1Arg");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string NDDataSource_Type_None {
            get {
                return GetResourceString("NDDataSource_Type_None");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Online.
        /// </summary>
        public static string NDDataSource_Type_AGOL {
            get {
                return GetResourceString("NDDataSource_Type_AGOL");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Portal.
        /// </summary>
        public static string NDDataSource_Type_Portal {
            get {
                return GetResourceString("NDDataSource_Type_Portal");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Geodatabase.
        /// </summary>
        public static string NDDataSource_Type_Geodatabase {
            get {
                return GetResourceString("NDDataSource_Type_Geodatabase");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enterprise.
        /// </summary>
        public static string NDDataSource_Type_Enterprise {
            get {
                return GetResourceString("NDDataSource_Type_Enterprise");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shapefile.
        /// </summary>
        public static string NDDataSource_Type_Shapefile {
            get {
                return GetResourceString("NDDataSource_Type_Shapefile");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Error: {0}).
        /// </summary>
        public static string NDDataSource_StatusOfDefault_Error {
            get {
                return GetResourceString("NDDataSource_StatusOfDefault_Error");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: {1}.
        /// </summary>
        public static string HeaderValuePairFormat2ArgHeaderAndValue {
            get {
                return GetResourceString("HeaderValuePairFormat2ArgHeaderAndValue");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string NDDataSource_Header_Type {
            get {
                return GetResourceString("NDDataSource_Header_Type");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network dataset.
        /// </summary>
        public static string NDDataSource_Header_NetworkDataset {
            get {
                return GetResourceString("NDDataSource_Header_NetworkDataset");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Layers referencing this network dataset.
        /// </summary>
        public static string NDDataSource_Header_AssociatedNetworkDatasetLayers {
            get {
                return GetResourceString("NDDataSource_Header_AssociatedNetworkDatasetLayers");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Associated network analysis layers in the active map.
        /// </summary>
        public static string NDDataSource_Header_AssociatedNetworkAnalystLayers {
            get {
                return GetResourceString("NDDataSource_Header_AssociatedNetworkAnalystLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent Location.
        /// </summary>
        public static string NDDataSource_Header_ParentLocation {
            get {
                return GetResourceString("NDDataSource_Header_ParentLocation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string NDDataSource_Header_Location {
            get {
                return GetResourceString("NDDataSource_Header_Location");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Organization name.
        /// </summary>
        public static string NDDataSource_Header_OrganizationName {
            get {
                return GetResourceString("NDDataSource_Header_OrganizationName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to URL.
        /// </summary>
        public static string NDDataSource_Header_URL {
            get {
                return GetResourceString("NDDataSource_Header_URL");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connection file.
        /// </summary>
        public static string NDDataSource_Header_ConnectionFile {
            get {
                return GetResourceString("NDDataSource_Header_ConnectionFile");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string NDDataSource_Header_User {
            get {
                return GetResourceString("NDDataSource_Header_User");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signed in as &apos;{0}&apos;..
        /// </summary>
        public static string NDDataSource_SignedInAsFormat1ArgUserNameArg {
            get {
                return GetResourceString("NDDataSource_SignedInAsFormat1ArgUserNameArg");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Network dataset not present..
        /// </summary>
        public static string NewNALayerGalleryItem_NewNetworkAnalysisType_Disabled_DataSourceNotSetFormat1ArgAnalysisType {
            get {
                return GetResourceString("NewNALayerGalleryItem_NewNetworkAnalysisType_Disabled_DataSourceNotSetFormat1ArgAnalysisType");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not supported by the network dataset..
        /// </summary>
        public static string NewNALayerGalleryItem_NewNetworkAnalysisType_Disabled_NotSupportedByDataSource {
            get {
                return GetResourceString("NewNALayerGalleryItem_NewNetworkAnalysisType_Disabled_NotSupportedByDataSource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network Dataset.
        /// </summary>
        public static string NewNALayerGalleryItem_Group_DataSource {
            get {
                return GetResourceString("NewNALayerGalleryItem_Group_DataSource");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Analysis Type.
        /// </summary>
        public static string NewNALayerGalleryItem_Group_AnalysisType {
            get {
                return GetResourceString("NewNALayerGalleryItem_Group_AnalysisType");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Click to change.
        /// </summary>
        public static string NewNALayerGalleryItem_SelectDataSource_LauncherText {
            get {
                return GetResourceString("NewNALayerGalleryItem_SelectDataSource_LauncherText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change network dataset source.
        /// </summary>
        public static string Dialog_NDDataSourceDefaultChange_Title {
            get {
                return GetResourceString("Dialog_NDDataSourceDefaultChange_Title");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Searching associated network analysis layers...
        /// </summary>
        public static string Dialog_NDDataSourceDefaultChange_Searching_NDSources_Progress {
            get {
                return GetResourceString("Dialog_NDDataSourceDefaultChange_Searching_NDSources_Progress");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No associated network dataset or network analysis layer data source found..
        /// </summary>
        public static string Dialog_NDDataSourceDefaultChange_NoNDSourceItemsFound {
            get {
                return GetResourceString("Dialog_NDDataSourceDefaultChange_NoNDSourceItemsFound");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available data sources from network datasets or network analysis layers in the active map..
        /// </summary>
        public static string AutomationName_Dialog_NDDataSourceDefaultChange_NDSourcesListBox {
            get {
                return GetResourceString("AutomationName_Dialog_NDDataSourceDefaultChange_NDSourcesListBox");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Browse for other network dataset...
        /// </summary>
        public static string Dialog_NDDataSourceDefaultChange_FileBrowseOther {
            get {
                return GetResourceString("Dialog_NDDataSourceDefaultChange_FileBrowseOther");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        public static string Dialog_NDDataSourceDefaultChange_Help {
            get {
                return GetResourceString("Dialog_NDDataSourceDefaultChange_Help");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string Dialog_NDDataSourceDefaultChange_OK {
            get {
                return GetResourceString("Dialog_NDDataSourceDefaultChange_OK");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Dialog_NDDataSourceDefaultChange_Cancel {
            get {
                return GetResourceString("Dialog_NDDataSourceDefaultChange_Cancel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DirectionsFeatureClasses get exception..
        /// </summary>
        public static string Exception_DirectionsFeatureClasses_Get {
            get {
                return GetResourceString("Exception_DirectionsFeatureClasses_Get");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cost attributes:.
        /// </summary>
        public static string AccumulateCandidateCostAttributeHeader {
            get {
                return GetResourceString("AccumulateCandidateCostAttributeHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (None).
        /// </summary>
        public static string DelimitedComparableValuesDescription_EmptySet {
            get {
                return GetResourceString("DelimitedComparableValuesDescription_EmptySet");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off.
        /// </summary>
        public static string AccumulateAttributeItemState_Off {
            get {
                return GetResourceString("AccumulateAttributeItemState_Off");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On.
        /// </summary>
        public static string AccumulateAttributeItemState_On {
            get {
                return GetResourceString("AccumulateAttributeItemState_On");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partial.
        /// </summary>
        public static string AccumulateAttributeItemState_Partial {
            get {
                return GetResourceString("AccumulateAttributeItemState_Partial");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1}).
        /// </summary>
        public static string AccumulateAttributeItem_AdornedDescriptionFormat2ArgNameAndState {
            get {
                return GetResourceString("AccumulateAttributeItem_AdornedDescriptionFormat2ArgNameAndState");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accumulated Cost Attributes:.
        /// </summary>
        public static string AccumulateAttributesHeader {
            get {
                return GetResourceString("AccumulateAttributesHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude Sources:.
        /// </summary>
        public static string ExcludeSourcesHeader {
            get {
                return GetResourceString("ExcludeSourcesHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polygon Trim Distance:.
        /// </summary>
        public static string PolygonTrimDistanceHeader {
            get {
                return GetResourceString("PolygonTrimDistanceHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type a number for the trim distance..
        /// </summary>
        public static string PolygonTrimDistanceMagnitudePlaceHolderText {
            get {
                return GetResourceString("PolygonTrimDistanceMagnitudePlaceHolderText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number is too large and has been set to {0}..
        /// </summary>
        public static string Error_NumberConversion_AboveMaxValueFormat1Arg {
            get {
                return GetResourceString("Error_NumberConversion_AboveMaxValueFormat1Arg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number is too small and has been set to {0}..
        /// </summary>
        public static string Error_NumberConversion_BelowMinValueFormat1Arg {
            get {
                return GetResourceString("Error_NumberConversion_BelowMinValueFormat1Arg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number not set..
        /// </summary>
        public static string Error_NumberConversion_EmptyValue {
            get {
                return GetResourceString("Error_NumberConversion_EmptyValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify only a positive number for the trim distance..
        /// </summary>
        public static string Error_NumberConversion_NegativeValue {
            get {
                return GetResourceString("Error_NumberConversion_NegativeValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify only a positive number for the trim distance..
        /// </summary>
        public static string Error_NumberConversion_ZeroValue {
            get {
                return GetResourceString("Error_NumberConversion_ZeroValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trim Distance.
        /// </summary>
        public static string Error_PolygonTrimDistance_MagnitudeHeader {
            get {
                return GetResourceString("Error_PolygonTrimDistance_MagnitudeHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid format..
        /// </summary>
        public static string Error_NumberConversion_InvalidFormat {
            get {
                return GetResourceString("Error_NumberConversion_InvalidFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} for {1}: {2}.
        /// </summary>
        public static string GPResultContent_Format3ArgToolAndLayerAndResultType {
            get {
                return GetResourceString("GPResultContent_Format3ArgToolAndLayerAndResultType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation Error.
        /// </summary>
        public static string GPValidateErrorTitle {
            get {
                return GetResourceString("GPValidateErrorTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error validating tool at {0}..
        /// </summary>
        public static string GPValidateErrorDescription_Format1ArgToolPath {
            get {
                return GetResourceString("GPValidateErrorDescription_Format1ArgToolPath");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} for {1}.
        /// </summary>
        public static string GPResultTitle_Format2ArgToolAndLayer {
            get {
                return GetResourceString("GPResultTitle_Format2ArgToolAndLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canceled.
        /// </summary>
        public static string GPResultType_Canceled {
            get {
                return GetResourceString("GPResultType_Canceled");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        public static string GPResultType_Failed {
            get {
                return GetResourceString("GPResultType_Failed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Found.
        /// </summary>
        public static string GPResultType_NotFound {
            get {
                return GetResourceString("GPResultType_NotFound");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Succeeded.
        /// </summary>
        public static string GPResultType_Succeeded {
            get {
                return GetResourceString("GPResultType_Succeeded");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Succeeded with warnings.
        /// </summary>
        public static string GPResultType_SucceededWithWarnings {
            get {
                return GetResourceString("GPResultType_SucceededWithWarnings");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geographically Local Time.
        /// </summary>
        public static string TimeReferenceUsageValue_GeoLocal {
            get {
                return GetResourceString("TimeReferenceUsageValue_GeoLocal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geographically Local Time.
        /// </summary>
        public static string TimeReferenceUsageValue_GeoLocal_Verbose {
            get {
                return GetResourceString("TimeReferenceUsageValue_GeoLocal_Verbose");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Heterogeneous System {0}:({1}).
        /// </summary>
        public static string TimeReferenceUsageValue_HeterogeneousFormat2ArgDateTimeAndTWFieldUsageValues {
            get {
                return GetResourceString("TimeReferenceUsageValue_HeterogeneousFormat2ArgDateTimeAndTWFieldUsageValues");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Window Fields: {0}.
        /// </summary>
        public static string TimeReferenceUsageValue_TWFieldUsageValueFormat1ArgTWFieldUsageValue {
            get {
                return GetResourceString("TimeReferenceUsageValue_TWFieldUsageValueFormat1ArgTWFieldUsageValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinated Universal Time.
        /// </summary>
        public static string TimeReferenceUsageValue_UTC {
            get {
                return GetResourceString("TimeReferenceUsageValue_UTC");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinated Universal Time.
        /// </summary>
        public static string TimeReferenceUsageValue_UTC_Verbose {
            get {
                return GetResourceString("TimeReferenceUsageValue_UTC_Verbose");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference Time Zone:.
        /// </summary>
        public static string ReferenceTimeZoneHeader {
            get {
                return GetResourceString("ReferenceTimeZoneHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UTC-Based Date-Time.
        /// </summary>
        public static string TimeReferenceSupportCategory_UTCDateTime {
            get {
                return GetResourceString("TimeReferenceSupportCategory_UTCDateTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UTC-Based Input Date-Time Fields.
        /// </summary>
        public static string TimeReferenceSupportCategory_UTCInputDateTimeFields {
            get {
                return GetResourceString("TimeReferenceSupportCategory_UTCInputDateTimeFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        public static string PenaltyFactorType_Custom {
            get {
                return GetResourceString("PenaltyFactorType_Custom");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sets how strongly a vehicle tries to stick to its schedule..
        /// </summary>
        public static string PenaltyFactor_ExcessTransitTime_Description {
            get {
                return GetResourceString("PenaltyFactor_ExcessTransitTime_Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excess Transit Time:.
        /// </summary>
        public static string PenaltyFactor_ExcessTransitTime_Header {
            get {
                return GetResourceString("PenaltyFactor_ExcessTransitTime_Header");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Penalty Factors:.
        /// </summary>
        public static string PenaltyFactorType_Header {
            get {
                return GetResourceString("PenaltyFactorType_Header");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High.
        /// </summary>
        public static string PenaltyFactorType_High {
            get {
                return GetResourceString("PenaltyFactorType_High");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low.
        /// </summary>
        public static string PenaltyFactorType_Low {
            get {
                return GetResourceString("PenaltyFactorType_Low");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium.
        /// </summary>
        public static string PenaltyFactorType_Medium {
            get {
                return GetResourceString("PenaltyFactorType_Medium");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines how strongly the vehicle tries not to arrive before the beginning of a break..
        /// </summary>
        public static string PenaltyFactor_TimeWindowViolation_Description {
            get {
                return GetResourceString("PenaltyFactor_TimeWindowViolation_Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Window Violation:.
        /// </summary>
        public static string PenaltyFactor_TimeWindowViolation_Header {
            get {
                return GetResourceString("PenaltyFactor_TimeWindowViolation_Header");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geographic Clustering of Orders:.
        /// </summary>
        public static string SpatiallyClusterOrdersToggleItemStateFlags_Header {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlags_Header");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable _Clustering (Faster Computation).
        /// </summary>
        public static string SpatiallyClusterOrdersToggleItemStateFlagOff_HeaderWithAccessKey {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOff_HeaderWithAccessKey");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatially clustering orders can increase the speed of the analysis and help at times. Sometimes enabling it makes the computation more difficult and the solution more sub-optimal, though, so it is best to experiment and see what works best..
        /// </summary>
        public static string SpatiallyClusterOrdersToggleItemStateFlagOff_Verbose {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOff_Verbose");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable _Clustering (Higher Quality Solution).
        /// </summary>
        public static string SpatiallyClusterOrdersToggleItemStateFlagOn_HeaderWithAccessKey {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOn_HeaderWithAccessKey");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatially clustering orders might increase the computation time, but it can also lead to a better quality solution..
        /// </summary>
        public static string SpatiallyClusterOrdersToggleItemStateFlagOn_Verbose {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOn_Verbose");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable _Clustering (Faster Computation or Higher Quality Solution).
        /// </summary>
        public static string SpatiallyClusterOrdersToggleItemStateFlagMixed {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagMixed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable Geographic Clustering.
        /// </summary>
        public static string SpatiallyClusterOrdersToggleItemStateFlagOff {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOff");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Geographic Clustering.
        /// </summary>
        public static string SpatiallyClusterOrdersToggleItemStateFlagOn {
            get {
                return GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOn");
            }
        }
        public static string Abort_MakeNewNALayer => GetResourceString("Abort_MakeNewNALayer");
        public static string Error_MakeNewNALayer_ReferenceNetworkNoDefaultFound => GetResourceString("Error_MakeNewNALayer_ReferenceNetworkNoDefaultFound");
        public static string Error_NALayer_NotCompatibleForTask => GetResourceString("Error_NALayer_NotCompatibleForTask");
        public static string Error_ParameterValue_LoadDataSource => GetResourceString("Error_ParameterValue_LoadDataSource");
        public static string Error_ParameterValue_NALayerIdentifier => GetResourceString("Error_ParameterValue_NALayerIdentifier");
        public static string Error_ParameterValue_NetworkCatalogPath => GetResourceString("Error_ParameterValue_NetworkCatalogPath");
        public static string Error_ParameterValue_TooManyValues_Format_ActualCountAndMaxCountArgs => GetResourceString("Error_ParameterValue_TooManyValues_Format_ActualCountAndMaxCountArgs");
        public static string Failed => GetResourceString("Failed");
        public static string Inform_ParameterValue_DefaultNewAnalysisName_Format_ParameterValueArg => GetResourceString("Inform_ParameterValue_DefaultNewAnalysisName_Format_ParameterValueArg");
        public static string Inform_ParameterValue_Format_NetworkCatalogPathArg => GetResourceString("Inform_ParameterValue_Format_NetworkCatalogPathArg");
        public static string Inform_ParameterValue_NetworkCatalogPath_DefaultAlreadyOverridden_Format_NetworkArg => GetResourceString("Inform_ParameterValue_NetworkCatalogPath_DefaultAlreadyOverridden_Format_NetworkArg");
        public static string Inform_ParameterValues_Initiailized => GetResourceString("Inform_ParameterValues_Initiailized");
        public static string NetworkCatalogPath_Description_Format_NameAndWorkspaceArgs => GetResourceString("NetworkCatalogPath_Description_Format_NameAndWorkspaceArgs");
        public static string NetworkCatalogPath_Header => GetResourceString("NetworkCatalogPath_Header");
        public static string Progress_MakeNewNALayer_Title => GetResourceString("Progress_MakeNewNALayer_Title");
        public static string Progress_CancelMessage => GetResourceString("Progress_CancelMessage");
        public static string Progress_Solve_Title => GetResourceString("Progress_Solve_Title");
        public static string Singleton_DuplicateInstanceError_Format_ClassNameArg => GetResourceString("Singleton_DuplicateInstanceError_Format_ClassNameArg");
        public static string Succeeded => GetResourceString("Succeeded");
        public static string ValidateResult_Format_SucceededOrFailedArg => GetResourceString("ValidateResult_Format_SucceededOrFailedArg");
    }
}
