/*
 * Declares the COM-visible records passed to and from the native knowledge-graph path search, with
 * every array marshalled as a SAFEARRAY whose element type comes from its attribute: VARIANT for
 * identifiers, BSTR for names and filters, UI8 for numbers. EntitiesAndRelationships carries a
 * result as parallel arrays of entity and relationship identifiers, type names and numeric codes.
 * FindAllPathsFilteredParams gathers a whole search request: origins, destinations, exclusions,
 * inclusions, waypoints, link directions, length and count limits, and event-time constraints. The
 * enums give names to the outcome codes and to the plain uint option fields.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Structs default to sequential layout, so the field order here is the order the unmanaged side
  /// sees, and reordering or inserting fields changes the binary layout.
  /// </summary>
  [ComVisible(true)]
  public struct EntitiesAndRelationships
  {
    /// <summary>
    /// Identifier arrays are VARIANT arrays, so each element can carry whatever identifier type the
    /// graph uses, while type names travel as BSTR strings.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] justOriginEntitiesUIDs;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] entitiesUIDs;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] relationshipsUIDs;
    /// <summary>
    /// The from and to arrays hold unsigned 64-bit values as VT_UI8, unlike the VARIANT identifier
    /// arrays.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
    public ulong[] relationshipsFrom;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
    public ulong[] relationshipsTo;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] entityTypeNames;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] relationshipTypeNames;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
    public ulong[] entityTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
    public ulong[] relationshipTypes;
  }

  /// <summary>
  /// Each filter group pairs "single" arrays, which name specific items by identifier and type,
  /// with type-level arrays and matching property-filter strings; the same order must be kept
  /// because the native side reads fields by position.
  /// </summary>
  [ComVisible(true)]
  public struct FindAllPathsFilteredParams
  {
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] singleFromEntityIDs;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] singleFromEntityTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] fromEntityTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] fromEntityTypesPropertyFilters;

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] singleToEntityIDs;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] singleToEntityTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] toEntityTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] toEntityTypesPropertyFilters;

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] singleExcludedEntityIDs;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] singleExcludedEntityTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] excludedEntityTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] excludedEntityTypesPropertyFilters;

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] singleExcludedRelationshipIDs;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] singleExcludedRelationshipTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] excludedRelationshipTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] excludedRelationshipTypesPropertyFilters;

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] includedEntityTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] includedEntityTypesPropertyFilters;

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] includedRelationshipTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] includedRelationshipTypesPropertyFilters;

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] singleMandatoryWaypointEntityIDs;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] singleMandatoryWaypointEntityTypes;

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] singleOptionalWaypointEntityIDs;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] singleOptionalWaypointEntityTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] optionalWaypointEntityTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] optionalWaypointEntityTypesPropertyFilters;

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] singleMandatoryWaypointRelationshipIDs;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] singleMandatoryWaypointRelationshipTypes;

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] singleOptionalWaypointRelationshipIDs;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] singleOptionalWaypointRelationshipTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] optionalWaypointRelationshipTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] optionalWaypointRelationshipTypesPropertyFilters;

    /// <summary>
    /// Three separate lists of link type names set which relationship types may be walked forward
    /// only, backward only, or both ways.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] forwardOnlyLinkTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] backwardOnlyLinkTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] bothwaysLinkTypes;

    /// <summary>
    /// Path lengths marshal as 32-bit unsigned integers and the path count as a 64-bit one, so the
    /// native signature must use the same widths.
    /// </summary>
    public uint minPathLength;
    public uint maxPathLength;
    public ulong maxCountPaths;

    /// <summary>
    /// VariantBool marshals each flag as a 16-bit VARIANT_BOOL, where true is -1 and false is 0,
    /// rather than a one-byte or four-byte bool.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool directed;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool allSources;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool allDestinations;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool shortest;

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] eventTypes;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] eventStartProperty;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] eventEndProperty;
    /// <summary>
    /// These codes are plain uint values; cast to the enums declared below, a field left at zero
    /// maps to Error, the first member of each.
    /// </summary>
    public uint errorHandlingWhenEventHasNoTime;
    public uint errorHandlingWhenDurativeEventHasOneMissingTime;
    public uint errorHandlingWhenDurativeEventHasSwappedTimes;

    /// <summary>
    /// A double has no null, so each time bound sits beside a flag that marks whether the bound is
    /// set.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool hasMinTime;
    public double minTime;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool hasMaxTime;
    public double maxTime;
    public ulong minDurativeEventDurationMillis;
    public ulong maxDurativeEventDurationMillis;

    /// <summary>
    /// Read as PathTimeFlow, the default zero is Forward.
    /// </summary>
    public uint pathTimeFlow;
    public ulong maxOverlapBetweenConsecutiveEventsMillis;
    public ulong maxGapBetweenConsecutiveEventsMillis;
  }

  public enum FFPNoPathExplanation
  {
    /// <summary>
    /// The members after None take the implicit values 1 to 5, in declaration order.
    /// </summary>
    None = 0,
    AllOriginsAreExcluded,
    AllDestinationsAreExcluded,
    AllOptionalWaypointsAreExcluded,
    AtLeastOneMandatoryEntityWaypointIsExcluded,
    AtLeastOneMandatoryRelationshipWaypointIsExcluded,
    /// <summary>The module's further explanations: ReachedMaxPathLength as 001's copy numbers it, NoPathError given by no file.</summary>
    NoPathError = 1000,
    /// <summary>
    /// The explicit 6 is required here: without it this member would follow NoPathError and take
    /// the value 1001.
    /// </summary>
    ReachedMaxPathLength = 6
  }

  /// <summary>
  /// Values run 0 to 2, so a field left at zero is Forward.
  /// </summary>
  public enum PathTimeFlow
  {
    Forward = 0,
    Backward,
    Unconstrained
  }

  public enum WhenEventHasNoTime
  {
    Error = 0,
    Exclude,
    MakeNonEvent
  }

  /// <summary>
  /// This set adds MakePunctualEvent as value 3.
  /// </summary>
  public enum WhenDurativeEventHasOneMissingTime
  {
    Error = 0,
    Exclude,
    MakeNonEvent,
    MakePunctualEvent
  }

  /// <summary>
  /// The members are numbered 0 to 5, with three ways to keep a swapped event: as a min punctual,
  /// max punctual or durative event.
  /// </summary>
  public enum WhenDurativeEventHasSwappedTimes
  {
    Error = 0,
    Exclude,
    MakeNonEvent,
    MakeMinPunctualEvent,
    MakeMaxPunctualEvent,
    MakeDurativeEvent
  }
}
