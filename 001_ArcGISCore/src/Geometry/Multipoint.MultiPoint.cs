using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// A collection of points. The points collection has no order.
  /// </summary>
  public sealed class Multipoint : Geometry
  {
    private byte[] _buffer;
    private long _bufferSize;
    private Envelope _extent;
    // cached
    private ReadOnlyPointCollection _pointCollection;

    /// <summary>
    /// Gets the geometry type, identifying a <c>Multipoint</c>.
    /// </summary>
    /// <value>The geometry type.</value>
    public override GeometryType GeometryType => GeometryType.Multipoint;

    /// <summary>
    /// Gets the points that make up the multipoint geometry.
    /// </summary>
    /// <value>The points.</value>
    public ReadOnlyPointCollection Points => _pointCollection;

    /// <summary>
    /// Copies the 2D coordinates of the Multipoint into a list.
    /// This is a way to get the coordinates even when the underlying <see cref="ArcGIS.Core.Geometry.ReadOnlyPointCollection">ReadOnlyPointCollection</see> is not dense.
    /// </summary>
    /// <remarks>
    /// <para>This could be useful, for example, to clone the <c>Multipoint</c> using the list constructor of the MultipointBuilder</para>
    /// </remarks>
    /// <returns></returns>
    public IReadOnlyList<Coordinate2D> Copy2DCoordinatesToList()
    {
      return Points.Copy2DCoordinatesToList();
    }

    /// <summary>
    /// Copies the 3D coordinates of the Multipoint into a list.
    /// </summary>
    public IReadOnlyList<Coordinate3D> Copy3DCoordinatesToList()
    {
      return Points.Copy3DCoordinatesToList();
    }

    /// <summary>
    /// Gets the number of points.
    /// </summary>
    /// <value>The point count.</value>
    public override int PointCount => _pointCollection.Count;

    /// <summary>
    /// Gets the extent.
    /// </summary>
    /// <value>The extent.</value>
    public override Envelope Extent
    {
      // Reads are lock-protected, but the extent is computed outside the lock so the native read
      // never runs while holding it; two threads may both compute, and the first stored value
      // wins.
      get
      {
        // get cached value
        lock (lockThis)
        {
          if (_extent != null)
          {
            return _extent;
          }
        }

        // compute the extent value
        var extent = ShapeBufferHelper.GetExtentFromBuffer(_buffer, _sr);

        Envelope envl;
        // Re-checking under the lock keeps every caller returning the same cached Envelope
        // instance even when several threads computed it at once.
        lock (lockThis)
        {
          // don't overwrite the value if it's there - we're caching what was read from native
          if (_extent == null)
          {
            _extent = extent;
          }
          envl = _extent;
        }
        return envl;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the geometry is empty. Returns true if point count is zero.
    /// </summary>
    /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
    public override bool IsEmpty => PointCount == 0;

    /// <summary>
    /// Compares the geometric equality of two multipoints. 
    /// </summary>
    /// <param name="multiPoint">The multiPoint geometry.</param>
    /// <returns></returns>
    /// <remarks>
    /// <para>Comparing geometries for equivalence does not consider spatial reference match. </para>
    /// </remarks>
    public bool IsEqual(Multipoint multiPoint)
    {
      return base.IsEqual(multiPoint);
    }

    /// <summary>
    /// Returns an ArcObjects compatible byte array representing this instance.
    /// </summary>
    /// <returns></returns>
    public override byte[] ToEsriShape()
    {
      // The clone is sized from _bufferSize rather than _buffer.Length, so a recycled instance
      // whose buffer is larger than its shape returns only the shape bytes.
      var bufferClone = new byte[_bufferSize];
      Utilities.CloneBuffer(_buffer, ref bufferClone);
      return bufferClone;
    }

    /// <summary>
    /// Returns an ArcObjects compatible byte array representing this instance.
    /// </summary>
    /// <param name="shapeBuffer">The buffer to be loaded.  This should have a length greater or equal to that returned from <see cref="MapPoint.ToEsriShape(ref byte[])">MapPoint.ToEsriShape(ref byte[])</see>.</param>
    /// <returns></returns>
    public override long ToEsriShape(ref byte[] shapeBuffer)
    {
      // When the caller's buffer is null or too small nothing is copied and the required size is
      // returned, so callers can size a buffer and call again.
      if (shapeBuffer == null || shapeBuffer.Length < _bufferSize)
      {
        return _bufferSize;
      }

      return Utilities.CloneBuffer(_buffer, ref shapeBuffer);
    }

    internal override MitaDorType mitaDorType => MitaDorType.esriMultipoint;

    /// <summary>
    /// Recycling instances start with no buffer and an empty point collection; ResetForRecycling
    /// must run before coordinates are read.
    /// </summary>
    internal Multipoint(bool Recycling)
      : base((SpatialReference)null, false)
    {
      _isRecycling = Recycling;
      _pointCollection = new ReadOnlyPointCollection(null, null);
    }

    internal Multipoint(byte[] buffer, SpatialReference sr, bool knownSimple)
      : base(sr, knownSimple)
    {
      // The shape type is checked before any field is assigned, so a non-multipoint buffer leaves
      // no half-built instance.
      var gt = ShapeBufferHelper.GetGeometryType(buffer, 0);
      if (gt != GeometryType.Multipoint)
      {
        throw new InvalidOperationException("Not a multipoint");
      }

      _buffer = buffer;
      _bufferSize = buffer.Length;

      // DecodeBuffer must run before the point collection is built so the Z, M and ID flags match
      // the buffer.
      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(_buffer, _sr);
    }

    internal Multipoint(byte[] buffer, SpatialReferenceProperties srProps)
      : base(srProps)
    {
      var gt = ShapeBufferHelper.GetGeometryType(buffer, 0);
      if (gt != GeometryType.Multipoint)
      {
        throw new InvalidOperationException("Not a multipoint");
      }

      _buffer = buffer;
      _bufferSize = buffer.Length;

      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(_buffer, _sr);
    }

    internal Multipoint(System.IntPtr handle, SpatialReference sr = null)
      : base(sr, false)
    {
      if (sr == null)
      {
        // With no spatial reference given, the one stored with the handle is taken; otherwise the
        // caller's reference already set by the base constructor is kept.
        _buffer = Utilities.BufferFromHandle(handle, out _sr, out var knownSimple);
        _knownSimple = knownSimple;
      }
      else
      {
        _buffer = Utilities.BufferFromHandle(handle, out bool knownSimple);
        _knownSimple = knownSimple;
      }

      _bufferSize = _buffer.Length;

      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(_buffer, _sr);
    }

    internal override CoreObjectsBase ToCoreObjectsBase()
    {
      return new MultipointBuilder(this);
    }

    internal override CoreObjectsBase ToCoreObjectsBase(bool validateThread)
    {
      return new MultipointBuilder(this, validateThread);
    }

    internal byte[] Buffer => _buffer;

    internal override long BufferSize => _bufferSize;

    /// <summary>
    /// The cached extent is cleared because it described the previous buffer; without this, Extent
    /// would return stale bounds.
    /// </summary>
    internal override void ResetForRecycling(byte[] buffer, long bufferSize, SpatialReference sr)
    {
      ResetBaseForRecycling(buffer, bufferSize, sr);

      _buffer = buffer;
      _bufferSize = bufferSize;

      lock (lockThis)
      {
        _extent = null;
      }

      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(Buffer, _sr);
    }

    internal override Geometry FullCloneInternal()
    {
      var buffer = new byte[_bufferSize];
      Array.Copy(_buffer, buffer, _bufferSize);
      return new Multipoint(buffer, _sr, IsKnownSimple);
    }

    /// <summary>
    /// Only this instance's point count is walked, so a longer other multipoint whose leading
    /// points match is still reported equal; points are compared by index, despite the collection
    /// being unordered.
    /// </summary>
    protected override bool IsEqualImpl(Geometry other)
    {
      if (other is not Multipoint multipoint)
      {
        return false;
      }

      var pointCount = PointCount;
      var points = Points;
      var otherPoints = multipoint.Points;

      for (int i = 0; i < pointCount; i++)
      {
        if (!points[i].IsEqual(otherPoints[i]))
        {
          return false;
        }
      }
      return true;
    }

    private void DecodeBuffer()
    {
      _isZAware = ShapeBufferHelper.GetIsZAware(_buffer);
      _isMAware = ShapeBufferHelper.GetIsMAware(_buffer);
      _isIDAware = ShapeBufferHelper.GetIsIDAware(_buffer);
    }
  }
}
