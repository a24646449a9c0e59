/*
 * Defines a WPF shape that draws an elliptical pie slice for a turn type between two azimuths,
 * measured in degrees from screen-up toward +X and mirrored for turns drawn on the -X side.
 * TurnType, MinAzimuth and MaxAzimuth are dependency properties. The two azimuths are coerced into
 * the fixed ranges 0–90 and 90–180, and any change to them asks the adorner layer to update, so
 * adorners that read QueryVertexes redraw at the new arc ends. QueryVertexes turns the properties
 * and render size into a centre, two arc points, radii and a sweep direction, which both geometry
 * builders consume. QueryAzimuthFromHintLocation maps a pointer position back to an azimuth.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public abstract class TurnSliceShapeBase : Shape
    {
        private static readonly PropertyMetadata TurnTypeMetadata = new PropertyMetadata(TurnType.StraightAhead);

        public static readonly DependencyProperty TurnTypeProperty = DependencyProperty.Register(
            nameof(TurnType), typeof(TurnType), typeof(TurnSliceShapeBase), TurnTypeMetadata);

        public TurnType TurnType
        {
            get { return (TurnType)GetValue(TurnTypeProperty); }
            set { SetValue(TurnTypeProperty, value); }
        }

        /// <summary>
        /// Defaults to 45, binds two-way by default and redraws on change. CoerceMinAzimuth keeps
        /// the value within 0–90 whatever MaxAzimuth is.
        /// </summary>
        private static readonly FrameworkPropertyMetadata MinAzimuthMetadata = new FrameworkPropertyMetadata(
            45,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | 
            FrameworkPropertyMetadataOptions.AffectsRender, 
            AzimuthChanged, 
            CoerceMinAzimuth);

        public static readonly DependencyProperty MinAzimuthProperty = DependencyProperty.Register(
            nameof(MinAzimuth), typeof(int), typeof(TurnSliceShapeBase), MinAzimuthMetadata);

        /// <summary>
        /// Coercion ignores the shape and the other azimuth, so min and max are held only to their
        /// own fixed ranges and can both be 90.
        /// </summary>
        private static object CoerceMinAzimuth(DependencyObject depObj, object baseVal)
        {
            QueryAllowedRange(true, out var minAllowedValue, out var maxAllowedValue);
            return CoerceAzimuth((int)baseVal, minAllowedValue, maxAllowedValue);
        }

        public int MinAzimuth
        {
            get { return (int)GetValue(MinAzimuthProperty); }
            set { SetValue(MinAzimuthProperty, value); }
        }

        private static readonly FrameworkPropertyMetadata MaxAzimuthMetadata = new FrameworkPropertyMetadata(
            135,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | 
            FrameworkPropertyMetadataOptions.AffectsRender, 
            AzimuthChanged, 
            CoerceMaxAzimuth);

        public static readonly DependencyProperty MaxAzimuthProperty = DependencyProperty.Register(
            nameof(MaxAzimuth), typeof(int), typeof(TurnSliceShapeBase), MaxAzimuthMetadata);

        private static object CoerceMaxAzimuth(DependencyObject depObj, object baseVal)
        {
            QueryAllowedRange(false, out var minAllowedValue, out var maxAllowedValue);
            return CoerceAzimuth((int)baseVal, minAllowedValue, maxAllowedValue);
        }

        public int MaxAzimuth
        {
            get { return (int)GetValue(MaxAzimuthProperty); }
            set { SetValue(MaxAzimuthProperty, value); }
        }

        /// <summary>
        /// AdornerLayer.Update re-lays out and re-renders the layer's adorners, so markers and
        /// labels follow the new arc ends. A shape with no adorner layer above it skips this step.
        /// </summary>
        private static void AzimuthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var shape = d as TurnSliceShapeBase;
            if (shape is null)
                return;

            var layer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(shape);
            layer?.Update();
        }

        /// <summary>
        /// Normalises the azimuth to 0–359 and both limits to 0–180, and raises maxAllowedValue to
        /// minAllowedValue when it is lower. A value inside the range is kept; a value outside
        /// snaps to whichever limit is nearer around the circle, with ties going to
        /// maxAllowedValue. Example for 0–90: -30 becomes 330, which is 30° from 0 and 120° from
        /// 90, so the result is 0.
        /// </summary>
        internal static int CoerceAzimuth(int azimuth, int minAllowedValue, int maxAllowedValue)
        {
            var positiveAzimuth = PositiveAngle(azimuth);
            var coercedValue = 0;
            minAllowedValue = Math.Min(PositiveAngle(minAllowedValue), 180);
            maxAllowedValue = Math.Min(PositiveAngle(maxAllowedValue), 180);
            if(maxAllowedValue < minAllowedValue)
            {
                maxAllowedValue = minAllowedValue;
            }
            if (positiveAzimuth >= minAllowedValue && positiveAzimuth <= maxAllowedValue)
            {
                coercedValue = positiveAzimuth;
            } else
            {
                var minMagnitude = DeltaAnglesMagnitude(positiveAzimuth, minAllowedValue);
                var maxMagnitude = DeltaAnglesMagnitude(positiveAzimuth, maxAllowedValue);
                coercedValue = minMagnitude < maxMagnitude ? minAllowedValue : maxAllowedValue;
            }
            return coercedValue;
        }

        /// <summary>
        /// Fixed ranges: the min azimuth may run 0–90 and the max azimuth 90–180, meeting at 90.
        /// </summary>
        internal static void QueryAllowedRange(bool isMin, out int minAllowedValue, out int maxAllowedValue)
        {
            minAllowedValue = isMin ? 0 : 90;
            maxAllowedValue = isMin ? 90 : 180;
        }

        /// <summary>
        /// 2·atan(1) is π/2, so the factor is π/180.
        /// </summary>
        internal static double DegreesToRadiansFactor
        {
            get { return 2 * (Math.Atan(1) / 90.0); }
        }

        /// <summary>
        /// Rebuilt from the current properties and RenderSize each time WPF asks for the geometry.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get { return QueryStreamGeometry(this); }
        }

        /// <summary>
        /// Places each azimuth on an ellipse whose radii are half the render size less one stroke
        /// width on each side, never below 0. Azimuth 0 points up and increases toward +X. Example:
        /// a 100×100 shape with stroke 2 gives radii 48 and centre (50, 50), and azimuth 45 gives
        /// the offset (33.9, -33.9), so the start point is (83.9, 16.1) for a turn drawn on the +X
        /// side.
        /// </summary>
        private static void QueryVertexes(
            TurnType turnType, 
            int minAzimuth, 
            int maxAzimuth, 
            FlowDirection flowDirection, 
            Size renderSize,
            double strokeThickness,
            out Point centerPoint,
            out Point startArcSegmentPoint,
            out Point endArcSegmentPoint,
            out Size radialSize,
            out SweepDirection sweepDirection)
        {
            radialSize = new Size(0, 0);
            centerPoint = new Point(0, 0);
            startArcSegmentPoint = new Point(0, 0);
            endArcSegmentPoint = new Point(0, 0);
            var sinMin = Math.Sin(minAzimuth * DegreesToRadiansFactor);
            var cosMin = Math.Cos(minAzimuth * DegreesToRadiansFactor);
            var sinMax = Math.Sin(maxAzimuth * DegreesToRadiansFactor);
            var cosMax = Math.Cos(maxAzimuth * DegreesToRadiansFactor);

            var outterRadius = Math.Max(0, renderSize.Width - (2.0 * strokeThickness)) / 2.0;
            var bottomRadius = Math.Max(0, renderSize.Height - (2.0 * strokeThickness)) / 2.0;
            radialSize = new Size(outterRadius, bottomRadius);

            // The turn type mirrored to -X is Left in left-to-right flow and Right in
            // right-to-left flow. The other side turn stays on +X and sweeps clockwise; every
            // other type sweeps counterclockwise.
            TurnType positive = flowDirection == FlowDirection.LeftToRight ? TurnType.Left : TurnType.Right;
            TurnType negative = positive == TurnType.Left ? TurnType.Right : TurnType.Left;

            double xMin = outterRadius * sinMin;
            double yMin = -1 * bottomRadius * cosMin;
            double xMax = outterRadius * sinMax;
            double yMax = -1 * bottomRadius * cosMax;

            sweepDirection = turnType == negative ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
            if (turnType == positive)
            {
                xMin *= -1;
                xMax *= -1;
            } else if(turnType == TurnType.StraightAhead)
            {
                xMax = -xMin;
                yMax = yMin;
            } else if (turnType == TurnType.Reverse)
            {
                xMin = -xMax;
                yMin = yMax;
            }

            centerPoint = new Point(renderSize.Width / 2, renderSize.Height / 2);
            startArcSegmentPoint = new Point(centerPoint.X + xMin, centerPoint.Y + yMin);
            endArcSegmentPoint = new Point(centerPoint.X + xMax, centerPoint.Y + yMax);
        }
        
        /// <summary>
        /// Returns null when the pointer is nearer the centre than a quarter of the geometric-mean
        /// radius, for example 12 for radii of 48 and 48. The angle ignores which side the pointer
        /// is on and falls in 0–180. It is then coerced into the chosen end's range, and null is
        /// returned if coercion moved it by more than 10°. Example for the min end: 97 gives 90,
        /// while 110 gives null.
        /// </summary>
        public static int? QueryAzimuthFromHintLocation(TurnSliceShapeBase turnSlice, bool isMin, Point hintLocation)
        {
            QueryVertexes(turnSlice, out var centerPoint, out var arcSegmentPointMin, out var arcSegmentPointMax, out var radialSize, out var sweepDirection);
            var area = radialSize.Width * radialSize.Height;
            var vector = Point.Subtract(hintLocation, centerPoint);
            var distanceFromCenterSquared = vector.LengthSquared;
            var distanceThreshold = 0.25 * 0.25 * area;
            if (distanceFromCenterSquared < distanceThreshold)
            {
                return null;
            }
            // Atan2(|dx|, -dy) measures the angle from screen-up toward either side, because screen Y
            // grows downward and mirrored slices lie at negative X.
            var natAzimuth = (int)Math.Round(Math.Atan2(Math.Abs(hintLocation.X - centerPoint.X), centerPoint.Y - hintLocation.Y) / DegreesToRadiansFactor);
            QueryAllowedRange(isMin, out var minAllowedValue, out var maxAllowedValue);
            var azimuth = CoerceAzimuth(natAzimuth, minAllowedValue, maxAllowedValue);
            var threshold = (natAzimuth != azimuth);
            if (threshold && DeltaAnglesMagnitude(natAzimuth, azimuth) > 10)
            {
                return null;
            }
            return azimuth;
        }

        /// <summary>
        /// Reads the live azimuths, TurnType, FlowDirection, RenderSize and StrokeThickness. Before
        /// layout RenderSize is zero, so every point collapses onto (0, 0) with zero radii.
        /// </summary>
        public static void QueryVertexes(
            TurnSliceShapeBase turnSlice,
            out Point centerPoint,
            out Point startArcSegmentPoint,
            out Point endArcSegmentPoint,
            out Size radialSize,
            out SweepDirection sweepDirection)
        {
            radialSize = new Size(0, 0);
            centerPoint = new Point(0, 0);
            startArcSegmentPoint = new Point(0, 0);
            endArcSegmentPoint = new Point(0, 0);
            QueryVertexes(turnSlice.TurnType,
                turnSlice.MinAzimuth, 
                turnSlice.MaxAzimuth, 
                turnSlice.FlowDirection, 
                turnSlice.RenderSize, 
                turnSlice.StrokeThickness, 
                out centerPoint,
                out startArcSegmentPoint,
                out endArcSegmentPoint,
                out radialSize,
                out sweepDirection);
        }

        /// <summary>
        /// Builds one closed, filled figure: the centre, a line to the start point, the shorter arc
        /// to the end point (isLargeArc is false), and the implicit closing line back to the
        /// centre.
        /// </summary>
        public static StreamGeometry QueryStreamGeometry(
            Point centerPoint,
            Point startArcSegmentPoint,
            Point endArcSegmentPoint,
            Size radialSize,
            SweepDirection sweepDirection)
        {
            var pget = new StreamGeometry();
            using (StreamGeometryContext ctx = pget.Open())
            {
                // centerPoint is the origin of the coordinate system.
                ctx.BeginFigure(centerPoint, true, true);

                // Draw a line to the start.
                ctx.LineTo(startArcSegmentPoint, true, true);

                // Draw an arc to the end.
                ctx.ArcTo(endArcSegmentPoint, radialSize, 0, isLargeArc: false, sweepDirection:sweepDirection, true, isSmoothJoin:true);
            }
            return pget;
        }

        public static StreamGeometry QueryStreamGeometry(TurnSliceShapeBase turnSlice)
        {
            QueryVertexes(turnSlice, out var originPoint, out var minAzimuthPoint, out var maxAzimuthPoint, out var radialSize, out var sweepDirection);
            return QueryStreamGeometry(originPoint, minAzimuthPoint, maxAzimuthPoint, radialSize, sweepDirection);
        }

        /// <summary>
        /// Gives the same outline as QueryStreamGeometry, but as a PathGeometry whose figure and
        /// segments stay reachable after creation.
        /// </summary>
        public static PathGeometry QueryPathGeometry(
            Point centerPoint,
            Point startArcSegmentPoint,
            Point endArcSegmentPoint,
            Size radialSize,
            SweepDirection sweepDirection)
        {
            // Create a LineSegment that draws from the current position to another point.
            var lineSegment = new LineSegment
            {
                Point = startArcSegmentPoint
            };

            // Create an ArcSegment.
            var arcSegment = new ArcSegment(endArcSegmentPoint, radialSize, 0, false, sweepDirection, true)
            {
                IsSmoothJoin = true
            };

            // Create a PathFigure.
            var figure = new PathFigure
            {
                // Initiate the start point by using the StartPoint property.
                StartPoint = centerPoint,
                IsClosed = true
            };

            figure.Segments.Add(lineSegment);
            figure.Segments.Add(arcSegment);

            // Create a PathGeometry.
            var pge = new PathGeometry
            {
                FillRule = FillRule.Nonzero
            };

            pge.Figures.Add(figure);
            return pge;
        }

        public static PathGeometry QueryPathGeometry(TurnSliceShapeBase turnSlice)
        {
            QueryVertexes(turnSlice, out var originPoint, out var minAzimuthPoint, out var maxAzimuthPoint, out var radialSize, out var sweepDirection);
            return QueryPathGeometry(originPoint, minAzimuthPoint, maxAzimuthPoint, radialSize, sweepDirection);
        }

        private static int PositiveAngle(int a)
        {
            return PositiveModulus(a, 360);
        }

        /// <summary>
        /// C# % keeps the dividend's sign, so a negative remainder is shifted up by n; -30 mod 360
        /// gives 330.
        /// </summary>
        private static int PositiveModulus(int a, int n)
        {
            var r = a % n;
            if ((r < 0 && n > 0) || ((r > 0) && (n < 0)))
            {
                r += n;
            }
            return r;
        }

        /// <summary>
        /// Smallest angle between a and b, in degrees from 0 to 180. Example: 350 and 10 give
        /// PositiveAngle(-160) = 200, and |200 - 180| = 20.
        /// </summary>
        private static int DeltaAnglesMagnitude(int a, int b)
        {
            return Math.Abs(PositiveAngle(b - a + 180) - 180);
        }
    }
}
