using ArcGIS.Core.Internal.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// The read only collection of segments that compose a multipart multipatch or polyline.
  /// </summary>
  public sealed class ReadOnlyPartCollection : IReadOnlyCollection<ReadOnlySegmentCollection>
  {
    /// <summary>
    /// The count is taken from the buffer when the collection is built, so reading Count never
    /// parses the parts.
    /// </summary>
    private int _partCount = -1;

    #region IReadOnlyCollection implementation

    /// <summary>
    /// The number of parts in the part collection.
    /// </summary>
    /// <remarks>
    /// This is a non enumerating count.
    /// </remarks>
    public int Count
    {
      get
      {
        return _partCount;
      }
    }

    /// <summary>
    /// Enumerates the parts in the collection.
    /// </summary>
    /// <returns>Enumerator through the parts in the collection.</returns>
    public IEnumerator<ReadOnlySegmentCollection> GetEnumerator()
    {
      return _parts.Value.GetEnumerator();
    }

    /// <summary>
    /// Get a part from the collection by index.
    /// </summary>
    /// <param name="index">0 based index.</param>
    /// <returns>A ReadOnlySegmentCollection.</returns>
    public ReadOnlySegmentCollection this[int index]
    {
      get
      {
        return _parts.Value[index];
      }
    }

    /// <summary>
    /// Get/Set the spatial reference that should be sent along with the geometry delivered by this collection.
    /// </summary>
    public SpatialReference SpatialReference
    {
      get
      {
        return _sr;
      }
      set
      {
        // Only spatial references that have properties are accepted, and null is rejected.
        if (value == null || !value.SpatialReferenceProps.HasValue)
          throw new ArgumentException(GeometryResources.SpatialReferenceNotValid);
        _sr = value;
      }
    }

    private object lockThis = new object();

    #endregion

    #region internal constructor

    internal ReadOnlyPartCollection(byte[] buffer, SpatialReference sr)
    {
      this._buffer = buffer;
      this._partCount = ShapeBufferHelper.GetCountOfNonEmptyParts(buffer);
      this._sr = sr;
      // With ExecutionAndPublication, only one thread runs InitializePartCollection, so the buffer
      // can be dropped once it has been parsed.
      this._parts = new Lazy<List<ReadOnlySegmentCollection>>(InitializePartCollection, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
    }

    #endregion

    internal List<ReadOnlySegmentCollection> PartList
    {
      get
      {
        return _parts.Value;
      }
    }

    private ReadOnlyPartCollection() { }
    private byte[] _buffer;
    private Lazy<List<ReadOnlySegmentCollection>> _parts;
    private SpatialReference _sr;

    private List<ReadOnlySegmentCollection> InitializePartCollection()
    {
      List<ReadOnlySegmentCollection> segments = null;
      var newCount = ShapeBufferHelper.PopulatePartCollection(this._buffer, this._sr, out segments);
      // The parsed part count must match the count given out through Count; otherwise enumeration
      // would disagree with it.
      if (_partCount != newCount)
        throw new InvalidOperationException(GeometryResources.InvalidOperationBadEnumerator);
      // The buffer is dropped after parsing to release it; every later access goes through _parts.
      this._buffer = null;
      return segments ?? new List<ReadOnlySegmentCollection>();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }  
}
