/*
 * Lays out the panel's realized item containers in rows of itemsPerRowCount, widens the viewport
 * by the virtualization cache, scrolls items into view and inserts generated containers among the
 * children. ArrangeOverride reads the stored extended-viewport fields (first child index, first
 * item index, realized count, offsets) and arranges the first row. It then walks backward over
 * earlier rows and forward over later rows, while children past the extended range are placed one
 * at a time from their item indexes. Bringing an index into view realizes its whole row through
 * the generator and passes each container to AddContainerFromGenerator, which in recycling mode
 * keeps InternalChildren and _realizedChildren in step. Row width, spacing and child size all
 * derive from itemsPerRowCount.
 */
using ArcGIS.Desktop.Framework.Utilities;
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
    public partial class VirtualizingWrapPanel
    {
        #region Virtualization

        #region Extend viewport

        /// <summary>
        /// Returns the viewport grown by the cache before and after it, and raises
        /// itemsInExtendedViewportCount to cover the larger area. Only a vertical orientation moves
        /// and grows the rectangle; a horizontal one comes back as given. With MeasureCaches set,
        /// the cache lengths come from the measured wrapped sizes. Otherwise they are converted
        /// from the configured cacheLength between item and pixel units through an average row
        /// height.
        /// </summary>
        private Rect ExtendViewport(IHierarchicalVirtualizationAndScrollInfo virtualizationInfoProvider,
            bool isHorizontal, Rect viewport, VirtualizationCacheLength cacheLength,
            VirtualizationCacheLengthUnit cacheUnit, Size wrappedElementsPixelSizeInCacheBeforeViewport,
            Size wrappedElementsLogicalSizeInCacheBeforeViewport, Size wrappedElementsPixelSizeInCacheAfterViewport,
            Size wrappedElementsLogicalSizeInCacheAfterViewport, Size wrappedElementsPixelSize,
            Size wrappedElementsLogicalSize, ref int itemsInExtendedViewportCount)
        {
            double cacheLengthBeforeViewport;
            double cacheLengthAfterViewport;
            double totalWrappedPixelSize;
            double totalWrappedLogicalSize;
            double totalWrappedLogicalSizeInCacheBeforeViewport;

            var extendedViewport = viewport;
            // The average row pixel height used below is the previous viewport's wrapped pixel
            // height over its wrapped logical height, for example 400 over a logical height of 8
            // gives 50. If either of the two is not above zero, the scroll viewer's line delta is
            // used instead.
            if (!isHorizontal)
            {
                //new scroll offset = old scroll offset + sum of wrapped children heights in the cache before viewport
                //note that a new first item in the viewport will not always be determined using this calculation. in some cache scenarios first existing item before/after viewport
                //will need preparation and inserting into the viewport. however, when the scroll offset changes significantly due to for example the
                //scrollbar thumb being dragged very fast, then this whole calculation is needed to determine the new first item in the viewport
                var averageWrappedRowPixelHeight = DoubleUtil.GreaterThan(_previousWrappedElementsPixelSizeInViewportInfo.Size.Height, 0d) &&
                    DoubleUtil.GreaterThan(_previousWrappedElementsLogicalSizeInViewportInfo.Size.Height, 0d) ?
                    _previousWrappedElementsPixelSizeInViewportInfo.Size.Height / _previousWrappedElementsLogicalSizeInViewportInfo.Size.Height : _scrollViewerScrollLineDelta;
                // Totals of all wrapped rows, used below when the viewport is empty to anchor the
                // cache at the end of the content.
                totalWrappedPixelSize = wrappedElementsPixelSize.Height;
                totalWrappedLogicalSize = wrappedElementsLogicalSize.Height;

                // Measured caches take their sizes directly from the wrapped sizes of the cache
                // regions passed in.
                if (MeasureCaches)
                {
                    cacheLengthBeforeViewport = wrappedElementsPixelSizeInCacheBeforeViewport.Height;
                    cacheLengthAfterViewport = wrappedElementsPixelSizeInCacheAfterViewport.Height;
                    totalWrappedLogicalSizeInCacheBeforeViewport = wrappedElementsLogicalSizeInCacheBeforeViewport.Height;
                }
                else
                {
                    // Item cache lengths become pixels by whole rows: 10 items with 4 per row is
                    // ceil(2.5) = 3 rows, and 3 rows of 50 pixels give 150. Pixel cache lengths
                    // pass through unchanged.
                    var pixelWrappedCacheLength = cacheUnit == VirtualizationCacheLengthUnit.Item ? (int)Math.Ceiling((double)cacheLength.CacheBeforeViewport / itemsPerRowCount) * averageWrappedRowPixelHeight : cacheLength.CacheBeforeViewport;
                    cacheLengthBeforeViewport = pixelWrappedCacheLength;

                    pixelWrappedCacheLength = cacheUnit == VirtualizationCacheLengthUnit.Item ? (int)Math.Ceiling((double)cacheLength.CacheAfterViewport / itemsPerRowCount) * averageWrappedRowPixelHeight : cacheLength.CacheAfterViewport;
                    cacheLengthAfterViewport = pixelWrappedCacheLength;

                    // The logical cache before the viewport goes the other way: a 120 pixel cache
                    // over 50 pixel rows is ceil(2.4) = 3 rows, and 3 rows of 4 give 12 items. An
                    // item cache is used as is.
                    var itemCacheLength = cacheUnit == VirtualizationCacheLengthUnit.Item ? cacheLength.CacheBeforeViewport : (int)Math.Ceiling((double)cacheLength.CacheBeforeViewport / averageWrappedRowPixelHeight) * itemsPerRowCount;
                    totalWrappedLogicalSizeInCacheBeforeViewport = itemCacheLength;

                    // Keeps the cache before the viewport at least as large as the gap between the
                    // stored _viewport and _extendedViewport tops. The gap is in pixels when
                    // IsPixelBased and in logical units otherwise.
                    if (IsPixelBased)
                        cacheLengthBeforeViewport = Math.Max(cacheLengthBeforeViewport, Math.Abs(_viewport.Y - _extendedViewport.Y));
                    else
                        totalWrappedLogicalSizeInCacheBeforeViewport = Math.Max(totalWrappedLogicalSizeInCacheBeforeViewport, Math.Abs(_viewport.Y - _extendedViewport.Y));
                }

                if (IsPixelBased)
                {
                    // When not scrolling, with a virtualization info provider, a zero-height
                    // viewport and some cache before it, the extended viewport starts that cache
                    // length above the end of the content instead of above the viewport top.
                    if (!IsScrolling && virtualizationInfoProvider != null && IsViewportEmpty(isHorizontal, extendedViewport) && DoubleUtil.GreaterThan(cacheLengthBeforeViewport, 0))
                    {
                        extendedViewport.Y = totalWrappedPixelSize - cacheLengthBeforeViewport;
                    }
                    else
                    {
                        // Otherwise the top moves up by the cache before the viewport, so Y can
                        // become negative near the start of the content.
                        extendedViewport.Y -= cacheLengthBeforeViewport;
                    }

                    // Height grows by both caches so the rectangle spans the cache before, the
                    // viewport and the cache after.
                    extendedViewport.Height += cacheLengthBeforeViewport + cacheLengthAfterViewport;
                }
                else
                {
                    // Same anchoring as the pixel case but in logical units: the top is the total
                    // logical size minus the logical cache before the viewport.
                    if (!IsScrolling && virtualizationInfoProvider != null && IsViewportEmpty(isHorizontal, extendedViewport) && DoubleUtil.GreaterThan(cacheLengthBeforeViewport, 0))
                    {
                        extendedViewport.Y = totalWrappedLogicalSize - totalWrappedLogicalSizeInCacheBeforeViewport;
                    }
                    else
                    {
                        extendedViewport.Y -= totalWrappedLogicalSizeInCacheBeforeViewport;
                    }

                    extendedViewport.Height += cacheLengthBeforeViewport + cacheLengthAfterViewport;
                }
            }

            // With measured caches, the count is the one already realized.
            if (MeasureCaches)
            {
                itemsInExtendedViewportCount = _actualItemsInExtendedViewportCount;
            }
            else
            {
                // Scales the realized count by how much larger the extended viewport is than the
                // viewport, never below 1. A zero viewport size yields NaN or infinity, which
                // resets the factor to 1.
                var extendedViewportFactor = Math.Max(1, isHorizontal ? extendedViewport.Width / viewport.Width : extendedViewport.Height / viewport.Height);
                if (DoubleUtil.IsNaN(extendedViewportFactor) || Double.IsPositiveInfinity(extendedViewportFactor))
                {
                    extendedViewportFactor = 1;
                }
                else if (Double.IsNegativeInfinity(extendedViewportFactor))
                {
                    extendedViewportFactor = 0;
                }
                // Example: a viewport height of 400 extended to 700 gives 1.75, and 20 realized
                // items give ceil(35) = 35. Rounding down to whole rows of 4 gives 32, and the
                // count passed in is kept if it is larger.
                var extendedItemsInExtendedViewportCount = (int)Math.Ceiling(extendedViewportFactor * _actualItemsInExtendedViewportCount);
                extendedItemsInExtendedViewportCount = (int)Math.Floor(extendedItemsInExtendedViewportCount / (double)itemsPerRowCount) * itemsPerRowCount;
                itemsInExtendedViewportCount = Math.Max(extendedItemsInExtendedViewportCount, itemsInExtendedViewportCount);
            }

            return extendedViewport;
        }

        /// <summary>
        /// True when the viewport has no width for a horizontal layout, or no height otherwise,
        /// within DoubleUtil's tolerance.
        /// </summary>
        private bool IsViewportEmpty(bool isHorizontal, Rect viewport)
        {
            // omit check for MinViewport
            if (isHorizontal)
            {
                return DoubleUtil.AreClose(viewport.Width, 0);
            }
            else
            {
                return DoubleUtil.AreClose(viewport.Height, 0);
            }
        }
        #endregion
        #region Item arrangement in the extended viewport

        /// <summary>
        /// Arranges children from the first one in the extended viewport to the end. The helpers
        /// advance i, each by a whole row or by one child. Children inside the extended range are
        /// laid out row by row from the stored first-line offset, and children after it are placed
        /// individually from their item indexes. Any exception is logged at trace level, and the
        /// arrange size is still returned.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            try
            {
                // determine the available size, child size, amount of space available and potential rendering optimizations
                ItemsControl itemsControl = null;
                GroupItem groupItem = null;
                IHierarchicalVirtualizationAndScrollInfo virtualizingInfoProvider = null;
                IContainItemStorage itemStorageProvider = null;
                object groupOrItemStorage = null;
                IContainItemStorage itemStorage;
                var isHorizontal = Orientation == Orientation.Horizontal;
                bool forwardDirection = false;
                // GetOwners supplies the item storage that serves as the container size provider
                // below.
                GetOwners(false, isHorizontal, out itemsControl, out groupItem, out itemStorageProvider, out virtualizingInfoProvider, out groupOrItemStorage, out itemStorage, out forwardDirection);

                var children = RealizedChildren;
                var items = ((ItemContainerGenerator)ItemContainerGenerator).Items;
                var containerSizeProvider = itemStorage;

                // The uniform or average container size becomes the row height in ArrangeLine when
                // containers are uniformly sized and no item height is set.
                bool areContainersUniformlySized = GetAreContainersUniformlySized(containerSizeProvider, groupOrItemStorage);
                GetUniformOrAverageContainerSize(containerSizeProvider, groupOrItemStorage, IsPixelBased, out double uniformOrAverageContainerWidth, out double uniformOrAverageContainerHeight);

                // rcChild carries the running position from row to row. The previousLine values
                // hold the last arranged row's size, top-left corner and first item index, where
                // -1 means no row has been arranged yet.
                Rect rcChild = new Rect(arrangeSize);
                Size previousLineSize = new Size();
                int previousLineFirstChildItemIndex = -1;
                Point previousLineOffset = new Point();
                // NaN in either dimension of childSize means that dimension is taken from the
                // children's desired sizes.
                Size childSize = CalculateChildArrangeSize(arrangeSize);
                bool childSizeWidthDefined = !DoubleUtil.IsNaN(childSize.Width);
                bool childSizeHeightDefined = !DoubleUtil.IsNaN(childSize.Height);

                // Spacing depends only on the child width and itemsPerRowCount, so every row
                // shares the same gaps.
                CalculateSpacing(arrangeSize, childSize, out double innerSpacing, out double outerSpacing);

                // Only the helpers advance i. Each call moves it past at least one child, which
                // ends the loop.
                for (int i = _firstItemInExtendedViewportChildIndex; i < children.Count;)
                {
                    //arrange the line of children items
                    if (i >= _firstItemInExtendedViewportChildIndex && i < _firstItemInExtendedViewportChildIndex + _actualItemsInExtendedViewportCount)
                    {
                        // The first row sets the origin for the rows after it and the rows before
                        // it.
                        if (i == _firstItemInExtendedViewportChildIndex)
                        {
                            //arrange the first line in the extended viewport
                            ArrangeFirstLineInExtendedViewport(isHorizontal, itemStorageProvider, children, ref i, _firstItemInExtendedViewportChildIndex + _actualItemsInExtendedViewportCount - 1,
                                childSizeWidthDefined, childSizeHeightDefined, childSize, outerSpacing, innerSpacing, areContainersUniformlySized, uniformOrAverageContainerHeight, ref rcChild, ref previousLineSize, ref previousLineOffset, ref previousLineFirstChildItemIndex);

                            //arrange also the lines before the first line in the extended viewport
                            var rcChildLineBefore = rcChild;
                            // The backward walk works on copies, so it does not disturb the state
                            // used by the forward rows.
                            var previousLineSizeLineBefore = previousLineSize;
                            int previousLineFirstChildItemIndexLineBefore = previousLineFirstChildItemIndex;
                            Point previousLineOffsetLineBefore = previousLineOffset;
                            // Walks earlier rows backward in steps of itemsPerRowCount. For
                            // example, first extended child 9 with 4 per row gives rows starting
                            // at children 5 and 1, and each row is placed above the one arranged
                            // before it.
                            for (int j = _firstItemInExtendedViewportChildIndex - itemsPerRowCount; j >= 0; j -= itemsPerRowCount)
                            {
                                // k is a copy because ArrangeLine advances its index argument by
                                // the number of children it places.
                                int k = j;
                                ArrangeLineBeyondTheExtendedViewport(isHorizontal, children, ref k, childSizeWidthDefined, childSizeHeightDefined, childSize, outerSpacing, innerSpacing,
                                    items, itemStorageProvider, areContainersUniformlySized, uniformOrAverageContainerHeight, true, ref rcChildLineBefore, ref previousLineSizeLineBefore, ref previousLineOffsetLineBefore, ref previousLineFirstChildItemIndexLineBefore);
                            }
                        }
                        else
                        {
                            // Later rows inside the extended range stack directly below the
                            // previous row.
                            ArrangeOtherLineInExtendedViewport(isHorizontal, itemStorageProvider, children, ref i, _firstItemInExtendedViewportChildIndex + _actualItemsInExtendedViewportCount - 1,
                                childSizeWidthDefined, childSizeHeightDefined, childSize, outerSpacing, innerSpacing, areContainersUniformlySized, uniformOrAverageContainerHeight, ref rcChild, ref previousLineSize, ref previousLineOffset, ref previousLineFirstChildItemIndex);
                        }
                    }
                    else
                    {
                        // Children after the extended range are arranged one by one from their
                        // item indexes rather than as rows.
                        ArrangeItemsBeyondTheExtendedViewport(isHorizontal, itemStorageProvider, children, ref i,
                            childSizeWidthDefined, childSizeHeightDefined, childSize, outerSpacing, innerSpacing,
                            items, areContainersUniformlySized, uniformOrAverageContainerHeight, false, ref rcChild, ref previousLineSize, ref previousLineOffset, ref previousLineFirstChildItemIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Arranging the items failed in VirtualizingStackPanel: " + ex.Message;
                // The failure is written only when trace logging is enabled, and the exception is
                // not rethrown.
                if (EventLog.ShouldLog(EventLog.EventType.Trace))
                {
                    EventLog.Write(EventLog.EventType.Trace, msg, false);
                }
            }
            // The panel claims the full arrange size regardless of its children.
            return arrangeSize;
        }
        /// <summary>
        /// Starts the first extended row at the origin plus a stored offset, on X for a horizontal
        /// layout and on Y otherwise. Pixel-based panels use _firstItemInExtendedViewportOffset.
        /// Other panels use _pixelDistanceToFirstContainerInExtendedViewport when they are not
        /// scrolling or have virtualizing children. Non-virtualizing panels start at 0.
        /// </summary>
        private void ArrangeFirstLineInExtendedViewport(bool isHorizontal, IContainItemStorage itemStorageProvider, IList children, ref int i, int lastChildItemIndex,
            bool childSizeWidthDefined, bool childSizeHeightDefined, Size definedChildSize, double outerSpacing, double innerSpacing, bool areContainersUniformlySized, double uniformOrAverageContainerSize,
            ref Rect rcChild, ref Size previousLineSize, ref Point previousLineOffset, ref int previousLineFirstChildItemIndex)
        {
            rcChild.X = 0;
            rcChild.Y = 0;

            if (IsVirtualizing)
            {
                if (IsPixelBased)
                {
                    if (isHorizontal)
                    {
                        rcChild.X += _firstItemInExtendedViewportOffset;
                    }
                    else
                    {
                        rcChild.Y += _firstItemInExtendedViewportOffset;
                    }
                }
                else if (!IsScrolling || HasVirtualizingChildren)
                {
                    if (isHorizontal)
                    {
                        rcChild.X += _pixelDistanceToFirstContainerInExtendedViewport;
                    }
                    else
                    {
                        rcChild.Y += _pixelDistanceToFirstContainerInExtendedViewport;
                    }
                }
            }

            ArrangeLine(isHorizontal, itemStorageProvider, children, ref i, lastChildItemIndex, childSizeWidthDefined, childSizeHeightDefined, definedChildSize, outerSpacing, innerSpacing,
                areContainersUniformlySized, uniformOrAverageContainerSize, ref rcChild, ref previousLineSize, ref previousLineOffset);
            // Stores an item index, not a child index, because later distance calculations work
            // with item indexes.
            previousLineFirstChildItemIndex = _firstItemInExtendedViewportIndex;
        }
        /// <summary>
        /// Arranges up to itemsPerRowCount children starting at i, stopping at lastChildItemIndex,
        /// in one row starting at rcChild.X, then advances i by the number placed. Every child in
        /// the row gets the same width and height.
        /// </summary>
        private void ArrangeLine(bool isHorizontal, IContainItemStorage itemStorageProvider, IList children, ref int i, int lastChildItemIndex,
            bool childSizeWidthDefined, bool childSizeHeightDefined, Size definedChildSize, double outerSpacing, double innerSpacing, bool areContainersUniformlySized, double uniformOrAverageContainerSize,
            ref Rect rcChild, ref Size previousLineSize, ref Point previousLineOffset)
        {
            var firstChildCurrentLineIndex = i;

            //arrange the line of children items
            UIElement uiChild;
            double maxChildWidth = 0;
            // The width is the defined item width, or else the desired width of the row's first
            // child, shared by the whole row.
            if (childSizeWidthDefined)
            {
                maxChildWidth = definedChildSize.Width;
            }
            else
            {
                uiChild = (UIElement)children[firstChildCurrentLineIndex];
                maxChildWidth = uiChild.DesiredSize.Width;
            }
            double maxChildHeight = 0;
            if (childSizeHeightDefined)
            {
                maxChildHeight = definedChildSize.Height;
            }
            else
            {
                // The row height is the defined height, the uniform container size, or the tallest
                // desired height among the row's children.
                if (areContainersUniformlySized)
                {
                    maxChildHeight = uniformOrAverageContainerSize;
                }
                else
                {
                    for (int j = firstChildCurrentLineIndex; j < firstChildCurrentLineIndex + itemsPerRowCount && j <= lastChildItemIndex; j++)
                    {
                        uiChild = (UIElement)children[j];
                        maxChildHeight = Math.Max(maxChildHeight, uiChild.DesiredSize.Height);
                    }
                }
            }
            int actualItemsPerRowCount = 0;
            // Each step advances X from the previous child while rcChild.Y stays at the row top,
            // so the row runs along X.
            for (int j = firstChildCurrentLineIndex; j < firstChildCurrentLineIndex + itemsPerRowCount && j <= lastChildItemIndex; j++)
            {
                rcChild.Height = maxChildHeight;
                rcChild.Width = maxChildWidth;

                if (j == firstChildCurrentLineIndex)
                {
                    // The row offset is recorded before outer spacing is added, so it marks the
                    // row's left edge for the rows that follow.
                    previousLineOffset = rcChild.Location;
                    rcChild.X += outerSpacing;
                }
                else
                {
                    // Example: with outer spacing 20, width 100 and inner spacing 10, a row
                    // starting at 0 places children at X 20, 130 and 240.
                    rcChild.X += maxChildWidth + innerSpacing;
                }

                uiChild = (UIElement)children[j];
                uiChild.Arrange(rcChild);
                actualItemsPerRowCount++;

                SetItemsHostInsetForChild(j, uiChild, itemStorageProvider, isHorizontal);
            }
            //important: save actual items count because this line is not using all possible items per row count. therefore also the calculated item size is not same as calculated one
            i += actualItemsPerRowCount;
            // Row width example: 3 children of width 100 with inner spacing 10 and outer spacing
            // 20 give 300 + 20 + 40 = 360. The height is the row height used above, and a short
            // final row yields a smaller width.
            previousLineSize = new Size(maxChildWidth * actualItemsPerRowCount + innerSpacing * (actualItemsPerRowCount - 1) + outerSpacing * 2, maxChildHeight);
        }
        /// <summary>
        /// Arranges one whole row that lies outside the extended viewport. Its top is set by
        /// ComputeDistance from the row arranged last: above that row when beforeExtendedViewport
        /// is true, below it otherwise. The row may take children up to the end of the children
        /// list.
        /// </summary>
        private void ArrangeLineBeyondTheExtendedViewport(bool isHorizontal, IList children, ref int i,
            bool childSizeWidthDefined, bool childSizeHeightDefined, Size definedChildSize, double outerSpacing, double innerSpacing,
            IList items, IContainItemStorage itemStorageProvider, bool areContainersUniformlySized, double uniformOrAverageContainerSize, bool beforeExtendedViewport,
            ref Rect rcChild, ref Size previousLineSize, ref Point previousLineOffset, ref int previousLineFirstChildItemIndex)
        {
            var child = (UIElement)children[i];
            // Item index of the row's first child, used for the distances below.
            // IndexFromContainer is called with returnLocalIndex set to true.
            var childItemIndex = ((ItemContainerGenerator)ItemContainerGenerator).IndexFromContainer(child, true);
            double distanceBetweenLines;

            if (beforeExtendedViewport)
            {
                // With no earlier row, the distance is measured from item 0 up to this row's first
                // item.
                if (previousLineFirstChildItemIndex == -1)
                {
                    ComputeDistance(items, itemStorageProvider, isHorizontal, areContainersUniformlySized, uniformOrAverageContainerSize, 0, childItemIndex, out distanceBetweenLines);
                }
                else
                {
                    // Otherwise it covers the items from this row's first item up to the previous
                    // row's first item, and the row is moved that far above the previous row.
                    ComputeDistance(items, itemStorageProvider, isHorizontal, areContainersUniformlySized, uniformOrAverageContainerSize, childItemIndex, previousLineFirstChildItemIndex - childItemIndex, out distanceBetweenLines);
                }
                rcChild.Y = previousLineOffset.Y - distanceBetweenLines;
            }
            else
            {
                if (previousLineFirstChildItemIndex == -1)
                {
                    ComputeDistance(items, itemStorageProvider, isHorizontal, areContainersUniformlySized, uniformOrAverageContainerSize, 0, childItemIndex, out distanceBetweenLines);
                }
                else
                {
                    // After the viewport the range runs from the previous row's first item to this
                    // row's first item, and the row is moved that far below.
                    ComputeDistance(items, itemStorageProvider, isHorizontal, areContainersUniformlySized, uniformOrAverageContainerSize, previousLineFirstChildItemIndex, childItemIndex - previousLineFirstChildItemIndex, out distanceBetweenLines);
                }
                rcChild.Y = previousLineOffset.Y + distanceBetweenLines;
            }
            // Rows restart at the left edge, and ArrangeLine adds the outer spacing.
            rcChild.X = 0;

            ArrangeLine(isHorizontal, itemStorageProvider, children, ref i, children.Count - 1, childSizeWidthDefined, childSizeHeightDefined, definedChildSize, outerSpacing, innerSpacing,
                areContainersUniformlySized, uniformOrAverageContainerSize, ref rcChild, ref previousLineSize, ref previousLineOffset);
            // Recorded so the next row outside the viewport measures its distance from this one.
            previousLineFirstChildItemIndex = childItemIndex;
        }
        /// <summary>
        /// Places a single child outside the extended rows. Its column comes from its item index
        /// modulo itemsPerRowCount, and its top comes from ComputeDistance relative to the child
        /// placed before it. It then records this child as the previous one and advances i by one.
        /// </summary>
        private void ArrangeItemsBeyondTheExtendedViewport(bool isHorizontal, IContainItemStorage itemStorageProvider, IList children, ref int i,
            bool childSizeWidthDefined, bool childSizeHeightDefined, Size definedChildSize, double outerSpacing, double innerSpacing,
            IList items, bool areContainersUniformlySized, double uniformOrAverageContainerSize, bool beforeExtendedViewport,
            ref Rect rcChild, ref Size previousChildSize, ref Point previousChildOffset, ref int previousChildItemIndex)
        {
            var child = (UIElement)children[i];
            rcChild.Height = childSizeHeightDefined ? definedChildSize.Height : child.DesiredSize.Height;
            rcChild.Width = childSizeWidthDefined ? definedChildSize.Width : child.DesiredSize.Width;

            var childItemIndex = ((ItemContainerGenerator)ItemContainerGenerator).IndexFromContainer(child, true);
            // Example: item 13 with 4 per row is in column 1 of the row that starts at item 12.
            var tilePerRowIndex = childItemIndex % itemsPerRowCount;
            double distanceBetweenLines;

            if (beforeExtendedViewport)
            {
                if (previousChildItemIndex == -1)
                {
                    // Row start of the child's item, clamped to 0 when the result is negative.
                    var itemIndex = childItemIndex - (childItemIndex % itemsPerRowCount);
                    if (itemIndex < 0)
                    {
                        itemIndex = 0;
                    }
                    ComputeDistance(items, itemStorageProvider, isHorizontal, areContainersUniformlySized, uniformOrAverageContainerSize, 0, itemIndex, out distanceBetweenLines);
                }
                else
                {
                    var previousItemIndex = previousChildItemIndex - (previousChildItemIndex % itemsPerRowCount);
                    if (previousItemIndex < 0)
                    {
                        previousItemIndex = 0;
                    }
                    // Before the viewport, the distance covers the items from this child up to the
                    // previous child's row start, and the child is placed that far above.
                    ComputeDistance(items, itemStorageProvider, isHorizontal, areContainersUniformlySized, uniformOrAverageContainerSize, childItemIndex, previousItemIndex - childItemIndex, out distanceBetweenLines);
                }
                rcChild.Y = previousChildOffset.Y - distanceBetweenLines;
                // X comes from the column: outer spacing 20, width 100, inner spacing 10 and
                // column 1 give 20 + 1 × 110 = 130.
                rcChild.X = outerSpacing + tilePerRowIndex * (rcChild.Width + innerSpacing);
            }
            else
            {
                if (previousChildItemIndex == -1)
                {
                    var itemIndex = childItemIndex - (childItemIndex % itemsPerRowCount);
                    if (itemIndex < 0)
                    {
                        itemIndex = 0;
                    }
                    ComputeDistance(items, itemStorageProvider, isHorizontal, areContainersUniformlySized, uniformOrAverageContainerSize, 0, itemIndex, out distanceBetweenLines);
                }
                else
                {
                    var itemIndex = childItemIndex - (childItemIndex % itemsPerRowCount);
                    if (itemIndex < 0)
                    {
                        itemIndex = 0;
                    }
                    // The distance runs from the previous child's row start to this child's row
                    // start.
                    var previousItemIndex = previousChildItemIndex - (previousChildItemIndex % itemsPerRowCount);
                    // Children in the same row give a count of zero here.
                    ComputeDistance(items, itemStorageProvider, isHorizontal, areContainersUniformlySized, uniformOrAverageContainerSize, previousItemIndex, itemIndex - previousItemIndex, out distanceBetweenLines);
                }
                rcChild.Y = previousChildOffset.Y + distanceBetweenLines;
                rcChild.X = outerSpacing + tilePerRowIndex * (rcChild.Width + innerSpacing);
            }

            previousChildItemIndex = childItemIndex;
            // previousChildSize receives the defined size, which may contain NaN.
            previousChildSize = definedChildSize;
            // The next child's top is measured from this child's top.
            previousChildOffset = rcChild.Location;
            child.Arrange(rcChild);
            SetItemsHostInsetForChild(i, child, itemStorageProvider, isHorizontal);
            i = i + 1;
        }
        /// <summary>
        /// Arranges a later row inside the extended range directly under the previous row, offset
        /// only by the previous row's height.
        /// </summary>
        private void ArrangeOtherLineInExtendedViewport(bool isHorizontal, IContainItemStorage itemStorageProvider, IList children, ref int i, int lastChildItemIndex,
            bool childSizeWidthDefined, bool childSizeHeightDefined, Size definedChildSize, double outerSpacing, double innerSpacing, bool areContainersUniformlySized, double uniformOrAverageContainerSize,
            ref Rect rcChild, ref Size previousLineSize, ref Point previousLineOffset, ref int previousLineFirstChildItemIndex)
        {
            rcChild.X = 0;

            rcChild.Y += previousLineSize.Height;
            // Maps the child index to an item index by assuming the children are contiguous: first
            // extended item 40 at child 2, with i = 6, gives item 44.
            previousLineFirstChildItemIndex = _firstItemInExtendedViewportIndex + (i - _firstItemInExtendedViewportChildIndex);

            ArrangeLine(isHorizontal, itemStorageProvider, children, ref i, lastChildItemIndex, childSizeWidthDefined, childSizeHeightDefined, definedChildSize, outerSpacing, innerSpacing,
                areContainersUniformlySized, uniformOrAverageContainerSize, ref rcChild, ref previousLineSize, ref previousLineOffset);
        }
        /// <summary>
        /// Splits the panel width left over after itemsPerRowCount children into inner gaps between
        /// children and outer gaps at both ends, according to SpacingMode. An undefined child width
        /// means no spacing.
        /// </summary>
        private void CalculateSpacing(Size panelSize, Size childSize, out double innerSpacing, out double outerSpacing)
        {
            if (DoubleUtil.IsNaN(GetWidth(childSize)))
            {
                innerSpacing = 0d;
                outerSpacing = 0d;
                return;
            }

            double pw = GetWidth(panelSize);
            // wDiff is the unused width. It is never negative because the children's total width
            // is capped at the panel width.
            double wFull = Math.Min(GetWidth(childSize) * itemsPerRowCount, pw); // min: with huge font-size elements could grow bigger than panel-width
            double wDiff = pw - wFull;

            // Example: panel 500, child 100 and 4 per row leave 100. Uniform gives 20 to each of 5
            // gaps, BetweenItemsOnly gives about 33.3 to each of 3 gaps, and StartAndEndOnly gives
            // 50 on each side.
            switch (this.SpacingMode)
            {
                case SpacingMode.Uniform:
                    innerSpacing = outerSpacing = wDiff / (itemsPerRowCount + 1);
                    break;
                case SpacingMode.BetweenItemsOnly:
                    // Max keeps a one-column row from dividing by zero.
                    innerSpacing = wDiff / Math.Max(itemsPerRowCount - 1, 1);
                    outerSpacing = 0;
                    break;
                case SpacingMode.StartAndEndOnly:
                    innerSpacing = 0;
                    outerSpacing = wDiff / 2;
                    break;
                case SpacingMode.None:
                default:
                    innerSpacing = 0;
                    outerSpacing = 0;
                    break;
            }
        }
        /// <summary>
        /// Computes the size every child is arranged with. With StretchItems, the width for a
        /// vertical orientation (or the height for a horizontal one) is the panel extent divided by
        /// itemsPerRowCount, capped by the container style's max setter. The other dimension is
        /// ItemHeight or ItemWidth, or infinity when that is NaN. Without stretching, ItemWidth and
        /// ItemHeight pass through, and NaN means desired sizes are used.
        /// </summary>
        private Size CalculateChildArrangeSize(Size finalSize)
        {
            if (this.StretchItems)
            {
                if (this.Orientation == Orientation.Vertical)
                {
                    var maxWidth = this.ReadItemContainerStyle(FrameworkElement.MaxWidthProperty, double.PositiveInfinity);
                    // Example: 500 wide with 4 per row and a style MaxWidth of 100 gives min(125,
                    // 100) = 100.
                    var width = Math.Min(finalSize.Width / itemsPerRowCount, maxWidth);
                    var height = !DoubleUtil.IsNaN(this.ItemHeight) ? this.ItemHeight : double.PositiveInfinity;
                    return new Size(width, height);
                }
                else
                {
                    var maxHeight = this.ReadItemContainerStyle(FrameworkElement.MaxHeightProperty, double.PositiveInfinity);
                    var height = Math.Min(finalSize.Height / itemsPerRowCount, maxHeight);
                    var width = !DoubleUtil.IsNaN(this.ItemWidth) ? this.ItemWidth : double.PositiveInfinity;
                    return new Size(width, height);
                }
            }
            else
            {
                var width = !DoubleUtil.IsNaN(this.ItemWidth) ? this.ItemWidth : double.NaN;
                var height = !DoubleUtil.IsNaN(this.ItemHeight) ? this.ItemHeight : double.NaN;
                return new Size(width, height);
            }
        }
        /// <summary>
        /// Returns the value of the first Setter for the given property in the owner's
        /// ItemContainerStyle, cast to T. Only the style's own Setters collection is searched, so
        /// BasedOn styles and triggers are not. The fallback is returned when there is no style or
        /// no matching setter.
        /// </summary>
        private T ReadItemContainerStyle<T>(DependencyProperty property, T fallbackValue = default(T))
        {
            ItemsControlUtil.GetItemsOwnerInternal(this, out var itemsControl);
            var itemContainerStyle = itemsControl.ItemContainerStyle;
            var value = itemContainerStyle?.Setters
                .OfType<Setter>()
                .FirstOrDefault(setter => setter.Property == property)?.Value;

            return (T)(value ?? fallbackValue);
        }
        #endregion

        #region Bring into view

        /// <summary>
        /// Scrolls the item at index into view. Without grouping, the index addresses this panel's
        /// items directly. With grouping, the index counts items across groups: whole groups are
        /// skipped by subtracting their item counts, the matching group's container is realized and
        /// laid out, and the remaining index is passed to that group's own items host. Reflection
        /// recycling failures switch the panel to recycling fallback mode, and other exceptions are
        /// logged at trace level.
        /// </summary>
        protected override void BringIndexIntoView(int index)
        {
            try
            {
                var owner = ItemsControl.GetItemsOwner(this);

                if (!owner.IsGrouping)
                {
                    BringContainerIntoView(owner, index);
                }
                else
                {
                    var generator = (ItemContainerGenerator)ItemContainerGenerator;
                    var collection = generator.Items;

                    for (int groupIndex = 0; groupIndex < collection.Count; groupIndex++)
                    {
                        if (collection[groupIndex] is CollectionViewGroup groupViewGroup)
                        {
                            // Example: with groups of 5 and 8 items and index 7, the first group
                            // is skipped (7 - 5 = 2) and item 2 of the second group is brought
                            // into view.
                            if (index >= groupViewGroup.ItemCount)
                            {
                                index -= groupViewGroup.ItemCount;
                                continue;
                            }

                            // If the group has no container yet, the group entry itself is brought
                            // into view to realize one, and the lookup is repeated.
                            if (generator.ContainerFromItem(groupViewGroup) is not GroupItem groupItemContainer)
                            {
                                BringContainerIntoView(owner, groupIndex);
                                groupItemContainer = generator.ContainerFromItem(groupViewGroup) as GroupItem;
                            }

                            if (groupItemContainer is null)
                            {
                                break;
                            }

                            // Laying out the group first gives it an items host that has been
                            // measured before the call is delegated.
                            groupItemContainer.UpdateLayout();
                            if (((IHierarchicalVirtualizationAndScrollInfo)groupItemContainer).ItemsHost is not VirtualizingPanel virtualizingPanel)
                            {
                                break;
                            }

                            virtualizingPanel.BringIndexIntoViewPublic(index);
                            break;
                        }

                        // A non-group entry is brought into view when its position equals the
                        // remaining index.
                        if (groupIndex == index)
                        {
                            BringContainerIntoView(owner, groupIndex);
                        }
                    }
                }
            }
            catch (CriticalRecyclingReflectionHelperException)
            {
                InRecyclingFallbackMode = true;
            }
            catch (Exception ex)
            {
                string msg = "Bringing an element into view failed in VirtualizingStackPanel: " + ex.Message;
                if (EventLog.ShouldLog(EventLog.EventType.Trace))
                {
                    EventLog.Write(EventLog.EventType.Trace, msg, false);
                }
            }
        }
        /// <summary>
        /// Realizes containers for the whole row that contains itemIndex, then scrolls the
        /// container for itemIndex into view. An index outside the generator's items throws
        /// ArgumentOutOfRangeException, which BringIndexIntoView catches and logs.
        /// </summary>
        private void BringContainerIntoView(ItemsControl itemsControl, int itemIndex)
        {
            var itemCount = ((ItemContainerGenerator)ItemContainerGenerator).Items.Count;

            if (itemIndex < 0 || itemIndex >= itemCount)
            {
                throw new ArgumentOutOfRangeException("itemIndex");
            }

            UIElement? container = null;
            bool changed = false;
            _bringIntoViewContainers.Clear();

            //create containers for the entire line and request to bring them into view instead of only the container of the item itself. it gives better result
            var startItemIndex = itemIndex / itemsPerRowCount * itemsPerRowCount;
            // Row start example: item 10 with 4 per row starts at item 8, so items 8 to 11 are
            // generated, or fewer at the end of the list.
            GeneratorPosition position = IndexToGeneratorPositionForStart(startItemIndex, out int childIndex);
            // Generation starts at the row's first item, allows already realized items, and is
            // disposed once the row is done.
            using (((IItemContainerGenerator)ItemContainerGenerator).StartAt(position, GeneratorDirection.Forward, true))
            {
                for (int tempItemIndex = startItemIndex; tempItemIndex < startItemIndex + itemsPerRowCount && tempItemIndex < itemCount; tempItemIndex++, ++childIndex)
                {
                    var child = ((IItemContainerGenerator)ItemContainerGenerator).GenerateNext(out bool newlyRealized) as UIElement;

                    if (child is not null)
                    {
                        // AddContainerFromGenerator reports whether a recycled container was
                        // moved, and any move triggers the Z-order invalidation below.
                        bool containerChanged = AddContainerFromGenerator(childIndex, child, newlyRealized);
                        changed = changed || containerChanged;

                        // The row's containers stay referenced in _bringIntoViewContainers until
                        // the posted clear runs.
                        _bringIntoViewContainers.Add(child);

                        if (tempItemIndex == itemIndex)
                        {
                            container = child;
                        }
                    }
                }
            }

            if (changed)
            {
                Reflection_Panel_InvalidateZState();
            }

            if (container is not null)
            {
                if (container is FrameworkElement fe)
                {
                    //When the container is brought into view the container may realize or virtualize children and update
                    // the desired size of the container. Since the bring into view doesn't know about the new desired size
                    // it will bring it into view improperly. Post the bring into view so that it occurs after the new
                    // container sizes are determined.
                    // Fortunately keeping a strong refrence to the realized containers until the operation triggers keeps
                    // the ScrollContentPresenter from reestimating our extent because we already know about the containers
                    // that were brought into view.
                    base.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                    {
                        // Releases the held containers at Loaded priority, after layout has run.
                        _bringIntoViewContainers.Clear();
                    }));

                    // this runs code like a BringIntoView behavior would but avoids the UpdateLayout call
                    if (!itemsControl.IsGrouping && VirtualizingPanel.GetScrollUnit(itemsControl) == ScrollUnit.Item)
                    {
                        // Item-based scrolling without grouping brings the container into view
                        // without a layout pass first.
                        fe.BringIntoView();
                    }
                    else if (container is not GroupItem)
                    {
                        // In other cases the layout is updated first so the container's position
                        // is current. GroupItem containers are not brought into view here.
                        UpdateLayout();
                        fe.BringIntoView();
                    }
                }
            }
        }

        #endregion
        #region Child management

        /// <summary>
        /// Puts a generated container into the children when needed. It returns true only when a
        /// recycled container that already had a visual parent was moved. Newly realized containers
        /// are inserted as new. Reused ones are inserted only in recycling mode, and only when the
        /// realized child at childIndex is not already this container.
        /// </summary>
        protected bool AddContainerFromGenerator(int childIndex, UIElement child, bool newlyRealized)
        {
            bool containerIsRecycled = false;

            if (!newlyRealized)
            {
                //newly realized containers will already have been added to the visual tree (although they won't have been in the layout children yet)
                if (this.InRecyclingMode)
                {
                    var realizedChildren = this.RealizedChildren;
                    if (childIndex < 0 || childIndex >= realizedChildren.Count || realizedChildren[childIndex] != child)
                    {
                        containerIsRecycled = this.InsertRecycledContainer(childIndex, child);
                    }
                }
            }
            else
            {
                this.InsertNewContainer(childIndex, child);
            }
            return containerIsRecycled;
        }
        private void InsertNewContainer(int childIndex, UIElement container)
        {
            this.InsertContainer(childIndex, container, false);
        }
        private bool InsertRecycledContainer(int childIndex, UIElement container)
        {
            return this.InsertContainer(childIndex, container, true);
        }
        /// <summary>
        /// Inserts the container at the visual position that matches realized index childIndex. It
        /// is added as a new internal child, or, for a recycled container that still has a visual
        /// parent, the existing visual is moved. A recycled container already at that position is
        /// left in place. In virtualizing recycling mode the realized list is updated too, and the
        /// generator prepares the container at the end.
        /// </summary>
        private bool InsertContainer(int childIndex, UIElement container, bool isRecycled)
        {
            bool indexAlreadyExistedAndWasMoved = false;

            var internalChildren = base.InternalChildren;

            var visualChildIndex = 0;
            // The slot is just after the visual position of the preceding realized child, or at
            // the visual position of realized child 0 for the first slot, since InternalChildren
            // can hold entries that are not in the realized list.
            if (childIndex > 0)
            {
                visualChildIndex = this.ChildIndexFromRealizedIndex(childIndex - 1);
                visualChildIndex++;
            }
            else
            {
                visualChildIndex = this.ChildIndexFromRealizedIndex(childIndex);
            }

            if (!isRecycled || (visualChildIndex >= internalChildren.Count || internalChildren[visualChildIndex] != container))
            {
                // Within range, the container goes before the child now at that slot; past the
                // end, it goes last.
                if (visualChildIndex < internalChildren.Count)
                {
                    var containerIndex = visualChildIndex;
                    if (isRecycled && VisualTreeHelper.GetParent(container) != null)
                    {
                        // A recycled container that has a parent is moved rather than inserted,
                        // because a visual that already has a parent cannot be added again.
                        Reflection_UIElementCollection_MoveVisualChild(internalChildren, container, internalChildren[visualChildIndex]);
                        indexAlreadyExistedAndWasMoved = true;
                    }
                    else
                    {
                        this.InsertInternalChild(containerIndex, container);
                    }
                }
                else
                {
                    if (isRecycled && VisualTreeHelper.GetParent(container) != null)
                    {
                        Reflection_UIElementCollection_MoveVisualChild(internalChildren, container, null);
                        indexAlreadyExistedAndWasMoved = true;
                    }
                    else
                    {
                        this.AddInternalChild(container);
                    }
                }
            }

            if (this.IsVirtualizing && this.InRecyclingMode)
            {
                // If the items changed during measure, the realized list is dropped and rebuilt by
                // EnsureRealizedChildren instead of being patched.
                if (this.ItemsChangedDuringMeasure)
                {
                    this._realizedChildren = null;
                }
                if (this._realizedChildren != null)
                {
                    this._realizedChildren.Insert(childIndex, container);
                }
                else
                {
                    this.EnsureRealizedChildren();
                }
            }

            // New and recycled containers alike are prepared for their items.
            this.ItemContainerGenerator.PrepareItemContainer(container);

            return indexAlreadyExistedAndWasMoved;
        }
        /// <summary>
        /// Maps an index in the realized list to its index in InternalChildren. In virtualizing
        /// recycling mode it scans InternalChildren forward from the same index for the realized
        /// child. Otherwise, or when the index is out of range or the child is not found, the index
        /// is returned unchanged.
        /// </summary>
        private int ChildIndexFromRealizedIndex(int realizedChildIndex)
        {
            if (this.IsVirtualizing && this.InRecyclingMode)
            {
                if (realizedChildIndex < this._realizedChildren.Count)
                {
                    var realizedChild = this._realizedChildren[realizedChildIndex];
                    var internalChildren = base.InternalChildren;
                    for (int i = realizedChildIndex; i < internalChildren.Count; i++)
                    {
                        if (internalChildren[i] == realizedChild)
                        {
                            return i;
                        }
                    }
                }
            }
            return realizedChildIndex;
        }
        /// <summary>
        /// Caches the base generator as the recycling generator interface on first use. The cast
        /// throws if the base generator does not implement that interface.
        /// </summary>
        private IRecyclingItemContainerGenerator ItemContainerGenerator
        {
            get
            {
                if (this._itemContainerGenerator is null)
                {
                    var internalChildren = base.InternalChildren;//must access property first
                    this._itemContainerGenerator = (IRecyclingItemContainerGenerator)base.ItemContainerGenerator;
                }
                return this._itemContainerGenerator;
            }
        }
        /// <summary>
        /// Returns the item index of the realized child at childIndex, using the generator position
        /// (childIndex, 0).
        /// </summary>
        private int GetGeneratedIndex(int childIndex)
        {
            return ((IItemContainerGenerator)this.ItemContainerGenerator).IndexFromGeneratorPosition(new GeneratorPosition(childIndex, 0));
        }
        /// <summary>
        /// Returns the generator position for an item index and the child slot where its container
        /// starts. An offset of 0 means the item is realized at child Index; any other offset means
        /// it falls after child Index, so the slot is Index + 1. Example: (2, 3) gives child 3, and
        /// the no-generator position (-1, index + 1) gives child 0.
        /// </summary>
        private GeneratorPosition IndexToGeneratorPositionForStart(int index, out int childIndex)
        {
            var generatorPosition = this.ItemContainerGenerator != null ?
                ((IItemContainerGenerator)this.ItemContainerGenerator).GeneratorPositionFromIndex(index) : new GeneratorPosition(-1, index + 1);
            childIndex = generatorPosition.Offset == 0 ? generatorPosition.Index : generatorPosition.Index + 1;
            return generatorPosition;
        }
        /// <summary>
        /// Addresses the realized child at childIndex itself, with no offset.
        /// </summary>
        private GeneratorPosition GetGeneratorPositionFromChildIndex(int childIndex)
        {
            return new GeneratorPosition(childIndex, 0);
        }

        /// <summary>
        /// Removes every generated container through the generator and does nothing when there is
        /// no generator.
        /// </summary>
        internal void ClearAllContainers()
        {
            var generator = this.ItemContainerGenerator;
            generator?.RemoveAll();
        }

        #endregion

        #endregion
    }
}
