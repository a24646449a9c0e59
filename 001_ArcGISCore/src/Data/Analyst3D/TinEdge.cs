using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace ArcGIS.Core.Data.Analyst3D
{
  /// <summary>
  /// Represents the edge line (link) that connects two <see cref="TinNode"/> in a <see cref="TinElement"/>.
  /// </summary>
  public sealed class TinEdge : TinElement
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // An empty GUID is returned, so this type exposes no class identifier of its own.
      return Guid.Empty;
    }

    /// <summary>The <see cref="TinElementType"/>.</summary>
    public override TinElementType ElementType
    {
      get { return TinElementType.Edge; }
    }

    /// <summary>Gets the number of nodes in the element.</summary>
    public override int NodeCount => 2;

    /// <summary>
    /// <para>Gets the length of the edge in 2D.</para>
    /// </summary>
    public override double Length
    {
      get
      {
        ValidateCall();
        try
        {
          // This is the planar length from X and Y only; Length3D also counts the change in Z, so
          // on a sloped edge it is the larger of the two.
          return ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetLength(_handle);
        }
        catch (COMException ex)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// <para>Gets the length of the edge in 3D</para>
    /// </summary>
    public double Length3D
    {
      get
      {
        ValidateCall();
        try
        {
          return ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetLength3D(_handle);
        }
        catch (COMException ex)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
      }
    }

    ///<summary>
    ///Indicates whether the <see cref="TinElement"/> is empty.
    ///</summary>
    public override bool IsEmpty
    {
      get
      {
        ValidateCall();
        try
        {
          return ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_IsEmpty(_handle);
        }
        catch (COMException ex)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
      }
    }

    ///<summary>
    ///Gets the angle in degrees of the edge relative to the positive X axis.
    ///</summary>
    public double Azimuth
    {
      get
      {
        ValidateCall();
        try
        {
          return ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetAzimuth(_handle);
        }
        catch (COMException ex)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
      }
    }

    /// <summary>
    ///Returns the <see cref="TinEdgeType"/>.
    /// </summary>
    public TinEdgeType EdgeType
    {
      get
      {
        ValidateCall();
        int edgeType = 0;
        try
        {
          edgeType = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetEdgeType(_handle);
        }
        catch (COMException ex)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        // The native integer is cast without checking, so a value that TinEdgeType does not define
        // passes through as an unnamed enum value.
        return (TinEdgeType)edgeType;
      }
    }

    ///<summary>
    ///Gets the tag value of the edge.
    ///</summary>
    public override int TagValue
    {
      get
      {
        ValidateCall();
        int tagValue = 0;
        try
        {
          // Reads through Handle where the other members use _handle; both refer to the same
          // native edge.
          tagValue = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetTagValue(this.Handle);
        }
        catch (COMException ex)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return tagValue;
      }
    }

    ///<summary>
    ///Specifies whether the triangle surface can be interpolated.
    ///</summary>
    public override bool IsInsideDataArea
    {
      get
      {
        ValidateCall();
        bool isInsideDataArea = false;
        try
        {
          isInsideDataArea = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_IsInsideDataArea(_handle);
        }
        catch (COMException ex)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return isInsideDataArea;
      }
    }

    ///<summary>
    ///Determines if the triangle touches the given extent.
    ///</summary>
    /// <param name="extent">An <see cref="Envelope"/>. If empty the return value will be false.</param>
    /// <exception cref="System.ArgumentNullException"><paramref name="extent"/> is null</exception>
    public override bool IsInsideExtent(Envelope extent)
    {
      ValidateCall();
      // The null check comes after ValidateCall, so a disposed edge reports as invalid even when
      // it is also given a null extent.
      if (extent is null)
        throw new ArgumentNullException(nameof(extent));

      // An empty envelope returns false here and is never serialized or sent to native code.
      if (extent.IsEmpty)
        return false;

      bool intersect = false;
      try
      {
        // The extent crosses the interop boundary as XML, so the envelope is serialized on every
        // call.
        intersect = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_IsInsideExtent(_handle, extent.ToXml());
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      return intersect;
    }

    ///<summary>
    ///Indicates whether the triangle contains one or more <see cref="TinVoidType.IsTinVoidVariable"/> nodes.
    ///</summary>
    public override bool HasVoidZ
    {
      get
      {
        ValidateCall();
        bool hasVoidZ = false;
        try
        {
          hasVoidZ = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_HasVoidZ(_handle);
        }
        catch (COMException ex)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
        return hasVoidZ;
      }
    }

    /// <summary>
    /// Gets the <see cref="TinNode"/> list for the <see cref="TinEdge"/>.
    /// </summary>
    public IReadOnlyList<TinNode> Nodes
    {
      get
      {
        ValidateCall();
        try
        {
          var nativeNodes = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetNodes(_handle);
          // A null native array yields an empty read-only list, so callers never get null back
          // from this property.
          if (nativeNodes is null)
            return new List<TinNode>(0).AsReadOnly();

          // The list is sized to the native array, but zero pointers are skipped, so it may end up
          // holding fewer than two nodes.
          List<TinNode> tinNodes = new List<TinNode>(nativeNodes.Length);
          for (int i = 0; i < nativeNodes.Length; i++)
          {
            var nativeNode = nativeNodes[i];
            // A zero entry has no node behind it and is left out rather than wrapped.
            if (nativeNode != nint.Zero)
            {
              var managedTinNode = new TinNode(nativeNode);
              tinNodes.Add(managedTinNode);
            }
          }

          // Each read builds new TinNode wrappers, so repeated reads give separate objects for the
          // same nodes.
          return tinNodes.AsReadOnly();
        }
        catch (COMException ex)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Converts the <see cref="TinEdge"/> into a <see cref="Polyline"/>.
    /// </summary>
    /// <returns>Returns a <see cref="Polyline"/>.</returns>
    public Polyline ToPolyline()
    {
      ValidateCall();
      Polyline polyline = null;

      try
      {
        var tinNodes = this.Nodes;
        // A line is built only when both end nodes are present; with any other count the method
        // returns null instead of throwing.
        if (tinNodes is not null && tinNodes.Count == 2)
        {
          // The first node is the start of the line, so the polyline has the same direction as the
          // edge's node order.
          var fromMapPoint = tinNodes[0].ToMapPoint();
          var toMapPoint = tinNodes[1].ToMapPoint();

          // The line takes the spatial reference of its first point; the second point is assumed
          // to share it.
          var sr = fromMapPoint.SpatialReference;
          polyline = PolylineBuilderEx.CreatePolyline(new LineSegment(fromMapPoint, toMapPoint, sr, false));
        }
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }

      return polyline;
    }

    /// <summary>
    /// Gets the neighbouring <see cref="TinEdge"/> that lies across two <see cref="TinTriangle"/> in a <see cref="Tin"/>.
    /// </summary>
    /// <returns>Returns <see langword="null" /> if the edge is the boundary edge of the <see cref="Tin"/>.</returns>
    public TinEdge GetNeighbor()
    {
      ValidateCall();
      TinEdge tinNeighborEdge = null;

      try
      {
        var nativePointer = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetNeighbor(_handle);
        // A zero pointer means there is no edge across, as on the outer boundary, so the result
        // stays null.
        if (nativePointer != nint.Zero)
        {
          tinNeighborEdge = new TinEdge(nativePointer);
        }
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }

      return tinNeighborEdge;
    }

    /// <summary>
    /// Gets the neighbouring <see cref="TinEdge"/> that lies across two <see cref="TinTriangle"/> in a <see cref="Tin"/>.
    /// </summary>
    /// <returns>Returns <see langword="null" /> if the edge is the boundary edge of the <see cref="Tin"/>.</returns>
    [Obsolete("This method is obsolete. Use the GetNeighbor method instead.")]
    public TinEdge GeNeighbor()
    {
      // Kept only as an alias of GetNeighbor for callers that use the misspelled name.
      return GetNeighbor();
    }

    /// <summary>
    /// Gets the next edge counter-clockwise within the triangle bounded by this edge.
    /// </summary>
    /// <returns>Returns the next counter clockwise edge.</returns>
    public TinEdge GetNextCounterClockwiseEdge()
    {
      ValidateCall();

      TinEdge nextCCW = null;
      try
      {
        // A zero pointer leaves the result null, as with the other edge walks below.
        var nativePointer = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetGetNextCCW(_handle);
        if (nativePointer != nint.Zero)
        {
          nextCCW = new TinEdge(nativePointer);
        }
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      return nextCCW;
    }

    /// <summary>
    /// Gets the next edge clockwise within the triangle bounded by this edge.
    /// </summary>
    /// <returns>Returns the next clockwise edge.</returns>
    public TinEdge GetNextClockwiseEdge()
    {
      ValidateCall();

      TinEdge nextCW = null;
      try
      {
        var nativePointer = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetNextCW(_handle);
        if (nativePointer != nint.Zero)
        {
          nextCW = new TinEdge(nativePointer);
        }
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      return nextCW;
    }

    /// <summary>
    /// Gets the next edge in the triangle.
    /// </summary>
    /// <returns>Returns the next edge in the triangle.</returns>
    public TinEdge GetNextEdgeInTriangle()
    {
      ValidateCall();

      TinEdge nextInTriangle = null;
      try
      {
        var nativePointer = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetNextInTriangle(_handle);
        if (nativePointer != nint.Zero)
        {
          nextInTriangle = new TinEdge(nativePointer);
        }
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      return nextInTriangle;
    }

    /// <summary>
    /// Gets the previous edge in the triangle.
    /// </summary>
    /// <returns>Returns the previous edge in the triangle.</returns>
    public TinEdge GetPreviousEdgeInTriangle()
    {
      ValidateCall();

      TinEdge prevInTriangle = null;
      try
      {
        var nativePointer = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetPreviousInTriangle(_handle);
        if (nativePointer != nint.Zero)
        {
          prevInTriangle = new TinEdge(nativePointer);
        }
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      return prevInTriangle;
    }

    ///<summary>
    ///Gets the left <see cref="TinTriangle"/>.
    ///</summary>
    /// <remarks>
    ///Returns <see langword="null" /> if the edge is the boundary of the <see cref="Tin"/>.
    /// </remarks>
    public TinTriangle LeftTriangle
    {
      get
      {
        ValidateCall();
        TinTriangle leftTriangle = null;

        try
        {
          var nativePointer = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetLeftTriangle(_handle);
          // A boundary edge has a triangle on one side only, so the missing side comes back as a
          // zero pointer and maps to null.
          if (nativePointer != nint.Zero)
          {
            leftTriangle = new TinTriangle(nativePointer);
          }
        }
        catch (COMException ex)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }

        return leftTriangle;
      }
    }

    ///<summary>
    ///Gets the right <see cref="TinTriangle"/>.
    ///</summary>
    /// <remarks>
    ///Returns <see langword="null" /> if the edge is the boundary of the <see cref="Tin"/>.
    /// </remarks>
    public TinTriangle RightTriangle
    {
      get
      {
        ValidateCall();
        TinTriangle rightTriangle = null;

        try
        {
          var nativePointer = ArcGIS.Core.Internal.Interop.TinEdge.TinEdge_GetRightTriangle(_handle);
          // Same as LeftTriangle: for a boundary edge at most one of the two sides is non-null.
          if (nativePointer != nint.Zero)
          {
            rightTriangle = new TinTriangle(nativePointer);
          }
        }
        catch (COMException ex)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ex);
        }

        return rightTriangle;
      }
    }

    //***********************************************************************
    // Internal
    //***********************************************************************
    internal TinEdge(nint handle, int index = -1) : base(handle, index) { }
  }
}
