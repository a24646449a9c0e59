using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;

using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// Builder class of <see cref="Polyline"/> and <see cref="Polygon"/>, which consist of parts made up of segments.  
    /// </summary>
    /// <remarks>
    /// <para>
    /// MultipartBuilderEx is the abstract base class for <seealso cref="PolylineBuilderEx"/> and <seealso cref="PolygonBuilderEx"/>, which are the builder classes for <see cref="Polyline"/> and <see cref="Polygon"/>, respectively.  
    /// A multipart is a geometry that can be made up of an aggregate of multiple parts; polylines and polygon geometries are examples of multipart geometries.
    /// Each part is in itself a sequence of segments, where the end point of each segment (except for the last) is the start or end point of the next segment.
    /// </para>
    /// <see cref="PolylineBuilderEx"/> and <see cref="PolygonBuilderEx"/> objects are used to construct new <see cref="Polyline"/> and <see cref="Polygon"/> objects.  
    /// Valid segment types are: <seealso cref="LineSegment"/>, <see cref="CubicBezierSegment"/> and <seealso cref="EllipticArcSegment"/>.
    /// Valid attributes are spatial reference, HasZ, HasM, and HasId.
    /// <para>To create a multipart, first create an instance of a <see cref="MultipartBuilderEx"/>. Then add the <see cref="Coordinate2D"/>, 
    /// <see cref="Coordinate3D"/> or <see cref="MapPoint"/>, add one or more parts, to create a new <see cref="Multipart"/> or <see cref="Polyline"/> with <see cref="LineSegment"/>. 
    /// Finally add <see cref="Segment"/> to those parts, call <see cref="GeometryBuilderEx.ToGeometry"/> 
    /// to retrieve the new <see cref="Multipart"/> or <see cref="Polyline"/> with other segment types.</para>
    /// </remarks>
    public abstract class MultipartBuilderEx : GeometryBuilderEx
    {
        #region Member variables
        /// <summary>
        /// One inner list per part, segments in path order. Insert methods close polygon rings as
        /// parts are added, but AddSegment, AddSegments, InsertSegment, ReplaceSegment,
        /// RemoveSegment and the Parts setter store segments as given without joining or closing
        /// them.
        /// </summary>
        private protected List<List<Segment>> parts_ = new List<List<Segment>>();
        #endregion
        //----------------------------------------------------------------------------------------------


        //----------------------------------------------------------------------------------------------
        #region Constructors

        private protected MultipartBuilderEx()
        { }

        private protected MultipartBuilderEx(SpatialReference spatialReference)
        {
            SpatialReference = spatialReference;
        }

        private protected MultipartBuilderEx(Multipart multipart)
        {
            if (multipart == null)
                throw new ArgumentNullException();

            AddParts(multipart.Parts);
            SpatialReference = multipart.SpatialReference;
        }

        private protected MultipartBuilderEx(Multipoint multipoint)
        {
            if (multipoint == null)
                throw new ArgumentNullException();

            AddPart(multipoint.Points);
            SpatialReference = multipoint.SpatialReference;
        }

        private protected MultipartBuilderEx(Envelope envelope)
        {
            if (envelope == null)
                throw new ArgumentNullException();

            SpatialReference = envelope.SpatialReference;

            // An empty envelope yields a builder with no parts but still keeps the spatial
            // reference set just above.
            if (envelope.IsEmpty)
                return;

            Coordinate minCoordinate = envelope.MinCoordinate;
            Coordinate maxCoordinate = envelope.MaxCoordinate;

            List<Segment> lineSegments = new List<Segment>(4);

            // LH endpoint
            MapPoint pLH = minCoordinate.ToMapPoint();
            // Z and M on the two synthesized corners are the midpoint of the envelope's min and
            // max. For example Z of 10 and 20 gives 15 at both the upper-left and lower-right
            // corners.
            double z = (minCoordinate.Z + maxCoordinate.Z) / 2.0;
            double m = (minCoordinate.M + maxCoordinate.M) / 2.0;
            // Integer division truncates toward zero, so IDs 3 and 6 give 4 and IDs -3 and 0 give
            // -1.
            int id = (minCoordinate.ID + maxCoordinate.ID) / 2;

            // UL along left
            var pUL = MapPointBuilderEx.CreateMapPoint(minCoordinate.X, maxCoordinate.Y, z, m, id);
            
            // The ring runs lower-left, upper-left, upper-right, lower-right and back, which is
            // clockwise in XY. The last segment ends on the first segment's start point, so the
            // ring is closed without a closing check.
            lineSegments.Add(LineBuilderEx.CreateLineSegment(pLH, pUL));

            // UR along top
            MapPoint pUR = maxCoordinate.ToMapPoint();
           
            lineSegments.Add(LineBuilderEx.CreateLineSegment(pUL, pUR));

            // LR along right
            var pLR = MapPointBuilderEx.CreateMapPoint(maxCoordinate.X, minCoordinate.Y, z, m, id);
            
            lineSegments.Add(LineBuilderEx.CreateLineSegment(pUR, pLR));

            // LH along bottom
            lineSegments.Add(LineBuilderEx.CreateLineSegment(pLR, pLH));

            // Added directly, not through InsertPart, so the polygon ring-closing check is
            // skipped; the four segments already close.
            parts_.Add(lineSegments);
        }

        private protected MultipartBuilderEx(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
        {
            AddPart(coordinates);
            SpatialReference = spatialReference;
        }

        private protected MultipartBuilderEx(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
        {
            AddPart(coordinates);
            // HasZ is set after AddPart, so the Z comparison done during polygon ring closing does
            // not depend on it; the Coordinate3D overload always compares Z.
            HasZ = true;
            SpatialReference = spatialReference;
        }

        private protected MultipartBuilderEx(IEnumerable<MapPoint> points, AttributeFlags attributes, SpatialReference spatialReference = null)
        {
            // Attribute flags are set before AddPart because InsertPart for MapPoint and Segment
            // reads HasZ when deciding whether a polygon ring needs a closing segment.
            HasZ = (attributes & AttributeFlags.HasZ) != 0;
            HasM = (attributes & AttributeFlags.HasM) != 0;
            HasID = (attributes & AttributeFlags.HasID) != 0;
            AddPart(points);
            SpatialReference = spatialReference;
        }

        private protected MultipartBuilderEx(IEnumerable<Segment> segments, AttributeFlags attributes, SpatialReference spatialReference = null)
        {
            HasZ = (attributes & AttributeFlags.HasZ) != 0;
            HasM = (attributes & AttributeFlags.HasM) != 0;
            HasID = (attributes & AttributeFlags.HasID) != 0;
            AddPart(segments);
            SpatialReference = spatialReference;
        }

        private protected MultipartBuilderEx(IEnumerable<IEnumerable<Segment>> parts, AttributeFlags attributes, SpatialReference spatialReference = null)
        {
            HasZ = (attributes & AttributeFlags.HasZ) != 0;
            HasM = (attributes & AttributeFlags.HasM) != 0;
            HasID = (attributes & AttributeFlags.HasID) != 0;
            AddParts(parts);
            SpatialReference = spatialReference;
        }

        private protected MultipartBuilderEx(MultipartBuilderEx multipartBuilderEx)
        {
            if (multipartBuilderEx == null)
                throw new ArgumentNullException();

            // Copies the outer list and each part's List<Segment>, so editing a part in one
            // builder (AddSegments into an existing part, ReplaceSegment, RemoveSegment,
            // ReverseOrientation) does not change the other. Adding or removing whole parts stays
            // separate.
            parts_ = multipartBuilderEx.parts_.Select(p => new List<Segment>(p)).ToList();
            HasZ = multipartBuilderEx.HasZ;
            HasM = multipartBuilderEx.HasM;
            HasID = multipartBuilderEx.HasID;
            SpatialReference = multipartBuilderEx.SpatialReference;
        }
        #endregion
        //----------------------------------------------------------------------------------------------


        //----------------------------------------------------------------------------------------------
        #region APIs

        /// <summary>
        /// Adds a part of one or more line segments to the <see cref="MultipartBuilderEx"/>.
        /// </summary>
        /// <remarks>
        /// <para>While the segments can be disjoint, the end point of each segment must be equal to the start point of the next 
        /// segment in the sequence.</para>
        /// <para>Valid segment types are: <see cref="LineSegment"/>, <see cref="EllipticArcSegment"/> and <see cref="CubicBezierSegment"/>.</para>
        /// </remarks>
        public void AddPart(IEnumerable<Segment> segments)
        {
            // -1 means append; CheckPartIndexForInsert maps any negative index to the current part
            // count.
            InsertPart(-1, segments);
        }

        /// <summary>
        /// Adds a part of coordinates to the <seealso cref="MultipartBuilderEx"/>.
        /// </summary>
        public void AddPart(IEnumerable<Coordinate2D> coordinates)
        {
            InsertPart(-1, coordinates);
        }

        /// <summary>
        /// Adds a part of 3D coordinates to the <seealso cref="MultipartBuilderEx"/>.
        /// </summary>
        public void AddPart(IEnumerable<Coordinate3D> coordinates)
        {
            InsertPart(-1, coordinates);
        }

        /// <summary>
        /// Adds a part of map points to the <seealso cref="MultipartBuilderEx"/>.
        /// </summary>
        public void AddPart(IEnumerable<MapPoint> points)
        {
            InsertPart(-1, points);
        }

        /// <summary>
        /// Adds parts of segments to the <seealso cref="MultipartBuilderEx"/>.
        /// </summary>
        public void AddParts(IEnumerable<IEnumerable<Segment>> parts)
        {
            InsertParts(-1, parts);
        }

        /// <summary>
        /// Adds a segment to the <seealso cref="MultipartBuilderEx"/>.
        /// </summary>
        /// <param name="segment">
        /// Valid segment types are: <see cref="LineSegment"/>, <see cref="EllipticArcSegment"/> and <see cref="CubicBezierSegment"/>.
        /// </param>
        /// <param name="startNewPart">
        /// If <c>true</c>, a new part is started with the segment being added. 
        /// If <c>false</c>, the segment is added to the last part. The default value is <c>false</c>.
        /// </param>
        /// <exception cref="ArgumentNullException">If the segment input is null.</exception>
        public void AddSegment(Segment segment, bool startNewPart = false)
        {
            if (segment == null)
                throw new ArgumentNullException();

            int num_parts = parts_.Count;
            if (startNewPart || num_parts == 0)
            {
                // start a new part
                parts_.Add(new List<Segment>() { segment });
                return;
            }

            // append to the last part
            parts_[parts_.Count - 1].Add(segment);
        }

        /// <summary>
        /// Adds a segment to the <seealso cref="MultipartBuilderEx"/>.
        /// </summary>
        /// <param name="segmentBuilder">
        /// Valid segment builder types are: <see cref="LineBuilderEx"/>, <see cref="EllipticArcBuilderEx"/> and <see cref="CubicBezierBuilderEx"/>.
        /// </param>
        /// <param name="startNewPart">
        /// If set to true, a new part is started with the segment being added. If false, the segment is added to the last part. The default value is false.
        /// </param>
        /// <exception cref="ArgumentNullException">If the segment builder input is null.</exception>
        public void AddSegment(SegmentBuilderEx segmentBuilder, bool startNewPart = false)
        {
            if (segmentBuilder == null)
                throw new ArgumentNullException();

            Segment segment = GetSegmentFromBuilderEx(segmentBuilder);
            AddSegment(segment, startNewPart);
        }

        /// <summary>
        /// Adds a series of segments to the <seealso cref="MultipartBuilderEx"/>.
        /// </summary>
        /// <remarks>
        /// <para>Segments can be disjoint. The end point of each segment (except for the last) must be equal to the start point of the next segment in the sequence.</para>
        /// <para>Valid segment types are: <see cref="LineSegment"/>, <see cref="EllipticArcSegment"/> and <see cref="CubicBezierSegment"/>.</para>
        /// </remarks>
        /// <param name="segments">The series of segments.</param>
        /// <param name="startNewPart">
        /// If set to true, a new part is started with these added segments. If set to false, the segments are added to the last part. The default value is false.
        /// </param>
        /// <exception cref="ArgumentNullException">If the segments input is null.</exception>
        public void AddSegments(IEnumerable<Segment> segments, bool startNewPart = false)
        {
            if (segments == null)
                throw new ArgumentNullException();

            int num_parts = parts_.Count;
            if (startNewPart || num_parts == 0)
            {
                // start a new part
                parts_.Add(segments.ToList());
                return;
            }

            // append to the last part
            parts_[num_parts - 1].AddRange(segments.ToList());
        }

        /// <summary>
        /// Adds a series of segments to the <seealso cref="MultipartBuilderEx"/>.
        /// </summary>
        /// <remarks>
        /// <para>While the segments can be disjoint, the end point of each segment must be equal to the start point of the next 
        /// segment in the sequence.</para>
        /// <para>Valid segment types are: <see cref="LineSegment"/>, <see cref="EllipticArcSegment"/> and <see cref="CubicBezierSegment"/>.</para>
        /// </remarks>
        /// <param name="partIndex">
        /// The index of the part to which the list of segments is added. This part must exist.
        /// </param>
        /// <param name="segments">
        /// The list of segments to be added to this part.
        /// </param>
        /// <exception cref="ArgumentNullException">If the segments input is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If the part index is out of range.</exception>
        public void AddSegments(int partIndex, IEnumerable<Segment> segments)
        {
            if (segments == null)
                throw new ArgumentNullException();

            var numParts = parts_.Count;
            if (numParts == 0)
            {
                if (partIndex > 0)
                    throw new ArgumentOutOfRangeException();

                // start a new part
                parts_.Add(segments.ToList());
                return;
            }

            if (partIndex > numParts - 1)
                throw new ArgumentOutOfRangeException();

            if (partIndex < 0)
                partIndex = numParts - 1;

            parts_[partIndex].AddRange(segments.ToList());
        }

        /// <summary>
        /// Insert a sequence of segments as a new part.
        /// </summary>
        /// <remarks>
        /// While the segments can be disjoint, the end point of each segment must be equal 
        /// to the start point of the next segment in the sequence.
        /// </remarks>
        /// <param name="beforePartIndex">
        /// The index of the part position. If the index is negative, then it is added to the last position, 
        /// if equal zero, then the part will be added to the first position.
        /// </param>
        /// <param name="segments">The specified sequence of segments.</param>
        public void InsertPart(int beforePartIndex, IEnumerable<Segment> segments)
        {
            if (segments == null)
                throw new ArgumentNullException();

            CheckPartIndexForInsert(ref beforePartIndex);
            List<Segment> segmentList = segments.ToList();
            if (this is PolygonBuilderEx)
            {
                // First() and Last() throw InvalidOperationException on an empty sequence, so a
                // polygon part must have at least one segment. Polyline parts may be empty.
                MapPoint polygonRingStartPoint = segmentList.First().StartPoint;
                MapPoint polygonRingEndPoint = segmentList.Last().EndPoint;

                // If need be add segment to ensure geometry is closed.
                if (polygonRingStartPoint.X != polygonRingEndPoint.X || polygonRingStartPoint.Y != polygonRingEndPoint.Y)
                    segmentList.Add(LineBuilderEx.CreateLineSegment(polygonRingEndPoint, polygonRingStartPoint));
                else if (HasZ && polygonRingStartPoint.Z != polygonRingEndPoint.Z)
                    segmentList.Add(LineBuilderEx.CreateLineSegment(polygonRingEndPoint, polygonRingStartPoint));
            }
            parts_.Insert(beforePartIndex, segmentList);
        }

        /// <summary>
        /// Insert a series of <see cref="Coordinate2D"/> as a new part.
        /// </summary>
        public void InsertPart(int beforePartIndex, IEnumerable<Coordinate2D> coordinates)
        {
            if (coordinates == null)
                throw new ArgumentNullException();

            CheckPartIndexForInsert(ref beforePartIndex);
            
            List<Coordinate2D> listCoords = coordinates.ToList();
            int coordinateCount = listCoords.Count();
            List<Segment> currPartList = new List<Segment>(coordinateCount);

            if (coordinateCount > 0)
            {
                var prevPt = listCoords[0];

                // A single coordinate becomes one zero-length segment so the part keeps its point.
                // No closing segment is added, even for polygons.
                if (coordinateCount == 1)
                {
                    currPartList.Add(LineBuilderEx.CreateLineSegment(prevPt, prevPt));
                }
                else
                {
                    for (int k = 1; k < coordinateCount; k++)
                    {
                        var pt = listCoords[k];
                        currPartList.Add(LineBuilderEx.CreateLineSegment(prevPt, pt));

                        prevPt = pt;
                    }

                    if (this is PolygonBuilderEx)
                    {
                        Coordinate2D polygonRingStartPoint = listCoords.First();
                        Coordinate2D polygonRingEndPoint = listCoords.Last();

                        // Only X and Y are compared here; Coordinate2D carries no Z.
                        if (polygonRingStartPoint.X != polygonRingEndPoint.X || polygonRingStartPoint.Y != polygonRingEndPoint.Y)
                            currPartList.Add(LineBuilderEx.CreateLineSegment(polygonRingEndPoint, polygonRingStartPoint));
                    }
                }
            }

            parts_.Insert(beforePartIndex, currPartList);
        }

        /// <summary>
        /// Insert a series of <see cref="Coordinate3D"/> as a new part.
        /// </summary>
        public void InsertPart(int beforePartIndex, IEnumerable<Coordinate3D> coordinates)
        {
            if (coordinates == null)
                throw new ArgumentNullException();

            CheckPartIndexForInsert(ref beforePartIndex);

            List<Coordinate3D> listCoords = coordinates.ToList();
            int coordinateCount = listCoords.Count();
            List<Segment> currPartList = new List<Segment>(coordinateCount);

            if (coordinateCount > 0)
            {
                Coordinate3D prevPt = listCoords[0];

                if (coordinateCount == 1)
                {
                    currPartList.Add(LineBuilderEx.CreateLineSegment(prevPt, prevPt));
                }
                else
                {
                    for (int k = 1; k < coordinateCount; k++)
                    {
                        var pt = listCoords[k];
                        currPartList.Add(LineBuilderEx.CreateLineSegment(prevPt, pt));

                        prevPt = pt;
                    }

                    if (this is PolygonBuilderEx)
                    {
                        var polygonRingStartPoint = listCoords.First();
                        var polygonRingEndPoint = listCoords.Last();

                        // Z is compared regardless of HasZ, because Coordinate3D always carries Z.
                        if ((polygonRingStartPoint.X != polygonRingEndPoint.X) || (polygonRingStartPoint.Y != polygonRingEndPoint.Y) || (polygonRingStartPoint.Z != polygonRingEndPoint.Z))
                            currPartList.Add(LineBuilderEx.CreateLineSegment(polygonRingEndPoint, polygonRingStartPoint));
                    }
                }
            }

            parts_.Insert(beforePartIndex, currPartList);
        }

        /// <summary>
        /// Insert a series of <see cref="MapPoint"/> as a new part.
        /// </summary>
        public void InsertPart(int beforePartIndex, IEnumerable<MapPoint> points)
        {
            if (points == null)
                throw new ArgumentNullException();

            CheckPartIndexForInsert(ref beforePartIndex);
           
            List<MapPoint> pointList = points.ToList();
            int pointCount = pointList.Count();
            List<Segment> currPartList = new List<Segment>(pointCount);

            if (pointCount > 0)
            {
                var prevPt = pointList[0];

                if (pointCount == 1)
                {
                    currPartList.Add(LineBuilderEx.CreateLineSegment(prevPt, prevPt));
                }
                else
                {
                    for (int k = 1; k < pointCount; k++)
                    {
                        var pt = pointList[k];
                        var lineBuilder = new LineBuilderEx(prevPt, pt);
                        // Segments inside a part carry no spatial reference of their own; the
                        // builder's SpatialReference applies to the whole geometry.
                        lineBuilder.SpatialReference = null;
                        currPartList.Add(lineBuilder.ToSegment());

                        prevPt = pt;
                    }

                    if (this is PolygonBuilderEx)
                    {
                        MapPoint polygonRingStartPoint = pointList.First();
                        MapPoint polygonRingEndPoint = pointList.Last();

                        // If need be add segment to ensure geometry is closed.
                        if (polygonRingStartPoint.X != polygonRingEndPoint.X || polygonRingStartPoint.Y != polygonRingEndPoint.Y)
                            currPartList.Add(LineBuilderEx.CreateLineSegment(polygonRingEndPoint, polygonRingStartPoint));
                        else if (HasZ && polygonRingStartPoint.Z != polygonRingEndPoint.Z)
                            currPartList.Add(LineBuilderEx.CreateLineSegment(polygonRingEndPoint, polygonRingStartPoint));
                    }
                }
            }

            parts_.Insert(beforePartIndex, currPartList);
        }

        /// <summary>
        /// Insert a series of parts of segments as new parts.
        /// </summary>
        /// <remarks>
        /// While the segments can be disjoint, the end point of each segment must be equal to the start point of the next 
        /// segment in the sequence.
        /// </remarks>
        /// <param name="beforePartIndex">
        /// The index of the position of the first part in the series of parts. If the index is negative, 
        /// then the parts are added after the last existing part, 
        /// if equal zero, then the parts will be added as the first parts.
        /// </param>
        /// <param name="parts">The specified series of parts of segments.</param>
        public void InsertParts(int beforePartIndex, IEnumerable<IEnumerable<Segment>> parts)
        {
            if (parts == null)
                throw new ArgumentNullException();

            CheckPartIndexForInsert(ref beforePartIndex);
            // Count() and ToList() each enumerate parts, so a lazily generated sequence is walked
            // twice and must return the same items both times.
            int partCount = parts.Count();

            parts_.Capacity += partCount;
            List<IEnumerable<Segment>> partsList = parts.ToList();

            // Inserting in reverse at the same index leaves the parts in their original order. For
            // example, inserting A, B, C before index 2 puts C, then B, then A at 2, so the final
            // order is A, B, C.
            for (int i = partCount - 1; i >= 0; i--)
                InsertPart(beforePartIndex, partsList[i]);
        }

        /// <summary>
        /// Inserts a segment into a multipart before the given segment index.
        /// </summary>
        /// <param name="partIndex">The index of the current part to which the segment is inserted.</param>
        /// <param name="beforeSegmentIndex">The index of the current segment before which the new segment is inserted. 
        /// If the index is -1, the new segment is added as the last segment for that part.  
        /// If it is zero or equal to the number of segments, the segment is inserted at the beginning or to the end of the part, respectively.</param>
        /// <param name="segment">Valid segment types are: <see cref="LineSegment"/>, <see cref="EllipticArcSegment"/> and <see cref="CubicBezierSegment"/>.</param>
        /// <exception cref="ArgumentNullException">If a segment is null.</exception>
        public void InsertSegment(int partIndex, int beforeSegmentIndex, Segment segment)
        {
            if (segment == null)
                throw new ArgumentNullException();

            CheckPartAndSegmentIndexForInsert(ref partIndex, ref beforeSegmentIndex);
            // With no parts, the check above has reset both indices to 0 and only accepted a
            // segmentIndex of 0 or less, so the segment starts the first part.
            if (parts_.Count == 0)
            {
                parts_.Add(new List<Segment>() { segment });
                return;
            }

            parts_[partIndex].Insert(beforeSegmentIndex, segment);
        }

        /// <summary>
        /// Inserts a segment into a multipart before the given segment index.
        /// </summary>
        /// <param name="partIndex">The index of the current part to which the segment is inserted.</param>
        /// <param name="beforeSegmentIndex">The index of the current segment before which the new segment is inserted.
        /// If the index is -1, the new segment is added as the last segment for that part.
        /// If it is zero or equal to the number of segments, the segmentbuilder is inserted at the beginning or to the end of the part, respectively.</param>
        /// <param name="segmentBuilder">Valid segment builder types are: <see cref="LineBuilderEx"/>, <see cref="EllipticArcBuilderEx"/> and <see cref="CubicBezierBuilderEx"/>.</param>
        /// <exception cref="ArgumentNullException">If a segment builder is null.</exception>
        public void InsertSegment(int partIndex, int beforeSegmentIndex, SegmentBuilderEx segmentBuilder)
        {
            if (segmentBuilder == null)
                throw new ArgumentNullException();

            Segment segment = GetSegmentFromBuilderEx(segmentBuilder);
            InsertSegment(partIndex, beforeSegmentIndex, segment);
        }

        /// <summary>
        /// Inserts a sequence of segments into a multipart before the given segment index.
        /// </summary>
        /// <remarks>
        /// While the segments can be disjoint, the end point of each segment must be equal to the start point of the next
        /// segment in the sequence.
        /// </remarks>
        /// <param name="partIndex">The index of the current part to which the sequence of segments are inserted.</param>
        /// <param name="beforeSegmentIndex">The index of the current segment before which the new segment is inserted. 
        /// If the index is -1, the new segments are added as the last segments for that part.  
        /// If it is zero or equal to the number of segments, the segments are inserted at the beginning or to the end of the part, respectively.</param>
        /// <param name="segments">The specified sequence of segments.</param>
        public void InsertSegments(int partIndex, int beforeSegmentIndex, IEnumerable<Segment> segments)
        {
            if (segments == null)
                throw new ArgumentNullException();

            CheckPartAndSegmentIndexForInsert(ref partIndex, ref beforeSegmentIndex);
            // With no parts, CheckPartAndSegmentIndexForInsert returns part index 0, but no part
            // exists, so InsertRange on parts_[0] throws ArgumentOutOfRangeException.
            // InsertSegment handles that case itself; this method does not.
            parts_[partIndex].InsertRange(beforeSegmentIndex, segments.ToList());
        }

        /// <summary>
        /// Removes a segment of the multipart specified by its part and segment index.
        /// </summary>
        public void RemoveSegment(int partIndex, int segmentIndex, bool closeGap)
        {
            // A negative partIndex or segmentIndex selects the last part or last segment. An empty
            // builder or an empty part throws.
            CheckPartAndSegmentIndexForReplace(ref partIndex, ref segmentIndex);

            // This is the same list object as parts_[partIndex], so after RemoveAt the index
            // segmentIndex names the segment that used to follow the removed one.
            List<Segment> partToRemove = parts_[partIndex];
            parts_[partIndex].RemoveAt(segmentIndex);

            // If possible, close the gap.
            if (closeGap && segmentIndex > 0 && segmentIndex < partToRemove.Count)
            {
                var previousSegment = partToRemove[segmentIndex - 1];
                SegmentType segmentType = previousSegment.SegmentType;
                SegmentBuilderEx segBuilder = null;
                switch (segmentType)
                {
                    case SegmentType.Line:
                        segBuilder = new LineBuilderEx((LineSegment)previousSegment);
                        break;
                    case SegmentType.Bezier:
                        segBuilder = new CubicBezierBuilderEx((CubicBezierSegment)previousSegment);
                        break;
                    case SegmentType.EllipticArc:
                        segBuilder = new EllipticArcBuilderEx((EllipticArcSegment)previousSegment);
                        break;
                }
                // The previous segment is rebuilt with the next segment's start point as its end,
                // so only the previous segment changes and the next one is kept as is.
                segBuilder.EndPoint = partToRemove[segmentIndex].StartPoint;

                partToRemove[segmentIndex - 1] = segBuilder.ToSegment();
            }
        }

        /// <summary>
        /// Replaces the given segment at a specified part and index.
        /// </summary>
        /// <remarks>
        /// Valid segment types are: <see cref="LineSegment"/>, <see cref="EllipticArcSegment"/> and <see cref="CubicBezierSegment"/>.
        /// </remarks>
        /// <param name="partIndex">The part index of the current existing segment. The part must already exist.</param>
        /// <param name="segmentIndex">The index of the current segment to be replaced with the new one. If the index is negative, the last segment of the part is replaced.</param>
        /// <param name="segment">The new segment.</param>
        public void ReplaceSegment(int partIndex, int segmentIndex, Segment segment)
        {
            if (segment == null)
                throw new ArgumentNullException();

            // Same index rules as RemoveSegment: a negative index means the last one, and indices
            // past the end throw.
            CheckPartAndSegmentIndexForReplace(ref partIndex, ref segmentIndex);
            parts_[partIndex][segmentIndex] = segment;
        }

        /// <summary>
        /// Remove a part of the multipart specified by its index.
        /// </summary>
        public void RemovePart(int partIndex)
        {
            // A negative partIndex removes the last part. An empty builder throws.
            CheckPartIndexForRemove(ref partIndex);
            parts_.RemoveAt(partIndex);
        }

        /// <summary>
        /// Removes a range of parts from this instance.
        /// These are the parts with indexes ranging from the first index to the last index, exclusive.
        /// </summary>
        /// <param name="fromPartIndex">The index of the first part in the range.</param>
        /// <param name="toPartIndex">The index of the last part (exclusive) to be removed.</param>
        public void RemoveParts(int fromPartIndex, int toPartIndex)
        {
            int partsCount = parts_.Count;
            // toPartIndex is exclusive and may equal the part count. For example, with 5 parts,
            // (1, 5) removes parts 1 through 4.
            if (fromPartIndex < 0 || fromPartIndex > partsCount - 1 || toPartIndex < fromPartIndex || toPartIndex > partsCount)
                throw new ArgumentOutOfRangeException();

            if (fromPartIndex == toPartIndex)
                return;

            parts_.RemoveRange(fromPartIndex, toPartIndex - fromPartIndex);

        }

        /// <summary>
        /// Gets the segment with the given segment index of the part with the given part index.
        /// </summary>
        /// <param name="partIndex">The index of the part containing the segment to be retrieved.</param>
        /// <param name="segmentIndex">The index of the segment to be retrieved.</param>
        /// <returns>A <see cref="Segment"/> at a specified part and segment index.</returns>
        public Segment GetSegment(int partIndex, int segmentIndex)
        {
            // Uses the insert check, so segmentIndex may equal the segment count or be -1, and
            // both map to the count. Indexing then throws ArgumentOutOfRangeException. With no
            // parts, both indices become 0 and parts_[0] also throws.
            CheckPartAndSegmentIndexForInsert(ref partIndex, ref segmentIndex);
            return parts_[partIndex][segmentIndex];
        }

        /// <summary>
        /// Gets or sets the parts of this builder.
        /// </summary>
        public IList<List<Segment>> Parts
        {
            get
            {
                // Returns the live list, not a copy; callers can add, remove or mutate parts
                // directly and bypass the index checks and polygon closing done by the Insert
                // methods.
                return parts_;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                // Copies the outer list only; the inner part lists stay the caller's objects, so
                // later edits through this builder show up in the caller's lists and the reverse.
                parts_ = new List<List<Segment>>(value);
            }
        }

        /// <summary>
        /// Gets the number of parts.
        /// </summary>
        public int PartCount
        {
            get
            {
                return parts_.Count;
            }
        }

        /// <summary>
        /// Gets the number of segments for the given part index.
        /// </summary>
        public int GetSegmentCount(int partIndex)
        {
            int count = parts_.Count;

            if (count == 0)
            {
                // With no parts, 0 or any negative index returns 0 instead of throwing.
                if (partIndex > 0)
                    throw new ArgumentOutOfRangeException();

                return 0;
            }

            if (partIndex > count - 1)
                throw new ArgumentOutOfRangeException();

            // A negative index selects the last part. Values below -1 are accepted too.
            if (partIndex < 0)
                partIndex = count - 1;

            return parts_[partIndex].Count;
        }
        #endregion

        //-----------------------------------------------------------------------------------------------
        #region Overrides

        /// <summary>
        /// Specifies whether Z values are included with this instance.
        /// This attribute is only valid for this instance if the instance is non empty.
        /// </summary>
        public override bool HasZ { get; set; }

        /// <summary>
        /// Specifies whether M values are included with this instance.
        /// This attribute is only valid for this instance if the instance is non empty.
        /// </summary>
        public override bool HasM { get; set; }

        /// <summary>
        /// Specifies whether ID values are included with this instance.
        /// This attribute is only valid for this instance if the instance is non empty.
        /// </summary>
        public override bool HasID { get; set; }

        /// <summary>
        /// Specifies if this <see cref="MultipartBuilderEx"/> is empty.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return parts_.Count == 0;
            }
        }

        /// <summary>
        /// Makes this <see cref="MultipartBuilderEx"/> empty.
        /// </summary>
        public override void SetEmpty()
        {
            parts_.Clear();
        }
        #endregion
        //----------------------------------------------------------------------------------------------


        //----------------------------------------------------------------------------------------------
        #region Methods

        /// <summary>
        /// Determines whether the given multipart builder is equivalent to this instance.
        /// If the given object is <c>null</c>,this method returns <c>false</c>.   
        /// To be equal, the two multipart builders must have the same number of parts, and each part must contain equal segments in the same order.
        /// </summary>
        /// <param name="other">The multipart to compare the current one with.</param>
        /// <returns><c>true</c> if the specified geometry has the same properties as the current instance; otherwise, false.</returns>
        public bool IsEqual(MultipartBuilderEx other)
        {
            // Passes this to base.IsEqual, which presumably calls IsEqualImpl below: parts are
            // compared pairwise in order, segment by segment. Spatial reference and the Has flags
            // are not compared there.
            return base.IsEqual(other);
        }

        /// <summary>
        /// Reverse the orientation of all paths and rings in this multipart.
        /// </summary>
        public void ReverseOrientation()
        {
            // The part order is reversed first, then each part's segment order. Each segment is
            // then rebuilt with swapped ends, so the whole multipart is traversed backwards.
            parts_.Reverse();

            foreach (var part in parts_)
            {
                part.Reverse();

                int segmentCount = part.Count();
                for (int i = 0; i < segmentCount; i++)
                {
                    Segment seg = part[i];

                    MapPoint fromPt = seg.StartPoint;
                    MapPoint toPt = seg.EndPoint;

                    SegmentType type = seg.SegmentType;
                    switch (type)
                    {
                        case SegmentType.Line:
                            part[i] = LineBuilderEx.CreateLineSegment(toPt, fromPt);
                            break;
                        case SegmentType.Bezier:
                            {
                                CubicBezierSegment cubic = seg as CubicBezierSegment;
                                // Reversing a Bezier swaps the end points and also the two control
                                // points, so the curve keeps its shape.
                                part[i] = CubicBezierBuilderEx.CreateCubicBezierSegment(toPt, cubic.ControlPoint2, cubic.ControlPoint1, fromPt);
                            }
                            break;
                        case SegmentType.EllipticArc:
                            {
                                EllipticArcSegment elliptic = seg as EllipticArcSegment;
                                EllipticArcBuilderEx elliptewBuilder = new EllipticArcBuilderEx(elliptic);
                                // Only the orientation is set here: the Orientation setter also
                                // swaps the builder's start and end points, so the same arc is
                                // traversed backwards.
                                elliptewBuilder.Orientation = elliptic.IsCounterClockwise ? ArcOrientation.ArcClockwise : ArcOrientation.ArcCounterClockwise;
                                part[i] = elliptewBuilder.ToSegment();
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the multipart into two parts at the given distance along the multipart.
        /// </summary>
        /// <param name="distance">The distance along the multipart at which the split occurs.</param>
        /// <param name="asRatio">
        /// Whether the distance is interpreted as an existing distance along the multipart 
        /// (false) or as a ratio of the multipart length (true).
        /// </param>
        /// <param name="createPart">Whether to create a new part or add the newly created segment to the original part.</param>
        /// <returns>The index, counted over all parts, of the segment where the split occured or -1 if no split was made.</returns>
        public int SplitAtDistance(double distance, bool asRatio, bool createPart = false)
        {

            if (distance < 0)
                throw new ArgumentException(GeometryResources.InvalidDistance);

            // Builds the full geometry only to get the total length used for the ratio conversion
            // and the range check.
            double multipartLength = ((Multipart)this.ToGeometry()).Length;

            if (asRatio)
                distance = distance * multipartLength;

            // A ratio above 1 becomes a distance greater than the length and throws here. A
            // negative distance was already rejected.
            if (distance > multipartLength)
                throw new ArgumentException(GeometryResources.InputDistanceGreaterThanLength);

            double splitTolerance = GetSplitTolerance();

            // more efficient to handle split requests at the very beginning or very end of the line.
            bool nearStart = Math.Abs(distance) < splitTolerance;
            // A split within tolerance of either end would create a degenerate piece, so nothing
            // is changed and -1 is returned.
            bool nearEnd = Math.Abs(multipartLength - distance) < splitTolerance;

            if (nearStart || nearEnd)
                return -1;

            // The search for the segment containing the specified distance
            //

            if (this.GeometryType == ArcGIS.Core.Geometry.GeometryType.Polygon)
                createPart = false;  // Don't create a new part for polygons.


            Segment currSeg = null;

            IList<Segment> parentPart = null;
            int segIdx = 0;
            int partIdx = 0;

            // We use this index to find the part containing the segment to split.
            int splitSegIdx = 0;

            double currSegLength = 0;
            double accumulatedLength = 0;
            foreach (var part in parts_)
            {
                foreach (var seg in part)
                {
                    currSegLength = seg.Length;
                    // <= means a distance that lands exactly on a vertex picks the earlier
                    // segment, where it then sits at the end; the end-tolerance branch below
                    // handles that case.
                    if (distance <= accumulatedLength + currSegLength)
                    {
                        currSeg = seg;
                        parentPart = part;
                        break;
                    }

                    accumulatedLength += currSegLength;

                    segIdx++;
                    // splitSegIdx counts segments across all parts and is not reset per part, so
                    // the value returned is a global segment index. segIdx restarts at 0 in each
                    // part.
                    splitSegIdx++;
                }

                if (currSeg != null)
                    break;

                partIdx++;

                // We start from first segment again in a new part
                segIdx = 0;
            }

            // If the accumulated length based on the given distance is less than sr.XYTolerance,
            // this segment is at the start of the part.
            double distAlongCurrSeg = distance - accumulatedLength;

            bool bSplitSegment = true;
            int currSegIdx = segIdx;

            // Within tolerance of the segment start, so the segment itself is not split. segIdx
            // moves back to the previous segment for a possible new part.
            if (Math.Abs(distAlongCurrSeg) <= splitTolerance)
            {
                // The split index is returned at the end of this method.  The new segment
                // that touches the first part will be the one just split off.
                segIdx--;
                bSplitSegment = false;
            }
            else if (Math.Abs(distAlongCurrSeg - currSegLength) <= splitTolerance)
            {
                segIdx++;
                bSplitSegment = false;
            }

            int numSegsInPart = parentPart.Count();
            // A new part is formed only for polylines with createPart set, and only when the split
            // point is strictly inside the part.
            bool bFormNewPart = createPart && 
                ((segIdx > 0 && segIdx < numSegsInPart) || 
                 (distAlongCurrSeg > 0 && distAlongCurrSeg < currSegLength));

            // The index is always returned.  Either the polygon or the polyline will get split.
            if (!(bSplitSegment | bFormNewPart))
                return -1;

            Segment segToSplit1 = null;
            Segment segToSplit2 = null;

            // When the split was snapped to a vertex, the segment is still split at
            // distAlongCurrSeg, which is near 0 or near its length. segIdx may have moved to a
            // neighbour by then, so ReplaceSegment and InsertSegment use the current segment's
            // own index.
            SplitSegmentAtDistance(currSeg, distAlongCurrSeg, partIdx, currSegIdx, bFormNewPart, out segToSplit1, out segToSplit2);

            return splitSegIdx;
        }

        /// <summary>
        /// Splits the part of the multipart specified by the index into two parts at the given distance along the multipart.
        /// </summary>
        /// <param name="partIndex">The index of the part where the split occurs.</param>
        /// <param name="distance">The distance along the part or the ratio of the part length where the split occurs.
        /// This is treated as a ratio if <paramref name="asRatio"/> input parameter is true.</param>
        /// <param name="asRatio">Specifies whether the distance is to be interpreted as a ratio.</param>
        /// <param name="createPart">Specifies whether the split segment in the part will be inserted as new part or added to the existing part.</param>
        /// <remarks>For the polygon geometry <paramref name="createPart"/> is ignored and no new part is created.</remarks>
        /// <returns>The segment split index within the part, or -1 if the split occurs at a vertex or is a zero (0) distance.</returns>
        public int SplitPartAtDistance(int partIndex, double distance, bool asRatio, bool createPart = false)
        {
            if (distance < 0)
                throw new ArgumentException(GeometryResources.InvalidDistance);

            if (partIndex < 0)
                throw new System.ArgumentException(GeometryResources.PartIndexNegative);
                
            int numParts = PartCount;
            if (partIndex > numParts - 1)
                throw new System.ArgumentException(String.Format(GeometryResources.PartIndexOutOfRange, partIndex, numParts));

            Geometry partGeom;
            // Any type other than polyline is treated as a polygon. Building a polygon from the
            // part goes through ring closing, so an open part gets the closing segment's length
            // added to its measured length.
            if (this.GeometryType != ArcGIS.Core.Geometry.GeometryType.Polyline)
                partGeom = PolygonBuilderEx.CreatePolygon(this.Parts[partIndex]);
            else 
                partGeom = PolylineBuilderEx.CreatePolyline(this.Parts[partIndex]);

            double lenAlongPart = partGeom.Length;

            if (asRatio)
                distance = distance * lenAlongPart;

            // work out the length of the part out explicitly so that we
            // can test to see if the distance along which
            // we are trying to split is greater than the length of the part.
            if (distance > lenAlongPart)
                throw new ArgumentException(GeometryResources.InputDistanceGreaterThanLength);

            double splitTolerance = GetSplitTolerance();

            // more efficient to handle the request at the very beginning or very end ...
            bool nearStart = Math.Abs(distance) < splitTolerance;
            bool nearEnd = Math.Abs(lenAlongPart - distance) < splitTolerance;

            // Split within tolerance of the part's start or end does nothing and returns -1.
            if (nearStart || nearEnd)
                return -1;
            
            // The search for the segment containing the specified distance
            //
            if (this.GeometryType == ArcGIS.Core.Geometry.GeometryType.Polygon)
                createPart = false;  // Don't create a new part for polygons.

            // Figure out which segment contains the specified distance
            //
            int segIdx = 0;

            double currSegLength = 0;
            double accumulatedLength = 0;

            // The segment loop runs over the part's own segments, so a closing segment that was
            // counted only in partGeom's length is never found. Distances in that stretch leave
            // currSeg null.
            List<Segment> part = Parts[partIndex];

            Segment currSeg = null;
            foreach (var seg in part)
            {
                currSegLength = seg.Length;
                if (distance <= accumulatedLength + currSegLength)
                {
                    currSeg = seg;
                    break;
                }

                accumulatedLength += currSegLength;

                segIdx++;
            }

            // If the accumulated length based on the given distance is less than sr.XYTolerance,
            // this segment is at the start of the part.
            double distAlongCurrSeg = distance - accumulatedLength;

            // return if the distance is within the tolerance to form a line or polygon.
            if (Math.Abs(distAlongCurrSeg) <= splitTolerance || Math.Abs(distAlongCurrSeg - currSegLength) <= splitTolerance)
            {
                return -1;
            }

            Segment segSplit1 = null;
            Segment segSplit2 = null;

            SplitSegmentAtDistance(currSeg, distAlongCurrSeg, partIndex, segIdx, createPart, out segSplit1, out segSplit2);

            // This is the index within the part, not the global index that SplitAtDistance
            // returns.
            return segIdx;
        }
        #endregion

        //----------------------------------------------------------------------------------------------
        #region Helper methods
        private void CheckPartIndexForInsert(ref int partIndex)
        {
            int partCount = parts_.Count;

            // partIndex equal to the count is allowed and means append. Any negative value also
            // means append.
            if (partIndex > partCount)
                throw new ArgumentOutOfRangeException();

            if (partIndex < 0)
                partIndex = partCount;
        }

        private void CheckPartIndexForRemove(ref int partIndex)
        {
            int partCount = parts_.Count;
            // Any negative index is allowed and maps to the last part; only too-large indices or
            // an empty builder throw.
            if (partCount == 0 || partIndex > partCount - 1)
                throw new ArgumentOutOfRangeException();

            if (partIndex < 0)
                partIndex = partCount - 1;
        }

        private void CheckPartAndSegmentIndexForReplace(ref int partIndex, ref int segmentIndex)
        {
            CheckPartIndexForRemove(ref partIndex);

            int count = parts_[partIndex].Count;
            if (count == 0 || segmentIndex > count - 1)
                throw new System.ArgumentOutOfRangeException();

            if (segmentIndex < 0)
                segmentIndex = count - 1;
        }


        private void CheckPartAndSegmentIndexForInsert(ref int partIndex, ref int segmentIndex)
        {
            int partCount = parts_.Count;
            // With no parts any index passes this check, 0 and -1 included, because partCount - 1
            // is -1 and the comparison fails only above it.
            if (partIndex > partCount - 1)
                throw new ArgumentOutOfRangeException();

            if (partCount == 0)
            {
                // Cannot insert a segment ahead of nonexistent part
                if (segmentIndex > 0)
                    throw new ArgumentOutOfRangeException();

                partIndex = 0;
                segmentIndex = 0;
                return;
            }

            if (partIndex < 0)
                partIndex = partCount - 1;

            int segCount = parts_[partIndex].Count;
            if (segmentIndex > segCount)
                throw new System.ArgumentOutOfRangeException();

            // Only -1 means append. Other negative segment indices pass through, and List.Insert
            // then throws.
            if (segmentIndex == -1)
                segmentIndex = segCount;
        }

        private Segment GetSegmentFromBuilderEx(SegmentBuilderEx segmentBuilder)
        {
            SegmentBuilderType type = segmentBuilder.SegmentBuilderType;

            Segment segment = null;

            // Unknown builder types fall through and give a null segment, which the AddSegment and
            // InsertSegment overloads that call this reject with ArgumentNullException.
            switch (type)
            {
                case SegmentBuilderType.Line:
                    segment = (segmentBuilder as LineBuilderEx).ToSegment();
                    break;
                case SegmentBuilderType.CubicBezier:
                    segment = (segmentBuilder as CubicBezierBuilderEx).ToSegment();
                    break;
                case SegmentBuilderType.EllipticArc:
                    segment = (segmentBuilder as EllipticArcBuilderEx).ToSegment();
                    break;
                default:
                    break;
            }
            return segment;
        }

        /// <summary>
        /// Use multipart properties to set MultipartBuilder properties.
        /// </summary>
        private protected void SetPropertiesFromMultipart(Multipart multipart)
        {
            if (multipart == null)
                throw new ArgumentNullException();

            // Parts are added before HasZ is copied, so polygon ring closing during AddParts sees
            // the builder's existing HasZ, not the multipart's.
            AddParts(multipart.Parts);
            SpatialReference = multipart.SpatialReference;
            HasZ = multipart.HasZ;
            HasM = multipart.HasM;
            HasID = multipart.HasID;
        }

        private protected override bool IsEqualImpl(GeometryBuilderEx other)
        {
            MultipartBuilderEx otherMultipartBuilder = other as MultipartBuilderEx;
            if (otherMultipartBuilder == null)
                return false;

            int partCount = PartCount;
            if (otherMultipartBuilder.PartCount != partCount)
                return false;

            var leftParts = Parts;
            var rightParts = otherMultipartBuilder.Parts;

            for (int partIdx = 0; partIdx < partCount; partIdx++)
            {
                var leftPart = leftParts[partIdx];
                var rightPart = rightParts[partIdx];

                var leftCount = leftPart.Count;
                if (rightPart.Count != leftCount)
                    return false;

                for (int i = 0; i < leftCount; i++)
                {
                    // Segments are compared pairwise in order. Parts with the same shape but a
                    // different start segment or direction compare as not equal.
                    if (!rightPart[i].IsEqual(leftPart[i]))
                        return false;   
                }
            }
            return true;
        }

        private void SplitSegmentAtDistance(Segment segmentToSplit, double distanceAlongSegment, int partIndex, int partSegmentIndex, bool bCreatePart, out Segment segment1, out Segment segment2)
        {
            // Split the requested segment into two new segments
            //
            segmentToSplit.SplitAtDistance(distanceAlongSegment, out segment1, out segment2);

            // Replace the old segments with the two new ones
            //
            ReplaceSegment(partIndex, partSegmentIndex, segment1);

            // Putting segment2 into a new part right after partIndex leaves any later segments of
            // the original part in the original part after segment1, not in the new part.
            if (bCreatePart)
                InsertPart(partIndex + 1, new List<Segment>() { segment2 });
            else
                InsertSegment(partIndex, partSegmentIndex + 1, segment2);
        }

        private double GetSplitTolerance()
        {
            SpatialReference sr = SpatialReference;

            // Without a spatial reference a fixed tolerance is used.
            if (sr == null)
                return 3.814697265625001e-06;

            // Twice the diagonal of an XY tolerance square. For example, an XYTolerance of 0.001
            // gives about 0.00283.
            return 2 * Math.Sqrt(2) * sr.XYTolerance;
        }
        #endregion
    }
}
