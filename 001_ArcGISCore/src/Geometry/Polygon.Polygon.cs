using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// A polygon geometry defines one or more rings. Each ring is an ordered collection of segments defining a closed area.
  /// </summary>
  /// <remarks><para>The ArcGIS.Core.Geometry.Polygon area is determined by the ordering of the points defining the polygon segments. The direction is important and can be examined using the instance <c>Area</c> property.</para>
  /// <para>The Polygon is considered a collection of rings (each composed of segments), where the segments make the closed area - consisting of zero or more interior rings and one or more exterior rings.</para>
  /// <para>Each ring is closed in that the last <c>MapPoint</c> in the final segment is equal to the start <c>MapPoint</c> in the first segment of the ring. All segments, whether linear or curve segments are tangentially continuous. </para>
  /// <para><c>IsKnownSimple</c> is true when there is no apparent self-intersection associated with the <c>Polygon</c>.</para></remarks>
  public sealed class Polygon : Multipart
  {
    /// <summary>
    /// NaN marks the area as not yet computed, since any real value, including zero or a negative
    /// one, is a valid area.
    /// </summary>
    private double _area = Double.NaN;

    /// <summary>
    /// -1 marks the count as not yet computed; any non-negative value is a cached result.
    /// </summary>
    private int _extRingCount = -1;

    internal Polygon(bool isRecycling = false)
      : base(null, null, false)
    {
      _isRecycling = isRecycling;
    }

    internal Polygon(byte[] buffer, SpatialReferenceProperties srProps)
      : base(buffer, srProps)
    {
    }

    internal Polygon(byte[] buffer, SpatialReference sr, bool knownSimple)
      : base(buffer, sr, knownSimple)
    {
    }

    /// <summary>Used only for batch builders (from handle)</summary>
    internal Polygon(System.IntPtr handle, SpatialReference sr = null)
      : base(handle, sr)
    {
    }

    /// <summary>
    /// Gets the geometry type.
    /// </summary>
    /// <value>The geometry type.</value>
    public override GeometryType GeometryType => GeometryType.Polygon;

    internal override CoreObjectsBase ToCoreObjectsBase()
    {
      return new PolygonBuilder(this);
    }

    internal override CoreObjectsBase ToCoreObjectsBase(bool validateThread)
    {
      return new PolygonBuilder(this, validateThread);
    }

    /// <summary>
    /// Gets the area of the geometry.
    /// </summary>
    /// <remarks>
    /// Area of a polygon geometry is dependent on the segment orientation of the individual rings comprising the geometry.
    /// The direction of the area, whether positive(clockwise orientation) or negative(counter-clockwise orientation),
    /// is also dependent on the existence of a spatial reference. If the geometry has a defined spatial reference,
    /// exterior rings will have a positive area measure. If the geometry has an undefined spatial reference,
    /// holes have a positive measure.
    /// </remarks>
    public override double Area
    {
      // The area is computed outside the lock with an unknown spatial reference and cached once;
      // the first stored value wins if threads race.
      get
      {
        // get cached value
        lock (lockThis)
        {
          if (!double.IsNaN(_area))
          {
            return _area;
          }
        }

        // compute the value
        double area;
        try
        {
          // The native handle is created with an unknown spatial reference, so the sign follows
          // the undefined-reference orientation rule described above.
          using var sourceGeom = GeometryHandle.CreateWithUnknownSR(this);
          area = ArcGIS.Core.Internal.Interop.GeometryEngine.GEArea(sourceGeom.GetIntPtr());
        }
        catch (COMException COMex)
        {
          // Native COM failures are turned into the library's geometry exceptions so callers never
          // see a raw COMException.
          throw GeometryExceptionTranslator.TranslateException(COMex);
        }

        double doubleArea;
        lock (lockThis)
        {
          // don't overwrite the value if it's there - we're caching what was read from native
          if (double.IsNaN(_area))
          {
            _area = area;
          }
          doubleArea = _area;
        }

        return doubleArea;
      }
    }

    /// <summary>
    /// Determines if the ring, represented by the supplied Part index, is an exterior ring.
    /// </summary>
    /// <param name="index">The index of the ring.</param>
    /// <returns><c>true</c> when it is an exterior ring; otherwise <c>false</c>.</returns>
    /// <exception cref="T:System.ArgumentOutOfRangeException">Thrown when the <i>index</i> value is invalid.</exception>
    public bool IsExteriorRing(int index)
    {
      if (index < 0 || index > (PartCount - 1))
      {
        throw new ArgumentOutOfRangeException(GeometryResources.IndexOutOfRange);
      }

      // Each ring is rebuilt as its own one-ring polygon, and a positive area on it marks the ring
      // as exterior; a zero-area ring counts as interior.
      var segs = Parts[index];
      var attributes = Utilities.GetAttributeFlags(this);
      var tempPoly = PolygonBuilderEx.CreatePolygon(segs, attributes, this.SpatialReference);
      return tempPoly.Area > 0;
    }

    /// <summary>
    /// Gets the count of the exterior rings.
    /// </summary>
    /// <value>The count of exterior rings.</value>
    /// <remarks>
    /// <para>A perfect Polygon would have all points and rings traversed in a clockwise direction if the spatial reference has been defined - counter clockwise if it has not been defined.</para>
    /// <para>For an exterior ring to be drawn properly, the rings should be digitized in alternately opposite directions. This means that the first exterior ring's orientation should be clockwise, on the next digitization, it should be counter clockwise, followed by clockwise again, and so on. Similarly, an interior ring should be digitized clockwise, counter clockwise, clockwise, and so on.</para></remarks>
    public int ExteriorRingCount
    {
      get
      {
        // get cached value
        lock (lockThis)
        {
          if (_extRingCount >= 0)
          {
            return _extRingCount;
          }
        }

        // compute the value
        int extRingCnt = 0;
        // Every part is rebuilt as a polygon and its area computed, so this is costly the first
        // time; the result is cached afterward.
        int partCount = Parts.Count;
        for (int partIdx = 0; partIdx < partCount; partIdx++)
        {
          if (IsExteriorRing(partIdx))
          {
            extRingCnt++;
          }
        }

        int count;
        lock (lockThis)
        {
          // don't overwrite the value if it's there - we're caching what was read from native
          if (_extRingCount < 0)
          {
            _extRingCount = extRingCnt;
          }
          count = _extRingCount;
        }

        return count;
      }
    }

    /// <summary>
    /// Gets the exterior rings.
    /// </summary>
    /// <param name="setSpatialReference">Option to set the spatial reference of the exterior ring(s)</param>
    /// <returns>The exterior rings (or empty list).</returns>
    /// <remarks><para>The output rings will reference the same collections of parts/segments that were available from the parent polygon - so a modification of a Point in any of those segments will be reflected everywhere. This is similar to behavior with .Net Core <c>ReadOnlyPointCollection</c>.</para></remarks>
    public IList<Polygon> GetExteriorRings(bool setSpatialReference = true)
    {
      // Passing false builds the rings without a spatial reference, which can change the area sign
      // used to classify them.
      var sr = setSpatialReference ? this.SpatialReference : null;
      int partCount = Parts.Count;
      var extRings = new List<Polygon>(partCount);
      for (int partIdx = 0; partIdx < partCount; partIdx++)
      {
        if (IsExteriorRing(partIdx, sr, out var tempPoly))
        {
          extRings.Add(tempPoly);
        }
      }
      // trim excess capacity
      extRings.Capacity = extRings.Count;

      return extRings;
    }

    /// <summary>
    /// Gets the exterior ring at the specified index.
    /// </summary>
    /// <param name="index">The index - </param>
    /// <param name="setSpatialReference">Option to set the spatial reference of the exterior ring(s)</param>
    /// <returns><c>Polygon</c>.</returns>
    /// <exception cref="T:System.ArgumentOutOfRangeException">Thrown when the <i>index</i> value is less than zero or greater than or equal to the number of exterior rings (<see cref="P:ExteriorRingCount"/>).</exception>
    /// <remarks><para>The output ring will reference the same collection of parts/segments that was available from the parent polygon - so a modification of a Point in any of those segments will be reflected everywhere. This is similar to behavior with .Net Core <c>ReadOnlyPointCollection</c>.</para></remarks>
    public Polygon GetExteriorRing(int index, bool setSpatialReference = true)
    {
      if (index < 0)
      {
        throw new ArgumentOutOfRangeException(GeometryResources.IndexOutOfRange);
      }

      // The cached count is only used when already computed; otherwise the scan below decides, and
      // an index past the last exterior ring falls through to the final throw.
      int extRingCount;
      lock (lockThis)
      {
        extRingCount = _extRingCount;
      }
      if (extRingCount >= 0 && index > (extRingCount - 1))
      {
        throw new ArgumentOutOfRangeException(GeometryResources.IndexOutOfRange);
      }

      var sr = setSpatialReference ? this.SpatialReference : null;
      int partCount = Parts.Count;
      // extRingIdx counts exterior rings seen so far, so index 1 returns the second exterior ring
      // even if interior rings lie between.
      int extRingIdx = -1;
      for (int partIdx = 0; partIdx < partCount; partIdx++)
      {
        if (IsExteriorRing(partIdx, sr, out var tempPoly))
        {
          extRingIdx++;
          if (extRingIdx == index)
          {
            return tempPoly;
          }
        }
      }
      throw new ArgumentOutOfRangeException(GeometryResources.IndexOutOfRange);
    }

    /// <summary>
    /// Compares the geometric equality of two polygons.
    /// </summary>
    /// <param name="polygon">The polygon geometry.</param>
    /// <returns><c>bool</c>.</returns>
    /// <remarks>
    /// <para>Comparing geometries for equivalence does not consider spatial reference match. </para>
    /// </remarks>
    public bool IsEqual(Polygon polygon)
    {
      return base.IsEqual(polygon);
    }

    internal override MitaDorType mitaDorType => MitaDorType.esriPolygon;

    internal override Geometry FullCloneInternal()
    {
      return new Polygon(CloneBuffer(), _sr, IsKnownSimple);
    }

    /// <summary>
    /// Same test as the public IsExteriorRing but with a chosen spatial reference, and the built
    /// ring polygon is handed back to avoid rebuilding it.
    /// </summary>
    private bool IsExteriorRing(int index, SpatialReference sr, out Polygon polygon)
    {
      if (index < 0 || index > (PartCount - 1))
      {
        throw new ArgumentOutOfRangeException(GeometryResources.IndexOutOfRange);
      }

      var segs = Parts[index];
      var attributes = Utilities.GetAttributeFlags(this);
      polygon = PolygonBuilderEx.CreatePolygon(segs, attributes, sr);
      return polygon.Area > 0;
    }
  }
}
