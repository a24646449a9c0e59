using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Geometry.Exceptions;

namespace ArcGIS.Core.Internal.Geometry
{
  /// <summary>
  /// MultipointBuilder class is used to create a Multipoint geometry.
  /// <para>
  /// The MultipointBuilder allows you to take advantage of lazy
  /// construction of the resulting geometry.  Each Multipoint in
  /// the system has a corresponding MultipointBuilder that can be used
  /// to build a new version of the geometry.
  /// </para>
  /// <para>
  /// To create a Multipoint, create a MultipointBuilder instance using
  /// one of the provided constructors or the ConvertToGeometryBuilder
  /// method.  Then use the ToGeometry method to convert the MultipointBuilder
  /// into a geometry.
  /// </para>
  /// </summary>
  ///
  /// <example>
  /// <code lang="C#">
  /// // create a read only multipoint
  /// Multipoint readOnlyMP
  ///   = MultipointBuilder.CreateMultipoint(sr);
  /// // ...add points to the multipoint builder as required and turn
  /// // it into a multipoint when needed
  /// MultipointBuilder mpb = new MultipointBuilder(readOnlyMP);
  /// Multipoint MP_original = mpb.ToGeometry();
  /// </code>
  /// </example>
  ///
  public sealed class MultipointBuilder : GeometryBuilder<Multipoint>
  {
    /// <summary>
    /// Error code thrown when parsing or converting yields a geometry that is not a Multipoint.
    /// </summary>
    private const int E_ENGINE_BAD_TYPE = -2147188982;

    #region Construction

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Parse("00A5CB40-52DA-11d0-A8F2-00608C85EDE5");
    }

    /// <summary>
    /// Constructs a MultipointBuilder.
    /// </summary>
    /// <param name="spatialReference">
    /// The spatial reference of the geometry being built (optional).
    /// </param>
    /// <exception cref="T:System.ArgumentException">
    /// spatialReference is empty.
    /// </exception>
    ///
    /// <example>
    /// <code lang="C#">
    ///SpatialReference sr =
    ///  SpatialReferenceBuilder.CreateSpatialReference(wkid);
    ///
    ///MultipointBuilder mb
    ///  = new MultipointBuilder(sr);
    ///</code>
    /// </example>
    public MultipointBuilder(SpatialReference spatialReference = null)
    {
      Construct();

      // A null reference is not assigned, leaving whatever Construct set up.
      if (spatialReference == null)
        return;

      SpatialReference = spatialReference;
    }

    /// <summary>
    /// Constructs a MultipointBuilder from a Multipoint.
    /// </summary>
    /// <param name="multipoint">The source multipoint.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public MultipointBuilder(Multipoint multipoint)
      : this(multipoint, true)
    {
    }

    /// <summary>
    /// Constructs a MultipointBuilder from a Polyline.
    /// </summary>
    /// <param name="polyline">The source polyline.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public MultipointBuilder(Polyline polyline)
    {
      // Polylines and polygons share this path, which builds the native handle straight from the
      // source buffer.
      ConstructMultipointBuilderFromMultipart(polyline);
    }

    /// <summary>
    /// Constructs a MultipointBuilder from a Polygon.
    /// </summary>
    /// <param name="polygon">The source polygon.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public MultipointBuilder(Polygon polygon)
    {
      ConstructMultipointBuilderFromMultipart(polygon);
    }

    /// <summary>
    /// Constructs a MultipointBuilder from a point.
    /// </summary>
    /// <param name="point">The source point.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public MultipointBuilder(MapPoint point)
    {
      if (point == null)
        throw new ArgumentNullException();

      Construct();
      // The builder adopts the point's own reference, so the point is inserted with null as the
      // reference to compare.
      if (point.SpatialReference != null)
        SpatialReference = point.SpatialReference;
      // An index of -1 appends at the end. Every Add overload uses it.
      InsertPointForMultipoint(_handle, -1, point, null);
    }

    /// <summary>
    /// Constructs a MultipointBuilder from an IEnumerable.
    /// </summary>
    /// <param name="points">The source collection of points.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public MultipointBuilder(IEnumerable<MapPoint> points)
    {
      if (points == null)
        throw new ArgumentNullException();

      Construct();
      SetSpatialReference((SpatialReference)null, points);
      ConstructPointsForMultipoint(_handle, -1, points);
    }

    /// <summary>
    /// Constructs a MultipointBuilder from an IEnumerable.
    /// </summary>
    /// <param name="coordinates">The source collection of coordinates.</param>
    /// <param name="spatialReference">The spatialReference of the new geometry.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public MultipointBuilder(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
      : this(spatialReference)
    {
      // The chained constructor has already created the handle and set the reference when this
      // check runs.
      if (coordinates == null)
        throw new ArgumentNullException();

      Construct2DPointsForMultipoint(_handle, -1, coordinates);
    }

    /// <summary>
    /// Constructs a MultipointBuilder from an IEnumerable.
    /// </summary>
    /// <param name="coordinates">The source collection of coordinates.</param>
    /// <param name="spatialReference">The spatialReference of the new geometry.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public MultipointBuilder(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
      : this(spatialReference)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      Construct3DPointsForMultipoint(_handle, -1, coordinates.ToArray());
    }
    #endregion Construction

    #region Static Methods

    /// <summary>
    /// Static Methods for MultipointBuilder.
    /// </summary>
    /// <param name="spatialReference">
    /// The spatial reference of the geometry being built (optional) will be defaulted to Null.
    /// </param>
    /// <returns>returns empty multipoint.</returns>
    /// <exception cref="T:System.ArgumentException">
    /// spatialReference is empty.
    /// </exception>
    ///
    /// <example>
    /// <code lang="C#">
    ///SpatialReference sr =
    ///  SpatialReferenceBuilder.CreateSpatialReference(wkid);
    ///
    ///Multipoint mb = MultipointBuilder.CreateMultipoint();
    ///</code>
    /// </example>
    public static Multipoint CreateMultipoint(SpatialReference spatialReference = null)
    {
      // Starts from an empty multipoint buffer. A null reference stays null.
      return new Multipoint(
        ShapeBufferHelper.CreateEmptyMultipointBuffer(),
        spatialReference,
        false);
    }

    /// <summary>
    /// Constructs a Multipoint.
    /// </summary>
    /// <param name="multipoint">The source multipoint.</param>
    /// <param name="spatialReference">
    /// new spatial reference to project into. if null, the source multipoint
    /// spatial reference will be used.
    /// </param>
    /// <returns>The newly allocated Multipoint.</returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// Input parameter is not valid.
    /// </exception>
    public static Multipoint CreateMultipoint(Multipoint multipoint, SpatialReference spatialReference = null)
    {
      if (multipoint == null)
        throw new ArgumentNullException();

      // An explicit reference takes precedence. With null, the source's own reference is kept.
      SpatialReference sr = spatialReference ?? multipoint._sr;

      // The buffer is copied, so the new Multipoint never shares its byte array with the source.
      // The known-simple flag is carried over because the points are unchanged.
      int capacity = multipoint.Buffer.Length;
      byte[] bytes = new byte[capacity];
      Buffer.BlockCopy(multipoint.Buffer, 0, bytes, 0, capacity);

      return new Multipoint(bytes, sr, multipoint.IsKnownSimple);
    }

    /// <summary>
    /// Constructs a Multipoint.
    /// </summary>
    /// <param name="polyline">The source polyline.</param>
    /// <param name="spatialReference">
    /// new spatial reference to project into. if null the source polyline
    /// spatial reference will be used.
    /// </param>
    /// <returns>The newly allocated Multipoint.</returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// Input parameter is not valid.
    /// </exception>
    public static Multipoint CreateMultipoint(Polyline polyline, SpatialReference spatialReference = null)
    {
      if (polyline == null)
        throw new ArgumentNullException();

      SpatialReference sr = spatialReference ?? polyline._sr;

      return new Multipoint(
        ShapeBufferHelper.CreateMultipointBufferFromMultipart(polyline),
        sr,
        false);
    }

    /// <summary>
    /// Constructs a Multipoint.
    /// </summary>
    /// <param name="polygon">The source polygon.</param>
    /// <param name="spatialReference">
    /// new spatial reference to project into. if null the source polygon
    /// spatial reference will be used.
    /// </param>
    /// <returns>The newly allocated Multipoint.</returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// Input parameter is not valid.
    /// </exception>
    public static Multipoint CreateMultipoint(Polygon polygon, SpatialReference spatialReference = null)
    {
      if (polygon == null)
        throw new ArgumentNullException();

      SpatialReference sr = spatialReference ?? polygon._sr;

      return new Multipoint(
        ShapeBufferHelper.CreateMultipointBufferFromMultipart(polygon),
        sr,
        false);
    }

    /// <summary>
    /// Constructs a Multipoint.
    /// </summary>
    /// <param name="point">The source point.</param>
    /// <param name="spatialReference">
    /// new spatial reference to project into. if null the source point
    /// spatial reference will be used.
    /// </param>
    /// <returns>The newly allocated Multipoint.</returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// Input parameter is not valid.
    /// </exception>
    public static Multipoint CreateMultipoint(MapPoint point, SpatialReference spatialReference = null)
    {
      if (point == null)
        throw new ArgumentNullException();

      SpatialReference sr = spatialReference ?? point._sr;

      // A single point is marked known simple. The other factories pass false and leave simplicity
      // unknown.
      return new Multipoint(
        ShapeBufferHelper.CreateMultipointBufferFromMapPoint(point),
        sr,
        true);
    }

    /// <summary>
    /// Constructs a Multipoint.
    /// </summary>
    /// <param name="points">The source collection of points.</param>
    /// <param name="spatialReference">
    /// new spatial reference to project into. if null, the first point's
    /// spatial reference in the source will be used.
    /// </param>
    /// <returns>The newly allocated Multipoint.</returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// Input parameter is not valid.
    /// </exception>
    public static Multipoint CreateMultipoint(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
    {
      if (points == null)
        throw new ArgumentNullException();

      SpatialReference sr;
      // With no explicit reference, the reference comes from the points through the equality
      // helper.
      sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(points);

      return new Multipoint(
        ShapeBufferHelper.CreateMultipointBufferFromPoints(points),
        sr,
        false);
    }

    /// <summary>
    /// Constructs a Multipoint.
    /// </summary>
    /// <param name="coordinates">The source collection of coordinates.</param>
    /// <param name="spatialReference">
    /// new spatial reference to project into. if null the source points spatial
    /// reference will be used.
    /// </param>
    /// <returns>The newly allocated Multipoint.</returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// Input parameter is not valid.
    /// </exception>
    public static Multipoint CreateMultipoint(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      return new Multipoint(
        ShapeBufferHelper.CreateMultipointBufferFromPoints(coordinates),
        spatialReference,
        false);
    }

    /// <summary>
    /// Constructs a Multipoint.
    /// </summary>
    /// <param name="coordinates">The source collection of coordinates.</param>
    /// <param name="spatialReference">
    /// new spatial reference to project into. if null the source points spatial
    /// reference will be used.
    /// </param>
    /// <returns>The newly allocated Multipoint.</returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// Input parameter is not valid.
    /// </exception>
    public static Multipoint CreateMultipoint(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      return new Multipoint(
        ShapeBufferHelper.CreateMultipointBufferFromPoints(coordinates),
        spatialReference,
        false);
    }

    /// <summary>
    /// Creates a geometry from a Json String with optional spatial reference.
    /// </summary>
    /// <param name="jsonString">The geometry in the Json format.</param>
    /// <returns>The newly allocated geometry</returns>
    public static Multipoint FromJson(string jsonString)
    {
      // The as-cast gives null for any other geometry type. That null becomes a
      // GeometryObjectException with the bad-type code, so the method never returns null.
      return GeometryBuilder<Multipoint>.FromJson(jsonString) as Multipoint ?? throw new GeometryObjectException(E_ENGINE_BAD_TYPE, null);
    }

    /// <summary>
    /// Creates a geometry from a Simple XML String.
    /// </summary>
    /// <param name="xmlString">The geometry in the Simple XML format as a UTF-8 encoded string.</param>
    /// <returns>The newly allocated geometry.</returns>
    public static Multipoint FromXML(string xmlString)
    {
      return GeometryBuilder<Multipoint>.FromXML(xmlString) as Multipoint ?? throw new GeometryObjectException(E_ENGINE_BAD_TYPE, null);
    }

    /// <summary>
    /// Constructs a Multipoint from an esri shape buffer.
    /// </summary>
    /// <param name="esriShapeBuffer">The source esri shape buffer.</param>
    /// <param name="spatialReference">
    /// The new spatial reference to project into. if null,
    /// the source spatial reference information from the ESRI
    /// shape buffer will be used.
    /// </param>
    /// <returns>The newly allocated Multipoint.</returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// Input parameter is not valid.
    /// </exception>
    public static Multipoint FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      // A shape buffer holding any other geometry type throws the bad-type exception instead of
      // returning null.
      return GeometryBuilder<Multipoint>.FromEsriShape(
        esriShapeBuffer, spatialReference) as Multipoint ?? throw new GeometryObjectException(E_ENGINE_BAD_TYPE, null);
    }
    #endregion Static Methods

    #region Methods

    /// <summary>
    /// Adds a single point to the multipoint.
    /// </summary>
    /// <param name="point">The point to be added.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Add(MapPoint point)
    {
      if (point == null)
        throw new ArgumentNullException();

      // The point's own reference is passed for comparison with the builder's. The coordinate
      // overloads carry no reference and pass null.
      InsertPointForMultipoint(_handle, -1, point, point.SpatialReference);
    }

    /// <summary>
		/// Adds an IEnumerable of points to the multipoint.
		/// </summary>
		/// <param name="points">The collection of MapPoints to be added.</param>
		/// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
		public void Add(IEnumerable<MapPoint> points)
    {
      if (points == null)
        throw new ArgumentNullException();

      ConstructPointsForMultipoint(_handle, -1, points);
    }

    /// <summary>
    /// Adds a single point to the multipoint.
    /// </summary>
    /// <param name="point">The point to be added.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Add(Coordinate2D point)
    {
      InsertPointForMultipoint(_handle, -1, point, null);
    }

    /// <summary>
    /// Adds a single point to the multipoint.
    /// </summary>
    /// <param name="point">The point to be added.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Add(Coordinate3D point)
    {
      InsertPointForMultipoint(_handle, -1, point, null);
    }

    /// <summary>
    /// Adds an IEnumerable of points to the multipoint.
    /// </summary>
    /// <param name="points">The collection of Map Points to be added.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Add(IEnumerable<Coordinate2D> points)
    {
      if (points == null)
        throw new ArgumentNullException();

      // The coordinates are copied into a list of Coordinate so the shared overload can take them.
      // The 3D overload below does the same, while Insert sends 2D and 3D sequences through their
      // dedicated paths.
      List<Coordinate> coordinates = new List<Coordinate>();
      foreach (Coordinate2D p in points)
      {
        coordinates.Add(p);
      }

      ConstructPointsForMultipoint(_handle, -1, coordinates, null);
    }

    /// <summary>
    /// Adds an IEnumerable of 3D points to the multipoint.
    /// </summary>
    /// <param name="points">The collection of Map Points to be added.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Add(IEnumerable<Coordinate3D> points)
    {
      if (points == null)
        throw new ArgumentNullException();

      List<Coordinate> coordinates = new List<Coordinate>();
      foreach (Coordinate3D p in points)
      {
        coordinates.Add(p);
      }

      ConstructPointsForMultipoint(_handle, -1, coordinates, null);
    }

    /// <summary>
    /// Adds an IEnumerable of segments to the multipoint.
    /// </summary>
    /// <param name="segments">The collection of Segments to be added.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Add(IEnumerable<Segment> segments)
    {
      if (segments == null)
        throw new ArgumentNullException();

      // Each segment contributes its end points, and a vertex shared by consecutive segments is
      // added only once.
      InsertVertices(-1, segments);
    }

    /// <summary>
    /// Insert a single point into the multipoint at the specified index.
    /// </summary>
    /// <param name="beforePointIndex">Before which a point is to be inserted.</param>
    /// <param name="point">Point to be inserted into the multipoint.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Insert(int beforePointIndex, MapPoint point)
    {
      if (point == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      // Same as Add, except that beforePointIndex chooses the position instead of -1.
      InsertPointForMultipoint(_handle, beforePointIndex, point, point.SpatialReference);
    }

    /// <summary>
    /// Insert an IEnumerable of points into the multipoint at the specified index.
    /// </summary>
    /// <param name="beforePointIndex">Before which a point is to be inserted.</param>
    /// <param name="points">IEnumerable of points to be insert into the multipoint.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Insert(int beforePointIndex, IEnumerable<MapPoint> points)
    {
      if (points == null)
        throw new ArgumentNullException(String.Format(GeometryResources.RequiredParameterIsNull), "points");

      ConstructPointsForMultipoint(_handle, beforePointIndex, points);
    }

    /// <summary>
    /// Adds the specified coordinate to the multipoint.
    /// </summary>
    /// <param name="beforePointIndex">Before which a point is to be inserted.</param>
    /// <param name="coordinate">The 2D coordinate to be added.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Insert(int beforePointIndex, Coordinate2D coordinate)
    {
      InsertPointForMultipoint(_handle, beforePointIndex, coordinate, null);
    }

    /// <summary>
    /// Adds an IEnumerable of segments to the multipoint.
    /// </summary>
    /// <param name="beforePointIndex">Before which a point is to be inserted.</param>
    /// <param name="coordinates">The IEnumerable of coordinates to be added.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Insert(int beforePointIndex, IEnumerable<Coordinate2D> coordinates)
    {
      if (coordinates == null)
        throw new ArgumentNullException(String.Format(GeometryResources.RequiredParameterIsNull), "coordinates");

      Construct2DPointsForMultipoint(_handle, beforePointIndex, coordinates);
    }

    /// <summary>
    /// Adds the specified coordinate to the multipoint.
    /// </summary>
    /// <param name="beforePointIndex">Before which a point is to be inserted.</param>
    /// <param name="coordinate">The 3D coordinate to be added.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Insert(int beforePointIndex, Coordinate3D coordinate)
    {
      InsertPointForMultipoint(_handle, beforePointIndex, coordinate, null);
    }

    /// <summary>
    /// Adds an IEnumerable of segments to the multipoint.
    /// </summary>
    /// <param name="beforePointIndex">Before which a point is to be inserted.</param>
    /// <param name="coordinates">The IEnumerable of coordinates to be added.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Insert(int beforePointIndex, IEnumerable<Coordinate3D> coordinates)
    {
      if (coordinates == null)
        throw new ArgumentNullException(String.Format(GeometryResources.RequiredParameterIsNull), "coordinates");

      Construct3DPointsForMultipoint(_handle, beforePointIndex, coordinates);
    }

    /// <summary>
    /// Adds an IEnumerable of segments to the multipoint.
    /// </summary>
    /// <param name="beforePointIndex">Before which a point is to be inserted.</param>
    /// <param name="segments">The IEnumerable of segments to be added.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    public void Insert(int beforePointIndex, IEnumerable<Segment> segments)
    {
      if (segments == null)
        throw new ArgumentNullException(String.Format(GeometryResources.RequiredParameterIsNull), "segments");

      // Segments are inserted as their end points, using the same merging of shared vertices as
      // Add.
      InsertVertices(beforePointIndex, segments);
    }

    /// <summary>
    /// Update the point at the specific index in the multipoint to be the same as the input coordinate.
    /// </summary>
    /// <param name="index">The index of the point to update.</param>
    /// <param name="x">X coordinate.</param>
    /// <param name="y">Y coordinate.</param>
    /// <exception cref="T:System.InvalidOperationException">
    /// The invalid operation exception that is thrown if geometry is empty or invalid.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// The argument exception that is thrown if index is negative for builder.
    /// </exception>
    public void Update(int index, double x, double y)
    {
      Update(index, new Coordinate2D(x, y));
    }

    /// <summary>
    /// Update the point at the specific index in the multipoint to be the same as the input coordinate.
    /// </summary>
    /// <param name="index">The index of the point to update.</param>
    /// <param name="coordinate">The coordinate to use for the update.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    /// <exception cref="T:System.InvalidOperationException">
    /// The invalid operation exception that is thrown if geometry is empty or invalid.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// The argument exception that is thrown if index is negative for builder.
    /// </exception>
    public void Update(int index, Coordinate2D coordinate)
    {
      // Empty builders and negative indices are rejected up front. An index past the end is left
      // to the engine and surfaces as a translated exception.
      CheckForUpdate(index);

      try
      {
        // COM failures from the engine are rethrown as geometry exceptions. Every engine call in
        // this class follows the same pattern.
        Interop.Geometry.UpdateCoordinate2D(_handle, index, coordinate);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Update the point at the specific index in the multipoint to be the same as the input coordinate.
    /// </summary>
    /// <param name="index">The index of the point to update.</param>
    /// <param name="coordinate">The coordinate to use for the update.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    /// <exception cref="T:System.InvalidOperationException">
    /// The invalid operation exception that is thrown if geometry is empty or invalid.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// The argument exception that is thrown if index is negative for builder.
    /// </exception>
    public void Update(int index, Coordinate3D coordinate)
    {
      CheckForUpdate(index);

      try
      {
        Interop.Geometry.UpdateCoordinate3D(_handle, index, coordinate);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Update the point at the specified index in the multipoint to be the same as the input MapPoint.
    /// </summary>
    /// <param name="index">The index of the point to update.</param>
    /// <param name="point">The point to use for the update.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// Required input parameter is null.
    /// </exception>
    /// <exception cref="T:System.InvalidOperationException">
    /// The invalid operation exception that is thrown if geometry is empty or invalid.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// The argument exception that is thrown if index is negative for builder.
    /// </exception>
    public void Update(int index, MapPoint point)
    {
      if (point == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      CheckForUpdate(index);
      // The point must match the builder's spatial reference, because only its coordinate reaches
      // the engine.
      CheckForEqualSpatialReference(point.SpatialReference);

      try
      {
        Interop.Geometry.UpdatePoint(_handle, index, point.Coordinate);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Removes the coordinate at the specified index.
    /// </summary>
    /// <param name="pointIndex">index of the coordinate.</param>
    /// <exception cref="T:System.InvalidOperationException">
    /// Invalid operation.
    /// </exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// pointIndex is out of range.
    /// </exception>
    public void RemovePoint(int pointIndex)
    {
      ValidateGeometryCall(true);
      // An empty builder throws InvalidOperationException, and an index at or beyond the count
      // throws ArgumentOutOfRangeException, before the engine is called.
      CheckPointIndexForRemove(pointIndex);

      try
      {
        Interop.Geometry.RemovePointFromMultipoint(_handle, pointIndex);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }
    #endregion Methods

    #region Properties

    /// <summary>
    /// The Geometry Type.
    /// </summary>
    public override GeometryType GeometryType
    {
      get { return GeometryType.Multipoint; }
    }

    /// <summary>
    /// The point count.
    /// </summary>
    public int PointCount
    {
      get
      {
        ValidateGeometryCall(true);
        int count = 0;

        try
        {
          // The count comes from the native geometry each call and is not cached.
          count = Interop.Geometry.GetCountOfPointsFromMultipoint(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }

        return count;
      }
    }

    /// <summary>
    /// Access the map point at the specified index.
    /// </summary>
    /// <param name="pointIndex">The index of the point to return.</param>
    /// <exception cref="T:System.InvalidOperationException">
    /// Invalid operation.
    /// </exception>
    /// <returns>Map point.</returns>
    public MapPoint GetMapPoint(int pointIndex)
    {
      ValidateGeometryCall(true);
      Coordinate coord;

      try
      {
        coord = Interop.Geometry.GetMapPointFromMultipoint(_handle, pointIndex);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }

      // The returned point takes the builder's current spatial reference, not the one its point
      // had when it was added.
      return new MapPoint(coord, SpatialReference);
    }
    #endregion Properties

    #region ToGeometry
    /// <summary>
    /// Convert the builder to a MultiPoint geometry.
    /// </summary>
    ///
    /// <example>
    /// <para>This sample converts a MultipointBuilder to a multipoint</para>
    /// <code lang="C#">
    ///MultipointBuilder mb = ...
    ///Multipoint readOnlyMultipoint = mb.ToGeometry();
    /// </code>
    /// </example>
    ///
    /// <returns>The build geometry.</returns>
    public override Multipoint ToGeometry()
    {
      // Builds with the builder's current spatial reference.
      return ToGeometry(SpatialReference);
    }

    #endregion ToGeometry
    #region MultipointBuilderExtended
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal MultipointBuilder(IntPtr handle)
    {
      // Wraps an existing native handle. Construct is not called, so no new native object is
      // created.
      Attach(handle);
    }

    /// <summary>
    /// Clones the multipoint builder.
    /// </summary>
    /// <returns>Cloned MultipointBuilder object.</returns>
    public MultipointBuilder Clone()
    {
      ValidateGeometryCall(true);
      IntPtr handle;
      try
      {
        handle = Interop.Unknown.Clone(_handle);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }

      // The handle from the engine's clone call is wrapped through the internal handle
      // constructor.
      return new MultipointBuilder(handle);
    }

    /// <summary>
    /// The public Multipoint constructor uses this with true. Internal callers may pass false to
    /// skip the thread check.
    /// </summary>
    internal MultipointBuilder(Multipoint multipoint, bool validateThread)
    {
      if (multipoint == null)
        throw new ArgumentNullException();

      if (validateThread)
        CoreObjectsBase.ValidateThread();
      // The spatial reference is split into its compact form, id text and well-known text, so the
      // native handle is created with the source's reference.
      string sridText, wkt;
      SpatialReferenceTiny sr = Utilities.GetSRTinyAndWkt(
        multipoint.SpatialReference, out sridText, out wkt);

      try
      {
        var handle = Interop.Geometry.HandleFromBuffer(multipoint.Buffer,
                          sr, sridText, wkt,
                          (int)GeometryType.Multipoint, multipoint.IsKnownSimple
                          , true);
      Attach(handle);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    internal override Multipoint ToGeometry(SpatialReference sr)
    {
      bool isKnownSimple;
      // sr is passed by reference. The Multipoint receives the value sr holds after
      // GetBufferFromHandle returns, along with the simplicity flag it reports.
      return new Multipoint(GetBufferFromHandle(ref sr, out isKnownSimple), sr, isKnownSimple);
    }

    internal static Multipoint FromCIMGeometry(ArcGIS.Core.Internal.CIM.Geometry CIMGeom)
    {
      // Same type rule as the parsing methods: a CIM geometry that is not a Multipoint throws.
      return Core.Internal.Geometry.GeometryBuilder<Multipoint>.FromCIMGeometry(CIMGeom) as Multipoint ?? throw new GeometryObjectException(E_ENGINE_BAD_TYPE, null);
    }

    #region private helpers
    private void InsertPointForMultipoint(
      IntPtr handle, int beforePointIndex, Coordinate point,
      SpatialReference sr = null)
    {
      ValidateGeometryCall(true);
      // Callers pass null when their input carries no reference of its own.
      CheckForEqualSpatialReference(sr);

      try
      {
        Interop.Geometry.ConstructPointForMultipoint(_handle, beforePointIndex, point);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    private void ConstructPointsForMultipoint(
      IntPtr handle, int beforePointIndex, IEnumerable<Coordinate> coordinates,
      SpatialReference sr = null)
    {
      ValidateGeometryCall(true);

      try
      {
        Interop.Geometry.ConstructPointsForMultipoint(
          _handle, beforePointIndex, coordinates.ToArray(), coordinates.Count());

      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    private void Construct2DPointsForMultipoint(
      IntPtr handle, int beforePointIndex, IEnumerable<Coordinate2D> coordinates)
    {
      ValidateGeometryCall(true);

      try
      {
        Interop.Geometry.Construct2DPointsForMultipoint(
          _handle, beforePointIndex, coordinates.ToArray(), coordinates.Count());

      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    private void Construct3DPointsForMultipoint(
  IntPtr handle, int beforePointIndex, IEnumerable<Coordinate3D> coordinates)
    {
      ValidateGeometryCall(true);

      try
      {
        Interop.Geometry.Construct3DPointsForMultipoint(
          _handle, beforePointIndex, coordinates.ToArray(), coordinates.Count());

      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    private void ConstructPointsForMultipoint(
      IntPtr handle, int beforePointIndex, IEnumerable<MapPoint> points)
    {
      ValidateGeometryCall(true);
      CheckForEqualSpatialReference(Utilities.CheckForEqualSpatialReferences(points));

      // The points are converted and buffered once, so the count given to the engine always
      // matches the array length.
      List<Coordinate> coordinates = new List<Coordinate>();
      foreach (MapPoint p in points)
      {
        coordinates.Add(p);
      }

      try
      {
        Interop.Geometry.ConstructPointsForMultipoint(
         _handle, beforePointIndex, coordinates.ToArray(),
          coordinates.Count);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    private void ConstructMultipointBuilderFromMultipart(Multipart multipart)
    {
      if (multipart == null)
        throw new ArgumentNullException();

      CoreObjectsBase.ValidateThread();
      // This path does not call Construct. It therefore records the creating thread and sweeps the
      // release list itself before a handle is attached.
      _parentThreadID = Interop.GetCurrentThreadId();
      Interop.SweepReleaseList();
      string sridText, wkt;
      SpatialReferenceTiny sr = Utilities.GetSRTinyAndWkt(
        multipart.SpatialReference, out sridText, out wkt);

      try
      {
        // The multipart's buffer is read with the Multipoint type requested. The builder then
        // holds a multipoint made from the polyline or polygon buffer, with its spatial reference
        // and simplicity flag.
        var handle = Interop.Geometry.HandleFromBuffer(multipart.Buffer,
                          sr, sridText, wkt,
                          (int)GeometryType.Multipoint, multipart.IsKnownSimple
                          , true);
      Attach(handle);
    }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    private void InsertVertices(int beforePointIndex, IEnumerable<Segment> segments)
    {
      ValidateGeometryCall(true);
      Utilities.CheckForEqualSpatialReferences(segments);
      int segmentsCount = segments.Count();

      // An empty segment sequence adds nothing and never reaches the engine.
      if (segmentsCount > 0)
      {
        // Two points per segment is the upper bound. Three segments reserve room for six
        // coordinates, even when shared vertices reduce that to four.
        var coordinates = new List<Coordinate>(segmentsCount * 2);
        bool isFirst = true;
        Coordinate endCoordPrev = new Coordinate();
        foreach (Segment s in segments)
        {
          var startCoord = (Coordinate)s.StartPoint;
          var endCoord = (Coordinate)s.EndPoint;
          // The first segment has no predecessor to share a vertex with, so both of its ends are
          // always added.
          if (isFirst)
          {
            coordinates.Add(startCoord);
            coordinates.Add(endCoord);
            isFirst = false;
          }
          else
          {
            // Consecutive segments usually share a vertex, so a segment's start point is added
            // only when it differs from the previous segment's end. Segments A→B and B→C give the
            // points A, B, C. Segments A→B and C→D give all four points.
            if (!Coordinate.AreEqual(startCoord, endCoordPrev, false))
              coordinates.Add(startCoord);
            coordinates.Add(endCoord);
          }
          endCoordPrev = endCoord;
        }

        // The collected coordinates go through the general Coordinate overload, which validates
        // the call again before the engine sees them.
        ConstructPointsForMultipoint(_handle, beforePointIndex, coordinates);
      }
    }

    private void CheckPointIndexForRemove(int pointIndex)
    {
      int count = 0;

      try
      {
        // The count is read from the engine each time, so it reflects all earlier inserts and
        // removals.
        count = Interop.Geometry.GetCountOfPointsFromMultipoint(_handle);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }

      if (count == 0)
        throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryHasNoPoints);

      // With three points, indices 0 to 2 pass this check and 3 throws.
      if (pointIndex >= count)
        throw new ArgumentOutOfRangeException(String.Format(
          GeometryResources.PointIndexOutOfRange,
          pointIndex, count));
    }

    private void CheckForUpdate(int index)
    {
      // Emptiness is checked first, so an empty builder reports InvalidOperationException even
      // when the index is also negative.
      if (IsEmpty)
        throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryHasNoPoints);

      if (index < 0)
        throw new ArgumentException(GeometryResources.IndexNegative);

      ValidateGeometryCall(true);
    }
    #endregion
    #endregion MultipointBuilderExtended
  }
}
