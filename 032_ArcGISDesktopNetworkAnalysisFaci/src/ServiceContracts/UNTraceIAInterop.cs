/*
 * Declares value types for interop with native or COM code: a settings struct whose field order
 * and marshaling attributes set its unmanaged layout, enums for tracing and network-association
 * concepts, and two structs of numbered schema-generation constants. The numeric values are the
 * contract here, so reordering members or changing an explicit start value changes what the other
 * side reads.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// Exposed to COM but hidden from IntelliSense; structs default to sequential layout, so field
    /// order is the unmanaged order and new fields must go last.
    /// </summary>
    [ComVisible(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct ViewAssociationsSettings
    {
        /// <summary>
        /// I1 marshals each bool as one byte instead of the four-byte BOOL used by default.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)] public bool includeConnectivity;
        [MarshalAs(UnmanagedType.I1)] public bool includeAttachments;
        [MarshalAs(UnmanagedType.I1)] public bool includeContainment;
        [MarshalAs(UnmanagedType.I1)] public bool includeViewExtent;
        public int maxCount;
        /// <summary>
        /// Each string crosses the boundary as a BSTR.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)] public string connectivitySymbol;
        [MarshalAs(UnmanagedType.BStr)] public string containmentSymbol;
        [MarshalAs(UnmanagedType.BStr)] public string attachmentSymbol;
    };

    /// <summary>
    /// With no explicit values numbering starts at zero: UHV transmission is 0 and subtransmission
    /// is 2.
    /// </summary>
    public enum esriTierName
    {
        esriTNUHVTransmission,
        esriTNHVTransmission,
        esriTNSubtransmission,
    }

    public enum esriTierTopologyType
    {
        /// <summary>
        /// Mesh follows as 2 by implicit increment.
        /// </summary>
        esriTTTRadial = 1,
        esriTTTMesh
    }

    public enum esriTraceOperator
    {
        /// <summary>
        /// Starting at 1 leaves 0 without a named operator; DoesNotIncludeAny ends at 10.
        /// </summary>
        esriTOEqual = 1,
        esriTONotEqual,
        esriTOGreaterThan,
        esriTOGreaterThanEqual,
        esriTOLessThan,
        esriTOLessThanEqual,
        esriTOIncludesTheValues,
        esriTODoesNotIncludeTheValues,
        esriTOIncludesAny,
        esriTODoesNotIncludeAny
    }

    public enum esriTraceFunctionType
    {
        esriTFTAdd = 1,
        esriTFTSubtract,
        esriTFTAverage,
        esriTFTCount,
        esriTFTMin,
        esriTFTMax
    }

    /// <summary>
    /// Plain long constants rather than an enum, so they compare with a long generation value
    /// without a cast.
    /// </summary>
    internal struct esriTraceNetworkSchemaGeneration
    {
        public const long c_TNSchemaGeneration1 = 1;
        public const long c_TNSchemaGeneration2 = 2;
        public const long c_TNSchemaGeneration3 = 3;
    }

    public enum esriTracingFlagType
    {
        esriTFTStartingLocation = 1,
        esriTFTStoppingLocation,
        esriTFTBarrier
    }

    public enum esriBaseNetworkLayerType
    {
        /// <summary>
        /// Unknown is 0, the value an uninitialized field of this type holds.
        /// </summary>
        esriBNLTUnknown,
        esriBNLTUtilityNetwork,
        esriBNLTTraceNetwork
    }

    public enum esriContainerType
    {
        eNone,
        ePointContainer,
        eLinearContainer,
        ePolygonContainer,
        eAnyContainer
    }

    public enum esriUtilityNetworkAssociationType
    {
        esriUNATJunctionJunctionConnectivity = 1,
        esriUNATContainment,
        esriUNATAttachment,
        esriUNATJunctionEdgeFromConnectivity,
        esriUNATJunctionEdgeMidspanConnectivity,
        esriUNATJunctionEdgeToConnectivity,
    }

    public enum esriUtilityNetworkDeviceCategory
    {
        /// <summary>
        /// Each value is a distinct bit, so categories combine with OR: Source | Protective is 0x5,
        /// tested with (value &amp; esriUNDCProtective) != 0.
        /// </summary>
        esriUNDCNone = 0x0,
        esriUNDCSource = 0x1,
        esriUNDCDisconnect = 0x2,
        esriUNDCProtective = 0x4,
        esriUNDCNetworkProtector = 0x8,
        esriUNDCControlMonitoring = 0x10
    }

    public enum esriUtilityNetworkRuleType
    {
        esriUNRTJunctionJunctionConnectivity = 1,
        esriUNRTContainment,
        esriUNRTAttachment,
        esriUNRTJunctionEdgeConnectivity,
        esriUNRTEdgeJunctionEdgeConnectivity
    }

    internal struct esriUtilityNetworkSchemaGeneration
    {
        public const long c_UNSchemaGeneration1 = 0x1;
        public const long c_UNSchemaGeneration2 = 0x2;
        public const long c_UNSchemaGeneration3 = 0x3;
        public const long c_UNSchemaGeneration4 = 0x4;
        public const long c_UNSchemaGeneration5 = 0x5;
        public const long c_UNSchemaGeneration6 = 0x6;
        public const long c_UNSchemaGeneration7 = 0x7;
    }

    public enum esriUtilityNetworkTraceType
    {
        esriUNTTConnected = 1,
        esriUNTTSubnetwork,
        esriUNTTSubnetworkController,
        esriUNTTUpstream,
        esriUNTTDownstream,
        esriUNTTLoops,
        esriUNTTShortestPath,
        esriUNTTIsolation,
        esriUNTTPath,
        esriUNTTCircuit
    }
}
