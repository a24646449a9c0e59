/*
 * Enums and plain data structs that describe a network dataset: its storage type, the keys for
 * reading and updating schema properties, privilege status bits, and per-source and traffic-portal
 * records. The structs expose public mutable fields and hold no logic.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Explicit values 0 to 4 keep each member's integer fixed even if members are reordered; None
    /// is the default.
    /// </summary>
    public enum NetworkDatasetType
    {
        None = 0,
        FGDB = 1,
        EGDB = 2,
        Runtime = 3,
        Shapefile = 4
    }

    /// <summary>
    /// Keys for reading core schema properties; their ordinals follow declaration order, so
    /// inserting a member shifts the values after it.
    /// </summary>
    public enum NetworkDatasetReadCoreSchemaPropKeyEnum
    {
        TravelModes,
        Directions,
        ServiceAreaSolverIndexInfo,
        OpenLRTrafficJson,
        CustomizationsJson
    }

    internal enum NetworkDatasetReadAuxiliarySchemaPropKeyEnum
    {
        NetworkTypeName,
        Version,
        PrivilegeStatusFlag,
        UsedByOpenedLayers,
        DisplayProperties,
        TemplateTravelMode,
        TMCLiveTrafficFeedGPServiceTaskNameHint,
        SupportsTransit,
        AuxiliaryTrafficJson
    }

    /// <summary>
    /// The update keys share names with read keys, such as TravelModes and OpenLRTrafficJson, but
    /// they are separate types with different ordinals: TravelModes is 17 here and 0 in the core
    /// read keys.
    /// </summary>
    public enum NetworkDatasetUpdateSchemaPropKeyEnum
    {
        VerticalConnectivityPolicy,
        NetworkSources,
        NetworkAttributes,
        SupportsDirections,
        GeneralDirections,
        DirectionsNameClassFieldNames,
        LocalizedStreetNames,
        ReferenceLandmarkSourceNames,
        RoadSplitsTableName,
        AbbreviationsTableName,
        SourceDirectionsNames,
        SourceDirections,
        SupportsTraffic,
        TrafficData,
        TMCLiveTrafficFeedLocation,
        OpenLRTrafficJson,
        UsedIndexesFlag,
        TravelModes,
        DefaultTravelModeName,
        NetworkAssignments,
        TimeZoneTableName,
        TimeZoneAttributeName,
        HierarchyMaxValues,
    }

    /// <summary>
    /// Bits 0 through 8 run in sequence, then UnknownSchema jumps to bit 15 (0x8000); ReadOnly |
    /// Editing, for example, is 0x41, that is 65.
    /// </summary>
    [Flags]
    public enum NetworkPrivilegeStatusEnumFlag
    {
        None = 0,
        ReadOnly = 1 << 0,
        NAExtensionLicense = 1 << 1,
        ProductLevel = 1 << 2,
        TransportationNetwork = 1 << 3,
        Compressed = 1 << 4,
        UnsupportedEvaluatorAssignments = 1 << 5,
        Editing = 1 << 6,
        SchemaLock = 1 << 7,
        HasSchemaGenerationLessThanThree = 1 << 8,
        UnknownSchema = 1 << 15
    }

    /// <summary>
    /// Assigning this struct copies its fields, but the arrays inside are references, so copies
    /// share FieldNames, SubtypeCodes and the other arrays.
    /// </summary>
    public struct NDSchemaSource
    {
        public string TableName;
        public int OIDBytes;    // -1 on error

        public NDSchemaSourceAuxiliaryTypesEnumFlag SchemaSourceAuxiliaryTypesEnumFlag;

        public ArcGIS.Core.Internal.CIM.esriNetworkElementType NetworkElementTypeEnumValue;
        public string OtherControllerNetworkName;
        public string OtherControllerNetworkTypeName;

        public ArcGIS.Core.CIM.mitaDorType GeometryTypeEnumValue;
        public bool IsSimpleFeatureType;
        public bool IsZAware;

        public string[] FieldNames;
        public int[] FieldTypes; // esriFieldType

        /// <summary>
        /// These are plain ints, so default(NDSchemaSource) leaves them at 0, not -1.
        /// </summary>
        public int SubtypeFieldIndex;
        public int DefaultSubtypeCodeIndex;
        public string[] SubtypeNames;
        public int[] SubtypeCodes;

        public string[] TimeZoneEncodedValues;
    }

    /// <summary>
    /// A default instance has null strings, false flags and zero error codes.
    /// </summary>
    public struct NDTrafficFeedGPServiceAuthorizationPortal
    {
        public string PortalUrl;
        public string TrafficDataServiceUrl;
        public string TrafficFeedUrl; // underlying feed; not from the convenience function
        public string[] AuthorizedTaskNames;
        public string DefaultTaskName;
        public bool IsUsedAuthorizationPortal;
        public bool IsManaged;
        public bool IsActive;

        // effective only when the gateway is already added
        public bool IsSignedOn;
        public string OrganizationName;
        public int ErrorCode;
        public int ErrorSubCode;
        public string ErrorMessage;
    }

    /// <summary>
    /// Each bit marks one enabled usage; Traffic | Directions, for example, is 12.
    /// </summary>
    [Flags]
    public enum AuxiliaryUsageTypesFlag
    {
        None = 0,

        // Indicate the enabled usages based on the associated NetworkAttributeUsageTypeEnum's.
        TimeZone = 1 << 0,  // NetworkAttributeUsageTypeEnum is TimeZone or TimeWindow
        Hierarchy = 1 << 1, // HierarchyLevel
        Traffic = 1 << 2, // CostFromLiveSource or CostFromHistoricalSource
        Directions = 1 << 3, // DrivingDirection
    }
}
