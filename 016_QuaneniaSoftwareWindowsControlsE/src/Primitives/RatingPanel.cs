using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	/// <summary>
	/// A StackPanel for the Rating control.
	/// </summary>
	[ToolboxItem(false)]
	public class RatingPanel : StackPanel {
		/// <summary>
		/// Once found, the owning Rating is cached and never looked up again.
		/// </summary>
		private Rating? owner;

		/// <summary>
		/// Ensures a bond to the owning <see cref="Rating"/>.
		/// </summary>
		private void EnsureOwnerBound() {
			// Getting the owner is delayed so that it's not bound when the panel is being constructed
			if (owner == null) {
				// If no Rating ancestor exists yet, owner stays null and the next call tries
				// again. When one is found, the panel registers itself as its ItemPanel.
				owner = Media.VisualTreeHelperExtended.GetAncestor<Rating>(this);
				if (owner != null)
					owner.ItemPanel = this;
			}
		}
		
		/// <summary>
		/// Arranges an object and its children's within a container.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize) {
			var horizontal = (this.Orientation == Orientation.Horizontal);
			// A vertical panel stacks from the bottom up. With a height of 100 and children 20
			// high, the first child lands at y=80 and the second at y=60.
			double offset = (horizontal ? 0 : finalSize.Height);
			foreach (UIElement child in Children) {
				if (horizontal) {
					// Each child gets the panel's full cross-axis size and its own desired size
					// along the stacking axis.
					child.Arrange(new Rect(offset, 0, child.DesiredSize.Width, finalSize.Height));
					offset += child.DesiredSize.Width;
				}
				else {
					offset -= child.DesiredSize.Height;
					child.Arrange(new Rect(0, offset, finalSize.Width, child.DesiredSize.Height));
				}
			}
			return finalSize;
		}
		
		/// <summary>
		/// When implemented in a derived class, returns class-specific layout size requirements.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize) {
			double totalWidth = 0;
			double maxHeight = 0;
			var horizontal = (this.Orientation == Orientation.Horizontal);
			foreach (UIElement child in Children) {
				if (child != null) {
					// Every child is measured against the full available size, not the space left
					// over.
					child.Measure(availableSize);
					if (horizontal) {
						totalWidth += child.DesiredSize.Width;
						maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
					}
					else {
						totalWidth = Math.Max(totalWidth, child.DesiredSize.Width);
						maxHeight += child.DesiredSize.Height;
					}
				}
			}

			// Horizontally, the widths add up and the height is the tallest child, so three 16x16
			// items give 48x16. Vertically, the roles swap.
			var result = new Size(totalWidth, maxHeight);
			return result;
		}

		/// <summary>
		/// Called when the value of the <see cref="StackPanel.IsItemsHost"/> property changes.
		/// </summary>
		protected override void OnIsItemsHostChanged(bool oldIsItemsHost, bool newIsItemsHost) {
			base.OnIsItemsHostChanged(oldIsItemsHost, newIsItemsHost);
			EnsureOwnerBound();
		}
	}
}
