using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	/// <summary>
	/// Represents a primary panel for a visual element used by a <see cref="IOverflowingBarItemsControl"/> for displaying child items directly.
	/// Unlike <see cref="OverflowingItemsControlOverflowPanel"/>, this MUST be positioned within a valid reference size because it virtualizes layout.
	/// </summary>
	[ToolboxItem(false)]
	public class OverflowingItemsControlInlinePanel : Panel, IOrientedElement {

		/// <summary>
		/// Identifies the <see cref="ItemSpacing"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemSpacingProperty =
			DependencyProperty.Register("ItemSpacing", typeof(double), typeof(OverflowingItemsControlInlinePanel), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// Identifies the <see cref="Orientation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(OverflowingItemsControlInlinePanel), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// Identifies the <see cref="OverflowVisibilityMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OverflowVisibilityModeProperty =
			DependencyProperty.RegisterAttached("OverflowVisibilityMode", typeof(OverflowVisibilityMode), typeof(OverflowingItemsControlInlinePanel), new FrameworkPropertyMetadata(OverflowVisibilityMode.Default));

		/// <summary>
		/// When arranging each child element, called to arrange and size the content of a <see cref="T:System.Windows.Controls.Panel"/> object. 
		/// </summary>
		/// <param name="finalSize">The <see cref="T:System.Windows.Size"/> that this object should use to arrange its child elements.</param>
		/// <returns>The <see cref="T:System.Windows.Size"/> that represents the arranged size of this <see cref="T:System.Windows.Controls.Panel"/> element and its child elements. Typically, this will be the same as the <paramref name="finalSize"/> parameter, but can be smaller if the parent doesn't need all of the child's allotted size, or larger if the parent can't accommodate the child's desired size.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			// Children are laid end to end along the extent axis, each getting the full ascent of
			// the final size, so the panel never wraps.
			double offset = 0;

			// Check the owner overflow state to determine if overflow should be hidden
			bool isOverflowed = ((TemplatedParent as IOverflowingBarItemsControl)?.IsOverflowed ?? false);

			int index = 0;
			foreach (UIElement child in this.Children) {
				if (child.Visibility != Visibility.Collapsed) {
					// Spacing is added before every shown child except the first; children hidden by
					// their overflow visibility mode get none. With spacing 4 and three visible children,
					// the gaps add 8 in total.
					OverflowVisibilityMode mode = GetOverflowVisibilityMode(child);
					bool isHidden = (mode == OverflowVisibilityMode.NeverVisible) || (mode == OverflowVisibilityMode.VisibleWhenOverflowed && !isOverflowed) || (mode == OverflowVisibilityMode.CollapsedWhenOverflowed && isOverflowed);
					double incrementalItemSpacing = (!isHidden && index++ > 0 ? this.ItemSpacing : 0);
					var itemExtent = this.GetSizeExtent(child.DesiredSize);

					// If the child has an overflow visibility mode specified, determine the extent to use during arrange
					switch (GetOverflowVisibilityMode(child)) {
						case OverflowVisibilityMode.VisibleWhenOverflowed:
							if (!isOverflowed)
								itemExtent = 0;
							break;
						case OverflowVisibilityMode.CollapsedWhenOverflowed:
							if (isOverflowed)
								itemExtent = 0;
							break;
						case OverflowVisibilityMode.NeverVisible:
							itemExtent = 0;
							break;
					}

					child.Arrange(this.CreateRect(
						offset + incrementalItemSpacing,
						0,
						itemExtent,
						this.GetSizeAscent(finalSize)
					));

					offset += incrementalItemSpacing + itemExtent;
				}
			}

			return finalSize;
		}

		/// <summary>
		/// Gets or sets the amount of space to include between items.  This is a dependency property.
		/// </summary>
		public double ItemSpacing {
			get { return (double)GetValue(ItemSpacingProperty); }
			set { SetValue(ItemSpacingProperty, value); }
		}

		/// <summary>
		/// When measuring each child element, called to measure a <see cref="T:System.Windows.Controls.Panel"/>. 
		/// </summary>
		/// <param name="availableSize">The <see cref="T:System.Windows.Size"/> to measure. </param>
		/// <returns>The <see cref="T:System.Windows.Size"/> that represents the desired size of the element.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			// extent holds the space taken by fixed children in the non-overflowed state.
			// spacerExtentWhenOverflowed holds the same sum for the overflowed state, so the
			// presenter can be re-sized without measuring every child again.
			double extent = 0;
			double spacerExtentWhenOverflowed = 0;
			double ascent = 0;

			// Children get unlimited extent but are held to the available ascent, so each reports
			// its natural length.
			Size childSize = this.CreateSize(double.PositiveInfinity, this.GetSizeAscent(availableSize));
			ItemsPresenter childItemsPresenter = null;
			foreach (UIElement child in this.Children) {
				if (child.Visibility != Visibility.Collapsed) {
					// Only the first visible ItemsPresenter is deferred. Any later presenter is
					// measured like an ordinary child.
					if (childItemsPresenter == null) {
						childItemsPresenter = child as ItemsPresenter;
						if (childItemsPresenter != null)
							continue;	// Size this last
					}

					child.Measure(childSize);

					OverflowVisibilityMode mode = GetOverflowVisibilityMode(child);
					// NeverVisible children are measured but add no extent in either state. They
					// still count toward ascent.
					if (mode != OverflowVisibilityMode.NeverVisible) {
						// Each counted child adds one ItemSpacing, including the first, unlike
						// ArrangeOverride, which skips spacing for the first item.
						if (mode != OverflowVisibilityMode.VisibleWhenOverflowed)
							extent += this.ItemSpacing + this.GetSizeExtent(child.DesiredSize);

						if (mode != OverflowVisibilityMode.CollapsedWhenOverflowed) {
							spacerExtentWhenOverflowed += this.ItemSpacing + this.GetSizeExtent(child.DesiredSize);
						}
					}

					ascent = Math.Max(ascent, this.GetSizeAscent(child.DesiredSize));
				}
			}

			// Measure items presenter last so we can invalidate it and remeasure once we
			// know how much overflowed area is available
			if (childItemsPresenter != null) {
				// The presenter gets whatever extent the fixed children leave, floored at 0. If
				// 100 is available and the fixed children take 30, the presenter gets 70.
				double length = Math.Max(0, this.GetSizeExtent(availableSize) - extent);
				childItemsPresenter.Measure(this.CreateSize(length, this.GetSizeAscent(availableSize)));

				// Now that we know if we have overflowed or not, re-measure if needed
				if ((TemplatedParent as IOverflowingBarItemsControl)?.IsOverflowed ?? false) {
					extent = spacerExtentWhenOverflowed;
					length = Math.Max(0, this.GetSizeExtent(availableSize) - extent);
					childItemsPresenter.Measure(this.CreateSize(length, this.GetSizeAscent(availableSize)));
				}
					
				// The desired extent can exceed availableSize when the fixed children alone are
				// longer than it, because they are never shrunk.
				extent += this.GetSizeExtent(childItemsPresenter.DesiredSize);
				ascent = Math.Max(ascent, this.GetSizeAscent(childItemsPresenter.DesiredSize));
			}

			return this.CreateSize(extent, ascent);
		}

		/// <summary>
		/// Gets or sets the orientation in which the panel arranges its child elements.  This is a dependency property.
		/// </summary>
		public Orientation Orientation {
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Gets the <see cref="OverflowVisibilityMode"/> that has been stored on the specified object.
		/// </summary>
		[AttachedPropertyBrowsableForChildren()]
		public static OverflowVisibilityMode GetOverflowVisibilityMode(DependencyObject obj) {
			// Both accessors reject null before touching the property store.
			if (obj == null)
				throw new ArgumentNullException("obj");
			return (OverflowVisibilityMode)obj.GetValue(OverflowVisibilityModeProperty);
		}

		/// <summary>
		/// Sets the value of the <see cref="OverflowingItemsControlInlinePanel.OverflowVisibilityModeProperty"/> on the specified object.
		/// </summary>
		public static void SetOverflowVisibilityMode(DependencyObject obj, OverflowVisibilityMode value) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			obj.SetValue(OverflowVisibilityModeProperty, value);
		}

	}
}
