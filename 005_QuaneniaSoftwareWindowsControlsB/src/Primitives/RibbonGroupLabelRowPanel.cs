namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	using QuaneniaSoftware.Windows;
	using QuaneniaSoftware.Windows.Controls;
	using QuaneniaSoftware.Windows.Controls.Bars;
	using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
	using QuaneniaSoftware.Windows.Controls.Primitives;
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Represents a panel where the right ContentPresenter is aligned to the right and remaining space is used for others.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class RibbonGroupLabelRowPanel : AnimatedPanelBase {

		/// <summary>
		/// Provides the behavior for the Arrange pass.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>
		/// The actual size that is used after the element is arranged in layout.
		/// </returns>
		protected override Size ArrangeOverride(Size finalSize) {
			var availableWidth = finalSize.Width;
			var availableHeight = finalSize.Height;

			// Arrange the ContentPresenter first
			var rightPresenter = this.Children.OfType<ContentPresenter>()
				.FirstOrDefault(b => (b.Visibility != System.Windows.Visibility.Collapsed));
			// The first visible ContentPresenter is pinned to the right edge, and the other
			// children share the width to its left.
			if (rightPresenter != null) {
				availableWidth -= rightPresenter.DesiredSize.Width;
				// The presenter is placed at its desired width. If finalSize is narrower than that
				// width, availableWidth becomes negative and the presenter starts left of zero.
				this.ArrangeChildWithAnimation(rightPresenter, new Rect(availableWidth, 0, rightPresenter.DesiredSize.Width, rightPresenter.DesiredSize.Height));
			}

			foreach (UIElement child in this.Children) {
				if ((child.Visibility != Visibility.Collapsed) && (child != rightPresenter)) {
					// Every other visible child gets the same rectangle at the origin, so these
					// children overlap one another instead of stacking.
					this.ArrangeChildWithAnimation(child, new Rect(0, 0, availableWidth, availableHeight));
				}
			}

			return finalSize;
		}

		/// <summary>
		/// Provides the behavior for the Measure pass.
		/// </summary>
		/// <param name="availableSize">The available size that parent can give to the child.</param>
		/// <returns>
		/// The size that the element determines it needs during layout, based on its calculations of child element sizes.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize) {
			var availableWidth = availableSize.Width;
			var availableHeight = availableSize.Height;
			double totalWidth = 0;
			double totalHeight = 0;
			double maxWidth = 0;

			// Measure the right ContentPresenter first
			var rightPresenter = this.Children.OfType<ContentPresenter>()
				.FirstOrDefault(b => (b.Visibility != System.Windows.Visibility.Collapsed));
			// The presenter is measured first against the full available size so that its width
			// can be subtracted before the other children are measured.
			if (rightPresenter != null) {
				rightPresenter.Measure(availableSize);
				// This is clamped at zero so the other children are never measured with a negative
				// width. For example, with 100 available and a presenter width of 130, the others
				// get 0.
				availableWidth = Math.Max(0, availableWidth - rightPresenter.DesiredSize.Width);
				totalWidth += rightPresenter.DesiredSize.Width;
				totalHeight = Math.Max(totalHeight, rightPresenter.DesiredSize.Height);
			}

			foreach (UIElement child in this.Children) {
				if ((child.Visibility != Visibility.Collapsed) && (child != rightPresenter)) {
					child.Measure(new Size(availableWidth, availableHeight));
					// The other children share one area, so only the widest of them adds to the
					// desired width, not their sum.
					maxWidth = Math.Max(maxWidth, child.DesiredSize.Width);
					totalHeight = Math.Max(totalHeight, child.DesiredSize.Height);
				}
			}

			totalWidth += maxWidth;

			// The desired width is the presenter width plus the widest other child. This can be
			// more than availableSize.Width.
			return new Size(totalWidth, totalHeight);
		}
	}
}
