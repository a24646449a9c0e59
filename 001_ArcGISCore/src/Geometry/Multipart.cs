using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Threading;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Shared base for multi-part line and polygon geometries backed by an immutable shape buffer;
  /// derived values are cached lazily and cleared only by ResetForRecycling.
  /// </summary>
  public abstract class Multipart : Geometry
  {
    #region Private members

    protected byte[] _buffer;
    protected long _bufferSize;

    /// <summary>
    /// A negative value means "not yet computed"; Length and Length3D fill these on first use and
    /// ResetForRecycling sets them back to -1.
    /// </summary>
    protected double _length = -1.0;
    protected double _length3D = -1.0;
    private Envelope _extent = null; // extent 
    private ReadOnlyPartCollection _partCollection;
    private ReadOnlyPointCollection _pointCollection;
    private AcceleratorHandle _accelerator;

    #endregion Private members

    #region Constructors

    /// <summary>
    /// When no spatial reference is passed, the one stored with the native handle is read out into
    /// _sr, so the base constructor runs with null and _sr is assigned afterwards.
    /// </summary>
    internal Multipart(IntPtr handle, SpatialReference sr = null)
      : base(sr, false)
    {
      bool knownSimple;
      if (sr == null)
        _buffer = Utilities.BufferFromHandle(handle, out _sr, out knownSimple);
      else
        _buffer = Utilities.BufferFromHandle(handle, out knownSimple);
      _knownSimple = knownSimple;

      // DecodeBuffer must run before the collections are built, since the Z, M and ID flags it
      // sets describe how the buffer is laid out.
      _bufferSize = _buffer.Length;
      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(_buffer, _sr);
      _partCollection = new ReadOnlyPartCollection(_buffer, _sr);
    }

    internal Multipart(byte[] buffer, SpatialReference sr, bool knownSimple) : base(sr, knownSimple)
    {
      _buffer = buffer;
      _bufferSize = buffer.Length;

      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(_buffer, _sr);
      _partCollection = new ReadOnlyPartCollection(_buffer, _sr);
    }

    // Constructor for making a Native Geometry
    internal Multipart(byte[] buffer, SpatialReferenceProperties srProps) : base(srProps)
    {
      _buffer = buffer;
      _bufferSize = buffer.Length;

      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(_buffer, _sr);
      _partCollection = new ReadOnlyPartCollection(_buffer, _sr);
    }
    #endregion Constructors

    #region Public properties

    /// <summary>
    /// The area of the Geometry if it is 2D - will be 0 if the geometry is 3D.
    /// The value is in the real world or linear units defined by the Spatial Reference System. 
    /// You can divide the value by the linear unit conversion factor to get the area in map units. 
    /// </summary>
    /// <seealso cref="SpatialReference.Unit"/>
    /// <seealso cref="LinearUnit.ConversionFactor"/>
    /// <example>
    /// <code lang="c#"> 
    ///   area in meters
    ///   LinearUnit unit = (LinearUnit)polygon.SpatialReference.Unit;
    /// 
    ///   area in map units (degrees, feet ...)
    ///   double areaInMapUnits = polygon.Area / unit.ConversionFactor;
    /// </code> 
    /// </example>
    public abstract double Area { get; }

    /// <summary>
    /// The length or perimeter of a polyline or polygon geometry 
    /// </summary>
    /// <remarks>For multipoints and points the length will be zero</remarks>
    /// <value>The length of a this geometry.</value>
    public override double Length
    {
      get
      {
        // Two threads may both compute the sum, but they reach the same value from the same
        // buffer, so the unlocked write is harmless. An empty geometry gives 0, which is then
        // cached.
        if (_length < 0.0)
        {
          double runningTotal = 0;
          foreach (ReadOnlySegmentCollection seg in Parts)
          {
            long iCount = seg.Count;

            for (var i = 0; i < iCount; i++)
              runningTotal += seg[i].Length;
          }
          _length = runningTotal;
        }
        return _length;
      }
    }

    /// <summary>
    /// The 3 dimensional length of a polyline geometry
    /// </summary>
    /// <exception cref="System.InvalidOperationException">Thrown when this polyline does not have Z values.</exception>
    /// <exception cref="CannotPerformGeodeticOperationException">Thrown when performing 3d distance calculations on a geodetic polyline</exception>
    public virtual double Length3D
    {
      get
      {
        // Checked before the cache so a geometry without Z throws every time rather than only on
        // the first call.
        if (!HasZ)
          throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);

        // The native length call runs outside the lock so other threads are not blocked by it.
        // After it, the first stored result wins, and every caller sees that value.
        lock (lockThis)
        {
          if (_length3D >= 0.0)
            return _length3D;
        }

        double dlength = 0.0;
        try
        {
          // dont provide spatial reference
          using (GeometryHandle handle = GeometryHandle.CreateWithUnknownSR(this))
            dlength = ArcGIS.Core.Internal.Interop.GeometryEngine.GELength3D(handle.GetIntPtr());
        }
        catch (System.Runtime.InteropServices.COMException comExc)
        {
          // COM failures are turned into geometry exceptions, for example the geodetic case listed
          // in the exception remarks.
          throw GeometryExceptionTranslator.TranslateException(comExc);
        }
        lock (lockThis)
        {
          if (_length3D < 0.0)
            _length3D = dlength;
          return _length3D;
        }
      }
    }

    /// <summary>
    /// Returns whether or not this polyline geometry has any interior or exterior curves 
    /// </summary>
    public bool HasCurves
    {
      get
      {
        return _buffer.GetHasCurves();
      }
    }

    /// <summary>
    /// A collection of read only segment collection(s) that make up 
    /// the parts of this multi-part structure.
    /// </summary>
    public virtual ReadOnlyPartCollection Parts
    {
      get
      {
        return _partCollection;
      }
    }

    /// <summary>
    /// The number of parts that make up this multi-part structure
    /// </summary>
    /// <remarks>non accelerated</remarks>
    public int PartCount
    {
      get
      {
        return _partCollection.Count;
      }
    }

    /// <summary>
    /// The points that make up this multipart structure 
    /// </summary>
    /// <remarks>non accelerated</remarks>
    public ReadOnlyPointCollection Points
    {
      get
      {
        return _pointCollection;
      }
    }

    /// <summary>
    /// Copy 2D coordinates to a List
    /// </summary>
    /// <returns>a read-only collection of all the 2D coordinates in this geometry copied to a list</returns>
    /// <remarks>Coordinates2D does not recycle or accelerate the mulitpart structure</remarks>
    public IReadOnlyList<Coordinate2D> Copy2DCoordinatesToList()
    {
      return Points.Copy2DCoordinatesToList();
    }

    /// <summary>
    /// Copy 3D coordinates to a List
    /// </summary>
    /// <returns>a read-only collection of all the 3D coordinates in this geometry copied to a list</returns>
    /// <remarks>Coordinates3D does not recycle or accelerate the mulitpart structure</remarks>
    public IReadOnlyList<Coordinate3D> Copy3DCoordinatesToList()
    {
      return Points.Copy3DCoordinatesToList();
    }

    /// <summary>
    /// The total number of points that make up this multi-part structure
    /// </summary>
    /// <remarks>non accelerated</remarks>
    public override int PointCount
    {
      get
      {
        return _pointCollection.Count;
      }
    }

    /// <summary>
    /// Get the linear segment representation (segments) for this multipart geometry
    /// </summary>
    /// <param name="segments">a collection to receive segments.</param>
    /// <remarks>segments in context (ie circular arc)</remarks>
    /// <seealso cref="Segment"/> for more information about this.
    /// <example>
    ///  polylineGeometry.GetAllSegments(ref segments)
    /// </example>
    /// <remarks>Sends back line and possibly curve segments depending upon how this was created (PolycurveBuilderExB vs PolylineBuilderExB)</remarks>
    public void GetAllSegments(ref ICollection<Segment> segments)
    {
      _buffer.GetAllSegments(_sr, ref segments);
    }

    /// <summary>
    /// Returns True if this geometry has no parts
    /// </summary>
    public override bool IsEmpty
    {
      get
      {
        // Uses the part count, not the point count, so a geometry with parts but no points is not
        // treated as empty.
        return PartCount == 0;
      }
    }

    /// <summary>
    /// Tests if this geometry is equal to another.  
    /// </summary>
    /// <remarks>This method is defined to make polygons equatable as some collections (ie PolygonCollection) require IEquatable on contents.
    /// This method is only to be used by PolygonCollection</remarks>
    /// <param name="multipart">The geometry to compare this geometry to.</param>
    /// <returns>
    /// True/False - true if this geometry is equal to the specified geometry, otherwise false.
    /// </returns>
    public bool IsEqual(Multipart multipart)
    {
      return base.IsEqual(multipart);
    }
    /// <summary>
    /// Provides the Envelope as defined by the min/max of x and y values in the 
    /// Geometry object 
    /// </summary>
    /// <remarks>could be accelerated if needed - see polyline</remarks>
    public override Envelope Extent
    {
      get
      {
        // Envelope is immutable, so a reader that sees a non-null reference can use it without
        // locking.
        if (_extent != null)
          return _extent; // no need to lock - Extent member is immutable

        var envelope = _buffer.GetExtentFromBuffer(_sr);

        // Only the first thread to finish stores its envelope. Later threads throw theirs away and
        // return the stored one, so every caller gets the same instance.
        Interlocked.CompareExchange(ref _extent, envelope, default(Envelope));
        return _extent;
      }
    }

    /// <summary>
    /// Returns the byte stream as a ESRI formatted shape buffer suitable to write into
    /// a file geodatabase, enterprise geodatabase, shape file or to construct AO geometries.
    /// </summary>
    /// <returns>an Esri Shape buffer</returns>
    /// <remarks>ToEsriShape returns a new buffer and does not recycle or accelerate the multipart structure</remarks>
    /// <remarks>ToEsriShape does not return accelerated or recycling buffers</remarks>
    public override byte[] ToEsriShape()
    {
      return CloneBuffer();
    }

    /// <summary>
    /// Returns the length of the Esri Shape buffer required to store the geometry
    /// </summary>
    /// <returns>length of the Esri Shape buffer</returns>
    /// <remarks>use prior to calling ToEsriShape() to allocate a buffer</remarks>
    /// <remarks>no recycling or accelerations are done when calling ToEsriShape()</remarks>
    public override long ToEsriShape(ref byte[] shapeBuffer)
    {
      // A null or too-small buffer is left untouched, and the required size is returned so the
      // caller can allocate and call again.
      if (shapeBuffer == null || shapeBuffer.Length < _bufferSize)
        return _bufferSize;

      return Internal.Utilities.CloneBuffer(_buffer, ref shapeBuffer);
    }

    #endregion Public properties

    #region Internal Members

    internal byte[] Buffer
    {
      get { return _buffer; }
    }

    internal override long BufferSize
    {
      get
      {
        return _bufferSize;
      }
    }

    #endregion Internal members

    #region Internal Methods

    /// <summary>
    /// The buffer is swapped in place to reuse this instance. Cached length and extent are cleared
    /// under the lock so readers cannot pair the new buffer with old values. The collections are
    /// rebuilt because they hold the old buffer.
    /// </summary>
    internal override void ResetForRecycling(byte[] buffer, long bufferSize, SpatialReference sr)
    {
      ResetBaseForRecycling(buffer, bufferSize, sr);
      _buffer = buffer;
      _bufferSize = bufferSize;

      lock (lockThis)
      {
        _length = -1.0;
        _length3D = -1.0;
        _extent = null;
      }

      DecodeBuffer();
      _pointCollection = new ReadOnlyPointCollection(_buffer, _sr);
      _partCollection = new ReadOnlyPartCollection(_buffer, _sr);
    }

    internal override bool IsMultipart
    {
      get
      {
        return true;
      }
    }

    internal override bool IsAccelerated()
    {
      return _accelerator != null;
    }

    /// <summary>
    /// Geometries in an image spatial reference are never accelerated for relational operations.
    /// </summary>
    internal override bool CanBeAcceleratedForRelOps()
    {
      if (_sr != null && _sr.IsImage)
        return false;
      return true;
    }

    internal override AcceleratorHandle GetAcceleratorHandle()
    {
      return _accelerator;
    }

    internal override void Accelerate()
    {
      // The lock and the null check make this idempotent, so an accelerator is created at most
      // once per instance.
      lock (lockThis)
      {
        if (_accelerator != null)
          return;

        // allocate memory
        System.IntPtr intPtr = IntPtr.Zero;

        try
        {
          long bufferSize;

          // The native call needs unmanaged memory, so the buffer is copied into a temporary
          // block. The finally block frees it whether creation succeeds or throws.
          intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(_buffer.Length);

          // copy data from buffer to native memory
          System.Runtime.InteropServices.Marshal.Copy(_buffer, 0, intPtr, _buffer.Length);

          // The accelerator is created with the spatial reference's tiny form and the known-simple
          // flag. The bufferSize it reports out is stored in the handle.
          IntPtr acceleratorIntPtr = Internal.Interop.CreateAccelerator(intPtr, (int)_bufferSize, SpatialReference.GetSRTiny(), IsKnownSimple,
            out bufferSize);

          _accelerator = new AcceleratorHandle(acceleratorIntPtr, bufferSize);
        }
        finally
        {
          if (intPtr != IntPtr.Zero)
            System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtr);
        }
      }
    }

    internal override void Deaccelerate()
    {
      // The field is cleared under the lock but the handle is disposed outside it, so native
      // cleanup does not hold the lock. A second call finds null and does nothing.
      AcceleratorHandle temp = null;

      lock (lockThis)
      {
        temp = _accelerator;
        _accelerator = null;
      }

      if (temp != null)
        temp.Dispose();
    }
    #endregion Internal Methods

    #region Private Methods
    /// <summary>
    /// Returns a copy of the buffer
    /// </summary>
    /// <returns></returns>
    protected byte[] CloneBuffer()
    {
      // Copies only _bufferSize bytes, which after recycling can be smaller than the array length.
      var cBuffer = new byte[_bufferSize];
      Array.Copy(_buffer, cBuffer, _bufferSize);

      return cBuffer;
    }
    /// <summary>
    /// Gets the dimensionality properties from the passed buffer.  This does not deserialize the buffer 
    /// by any means.  
    /// </summary>
    protected void DecodeBuffer()
    {
      _isZAware = _buffer.GetIsZAware();
      _isMAware = _buffer.GetIsMAware();
      _isIDAware = _buffer.GetIsIDAware();
    }

    /// <summary>
    /// Compares part by part and segment by segment, in order. Geometries with the same shape but a
    /// different start point or part order are unequal.
    /// </summary>
    protected override bool IsEqualImpl(Geometry other)
    {
      // pattern from C# IEquatable - handles other == null.
      Multipart multipart = other as Multipart;
      if (multipart == null)
        return false;

      int myPartCount = PartCount;
      if (multipart.PartCount != myPartCount)
        return false;

      ReadOnlyPartCollection parts = Parts;
      ReadOnlyPartCollection otherParts = multipart.Parts;
      for (int p = 0; p < myPartCount; p++)
      {
        ReadOnlySegmentCollection segments = parts[p];
        ReadOnlySegmentCollection otherSegments = otherParts[p];

        int myPointCount = segments.Count;
        // The count compared here is the segment count of the part, despite the variable name.
        if (otherSegments.Count != myPointCount)
          return false;

        for (int sp = 0; sp < myPointCount; sp++)
        {
          if (!segments[sp].IsEqual(otherSegments[sp]))
            return false;
        }
      }

      return true;
    }
    #endregion Private Methods
  }
}
