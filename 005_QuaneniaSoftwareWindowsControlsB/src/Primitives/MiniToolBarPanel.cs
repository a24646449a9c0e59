namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Arranges the toolbar buttons in a layout suited for a mini tool bar.
/// </summary>
[ToolboxItem(false)]
public class MiniToolBarPanel : Panel {
			
	/// <summary>
	/// Row assigned during measure: 0 or 1, or -1 for a separator dropped at a row break.
	/// </summary>
	private static readonly DependencyProperty RowIndexProperty = DependencyProperty.RegisterAttached("RowIndex", typeof(int), typeof(MiniToolBarPanel), new FrameworkPropertyMetadata(0));

	/// <summary>
	/// Gap between neighbouring non-separator items in the same row.
	/// </summary>
	private const double SpacerExtent = 2.0;

	/// <summary>
	/// Applies a variant size to a child element hosted in this panel.
	/// </summary>
	/// <param name="childElement">The child element to process.</param>
	private void ApplyVariantSize(UIElement childElement) {
		if ((this.Owner is {} toolBar) && (childElement is IVariantSizeItem item)) {
			// Items take Medium when the tool bar allows it and fall back to Small otherwise.
			if (item.IsVariantSizeSupported(toolBar, VariantSize.Medium)) {
				item.VariantSize = VariantSize.Medium;
			}
			else {
				item.VariantSize = VariantSize.Small;
			}
		}
	}

	/// <summary>
	/// Arranges the <see cref="MiniToolBarButton"/> child controls in a single row layout.
	/// </summary>
	/// <param name="finalSize">The final area within the parent that this object
	/// should use to arrange itself and its children.</param>
	/// <param name="childElements">The child elements of the <see cref="MiniToolBarPanel"/>.</param>
	/// <returns>The actual size that is used after the element is arranged in layout.</returns>
	private Size ArrangeUsingOneRowLayoutMode(Size finalSize, IList<UIElement> childElements) {
		double availableWidth = 0;
		
		for (var index = 0; index < childElements.Count; index++) {
			UIElement childElement = childElements[index];

			// Add spacer, if any
			availableWidth += GetSpacerWidth(childElements, index);

			childElement.Arrange(
				new Rect {
					X = availableWidth,
					Y = 0,
					Width = childElement.DesiredSize.Width,
					Height = finalSize.Height,
				}
			);

			availableWidth += childElement.DesiredSize.Width;
		}
		
		return finalSize;
	}

	/// <summary>
	/// Arranges the <see cref="MiniToolBarButton"/> child controls in a multiple-row layout.
	/// </summary>
	/// <param name="finalSize">The final area within the parent that this object
	/// should use to arrange itself and its children.</param>
	/// <param name="childElements">The child elements of the <see cref="MiniToolBarPanel"/>.</param>
	/// <returns>The actual size that is used after the element is arranged in layout.</returns>
	private Size ArrangeUsingTwoRowLayoutMode(Size finalSize, IList<UIElement> childElements) {
		double[] availableWidth = new double[2];
		// Two rows share the height minus a 2-unit gap; a 40-high panel gives rows of 19 at Y = 0
		// and Y = 21.
		double availableHeight = Math.Ceiling((finalSize.Height - 2.0) / 2.0);
		double[] yPosition = { Math.Round(0.0), Math.Round(finalSize.Height - availableHeight) };

		for (int index = 0; index < childElements.Count; index++) {
			UIElement childElement = childElements[index];
			int rowIndex = MiniToolBarPanel.GetRowIndex(childElement);

			// A row of -1 marks a hidden separator; it is arranged off-screen at zero size.
			if (rowIndex != -1) {
				double spacerWidth = GetSpacerWidth(childElements, index);

				availableWidth[rowIndex] += spacerWidth;

				childElement.Arrange(
					new Rect {
						X = availableWidth[rowIndex],
						Y = yPosition[rowIndex],
						Width = childElement.DesiredSize.Width,
						Height = availableHeight,
					}
				);
			
				availableWidth[rowIndex] += childElement.DesiredSize.Width;
			}
			else
				childElement.Arrange(new Rect(-100, -100, 0, 0));
		}
		
		return finalSize;
	}

	/// <summary>
	/// Ensures that the panel is owned by its host <see cref="MiniToolBar"/>.
	/// </summary>
	private void EnsureOwnerBound() {
		// Registers this panel as the tool bar's items host, so the tool bar can reach the panel.
		if (Owner is { } toolBar)
			toolBar.ItemsHostPanel = this;
	}

	/// <summary>
	/// Returns the number of rows to use for the mini tool bar layout.
	/// </summary>
	private int GetRowCount(IList<UIElement> childElements) {
		var availableRows = (this.Owner?.CanUseMultiRowLayout ?? false) ? 2 : 1;
		// Clamps the row count to 1 or 2.
		var useRows = Math.Max(1, Math.Min(2, availableRows));

		// No children means no rows, and one child never uses two rows.
		return childElements.Count switch {
			0 => 0,
			1 or 2 => Math.Min(useRows, childElements.Count),
			_ => useRows,
		};
	}

	/// <summary>
	/// Returns the spacer width to insert before the child element at the specified index.
	/// </summary>
	/// <param name="childElements">The child elements of the <see cref="MiniToolBarPanel"/>.</param>
	/// <param name="childIndex">The index of the child element.</param>
	/// <returns>The spacer width.</returns>
	private static double GetSpacerWidth(IList<UIElement> childElements, int childIndex) {
		// A spacer goes only between two adjacent non-separators in the same row, so a row break
		// or separator adds no gap.
		if ((childIndex > 0) && (childIndex <= childElements.Count - 1)
			&& !(childElements[childIndex - 1] is Separator) && !(childElements[childIndex] is Separator)
			&& (MiniToolBarPanel.GetRowIndex(childElements[childIndex - 1]) == MiniToolBarPanel.GetRowIndex(childElements[childIndex])))
			return SpacerExtent;

		return 0;
	}

	/// <summary>
	/// Gets the visible, non-null child elements of the panel.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="0")]
	private IList<UIElement> GetVisibleChildElements() => this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed).ToList();
	
	/// <summary>
	/// Gets the owner <see cref="MiniToolBar"/>.
	/// </summary>
	internal MiniToolBar? Owner => (this.TemplatedParent as FrameworkElement)?.TemplatedParent as MiniToolBar;

	/// <summary>
	/// Measures the <see cref="MiniToolBarButton"/> child controls in a single row layout.
	/// </summary>
	/// <param name="availableSize">A <see cref="Size"/> that represents the available space.</param>
	/// <param name="childElements">The child elements of the <see cref="MiniToolBarPanel"/>.</param>
	/// <returns>The desired size of the element.</returns>
	private Size MeasureUsingOneRowLayoutMode(Size availableSize, IList<UIElement> childElements) {
		double totalWidth = 0;
		double maximumHeight = 0;

		for (var index = 0; index < childElements.Count; index++) {
			UIElement childElement = childElements[index];
				
			// Resets any row or -1 left by an earlier two-row pass, so every child counts in one
			// row.
			MiniToolBarPanel.SetRowIndex(childElement, 0);
			childElement.Measure(availableSize);

			// Add spacer, if any
			double spacerWidth = GetSpacerWidth(childElements, index);

			totalWidth += spacerWidth + childElement.DesiredSize.Width;
			maximumHeight = Math.Max(maximumHeight, childElement.DesiredSize.Height);
		}
		
		// Rounded up to whole pixels so content is not clipped.
		return new Size(Math.Ceiling(totalWidth), Math.Ceiling(maximumHeight));
	}

	/// <summary>
	/// Measures the <see cref="MiniToolBarButton"/> child controls in a multiple-row layout.
	/// </summary>
	/// <param name="availableSize">A <see cref="Size"/> that represents the available space.</param>
	/// <param name="childElements">The child elements of the <see cref="MiniToolBarPanel"/>.</param>
	/// <returns>The desired size of the element.</returns>
	private Size MeasureUsingTwoRowLayoutMode(Size availableSize, IList<UIElement> childElements) {
		double maximumHeight = 0;

		// Determine max height
		foreach (UIElement childElement in childElements) {
			childElement.Measure(availableSize);

			maximumHeight = Math.Max(maximumHeight, childElement.DesiredSize.Height);
		}

		double[] totalWidth = new double[2];
		int startFillIndex = 0;
		int endFillIndex = childElements.Count;
		int removingSeparatorIndex = -1;
		while (startFillIndex < endFillIndex) {
			// Each step fills whichever row is narrower so far, balancing their widths; ties go to
			// row 0.
			int rowIndex = (totalWidth[0] <= totalWidth[1]) ? 0 : 1;
			int fillStartIndex;
			int fillEndIndex;

			if (rowIndex == 0) {
				// Row 0 takes a group from the front up to the next separator; a separator met
				// first is taken alone.
				removingSeparatorIndex = startFillIndex;
				fillStartIndex = startFillIndex;
				fillEndIndex = startFillIndex + 1;

				if (!(childElements[removingSeparatorIndex] is Separator)) {
					for (int index = fillEndIndex; index < endFillIndex; index++) {
						if (childElements[index] is Separator) {
							fillEndIndex = index;
							break;
						}
					}
				}

				startFillIndex = fillEndIndex;
			}
			else {
				// Row 1 takes a group from the back, after the nearest separator; the two rows
				// fill from opposite ends and meet in the middle.
				removingSeparatorIndex = endFillIndex - 1;
				fillStartIndex = endFillIndex - 1;
				fillEndIndex = endFillIndex;

				if (!(childElements[removingSeparatorIndex] is Separator)) {
					for (int index = fillStartIndex - 1; index >= startFillIndex; index--) {
						if (childElements[index] is Separator) {
							fillStartIndex = index + 1;
							break;
						}
					}
				}

				endFillIndex = fillStartIndex;
			}

			// Widths counted here have no spacers yet; spacers are added after the row indices are
			// final.
			for (int fillIndex = fillStartIndex; fillIndex < fillEndIndex; fillIndex++) {
				MiniToolBarPanel.SetRowIndex(childElements[fillIndex], rowIndex);
				totalWidth[rowIndex] += childElements[fillIndex].DesiredSize.Width;
			}
		}
		
		// Remove the undesired wrapping separator
		if (removingSeparatorIndex != -1) {
			// The last element placed sits where the two rows meet; if that is a separator it is
			// hidden and its width removed.
			if (childElements[removingSeparatorIndex] is Separator separator) {
				int separatorRowIndex = MiniToolBarPanel.GetRowIndex(separator);
				totalWidth[separatorRowIndex] -= separator.DesiredSize.Width;
				MiniToolBarPanel.SetRowIndex(separator, -1);
			}
		}

		// Determine width of rows (need to react to separator visibility change)
		for (var index = 0; index < childElements.Count; index++) {
			// Spacers depend on the final row of each neighbour, so they are counted only after
			// every row index is set.
			int rowIndex = MiniToolBarPanel.GetRowIndex(childElements[index]);
			if (rowIndex != -1) {
				double spacerWidth = GetSpacerWidth(childElements, index);

				// Account for separator spacer
				totalWidth[rowIndex] += spacerWidth;
			}
		}

		// The height is two full rows plus the 2-unit gap that ArrangeUsingTwoRowLayoutMode takes
		// off again.
		return new Size(Math.Ceiling(Math.Max(totalWidth[0], totalWidth[1])), Math.Ceiling((maximumHeight * 2.0) + 2.0));
	}

	/// <summary>
	/// Gets the row index of the specified element.
	/// </summary>
	/// <param name="obj">The element to examine.</param>
	/// <returns>The row index.</returns>
	private static int GetRowIndex(DependencyObject obj) {
		if (obj == null)
			throw new ArgumentNullException(nameof(obj));

		return (int)obj.GetValue(RowIndexProperty)!;
	}

	/// <summary>
	/// Sets the row index of the specified element.
	/// </summary>
	/// <param name="obj">The element to update.</param>
	/// <param name="value">The row index.</param>
	private static void SetRowIndex(DependencyObject obj, int value) {
		if (obj == null)
			throw new ArgumentNullException(nameof(obj));

		obj.SetValue(RowIndexProperty, value);
	}

	/// <inheritdoc/>
	protected override Size ArrangeOverride(Size finalSize) {
		var childElements = this.GetVisibleChildElements();
		
		// Arrange must use the same row count as measure, since the two-row arrange depends on row
		// indices set in measure.
		return this.GetRowCount(childElements) switch {
			0 => default,
			2 => this.ArrangeUsingTwoRowLayoutMode(finalSize, childElements),
			_ => this.ArrangeUsingOneRowLayoutMode(finalSize, childElements),
		};
	}

	/// <inheritdoc/>
	[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0")]
	protected override Size MeasureOverride(Size constraint) {
		var childElements = this.GetVisibleChildElements();

		int rowCount = GetRowCount(childElements);

		// Variant sizes are set before measuring, so desired sizes reflect the Medium or Small
		// choice.
		foreach (UIElement childElement in childElements)
			ApplyVariantSize(childElement);

		// Children measure unbounded; the panel reports its natural size and does not wrap to fit.
		var availableSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
		return rowCount switch {
			0 => default,
			2 => this.MeasureUsingTwoRowLayoutMode(availableSize, childElements),
			_ => this.MeasureUsingOneRowLayoutMode(availableSize, childElements),
		};
	}

	/// <inheritdoc/>
	protected override void OnIsItemsHostChanged(bool oldIsItemsHost, bool newIsItemsHost) {
		base.OnIsItemsHostChanged(oldIsItemsHost, newIsItemsHost);

		this.EnsureOwnerBound();
	}
}
