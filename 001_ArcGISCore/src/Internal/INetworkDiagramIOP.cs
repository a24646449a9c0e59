/*
 * Declares a COM interface through which managed code drives a native network diagram by handle.
 * It covers naming, storing, updating and deleting the diagram, changing its content from arrays
 * of GUID strings, saving and applying layouts, managing flags, and querying elements, features
 * and attributes. Most members take the diagram handle, but the find members take a diagram
 * dataset handle instead. Members map to vtable slots in declaration order, and results come back
 * as return values, out arrays or native handles.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal
{
    /// <summary>
    /// No member uses PreserveSig, so each member's native return is an HRESULT. The managed return
    /// value is the trailing retval parameter, and a failing HRESULT is thrown as an exception.
    /// </summary>
    [ComImport, EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("0394184E-2214-41B6-AFB3-FB414B04F8FC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetworkDiagramIOP
    {
        string NetworkDiagram_GetName(IntPtr networkDiagramHandle);
        IntPtr NetworkDiagram_GetDiagramDataset(IntPtr networkDiagramHandle);
        IntPtr NetworkDiagram_GetDiagramTemplate(IntPtr networkDiagramHandle);
        IntPtr NetworkDiagram_GetAggregationEnum(IntPtr networkDiagramHandle);
        void NetworkDiagram_Delete(IntPtr networkDiagramHandle);
        /// <summary>
        /// accessType is passed as a raw int code and tag as a free string, with no managed enum to
        /// check the value.
        /// </summary>
        void NetworkDiagram_Store(IntPtr networkDiagramHandle, string name, int accessType, string tag);
        void NetworkDiagram_Update(IntPtr networkDiagramHandle);
        /// <summary>
        /// The element set is given as an array of GUID strings, marshaled as a SAFEARRAY of BSTRs.
        /// Overwrite and Extend below take the same shape.
        /// </summary>
        void NetworkDiagram_Append(IntPtr networkDiagramHandle, string[] guidStrings);
        void NetworkDiagram_Overwrite(IntPtr networkDiagramHandle, string[] guidStrings);
        /// <summary>
        /// extendType is a raw int code passed ahead of the GUID strings.
        /// </summary>
        void NetworkDiagram_Extend(IntPtr networkDiagramHandle, int extendType, string[] guidStrings);
        /// <summary>
        /// Takes only the handle. The save calls below each add one element ID with a geometry
        /// handle, and FinishSavingLayout ends with a keepVertices flag.
        /// </summary>
        void NetworkDiagram_StartSavingLayout(IntPtr networkDiagramHandle);
        /// <summary>
        /// Only the junction save carries a rotation, passed as a double beside the geometry
        /// handle.
        /// </summary>
        void NetworkDiagram_SaveJunctionLayout(IntPtr networkDiagramHandle, int junctionID, IntPtr geometryHandle, double rotation);
        void NetworkDiagram_SaveEdgeLayout(IntPtr networkDiagramHandle, int edgeID, IntPtr geometryHandle);
        void NetworkDiagram_SaveContainerLayout(IntPtr networkDiagramHandle, int containerID, IntPtr geometryHandle);
        void NetworkDiagram_FinishSavingLayout(IntPtr networkDiagramHandle, bool keepVertices);
        /// <summary>
        /// Object IDs are split into three long arrays by element kind. The layout is named by one
        /// string, and its parameters travel in a second string.
        /// </summary>
        void NetworkDiagram_ApplyLayout(IntPtr networkDiagramHandle, string layoutName, string layoutParameters, long[] jctOids, long[] ctnrOids, long[] edgeOids, bool useAsynchronousService);
        int NetworkDiagram_GetConsistencyState(IntPtr networkDiagramHandle);
        /// <summary>
        /// flagType is the same raw int code that AddFlag, RemoveFlag and ClearFlags take, and the
        /// enumeration comes back as a native handle.
        /// </summary>
        IntPtr NetworkDiagram_GetFlagEnum(IntPtr networkDiagramHandle, int flagType);
        /// <summary>
        /// DEID identifies the element as an int, unlike the long object IDs used elsewhere.
        /// </summary>
        void NetworkDiagram_AddFlag(IntPtr networkDiagramHandle, int flagType, int DEID);
        void NetworkDiagram_RemoveFlag(IntPtr networkDiagramHandle, int flagType, int DEID);
        void NetworkDiagram_ClearFlags(IntPtr networkDiagramHandle, int flagType);
        void NetworkDiagram_ApplyTemplateLayouts(IntPtr networkDiagramHandle);
        /// <summary>
        /// The struct is copied to native memory and copied back after the call, so DiagramInfo's
        /// field layout must match the native structure exactly.
        /// </summary>
        void NetworkDiagram_GetDiagramInfo(IntPtr networkDiagramHandle, [In, Out] ref DiagramInfo diagramInfo);
        /// <summary>
        /// Works on the diagram dataset handle and fills four out arrays: global IDs, source IDs,
        /// object IDs and geometry types.
        /// </summary>
        void NetworkDiagram_FindNetworkObjects(IntPtr diagramDatasetHandle, string[] guids, bool includeAggregations, out string[] globalIds, out int[] sourceIds, out long[] objectIds, out int[] geometryTypes);
        /// <summary>
        /// Adds two flags beyond those of FindNetworkObjects, for connectivity associations and
        /// structural attachments, and fills the same four out arrays.
        /// </summary>
        void NetworkDiagram_FindDiagramFeatures(IntPtr diagramDatasetHandle, string[] guids, bool includeAggregations, bool addConnectivityAssociations, bool addStructuralAttachments, out string[] globalIds, out int[] sourceIds, out long[] objectIds, out int[] geometryTypes);
        /// <summary>
        /// The extent is passed as a byte array rather than a geometry handle. The three query
        /// flags choose among the junction, edge and container kinds, and the results come back as
        /// three native handles.
        /// </summary>
        void NetworkDiagram_QueryDiagramElementsByExtent(IntPtr networkDiagramHandle, Byte[] extentOfInterest, bool addContents, bool queryJunctions, bool queryEdges, bool queryContainers, out IntPtr junctions, out IntPtr edges, out IntPtr containers);
        /// <summary>
        /// Selects by three long OID arrays instead of an extent and returns the same three
        /// handles.
        /// </summary>
        void NetworkDiagram_QueryDiagramElementsByObjectIDs(IntPtr networkDiagramHandle, bool addContents, bool addConnected, long[] jctOids, long[] ctnrOids, long[] edgeOids, out IntPtr junctions, out IntPtr edges, out IntPtr containers);
        void NetworkDiagram_FindInitialNetworkObjects(IntPtr diagramDatasetHandle, out string[] globalIds, out int[] sourceIds, out long[] objectIds, out int[] geometryTypes);
        
        /// <summary>
        /// Returns everything as one string. Five flags choose whether diagram info, geometries,
        /// attributes and aggregations are included, and whether coded values appear as names.
        /// </summary>
        string NetworkDiagram_GetContent(IntPtr networkDiagramHandle, bool addDiagramInfo, bool addGeometries, bool addAttributes, bool addAggregations, bool useCodedValueNames);

        string NetworkDiagram_GetAttributesBySource(IntPtr networkDiagramHandle, string sourceName, string[] attributeNames, bool useCodedValueNames);

        void NetworkDiagram_ClearDiagramElementInfo(IntPtr networkDiagramHandle);
        /// <summary>
        /// Element info comes back as an int array of element IDs and a string array of infos.
        /// </summary>
        void NetworkDiagram_GetDiagramElementInfoByOIDs(IntPtr networkDiagramHandle, long[] junctionOids, long[] edgeOids, long[] containerOids, out int[] elementIds, out string[] infos);

        void NetworkDiagram_GetDiagramElementInfo(IntPtr networkDiagramHandle, bool browseJunctions, bool browseEdges, bool browseContainers, out int[] elementIds, out string[] infos);
        /// <summary>
        /// Takes as inputs the same elementIds and infos arrays that the getter above returns as
        /// outs, with the same three browse flags.
        /// </summary>
        void NetworkDiagram_SetDiagramElementInfo(IntPtr networkDiagramHandle, bool browseJunctions, bool browseEdges, bool browseContainers, int[] elementIds, string[] infos);
        /// <summary>
        /// Attribute values arrive as an object array marshaled from VARIANTs, alongside int arrays
        /// of element IDs and aggregation flags.
        /// </summary>
        void NetworkDiagram_GetFeatureAttributes(IntPtr networkDiagramHandle, bool browseJunctions, bool browseEdges, bool browseContainers, string[] selectedAttributes, bool addAggregatedElementValues, bool useCodedValueNames, out int[] elementIds, out int[] aggregationFlags, out object[] values);
        void NetworkDiagram_GetFeatureAttributesByOIDs(IntPtr networkDiagramHandle, long[] junctionOids, long[] edgeOids, long[] containerOids, string[] selectedAttributes, bool addAggregatedElementValues, bool useCodedValueNames, out int[] elementIds, out int[] aggregationFlags, out object[] values);
    }
}
