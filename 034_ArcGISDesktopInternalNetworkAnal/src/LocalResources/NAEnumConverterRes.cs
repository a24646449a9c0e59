/*
 * Supplies localized display text for network analysis enum values, such as travel modes, stop
 * reordering, shape types, units and time settings, through one read-only static property per
 * resource key. Every property calls GetResourceString, which reads the key from a ResourceManager
 * built on first use, using the calling thread's current UI culture. GetResourceString then
 * applies optional literal token swaps and replaces the whole-word phrase "ArcGIS Pro" with the
 * running application's name when the two differ. Nothing but the manager is cached, so each
 * property read repeats the lookup and reflects the culture in effect at that moment.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources
{
	using ArcGIS.Desktop.Internal.Framework;

	using System;
	using System.ComponentModel;
	using System.Reflection;
	using System.Resources;
	using System.Runtime.CompilerServices;
	using System.Text.RegularExpressions;
	using System.Threading;

	/// <summary>
	/// Static-only holder of resource lookups; callers read a property and get text already
	/// localized and adjusted for the host application name.
	/// </summary>
	internal class NAEnumConverterRes
    {
        /// <summary>
        ///  Returns the cached ResourceManager instance used by this class.
        /// </summary>
        private static ResourceManager resourceMan;
        #region Nonpublic Methods

        /// <summary>
        /// Lazily creates the manager on the first property read and hands back the same instance
        /// on every later read, so the assembly's resources are bound once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private static ResourceManager ResourceManager
        {
            // No lock guards the null check, so the first reads are not serialized; the later
            // reads all see the stored instance.
            get
            {
                if (resourceMan == null)
                {
                    // The base name is this literal string, not one derived from the class
                    // namespace, so the embedded resource's manifest name must match it exactly
                    // for lookups to succeed.
                    var temp = new ResourceManager( "ArcGIS.Desktop.NetworkAnalysis.Transportation.LocalResources.NAEnumConverterRes", typeof( NAEnumConverterRes ).Assembly );
                    // Storing the instance before returning is what makes later calls skip
                    // construction.
                    resourceMan = temp;
                }
                return NAEnumConverterRes.resourceMan;
            }
        }

        /// <summary>
        /// Central lookup used by every property below, which all pass only the key and so run with
        /// an empty token array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // Read on each call rather than cached, so a UI culture change on the thread takes
            // effect on the next property read; missing cultures fall back through the
            // ResourceManager's usual parent-culture chain.
            var c = Thread.CurrentThread.CurrentUICulture;
            // GetString returns null for an unknown key; with no tokens the loop is skipped, and
            // the null then reaches the guarded regex call, whose exception is swallowed, so the
            // caller receives null.
            string v = ResourceManager.GetString(key, c);
            // Tokens are consumed two at a time as (search, replacement) pairs and applied in
            // order as plain ordinal text replacements, for example ("{count}", "3") turns
            // "{count} stops" into "3 stops".
            for (int i = 0; i < tokens.Length; i = i + 2)
                v = v.Replace(tokens[i], tokens[i + 1]);
            // When the host is ArcGIS Pro itself the text is left as stored; any other host name
            // triggers the substitution below.
            if (!String.Equals(FrameworkApplication.AppName, "ArcGIS Pro"))
                try { v = Regex.Replace(v, @"\bArcGIS Pro\b", FrameworkApplication.AppName); } catch { }
            // The returned string is built fresh on each call, so callers holding it are
            // unaffected by later culture changes.
            return v;
        }
        #endregion

        /// <summary>
        /// Travel mode category labels; each of these properties is a pass-through to
        /// GetResourceString with its own name as the key.
        /// </summary>
        public static string TravelModeCategoryAutomobile => GetResourceString("TravelModeCategoryAutomobile");



        public static string TravelModeCategoryOther => GetResourceString("TravelModeCategoryOther");



        public static string TravelModeCategoryTruck => GetResourceString("TravelModeCategoryTruck");



        public static string TravelModeCategoryWalk => GetResourceString("TravelModeCategoryWalk");

        /// <summary>
        /// Display labels for the options controlling which stops may be reordered; the key spells
        /// out which ends of the sequence are kept fixed.
        /// </summary>
        public static string RouteStopReorderTypeAll => GetResourceString("RouteStopReorderTypeAll");

        public static string RouteStopReorderTypeNone => GetResourceString("RouteStopReorderTypeNone");

        public static string RouteStopReorderTypeAllButLast => GetResourceString("RouteStopReorderTypeAllButLast");

        public static string RouteStopReorderTypeAllButFirst => GetResourceString("RouteStopReorderTypeAllButFirst");
  
        public static string RouteStopReorderTypeAllButFirstAndLast => GetResourceString("RouteStopReorderTypeAllButFirstAndLast");

        /// <summary>
        /// Tooltip counterparts of the reorder labels above, one per option, looked up separately
        /// so label and tooltip can be localized independently.
        /// </summary>
        public static string RouteStopReorderTypeTooltipAll => GetResourceString("RouteStopReorderTypeTooltipAll");

        public static string RouteStopReorderTypeTooltipAllButFirst => GetResourceString("RouteStopReorderTypeTooltipAllButFirst");

        public static string RouteStopReorderTypeTooltipAllButFirstAndLast => GetResourceString("RouteStopReorderTypeTooltipAllButFirstAndLast");

        public static string RouteStopReorderTypeTooltipAllButLast => GetResourceString("RouteStopReorderTypeTooltipAllButLast");

        public static string RouteStopReorderTypeTooltipNone => GetResourceString("RouteStopReorderTypeTooltipNone");



        /// <summary>
        /// Labels for the linear output shape choices; the matching tooltips follow in the same
        /// order.
        /// </summary>
        public static string LinearShapeTypeNone => GetResourceString("LinearShapeTypeNone");



        public static string LinearShapeTypeStraight => GetResourceString("LinearShapeTypeStraight");



        public static string LinearShapeTypeTrueShapeAndMeasures => GetResourceString("LinearShapeTypeTrueShapeAndMeasures");



        public static string LinearShapeTypeTrueShapeNoMeasures => GetResourceString("LinearShapeTypeTrueShapeNoMeasures");



        /// <summary>
        /// Shape type tooltips; like every property here, each read repeats the resource lookup
        /// instead of caching the text.
        /// </summary>
        public static string LinearShapeTypeTooltipNone => GetResourceString("LinearShapeTypeTooltipNone");



        public static string LinearShapeTypeTooltipStraight => GetResourceString("LinearShapeTypeTooltipStraight");



        public static string LinearShapeTypeTooltipTrueShapeAndMeasures => GetResourceString("LinearShapeTypeTooltipTrueShapeAndMeasures");



        public static string LinearShapeTypeTooltipTrueShapeNoMeasures => GetResourceString("LinearShapeTypeTooltipTrueShapeNoMeasures");

        /// <summary>
        /// Quality level labels and their tooltips, three levels each.
        /// </summary>
        public static string QualityHigh => GetResourceString("QualityHigh");

        public static string QualityLow => GetResourceString("QualityLow");

        public static string QualityMedium => GetResourceString("QualityMedium");

        public static string QualityTooltipHigh => GetResourceString("QualityTooltipHigh");

        public static string QualityTooltipLow => GetResourceString("QualityTooltipLow");

        public static string QualityTooltipMedium => GetResourceString("QualityTooltipMedium");

        /// <summary>
        /// Boundary handling labels and tooltips; the key suffix names the choice, such as
        /// Dissolve, Overlap or Split.
        /// </summary>
        public static string BoundaryDissolve => GetResourceString("BoundaryDissolve");

        public static string BoundaryOverlap => GetResourceString("BoundaryOverlap");

        public static string BoundarySplit => GetResourceString("BoundarySplit");

        public static string BoundaryTooltipDissolve => GetResourceString("BoundaryTooltipDissolve");

        public static string BoundaryTooltipOverlap => GetResourceString("BoundaryTooltipOverlap");

        public static string BoundaryTooltipSplit => GetResourceString("BoundaryTooltipSplit");

        /// <summary>
        /// Labels and tooltips for the composite function type choices: exponential, linear and
        /// power.
        /// </summary>
        public static string CompositeFunctionTypeExponential => GetResourceString("CompositeFunctionTypeExponential");

        public static string CompositeFunctionTypeLinear => GetResourceString("CompositeFunctionTypeLinear");

        public static string CompositeFunctionTypePower => GetResourceString("CompositeFunctionTypePower");

        public static string CompositeFunctionTypeTooltipExponential => GetResourceString("CompositeFunctionTypeTooltipExponential");

        public static string CompositeFunctionTypeTooltipLinear => GetResourceString("CompositeFunctionTypeTooltipLinear");

        public static string CompositeFunctionTypeTooltipPower => GetResourceString("CompositeFunctionTypeTooltipPower");

        /// <summary>
        /// Category names that group the unit entries below into distance, time, speed and other.
        /// </summary>
        public static string UnitDomainDistance => GetResourceString("UnitDomainDistance");

        public static string UnitDomainTime => GetResourceString("UnitDomainTime");

        public static string UnitDomainSpeed => GetResourceString("UnitDomainSpeed");

        public static string UnitDomainOther => GetResourceString("UnitDomainOther");

        /// <summary>
        /// Full unit names; each one has a matching abbreviation property further down with the
        /// same suffix.
        /// </summary>
        public static string UnitNameCentimeters => GetResourceString("UnitNameCentimeters");

        public static string UnitNameDays => GetResourceString("UnitNameDays");

        public static string UnitNameDecimalDegrees => GetResourceString("UnitNameDecimalDegrees");

        public static string UnitNameDecimeters => GetResourceString("UnitNameDecimeters");

        public static string UnitNameFeet => GetResourceString("UnitNameFeet");

        public static string UnitNameHours => GetResourceString("UnitNameHours");

        public static string UnitNameInches => GetResourceString("UnitNameInches");

        public static string UnitNameKilometers => GetResourceString("UnitNameKilometers");

        public static string UnitNameMeters => GetResourceString("UnitNameMeters");

        public static string UnitNameMiles => GetResourceString("UnitNameMiles");

        public static string UnitNameMillimeters => GetResourceString("UnitNameMillimeters");

        public static string UnitNameMinutes => GetResourceString("UnitNameMinutes");

        public static string UnitNameNauticalMiles => GetResourceString("UnitNameNauticalMiles");

        public static string UnitNameOther => GetResourceString("UnitNameOther");

        public static string UnitNameSeconds => GetResourceString("UnitNameSeconds");

        public static string UnitNameYards => GetResourceString("UnitNameYards");

        /// <summary>
        /// Speed unit names, paired with the speed abbreviations at the end of the abbreviation
        /// group.
        /// </summary>
        public static string UnitNameKilometersPerHour => GetResourceString("UnitNameKilometersPerHour");

        public static string UnitNameMilesPerHour => GetResourceString("UnitNameMilesPerHour");

        /// <summary>
        /// Short unit forms, keyed in parallel with the full names above, so adding a unit means
        /// adding both a name and an abbreviation key to the resources.
        /// </summary>
        public static string UnitAbbreviationCentimeters => GetResourceString("UnitAbbreviationCentimeters");

        public static string UnitAbbreviationDays => GetResourceString("UnitAbbreviationDays");

        public static string UnitAbbreviationDecimalDegrees => GetResourceString("UnitAbbreviationDecimalDegrees");

        public static string UnitAbbreviationDecimeters => GetResourceString("UnitAbbreviationDecimeters");

        public static string UnitAbbreviationFeet => GetResourceString("UnitAbbreviationFeet");

        public static string UnitAbbreviationHours => GetResourceString("UnitAbbreviationHours");

        public static string UnitAbbreviationInches => GetResourceString("UnitAbbreviationInches");

        public static string UnitAbbreviationKilometers => GetResourceString("UnitAbbreviationKilometers");

        public static string UnitAbbreviationMeters => GetResourceString("UnitAbbreviationMeters");

        public static string UnitAbbreviationMiles => GetResourceString("UnitAbbreviationMiles");

        public static string UnitAbbreviationMillimeters => GetResourceString("UnitAbbreviationMillimeters");

        public static string UnitAbbreviationMinutes => GetResourceString("UnitAbbreviationMinutes");

        public static string UnitAbbreviationNauticalMiles => GetResourceString("UnitAbbreviationNauticalMiles");

        public static string UnitAbbreviationOther => GetResourceString("UnitAbbreviationOther");

        public static string UnitAbbreviationSeconds => GetResourceString("UnitAbbreviationSeconds");

        public static string UnitAbbreviationYards => GetResourceString("UnitAbbreviationYards");

        public static string UnitAbbreviationKilometersPerHour => GetResourceString("UnitAbbreviationKilometersPerHour");

        public static string UnitAbbreviationMilesPerHour => GetResourceString("UnitAbbreviationMilesPerHour");

        /// <summary>
        /// Labels for the network dataset source kinds; the keys use underscores and the property
        /// names mirror them exactly.
        /// </summary>
        public static string NDDataSource_Type_None => GetResourceString("NDDataSource_Type_None");

        public static string NDDataSource_Type_AGOL => GetResourceString("NDDataSource_Type_AGOL");

        public static string NDDataSource_Type_Portal => GetResourceString("NDDataSource_Type_Portal");

        public static string NDDataSource_Type_Geodatabase => GetResourceString("NDDataSource_Type_Geodatabase");

        public static string NDDataSource_Type_Enterprise => GetResourceString("NDDataSource_Type_Enterprise");

        /// <summary>
        /// Labels for the time and day synchronization choices; time and day keys are mixed in this
        /// group and share suffixes such as Today and DayOfWeek.
        /// </summary>
        public static string TimeSynchronizeUsageNone => GetResourceString("TimeSynchronizeUsageNone");

        public static string TimeSynchronizeUsageNow => GetResourceString("TimeSynchronizeUsageNow");

        public static string TimeSynchronizeUsageCustomDateAndTimeOfDay => GetResourceString("TimeSynchronizeUsageCustomDateAndTimeOfDay");

        public static string TimeSynchronizeUsageToday => GetResourceString("TimeSynchronizeUsageToday");

        public static string DaySynchronizeUsageCustomDate => GetResourceString("DaySynchronizeUsageCustomDate");

        public static string DaySynchronizeUsageToday => GetResourceString("DaySynchronizeUsageToday");

        public static string TimeSynchronizeUsageDayOfWeek => GetResourceString("TimeSynchronizeUsageDayOfWeek");

        public static string DaySynchronizeUsageDayOfWeek => GetResourceString("DaySynchronizeUsageDayOfWeek");

        public static string TimeSynchronizeUsageMapDateAndTimeOfDay => GetResourceString("TimeSynchronizeUsageMapDateAndTimeOfDay");

        /// <summary>
        /// Location-allocation problem type names, each followed by a separate description key
        /// holding longer explanatory text.
        /// </summary>
        public static string LocationAllocation_ProblemType_MaximizeAttendance => GetResourceString("LocationAllocation_ProblemType_MaximizeAttendance");

        public static string LocationAllocation_ProblemType_MaximizeAttendance_Description => GetResourceString("LocationAllocation_ProblemType_MaximizeAttendance_Description");

        public static string LocationAllocation_ProblemType_MaximizeCapacitatedCoverage => GetResourceString("LocationAllocation_ProblemType_MaximizeCapacitatedCoverage");

        public static string LocationAllocation_ProblemType_MaximizeCapacitatedCoverage_Description => GetResourceString("LocationAllocation_ProblemType_MaximizeCapacitatedCoverage_Description");

        public static string LocationAllocation_ProblemType_MaximizeCoverage => GetResourceString("LocationAllocation_ProblemType_MaximizeCoverage");

        public static string LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities => GetResourceString("LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities");

        public static string LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities_Description => GetResourceString("LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities_Description");

        public static string LocationAllocation_ProblemType_MaximizeCoverage_Description => GetResourceString("LocationAllocation_ProblemType_MaximizeCoverage_Description");

        public static string LocationAllocation_ProblemType_MaximizeMarketShare => GetResourceString("LocationAllocation_ProblemType_MaximizeMarketShare");

        public static string LocationAllocation_ProblemType_MaximizeMarketShare_Description => GetResourceString("LocationAllocation_ProblemType_MaximizeMarketShare_Description");

        public static string LocationAllocation_ProblemType_MaximizeTargetMarketShare => GetResourceString("LocationAllocation_ProblemType_MaximizeTargetMarketShare");

        public static string LocationAllocation_ProblemType_MaximizeTargetMarketShare_Description => GetResourceString("LocationAllocation_ProblemType_MaximizeTargetMarketShare_Description");

        /// <summary>
        /// The last problem type pair; every problem type in this group exposes both a short name
        /// and a _Description entry.
        /// </summary>
        public static string LocationAllocation_ProblemType_MinimizeWeightedImpedance => GetResourceString("LocationAllocation_ProblemType_MinimizeWeightedImpedance");

        public static string LocationAllocation_ProblemType_MinimizeWeightedImpedance_Description => GetResourceString("LocationAllocation_ProblemType_MinimizeWeightedImpedance_Description");

        /// <summary>
        /// Travel direction labels with their tooltip variants.
        /// </summary>
        public static string TravelDirectionAwayFrom => GetResourceString("TravelDirectionAwayFrom");

        public static string TravelDirectionToward => GetResourceString("TravelDirectionToward");

        public static string TravelDirectionTooltipAwayFrom => GetResourceString("TravelDirectionTooltipAwayFrom");

        public static string TravelDirectionTooltipToward => GetResourceString("TravelDirectionTooltipToward");

        /// <summary>
        /// Three-state toggle labels for directions output: on, off, and a mixed state.
        /// </summary>
        public static string OutputDirectionsToggleItemStateFlagOn => GetResourceString("OutputDirectionsToggleItemStateFlagOn");

        public static string OutputDirectionsToggleItemStateFlagOff => GetResourceString("OutputDirectionsToggleItemStateFlagOff");

        public static string OutputDirectionsToggleItemStateFlagMixed => GetResourceString("OutputDirectionsToggleItemStateFlagMixed");

        /// <summary>
        /// The same three toggle states for the spatial order clustering setting, keyed separately
        /// so the wording can differ.
        /// </summary>
        public static string SpatiallyClusterOrdersToggleItemStateFlagMixed => GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagMixed");

        public static string SpatiallyClusterOrdersToggleItemStateFlagOff => GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOff");

        public static string SpatiallyClusterOrdersToggleItemStateFlagOn => GetResourceString("SpatiallyClusterOrdersToggleItemStateFlagOn");

        /// <summary>
        /// Time reference labels; several have a _Verbose variant for longer wording.
        /// </summary>
        public static string TimeReferenceUsageValue_GeoLocal => GetResourceString("TimeReferenceUsageValue_GeoLocal");

        public static string TimeReferenceUsageValue_GeoLocal_Verbose => GetResourceString("TimeReferenceUsageValue_GeoLocal_Verbose");

        /// <summary>
        /// Returned without any placeholder filling, since GetResourceString gets no tokens here;
        /// any format arguments in the stored text must be supplied by the caller.
        /// </summary>
        public static string TimeReferenceUsageValue_HeterogeneousInputTimesFormat2ArgPropertiesAndFieldsUsageValues => GetResourceString("TimeReferenceUsageValue_HeterogeneousInputTimesFormat2ArgPropertiesAndFieldsUsageValues");

        /// <summary>
        /// Likewise returned with its placeholders untouched for the caller to format.
        /// </summary>
        public static string TimeReferenceUsageValue_InputTimesFieldsOnlyFormat1ArgUsageValue =>GetResourceString("TimeReferenceUsageValue_InputTimesFieldsOnlyFormat1ArgUsageValue");

        public static string TimeReferenceUsageValue_UTC => GetResourceString("TimeReferenceUsageValue_UTC");

        public static string TimeReferenceUsageValue_UTC_Verbose => GetResourceString("TimeReferenceUsageValue_UTC_Verbose");

        /// <summary>
        /// Names for which time inputs a time reference setting applies to.
        /// </summary>
        public static string TimeReferenceTargetCategoryType_ArriveDepart => GetResourceString("TimeReferenceTargetCategoryType_ArriveDepart");

        public static string TimeReferenceTargetCategoryType_IndependentInputDateTimeFields => GetResourceString("TimeReferenceTargetCategoryType_IndependentInputDateTimeFields");

        public static string TimeReferenceTargetCategoryType_AllTimeInputs => GetResourceString("TimeReferenceTargetCategoryType_AllTimeInputs");

        /// <summary>
        /// Topology type labels and their tooltips.
        /// </summary>
        public static string TopologyTypeDisk => GetResourceString("TopologyTypeDisk");

        public static string TopologyTypeRing => GetResourceString("TopologyTypeRing");

        public static string TopologyTypeTooltipDisk => GetResourceString("TopologyTypeTooltipDisk");

        public static string TopologyTypeTooltipRing => GetResourceString("TopologyTypeTooltipRing");

        /// <summary>
        /// Labels for whether a time is used as an arrival, a departure, or not at all.
        /// </summary>
        public static string TimeUsageArrive => GetResourceString("TimeUsageArrive");

        public static string TimeUsageDepart => GetResourceString("TimeUsageDepart");

        public static string TimeUsageNone => GetResourceString("TimeUsageNone");

        /// <summary>
        /// Service area output geometry choices: lines, polygons, or both.
        /// </summary>
        public static string ServiceAreaGeometryTypeLine => GetResourceString("ServiceAreaGeometryTypeLine");

        public static string ServiceAreaGeometryTypePolygon => GetResourceString("ServiceAreaGeometryTypePolygon");

        public static string ServiceAreaGeometryTypePolygonAndLine => GetResourceString("ServiceAreaGeometryTypePolygonAndLine");

        /// <summary>
        /// Standalone label for the current day, separate from the Today synchronization entries
        /// above.
        /// </summary>
        public static string Today => GetResourceString("Today");

        /// <summary>
        /// Waste collection mode names, each paired with a _Description key, following the same
        /// name-and-description pattern as the location-allocation group.
        /// </summary>
        public static string WasteCollection_ModeType_None => GetResourceString("WasteCollection_ModeType_None");

        public static string WasteCollection_ModeType_None_Description => GetResourceString("WasteCollection_ModeType_None_Description");

        public static string WasteCollection_ModeType_OneSide => GetResourceString("WasteCollection_ModeType_OneSide");

        public static string WasteCollection_ModeType_OneSide_Description => GetResourceString("WasteCollection_ModeType_OneSide_Description");

        public static string WasteCollection_ModeType_BothSides => GetResourceString("WasteCollection_ModeType_BothSides");

        public static string WasteCollection_ModeType_BothSides_Description => GetResourceString("WasteCollection_ModeType_BothSides_Description");

        /// <summary>
        /// Status labels describing the outcome of locating an input on the network, from located
        /// through indeterminate to not located.
        /// </summary>
        public static string LocExploreStatusLocated => GetResourceString("LocExploreStatusLocated");

        public static string LocExploreStatusIndeterminate => GetResourceString("LocExploreStatusIndeterminate");

        public static string LocExploreStatusLocatedOnNotClosest => GetResourceString("LocExploreStatusLocatedOnNotClosest");

        public static string LocExploreStatusLocatedAtOrigin => GetResourceString("LocExploreStatusLocatedAtOrigin");

        /// <summary>
        /// Final status entry; a missing key here, as elsewhere, comes back as null rather than
        /// throwing.
        /// </summary>
        public static string LocExploreStatusNotLocated => GetResourceString("LocExploreStatusNotLocated");
    }
}
