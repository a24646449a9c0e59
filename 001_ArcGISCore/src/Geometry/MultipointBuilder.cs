using ArcGIS.Core.Geometry.Exceptions;
using System;
using System.Collections.Generic;

using ArcGIS.Core.Internal.CIM;

using System.Linq;
using System.Windows.Media;
using System.ComponentModel;
using ArcGIS.Core.Internal;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// A builder to make and edit ArcGIS.Core.Geometry.Multipoint
    /// </summary>
    public sealed class MultipointBuilder : GeometryBuilder<ArcGIS.Core.Geometry.Multipoint>
    {
        #region Constructors

        /// <summary>
        /// CLSID for Multipoint.
        /// </summary>
        /// <returns>The coclass ID for the class represented by this factory.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Guid GetCLSID()
        {
            return Guid.Parse("00A5CB40-52DA-11d0-A8F2-00608C85EDE5");
        }

        /// <summary>
        /// Constructs an instance of the MultipointBuilder Object.
        /// </summary>
        public MultipointBuilder(
            SpatialReference spatialReference = null)
        {
            // Construct always runs, and the spatial reference is assigned afterwards only when
            // one is given. A null argument keeps whatever the constructed object starts with.
            Construct();
            if (null != spatialReference)
                SpatialReference = spatialReference;
        }

        /// <summary>
        /// Initializes a new instance of the ArcGIS.Core.Geometry.MultipointBuilder class based on an existing geometry.
        /// </summary>
        public MultipointBuilder(Multipoint multipoint)
            : this(multipoint, true)
        { }

        /// <summary>
        /// Initializes a new instance of the ArcGIS.Core.Geometry.MultipointBuilder class based on an existing geometry.
        /// </summary>
        public MultipointBuilder(Polyline polyline)
        {
            ConstructMultipointBuilderFromMultipart(polyline);
        }

        /// <summary>
        /// Initializes a new instance of the ArcGIS.Core.Geometry.MultipointBuilder class based on an existing geometry.
        /// </summary>
        public MultipointBuilder(Polygon polygon)
        {
            ConstructMultipointBuilderFromMultipart(polygon);
        }

        /// <summary>
        /// Initializes a new instance of the ArcGIS.Core.Geometry.MultipointBuilder class based on an existing geometry.
        /// </summary>
        /// <param name="point">The point geometry</param>
        public MultipointBuilder(MapPoint point)
        {
            if (point == null)
                throw new ArgumentNullException();

            Construct();
            // A point without a spatial reference leaves the builder's as constructed.
            if (point.SpatialReference != null)
                SpatialReference = point.SpatialReference;
            // The builder's spatial reference was just taken from this point, so null is passed
            // and no comparison is asked for.
            InsertPointForMultipoint(_handle, -1, point.Coordinate, null);
        }

        /// <summary>
        /// Initializes a new instance of the ArcGIS.Core.Geometry.MultipointBuilder class from a supplied list of points.
        /// </summary>
        /// <param name="points">Any list of points as defined by IEnumerable<ArcGIS.Core.Geometry.MapPoint>.</param>
        public MultipointBuilder(IEnumerable<MapPoint> points)
        {
            if (points == null)
                throw new ArgumentNullException();

            Construct();
            // The spatial reference is settled before any points are added, because the MapPoint
            // overload below passes only coordinates.
            SetSpatialReference(null, points);
            ConstructPointsForMultipoint(_handle, -1, points);
        }

        /// <summary>
        /// Initializes a new instance of the ArcGIS.Core.Geometry.MultipointBuilder class from a supplied list of points.
        /// </summary>
        /// <param name="coordinates"> a collection of structs each of x and
        /// y double values. Enumeration is lazy as points are needed.. </param>
        /// <param name="spatialReference">The ArcGIS.Core.Geometry.SpatialReference to create the new ArcGIS.Core.Geometry. Point with. May be null.</param>
        public MultipointBuilder(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
            : this(spatialReference)
        {
            if (coordinates == null)
                throw new ArgumentNullException();

            // A beforePointIndex of -1 appends. This is the same value the Add overloads use to
            // add to the end.
            Construct2DPointsForMultipoint(_handle, -1, coordinates);
        }

        /// <summary>
        /// Initializes a new instance of the ArcGIS.Core.Geometry.MultipointBuilder class from a supplied list of points.
        /// </summary>
        /// <param name="coordinates">a collection of structs each of x,
        /// y and z double values. Enumeration is lazy as points are needed.</param>
        /// <param name="spatialReference">The ArcGIS.Core.Geometry.SpatialReference to create the new ArcGIS.Core.Geometry. Point with. May be null.</param>
        public MultipointBuilder(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
            : this(spatialReference)
        {
            if (coordinates == null)
                throw new ArgumentNullException();

            // The sequence is materialised before the native call, so a failing enumerator leaves
            // the builder without these points.
            Construct3DPointsForMultipoint(_handle, -1, coordinates.ToArray());
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Constructs a new multipoint.
        /// </summary>
        /// <param name="spatialReference"> The spatial reference of the returned multipoint.</param>
        /// <returns> The new multipoint with no points.</returns>
        public static Multipoint CreateMultipoint(
            SpatialReference spatialReference = null)
        {
            // The empty buffer is always new, and a null spatial reference gives a multipoint
            // without one.
            return new Multipoint(
                            ShapeBufferHelper.CreateEmptyMultipointBuffer(),
                            spatialReference, false);
        }

        /// <summary>
        /// Constructs a new multipoint from an existing multipoint.
        /// </summary>
        /// <param name="multipoint"> An existing multipoint.</param>
        /// <param name="spatialReference"> If not null, it overrides the multipoint spatial reference in the new multipoint.</param>
        /// <returns> A new multipoint.</returns>
        public static Multipoint CreateMultipoint(
             Multipoint multipoint,
             SpatialReference spatialReference = null)
        {
            if (multipoint == null)
                throw new ArgumentNullException();

            // An explicit spatialReference replaces the source's. With null, the result keeps the
            // source multipoint's spatial reference.
            SpatialReference sr = spatialReference ?? multipoint.SpatialReference;
            int length = multipoint.Buffer.Length;
            byte[] shapeBuffer = new byte[length];
            //have to do an actual copy since we can't rely on having the shapeBuffer of the input
            Buffer.BlockCopy(multipoint.Buffer, 0, shapeBuffer, 0, length);
            // Copying bytes doesn't change the shape, so the source's IsKnownSimple flag is
            // carried over rather than recomputed.
            return new Multipoint(shapeBuffer, sr
                , multipoint.IsKnownSimple);
        }

        /// <summary>
        /// Constructs a new multipoint from a polyline.
        /// </summary>
        /// <param name="polyline"> A polyline.</param>
        /// <param name="spatialReference"> 
        /// If not null, it overrides the polyline spatial reference in the new multipoint. </param>
        /// <returns> A new multipoint whose points are the start vertices for each path in the polyline.</returns>
        public static Multipoint CreateMultipoint(
            Polyline polyline,
            SpatialReference spatialReference = null)
        {
            if (polyline == null)
                throw new ArgumentNullException();

            SpatialReference sr = spatialReference ?? polyline.SpatialReference;
            byte[] buffer = ShapeBufferHelper.CreateMultipointBufferFromMultipart(polyline);
            return new Multipoint(buffer, sr, false);
        }

        /// <summary>
        /// Constructs a new multipoint from a polygon.
        /// </summary>
        /// <param name="polygon">A polygon.</param>
        /// <param name="spatialReference"> If not null, it overrides the polygon spatial reference in the new multipoint.</param>
        /// <returns> A new multipoint whose points are the start vertices for each ring in the polygon. </returns>
        public static Multipoint CreateMultipoint(
            Polygon polygon,
            SpatialReference spatialReference = null)
        {
            if (polygon == null)
                throw new ArgumentNullException();

            SpatialReference sr = spatialReference ?? polygon.SpatialReference;
            byte[] buffer = ShapeBufferHelper.CreateMultipointBufferFromMultipart(polygon);
            return new Multipoint(buffer, sr, false);
        }

        /// <summary>
        /// Constructs a new multipoint from a point.
        /// </summary>
        /// <param name="point"> A map point. </param>
        /// <param name="spatialReference"> If not null, it overrides the point spatial reference in the new multipoint. </param>
        /// <returns> A new multipoint with one point.</returns>
        public static Multipoint CreateMultipoint(MapPoint point,
            SpatialReference spatialReference = null)
        {
            if (point == null)
                throw new ArgumentNullException();

            SpatialReference sr = spatialReference ?? point.SpatialReference;
            byte[] buffer = ShapeBufferHelper.CreateMultipointBufferFromMapPoint(point);
            // Only the point's coordinates go into the buffer. The spatial reference is the
            // override or else the point's.
            return new Multipoint(buffer, sr, true);  //known simple = true since we only have one point
        }

        /// <summary>
        /// Constructs multipoint.
        /// </summary>
        /// <param name="points">A list of points with common spatial reference or with spatial reference parameter not null.</param>
        /// <param name="spatialReference">If not null, it overrides the points spatial reference in the new multipoint.</param>
        /// <returns></returns>
        public static Multipoint CreateMultipoint(IEnumerable<MapPoint> points,
            SpatialReference spatialReference = null)
        {
            if (points == null)
                throw new ArgumentNullException();

            // With no override, the spatial reference comes from the points themselves. The
            // summary requires them to share one in that case.
            SpatialReference sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(points);
            byte[] buffer = ShapeBufferHelper.CreateMultipointBufferFromPoints(points);

            return new Multipoint(buffer, sr, false);
        }

        /// <summary>
        /// Constructs a new multipoint from a set of points.
        /// </summary>
        /// <param name="coordinates"> a collection of structs each of x and
        /// y double values. Enumeration is lazy as points are needed.. </param>
        /// <param name="spatialReference">The spatial reference of the returned multipoint.</param>
        /// <returns></returns>
        public static Multipoint CreateMultipoint(IEnumerable<Coordinate2D> coordinates,
            SpatialReference spatialReference = null)
        {
            if (coordinates == null)
                throw new ArgumentNullException();

            byte[] buffer = ShapeBufferHelper.CreateMultipointBufferFromPoints(coordinates);

            // Bare coordinates carry no spatial reference, so the parameter alone decides it. Null
            // gives a multipoint without one.
            return new Multipoint(buffer, spatialReference, false);
        }

        /// <summary>
        /// Constructs a new multipoint from a set of points.
        /// </summary>
        /// <param name="coordinates">a collection of structs each of x,
        /// y and z double values. Enumeration is lazy as points are needed.</param>
        /// <param name="spatialReference">The spatial reference of the returned multipoint.</param>
        /// <returns></returns>
        public static Multipoint CreateMultipoint(IEnumerable<Coordinate3D> coordinates,
            SpatialReference spatialReference = null)
        {
            if (coordinates == null)
                throw new ArgumentNullException();

            byte[] buffer = ShapeBufferHelper.CreateMultipointBufferFromPoints(coordinates);
            // As with the 2D overload, the spatial reference comes only from the parameter.
            return new Multipoint(buffer, spatialReference, false);
        }

        /// <summary>
        /// Converts a string containing JSON into a Multipoint.
        /// See Multipoint.ToJson for the output format.
        /// </summary>
        /// <param name="JSONString">String containing JSON which defines a multipoint.</param>
        /// <returns></returns>
        /// \ingroup Geometries
        public static Multipoint FromJson(string JSONString)
        {
            Geometry geom = GeometryBuilder<Multipoint>.FromJson(JSONString);
            // A null result fails the type test too, so anything other than a multipoint ends in
            // GeometryObjectException.
            if (geom is Multipoint)
                return geom as Multipoint;
            throw new GeometryObjectException();
        }

        /// <summary>
        /// Converts a string containing XML into a Multipoint.
        /// </summary>
        /// <param name="XMLString">String containing XML which defines a multipoint.</param>
        /// <returns></returns>
        /// \ingroup Geometries
        public static Multipoint FromXML(string XMLString)
        {
            Geometry geom = GeometryBuilder<Multipoint>.FromXML(XMLString);
            // Same rule as FromJson: only a multipoint is returned, and any other result throws.
            if (geom is Multipoint)
                return geom as Multipoint;
            throw new GeometryObjectException();
        }

        /// <summary>
        /// Converts a byte[] containing ESRI Shapebuffer into a Multipoint.
        /// </summary>
        /// <param name="esriShapeBuffer">Byte[] containing ESRI Shapebuffer defining a Multipoint.</param>
        /// <param name="spatialReference">The spatial reference of the returned multipoint.</param>
        /// <returns></returns>
        /// \ingroup Geometries
        public static Multipoint FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
        {
            Geometry geom = GeometryBuilder<Multipoint>.FromEsriShape(esriShapeBuffer, spatialReference);
            // Same rule as FromJson: a shape buffer of another geometry type throws instead of
            // being converted.
            if (geom is Multipoint)
                return geom as Multipoint;
            throw new GeometryObjectException();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the specified point to this Multipoint using default X, Y, Z and M resolution and tolerance.
        /// </summary>
        /// <param name="point">The ArcGIS.Core.Geometry.MapPoint Point to add to this Multipoint.</param>
        public void Add(MapPoint point)
        {
            if (point == null)
                throw new ArgumentNullException();

            // The point's spatial reference is handed on so InsertPointForMultipoint can check it
            // against the builder's before inserting.
            InsertPointForMultipoint(_handle, -1, point.Coordinate, point.SpatialReference);
        }

        /// <summary>
        /// Adds the specified list of points to this Multipoint using default X, Y, Z and M resolution and tolerance.
        /// </summary>
        /// <param name="points">A list of points as defined by IEnumerable<ArcGIS.Core.Geometry.Point>.</param>
        public void Add(IEnumerable<MapPoint> points)
        {
            if (points == null)
                throw new ArgumentNullException();

            // Only each point's coordinate reaches the native call. A null element fails while the
            // list is built, before anything is inserted.
            ConstructPointsForMultipoint(_handle, -1, points);
        }

        /// <summary>
        /// Adds the coordinates of a point to this multipoint
        /// </summary>
        /// <param name="point"></param>
        public void Add(Coordinate2D point)
        {
            InsertPointForMultipoint(_handle, -1, point, null);
        }

        /// <summary>
        /// Adds the coordinates of a point to this multipoint
        /// </summary>
        /// <param name="point"></param>
        public void Add(Coordinate3D point)
        {
            InsertPointForMultipoint(_handle, -1, point, null);
        }


        /// <summary>
        /// Adds the list of coordinates with x, y to this multipoint.
        /// </summary>
        /// <param name="points">a collection of structs each of x and
        /// y double values. Enumeration is lazy as points are needed.</param>
        public void Add(IEnumerable<Coordinate2D> points)
        {
            if (points == null)
                throw new ArgumentNullException();

            // Every coordinate is gathered first and then passed in a single native call. An
            // exception from the enumerator therefore adds nothing.
            List<Internal.Geometry.Coordinate> coordList = new List<Internal.Geometry.Coordinate>();
            foreach (var p in points)
            {
                coordList.Add(p);
            }

            ConstructPointsForMultipoint(_handle, -1, coordList);
        }

        /// <summary>
        /// Adds the list of coordinates with x, y, z to this multipoint.
        /// </summary>
        /// <param name="points">a collection of structs each of x, 
        /// y and z double values. Enumeration is lazy as points are needed.</param>
        public void Add(IEnumerable<Coordinate3D> points)
        {
            if (points == null)
                throw new ArgumentNullException();

            List<Internal.Geometry.Coordinate> coordList = new List<Internal.Geometry.Coordinate>();
            foreach (var p in points)
            {
                coordList.Add(p);
            }

            ConstructPointsForMultipoint(_handle, -1, coordList);
        }

        /// <summary>
        ///  Adds the start points of the given list of segments to the end of this multipoint. 
        /// </summary>
        /// <param name="segments">A list of segments whose start points will be added to the 
        /// end of this multipoint.</param>
        public void Add(IEnumerable<Segment> segments)
        {
            if (segments == null)
                throw new ArgumentNullException();

            // -1 appends the converted points after the existing ones.
            InsertVertices(-1, segments);
        }


        /// <summary>
        /// Inserts the specified point into this multipoint before the specified index, using default X, Y, Z 
        /// and M resolution and tolerance.
        /// </summary>
        /// <param name="beforePointIndex">The index where the new Point will be inserted before.</param>
        /// <param name="point">The ArcGIS.Core.Geometry.MapPoint to insert into this MultipointGeometryBuilder.</param>
        public void Insert(int beforePointIndex, MapPoint point)
        {
            if (point == null)
                throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

            // The index is not range-checked here. A bad index surfaces as the translated native
            // exception.
            InsertPointForMultipoint(_handle, beforePointIndex, point.Coordinate, point.SpatialReference);
        }

        /// <summary>
        /// Inserts a list of points into this multipoint before the specified index, using default X, Y, Z 
        /// and M resolution and tolerance.
        /// </summary>
        /// <param name="beforePointIndex">The index where the new point will be inserted before.</param>
        /// <param name="points">a collection of MapPoint. Enumeration is lazy as points are needed.</param>
        public void Insert(int beforePointIndex, IEnumerable<MapPoint> points)
        {
            if (points == null)
                throw new ArgumentNullException(string.Format(GeometryResources.RequiredParameterIsNull, new object[] { }), "points");

            // Unlike the single-point Insert, no spatial reference is compared for these points,
            // only their coordinates are used.
            ConstructPointsForMultipoint(_handle, beforePointIndex, points);
        }

        /// <summary>
        /// Inserts the coordinates into this multipoint before the specified index,
        /// using default X and Y resolution and tolerance.
        /// </summary>
        /// <param name="beforePointIndex">The index where the new point will be inserted before.</param>
        /// <param name="coordinate">a struct each of x and y double values.</param>
        public void Insert(int beforePointIndex, Coordinate2D coordinate)
        {
            // Bare coordinates carry no spatial reference, so null is passed.
            InsertPointForMultipoint(_handle, beforePointIndex, coordinate, null);
        }

        /// <summary>
        /// Inserts a list of coordinates with x, y into this multipoint before the specified index,
        /// using default X and Y resolution and tolerance.
        /// </summary>
        /// <param name="beforePointIndex">The index where the new point will be inserted before.</param>
        /// <param name="coordinates">a collection of structs each of x and y double values. Enumeration is lazy as points 
        /// are needed.</param>
        public void Insert(int beforePointIndex, IEnumerable<Coordinate2D> coordinates)
        {
            if (coordinates == null)
                throw new ArgumentNullException(string.Format(GeometryResources.RequiredParameterIsNull, new object[] { }), "coordinates");

            Construct2DPointsForMultipoint(_handle, beforePointIndex, coordinates);
        }
        /// <summary>
        /// Inserts the coordinates into this multipoint before the specified index,
        /// using default X, Y and Z resolution and tolerance.
        /// </summary>
        /// <param name="beforePointIndex">The index where the new point will be inserted before.</param>
        /// <param name="coordinate">a struct each of x, y and z double values.</param>
        public void Insert(int beforePointIndex, Coordinate3D coordinate)
        {
            InsertPointForMultipoint(_handle, beforePointIndex, coordinate, null);
        }

        /// <summary>
        /// Inserts a list of coordinates with x, y and z into this multipoint before the specified index,
        /// using default X, Y and Z resolution and tolerance.
        /// </summary>
        /// <param name="beforePointIndex">The index where the new point will be inserted before.</param>
        /// <param name="coordinates">A collection of structs each of x, y and z double values. Enumeration is lazy as points 
        /// are needed.</param>
        public void Insert(int beforePointIndex, IEnumerable<Coordinate3D> coordinates)
        {
            if (coordinates == null)
                throw new ArgumentNullException(string.Format(GeometryResources.RequiredParameterIsNull, new object[] { }), "coordinates");

            Construct3DPointsForMultipoint(_handle, beforePointIndex, coordinates);
        }

        /// <summary>
        ///  Inserts the list of segments as vertices before the specified vertex position index.
        /// </summary>
        /// <param name="beforePointIndex">The index where the new Vertices will be
        /// inserted before</param>
        /// <param name="segments">A list of segments whose start points will be inserted into 
        /// this multipoint at the specified index.</param>
        public void Insert(int beforePointIndex, IEnumerable<Segment> segments)
        {
            if (segments == null)
                throw new ArgumentNullException(string.Format(GeometryResources.RequiredParameterIsNull, new object[] { }), "segments");

            InsertVertices(beforePointIndex, segments);
        }

        /// <summary>
        /// Update the coordinates of this point at the specified index.
        /// </summary>
        /// <param name="index">An index to the point in this Multipoint to update.</param>
        /// <param name="x">A new x value for the updated point.</param>
        /// <param name="y">A new y value for the updated point.</param>
        public void Update(int index, double x, double y)
        {
            Update(index, new Coordinate2D(x, y));
        }

        /// <summary>
        /// Updates the x and y coordinates of this point at the specified index.
        /// </summary>
        /// <param name="index">An index to the point in this Multipoint to update.</param>
        /// <param name="coordinate">A new 2D coordinate for the updated point. The X,Y,Z,M,ID values of the input 
        /// coordinate are not used but assigned values of the point to be updated.</param>      
        public void Update(int index, Coordinate2D coordinate)
        {
            // This rejects an empty builder and a negative index only. An index past the end is
            // reported by the native call through the translated exception.
            CheckForUpdate(index);
            try
            {
                Interop.Geometry.UpdateCoordinate2D(_handle, index, coordinate);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
        }

        /// <summary>
        /// Updates the x, y, z and m coordinates of this point at the specified index.
        /// </summary>
        /// <param name="index">An index to the point in this Multipoint to update.</param>
        /// <param name="coordinate"> A new 3D coordinate for the updated point. The X,Y,Z,M,ID values of 
        /// the input coordinate are not used but assigned values of the point to be updated. </param>
        public void Update(int index, Coordinate3D coordinate)
        {
            CheckForUpdate(index);
            try
            {
                Interop.Geometry.UpdateCoordinate3D(_handle, index, coordinate);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
        }

        /// <summary>
        /// Updates this point at the specified index.
        /// </summary>
        /// <param name="index"> An index to the point in this multipoint to update.</param>
        /// <param name="point"> An MapPoint point whose values will be assigned to the updated point.</param>
        public void Update(int index, MapPoint point)
        {
            if (point == null)
                throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

            CheckForUpdate(index);
            // Only the MapPoint overload can carry a spatial reference, so only it is compared
            // with the builder's before the update.
            CheckForEqualSpatialReference(point.SpatialReference);
            try
            {
                Interop.Geometry.UpdatePoint(_handle, index, point.Coordinate);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
        }

        /// <summary>
        /// Removes a point from the multipoint
        /// </summary>
        /// <param name="pointIndex"></param>
        public void RemovePoint(int pointIndex)
        {
            ValidateGeometryCall(true);
            // This rejects an index at or past the count. For example, with three points, index 3
            // throws ArgumentOutOfRangeException, and an empty builder throws
            // InvalidOperationException instead.
            CheckPointIndexForRemove(pointIndex);

            try
            {
                Interop.Geometry.RemovePointFromMultipoint(_handle, pointIndex);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the geometry type of this geometry instance.
        /// </summary>
        public override GeometryType GeometryType
        {
            get
            {
                return GeometryType.Multipoint;
            }
        }

        /// <summary>
        /// Returns the number of points in this multipoint.
        /// </summary>
        public int PointCount
        {
            get
            {
                ValidateGeometryCall(true);
                int result = 0;
                try
                {
                    result = Interop.Geometry.GetCountOfPointsFromMultipoint(_handle);
                }
                catch (COMException ce)
                {
                    throw GeometryExceptionTranslator.TranslateException(ce);
                }
                return result;
            }
        }

        /// <summary>
        /// Return a MapPoint geometry in the current multipoint at the given index.
        /// </summary>
        public MapPoint GetMapPoint(int pointIndex)
        {
            ValidateGeometryCall(true);
            Internal.Geometry.Coordinate coord;
            try
            {
                coord = Interop.Geometry.GetMapPointFromMultipoint(_handle, pointIndex);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
            // The returned point takes the builder's current spatial reference, not one stored per
            // point. An out-of-range index is reported by the native call.
            return new MapPoint(coord, SpatialReference);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns immutable multipoint defined by the current multipoint builder.
        /// </summary>
        public override ArcGIS.Core.Geometry.Multipoint ToGeometry()
        {
            // The builder's current spatial reference is used; if that is null, the overload falls
            // back to the native handle's.
            return ToGeometry(SpatialReference);
        }
        #endregion

        #region Clone

        /// <summary>
        /// Returns a 'deep copy' of this multipoint builder.
        /// </summary>
        /// <returns></returns>
        public MultipointBuilder Clone()
        {
            ValidateGeometryCall(true);
            IntPtr handle = IntPtr.Zero;
            try
            {
                // The native object itself is cloned, and the new builder wraps the new handle, so
                // edits to one builder don't show in the other.
                handle = Interop.Unknown.Clone(_handle);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
            return new MultipointBuilder(handle);
        }

        #endregion
        #region Internal Methods

        /// <summary>
        /// This wraps an existing native handle instead of constructing a new object. Clone relies
        /// on it to hand over the cloned handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal MultipointBuilder(IntPtr handle)
        {
            Attach(handle);
        }

        /// <summary>
        /// The public Multipoint constructor passes true. Passing false skips the thread check for
        /// callers that have already done it.
        /// </summary>
        internal MultipointBuilder(Multipoint multipoint, bool validateThread)
        {
            if (multipoint == null)
                throw new ArgumentNullException();

            if (validateThread)
                ValidateThread();

            string wkt = null;
            string wktHigh = null;
            // The spatial reference is passed to the native side both in compact form and as WKT
            // strings. A null spatial reference still goes through this call.
            SpatialReferenceTiny sr = Utilities.GetSRTinyAndWkt(multipoint.SpatialReference, out wkt, out wktHigh);

            try
            {
                // The buffer is read as a multipoint and keeps the source's known-simple flag.
                IntPtr nativeHandle = Interop.Geometry.HandleFromBuffer(
                    multipoint.Buffer, sr, wkt, wktHigh, (int)GeometryType.Multipoint, multipoint.IsKnownSimple, true);
                Attach(nativeHandle);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
        }

        /// <summary>
        /// A null argument falls back to the builder's spatial reference. If that is also null, the
        /// overload with an out parameter takes the spatial reference from the native handle
        /// instead. isKnownSimple is always overwritten by whichever BufferFromHandle overload
        /// runs.
        /// </summary>
        internal override Multipoint ToGeometry(SpatialReference sr)
        {
            ValidateGeometryCall(true);
            if (sr == null)
                sr = SpatialReference;

            bool isKnownSimple = false;
            return new Multipoint((sr == null) ? Utilities.BufferFromHandle(
                                _handle, out sr, out isKnownSimple) :
                                Utilities.BufferFromHandle(_handle, out isKnownSimple),
                                sr, isKnownSimple);
        }

        internal static new Multipoint FromCIMGeometry(ArcGIS.Core.Internal.CIM.Geometry CIMGeom)
        {
            Geometry geom = GeometryBuilder<Multipoint>.FromCIMGeometry(CIMGeom);
            // Same rule as FromJson: a CIM geometry of another type throws
            // GeometryObjectException.
            if (geom is Multipoint)
                return geom as Multipoint;
            throw new GeometryObjectException();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The handle parameter is not read, and all work goes through _handle. The coordinate
        /// overloads pass a null sr because bare coordinates have none.
        /// </summary>
        private void InsertPointForMultipoint(IntPtr handle, int beforePointIndex, Internal.Geometry.Coordinate point, SpatialReference sr = null)
        {
            ValidateGeometryCall(true);

            CheckForEqualSpatialReference(sr);

            try
            {
                // beforePointIndex -1 appends, and any other index is checked only by the native
                // side.
                Interop.Geometry.ConstructPointForMultipoint(_handle, beforePointIndex, point);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
        }

        private void ConstructPointsForMultipoint(IntPtr handle, int beforePointIndex, IEnumerable<Internal.Geometry.Coordinate> coordinates, SpatialReference sr = null)
        {
            ValidateGeometryCall(true);

            Internal.Geometry.Coordinate[] cs = new Internal.Geometry.Coordinate[coordinates.Count()];
            cs = coordinates.ToArray();

            try
            {
                Interop.Geometry.ConstructPointsForMultipoint(_handle, beforePointIndex, cs, cs.Length);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
        }

        private void Construct2DPointsForMultipoint(IntPtr handle, int beforePointIndex, IEnumerable<Coordinate2D> coordinates)
        {
            ValidateGeometryCall(true);

            // ToArray runs the lazy sequence to the end before anything is sent, so the builder
            // changes in one step or not at all.
            Coordinate2D[] cs = coordinates.ToArray();

            try
            {
                Interop.Geometry.Construct2DPointsForMultipoint(_handle, beforePointIndex, cs, cs.Length);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
        }

        private void Construct3DPointsForMultipoint(IntPtr handle, int beforePointIndex, IEnumerable<Coordinate3D> coordinates)
        {
            ValidateGeometryCall(true);

            // Same as the 2D path: the whole sequence is read before the native call.
            Coordinate3D[] cs = coordinates.ToArray();

            try
            {
                Interop.Geometry.Construct3DPointsForMultipoint(_handle, beforePointIndex, cs, cs.Length);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
        }

        private void ConstructPointsForMultipoint(IntPtr handle, int beforePointIndex, IEnumerable<MapPoint> points)
        {
            ValidateGeometryCall(true);
            CheckForEqualSpatialReference(Utilities.CheckForEqualSpatialReferences(points));

            List<Internal.Geometry.Coordinate> coordList = new List<Internal.Geometry.Coordinate>();

            foreach (var p in points)
            {
                coordList.Add(p.Coordinate);
            }
            try
            {
                Interop.Geometry.ConstructPointsForMultipoint(_handle, beforePointIndex, coordList.ToArray(), coordList.Count);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
        }

        private void ConstructMultipointBuilderFromMultipart(Multipart multipart)
        {
            if (multipart == null)
                throw new ArgumentNullException();

            // The thread is checked before any native work, because this constructor doesn't go
            // through Construct.
            ValidateThread();

            // The owning thread ID is recorded and the release list swept before the new handle is
            // attached.
            this._parentThreadID = Interop.GetCurrentThreadId();
            Interop.SweepReleaseList();

            string wkt = null;
            string wktHigh = null;
            SpatialReferenceTiny sr = Utilities.GetSRTinyAndWkt(multipart.SpatialReference, out wkt, out wktHigh);

            try
            {
                // The polyline or polygon buffer is read with the Multipoint type, so the native
                // side builds a multipoint from it. The source's IsKnownSimple flag is passed
                // along.
                IntPtr nativeHandle = Interop.Geometry.HandleFromBuffer(multipart.Buffer, sr, wkt, wktHigh,
                                                        (int)GeometryType.Multipoint, multipart.IsKnownSimple, true);
                Attach(nativeHandle);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }
        }

        /// <summary>
        /// Turns a segment chain into points. The first segment gives its start and its end, and
        /// each later segment gives its end. A later segment's start is added only when it differs
        /// from the previous segment's end. Example: A-&gt;B, B-&gt;C, D-&gt;E gives A, B, C, D, E,
        /// because B is shared but D is not.
        /// </summary>
        private void InsertVertices(int beforePointIndex, IEnumerable<Segment> segments)
        {
            ValidateGeometryCall(true);
            // Segments must agree on one spatial reference among themselves; they are not compared
            // with the builder's here.
            Utilities.CheckForEqualSpatialReferences(segments);

            // An empty sequence makes no native call and leaves the builder unchanged. The
            // sequence is enumerated here and again in the loop below, so it must give the same
            // segments each time.
            int count = segments.Count();
            if (count > 0)
            {
                // Each segment adds at most two points, so count * 2 is the upper bound: three
                // disjoint segments give six points. Connected chains use fewer, e.g. three joined
                // segments give four.
                var coordArray = new List<Internal.Geometry.Coordinate>(count * 2);  //think segment count * 2 will be the max number of points

                bool firstTime = true;
                // prev holds the end of the last segment seen and is only read after the first
                // segment has set it.
                Internal.Geometry.Coordinate prev = new Internal.Geometry.Coordinate();
                foreach (Segment s in segments)
                {
                    Internal.Geometry.Coordinate start = s.StartPoint.Coordinate;
                    Internal.Geometry.Coordinate end = s.EndPoint.Coordinate;
                    if (firstTime)
                    {
                        coordArray.Add(start);
                        coordArray.Add(end);
                        firstTime = false;
                    }
                    else
                    {
                        // Only joints between consecutive segments are merged. A point that
                        // repeats further along the chain is still added again.
                        if (!Internal.Geometry.Coordinate.AreEqual(start, prev))
                            coordArray.Add(start);
                        coordArray.Add(end);
                    }
                    prev = end;
                }

                // All collected points go to the native side in one call, so a failure while
                // reading a segment leaves the builder unchanged.
                ConstructPointsForMultipoint(_handle, beforePointIndex, coordArray);
            }
        }

        private void CheckPointIndexForRemove(int pointIndex)
        {
            int count = 0;
            try
            {
                count = Interop.Geometry.GetCountOfPointsFromMultipoint(_handle);
            }
            catch (COMException ce)
            {
                throw GeometryExceptionTranslator.TranslateException(ce);
            }

            // An empty multipoint is reported as an invalid operation rather than an index error,
            // whatever index was given.
            if (0 == count)
                throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryHasNoPoints);

            if (pointIndex >= count)
                throw new ArgumentOutOfRangeException(string.Format(GeometryResources.PointIndexOutOfRange, pointIndex, count));
        }

        private void CheckForUpdate(int index)
        {
            // Emptiness and a negative index are checked before ValidateGeometryCall, so those
            // errors come first.
            if (IsEmpty)
                throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryHasNoPoints);

            if (0 > index)
                throw new ArgumentException(GeometryResources.IndexNegative);

            ValidateGeometryCall(true);
        }
        #endregion
    }
}
