/*
 * Keeps grid elements laid out on integer rows and columns, derives each element's fractional
 * extent and the per-column width percentages from them, and edits the layout by resizing,
 * condensing and filling gaps. SetGrid or AppendRow feed items in, and UpdateGrid rebuilds
 * everything: the row and column counts, each item's Extent, the [row, column] cell array, the
 * item order and the column widths, which are mirrored into the CIMPopupLayout when one is
 * attached. The editing methods change Row, Column and span values on the items and then call
 * UpdateGrid, so the counts and cell array are only current after that call. GetRowEdgePositions
 * and GetColumnEdgePositions work the other way, recovering edge positions from the elements'
 * Extent and percent sizes. FindFill reads the cell array to suggest which neighbors could take
 * over a removed element's space.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using Orientation = System.Windows.Controls.Orientation;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	/// <summary>
	/// Items carry two kinds of position: integer cells (Row, Column, spans and the CellExtent
	/// rectangle), which the editing code reads and changes, and a fractional Extent, which
	/// UpdateGrid rewrites.
	/// </summary>
	internal class PopupGrid<T> where T : IGridElement
	{
		/// <summary>
		/// These start at 1, but UpdateGrid replaces them with the smallest counts that hold every
		/// item, which is 0 when there are no items.
		/// </summary>
		private int _rows = 1;
		private int _columns = 1;
		/// <summary>
		/// Indexed [row, column]. Each cell holds the element covering it, so an element spanning
		/// several cells appears in each of them, and cells no element covers keep the default
		/// value. This is null when the grid has no rows or columns.
		/// </summary>
		private T[,] _gridCells;
		private ObservableCollection<T> _popupItems = new ObservableCollection<T>();
		/// <summary>
		/// Optional layout. When it is set, ColumnWidths reads it and writes to it as well as to
		/// the local copy.
		/// </summary>
		private CIMPopupLayout _popupLayout;
		/// <summary>
		/// Column widths in percent, one per column.
		/// </summary>
		private double[] _columnWidths;

		/// <summary>
		/// Keeps the caller's collection instance rather than a copy, so later changes the caller
		/// makes to it are seen here. All derived state is rebuilt at once, and a null layout
		/// detaches any earlier one.
		/// </summary>
		public void SetGrid(ObservableCollection<T> popupItems, CIMPopupLayout layout = null)
		{
			_popupLayout = layout;
			_popupItems = popupItems;
			UpdateGrid();
		}

		public ObservableCollection<T> PopupItems => _popupItems;

		public int Rows => _rows;

		public int Columns => _columns;

		/// <summary>
		/// The setter always updates the local copy and, when a layout is attached, writes the same
		/// array into it. The getter prefers the layout's value.
		/// </summary>
		public double[] ColumnWidths
		{
			get
			{
				if (_popupLayout != null)
				{
					return _popupLayout.ColumnWidths;
				}

				return _columnWidths;
			}

			set
			{
				_columnWidths = value;
				if (_popupLayout != null)
				{
					_popupLayout.ColumnWidths = value;
				}
			}
		}

		/// <summary>
		/// Elements in the popup grid, includes all possible elements. Not including blank spaces.
		/// </summary>
		public ObservableCollection<T> GridElements => _popupItems;

		/// <summary>
		/// Elements in the popup grid, showing the overall layout.
		/// </summary>
		public T[,] GridCells => _gridCells;

		/// <summary>
		/// Finds the first column whose elements all cover a common run of at least two columns and
		/// collapses that run to one column. Each element found there loses width-1 columns of
		/// span, and every item starting at or past the run's end moves left by the same amount.
		/// Example: elements in column 1, all with X=1 and Width=3, give the run (1, 3); their
		/// spans drop by 2 and an item at column 4 moves to column 2. It returns true after one
		/// such change so the caller can rebuild and try again.
		/// </summary>
		private bool ReclaimColumns()
		{
			Tuple<int /*column*/, int /*width*/> edgeToSwap = null;

			var elementsByColumn = GetElementsOrderedByColumn();
			List<T> elementsInColumn;
			for (var col = 0; col < elementsByColumn.Length; col++)
			{
				elementsInColumn = elementsByColumn[col];
				if (elementsInColumn == null || elementsInColumn.Count == 0)
				{
					continue;
				}

				// The first element's range is flattened to a one-unit-high strip, so only the X
				// extent takes part in the intersection. A range that shares nothing with the
				// others turns the intersection into Rectangle.Empty, whose width is 0.
				var intersect = elementsInColumn[0].CellExtent;
				intersect = new Rectangle(intersect.X, 0, intersect.Width, 1);
				for (int i = 0; i < elementsInColumn.Count; i++)
				{
					intersect.Intersect(new Rectangle(elementsInColumn[i].CellExtent.X, 0,
						elementsInColumn[i].CellExtent.Width, 1));
				}

				// A width above 1 means every element touching this column covers the same run of
				// two or more columns.
				if (intersect.Width > 1)
				{
					edgeToSwap = new Tuple<int, int>(intersect.X, intersect.Width);
					break;
				}
			}

			if (edgeToSwap != null && edgeToSwap.Item2 > 1)
			{
				elementsInColumn = elementsByColumn[edgeToSwap.Item1];
				var width = edgeToSwap.Item2 - 1;
				var numberOfColumns = Columns - width;
				var singleCells = new T[Rows, numberOfColumns];
				foreach (var element in elementsInColumn)
				{
					element.ColumnSpan -= width;
				}

				foreach (var item in _popupItems)
				{
					if (item.Column != edgeToSwap.Item1 && item.Column >= edgeToSwap.Item1 + edgeToSwap.Item2)
					{
						item.Column -= width;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Row counterpart of ReclaimColumns. It finds the first row whose elements all cover a
		/// common run of two or more rows, cuts their RowSpan by height-1, and moves items starting
		/// at or below the run's end up by that amount. Example: elements in row 2, all with Y=2
		/// and Height=2, give height 1; their RowSpan drops by 1 and an item at row 4 moves to row
		/// 3.
		/// </summary>
		private bool ReclaimRows()
		{
			Tuple<int /*row*/, int /*height*/> edgeToSwap = null;

			var elementsByRow = GetElementsOrderedByRow();
			List<T> elements;
			for (int row = 0; row < elementsByRow.Length; row++)
			{
				elements = elementsByRow[row];
				if (elements == null || elements.Count == 0)
				{
					continue;
				}

				var intersect = elements[0].CellExtent;
				// Flattened to a one-unit-wide strip so only the vertical extent is intersected.
				intersect = new Rectangle(0, intersect.Y, 1, intersect.Height);
				for (int i = 0; i < elements.Count; i++)
				{
					intersect.Intersect(new Rectangle(0, elements[i].CellExtent.Y,
						1, elements[i].CellExtent.Height));
				}

				if (intersect.Height > 1)
				{
					edgeToSwap = new Tuple<int, int>(intersect.Y, intersect.Height);
					break;
				}
			}

			if (edgeToSwap != null && edgeToSwap.Item2 > 1)
			{
				elements = elementsByRow[edgeToSwap.Item1];
				var height = edgeToSwap.Item2 - 1;
				var numberOfRows = Rows - height;
				var singleCells = new T[numberOfRows, Columns];
				foreach (var element in elements)
				{
					element.RowSpan -= height;
				}

				foreach (var item in _popupItems)
				{
					if (item.Row != edgeToSwap.Item1 && item.Row >= edgeToSwap.Item1 + edgeToSwap.Item2)
					{
						item.Row -= height;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Get the extent occupied by the elements, assuming there no blanks between items.
		/// </summary>
		private static Rectangle GetExtent(IEnumerable<T> list)
		{
			// The result is the bounding rectangle of every CellExtent, so any gap between items
			// lies inside it.
			if (list == null || list.Count() == 0)
			{
				return Rectangle.Empty;
			}
			bool first = true;
			Rectangle extent = list.First().CellExtent;
			foreach (var element in list)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					extent = Rectangle.Union(extent, element.CellExtent);
				}
			}
			return extent;
		}

		/// <summary>
		/// Checks if two extents intersect along one axis only (without intersecting along the other, or containing).
		/// </summary>
		/// <param name="orientation">Horizontal: perform operation along Y axis, Vertical: along X axis</param>
		private static bool IntersectOneDimensional(Rectangle extent1, Rectangle extent2, Orientation orientation)
		{
			// Horizontal keeps only the X ranges and Vertical only the Y ranges. The method
			// returns true only for a partial overlap: equal or nested ranges give false, and
			// ranges that merely touch also give false because IntersectsWith needs shared
			// interior. Example: X ranges [0,2) and [1,3) give true, while [0,3) and [1,2) give
			// false.
			if (orientation == Orientation.Horizontal)
			{
				extent1 = new Rectangle(extent1.X, 0, extent1.Width, 1);
				extent2 = new Rectangle(extent2.X, 0, extent2.Width, 1);
			}
			else
			{
				extent1 = new Rectangle(0, extent1.Y, 1, extent1.Height);
				extent2 = new Rectangle(0, extent2.Y, 1, extent2.Height);
			}
			if (extent1.Contains(extent2) || extent2.Contains(extent1))
			{
				return false;
			}
			return extent1.IntersectsWith(extent2);
		}

		/// <summary>
		/// Return the elements in the grid, grouped by row.
		/// </summary>
		public List<T>[] GetElementsOrderedByRow()
		{
			// Entry i lists every item whose CellExtent overlaps row i, so an item spanning three
			// rows appears in three lists. Rows that no item overlaps stay null rather than empty.
			// Order within a list follows PopupItems.
			List<T>[] elementsByRow = new List<T>[Rows];
			for (int i = 0; i < Rows; i++)
			{
				var row = new Rectangle(0, i, Columns, 1);
				foreach (var item in _popupItems)
				{
					if (item.CellExtent.IntersectsWith(row))
					{
						if (elementsByRow[i] == null)
						{
							elementsByRow[i] = new List<T>();
						}
						elementsByRow[i].Add(item);
					}
				}
			}
			return elementsByRow;
		}

		/// <summary>
		/// Return the elements in the grid, grouped by column.
		/// </summary>
		public List<T>[] GetElementsOrderedByColumn()
		{
			// Column counterpart: entry i holds the items overlapping column i, and it is null
			// where there are none.
			List<T>[] elementsByColumn = new List<T>[Columns];
			for (int i = 0; i < Columns; i++)
			{
				var col = new Rectangle(i, 0, 1, Rows);
				foreach (var item in _popupItems)
				{
					if (item.CellExtent.IntersectsWith(col))
					{
						if (elementsByColumn[i] == null)
						{
							elementsByColumn[i] = new List<T>();
						}
						elementsByColumn[i].Add(item);
					}
				}
			}
			return elementsByColumn;
		}

		/// <summary>
		/// Find and return the non-null elements in the grid's row.
		/// </summary>
		public List<T> GetElementsInRow(int row)
		{
			// Reads the cell array, so the result reflects the last UpdateGrid. Rows at or past
			// the row count give an empty list. The set drops the repeats left by elements that
			// span several columns.
			HashSet<T> rowElementsRaw = new HashSet<T>();
			if (row > _rows - 1)
			{
				return new List<T>();
			}
			for (int col = 0; col < _columns; col++)
			{
				var element = _gridCells[row, col];
				if (element != null && !rowElementsRaw.Contains(element))
				{
					rowElementsRaw.Add(element);
				}
			}
			var rowElements = rowElementsRaw.ToList();
			rowElements.Sort((a, b) => a.Column.CompareTo(b.Column));
			return rowElements;
		}

		/// <summary>
		/// Determine if each widget in the row maintains a good proportion.
		/// </summary>
		public bool IsRowInGoodProportions(int row)
		{
			// An empty row counts as badly proportioned. Each element's ColumnWidth is a
			// percentage and must lie within EdgeSnapEpsilon of some allowed fraction times 100;
			// for example, a fraction of 0.5 matches widths near 50.
			List<T> rowElements = GetElementsInRow(row);
			if (rowElements.Count == 0)
			{
				return false;
			}
			var properFractions = PopupGridHelpers.AllowedWidthProportions;
			foreach (var element in rowElements)
			{
				bool matchesFractions = false;
				foreach (var fraction in properFractions)
				{
					if (Math.Abs((double)fraction * 100 - element.ColumnWidth) < PopupGridHelpers.EdgeSnapEpsilon)
					{
						matchesFractions = true;
						break;
					}
				}
				if (!matchesFractions)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Goes through every row and checks that all elements keep a good proportion (from allowed widths).
		/// </summary>
		public bool IsGridInGoodProportions()
		{
			// A grid with zero rows passes because the loop never runs.
			for (int row = 0; row < Rows; row++)
			{
				if (!IsRowInGoodProportions(row))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Insert an individual item into the internal grid, splitting it into cells that correspond with the layout.
		/// </summary>
		public void SetElementInGrid(T element)
		{
			// Cells past the current row or column count are skipped, so an element reaching
			// beyond the grid is clipped. The cell array must already be allocated.
			for (int r = element.Row; r < element.Row + element.RowSpan; r++)
			{
				if (r > Rows - 1)
				{
					continue;
				}

				for (int c = element.Column; c < element.Column + element.ColumnSpan; c++)
				{
					if (c > Columns - 1)
					{
						continue;
					}
					_gridCells[r, c] = element;
				}
			}
		}

		/// <summary>
		/// Order the elements in the PopupItems by row, then column.
		/// </summary>
		public void SortGridElements()
		{
			// A bubble sort done with adjacent Move calls, so the collection stays the same
			// instance and observers see each step as a move. Items equal on both Row and Column
			// keep their relative order.
			if (_popupItems.Count < 1)
			{
				return;
			}
			for (int range = _popupItems.Count - 1; range >= 0; range--)
			{
				for (int j = 1; j <= range; j++)
				{
					IGridElement prev = _popupItems[j - 1];
					IGridElement curr = _popupItems[j];
					if (prev.Row > curr.Row || (prev.Row == curr.Row && prev.Column > curr.Column))
					{
						PopupItems.Move(j - 1, j);
					}
				}
			}
		}

		/// <summary>
		/// Generate an internal representation of the elements in their grid positions.
		/// </summary>
		public void UpdateGrid(bool sort = true)
		{
			try
			{
				// The counts are the furthest Row+RowSpan and Column+ColumnSpan over all items.
				int rows = 0;
				int columns = 0;
				if (_popupItems.Count > 0)
				{
					foreach (var item in _popupItems)
					{
						if (columns < item.Column + item.ColumnSpan)
						{
							columns = item.Column + item.ColumnSpan;
						}
						if (rows < item.Row + item.RowSpan)
						{
							rows = item.Row + item.RowSpan;
						}
					}
				}
				// With no items, the counts, the cell array and the column widths are cleared.
				// Setting ColumnWidths to null also clears the attached layout's widths.
				if (rows == 0 || columns == 0)
				{
					_rows = rows;
					_columns = columns;
					_gridCells = null;
					ColumnWidths = null;
					return;
				}

				// Rows get equal heights as fractions of 1. With 4 rows, yStep is 0.25 and yDims
				// is 0, 0.25, 0.5, 0.75, 1.
				double yStep = 1f / rows;
				double[] yDims = new double[rows + 1];
				double[] xDims = new double[columns + 1];
				yDims[0] = 0;
				xDims[0] = 0;
				for (int i = 1; i < rows + 1; i++)
				{
					yDims[i] = i * yStep;
				}

				// Make sure columns are updated in the right order.
				List<Tuple<int, T>> orderedColumns = new List<Tuple<int, T>>();
				foreach (var item in _popupItems)
				{
					// The key is the row-major cell index, so the sort visits rows top to bottom
					// and, within a row, left to right.
					orderedColumns.Add(new Tuple<int, T>(item.Row * columns + item.Column, item));
				}
				orderedColumns.Sort((x, y) => { return x.Item1.CompareTo(y.Item1); });
				foreach (var column in orderedColumns)
				{
					var item = column.Item2;
					// Each item's right edge is its left edge plus ColumnWidth over 100.
					// Left-to-right order means that left edge was already set by an earlier item
					// in the row, and later rows overwrite shared edges. Example: row 0 with
					// widths 30 and 70 gives edges 0, 0.3 and 1.0. An edge that no earlier item
					// ended on stays 0.
					xDims[item.Column + item.ColumnSpan] = xDims[item.Column] + item.ColumnWidth / 100;
				}

				// Then update the rows
				foreach (var item in _popupItems)
				{
					var xl = xDims[item.Column];
					var xr = xDims[item.Column + item.ColumnSpan];
					var yb = yDims[item.Row];
					var yt = yDims[item.Row + item.RowSpan];
					item.Reset();
					// Extent is written in 0..1 fractions of the whole grid, taken from the edge
					// arrays.
					item.Extent = new System.Windows.Rect(
						xl, yb, xr - xl, yt - yb);
				}

				// The counts are published before the cells are filled because SetElementInGrid
				// clips against Rows and Columns.
				_rows = rows;
				_columns = columns;
				_gridCells = new T[_rows, Columns];
				foreach (var item in _popupItems)
				{
					SetElementInGrid(item);
				}

				// Sorting comes after the extents are set, so item order does not affect the
				// computed layout.
				SortGridElements();

				// Set layout's internal column widths.
				double[] columnWidths = new double[columns];
				for (int i = 0; i < columns; i++)
				{
					// Widths are converted back to percent: edges 0, 0.3 and 1.0 give 30 and 70.
					columnWidths[i] = (xDims[i + 1] - xDims[i]) * 100;
				}
				ColumnWidths = columnWidths;
			}
			catch (Exception ex)
			{
				// Failures are logged and not rethrown. Fields and item extents assigned before
				// the failure keep their new values.
				Utilities.LogError($"PopupGrid.UpdateGrid() failed. Ex: {ex}", false);
			}
		}

		/// <summary>
		/// Insert a new element to the grid by appending a row.
		/// </summary>
		public void AppendRow(T newItem)
		{
			// The item is added only once. The row count then grows by one and the item takes the
			// whole new bottom row at 100 percent width. _rows is read before UpdateGrid, so it
			// must reflect the last rebuild for the new row to land directly below the others.
			if (!_popupItems.Contains(newItem))
			{
				_popupItems.Add(newItem);
			}
			if (_popupItems.Count == 0)
			{
				_rows = 0;
				_columns = 0;
			}
			_rows++;
			if (_columns == 0)
			{
				_columns = 1;
			}
			// Rows - 1 is the row just added, and Columns keeps the existing grid width, at least
			// 1.
			newItem.CellExtent = new Rectangle(0, Rows - 1, Columns, 1);
			newItem.ColumnWidth = 100;
			UpdateGrid();
		}

		public Tuple<bool, double[]> GetRowEdgePositions()
		{
			// Recovers Rows+1 row edges from the elements' Extent and PercentHeight, which must
			// share units because heights are added to edges. Unknown values start as NaN and are
			// filled in stages: direct reads from single-row elements, even splits and subtraction
			// for multi-row elements, forward accumulation, and even splits between known edges.
			// It returns (true, edges) only when every edge and height is known; otherwise, or on
			// an exception, it returns (false, null).
			var success = false;
			try
			{
				var rows = GetElementsOrderedByRow();
				var rowPercents = new double[Rows];
				var rowEdges = new double[Rows + 1];

				rowEdges[0] = 0;
				for (int i = 0; i < Rows; i++)
				{
					rowEdges[i + 1] = double.NaN;
					rowPercents[i] = double.NaN;
				}

				for (int curr = 0; curr < Rows; curr++)
				{
					if (!double.IsNaN(rowPercents[curr]))
					{
						continue;
					}

					List<T> elementsInRow = rows[curr];
					int i = curr;
					var j = curr + 1;
					if (elementsInRow == null || elementsInRow.Count == 0)
					{
						// Rows that no element touches get zero height and repeat the edge above
						// them.
						rowPercents[curr] = 0;
						rowEdges[j] = rowEdges[i];
						continue;
					}

					bool matchingSpan = true;
					int pivot = 0;
					double percent = double.NaN;
					int index = -1;
					foreach (var element in rows[curr])
					{
						index++;
						// Each element visited records its own top and bottom edges, even when
						// this row's height stays unknown.
						rowEdges[element.Row] = element.Extent.Top;
						rowEdges[element.Row + element.RowSpan] = element.Extent.Bottom;
						if (matchingSpan)
						{
							if (element.Row != rows[curr][0].Row || element.RowSpan != rows[curr][0].RowSpan)
							{
								matchingSpan = false;
							}
						}
						// A single-row element fixes this row's height directly and ends the scan.
						if (element.RowSpan == 1)
						{
							percent = element.PercentHeight;
							break;
						}
						// Identify a pivot as an example of the most contained element
						if (element.RowSpan < rows[curr][pivot].RowSpan)
						{
							pivot = index;
						}
					}
					rowPercents[curr] = percent;
					if (double.IsNaN(percent))
					{
						// All elements share the same row span
						if (matchingSpan)
						{
							// When all elements share the same rows, their height is split evenly:
							// PercentHeight 0.4 over a span of 2 gives 0.2 per row.
							rowPercents[curr] = rows[curr][0].PercentHeight / rows[curr][0].RowSpan;
						}
						else
						{
							// Verify if all elements gives enough restraint for setting the current element.
							bool containedInPivot = true;
							// The pivot is the element with the smallest span seen. Its share can
							// be spread only if every element's rows contain the pivot's rows.
							T pivotElement = rows[curr][pivot];
							Rectangle pivotRect = new Rectangle(0, pivotElement.Row, 1, pivotElement.RowSpan);
							foreach (var element in rows[curr])
							{
								Rectangle elementRect = new Rectangle(0, element.Row, 1, element.RowSpan);
								if (!elementRect.Contains(pivotRect))
								{
									containedInPivot = false;
									break;
								}
							}

							// Update the percents
							if (containedInPivot)
							{
								percent = pivotElement.PercentHeight / pivotElement.RowSpan;
								rowPercents[curr] = percent;
								// Every row under the pivot gets the same share, which also lets
								// the outer loop skip those rows later.
								for (int r = pivotElement.Row; r < pivotElement.Row + pivotElement.RowSpan; r++)
								{
									rowPercents[r] = percent;
								}
							}
						}
					}
				}

				// Attempt to set the others that are assumed with only one element at that row 
				// Note, the above for loop could update rows that have a NaN percent, 
				//	thus the need for the below process set the percents again.
				for (int i = 0; i < Rows; i++)
				{
					if (!double.IsNaN(rowPercents[i]))
					{
						continue;
					}
					// This list is not null, because the first pass gave every empty row a height
					// of zero.
					var elements = rows[i];
					foreach (var element in elements)
					{
						if (element.RowSpan == 1 && !double.IsNaN(rowPercents[element.Row]))
						{
							rowPercents[i] = element.PercentHeight;
							break;
						}

						// For a multi-row element, its height minus the known heights of its other
						// rows is this row's height. For example, PercentHeight 0.6 over rows 1 to
						// 3, with rows 1 and 3 at 0.2 and 0.15, leaves 0.25 for row 2. If any
						// other row is unknown, the element is skipped.
						double percent = element.PercentHeight;
						bool containedRowWithNoRowSpan = true;
						for (int r = element.Row; r < element.Row + element.RowSpan; r++)
						{
							if (r != i)
							{
								if (double.IsNaN(rowPercents[r])) // previously for loop did not solve all at row
								{
									containedRowWithNoRowSpan = false;
									break;
								}
								percent -= rowPercents[r];
							}
						}
						if (containedRowWithNoRowSpan)
						{
							rowPercents[i] = percent;
						}
					}
				}

				// Update row edges that are set
				for (int i = 0; i < Rows; i++)
				{
					var j = i;
					var p = i + 1;
					// This is a single left-to-right pass, so an edge set here can feed the next
					// row's edge in the same pass.
					if (!double.IsNaN(rowEdges[j]) && !double.IsNaN(rowPercents[i]))
					{
						rowEdges[p] = rowEdges[j] + rowPercents[i];
					}
				}

				// Calculate edges which are bounded by other edges
				for (int i = 0; i < Rows; i++)
				{
					// For a row whose top edge is known but whose height is not, find the run of
					// unknown heights starting here (barNanEnd) and the furthest known edge up to
					// just past it (barEnd), then spread the gap evenly. Example in a six-row
					// grid: edge 2 at 0.4, rows 2 and 3 unknown, row 4 known and edge 4 at 0.8
					// give 0.2 each to rows 2 and 3.
					if (double.IsNaN(rowPercents[i]) && !double.IsNaN(rowEdges[i]))
					{
						int barI;
						int barNanEnd = i;
						for (barNanEnd = i; barNanEnd < Rows - 1; barNanEnd++)
						{
							if (!double.IsNaN(rowPercents[barNanEnd]))
							{
								barNanEnd -= 1;
								break;
							}
						}
						int barEnd;
						for (barEnd = barNanEnd + 1; barEnd > i; barEnd--)
						{
							if (!double.IsNaN(rowEdges[barEnd]))
							{
								break;
							}
						}

						if (!(double.IsNaN(rowEdges[i])
							|| double.IsNaN(rowEdges[barEnd])
							|| barNanEnd - i < 0))
						{
							var rowHeight = (rowEdges[barEnd] - rowEdges[i]) / (barNanEnd - i + 1);
							for (barI = i; barI <= barNanEnd; barI++)
							{
								rowPercents[barI] = rowHeight;
							}

							// Update newly set rows!
							for (int j = 0; j < Rows; j++)
							{
								if (double.IsNaN(rowEdges[j + 1])
									&& !double.IsNaN(rowEdges[j]) && !double.IsNaN(rowPercents[j]))
								{
									rowEdges[j + 1] = rowEdges[j] + rowPercents[j];
								}
							}
						}
					}
				}

				// Calculate the rest based on their previous's edge
				for (int i = 0; i < Rows; i++)
				{
					// A last forward pass for edges still missing after the even splits.
					if (double.IsNaN(rowEdges[i + 1]))
					{
						var prev = i;
						var next = i + 1;
						if (!(double.IsNaN(rowEdges[prev])
							|| double.IsNaN(rowPercents[i])))
						{
							rowEdges[next] = rowEdges[prev] + rowPercents[i];
						}
					}
				}

				success = true;
				// A single NaN in any edge or height discards the whole result.
				for (int r = 0; r < Rows; r++)
				{
					if (double.IsNaN(rowEdges[r + 1]) || double.IsNaN(rowPercents[r]))
					{
						success = false; // Discard new data, did not capture all
					}
				}
				if (success)
				{
					return new Tuple<bool, double[]>(true, rowEdges);
				}
			}
			catch (Exception ex)
			{
				success = false;
				Utilities.LogError($"HomePageViewModel.GetRowEdgePositions() failed. Ex: {ex}", false);
			}
			return new Tuple<bool, double[]>(false, null);
		}

		public Tuple<bool, double[]> GetColumnEdgePositions()
		{
			// Runs the same staged solve as GetRowEdgePositions on columns, using Extent.Left,
			// Extent.Right and PercentWidth, and returns Columns+1 edges on success.
			var success = false;
			try
			{
				var columns = GetElementsOrderedByColumn();
				var columnPercents = new double[Columns];
				var columnEdges = new double[Columns + 1];

				columnEdges[0] = 0;
				for (int i = 0; i < Columns; i++)
				{
					columnEdges[i + 1] = double.NaN;
					columnPercents[i] = double.NaN;
				}

				for (int curr = 0; curr < Columns; curr++)
				{
					if (!double.IsNaN(columnPercents[curr]))
					{
						continue;
					}

					List<T> elementsInColumn = columns[curr];
					int i = curr;
					var j = curr + 1;
					if (elementsInColumn == null || elementsInColumn.Count == 0)
					{
						// Columns that no element touches get zero width and repeat the edge to
						// their left.
						columnPercents[curr] = 0;
						columnEdges[j] = columnEdges[i];
						continue;
					}

					bool matchingSpan = true;
					int pivot = 0;
					double percent = double.NaN;
					int index = -1;
					foreach (var element in columns[curr])
					{
						index++;
						columnEdges[element.Column] = element.Extent.Left;
						columnEdges[element.Column + element.ColumnSpan] = element.Extent.Right;
						if (matchingSpan)
						{
							if (element.Column != columns[curr][0].Column || element.ColumnSpan != columns[curr][0].ColumnSpan)
							{
								matchingSpan = false;
							}
						}
						if (element.ColumnSpan == 1)
						{
							percent = element.PercentWidth;
							break;
						}
						// Identify a pivot as an example of the most contained element
						if (element.ColumnSpan < columns[curr][pivot].ColumnSpan)
						{
							pivot = index;
						}
					}
					columnPercents[curr] = percent;
					if (double.IsNaN(percent))
					{
						// All elements share the same column span
						if (matchingSpan)
						{
							// Elements that all share the same columns split their width evenly:
							// PercentWidth 0.6 over three columns gives 0.2 each.
							columnPercents[curr] = columns[curr][0].PercentWidth / columns[curr][0].ColumnSpan;
						}
						else
						{
							// Verify if all columns gives enough restraint for setting the current element.
							bool containedInPivot = true;
							T pivotElement = columns[curr][pivot];
							Rectangle pivotRect = new Rectangle(pivotElement.Column, 0, pivotElement.ColumnSpan, 1);
							foreach (var element in columns[curr])
							{
								Rectangle elementRect = new Rectangle(element.Column, 0, element.ColumnSpan, 1);
								if (!elementRect.Contains(pivotRect))
								{
									containedInPivot = false;
									break;
								}
							}

							// Update the percents
							if (containedInPivot)
							{
								percent = pivotElement.PercentWidth / pivotElement.ColumnSpan;
								columnPercents[curr] = percent;
								for (int c = pivotElement.Column; c < pivotElement.Column + pivotElement.ColumnSpan; c++)
								{
									columnPercents[c] = percent;
								}
							}
						}
					}
				}

				// Attempt to set the others that are assumed with only one element at that column 
				// Note, the above for loop could update columns that have a NaN percent, 
				//	thus the need for the below process set the percents again.
				for (int i = 0; i < Columns; i++)
				{
					if (!double.IsNaN(columnPercents[i]))
					{
						continue;
					}
					var elements = columns[i];
					foreach (var element in elements)
					{
						if (element.ColumnSpan == 1 && !double.IsNaN(columnPercents[element.Column]))
						{
							columnPercents[i] = element.PercentWidth;
							break;
						}

						// The element's width minus the known widths of its other columns gives
						// this column's width; for example, 0.5 over columns 0 and 1, with column
						// 0 at 0.3, leaves 0.2.
						double percent = element.PercentWidth;
						bool containedColumnWithNoRowSpan = true;
						for (int c = element.Column; c < element.Column + element.ColumnSpan; c++)
						{
							if (c != i)
							{
								if (double.IsNaN(columnPercents[c])) // previously for loop did not solve all at column
								{
									containedColumnWithNoRowSpan = false;
									break;
								}
								percent -= columnPercents[c];
							}
						}
						if (containedColumnWithNoRowSpan)
						{
							columnPercents[i] = percent;
						}
					}
				}

				// Update column edges that are set
				for (int i = 0; i < Columns; i++)
				{
					var j = i;
					var p = i + 1;
					if (!double.IsNaN(columnEdges[j]) && !double.IsNaN(columnPercents[i]))
					{
						columnEdges[p] = columnEdges[j] + columnPercents[i];
					}
				}

				// Calculate edges which are bounded by other edges
				for (int i = 0; i < Columns; i++)
				{
					// Unknown widths between two known edges are split evenly, as in the row
					// version.
					if (double.IsNaN(columnPercents[i]) && !double.IsNaN(columnEdges[i]))
					{
						int barI;
						int barNanEnd = i;
						for (barNanEnd = i; barNanEnd < Columns - 1; barNanEnd++)
						{
							if (!double.IsNaN(columnPercents[barNanEnd]))
							{
								barNanEnd -= 1;
								break;
							}
						}
						int barEnd;
						for (barEnd = barNanEnd + 1; barEnd > i; barEnd--)
						{
							if (!double.IsNaN(columnEdges[barEnd]))
							{
								break;
							}
						}

						if (!(double.IsNaN(columnEdges[i])
							|| double.IsNaN(columnEdges[barEnd])
							|| barNanEnd - i < 0))
						{
							var rowHeight = (columnEdges[barEnd] - columnEdges[i]) / (barNanEnd - i + 1);
							for (barI = i; barI <= barNanEnd; barI++)
							{
								columnPercents[barI] = rowHeight;
							}

							// Update newly set columns!
							for (int j = 0; j < Columns; j++)
							{
								if (double.IsNaN(columnEdges[j + 1])
									&& !double.IsNaN(columnEdges[j]) && !double.IsNaN(columnPercents[j]))
								{
									columnEdges[j + 1] = columnEdges[j] + columnPercents[j];
								}
							}
						}
					}
				}

				// Calculate the rest based on their previous's edge
				for (int i = 0; i < Columns; i++)
				{
					if (double.IsNaN(columnEdges[i + 1]))
					{
						var prev = i;
						var next = i + 1;
						if (!(double.IsNaN(columnEdges[prev])
							|| double.IsNaN(columnPercents[i])))
						{
							columnEdges[next] = columnEdges[prev] + columnPercents[i];
						}
					}
				}

				// Success requires every column edge and width to be known.
				success = true;
				for (int c = 0; c < Columns; c++)
				{
					if (double.IsNaN(columnEdges[c + 1]) || double.IsNaN(columnPercents[c]))
					{
						success = false; // Discard new data, did not capture all
					}
				}
				if (success)
				{
					return new Tuple<bool, double[]>(true, columnEdges);
				}
			}
			catch (Exception ex)
			{
				success = false;
				Utilities.LogError($"HomePageViewModel.GetRowEdgePositions() failed. Ex: {ex}", false);
			}
			return new Tuple<bool, double[]>(false, null);
		}

		/// <summary>
		/// Merge blank rows and move up items below as much as possible.
		/// </summary>
		public void CondenseRowsAndColumns()
		{
			// Each reclaim changes positions and spans but not the counts or cells, so UpdateGrid
			// runs after every successful pass before the next search. Rows are condensed fully
			// before columns, and each loop ends at the first pass that finds nothing to merge.
			try
			{
				while (true)
				{
					if (!ReclaimRows())
					{
						break;
					}
					UpdateGrid();
				}
				while (true)
				{
					if (!ReclaimColumns())
					{
						break;
					}
					UpdateGrid();
				}
			}
			catch (Exception ex)
			{
				Utilities.LogError($"PopupGrid.CondenseRowsAndColumns() failed. Ex: {ex}", false);
			}
		}

		/// <summary>
		/// Merge blank rows and move up items below as much as possible.
		/// </summary>
		public void CondenseRows()
		{
			// Row-only version, used by MoveEdgeVertical after a resize.
			try
			{
				while (true)
				{
					if (!ReclaimRows())
					{
						break;
					}
					UpdateGrid();
				}
			}
			catch (Exception ex)
			{
				Utilities.LogError($"PopupGrid.CondenseRows() failed. Ex: {ex}", false);
			}
		}

		/// <summary>
		/// Moves an element's edge (such as top or bottom) by an offset.
		/// Note: This function can only move rows and not columns.
		/// </summary>
		public bool MoveEdgeVertical(T element, EdgeType edgeType, int offset)
		{
			if (edgeType == EdgeType.Left || edgeType == EdgeType.Right)
			{
				// do not support columns--once column is split it can not be combined
				// because positions are relative to neighbors, not specified
				return false;
			}

			// Neighbors are the items sitting directly across the moving edge within the element's
			// columns. Sorted by Column, the first must start at the element's left and the last
			// must end at its right, or the move is refused.
			IEnumerable<T> itemsAffected = null;
			if (edgeType == EdgeType.Top)
			{
				// These queries are lazy and run again on each enumeration. The element's own
				// position changes only after the update loop, so the filters keep seeing its old
				// extent.
				itemsAffected = PopupItems.Where(item =>
				{
					if (item.CellExtent.Bottom == element.CellExtent.Top)
					{
						if (item.CellExtent.Left >= element.CellExtent.Left
							&& item.CellExtent.Right <= element.CellExtent.Right)
						{
							return true;
						}
					}
					return false;
				});
				if (itemsAffected.Count() == 0)
				{
					return false;
				}

				// Pick items that is affected
				itemsAffected = itemsAffected.OrderBy(item => item.Column);
				T neighborLeft = itemsAffected.First();
				if (neighborLeft.CellExtent.Left != element.CellExtent.Left
					|| itemsAffected.Last().CellExtent.Right != element.CellExtent.Right)
				{
					return false;
				}
			}
			else
			{
				itemsAffected = PopupItems.Where(item =>
				{
					if (item.CellExtent.Top == element.CellExtent.Bottom)
					{
						if (item.CellExtent.Left >= element.CellExtent.Left
							&& item.CellExtent.Right <= element.CellExtent.Right)
						{
							return true;
						}
					}
					return false;
				});
				if (itemsAffected.Count() == 0)
				{
					return false;
				}

				// Pick items that is affected
				itemsAffected = itemsAffected.OrderBy(item => item.Column);
				T neighborLeft = itemsAffected.First();
				if (neighborLeft.CellExtent.Left != element.CellExtent.Left
					|| itemsAffected.Last().CellExtent.Right != element.CellExtent.Right)
				{
					return false;
				}
			}
			// edgeIndex comes from PopupGridHelpers, and only neighbors with a top or bottom on
			// that index are moved.
			var edgeIndex = PopupGridHelpers.GetEdgeIndex(element, edgeType);

			var affectedItemsWithEdge = itemsAffected.Where(item =>
			{
				return item.CellExtent.Top == edgeIndex || item.CellExtent.Bottom == edgeIndex;
			});

			// First check and fail out as soon as we fail
			foreach (var item in affectedItemsWithEdge)
			{
				if (item.CellExtent.Top == edgeIndex)
				{
					// other top edge
					if (item.CellExtent.Top + offset >= item.CellExtent.Bottom)
					{
						return false;
					}
				}
				else
				{
					// other bottom edge
					if (item.CellExtent.Bottom + offset <= item.CellExtent.Top)
					{
						return false;
					}
				}
			}

			// The element itself must keep at least one row, so moving its top down by 2 fails
			// when its RowSpan is 2.
			if ((edgeType == EdgeType.Top && offset >= element.RowSpan)
				|| (edgeType == EdgeType.Bottom && -offset >= element.RowSpan))
			{
				return false;
			}

			// Update second - since all edges are certainly in bounds
			foreach (var item in affectedItemsWithEdge)
			{
				// A top edge moving by offset shifts Row and shrinks RowSpan by the same amount,
				// so the bottom stays put; a bottom edge changes only RowSpan. Example: a neighbor
				// at Row 0 with RowSpan 2 whose bottom moves by +1 ends with RowSpan 3.
				if (item.CellExtent.Top == edgeIndex)
				{
					// other top edge
					item.Row = item.Row + offset;
					item.RowSpan = item.RowSpan - offset;
				}
				else
				{
					// other bottom edge
					item.RowSpan = item.RowSpan + offset;
				}
			}
			if (edgeType == EdgeType.Top)
			{
				element.Row = element.Row + offset;
				element.RowSpan = element.RowSpan - offset;
			}
			else
			{
				// element.Row is unchanged
				element.RowSpan = element.RowSpan + offset;
			}

			// Rebuild so extents and cells match the new spans, then merge any row runs that
			// ReclaimRows finds shared by all elements in a row.
			UpdateGrid();
			CondenseRows();
			return true;
		}

		/// <summary>
		/// Find items to fill the newly removed element's space if possible.
		/// </summary>
		public List<T> FindFill(T itemToDelete)
		{
			// For each side of the deleted item, this collects the items in the adjacent cells
			// along that side. A side qualifies only if those items stay within the deleted item's
			// span and together reach both of its ends. Left and right candidates are tagged
			// Horizontal, top and bottom candidates Vertical. It returns null when there are no
			// items or no side qualifies, and it relies on the cell array being current.
			if (_popupItems.Count < 1)
			{
				return null;
			}
			var top = itemToDelete.CellExtent.Top;
			var bottom = itemToDelete.CellExtent.Bottom;
			var left = itemToDelete.CellExtent.Left;
			var right = itemToDelete.CellExtent.Right;
			List<Tuple<Rectangle /*extent*/, List<T> /*items*/, Orientation /*axis of shrink*/>> suggestions
				= new List<Tuple<Rectangle, List<T>, Orientation>>();
			HashSet<T> oneSideSet = new HashSet<T>();

			if (left > 0)
			{
				// Walk the column to the left row by row. One item reaching above top or below
				// bottom rejects the side, while l and r track the rows the items cover.
				int l = Rows - 1;
				int r = 0;
				for (int a = top; a < bottom; a++)
				{
					T item = GridCells[a, left - 1];
					if (item.CellExtent.Top < top || item.CellExtent.Bottom > bottom)
					{
						oneSideSet.Clear();
						break;
					}
					oneSideSet.Add(item);
					if (l > item.CellExtent.Top)
					{
						l = item.CellExtent.Top;
					}
					if (r < item.CellExtent.Bottom)
					{
						r = item.CellExtent.Bottom;
					}
				}
				// Only a full match adds a suggestion: an item with top 1 and bottom 3 needs left
				// neighbors whose rows run from exactly 1 to 3.
				if (l == top && r == bottom)
				{
					suggestions.Add(new Tuple<Rectangle, List<T>, Orientation>(GetExtent(oneSideSet), oneSideSet.ToList(), Orientation.Horizontal));
				}
				oneSideSet.Clear();
			}
			// The same walk on the column just right of the item.
			if (right < Columns)
			{
				int l = Rows - 1;
				int r = 0;
				for (int a = top; a < bottom; a++)
				{
					T item = GridCells[a, right];
					if (item.CellExtent.Top < top || item.CellExtent.Bottom > bottom)
					{
						oneSideSet.Clear();
						break;
					}
					oneSideSet.Add(item);
					if (l > item.CellExtent.Top)
					{
						l = item.CellExtent.Top;
					}
					if (r < item.CellExtent.Bottom)
					{
						r = item.CellExtent.Bottom;
					}
				}
				if (l == top && r == bottom)
				{
					suggestions.Add(new Tuple<Rectangle, List<T>, Orientation>(GetExtent(oneSideSet), oneSideSet.ToList(), Orientation.Horizontal));
				}
				oneSideSet.Clear();
			}
			// The top and bottom walks scan along the row above or below and compare column ranges
			// instead.
			if (top > 0)
			{
				int l = Columns - 1;
				int r = 0;
				for (int a = left; a < right; a++)
				{
					T item = GridCells[top - 1, a];
					if (item.CellExtent.Left < left || item.CellExtent.Right > right)
					{
						oneSideSet.Clear();
						break;
					}
					oneSideSet.Add(item);
					if (l > item.CellExtent.Left)
					{
						l = item.CellExtent.Left;
					}
					if (r < item.CellExtent.Right)
					{
						r = item.CellExtent.Right;
					}
				}
				if (l == left && r == right)
				{
					suggestions.Add(new Tuple<Rectangle, List<T>, Orientation>(GetExtent(oneSideSet), oneSideSet.ToList(), Orientation.Vertical));
				}
				oneSideSet.Clear();
			}
			if (bottom < Rows)
			{
				int l = Columns - 1;
				int r = 0;
				for (int a = left; a < right; a++)
				{
					T item = GridCells[bottom, a];
					if (item.CellExtent.Left < left || item.CellExtent.Right > right)
					{
						oneSideSet.Clear();
						break;
					}
					oneSideSet.Add(item);
					if (l > item.CellExtent.Left)
					{
						l = item.CellExtent.Left;
					}
					if (r < item.CellExtent.Right)
					{
						r = item.CellExtent.Right;
					}
				}
				if (l == left && r == right)
				{
					suggestions.Add(new Tuple<Rectangle, List<T>, Orientation>(GetExtent(oneSideSet), oneSideSet.ToList(), Orientation.Vertical));
				}
				oneSideSet.Clear();
			}
			if (suggestions.Count == 0)
			{
				return null;
			}
			if (suggestions.Count == 1)
			{
				return suggestions.First().Item2;	// return the only instance
			}

			// The lowest weight wins. Horizontal suggestions start at 0 and Vertical ones at 2, so
			// a side neighbor is preferred when penalties are equal, and each penalized neighbor
			// cell adds 1.
			int[] suggestionWeights = new int[suggestions.Count];
			int bestIndex = 0;
			// bestWeight starts at 10 and only a strictly lower weight replaces the best, so ties
			// keep the earlier suggestion in left, right, top, bottom order. If every weight
			// reaches 10, the first suggestion is kept.
			int bestWeight = 10;
			int fail = 1;
			var currOrientation = Orientation.Vertical;
			for (int i = 0; i < suggestions.Count; i++)
			{
				var suggestion = suggestions[i];
				currOrientation = Orientation.Vertical;
				if (suggestion.Item3 == Orientation.Horizontal)
				{
					suggestionWeights[i] = 0;
				}
				else if (suggestion.Item3 == Orientation.Vertical)
				{
					suggestionWeights[i] = 2;
				}
				// tempRect is the area the suggestion would cover after taking over the deleted
				// space.
				var tempRect = Rectangle.Union(itemToDelete.CellExtent, suggestion.Item1);
				// 0 - left neighbor
				if (tempRect.Left > 0)
				{
					Rectangle newLeftCell = new Rectangle(0, tempRect.Y, 1, tempRect.Height);
					for (var y = tempRect.Top; y < tempRect.Bottom; y++)
					{
						// A neighbor cell beside tempRect adds a penalty when it partly overlaps
						// tempRect's rows, does not partly overlap the deleted item's rows, and no
						// item in the suggestion partly overlaps it. A neighbor spanning several
						// cells on that side counts once per cell.
						T neighbor = GridCells[y, tempRect.Left - 1];
						if (IntersectOneDimensional(tempRect, neighbor.CellExtent, currOrientation)
							&& !IntersectOneDimensional(itemToDelete.CellExtent, neighbor.CellExtent, currOrientation) // Do not accept bad intersect!
							&& suggestion.Item2.Where(item => IntersectOneDimensional(item.CellExtent, neighbor.CellExtent, currOrientation)).Count() <= 0)
						{
							suggestionWeights[i] += fail;
						}
					}
				}

				// 1 - right
				if (tempRect.Right < Columns)
				{
					Rectangle newRightCell = new Rectangle(0, tempRect.Y, 1, tempRect.Height);
					for (var y = tempRect.Top; y < tempRect.Bottom; y++)
					{
						T neighbor = GridCells[y, tempRect.Right];
						if (IntersectOneDimensional(tempRect, neighbor.CellExtent, currOrientation)
							&& !IntersectOneDimensional(itemToDelete.CellExtent, neighbor.CellExtent, currOrientation) // Do not accept bad intersect!
							&& suggestion.Item2.Where(item => IntersectOneDimensional(item.CellExtent, neighbor.CellExtent, currOrientation)).Count() <= 0)
						{
							suggestionWeights[i] += fail;
						}
					}
				}

				// 2 - top
				currOrientation = Orientation.Horizontal;
				if (tempRect.Top > 0)
				{
					Rectangle newTopCell = new Rectangle(tempRect.X, 0, tempRect.Width, 1);
					for (var x = tempRect.Left; x < tempRect.Right; x++)
					{
						T neighbor = GridCells[tempRect.Top - 1, x];
						if (IntersectOneDimensional(tempRect, neighbor.CellExtent, currOrientation)
							&& !IntersectOneDimensional(itemToDelete.CellExtent, neighbor.CellExtent, currOrientation) // Do not accept bad intersect!
							&& suggestion.Item2.Where(item => IntersectOneDimensional(item.CellExtent, neighbor.CellExtent, currOrientation)).Count() <= 0)
						{
							suggestionWeights[i] += fail;
						}
					}
				}

				// 3 - bottom
				if (tempRect.Bottom < Rows)
				{
					Rectangle newBottomCell = new Rectangle(tempRect.X, 0, tempRect.Width, 1);
					for (var x = tempRect.Left; x < tempRect.Right; x++)
					{
						T neighbor = GridCells[tempRect.Bottom, x];
						if (IntersectOneDimensional(tempRect, neighbor.CellExtent, currOrientation)
							&& !IntersectOneDimensional(itemToDelete.CellExtent, neighbor.CellExtent, currOrientation) // Do not accept bad intersect!
							&& suggestion.Item2.Where(item => IntersectOneDimensional(item.CellExtent, neighbor.CellExtent, currOrientation)).Count() <= 0)
						{
							suggestionWeights[i] += fail;
						}
					}
				}

				if (suggestionWeights[i] < bestWeight)
				{
					bestWeight = suggestionWeights[i];
					bestIndex = i;
				}
			}
			// A new list is returned, so the caller can change it without touching the stored
			// suggestion.
			return suggestions[bestIndex].Item2.ToList();
		}
	}
}
