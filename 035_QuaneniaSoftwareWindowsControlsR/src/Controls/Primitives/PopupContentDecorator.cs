using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
	/// <summary>
	/// Provides a surface on which controls can be arranged for use within a popup.
	/// </summary>
	[ToolboxItem(false)]
	public class PopupContentDecorator : Decorator, IScrollInfo
	{
		/// <summary>
		/// Read once at type initialization. A later change to the system setting is not picked up.
		/// </summary>
		public static readonly int WheelScrollLines = SystemParameters.WheelScrollLines;

		/// <summary>
		/// The distance, in device-independent units, moved per line.
		/// </summary>
		public const double LineSize = 16;

		private bool canHorizontallyScroll; 
		private bool canVerticallyScroll;
		private Size extent;
		private Point offset;
		private ScrollViewer scrollOwner;
		private Size viewport;

		/// <summary>
		/// Gets or sets a value indicating whether horizontal scrolling is enabled.
		/// </summary>
		public bool CanHorizontallyScroll
		{
			get
			{
				return canHorizontallyScroll;
			}
			set
			{
				if (canHorizontallyScroll != value)
				{
					canHorizontallyScroll = value;
					InvalidateMeasure();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether vertical scrolling is enabled.
		/// </summary>
		public bool CanVerticallyScroll
		{
			get
			{
				return canVerticallyScroll;
			}
			set
			{
				if (canVerticallyScroll != value)
				{
					canVerticallyScroll = value;
					InvalidateMeasure();
				}
			}
		}

		/// <summary>
		/// Gets the vertical size of the extent.
		/// </summary>
		/// <returns>
		/// The vertical size of the scrolling area.
		/// </returns>
		public double ExtentHeight
		{
			get
			{
				return extent.Height;
			}
		}
		
		/// <summary>
		/// Gets the horizontal size of the extent.
		/// </summary>
		/// <returns>
		/// The horizontal size of the scrolling area.
		/// </returns>
		public double ExtentWidth
		{
			get
			{
				return extent.Width;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double HorizontalOffset
		{
			get
			{
				return computedOffset.X;
			}
		}

		/// <summary>
		/// Scrolls down within content by one line.
		/// </summary>
		public void LineDown()
		{
			SetVerticalOffset(VerticalOffset + LineSize);
		}

		/// <summary>
		/// Scrolls left within content by one line.
		/// </summary>
		public void LineLeft()
		{
			SetHorizontalOffset(HorizontalOffset - LineSize);
		}

		/// <summary>
		/// Scrolls content right within the scrolled area by one line.
		/// </summary>
		public void LineRight()
		{
			SetHorizontalOffset(HorizontalOffset + LineSize);
		}

		/// <summary>
		/// Scrolls up within content by one line. 
		/// </summary>
		public void LineUp()
		{
			SetVerticalOffset(VerticalOffset - LineSize);
		}

		/// <summary>
		/// Forces scrolling within any scrollable content to ensure that the content of a specified visual within the rectangle is as visible as possible.
		/// </summary>
		/// <returns>
		/// A resulting visible rectangle from the scrolled viewport (the control that exposes the <see cref="T:System.Windows.Controls.Primitives.IScrollInfo" /> interface). 
		/// If the method succeeds, this is the same or similar <see cref="T:System.Windows.Rect" /> as the passed-in rectangle, but in the parent viewport's child coordinates. If the method does not succeed, the returned value will be the empty rectangle.
		/// </returns>
		/// <param name="visual">
		/// A <see cref="T:System.Windows.Media.Visual" /> that should become visible.
		/// </param>
		/// <param name="rectangle">
		/// A bounding rectangle that identifies the coordinate space of the item that should become visible.
		/// </param>
		public Rect MakeVisible(Visual visual, Rect rectangle)
		{
			// Returns Rect.Empty for an empty rectangle, a null visual, this element itself, or a
			// visual that is not a descendant.
			if (rectangle.IsEmpty 
				|| visual == null 
				|| visual == this 
				|| !IsAncestorOf(visual))
				return Rect.Empty;

			// Transform the visual to the content.
			rectangle = visual.TransformToAncestor(this).TransformBounds(rectangle);
			// Without scrolling, nothing moves. The rectangle is returned in this element's
			// coordinates.
			if (!IsScrolling)
				return rectangle;

			// Check if the target visual is a descendant of us
			if (!IsAncestorOf(visual))
				return rectangle;

			// Initialize variables
			var resultRect = rectangle;
			var newOffset = new Point();
			// resultRect comes back clipped to the viewport at the new offset. newOffset holds the
			// offset that shows as much of it as possible.
			CalculatePhysicalScrolling(ref resultRect, ref newOffset);

			// Update the view if needed
			if (TryUpdateOffset(newOffset))
				InvalidateMeasure();

			return resultRect;
		}

		/// <summary>
		/// Scrolls down within content a specified number of lines.
		/// </summary>
		public void MouseWheelDown()
		{
			// Example: with 3 wheel lines this moves 48 units. Horizontal wheel scrolling always
			// uses 3 lines.
			SetVerticalOffset(VerticalOffset + WheelScrollLines * LineSize);
		}

		/// <summary>
		/// Scrolls left within content by three lines.
		/// </summary>
		public void MouseWheelLeft()
		{
			SetHorizontalOffset(HorizontalOffset - (LineSize * 3));
		}

		/// <summary>
		/// Scrolls to the right within the content after a user clicks the wheel button on a mouse by three lines.
		/// </summary>
		public void MouseWheelRight()
		{
			SetHorizontalOffset(HorizontalOffset + (LineSize * 3));
		}

		/// <summary>
		/// Scrolls up within content after a user clicks the wheel button on a mouse. 
		/// </summary>
		public void MouseWheelUp()
		{
			SetVerticalOffset(VerticalOffset - WheelScrollLines * LineSize);
		}
		
		/// <summary>
		/// Scrolls down within content after a user clicks the wheel button on a mouse by one page.
		/// </summary>
		public void PageDown()
		{
			// One page equals the current viewport size on that axis.
			SetVerticalOffset(VerticalOffset + ViewportHeight);
		}

		/// <summary>
		/// Scrolls left within content after a user clicks the wheel button on a mouse by one page.
		/// </summary>
		public void PageLeft()
		{
			SetHorizontalOffset(HorizontalOffset - ViewportWidth);
		}

		/// <summary>
		/// Scrolls to the right within the content after a user clicks the wheel button on a mouse by one page.
		/// </summary>
		public void PageRight()
		{
			SetHorizontalOffset(HorizontalOffset + ViewportWidth);
		}

		/// <summary>
		/// Scrolls up within content by one page.
		/// </summary>
		public void PageUp()
		{
			SetVerticalOffset(VerticalOffset - ViewportHeight);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScrollViewer ScrollOwner
		{
			get
			{
				return scrollOwner;
			}
			set 	
			{
				if (scrollOwner != value)
				{
					// This runs before the new owner is stored, so IsScrolling is evaluated
					// against the previous owner. Stored scroll state is cleared only if that
					// owner was scrolling.
					InvalidateScrolling();
					scrollOwner = value;
				}
			}
		}

		/// <summary>
		/// Sets the amount of horizontal offset.
		/// </summary>
		/// <param name="offset">The degree to which content is horizontally offset from the containing viewport. The value ranges from 0 (no offset) to <see cref="P:System.Windows.Controls.ScrollViewer.ExtentWidth" />.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "offset")]
		public void SetHorizontalOffset(double offset)
		{
			if (Double.IsNaN(offset))
				throw new ArgumentOutOfRangeException("offset");

			offset = Math.Max(0, offset);
			// The upper bound is applied later, in MeasureOverride. This only rejects NaN, lifts
			// negatives to 0 and skips changes within the IsEffectivelyEqual tolerance.
			if (!offset.IsEffectivelyEqual(this.offset.X))
			{
				// Assign the offset
				this.offset.X = offset;
				// A measure pass is required because the requested offset reaches computedOffset
				// only in MeasureOverride.
				InvalidateMeasure();
			}
		}

		/// <summary>
		/// Sets the amount of vertical offset.
		/// </summary>
		/// <param name="offset">The degree to which content is vertically offset from the containing viewport. The value ranges from 0 (no offset) to <see cref="P:System.Windows.Controls.ScrollViewer.ExtentHeight" />.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "offset")]
		public void SetVerticalOffset(double offset)
		{
			if (Double.IsNaN(offset))
				throw new ArgumentOutOfRangeException("offset");

			offset = Math.Max(0, offset);
			if (!offset.IsEffectivelyEqual(this.offset.Y))
			{
				// Assign the offset
				this.offset.Y = offset;
				InvalidateMeasure();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double VerticalOffset
		{
			get
			{
				return computedOffset.Y;
			}
		}

		/// <summary>
		/// Gets the vertical size of the viewport for this content.
		/// </summary>
		/// <returns>
		/// The vertical size of the viewport for this content.
		/// </returns>
		public double ViewportHeight
		{
			get
			{
				return viewport.Height;
			}
		}

		/// <summary>
		/// Gets the horizontal size of the viewport for this content.
		/// </summary>
		/// <returns>
		/// The horizontal size of the viewport for this content.
		/// </returns>
		public double ViewportWidth
		{
			get
			{
				return viewport.Width;
			}
		}

		/// <summary>
		/// Calculates the minimum or maximum scroll offset needed for the child view to become visible.
		/// </summary>
		private static double CalculateMinimalScrollOffset(double topView, double bottomView, double topChild, double bottomChild)
		{
			// Cache minimal values
			var viewSize = bottomView - topView;
			// A child that fits is aligned with the view edge it crossed. An oversized one shows
			// the edge nearest the current view. A child already inside, or covering the whole
			// view, keeps the current offset.
			var shouldAlignWithTop = (bottomChild - topChild) <= viewSize;
			
			// Example: view 100..300 and child 350..400. The child fits and lies past the bottom,
			// so the result is 200 and the view becomes 200..400.
			if (topChild.IsEffectivelyLessThan(topView) && bottomChild.IsEffectivelyLessThan(bottomView))
				return shouldAlignWithTop
					? topChild
					: bottomChild - viewSize;
			else if (topChild.IsEffectivelyGreaterThan(topView) && bottomChild.IsEffectivelyGreaterThan(bottomView))
				return shouldAlignWithTop
					? bottomChild - viewSize
					: topChild;
			else
				return topView;
		}

		/// <summary>
		/// Calculates the new scroll position to force scrolling within a fixed viewport so that a physical position is ensured to be visible within the available space.
		/// </summary>
		/// <param name="rect">The rectangle to force displayed.</param>
		/// <param name="newOffset">The new offset or updated size of the rectangle.</param>
		private void CalculatePhysicalScrolling(ref Rect rect, ref Point newOffset)
		{
			var x = rect.X;
			var width = rect.Width;
			double offsetX;
			CalculatePhysicalScrolling(computedOffset.X, this.ViewportWidth, ref x, ref width, out offsetX);
			rect.X = x;
			rect.Width = width;

			newOffset.X = offsetX;

			var y = rect.Y;
			var height = rect.Height;
			double offsetY;
			CalculatePhysicalScrolling(computedOffset.Y, this.ViewportHeight, ref y, ref height, out offsetY);
			rect.Y = y;
			rect.Height = height;

			newOffset.Y = offsetY;
		}

		/// <summary>
		/// Calculates the new scroll position to force scrolling within a fixed viewport so that a physical position is ensured to be visible within the available space.
		/// </summary>
		/// <param name="computedOffset">The physical scrolling offset of the viewport.</param>
		/// <param name="viewportSize">The size of the physical viewport.</param>
		/// <param name="location">The position of what we want to make visible.</param>
		/// <param name="size">The size of what we want to make visible.</param>
		/// <param name="offset">The new offset that has been calculated to make the input size as visible as possible within the viewport.</param>
		private static void CalculatePhysicalScrolling(double computedOffset, double viewportSize, ref double location, ref double size, out double offset)
		{
			// Initialize variables
			offset = 0;

			// Calculate the opposing ends of the rectangle
			var topChild = location + computedOffset;
			// The location is relative to the viewport, so adding the current offset gives content
			// coordinates.
			var bottomChild = topChild + size;

			// Calculate the new offset
			offset = CalculateMinimalScrollOffset(computedOffset, (computedOffset + viewportSize), topChild, bottomChild);

			// Adjust the parameters values accordingly
			topChild = Math.Max(topChild, offset);
			// Clips the child to the view at the new offset. The size is floored at 0 when they do
			// not overlap.
			bottomChild = Math.Min(bottomChild, (offset + viewportSize));

			// Set the updated ref values
			location = topChild - computedOffset;
			size = Math.Max((bottomChild - topChild), 0);
		}

		/// <summary>
		/// Resets all scrolling information.
		/// </summary>
		private void InvalidateScrolling()
		{
			InvalidateMeasure();

			// Clear all scrolling information
			if (IsScrolling)
			{
				// Offset, viewport and extent all return to zero. The next scrolling measure
				// rebuilds them.
				offset = new Point();
				viewport = extent = new Size();
			}
		}

		/// <summary>
		/// Gets a value indicating whether scroll bars are currently enabled for scrolling.
		/// </summary>
		/// <value><c>true</c> if scroll bars are currently enabled for scrolling; otherwise, false.</value>
		private bool IsScrolling
		{
			get
			{
				// Scrolling requires an owner and at least one scroll bar that is neither Hidden nor
				// Disabled, so a vertical-only owner still scrolls vertically.
				return 
					(scrollOwner != null) && 
					!((scrollOwner.VerticalScrollBarVisibility == ScrollBarVisibility.Hidden ||
					scrollOwner.VerticalScrollBarVisibility == ScrollBarVisibility.Disabled) &&
					(scrollOwner.HorizontalScrollBarVisibility == ScrollBarVisibility.Hidden || 
					scrollOwner.HorizontalScrollBarVisibility == ScrollBarVisibility.Disabled));
			}
		}

		/// <summary>
		/// Scrolls in the specified direction.
		/// </summary>
		/// <param name="offset">The new position of scrolled content.</param>
		/// <returns><c>true</c> if the content was scrolled; otherwise, <c>false</c>.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "offset")]
		public bool TryUpdateOffset(Point offset)
		{
			// Clamp to range
			offset.X = MathHelper.Range(offset.X, 0, (extent.Width - viewport.Width));
			// Writes only the requested offset, not computedOffset. Callers must invalidate
			// measure to apply it, as MakeVisible does. The owner is notified only when the value
			// changes.
			offset.Y = MathHelper.Range(offset.Y, 0, (extent.Height - viewport.Height));

			// Test if it is unchanged
			if (!offset.IsEffectivelyEqual(this.offset))
			{
				// Set the new offset
				this.offset = offset;

				// Invalidate
				if (this.ScrollOwner != null)
					this.ScrollOwner.InvalidateScrollInfo();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Arranges the child at the negative of the applied offset, so the scrolled-to region
		/// lands at this element's origin. The arrange rectangle keeps the arranged size, not the
		/// extent.
		/// </summary>
		protected override Size ArrangeOverride(Size arrangeSize)
		{
			UIElement child = this.Child;
			if (child != null)
			{
				// Example: with VerticalOffset 120, the child's top sits at y = -120 and rows 120
				// onward are visible.
				Rect finalSize = new Rect(-this.HorizontalOffset, -this.VerticalOffset, arrangeSize.Width, arrangeSize.Height);
				child.Arrange(finalSize);
			}

			return arrangeSize;
		}

		protected override Size MeasureOverride(Size constraint)
		{
			// Scroll handling applies only when the owner allows a scroll bar. Otherwise the
			// constraint passes through unchanged and extent, viewport and computedOffset are left
			// as they are.
			if (IsScrolling)
			{
				// Measure as large as we can
				var size = base.MeasureOverride(new Size(Double.MaxValue, Double.MaxValue));

				// Calculate measurement variables
				var canGrowHorizontally = (size.Width == Double.MaxValue) || !canHorizontallyScroll;
				// A child that reports Double.MaxValue fills whatever it gets, and an axis that the
				// owner cannot scroll keeps its size, so that axis starts at the constraint. Any
				// other axis starts probing at 100.
				var canGrowVertically = (size.Height == Double.MaxValue) || !canVerticallyScroll;

				// Set the starting size
				var startSize = new Size(
					(canGrowHorizontally ? constraint.Width : 100),
					(canGrowVertically ? constraint.Height : 100));

				// Measure until reaching steady-size
				while (!canGrowHorizontally || !canGrowVertically)
				{
					// Measure
					size = base.MeasureOverride(startSize);

					// Calculate horizontal change
					if (!canGrowHorizontally)
					{
						// If 1-pixel changed from last measurement, store new value and leave loop
						if (Math.Abs(size.Width - startSize.Width) >= 1)
						{
							// Probing stops once the child returns a size at least 1 below the
							// probe. Example: a child wanting width 250 returns 100 at 100, then
							// 200 at 200, then 250 at 300, so 250 is kept. Each unchanged result
							// adds 100 to the probe.
							startSize.Width = size.Width;
							canGrowHorizontally = true;
						}
						else { startSize.Width += 100; }
					}

					// Calculate height change
					if (!canGrowVertically)
					{
						// If 1-pixel changed from last measurement, store new value and leave loop
						if (Math.Abs(size.Height - startSize.Height) >= 1)
						{
							startSize.Height = size.Height;
							canGrowVertically = true;
						}
						else { startSize.Height += 100; }
					}
				}

				// Measure inception
				size = base.MeasureOverride(new Size(Math.Max(startSize.Width, constraint.Width), Math.Max(startSize.Height, constraint.Height)));

				// Calculate updates
				Size newViewport = constraint;
				// The extent comes from the last measure, which used at least the constraint on
				// each axis.
				Size newExtent = size;
				// Keeps the requested offset within 0..(extent - viewport). Math.Max is applied
				// last, so content smaller than the viewport gets offset 0. Example: extent 500,
				// viewport 200, requested 400 gives 300.
				offset = new Point(
					Math.Max(0, Math.Min(offset.X, (newExtent.Width - newViewport.Width))),
					Math.Max(0, Math.Min(offset.Y, (newExtent.Height - newViewport.Height))));

				// Test if anything changed
				if (!newViewport.IsEffectivelyEqual(viewport) ||
					!newExtent.IsEffectivelyEqual(extent) ||
					!offset.IsEffectivelyEqual(computedOffset))
				{
					// Store new values
					this.viewport = newViewport;
					this.extent = newExtent;
					// computedOffset is the only value reported by HorizontalOffset/VerticalOffset
					// and used by ArrangeOverride. A requested offset takes effect only after this
					// measure runs.
					this.computedOffset = offset;

					// Invalidate
					if (this.scrollOwner != null)
						this.scrollOwner.InvalidateScrollInfo();
				}

				// Return final size
				return size;
			}
			else
			{
				return base.MeasureOverride(constraint);
			}
		}

		// Computed offsets that ensure the scrolled content does not move outside of the viewport.
		private Point computedOffset = new Point(0, 0);
	}
}
