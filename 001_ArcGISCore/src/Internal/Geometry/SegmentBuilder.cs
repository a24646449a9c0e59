using System;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry.Exceptions;
using System.Linq;
using ArcGIS.Core.Internal.Geometry;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Geometry
{
  /// <summary>
  /// Represents a geometry primitive that are components of multipart features, such as
  /// polylines and polygons.
  /// </summary>
  /// <remarks>
  /// <para>This type is not garbage collected. That is, its resources are not freed automatically by the runtime. You must call <see cref="ArcGIS.Core.Geometry.Geometry.Dispose()"/> to free its resources.</para>
  /// </remarks>
  public abstract class SegmentBuilder : CoreObjectsBase
  {
    /// <summary>
    /// Gets or sets the spatial reference associated with this segment builder
    /// </summary>
    public ArcGIS.Core.Geometry.SpatialReference SpatialReference
    {
      get
      {
        ValidateGeometryCall();

        SpatialReferenceProperties srProps;
        try
        {
          Interop.Geometry.GetSpatialReference(_handle, out srProps);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }

        // A builder with no spatial reference reports null instead of an empty wrapper.
        if (!srProps.HasValue)
          return null;

        return ArcGIS.Core.Geometry.SpatialReference.CreateSpatialReferenceWrapper(srProps);
      }
      set
      {
        ValidateGeometryCall();

        string wkt;
        string verticalWkt;
        var srTiny = Utilities.GetSRTinyAndWkt(value, out wkt, out verticalWkt);

        try
        {
          // Translation to the native forms happens before the try, so only the native set call's
          // COMException is translated.
          Interop.Geometry.SetSpatialReference(_handle, srTiny, wkt, verticalWkt);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets the type of a segment builder instance: <see cref="ArcGIS.Core.Geometry.SegmentBuilderType"/>.
    /// </summary>
    internal abstract SegmentBuilderType SegmentBuilderType { get; }

    /// <summary>
    /// Constructs a segment builder from the given segment
    /// </summary>
    /// <param name="segment">A segment to be used to create a builder</param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentNullException">Thrown when passed in segment is null</exception>
    /// <exception cref="System.ArgumentException">Thrown when passed in segment is not supported/recognized</exception>
    public static SegmentBuilder ConstructSegmentBuilder(Segment segment)
    {
      return ConstructSegmentBuilder(segment, true);
    }

    /// <summary>
    /// Create a clone of the SegmentBuilder.
    /// </summary>
    /// <param name="segmentBuilder">The SegmentBuilder to be cloned</param>
    /// <returns>A duplicate of the SegmentBuilder</returns>
    public static SegmentBuilder Clone(SegmentBuilder segmentBuilder)
    {
      if (segmentBuilder == null)
        throw new System.ArgumentNullException();

      segmentBuilder.ValidateGeometryCall();
      IntPtr outHandle;
      try
      {
        outHandle = Interop.Unknown.Clone(segmentBuilder.Handle);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      // The circular flag applies only to elliptic arcs. It is read from the source so the clone
      // is rebuilt as the same kind of arc; every other type passes false.
      bool circular = false;
      if (segmentBuilder.SegmentBuilderType == SegmentBuilderType.EllipticArc)
        circular = ((EllipticArcBuilder)segmentBuilder).Circular;
      return Utilities.SegmentBuilderFromHandle(outHandle, segmentBuilder.SegmentBuilderType, circular, false);
    }

    /// <summary>
    /// Returns true when the builder has no reference yet, or when its reference is unknown and sr
    /// is non-null. An existing known reference is never replaced, and null never replaces an
    /// existing reference.
    /// </summary>
    internal bool ShouldSetSpatialReference(SpatialReference sr)
    {
      SpatialReference current = SpatialReference;
      if (current != null && (sr == null || !current.IsUnknown))
        return false;
      return true;
    }
    /// <summary>
    /// The reference is assigned before the points are compared with it. A mismatch throws
    /// InvalidOperationException with the new reference already set.
    /// </summary>
    internal void SetSpatialReference(SpatialReference sr, params MapPoint[] points)
    {
      this.SpatialReference = sr;
      var srCurrent = Utilities.CheckForEqualSpatialReferences(points);
      CheckForEqualSpatialReference(srCurrent);
    }
    internal void SetSpatialReference(SpatialReference sr, IEnumerable<MapPoint> points)
    {
      this.SpatialReference = sr;
      var srCurrent = Utilities.CheckForEqualSpatialReferences(points);
      CheckForEqualSpatialReference(srCurrent);
    }
    internal SpatialReference CheckForEqualSpatialReferences(IEnumerable<MapPoint> points)
    {
      return Utilities.CheckForEqualSpatialReferences(points);
    }
    internal SpatialReference CheckForEqualSpatialReferences(SpatialReference sr, params MapPoint[] points)
    {
      var srCurrent = Utilities.CheckForEqualSpatialReferences(points);
      return Utilities.CheckForEqualSpatialReferences(sr, srCurrent);
    }
    internal SpatialReference CheckForEqualSpatialReferences(MapPoint pt1, MapPoint pt2)
    {
      // The builder's own reference is included in the set compared with both points.
      return Utilities.CheckForEqualSpatialReferences(new List<SpatialReference> { pt1.SpatialReference, pt2.SpatialReference, this.SpatialReference });
    }
    internal void CheckForEqualSpatialReference(SpatialReference sr)
    {
      // If either side has no reference, there is nothing to compare and the call returns without
      // checking.
      SpatialReference current = SpatialReference;
      if (current == null || sr == null)
        return;
      if (!current.IsEqual(sr, true))
        throw new InvalidOperationException(GeometryResources.SpatialReferenceNotEqual);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ValidateGeometryCall()
    {
      // A released or never-created handle is reported as NullGeometryObjectException before the
      // thread check in ValidateCall runs.
      if (_handle == System.IntPtr.Zero)
        throw new NullGeometryObjectException();
      ValidateCall();
    }
    internal SegmentBuilder() { }

    /// <summary>
    /// Line segments are tested first, then cubic Beziers, then elliptic arcs. Any other segment
    /// type throws ArgumentException.
    /// </summary>
    internal static SegmentBuilder ConstructSegmentBuilder(Segment segment, bool validateThread)
    {
      if (segment == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
      if (Utilities.IsLineSegment(segment))
        return new LineBuilder((LineSegment)segment, validateThread);
      if (Utilities.IsCubicBezier(segment))
        return new CubicBezierBuilder((CubicBezierSegment)segment, validateThread);
      if (Utilities.IsEllipticArc(segment))
        return new EllipticArcBuilder((EllipticArcSegment)segment, validateThread);

      throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
    }
    internal static SegmentBuilder CreateSegmentBuilder(System.IntPtr handle, SegmentBuilderType sbt, bool circular)
    {
      return Utilities.SegmentBuilderFromHandle(handle, sbt, circular, false);
    }
    /// <summary>
    /// Creates the underlying object of this builder.
    /// </summary>
    /// <param name="validateThread">True to validate the calling thread.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal void InitializeHandle(bool validateThread)
    {
      // With validation, Construct does the set-up. Otherwise, the creating thread is recorded
      // before the native object is created from GetCLSID and the release list is swept.
      if (validateThread)
        Construct();
      else
      {
        _parentThreadID = Interop.GetCurrentThreadId();
        _handle = Interop.CreateObject(GetCLSID());
        Interop.SweepReleaseList();
      }
    }
  }
}
