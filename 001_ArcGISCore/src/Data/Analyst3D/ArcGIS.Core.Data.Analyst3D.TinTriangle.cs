using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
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
  /// Wraps one triangle of a TIN through a native handle; every measurement is computed natively
  /// and COM errors are turned into the library's exceptions.
  /// </summary>
  public sealed class TinTriangle : ArcGIS.Core.Data.Analyst3D.TinElement
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // An empty GUID is returned, the same as for TinNode.
      return Guid.Empty;
    }

    /// <summary>
    /// Get the element's type.
    /// </summary>
    // (derived class must implement and return the true element type)
    public override TinElementType ElementType
    {
      get
      {
        return TinElementType.Triangle;
      }
    }

    /// <summary>
    /// Get the number of nodes for this element
    /// </summary>
    /// <returns>An integer indicating the number or nodes</returns>
    // always 3 (trianlge is a 3-sided element)
    public override int NodeCount
    {
      get
      {
        // The count is fixed at three and does not check whether the triangle is empty.
        return 3;
      }
    }

    /// <summary>
    /// Gets the length of the triangle perimeter.
    /// </summary>
    /// <returns>A double precision value for the perimeter of the shape</returns>
    public override double Length 
    {
      get
      {
        ValidateCall();
        double dLength = 0.0;
        try
        {
          // This is the planar perimeter; Length3D also takes the z differences into account.
          dLength = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetPerimeter(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return dLength;
      }
    }


    /// <summary>
    /// Gets the 3D length of the triangle perimeter.
    /// </summary>
    /// <returns>A double precision value for the perimeter of the triangle in 3D space</returns>
    public double Length3D
    {
      get
      {
        ValidateCall();
        double dLength = 0.0;
        try
        {
          dLength = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetPerimeter3D(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return dLength;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this is an empty triangle
    /// </summary>
    public override bool IsEmpty
    {
      get
      {
        ValidateCall();
        bool isEmpty = false;
        try
        {
          isEmpty = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_IsEmpty(_handle);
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
    /// Gets the tag value of the triangle
    /// </summary>
    /// <returns>The tag value of the triangle. A numeric value for classification, domain, or pick lists </returns>
    /// <remarks> Technically, the tag value is an attribute value. It is captured
    /// on the triangle at TIN creation. </remarks>
    public override int TagValue
    {
      get
      {
        ValidateCall();

        int result = 0;
        try
        {
          result = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetTagValue(_handle);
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
    /// Gets the 2D area of the triangle
    /// </summary>
    /// <returns>A double precision value for area</returns>
    public double Area
    {
      get
      {
        ValidateCall();
        double area = 0.0;
        try
        {
          area = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetArea(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return area;
      }
    }

    /// <summary>
    /// Gets the 3D area of a triangle
    /// </summary>
    /// <returns>A double precision value for the area of the input triangle.</returns>
    public double Area3D
    {
      get
      {
        ValidateCall();
        double area3D = 0.0;
        try
        {
          area3D = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetArea3D(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return area3D;
      }
    }

    /// <summary>
    /// Gets the slope aspect in degrees.
    /// </summary>
    /// <returns>A double precision result representing the slope aspect of the triangle in degrees</returns>
    /// <remarks>Aspect is measured in degrees clockwise from north, starting at 0 to 360. Aspect in degrees is 
    ///   converted to radians according to conventional mathematics.</remarks>
    public double Aspect
    {
      get
      {
        ValidateCall();
        double degrees = 0.0;
        try
        {
          // The value is passed through unchanged from the native call, with no conversion or
          // normalisation.
          degrees = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetAspect(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return degrees;
      }
    }

    /// <summary>
    /// Gets the approximate intensity based on the slope and aspect of the TIN triangle.
    /// </summary>
    /// <returns>A double precision result representing the intensity of the triangle</returns>
    /// <remarks>The resulting values are zero where the triangle faces away from the light source Values closer to 1 indicate steeper slopes towards the light source.</remarks>
    public double Intensity
    {
      get
      {
        ValidateCall();
        double dIntensity = 0.0;
        try
        {
          dIntensity = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetIntensity(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return dIntensity;
      }
    }

    /// <summary>
    /// Gets the slope value in degrees
    /// </summary>
    /// <returns>A double precision result representing the slope in degrees</returns>
    public double Slope
    {
      get
      {
        ValidateCall();
        double dSlope = 0.0;
        try
        {
          dSlope = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetSlope(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return dSlope;
      }
    }

    /// <summary>
    /// Gets the slope value in percent
    /// </summary>
    /// <returns>A double precision result representing the slope in percent</returns>
    public double SlopePercent
    {
      get
      {
        ValidateCall();
        double dSlopePct = 0.0;
        try
        {
          dSlopePct = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetSlopePercent(_handle);
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return dSlopePct;
      }
    }

    /// <summary>
    /// Gets the normal present for this triangle
    /// </summary>
    /// <returns>A Coordinate3D representing the normal to the triangle plane</returns>
    public Coordinate3D GetNormal()
    {
      ValidateCall();
      try
      {
        // The native normal is returned as it is and is not scaled; use GetUnitNormal when length
        // one is needed.
        return ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetNormal(_handle);
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the unit normal present for this triangle
    /// </summary>
    /// <returns>A Coordinate3D representing the normal to the triangle plane</returns>
    public Coordinate3D GetUnitNormal()
    {
      ValidateCall();
      try
      {
        return ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetUnitNormal(_handle);
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Get's whether the element geometry is within the data area of the TIN.
    /// </summary>
    /// <returns>True if this element is inside the TIN data area</returns>
    public override bool IsInsideDataArea
    {
      get
      {
        ValidateCall();
        bool isInside = false;
        try
        {
          isInside = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_IsInsideDataArea(_handle);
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
    /// Gets whether the current TIN element geometry is within the supplied extent
    /// </summary>
    /// <returns>True if the element is inside the supplied extent and false if not</returns>
    /// <remarks>Return false if the TIN element is empty or the input extent is empty</remarks>
    public override bool IsInsideExtent(Envelope extent)
    {
      ValidateCall();
      // ValidateCall runs before the null check, as it does in TinNode.
      if (extent is null)
        throw new ArgumentNullException(nameof(extent));

      // An empty extent returns false without a native call.
      if (extent.IsEmpty)
        return false;

      bool bInside = false;
      try
      {
        bInside = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_IsInsideExtent(_handle, extent.ToXml());
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      return bInside;
    }

    /// <summary>
    /// Gets whether any of the triangle's Z-values are void
    /// </summary>
    /// <returns>true if the any of the element's z-values is void, false otherwise</returns>
    /// <remarks>Similar to <see cref=" ArcGIS.Core.Data.Geometry.HasZ"/></remarks>
    public override bool HasVoidZ
    {
      get
      {
        ValidateCall();
        bool hasVoid = false;
        try
        {
          hasVoid = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_HasVoidZ(_handle);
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
    /// Gets the element nodes
    /// </summary>
    /// <returns>An <see cref="ArcGIS.Core.Data.Analyst3D.TinNode"/> node list</returns>
    /// <remarks>A <see cref="ArcGIS.Core.Data.Analyst3D.TinNode"/> construction is relatively light weight</remarks>
    public IReadOnlyList<TinNode> Nodes
    {
      get
      {
        ValidateCall();
        try
        {
          IntPtr[] pHandles = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetNodes(_handle);

          // A null handle array gives an empty list, so ToPolygon's count check also covers this
          // case.
          if (pHandles == null)
            return new List<TinNode>(0).AsReadOnly();

          List<TinNode> nodes = new(pHandles.Length);
          for (int i = 0; i < pHandles.Length; i++)
          {
            IntPtr pNode = pHandles[i];
            if (pNode != IntPtr.Zero)
            {
              // Nodes are created without an index, so they get the default of -1.
              TinNode node = new(pNode);
              nodes.Add(node);
            }
          }
          return nodes.AsReadOnly();
        }
        catch (COMException ex)
        {
          // convert into a proper exception
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets the element edges
    /// </summary>
    /// <returns>An <see cref="ArcGIS.Core.Data.Analyst3D.TinEdge"/> edge list</returns>
    /// <remarks>A <see cref=" ArcGIS.Core.Data.Analyst3D.TinEdge"/> construction is relatively light weight</remarks>
    public IReadOnlyList<TinEdge> Edges
    {
      get
      {
        ValidateCall();
        try
        {
          IntPtr[] pHandles = ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetEdges(_handle);
          if (pHandles == null)
            return new List<TinEdge>(0).AsReadOnly();

          List<TinEdge> edges = new(pHandles.Length);
          for (int i = 0; i < pHandles.Length; i++)
          {
            IntPtr pEdge = pHandles[i];
            if (pEdge != IntPtr.Zero)
            {
              // Edges are created without an index, unlike those returned by
              // TinNode.GetIncidentEdges.
              TinEdge edge = new(pEdge);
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
    }

    /// <summary>
    /// Gets the triangle as a closed polygon
    /// </summary>
    /// <returns></returns>
    public Polygon ToPolygon()
    {
      ValidateCall();
      Polygon? poly = null;
      try
      {
        // Nodes is a getter that makes a native call and builds new wrappers, so this check and
        // the loop below each fetch the nodes again. If the count is not three, no polygon is
        // built and null is returned.
        if (Nodes?.Count == 3)
        {
          SpatialReference sr = null;
          List<MapPoint> nodePts = new ();
          foreach ( var node in Nodes)
          {
            nodePts.Add(node.ToMapPoint());
          }

          if (nodePts.Count > 0)
          {
            // The ring is closed by repeating the first point, so a triangle becomes four points,
            // for example A, B, C, A.
            nodePts.Add(nodePts[0]); // close the polygon
            // The spatial reference of the first node is used for the whole polygon.
            sr = nodePts[0].SpatialReference;
          }

          poly = PolygonBuilderEx.CreatePolygon(nodePts, sr);

        }
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      return poly;
    }

    /// <summary>
    /// Gets the geometric centroid of the triangle
    /// </summary>
    public MapPoint GetCentroid()
    {
      ValidateCall();

      MapPoint? ptCtd = null;
      try
      {
        Internal.Geometry.Coordinate coordinate;
        Internal.SpatialReferenceProperties srProps = new ();
        double dX, dY, dZ;
        ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetCentroid(_handle, out dX, out dY,out dZ, out srProps);

        // a NaN z value means the centroid has no z
        if (double.IsNaN(dZ))
          coordinate = new Internal.Geometry.Coordinate(dX, dY);
        else
          coordinate = new Internal.Geometry.Coordinate(dX, dY, dZ);

        SpatialReference sr = SpatialReference.CreateSpatialReferenceWrapper(srProps);

        ptCtd = new MapPoint(coordinate, sr);
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      return ptCtd;
    }

    /// <summary>
    /// Gets the circumcircle of the triangle.
    /// </summary>
    /// <returns></returns>
    public EllipticArcSegment GetCircumCircle()
    {
      ValidateCall();

      EllipticArcSegment? circumCircle = null;
      try
      {
        (var circumCenter, double dRadius) = GetCircumCircleParts();
        // Only the 2D centre is used, so any z on the circumcentre is dropped and the circle lies
        // flat in the TIN's spatial reference.
        circumCircle = EllipticArcBuilderEx.CreateCircle(circumCenter.Coordinate2D,dRadius,ArcOrientation.ArcClockwise,circumCenter.SpatialReference as SpatialReference);


      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      return circumCircle;
    }

    /// <summary>
    /// Gets the points on the triangle within a supplied z-range. Up to 10 points will be returned.
    /// </summary>
    /// <param name="minZ">The minimum z</param>
    /// <param name="maxZ">The maximum z</param>
    public IReadOnlyList<Coordinate3D> GetPointsBetweenZs(double minZ, double maxZ) 
    {
      ValidateCall();
      // NaN bounds are rejected before any native call, but the code does not check that minZ is
      // less than or equal to maxZ.
      if(double.IsNaN(minZ) || double.IsNaN(maxZ))
        throw new ArgumentException(ArcGIS.Core.Geometry.GeometryResources.DoubleArgumentIsNaN);

      // The native call fills at most this many coordinates into a buffer allocated here, so at
      // most ten points are ever returned.
      const int count = 10;

      Coordinate3D[] coords = new Coordinate3D[count];
      try
      {
        int actualCount = 0;
        ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_QueryElevationBand(_handle, minZ, maxZ, count, coords, out actualCount);

        // The array is cut down to the number of points actually filled, so unused default entries
        // are never returned; for example, 4 filled out of 10 gives a list of 4.
        if(actualCount < count) 
          Array.Resize(ref coords, actualCount);

        return coords.ToList();
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the adjacent triangles, if any
    /// </summary>
    /// <returns>TinTrinagle list (empty if none found)</returns>
    /// <remarks>Adjacent triangles share a common edge</remarks>
    public IReadOnlyList<TinTriangle> GetAdjacentTriangles()
    {
      ValidateCall();
      try
      {
        IntPtr[] pHandles;
        int[] indices;
        ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetAdjacentTriangles(_handle, out pHandles, out indices);
        

        if(pHandles == null)
          return new List<TinTriangle>(0).AsReadOnly();

        int nElems = pHandles.Length;
        List<TinTriangle> adjacentList = new(nElems);
        for(int i = 0; i < nElems; i++)
        {
          IntPtr pElem = pHandles[i];
          int index = indices[i];
          // A triangle is included only when its handle is not zero and its index is above zero,
          // so slots for missing neighbours are left out.
          if (pElem != IntPtr.Zero && index > 0)
          {
            TinTriangle elem = new TinTriangle(pElem, indices[i]);
            adjacentList.Add(elem);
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
    /// Gets the indices of the adjacent triangles for this feature in this TIN, if any
    /// </summary>
    /// <returns>An integer list (empty if not found)</returns>
    /// <remarks>Adjacent triangles share a common edge</remarks>
    public IReadOnlyList<int> GetAdjacentTriangleIndices()
    {
      ValidateCall();
      try
      {
        int[] indices;
        // A separate native call returns only the indices, without building any handles.
        ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetAdjacentTriangleIndices(_handle, out indices);

        if (indices == null)
          return new List<int>(0).AsReadOnly();

        int nElems = indices.Length;
        List<int> indexList = new List<int>(nElems);
        for (int i = 0; i < nElems; i++)
        {
          int index = indices[i];
          // Only positive indices are kept, the same filter that GetAdjacentTriangles applies to
          // its index check.
          if (index > 0)
            indexList.Add(index);
        }
        return indexList.AsReadOnly();
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    internal TinTriangle(IntPtr handle, int index = -1)
      : base(handle,index)
    {
      
    }

    internal (MapPoint, double) GetCircumCircleParts()
    {
      ValidateCall();

      try
      {
        Internal.Geometry.Coordinate coordinate;
        Internal.SpatialReferenceProperties srProps = new ();
        double dX, dY, dZ, dRadius;
        ArcGIS.Core.Internal.Interop.TinTriangle.TinTriangle_GetCircumCircle(_handle, out dX, out dY, out dZ,out dRadius, out srProps);

        // A NaN z gives a 2D centre, as in GetCentroid.
        if (double.IsNaN(dZ))
          coordinate = new Internal.Geometry.Coordinate(dX, dY);
        else
          coordinate = new Internal.Geometry.Coordinate(dX, dY, dZ);

        SpatialReference sr = SpatialReference.CreateSpatialReferenceWrapper(srProps);
        // The radius is passed back unchanged from the native call, in the units of the TIN's
        // spatial reference.
        return (new MapPoint(coordinate, sr), dRadius);
      }
      catch (COMException ex)
      {
        // convert into a proper exception
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }
  }
}
