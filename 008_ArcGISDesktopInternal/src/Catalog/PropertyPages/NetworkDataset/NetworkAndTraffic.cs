/*
 * Enums for network dataset evaluators, sources, connectivity and traffic schema. Most are plain
 * ordinals with None or the first member as zero. The [Flags] ones use one bit per member, so
 * values are combined with OR and tested with bitwise AND or HasFlag.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum EvaluatorRefType
    {
        RefNone, RefDefault, RefAlong
    }

    public enum EvaluatorType
    {
        /// <summary>
        /// Unsupported and Custom follow the concrete evaluator kinds; None is the zero default.
        /// </summary>
        None, Constant, Function, FieldScript, ElementScript, TurnCategoryPenalty, Traffic, Transit, Unsupported, Custom
    }

    public enum NetworkSourceRelateType
    {
        None, Spatial, Reference
    }

    public enum VerticalConnectivityPolicy
    {
        /// <summary>
        /// ZCoordinates is the last option; None is the zero default.
        /// </summary>
        None, Fields, ZCoordinates
    }

    /// <summary>
    /// BuildTime | RunTime gives 3, meaning both usages are set.
    /// </summary>
    [Flags]
    public enum QueryValueUsagesEnumFlag
    {
        None = 0,
        BuildTime = 1 << 0,
        RunTime = 1 << 1
    }

    /// <summary>
    /// Several reasons can be set at once; for example, UnsupportedOIDFieldLength |
    /// NotSimpleFeature is 0x22, that is 34, and None (0) means no bit is set.
    /// </summary>
    [Flags]
    public enum ClassUseAsNetworkSourceProhibitedReasonEnumFlag
    {
        None = 0,
        PartialProperties = 1 << 0,
        UnsupportedOIDFieldLength = 1 << 1,
        OtherControllerNetwork = 1 << 2,
        UnsupportedElementType = 1 << 3,
        NotClassOfExclusiveEdgeSource = 1 << 4,
        NotSimpleFeature = 1 << 5,
        ClassHasSchemaOfSignpostLineFeatures = 1 << 6
    }

    /// <summary>
    /// This enum is not marked [Flags] and is numbered 0, 1, 2, so it holds only one reason at a
    /// time.
    /// </summary>
    public enum ClassUseAsNetworkSourceRequiredReasonEnum
    {
        None = 0,
        SystemJunctionSource,
        ExclusiveEdgeSource,
    }

    [Flags]
    public enum NetworkAttributePropertyTypesFlag
    {
        None = 0,
        Units = 1 << 0,
        DataType = 1 << 1
    }

    /// <summary>
    /// Ten auxiliary kinds occupy bits 0 through 9; LiveTrafficStreetsTMCJoinTable is 0x200.
    /// </summary>
    [Flags]
    public enum NDSchemaSourceAuxiliaryTypesEnumFlag
    {
        None = 0,
        NetworkSource = 1 << 0,
        TimeZoneTable = 1 << 1,
        DirectionsSignpostLineFeatures = 1 << 2,
        DirectionsStreetsSignpostTable = 1 << 3,
        DirectionsStreetsRoadSplitsTable = 1 << 4,
        DirectionsStreetsLandmarksTable = 1 << 5,
        DirectionsStreetsAbbreviationsTable = 1 << 6,
        HistoricalTrafficProfilesTable = 1 << 7,
        HistoricalTrafficStreetsProfilesJoinTable = 1 << 8,
        LiveTrafficStreetsTMCJoinTable = 1 << 9
    }

    /// <summary>
    /// Backed by uint and using bits 0 through 19, with each category member the union of its bits.
    /// HasFlag(category) needs every bit of the category, while (value &amp; category) != 0 needs
    /// only one. For value LiveTMCTrafficFeed (0x20000), HasFlag(LiveTrafficFeed) is false because
    /// 0xA0000 also needs 0x80000, but the AND test is nonzero.
    /// </summary>
    [Flags]
    public enum TrafficSchemaTypeEnumFlag : uint
    {
        None = 0,

        // historical schema types
        ProfilesTableName = 1 << 0,
        FirstTimeSliceFieldName = 1 << 1,
        LastTimeSliceFieldName = 1 << 2,
        TimeSliceDurationInMinutes = 1 << 3,
        FirstTimeSliceStartTime = 1 << 4,
        TrafficProfilesCategory = ProfilesTableName | FirstTimeSliceFieldName | LastTimeSliceFieldName | TimeSliceDurationInMinutes | FirstTimeSliceStartTime, // 0x1F

        JoinTableName = 1 << 5,
        JoinTableFreeflowFieldName = 1 << 6,
        JoinTableUnits = 1 << 7,
        JoinTableProfileIDFieldName_Sunday = 1 << 8,
        JoinTableProfileIDFieldName_Monday = 1 << 9,
        JoinTableProfileIDFieldName_Tuesday = 1 << 10,
        JoinTableProfileIDFieldName_Wednesday = 1 << 11,
        JoinTableProfileIDFieldName_Thursday = 1 << 12,
        JoinTableProfileIDFieldName_Friday = 1 << 13,
        JoinTableProfileIDFieldName_Saturday = 1 << 14,
        JoinTableProfileIDFieldNameCategory = JoinTableProfileIDFieldName_Sunday | JoinTableProfileIDFieldName_Monday | JoinTableProfileIDFieldName_Tuesday | JoinTableProfileIDFieldName_Wednesday | JoinTableProfileIDFieldName_Thursday | JoinTableProfileIDFieldName_Friday | JoinTableProfileIDFieldName_Saturday, // 0x7F00
        ProfileAssignmentCategory = JoinTableName | JoinTableFreeflowFieldName | JoinTableUnits | JoinTableProfileIDFieldNameCategory, // 0x7FE0
        HistoricalCategory = TrafficProfilesCategory | ProfileAssignmentCategory, // 0x7FFF

        // live schema types
        LiveTMCTrafficTableName = 1 << 15,
        LiveTMCTrafficTMCFieldName = 1 << 16,
        LiveTMCTrafficFeed = 1 << 17,
        LiveTMCCategory = LiveTMCTrafficTableName | LiveTMCTrafficTMCFieldName | LiveTMCTrafficFeed, // 0x38000
        LiveOpenLRTrafficAttributeAssignments = 1 << 18,
        LiveOpenLRTrafficFeed = 1 << 19,
        LiveOpenLRCategory = LiveOpenLRTrafficAttributeAssignments | LiveOpenLRTrafficFeed, // 0xC0000
        /// <summary>
        /// Cuts across the TMC and OpenLR groups, taking just the feed bit of each.
        /// </summary>
        LiveTrafficFeed = LiveTMCTrafficFeed | LiveOpenLRTrafficFeed, // 0xA0000
        LiveCategory = LiveTMCCategory | LiveOpenLRCategory, // 0xF8000

        AllCategory = HistoricalCategory | LiveCategory // 0xFFFFF
    }
}
