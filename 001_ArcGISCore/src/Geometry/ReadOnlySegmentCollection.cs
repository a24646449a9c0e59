using ArcGIS.Core.Internal.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Read only collection of segments for polylines, polygons, and multipatches.
  /// </summary>
  public sealed class ReadOnlySegmentCollection : IReadOnlyCollection<Segment>
  {
    private int _segmentCount;

    /// <summary>
    /// Enumerator for enumerating through a collection of Segment objects.
    /// </summary>
    public IEnumerator<Segment> GetEnumerator()
    {
      return this._segments.Value.GetEnumerator();
    }

    #region Internal Constructors

    private ReadOnlySegmentCollection() { }

    internal ReadOnlySegmentCollection(byte[] buffer, Int32 partIndex, Int32 numCurves, int curvesOffset, bool forceClose,
      int segmentCount, SpatialReference sr)
    {
      this._sr = sr;
      // The count is supplied by the caller, so Count and the indexer check do not require parsing
      // the segments.
      this._segmentCount = segmentCount;
      // The lambda captures the buffer and part layout until the list is first built. With
      // PublicationOnly, InitializePart may run more than once at the same time, so it must not
      // change shared state.
      this._segments = new Lazy<List<Segment>>(() => { return InitializePart(buffer, partIndex, numCurves, curvesOffset, forceClose); }, System.Threading.LazyThreadSafetyMode.PublicationOnly);
    }

    #endregion

    private Lazy<List<Segment>> _segments;
    private SpatialReference _sr;

    private List<Segment> InitializePart(byte[] buffer, Int32 partIndex, Int32 numCurves, int curvesOffset, bool forceClose)
    {
      List<Segment> segments = null;
      ShapeBufferHelper.PopulatePart(buffer, partIndex, numCurves, curvesOffset, forceClose, _sr, ref segments);
      // A part that produces no list is exposed as empty rather than null.
      segments = segments ?? new List<Segment>();
      return segments;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    private object lockThis = new object();

    /// <summary>
    /// Indexer for accessing Segment&apos;s by index (0 based).
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>Segment.</returns>
    public Segment this[int index]
    {
      get
      {
        // Indexes below -1 reach the list, which throws its own out-of-range error. Indexes at or
        // beyond Count are rejected before parsing starts.
        if (index == -1 || index >= Count)
          throw new ArgumentOutOfRangeException();   
        return this._segments.Value[index];
      }
    }

    /// <summary>
    /// The number of segments in the ReadOnlySegmentCollection.
    /// </summary>
    public int Count
    {
      get
      {
        return _segmentCount;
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
        if (value == null || !value.SpatialReferenceProps.HasValue)
          throw new ArgumentException(GeometryResources.SpatialReferenceNotValid);
        _sr = value;
      }
    }
  }
}
