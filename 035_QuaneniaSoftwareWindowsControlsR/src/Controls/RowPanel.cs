using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	/// <summary>
	/// Represents a panel that lays out child elements in rows.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public class RowPanel : Panel, IVariantControl {
		
		private static readonly System.Windows.DependencyPropertyKey RowCountPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("RowCount", typeof(RowPanelRowCount), typeof(RowPanel), new System.Windows.FrameworkPropertyMetadata(RowPanelRowCount.Two, System.Windows.FrameworkPropertyMetadataOptions.AffectsArrange | System.Windows.FrameworkPropertyMetadataOptions.AffectsMeasure));
		
		// Static Properties
		public static readonly System.Windows.DependencyProperty ContextProperty = RibbonControlService.ContextProperty.AddOwner(typeof(RowPanel), new System.Windows.FrameworkPropertyMetadata(ControlContext.RibbonTabGroupItem));
		/// <summary>
		/// Negative spacing is rejected by the validate callback, and an exception is thrown when
		/// it is set.
		/// </summary>
		public static readonly System.Windows.DependencyProperty ItemSpacingProperty = System.Windows.DependencyProperty.Register("ItemSpacing", typeof(double), typeof(RowPanel), new System.Windows.FrameworkPropertyMetadata(4.0, System.Windows.FrameworkPropertyMetadataOptions.AffectsArrange | System.Windows.FrameworkPropertyMetadataOptions.AffectsMeasure), obj => (double)obj >= 0);
		public static readonly System.Windows.DependencyProperty RowCountProperty = RowCountPropertyKey.DependencyProperty;
		internal static readonly System.Windows.DependencyProperty RowIndexProperty = System.Windows.DependencyProperty.RegisterAttached("RowIndex", typeof(int), typeof(RowPanel), new System.Windows.FrameworkPropertyMetadata(0));
		public static readonly System.Windows.DependencyProperty ThreeRowItemSortOrderProperty = System.Windows.DependencyProperty.Register("ThreeRowItemSortOrder", typeof(Int32Collection), typeof(RowPanel), new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.AffectsArrange | System.Windows.FrameworkPropertyMetadataOptions.AffectsMeasure));
		public static readonly System.Windows.DependencyProperty ThreeRowVariantSizeProperty = System.Windows.DependencyProperty.Register("ThreeRowVariantSize", typeof(VariantSize), typeof(RowPanel), new System.Windows.FrameworkPropertyMetadata(VariantSize.Medium, OnThreeRowVariantSizePropertyValueChanged));
		public static readonly System.Windows.DependencyProperty VariantSizeProperty = RibbonControlService.VariantSizeProperty.AddOwner(typeof(RowPanel), new System.Windows.FrameworkPropertyMetadata(VariantSize.Large, OnVariantSizePropertyValueChanged));
		
		/// <summary>
		/// Returns the sorted collection of children items.
		/// </summary>
		private UIElement[] GetSortedItems() {

			// Create array for sorted items
			var sortedItems = new System.Windows.UIElement[this.Children.Count];
			// With no children the arrays are empty and an empty array is returned.
			var sortedRows = new Int32Collection();

			// Check first for preferred row indexes
			if (this.ThreeRowItemSortOrder != null)
				foreach (var rowIndex in this.ThreeRowItemSortOrder) {
					// Indexes outside the child range and repeated indexes are dropped, so each
					// child appears at most once in the sorted order.
					if (rowIndex >= 0 && rowIndex < sortedItems.Length && !sortedRows.Contains(rowIndex))
						sortedRows.Add(rowIndex);
				}

			// Fill in remainder
			var remainderRows = new Int32Collection();
			for (var index = 0; index < sortedItems.Length; index++)
				if (!sortedRows.Contains(index))
					remainderRows.Add(index);

			// Children not named in ThreeRowItemSortOrder follow in their natural order, so
			// sortedRows always holds every index exactly once.
			foreach (var rowIndex in remainderRows)
				sortedRows.Add(rowIndex);

			// Sort the items
			for (var index = 0; index < sortedItems.Length; index++)
				sortedItems[index] = this.Children[this.RowCount == RowPanelRowCount.Three ? sortedRows[index] : index];

			// Return sorted items
			return sortedItems;
		}
		private static bool IsSeparatableButtonGroup(System.Windows.UIElement element) {
			var buttonGroup = element as ButtonGroup;
			return (buttonGroup != null && buttonGroup.AllowSeparator);
		}
		private static void OnThreeRowVariantSizePropertyValueChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			((RowPanel)obj).UpdateRowCount();
		}
		private static void OnVariantSizePropertyValueChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			((RowPanel)obj).UpdateRowCount();
		}
		internal static int GetRowIndex(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");
			return (int)element.GetValue(RowIndexProperty);
		}
		internal static void SetRowIndex(UIElement element, int value) {
			if (element == null)
				throw new ArgumentNullException("element");
			element.SetValue(RowIndexProperty, value);
		}
		private void UpdateRowCount() {
			// Three rows are used whenever the panel's size is at or below ThreeRowVariantSize.
			// Otherwise two rows are used.
			if (this.VariantSize <= this.ThreeRowVariantSize)
				this.RowCount = RowPanelRowCount.Three;
			else
				this.RowCount = RowPanelRowCount.Two;
		}
		/// <summary>
		/// Provides the behavior for the Arrange pass. Classes can override this method to define their own Arrange pass behavior.
		/// </summary>
		/// <returns>The final size that this element requires for layout after it arranges its child elements.</returns>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		protected override Size ArrangeOverride(Size finalSize) {
			var result = new Size();
			// Every row gets a third of the height, including in two-row mode.
			var itemHeight = finalSize.Height / 3;
			var items = this.GetSortedItems();

			// Create arrange points for both rows
			Point[] arrangePoints;
			if (this.RowCount == RowPanelRowCount.Two) {
				// In two-row mode the rows are placed a third of an item height down. For a height
				// of 66, itemHeight is 22, and the rows start at about 7.3 and 29.3.
				var arrangeTop = Math.Max(0, (itemHeight / 3));
				arrangePoints = new Point[] { new Point(0, arrangeTop), new Point(0, arrangeTop + itemHeight), new Point(0, arrangeTop + itemHeight + arrangeTop) };
			} else {
				arrangePoints = new Point[] { new Point(0, 0), new Point(0, itemHeight), new Point(0, 2 * itemHeight) };
			}

			// Arranges
			var rowLastButtonGroup = new ButtonGroup[3];
			for (var index = 0; index < items.Length; index++) {
				var rowIndex = GetRowIndex(items[index]);

				// Don't add separator for the first item in row
				if (rowLastButtonGroup[rowIndex] != null) {
					// A separator is only drawn after the previous group in the row when another
					// item follows it.
					rowLastButtonGroup[rowIndex].HasSeparator = true;
					arrangePoints[rowIndex].X += Math.Round(this.ItemSpacing + ButtonGroup.SeparatorWidth);
				}

				// Arrange item whose height is centered within item height
				var separatable = IsSeparatableButtonGroup(items[index]);
				// The vertical offset is truncated to whole pixels so that children in the same
				// row align on pixel boundaries; separatable button groups get extra width that
				// holds their separator.
				items[index].Arrange(new Rect(arrangePoints[rowIndex].X, Math.Ceiling(arrangePoints[rowIndex].Y) + (int)((itemHeight - items[index].DesiredSize.Height) / 2), items[index].DesiredSize.Width + (separatable ? this.ItemSpacing : 0), items[index].DesiredSize.Height));

				// Update last button group
				rowLastButtonGroup[rowIndex] = separatable ? items[index] as ButtonGroup : null;
				// This width step matches the ItemSpacing step added per item in MeasureOverride.
				arrangePoints[rowIndex].X += items[index].DesiredSize.Width + this.ItemSpacing;
			}

			// Adjust the final size using the measured width and the provided height
			result = new Size(Math.Max(0, Math.Max(Math.Max(arrangePoints[0].X, arrangePoints[1].X), arrangePoints[2].X) - this.ItemSpacing), finalSize.Height);

			// Turn off separators
			for (var index = 0; index < 3; index++)
				if (rowLastButtonGroup[index] != null)
					rowLastButtonGroup[index].HasSeparator = false;

			// Return the arranged size
			return result;
		}
		/// <summary>
		/// Gets or sets the context in which the control should be used.
		/// </summary>
		public ControlContext Context {
			get { return (ControlContext)GetValue(ContextProperty); }
			set { SetValue(ContextProperty, value); }
		}
		/// <summary>
		/// Gets or sets the space between items.
		/// </summary>
		public double ItemSpacing {
			get { return (double)GetValue(ItemSpacingProperty); }
			set { SetValue(ItemSpacingProperty, value); }
		}
		/// <summary>
		/// Gets the variant size of child items.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		public VariantSize ItemVariantSize {
			// Children are always Small, whatever this panel's VariantSize is.
			get { return VariantSize.Small; }
		}
		/// <summary>
		/// Measures the child elements of this panel in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Panel.ArrangeOverride(System.Windows.Size)"/> pass.
		/// </summary>
		/// <returns>The size that this element determines it needs during layout, based on its calculations of child element sizes.</returns>
		/// <param name="availableSize">A size that represents the upper limit that should not be exceeded.</param>
		protected override Size MeasureOverride(Size availableSize) {
			var result = new Size();

			// Measure children
			for (var index = 0; index < this.Children.Count; index++)
				this.Children[index].Measure(availableSize);

			// Get items sorted in the proper order
			var items = this.GetSortedItems();
			var firstSecondThirdBalanceIndex = -1;
			var lastSecondThirdBalanceIndex = items.Length;
			var rowSizes = new Size[3];
			var rowSeparators = new int[3];
			var separatorWidth = 0.0;
			var isFirstRow = true;

			// Split items into three rows, adding to first, second and third rows based on the lowest width
			while (firstSecondThirdBalanceIndex < lastSecondThirdBalanceIndex - 1) {
				isFirstRow = rowSizes[0].Width <= rowSizes[2].Width;
				// Items are taken from both ends of the sorted list toward the middle: the front
				// feeds the first row and the back feeds the third, whichever is currently
				// narrower. For widths 30, 40, 20 the first row gets 30, the third gets 20, then
				// the first row takes 40.
				var item = items[isFirstRow ? ++firstSecondThirdBalanceIndex : --lastSecondThirdBalanceIndex];
				SetRowIndex(item, isFirstRow ? 0 : 2);
				var rowIndex = GetRowIndex(item) == 0 ? 0 : 2;
				rowSizes[rowIndex].Width += item.DesiredSize.Width + this.ItemSpacing;
				// Increment first or third row separators as appropriate
				if (IsSeparatableButtonGroup(item)) {
					rowSeparators[rowIndex]++;
					if (separatorWidth == 0)
						separatorWidth = Math.Round(ButtonGroup.SeparatorWidth);
				}
			}
			// Balance first and last rows by moving the last item until the second row becomes wider or the first and second rows become balanced
			if (this.RowCount == RowPanelRowCount.Three) {
				// The two indexes walk back outward from the meeting point, so only the items
				// nearest the middle of the list can move into the second row.
				while (firstSecondThirdBalanceIndex >= 0 && lastSecondThirdBalanceIndex < items.Length) {
					int currentIndex;
					if (rowSizes[0].Width > rowSizes[2].Width)
						currentIndex = firstSecondThirdBalanceIndex--;
					else if (rowSizes[2].Width > rowSizes[1].Width)
						currentIndex = lastSecondThirdBalanceIndex++;
					else
						break;
					var item = items[currentIndex];

					// Check for first row
					if (GetRowIndex(item) == 0 && rowSizes[0].Width - rowSizes[1].Width > item.DesiredSize.Width) {
						SetRowIndex(item, 1);
						rowSizes[0].Width -= item.DesiredSize.Width + this.ItemSpacing;
						rowSizes[1].Width += item.DesiredSize.Width + this.ItemSpacing;
						// Handle separators
						if (IsSeparatableButtonGroup(item)) {
							rowSeparators[0]--;
							rowSeparators[1]++;
						}
						continue;
					}

					// Check for last row
					if (GetRowIndex(item) == 2 && rowSizes[2].Width - rowSizes[1].Width > item.DesiredSize.Width) {
						SetRowIndex(item, 1);
						rowSizes[2].Width -= item.DesiredSize.Width + this.ItemSpacing;
						rowSizes[1].Width += item.DesiredSize.Width + this.ItemSpacing;
						// Handle separators
						if (IsSeparatableButtonGroup(item)) {
							rowSeparators[2]--;
							rowSeparators[1]++;
						}
						continue;
					}

					// Balance is not really balanced, exit the loop
					break;
				}
			}

			// Update width with separator gaps
			for (var index = 0; index < 3; index++)
				rowSizes[index].Width += Math.Round(Math.Max(0, rowSeparators[index] - 1) * (this.ItemSpacing + separatorWidth));

			// Set combined row height
			for (var index = 0; index < this.Children.Count; index++) {
				var rowIndex = GetRowIndex(this.Children[index]);
				rowSizes[rowIndex].Height = Math.Max(rowSizes[rowIndex].Height, this.Children[index].DesiredSize.Height);
			}

			// Calculate desired width by the widest row
			result = new Size(Math.Max(0, Math.Max(Math.Max(rowSizes[0].Width, rowSizes[1].Width), rowSizes[2].Width) - this.ItemSpacing), rowSizes[0].Height + rowSizes[1].Height + rowSizes[2].Height);
			// A minimum width of 20 keeps an empty panel visible and selectable in the designer.
			if (result.Width < 20 && System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
				result.Width = 20;

			// Return the desired result
			return result;
		}
		/// <summary>
		/// Creates the automation peer for this control.
		/// </summary>
		/// <returns>An automation peer.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new RibbonControlAutomationPeer(this, AutomationControlType.Pane);
		}
		/// <summary>
		/// Called when the <see cref="P:System.Windows.Media.VisualTreeHelper.GetChildrenCount(System.Windows.DependencyObject)"/> value has changed.
		/// </summary>
		/// <param name="visualAdded">The <see cref="T:System.Windows.Media.Visual"/> that was added.</param>
		/// <param name="visualRemoved">The <see cref="T:System.Windows.Media.Visual"/> that was removed.</param>
		protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved) {
			var visualAddedVariantControl = visualAdded as IVariantControl;
			if (visualAddedVariantControl != null) {
				// Added variant controls are always forced to the row panel context and to the
				// Small item size.
				visualAddedVariantControl.Context = ControlContext.RibbonTabGroupRowPanelItem;
				visualAddedVariantControl.VariantSize = this.ItemVariantSize;
			}
			base.OnVisualChildrenChanged(visualAdded, visualRemoved);
		}
		/// <summary>
		/// Gets the current row count of child items.
		/// </summary>
		public RowPanelRowCount RowCount {
			get { return (RowPanelRowCount)GetValue(RowCountProperty); }
			private set { SetValue(RowCountPropertyKey, value); }
		}
		/// <summary>
		/// Gets or sets the preferred row index sorting for row count of three.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		public Int32Collection ThreeRowItemSortOrder {
			get { return (Int32Collection)GetValue(ThreeRowItemSortOrderProperty); }
			set { SetValue(ThreeRowItemSortOrderProperty, value); }
		}
		/// <summary>
		/// Gets or sets the item variant size used for determining when to switch to three rows.
		/// </summary>
		public VariantSize ThreeRowVariantSize {
			get { return (VariantSize)GetValue(ThreeRowVariantSizeProperty); }
			set { SetValue(ThreeRowVariantSizeProperty, value); }
		}
		/// <summary>
		/// Gets or sets the variant size of child items.
		/// </summary>
		public VariantSize VariantSize {
			get { return (VariantSize)GetValue(VariantSizeProperty); }
			set { SetValue(VariantSizeProperty, value); }
		}
	}
}
