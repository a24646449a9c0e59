/*
 * Declares COM interfaces for a TIN and its elements, all reached through native handles.
 * ITinDatasetIOP covers counts, flags, extents, the z factor and spatial lookups on the whole
 * dataset, while ITinNodeIOP, ITinEdgeIOP and ITinTriangleIOP each read one node, edge or triangle
 * handle. Elements are obtained by index through GetNode, GetEdge and GetTriangle, through
 * enumerator handles built from an XML envelope and an int criteria, or by point queries that take
 * XML. Element members return related elements as further handles, often with a matching index
 * array, so a caller can walk the triangulation one handle at a time.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("442AB130-45D9-4841-8CC4-19967EBFFDCE")]
  internal interface ITinDatasetIOP
  {
    /// <summary>
    /// Nodes, edges and triangles each have three counts, for all, data and outside elements, plus
    /// a flag that reports tags.
    /// </summary>
    int TinDataset_GetNodeCount(IntPtr tinDatasetHandle);
    int TinDataset_GetDataNodeCount(IntPtr tinDatasetHandle);
    int TinDataset_GetOutsideNodeCount(IntPtr tinDatasetHandle);
    bool TinDataset_HasNodeTags(IntPtr tinDatasetHandle);
    int TinDataset_GetEdgeCount(IntPtr tinDatasetHandle);
    int TinDataset_GetDataEdgeCount(IntPtr tinDatasetHandle);
    int TinDataset_GetOutsideEdgeCount(IntPtr tinDatasetHandle);
    bool TinDataset_HasEdgeTags(IntPtr tinDatasetHandle);
    bool TinDataset_HasSoftEdges(IntPtr tinDatasetHandle);
    bool TinDataset_HasHardEdges(IntPtr tinDatasetHandle);
    int TinDataset_GetTriangleCount(IntPtr tinDatasetHandle);
    int TinDataset_GetDataTriangleCount(IntPtr tinDatasetHandle);
    int TinDataset_GetOutsideTriangleCount(IntPtr tinDatasetHandle);
    bool TinDataset_HasTriangleTags(IntPtr tinDatasetHandle);
    double TinDataset_GetZFactor(IntPtr tinDatasetHandle);
    void TinDataset_SetZFactor(IntPtr tinDatasetHandle, double zFactor);
    bool TinDataset_IsConstrainedDelaunay(IntPtr tinDatasetHandle);
    int TinDataset_GetTinVersion(IntPtr tinDatasetHandle);
    bool TinDataset_IsEmpty(IntPtr tinDatasetHandle);
    /// <summary>
    /// The data area and both extents come back as serialized byte buffers with an isKnownSimple
    /// out flag, whereas elements come back as handles.
    /// </summary>
    byte[] TinDataset_GetDataArea(IntPtr tinDatasetHandle, out bool outIsKnownSimple);
    byte[] TinDataset_GetFullExtent(IntPtr tinDatasetHandle, out bool outIsKnownSimple);
    byte[] TinDataset_GetSuperNodeExtent(IntPtr tinDatasetHandle, out bool outIsKnownSimple);
    IntPtr TinDataset_GetNode(IntPtr tinDatasetHandle, int index);
    /// <summary>
    /// Each enumerator takes the envelope as an XML string. Only the node variant has
    /// hasSuperNodeFilter, and the edge variant adds isSingleEdge and an edge type filter.
    /// </summary>
    IntPtr TinDataset_MakeNodeEnumerator(IntPtr tinDatasetHandle, string envelopeXml, int criteria, bool dataElementsOnly, bool hasSuperNodeFilter);
    IntPtr TinDataset_GetEdge(IntPtr tinDatasetHandle, int index);
    IntPtr TinDataset_MakeEdgeEnumerator(IntPtr tinDatasetHandle, string envelopeXml, int criteria, bool dataElementsOnly, bool isSingleEdge, bool hasEdgeTypeFilter, int edgeType);
    IntPtr TinDataset_GetTriangle(IntPtr tinDatasetHandle, int index);
    IntPtr TinDataset_MakeTriangleEnumerator(IntPtr tinDatasetHandle, string envelopeXml, int criteria, bool dataElementsOnly);
    /// <summary>
    /// Point queries pass the point as XML. FindTriangle returns one handle, while
    /// FindNaturalNeighbors and FindTriangleNeighborhood return handle arrays.
    /// </summary>
    IntPtr[] TinDataset_FindNaturalNeighbors(IntPtr tinDatasetHandle, string pointXml);
    IntPtr TinDataset_FindTriangle(IntPtr tinDatasetHandle, string pointXml);
    IntPtr[] TinDataset_FindTriangleNeighborhood(IntPtr tinDatasetHandle, string pointXml);
    /// <summary>
    /// The nearest node or edge comes back as an out handle together with its distance, instead of
    /// as a return value.
    /// </summary>
    void TinDataset_QueryNearestNode(IntPtr tinDatasetHandle, string pointXml, out IntPtr pTinNodeHandle, out double distance);
    void TinDataset_QueryNearestEdge(IntPtr tinDatasetHandle, string pointXml, out IntPtr pTinEdgeHandle, out double distance);
  }

  /// <summary>
  /// Each member takes a node handle, such as one returned by TinDataset_GetNode, a node
  /// enumerator, or the GetNodes member of an edge or triangle.
  /// </summary>
  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("C0E015BF-E5EB-40EA-84B1-EB09697ABF87")]
  internal interface ITinNodeIOP
  {
    int TinNode_GetIndex(IntPtr tinNodeHandle);
    bool TinNode_IsEmpty(IntPtr tinNodeHandle);
    bool TinNode_HasVoidZ(IntPtr tinNodeHandle);
    int TinNode_GetTagValue(IntPtr tinNodeHandle);
    bool TinNode_IsInsideDataArea(IntPtr tinNodeHandle);
    bool TinNode_IsInsideExtent(IntPtr tinNodeHandle, string envelopeXml);
    /// <summary>
    /// Coordinates come back as separate x, y and z doubles plus SpatialReferenceProperties, the
    /// same shape that TinTriangle_GetCentroid uses.
    /// </summary>
    void TinNode_GetCoords(IntPtr tinNodeHandle, out double x, out double y, out double z, out SpatialReferenceProperties srProps);
    /// <summary>
    /// Adjacent nodes, incident edges and incident triangles each come back as a handle array
    /// alongside an index array.
    /// </summary>
    void TinNode_GetAdjacentNodes(IntPtr tinNodeHandle, out IntPtr[] nodeHandles, out int[] nodeIndexes);
    void TinNode_GetIncidentEdges(IntPtr tinNodeHandle, out IntPtr[] edgeHandles, out int[] edgeIndexes);
    void TinNode_GetIncidentTriangles(IntPtr tinNodeHandle, out IntPtr[] triangleHandles, out int[] triangleIndexes);
    /// <summary>
    /// Both the clip polygon passed in and the region returned are XML strings.
    /// </summary>
    string TinNode_GetVoronoiRegion(IntPtr tinNodeHandle, string clipPolygonXml);
    bool TinNode_IsOnDomainBoundary(IntPtr tinNodeHandle);
    int TinNode_GetSource(IntPtr tinNodeHandle);
    int TinNode_GetDegree(IntPtr tinNodeHandle, bool enforceEdgesOnly);
  }

  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("FBCEA35D-B84E-492E-B58F-DF9E9D999D2D")]
  internal interface ITinEdgeIOP
  {
    int TinEdge_GetIndex(IntPtr tinEdgeHandle);
    bool TinEdge_IsEmpty(IntPtr tinEdgeHandle);
    bool TinEdge_HasVoidZ(IntPtr tinEdgeHandle);
    bool TinEdge_IsInsideDataArea(IntPtr tinEdgeHandle);
    bool TinEdge_IsInsideExtent(IntPtr tinEdgeHandle, string envelopeXml);
    double TinEdge_GetLength(IntPtr tinEdgeHandle);
    double TinEdge_GetLength3D(IntPtr tinEdgeHandle);
    double TinEdge_GetAzimuth(IntPtr tinEdgeHandle);
    int TinEdge_GetEdgeType(IntPtr tinEdgeHandle);
    int TinEdge_GetTagValue(IntPtr tinEdgeHandle);
    IntPtr[] TinEdge_GetNodes(IntPtr tinEdgeHandle);
    /// <summary>
    /// Each navigation member here returns a single edge or triangle handle, so walking around a
    /// node or triangle takes one call per step.
    /// </summary>
    IntPtr TinEdge_GetNeighbor(IntPtr tinEdgeHandle);
    IntPtr TinEdge_GetGetNextCCW(IntPtr tinEdgeHandle);
    IntPtr TinEdge_GetNextCW(IntPtr tinEdgeHandle);
    IntPtr TinEdge_GetNextInTriangle(IntPtr tinEdgeHandle);
    IntPtr TinEdge_GetPreviousInTriangle(IntPtr tinEdgeHandle);
    IntPtr TinEdge_GetLeftTriangle(IntPtr tinEdgeHandle);
    IntPtr TinEdge_GetRightTriangle(IntPtr tinEdgeHandle);
  }

  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("849C4095-3BE9-4A85-AAF0-A3781FCDB2BD")]
  internal interface ITinTriangleIOP
  {
    int TinTriangle_GetIndex(IntPtr tinTriangleHandle);
    bool TinTriangle_IsEmpty(IntPtr tinTriangleHandle);
    bool TinTriangle_HasVoidZ(IntPtr tinTriangleHandle);
    int TinTriangle_GetTagValue(IntPtr tinTriangleHandle);
    bool TinTriangle_IsInsideDataArea(IntPtr tinTriangleHandle);
    bool TinTriangle_IsInsideExtent(IntPtr tinTriangleHandle, string envelopeXml);
    double TinTriangle_GetPerimeter(IntPtr tinTriangleHandle);
    double TinTriangle_GetPerimeter3D(IntPtr tinTriangleHandle);
    double TinTriangle_GetArea(IntPtr tinTriangleHandle);
    double TinTriangle_GetArea3D(IntPtr tinTriangleHandle);
    double TinTriangle_GetAspect(IntPtr tinTriangleHandle);
    double TinTriangle_GetIntensity(IntPtr tinTriangleHandle);
    double TinTriangle_GetSlope(IntPtr tinTriangleHandle);
    double TinTriangle_GetSlopePercent(IntPtr tinTriangleHandle);
    /// <summary>
    /// Normal and unit normal come back by value as Coordinate3D, instead of as out doubles.
    /// </summary>
    ArcGIS.Core.Geometry.Coordinate3D TinTriangle_GetNormal(IntPtr tinTriangleHandle);
    ArcGIS.Core.Geometry.Coordinate3D TinTriangle_GetUnitNormal(IntPtr tinTriangleHandle);
    IntPtr[] TinTriangle_GetNodes(IntPtr tinTriangleHandle);
    IntPtr[] TinTriangle_GetEdges(IntPtr tinTriangleHandle);
    void TinTriangle_GetAdjacentTriangles(IntPtr tinTriangleHandle, out IntPtr[] ppArrayOfTinTriangleHandle, out int[] ppArrayOfTinTriangleIndex);
    /// <summary>
    /// Returns only the index array, unlike GetAdjacentTriangles, which also returns handles.
    /// </summary>
    void TinTriangle_GetAdjacentTriangleIndices(IntPtr tinTriangleHandle, out int[] ppArrayOfTinTriangleIndex);
    void TinTriangle_GetCentroid(IntPtr tinTriangleHandle, out double x, out double y, out double z, out SpatialReferenceProperties srProps);
    void TinTriangle_GetCircumCircle(IntPtr tinTriangleHandle, out double x, out double y, out double z, out double radius, out SpatialReferenceProperties srProps);
    /// <summary>
    /// The caller allocates coords itself. SizeParamIndex = 3 is zero-based and points at
    /// inCoordinatesSize as the array length, and [In, Out] copies the array back after the call.
    /// For example, a 64-element array with inCoordinatesSize 64 marshals 64 Coordinate3D values
    /// each way. Because count is returned separately, the array length alone does not tell how
    /// many coordinates apply.
    /// </summary>
    void TinTriangle_QueryElevationBand(IntPtr tinTriangleHandle, double minZ, double maxZ,
       int inCoordinatesSize, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3), Out, In] ArcGIS.Core.Geometry.Coordinate3D[] coords,
       out int count);
  }
}
