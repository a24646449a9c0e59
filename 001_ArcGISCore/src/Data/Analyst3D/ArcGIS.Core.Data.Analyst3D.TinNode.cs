using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;
using CIM = ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
namespace ArcGIS.Core.Data.Analyst3D
{
  /// <summary>
  /// Wraps one node of a TIN through a native handle; every member that reads data calls
  /// ValidateCall first and turns a COMException from the native layer into the library's own
  /// exception type.
  /// </summary>
  public sealed class TinNode : ArcGIS.Core.Data.Analyst3D.TinElement
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // An empty GUID is returned; nothing in this class reads a class identifier back.
      return Guid.Empty;
    }

    /// <summary>
    /// The <see cref="ArcGIS.Core.Data.Analyst3D.TinElementType"/> 
    /// </summary>
    public override TinElementType ElementType
    {
      get
      {
        return TinElementType.Node;
      }
    }

    /// <summary>
    /// Gets a value indicating the number of nodes for this element
    /// </summary>
    public override int NodeCount
    {
      get
      {
        // A node is a single point, so the count is fixed and needs no native call.
        return 1;
      }

    }

    /// <summary>
    /// Get whether this element has valid z values
    /// </summary>
    /// <returns>true if the any of the element's z-values has no valid value, false otherwise</returns>
    /// <remarks>Similar to <see cref="ArcGIS.Core.Data.Geometry.HasZ"/> </remarks>
    public override bool HasVoidZ
    {
      get
      {
        ValidateCall();
        bool hasVoid = false;
        try
        {
          // The native call may report void z even though the node has a coordinate; GetCoords
          // marks such a coordinate as having no z when its z is NaN.
          hasVoid = ArcGIS.Core.Internal.Interop.TinNode.TinNode_HasVoidZ(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return hasVoid;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this is an empty TIN node
    /// </summary>
    public override bool IsEmpty
    {
      get
      {
        ValidateCall();
        bool isEmpty = false;
        try
        {
          isEmpty = ArcGIS.Core.Internal.Interop.TinNode.TinNode_IsEmpty(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return isEmpty;
      }
    }

    /// <summary>
    /// Gets the 2D coordinate of this node
    /// </summary>
    public Coordinate2D Coordinate2D
    {
      get
      {
        // The spatial reference is fetched only because GetCoords produces it; the property
        // discards it.
        Internal.Geometry.Coordinate inCoord;
        SpatialReference sr;
        GetCoords(out inCoord, out sr);
        // The cast keeps x and y and drops z, so a node with a void z still gives a usable 2D
        // coordinate here.
        return (Coordinate2D)inCoord;
      }
    }

    /// <summary>
    /// Gets the 3D coordinate of this node
    /// </summary>
    public Coordinate3D Coordinate3D
    {
      get
      {
        Internal.Geometry.Coordinate inCoord;
        SpatialReference sr;
        GetCoords(out inCoord, out sr);
        // When the native z is NaN the coordinate has already been flagged as having no z, so the
        // z read from this value should not be relied on.
        return (Coordinate3D)inCoord;
      }
    }

    /// <summary>
    /// Gets the node as a MapPoint geometry
    /// </summary>
    public MapPoint ToMapPoint()
    {
      Internal.Geometry.Coordinate inCoord;
      SpatialReference sr;
      GetCoords(out inCoord, out sr);
      // The point carries the TIN's spatial reference, taken from the same native call that
      // returns the coordinate.
      return new MapPoint(inCoord, sr);
    }

    /// <summary>
    /// Gets the tag value of the node.
    /// </summary>
    /// <returns>The tag value of the node. A numeric value for classification, domain, or pick lists </returns>
    /// <remarks>Use the Tag Value property to flag nodes of interest. Technically, the Tag Value is an attribute value.
    /// It is stored in the TIN as part of the node coordinate information. For example, you can use the Tag Value to set the class code for lidar processing (ground, building, water, and so on. 
    /// The Tag Value can also be an index that points to a description regarding the nature of the node.</remarks>
    public override int TagValue
    {
      get
      {
        ValidateCall();
        
        int result = 0;
        try
        {
         result = ArcGIS.Core.Internal.Interop.TinNode.TinNode_GetTagValue(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return result;
      }
    }

    /// <summary>
    /// Get's whether the the TIN Node geometry is within the data area of the TIN.
    /// </summary>
    /// <returns>True if the node is inside the  data area and false if not.</returns>
    public override bool IsInsideDataArea
    {
      get
      {
        ValidateCall();
        bool isInside = false;
        try
        {
          isInside = ArcGIS.Core.Internal.Interop.TinNode.TinNode_IsInsideDataArea(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return isInside;
      }
    }

    /// <summary>
    /// Gets whether the the TIN Node geometry is within the supplied extent
    /// </summary>
    /// <returns>True if the node is inside the supplied extent and false if not</returns>
    /// <remarks>Return false if the TIN node is empty or the input extent is empty</remarks>
    public override bool IsInsideExtent(Envelope extent)
    {
      ValidateCall();
      // The null check comes after ValidateCall, so a call on an invalid node reports that before
      // it reports the missing argument.
      if (extent is null)
        throw new ArgumentNullException(nameof(extent));

      // An empty extent returns false without a native call, which matches the documented result
      // for empty input.
      if (extent.IsEmpty)
        return false;

      bool bInside = false;
      try
      {
        // The extent is passed to the native side as XML rather than as a handle.
        bInside = ArcGIS.Core.Internal.Interop.TinNode.TinNode_IsInsideExtent(_handle, extent.ToXml());
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      return bInside;
    }

    /// <summary>
    /// Gets all the adjacent nodes (if any) to this node in the TIN
    /// </summary>
    /// <returns>A list of adjacent nodes</returns>
    /// <remarks>Adjacent nodes are two nodes that share the same edge (unconstrained by datatype).
    /// Empty list is returned if there are no adjacent nodes for this node element.</remarks>
    public IReadOnlyList<TinNode> GetAdjacentNodes()
    {
      ValidateCall();
      try
      {
        IntPtr[] pHandles;
        int[] indices;
        ArcGIS.Core.Internal.Interop.TinNode.TinNode_GetAdjacentNodes(_handle, out pHandles, out indices);
        // A null handle array from the native side means no neighbours, and the result is an empty
        // list rather than null.
        if(pHandles == null)
          return new List<TinNode>(0).AsReadOnly();

        List<TinNode> adjacentList = new(pHandles.Length);
        for (int i = 0; i < pHandles.Length; i++)
        {
          IntPtr pNode = pHandles[i];
          // Zero handles are skipped, so the result can be shorter than the native array; the
          // index at the same position is still the one that matches each handle.
          if (pNode != IntPtr.Zero)
          {
            // Each handle is paired with the index at the same position, so the native call must
            // return both arrays with the same length.
            TinNode node = new TinNode(pNode, indices[i]);
            adjacentList.Add(node);
          }
        }
        return adjacentList.AsReadOnly();
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets all the adjacent nodes' indices in the TIN
    /// </summary>
    /// <returns>A list of adjacent node indices. Returns an empty list if there are no adjacent nodes</returns>
    public IReadOnlyList<int> GetAdjacentNodeIndices()
    {
      ValidateCall();
      try
      {
        IntPtr[] pHandles;
        int[] indices;
        // This makes the same native call as GetAdjacentNodes and uses only the indices, so its
        // cost is the same.
        ArcGIS.Core.Internal.Interop.TinNode.TinNode_GetAdjacentNodes(_handle, out pHandles, out indices);
        if (indices == null)
          return new List<int>(0).AsReadOnly();

        List<int> adjacentList = new(indices.Length);
        for (int i = 0; i < indices.Length; i++)
        {
          int index = indices[i];
          // Only positive indices are kept, so a zero or negative index never appears in the
          // result; this list can therefore differ in length from the list of nodes.
          if (index > 0)
            adjacentList.Add(index);
        }
        return adjacentList.AsReadOnly();
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets all the incident edges (if any) that share this node in the TIN
    /// </summary>
    /// <returns>A list of the incident edges</returns>
    /// <remarks>Incident edges are two edges that share the same node (unconstrained by datatype)</remarks>
    /// <remarks>Empty list is returned if there are no incident edges with this node</remarks>
    public IReadOnlyList<TinEdge> GetIncidentEdges()
    {
      ValidateCall();
      try
      {
        IntPtr[] pHandles;
        int[] indices;
        // A null handle array means no incident edges, and the caller gets an empty list.
        ArcGIS.Core.Internal.Interop.TinNode.TinNode_GetIncidentEdges(_handle, out pHandles, out indices);

        if (pHandles == null)
          return new List<TinEdge>(0).AsReadOnly();

        List<TinEdge> edges = new(pHandles.Length);
        for (int i = 0; i < pHandles.Length; i++)
        {
          IntPtr pEdge = pHandles[i];
          if (pEdge != IntPtr.Zero)
          {
            // An edge built here carries the native index; edges built by TinTriangle.Edges are
            // created without one.
            TinEdge edge = new(pEdge, indices[i]);
            edges.Add(edge);
          }
        }
        return edges.AsReadOnly();
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the incident edges' indices that share this node in the TIN, if any..
    /// </summary>
    /// <returns>A list of edge indices for incident edges with this node in the TIN. Retrurns an empty list if there are no incident edges</returns>
    /// <remarks>Incident edges are two edges that share the same node (unconstrained by datatype)</remarks>
    public IReadOnlyList<int> GetIncidentEdgeIndices()
    {
      ValidateCall();
      try
      {
        IntPtr[] pHandles;
        int[] indices;
        ArcGIS.Core.Internal.Interop.TinNode.TinNode_GetIncidentEdges(_handle, out pHandles, out indices);

        if (indices == null)
          return new List<int>(0).AsReadOnly();

        List<int> edges = new(indices.Length);
        for (int i = 0; i < indices.Length; i++)
        {
          int index = indices[i];
          // Only indices above zero are returned, as in the other index queries.
          if (index > 0)
            edges.Add(index);
        }
        return edges.AsReadOnly();
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the incident triangles that share this node in the TIN
    /// </summary>
    /// <returns>A list of the incident tirnagles. Retruns an empty list if there are no incident triangles with this node in the TIN</returns>
    /// <remarks>Incident triangles are two triangles that share the same node (unconstrained by datatype)</remarks>
    public IReadOnlyList<TinTriangle> GetIncidentTriangles()
    {
      ValidateCall();
      try
      {
        IntPtr[] pHandles;
        int[] indices;
        ArcGIS.Core.Internal.Interop.TinNode.TinNode_GetIncidentTriangles(_handle, out pHandles, out indices);

        if (pHandles == null)
          return new List<TinTriangle>(0).AsReadOnly();

        List<TinTriangle> triangles = new(pHandles.Length);
        for (int i = 0; i < pHandles.Length; i++)
        {
          IntPtr pTriangle = pHandles[i];
          if (pTriangle != IntPtr.Zero)
          {
            // Zero handles are dropped, but unlike GetAdjacentTriangles the index is not checked,
            // so a triangle can carry a non-positive index.
            TinTriangle triangle = new(pTriangle,indices[i]);
            triangles.Add(triangle);
          }
        }
        return triangles.AsReadOnly();
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the incident triangles' indices that share this node in the TIN
    /// </summary>
    /// <returns>A list of triangles's indices for the incident triangles. Returns an empty list if there are no incident triangles with this node in the TIN</returns>
    /// <remarks>Incident triangles are two triangles that share the same node (unconstrained by datatype)</remarks>
    public IReadOnlyList<int> GetIncidentTriangleIndices()
    {
      ValidateCall();
      try
      {
        IntPtr[] pHandles;
        int[] indices;
        ArcGIS.Core.Internal.Interop.TinNode.TinNode_GetIncidentTriangles(_handle, out pHandles, out indices);

        if (indices == null)
          return new List<int>(0).AsReadOnly();

        List<int> triangles = new(indices.Length);
        for (int i = 0; i < indices.Length; i++)
        {
          int index = indices[i];
          // Only indices above zero are kept, so the count can differ from GetIncidentTriangles.
          if (index > 0)
            triangles.Add(index);
        }
        return triangles.AsReadOnly();
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the polygon Voronoi region for this node in the TIN (if any)
    /// </summary>
    /// <param name="clipPolygon">The optional clipping polygon</param>
    /// <returns>A polygon representing this node's polygon region, or null if a region can't be constructed . Polygon
    ///   
    ///   is returned with a spatial reference of the TIN</returns>
    /// <remarks>A clipping polygon can be supplied, which restricts the Voronoi region from within.</remarks>
    public Polygon? GetVoronoiRegion(Polygon? clipPolygon = null)
    {
      ValidateCall();
      try
      {
        // A null or empty clip polygon is sent as an empty string, which the native call receives
        // as "no clip".
        string clipPolyXml = "";
        if (clipPolygon != null && !clipPolygon.IsEmpty)
          clipPolyXml = clipPolygon.ToXml();

        string polyXml = ArcGIS.Core.Internal.Interop.TinNode.TinNode_GetVoronoiRegion(_handle, clipPolyXml);
        // A null or empty XML result means no region could be built, and null is returned instead
        // of an empty polygon.
        if (!string.IsNullOrEmpty(polyXml))
          return PolygonBuilderEx.FromXml(polyXml);
        else
          return null;
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Is this TIN node on a TIN's domain boundary (convex hull) 
    /// </summary>
    /// <returns>true if the TIN node is on a TIN domain boundary</returns>
    /// <remarks> TIN domain boundary is defined as the geometry containing the TIN's data area.</remarks>
    public bool IsOnDomainBoundary
    {
      get
      {
        ValidateCall();
        bool isOnDomainBoundary = false;
        try
        {
          isOnDomainBoundary = ArcGIS.Core.Internal.Interop.TinNode.TinNode_IsOnDomainBoundary(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return isOnDomainBoundary;
      }
    }

    /// <summary>
    /// Gets the number of edges incident to the node
    /// </summary>
    /// <param name="enforceEdgesOnly">Consider only edges of type in enum <see cref="TinEdgeFaceType::TinEdgeOnly"/></param>
    /// <returns>An integer indicating the degree</returns>
    public int GetDegree(bool enforceEdgesOnly)
    {
      ValidateCall();
      int degree = 0;
      try
      {
        degree = ArcGIS.Core.Internal.Interop.TinNode.TinNode_GetDegree(_handle, enforceEdgesOnly);
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      return degree;
    }

    /// <summary>
    /// Gets the TIN node source information
    /// </summary>
    /// <returns>An <see cref="ArcGIS.Core.Data.Analyst3D.TinNodeSourceType"/></returns>
    public TinNodeSourceType Source
    {
      get
      {
        ValidateCall();
        // Unknown is the starting value; on a native failure the exception is rethrown, so this
        // value never reaches the caller in that case.
        int nodeSourceType = (int)TinNodeSourceType.Unknown;
        try
        {
          nodeSourceType = ArcGIS.Core.Internal.Interop.TinNode.TinNode_GetSource(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        // The native integer is cast straight to the enum without a range check, so a value the
        // enum does not define is passed through as it is.
        return (TinNodeSourceType)nodeSourceType;
      }
    }

    /// <summary>
    /// The index defaults to -1 when the creator has no index to supply, as when a triangle builds
    /// its nodes.
    /// </summary>
    internal TinNode(IntPtr handle, int index = -1)
      :base(handle,index)
    {
      
    }
    internal void GetCoords(out Internal.Geometry.Coordinate coordinate, out SpatialReference sr)
    {
      ValidateCall();
      try
      {
        Internal.SpatialReferenceProperties srProps = new();
        double dX, dY, dZ;
        ArcGIS.Core.Internal.Interop.TinNode.TinNode_GetCoords(_handle, out dX, out dY, out dZ, out srProps);

        // NaN is kept as the z value; only the has-z flag is cleared, so callers must check that
        // flag instead of the number.
        coordinate = new Internal.Geometry.Coordinate(dX, dY, dZ);
        // a NaN z value means the node has no z
        if (double.IsNaN(dZ))
          coordinate._hasz = false;

        // A new spatial reference wrapper is built from the native properties on every call.
        sr = SpatialReference.CreateSpatialReferenceWrapper(srProps);
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }
  }
}
