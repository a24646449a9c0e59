/*
 * Defines the enums and plain structs shared with the native service layer. They cover layer data
 * sources, network sources and connectivity, tiers, a three-state boolean, associations,
 * feature-class usage, rule types, layer identity and a rotation, scale and translation transform.
 * Every enum member is numbered explicitly because only the integer crosses the boundary. The
 * structs use the default sequential layout, so their field order is their native layout.
 */
#pragma warning disable
namespace ArcGIS.Desktop.Internal.DesktopService
{
    using System.Runtime.InteropServices;

    internal enum LayerDataSourceType
    {

        UnknownLayerType = 0,

        CadDataSourceType = 1,

        BimFileDataSourceType = 2,
    }

    internal enum NetworkEdgeConnectivityPolicy
    {

        esriNECPAnyVertex = 0,

        esriNECPEndVertex = 1,
    }

    internal enum NetworkSourceType
    {

        esriNSTNetworkSource = 0,

        esriNSTSystemJunction = 1,

        esriNSTJunctionFeature = 2,

        esriNSTEdgeFeature = 3,

        esriNSTTurnFeature = 4,

        esriNSTJunction = 5,

        esriNSTEdge = 6,

        esriNSTAssociation = 7,
    }

    internal enum TierDefinition
    {

        esriTDNone = 0,

        esriTDHierarchical = 1,

        esriTDPartitioned = 2,
    }

    /// <summary>
    /// There is no zero member, so default(TierTopologyType) is 0 and not a named value.
    /// </summary>
    internal enum TierTopologyType
    {

        esriTTTRadial = 1,

        esriTTTMesh = 2,
    }

    /// <summary>
    /// Unknown is -1, so default(TriBool) is 0, which is eFalse and not eUnknown.
    /// </summary>
    internal enum TriBool
    {

        eUnknown = -1,

        eFalse = 0,

        eTrue = 1,
    }

    /// <summary>
    /// Numbering starts at 1, which leaves 0 without a name.
    /// </summary>
    internal enum UtilityNetworkAssociationType
    {

        esriUNATJunctionJunctionConnectivity = 1,

        esriUNATContainment = 2,

        esriUNATAttachment = 3,
    }

    internal enum UtilityNetworkFeatureClassUsageType
    {

        esriUNFCUTDevice = 0,

        esriUNFCUTJunction = 1,

        esriUNFCUTLine = 2,

        esriUNFCUTAssembly = 3,

        esriUNFCUTSubnetLine = 4,

        esriUNFCUTStructureJunction = 5,

        esriUNFCUTStructureLine = 6,

        esriUNFCUTStructureBoundary = 7,

        esriUNFCUTJunctionObject = 8,

        esriUNFCUTEdgeObject = 9,

        esriUNFCUTStructureJunctionObject = 10,

        esriUNFCUTStructureEdgeObject = 11,
    }

    /// <summary>
    /// Field order is part of the native layout: first the int project id, then the map and layer
    /// URIs as BSTR, then the data source type as an int.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct LayerInfo
    {

        public int ProjectID;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string MapURI;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string URI;

        public LayerDataSourceType LayerType;
    }

    /// <summary>
    /// Holds three rotation angles, three scale factors and two WKSPointZ values, the translation
    /// and the pivot. The field order fixes their position in the native struct.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct RSTProperties
    {

        public double xAngle;

        public double yAngle;

        public double zAngle;

        public double xScale;

        public double yScale;

        public double zScale;

        public WKSPointZ translation;

        public WKSPointZ pivotPoint;
    }

    /// <summary>
    /// This is the rule type carried by IUNRuleInterop. Numbering starts at 1, so 0 has no name.
    /// </summary>
    internal enum UtilityNetworkRuleType
    {

        esriUNRTJunctionJunctionRule = 1,

        esriUNRTContainmentRule = 2,

        esriUNRTAttachmentRule = 3,

        esriUNRTJunctionEdgeRule = 4,

        esriUNRTEdgeJunctionEdgeRule = 5,
    }
}
