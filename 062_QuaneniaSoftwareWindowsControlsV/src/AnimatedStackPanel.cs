namespace QuaneniaSoftware.Windows.Controls.Views {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using QuaneniaSoftware.Windows.Controls.Views.Primitives;
    using QuaneniaSoftware.Windows.Data;
    using QuaneniaSoftware.Windows.Extensions;
    using QuaneniaSoftware.Products.Views;

    /// <summary>
    /// Represents a panel that stacks children vertically or horizontally.
    /// </summary>
    public class AnimatedStackPanel : PanelBase, IScrollInfo {

        /// <summary>Identifies the Orientation dependency property.</summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(AnimatedStackPanel),
            new FrameworkPropertyMetadata(Orientation.Vertical, OnOrientationPropertyValueChanged));

        // Private Fields
        private Lazy<ScrollData> scrollData = new Lazy<ScrollData>(() => {
            // The scroll state is created on first use, so the getters below check IsValueCreated
            // and report zero or false without allocating it.
            return new ScrollData();
        });

        // Private Properties

        /// <summary>
        /// Gets whether the panel is scrolling its contents.
        /// </summary>
        private bool IsScrolling {
            get {
                // Scrolling counts as on only once a ScrollViewer has claimed the panel; checking
                // IsValueCreated first keeps this check from creating the scroll state.
                return this.scrollData.IsValueCreated && this.scrollData.Value.ScrollOwner != null;
            }
        }
        
        /// <summary>
        /// Handles the OnOrientationPropertyValueChanged event.
        /// </summary>
        /// <param name="d">The object that fired the event.</param>
        /// <param name="e">A DependencyPropertyChangedEventArgs that contains the event data.</param>
        private static void OnOrientationPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Cast the sender into the AnimatedStackPanel type
            var panel = d as AnimatedStackPanel;
            if (panel != null) {
            
                // Notify that layout will be refreshed
                panel.IsLayoutUpdatePending = true;
                
                // Invalidate the scrolling
                panel.InvalidateScrolling();
            
            }
        }

        /// <summary>
        /// Arranges the elements within the panel's element collection.
        /// </summary>
        /// <param name="elements">The visible elements to arrange.</param>
        /// <param name="finalSize">The final panel size.</param>
        /// <returns>The render size of the target element.</returns>
        public override Size ArrangeElements(IList<UIElement> elements, Size finalSize) {
            // Validate the elements
            if (elements == null)
                throw new ArgumentNullException(nameof(elements));

            // Orientation is read once so that measure and arrange of this pass use the same axis
            // even if the property changes while the pass runs.
            bool isHorizontal = (this.Orientation == Orientation.Horizontal);
            // The pending flag is captured and then cleared, so only the first arrange after a
            // change passes true into each element's ArrangeState.
            bool isLayoutUpdatePending = this.IsLayoutUpdatePending;
            this.IsLayoutUpdatePending = false;

            // Initialize the final rectangle
            var finalRect = this.GetFinalRect(elements, finalSize, isHorizontal);

            // Each element is placed after the previous element's length along the stacking axis.
            // With heights 20, 30 and 10 and a start of 0, the tops are 0, 20 and 50.
            double previousDistance = 0;
            for (int index = 0, eCount = elements.Count; index < eCount; index++) {
            
            // Cache the element
                var element = elements[index];

                // Ensure the element is not null (i.e. skip it)
                if (element != null) {

                    if (isHorizontal) {
                        finalRect.X += previousDistance;
                        previousDistance = element.DesiredSize.Width;

                        finalRect.Width = previousDistance;
                        // Across the stacking axis, an element gets at least the full panel size,
                        // or more if it asked for more.
                        finalRect.Height = Math.Max(finalSize.Height, element.DesiredSize.Height);
                    }
                    else {
                        finalRect.Y += previousDistance;
                        previousDistance = element.DesiredSize.Height;

                        finalRect.Height = previousDistance;
                        finalRect.Width = Math.Max(finalSize.Width, element.DesiredSize.Width);
                    }

                    // Cache the arrange state
                    var state = new ArrangeState(element, false, isLayoutUpdatePending) {
                        ArrangeRect = finalRect
                    };

                    // Save the needed information so that the element's arrange
                    //   animation is properly calculated and triggered
                    PanelBase.SetArrangeState(element, state);
                
                }
            }

            return finalSize;
        }

        /// <summary>
        /// Gets whether the panel has a logical orientation.
        /// </summary>
        protected override bool HasLogicalOrientation => true;

        /// <summary>
        /// Gets the logical orientation of the panel.
        /// </summary>
        protected override Orientation LogicalOrientation => this.Orientation;

        /// <summary>
        /// Measures the elements within the panel's element collection.
        /// </summary>
        /// <param name="elements">The visible elements to measure.</param>
        /// <param name="availableSize">The available size that was given by the layout system.</param>
        /// <returns>The desired size of the target element.</returns>
        public override Size MeasureElements(IList<UIElement> elements, Size availableSize) {
            // Validate the elements
            if (elements == null)
                throw new ArgumentNullException(nameof(elements));

            // Along the stacking axis the offset is measured in element indexes, not pixels. The
            // cross axis is measured in pixels.
            bool isHorizontal = (this.Orientation == Orientation.Horizontal);
            int eCount = elements.Count;

            // Initialize the physical viewport size
            // (which changes as elements are measured)
            int startIndex = 0;
            // A value of -1 means the last visible index is not found yet. It is set once the
            // running viewport reaches zero or below.
            int endIndex = -1;
            double physicalViewport = 0d;

            // Cache the scroll data to prevent multiple lookups
            var data = this.scrollData.Value;

            // Measure without constraint
            var measureAvailableSize = availableSize;

            // Initialize the computed known size and measure sets
            if (isHorizontal) {
                // Children are measured with no limit along the stacking axis, so each one reports
                // its full length.
                measureAvailableSize.Width = Double.PositiveInfinity;

                // Determine which logical indexes will be in view
                // and set the measure size if it can be scrolled
                if (this.IsScrolling) {
                    // The cross axis is left unlimited only when the ScrollViewer allows scrolling
                    // on that axis. Otherwise children stay limited to the available size.
                    if (this.CanVerticallyScroll)
                        measureAvailableSize.Height = Double.PositiveInfinity;

                    // The logical offset is clamped into 0..eCount-1. When eCount is 0 both bounds
                    // are meaningless, but the loops below then do nothing.
                    startIndex = (int)MathHelper.Range(data.Offset.X, 0, eCount - 1);
                }

                physicalViewport = availableSize.Width;
            }
            else {
                measureAvailableSize.Height = Double.PositiveInfinity;

                // Determine which logical indexes will be in view
                // and set the measure size if it can be scrolled
                if (this.IsScrolling) {
                    if (this.CanHorizontallyScroll)
                        measureAvailableSize.Width = Double.PositiveInfinity;

                    startIndex = (int)MathHelper.Range(data.Offset.Y, 0, eCount - 1);
                }

                physicalViewport = availableSize.Height;
            }

            // Initialize the desired size
            var panelDesiredSize = new Size();

            // Measure the children in the correct order
            for (int index = 0; index < eCount; index++) {
                
                // Cache the element
                UIElement element = elements[index];

                // Ensure the element is not null (i.e. skip it)
                if (element != null) {
                    element.Measure(measureAvailableSize);

                    // Track the desired direction

                    double elementDesiredSize;
                    if (isHorizontal) {
                        elementDesiredSize = element.DesiredSize.Width;

                        panelDesiredSize.Width += elementDesiredSize;
                        panelDesiredSize.Height = Math.Max(panelDesiredSize.Height, element.DesiredSize.Height);
                    }
                    else {
                        elementDesiredSize = element.DesiredSize.Height;

                        panelDesiredSize.Width = Math.Max(panelDesiredSize.Width, element.DesiredSize.Width);
                        panelDesiredSize.Height += elementDesiredSize;
                    }

                    // Determine the last index to be in view
                    if (this.IsScrolling && (-1 == endIndex && index >= startIndex)) {
                        // Only elements from startIndex onward use up the viewport. What is left
                        // is reused below to pull earlier elements into view.
                        physicalViewport -= elementDesiredSize;

                        if (physicalViewport.IsEffectivelyLessThanOrEqual(0))
                            endIndex = index;
                    }
                }
            }

            // When the last items leave room over, the loop below moves startIndex back while each
            // earlier element still fits. For example, a 100px viewport holds items 8 and 9 at
            // 30px each, leaving 40px, so item 7 at 30px is added and startIndex becomes 7.
            if (this.IsScrolling) {
                // Ensure last index was determined (in case all items fit)
                if (-1 == endIndex)
                    endIndex = elements.Count - 1;

                // Determine the first index to be in view from the last index
                while (startIndex > 0) {
                    double availableAdjustment = physicalViewport;
                    if (isHorizontal)
                        availableAdjustment -= elements[startIndex - 1].DesiredSize.Width;
                    else
                        availableAdjustment -= elements[startIndex - 1].DesiredSize.Height;

                    if (availableAdjustment.IsEffectivelyLessThan(0))
                        break;

                    --startIndex;
                    physicalViewport = availableAdjustment;
                }

                // Calculate the physical viewport
                var physicalCount = (endIndex - startIndex);
                // The count is inclusive only when the last element fits fully, or when a single
                // element is shown. A partly clipped last element is left out, so a page scroll
                // does not skip it.
                if ((physicalCount == 0) || physicalViewport.IsEffectivelyGreaterThanOrEqual(0)) {
                    physicalCount++;
                }

                var viewport = availableSize;
                var extent = panelDesiredSize;
                var offset = data.Offset;

                if (isHorizontal) {
                    // The pixel viewport is kept for MakeVisible, because the logical viewport
                    // reported to the ScrollViewer holds element counts.
                    data.PhysicalViewport = viewport.Width;

                    // Along the stacking axis, the viewport is the number of visible elements and
                    // the extent is the element count. The offset is the first visible index.
                    viewport.Width = physicalCount;
                    extent.Width = eCount;

                    offset.X = startIndex;
                    // The cross-axis offset is clamped into 0..extent-viewport. When the content
                    // is smaller than the viewport, it is clamped to 0.
                    offset.Y = Math.Max(0, Math.Min(offset.Y, extent.Height - viewport.Height));
                }
                else {
                    data.PhysicalViewport = viewport.Height;

                    viewport.Height = physicalCount;
                    extent.Height = eCount;

                    offset.Y = startIndex;
                    offset.X = Math.Max(0, Math.Min(offset.X, extent.Width - viewport.Width));
                }

                // Adjust the panel desired size
                panelDesiredSize.Width = Math.Min(panelDesiredSize.Width, availableSize.Width);
                // Desired size is capped at the available size while scrolling, so the
                // ScrollViewer, not the panel, takes the overflow.
                panelDesiredSize.Height = Math.Min(panelDesiredSize.Height, availableSize.Height);

                // Update the scrolling values
                data.Update(viewport, extent, offset);
            }

            return panelDesiredSize;
        }

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        public Orientation Orientation {
            get { return (Orientation)this.GetValue(OrientationProperty); }
            set { this.SetValue(OrientationProperty, value); }
        }

        // IScrollInfo Members
        /// <summary>
        /// Gets or sets a value that indicates whether scrolling on the horizontal axis is possible.
        /// </summary>
        [DefaultValue(false)]
        public bool CanHorizontallyScroll {
            get {
                if (!this.scrollData.IsValueCreated)
                    return false;

                return this.scrollData.Value.CanHorizontallyScroll;
            }
            set {
                if (this.scrollData.Value.CanHorizontallyScroll != value) {
                    this.scrollData.Value.CanHorizontallyScroll = value;
                    this.InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether scrolling on the vertical axis is possible.
        /// </summary>
        [DefaultValue(false)]
        public bool CanVerticallyScroll {
            get {
                if (!this.scrollData.IsValueCreated)
                    return false;

                return this.scrollData.Value.CanVerticallyScroll;
            }
            set {
                if (this.scrollData.Value.CanVerticallyScroll != value) {
                    this.scrollData.Value.CanVerticallyScroll = value;
                    this.InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Gets a value that contains the vertical size of the extent.
        /// </summary>
        public double ExtentHeight {
            get {
                if (!this.scrollData.IsValueCreated)
                    return 0d;

                return this.scrollData.Value.Extent.Height;
            }
        }

        /// <summary>
        /// Gets a value that contains the horizontal size of the extent.
        /// </summary>
        public double ExtentWidth {
            get {
                if (!this.scrollData.IsValueCreated)
                    return 0;

                return this.scrollData.Value.Extent.Width;
            }
        }

        /// <summary>
        /// Sets the amount of horizontal offset.
        /// </summary>
        /// <value>The offset.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double HorizontalOffset {
            get {
                if (!this.scrollData.IsValueCreated)
                    return 0d;

                return this.scrollData.Value.ComputedOffset.X;
            }
        }

        /// <summary>
        /// Scrolls down within content by one logical unit.
        /// </summary>
        public void LineDown() {
            // One line is one element along the stacking axis and 16 pixels on the cross axis.
            this.SetVerticalOffset(this.VerticalOffset + (this.Orientation == Orientation.Vertical ? 1d : 16));
        }

        /// <summary>
        /// Scrolls left within content by one logical unit.
        /// </summary>
        public void LineLeft() {
            this.SetHorizontalOffset(this.HorizontalOffset - (this.Orientation == Orientation.Horizontal ? 1d : 16));
        }

        /// <summary>
        /// Scrolls right within content by one logical unit.
        /// </summary>
        public void LineRight() {
            this.SetHorizontalOffset(this.HorizontalOffset + (this.Orientation == Orientation.Horizontal ? 1d : 16));
        }

        /// <summary>
        /// Scrolls up within content by one logical unit.
        /// </summary>
        public void LineUp() {
            this.SetVerticalOffset(this.VerticalOffset - (this.Orientation == Orientation.Vertical ? 1d : 16));
        }

        /// <summary>
        /// Forces content to scroll until the coordinate space of a System.Windows.Media.Visual is visible.
        /// </summary>
        /// <param name="visual">A System.Windows.Media.Visual that becomes visible.</param>
        /// <param name="rectangle">A bounding rectangle that identifies the coordinate space to make visible.</param>
        /// <returns>A System.Windows.Rect that is visible.</returns>
        public Rect MakeVisible(Visual visual, Rect rectangle) {
            if (rectangle.IsEmpty || visual == null || this == visual || !this.IsAncestorOf(visual))
                return Rect.Empty;

            rectangle = visual.TransformToAncestor(this).TransformBounds(rectangle);

            if (!this.IsScrolling)
                return rectangle;

            var childIndex = this.IndexOf(visual);
            if (-1 == childIndex)
                return rectangle;

            var newRect = rectangle;
            var newOffset = new Point();

            this.CalculatePhysicalScrolling(ref newRect, ref newOffset);
            CalculateLogicalScrolling(childIndex, ref newRect, ref newOffset);

            // Update the offset
            var needsMeasure = this.scrollData.Value.TryUpdateOffset(newOffset);

            // Update the layout
            if (needsMeasure)
                this.InvalidateMeasure();

            return newRect;
        }

        /// <summary>
        /// Scrolls down within content by the user mousewheel amount.
        /// </summary>
        public void MouseWheelDown() {
            // Vertical wheel steps use the system wheel line count, while the horizontal wheel
            // methods use a fixed 3.
            this.SetVerticalOffset(this.VerticalOffset + (ScrollData.WheelScrollLines * (this.Orientation == Orientation.Vertical ? 1d : 16)));
        }

        /// <summary>
        /// Scrolls left within content by the user mousewheel amount.
        /// </summary>
        public void MouseWheelLeft() {
            this.SetHorizontalOffset(this.HorizontalOffset - (3d * (this.Orientation == Orientation.Horizontal ? 1d : 16)));
        }

        /// <summary>
        /// Scrolls right within content by the user mousewheel amount.
        /// </summary>
        public void MouseWheelRight() {
            this.SetHorizontalOffset(this.HorizontalOffset + (3d * (this.Orientation == Orientation.Horizontal ? 1d : 16)));
        }

        /// <summary>
        /// Scrolls up within content by the user mousewheel amount.
        /// </summary>
        public void MouseWheelUp() {
            this.SetVerticalOffset(this.VerticalOffset - (ScrollData.WheelScrollLines * (this.Orientation == Orientation.Vertical ? 1d : 16)));
        }

        /// <summary>
        /// Scrolls down within content by one page.
        /// </summary>
        public void PageDown() {
            // Page steps move by the logical viewport, which is an element count along the
            // stacking axis.
            this.SetVerticalOffset(this.VerticalOffset + this.ViewportHeight);
        }

        /// <summary>
        /// Scrolls left within content by one page.
        /// </summary>
        public void PageLeft() {
            this.SetHorizontalOffset(this.HorizontalOffset - this.ViewportWidth);
        }

        /// <summary>
        /// Scrolls right within content by one page.
        /// </summary>
        public void PageRight() {
            this.SetHorizontalOffset(this.HorizontalOffset + this.ViewportWidth);
        }

        /// <summary>
        /// Scrolls up within content by one page.
        /// </summary>
        public void PageUp() {
            this.SetVerticalOffset(this.VerticalOffset - this.ViewportHeight);
        }

        /// <summary>
        /// Gets a System.Windows.Controls.ScrollViewer element that is an ancestor of System.Windows.Controls.IScrollInfo.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScrollViewer ScrollOwner {
            get {
                return this.scrollData.Value.ScrollOwner;
            }
            set {
                if (this.scrollData.Value.ScrollOwner != value) {
                    // Scrolling is invalidated before the owner is replaced, so Reset runs against
                    // the old owner while IsScrolling still reflects it.
                    this.InvalidateScrolling();
                    this.scrollData.Value.ScrollOwner = value;
                }
            }
        }

        /// <summary>
        /// Sets the amount of horizontal offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        public void SetHorizontalOffset(double offset) {
            if (Double.IsNaN(offset))
                throw new ArgumentOutOfRangeException(nameof(HorizontalOffset), SR.GetString(SRName.ExScrollOffsetCannotBeNaN, nameof(HorizontalOffset)));

            // Negative offsets are clamped to 0 here. The upper bound is applied later, during
            // measure.
            offset = Math.Max(0, offset);

            // The offset is written and a new measure is queued only on a real change. Measure
            // then turns the raw offset into the computed offset.
            if (!offset.IsEffectivelyEqual(this.scrollData.Value.Offset.X)) {
                this.scrollData.Value.Offset.X = offset;
                this.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Sets the amount of vertical offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        public void SetVerticalOffset(double offset) {
            if (Double.IsNaN(offset))
                throw new ArgumentOutOfRangeException(nameof(VerticalOffset), SR.GetString(SRName.ExScrollOffsetCannotBeNaN, nameof(VerticalOffset)));

            offset = Math.Max(0, offset);

            if (!offset.IsEffectivelyEqual(this.scrollData.Value.Offset.Y)) {
                this.scrollData.Value.Offset.Y = offset;
                this.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets the vertical offset of the scrolled content.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double VerticalOffset {
            get {
                if (!this.scrollData.IsValueCreated)
                    return 0d;

                return this.scrollData.Value.ComputedOffset.Y;
            }
        }

        /// <summary>
        /// Gets the vertical size of the viewport for this content.
        /// </summary>
        public double ViewportHeight {
            get {
                if (!this.scrollData.IsValueCreated)
                    return 0;

                return this.scrollData.Value.LogicalViewport.Height;
            }
        }

        /// <summary>
        /// Gets the horizontal size of the viewport for this content.
        /// </summary>
        public double ViewportWidth {
            get {
                if (!this.scrollData.IsValueCreated)
                    return 0;

                return this.scrollData.Value.LogicalViewport.Width;
            }
        }

        /// <summary>Calculates the logical scrolling offset, which is tracked in terms of "logical" units which are the indexes of the children in the panel.</summary>
        /// <param name="childIndex">Index of the child in the Children collection.</param>
        /// <param name="rect">Currently computed rect.</param>
        /// <param name="newOffset">Current offset.</param>
        private void CalculateLogicalScrolling(int childIndex, ref Rect rect, ref Point newOffset) {
            var data = this.scrollData.Value;
            var isTargetHorizontal = (this.Orientation == Orientation.Horizontal);

            var children = this.Children;
            if (childIndex >= children.Count)
                return;

            // Offset and viewport are truncated to whole element indexes.
            var logicalOffset = (int)(isTargetHorizontal ? data.ComputedOffset.X : data.ComputedOffset.Y);
            var logicalViewport = (int)(isTargetHorizontal ? data.LogicalViewport.Width : data.LogicalViewport.Height);
            var physicalOffset = 0d;
            
            // If the target (come in to view) is before the first visible element
            if (childIndex < logicalOffset) {
                logicalOffset = childIndex;
            }

            // If the target (come in to view) is after the last visible element
            else if (childIndex > logicalOffset + logicalViewport - 1) {
                var physicalSize = (isTargetHorizontal ? children[childIndex].DesiredSize.Width : children[childIndex].DesiredSize.Height);
                var physicalViewportLeft = data.PhysicalViewport - physicalSize;

                int index = childIndex;
                // This walks backward from the target, adding earlier elements while pixel room
                // remains, so the target ends up as the last element fully visible.
                while (index > 0 && physicalViewportLeft.IsEffectivelyGreaterThanOrEqual(0)) {
                    --index;
                    physicalSize = (isTargetHorizontal ? children[index].DesiredSize.Width : children[index].DesiredSize.Height);
                    physicalOffset += physicalSize;
                    physicalViewportLeft -= physicalSize;
                }

                // Adjust if neccessary
                if (index != childIndex && physicalViewportLeft.IsEffectivelyLessThan(0)) {
                    physicalOffset -= physicalSize;
                    ++index;
                }

                logicalOffset = index;
            }

            // Update the new offset and rect
            if (isTargetHorizontal) {
                newOffset.X = logicalOffset;
                // The returned rectangle's position along the stacking axis is the pixel distance
                // from the new first visible element to the target.
                rect.X = physicalOffset;
                rect.Width = children[childIndex].DesiredSize.Width;
            }
            else {
                newOffset.Y = logicalOffset;
                rect.Y = physicalOffset;
                rect.Height = children[childIndex].DesiredSize.Height;
            }
        }

        /// <summary>Determines the minimum amount to scroll assuming that the default value is between both ends.</summary>
        /// <param name="topView">Top of the view port.</param>
        /// <param name="bottomView">Bottom of the view port.</param>
        /// <param name="topChild">Top of the child, relative to the scrolling container.</param>
        /// <param name="bottomChild">Bottom of the child, relative to the scrolling container.</param>
        /// <returns>Minimal amount to scroll.</returns>
        private static double CalculateMinimalScrollOffset(double topView, double bottomView, double topChild, double bottomChild) {
            var defaultSize = (bottomView - topView);
            // This covers four cases. If the child sits above the view, the view scrolls to its
            // top, or to its bottom when the child is taller than the view. If the child sits
            // below the view, the view scrolls to its bottom, or to its top when the child is
            // taller. In any other case the view does not move. For example, with a view of 0..100
            // and a child at 150..180, the result is 80.
            var childFits = ((bottomChild - topChild) <= defaultSize);

            // Check if the child's top and bottom are above those of the view port
            if (topChild.IsEffectivelyLessThan(topView) && bottomChild.IsEffectivelyLessThan(bottomView)) {
                if (childFits)
                    return (topChild);
                else
                    return (bottomChild - defaultSize);
            }

            // Check if the child's top is below the view port and its bottom is also below
            if (topChild.IsEffectivelyGreaterThan(topView) && bottomChild.IsEffectivelyGreaterThan(bottomView)) {
                if (childFits)
                    return (bottomChild - defaultSize);
                else
                    return (topChild);
            }

            // Child fits and doesn't need to be scrolled
            return topView;
        }

        /// <summary>
        /// Calculates the physical scrolling.
        /// </summary>
        /// <param name="computedOffset">The computed offset.</param>
        /// <param name="viewportSize">Size of the viewport.</param>
        /// <param name="location">The location.</param>
        /// <param name="size">The size.</param>
        /// <param name="offset">The offset.</param>
        private static void CalculatePhysicalScrolling(double computedOffset, double viewportSize, ref double location, ref double size, out double offset) {
            offset = 0d;

            double childTop = location + computedOffset;
            double childBottom = childTop + size;

            offset = CalculateMinimalScrollOffset(computedOffset, computedOffset + viewportSize, childTop, childBottom);

            // The rectangle is clipped to the part that is visible at the new offset and stored
            // relative to the old offset. If the two do not overlap, the size becomes 0.
            childTop = Math.Max(childTop, offset);
            childBottom = Math.Min(childBottom, offset + viewportSize);

            location = childTop - computedOffset;
            size = Math.Max(childBottom - childTop, 0);
        }

        /// <summary>
        /// Calculates the physical scrolling, which is tracked in terms of what is currently being viewed in pixels.
        /// Calculates the minimal amount to scroll.
        /// </summary>
        /// <param name="rect">The rect.</param>
        /// <param name="newOffset">The new offset.</param>
        private void CalculatePhysicalScrolling(ref Rect rect, ref Point newOffset) {
            var data = this.scrollData.Value;

            // Horizontal or Vertical ?
            if (this.Orientation == Orientation.Horizontal) {
                // Physical scrolling applies only on the cross axis, because the stacking axis
                // scrolls by index in CalculateLogicalScrolling.
                double offset1 = rect.Y;
                double offset2 = rect.Height;

                CalculatePhysicalScrolling(data.ComputedOffset.Y, this.ViewportHeight, ref offset1, ref offset2, out var offset);

                rect.Y = offset1;
                rect.Height = offset2;

                newOffset.Y = offset;
            }
            else {
                double offset1 = rect.X;
                double offset2 = rect.Width;

                CalculatePhysicalScrolling(data.ComputedOffset.X, this.ViewportWidth, ref offset1, ref offset2, out var offset);

                rect.X = offset1;
                rect.Width = offset2;

                newOffset.X = offset;
            }
        }
        
        /// <summary>
        /// Gets the final rectangle for an element.
        /// </summary>
        /// <param name="elements">The elements.</param>
        /// <param name="finalSize">The final size.</param>
        /// <param name="isHorizontal">If true, orientation is horizontal.</param>
        /// <returns>A <see cref="Rect" />.</returns>
        private Rect GetFinalRect(IList<UIElement> elements, Size finalSize, bool isHorizontal) {
            double x = 0d;
            double y = 0d;

            if (this.IsScrolling) {
                var data = this.scrollData.Value;
                if (isHorizontal) {
                    // This shifts the content back by the summed lengths of the elements before
                    // the logical offset. With widths 40 and 60 and an offset of 2, x is -100. The
                    // Select call assumes no null elements.
                    x = -1 * elements.Select(e => e.DesiredSize.Width).Take((int)data.ComputedOffset.X).Sum();
                    y = -1 * data.ComputedOffset.Y;
                }
                else {
                    x = -1 * data.ComputedOffset.X;
                    y = -1 * elements.Select(e => e.DesiredSize.Height).Take((int)data.ComputedOffset.Y).Sum();
                }
            }

            return new Rect(x, y, finalSize.Width, finalSize.Height);
        }

        /// <summary>Gets the index of the child that contains the visual object</summary>
        /// <param name="visual">Visual child object.</param>
        /// <returns>The index of the child; -1 if the visual isn't a child.</returns>
        private int IndexOf(Visual visual) {
            DependencyObject child = visual;

            var parent = VisualTreeHelper.GetParent(child);

            // This climbs the visual tree to find the direct child of this panel. It returns -1 if
            // the root is reached without meeting the panel.
            while (this != parent) {
                child = parent;
                parent = VisualTreeHelper.GetParent(child);

                if (parent == null)
                    return -1;
            }

            return this.Children.IndexOf((UIElement)child);
        }

        /// <summary>
        /// Invalidates the scrolling.
        /// </summary>
        private void InvalidateScrolling() {
            // The measure is queued, and the stored offsets and sizes are reset only when a
            // ScrollViewer owns the panel.
            this.InvalidateMeasure();

            if (this.IsScrolling)
                this.scrollData.Value.Reset();
        }
    }
}
