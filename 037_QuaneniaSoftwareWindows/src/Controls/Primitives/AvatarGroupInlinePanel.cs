namespace QuaneniaSoftware.Windows.Controls.Primitives {
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using QuaneniaSoftware.Windows;
	using QuaneniaSoftware.Windows.Automation;
	using QuaneniaSoftware.Windows.Controls;
	using QuaneniaSoftware.Windows.Data;
	using QuaneniaSoftware.Windows.Extensions;

	/// <summary>
	/// Represents a panel that provides the default panel for a <see cref="AvatarGroup"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class AvatarGroupInlinePanel : Panel, IOrientedElement {
		/// <summary>
		/// Always horizontal.
		/// </summary>
		Orientation IOrientedElement.Orientation {
			get => Orientation.Horizontal;
		}

		/// <summary>
		/// When implemented in a derived class, returns class-specific arrangement size.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this element should use to arrange itself and its child elements.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			double currExtent = 0d;
			double ascent = this.GetSizeAscent(finalSize);
			// Collapsed children are skipped and take no space.
			foreach (var child in Children.OfType<UIElement>().Where(c => c.Visibility != Visibility.Collapsed)) {
				double childExtent = this.GetSizeExtent(child.DesiredSize);
				double childAscent = this.GetSizeAscent(child.DesiredSize);
				// Children sit side by side with no overlap, each centred across the row. Example:
				// a row ascent of 40 and a child ascent of 32 give an offset of 4.
				child.Arrange(this.CreateRect(currExtent, (ascent - childAscent) / 2, childExtent, childAscent));
				currExtent += childExtent;
			}
			return this.CreateSize(currExtent, ascent);
		}

		/// <summary>
		/// When implemented in a derived class, returns class-specific measurement size.
		/// </summary>
		/// <param name="availableSize">The available size that the parent element can give to the child elements.</param>
		/// <returns>The size that represents the union of the children sizes.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			double totalExtent = 0d;
			double maxAscent = 0d;
			foreach (UIElement child in Children.OfType<UIElement>().Where(c => c.Visibility != Visibility.Collapsed)) {
				// Each child is offered the whole available size, not what remains after earlier
				// children.
				child.Measure(availableSize);

				// Determine if its measurement result can be accomodated
				double childExtent = this.GetSizeExtent(child.DesiredSize);
				double childAscent = this.GetSizeAscent(child.DesiredSize);
				totalExtent += childExtent;
				maxAscent = Math.Max(maxAscent, childAscent);
			}
			// The extent is the sum of the child extents, and the ascent is the largest child
			// ascent.
			return this.CreateSize(totalExtent, maxAscent);
		}
	}
}
