#define BIND_ITEMSHOSTPANEL
namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
    using QuaneniaSoftware.Windows;
    using QuaneniaSoftware.Windows.Controls;
    using QuaneniaSoftware.Windows.Controls.Bars;
    using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
    using QuaneniaSoftware.Windows.Controls.Primitives;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// Represents a panel that lays out a <see cref="RibbonGallery"/> item container hosts.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class RibbonGalleryPanel : AnimatedPanelBase {

		/// <summary>
		/// Identifies the <see cref="FirstRowIndex"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FirstRowIndexProperty = DependencyProperty
			.Register(
				"FirstRowIndex", 
				typeof(int), 
				typeof(RibbonGalleryPanel), 
				new FrameworkPropertyMetadata(
					0,
					FrameworkPropertyMetadataOptions.AffectsArrange,
					OnFirstRowIndexPropertyValueChanged,
					CoerceFirstRowIndexPropertyValue
				)
			);

		/// <summary>
		/// Identifies the <see cref="MaxFirstRowIndex"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxFirstRowIndexProperty = DependencyProperty
			.Register(
				"MaxFirstRowIndex", 
				typeof(int), 
				typeof(RibbonGalleryPanel), 
				new FrameworkPropertyMetadata(
					0,
					OnMaxFirstRowIndexPropertyValueChanged
				)
			);

		private const int MaxRowCount = 3;

		/// <summary>
		/// Calculates the number of columns to use when arranging the children.
		/// </summary>
		/// <param name="availableWidth">The available width.</param>
		/// <param name="childWidth">Width of the child.</param>
		/// <param name="visibleChildCount">The visible child count.</param>
		private int CalculateColumnCount(double availableWidth, double childWidth, int visibleChildCount) {
			var itemSpacing = this.ItemSpacing;
			var actualWidth = Math.Min((visibleChildCount * childWidth) + (Math.Max(0, visibleChildCount - 1) * itemSpacing), availableWidth);
			var spaceWidth = Math.Max(0, actualWidth - childWidth);
			var columnCount = 1;

			var currentColumnCount = this.CurrentColumnCount;
			for (var index = 1; index < visibleChildCount; index++) {
				if (index >= currentColumnCount)
					break;

				spaceWidth -= itemSpacing + childWidth;
				if (spaceWidth < 0)
					break;
				columnCount++;
			}

			return columnCount;
		}

		/// <summary>
		/// Calculates the number of rows to use when arranging the children.
		/// </summary>
		/// <param name="availableHeight">The available height.</param>
		/// <param name="childHeight">Height of the child.</param>
		private int CalculateRowCount(double availableHeight, double childHeight) {
			var itemSpacing = this.ItemSpacing;
			var actualHeight = Math.Min(70, availableHeight);
			var spaceHeight = Math.Max(0, actualHeight - childHeight);
			var rowCount = 1;

			// Try to use an additional row
			if (Owner?.LayoutMode == RibbonLayoutMode.Classic) {
				for (var index = 1; index < MaxRowCount; index++) {
					spaceHeight -= itemSpacing + childHeight;
					if (spaceHeight < 0)
						break;
					rowCount++;
				}
			}

			return rowCount;
		}

		/// <summary>
		/// Called before the effective <see cref="FirstRowIndexProperty"/> value is re-evaluated.
		/// </summary>
		/// <param name="obj">The object on which to coerce the value.</param>
		/// <param name="value">The new value to coerce.</param>
		private static object CoerceFirstRowIndexPropertyValue(DependencyObject obj, object value) {
			var panel = (RibbonGalleryPanel)obj;

			// Limit the value to the maximum first row index
			return Math.Min((int)value, panel.MaxFirstRowIndex);
		}

		/// <summary>
		/// Gets the number of columns visible given the current mode.
		/// </summary>
		private int CurrentColumnCount {
			get {
				var owner = this.Owner;
				if (owner == null)
					return 1;

				return owner.GetCurrentColumnCount();
			}
		}

		/// <summary>
		/// Makes sure the <see cref="ItemsControl.ItemsHostPanel"/> is wired up correctly.
		/// </summary>
		private void EnsureOwnerBound() {
#if BIND_ITEMSHOSTPANEL
			var owner = this.Owner;
			if (owner != null)
				owner.ItemsHostPanel = this;
#endif
		}

		/// <summary>
		/// Returns the inner item spacing converted into the outer item spacing that can be used on the child elements.
		/// </summary>
		/// <param name="innerItemSpacing">The inner item spacing.</param>
		private Thickness GetOuterItemSpacing(double innerItemSpacing) {
			if (innerItemSpacing > 0) {
				var padding = this.Owner?.Padding ?? new Thickness();
				return new Thickness(
					Math.Max(0, innerItemSpacing - padding.Left),
					Math.Max(0, innerItemSpacing - padding.Top),
					Math.Max(0, innerItemSpacing - padding.Right),
					Math.Max(0, innerItemSpacing - padding.Bottom)
				);
			}

			return default(Thickness);
		}

		/// <summary>
		/// Gets the size of the items.
		/// </summary>
		/// <value>The size of the items.</value>
		private Size ItemSize {
			get;
			set;
		}

		/// <summary>
		/// Gets the item spacing when classic layout mode is used.
		/// </summary>
		private double ItemSpacing {
			get { return Math.Max(0, this.Owner?.ItemSpacing ?? 0); }
		}

		/// <summary>
		/// Called after the <see cref="FirstRowIndexProperty"/> value has changed.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnFirstRowIndexPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var panel = (RibbonGalleryPanel)obj;
			panel.Owner?.UpdateScrollCommands();
		}

		/// <summary>
		/// Called after the <see cref="MaxFirstRowIndexProperty"/> value has changed.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnMaxFirstRowIndexPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var panel = (RibbonGalleryPanel)obj;
			panel.Owner?.UpdateScrollCommands();
		}

		/// <summary>
		/// Gets the owner of this panel.
		/// </summary>
		private RibbonGallery Owner {
			get { return (this.TemplatedParent as FrameworkElement)?.TemplatedParent as RibbonGallery; }
		}

		/// <summary>
		/// Scrolls the specified number of rows.
		/// </summary>
		/// <param name="rows">The rows.</param>
		internal void Scroll(int rows) {
			this.FirstRowIndex = Math.Max(0, Math.Min(this.MaxFirstRowIndex, this.FirstRowIndex + rows));
		}

		/// <summary>
		/// Provides the behavior for the Arrange pass. 
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>
		/// The actual size that is used after the element is arranged in layout.
		/// </returns>
		protected override Size ArrangeOverride(Size finalSize) {
			var itemSpacing = this.ItemSpacing;
			var outerItemSpacing = this.GetOuterItemSpacing(itemSpacing);
			var innerArea = new Rect(
				outerItemSpacing.Left,
				outerItemSpacing.Top,
				Math.Max(0, finalSize.Width - outerItemSpacing.Left - outerItemSpacing.Right),
				Math.Max(0, finalSize.Height - outerItemSpacing.Top - outerItemSpacing.Bottom)
			);
			var elements = this.Children.OfType<UIElement>().Where(e => (e.Visibility != System.Windows.Visibility.Collapsed)).ToArray();
			var itemSize = this.ItemSize;
			var rowCount = this.CalculateRowCount(innerArea.Height, itemSize.Height);
			var columnCount = this.CalculateColumnCount(innerArea.Width, itemSize.Width, elements.Length);
			var actualHeight = (rowCount * itemSize.Height + Math.Max(0, rowCount - 1) * itemSpacing);
			var vMargin = Math.Max(0, Math.Ceiling(innerArea.Height - actualHeight) / 2);
			var left = innerArea.Left;
			var top = innerArea.Top;
			var firstRow = this.FirstRowIndex;
			var maxFirstRow = Math.Max(1, (int)Math.Ceiling((double)elements.Length / columnCount));
			var maxFirstRowIndexValue = Math.Max(0, maxFirstRow - (rowCount - 1) - 1);
			if (this.MaxFirstRowIndex != maxFirstRowIndexValue) {
				this.MaxFirstRowIndex = maxFirstRowIndexValue;
				this.CoerceValue(FirstRowIndexProperty);
				firstRow = this.FirstRowIndex;
			}
			var lastRow = firstRow + (rowCount - 1);
			top -= firstRow * (itemSize.Height + itemSpacing);
			if (firstRow == 0)
				top += vMargin;
			else
				top -= 2;

			var rowIndex = 1;
			var childIndex = 0;
			foreach (var child in elements) {
				if ((childIndex > 0) && ((childIndex % columnCount) == 0)) {
					if (firstRow == rowIndex)
						top += 2 + vMargin;
					else if (lastRow == (rowIndex - 1))
						top += vMargin + 2;
					left = innerArea.Left;
					top += itemSpacing + itemSize.Height;
					rowIndex++;
				}
				childIndex++;
				if (left > innerArea.Left)
					left += itemSpacing;

				// Arrange the child
				var childRect = new Rect(left, top, itemSize.Width, itemSize.Height);
				this.ArrangeChildWithAnimation(child, childRect);

				// Advance to the next cell position
				left += itemSize.Width;
			}

			// Update the members that may be bound
			this.ArrangedRowCount = Math.Max(1, rowCount);
			this.ArrangedColumnCount = Math.Max(1, columnCount);

			return finalSize;
		}

		/// <summary>
		/// Gets the index of the first visible row.
		/// </summary>
		/// <value>The index of the first visible row.</value>
		public int FirstRowIndex {
			get { return (int)GetValue(FirstRowIndexProperty); }
			internal set { SetValue(FirstRowIndexProperty, value); }
		}
		
		/// <summary>
		/// Gets the maximum first row index allowed at the current layout.
		/// </summary>
		public int MaxFirstRowIndex {
			get { return (int)GetValue(MaxFirstRowIndexProperty); }
			internal set { SetValue(MaxFirstRowIndexProperty, value); }
		}

		/// <summary>
		/// Provides the behavior for the Measure pass.
		/// </summary>
		/// <param name="availableSize">The available size that parent can give to the child.</param>
		/// <returns>
		/// The size that the element determines it needs during layout, based on its calculations of child element sizes.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize) {
			var itemSpacing = this.ItemSpacing;
			var outerItemSpacing = this.GetOuterItemSpacing(itemSpacing);
			var availableHeight = Math.Max(0, availableSize.Height - outerItemSpacing.Top - outerItemSpacing.Bottom);
			var owner = this.Owner;
			var minItemWidth = Math.Max(0, owner?.MinItemWidth ?? 0);
			var minItemHeight = Math.Max(0, owner?.MinItemHeight ?? 0);

			// Measure all children to determine the largest size needed
			var childElements = this.Children.OfType<UIElement>().Where(e => (e.Visibility != System.Windows.Visibility.Collapsed)).ToArray();
			foreach (var child in childElements) {
				child.Measure(new Size(double.PositiveInfinity, availableHeight));
				minItemWidth = Math.Max(minItemWidth, child.DesiredSize.Width);
				minItemHeight = Math.Max(minItemHeight, child.DesiredSize.Height);
			}

			// Remember the current item size for calculations later
			this.ItemSize = new Size(minItemWidth, minItemHeight);
			var currentColumnCount = this.CurrentColumnCount;

			// Calculate the number of rows to use when arranging the children
			var rowCount = this.CalculateRowCount(availableHeight, minItemHeight);

			// Calculate the width needed for the columns that fit
			var actualWidth = outerItemSpacing.Left + minItemWidth + outerItemSpacing.Right;
			for (var index = 1; index < childElements.Length; index++) {
				if (index >= currentColumnCount)
					break;

				if ((actualWidth + itemSpacing + minItemWidth) > availableSize.Width)
					break;

				actualWidth += itemSpacing + minItemWidth;
			}

			// Calculate the desired size
			var actualHeight = outerItemSpacing.Top + (minItemHeight * rowCount) + (itemSpacing * Math.Max(0, rowCount - 1)) + outerItemSpacing.Bottom;
			var retval = new Size(Math.Round(actualWidth, MidpointRounding.AwayFromZero), Math.Round(actualHeight, MidpointRounding.AwayFromZero));

			// Align the height to a 6-pixel grid
			if ((owner != null) && (owner.LayoutMode == RibbonLayoutMode.Default) && (owner.UserInterfaceDensity == Themes.UserInterfaceDensity.Normal) && (owner.VariantSize != VariantSize.Small)) {
				var remainder = (retval.Height % 6);
				if (remainder > 0)
					retval.Height += 6 - remainder;
			}

			return retval;
		}

		/// <summary>
		/// Called when the value of the <see cref="ItemsControl.IsItemsHost"/> property changes.
		/// </summary>
		/// <param name="oldIsItemsHost">The old value of the <see cref="ItemsControl.IsItemsHost"/> property.</param>
		/// <param name="newIsItemsHost">The new value of the <see cref="ItemsControl.IsItemsHost"/> property.</param>
		protected override void OnIsItemsHostChanged(bool oldIsItemsHost, bool newIsItemsHost) {
			base.OnIsItemsHostChanged(oldIsItemsHost, newIsItemsHost);

			this.EnsureOwnerBound();
		}

		/// <summary>
		/// Gets the number of arranged columns.
		/// </summary>
		/// <value>The number of arranged columns.</value>
		internal int ArrangedColumnCount { get; private set; } = 1;
		
		/// <summary>
		/// Gets the number of arranged rows.
		/// </summary>
		/// <value>The number of arranged rows.</value>
		internal int ArrangedRowCount { get; private set; } = 1;
	}
}
