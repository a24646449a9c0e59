using System;
using System.ComponentModel;
using System.Windows.Media.Media3D;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// Construcs an EllipticArc.
    /// </summary>
    public sealed class EllipticArcBuilder : SegmentBuilder
    {
        #region Construct
        /// <summary>
        /// Construct the EllipticArc.
        /// </summary>
        /// <param name="ellipticArc">The EllipticArc to make changes on.</param>
        public EllipticArcBuilder(EllipticArcSegment ellipticArc)
            : this(ellipticArc, true)
        {
        }

        /// <summary>
        /// Defines the arc by three points: the start point, end point, and
        /// an interior point. The arc is clipped by the end points, if necessary.
        /// </summary>
        /// <param name="startPt">The starting point of the arc.</param>
        /// <param name="endPt">The end point of the arc.</param>
        /// <param name="interiorPt">The interior point of the arc.</param>
        public EllipticArcBuilder(MapPoint startPt, MapPoint endPt, Coordinate2D interiorPt)
        {
            // interiorPt is a Coordinate2D value and cannot be null, so only the two map points
            // are checked.
            if (startPt == null || endPt == null)
                throw new ArgumentNullException();

            _circular = true;

            Construct();

            // Check the spatial reference
            var spatialReference = Internal.Utilities.CheckForEqualSpatialReferences(startPt, endPt);

            // With no spatial reference the construction runs with a zero XY tolerance.
            double xyTol = spatialReference == null ? 0 : spatialReference.XYTolerance;

            try
            {
                // false in this position means the third point is the centre (see the centre-point
                // constructor). Here it is true, so the third point is read as a point on the arc.
                Internal.Interop.EllipticArc.ConstructCircularArc(_handle, startPt, endPt, interiorPt, true, true, xyTol);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }

            // The reference is stored last, after the arc has been built, so a construction
            // failure throws before the builder holds one.
            SpatialReference = spatialReference;
        }

        /// <summary>
        /// Defines the arc using the arc's center.
        /// </summary>
        /// <param name="startPt">The Start Point</param>
        /// <param name="endPt">The end point.</param>
        /// <param name="centerPt">The center point of the arc.</param>
        /// <param name="orientation">Counterclockwise or clockwise.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        public EllipticArcBuilder(MapPoint startPt, MapPoint endPt, Coordinate2D centerPt, esriArcOrientation orientation, SpatialReference spatialReference = null)
            : this(startPt, endPt, centerPt, orientation, true, ref spatialReference)
        {
            // The chained internal constructor may have replaced a null spatialReference with the
            // points' shared reference. This stores the resolved value, not the argument as
            // passed.
            SpatialReference = spatialReference;
        }

        /// <summary>
        /// Defines the arc as a chord with a bearing and radius.
        /// </summary>
        /// <param name="startPt">The Start Point</param>
        /// <param name="chordLength">The chord length.</param>
        /// <param name="chordBearing">The chord bearing.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="orientation">Counterclockwise or clockwise.</param>
        /// <param name="minorOrMajor">Minor or major part of the arc.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        public EllipticArcBuilder(MapPoint startPt, double chordLength, double chordBearing, double radius, esriArcOrientation orientation, MinorOrMajor minorOrMajor, SpatialReference spatialReference = null)
            : this(startPt, chordLength, chordBearing, radius, orientation, minorOrMajor, true, ref spatialReference)
        {
            // spatialReference now holds the start point's reference if none was supplied.
            SpatialReference = spatialReference;
        }

        /// <summary>
        /// Defines an arc as a chord and arc length.
        /// </summary>
        /// <param name="startPt">The Start Point</param>
        /// <param name="chordLength">The chord length.</param>
        /// <param name="chordBearing">The chord bearing.</param>
        /// <param name="arcLength">The arc length.</param>
        /// <param name="orientation">Counterclockwise or clockwise.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        public EllipticArcBuilder(MapPoint startPt, double chordLength, double chordBearing, double arcLength, esriArcOrientation orientation, SpatialReference spatialReference = null)
            : this(startPt, chordLength, chordBearing, arcLength, orientation, true, ref spatialReference)
        {
            SpatialReference = spatialReference;
        }

        /// <summary>
        /// Defines a circular arc as an arc from a start point to a central angle.
        /// </summary>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="centralAngle">The central angle of the arc.</param>
        /// <param name="centerPt">The center point.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        public EllipticArcBuilder(double startAngle, double centralAngle, Coordinate2D centerPt, double radius, SpatialReference spatialReference = null)
            : this(startAngle, centralAngle, centerPt, radius, spatialReference, true, true)
        {

        }

        /// <summary>
        /// Defines a circular arc as the fillet of two segments.
        /// </summary>
        /// <param name="segment1">The first segment.</param>
        /// <param name="segment2">The second segment.</param>
        /// <param name="radius">The radius of the circular arc.</param>
        /// <param name="hintPoint">the arc is constructed on the left or right side of the two segments, which in turn determines the direction along each of the segments.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        public EllipticArcBuilder(Segment segment1, Segment segment2, double radius, Coordinate2D hintPoint, SpatialReference spatialReference = null)
            : this(segment1, segment2, radius, hintPoint, spatialReference, true, true)
        {

        }

        /// <summary>
        /// Defines the circle by the center point and the radius.
        /// </summary>
        /// <param name="centerPt">The center point.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="orientation">Orientation of the arc is set as counterclockwise or clockwise.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        public EllipticArcBuilder(Coordinate2D centerPt, double radius, esriArcOrientation orientation, SpatialReference spatialReference = null)
            : this(centerPt, radius, orientation, spatialReference, true, true)
        {

        }

        /// <summary>
        /// Defines the circle by the center point and the radius, with the orientation given as an <see cref="ArcOrientation"/>.
        /// </summary>
        public EllipticArcBuilder(Coordinate2D centerPt, double radius, ArcOrientation orientation, SpatialReference spatialReference = null)
            : this(centerPt, radius, (esriArcOrientation)orientation, spatialReference, true, true)
        {
        }

        /// <summary>
        /// Defines an elliptic arc by the ellipse's rotation angle, semi-major axis and ratio of minor axis. 
        /// The ellipse is oriented with its major axis at the specified angle. 
        /// </summary>
        /// <param name="centerPt">The center point.</param>
        /// <param name="rotationAngle">The rotation angle.</param>
        /// <param name="semiMajorAxis">The semi-major axis.</param>
        /// <param name="minorMajorRatio">The minor-major ratio.</param>
        /// <param name="orientation">Orientation of the arc is set as counterclockwise or clockwise.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        public EllipticArcBuilder(Coordinate2D centerPt, double rotationAngle, double semiMajorAxis, double minorMajorRatio, esriArcOrientation orientation, SpatialReference spatialReference = null)
            : this(centerPt, rotationAngle, semiMajorAxis, minorMajorRatio, orientation, spatialReference, true, true)
        {

        }

        /// <summary>
        /// Defines an elliptic arc by the center point, start angle, central angle, the rotation angle, semi-major axis and ratio of minor axis. 
        /// The ellipse is oriented with its major axis at the specified angle. 
        /// </summary>
        /// <param name="centerPt">The center point.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="centralAngle">The central angle.</param>
        /// <param name="rotationAngle">The rotation angle.</param>
        /// <param name="semiMajorAxis">The semi-major axis.</param>
        /// <param name="minorMajorRatio">The minor-major ratio.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        public EllipticArcBuilder(Coordinate2D centerPt, double startAngle, double centralAngle, double rotationAngle, double semiMajorAxis, double minorMajorRatio, SpatialReference spatialReference = null)
            : this(centerPt, startAngle, centralAngle, rotationAngle, semiMajorAxis, minorMajorRatio, spatialReference, true, true)
        {

        }

        /// <summary>
        /// Defines an arc as the start of a segment along a target segment's tangent.
        /// </summary>
        /// <param name="tangentSegment">The target segment.</param>
        /// <param name="atStart">A flag to check if the arc's end point is at the start of the target segment or its end point.</param>
        /// <param name="orientation">The arc orientation: clockwise or counterclockwise.</param>
        /// <param name="radius">The arc's radius.</param>
        /// <param name="arcLength">The length of the arc.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        public EllipticArcBuilder(Segment tangentSegment, bool atStart, esriArcOrientation orientation, double radius, double arcLength, SpatialReference spatialReference = null)
        {
            // Only tangentSegment can be null; the other arguments are value types.
            if (tangentSegment == null)
                throw new ArgumentNullException();

            // Zero and negative lengths are both rejected before any handle is created.
            if (radius <= 0 || arcLength <= 0)
                throw new ArgumentException(GeometryResources.InvalidDistance);

            _circular = true;

            Construct();

            double xyTol = spatialReference == null ? 0.0 : spatialReference.XYTolerance;

            try
            {
                // The tangent segment is passed as its end coordinates plus its shape buffer, so
                // its spatial reference plays no part. Only the tolerance from spatialReference
                // does.
                Internal.Interop.EllipticArc.ConstructTangentRadiusArc(_handle, tangentSegment.StartCoordinate, tangentSegment.EndCoordinate, tangentSegment.ShapeBuffer, atStart, orientation == esriArcOrientation.esriArcCounterClockwise, radius, arcLength, xyTol);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }

            // spatialReference may be null, and the builder then has no reference. The static
            // factory's ToSegment() inherits that null.
            SpatialReference = spatialReference;
        }

        #endregion Construct

        #region Static methods
        /// <summary>
        /// This function clones a EllipticArcSegment object, thereby returning the caller with a separate copy.
        /// </summary>
        /// <param name="ellipticArc">The geometry to be copies.</param>
        /// <param name="spatialReference">The spatial reference to use on the new geometry.</param>
        /// <returns>The cloned geometry.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static EllipticArcSegment CreateEllipticArcSegment(EllipticArcSegment ellipticArc, SpatialReference spatialReference = null)
        {
            if (ellipticArc == null)
                throw new ArgumentNullException();

            // An explicit spatialReference wins; otherwise the copy keeps the source segment's
            // reference.
            var sr = spatialReference ?? ellipticArc.SpatialReference;

            int size = ellipticArc.ShapeBuffer.Length;

            // The shape bytes are copied, so the new segment does not share its buffer array with
            // the source.
            byte[] bytes = new byte[size];
            Buffer.BlockCopy(ellipticArc.ShapeBuffer, 0, bytes, 0, size);

            // IsCircular is carried over, so the copy decodes its buffer the same way as the
            // original.
            return new EllipticArcSegment(ellipticArc.StartPoint, ellipticArc.EndPoint, sr, bytes, ellipticArc.IsCircular);
        }

        /// <summary>
        /// Defines the arc by three points: the start point, end point, and
        /// an interior point. The arc is clipped by the end points, if necessary.
        /// </summary>
        /// <param name="startPt">The starting point of the arc.</param>
        /// <param name="endPt">The end point of the arc.</param>
        /// <param name="interiorPt">The interior point of the arc.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        /// <returns>EllipticArcSegment</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static EllipticArcSegment CreateEllipticArcSegment(MapPoint startPt, MapPoint endPt, Coordinate2D interiorPt, SpatialReference spatialReference = null)
        {
            // spatialReference is passed by ref and may be filled from the points. The resolved
            // value is then what ToSegment receives.
            using (var ellipticArcBuilder = new EllipticArcBuilder(startPt, endPt, interiorPt, false, ref spatialReference))
            {
                return ellipticArcBuilder.ToSegment(spatialReference);
            }
        }

        /// <summary>
        /// Defines the arc using the arc's center.
        /// </summary>
        /// <param name="startPt">The Start Point</param>
        /// <param name="endPt">The end point.</param>
        /// <param name="centerPt">The center point of the arc.</param>
        /// <param name="orientation">Counterclockwise or clockwise.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        /// <returns>EllipticArcSegment</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static EllipticArcSegment CreateEllipticArcSegment(MapPoint startPt, MapPoint endPt, Coordinate2D centerPt, esriArcOrientation orientation, SpatialReference spatialReference = null)
        {
            using (var ellipticArcBuilder = new EllipticArcBuilder(startPt, endPt, centerPt, orientation, false, ref spatialReference))
            {
                return ellipticArcBuilder.ToSegment(spatialReference);
            }
        }

        /// <summary>
        /// Defines the arc as a chord with a bearing and radius.
        /// </summary>
        /// <param name="startPt">The Start Point</param>
        /// <param name="chordLength">The chord length.</param>
        /// <param name="chordBearing">The chord bearing.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="orientation">Counterclockwise or clockwise.</param>
        /// <param name="minorOrMajor">Minor or major part of the arc.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        /// <returns>EllipticArcSegment</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static EllipticArcSegment CreateEllipticArcSegment(MapPoint startPt, double chordLength, double chordBearing, double radius, esriArcOrientation orientation, MinorOrMajor minorOrMajor, SpatialReference spatialReference = null)
        {
            using (var ellipticArcBuilder = new EllipticArcBuilder(startPt, chordLength, chordBearing, radius, orientation, minorOrMajor, false, ref spatialReference))
            {
                return ellipticArcBuilder.ToSegment(spatialReference);
            }
        }

        /// <summary>
        /// Defines an arc as a chord and arc length.
        /// </summary>
        /// <param name="startPt">The Start Point</param>
        /// <param name="chordLength">The chord length.</param>
        /// <param name="chordBearing">The chord bearing.</param>
        /// <param name="arcLength">The arc length.</param>
        /// <param name="orientation">Counterclockwise or clockwise.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        /// <returns>EllipticArcSegment</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static EllipticArcSegment CreateEllipticArcSegment(MapPoint startPt, double chordLength, double chordBearing, double arcLength, esriArcOrientation orientation, SpatialReference spatialReference = null)
        {
            using (var ellipticArcBuilder = new EllipticArcBuilder(startPt, chordLength, chordBearing, arcLength, orientation, false, ref spatialReference))
            {
                return ellipticArcBuilder.ToSegment(spatialReference);
            }
        }

        /// <summary>
        /// Defines a circular arc as an arc from a start point to a central angle.
        /// </summary>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="centralAngle">The central angle of the arc.</param>
        /// <param name="centerPt">The center point.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        /// <returns>EllipticArcSegment</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static EllipticArcSegment CreateEllipticArcSegment(double startAngle, double centralAngle, Coordinate2D centerPt, double radius, SpatialReference spatialReference = null)
        {
            // Thread validation and storing the reference are both skipped, because the builder
            // lives only inside this using block and sr goes directly to ToSegment.
            using (var ellipticArcBuilder = new EllipticArcBuilder(startAngle, centralAngle, centerPt, radius, spatialReference, false, false))
            {
                return ellipticArcBuilder.ToSegment(spatialReference);
            }
        }

        /// <summary>
        /// Defines a circular arc as the fillet of two segments.
        /// </summary>
        /// <param name="segment1">The first segment.</param>
        /// <param name="segment2">The second segment.</param>
        /// <param name="radius">The radius of the circular arc.</param>
        /// <param name="hintPoint">the arc is constructed on the left or right side of the two segments, which in turn determines the direction along each of the segments.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        /// <returns>EllipticArcSegment</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static EllipticArcSegment CreateEllipticArcSegment(Segment segment1, Segment segment2, double radius, Coordinate2D hintPoint, SpatialReference spatialReference = null)
        {
            using (var ellipticArcBuilder = new EllipticArcBuilder(segment1, segment2, radius, hintPoint, spatialReference, false, false))
            {
                return ellipticArcBuilder.ToSegment(spatialReference);
            }
        }

        /// <summary>
        /// Defines the circle by the center point and the radius.
        /// </summary>
        /// <param name="centerPt">The center point.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="orientation">Orientation of the arc is set as counterclockwise or clockwise.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        /// <returns>EllipticArcSegment</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static EllipticArcSegment CreateEllipticArcSegment(Coordinate2D centerPt, double radius, esriArcOrientation orientation, SpatialReference spatialReference = null)
        {
            using (var ellipticArcBuilder = new EllipticArcBuilder(centerPt, radius, orientation, spatialReference, false, false))
            {
                return ellipticArcBuilder.ToSegment(spatialReference);
            }
        }

        /// <summary>
        /// Defines an elliptic arc by the ellipse's rotation angle, semi-major axis and ratio of minor axis. 
        /// The ellipse is oriented with its major axis at the specified angle. 
        /// </summary>
        /// <param name="centerPt">The center point.</param>
        /// <param name="rotationAngle">The rotation angle.</param>
        /// <param name="semiMajorAxis">The semi-major axis.</param>
        /// <param name="minorMajorRatio">The minor-major ratio.</param>
        /// <param name="orientation">Orientation of the arc is set as counterclockwise or clockwise.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        /// <returns>EllipticArcSegment</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static EllipticArcSegment CreateEllipticArcSegment(Coordinate2D centerPt, double rotationAngle, double semiMajorAxis, double minorMajorRatio, esriArcOrientation orientation, SpatialReference spatialReference = null)
        {
            using (var ellipticArcBuilder = new EllipticArcBuilder(centerPt, rotationAngle, semiMajorAxis, minorMajorRatio, orientation, spatialReference, false, false))
            {
                return ellipticArcBuilder.ToSegment(spatialReference);
            }
        }

        /// <summary>
        /// Defines an elliptic arc by the center point, start angle, central angle, the rotation angle, semi-major axis and ratio of minor axis. 
        /// The ellipse is oriented with its major axis at the specified angle. 
        /// </summary>
        /// <param name="centerPt">The center point.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="centralAngle">The central angle.</param>
        /// <param name="rotationAngle">The rotation angle.</param>
        /// <param name="semiMajorAxis">The semi-major axis.</param>
        /// <param name="minorMajorRatio">The minor-major ratio.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        /// <returns>EllipticArcSegment</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static EllipticArcSegment CreateEllipticArcSegment(Coordinate2D centerPt, double startAngle, double centralAngle, double rotationAngle, double semiMajorAxis, double minorMajorRatio, SpatialReference spatialReference = null)
        {
            using (var ellipticArcBuilder = new EllipticArcBuilder(centerPt, startAngle, centralAngle, rotationAngle, semiMajorAxis, minorMajorRatio, spatialReference, false, false))
            {
                return ellipticArcBuilder.ToSegment(spatialReference);
            }
        }

        /// <summary>
        /// Defines an arc as the start of a segment along a target segment's tangent.
        /// </summary>
        /// <param name="tangentSegment">The target segment.</param>
        /// <param name="atStart">A flag to check if the arc's end point is at the start of the target segment or its end point.</param>
        /// <param name="orientation">The arc orientation: clockwise or counterclockwise.</param>
        /// <param name="radius">The arc's radius.</param>
        /// <param name="arcLength">The length of the arc.</param>
        /// <param name="spatialReference">The spatial reference.</param>
        /// <returns>EllipticArcSegment</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static EllipticArcSegment CreateEllipticArcSegment(Segment tangentSegment, bool atStart, esriArcOrientation orientation, double radius, double arcLength, SpatialReference spatialReference = null)
        {
            // This is the only factory that goes through a public constructor. Thread validation
            // therefore applies, and ToSegment() uses the SpatialReference that constructor
            // stored.
            using (var ellipticArcBuilder = new EllipticArcBuilder(tangentSegment, atStart, orientation, radius, arcLength, spatialReference))
            {
                return ellipticArcBuilder.ToSegment();
            }
        }

        #endregion Static methods

        #region Properties

        /// <summary>
        /// Gets or sets the arc's start point.
        /// </summary>
        public MapPoint StartPoint
        {
            get
            {
                // Checked before the handle is touched. The same check opens every accessor and
                // method that uses _handle.
                ValidateGeometryCall();

                Internal.Geometry.Coordinate startPoint;

                try
                {
                    startPoint = Internal.Interop.EllipticArc.GetStartPointFromHandle(_handle);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }

                // The returned point takes the builder's spatial reference, not the one the point
                // was set with.
                return startPoint.ToMapPoint(SpatialReference);
            }
            set
            {
                ValidateGeometryCall();

                if (value == null)
                    throw new ArgumentNullException();

                // Only the coordinate is used; the spatial reference of the incoming point is
                // ignored.
                Internal.Geometry.Coordinate startPt = value.Coordinate;

                try
                {
                    Internal.Interop.EllipticArc.SetStartPoint(_handle, startPt);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the arc's end point.
        /// </summary>
        public MapPoint EndPoint
        {
            get
            {
                ValidateGeometryCall();

                Internal.Geometry.Coordinate endPt;

                try
                {
                    endPt = Internal.Interop.EllipticArc.GetEndPointFromHandle(_handle);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }

                return endPt.ToMapPoint(SpatialReference);
            }
            set
            {
                ValidateGeometryCall();

                if (value == null)
                    throw new ArgumentNullException();

                Internal.Geometry.Coordinate endPt = value.Coordinate;

                try
                {
                    Internal.Interop.EllipticArc.SetEndPoint(_handle, endPt);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the arc's center point.
        /// </summary>
        public Coordinate2D CenterPoint
        {
            get
            {
                ValidateGeometryCall();

                Internal.Geometry.Coordinate centerPt;

                try
                {
                    centerPt = Internal.Interop.EllipticArc.GetCenterPointFromHandle(_handle);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }

                // The centre is returned as a bare 2D coordinate with no spatial reference, unlike
                // StartPoint and EndPoint.
                return (Coordinate2D)centerPt;
            }
            set
            {
                ValidateGeometryCall();

                try
                {
                    Internal.Interop.EllipticArc.SetCenterPoint(_handle, value);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }
            }
        }

        /// <summary>
        /// The start angle in degrees positive east using a Cartesian mathematical coordinate system, regardless of data linear units.
        /// </summary>
        public double StartAngle
        {
            get
            {
                ValidateGeometryCall();
                try
                {
                    return Internal.Interop.EllipticArc.GetStartAngleFromHandle(_handle);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }
            }
            set
            {
                ValidateGeometryCall();
                try
                {
                    Internal.Interop.EllipticArc.SetStartAngle(_handle, value);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }

            }
        }

        /// <summary>
        /// The end angle in degrees positive east using a Cartesian mathematical coordinate system, regardless of data linear units.
        /// </summary>
        public double EndAngle
        {
            get
            {
                ValidateGeometryCall();
                try
                {
                    return Internal.Interop.EllipticArc.GetEndAngleFromHandle(_handle);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }
            }
            set
            {
                ValidateGeometryCall();
                try
                {
                    Internal.Interop.EllipticArc.SetEndAngle(_handle, value);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }

            }
        }

        /// <summary>
        /// The central angle of the circular arc.
        /// </summary>
        public double CentralAngle
        {
            get
            {
                ValidateGeometryCall();
                try
                {
                    return Internal.Interop.EllipticArc.GetCentralAngleFromHandle(_handle);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }
            }
            set
            {
                ValidateGeometryCall();
                try
                {
                    Internal.Interop.EllipticArc.SetCentralAngle(_handle, value);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }
            }
        }

        /// <summary>
        /// The rotation angle of the arc's semi major axis.
        /// </summary>
        public double RotationAngle
        {
            get
            {
                ValidateGeometryCall();
                try
                {
                    return Internal.Interop.EllipticArc.GetRotationAngleFromHandle(_handle);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }
            }
            set
            {
                ValidateGeometryCall();
                try
                {
                    Internal.Interop.EllipticArc.SetRotationAngle(_handle, value);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }

            }
        }

        /// <summary>
        /// Gets if the arc's orientation is counterclockwise or clockwise.
        /// </summary>
        public esriArcOrientation Orientation
        {
            get
            {
                ValidateGeometryCall();
                bool ccw;
                try
                {
                    ccw = Internal.Interop.EllipticArc.IsCounterClockwiseFromHandle(_handle);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }

                // Any value other than counterclockwise from the interop call is reported as
                // clockwise. There is no setter; orientation is fixed by the constructor.
                return ccw ? esriArcOrientation.esriArcCounterClockwise : esriArcOrientation.esriArcClockwise;
            }
        }

        /// <summary>
        /// Gets if the arc is circular.
        /// </summary>
        public bool IsCircular
        {
            get
            {
                ValidateGeometryCall();
                try
                {
                    return Internal.Interop.EllipticArc.IsCircular(_handle);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }
            }
        }

        /// <summary>
        /// Gets if the arc is a minor arc.
        /// </summary>
        public bool IsMinor
        {
            get
            {
                ValidateGeometryCall();
                try
                {
                    return Internal.Interop.EllipticArc.IsMinorFromHandle(_handle);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw GeometryExceptionTranslator.TranslateException(ex);
                }
            }
        }
        #endregion Properties

        #region Getters and Setters

        /// <summary>
        /// Get the arc's semi-major and semi-minor axes.
        /// </summary>
        /// <param name="semiMajorAxis">The Semi-Major axis.</param>
        /// <param name="semiMinorAxis">The Semi-Minor axis.</param>
        public void GetAxes(out double semiMajorAxis, out double semiMinorAxis)
        {
            ValidateGeometryCall();
            try
            {
                Internal.Interop.EllipticArc.GetAxesFromHandle(_handle, out semiMajorAxis, out semiMinorAxis);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }
        }

        /// <summary>
        /// Set the arc's Axes - SemiMajor and SemiMinor.
        /// </summary>
        /// <param name="semiMajorAxis">The semi-major axis.</param>
        /// <param name="semiMinorAxis">The semi-minor axis.</param>
        public void SetAxes(double semiMajorAxis, double semiMinorAxis)
        {
            ValidateGeometryCall();
            try
            {
                Internal.Interop.EllipticArc.SetAxes(_handle, semiMajorAxis, semiMinorAxis);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }
        }

        /// <summary>
        /// Sets the radius.
        /// </summary>
        /// <param name="radius">The radius.</param>
        public void SetRadius(double radius)
        {
            ValidateGeometryCall();
            try
            {
                // A circle is an ellipse with equal axes, so both are set to the radius.
                Internal.Interop.EllipticArc.SetAxes(_handle, radius, radius);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }
        }

        /// <summary>
        /// Get all of the ellipse's coordinates.
        /// </summary>
        /// <param name="centerPt">The center point.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="centralAngle">The central angle.</param>
        /// <param name="rotationAngle">The rotation angle.</param>
        /// <param name="semiMajorAxis">The semi-major axis.</param>
        /// <param name="semiMinorAxis">The semi-minor axis.</param>
        public void QueryCoords(out Coordinate2D centerPt, out double startAngle, out double centralAngle, out double rotationAngle, out double semiMajorAxis, out double semiMinorAxis)
        {
            ValidateGeometryCall();

            double semiMinorMajorRatio;
            Internal.Geometry.Coordinate center;

            try
            {
                Internal.Interop.EllipticArc.QueryCoordsFromHandle(_handle, out center, out startAngle, out centralAngle, out rotationAngle, out semiMajorAxis, out semiMinorMajorRatio);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }

            centerPt = (Coordinate2D)center;
            // The interop call returns a minor/major ratio, not an axis length, so the minor axis
            // is derived here. For example, a semi-major axis of 10 with a ratio of 0.5 gives 5.
            semiMinorAxis = semiMajorAxis * semiMinorMajorRatio;
        }

        /// <summary>
        /// Set all of the ellipse's coordinates.
        /// </summary>
        /// <param name="centerPt">The center point.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="centralAngle">The central angle.</param>
        /// <param name="rotationAngle">The rotation angle.</param>
        /// <param name="semiMajorAxis">The semi-major axis.</param>
        /// <param name="semiMinorAxis">The semi-minor axis.</param>
        public void SetCoords(Coordinate2D centerPt, double startAngle, double centralAngle, double rotationAngle, double semiMajorAxis, double semiMinorAxis)
        {
            ValidateGeometryCall();

            try
            {
                // This takes the semi-minor axis as a length, unlike the ellipse constructors,
                // which take a minor/major ratio.
                Internal.Interop.EllipticArc.SetCoords(_handle, centerPt, startAngle, centralAngle, rotationAngle, semiMajorAxis, semiMinorAxis);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }
        }

        /// <summary>
        /// Set all of the circular arc's coordinates.
        /// </summary>
        /// <param name="centerPt">The center point.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="centralAngle">The central angle.</param>
        /// <param name="radius">The radius of the circular arc.</param>
        public void SetCoords(Coordinate2D centerPt,  double startAngle, double centralAngle, double radius)
        {
            ValidateGeometryCall();

            try
            {
                // The circular form is written as an ellipse with rotation 0 and both axes equal
                // to the radius.
                Internal.Interop.EllipticArc.SetCoords(_handle, centerPt, startAngle, centralAngle, 0, radius, radius);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }
        }

        /// <summary>
        /// Get the range of valid radii for a fillet arc between two segments
        /// </summary>
        /// <param name="segment1">The first segment.</param>
        /// <param name="segment2">The second segment.</param>
        /// <param name="hintPoint">The hint point.</param>
        /// <returns>The Tuple of the min and max radii.</returns>
        public static Tuple<double, double> QueryFilletRadiusRange(Segment segment1, Segment segment2, Coordinate2D hintPoint)
        {
            if (segment1 == null || segment2 == null)
                throw new ArgumentNullException();

            // Both radii are 0 until the interop call fills them. A COM failure throws instead of
            // returning these zeros.
            double maxRadius = 0, minRadius = 0;
            try
            {
                Internal.Interop.EllipticArc.QueryFilletRadiusRange(segment1.StartCoordinate, segment1.EndCoordinate, segment1.ShapeBuffer, segment2.StartCoordinate, segment2.EndCoordinate, segment2.ShapeBuffer, hintPoint, out minRadius, out maxRadius);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }

            // The tuple is ordered (min, max): Item1 is the smallest valid radius and Item2 the
            // largest.
            return Tuple.Create(minRadius, maxRadius);
        }
        #endregion GettersAndSetters

        #region ToSegment
        /// <summary>
        /// This function takes the data from a SegmentBuilder and creates a Segment from the data.
        /// </summary> 
        /// <returns>EllipticArcSegment</returns>
        public EllipticArcSegment ToSegment()
        {
            // Uses the reference stored on the builder. That reference is null if the builder was
            // made through an internal constructor with setSR false.
            return ToSegment(SpatialReference);
        }
        #endregion

        #region Internal
        internal bool Circular
        {
            // This reports the flag the builder was created or attached with. IsCircular asks the
            // handle instead.
            get { return _circular; }
        }

        internal override SegmentBuilderType SegmentBuilderType
        {
            get { return SegmentBuilderType.EllipticArc; }
        }

        /// <summary>
        /// circular defaults to false, so a circular handle attached without passing true would be
        /// treated as elliptic. That affects GetCLSID and the Circular flag passed to ToSegment.
        /// </summary>
        internal void Attach(IntPtr handle, bool circular = false)
        {
            _circular = circular;
            base.Attach(handle);
        }

        private bool _circular;

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected override Guid GetCLSID()
        {
            // The class id depends on _circular. Every constructor therefore sets _circular before
            // it initialises the handle, and the two elliptic constructors leave it false on
            // purpose. Reordering those steps would give the wrong kind of handle.
            return _circular ?
                new Guid("CD3A614E-BC4B-11d0-8303-0000f8034032") :
                new Guid("E54925BB-16D9-11D2-AA7A-00C04FA37BA4");
        }

        /// <summary>
        /// Creates no handle. Attach is what gives this instance one.
        /// </summary>
        internal EllipticArcBuilder()
        { }

        /// <summary>
        /// Unlike the public constructors, this one fills the caller's sr through ref when the
        /// caller gave none. The static factory then passes that resolved reference to ToSegment.
        /// It never sets SpatialReference on the builder itself.
        /// </summary>
        internal EllipticArcBuilder(MapPoint startPt, MapPoint endPt, Coordinate2D interiorPt, bool validateThread, ref SpatialReference sr)
        {
            if (startPt == null || endPt == null)
                throw new ArgumentNullException();

            _circular = true;

            InitializeHandle(validateThread);

            // Check the spatial reference, if the user didn't supply one, get
            // the Spatial Reference from one of the points passed in.
            // If they are both null, CheckForEqualSpatialReferences will return null
            // as well.
            if (sr == null)
                sr = Internal.Utilities.CheckForEqualSpatialReferences(startPt.SpatialReference, endPt.SpatialReference);

            double xyTol = sr == null ? 0 : sr.XYTolerance;

            try
            {
                Internal.Interop.EllipticArc.ConstructCircularArc(_handle, startPt, endPt, interiorPt, true, true, xyTol);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }
        }

        internal EllipticArcBuilder(MapPoint startPt, MapPoint endPt, Coordinate2D centerPt, esriArcOrientation orientation, bool validateThread, ref SpatialReference sr)
        {
            if (startPt == null || endPt == null)
                throw new ArgumentNullException();

            // Set before InitializeHandle because GetCLSID reads it.
            _circular = true;

            InitializeHandle(validateThread);

            // Check the spatial reference, if the user didn't supply one, get
            // the Spatial Reference from one of the points passed in.
            // If they are both null, CheckForEqualSpatialReferences will return null
            // as well.
            if (sr == null)
                sr = Internal.Utilities.CheckForEqualSpatialReferences(startPt.SpatialReference, endPt.SpatialReference);

            double xyTol = sr == null ? 0 : sr.XYTolerance;

            bool ccw = orientation == esriArcOrientation.esriArcCounterClockwise;

            try
            {
                // false marks centerPt as the arc's centre rather than an interior point, and ccw
                // carries the orientation.
                Internal.Interop.EllipticArc.ConstructCircularArc(_handle, startPt, endPt, centerPt, false, ccw, xyTol);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }
        }

        internal EllipticArcBuilder(MapPoint startPt, double chordLength, double chordBearing, double radius, esriArcOrientation orientation, MinorOrMajor minorOrMajor, bool validateThread, ref SpatialReference sr)
        {
            if (startPt == null)
                throw new ArgumentNullException();

            _circular = true;

            InitializeHandle(validateThread);

            // Check the spatial reference, if the user didn't supply one, get
            // the Spatial Reference from the start point passed in.
            if (sr == null)
                sr = startPt.SpatialReference;

            // The bearing-based constructors take a missing reference from startPt only, since
            // there is no second point to compare against.
            double xyTol = sr == null ? 0 : sr.XYTolerance;

            try
            {
                // The enums become booleans here: counterclockwise maps to true, and Minor maps to
                // true.
                Internal.Interop.EllipticArc.ConstructBearingRadiusChord(_handle, startPt, chordLength, chordBearing, radius, orientation == esriArcOrientation.esriArcCounterClockwise, minorOrMajor == MinorOrMajor.Minor, xyTol);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }
        }

        internal EllipticArcBuilder(MapPoint startPt, double chordLength, double chordBearing, double arcLength, esriArcOrientation orientation, bool validateThread, ref SpatialReference sr)
        {
            if (startPt == null)
                throw new ArgumentNullException();

            _circular = true;

            InitializeHandle(validateThread);

            // Check the spatial reference, if the user didn't supply one, get
            // the Spatial Reference from the start point passed in.
            if (sr == null)
                sr = startPt.SpatialReference;

            double xyTol = sr == null ? 0 : sr.XYTolerance;

            try
            {
                Internal.Interop.EllipticArc.ConstructBearingChordArc(_handle, startPt, chordLength, chordBearing, arcLength, orientation == esriArcOrientation.esriArcCounterClockwise, xyTol);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }
        }

        /// <summary>
        /// setSR is true on the public path, which keeps the reference on the builder. The static
        /// factories pass false and hand sr straight to ToSegment instead. validateThread is false
        /// only on that factory path.
        /// </summary>
        internal EllipticArcBuilder(double startAngle, double centralAngle, Coordinate2D centerPt, double radius, SpatialReference sr, bool setSR, bool validateThread)
        {
            _circular = true;

            InitializeHandle(validateThread);

            double xyTol = sr == null ? 0 : sr.XYTolerance;

            try
            {
                Internal.Interop.EllipticArc.ConstructCircularArcByAngle(_handle, centerPt, startAngle, centralAngle, radius, xyTol);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }

            // Set only after a successful construction, so a failed interop call leaves no
            // reference on the builder.
            if (setSR)
                SpatialReference = sr;
        }

        internal EllipticArcBuilder(Segment segment1, Segment segment2, double radius, Coordinate2D hintPoint, SpatialReference sr, bool setSR, bool validateThread)
        {
            if (segment1 == null || segment2 == null)
                throw new ArgumentNullException();

            _circular = true;

            InitializeHandle(validateThread);

            double xyTol = sr == null ? 0 : sr.XYTolerance;

            try
            {
                // Each segment goes in as start, end and shape buffer. Their own spatial
                // references are not consulted; the tolerance comes from sr alone.
                Internal.Interop.EllipticArc.ConstructFilletRadius(_handle, segment1.StartCoordinate, segment1.EndCoordinate, segment1.ShapeBuffer, segment2.StartCoordinate, segment2.EndCoordinate, segment2.ShapeBuffer, radius, hintPoint, xyTol);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }

            if (setSR)
                SpatialReference = sr;
        }

        internal EllipticArcBuilder(Coordinate2D centerPt, double radius, esriArcOrientation orientation, SpatialReference sr, bool setSR, bool validateThread)
        {
            _circular = true;

            InitializeHandle(validateThread);

            double xyTol = sr == null ? 0 : sr.XYTolerance;

            bool ccw = orientation == esriArcOrientation.esriArcCounterClockwise;

            try
            {
                Internal.Interop.EllipticArc.ConstructCircle(_handle, centerPt, radius, ccw, xyTol);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }

            if (setSR)
                SpatialReference = sr;
        }

        internal EllipticArcBuilder(Coordinate2D centerPt, double rotationAngle, double semiMajorAxis, double minorMajorRatio, esriArcOrientation orientation, SpatialReference sr, bool setSR, bool validateThread)
        {
            // _circular is deliberately left at its default false, so GetCLSID returns the
            // elliptic class id. Setting it true here would make a circular handle for an ellipse.
            InitializeHandle(validateThread);

            double xyTol = sr == null ? 0 : sr.XYTolerance;

            bool ccw = orientation == esriArcOrientation.esriArcCounterClockwise;

            try
            {
                Internal.Interop.EllipticArc.ConstructEllipse(_handle, centerPt, rotationAngle, semiMajorAxis, minorMajorRatio, ccw, xyTol);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }

            if (setSR)
                SpatialReference = sr;
        }

        internal EllipticArcBuilder(Coordinate2D centerPt, double startAngle, double centralAngle, double rotationAngle, double semiMajorAxis, double minorMajorRatio, SpatialReference sr, bool setSR, bool validateThread)
        {
            // As with the ellipse constructor, _circular stays false so the elliptic class id is
            // used.
            InitializeHandle(validateThread);

            double xyTol = sr == null ? 0 : sr.XYTolerance;

            try
            {
                Internal.Interop.EllipticArc.ConstructEllipticArcByAngle(_handle, centerPt, startAngle, centralAngle, rotationAngle, semiMajorAxis, minorMajorRatio, xyTol);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }

            if (setSR)
                SpatialReference = sr;
        }

        internal EllipticArcBuilder(EllipticArcSegment ellipticArc, bool validateThread)
        {
            if (ellipticArc == null)
                throw new ArgumentNullException();

            // The kind of handle follows the source segment. It must be known before
            // InitializeHandle and before the buffer loader below is chosen.
            _circular = ellipticArc.IsCircular;

            InitializeHandle(validateThread);

            var sr = ellipticArc.SpatialReference;
            double xyTol = sr == null ? 0 : sr.XYTolerance;

            try
            {
                // A circular buffer must go to the circular loader and an elliptic buffer to the
                // elliptic one. The choice rests on the _circular value copied from the segment
                // above.
                if (_circular)
                    Internal.Interop.EllipticArc.CircularArcBufferToHandle(_handle, ellipticArc.StartPoint, ellipticArc.EndPoint, ellipticArc.ShapeBuffer, xyTol);
                else
                    Internal.Interop.EllipticArc.EllipticArcBufferToHandle(_handle, ellipticArc.StartPoint, ellipticArc.EndPoint, ellipticArc.ShapeBuffer, xyTol);

            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }

            // The builder keeps the source segment's reference, the same one that supplied the
            // tolerance above.
            SpatialReference = sr;
        }

        /// <summary>
        /// The segment is built from the handle's current state, so later edits to the builder do
        /// not affect a segment already returned.
        /// </summary>
        internal EllipticArcSegment ToSegment(SpatialReference sr)
        {
            ValidateGeometryCall();
            Internal.Geometry.Coordinate startPt, endPt;
            byte[] buffer = null;

            try
            {
                // The start and end points come back from the same call as the buffer, so all
                // three describe one state of the handle.
                buffer = Internal.Interop.Segment.SegmentBufferFromHandle(_handle, out startPt, out endPt);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }

            // The end points are built with no spatial reference; the segment gets sr separately,
            // so the reference passed here is the only one the result carries.
            return new EllipticArcSegment(startPt.ToMapPoint(null), endPt.ToMapPoint(null), sr, buffer, _circular);
        }
        #endregion
    }
}
