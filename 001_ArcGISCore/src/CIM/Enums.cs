using System;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Small through VeryLarge are 0 to 3 in increasing blur, so a numeric comparison follows blur
  /// size.
  /// </summary>
  public enum DepthOfFieldMaxBlur { Small, Medium, Large, VeryLarge }

  public enum DimensionMarkerFit
  {
    None,
    Tolerance,
    Text
  }

  /// <summary>
  /// Not combined bit by bit: Both is 0 and None is 3, which equals Begin | End. So
  /// default(DimensionPartOptions) is Both, and a test such as (value &amp; Begin) != 0 is also
  /// true for None.
  /// </summary>
  [Flags]
  public enum DimensionPartOptions
  {
    /// <summary>
    /// Begin and End are single bits. A value built as Begin | End gives 3, which is the None
    /// member.
    /// </summary>
    Begin = 1,
    End = 2,
    None = 3,
    /// <summary>
    /// Zero is the value of a new field or an array slot, so an unset DimensionPartOptions reads as
    /// Both.
    /// </summary>
    Both = 0
  }

  public enum DimensionTextFit
  {
    None,
    MoveBegin,
    MoveEnd
  }

  public enum DimensionTextOption
  {
    Only,
    Suffix,
    Expression,
    None
  }

  public enum DimensionType
  {
    Aligned,
    Linear
  }

  public enum DirectionFormatOption
  {
    DegreesMinutesSeconds,
    QuadrantBearing
  }

  public enum DirectionType
  {
    NorthAzimuth,
    SouthAzimuth,
    Polar,
    QuadrantBearing
  }

  public enum DirectionUnits
  {
    Radians,
    DecimalDegrees,
    DegreesMinutesSeconds,
    Gradians,
    Gons
  }

  public enum DisciplineType
  {
    Architectural,
    Electrical,
    Mechanical,
    Piping,
    Structural,
    Infrastructure
  }

  /// <summary>
  /// Permanent is 0, so an unset cache type is Permanent rather than None.
  /// </summary>
  public enum DisplayCacheType { Permanent, InSession, None, MaxAge, EphemeralFiles, Memory }

  public enum DisplayFilterType
  {
    ByChoice,
    ByScale
  }

  public enum DominantSizeAxis { Z, X, Y }

  public enum DoubleFillScaleBarStyle
  {
    Hollow,
    Alternating,
    DoubleAlternating,
    XXInvalidXX
  }

  public enum EditingElevationCaptureMode { Off, Constant, Surface }

  public enum ElevationMode
  {
    BaseGlobeSurface,
    CustomSurface,
    None
  }

  public enum EmissionRateUnit
  {
    GramsPerSecond,
    KilogramsPerHour
  }

  public enum EndPointPosition
  {
    None,
    FromPoint,
    ToPoint
  }

  /// <summary>
  /// Each composite member is the union of the single bits. FirstAndLast is First | Last (1 | 4 =
  /// 5), and All is 1 | 2 | 4 = 7.
  /// </summary>
  [Flags]
  public enum EndPointSelection
  {
    /// <summary>
    /// First, Interior and Last are the only single-bit members. The others are named combinations,
    /// so (value &amp; Last) != 0 holds for Last, FirstAndLast, InteriorAndLast and All.
    /// </summary>
    First = 1,
    Interior = 2,
    FirstAndInterior = 3,
    Last = 4,
    FirstAndLast = 5,
    InteriorAndLast = 6,
    /// <summary>
    /// All covers every defined bit. A value above 7 has bits no member names.
    /// </summary>
    All = 7
  }

  public enum EventsTicksVisualization
  {
    None,
    StartOnly,
    StartAndEnd
  }

  /// <summary>
  /// ScaleZ is 0 and is the default exaggeration mode.
  /// </summary>
  public enum ExaggerationMode
  {
    ScaleZ,
    ScaleVoxelHeight
  }

  public enum ExpressionReturnType
  {
    Default,
    String,
    Numeric,
    Date,
    DateOnly,
    Time
  }

  public enum ExtentFitType
  {
    BestFit,
    ExtentCenter,
    DataDriven
  }

  public enum ExtentIndicatorType
  {
    Frame,
    Rectangle,
    IndexFeatureFromDDP
  }

  /// <summary>
  /// The values are explicit and not contiguous. Multiply is 99, so a cast of 2 through 98 gives a
  /// value no member names.
  /// </summary>
  public enum ExternalColorMixMode { Tint = 0, Ignore = 1, Multiply = 99 }

  /// <summary>
  /// Both is 0, so an unset extremity placement puts extremities at both ends.
  /// </summary>
  public enum ExtremityPlacement
  {
    Both,
    JustBegin,
    JustEnd,
    None
  }

  public enum ExtrusionType
  {
    None,
    MinZ,
    MaxZ,
    Base,
    Absolute
  }

  public enum FFPConfigurationWarning
  {
    None,
    AllOriginsAreExcluded,
    AllDestinationsAreExcluded,
    AllOptionalWaypointsAreExcluded,
    AtLeastOneMandatoryEntityWaypointIsExcluded,
    AtLeastOneMandatoryRelationshipWaypointIsExcluded,
    ReachedMaxPathLength
  }

  public enum FFPExecutionWarning
  {
    AtLeastOneCostIsStrictlyNegative
  }

  /// <summary>
  /// Backface is 0, so unset culling culls back faces rather than None.
  /// </summary>
  public enum FaceCulling3D { Backface, Frontface, None, FromGeometry }

  /// <summary>
  /// None is 0, so an unset feature cache type means no cache.
  /// </summary>
  public enum FeatureCacheType
  {
    None,
    Session
  }

  public enum FeatureExpirationMethod
  {
    MaximumFeatureCount,
    MaximumFeatureAge
  }

  public enum FeaturesToLabel
  {
    AllVisibleFeatures, MostCurrentTrackFeatures
  }

  /// <summary>
  /// None is 0, and the other members are separate bits, so sort options can be OR-ed together. Asc
  /// | DescCase gives 0x9.
  /// </summary>
  [Flags]
  public enum FieldSortInfo
  {
    /// <summary>
    /// A zero flag can't be found with a bitwise test, since (value &amp; None) is always 0.
    /// Compare with == None instead.
    /// </summary>
    None = 0x0,
    Asc = 0x1,
    AscCase = 0x2,
    Desc = 0x4,
    DescCase = 0x8,
    Ascending = Asc,
    Descending = Desc
  }

  /// <summary>
  /// Statistics combine as bits. Count | Mean | StandardDeviation = 0x1 | 0x20 | 0x100 = 0x121.
  /// </summary>
  [Flags]
  public enum FieldStatisticsFlag
  {
    /// <summary>
    /// Zero means no bit is set. Test it with equality, not with a mask.
    /// </summary>
    NoStatistics = 0x0,
    Count = 0x1,
    Minimum = 0x2,
    Maximum = 0x4,
    Range = 0x8,
    Sum = 0x10,
    Mean = 0x20,
    Median = 0x40,
    Mode = 0x80,
    /// <summary>
    /// StandardDeviation is the highest bit at 0x100, so every defined combination fits below
    /// 0x200.
    /// </summary>
    StandardDeviation = 0x100
  }

  public enum FillMode
  {
    Mosaic,
    Centered
  }

  /// <summary>
  /// The values are explicit, 0 through 4. Reordering the members does not change the number each
  /// one stands for.
  /// </summary>
  public enum FilteredFindPathsEntityUsage
  {
    AnyOriginAnyDestination = 0,
    AnyOriginAllDestinations = 1,
    AllOriginsAnyDestination = 2,
    AllOriginsAllDestinations = 3,
    EachPair = 4,
    AnyOriginEachDestination = AnyOriginAllDestinations,
    EachOriginAnyDestination = AllOriginsAnyDestination,
    EachOriginEachDestination = AllOriginsAllDestinations,
    OneEntityPerExtremity = AnyOriginAnyDestination,
    ExactlyOneEntity = AnyOriginAllDestinations,
    ExactlyOneEntityPair = AllOriginsAnyDestination,
    AllEntitiesForEachExtremity = AllOriginsAllDestinations,
  }

  /// <summary>
  /// Numbering starts at 1, so default(FixedColorRampArrangementType) is 0, which no member names.
  /// </summary>
  public enum FixedColorRampArrangementType
  {
    Default = 1,
    Bivariate = 2,
    /// <summary>The colors of a bivariate choropleth's grid.</summary>
    Choropleth = 3,
    /// <summary>One color a field, in the fields' order (a pop-up chart's ramp).</summary>
    FromFields = 4,
    /// <summary>The plain row of colors, under the name the color ramp editor gives it.</summary>
    FixedColors = Default,
    /// <summary>The square grid of a bivariate ramp, under the names the color ramp editor gives it.</summary>
    Quadratic = Bivariate,
    BidirectionalColors = Bivariate,
    /// <summary>A unique arrangement of fixed colors (the color ramp editor offers no type for it). No file numbers it.</summary>
    UniqueColorRamp = 4920
  }

  /// <summary>
  /// Slow, Moderate and Fast are 0, 1 and 2 in rising speed. Slow is the default.
  /// </summary>
  public enum FloodSimulationCalibrationMode
  {
    Slow,
    Moderate,
    Fast
  }

  public enum FloodSimulationCulvertProfileType
  {
    Elliptical,
    Rectangular,
    Arched
  }

  public enum FloodSimulationValueRangeType
  {
    FlowIntensity,
    WaterDepth,
    WaterSpeed
  }

  public enum FloodSimulationWaterDisplayType
  {
    Fill,
    Edges,
    FillAndEdges
  }

  public enum FloorFilterRank
  {
    None,
    Site,
    Facility,
    Level,
    Last
  }

  public enum FloorVisibilityMode
  {
    BelowSelected,
    SelectedOnly
  }

  /// <summary>
  /// From and To are pinned to 0 and 1. An unset field therefore reads as From.
  /// </summary>
  public enum FlowRepresentationType { From = 0, To = 1 }

  public enum FontEffects
  {
    Normal,
    Superscript,
    Subscript
  }

  public enum FontEncoding
  {
    MSSymbol,
    Unicode
  }

  public enum FontType
  {
    Unspecified,
    TrueType,
    PSOpenType,
    TTOpenType,
    Type1
  }

  /// <summary>
  /// The values are explicit, so reordering the members does not change the number each one stands
  /// for.
  /// </summary>
  public enum FormAttachmentAssociationType
  {
    Any = 0,

    Exact = 1,

    ExactOrNone = 2
  }

  public enum FormElementInputMethod
  {
    Any = 0,

    Capture = 1,

    Upload = 2
  }

  public enum FormGroupElementInitialState
  {
    Collapsed = 0,

    Expanded = 1
  }

  public enum FormRelationshipDisplayType
  {
    List = 0
  }

  public enum FormTextElementFormat
  {
    Markdown = 0,

    PlainText = 1
  }

  public enum FormTimeInputResolution
  {
    Minutes = 0,

    Seconds = 1
  }

  public enum FractionOption
  {
    Digits,
    Denominator
  }

  public enum GeoFenceEnterExitRule
  {
    EnterContainsAndExitDoesNotIntersect,
    EnterContainsAndExitDoesNotContain,
    EnterIntersectsAndExitDoesNotIntersect,
  }

  public enum GeoFenceNotificationRule { Enter, EnterOrExit, Exit }

  public enum GeometricEffectArrowType
  {
    OpenEnded,
    Block,
    Crossed
  }

  public enum GeometricEffectControlMeasureLineRule
  {
    FullGeometry,
    PerpendicularFromFirstSegment,
    ReversedFirstSegment,
    PerpendicularToSecondSegment,
    SecondSegmentWithTicks,
    DoublePerpendicular,
    OppositeToFirstSegment,
    TriplePerpendicular,
    HalfCircleFirstSegment,
    /// <summary>
    /// The members have no explicit values, so each number follows declaration order. Adding a
    /// member anywhere but at the end shifts the numbers of everything after it.
    /// </summary>
    HalfCircleSecondSegment,
    HalfCircleExtended,
    OpenCircle,
    CoverageEdgesWithTicks,
    GapExtentWithDoubleTicks,
    GapExtentMidline,
    Chevron,
    PerpendicularWithArc,
    ClosedHalfCircle,
    TripleParallelExtended,
    ParallelWithTicks,
    Parallel,
    PerpendicularToFirstSegment,
    ParallelOffset,
    OffsetOpposite,
    OffsetSame,
    CircleWithArc,
    DoubleJog,
    PerpendicularOffset,
    LineExcludingLastSegment,
    MultivertexArrow,
    CrossedArrow,
    ChevronArrow,
    ChevronArrowOffset,
    PartialFirstSegment,
    Arch,
    CurvedParallelTicks,
    Arc90Degrees,
    TipWithPerpendicularAndTicks,
    ConcentricCircles,
    DoubleJogArrow,
    LinkedChevrons,
    SegmentThenHalfCircle,
    LineWithStraightTicks,
    DoubleCurve,
    ParallelWithTicksByWidth,
    EnclosingRoundedRectangle,
    ParallelOffsetByValue
  }

  public enum GeometricEffectDonutMethod { Mitered, Bevelled, Rounded, Square, TrueBuffer }

  public enum GeometricEffectEnclosingPolygonMethod
  {
    ClosePath,
    ConvexHull,
    RectangularBox
  }

  public enum GeometricEffectExtensionOrigin
  {
    BeginningOfLine,
    EndOfLine
  }

  public enum GeometricEffectLocalizerFeatherStyle { Complete, Left, Right }

  public enum GeometricEffectOffsetMethod { Mitered, Bevelled, Rounded, Square }

  public enum GeometricEffectOffsetOption
  {
    Fast,
    Accurate
  }

  public enum GeometricEffectOffsetTangentMethod
  {
    BeginningOfLine,
    EndOfLine
  }

  public enum GeometricEffectWaveform { Sinus, Square, Triangle, Random }

  public enum GeotriggerAccuracyMode { UseGeometry, UseGeometryWithAccuracy }

  public enum GlyphHinting { None, Default, Force }

  public enum GradientAlignment
  {
    Buffered,
    Left,
    Right,
    AlongLine
  }

  public enum GradientFillMethod
  {
    Linear,
    Rectangular,
    Circular,
    Buffered
  }

  public enum GradientStrokeMethod
  {
    AcrossLine,
    AlongLine
  }

  public enum GradientStrokeType
  {
    Discrete,
    Continuous
  }

  public enum GridElementType
  {
    Line,
    Tick,
    Label,
    Corner,
    IntersectionPoint,
    // the other kinds a grid line and a grid panel's component name (the line kinds of the CIM grid lines, the
    // divisions and ticks of a measured or reference grid, and the components the grid panel lists)
    Gridline,
    Ticks,
    Labels,
    TabLabels,
    Subtick,
    Normal,
    MajorDivision,
    MinorDivision,
    MajorTick,
    MajorText,
    MinorText,
    Point,
    Reference,
    Interior,
    Easting,
    Grid,
    GridLine,
    GridCorner,
    GridLabels,
    LineComponent,
    Tab
  }

  public enum GridLadderLabelPosition
  {
    Half,
    Third,
    Quarter
  }

  public enum GridLineOrientation { NorthSouth, EastWest, Latitude, Longitude, Easting }

  /// <summary>
  /// The values rise with finer precision, from the zone designator at 0 to 1 m at 6. So a numeric
  /// comparison such as level &gt;= PrecisionLevel1km selects 1 km or finer.
  /// </summary>
  public enum GridReferencePrecisionLevel
  {
    GridZoneDesignator = 0,
    PrecisionLevel100km = 1,
    PrecisionLevel10km = 2,
    PrecisionLevel1km = 3,
    PrecisionLevel100m = 4,
    PrecisionLevel10m = 5,
    PrecisionLevel1m = 6,
    /// <summary>
    /// ICM comes after the metre levels at 7. It is not one step finer than PrecisionLevel1m, so
    /// ordered comparisons that include it need care.
    /// </summary>
    ICM = 7
    ,
    // The street index and feature guide panels' names: MGRS at 1 km (same value), and UTM references with their
    // coordinate labels centered (another version's level, a number no file gives).
    MGRS_1x1km = PrecisionLevel1km,
    eUTMGridReferenceCoordinateLabelsCentered = 100
  }

  public enum GroundToGridScaleType
  {
    ConstantFactor,
    ComputeUsingElevation
  }

  public enum HorizontalAlignment
  {
    Left,
    Right,
    Center,
    Justify
  }

  public enum HtmlPopupStyle
  {
    TwoColumnTable,
    RedirectedHTML,
    XSLStyleSheet
  }

  /// <summary>
  /// Selection settings shared by feature layer definitions: the feature table, whether the layer
  /// can be selected, and the colour or symbol used to draw selected features.
  /// </summary>
  public interface ICIMBasicFeatureLayer
  {
    CIMFeatureTable FeatureTable { get; set; }
    bool Selectable { get; set; }
    CIMColor SelectionColor { get; set; }

    /// <summary>
    /// This sits next to UseSelectionSymbol and SelectionColor. The shown interface defines no
    /// order of precedence between the symbol and the colour.
    /// </summary>
    CIMSymbolReference SelectionSymbol { get; set; }
    bool UseSelectionSymbol { get; set; }
  }

  public enum IlluminationSource
  {
    NoonAtCameraPosition,
    DateTime,
    AbsoluteSunPosition,
    MapTime
  }

  public enum IndexedSceneLayerType { IntegratedMesh, Point, Object3D }

  /// <summary>
  /// Logical operator to be used when many query filters are specified
  /// </summary>
  public enum JoinOperator
  {
    /// <summary>
    /// Use Logical AND operator to combine the query filters.
    /// </summary>
    And = 1,
    /// <summary>
    /// Use Logical OR operator to combine the query filters.
    /// </summary>
    Or = 2,
    /// <summary>
    /// Do not specify a logical operator (intended to be used when configuring a single query filter).
    /// </summary>
    None = 3
  };

  /// <summary>
  /// Forbid is 0, so a new or unset value forbids closed paths.
  /// </summary>
  public enum KGClosedPathPolicy
  {
    Forbid,
    Allow,
    Require
  }

  /// <summary>
  /// Error is the first member, so default(KGDurativeEventMissingOneTimeBehaviour) is Error.
  /// </summary>
  public enum KGDurativeEventMissingOneTimeBehaviour
  {
    Error,
    Exclude,
    MakeNonEvent,
    MakePunctualEvent
    , PathsDoNotContainEvents = Exclude
    , PathsContainEvents = MakeNonEvent
    , ConvertedToPunctualEvents = MakePunctualEvent
    , TreatAsSingleTime = MakePunctualEvent
  }

  /// <summary>
  /// Error is 0 here as well. An unset value selects Error rather than one of the Make options.
  /// </summary>
  public enum KGDurativeEventSwappedTimesBehaviour
  {
    Error,
    Exclude,
    MakeNonEvent,
    MakeMinPunctualEvent,
    MakeMaxPunctualEvent,
    MakeDurativeEvent
    , PathsDoNotContainEvents = Exclude
    , PathsContainEvents = MakeNonEvent
    , ConvertedToPunctualEventsKeepMin = MakeMinPunctualEvent
    , ConvertedToPunctualEventsKeepMax = MakeMaxPunctualEvent
    , KeepAsDurativeEvents = MakeDurativeEvent
  }

  /// <summary>
  /// Error is 0, so an unset value for events with no times selects Error.
  /// </summary>
  public enum KGEventMissingAllTimesBehaviour
  {
    Error,
    Exclude,
    MakeNonEvent
    , PathsDoNotContainEvents = Exclude
    , PathsContainEvents = MakeNonEvent
  }

  public enum KGFilterType { Include, Exclude }

  public enum KGMergePropertiesWithMissingData
  {
    DoNotCreateOrMerge,
    CreateButDoNotMerge,
    CreateAndMerge
  }

  /// <summary>
  /// ReplaceByZero is 0, so an unset value replaces a negative cost with zero.
  /// </summary>
  public enum KGNegativeCostBehaviour
  {
    ReplaceByZero,
    ReplaceByDefaultCostValue,
    ReplaceByAbsoluteValue
  }

  public enum KGPathFilterItemType { Entity, Relationship }

  public enum KGPathFilterType
  {
    IncludeOnly,
    Exclude,
    MandatoryWaypoint,
    OptionalWaypoint
    , PathWillOnlyContain = IncludeOnly
    , PathCannotContain = Exclude
    , PathMustContain = MandatoryWaypoint
    , PathMustContainAnyOf = OptionalWaypoint
  }

  /// <summary>
  /// None is 0. A zero or unset error value means no path-finding error.
  /// </summary>
  public enum KGPathFindingError
  {
    None,

    ConfigurationHasTooManyInputEntities,
    ConfigurationIsTooComplex,

    PunctualEventHasNoTime,
    DurativeEventHasNoTime,
    DurativeEventHasOneMissingTime,
    DurativeEventHasSwappedTimes,

    PropertyFilterSyntaxError
  }

  public enum KGPathMode
  {
    Shortest,
    All,
    LowestCost
  }

  public enum KGPathTimeFlow
  {
    Forward,
    Backward,
    Unconstrained
    // Other names of Unconstrained that the filtered find paths pane and its description use
    // (after it, so its JSON still writes Unconstrained).
    , Alternating = Unconstrained
    , Unrestricted = Unconstrained
  }

  /// <summary>
  /// A direction type for the knowledge graph link chart graph traversal.
  /// </summary>
  public enum KGTraversalDirectionType
  {
    /// <summary>
    /// The traversal can go in an outgoing direction.
    /// </summary>
    Any = 0,

    /// <summary>
    /// The traversal can go in the main direction of the relationship type.
    /// </summary>
    Forward = 1,

    // The filtered find paths description's name for Any (either direction).
    Both = Any,

    /// <summary>
    /// The traversal can go in the opposite direction of the relationship type.
    /// </summary>
    Backward = 2
  }

  /// <summary>
  /// The search filter scope for the graph query.
  /// </summary>
  public enum KnowledgeGraphSearchFilterScope
  {
    /// <summary>
    /// Search on entities property only.
    /// </summary>
    Entities = 1,

    /// <summary>
    /// Search on relationships property only.
    /// </summary>
    Relationships = 2,

    /// <summary>
    /// Search on both entities and relationships.
    /// </summary>
    BothEntitiesAndRelationships = 3,

    /// <summary>
    /// Search on provenance property only.
    /// </summary>
    Provenance = 4,
    Both = BothEntitiesAndRelationships
  }

  /// <summary>
  /// The values are explicit, 0 through 15. Members can be reordered or grouped without changing
  /// the numbers.
  /// </summary>
  public enum KnowledgeLinkChartLayoutAlgorithm
  {
    Organic_Standard = 0,
    Organic_LeafCircle = 1,
    Organic_Fusiform = 2,
    Organic_Community = 3,
    Geographic_Organic_Standard = 4,
    Basic_Grid = 5,
    Tree_LeftToRight = 6,
    Tree_RightToLeft = 7,
    Tree_TopToBottom = 8,
    Tree_BottomToTop = 9,
    Radial_RootCentric = 10,
    Radial_NodeCentric = 11,
    Hierarchical_TopToBottom = 12,
    Hierarchical_BottomToTop = 13,
    Chronological_MonoTimeline = 14,
    Chronological_MultiTimeline = 15,
    OrganicStandard = Organic_Standard,
    OrganicLeafCircle = Organic_LeafCircle,
    OrganicFusiform = Organic_Fusiform,
    OrganicCommunity = Organic_Community,
    GeographicOrganicStandard = Geographic_Organic_Standard,
    // The other spellings the link chart callers use for the same layouts (the ribbon's gallery,
    // the layout settings pane, the module's layout checks); BFS is the tree laid out from its roots.
    Geographic = Geographic_Organic_Standard,
    Grid = Basic_Grid,
    GridRandom = Basic_Grid,
    ForceDirected = Organic_Standard,
    LeafCircle = Organic_LeafCircle,
    Fusiform = Organic_Fusiform,
    Community = Organic_Community,
    LeftToRight = Tree_LeftToRight,
    RightToLeft = Tree_RightToLeft,
    TopToBottom = Tree_TopToBottom,
    BottomToTop = Tree_BottomToTop,
    TreeLeftToRight = Tree_LeftToRight,
    TreeRightToLeft = Tree_RightToLeft,
    TreeTopToBottom = Tree_TopToBottom,
    TreeBottomToTop = Tree_BottomToTop,
    BFS = Tree_TopToBottom,
    RadialTree = Radial_RootCentric,
    NodeCentric = Radial_NodeCentric,
    RadialRootCentric = Radial_RootCentric,
    RadialNodeCentric = Radial_NodeCentric,
    RadialTree_RootCentric = Radial_RootCentric,
    RadialTree_NodeCentric = Radial_NodeCentric,
    TopToBottomHierarchy = Hierarchical_TopToBottom,
    BottomToTopHierarchy = Hierarchical_BottomToTop,
    HierarchicalTopToBottom = Hierarchical_TopToBottom,
    HierarchicalBottomToTop = Hierarchical_BottomToTop,
    Chronological = Chronological_MonoTimeline,
    ChronologicalSingle = Chronological_MonoTimeline,
    TimelineHorizontal = Chronological_MonoTimeline,
    Histogram = Chronological_MultiTimeline,
    ChronologicalMultiple = Chronological_MultiTimeline,
    TimelineVertical = Chronological_MultiTimeline
  }

  public enum KnowledgeNonspatialDataDisplayMode { Visible, Hidden }

  public enum LASPointSizingMethod { Fixed, FixedAutoScale, RealWorld, RealWorldSize = RealWorld, AutoScale = FixedAutoScale }

  public enum LASStretchAttribute
  {
    Elevation,
    RGB,
    Red,
    Green,
    Blue,
    NearInfrared,
    Intensity,
    ScanAngle,
    GPSTime,
    None
    ,
    /// <summary>The name another version gives GPSTime (read, never written).</summary>
    GpsTime = GPSTime,
    /// <summary>The name another version gives ScanAngle (read, never written).</summary>
    ScanAngleRank = ScanAngle
  }

  public enum LASStretchDrawingType { Symbol, Splat, SymbolTint }

  public enum LASStretchStatsType { AreaOfView, Dataset, GlobalStats, GlobalStatsValues = GlobalStats }

  public enum LASStretchType
  {
    DefaultFromSource,
    Custom,
    MinimumMaximum,
    StandardDeviations,
    Histogram,
    PercentMinMax,
    None = DefaultFromSource,
    MinMax = MinimumMaximum,
    StdDev = StandardDeviations
  }

  public enum LabelExpressionEngine
  {
    VBScript,
    JScript,
    Python,
    Arcade
  }

  public enum LabelFeatureType
  {
    Point,
    Line,
    Polygon,
    Unspecified = 3940
  }

  public enum LeaderLineStyle
  {
    Base,
    MidPoint,
    ThreePoint,
    FourPoint,
    Underline,
    CircularCW,
    CircularCCW
  }

  public enum LeaderType
  {
    None,
    LineToNearestPoint,
    LineToMidpoint,
    LineThroughCenters,
    CalloutToCenter,
    CalloutToEdge,
    CalloutToEdges
    ,
    // The extent indicator's leader shapes of another version (numbers no file gives): from a point or a polygon's
    // border to the polygon, polygon corner to corner, and the normals to a line or a point and the normal arrow.
    PointToPolyBorder = 100,
    PolyBorderToPoly = 101,
    Poly2PolyCorner = 102,
    Normal2Line = 103,
    NormalArrow = 104,
    Normal2Point = 105
  }

  public enum LegendFittingStrategy
  {
    AdjustSize,
    AdjustColumns,
    AdjustColumnsAndSize,
    AdjustFrame,
    ManualColumns
    ,
    // The legend panel's names of another version: the font size adjusted (AdjustSize), and the best fit in one or
    // more columns (numbers no file gives).
    AdjustFontSize = AdjustSize,
    BestFitSingleColumn = 100,
    BestFitMultipleColumns = 101
  }

  public enum LegendItemArrangement
  {
    PatchLabelDescription,
    PatchDescriptionLabel,
    LabelPatchDescription,
    LabelDescriptionPatch,
    DescriptionPatchLabel,
    DescriptionLabelPatch
  }

  public enum LegendKeepTogetherOption { None, Items, Groups }

  public enum Lighting3D
  {
    OneSideDataNormal,
    OneSideResetNormal,
    TwoSideDataNormal,
    TwoSideResetNormal,
    TwoSideDataNormalFromWindingOrder,
    TwoSideResetNormalFromWindingOrder
  }

  public enum LineCapStyle
  {
    Butt,
    Round,
    Square
  }

  public enum LineDashEnding
  {
    NoConstraint,
    HalfPattern,
    HalfGap,
    FullPattern,
    FullGap,
    Custom
  }

  /// <summary>
  /// None is -1, so the first declared member, Custom, gets 0. This makes
  /// default(LineDecorationStyle) Custom, not None.
  /// </summary>
  public enum LineDecorationStyle
  {
    /// <summary>
    /// A negative member means a cast from an unsigned source or an index into a zero-based list
    /// can't produce None.
    /// </summary>
    None = -1,
    Custom,
    Circle,
    OpenArrow,
    ClosedArrow,
    Diamond
  }

  public enum LineGapType
  {
    ExtraLeading,
    Multiple,
    Exact
  }

  public enum LineJoinStyle
  {
    Bevel,
    Round,
    Miter
  }

  /// <summary>
  /// The type of property in the filter.
  /// </summary>
  public enum LinkChartFilterPropertyDataType
  {
    /// <summary>
    /// Property is of the type EntityKeyValue.
    /// </summary>
    EntityKeyValue = 0,

    /// <summary>
    /// Property is of the type LabelValue.
    /// </summary>
    LabelValue = 1
  }

  /// <summary>
  /// The scope of the link chart filter.
  /// </summary>
  public enum LinkChartFilterScope
  {
    /// <summary>
    /// The filter should be applied to entities.
    /// </summary>
    Entities = 0,

    /// <summary>
    /// The filter should be applied to relationships.
    /// </summary>
    Relationships = 1,

    /// <summary>
    /// The filter should be applied to both entities and relationships.
    /// </summary>
    Both = 2
  }

  /// <summary>
  /// The stage of the filter operation that the filter is used for.
  /// </summary>
  public enum LinkChartFilterStage
  {
    /// <summary>
    /// The filter has an unknown stage.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// A data stage filter applies to data operations. Data filters remove elements from the link chart.
    /// </summary>
    Data = 1,

    /// <summary>
    /// A visual stage filter applies to rendering operations. Visual filters control which elements are rendered.
    /// </summary>
    Visual = 2
  }

  /// <summary>
  /// The type of the filter. 
  /// </summary>
  public enum LinkChartFilterType
  {
    /// <summary>
    /// The filter has an unknown type.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// The query filter with field data.
    /// </summary>
    FieldData = 1,

    /// <summary>
    /// The query filter with property data. 
    /// </summary>
    PropertyData = 2
  }

  /// <summary>
  /// The layout algorithm of a link chart.
  /// </summary>
  public enum LinkChartLayoutAlgorithm
  {
    /// <summary>
    /// The values are explicit, 0 through 34. The directional variants of a family are not always
    /// consecutive with the family's base member.
    /// </summary>
    Clustered = 0,
    Organic = 1,
    Hierarchy_TopToBottom = 2,
    Hierarchy_BottomToTop = 3,
    Hierarchy_LeftToRight = 4,
    Hierarchy_RightToLeft = 5,
    Circular_Default = 6,
    Circular_Substructures = 7,
    Organic_Substructures = 8,
    Organic_Clustered_Substructures = 9,
    Organic_Clustered = 10,
    Tree_Multi_Parent_Tree_TopToBottom = 11,
    Tree_Multi_Parent_Tree_BottomToTop = 12,
    Tree_Multi_Parent_Tree_LeftToRight = 13,
    Tree_Multi_Parent_Tree_RightToLeft = 14,
    Tree_Mindmap_TopToBottom = 15,
    Tree_Mindmap_BottomToTop = 16,
    Tree_Mindmap_LeftToRight = 17,
    Tree_Mindmap_RightToLeft = 18,
    Tree_Compact_TopToBottom = 19,
    Tree_Compact_BottomToTop = 20,
    Tree_Compact_LeftToRight = 21,
    Tree_Compact_RightToLeft = 22,
    Balloon_Default = 23,
    Balloon_Ray_Like = 24,
    Radial_Default = 25,
    Radial_Dendrogram = 26,
    Hierarchy_Curves_TopToBottom = 27,
    Hierarchy_Curves_BottomToTop = 28,
    Hierarchy_Curves_LeftToRight = 29,
    Hierarchy_Curves_RightToLeft = 30,
    Hierarchy_Flowchart_TopToBottom = 31,
    Hierarchy_Flowchart_BottomToTop = 32,
    Hierarchy_Flowchart_LeftToRight = 33,
    Hierarchy_Flowchart_RightToLeft = 34
  }

  /// <summary>
  /// The layout direction of the link chart.
  /// </summary>
  public enum LinkChartLayoutDirection
  {
    /// <summary>
    /// Top.
    /// </summary>
    Top = 0,

    /// <summary>
    /// Bottom.
    /// </summary>
    Bottom = 1,

    /// <summary>
    /// Left.
    /// </summary>
    Left = 2,

    /// <summary>
    /// Right.
    /// </summary>
    Right = 3
  }

  /// <summary>
  /// The type of ideal edge lengths of a link chart layout.
  /// </summary>
  public enum LinkChartLayoutIdealEdgeLengthType
  {
    /// <summary>
    /// Depends on an absolute value.
    /// </summary>
    AbsoluteValue = 0,

    /// <summary>
    /// Depends on a multiplier of the node's HW length.
    /// </summary>
    Multiplier = 1
  }

  /// <summary>
  /// The dash style of the link chart link.
  /// </summary>
  public enum LinkChartLinkDashStyle
  {
    /// <summary>
    /// The solid style link.
    /// </summary>
    Solid = 0,

    /// <summary>
    /// The dot style link.
    /// </summary>
    Dot = 1,

    /// <summary>
    /// The dash style link.
    /// </summary>
    Dash = 2,

    /// <summary>
    /// The dash-dot style link.
    /// </summary>
    DashDot = 3,

    /// <summary>
    /// The dash-dot-dot style link.
    /// </summary>
    DashDotDot = 4
  }

  /// <summary>
  /// A placement relative to the chart link.
  /// </summary>
  public enum LinkChartLinkLabelPlacement
  {
    /// <summary>
    /// The label is placed in parallel to the link.
    /// </summary>
    Parallel = 0,

    /// <summary>
    /// The label is placed perpendicular to the link.
    /// </summary>
    Perpendicular = 1
  }

  /// <summary>
  /// The type of the key field used for the relationship.
  /// </summary>
  public enum LinkChartRelationshipKeyType
  {
    /// <summary>
    /// The relationship does not support identification via a field.
    /// </summary>
    None = 0,

    /// <summary>
    /// The relationship uses entity features to derive the key values.
    /// </summary>
    Entities = 1,

    /// <summary>
    /// The relationship uses the foreign key fields.
    /// </summary>
    Foreign = 2,

    /// <summary>
    /// The name another version gives Entities: the link's keys are fields of the source and target entities.
    /// </summary>
    RelationshipWithSourceEntityKey = Entities,

    /// <summary>
    /// The name another version gives Foreign: a relationship table holds the keys of both entities.
    /// </summary>
    RelationshipWithRelationshipKey = Foreign
  }

  /// <summary>
  /// A link chart symbology can come from two sources.
  /// </summary>
  public enum LinkChartSymbolizationSource
  {
    /// <summary>
    /// Symbolize using the color of each node's row (another version's source; this engine gives none).
    /// </summary>
    RowColor = 320,

    /// <summary>
    /// Symbolize using underlying map layer's symbology.
    /// </summary>
    MapSymbology = 0,

    /// <summary>
    /// Symbolize using a single symbol assigned by a user.
    /// </summary>
    SingleSymbology = 1
  }

  /// <summary>
  /// The values follow declaration order from 0. Inserting a member shifts every later value.
  /// </summary>
  public enum LocationConditionType
  {
    In,
    Depart,
    Out,
    Arrive,
    Cross,
    Crossover
  }

  public enum LocatorType
  {
    Locator,
    Layer,
    Table
  }

  /// <summary>
  /// Corner is 1 and Center follows as 2. default(MGRSLabelPosition) is 0, which no member names.
  /// </summary>
  public enum MGRSLabelPosition
  {
    Corner = 1,
    Center
  }

  public enum MapLayerType
  {
    Operational,
    BasemapBackground,
    BasemapTopReference,
    MapNotes,
    Reference,
    Mixed,
    /// <summary>
    /// A layer whose map layer type is not known (the sharing pages publish none).
    /// </summary>
    Unknown
  }

  /// <summary>
  /// Unset is -1, so the first product, TLM, is 0. An uninitialised field reads as TLM, not Unset.
  /// </summary>
  public enum MapProductSpecType
  {
    /// <summary>
    /// Unset has to be assigned on purpose. The zero default maps to TLM.
    /// </summary>
    Unset = -1,
    TLM,
    ICM,
    JOG,
    USTOPO,
    GNC,
    JNC,
    ONC,
    TPC,
    EVC,
    JointOperationGraphics = JOG,
    USTopoStandard = USTOPO,
    // Appended: the north types the topographic panel lists (after EVC; the aliases above would otherwise carry on from USTOPO).
    Grid = EVC + 1,
    Straight,
    True
  }

  /// <summary>
  /// The values follow declaration order: Map is 0 and LinkChart is 5. Adding a member before
  /// LinkChart changes the number of every member after it.
  /// </summary>
  public enum MapType { Map, Scene, Basemap, NetworkDiagram, ContainmentMap, LinkChart, BasicScene, NetworkAnalysis, BasicMap = 700 }

  public enum MapViewingMode
  {
    /// <summary>
    /// Map.
    /// </summary>
    Map,
    /// <summary>
    /// SceneLocal.
    /// </summary>
    SceneLocal,
    /// <summary>
    /// SceneGlobal.
    /// </summary>
    SceneGlobal,
    /// <summary>
    /// MapStereo.
    /// </summary>
    MapStereo,
    /// <summary>
    /// A drawing map (the performance analyzer takes none).
    /// </summary>
    DrawingMap
    /// <summary>
    /// Appended: a map in a view of the presentation's 3D capable kind (the presentation takes it as a 2D map).
    /// </summary>
    , Map3D
  }

  public enum MaplexAbbreviationType
  {
    Translation,
    Keyword,
    Ending
  }

  public enum MaplexAnchorPointType
  {
    GeometricCenter,
    ErodedCenter,
    Perimeter,
    UnclippedGeometricCenter
  }

  public enum MaplexCenterLabelAnchorType
  {
    Symbol,
    FeatureGeometry
  }

  public enum MaplexConnectionType
  {
    MinimizeLabels,
    Unambiguous
  }

  public enum MaplexConstrainOffset
  {
    NoConstraint,
    AboveLine,
    BelowLine,
    LeftOfLine,
    RightOfLine
  }

  public enum MaplexContourAlignmentType
  {
    Uphill,
    Page,
    Downhill
  }

  public enum MaplexContourLadderType { None, Straight, Curved }

  public enum MaplexGraticuleAlignmentType
  {
    Straight,
    StraightNoFlip,
    Curved,
    CurvedNoFlip
  }

  public enum MaplexKeyNumberHorizontalAlignment
  {
    Auto,
    Left,
    Right
  }

  public enum MaplexKeyNumberMethod
  {
    PreventUnplacedLabels,
    AlwaysNumber
  }

  public enum MaplexKeyNumberResetType
  {
    None,
    Maybe,
    Always
  }

  public enum MaplexLabelAnchorPoint
  {
    CenterOfLabel,
    NearestSideOfLabel,
    FurthestSideOfLabel
  }

  public enum MaplexLabelRotationType
  {
    Geographic,
    Arithmetic,
    Radians,
    AV3
  }

  public enum MaplexLineFeatureType
  {
    General,
    Street,
    StreetAddressRange,
    Contour,
    River
  }

  public enum MaplexLinePlacementMethod
  {
    CenteredHorizontalOnLine,
    CenteredStraightOnLine,
    CenteredCurvedOnLine,
    CenteredPerpendicularOnLine,
    OffsetHorizontalFromLine,
    OffsetStraightFromLine,
    OffsetCurvedFromLine,
    OffsetPerpendicularFromLine
  }

  public enum MaplexMultiPartOption
  {
    OneLabelPerFeature,
    OneLabelPerPart,
    OneLabelPerSegment
  }

  public enum MaplexOffsetAlongLineMethod
  {
    BestPositionAlongLine,
    BeforeStartOfLine,
    AlongLineFromStart,
    AlongLineFromEnd,
    AfterEndOfLine
  }

  public enum MaplexPointPlacementMethod
  {
    AroundPoint,
    CenteredOnPoint,
    NorthOfPoint,
    NorthEastOfPoint,
    EastOfPoint,
    SouthEastOfPoint,
    SouthOfPoint,
    SouthWestOfPoint,
    WestOfPoint,
    NorthWestOfPoint
  }

  public enum MaplexPolygonFeatureType
  {
    General,
    LandParcel,
    River,
    Boundary
  }

  public enum MaplexPolygonPlacementMethod
  {
    HorizontalInPolygon,
    StraightInPolygon,
    CurvedInPolygon,
    HorizontalAroundPolygon,
    RepeatAlongBoundary,
    CurvedAroundPolygon
  }

  /// <summary>
  /// Low, Medium and High are 0, 1 and 2, so quality can be compared numerically. Low is the
  /// default.
  /// </summary>
  public enum MaplexQualityType
  {
    Low,
    Medium,
    High
  }

  public enum MaplexRemoveAmbiguousLabelsType
  {
    All,
    WithinLabelClass,
    None
  }

  public enum MaplexRotationAlignmentType
  {
    Straight,
    Horizontal,
    Perpendicular
  }

  public enum MaplexStackingAlignment
  {
    ChooseBest,
    ConstrainLeftOrRight,
    ConstrainLeft,
    ConstrainRight,
    ConstrainCenter
  }

  /// <summary>
  /// Map is 0, so an unset unit is Map rather than a page unit such as MM or Point.
  /// </summary>
  public enum MaplexUnit
  {
    Map,
    MM,
    Inch,
    Point,
    Percentage
  }

  /// <summary>
  /// The values equal the byte width of the ID: 4 for a 32-bit integer and 8 for a 64-bit one. So
  /// they can serve directly as a size in bytes.
  /// </summary>
  public enum MappedOIDFieldType
  {
    /// <summary>
    /// There is no member for 0. default(MappedOIDFieldType) is 0, which names no width.
    /// </summary>
    OID32Bit = 4,
    OID64Bit = 8
  }

  public enum MarkerPlacementType
  {
    InsidePolygon,
    PolygonCenter,
    RandomlyInsidePolygon
  }

  public enum MaterialMode
  {
    Tint,
    Replace,
    Multiply
  }

  public enum MeterReferenceSquareType
  {
    Single,
    Multiple,
    DualGrid
  }

  /// <summary>
  /// Boundary is 0, so default(MosaicSubLayerType) is Boundary.
  /// </summary>
  public enum MosaicSubLayerType
  {
    /// <summary>
    /// The boundary sublayer.
    /// </summary>
    Boundary,

    /// <summary>
    /// The footprint sublayer.
    /// </summary>
    Footprint,

    /// <summary>
    /// The image sublayer.
    /// </summary>
    Image,

    /// <summary>
    /// The seamline sublayer.
    /// </summary>
    Seamline,

    /// <summary>
    /// Appended: the catalog sublayer (the spatial series' index layer may be one; not the raster or footprint).
    /// </summary>
    esriMosaicSubLayerTypeCatalog
  }

  public enum NDSRendererTarget
  {
    Edges,
    UserJunctions,
    SystemJunctions,
    Turns,
    Traffic,
    DirtyAreas
  }

  /// <summary>
  /// The values are explicit, 0 through 2. NetworkDataset is the value of an unset field.
  /// </summary>
  public enum NetworkTravelModeSourceType
  {
    NetworkDataset = 0,

    Layer = 1,

    Custom = 2
  }

  public enum NorthType
  {
    SimpleNorth,
    TrueNorth,
    GridNorth,
    MagneticNorth,
    // The short names that the north arrow panel reads and writes (Grid reads as GridNorth there).
    True,
    Grid,
    Magnetic
  }

  public enum NumericAlignment
  {
    AlignRight,
    AlignLeft
  }

  public enum Object3DRenderingMode { None, Wireframe, Hidden = 3180, Model = 3181 }

  public enum OffsetCurveMethod { Square, Mitered, Bevelled, Rounded }

  public enum OffsetCurveOption { Fast, Accurate }

  /// <summary>
  /// Horizontal is 0 and is the default orientation.
  /// </summary>
  public enum Orientation { Horizontal, Vertical }

  /// <summary>
  /// Portrait is 0 and is the default page orientation.
  /// </summary>
  public enum PageOrientation { Portrait, Landscape }

  public enum PansharpeningType
  {
    /// <summary>
    /// The intensity, hue, and saturation method.
    /// </summary>
    IHS,
    /// <summary>
    /// The Color Normalized (Brovey Transform) method.
    /// </summary>
    Brovey,
    /// <summary>
    /// The enhanced IHS method.
    /// </summary>
    ESRI,
    /// <summary>
    /// The mean value method.
    /// </summary>
    Mean
  }

  /// <summary>
  /// The built-in shapes are numbered from 0 in declaration order. Custom is pinned to 100, so new
  /// built-in shapes can be appended without reaching it.
  /// </summary>
  public enum PatchShape
  {
    /// <summary>No shape asked for: the symbol's own square patch.</summary>
    Undefined = -1,
    Default,
    Point,
    LineHorizontal,
    LineZigZag,
    LineAngles,
    LineArc,
    LineCurve,
    LineTrail,
    LineHydro,
    LineVertical3D,
    LineZigZag3D,
    LineCorkscrew3D,
    AreaRectangle,
    AreaRoundedRectangle,
    AreaPolygon,
    AreaCircle,
    AreaEllipse,
    AreaFootprint,
    AreaBoundary,
    AreaHydroPoly,
    AreaNaturalPoly,
    AreaSquare,
    AreaHexagonFlat,
    AreaHexagonPointy,
    AreaTrapezium,
    /// <summary>
    /// Custom stays at 100 however many shapes come before it. Values between the last built-in
    /// shape and 100 name no member.
    /// </summary>
    Custom = 100,
    /// <summary>The layout code's name of Undefined.</summary>
    None = Undefined,
    /// <summary>Another version's line and closed path shapes; the layout's patch factories reject them.</summary>
    Line = 101,
    ClosedPath = 102
  }

  public enum PlacementAroundPolygonPosition
  {
    Top,
    Bottom,
    Left,
    Right,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
  }

  public enum PlacementClip
  {
    ClipAtBoundary,
    RemoveIfCenterOutsideBoundary,
    DoNotTouchBoundary,
    DoNotClip
  }

  public enum PlacementEndings
  {
    NoConstraint,
    WithMarkers,
    WithFullGap,
    WithHalfGap,
    Custom
  }

  public enum PlacementGridType
  {
    Fixed,
    Random,
    RandomFixedQuantity
  }
}
