namespace QuaneniaSoftware.Windows.Controls.Views {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using QuaneniaSoftware.Windows.Controls.Views.Primitives;
    using QuaneniaSoftware.Windows.Data;

    /// <summary>
    /// Represents a panel that positions child elements in sequential position from left to right or top to bottom, 
    /// breaking content to the next row at the edge of the containing box.
    /// Subsequent ordering happens in sequential order from top to bottom or from left to right, depending on the value of the Orientation property.
    /// </summary>
    public class AnimatedWrapPanel : PanelBase {

        /// <summary>Identifies the IsEmptySpaceEvenlyDistributed dependency property.</summary>
        public static readonly DependencyProperty IsEmptySpaceEvenlyDistributedProperty =
            DependencyProperty.Register("IsEmptySpaceEvenlyDistributed", typeof(bool), typeof(AnimatedWrapPanel),
            new FrameworkPropertyMetadata(false, OnIsEmptySpaceEvenlyDistributedPropertyValueChanged));
        
        /// <summary>Identifies the ItemHeight dependency property.</summary>
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register("ItemHeight", typeof(double), typeof(AnimatedWrapPanel),
            new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange),
            ValidationHelper.ValidateDoubleIsPositiveOrNaN);

        /// <summary>Identifies the ItemWidth dependency property.</summary>
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register("ItemWidth", typeof(double), typeof(AnimatedWrapPanel),
            new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange),
            ValidationHelper.ValidateDoubleIsPositiveOrNaN);

        /// <summary>Identifies the Orientation dependency property.</summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(AnimatedWrapPanel),
            new FrameworkPropertyMetadata(Orientation.Horizontal, OnOrientationPropertyValueChanged));

        /// <summary>
        /// Arranges the specified set of elements and layout result on this <see cref="AnimatedWrapPanel" />.
        /// </summary>
        /// <param name="isHorizontal">If <c>true</c>, orientation is horizontal; otherwise it is vertical.</param>
        /// <param name="isEmptySpaceEvenlyDistributed">If <c>true</c> empty space is evenly distributed on each row.</param>
        /// <param name="isLayoutUpdatePending">If <c>true</c>, a layout update is pending.</param>
        /// <param name="elements">The elements to arrange.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="endIndex">The end index.</param>
        /// <param name="rowOffset">The row offset.</param>
        /// <param name="rowHeight">Height of the row.</param>
        /// <param name="rowWidth">Width of the row.</param>
        /// <param name="useItemRestrictedSize">Indicates whether to use a restricted size.</param>
        /// <param name="itemRestrictedSize">Size of the restricted item.</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void ArrangeRow(bool isHorizontal, bool isEmptySpaceEvenlyDistributed, bool isLayoutUpdatePending, IList<UIElement> elements, int startIndex, int endIndex, double rowOffset, double rowHeight, double rowWidth, bool useItemRestrictedSize, double itemRestrictedSize) {
            double offset = 0d;
            double extraMargin = 0d;

            // Calculate the extra margin if required
            if (isEmptySpaceEvenlyDistributed) {
                double totalSize = 0d;
                for (int childIndex = startIndex; childIndex < endIndex; childIndex++) {
                    var child = elements[childIndex];
                    if (child != null) {
                        if (useItemRestrictedSize)
                            totalSize += itemRestrictedSize;
                        else if (isHorizontal)
                            totalSize += child.DesiredSize.Width;
                        else
                            totalSize += child.DesiredSize.Height;
                    }
                }
                double emptySize = rowWidth - totalSize;

                // The empty space is split into one more gap than there are slots, so elements get
                // equal gaps at both ends and between them. For example, a 300px row with two
                // 100px elements gets gaps of 100/3 each. When the row overflows, emptySize is
                // negative and the gaps shrink.
                extraMargin = emptySize / (endIndex - startIndex + 1);

                // One margin for the front end per row
                offset += extraMargin;
            }

            // Arrange the actual elements
            for (int index = startIndex; index < endIndex; index++) {
                var element = elements[index];
                if (element != null) {
                    double elementSize;
                    if (useItemRestrictedSize)
                        elementSize = itemRestrictedSize;
                    else if (isHorizontal)
                        elementSize = element.DesiredSize.Width;
                    else
                        elementSize = element.DesiredSize.Height;

                    // Cache the arrange stae
                    var state = new ArrangeState(element, false, isLayoutUpdatePending);
                    // In vertical mode the rectangle's axes are swapped, so the row offset moves
                    // along X and the element size along Y.
                    if (isHorizontal)
                        state.ArrangeRect = new Rect(offset, rowOffset, elementSize, rowHeight);
                    else
                        state.ArrangeRect = new Rect(rowOffset, offset, rowHeight, elementSize);

                    // Save the needed information so that the element's arrange
                    //   animation is properly calculated and triggered
                    PanelBase.SetArrangeState(element, state);

                    // The offset moves forward only past non-null elements, so null slots take no
                    // space. They are still counted in the gap divisor above.
                    offset += elementSize + extraMargin;
                }
            }
        }

        /// <summary>
        /// Handles the IsEmptySpaceEvenlyDistributedPropertyValueChanged event.
        /// </summary>
        /// <param name="d">The object that fired the event.</param>
        /// <param name="e">A DependencyPropertyChangedEventArgs that contains the event data.</param>
        private static void OnIsEmptySpaceEvenlyDistributedPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Cast the sender into the AnimatedWrapPanel type
            var panel = d as AnimatedWrapPanel;
            if (panel != null) {
                
                // Notify that layout will be refreshed
                panel.IsLayoutUpdatePending = true;
                
                // Invalidate the arrange
                panel.InvalidateArrange();
            
            }
        }
        
        /// <summary>
        /// Handles the OnOrientationPropertyValueChanged event.
        /// </summary>
        /// <param name="d">The object that fired the event.</param>
        /// <param name="e">A DependencyPropertyChangedEventArgs that contains the event data.</param>
        private static void OnOrientationPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Cast the sender into the AnimatedWrapPanel type
            var panel = d as AnimatedWrapPanel;
            if (panel != null) {
            
                // Notify that layout will be refreshed
                panel.IsLayoutUpdatePending = true;
                
                // Invalidate the measure
                panel.InvalidateMeasure();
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

            bool isHorizontal = (this.Orientation == Orientation.Horizontal);
            bool isEmptySpaceEvenlyDistributed = this.IsEmptySpaceEvenlyDistributed;
            double itemWidth = this.ItemWidth;
            double itemHeight = this.ItemHeight;
            bool isLayoutUpdatePending = this.IsLayoutUpdatePending;
            this.IsLayoutUpdatePending = false;

            // ItemWidth and ItemHeight count only when they are finite. NaN, the default, means
            // each element's desired size is used.
            bool useItemRestrictedWidth = (!Double.IsNaN(itemWidth) && !Double.IsInfinity(itemWidth));
            bool useItemRestrictedHeight = (!Double.IsNaN(itemHeight) && !Double.IsInfinity(itemHeight));
            // Rows are always computed as if horizontal. In vertical mode, width and height are
            // swapped here and swapped back when rectangles are built.
            double realWidth = isHorizontal ? finalSize.Width : finalSize.Height;
            double restrictedItemSize = isHorizontal ? itemWidth : itemHeight;
            // This reads the Orientation property again instead of isHorizontal. The result is the
            // same within this pass.
            bool useItemRestrictedSize = (this.Orientation == Orientation.Horizontal ? useItemRestrictedWidth : useItemRestrictedHeight);

            // Arrange children along the secondary axis
            var rowSize = new Size(0, 0);
            double rowOffset = 0;
            int rowStart = 0;
            int eCount = elements.Count;
            for (int index = 0; index < eCount; index++) {

                // Cache the element
                UIElement element = elements[index];

                // Ensure the element is not null (i.e. skip it)
                if (element != null) {

                    Size elementSize;
                    if (isHorizontal)
                        elementSize = new Size(useItemRestrictedWidth ? itemWidth : element.DesiredSize.Width, useItemRestrictedHeight ? itemHeight : element.DesiredSize.Height);
                    else
                        elementSize = new Size(useItemRestrictedHeight ? itemHeight : element.DesiredSize.Height, useItemRestrictedWidth ? itemWidth : element.DesiredSize.Width);

                    // Check if the element fits on the current row
                    if (rowSize.Width + elementSize.Width > realWidth) {

                        // Arrange the current row
                        this.ArrangeRow(isHorizontal, isEmptySpaceEvenlyDistributed, isLayoutUpdatePending, elements, rowStart, index, rowOffset, rowSize.Height, realWidth, useItemRestrictedSize, restrictedItemSize);

                        // Open a new row
                        rowOffset += rowSize.Height;
                        rowSize = elementSize;
                        // The row that was flushed ends just before this index, so the element
                        // that overflowed opens the next row.
                        rowStart = index;
                    }
                    else {
                        // Add the child to the current line
                        rowSize.Width += elementSize.Width;
                        rowSize.Height = Math.Max(elementSize.Height, rowSize.Height);
                    }
                }
            }

            // Arrange the last non-empty row
            if (rowStart < eCount)
                this.ArrangeRow(isHorizontal, isEmptySpaceEvenlyDistributed, isLayoutUpdatePending, elements, rowStart, eCount, rowOffset, rowSize.Height, realWidth, useItemRestrictedSize, restrictedItemSize);

            return finalSize;
        }

        /// <summary>
        /// Gets or sets whether remaining space on each row is evenly distributed around each element.
        /// </summary>
        public bool IsEmptySpaceEvenlyDistributed {
            get { return (bool)this.GetValue(IsEmptySpaceEvenlyDistributedProperty); }
            set { this.SetValue(IsEmptySpaceEvenlyDistributedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height that is applied to items.
        /// </summary>
        [TypeConverter(typeof(LengthConverter))]
        public double ItemHeight {
            get { return (double)this.GetValue(ItemHeightProperty); }
            set { this.SetValue(ItemHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width that is applied to items.
        /// </summary>
        [TypeConverter(typeof(LengthConverter))]
        public double ItemWidth {
            get { return (double)this.GetValue(ItemWidthProperty); }
            set { this.SetValue(ItemWidthProperty, value); }
        }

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

            bool isHorizontal = (this.Orientation == Orientation.Horizontal);
            double itemWidth = this.ItemWidth;
            double itemHeight = this.ItemHeight;

            bool useItemRestrictedWidth = (!Double.IsNaN(itemWidth) && !Double.IsInfinity(itemWidth));
            bool useItemRestrictedHeight = (!Double.IsNaN(itemHeight) && !Double.IsInfinity(itemHeight));

            // Determine the available size that each child is measured with
            var itemAvailableSize = new Size(useItemRestrictedWidth ? itemWidth : availableSize.Width, useItemRestrictedHeight ? itemHeight : availableSize.Height);
            double realWidth = isHorizontal ? availableSize.Width : availableSize.Height;

            // Keep track of the primary direction size for each line
            var lineSize = new Size(0, 0);

            // Keep track of the size of all lines
            var panelSize = new Size(0, 0);
            int eCount = elements.Count;
            for (int index = 0; index < eCount; index++) {
                
                // Cache the element
                UIElement element = elements[index];

                // Ensure the element is not null (i.e. skip it)
                if (element != null) {
                    // With a fixed item size, each child is measured against that size instead of
                    // the panel's.
                    element.Measure(itemAvailableSize);

                    Size elementSize;
                    if (isHorizontal)
                        elementSize = new Size(useItemRestrictedWidth ? itemWidth : element.DesiredSize.Width, useItemRestrictedHeight ? itemHeight : element.DesiredSize.Height);
                    else
                        elementSize = new Size(useItemRestrictedHeight ? itemHeight : element.DesiredSize.Height, useItemRestrictedWidth ? itemWidth : element.DesiredSize.Width);


                    // Check if the child fits in the current line
                    if (lineSize.Width + elementSize.Width > realWidth) {

                        // The current line does not fit the child any longer 
                        // --> A new line is started

                        // Keep track of the the largest line lenght
                        panelSize.Width = Math.Max(lineSize.Width, panelSize.Width);

                        // Increment the height of the panel
                        panelSize.Height += lineSize.Height;

                        // Start the new line
                        lineSize = elementSize;
                    }
                    else {

                        // The current line can still host additional elements
                        // --> The child is added to the current line

                        // Increment the line length
                        lineSize.Width += elementSize.Width;

                        // Keep track of the highest child in the current line
                        lineSize.Height = Math.Max(elementSize.Height, lineSize.Height);
                    }
                }
            }

            // Keep track of the the largest line lenght
            panelSize.Width = Math.Max(lineSize.Width, panelSize.Width);

            // Increment the height of the panel
            panelSize.Height += lineSize.Height;

            // Rows were summed in row terms, so in vertical mode the size is swapped back to width
            // and height.
            panelSize = isHorizontal ? panelSize : new Size(panelSize.Height, panelSize.Width);

            return panelSize;
        }

        /// <summary>
        /// Gets or sets the orientation that is used to arrange the items on screen.
        /// </summary>
        public Orientation Orientation {
            get { return (Orientation)this.GetValue(OrientationProperty); }
            set { this.SetValue(OrientationProperty, value); }
        }

    }
}
