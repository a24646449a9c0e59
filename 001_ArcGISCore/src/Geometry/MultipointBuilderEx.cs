using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// The Multipoint Builder.
    /// </summary>
    /// <remarks>
    /// Used to create or modify Multipoint geometries.
    /// </remarks>
    /// <example>
    /// <para>
    /// Create an empty MultipointBuilderEx and add 3 points.
    /// </para>
    /// <code language="csharp">
    /// <![CDATA[
    /// var multipointBldr = new MultipointBuilderEx();
    /// multipointBldr.AddPoint(new Coordinate2D(1, 1));
    /// multipointBldr.AddPoint(new Coordinate2D(2, 2));
    ///
    /// // Modify the z value of the first point.
    /// multipointBldr.HasZ = true;
    /// var zs = multipointBldr.Zs;
    /// zs[0] = 10;
    /// multipointBldr.Zs = zs;
    ///
    /// // get the multipoint from the builder.
    /// var multipoint = multipointBldr.ToGeometry();
    /// ]]>
    /// </code>
    /// </example>
    
    public sealed  class MultipointBuilderEx : GeometryBuilderEx
    {
        const int initialCapacity = 10;

        private List<Coordinate2D> coords_;

        /// <summary>The XY coordinates of the points, as the shape buffer writer reads them.</summary>
        internal List<Coordinate2D> Coords => coords_;
        private List<double> zs_;
        private List<double> ms_;
        private List<int> ids_;

        private bool hasZ_;
        private bool hasM_;
        private bool hasID_;

        /// <summary>
        /// Construct an empty MultipointBuilderEx.
        /// </summary>
        /// <param name="spatialReference">The spatial reference of the builder. Defaults to null.</param>
        public MultipointBuilderEx(SpatialReference spatialReference = null)
        {
            this.SpatialReference = spatialReference;
            // Initialize a capacity because we expect points to be added to the GeometryBuilder.
            coords_ = new List<Coordinate2D>(initialCapacity);
        }

        /// <summary>
        /// Construct a MultipointBuilderEx from a Multipoint.
        /// </summary>
        /// <param name="multipoint">The multipoint used to construct the builder.</param>
        /// <exception cref="System.ArgumentNullException">The multipoint is null.</exception>
        public MultipointBuilderEx(Multipoint multipoint)
        {
            // ArgumentNullException is thrown without a parameter name.
            if (multipoint == null)
                throw new ArgumentNullException();

            this.SpatialReference = multipoint.SpatialReference;
            int pointCount = multipoint.PointCount;
            ICollection<Coordinate2D> collection = new List<Coordinate2D>(pointCount);
            // The copy goes through an ICollection reference, and the as-cast turns it back into a
            // List. If the copy replaced the collection with something that is not a List, coords_
            // would be null.
            multipoint.Points.Copy2DCoordinatesToList(0, pointCount, ref collection);
            coords_ = collection as List<Coordinate2D>;
            hasZ_ = multipoint.HasZ;
            hasM_ = multipoint.HasM;
            hasID_ = multipoint.HasID;
            // The z, m and id lists are filled from the geometry's shape buffer, only for the
            // attributes the multipoint reports having.
            ShapeBufferHelper.GetAttributeLists(multipoint.Buffer, hasZ_, hasM_, hasID_, ref zs_, ref ms_, ref ids_);
        }

        /// <summary>
        /// Construct a MultipointBuilderEx from a Multipart.
        /// </summary>
        /// <param name="multipart">The multipart used to construct the builder.</param>
        /// <exception cref="System.ArgumentNullException">The multipart is null.</exception>
        public MultipointBuilderEx(Multipart multipart)
        {
            if (multipart == null)
                throw new ArgumentNullException();

            // Only the 2D coordinates are copied. The attribute flags stay false, so any z, m or
            // id values in the multipart are not carried over.
            this.SpatialReference = multipart.SpatialReference;
            int pointCount = multipart.PointCount;
            ICollection<Coordinate2D> collection = new List<Coordinate2D>(pointCount);
            multipart.Points.Copy2DCoordinatesToList(0, pointCount, ref collection);
            coords_ = collection as List<Coordinate2D>;
        }

        /// <summary>
        /// Construct a MultipointBuilderEx from a MapPoint.
        /// </summary>
        /// <param name="point">The MapPoint used to construct the builder.</param>
        /// <exception cref="System.ArgumentNullException">The MapPoint is null.</exception>
        public MultipointBuilderEx(MapPoint point)
        {
            if (point == null)
                throw new ArgumentNullException();

            // Only X and Y are kept. The point's z, m and id values and flags are not copied.
            this.SpatialReference = point.SpatialReference;
            coords_ = new List<Coordinate2D>(initialCapacity);
            coords_.Add(new Coordinate2D(point.X, point.Y));
        }

        /// <summary>
        /// Construct a MultipointBuilderEx from a collection of MapPoints.
        /// </summary>
        /// <param name="mapPoints">The collection of MapPoints used to construct the builder.</param>
        /// <param name="attributes">The attributes the multipoint will have.</param>
        /// <param name="spatialReference">The SpatialReference of the builder. Defaults to null.</param>
        /// <exception cref="System.ArgumentNullException">The collection of MapPoints is null.</exception>
        public MultipointBuilderEx(IEnumerable<MapPoint> mapPoints, AttributeFlags attributes, SpatialReference spatialReference = null)
        {
            if (mapPoints == null)
                throw new ArgumentNullException();

            this.SpatialReference = spatialReference;
            // The flags go through the property setters so the attribute lists are created before
            // SetAttributes writes into them.
            HasZ = (attributes & AttributeFlags.HasZ) != 0;
            HasM = (attributes & AttributeFlags.HasM) != 0;
            HasID = (attributes & AttributeFlags.HasID) != 0;

            // Count() enumerates the sequence before the loop enumerates it again.
            coords_ = new List<Coordinate2D>(mapPoints.Count());
            int index = 0;
            foreach (MapPoint point in mapPoints)
            {
                // Null points are skipped, and index counts only the points actually added, so the
                // attributes stay aligned with the coordinates.
                if (point != null)
                {
                    coords_.Add(new Coordinate2D(point.X, point.Y));
                    // A point that lacks an attribute the builder has gets the default for it: z
                    // 0, m NaN or id 0.
                    SetAttributes(index, (point.HasZ ? point.Z : 0), (point.HasM ? point.M : double.NaN), (point.HasID ? point.ID : 0));
                    index++;
                }
            }
        }

        /// <summary>
        /// Construct a MultipointBuilderEx from a collection of Coordinate2Ds.
        /// </summary>
        /// <param name="coordinate2Ds">The collection of Coordinate2Ds used to construct the builder.</param>
        /// <param name="spatialReference">The SpatialReference of the builder. Defaults to null.</param>
        /// <exception cref="System.ArgumentNullException">The collection of Coordinate2Ds is null.</exception>
        public MultipointBuilderEx(IEnumerable<Coordinate2D> coordinate2Ds, SpatialReference spatialReference = null)
        {
            if (coordinate2Ds == null)
                throw new ArgumentNullException();

            this.SpatialReference = spatialReference;
            coords_ = new List<Coordinate2D>(coordinate2Ds);
        }

        /// <summary>
        /// Construct a MultipointBuilderEx from a collection of Coordinate3Ds.
        /// </summary>
        /// <param name="coordinate3Ds">The collection of Coordinate3Ds used to construct the builder.</param>
        /// <param name="spatialReference">The spatial reference of the builder. Defaults to null.</param>
        /// <exception cref="System.ArgumentNullException">The collection of Coordinate3Ds is null.</exception>
        public MultipointBuilderEx(IEnumerable<Coordinate3D> coordinate3Ds, SpatialReference spatialReference = null)
        {
            if (coordinate3Ds == null)
                throw new ArgumentNullException();

            this.SpatialReference = spatialReference;
            coords_ = new List<Coordinate2D>(initialCapacity);
            // Z is turned on directly and the z list is filled in lockstep with the coordinates,
            // so the two always have the same length here.
            hasZ_ = true;
            zs_ = new List<double>(initialCapacity);
            foreach (Coordinate3D c in coordinate3Ds)
            {
                coords_.Add(new Coordinate2D(c.X, c.Y));
                zs_.Add(c.Z);
            }
        }

        /// <summary>
        /// Construct a MultipointBuilderEx from another MultipointBuilderEx.
        /// </summary>
        /// <param name="multipointBuilderEx">The MultipointBuilderEx used to construct the builder.</param>
        /// <exception cref="System.ArgumentNullException">The multipointBuilderEx is null.</exception>
        public MultipointBuilderEx(MultipointBuilderEx multipointBuilderEx)
        {
            if (multipointBuilderEx == null)
                throw new ArgumentNullException();

            this.SpatialReference = multipointBuilderEx.SpatialReference;
            hasZ_ = multipointBuilderEx.HasZ;
            hasM_ = multipointBuilderEx.HasM;
            hasID_ = multipointBuilderEx.HasID;
            // The coordinates and each attribute list are copied, so changes to either builder do
            // not affect the other.
            coords_ = new List<Coordinate2D>(multipointBuilderEx.Coordinate2Ds);

            // An attribute list is copied only when its flag is set. A list the source holds while
            // its flag is off is dropped.
            if (hasZ_ && multipointBuilderEx.Zs != null)
                zs_ = new List<double>(multipointBuilderEx.Zs);
            if (hasM_ && multipointBuilderEx.Ms != null)
                ms_ = new List<double>(multipointBuilderEx.Ms);
            if (hasID_ && multipointBuilderEx.IDs != null)
                ids_ = new List<int>(multipointBuilderEx.IDs);
        }

        #region Static Methods

        /// <summary>
        /// Create an empty Multipoint. 
        /// </summary>
        /// <param name="spatialReference">Spatial reference of output geometry.</param>
        /// <returns>A Multipoint geometry.</returns>
        public static Multipoint CreateMultipoint(SpatialReference spatialReference = null)
        {
            // An empty multipoint is created with the known-simple flag set.
            return new Multipoint(ShapeBufferHelper.CreateEmptyMultipointBuffer(), spatialReference, true);
        }

        /// <summary>
        /// Create a Multipoint from another Multipoint.
        /// </summary>
        /// <param name="multipoint">The Multipoint used to create the Multipoint.</param>
        /// <param name="spatialReference">Spatial reference of output geometry.</param>
        /// <returns>A Multipoint geometry.</returns>
        /// <exception cref="System.ArgumentNullException">The multipoint is null.</exception>
        public static Multipoint CreateMultipoint(Multipoint multipoint, SpatialReference spatialReference = null)
        {
            if (multipoint == null)
                throw new ArgumentNullException();

            // An explicit spatial reference takes precedence; otherwise the source's spatial
            // reference is kept.
            SpatialReference sr = spatialReference ?? multipoint.SpatialReference;
            int bufferSize = multipoint.Buffer.Length;
            byte[] newBuffer = new byte[bufferSize];

            // The buffer is copied byte for byte, so the new multipoint shares no storage with the
            // source, and the source's simplicity flag is carried over.
            System.Buffer.BlockCopy(multipoint.Buffer, 0, newBuffer, 0, bufferSize);

            return new Multipoint(newBuffer, sr, multipoint.IsKnownSimple);
        }

        /// <summary>
        /// Create a Multipoint from a Multipart geometry.
        /// </summary>
        /// <param name="multipart">The Multipart used to create the Multipoint.</param>
        /// <param name="spatialReference">Spatial reference of output geometry.</param>
        /// <returns>A Multipoint geometry.</returns>
        /// <exception cref="System.ArgumentNullException">The multipart is null. </exception>
        public static Multipoint CreateMultipoint(Multipart multipart, SpatialReference spatialReference = null)
        {
            if (multipart == null)
                throw new ArgumentNullException();

            SpatialReference sr = spatialReference ?? multipart.SpatialReference;
            return new Multipoint(ShapeBufferHelper.CreateMultipointBufferFromMultipart(multipart), sr, false);
        }

        /// <summary>
        /// Create a Multipoint from a MapPoint.
        /// </summary>
        /// <param name="point">The MapPoint used to create the Multipoint.</param>
        /// <param name="spatialReference">Spatial reference of output geometry.</param>
        /// <returns>A Multipoint geometry.</returns>
        /// <exception cref="System.ArgumentNullException">The point is null.</exception>
        public static Multipoint CreateMultipoint(MapPoint point, SpatialReference spatialReference = null)
        {
            if (point == null)
                throw new ArgumentNullException();

            SpatialReference sr = spatialReference ?? point.SpatialReference;
            // A single point is created with the known-simple flag set. Multipoints built from
            // collections pass false instead.
            return new Multipoint(ShapeBufferHelper.CreateMultipointBufferFromMapPoint(point), sr, true);
        }

        /// <summary>
        /// Create a Multipoint from an IEnumerable of MapPoints.
        /// </summary>
        /// <param name="points">The collection of MapPoints used to create the Multipoint.</param>
        /// <param name="spatialReference">Spatial reference of output geometry.</param>
        /// <returns>A Multipoint.</returns>          
        /// <exception cref="System.ArgumentNullException">The collection of points is null.</exception>
        public static Multipoint CreateMultipoint(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
        {
            if (points == null)
                throw new ArgumentNullException();

            // With no spatial reference given, the one shared by the points is used, as determined
            // by CheckForEqualSpatialReferences.
            SpatialReference sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(points);
            return new Multipoint(ShapeBufferHelper.CreateMultipointBufferFromPoints(points), sr, false);
        }

        /// <summary>
        /// Create a Multipoint from a collection of MapPoints.
        /// </summary>
        /// <param name="points">The collection of MapPoints used to create the Multipoint.</param>
        /// <param name="attributes">The attributes the multipoint will have.</param>
        /// <param name="spatialReference">Spatial reference of output geometry.</param>
        /// <returns>A Multipoint.</returns>   
        /// <exception cref="System.ArgumentNullException">The collection of points is null.</exception>       
        public static Multipoint CreateMultipoint(IEnumerable<MapPoint> points, AttributeFlags attributes, SpatialReference spatialReference = null)
        {
            if (points == null)
                throw new ArgumentNullException();

            // In this overload the points' spatial references are not consulted; only the argument
            // is used.
            return new Multipoint(ShapeBufferHelper.CreateMultipointBufferFromPoints(points, attributes), spatialReference, false);
        }

        /// <summary>
        /// Create a Multipoint from a collection of Coordinate2Ds.
        /// </summary>
        /// <param name="coordinate2Ds">The Coordinate2Ds used to create the Multipoint.</param>
        /// <param name="spatialReference">Spatial reference of output geometry.</param>
        /// <returns>A Multipoint.</returns>          
        /// <exception cref="System.ArgumentNullException">The collection of Coordinate2Ds is null.</exception>
        public static Multipoint CreateMultipoint(IEnumerable<Coordinate2D> coordinate2Ds, SpatialReference spatialReference = null)
        {
            if (coordinate2Ds == null)
                throw new ArgumentNullException();

            return new Multipoint(ShapeBufferHelper.CreateMultipointBufferFromPoints(coordinate2Ds), spatialReference, false);
        }

        /// <summary>
        /// Create a Multipoint from a collection of Coordinate3Ds.
        /// </summary>
        /// <param name="coordinate3Ds">The Coordinate3Ds used to create the Multipoint.</param>
        /// <param name="spatialReference">Spatial reference of output geometry.</param>
        /// <returns>A Multipoint.</returns>          
        /// <exception cref="System.ArgumentNullException">The collection of points is null.</exception>
        public static Multipoint CreateMultipoint(IEnumerable<Coordinate3D> coordinate3Ds, SpatialReference spatialReference = null)
        {
            if (coordinate3Ds == null)
                throw new ArgumentNullException();

            return new Multipoint(ShapeBufferHelper.CreateMultipointBufferFromPoints(coordinate3Ds), spatialReference, false);
        }

        /// <summary>
        /// Create a Multipoint from a MultipointBuilderEx.
        /// </summary>
        /// <param name="multipointBuilderEx">The MultipointBuilderEx used to create the Multipoint.</param>
        /// <param name="spatialReference">Spatial reference of output geometry.</param>
        /// <returns>A Multipoint.</returns>           
        /// <exception cref="System.ArgumentNullException">The multipointBuilderEx is null.</exception>
        public static Multipoint CreateMultipoint(MultipointBuilderEx multipointBuilderEx, SpatialReference spatialReference = null)
        {
            if (multipointBuilderEx == null)
                throw new ArgumentNullException();

            SpatialReference sr = spatialReference ?? multipointBuilderEx.SpatialReference;
            return new Multipoint(ShapeBufferHelper.CreateMultipointBufferFromBuilderEx(multipointBuilderEx), sr, false);
        }

        /// <summary>
        /// Create a Multipoint from an Esri shape buffer.
        /// </summary>
        /// <param name="esriShapeBuffer">The byte array buffer represented as an ESRI shape buffer.</param>
        /// <param name="spatialReference">Spatial reference of output geometry.</param>
        /// <returns>A Multipoint geometry.</returns>
        public static Multipoint FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
        {
            // Parsing of the shape buffer, JSON and XML forms is handled by MultipointBuilder.
            return MultipointBuilder.FromEsriShape(esriShapeBuffer, spatialReference);
        }

        /// <summary>
        /// Create a Multipoint from a Geometry JSON string.
        /// </summary>
        /// <param name="jsonString">The JSON string that represents a Multipoint geometry.</param>
        /// <returns>A Multipoint geometry.</returns>
        public static Multipoint FromJson(string jsonString)
        {
            return MultipointBuilder.FromJson(jsonString);
        }

        /// <summary>
        /// Create a Multipoint from a Geometry XML string.
        /// </summary>
        /// <param name="xmlString">The XML string that represents a Multipoint geometry.</param>
        /// <returns>A Multipoint geometry.</returns>
        public static Multipoint FromXml(string xmlString)
        {
            return MultipointBuilder.FromXML(xmlString);
        }
        #endregion

        #region public Methods
        /// <summary>
        /// Gets a point from the collection of coordinates and attribute lists.  
        /// </summary>
        /// <param name="pointIndex">Index to the point in the coordinate collection.</param>
        /// <returns>A MapPoint.</returns>
        /// <remarks>
        /// Return the specified element of the multipoint. This index in the range [0, N-1] where N is the number of points.
        /// </remarks>
        public MapPoint GetPoint(int pointIndex)
        {
            // Throws ArgumentOutOfRangeException if pointIndex is outside the range 0 to
            // PointCount-1.
            var coor2D = coords_[pointIndex];
            MapPointBuilderEx pointBdr = new MapPointBuilderEx(coor2D.X, coor2D.Y, null);

            if (hasZ_)
            {
                // The attribute lists may be null or shorter than the coordinates, for example
                // after the Zs setter. A missing entry reads as z 0, m NaN or id 0 instead of
                // throwing.
                if (zs_ != null && pointIndex < zs_.Count)
                {
                    pointBdr.Z = zs_[pointIndex];
                }
                else
                {
                    pointBdr.Z = 0;
                }
            }
            if (hasM_)
            {
                if (ms_ != null && pointIndex < ms_.Count)
                {
                    pointBdr.M = ms_[pointIndex];
                }
                else
                {
                    pointBdr.M = double.NaN;
                }
            }
            if (hasID_)
            {
                if (ids_ != null && pointIndex < ids_.Count)
                {
                    pointBdr.ID = ids_[pointIndex];
                }
                else
                {
                    pointBdr.ID = 0;
                }
            }

            pointBdr.SpatialReference = this.SpatialReference;
            return pointBdr.ToGeometry();
        }

        /// <summary>
        /// Appends a point to the end of the point collection.
        /// </summary>
        /// <param name="point">The point to add.</param>
        /// <remarks>
        /// If needed the attribute lists are extended to handle attributes of the point parameter.
        /// </remarks>
        public void AddPoint(MapPoint point)
        {
            InsertPoint((-1), point);
        }

        /// <summary>
        ///  Appends a point to the end of the point collection.
        /// </summary>
        /// <param name="coordinate2D">Coordinate2D to add.</param>
        public void AddPoint(Coordinate2D coordinate2D)
        {
            InsertPoint((-1), coordinate2D);
        }

        /// <summary>
        /// Appends a point to the end of the point collection.
        /// </summary>
        /// <param name="coordinate3D">Coordinate3D to add.</param>
        public void AddPoint(Coordinate3D coordinate3D)
        {
            InsertPoint((-1), coordinate3D);
        }

        /// <summary>
        /// Inserts a single point into the multipoint at the specified index.
        /// </summary>
        /// <param name="index">The index to insert the point at.  To append a point, pass in -1.</param>
        /// <param name="point">The point to insert.</param>
        /// <remarks>
        /// If needed the attribute lists are extended to handle attributes of the point parameter.
        /// The index must between zero and the number of points in this multipoint.
        /// </remarks>
        /// <exception cref="System.ArgumentNullException">The required point is null.</exception>
        public void InsertPoint(int index, MapPoint point)
        {
            if (point == null)
                throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);

            var count = coords_.Count;
            // Any negative index appends the point. A non-negative index greater than the count
            // throws from List.Insert.
            if (index < 0)
                index = count;

            coords_.Insert(index, new Coordinate2D(point));
            // ShiftAttributes opens an entry at index in each attribute list, so the attributes of
            // later points move with their coordinates. SetAttributes then writes the entry at index.
            ShiftAttributes(index);
            SetAttributes(index, (point.HasZ ? point.Z : 0), (point.HasM ? point.M : double.NaN), (point.HasID ? point.ID : 0));
        }

        /// <summary>
        /// Inserts a single point into the multipoint at the specified index.
        /// </summary>
        /// <param name="index">The index to insert the point at.  To append a point, pass in -1.</param>
        /// <param name="coordinate2D">The Coordinate2D to insert.</param>
        /// <remarks>
        /// If needed the attribute lists are extended to handle attributes of the point parameter.
        /// The index must between zero and the number of points in this multipoint.
        /// </remarks>
        public void InsertPoint(int index, Coordinate2D coordinate2D)
        {
            var count = coords_.Count;
            if (index < 0)
                index = count;

            coords_.Insert(index, coordinate2D);
            // A 2D coordinate has no attributes, so the point gets z 0, m NaN and id 0 for
            // whichever flags are on. As for a MapPoint, later attributes move with their points.
            ShiftAttributes(index);
            SetAttributes(index, 0, double.NaN, 0);
        }

        /// <summary>
        /// Inserts a single point into the multipoint at the specified index.
        /// </summary>
        /// <param name="index">The index to insert the point at.  To append a point, pass in -1.</param>
        /// <param name="coordinate3D">The Coordinate3D to insert.</param>
        /// <remarks>
        /// If needed the attribute lists are extended to handle attributes of the point parameter.
        /// The index must between zero and the number of points in this multipoint.
        /// </remarks>
        public void InsertPoint(int index, Coordinate3D coordinate3D)
        {
            var count = coords_.Count;
            if (index < 0)
                index = count;

            coords_.Insert(index, new Coordinate2D(coordinate3D.X, coordinate3D.Y));
            // The coordinate's Z is stored only when the builder has Z. m and id take their
            // defaults.
            ShiftAttributes(index);
            SetAttributes(index, coordinate3D.Z, double.NaN, 0);
        }

        /// <summary>
        /// Assigns the properties of the point to the geometry at the specified index.
        /// </summary>
        /// <param name="index">Index of geometry to set.</param>
        /// <param name="point">Point to set.</param>
        /// <remarks>
        /// If needed the attribute lists are extended to handle attributes of the point parameter.
        /// </remarks>
        public void SetPoint(int index, MapPoint point)
        {
            // A null point throws ArgumentException here, not the ArgumentNullException thrown by
            // InsertPoint.
            if (point == null)
                throw new ArgumentException();

            // The index must already exist; List's indexer throws otherwise. The point's
            // attributes replace those at the same index.
            coords_[index] = new Coordinate2D(point.X, point.Y);
            SetAttributes(index, (point.HasZ ? point.Z : 0), (point.HasM ? point.M : double.NaN), (point.HasID ? point.ID : 0));
        }

        /// <summary>
        /// Assigns the properties of the coordinate to the geometry at the specified index.
        /// </summary>
        /// <param name="index">Index of geometry to set.</param>
        /// <param name="coordinate2D">Coordinate2D to set.</param>
        public void SetPoint(int index, Coordinate2D coordinate2D)
        {
            coords_[index] = coordinate2D;
            // Replacing with a 2D coordinate resets the z, m and id values at that index to their
            // defaults.
            SetAttributes(index, 0, double.NaN, 0);
        }

        /// <summary>
        /// Assigns the properties of the coordinate to the geometry at the specified index.
        /// </summary>
        /// <param name="index">Index of geometry to set.</param>
        /// <param name="coordinate3D">Coordinate3D to set.</param>
        public void SetPoint(int index, Coordinate3D coordinate3D)
        {
            coords_[index] = new Coordinate2D(coordinate3D.X, coordinate3D.Y);
            SetAttributes(index, coordinate3D.Z, double.NaN, 0);
        }

        /// <summary>
        /// Assigns the properties of the coordinate to the geometry at the specified index.
        /// </summary>
        /// <param name="index">Index of geometry to set.</param>
        /// <param name="x">X coordinate of point.</param>
        /// <param name="y">Y coordinate of point.</param>
        public void SetPoint(int index, double x, double y)
        {
            coords_[index] = new Coordinate2D(x, y);
            SetAttributes(index, 0, double.NaN, 0);
        }

        /// <summary>
        /// Appends a collection of points to the multipoint.
        /// </summary>
        /// <param name="points">The points to add.</param>
        /// <exception cref="System.ArgumentNullException">The collection of points is null.</exception>
        public void AddPoints(IEnumerable<MapPoint> points)
        {
            InsertPoints(-1, points);
        }

        /// <summary>
        /// Appends a collection of points to the multipoint.
        /// </summary>
        /// <param name="coordinate2Ds">The points to add.</param>
        /// <exception cref="System.ArgumentNullException">The collection of coordinates is null.</exception>
        public void AddPoints(IEnumerable<Coordinate2D> coordinate2Ds)
        {
            InsertPoints(-1, coordinate2Ds);
        }

        /// <summary>
        /// Appends a collection of points to the multipoint.
        /// </summary>
        /// <param name="coordinate3Ds">The points to add.</param>
        /// <exception cref="System.ArgumentNullException">The collection of coordinates is null.</exception>
        public void AddPoints(IEnumerable<Coordinate3D> coordinate3Ds)
        {
            InsertPoints(-1, coordinate3Ds);
        }

        /// <summary>
        /// Appends an enumeration of segments to the multipoint.
        /// </summary>
        /// <param name="segments">The enumeration of segments to add.</param>
        /// <exception cref="System.ArgumentNullException">The collection of segments is null.</exception>
        public void AddPoints(IEnumerable<Segment> segments)
        {
            InsertPoints(-1, segments);
        }

        /// <summary>
        /// Inserts the collection of MapPoints at the specified index.
        /// </summary>
        /// <param name="index">Insertion index. If negative size of the Multipart will be used.</param>
        /// <param name="points">The enumeration of MapPoints to add.</param>
        /// <exception cref="System.ArgumentNullException">The collection of points is null.</exception>
        public void InsertPoints(int index, IEnumerable<MapPoint> points)
        {
            if (points == null)
                throw new ArgumentNullException();

            InsertRange(index, points);
        }

        /// <summary>
        /// Inserts the collection of Coordinate2Ds at the specified index.
        /// </summary>
        /// <param name="index">Insertion index. If negative size of the Multipart will be used.</param>
        /// <param name="coordinate2Ds">The enumeration of Coordinate2Ds to add.</param>
        /// <exception cref="System.ArgumentNullException">The collection of Coordinate2Ds is null.</exception>
        public void InsertPoints(int index, IEnumerable<Coordinate2D> coordinate2Ds)
        {
            if (coordinate2Ds == null)
                throw new ArgumentNullException();

            InsertRange(index, coordinate2Ds);
        }

        /// <summary>
        /// Inserts the collection of Coordinate3Ds at the specified index.
        /// </summary>
        /// <param name="index">Insertion index. If negative size of the Multipart will be used.</param>
        /// <param name="coordinate3Ds">The enumeration of Coordinate3Ds to add.</param>
        /// <exception cref="System.ArgumentNullException">The collection of Coordinate3Ds is null.</exception>
        public void InsertPoints(int index, IEnumerable<Coordinate3D> coordinate3Ds)
        {

            if (coordinate3Ds == null)
                throw new ArgumentNullException();

            InsertRange(index, coordinate3Ds);
        }

        /// <summary>
        /// Inserts the collection of Segment at the specified index.
        /// </summary>
        /// <param name="index">Insertion index. If negative size of the Multipart will be used.</param>
        /// <param name="segments">The enumeration of segments to insert.</param>
        /// <exception cref="System.ArgumentNullException">The collection of segments is null.</exception>
        public void InsertPoints(int index, IEnumerable<Segment> segments)
        {
            if (segments == null)
                throw new ArgumentNullException();

            InsertRange(index, segments);
        }

        /// <summary>
        /// Remove a point from the multipoint.
        /// </summary>
        /// <param name="index">The point will be removed at the index.</param>
        /// <remarks>
        /// Remove a point from the multipoint, the index must between zero and the number of points in this multipoint minus one.
        /// </remarks>
        public void RemovePoint(int index)
        {
            // Removes exactly one point, because the range end is exclusive.
            RemovePoints(index, (index + 1));
        }

        /// <summary>
        /// Removes a range of points.
        /// </summary>
        /// <param name="fromIndex">The first index of the range.</param>
        /// <param name="toIndex">The last index of the range (cannot be inclusive).</param>
        public void RemovePoints(int fromIndex, int toIndex)
        {
            // The count is taken before removal so the attribute lists can first be padded to the
            // old coordinate count. Without that padding, a short list would throw or drop the
            // wrong entries in RemoveRange.
            var count = coords_.Count;
            // An empty range removes nothing. toIndex is exclusive, so RemovePoints(2, 5) removes
            // the points at 2, 3 and 4.
            if (fromIndex == toIndex)
                return;

            coords_.RemoveRange(fromIndex, (toIndex - fromIndex));
            if (hasZ_)
            {
                // Padding with NaN before removal keeps the z entries aligned with the
                // coordinates. Any padded entries that survive hold NaN rather than the 0 used
                // elsewhere for z.
                Utilities.SetListSize(ref zs_, count, double.NaN, false);
                zs_.RemoveRange(fromIndex, (toIndex - fromIndex));
            }
            if (hasM_)
            {
                Utilities.SetListSize(ref ms_, count, double.NaN, false);
                ms_.RemoveRange(fromIndex, (toIndex - fromIndex));
            }
            if (hasID_)
            {
                Utilities.SetListSize(ref ids_, count, 0, false);
                ids_.RemoveRange(fromIndex, (toIndex - fromIndex));
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the <see cref="GeometryType"/>.
        /// </summary>  
        public override GeometryType GeometryType
        {
            get { return GeometryType.Multipoint; }
        }

        /// <summary>
        /// Gets the point count.
        /// </summary>
        /// <remarks>
        /// Return the number of points in the multipoint.
        /// </remarks>    
        public int PointCount
        {
            get { return coords_.Count; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the multipoint has z values.
        /// </summary>
        public override bool HasZ
        {
            get { return hasZ_; }
            set
            {
                AssignHasZ(value);
            }
        }

        /// <summary>
        /// Gets or sets if the multipoint has measure values.
        /// </summary>
        public override bool HasM
        {
            get { return hasM_; }
            set
            {
                AssignHasM(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the multipoint has IDs.
        /// </summary>
        public override bool HasID
        {
            get { return hasID_; }
            set
            {
                AssignHasID(value);
            }
        }

        /// <summary>
        /// Gets or sets the collection of 2D coordinates.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The collection of coordinates is null.</exception>
        public IList<Coordinate2D> Coordinate2Ds
        {
            get
            {
                // The live list is returned, so edits through it change the builder without
                // updating the attribute lists.
                return coords_;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                // The coordinates are copied, but the attribute lists are not resized to match.
                // They are padded again by later edits, and reads through GetPoint fall back to
                // defaults.
                coords_ = new List<Coordinate2D>(value);
            }
        }

        /// <summary>
        /// Get or sets the collection of Z values.
        /// </summary>
        public IList<double> Zs
        {
            get
            {
                return zs_;
            }
            set
            {
                // Null clears the z values but leaves HasZ as it is. Later edits recreate the list
                // through SetListSize.
                if (value == null)
                {
                    zs_ = null;
                    return;
                }

                zs_ = new List<double>(value);
                // The list is padded with 0 to the coordinate count. For example, setting two z
                // values on five points gives z values of 0 for the last three.
                Utilities.SetListSize(ref zs_, (coords_.Count), 0.0, false);
            }
        }

        /// <summary>
        /// Gets or sets the collection of M values.
        /// </summary>
        public IList<double> Ms
        {
            get
            {
                return ms_;
            }
            set
            {
                if (value == null)
                {
                    ms_ = null;
                    return;
                }

                ms_ = new List<double>(value);
                // Missing m values are padded with NaN, matching the m default used elsewhere.
                Utilities.SetListSize(ref ms_, (coords_.Count), double.NaN, false);
            }
        }

        /// <summary>
        /// Gets or sets the collection of IDs.
        /// </summary>
        public IList<int> IDs
        {
            get
            {
                return ids_;
            }
            set
            {
                if (value == null)
                {
                    ids_ = null;
                    return;
                }

                ids_ = new List<int>(value);
                Utilities.SetListSize(ref ids_, (coords_.Count), 0, false);
            }
        }
        #endregion

        #region Overrides inherited from GeometryBuilder

        /// <summary>
        /// Gets if the geometry is empty.
        /// </summary>
        public override bool IsEmpty
        {
            get { return (coords_.Count == 0); }
        }

        /// <summary>
        /// Sets the geometry to empty. 
        /// </summary>
        /// <remarks>
        /// Clears the coordinates and the z, m and id lists.
        /// </remarks>
        public override void SetEmpty()
        {
            // Only the contents are cleared; the attribute flags and the spatial reference stay as
            // they were.
            coords_.Clear();
            zs_?.Clear();
            ms_?.Clear();
            ids_?.Clear();
        }

        /// <summary>
        /// Determines whether this MultipointBuilderEx is equal to another MultipointBuilderEx.
        /// </summary>
        /// <param name="other">The other MultipointBuilderEx.</param>
        /// <returns>True if the respective point collections contained within both points are equal, otherwise false.</returns>
        public bool IsEqual(MultipointBuilderEx other)
        {
            return base.IsEqual(other);
        }

        /// <summary>
        /// Converts this MultipointBuilderEx into a Multipoint geometry.
        /// </summary>
        /// <returns>A Multipoint geometry.</returns>
        /// <remarks>
        /// Use ToGeometry to create a Multipoint geometry from the builder.
        /// </remarks>
        public override Multipoint ToGeometry()
        {
            // The builder's own spatial reference is used. The result is not marked known-simple,
            // since points may repeat.
            return new Multipoint(ShapeBufferHelper.CreateMultipointBufferFromBuilderEx(this), SpatialReference, false);
        }

        #endregion

        #region Privates

        private void AssignHasZ(bool value)
        {
            // The z list is created or updated to match the point count when the flag is turned
            // on, using the default 0. The list is adjusted before the flag is stored.
            Utilities.UpdateAttributeList(ref zs_, value, GetSizeForUpdateAttributeList(), 0);
            hasZ_ = value;
        }

        private void AssignHasM(bool value)
        {
            Utilities.UpdateAttributeList(ref ms_, value, GetSizeForUpdateAttributeList(), Double.NaN);
            hasM_ = value;
        }

        private void AssignHasID(bool value)
        {
            Utilities.UpdateAttributeList(ref ids_, value, GetSizeForUpdateAttributeList(), 0);
            hasID_ = value;
        }

        /// <summary>
        /// Returns the number of coordinates, or 0 when there are none.
        /// </summary>
        private int GetSizeForUpdateAttributeList()
        {
            if (coords_ != null && coords_.Count != 0)
                return coords_.Count;
            else
                return 0;
        }

        private void ShiftAttributes(int index)
        {
            var count = coords_.Count;
            if (hasZ_ && zs_ != null && zs_.Count < count && index <= zs_.Count)
                zs_.Insert(index, 0.0);
            if (hasM_ && ms_ != null && ms_.Count < count && index <= ms_.Count)
                ms_.Insert(index, double.NaN);
            if (hasID_ && ids_ != null && ids_.Count < count && index <= ids_.Count)
                ids_.Insert(index, 0);
        }

        /// <summary>
        /// Keeps the z, m and id lists one entry per coordinate after a coordinate was inserted or
        /// replaced at index, then writes this point's values there. Only lists whose flag is on
        /// are touched; a list whose flag is off keeps whatever it held. The defaults are z 0, m
        /// NaN and id 0, the same fill values used everywhere else in this class.
        /// </summary>
        private void SetAttributes(int index, double z = 0, double m = double.NaN, int id = 0)
        {
            var count = coords_.Count;
            var capacity = coords_.Capacity;
            if (hasZ_)
            {
                // The list is sized to the coordinate count, so a list left short by an earlier
                // edit is padded with 0 before index is written. Passing the coordinate capacity
                // lets the list grow with the coordinates instead of reallocating on each insert.
                Utilities.SetListSize(ref zs_, count, 0.0, false, capacity);
                zs_[index] = z;
            }
            if (hasM_)
            {
                Utilities.SetListSize(ref ms_, count, double.NaN, false, capacity);
                ms_[index] = m;

            }
            if (hasID_)
            {
                Utilities.SetListSize(ref ids_, count, 0, false, capacity);
                ids_[index] = id;
            }
        }

        /// <summary>
        /// Each InsertPoint inserts one coordinate and opens an attribute entry at its index, so
        /// attributes of points after index move along with their coordinates.
        /// </summary>
        private void InsertRange(int index, IEnumerable<MapPoint> points)
        {
            // Count() enumerates the sequence once here, and the loop below enumerates it again. A
            // sequence that yields different items on each pass can leave the capacity sized for a
            // different number of points.
            var newPointCount = points.Count();
            if (newPointCount == 0)
                return;
            if (index < 0)
                index = coords_.Count;

            var newCount = newPointCount + coords_.Count;
            // Setting Capacity to the final size avoids repeated regrowth during the per-point
            // inserts. Null points are skipped later, so the capacity can end up larger than the
            // number actually added.
            coords_.Capacity = newCount;
            foreach (MapPoint point in points)
            {
                if (point != null)
                {
                    InsertPoint(index, point);
                    // Advancing index keeps the inserted points in the order they were enumerated.
                    // For example, inserting A and B at index 2 gives A at 2 and B at 3.
                    index++;
                }
            }
        }

        private void InsertRange(int index, IEnumerable<Coordinate2D> coordinate2Ds)
        {
            var newPointCount = coordinate2Ds.Count();
            if (newPointCount == 0)
                return;
            if (index < 0)
                index = coords_.Count;

            // List.InsertRange shifts the existing coordinates, and default entries are inserted
            // at the same index in each attribute list, so later points keep their own values.
            coords_.InsertRange(index, coordinate2Ds);
            var newCount = coords_.Count;
            if (hasZ_)
            {
                if (zs_ != null && index <= zs_.Count)
                    zs_.InsertRange(index, Enumerable.Repeat(0.0, newPointCount));
                Utilities.SetListSize(ref zs_, newCount, 0.0, false);
            }
            if (hasM_)
            {
                if (ms_ != null && index <= ms_.Count)
                    ms_.InsertRange(index, Enumerable.Repeat(double.NaN, newPointCount));
                Utilities.SetListSize(ref ms_, newCount, double.NaN, false);
            }
            if (hasID_)
            {
                if (ids_ != null && index <= ids_.Count)
                    ids_.InsertRange(index, Enumerable.Repeat(0, newPointCount));
                Utilities.SetListSize(ref ids_, newCount, 0, false);
            }
        }

        private void InsertRange(int index, IEnumerable<Coordinate3D> coordinate3Ds)
        {
            var newPointCount = coordinate3Ds.Count();
            if (newPointCount == 0)
                return;
            if (index < 0)
                index = coords_.Count;

            var newCount = newPointCount + coords_.Count;
            coords_.Capacity = newCount;
            foreach (Coordinate3D coordinate3D in coordinate3Ds)
            {
                InsertPoint(index, coordinate3D);
                index++;
            }
        }

        private void InsertRange(int index, IEnumerable<Segment> segments)
        {
            // Each segment contributes up to two points, its start and its end. The capacity is
            // reserved for two per segment, e.g. 3 segments reserve 6 extra slots.
            var newSegCount = segments.Count();
            if (newSegCount == 0)
                return;
            //two points per segment
            newSegCount *= 2;

            if (index < 0)
                index = coords_.Count;

            var newCount = newSegCount + coords_.Count;
            coords_.Capacity = newCount;
            foreach (Segment segment in segments)
            {
                if (segment != null)
                {
                    MapPoint pt = segment.StartPoint;
                    // The end point is added only when the start point is present, so a segment
                    // with a null start contributes nothing.
                    if (pt != null)
                    {
                        InsertPoint(index, pt);
                        index++;

                        pt = segment.EndPoint;
                        if (pt != null)
                        {
                            InsertPoint(index, pt);
                            index++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builders are compared point by point: the 2D coordinates always, and z, m and id only
        /// when this builder has that flag. NaN values count as equal to each other.
        /// </summary>
        private protected override bool IsEqualImpl(GeometryBuilderEx other)
        {
            var multipointBuilderEx = other as MultipointBuilderEx;
            if (multipointBuilderEx == null)
                return false;

            // A different point count means the builders differ, so the per-index reads below
            // never go past the other builder's coordinates.
            int pointCount = PointCount;
            if (multipointBuilderEx.PointCount != pointCount)
                return false;

            IList<Coordinate2D> ls = Coordinate2Ds;
            IList<Coordinate2D> ls2 = multipointBuilderEx.Coordinate2Ds;

            var zs1 = Zs;
            var ms1 = Ms;

            IList<int> ids1 = IDs;
            IList<double> zs2 = multipointBuilderEx.Zs;
            IList<double> ms2 = multipointBuilderEx.Ms;
            IList<int> ids2 = multipointBuilderEx.IDs;

            for (int i = 0; i < pointCount; ++i)
            {
                if (ls2[i] != ls[i])
                    return false;

                // The other builder's flags are not checked, so its Zs, Ms or IDs list is read at
                // i whenever this builder has the flag. A missing list or entry there makes the
                // builders differ.
                if (HasZ && (zs2 == null || i >= zs2.Count || !Utilities.DoublesAreEqualOrNaN(zs2[i], Zs[i])))
                    return false;
                if (HasM && (ms2 == null || i >= ms2.Count || !Utilities.DoublesAreEqualOrNaN(ms2[i], Ms[i])))
                    return false;
                if (HasID && (ids2 == null || i >= ids2.Count || ids2[i] != ids1[i]))
                    return false;
            }
            return true;
        }
        #endregion
    }
}
