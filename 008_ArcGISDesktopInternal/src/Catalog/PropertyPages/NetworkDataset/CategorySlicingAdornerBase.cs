/*
 * Draws WPF adorners over a turn slice shape: a round handle at the min or max arc end, degree
 * labels for the min, max and zero azimuths, and a dashed zero-azimuth line. Each adorner takes
 * its Visibility from the adorned element's parent through the shared base class. The marker and
 * label adorners call TurnSliceShapeBase.QueryVertexes on every render, so they follow the slice's
 * current azimuths, turn type and render size. An azimuth change reaches them through the adorner
 * layer update that the slice requests.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using BoolToVisibilityConverter = System.Windows.Controls.BooleanToVisibilityConverter;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Hides its adorner whenever the adorned element's parent is not visible, through a binding
    /// set up once in the constructor.
    /// </summary>
    internal abstract class ParentVisibilityAdornerBase : Adorner
    {
        protected ParentVisibilityAdornerBase(FrameworkElement adornedElement)
            : base(adornedElement)
        {
            // The source is the Parent the element has at construction, so reparenting the element
            // later does not move the binding. BooleanToVisibilityConverter turns false into
            // Collapsed, so a hidden adorner also drops out of layout and hit testing.
            var binding = new System.Windows.Data.Binding(nameof(UIElement.IsVisible))
            {
                Source = adornedElement.Parent,
                Converter = new BoolToVisibilityConverter()
            };
            SetBinding(VisibilityProperty, binding);
        }
    }

    /// <summary>
    /// Draws a filled circle at one end of a side-turn slice's arc and, in hit-test use, supplies
    /// the resize cursor for dragging that end.
    /// </summary>
    internal sealed class SideTurnAzimuthMarkerAdorner : ParentVisibilityAdornerBase
    {
        /// <summary>
        /// isMin picks the arc end at MinAzimuth rather than the one at MaxAzimuth; markerRadius is
        /// stored through the MarkerRadius dependency property.
        /// </summary>
        public SideTurnAzimuthMarkerAdorner(TurnSliceShapeBase adornedElement, bool isMin, SideTurnAzimuthMarkerAdornerUsageType usageType, System.Windows.Media.Brush fillBrush, System.Windows.Media.Pen outlinePen, double markerRadius)
            : base(adornedElement)
        {
            IsMin = isMin;
            UsageType = usageType;
            FillBrush = fillBrush;
            OutlinePen = outlinePen;
            MarkerRadius = markerRadius;
            FlowDirection = adornedElement.FlowDirection;
        }

        /// <summary>
        /// Rendering and the cursor query expect a SideTurnSliceShape; the cast throws for any
        /// other TurnSliceShapeBase.
        /// </summary>
        public SideTurnSliceShape AdornedSideTurnSliceShape => (SideTurnSliceShape)AdornedElement;

        public bool IsMin { get; }

        public SideTurnAzimuthMarkerAdornerUsageType UsageType { get; }

        public System.Windows.Media.Brush FillBrush { get; }

        public System.Windows.Media.Pen OutlinePen { get; }

        /// <summary>
        /// Extra shift read by GetDesiredTransform; a new value is used the next time the adorner
        /// layer asks for the transform.
        /// </summary>
        public int LeftOffset { get; set; }

        public int TopOffset { get; set; }

        public double MarkerRadius
        {
            get { return (double)GetValue(MarkerRadiusProperty); }
            set { SetValue(MarkerRadiusProperty, value); }
        }

        /// <summary>
        /// Defaults to 3. AffectsRender already redraws on change, and the callback also calls
        /// InvalidateVisual.
        /// </summary>
        private static readonly FrameworkPropertyMetadata MarkerRadiusMetadata = new FrameworkPropertyMetadata(3d, FrameworkPropertyMetadataOptions.AffectsRender, MarkerRadiusChanged, null);

        public static readonly DependencyProperty MarkerRadiusProperty = DependencyProperty.Register("MarkerRadius", typeof(double), typeof(SideTurnAzimuthMarkerAdorner), MarkerRadiusMetadata);

        private static void MarkerRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cat = d as SideTurnAzimuthMarkerAdorner;
            if (cat is null)
            {
                return;
            }
            cat.InvalidateVisual();
        }

        /// <summary>
        /// Applies the layer-supplied transform first and the offset translation after it, so
        /// LeftOffset and TopOffset move the marker on top of the element's own placement.
        /// </summary>
        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var transforms = new GeneralTransformGroup();
            transforms.Children.Add(base.GetDesiredTransform(transform));
            transforms.Children.Add(new System.Windows.Media.TranslateTransform(LeftOffset, TopOffset));
            return transforms;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Only the two arc points are needed: the start point lies at MinAzimuth and the end
            // point at MaxAzimuth.
            TurnSliceShapeBase.QueryVertexes(
                AdornedSideTurnSliceShape, 
                out _, 
                out var startArcSegmentPointMin, 
                out var startArcSegmentPointMax, 
                out _, 
                out _);
            var arcSegmentPoint = IsMin ? startArcSegmentPointMin : startArcSegmentPointMax;
            // Equal radii give a circle centred on the arc point, 6 units across at the default
            // radius of 3.
            drawingContext.DrawEllipse(FillBrush, OutlinePen, arcSegmentPoint, MarkerRadius, MarkerRadius);
        }

        /// <summary>
        /// Returns null, meaning no override, unless UsageType is HitTest. Otherwise it picks a
        /// diagonal resize cursor: in left-to-right flow the min end gets NW-SE and the max end
        /// gets NE-SW, and right-to-left flow swaps the two to match the mirrored slice.
        /// </summary>
        internal Cursor QueryDragOverrideCursor()
        {
            Cursor retVal = null;
            if (AdornedSideTurnSliceShape is null)
            {
                return null;
            }
            if (UsageType != SideTurnAzimuthMarkerAdornerUsageType.HitTest)
            {
                return null;
            }
            if (IsMin)
            {
                retVal = AdornedSideTurnSliceShape.FlowDirection == FlowDirection.LeftToRight ? Cursors.SizeNWSE : Cursors.SizeNESW;
            }
            else
            {
                retVal = AdornedSideTurnSliceShape.FlowDirection == FlowDirection.LeftToRight ? Cursors.SizeNESW : Cursors.SizeNWSE;
            }
            return retVal;
        }
    }

    /// <summary>
    /// Draws degree labels beside the min and max arc ends of a side-turn slice, plus a zero label
    /// above the slice centre.
    /// </summary>
    internal sealed class SideTurnAzimuthAnnotationAdorner : ParentVisibilityAdornerBase
    {
        /// <summary>
        /// marginSize is the gap kept between each arc end and its label, on both axes.
        /// </summary>
        public SideTurnAzimuthAnnotationAdorner(TurnSliceShapeBase adornedElement, System.Windows.Media.Brush textBrush, double marginSize) : base(adornedElement)
        {
            TextBrush = textBrush;
            MarginSize = marginSize;
            IsHitTestVisible = true;
            FlowDirection = adornedElement.FlowDirection;
        }

        public SideTurnSliceShape AdornedSideTurnSliceShape => (SideTurnSliceShape)AdornedElement;

        public System.Windows.Media.Brush TextBrush { get; }

        public double MarginSize { get; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            var turnType = AdornedSideTurnSliceShape.TurnType;
            var flowDirection = AdornedSideTurnSliceShape.FlowDirection;
            var cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
            // The text style is fixed at 12-unit Segoe UI demi-bold. The pixels-per-dip value from
            // VisualTreeHelper.GetDpi scales the glyphs for the current display.
            var typeface = new System.Windows.Media.Typeface("Segoe UI");
            var fontSize = 12.0f;
            FontWeight fontWeight = FontWeights.DemiBold;

            // Both labels use the headed format, so each shows the Min or Max resource text around
            // the degree value, with direction marks in right-to-left flow.
            var minLocationFormatString = TurnCategoryPenaltyUtility.QueryAzimuthDescriptionFormatString(true, true, flowDirection);
            var maxLocationFormatString = TurnCategoryPenaltyUtility.QueryAzimuthDescriptionFormatString(true, false, flowDirection);
            var minLocationString = string.Format(minLocationFormatString, AdornedSideTurnSliceShape.MinAzimuth);
            var maxLocationString = string.Format(maxLocationFormatString, AdornedSideTurnSliceShape.MaxAzimuth);
            var minLocationFormattedText = new System.Windows.Media.FormattedText(minLocationString, cultureInfo, flowDirection, typeface, fontSize, TextBrush, System.Windows.Media.VisualTreeHelper.GetDpi(this).PixelsPerDip);
            var maxLocationFormattedText = new System.Windows.Media.FormattedText(maxLocationString, cultureInfo, flowDirection, typeface, fontSize, TextBrush, System.Windows.Media.VisualTreeHelper.GetDpi(this).PixelsPerDip);
            minLocationFormattedText.SetFontWeight(fontWeight);
            maxLocationFormattedText.SetFontWeight(fontWeight);

            // azimuth annotations
            var labelOffset = minLocationFormattedText.Height;
            var backShiftX = MarginSize;
            var backShiftY = MarginSize;

            TurnSliceShapeBase.QueryVertexes(
                AdornedSideTurnSliceShape, 
                out var centerPoint, 
                out var minArcSegmentPoint, 
                out var maxArcSegmentPoint, 
                out _, 
                out _);
            // The min label sits up and to the side of its point, its bottom edge MarginSize above
            // it. The max label sits below its point, its top edge MarginSize under it.
            var minLocationOrigin = minArcSegmentPoint.X + backShiftX;
            var minLocationOriginY = minArcSegmentPoint.Y - labelOffset - backShiftY;
            var maxLocationOrigin = maxArcSegmentPoint.X + backShiftX;
            var maxLocationOriginY = maxArcSegmentPoint.Y + backShiftY;

            // This fires when the max label's top is at or above the min label's bottom. Example:
            // with label height 16, margin 4, the min point at y 60 and the max point at y 40, the
            // tops are 40 and 44 and the min bottom is 56. posDiff is then 12, which moves the
            // tops to 34 and 50, so the labels just touch.
            if (maxLocationOriginY <= minLocationOriginY + labelOffset)
            {
                // consolidate positions avoiding possible overlap; this is usually enough
                // as long as right arrow points up and left arrow points down
                var posDiff = minLocationOriginY + labelOffset - maxLocationOriginY;
                minLocationOriginY -= posDiff / 2;
                maxLocationOriginY += posDiff / 2;
            }
            RenderFormattedText(drawingContext, minLocationFormattedText, new Point(minLocationOrigin, minLocationOriginY));
            RenderFormattedText(drawingContext, maxLocationFormattedText, new Point(maxLocationOrigin, maxLocationOriginY));

            // zero azimuth indicator
            var zeroLocationFormatString = string.Format(TurnCategoryPenaltyUtility.QueryAzimuthDescriptionFormatString(false, false, flowDirection), 0);
            var zeroLocationFormattedText = new System.Windows.Media.FormattedText(zeroLocationFormatString, cultureInfo, flowDirection, typeface, fontSize, TextBrush, System.Windows.Media.VisualTreeHelper.GetDpi(this).PixelsPerDip);
            zeroLocationFormattedText.SetFontWeight(fontWeight);

            var zeroLocationFormattedTextWidth = zeroLocationFormattedText.Width;
            var zeroLocationFormattedTextHeight = zeroLocationFormattedText.Height;
            // Centred horizontally on the slice centre, with its bottom edge on the adorner's top
            // edge (y = 0), just above the slice.
            var zeroLocationOrigin = centerPoint.X - 0.5 * zeroLocationFormattedTextWidth;
            var zeroLocationOriginY = 0 - zeroLocationFormattedTextHeight;
            // The label counts as clear only when it ends left of the min label's start, or when
            // its bottom (always 0) is above the min label's top. Touching in both directions
            // counts as overlap.
            var zeroOverlaps = !((zeroLocationOrigin + zeroLocationFormattedTextWidth < minLocationOrigin) || (zeroLocationOriginY + zeroLocationFormattedTextHeight < minLocationOriginY));
            if (zeroOverlaps)
            {
                // omit zero azimuth indicator when it would overlap min azimuth indicator
                return;
            }
            RenderFormattedText(drawingContext, zeroLocationFormattedText, new Point(zeroLocationOrigin, zeroLocationOriginY));
        }

        /// <summary>
        /// Draws the text at location and mirrors it about location.X when its flow is right to
        /// left. It does nothing when either argument is null.
        /// </summary>
        private static void RenderFormattedText(
            DrawingContext drawingContext,
            System.Windows.Media.FormattedText formattedText,
            Point location)
        {
            if (drawingContext is null || formattedText is null)
            {
                return;
            }

            var flowDirection = formattedText.FlowDirection;
            var textWidth = formattedText.Width;

            // we need to reverse order of characters in line defined in right to left flow direction
            System.Windows.Media.ScaleTransform scaleXTransform = null;
            if (flowDirection == FlowDirection.RightToLeft)
            {
                // Scaling X by -1 about (location.X, 0) flips the drawn text so it extends the
                // other way from the same anchor x.
                scaleXTransform = new System.Windows.Media.ScaleTransform(-1d, 1d, location.X, 0.0);
            }

            if (scaleXTransform is not null)
            {
                drawingContext.PushTransform(scaleXTransform);
            }

            drawingContext.DrawText(formattedText, location);

            // Pops only when a transform was pushed, which keeps the drawing context's push and
            // pop calls paired.
            if (scaleXTransform is not null)
            {
                drawingContext.Pop();
            }
        }
    }

    /// <summary>
    /// Draws a dashed line from the adorned element's centre straight up to its top edge, marking
    /// azimuth 0.
    /// </summary>
    internal sealed class ZeroAzimuthAdorner : ParentVisibilityAdornerBase
    {
        public ZeroAzimuthAdorner(FrameworkElement adornedElement, System.Windows.Media.Pen penDash)
            : base(adornedElement)
        {
            PenDash = penDash;
        }

        private System.Windows.Media.Pen PenDash { get; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Uses the element's RenderSize, so before the first layout both points are (0, 0) and
            // the line has no length.
            var origin = AdornedElement.RenderSize.Width / 2;
            var bottom = AdornedElement.RenderSize.Height / 2;
            var centerPoint = new Point(origin, bottom);
            var arcSegmentPoint = new Point(origin, 0);
            drawingContext.DrawLine(PenDash, centerPoint, arcSegmentPoint);
        }
    }
}
