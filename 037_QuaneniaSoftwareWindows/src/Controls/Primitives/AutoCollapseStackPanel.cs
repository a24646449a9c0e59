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
	/// Represents a stack panel that automatically stops arranging content when that content exceeds its bounds.
	/// </summary>
	[ToolboxItem(false)]
	public class AutoCollapseStackPanel : Panel {

		/// <summary>
		/// When implemented in a derived class, returns class-specific arrangement size.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this element should use to arrange itself and its child elements.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			double currWidth = 0;
			bool isOK = true;
			foreach (UIElement child in this.Children) {
				// Once one child does not fit, isOK stays false, so every later child is hidden
				// even if it is smaller. Example: width 100 and children 60, 50, 20 show only the
				// first.
				isOK = isOK && ((currWidth + child.DesiredSize.Width) <= finalSize.Width);
				// Hidden children get a zero-width slot and stop taking mouse input.
				child.IsHitTestVisible = isOK;
				if (isOK) {
					// Give the child their desired size
					child.Arrange(new Rect(currWidth, 0, child.DesiredSize.Width, finalSize.Height));
					currWidth += child.DesiredSize.Width;
				}
				else
					// Not OK so don't allow arrangement
					child.Arrange(new Rect(currWidth, 0, 0, finalSize.Height));
			}
			// Reports only the width actually used, not finalSize.Width.
			return new Size(currWidth, finalSize.Height);
		}

		/// <summary>
		/// When implemented in a derived class, returns class-specific measurement size.
		/// </summary>
		/// <param name="availableSize">The available size that the parent element can give to the child elements.</param>
		/// <returns>The size that represents the union of the children sizes.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			double width = 0;
			double height = 0;
			bool isOK = true;
			foreach (UIElement child in this.Children) {
				// Give child infinite width for its measurement
				child.Measure(new Size(double.PositiveInfinity, availableSize.Height));
				
				// Determine if its desired size can be accommodated in the available width
				isOK = isOK && ((width + child.DesiredSize.Width) <= availableSize.Width);
				// Uses the same stop-at-first-misfit rule as arrange, so the measured width
				// matches the arranged width.
				if (isOK) {
					width += child.DesiredSize.Width;
					height = Math.Max(height, child.DesiredSize.Height);
				}
			}
			// Clamped to the available size and rounded up to whole units, e.g. 99.2 becomes 100.
			width = Math.Ceiling(Math.Min(availableSize.Width, width));
			height = Math.Ceiling(Math.Min(availableSize.Height, height));

			return new Size(width, height);
		}

	}

}
