using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// Represents an overflow panel for a visual element used by a <see cref="IOverflowingBarItemsControl"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class OverflowingItemsControlOverflowPanel : Panel, IOrientedElement {

		/// <summary>
		/// Identifies the <see cref="ItemSpacing"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemSpacingProperty =
			DependencyProperty.Register("ItemSpacing", typeof(double), typeof(OverflowingItemsControlOverflowPanel), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// Gets the orientation of this panel, which is always horizontal.
		/// </summary>
		Orientation IOrientedElement.Orientation {
			// Overflowed items are always laid out in a row. MeasureOverride in
			// OverflowingItemsControlPanel sets each moved item's orientation to horizontal to
			// match.
			get { return Orientation.Horizontal; }
		}

		/// <summary>
		/// When arranging each child element, called to arrange and size the content of a <see cref="T:System.Windows.Controls.Panel"/> object. 
		/// </summary>
		/// <param name="finalSize">The <see cref="T:System.Windows.Size"/> that this object should use to arrange its child elements.</param>
		/// <returns>The <see cref="T:System.Windows.Size"/> that represents the arranged size of this <see cref="T:System.Windows.Controls.Panel"/> element and its child elements. Typically, this will be the same as the <paramref name="finalSize"/> parameter, but can be smaller if the parent doesn't need all of the child's allotted size, or larger if the parent can't accommodate the child's desired size.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			double offset = 0;

			int index = 0;
			foreach (UIElement child in this.Children) {
				if (child.Visibility != Visibility.Collapsed) {
					if (index++ > 0)
						offset += this.ItemSpacing;

					Rect rect = this.CreateRect(offset, 0, this.GetSizeExtent(child.DesiredSize), this.GetSizeAscent(finalSize));
					child.Arrange(rect);

					offset += this.GetSizeExtent(child.DesiredSize);
				}
			}

			return finalSize;
		}

		/// <summary>
		/// When <see cref="M:System.Windows.Controls.Panel.CreateUIElementCollection(System.Windows.FrameworkElement)"/> is called, defines if the resulting collection will have logical children. 
		/// </summary>
		/// <param name="logicalParent">It must be a value from the following enumeration: <see cref="F:System.Windows.Controls.LogicalTreeMode.Default"/> the resulting collection will take into account <paramref name="logicalParent"/> to decide if logical children are supported.<see cref="F:System.Windows.Controls.LogicalTreeMode.Manual"/> the resulting collection will have no logical children.</param>
		/// <returns>The <see cref="T:System.Windows.Controls.UIElementCollection"/> that is used to contain child elements.</returns>
		protected override UIElementCollection CreateUIElementCollection(FrameworkElement logicalParent) {
			// Passing a null logical parent keeps moved items out of this panel's logical tree, so
			// they stay logically under their original parent while shown here.
			return new UIElementCollection(this, null);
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
			// A leading separator and a trailing separator are both measured at zero extent, so
			// the overflow area never starts or ends with a divider.
			double extent = 0;
			double ascent = 0;
			int index = 0;

			UIElement tailElement = null;
			foreach (UIElement child in this.Children) {
				if (child.Visibility != Visibility.Collapsed) {
					// Only the first visible child can take the zero-extent leading-separator
					// path. Because index has already been advanced, it adds no spacing either.
					if (index++ > 0)
						extent += this.ItemSpacing;
					else if (child is Separator) {
						child.Measure(this.CreateSize(0, this.GetSizeAscent(availableSize)));
						continue;
					}

					child.Measure(this.CreateSize(double.PositiveInfinity, this.GetSizeAscent(availableSize)));

					extent += this.GetSizeExtent(child.DesiredSize);
					ascent = Math.Max(ascent, this.GetSizeAscent(child.DesiredSize));
					tailElement = child;
				}
			}

			// Only the trailing child's own length is removed. The spacing added before it is
			// kept.
			if (tailElement is Separator) {
				extent = Math.Max(0, extent - this.GetSizeExtent(tailElement.DesiredSize));
				tailElement.Measure(this.CreateSize(0, this.GetSizeAscent(availableSize)));
			}

			// With children measured, get the parent OverflowPresenter and set its MinChildExtent
			OverflowPresenter parentOverflowPresenter = VisualTreeHelperExtended.GetAncestor<OverflowPresenter>(this);
			if (parentOverflowPresenter != null)
				parentOverflowPresenter.MinChildExtent = extent;

			return this.CreateSize(extent, ascent);
		}

	}
}
