using ArcGIS.Core.Internal.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// A read only collection of Map and SceneGeometry points.
  /// </summary>
  public sealed class ReadOnlyPointCollection : IReadOnlyCollection<MapPoint>
  {
    private int _pointCount;
    private byte[] _buffer;
    private Lazy<List<MapPoint>> _points;
    private SpatialReference _sr;

    #region IReadOnlyCollection Implementation

    public int Count
    {
      get
      {
        return _pointCount;
      }
    }

    public IEnumerator<MapPoint> GetEnumerator()
    {
      return _points.Value.GetEnumerator();
    }

    public MapPoint this[int index]
    {
      get
      {
        return _points.Value[index];
      }
    }
    #endregion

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

    /// <summary>
    /// Copies the 2d coordinates into the List of types IReadOnlyList&lt;Coordinate2D&gt;. 
    /// Returns a read only copy of the points in a list in the collection.
    /// <remarks><paramref name="coordinates"/> is the prefered method for getting the entire list of coordinates.</remarks>
    /// </summary>
    public IReadOnlyList<Coordinate2D> Copy2DCoordinatesToList()
    {
      // The adaptor wraps the existing point list without copying it, converting each point only
      // when an item is read.
      return new Coordinates2D(this._points.Value);
    }

    /// <summary>
    /// Copies the 3d coordinates into the List of types IReadOnlyList&lt;Coordinate3D&gt;. 
    /// Returns a read only copy of the points in a list in the collection.
    /// <remarks><paramref name="coordinates"/> is the prefered method for getting the entire list of coordinates.</remarks>
    /// </summary>
    public IReadOnlyList<Coordinate3D> Copy3DCoordinatesToList()
    {
      return new Coordinates3D(this._points.Value);
    }

    /// <summary>
    /// Copies the List pointer from startIndex, taking pointCount elements into an ICollection of Coordinate2D.
    /// </summary>
    /// <param name="startIndex">The index in the list to start at.</param>
    /// <param name="pointCount">The number of points to take.</param>
    /// <param name="coordinates">An ICollection of Coordinate2D</param>
    public void Copy2DCoordinatesToList(int startIndex, int pointCount, ref ICollection<Coordinate2D> coordinates)
    {
      // This reads straight from the shape buffer and does not build or use the lazy MapPoint
      // list.
      ShapeBufferHelper.GetCoordinate2DCollection(startIndex, pointCount, this._buffer, ref coordinates);
    }

    /// <summary>
    /// Copies the List pointer from startIndex, taking pointCount elements into an ICollection of Coordinate3D.
    /// </summary>
    /// <param name="startIndex">The index in the list to start at.</param>
    /// <param name="pointCount">The number of points to take.</param>
    /// <param name="coordinates">An ICollection of Coordinate3D</param>
    public void Copy3DCoordinatesToList(int startIndex, int pointCount, ref ICollection<Coordinate3D> coordinates)
    {
      ShapeBufferHelper.GetCoordinate3DCollection(startIndex, pointCount, this._buffer, ref coordinates);
    }

    /// <summary>
    /// Copies the List pointer from startIndex, taking pointCount elements into an ICollection of MapPoints.
    /// </summary>
    /// <param name="startIndex">The index in the list to start at.</param>
    /// <param name="pointCount">The number of points to take.</param>
    /// <param name="points">An ICollection of MapPoints</param>
    public void CopyPointsToList(int startIndex, int pointCount, ref ICollection<MapPoint> points)
    {
      ShapeBufferHelper.GetMapPointCollection(startIndex, pointCount, this._buffer, ref points);
    }

    private object lockThis = new object();

    #region Internal Constructor

    internal ReadOnlyPointCollection(byte[] buffer, SpatialReference sr)
    {
      this._buffer = buffer;
      this._sr = sr;
      // The count is read from the buffer header at construction so Count never builds the point
      // list.
      this._pointCount = ShapeBufferHelper.GetCountOfPoints(this._buffer, 0);
      // PublicationOnly lets concurrent first reads each run the initializer, with one result
      // kept. That is why _buffer is never cleared here: the range copy methods below read it
      // directly.
      this._points = new Lazy<List<MapPoint>>(InitializePointCollection, System.Threading.LazyThreadSafetyMode.PublicationOnly);
    }

    #endregion

    private ReadOnlyPointCollection() { }

    private List<MapPoint> InitializePointCollection()
    {
      ICollection<MapPoint> points = null;
      var newCount = ShapeBufferHelper.PopulateMapPointCollection(this._buffer, this._sr, out points);
      // The populated count must match the count already reported through Count.
      if (this._pointCount != newCount)
        throw new InvalidOperationException(GeometryResources.InvalidOperationBadEnumerator);
      // If the helper returns no list, an empty one is used, so enumeration and indexing still
      // work.
      return ((List<MapPoint>)points) ?? new List<MapPoint>();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    internal List<MapPoint> GetPointsInternal()
    {
      return _points.Value;
    }

    /// <summary>
    /// Wrapper class for a list of MapPoints providing IReadOnlyList of Coordinate2D types.
    /// </summary>
    private class Coordinates2D : IReadOnlyList<Coordinate2D>
    {
      private IReadOnlyList<MapPoint> _points;

      /// <summary>
      /// Constructor for the read only adaptor for Coordinate2D.
      /// </summary>
      /// <param name="pts">Backing store.</param>
      internal Coordinates2D(IReadOnlyList<MapPoint> pts)
      {
        this._points = pts;
      }

      /// <summary>
      /// Each access converts the MapPoint again; nothing is cached.
      /// </summary>
      Coordinate2D IReadOnlyList<Coordinate2D>.this[int index]
      {
        get
        {
          return (Coordinate2D)this._points[index];
        }
      }

      int IReadOnlyCollection<Coordinate2D>.Count
      {
        get
        {
          return _points.Count;
        }
      }

      IEnumerator<Coordinate2D> IEnumerable<Coordinate2D>.GetEnumerator()
      {
        return new Enum(this._points);
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return ((IEnumerable<Coordinate2D>)this).GetEnumerator();
      }

      public class Enum : IEnumerator<Coordinate2D>
      {
        private IReadOnlyList<MapPoint> _points;

        internal Enum(IReadOnlyList<MapPoint> pts)
        {
          this._points = pts;
        }

        /// <summary>
        /// The index starts before the first item, so MoveNext must be called before Current.
        /// </summary>
        private int index = -1;

        public Coordinate2D Current
        {
          get
          {
            try
            {
              // List<T> reports a bad index with ArgumentOutOfRangeException, which this catch
              // does not handle.
              return (Coordinate2D)_points[index];
            }
            catch (IndexOutOfRangeException)
            {
              throw new InvalidOperationException();
            }
          }
        }

        object IEnumerator.Current
        {
          get
          {
            return Current;
          }
        }

        public void Dispose() { }

        public bool MoveNext()
        {
          index++;
          // The count is checked on every call, so the bound follows the list as it is.
          return (index < _points.Count);
        }

        public void Reset()
        {
          index = -1;
        }
      }
    }

    /// <summary>
    /// Wrapper class for a list of MapPoints providing IReadOnlyList of Coordinate3D types.
    /// </summary>
    private class Coordinates3D : IReadOnlyList<Coordinate3D>
    {
      private IReadOnlyList<MapPoint> _points;

      /// <summary>
      /// Constructor for the read only adaptor for Coordinate3D.
      /// </summary>
      /// <param name="pts">Backing store.</param>
      internal Coordinates3D(IReadOnlyList<MapPoint> pts)
      {
        this._points = pts;
      }

      Coordinate3D IReadOnlyList<Coordinate3D>.this[int index]
      {
        get
        {
          return this._points[index].Coordinate3D;
        }
      }

      int IReadOnlyCollection<Coordinate3D>.Count
      {
        get
        {
          return _points.Count;
        }
      }

      IEnumerator<Coordinate3D> IEnumerable<Coordinate3D>.GetEnumerator()
      {
        return new Enum(this._points);
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return ((IEnumerable<Coordinate3D>)this).GetEnumerator();
      }

      public class Enum : IEnumerator<Coordinate3D>
      {
        private IReadOnlyList<MapPoint> _points;

        internal Enum(IReadOnlyList<MapPoint> pts)
        {
          this._points = pts;
        }

        /// <summary>
        /// The index starts before the first item, as in the 2D enumerator.
        /// </summary>
        private int index = -1;

        public Coordinate3D Current
        {
          get
          {
            try
            {
              return _points[index].Coordinate3D;
            }
            catch (IndexOutOfRangeException)
            {
              throw new InvalidOperationException();
            }
          }
        }

        object IEnumerator.Current
        {
          get
          {
            return Current;
          }
        }

        public void Dispose() { }

        public bool MoveNext()
        {
          index++;
          return (index < _points.Count);
        }

        public void Reset()
        {
          index = -1;
        }
      }
    }
  }
}
