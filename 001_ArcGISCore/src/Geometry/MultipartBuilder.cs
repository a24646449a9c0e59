using ArcGIS.Core.Geometry.Exceptions;
namespace ArcGIS.Core.Geometry
{
  using global::System;
  using global::System.Collections;
  using global::System.Collections.Generic;
  using global::System.Diagnostics.CodeAnalysis;
  using global::System.Linq;
  using global::System.Runtime.InteropServices;
  using ArcGIS.Core;
  using ArcGIS.Core.Internal;
  using static ArcGIS.Core.Internal.Interop;

  /// <summary>
  /// MultipartBuilder is an abstract class for all types that can handle multiple parts.
  /// The parts of a MultipartBuilder are composed of Segments.
  /// </summary>
  /// <typeparam name="T">The multipart geometry type that is built.
  /// </typeparam>
  [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes",
    Justification = "Generic type is restricted to a multipart subtype")]
  public abstract class MultipartBuilder<T> : GeometryBuilder<T> where T : Multipart
  {
    #region Non-Public Members

    #region Construction

    protected MultipartBuilder()
    {
    }

    #region Multiparts

    internal void ConstructMultipartBuilder(SpatialReference spatialReference)
    {
      Construct();
      // A null spatial reference leaves the builder's spatial reference as Construct set it.
      if (spatialReference == null)
        return;
      this.SpatialReference = spatialReference;
    }

    internal void ConstructMultipartBuilder(Multipart multipart,
      GeometryType outGeomType, bool validateThread, bool setSpatialReference)
    {
      if (multipart == null)
        throw new ArgumentNullException();

      if (validateThread)
        Construct();

      try
      {
        IntPtr multipartHandle = IntPtr.Zero;
        // Chooses whether the new handle carries the source's spatial reference or is built
        // without one.
        if (setSpatialReference)
        {
          string sr_wkt;
          string sr_wkt2;
          SpatialReferenceTiny ptSpRefTiny = Utilities.GetSRTinyAndWkt(
              multipart.SpatialReference, out sr_wkt, out sr_wkt2);
          multipartHandle = ArcGIS.Core.Internal.Interop.Geometry.HandleFromBuffer(multipart.Buffer,
            ptSpRefTiny, sr_wkt, sr_wkt2, Utilities.GeomTypeToESRIGeomType(outGeomType), multipart.IsKnownSimple, true);
        }
        else
        {
          multipartHandle = ArcGIS.Core.Internal.Interop.Geometry.HandleFromBufferWithoutSR(multipart.Buffer,
            Utilities.GeomTypeToESRIGeomType(outGeomType), multipart.IsKnownSimple, true);
        }
        // Attach is inside the try so that a COMException from it is translated like one from
        // handle creation.
        Attach(multipartHandle);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    internal void ConstructMultipartBuilder(Multipoint multipoint, GeometryType outGeomType, bool validateThread)
    {
      if (multipoint == null)
        throw new ArgumentNullException();

      InitializeHandle(validateThread);

      string sr_wkt;
      string sr_wkt2;
      SpatialReferenceTiny ptSpRefTiny = Utilities.GetSRTinyAndWkt(
          multipoint.SpatialReference, out sr_wkt, out sr_wkt2);
      try
      {
        IntPtr handle = ArcGIS.Core.Internal.Interop.Geometry.HandleFromBuffer(multipoint.Buffer,
              ptSpRefTiny, sr_wkt, sr_wkt2, Utilities.GeomTypeToESRIGeomType(outGeomType), multipoint.IsKnownSimple, true);
        Attach(handle);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    internal void ConstructMultipartBuilder(IEnumerable<IEnumerable<Segment>> parts,
      bool validateThread, bool setSpatialReference)
    {
      if (parts == null)
        throw new ArgumentNullException();

      InitializeHandle(validateThread);

      // The spatial reference is derived before any part is built, so a failure here leaves no
      // parts added.
      if (setSpatialReference)
        SetSpatialReference(null, parts);

      // -1 appends each part, so parts keep their enumeration order.
      foreach (IEnumerable<Segment> segments in parts)
        ConstructPart(-1, segments, validateThread);
    }

    internal void ConstructMultipartBuilder(IEnumerable<Segment> part,
      bool validateThread, bool setSpatialReference)
    {
      if (part == null)
        throw new ArgumentNullException();

      InitializeHandle(validateThread);

      if (setSpatialReference)
        SetSpatialReference(null, part);

      ConstructPart(-1, part, validateThread);
    }

    internal void ConstructMultipartBuilder(IEnumerable<MapPoint> points)
    {
      if (points == null)
        throw new ArgumentNullException();

      Construct();

      // The spatial reference comes from the points before the part is built from them.
      SetSpatialReference(null, points);

      ConstructPart(-1, points); // construct a part that consists of these points
    }

    /// <summary>
    /// Creates a polyline or a polygon parts from a collection of coordinates.
    /// </summary>
    /// <param name="coordinates"></param>
    /// <param name="spatialReference"></param>
    internal void ConstructMultipartBuilder(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      // no need to do in another thread
      ConstructMultipartBuilder(spatialReference);

      // The builder is constructed, and its spatial reference set, before the part is added. -1
      // appends the part.
      ConstructPartFromCoordinate2Ds(-1, coordinates); // construct a part from Coordinates
    }

    /// <summary>
    /// Creates a polyline or a polygon parts from a collection of coordinates.
    /// </summary>
    /// <param name="coordinates"></param>
    /// <param name="spatialReference"></param>
    internal void ConstructMultipartBuilder(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      // no need to do in another thread
      ConstructMultipartBuilder(spatialReference);

      ConstructPartFromCoordinate3Ds(-1, coordinates); // construct a part from Coordinates
    }

    /// <summary>
    /// Creates a polyline or a polygon parts from a collection of points. 
    /// </summary>
    internal void ConstructMultipartBuilder(IEnumerable<Internal.Geometry.Coordinate> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      // no need to do in another thread
      ConstructMultipartBuilder(spatialReference);

      ConstructPart(-1, coordinates); // construct a part from Coordinates
    }

    #endregion

    #endregion

    #region Checks and Setters

    internal void SetSpatialReference(SpatialReference sr, IEnumerable<Segment> segments)
    {
      // The spatial reference is first taken from the segments. CheckSetSpatialReference then runs
      // with the passed value; every caller here passes null.
      this.SpatialReference = Utilities.CheckForEqualSpatialReferences(segments);
      CheckSetSpatialReference(sr); // using setters or user specified
    }

    internal void SetSpatialReference(SpatialReference sr,
      IEnumerable<IEnumerable<Segment>> parts)
    {
      this.SpatialReference = Utilities.CheckForEqualSpatialReferences(parts);
      CheckSetSpatialReference(sr); // using setters or user specified
    }

    internal void CheckForEqualSpatialReferences(IEnumerable<IEnumerable<Segment>> parts)
    {
      SpatialReference sr = Utilities.CheckForEqualSpatialReferences(parts);
      // Unlike SetSpatialReference, this only compares; the builder's spatial reference is not
      // assigned.
      CheckForEqualSpatialReference(sr); // only compare spatial references
    }

    internal void CheckForEqualSpatialReferences(IEnumerable<Segment> segments)
    {
      SpatialReference sr = Utilities.CheckForEqualSpatialReferences(segments);
      CheckForEqualSpatialReference(sr); // only compare spatial references
    }

    internal void CheckForEqualSpatialReferences(IEnumerable<Geometry> geometries)
    {
      SpatialReference sr = Utilities.CheckForEqualSpatialReferences(geometries);
      CheckForEqualSpatialReference(sr); // only compare spatial references
    }

    /// <summary>
    /// Checks if any of the segments have z or m values and changes the attributes of the geometry in this scope if they do.
    /// </summary>
    /// <param name="segments"></param>
    internal void CheckSetZM(IEnumerable<Segment> segments)
    {
      // The flags are only ever switched on, never off, so once all three are set no segment can
      // change them.
      if (HasZ && HasM && HasID) // no need to check now, already set
        return;

      // enumerate through all segments checking if they have any z's and m's and setting the flags in this scope
      foreach (Segment segment in segments)
      {
        // Null segments are skipped here and do not affect any flag.
        if (segment != null)
        {
          if (!HasZ)
          {
            // Z on either endpoint is enough to turn HasZ on for the whole builder.
            if (segment.StartPoint.HasZ || segment.EndPoint.HasZ)
              HasZ = true;
          }
          if (!HasM)
          {
            if (segment.StartPoint.HasM || segment.EndPoint.HasM)
              HasM = true;
          }
          if (!HasID)
          {
            if (segment.StartPoint.HasID || segment.EndPoint.HasID)
              HasID = true;
          }
        }
        if (HasZ && HasM && HasID) // no need to check now, already set
          return;
      }
    }
    /// <summary>
    /// Checks if any of the segments of any of the parts have z or m values and changes the attributes of the geometry in this scope.
    /// </summary>
    /// <param name="parts"></param>
    internal void CheckSetZM(IEnumerable<IEnumerable<Segment>> parts)
    {
      if (HasZ && HasM && HasID) // no need to check now, already set
        return;

      // enumerate through all parts checking if any segment
      // have any z's and m's and setting the flags in this scope

      foreach (IEnumerable<Segment> segments in parts)
      {
        if (segments != null)
          CheckSetZM(segments);
        // Re-checked after each part so the remaining parts are not enumerated once all flags are
        // on.
        if (HasZ && HasM && HasID) // no need to check now, already set
          return;
      }
    }
    /// <summary>
    /// Checks if the Multiparts have z or m values and changes the attributes of the geometry in this scope if they do.
    /// </summary>
    /// <param name="multiparts"></param>
    internal void CheckSetZM(IEnumerable<Multipart> multiparts)
    {
      if (HasZ && HasM && HasID) // no need to check now, already set
        return;

      // enumerate through all multiparts checking if they have any z's and m's and setting the flags in this scope
      foreach (Multipart multipart in multiparts)
      {
        if (multipart != null)
        {
          if (!HasZ && multipart.HasZ)
            HasZ = true;
          if (!HasM && multipart.HasM)
            HasM = true;
          if (!HasID && multipart.HasID)
            HasID = true;
        }
        // Stops the enumeration early once every flag is on; later multiparts could not change
        // anything.
        if (HasZ && HasM && HasID) // no need to check now, already set
          return;
      }
    }
    #endregion

    #region Construct Part

    /// <summary>
    /// Each input multipart is wrapped in a builder of the requested type, and the resulting
    /// handles are added as paths in one native call.
    /// </summary>
    protected void ConstructParts<G>(IEnumerable<Multipart> parts, GeometryType geometryType,
      bool validateThread, bool setSpatialReference) where G : Multipart
    {
      if (parts == null)
        throw new ArgumentNullException();

      InitializeHandle(validateThread);

      if (setSpatialReference)
        SetSpatialReference(null, parts);

      // Count() and the foreach below each enumerate parts, so the sequence must give the same
      // items both times. The handle and builder arrays are sized from the first pass.
      int count = parts.Count();

      // multipart handles
      IntPtr[] multipartHandles = new IntPtr[count];

      MultipartBuilder<G>[] builders = new MultipartBuilder<G>[count];
      int i = 0;
      foreach (Multipart multipart in parts)
      {
        MultipartBuilder<G> builder = null;
        // Only Polyline and Polygon are accepted; any other type throws before the native call.
        // The explicit cast throws InvalidCastException if an item is not of the requested type.
        if (geometryType == GeometryType.Polyline)
          builder = (object)new PolylineBuilder((Polyline)multipart, validateThread) as MultipartBuilder<G>;
        else if (geometryType == GeometryType.Polygon)
          builder = (object)new PolygonBuilder((Polygon)multipart, validateThread) as MultipartBuilder<G>;
        else
          throw new ArgumentException(GeometryResources.GeometryWrongType);

        builders[i] = builder;
        // i is incremented only after both arrays are filled, so builders[i] and
        // multipartHandles[i] always describe the same input part.
        multipartHandles[i++] = builder.Handle;
      }

      try
      {
        // All collected part handles are handed to the native geometry in one call, in the order
        // the parts were enumerated.
        ArcGIS.Core.Internal.Interop.Geometry.ConstructPathsWithMultiparts(_handle, multipartHandles);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
      finally
      {
        foreach (MultipartBuilder<G> mb in builders)
        {
          if (mb != null)
            mb.Dispose();
        }
      }
    }

    private void ConstructParts(int beforePartIndex, IEnumerable<IEnumerable<Segment>> parts, bool validateThread)
    {
      if (parts == null)
        throw new ArgumentNullException();

      ValidateGeometryCall(validateThread);

      foreach (IEnumerable<Segment> segments in parts)
      {
        ConstructPart(beforePartIndex, segments, validateThread);
        // Advancing the index keeps the inserted parts in their input order: inserting parts A and
        // B before index 2 puts A at 2 and then B at 3, after A. An index of -1 is left as it is,
        // so every part is appended.
        if (beforePartIndex >= 0)
          beforePartIndex++;
      }
    }

    private void ConstructPart(int beforePartIndex, IEnumerable<Segment> part, bool validateThread)
    {
      if (part == null)
        throw new ArgumentNullException();

      ValidateGeometryCall(validateThread);

      // Count() and the foreach each enumerate the part, so it must give the same segments both
      // times. The arrays are sized from the first pass.
      int count = part.Count();

      // segment handles
      IntPtr[] segmentHandles = new IntPtr[count];

      // create array of segment builders
      SegmentBuilder[] sbArray = new SegmentBuilder[count];
      int i = 0;
      foreach (Segment segment in part)
      {
        SegmentBuilder segmentBuilder = SegmentBuilder.ConstructSegmentBuilder(segment, validateThread);
        sbArray[i] = segmentBuilder;

        // increment index as we go through the list to populate the array
        segmentHandles[i++] = segmentBuilder.Handle;
      }

      try
      {
        // Segment handles are passed in enumeration order, so that order becomes the vertex order
        // of the new path. -1 appends the path; a value of 0 or more inserts it before that part.
        ArcGIS.Core.Internal.Interop.Geometry.ConstructPathWithSegments(_handle, beforePartIndex, segmentHandles);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
      finally
      {
        foreach (SegmentBuilder sb in sbArray)
        {
          if (sb != null)
            sb.Dispose();
        }
      }
    }

    private void ConstructPart(int beforePartIndex, IEnumerable<Internal.Geometry.Coordinate> coordinates)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      // we don't need to copy when pointers on the stack, just validate thread
      ValidateGeometryCall(true);

      Internal.Geometry.Coordinate[] coordsArr;

      coordsArr = new Internal.Geometry.Coordinate[coordinates.Count()];
      coordsArr = coordinates.ToArray();

      try
      {
        ArcGIS.Core.Internal.Interop.Geometry.ConstructPathWithPoints(_handle,
          beforePartIndex, coordsArr, coordsArr.Length);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    private void ConstructPartFromCoordinate2Ds(int beforePartIndex,
      IEnumerable<Coordinate2D> coordinates)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      // we don't need to copy when pointers on the stack, just validate thread
      ValidateGeometryCall(true);

      // ToArray enumerates the sequence once and gives the native call a contiguous array.
      Coordinate2D[] coordsArr = coordinates.ToArray();

      try
      {
        ArcGIS.Core.Internal.Interop.Geometry.ConstructPathWithCoordinate2DArray(
            _handle, beforePartIndex, coordsArr, coordsArr.Length);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    private void ConstructPartFromCoordinate3Ds(int beforePartIndex,
      IEnumerable<Coordinate3D> coordinates)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      // we don't need to copy when pointers on the stack, just validate thread
      ValidateGeometryCall(true);

      Coordinate3D[] coordsArr = coordinates.ToArray();

      try
      {
        ArcGIS.Core.Internal.Interop.Geometry.ConstructPathWithCoordinate3DArray(
            _handle, beforePartIndex, coordsArr, coordsArr.Length);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    /// <summary>
    /// Constructs a part from the coordinates of the given map points.
    /// </summary>
    /// <param name="points"></param>
    private void ConstructPart(int beforePartIndex, IEnumerable<MapPoint> points)
    {
      if (points == null)
        throw new ArgumentNullException();

      // we don't need to copy when pointers on the stack, just validate thread
      ValidateGeometryCall(true);

      // Getting the coordinates.
      List<Internal.Geometry.Coordinate> coordinatesList = new List<Internal.Geometry.Coordinate>();
      foreach (MapPoint mapPoint in points)
      {
        // A null point stops the method before the native call, so no partial part is ever built
        // from the points already collected. It throws InvalidOperationException, not
        // ArgumentNullException.
        if (mapPoint == null)
          throw new InvalidOperationException(GeometryResources.InvalidOperationNullVertexToMultipart);

        // Points are collected into a list first, so the whole sequence is validated before the
        // native geometry changes.
        coordinatesList.Add((Internal.Geometry.Coordinate)mapPoint);
      }

      try
      {
        ArcGIS.Core.Internal.Interop.Geometry.ConstructPathWithPoints(_handle, beforePartIndex,
          coordinatesList.ToArray(), coordinatesList.Count);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    private void ConstructSegment(int partIndex, int beforeSegmentIndex,
      IntPtr segmentHandle, bool startNewPart = false)
    {
      // A zero handle is rejected before the native call, with InvalidOperationException rather
      // than ArgumentNullException.
      if (segmentHandle == IntPtr.Zero)
        throw new InvalidOperationException(GeometryResources.InvalidOperationNullSegmentToMultipart);

      try
      {
        ArcGIS.Core.Internal.Interop.Geometry.ConstructSegmentFromHandle(_handle, partIndex, 
          beforeSegmentIndex, segmentHandle, startNewPart);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    #endregion

    /// <summary>
    /// Checks only upper bounds, against counts read from the native geometry. RemovePart uses the
    /// defaults (segment index -1, part only); RemoveSegment passes false to check the segment
    /// index as well. The part count is checked first because the segment count is read for that
    /// part index.
    /// </summary>
    private void CheckPartAndSegmentIndexForRemove(int partIndex, int segmentIndex = -1, bool checkPartOnly = true)
    {
      int countToCheck = 0;
      try
      {
        countToCheck = ArcGIS.Core.Internal.Interop.Geometry.GetCountOfParts(_handle);
      }
      catch (COMException com)
      {
        throw GeometryExceptionTranslator.TranslateException(com);
      }
      // An empty geometry throws InvalidOperationException rather than an out-of-range error. With
      // 3 parts, part index 3 or more throws ArgumentOutOfRangeException.
      if (countToCheck == 0) // no parts exist
        throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryHasNoParts);
      if (partIndex >= countToCheck)
        throw new ArgumentOutOfRangeException(string.Format(GeometryResources.PartIndexOutOfRange, partIndex, countToCheck));

      // RemovePart stops here, so for it the segment count is never read.
      if (checkPartOnly) // skip segment
        return;

      int segmentCount;
      try
      {
        segmentCount = ArcGIS.Core.Internal.Interop.Geometry.GetCountOfSegments(_handle, partIndex);
      }
      catch (COMException com)
      {
        throw GeometryExceptionTranslator.TranslateException(com);
      }
      if (segmentCount == 0)
        throw new InvalidOperationException(string.Format(
          GeometryResources.InvalidOperationGeometryHasNoSegmentsForPart, partIndex));
      // With 4 segments in the part, segment index 4 or more throws.
      if (segmentIndex >= segmentCount)
        throw new ArgumentOutOfRangeException(string.Format(
          GeometryResources.SegmentIndexOutOfRange, segmentIndex, segmentCount, partIndex));

      return;

    }

    #endregion

    #region Members

    #region Methods

    #region Multipart

    /// <summary>
    /// Adds multiple parts to the <see cref="MultipartBuilder"/>.
    /// </summary>
    /// <param name="parts">An IEnumerable of Enumerables of <see cref="Segment"/>s to create polylines or polygons. This is essentially
    /// and IEnumerable of IEnumerable of <see cref="Segment"/>.</param>
    public virtual void AddParts(IEnumerable<IEnumerable<Segment>> parts)
    {
      if (parts == null)
        throw new ArgumentNullException();

      // All parts are compared before the first one is built. A mismatch throws with no part
      // added.
      CheckForEqualSpatialReferences(parts);

      // construct a part with these segments
      foreach (IEnumerable<Segment> segments in parts)
        ConstructPart(-1, segments, true);
    }

    /// <summary>
    /// Adds a part to the <see cref="MultipartBuilder"/> that consists of the specified <see cref="Segment"/>s.
    /// </summary>
    /// <param name="segments">The specified <see cref="Segment"/>s to create a Part.</param>
    public virtual void AddPart(IEnumerable<Segment> segments)
    {
      if (segments == null)
        throw new ArgumentNullException();

      CheckForEqualSpatialReferences(segments);

      ConstructPart(-1, segments, true);  // construct a part with these segments
    }

    /// <summary>
    /// Adds a part to the <see cref="MultipartBuilder"/> that consists of the specified <see cref="Coordinate2D"/>s.
    /// </summary>
    /// <param name="coordinates">The specified <see cref="Coordinate2D"/>s to create a Part.</param>
    public virtual void AddPart(IEnumerable<Coordinate2D> coordinates)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      // Coordinates go straight to the native call; no spatial reference comparison is made for
      // them.
      ConstructPartFromCoordinate2Ds(-1, coordinates);  // construct a part with these Coordinates
    }

    /// <summary>
    /// Adds a part to the <see cref="MultipartBuilder"/> that consists of the specified <see cref="Coordinate3D"/>s.
    /// </summary>
    /// <param name="coordinates">The specified <see cref="Coordinate3D"/>s to create a Part.</param>
    public virtual void AddPart(IEnumerable<Coordinate3D> coordinates)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      ConstructPartFromCoordinate3Ds(-1, coordinates);  // construct a part with these Coordinates
    }

    /// <summary>
    /// Adds a part to the specified <see cref="MultipartBuilder"/> that consists of the given map points.
    /// </summary>
    /// <param name="points">An IEnumerable of <see cref="MapPoint"/>s to create polylines or points in an enumerable list order.</param>
    public virtual void AddPart(IEnumerable<MapPoint> points)
    {
      if (points == null)
        throw new ArgumentNullException();

      CheckForEqualSpatialReferences(points);

      ConstructPart(-1, points);
    }

    /// <summary>
    /// Add a <see cref="Segment"/> to the <see cref="MultipartBuilder"/>.
    /// </summary>
    /// <param name="segment">A <see cref="Segment"/> to be added to <see cref="MultipartBuilder"/>.</param>
    /// <param name="startNewPart">Specified whether the <see cref="Segment"/> to be added to <see cref="MultipartBuilder"/> will start a new part</param>
    /// <remarks>
    /// A segment can be added to the end of an existing Part, or it can start a new part. 
    /// </remarks>
    public virtual void AddSegment(Segment segment, bool startNewPart = false)
    {
      if (segment == null)
        throw new ArgumentNullException();

      // The spatial reference is compared before any builder is created, so a mismatch throws with
      // nothing added.
      CheckForEqualSpatialReference(segment.SpatialReference);

      // The temporary builder exists only to supply a handle. It is disposed as soon as the
      // segment has been added.
      using (SegmentBuilder sb = SegmentBuilder.ConstructSegmentBuilder(segment))
        AddSegment(sb, startNewPart);
    }

    /// <summary>
    /// Add a <see cref="SegmentBuilder"/> to the <see cref="MultipartBuilder"/>.
    /// </summary>
    /// <param name="segmentBuilder">A <see cref="SegmentBuilder"/> to be added to <see cref="MultipartBuilder"/>.</param>
    /// <param name="startNewPart">Specified whether the <see cref="SegmentBuilder"/> to be added to <see cref="MultipartBuilder"/> will start a new part.</param>
    /// <remarks>
    /// A segmentBuilder can be added to the end of an existing Part, or it can start a new part. 
    /// </remarks>
    public virtual void AddSegment(SegmentBuilder segmentBuilder, bool startNewPart = false)
    {
      if (segmentBuilder == null)
        throw new ArgumentNullException();

      CheckForEqualSpatialReference(segmentBuilder.SpatialReference);

      // Part and segment index -1 add the segment at the end. startNewPart chooses whether it
      // begins a new part or extends the last one.
      ConstructSegment(-1, -1, segmentBuilder.Handle, startNewPart);
    }

    /// <summary>
    /// Inserts multiple parts above an already existing part in the <see cref="MultipartBuilder"/>.
    /// </summary>
    /// <param name="beforePartIndex">The part index before, or "on top of", that you want the part in the <see cref="MultipartBuilder"/>.</param>
    /// <param name="parts">An IEnumerable of Enumerables of <see cref="Segment"/>s to create polylines or polygons. This is essentially
    /// and IEnumerable of IEnumerable of <see cref="Segment"/>.</param>
    public virtual void InsertParts(int beforePartIndex, IEnumerable<IEnumerable<Segment>> parts)
    {
      if (parts == null)
        throw new ArgumentNullException();

      CheckForEqualSpatialReferences(parts);

      // Goes through ConstructParts so that successive parts land at increasing indices. Inserting
      // two parts before index 1 puts the first at 1 and the second at 2.
      ConstructParts(beforePartIndex, parts, true);
    }

    /// <summary>
    /// Inserts a part above an already existing part in the <see cref="MultipartBuilder"/> that 
    /// consists of the specified <see cref="Segment"/>s.
    /// </summary>
    /// <param name="beforePartIndex">The part index before, or "on top of", that you want this part
    /// in the <see cref="MultipartBuilder"/></param>
    /// <param name="segments">The specified <see cref="Segment"/>s to create a Part.</param>
    public virtual void InsertPart(int beforePartIndex, IEnumerable<Segment> segments)
    {
      if (segments == null)
        throw new ArgumentNullException();

      CheckForEqualSpatialReferences(segments);

      ConstructPart(beforePartIndex, segments, true);  // construct a part with these segments
    }

    /// <summary>
    /// Inserts a part above an already existing part in the <see cref="MultipartBuilder"/> that 
    /// consists of the specified <see cref="Coordinate2D"/>s.
    /// </summary>
    /// <param name="beforePartIndex">The part index before, or "on top of", that you want this part
    /// in the <see cref="MultipartBuilder"/></param>
    /// <param name="coordinates">The specified <see cref="Coordinate2D"/>s to create a Part.</param>
    public virtual void InsertPart(int beforePartIndex, IEnumerable<Coordinate2D> coordinates)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      ConstructPartFromCoordinate2Ds(beforePartIndex, coordinates);  // construct a part with these Coordinates
    }

    /// <summary>
    /// Inserts a part above an already existing part in the <see cref="MultipartBuilder"/> that 
    /// consists of the specified <see cref="Coordinate3D"/>s.
    /// </summary>
    /// <param name="beforePartIndex">The part index before, or "on top of", that you want this part
    /// in the <see cref="MultipartBuilder"/></param>
    /// <param name="coordinates">The specified <see cref="Coordinate3D"/>s to create a Part.</param>
    public virtual void InsertPart(int beforePartIndex, IEnumerable<Coordinate3D> coordinates)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      ConstructPartFromCoordinate3Ds(beforePartIndex, coordinates);  // construct a part with these Coordinates
    }

    /// <summary>
    /// Inserts a part above an already existing part in the <see cref="MultipartBuilder"/> that 
    /// consists of <see cref="MapPoint"/>s.
    /// </summary>
    /// <param name="beforePartIndex">The part index before, or "on top of", that you want this part
    /// in the <see cref="MultipartBuilder"/></param>
    /// <param name="points">An IEnumerable of <see cref="MapPoint"/>s to create polylines or points in an enumerable list order.</param>
    public virtual void InsertPart(int beforePartIndex, IEnumerable<MapPoint> points)
    {
      if (points == null)
        throw new ArgumentNullException();

      CheckForEqualSpatialReferences(points);

      ConstructPart(beforePartIndex, points);
    }

    /// <summary>
    /// Inserts a <see cref="Segment"/> above an already existing <see cref="Segment"/>
    /// at a specified part index, 
    /// </summary>
    /// <param name="partIndex">The part index to insert a <see cref="Segment"/> at.</param>
    /// <param name="beforeSegmentIndex">The segment index of a <see cref="Segment"/> that you would like to insert 
    /// above, or before.</param>
    /// <param name="segment">A <see cref="Segment"/> to be added to the part.</param>
    public virtual void InsertSegment(int partIndex, int beforeSegmentIndex, Segment segment)
    {
      if (segment == null)
        throw new ArgumentNullException();

      CheckForEqualSpatialReference(segment.SpatialReference);

      using (SegmentBuilder sb = SegmentBuilder.ConstructSegmentBuilder(segment))
        InsertSegment(partIndex, beforeSegmentIndex, sb);
    }

    /// <summary>
    /// Inserts a <see cref="SegmentBuilder"/> above an already existing <see cref="SegmentBuilder"/>
    /// at a specified part index, 
    /// </summary>
    /// <param name="partIndex">The part index to insert a <see cref="SegmentBuilder"/> at.</param>
    /// <param name="beforeSegmentIndex">The segment index of a <see cref="SegmentBuilder"/> that you would like to insert 
    /// above, or before.</param>
    /// <param name="segmentBuilder">A <see cref="SegmentBuilder"/> to be added to the part.</param>
    public virtual void InsertSegment(int partIndex, int beforeSegmentIndex, SegmentBuilder segmentBuilder)
    {
      if (segmentBuilder == null)
        throw new ArgumentNullException();

      CheckForEqualSpatialReference(segmentBuilder.SpatialReference);

      ConstructSegment(partIndex, beforeSegmentIndex, segmentBuilder.Handle);
    }

    /// <summary>
    /// Removes a part from the specified <see cref="MultipartBuilder"/>.
    /// </summary>
    /// <param name="partIndex">The part to be deleted.</param>
    public virtual void RemovePart(int partIndex)
    {
      // validate the calling thread
      ValidateGeometryCall(true);

      // Runs before the native removal, so an empty geometry or a too-large index throws a managed
      // exception and nothing is removed.
      CheckPartAndSegmentIndexForRemove(partIndex);
      try
      {
        ArcGIS.Core.Internal.Interop.Geometry.RemovePart(_handle, partIndex);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    /// <summary>
    /// Removes a segment from the specified <see cref="MultipartBuilder"/>.
    /// </summary>
    /// <param name="partIndex">The part that the segment exists in.</param>
    /// <param name="segmentIndex">The segment index to be removed.</param>
    /// <param name="closeGap">True to attempt to reconnect the removed segment to its neighbours. This option will require the modification of two adjacent segments (either side of the segment being removed).</param>
    public virtual void RemoveSegment(int partIndex, int segmentIndex, bool closeGap)
    {
      // validate the calling thread
      ValidateGeometryCall(true);

      // false makes the check also validate segmentIndex against the part's segment count.
      CheckPartAndSegmentIndexForRemove(partIndex, segmentIndex, false);
      try
      {
        ArcGIS.Core.Internal.Interop.Geometry.RemoveSegment(_handle, partIndex, segmentIndex, closeGap);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    /// <summary>
    /// Split the part at a given distance.
    /// </summary>
    /// <param name="distance">The distance from the start of the part at which to split it.</param>
    /// <param name="asRatio">A Boolean that determines whether Distance is in actual distance or ratio.</param>
    /// <param name="createPart">If true, always create a new part even when the distance is coincident with a vertex.</param>
    /// <returns>The index of the newly created part. -1 for a single part multipart builder.</returns>
    public int SplitAtDistance(double distance, bool asRatio, bool createPart = false)
    {
      // Negative distances are rejected before the native call; zero is allowed.
      if (distance < 0)
        throw new ArgumentException(GeometryResources.InvalidDistance);

      int newSegIndexPlusOne = 0;
      int ret = 0;

      try
      {
        // Part index -1 splits without naming a part. The returned segment position is discarded;
        // only the native return value is passed back.
        ret = ArcGIS.Core.Internal.Interop.Geometry.SplitAtDistance(_handle, -1, distance, asRatio, createPart, out newSegIndexPlusOne);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }

      return ret;
    }

    /// <summary>
    /// Split the part at a given distance.
    /// </summary>
    /// <param name="partIndex">The part index of the part to split at a distance.</param>
    /// <param name="distance">The distance from the start of the part at which to split it.</param>
    /// <param name="asRatio">A Boolean that determines whether Distance is in actual distance or ratio.</param>
    /// <param name="createPart">If true, always create a new part even when the distance is coincident with a vertex.</param>
    /// <returns>The index of the newly created part. -1 for a single part multipart builder.</returns>
    public int SplitPartAtDistance(int partIndex, double distance, bool asRatio, bool createPart = false)
    {
      if (distance < 0)
        throw new ArgumentException(GeometryResources.InvalidDistance);

      ValidateGeometryCall(true);

      int newSegIndexPlusOne = -1;
      int ret = -1;

      try
      {
        // The -1 defaults are overwritten when the call succeeds, and never reach the caller on
        // failure, since the exception propagates.
        ret = ArcGIS.Core.Internal.Interop.Geometry.SplitAtDistance(_handle, partIndex, distance, asRatio, createPart, out newSegIndexPlusOne);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }

      return ret;
    }

    /// <summary>
    /// Reverses the orientation of the specified <see cref="MultipartBuilder"/>.
    /// </summary>
    public void ReverseOrientation()
    {
      try
      {
        ArcGIS.Core.Internal.Interop.Geometry.ReverseOrientation(_handle);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Returns the number of parts in the specified <see cref="MultipartBuilder"/>.
    /// </summary>
    /// <value>0 if the MultipartBuilder is empty.</value>
    public virtual int CountParts
    {
      get
      {
        // validate the calling thread
        ValidateGeometryCall(true);

        // Stays 0 for an empty builder.
        int count = 0;
        try
        {
          count = ArcGIS.Core.Internal.Interop.Geometry.GetCountOfParts(_handle);
        }
        catch (COMException comException)
        {
          // translate the COM exception
          throw GeometryExceptionTranslator.TranslateException(comException);
        }

        return count;
      }
    }

    /// <summary>
    /// Returns the number of segments in a part of the specified <see cref="MultipartBuilder"/>.
    /// </summary>
    /// <param name="partIndex">The part index for which to return the segment count.</param>
    /// <returns>The number of segments in the part.</returns>
    public virtual int CountSegments(int partIndex)
    {
      // validate the calling thread
      ValidateGeometryCall(true);

      try
      {
        // partIndex is not range-checked here. Any COMException the native call raises is
        // translated below.
        return ArcGIS.Core.Internal.Interop.Geometry.GetCountOfSegments(_handle, partIndex);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }

    }

    /// <summary>
    /// Returns the segment from a <see cref="MultipartBuilder"/> at specified part and segment indices.
    /// </summary>
    /// <param name="partIndex">The part index for which to return the segment.</param>
    /// <param name="segmentIndex">The segment index for which to return the segment.</param>
    /// <exception cref="NullGeometryObjectException">If no segment exists at the given indices.</exception>
    /// <returns>SegmentBuilder of a segment.</returns>
    public virtual SegmentBuilder GetSegmentBuilder(int partIndex, int segmentIndex)
    {
      // validate the calling thread
      ValidateGeometryCall(true);

      IntPtr segmentHandle;
      bool isReadOnly;
      int segmentType;

      try
      {
        segmentHandle = ArcGIS.Core.Internal.Interop.Geometry.GetSegmentHandleFromMultipart(_handle, partIndex, segmentIndex, out segmentType, out isReadOnly);
      }
      catch (COMException comException)
      {
        // translate the COM exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }

      // A zero handle means no segment exists at these indices. It becomes
      // NullGeometryObjectException instead of a builder wrapping a null handle.
      if (segmentHandle == IntPtr.Zero)
        throw new NullGeometryObjectException();

      // The native segment type code is cast straight to SegmentBuilderType, and the read-only
      // flag is passed on unchanged.
      return SegmentBuilder.CreateSegmentBuilder(segmentHandle,
        (SegmentBuilderType)segmentType, isReadOnly);
    }

    #endregion

    #endregion
  }
}
