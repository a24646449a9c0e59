using System;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	/// <summary>
	/// The items panel of a gallery shown in the ribbon: items in rows of the gallery's column count, one row tall
	/// window that scrolls a row at a time.
	/// </summary>
	public class RibbonGalleryPanel : Panel {

		private int firstVisibleRow;
		private int rowCount;
		private int visibleRowCount = 1;

		/// <summary>Gets the number of columns: the gallery's column count, at least one.</summary>
		public int ColumnCount => Math.Max(1, (ItemsControl.GetItemsOwner(this) as RibbonGallery)?.ColumnCount ?? 1);

		/// <summary>Gets whether rows lie below the visible ones.</summary>
		public bool CanScrollLineDown => this.firstVisibleRow + this.visibleRowCount < this.rowCount;

		/// <summary>Gets whether rows lie above the visible ones.</summary>
		public bool CanScrollLineUp => this.firstVisibleRow > 0;

		/// <summary>Shows the next row.</summary>
		public void ScrollLineDown() {
			if (this.CanScrollLineDown) {
				this.firstVisibleRow++;
				this.InvalidateArrange();
			}
		}

		/// <summary>Shows the previous row.</summary>
		public void ScrollLineUp() {
			if (this.CanScrollLineUp) {
				this.firstVisibleRow--;
				this.InvalidateArrange();
			}
		}

		/// <summary>Scrolls so that the row of the selected item is visible.</summary>
		public void UpdateVerticalOffsetForSelection(FrameworkElement selectedElement) {
			if (selectedElement == null)
				return;
			int index = this.InternalChildren.IndexOf(selectedElement);
			if (index < 0)
				return;
			int row = index / this.ColumnCount;
			if (row < this.firstVisibleRow)
				this.firstVisibleRow = row;
			else if (row >= this.firstVisibleRow + this.visibleRowCount)
				this.firstVisibleRow = row - this.visibleRowCount + 1;
			this.InvalidateArrange();
		}

		/// <inheritdoc/>
		protected override Size MeasureOverride(Size availableSize) {
			var itemSize = new Size();
			foreach (UIElement child in this.InternalChildren) {
				child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				itemSize.Width = Math.Max(itemSize.Width, child.DesiredSize.Width);
				itemSize.Height = Math.Max(itemSize.Height, child.DesiredSize.Height);
			}
			int columns = this.ColumnCount;
			this.rowCount = (this.InternalChildren.Count + columns - 1) / columns;
			double height = double.IsInfinity(availableSize.Height) ? itemSize.Height : Math.Max(itemSize.Height, availableSize.Height);
			this.visibleRowCount = itemSize.Height > 0 ? Math.Max(1, (int)(height / itemSize.Height)) : 1;
			return new Size(itemSize.Width * Math.Min(columns, this.InternalChildren.Count), itemSize.Height * Math.Min(this.visibleRowCount, Math.Max(1, this.rowCount)));
		}

		/// <inheritdoc/>
		protected override Size ArrangeOverride(Size finalSize) {
			int columns = this.ColumnCount;
			double itemWidth = this.InternalChildren.Count > 0 ? finalSize.Width / Math.Min(columns, this.InternalChildren.Count) : 0;
			double itemHeight = finalSize.Height / Math.Max(1, Math.Min(this.visibleRowCount, Math.Max(1, this.rowCount)));
			this.firstVisibleRow = Math.Max(0, Math.Min(this.firstVisibleRow, this.rowCount - this.visibleRowCount));
			for (int i = 0; i < this.InternalChildren.Count; i++) {
				int row = i / columns - this.firstVisibleRow;
				UIElement child = this.InternalChildren[i];
				bool visible = (row >= 0) && (row < this.visibleRowCount);
				child.Arrange(visible ? new Rect((i % columns) * itemWidth, row * itemHeight, itemWidth, itemHeight) : new Rect());
			}
			return finalSize;
		}
	}
}
