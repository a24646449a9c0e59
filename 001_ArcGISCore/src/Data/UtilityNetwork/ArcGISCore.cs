/*
 * Declares the enumerations and interfaces shared by the utility-network, telecom-circuit, trace,
 * event and geometry namespaces, and holds no executable logic. Every member that carries a number
 * fixes its integer value explicitly, so code that casts, stores or compares these enums depends
 * on those numbers, not on declaration order. Some enums are bit sets meant to be combined with |,
 * some marked [Flags] and some not, while others use bit-looking numbers as plain codes that must
 * not be combined. The interfaces only state contracts: IGeometryEngine groups geometry
 * operations, IEventAggregator hands out events by type, and IBinaryExpression exposes two operand
 * expressions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
    /// <summary>
    /// Unknown is 0, so a field or array slot of this type that is never assigned reads as Unknown;
    /// the other statuses run without gaps from 1 to 6.
    /// </summary>
    internal enum LifeCycleStatus
    {

        Unknown = 0,

        Proposed = 1,

        InService = 2,

        Abandoned = 3,

        UnderConstruction = 4,

        OutOfService = 5,

        ProposedAbandoned = 6,

    }
    /// <summary>
    /// Short is 0, so default(NetworkAttributeDataType) is Short rather than a neutral value, and
    /// an unset field silently reads as Short.
    /// </summary>
    public enum NetworkAttributeDataType
    {

        Short = 0,

        Long = 1,

        Double = 2,

        Date = 3,

        BigInteger = 4,

    }
    /// <summary>
    /// The numbers have gaps (no 2, 13 to 19 or 24 to 29), and Decimeters (12) is declared before
    /// Kilometers (10). Enum.GetValues returns members sorted by value, so a list built from it
    /// puts Kilometers before DecimalDegrees and Decimeters, which differs from the order written
    /// here.
    /// </summary>
    internal enum NetworkAttributeUnits
    {

        Unknown = 0,

        Inches = 1,

        Feet = 3,

        Yards = 4,

        Miles = 5,

        NauticalMiles = 6,

        Millimeters = 7,

        Centimeters = 8,

        Meters = 9,

        Decimeters = 12,

        Kilometers = 10,

        DecimalDegrees = 11,

        Seconds = 20,

        Minutes = 21,

        Hours = 22,

        Days = 23,

        MilesPerHour = 30,

        KilometersPerHour = 31,

    }

    /// <summary>
    /// EditorBrowsable(Never) only hides the type from editor completion lists; it has no effect at
    /// run time, and the enum is internal anyway.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum NetworkEvaluatorType
    {

        Unknown = 0,

        NetworkField = 1,

    }

    /// <summary>
    /// Values are powers of two so that several properties can be OR-ed into one value, with None
    /// as the empty set; test one with (value &amp; Terminals) != 0. Without a [Flags] attribute, a
    /// combined value such as Containment | Terminals (1 | 8 = 9) formats as "9" rather than as
    /// member names.
    /// </summary>
    internal enum NetworkSourceSupportedProperty
    {

        None = 0,

        Containment = 1,

        StructuralAttachments = 2,

        Categories = 4,

        Terminals = 8,

        NetworkAttributes = 16
        ,
    }
    /// <summary>
    /// Numbering starts at 1, so default(RuleType) is 0, which names no member; an integer read
    /// from storage can be checked with Enum.IsDefined before use.
    /// </summary>
    public enum RuleType
    {

        JunctionJunctionConnectivity = 1,

        Containment = 2,

        Attachment = 3,

        JunctionEdgeConnectivity = 4,

        EdgeJunctionEdgeConnectivity = 5,

    }
    /// <summary>
    /// These are plain codes, not bits: Junction (5), Edge (6) and Association (7) share bits, so
    /// compare with == and never test with &amp;. Casting 2, 3, 4 or 8 yields an unnamed value.
    /// </summary>
    public enum SourceType
    {

        SystemJunction = 1,

        Junction = 5,

        Edge = 6,

        Association = 7,

        Circuit = 9
        ,
    }
    /// <summary>
    /// Values run 0 to 16 without gaps, so Device is also the value of any unset field of this
    /// type.
    /// </summary>
    public enum SourceUsageType
    {

        Device = 0,

        Junction = 1,

        Line = 2,

        Assembly = 3,

        SubnetLine = 4,

        StructureJunction = 5,

        StructureLine = 6,

        StructureBoundary = 7,

        SystemJunction = 8,

        Association = 9,

        JunctionObject = 10,

        EdgeObject = 11,

        StructureJunctionObject = 12,

        StructureEdgeObject = 13,

        Circuit = 14,

        CircuitSection = 15,

        Subcircuit = 16
        ,
    }
    /// <summary>
    /// None is 0, so an unset controller type reads as None.
    /// </summary>
    public enum SubnetworkControllerType
    {

        None = 0,

        Source = 1,

        Sink = 2,

    }
    /// <summary>
    /// No member is 0, so default(SubnetworkExportResultType) is an unnamed value.
    /// </summary>
    public enum SubnetworkExportResultType
    {

        Features = 1,

        Connectivity = 2,

        ContainmentAndAttachment = 3
        ,
    }
    /// <summary>
    /// All (127) equals 1 + 2 + 4 + 8 + 16 + 32 + 64, the OR of every state, so testing (states
    /// &amp; All) matches any of them. A new state at 128 would need All raised to 255, or All
    /// would no longer cover it. No member is 0, so an empty set formats as "0".
    /// </summary>
    [Flags]
    public enum SubnetworkStates
    {

        InvalidSubnetworkObject = 1,

        Dirty = 2,

        Clean = 4,

        CleanAndAcknowledged = 8,

        DirtyAndDeleted = 16,

        CleanAndDeleted = 32,

        InvalidWithErrors = 64,

        All = 127
        ,
    }
    /// <summary>
    /// PointErrors is 0 and so is also the default; the six tables run 0 to 5.
    /// </summary>
    public enum SystemTableType
    {

        PointErrors = 0,

        LineErrors = 1,

        PolygonErrors = 2,

        DirtyAreas = 3,

        Subnetworks = 4,

        Associations = 5,

    }
    /// <summary>
    /// None is 0, so an unset tier definition reads as None.
    /// </summary>
    public enum TierDefinition
    {

        None = 0,

        Hierarchical = 1,

        Partitioned = 2,

    }
    /// <summary>
    /// Numbering starts at 1; default(TierTopologyType) is the unnamed 0.
    /// </summary>
    public enum TierTopologyType
    {

        Radial = 1,

        Mesh = 2,

    }
    public enum TraversalDirection
    {

        Ascending = 0,

        Descending = 1,

    }
    /// <summary>
    /// The two values are distinct bits, but the type has no [Flags] attribute and no member for 3,
    /// so Structures | Containers produces an unnamed value.
    /// </summary>
    public enum UpdateSubnetworkPolicy
    {

        Structures = 1,

        Containers = 2
        ,
    }
    /// <summary>
    /// Normal is 0 and so is the default for an unset field.
    /// </summary>
    public enum ValidationType
    {

        Normal = 0,

        Repair = 1,

        ForceRebuild = 2,

    }
    /// <summary>
    /// No member is 0, so default(VersionSpecification) is the unnamed 0 rather than
    /// DefaultVersion.
    /// </summary>
    public enum VersionSpecification
    {

        DefaultVersion = 1,

        NamedVersion = 2,

    }
}
namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
    /// <summary>
    /// None is 1, not 0, so default(CircuitHierarchy) is an unnamed 0 rather than None.
    /// ConsumersAndProviders (4) is its own code: Consumers | Providers is 2 | 3 = 3, which is
    /// Providers.
    /// </summary>
    public enum CircuitHierarchy
    {

        None = 1,

        Consumers = 2,

        Providers = 3,

        ConsumersAndProviders = 4
        ,
    }
    /// <summary>
    /// All (4) is a separate code, not a union: Start | Stop is 2 | 3 = 3, which equals Stop, so
    /// these values must be compared with == and not combined.
    /// </summary>
    public enum CircuitLocationTypeFilter
    {

        NotApplicable = 1,

        Start = 2,

        Stop = 3,

        All = 4,

    }
    /// <summary>
    /// StartEnd is 0, so an unset role reads as StartEnd.
    /// </summary>
    public enum CircuitSectionRole
    {

        StartEnd = 0,

        Start = 1,

        End = 2,

        Midspan = 3,

    }
    /// <summary>
    /// Same names and numbers as CircuitType, so a cast between the two maps Physical to Physical
    /// and Virtual to Virtual.
    /// </summary>
    public enum CircuitSectionType
    {

        Physical = 0,

        Virtual = 1
        ,
    }
    /// <summary>
    /// Shares values 0 to 3 with CircuitStatusFilter, so a cast maps each status to the filter
    /// member of the same name.
    /// </summary>
    public enum CircuitStatus
    {

        Clean = 0,

        Dirty = 1,

        Invalid = 2,

        Deleted = 3,

    }
    /// <summary>
    /// All (4) is a plain code, not an OR of the others, and has no CircuitStatus counterpart;
    /// casting it to CircuitStatus gives an unnamed 4.
    /// </summary>
    public enum CircuitStatusFilter
    {

        Clean = 0,

        Dirty = 1,

        Invalid = 2,

        Deleted = 3,

        All = 4,

    }
    public enum CircuitType
    {

        Physical = 0,

        Virtual = 1
        ,
    }
    /// <summary>
    /// DefaultValue is 2 here and in DividePolicyType, but the two are distinct types, so passing
    /// one where the other is expected needs an explicit cast.
    /// </summary>
    public enum CombinePolicyType
    {

        SumValues = 1,

        DefaultValue = 2
        ,
    }
    public enum DividePolicyType
    {

        UnitApportioned = 1,

        DefaultValue = 2,

    }
    /// <summary>
    /// Available is 0, so an unset subcircuit state reads as Available.
    /// </summary>
    public enum SubcircuitState
    {

        Available = 0,

        Consumed = 1,

        Reserved = 2,

    }
}
namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
    /// <summary>
    /// No member is 0, so default(CategoryOperator) is unnamed.
    /// </summary>
    public enum CategoryOperator
    {

        IsEqual = 1,

        IsNotEqual = 2,

    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum ConditionType
    {

        NetworkAttribute = 1,

        Category = 2,

    }
    /// <summary>
    /// Both operands are get-only through this interface, so code holding only an IBinaryExpression
    /// can read the left and right expressions but not replace them.
    /// </summary>
    public interface IBinaryExpression
    {
        ConditionalExpression LeftExpression
        {
            get;
        }
        ConditionalExpression RightExpression
        {
            get;
        }

    }

    /// <summary>
    /// None is 0 and so is the default.
    /// </summary>
    public enum MinimumStartingLocations
    {

        None = 0,

        One = 1,

        Many = 2,

    }
    /// <summary>
    /// NotApplicable is 0, so an unset result reads as NotApplicable rather than as a found or
    /// not-found outcome.
    /// </summary>
    public enum NearestNeighborResult
    {

        NotApplicable = 0,

        CorrectNumberFound = 1,

        IncorrectNumberFound = 2,

    }
    /// <summary>
    /// Values run 1 to 10 without gaps and none is 0, so default(Operator) is unnamed.
    /// </summary>
    public enum Operator
    {

        Equal = 1,

        NotEqual = 2,

        GreaterThan = 3,

        GreaterThanEqual = 4,

        LessThan = 5,

        LessThanEqual = 6,

        IncludesTheValues = 7,

        DoesNotIncludeTheValues = 8,

        IncludesAny = 9,

        DoesNotIncludeAny = 10,

    }
    public enum PropagatorFunction
    {

        BitwiseAnd = 1,

        Min = 2,

        Max = 3,

    }
    /// <summary>
    /// Values run 1 to 8; default(ResultType) is the unnamed 0.
    /// </summary>
    public enum ResultType
    {

        Element = 1,

        FunctionValue = 2,

        AggregatedGeometry = 3,

        Feature = 4,

        Connectivity = 5,

        ContainmentAndAttachment = 6,

        Path = 7,

        Circuit = 8
        ,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum TraceFunctionType
    {

        Add = 1,

        Subtract = 2,

        Average = 3,

        Count = 4,

        Min = 5,

        Max = 6,

    }

    /// <summary>
    /// Unknown is 0, so an unset trace type reads as Unknown; the others run 1 to 10.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum TraceType
    {

        Unknown = 0,

        Connected = 1,

        Subnetwork = 2,

        SubnetworkController = 3,

        Upstream = 4,

        Downstream = 5,

        Loops = 6,

        ShortestPath = 7,

        Isolation = 8,

        Path = 9,

        Circuit = 10
        ,

    }
    /// <summary>
    /// JunctionsAndEdges (0) is its own code and the default, not an OR of the others: Junctions |
    /// Edges is 1 | 2 = 3, which names no member.
    /// </summary>
    public enum TraversabilityScope
    {

        JunctionsAndEdges = 0,

        Junctions = 1,

        Edges = 2,

    }
}
namespace ArcGIS.Core.Events
{
    /// <summary>
    /// The event type is chosen by the generic argument and must derive from EventBase, which the
    /// compiler checks at each call.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase;
    }
}
namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// ArcClockwise is 0, so an unset orientation reads as clockwise.
    /// </summary>
    public enum ArcOrientation
    {

        ArcClockwise = 0,

        ArcCounterClockwise = 1,

    }
    /// <summary>
    /// Chooses how the distance arguments of GetSubCurve, QueryPoint and related IGeometryEngine
    /// members are read. AsRatio is 0, so an unset field of this type means ratio, not length.
    /// </summary>
    public enum AsRatioOrLength
    {

        AsRatio = 0,

        AsLength = 1,

    }
    /// <summary>
    /// AllAttributes (7) equals HasZ | HasM | HasID (1 | 2 | 4), so a new attribute bit at 8 would
    /// need AllAttributes raised to 15.
    /// </summary>
    [Flags]
    public enum AttributeFlags
    {

        None = 0,

        HasZ = 1,

        HasM = 2,

        HasID = 4,

        AllAttributes = 7,

    }
    public enum ClothoidCreateMethod
    {

        ByLength = 0,

        ByAngle = 1,

    }
    /// <summary>
    /// Bit 4 is unused and no member is 0; filters combine with |, e.g. GeographicCoordinateSystem
    /// | ProjectedCoordinateSystem = 3, as passed to GetPredefinedCoordinateSystemList.
    /// </summary>
    [Flags]
    public enum CoordinateSystemFilter
    {

        GeographicCoordinateSystem = 1,

        ProjectedCoordinateSystem = 2,

        VerticalCoordinateSystem = 8
        ,
    }
    /// <summary>
    /// ByLength is 0 and the default; the geodetic line constructors take this together with a
    /// separate densifyParameter.
    /// </summary>
    public enum CurveDensifyMethod
    {

        ByLength = 0,

        ByAngle = 1,

        ByDeviation = 2,

    }

    /// <summary>
    /// Values are sparse (0 to 5, 9, 17), so casting any other integer gives an unnamed member.
    /// </summary>
    internal enum MitaDorType
    {

        esriNull = 0,

        esriPoint = 1,

        esriMultipoint = 2,

        esriPolyline = 3,

        esriPolygon = 4,

        esriEnvelope = 5,

        esriMultipatch = 9,

        mitaDorBag = 17,

    }

    /// <summary>
    /// No member is 0 or 3, so default(EsriSegmentType) and a cast from 3 are both unnamed.
    /// </summary>
    internal enum EsriSegmentType
    {

        esriSegmentArc = 1,

        esriSegmentLine = 2,

        esriSegmentBezier3Curve = 4,

        esriSegmentEllipticArc = 5,

    }
    /// <summary>
    /// Each option is its own power of two (64 and 1024 unused), so options combine with |, e.g.
    /// StripZs | StripMs = 48. Without [Flags], such a combination formats as a number.
    /// GetEsriShapeSize and both ExportToEsriShape overloads take this type.
    /// </summary>
    public enum EsriShapeExportFlags
    {

        EsriShapeExportDefaults = 0,

        EsriShapeExportNoSwap = 1,

        EsriShapeExportAngularDensify = 2,

        EsriShapeExportDistanceDensify = 4,

        EsriShapeExportTrueNaNs = 8,

        EsriShapeExportStripZs = 16,

        EsriShapeExportStripMs = 32,

        EsriShapeExportStripTextures = 128,

        EsriShapeExportStripNormals = 256,

        EsriShapeExportStripMaterials = 512,

        EsriShapeExportNoCompress = 2048
        ,
    }
    public enum EsriShapeImportFlags
    {

        EsriShapeImportDefaults = 0,

        EsriShapeImportNoSwap = 1,

        EsriShapeNonTrusted = 2
        ,
    }
    /// <summary>
    /// Defaults is 0; the rest are distinct bits combined with | and passed to Extend.
    /// </summary>
    public enum ExtendFlags
    {

        Default = 0,

        RelocateEnds = 1,

        KeepEndAttributes = 2,

        NoEndAttributes = 4,

        NoExtendAtFrom = 8,

        NoExtendAtTo = 16
        ,
    }
    /// <summary>
    /// The sign of the value names the side: -1 before, 1 after, and 0 for both, which is also the
    /// default.
    /// </summary>
    public enum ExtrapolateMMethod
    {

        ExtrapolateBefore = -1,

        ExtrapolateBoth = 0,

        ExtrapolateAfter = 1,

    }
    /// <summary>
    /// Every mode here is below 256, so a mode and the flags that follow can share one value:
    /// Default | OnlyMinutePrecision is 0 | 1024 = 1024. The type has no [Flags] attribute, so such
    /// sums format as numbers.
    /// </summary>
    public enum FromGeoCoordinateMode
    {

        Default = 0,

        MgrsNewStyle = 18,

        MgrsOldStyle = 19,

        MgrsNewWith180InZone01 = 27,

        MgrsOldWith180InZone01 = 28,

        UtmNorthSouth = 34,

        GarsCenter = 65,

        // The flags below ask for a coarser reading of a coordinate of one kind; their values
        // stand for the absent engine's and only need to be bits that the modes above don't use.
        MGRSOnlyGZD = 256,

        UTMOnlyOneZone = 512,

        OnlyMinutePrecision = 1024,

    }
    /// <summary>
    /// These are plain codes, not flags: DDM (5) equals DMS | USNG (4 | 1), so values must never be
    /// OR-ed. No member is 0, and Enum.GetValues lists them by value (USNG first), not in
    /// declaration order.
    /// </summary>
    public enum GeoCoordinateType
    {

        MGRS = 16,

        UTM = 32,

        USNG = 1,

        GeoRef = 2,

        GARS = 64,

        DMS = 4,

        DDM = 5,

        DD = 6
        ,
    }
    /// <summary>
    /// Geodesic is 0, so an unset curve type reads as Geodesic in the geodetic members of
    /// IGeometryEngine.
    /// </summary>
    public enum GeodeticCurveType
    {

        Geodesic = 0,

        Loxodrome = 1,

        GreatElliptic = 2,

        NormalSection = 3,

        ShapePreserving = 4,

    }
    /// <summary>
    /// MitaDor3Dimension (6) has both the 2 and 4 bits set, so a test like (value &amp;
    /// MitaDor2Dimension) != 0 is also true for it; compare with ==. Unknown is -1, not 0, so
    /// default(GeometryDimensionType) is unnamed.
    /// </summary>
    public enum GeometryDimensionType
    {

        MitaDor0Dimension = 1,

        MitaDor1Dimension = 2,

        MitaDor2Dimension = 4,

        MitaDor3Dimension = 6,

        MitaDorUnknownDimension = -1
        ,
    }
    /// <summary>
    /// Values are sparse, so casting an arbitrary integer, e.g. (GeometryType)1, gives an unnamed
    /// member; Unknown (0) is the default.
    /// </summary>
    public enum GeometryType
    {

        Unknown = 0,

        Point = 513,

        Envelope = 3077,

        Multipoint = 8710,

        Polyline = 25607,

        Polygon = 27656,

        Multipatch = 32777,

        GeometryBag = 3594
        ,
    }

    /// <summary>
    /// The code is a 64-bit long rather than an int. Any lookup keyed by it only works if objects
    /// that isEqualForAcceleratorHashing reports as equal return the same code.
    /// </summary>
    internal interface IAcceleratorHashable
    {
        public long GetAcceleratorHashCode();
        public bool isEqualForAcceleratorHashing(IAcceleratorHashable other);
    }

    /// <summary>
    /// Declares operations only; every out parameter must be assigned by an implementation before
    /// it returns, so callers may read outs without pre-setting them.
    /// </summary>
    public interface IGeometryEngine
    {
        Polygon AutoComplete(Polygon inputPolygon, Polyline completionLine);
        Geometry GeodesicEllipse(GeodesicEllipseParameter parameter, SpatialReference spatialReference);
        Geometry GeodesicSector(GeodesicSectorParameter parameter, SpatialReference spatialReference);
        MapPoint Centroid(Geometry geometry);
        Multipatch ConstructMultipatchExtrude(Multipart multipart, double zOffset);
        Multipatch ConstructMultipatchExtrudeToZ(Multipart multipart, double toZ);
        Multipatch ConstructMultipatchExtrudeFromToZ(Multipart multipart, double fromZ, double toZ);
        Multipatch ConstructMultipatchExtrudeAlongLine(Multipart multipart, Coordinate3D fromCoordinate, Coordinate3D toCoordinate);
        Multipatch ConstructMultipatchExtrudeAlongVector3D(Multipart multipart, Coordinate3D coordinate);
        /// <summary>
        /// The null default is compiled into each caller, so changing it here changes nothing for
        /// callers already built until they are recompiled.
        /// </summary>
        MapPoint ConstructPointFromAngleDistance(MapPoint inputPoint, double angle, double distance, SpatialReference spatialReference = null);
        IReadOnlyList<Polygon> ConstructPolygonsFromPolylines(IEnumerable<Polyline> polylines);
        Polyline GetSubCurve(Multipart multipart, double fromDistance, double toDistance, AsRatioOrLength asRatioOrLength);
        Polyline GetSubCurve3D(Multipart multipart, double fromDistance, double toDistance, AsRatioOrLength asRatioOrLength);
        Polyline GetSubCurveBetweenMs(Multipart multipart, double fromM, double toM);
        /// <summary>
        /// Unlike GetSubCurveBetweenMs, this overload also reports through two out values how fromM
        /// and toM relate to the curve's M range, using MSubCurveRelation.
        /// </summary>
        Polyline GetSubCurveBetweenMsEx(Multipart multipart, double fromM, double toM, out MSubCurveRelation fromMDetail, out MSubCurveRelation toMDetail);
        MapPoint LabelPoint(Geometry geometry);
        Geometry Offset(Geometry geometry, double distance, OffsetType offsetType, double bevelRatio);
        IReadOnlyList<Polygon> SlicePolygonIntoEqualParts(Polygon polygon, int numParts, double angle, SliceType sliceType);
        Multipart Reshape(Multipart multipart, Polyline reshaper);
        Polyline ConstructGeodeticLineFromPoints(GeodeticCurveType curveType, MapPoint fromPoint, MapPoint toPoint, LinearUnit linearUnit, CurveDensifyMethod densifyMode, double densifyParameter);
        Polyline ConstructGeodeticLineFromDistance(GeodeticCurveType curveType, MapPoint fromPoint, double length, double azimuth, LinearUnit linearUnit, CurveDensifyMethod densifyMode, double densifyParameter);
        Geometry DensifyByAngle(Multipart multipart, double maxAngleDeviation);
        Geometry DensifyByDeviation(Geometry geometry, double maxDeviationMeters);
        Geometry DensifyByLength(Geometry geometry, double maxSegmentLength);
        Geometry DensifyByLength3D(Geometry geometry, double maxSegmentLength);
        Geometry GeodeticDensifyByLength(Geometry geometry, double maxSegmentLength, LinearUnit lengthUnit, GeodeticCurveType curveType);
        Geometry GeodeticDensifyByDeviation(Geometry geometry, double maxDeviation, LinearUnit deviationUnit, GeodeticCurveType curveType);
        /// <summary>
        /// Both bool defaults are false and, like every optional value here, are fixed at each call
        /// site when it is compiled.
        /// </summary>
        Geometry Generalize(Geometry geometry, double maxDeviation, bool removeDegenerateParts = false, bool preserveCurves = false);
        Geometry Generalize3D(Geometry geometry, double maxDeviation);
        Multipart Smooth(Multipart multipart, double maxDeviation);
        Multipart Weed(Multipart multipart, double maxDeviation);
        ProximityResult NearestPoint(Geometry geometry, MapPoint point);
        ProximityResult NearestPoint3D(Geometry geometry, MapPoint point);
        ProximityResult NearestVertex(Geometry geometry, MapPoint point);
        MapPoint QueryPoint(Multipart multipart, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength);
        MapPoint QueryPoint(Segment segment, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength);
        IReadOnlyList<MapPoint> QueryPoints(Multipart multipart, SegmentExtensionType extensionType, IEnumerable<double> distancesAlongCurve, AsRatioOrLength asRatioOrLength);
        IReadOnlyList<MapPoint> QueryPoints(Segment segment, SegmentExtensionType extensionType, IEnumerable<double> distancesAlongCurve, AsRatioOrLength asRatioOrLength);
        /// <summary>
        /// The 2D overloads also report whichSide; the 3D overloads below take no side output.
        /// </summary>
        MapPoint QueryPointAndDistance(Multipart multipart, SegmentExtensionType extensionType, MapPoint inPoint, AsRatioOrLength asRatioOrLength, out double distanceAlongCurve, out double distanceFromCurve, out LeftOrRightSide whichSide);
        MapPoint QueryPointAndDistance(Segment segment, SegmentExtensionType extensionType, MapPoint inPoint, AsRatioOrLength asRatioOrLength, out double distanceAlongCurve, out double distanceFromCurve, out LeftOrRightSide whichSide);
        MapPoint QueryPointAndDistance3D(Multipart multipart, SegmentExtensionType extensionType, MapPoint inPoint, AsRatioOrLength asRatioOrLength, out double distanceAlongCurve, out double distanceFromCurve);
        MapPoint QueryPointAndDistance3D(Segment segment, SegmentExtensionType extensionType, MapPoint inPoint, AsRatioOrLength asRatioOrLength, out double distanceAlongCurve, out double distanceFromCurve);
        Polyline QueryTangent(Multipart multipart, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength, double tangentLength);
        LineSegment QueryTangent(Segment segment, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength, double tangentLength);
        Polyline QueryNormal(Multipart multipart, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength, double normalLength);
        LineSegment QueryNormal(Segment segment, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength, double normalLength);
        Geometry ImportFromEsriShape(EsriShapeImportFlags importFlags, byte[] buffer, SpatialReference spatialReference);
        int GetEsriShapeSize(EsriShapeExportFlags exportFlags, Geometry geometry);
        byte[] ExportToEsriShape(EsriShapeExportFlags exportFlags, Geometry geometry);
        /// <summary>
        /// The buffer is passed by ref, so an implementation may assign a new array to the caller's
        /// variable; read the variable after the call, not an alias taken before it.
        /// </summary>
        int ExportToEsriShape(EsriShapeExportFlags exportFlags, Geometry geometry, ref byte[] buffer);
        Geometry ImportFromJson(JsonImportFlags importFlags, string jsonString);
        string ExportToJson(JsonExportFlags exportFlags, Geometry geometry);
        Geometry ImportFromWKB(WkbImportFlags importFlags, byte[] buffer, SpatialReference spatialReference);
        int GetWKBSize(WkbExportFlags exportFlags, Geometry geometry);
        byte[] ExportToWKB(WkbExportFlags exportFlags, Geometry geometry);
        /// <summary>
        /// Same ref-buffer form as the shape export; GetWKBSize takes the same flags type.
        /// </summary>
        int ExportToWKB(WkbExportFlags exportFlags, Geometry geometry, ref byte[] buffer);
        Geometry ImportFromWKT(WktImportFlags importFlags, string wktString, SpatialReference spatialReference);
        string ExportToWKT(WktExportFlags exportFlags, Geometry geometry);
        double Area(Geometry geometry);
        double GeodesicArea(Geometry geometry);
        double GeodesicArea(Geometry geometry, AreaUnit areaUnit);
        double GeodeticArea(Geometry geometry, AreaUnit areaUnit, GeodeticCurveType curveType);
        double ShapePreservingArea(Geometry geometry);
        double ShapePreservingArea(Geometry geometry, AreaUnit areaUnit);
        double Length(Geometry geometry);
        double Length3D(Geometry geometry);
        double GeodesicLength(Geometry geometry);
        double GeodesicLength(Geometry geometry, LinearUnit outputUnit);
        double GeodeticLength(Geometry geometry, LinearUnit lengthUnit, GeodeticCurveType curveType);
        double ShapePreservingLength(Geometry geometry);
        double ShapePreservingLength(Geometry geometry, LinearUnit lengthUnit);
        double Distance(Geometry geometry1, Geometry geometry2);
        double Distance3D(Geometry geometry1, Geometry geometry2);
        double GeodesicDistance(Geometry geometry1, Geometry geometry2);
        double GeodesicDistance(Geometry geometry1, Geometry geometry2, LinearUnit distanceUnit);
        double GeodeticDistance(Geometry geometry1, Geometry geometry2, LinearUnit distanceUnit, GeodeticCurveType curveType);
        /// <summary>
        /// Returns the distance and also yields both azimuths: point1 to point2 and point2 to
        /// point1.
        /// </summary>
        double GeodeticDistanceAndAzimuth(MapPoint point1, MapPoint point2, GeodeticCurveType curveType, out double azimuth12, out double azimuth21);
        double GeodeticDistanceAndAzimuth(MapPoint point1, MapPoint point2, GeodeticCurveType curveType, LinearUnit distanceUnit, out double azimuth12, out double azimuth21);
        Multipart ReverseOrientation(Multipart multipart);
        Multipart CalculateNonSimpleMs(Multipart multipart, double defaultMValue);
        void GetMinMaxM(Multipart multipart, out double minM, out double maxM);
        MonotonicType GetMMonotonic(Multipart multipart);
        Monotonicity GetMMonotonicity(Multipart multipart);
        Polyline GetNormalsAtM(Multipart multipart, double mValue, double length);
        Multipoint GetPointsAtM(Multipart multipart, double mValue, double offset);
        /// <summary>
        /// Three out values report whether a split occurred and, through partIndex and
        /// segmentIndex, its position.
        /// </summary>
        Multipart InsertMAtDistance(Multipart multipart, double mValue, double distance, AsRatioOrLength asRatioOrLength, bool createNewPart, out bool splitHappened, out int partIndex, out int segmentIndex);
        IReadOnlyList<double> GetDistancesAtM(Multipart multipart, AsRatioOrLength asRatioOrLength, double mValue);
        Multipart SetMsAsDistance(Multipart multipart, AsRatioOrLength asRatioOrLength);
        Polyline SetMsAsDistance(Polyline polyline, Coordinate2D origin, double scale, double offset, bool ignoreGaps);
        void GetMsAtDistance(Multipart multipart, double distance, AsRatioOrLength asRatioOrLength, out double mValue1, out double mValue2);
        Multipart CalibrateMsByDistance(Multipart multipart, IEnumerable<MapPoint> points, UpdateMMethod updateMMethod, bool ignoreGaps, double cutOffDistance);
        Multipart CalibrateByMs(Multipart multipart, IEnumerable<MapPoint> points, UpdateMMethod updateMMethod, double cutOffDistance);
        Geometry DropMs(Geometry geometry);
        Geometry DropMs(Geometry geometry, bool allowNonMGeometry);
        Multipart ExtrapolateMs(Multipart multipart, ExtrapolateMMethod extrapolateMethod, int startPartIndex, int startPointIndex, int endPartIndex, int endPointIndex);
        Multipart InterpolateMsBetween(Multipart multipart, int fromPart, int fromPoint, int toPart, int toPoint);
        Multipart SetAndInterpolateMsBetween(Multipart multipart, double fromM, double toM);
        bool IsMSimple(Geometry geometry);
        Geometry MultiplyMs(Geometry geometry, double factor);
        Geometry OffsetMs(Geometry geometry, double offset);
        Polyline OrientByMs(Polyline polyline);
        void QueryFirstLastM(Polyline polyline, out double firstM, out double lastM);
        Multipart ReverseMs(Multipart multipart);
        Geometry SnapMsToSpatialReference(Geometry geometry);
        Polyline UpdateAllMsByMs(Polyline polyline, Coordinate2D origin, double scale, double offset, bool ignoreGaps);
        Polyline UpdateMsByDistance(Polyline polyline, int fromPartIndex, int fromPointIndex, int toPartIndex, int toPointIndex, double fromM, double toM, UpdateMMethod updateMMethod, bool ignoreGaps);
        Polyline UpdateMsByMs(Polyline polyline, int fromPartIndex, int fromPointIndex, int toPartIndex, int toPointIndex, double fromM, double toM, UpdateMMethod updateMMethod);
        Multipart CalculateNonSimpleZs(Multipart multipart, double defaultZValue);
        Geometry DropZs(Geometry geometry);
        Geometry DropZs(Geometry geometry, bool allowNonZGeometry);
        Geometry ReplaceNaNZs(Geometry geometry, double zValue);
        Multipart SetConstantZ(Multipart multipart, double zValue);
        IReadOnlyList<Geometry> MultipartToSinglePart(Geometry geometry);
        Geometry Project(Geometry geometry, SpatialReference outputSpatialReference);
        Geometry ProjectEx(Geometry geometry, ProjectionTransformation projTransformation);
        Geometry NormalizeCentralMeridian(Geometry geometry);
        IReadOnlyList<CoordinateSystemListEntry> GetPredefinedCoordinateSystemList(CoordinateSystemFilter filter);
        IReadOnlyList<GeographicTransformationListEntry> GetPredefinedGeographicTransformationList();
        /// <summary>
        /// outCoordinates is passed by ref, so an implementation may replace the caller's array.
        /// removeClippedCoordinates defaults to true, so the returned count can then be smaller
        /// than the input length.
        /// </summary>
        int Transform2D(Coordinate2D[] inCoordinates, ProjectionTransformation projectionTransformation, ref Coordinate2D[] outCoordinates, bool removeClippedCoordinates = true);
        int Transform3D(Coordinate3D[] inCoordinates, ProjectionTransformation projectionTransformation, ref Coordinate3D[] outCoordinates, bool removeClippedCoordinates = true);
        bool Contains(Geometry geometry1, Geometry geometry2);
        bool Crosses(Geometry geometry1, Geometry geometry2);
        bool Disjoint(Geometry geometry1, Geometry geometry2);
        bool Disjoint3D(Geometry geometry1, Geometry geometry2);
        bool Equals(Geometry geometry1, Geometry geometry2);
        bool Intersects(Geometry geometry1, Geometry geometry2);
        bool Overlaps(Geometry geometry1, Geometry geometry2);
        bool Touches(Geometry geometry1, Geometry geometry2);
        bool Within(Geometry geometry1, Geometry geometry2);
        bool Relate(Geometry geometry1, Geometry geometry2, string relateString);
        Geometry AccelerateForRelationalOperations(Geometry geometry);
        Geometry Boundary(Geometry geometry);
        Geometry Buffer(Geometry geometry, double distance);
        Geometry Buffer(IEnumerable<Geometry> geometries, double distance);
        Geometry GeodesicBuffer(Geometry geometry, double distance);
        Geometry GeodesicBuffer(Geometry geometry, double distance, LinearUnit distanceUnit);
        Geometry GeodesicBuffer(IEnumerable<Geometry> geometries, double distance);
        Geometry GeodesicBuffer(IEnumerable<Geometry> geometries, double distance, LinearUnit distanceUnit);
        Geometry GeodeticBuffer(Geometry geometry, double distance, LinearUnit distanceUnit, double maxDeviation, GeodeticCurveType curveType);
        /// <summary>
        /// Takes one distance sequence beside the geometry sequence, and unionResult chooses
        /// whether the results are unioned.
        /// </summary>
        IReadOnlyList<Geometry> GeodeticBuffer(IEnumerable<Geometry> geometries, IEnumerable<double> distances, LinearUnit distanceUnit, double maxDeviation, GeodeticCurveType curveType, bool unionResult);
        Geometry GraphicBuffer(Geometry geometry, double distance, LineJoinType joinType, LineCapType capType, double miterLimit, double maxDeviation, int maxVerticesInFullCircle);
        IReadOnlyList<Geometry> GraphicBuffer(IEnumerable<Geometry> geometries, double distance, LineJoinType joinType, LineCapType capType, double miterLimit, double maxDeviation, int maxVerticesInFullCircle);
        Geometry SideBuffer(Polyline polyline, double distance, LeftOrRightSide side, LineCapType capType);
        IReadOnlyList<Geometry> SideBuffer(IEnumerable<Polyline> polylines, double distance, LeftOrRightSide side, LineCapType capType);
        Geometry Clip(Geometry geometry, Envelope envelope);
        Geometry ConvexHull(Geometry geometry);
        IReadOnlyList<Geometry> Cut(Multipart multipart, Polyline cutter);
        IReadOnlyList<Geometry> Cut(Multipart multipart, Polyline cutter, bool considerTouch);
        Geometry Difference(Geometry geometry1, Geometry geometry2);
        Geometry Intersection(Geometry geometry1, Geometry geometry2);
        Geometry Intersection(Geometry geometry1, Geometry geometry2, GeometryDimensionType resultDimensionType);
        bool IsSimpleAsFeature(Geometry geometry, bool forceIsSimple = false);
        bool GetNonSimpleReason(Geometry geometry, out NonSimpleReason nonSimpleReason, bool forceIsSimple = false);
        bool IsSimpleOgc(Geometry geometry, out NonSimpleReason nonSimpleReason, bool forceIsSimple = false);
        Geometry SimplifyAsFeature(Geometry geometry, bool forceSimplify = false);
        Geometry SimplifyOgc(Geometry geometry, bool forceSimplify = false);
        Polyline SimplifyPolyline(Polyline polyline, SimplifyType simplifyType, bool forceSimplify = false);
        Geometry SymmetricDifference(Geometry geometry1, Geometry geometry2);
        Geometry Union(Geometry geometry1, Geometry geometry2);
        Geometry Union(IEnumerable<Geometry> geometries);
        /// <summary>
        /// Like InsertMAtDistance, reports through splitOccurred, partIndex and segmentIndex
        /// whether and where a split happened.
        /// </summary>
        Multipart SplitAtPoint(Multipart multipart, MapPoint splitPoint, bool projectOnto, bool createPart, out bool splitOccurred, out int partIndex, out int segmentIndex);
        Polyline Extend(Polyline polyline, Polyline extender, ExtendFlags extendFlags);
        MapPoint MovePointAlongLine(Multipart multipart, double distanceAlong, bool asRatio, double offset, SegmentExtensionType extensionType);
        Geometry Move(Geometry geometry, double dx, double dy);
        Geometry Move(Geometry geometry, double dx, double dy, double dz);
        IReadOnlyList<MapPoint> GeodeticMove(IEnumerable<MapPoint> points, SpatialReference spatialReference, double distance, LinearUnit distanceUnit, double azimuth, GeodeticCurveType curveType);
        Geometry Rotate(Geometry geometry, MapPoint origin, double rotationAngle);
        Geometry Scale(Geometry geometry, MapPoint origin, double sx, double sy);
        Geometry Scale(Geometry geometry, MapPoint origin, double sx, double sy, double sz);
        Envelope Expand(Envelope envelope, double dx, double dy, bool asRatio);
        Envelope Expand(Envelope envelope, double dx, double dy, double dz, bool asRatio);
        Envelope CenterAt(Envelope envelope, double x, double y);
        Geometry ReflectAboutLine(Geometry geometry, LineSegment reflectionLine);
    }
    public enum JsonExportFlags
    {

        JsonExportDefaults = 0,

        JsonExportSkipCRS = 1,

    }
    /// <summary>
    /// Defaults (0) is the only member, so this type currently carries no options.
    /// </summary>
    public enum JsonImportFlags
    {

        JsonImportDefaults = 0
        ,
    }
    public enum LeftOrRightSide
    {

        LeftSide = 0,

        RightSide = 1,

    }
    public enum LineCapType
    {

        Round = 0,

        Butt = 1,

        Square = 2,

    }
    public enum LineJoinType
    {

        Round = 0,

        Miter = 1,

        Bevel = 2,

    }
    /// <summary>
    /// The first four are small codes (0 to 3), while 16, 32 and 48 use higher bits;
    /// MRelationMIsNaN (48) has both the 16 and 32 bits set, so (value &amp; 16) != 0 is also true
    /// for it. Compare with ==.
    /// </summary>
    public enum MSubCurveRelation
    {

        MRelationUndetermined = 0,

        MBetweenMinMax = 1,

        MBelowMin = 2,

        MAboveMax = 3,

        MRelationSubCurveEmpty = 16,

        MRelationSubCurveHasNoMs = 32,

        MRelationMIsNaN = 48
        ,
    }
    public enum MinorOrMajor
    {

        Major = 0,

        Minor = 1
        ,
    }
    /// <summary>
    /// The sign gives the direction: 1 ascending, -1 descending, 0 not monotonic and the default.
    /// </summary>
    public enum MonotonicType
    {

        NotMonotonic = 0,

        Ascending = 1,

        Descending = -1
        ,
    }
    /// <summary>
    /// A result can hold several bits at once, e.g. ValueIncreases | ValueLevel = 3; None (0) is
    /// the empty set and the default.
    /// </summary>
    [Flags]
    public enum Monotonicity
    {

        None = 0,

        ValueIncreases = 1,

        ValueLevel = 2,

        ValueDecreases = 4,

        ValueEmpty = 8
        ,
    }
    /// <summary>
    /// Cube is 0, so an unset construct type reads as Cube.
    /// </summary>
    public enum MultipatchConstructType
    {

        Cube = 0,

        Tetrahedron = 1,

        Diamond = 2,

        Hexagon = 3,

        Cylinder = 4,

        Sphere = 5,

        SphereFrame = 6,

        Cone = 7,

    }
    /// <summary>
    /// IsSimple is 0, so default(NonSimpleReason), e.g. an unassigned field, reads as simple;
    /// Undetermined is -1 and must be set explicitly. GetNonSimpleReason and IsSimpleOgc return
    /// their reason through an out parameter of this type.
    /// </summary>
    public enum NonSimpleReason
    {

        Undetermined = -1,

        IsSimple = 0,

        RingOrientation = 1,

        SegmentOrientation = 2,

        ShortSegments = 3,

        SelfIntersections = 4,

        UnclosedRing = 5,

        EmptyPart = 6,

        MismatchedAttributes = 7,

        DiscontinuousParts = 8,

        EmptyZValues = 9,

        DuplicateVertex = 10,

    }
}
