using ArcGIS.Core.Geometry.Exceptions;
using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// A builder class for constructing <see cref="ArcGIS.Core.Geometry.Segment"/>.
  /// </summary>
  /// <remarks>
  /// Builders are mutable versions of basic geometry classes; they are used to construct new geometry or change the 
  /// extent of existing geometries, and offer significant performance improvements in these scenarios.
  /// </remarks>
  public abstract class SegmentBuilder : CoreObjectsBase
  {
    #region Fields

    private object lockThis = new object();
    #endregion Fields

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="SegmentBuilder"/> class.
    /// </summary>
    internal SegmentBuilder()
      : base() { }
    #endregion Constructors

    #region Non-Public Members
    internal abstract SegmentBuilderType SegmentBuilderType { get; }
    #endregion Non-Public Members

    #region Overriden Methods

    /// <summary>Constructs a <see cref="ArcGIS.Core.Geometry.SegmentBuilder"/> object.</summary> 
    /// <param name="segment">The segment the builder is created from.</param> 
    /// <returns>A builder geometry.</returns> 
    public static SegmentBuilder ConstructSegmentBuilder(Segment segment)
    {
      // The public overload always validates the thread.
      return ConstructSegmentBuilder(segment, true);
    }

    /// <summary>Clones a <see cref="ArcGIS.Core.Geometry.SegmentBuilder"/> object.</summary> 
    /// <param name="segmentBuilder">The segment to be cloned.</param> 
    /// <returns>A new builder geometry.</returns> 
    public static SegmentBuilder Clone(SegmentBuilder segmentBuilder)
    {
      if (segmentBuilder == null)
        throw new ArgumentNullException();

      // Fails with NullGeometryObjectException before the handle is used if no native object
      // exists.
      segmentBuilder.ValidateGeometryCall();

      IntPtr newHandle;
      try
      {
        newHandle = Interop.Unknown.Clone(segmentBuilder.Handle);
      }
      catch (System.Runtime.InteropServices.COMException ce)
      {
        // COM failures from the native clone surface as geometry exceptions rather than
        // COMException.
        throw GeometryExceptionTranslator.TranslateException(ce);
      }

      // The circular flag is read only from elliptic arc builders and passed on, so the clone is
      // rebuilt with the same circular setting; other segment kinds always pass false.
      var circular = false;
      if (segmentBuilder.SegmentBuilderType == SegmentBuilderType.EllipticArc)
        circular = ((EllipticArcBuilder)segmentBuilder).Circular;
      return Utilities.SegmentBuilderFromHandle(newHandle, segmentBuilder.SegmentBuilderType, circular, false);
    }

    /// <summary>
    ///   <para>Gets or sets a spatial reference for xy-domain and z-domain.</para>
    /// </summary>
    /// <value>
    /// <para>If the spatial reference is already set, it may not be updated with an empty instance of Unknown. This is because the behaviour of empty SpatialReference is to just return the spatial reference of the geometry which could vary hence it is not by design to allow this setter.</para>
    /// </value>
    /// <remarks>
    ///   <para>If the spatial reference is specified as a core class then it must have an equal horizontal
    /// and vertical WKID value.</para>
    /// </remarks>
    /// <seealso cref="SpatialReference"/>
    public SpatialReference SpatialReference
    {
      get
      {
        ValidateGeometryCall();
        var properties = new Internal.SpatialReferenceProperties();
        //fill the whole structure
        try
        {
          Internal.Interop.Geometry.GetSpatialReference(_handle, out properties);
        }
        catch (System.Runtime.InteropServices.COMException ce)
        {
          throw GeometryExceptionTranslator.TranslateException(ce);
        }
        // A native result without a value is reported as null, not as an empty reference.
        if (!properties.HasValue)
          return null;
        return SpatialReference.CreateSpatialReferenceWrapper(properties);
      }
      set
      {
        ValidateGeometryCall();
        string xyCoords;
        string zCoords;
        // The reference is split into a compact structure plus separate xy and z coordinate system
        // text for the native call.
        Internal.SpatialReferenceTiny tiny = Internal.Utilities.GetSRTinyAndWkt(value,
          out xyCoords, out zCoords);
        try
        {
          Internal.Interop.Geometry.SetSpatialReference(_handle, tiny, xyCoords, zCoords);
        }
        catch (System.Runtime.InteropServices.COMException ce)
        {
          throw GeometryExceptionTranslator.TranslateException(ce);
        }
      }
    }

    #endregion


    #region Builder methods

    /// <summary>
    /// Returns true when no reference is set yet. An existing reference is kept unless it is
    /// unknown and the incoming one is non-null.
    /// </summary>
    internal bool ShouldSetSpatialReference(SpatialReference sr)
    {
      var currentSr = SpatialReference;
      if (currentSr != null)
      {
        // an existing SR is only replaced when it is unknown and the incoming SR is not null
        var shouldSet = sr != null && currentSr.IsUnknown;
        return shouldSet;
      }
      return true;
    }
    /// <summary>
    /// The new reference is assigned before the points are checked, so if the points disagree, the
    /// InvalidOperationException is thrown after the builder already holds the new reference.
    /// </summary>
    internal void SetSpatialReference(SpatialReference sr, params MapPoint[] points)
    {
      SpatialReference = sr;
      var currentSr = Internal.Utilities.CheckForEqualSpatialReferences(points);
      CheckForEqualSpatialReference(currentSr);
    }

    internal void SetSpatialReference(SpatialReference sr, IEnumerable<MapPoint> points)
    {
      SpatialReference = sr;
      var currentSr = Internal.Utilities.CheckForEqualSpatialReferences(points);
      CheckForEqualSpatialReference(currentSr);
    }

    internal SpatialReference CheckForEqualSpatialReferences(IEnumerable<MapPoint> points)
    {
      var currentSr = Internal.Utilities.CheckForEqualSpatialReferences(points);
      return currentSr;
    }

    internal SpatialReference CheckForEqualSpatialReferences(SpatialReference sr, params MapPoint[] points)
    {
      var currentSr = Internal.Utilities.CheckForEqualSpatialReferences(points);
      return Internal.Utilities.CheckForEqualSpatialReferences(sr, currentSr);
    }

    internal SpatialReference CheckForEqualSpatialReferences(MapPoint pt1, MapPoint pt2)
    {
      // The builder's own reference is listed with both points, so the points must agree with each
      // other and with the builder.
      var srList = new List<SpatialReference> { pt1.SpatialReference, pt2.SpatialReference, SpatialReference };
      return Internal.Utilities.CheckForEqualSpatialReferences(srList);
    }

    internal void CheckForEqualSpatialReference(SpatialReference sr)
    {
      var thisSR = SpatialReference;
      // A missing reference on either side skips the comparison instead of failing.
      if (thisSR == null || sr == null)
        return;
      if (!thisSR.IsEqual(sr, true))
        throw new InvalidOperationException(GeometryResources.SpatialReferenceNotEqual);
    }

    #endregion  Builder methods

    #region Non-public methods

    internal static SegmentBuilder ConstructSegmentBuilder(Segment segment, bool validateThread)
    {
      if (segment == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      // Type tests run in this order and the first match wins; any other segment type raises
      // ArgumentException.
      if (Utilities.IsLineSegment(segment))
        return new LineBuilder((LineSegment)segment, validateThread);
      if (Utilities.IsCubicBezier(segment))
        return new CubicBezierBuilder((CubicBezierSegment)segment, validateThread);
      if (Utilities.IsEllipticArc(segment))
        return new EllipticArcBuilder((EllipticArcSegment)segment, validateThread);

      throw new System.ArgumentException(GeometryResources.UnsupportedGeometryType);
    }

    #endregion

    #region internal methods

    internal static SegmentBuilder CreateSegmentBuilder(IntPtr handle, SegmentBuilderType sbt, bool circular)
    {
      return Utilities.SegmentBuilderFromHandle(handle, sbt, circular, false);
    }
    #endregion
    /// <exclude/>
    /// <summary>
    /// Initializes a handle.
    /// </summary>
    /// <param name="validateThread">if set to <c>true</c> [validate thread].</param>
    /// <remarks>
    /// May be used by custom objects that derive from core objects.
    /// </remarks>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal void InitializeHandle(bool validateThread)
    {
      // With thread validation, creation goes through Construct. Without it, the calling thread
      // becomes the parent thread and the native object is created directly from the class id.
      if (validateThread)
        Construct();
      else
      {
        this._parentThreadID = Interop.GetCurrentThreadId();
        this._handle = Interop.CreateObject(GetCLSID());
        // Sweeping runs only after the new handle is stored.
        Interop.SweepReleaseList();
      }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void ValidateGeometryCall()
    {
      // A zero handle means no native object was created or it has been released.
      if (_handle == IntPtr.Zero)
        throw new NullGeometryObjectException();
      ValidateCall();
    }
  }
}
