/*
 * Builds and edits multipart geometries, made of parts that each hold a run of segments, inside a
 * native geometry object reached through the inherited _handle. The public add and insert methods
 * reject null and check the input's spatial reference against the builder's. They then hand off to
 * private Construct helpers, which turn segments, points or coordinates into arrays and pass them
 * to Interop.Geometry with a part index; -1 means append. Every native call catches COMException
 * and rethrows the result of GeometryExceptionTranslator. The internal ConstructMultipartBuilder
 * overloads create or attach the native object, so one of them must run before parts are added.
 * CheckSetZM turns on the Z, M and ID flags when the incoming data carries them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Geometry.Exceptions;

namespace ArcGIS.Core.Internal.Geometry
{
    using ArcGIS.Core.Geometry;

    /// <summary>
    /// Generic over the multipart type that derived builders produce. No fields are declared here,
    /// so the parts live only in the native object behind _handle.
    /// </summary>
    public abstract class MultipartBuilder<T>
        : GeometryBuilder<T> where T : Multipart
    {
        protected MultipartBuilder()
        {
        }

        #region public methods

        /// <summary>
        /// All parts are checked for spatial reference before any part is appended, so a failing
        /// check stops before the native geometry changes. Each part is then appended in
        /// enumeration order with index -1.
        /// </summary>
        public virtual void AddParts(IEnumerable<IEnumerable<Segment>> parts)
        {
            if (parts == null) { throw new ArgumentNullException(); }

            CheckForEqualSpatialReferences(parts);

            foreach (IEnumerable<Segment> part in parts)
            {
                ConstructPart(-1, part, validateThread: true);
            }
        }

        public virtual void AddPart(IEnumerable<Segment> segments)
        {
            if (segments == null) { throw new ArgumentNullException(); }

            CheckForEqualSpatialReferences(segments);

            ConstructPart(-1, segments, validateThread: true);
        }

        /// <summary>
        /// Coordinate2D values carry no spatial reference, so no spatial-reference check is made.
        /// The coordinates go straight to the 2D array path as a new last part.
        /// </summary>
        public virtual void AddPart(IEnumerable<Coordinate2D> coordinates)
        {
            if (coordinates == null) { throw new ArgumentNullException(); }

            ConstructPartFromCoordinate2Ds(-1, coordinates);
        }

        /// <summary>
        /// Adds a series of Coordinate3D as a new part to the MultipartBuilder geometry.</summary>
        /// <param name="coordinates">The Coordinate3Ds to add.</param>
        /// <returns>None</returns>
        /// <exception cref="T:System.ArgumentNullException">The coordinates cannot be null.</exception>
        public virtual void AddPart(IEnumerable<Coordinate3D> coordinates)
        {
            if (coordinates == null) { throw new ArgumentNullException(); }

            ConstructPartFromCoordinate3Ds(-1, coordinates);
        }

        /// <summary>
        /// MapPoint values carry their own spatial reference, so unlike the coordinate overloads
        /// they are checked against the builder's before being appended.
        /// </summary>
        public virtual void AddPart(IEnumerable<MapPoint> points)
        {
            if (points == null) { throw new ArgumentNullException(); }

            CheckForEqualSpatialReferences(points);

            ConstructPart(-1, points);
        }

        /// <summary>
        /// The segment is wrapped in a temporary SegmentBuilder only so that its native handle can
        /// be passed on. The using block disposes that builder once the builder overload returns or
        /// throws.
        /// </summary>
        public virtual void AddSegment(Segment segment, bool startNewPart = false)
        {
            if (segment == null)
            {
                throw new ArgumentNullException();
            }

            CheckForEqualSpatialReference(segment.SpatialReference);

            using (var segmentBuilder = SegmentBuilder.ConstructSegmentBuilder(segment))
            {
                AddSegment(segmentBuilder, startNewPart);
            }
        }

        public virtual void AddSegment(SegmentBuilder segmentBuilder, bool startNewPart = false)
        {
            if (segmentBuilder == null)
            {
                throw new ArgumentNullException();
            }

            CheckForEqualSpatialReference(segmentBuilder.SpatialReference);

            // Both indexes are -1, the same value the add methods use to append. startNewPart is
            // passed through for the native call to decide whether the segment opens a new part.
            ConstructSegment(-1, -1, segmentBuilder.Handle, startNewPart);
        }

        /// <summary>
        /// Unlike AddParts, this goes through ConstructParts, which advances the index after each
        /// part so that the inserted parts keep their input order.
        /// </summary>
        public virtual void InsertParts(int beforePartIndex, IEnumerable<IEnumerable<Segment>> parts)
        {
            if (parts == null) { throw new ArgumentNullException(); }

            CheckForEqualSpatialReferences(parts);

            // For example, inserting three parts before index 1 places them at indexes 1, 2 and 3,
            // and the former part 1 moves to index 4.
            ConstructParts(beforePartIndex, parts, validateThread: true);
        }

        public virtual void InsertPart(int beforePartIndex, IEnumerable<Segment> segments)
        {
            if (segments == null) { throw new ArgumentNullException(); }

            CheckForEqualSpatialReferences(segments);

            ConstructPart(beforePartIndex, segments, validateThread: true);
        }

        public virtual void InsertPart(int beforePartIndex, IEnumerable<Coordinate2D> coordinates)
        {
            if (coordinates == null) { throw new ArgumentNullException(); }

            ConstructPartFromCoordinate2Ds(beforePartIndex, coordinates);
        }

        public virtual void InsertPart(int beforePartIndex, IEnumerable<Coordinate3D> coordinates)
        {
            if (coordinates == null) { throw new ArgumentNullException(); }

            ConstructPartFromCoordinate3Ds(beforePartIndex, coordinates);
        }

        public virtual void InsertPart(int beforePartIndex, IEnumerable<MapPoint> points)
        {
            if (points == null) { throw new ArgumentNullException(); }

            CheckForEqualSpatialReferences(points);

            ConstructPart(beforePartIndex, points);
        }

        /// <summary>
        /// Mirrors AddSegment. A temporary SegmentBuilder supplies the native handle and is
        /// disposed after the insert.
        /// </summary>
        public virtual void InsertSegment(int partIndex, int beforeSegmentIndex, Segment segment)
        {
            if (segment == null)
            {
                throw new ArgumentNullException();
            }

            CheckForEqualSpatialReference(segment.SpatialReference);

            using (var segmentBuilder = SegmentBuilder.ConstructSegmentBuilder(segment))
            {
                InsertSegment(partIndex, beforeSegmentIndex, segmentBuilder);
            }
        }

        public virtual void InsertSegment(int partIndex, int beforeSegmentIndex, SegmentBuilder segmentBuilder)
        {
            if (segmentBuilder == null)
            {
                throw new ArgumentNullException();
            }

            CheckForEqualSpatialReference(segmentBuilder.SpatialReference);

            // No startNewPart is given here, so the default false applies and the segment joins
            // the existing part at partIndex.
            ConstructSegment(partIndex, beforeSegmentIndex, segmentBuilder.Handle);
        }

        /// <summary>
        /// The index check runs before the native removal. An empty geometry raises
        /// InvalidOperationException, and an index at or past the part count raises
        /// ArgumentOutOfRangeException.
        /// </summary>
        public virtual void RemovePart(int partIndex)
        {
            ValidateGeometryCall(validateThread: true);

            CheckPartAndSegmentIndexForRemove(partIndex, checkPartOnly: true);

            try
            {
                Interop.Geometry.RemovePart(_handle, partIndex);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        /// <summary>
        /// Both indexes are checked against the current counts before the native call. closeGap is
        /// passed through unchanged for the native removal to apply.
        /// </summary>
        public virtual void RemoveSegment(int partIndex, int segmentIndex, bool closeGap)
        {
            ValidateGeometryCall(validateThread: true);

            CheckPartAndSegmentIndexForRemove(partIndex, segmentIndex, checkPartOnly: false);

            try
            {
                Interop.Geometry.RemoveSegment(_handle, partIndex, segmentIndex, closeGap);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        /// <summary>
        /// Splits across the whole geometry by passing part index -1. A negative distance is
        /// rejected up front; with asRatio the distance is read as a fraction of the length. The
        /// native call also reports an interior ring index through its out parameter, but only the
        /// returned index reaches the caller.
        /// </summary>
        public int SplitAtDistance(double distance, bool asRatio, bool createPart = false)
        {
            if (distance < 0.0)
            {
                throw new ArgumentException(GeometryResources.InvalidDistance);
            }

            int newInteriorRingIndex = 0;
            int sIndex = 0;
            try
            {
                sIndex = Interop.Geometry.SplitAtDistance(_handle, -1, distance, asRatio,
                                                               createPart, out newInteriorRingIndex);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }

            return sIndex;
        }

        /// <summary>
        /// Same as SplitAtDistance but limited to one part, and the thread is validated before the
        /// native call. Both the result and the out value start at -1 and are overwritten by the
        /// call.
        /// </summary>
        public int SplitPartAtDistance(int partIndex, double distance, bool asRatio, bool createPart = false)
        {
            if (distance < 0.0)
            {
                throw new ArgumentException(GeometryResources.InvalidDistance);
            }

            ValidateGeometryCall(validateThread: true);

            int newInteriorRingIndex = -1;
            int sIndex = -1;
            try
            {
                sIndex = Interop.Geometry.SplitAtDistance(_handle, partIndex, distance, asRatio,
                                                               createPart, out newInteriorRingIndex);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }

            return sIndex;
        }

        /// <summary>
        /// The native object reverses in place, so no new handle is produced and the builder keeps
        /// the same _handle.
        /// </summary>
        public void ReverseOrientation()
        {
            try
            {
                Interop.Geometry.ReverseOrientation(_handle);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// The count is read from the native object on every access and is not cached, so it always
        /// reflects earlier adds and removes.
        /// </summary>
        public virtual int CountParts
        {
            get
            {
                ValidateGeometryCall(validateThread: true);

                int count = 0;
                try
                {
                    count = Interop.Geometry.GetCountOfParts(_handle);
                }
                catch (System.Runtime.InteropServices.COMException comExc)
                {
                    throw GeometryExceptionTranslator.TranslateException(comExc);
                }

                return count;
            }
        }

        /// <summary>
        /// partIndex is not range-checked here. The value is passed to the native call, and any
        /// COMException it raises is translated.
        /// </summary>
        public virtual int CountSegments(int partIndex)
        {
            ValidateGeometryCall(validateThread: true);

            try
            {
                return Interop.Geometry.GetCountOfSegments(_handle, partIndex);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        /// <summary>
        /// The native call returns a segment handle together with an integer segment type and an
        /// exterior-ring flag through out parameters. A zero handle becomes
        /// NullGeometryObjectException rather than a builder over nothing.
        /// </summary>
        public virtual SegmentBuilder GetSegmentBuilder(int partIndex, int segmentIndex)
        {
            ValidateGeometryCall(validateThread: true);

            IntPtr ptr;
            bool isExteriorRing;
            int segBuilderType;
            try
            {
                ptr = Interop.Geometry.GetSegmentHandleFromMultipart(_handle, partIndex,
                                                    segmentIndex, out segBuilderType, out isExteriorRing);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }

            if (ptr == IntPtr.Zero)
            {
                throw new NullGeometryObjectException();
            }

            // The integer type code from the native call is cast directly to SegmentBuilderType to
            // pick which builder to create.
            return SegmentBuilder.CreateSegmentBuilder(ptr, (SegmentBuilderType)segBuilderType, isExteriorRing);
        }

        #endregion

        #region internal methods

        /// <summary>
        /// The common spatial reference of the segments is assigned first, and only then is sr
        /// checked against it through CheckSetSpatialReference.
        /// </summary>
        internal void SetSpatialReference(SpatialReference sr, IEnumerable<Segment> segments)
        {
            this.SpatialReference = Utilities.CheckForEqualSpatialReferences(segments);
            this.CheckSetSpatialReference(sr);
        }

        internal void SetSpatialReference(SpatialReference sr, IEnumerable<IEnumerable<Segment>> parts)
        {
            this.SpatialReference = Utilities.CheckForEqualSpatialReferences(parts);
            this.CheckSetSpatialReference(sr);
        }

        /// <summary>
        /// Reduces all segments of all parts to one shared spatial reference, then compares that
        /// reference with the builder's own.
        /// </summary>
        internal void CheckForEqualSpatialReferences(IEnumerable<IEnumerable<Segment>> parts)
        {
            SpatialReference spatialReference = Utilities.CheckForEqualSpatialReferences(parts);
            CheckForEqualSpatialReference(spatialReference);
        }

        internal void CheckForEqualSpatialReferences(IEnumerable<Segment> segments)
        {
            SpatialReference spatialReference = Utilities.CheckForEqualSpatialReferences(segments);
            CheckForEqualSpatialReference(spatialReference);
        }

        internal void CheckForEqualSpatialReferences(IEnumerable<MapPoint> points)
        {
            SpatialReference spatialReference = Utilities.CheckForEqualSpatialReferences(points);
            CheckForEqualSpatialReference(spatialReference);
        }

        /// <summary>
        /// Construct creates the native object. A null spatialReference leaves the spatial
        /// reference unset instead of assigning null.
        /// </summary>
        internal void ConstructMultipartBuilder(SpatialReference spatialReference)
        {
            Construct();

            if (spatialReference == null)
            {
                return;
            }

            this.SpatialReference = spatialReference;
        }

        /// <summary>
        /// Copies an existing multipart into a new native object of outGeomType by rebuilding it
        /// from the multipart's buffer with doClone true. When validateThread is false, Construct
        /// is skipped and the handle comes only from Attach.
        /// </summary>
        internal void ConstructMultipartBuilder(Multipart multipart, GeometryType outGeomType,
                                                            bool validateThread, bool setSpatialReference)
        {
            if (multipart == null)
            {
                throw new ArgumentNullException();
            }

            if (validateThread)
            {
                Construct();
            }

            try
            {
                IntPtr ptr = IntPtr.Zero;
                // The spatial reference is converted to its compact form plus two WKT strings, and
                // all three go to the native call. The other branch builds the object with no
                // spatial reference at all.
                if (setSpatialReference)
                {
                    string esriWkt = null;
                    string wkt = null;
                    SpatialReferenceTiny srTiny = Utilities.GetSRTinyAndWkt(multipart.SpatialReference,
                                                                                    out esriWkt, out wkt);
                    ptr = Interop.Geometry.HandleFromBuffer(multipart.Buffer, srTiny, esriWkt, wkt,
                                        Utilities.GeomTypeToESRIGeomType(outGeomType),
                                        multipart.IsKnownSimple, doClone: true);
                }
                else
                {
                    ptr = Interop.Geometry.HandleFromBufferWithoutSR(multipart.Buffer,
                                                        Utilities.GeomTypeToESRIGeomType(outGeomType),
                                                        multipart.IsKnownSimple, doClone: true);
                }

                Attach(ptr);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        /// <summary>
        /// Unlike the multipart overload, this always carries the multipoint's spatial reference
        /// into the native object. Its handle is set up through InitializeHandle rather than
        /// Construct.
        /// </summary>
        internal void ConstructMultipartBuilder(Multipoint multipoint, GeometryType outGeomType, bool validateThread)
        {
            if (multipoint == null)
            {
                throw new ArgumentNullException();
            }

            base.InitializeHandle(validateThread);

            string esriWkt = null;
            string wkt = null;
            SpatialReferenceTiny srTiny = Utilities.GetSRTinyAndWkt(multipoint.SpatialReference,
                                                                              out esriWkt, out wkt);
            try
            {
                IntPtr ptr = Interop.Geometry.HandleFromBuffer(multipoint.Buffer, srTiny, esriWkt, wkt,
                                                                    Utilities.GeomTypeToESRIGeomType(outGeomType),
                                                                    multipoint.IsKnownSimple, doClone: true);

                Attach(ptr);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        /// <summary>
        /// Sets up the handle, optionally takes the spatial reference shared by all parts, then
        /// appends each part in order.
        /// </summary>
        internal void ConstructMultipartBuilder(IEnumerable<IEnumerable<Segment>> parts,
                                        bool validateThread, bool setSpatialReference)
        {
            if (parts == null)
            {
                throw new ArgumentNullException();
            }

            InitializeHandle(validateThread);

            if (setSpatialReference)
            {
                // Passing null as sr means the builder's spatial reference is simply the one the
                // parts share.
                SetSpatialReference(null, parts);
            }

            foreach (IEnumerable<Segment> part in parts)
            {
                ConstructPart(-1, part, validateThread);
            }
        }

        internal void ConstructMultipartBuilder(IEnumerable<Segment> part,
                                        bool validateThread, bool setSpatialReference)
        {
            if (part == null)
            {
                throw new ArgumentNullException();
            }

            InitializeHandle(validateThread);

            if (setSpatialReference)
            {
                SetSpatialReference(null, part);
            }

            ConstructPart(-1, part, validateThread);
        }

        /// <summary>
        /// The builder takes its spatial reference from the points themselves, and then the points
        /// become the first part.
        /// </summary>
        internal void ConstructMultipartBuilder(IEnumerable<MapPoint> points)
        {
            if (points == null)
            {
                throw new ArgumentNullException();
            }

            Construct();

            base.SetSpatialReference(null, points);

            ConstructPart(-1, points);
        }

        /// <summary>
        /// Creates the builder with the given spatial reference, which may be null, then adds the
        /// coordinates as its first part.
        /// </summary>
        internal void ConstructMultipartBuilder(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
        {
            if (coordinates == null) { throw new ArgumentNullException(); }

            ConstructMultipartBuilder(spatialReference);

            ConstructPartFromCoordinate2Ds(-1, coordinates);
        }

        internal void ConstructMultipartBuilder(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
        {
            if (coordinates == null) { throw new ArgumentNullException(); }

            ConstructMultipartBuilder(spatialReference);
            
            ConstructPartFromCoordinate3Ds(-1, coordinates);
        }

        /// <summary>
        /// The general Coordinate overload goes through the same point path used for MapPoint
        /// input, after construction with the given spatial reference.
        /// </summary>
        internal void ConstructMultipartBuilder(IEnumerable<Coordinate> coordinates, SpatialReference spatialReference = null)
        {
            if (coordinates == null) { throw new ArgumentNullException(); }

            ConstructMultipartBuilder(spatialReference);

            ConstructPart(-1, coordinates);
        }

        #endregion

        #region internal methods

        /// <summary>
        /// The flags are only ever turned on, never off. A flag already true is not re-tested, null
        /// segments are skipped, and the loop stops once all three are true. For example, if the
        /// first segment's start point has Z and the second's end point has M, HasZ and HasM become
        /// true and HasID stays false unless a later point has an ID.
        /// </summary>
        internal void CheckSetZM(IEnumerable<Segment> segments)
        {
            if (HasZ && HasM && HasID)
            {
                return;
            }

            foreach (var segment in segments)
            {
                if (segment != null)
                {
                    if (!HasZ)
                    {
                        if ((segment.StartPoint.HasZ) || (segment.EndPoint.HasZ))
                        {
                            HasZ = true;
                        }
                    }

                    if (!HasM)
                    {
                        if ((segment.StartPoint.HasM) || (segment.EndPoint.HasM))
                        {
                            HasM = true;
                        }
                    }

                    if (!HasID)
                    {
                        if ((segment.StartPoint.HasID) || (segment.EndPoint.HasID))
                        {
                            HasID = true;
                        }
                    }
                }
                if (HasZ && HasM && HasID)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Runs the segment scan once per non-null part and stops early once Z, M and ID are all
        /// set.
        /// </summary>
        internal void CheckSetZM(IEnumerable<IEnumerable<Segment>> parts)
        {
            if (HasZ && HasM && HasID)
            {
                return;
            }

            foreach (var segments in parts)
            {
                if (segments != null)
                {
                    CheckSetZM(segments);
                }
                if (HasZ && HasM && HasID)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Same flag rule as the segment scans, but it reads the flags of each whole multipart
        /// instead of its vertices.
        /// </summary>
        internal void CheckSetZM(IEnumerable<Multipart> multiparts)
        {
            if (HasZ && HasM && HasID)
            {
                return;
            }

            foreach (var multipart in multiparts)
            {
                if (multipart != null)
                {
                    if ((!HasZ) && (multipart.HasZ))
                    {
                        HasZ = true;
                    }

                    if ((!HasM) && (multipart.HasM))
                    {
                        HasM = true;
                    }

                    if ((!HasID) && (multipart.HasID))
                    {
                        HasID = true;
                    }
                }
                if (HasZ && HasM && HasID)
                {
                    break;
                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// The index is advanced only when it is zero or more. With -1 it stays -1, so every part
        /// is appended.
        /// </summary>
        private void ConstructParts(int beforePartIndex, IEnumerable<IEnumerable<Segment>> parts, bool validateThread)
        {
            if (parts == null) { throw new ArgumentNullException(); }

            ValidateGeometryCall(validateThread: validateThread);

            foreach (IEnumerable<Segment> part in parts)
            {
                ConstructPart(beforePartIndex, part, validateThread);
                if (beforePartIndex >= 0)
                {
                    beforePartIndex++;
                }
            }
        }

        /// <summary>
        /// Builds one temporary SegmentBuilder per segment, collects their native handles, and
        /// makes the part in a single native call. The finally block disposes every builder that
        /// was created, even on failure.
        /// </summary>
        private void ConstructPart(int beforePartIndex, IEnumerable<Segment> part, bool validateThread)
        {
            if (part == null)
            { throw new ArgumentNullException(); }

            ValidateGeometryCall(validateThread: validateThread);

            // The part is counted first so that both arrays can be sized exactly, and then it is
            // enumerated a second time to fill them.
            int count = part.Count();
            IntPtr[] handles = new IntPtr[count];

            // The builders are kept alongside the handles so that the finally block can dispose
            // them. Slots not reached before an exception stay null and are skipped: if the third
            // of five segments fails, only the first two builders are disposed.
            SegmentBuilder[] segmentBuilders = new SegmentBuilder[count];
            int i = 0;
            try
            {
                foreach (Segment seg in part)
                {
                    SegmentBuilder segBldr = SegmentBuilder.ConstructSegmentBuilder(seg, validateThread);
                    segmentBuilders[i] = segBldr;
                    handles[i++] = segBldr.Handle;
                }

                Interop.Geometry.ConstructPathWithSegments(_handle, beforePartIndex, handles);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
            finally
            {
                foreach (SegmentBuilder sb in segmentBuilders)
                {
                    if (sb != null) { sb.Dispose(); }
                }
            }
        }

        /// <summary>
        /// The coordinates are copied to an array and counted, and the count goes to the native
        /// call with the array.
        /// </summary>
        private void ConstructPart(int beforePartIndex, IEnumerable<Coordinate> coordinates)
        {
            if (coordinates == null)
            {
                throw new ArgumentNullException();
            }

            ValidateGeometryCall(validateThread: true);

            try
            {
                Interop.Geometry.ConstructPathWithPoints(_handle, beforePartIndex,
                                            coordinates.ToArray(), coordinates.Count());
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        /// <summary>
        /// Same pattern as the Coordinate path, using the native 2D coordinate array call.
        /// </summary>
        private void ConstructPartFromCoordinate2Ds(int beforePartIndex, IEnumerable<Coordinate2D> coordinates)
        {
            if (coordinates == null) { throw new ArgumentNullException(); }

            ValidateGeometryCall(validateThread: true);

            try
            {
                Interop.Geometry.ConstructPathWithCoordinate2DArray(_handle,
                                        beforePartIndex, coordinates.ToArray(), coordinates.Count());
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        /// <summary>
        /// Same pattern as the 2D path, but through the 3D coordinate array call so that Z values
        /// are included.
        /// </summary>
        private void ConstructPartFromCoordinate3Ds(int beforePartIndex, IEnumerable<Coordinate3D> coordinates)
        {
            if (coordinates == null) { throw new ArgumentNullException(); }

            ValidateGeometryCall(validateThread: true);

            try
            {
                Interop.Geometry.ConstructPathWithCoordinate3DArray(_handle,
                                        beforePartIndex, coordinates.ToArray(), coordinates.Count());
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        /// <summary>
        /// Every point is converted to a Coordinate before any native call. A null point throws
        /// InvalidOperationException, and because the list is built first, the native geometry is
        /// left unchanged.
        /// </summary>
        private void ConstructPart(int beforePartIndex, IEnumerable<MapPoint> points)
        {
            if (points == null) { throw new ArgumentNullException(); }

            ValidateGeometryCall(validateThread: true);

            List<Coordinate> coordinates = new List<Coordinate>();
            foreach (var point in points)
            {
                if (point == null)
                {
                    throw new InvalidOperationException(GeometryResources.InvalidOperationNullVertexToMultipart);
                }

                coordinates.Add((Coordinate)point);
            }

            try
            {
                Interop.Geometry.ConstructPathWithPoints(_handle, beforePartIndex, coordinates.ToArray(),
                                                                                              coordinates.Count);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        /// <summary>
        /// A zero handle is rejected here with InvalidOperationException before it can reach the
        /// native call.
        /// </summary>
        private void ConstructSegment(int partIndex, int beforeSegmentIndex, IntPtr segmentHandle, 
                                                                                bool startNewPart = false)
        {
            if (segmentHandle == IntPtr.Zero)
            {
                throw new InvalidOperationException(GeometryResources.InvalidOperationNullSegmentToMultipart);
            }

            try
            {
                Interop.Geometry.ConstructSegmentFromHandle(_handle, partIndex,
                                            beforeSegmentIndex, segmentHandle, startNewPart);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        /// <summary>
        /// Checks the indexes only against upper bounds. With 2 parts, partIndex 2 throws
        /// ArgumentOutOfRangeException and partIndex 1 passes. For a segment check, a part with 0
        /// segments throws InvalidOperationException, and with 3 segments segmentIndex 3 is out of
        /// range.
        /// </summary>
        private void CheckPartAndSegmentIndexForRemove(int partIndex,
                                            int segmentIndex = -1, bool checkPartOnly = true)
        {
            int pCount = 0;
            try
            {
                pCount = Interop.Geometry.GetCountOfParts(_handle);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }

            if (pCount == 0)
            {
                throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryHasNoParts);
            }
            if (partIndex >= pCount)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(GeometryResources.PartIndexOutOfRange, partIndex,  pCount));
            }

            // Removing a whole part needs no segment check, so the method stops once the part
            // index is known to be valid.
            if (checkPartOnly)
            {
                return;
            }

            int sCount;
            try
            {
                sCount = Interop.Geometry.GetCountOfSegments(_handle, partIndex);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }

            if (sCount == 0)
            {
                throw new InvalidOperationException(string.Format(
                       GeometryResources.InvalidOperationGeometryHasNoSegmentsForPart, partIndex));
            }
            if (segmentIndex >= sCount)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(GeometryResources.SegmentIndexOutOfRange, segmentIndex, sCount, partIndex));
            }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Wraps each input multipart in a temporary Polyline or Polygon builder, gathers their
        /// handles, and adds all of them as paths in one native call. The finally block disposes
        /// every temporary builder that was created.
        /// </summary>
        protected void ConstructParts<G>(IEnumerable<Multipart> parts, GeometryType geometryType, 
                                                bool validateThread, bool setSpatialReference)
                                                        where G : Multipart
        {
            if (parts == null) { throw new ArgumentNullException(); }

            InitializeHandle(validateThread);

            if (setSpatialReference)
            {
                base.SetSpatialReference(null, parts);
            }

            int count = parts.Count();
            IntPtr[] handles = new IntPtr[count];

            MultipartBuilder<G>[] multipartBuilders = new MultipartBuilder<G>[count];
            int i = 0;
            try
            {
                foreach (var part in parts)
                {
                    MultipartBuilder<G> multipartBuilder = null;
                    // The builder type is chosen from geometryType, not from each part's runtime
                    // type. The cast to Polyline or Polygon therefore has to match what the parts
                    // really are.
                    if (geometryType == GeometryType.Polyline)
                    {
                        multipartBuilder = new PolylineBuilder((Polyline)part, validateThread) as MultipartBuilder<G>;
                    }
                    else if (geometryType == GeometryType.Polygon)
                    {
                        multipartBuilder = new PolygonBuilder((Polygon)part, validateThread) as MultipartBuilder<G>;
                    }
                    else
                    {
                        // Any geometryType other than Polyline or Polygon throws before any handle
                        // reaches the native call, and builders already made are still disposed in
                        // the finally block.
                        throw new ArgumentException(GeometryResources.GeometryWrongType);
                    }

                    multipartBuilders[i] = multipartBuilder;
                    handles[i++] = multipartBuilder.Handle;
                }

                Interop.Geometry.ConstructPathsWithMultiparts(_handle, handles);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
            finally
            {
                foreach (MultipartBuilder<G> mb in multipartBuilders)
                {
                    if (mb != null) { mb.Dispose(); }
                }
            }
        }

        #endregion

    }
}
