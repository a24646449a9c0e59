/*
 * Enums for turns, drive side, travel attribute kinds, travel modes, group toggles and unit
 * domains, all without logic.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// StraightAhead and Reverse have ordinals 2 and 3 both here and in TurnType, so casting
    /// between the two enums keeps them.
    /// </summary>
    public enum RelativeTurnType
    {
        SideTurnInDirectionOfDriveSideOfRoad,
        SideTurnInOppositeDirectionOfDriveSideOfRoad,
        StraightAhead,
        Reverse,
    }

    public enum TurnType
    {
        Right,
        Left,
        StraightAhead,
        Reverse
    }

    /// <summary>
    /// Right and Left are aliases equal to RightSide (1) and LeftSide (2). Parsing either name
    /// gives the same value, and ToString on such a value may return either name.
    /// </summary>
    public enum DriveSideOfRoadRule
    {
        DefaultSide,
        RightSide, // --> left-turn traffic
        LeftSide, // --> right-turn traffic
        // the names that the turn category penalty view model writes the side under
        Right = RightSide,
        Left = LeftSide
    }

    public enum TravelAttributeItemType
    {
        TravelMode,
        Cost,
        Restriction,
        Descriptor,
        TimeZone,
        Hierarchy,
        // the kinds that the transportation part's network queries read
        BuiltInAttribute,
        Static,
        Assigned,
        Computed,
        Calculated,
        SystemManaged,
        Scheduleable,
        Usage,
        UseHierarchyPreference,
        Descriptors,
        Miscellaneous
    }

    internal enum TravelModeAttributeAssignmentType
    {
        None,
        Impedance,
        TimeCost,
        DistanceCost,
        Restriction,
        Hierarchy
    }

    public enum ModeCategory
    {
        Other,
        Automobile,
        Walk,
        Truck
    }

    public enum GroupToggleBehaviorType
    {
        None,
        SetActiveOnAndSetAllOthersOff,
        ToggleActiveAndApplyToAllOthers
    }

    public enum UnitsDomain
    {
        /// <summary>
        /// Undefined is -1, so the zero default is Other, not Undefined.
        /// </summary>
        Undefined = -1,
        Other,
        Time,
        Distance,
        Speed
    }
}
