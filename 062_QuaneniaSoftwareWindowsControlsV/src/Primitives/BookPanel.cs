using System;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {

	/// <summary>
	/// The items panel of a <see cref="Book"/>: it shows the two pages of the selected view side by
	/// side (back page first, then front page, along the book's orientation) and, while a page
	/// flips, the pages of the view it flips to beneath them.
	/// </summary>
	public class BookPanel : Panel {

		private int? pendingViewIndex;

		/// <summary>Gets or sets the view a page flip is going to; its pages are laid out under the selected view's.</summary>
		public int? PendingViewIndex {
			get { return this.pendingViewIndex; }
			set {
				if (this.pendingViewIndex == value)
					return;
				this.pendingViewIndex = value;
				this.InvalidateArrange();
			}
		}

		private Book Owner => ItemsControl.GetItemsOwner(this) as Book;

		/// <inheritdoc/>
		protected override Size MeasureOverride(Size availableSize) {
			var owner = this.Owner;
			var isHorizontal = (owner == null) || (owner.Orientation == Orientation.Horizontal);
			var pageSize = isHorizontal ? new Size(availableSize.Width / 2, availableSize.Height) : new Size(availableSize.Width, availableSize.Height / 2);

			double pageWidth = 0, pageHeight = 0;
			foreach (UIElement child in this.InternalChildren) {
				child.Measure(pageSize);
				pageWidth = Math.Max(pageWidth, child.DesiredSize.Width);
				pageHeight = Math.Max(pageHeight, child.DesiredSize.Height);
			}
			return isHorizontal ? new Size(pageWidth * 2, pageHeight) : new Size(pageWidth, pageHeight * 2);
		}

		/// <inheritdoc/>
		protected override Size ArrangeOverride(Size finalSize) {
			var owner = this.Owner;
			var isHorizontal = (owner == null) || (owner.Orientation == Orientation.Horizontal);
			var backRect = isHorizontal ? new Rect(0, 0, finalSize.Width / 2, finalSize.Height) : new Rect(0, 0, finalSize.Width, finalSize.Height / 2);
			var frontRect = isHorizontal ? new Rect(finalSize.Width / 2, 0, finalSize.Width / 2, finalSize.Height) : new Rect(0, finalSize.Height / 2, finalSize.Width, finalSize.Height / 2);

			int[] selected = (owner != null && owner.ViewCount > 0) ? owner.ViewIndexToItemIndexes(owner.SelectedViewIndex) : new[] { -1, -1 };
			int[] pending = (owner != null && this.pendingViewIndex.HasValue) ? owner.ViewIndexToItemIndexes(this.pendingViewIndex.Value) : new[] { -1, -1 };

			for (int index = 0; index < this.InternalChildren.Count; index++) {
				var child = this.InternalChildren[index];
				bool isSelected = (index == selected[0]) || (index == selected[1]);
				bool isPending = (index == pending[0]) || (index == pending[1]);
				if (!isSelected && !isPending) {
					child.Arrange(new Rect(0, 0, 0, 0));
					continue;
				}

				// The selected view's pages lie over the pages of the view being flipped to.
				Panel.SetZIndex(child, isSelected ? 1 : 0);
				bool isBack = (index == selected[0]) || (!isSelected && index == pending[0]);
				child.Arrange(isBack ? backRect : frontRect);
			}
			return finalSize;
		}
	}
}
