/*
 * Models a report table as a grid of TableCell objects held in a Table<TableCell>, next to
 * observable column and row collections. The insert and remove overrides of those collections keep
 * the grid, the cell indices, the merge spans and the child list in step. A merged range is stored
 * by putting the same cell reference in every slot it covers, and GetMergeState and
 * GetMergePrimary read the layout back from those shared references. A MultiRing table has leading
 * fixed columns followed by repeated rings of dynamicColumnCount columns, and an edit inside one
 * ring is applied to every ring. Snapshot records the grid, the collections and the cell positions
 * so that RestoreState can put them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace dalraRa.ReportingCoreBase
{
	public class Table : ReportElement, IEnumerable<TableCell>
	{
		/// <summary>
		/// Column list whose InsertItem and RemoveItem also resize the cell grid and, for a
		/// MultiRing table, turn one edit into one edit per ring.
		/// </summary>
		private class ColumnCollection : RangeCollection<TableColumn>
		{
			private Table table;
			/// <summary>
			/// Set while ring-aware code inserts or removes columns itself, so the nested
			/// InsertItem and RemoveItem calls take the plain single-column path and do not expand
			/// again.
			/// </summary>
			private bool updatingDynamicColumns = false;

			public ColumnCollection(Table table)
			{
				this.table = table;
			}

			public int Count
			{
				get
				{
					return base.Count;
				}
				// Shrinking drops columns from the end through RemoveRange, and growing appends
				// new columns with Add, which goes through InsertItem.
				set
				{
					if (value < 0)
						throw new System.ArgumentOutOfRangeException();

					int currCount = Count;
					if (value == currCount)
						return;

					if (value < currCount)
						RemoveRange(value, currCount - value);
					else
					{
						for (int i = 0; i < value - currCount; i++)
							Add(new TableColumn());
					}
				}
			}

			/// <summary>
			/// Appends one ring of dynamicColumnCount columns at the end. When rings already exist,
			/// each new column copies every row's cell content from the column one ring width to
			/// its left, while the first ring gets plain new cells.
			/// </summary>
			public void AddRing()
			{
				updatingDynamicColumns = true;

				bool firstRing = table.RingCount == 0;
				for (int i = 0; i < table.dynamicColumnCount; i++)
				{
					Add(new TableColumn());
					if (!firstRing)
					{
						// srcColumnIndex is the column just added (the last one) and receives the
						// copy, and destColumnIndex is the same position in the previous ring.
						// Example: fixed 1, dynamic 2, one ring (columns 0..2), so the first Add
						// makes column 3, which is copied from column 1.
						int srcColumnIndex = table.ColumnCount - 1;
						int destColumnIndex = srcColumnIndex - table.dynamicColumnCount;
						for (int rowIndex = 0; rowIndex < table.RowCount; rowIndex++)
						{
							table[srcColumnIndex, rowIndex].CopyFrom(table[destColumnIndex, rowIndex], null);
						}
					}
				}

				updatingDynamicColumns = false;
			}

			/// <summary>
			/// For a MultiRing table outside a ring-aware update, an index at or before the end of
			/// the fixed columns grows the fixed part and falls through to a plain insert. Any
			/// later index becomes one new column per ring that copies only the item's Width, and
			/// the passed item itself is not stored.
			/// </summary>
			protected override void InsertItem(int columnIndex, TableColumn item)
			{
				if (!updatingDynamicColumns && table.Type == TableType.MultiRing)
				{
					if (columnIndex <= table.fixedColumnCount)
						table.fixedColumnCount++;
					else
					{
 						updatingDynamicColumns = true;
						int shift = 0;
						// When inserting just past the last dynamic column of a ring, ring
						// positions are offset by one extra ring width so the new column lands at
						// the end of each ring.
						if ((columnIndex - table.fixedColumnCount) % table.dynamicColumnCount == 0)
							shift = table.dynamicColumnCount;
						// Each insert pushes the later ring positions right by one, so shift grows
						// per ring. Example: fixed 1, dynamic 2, columns 0|1,2|3,4, inserting at 2
						// targets 2 and 4+1=5, which gives 0|1,N,2|3,N,4.
						foreach (int ringColumnIndex in table.GetRingColumns(columnIndex))
						{
							InsertItem(ringColumnIndex + shift, new TableColumn{Width=item.Width});
							shift ++;
						}

						table.dynamicColumnCount++;
						updatingDynamicColumns = false;
						return;
					}
				}

				item.Table = table;
				base.InsertItem(columnIndex, item);

				// Cells are renumbered before the grid gains its new slot, so j still means the
				// old position. Dependent slots are skipped because they hold the same object as
				// their primary, which is renumbered at its own slot.
				int rowCount = table.cellsTable.RowCount;
				for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
				{
					for (int j = columnIndex; j < table.cellsTable.ColumnCount; j++)
					{
						if (table.GetMergeState(j, rowIndex) != MergeState.Dependent)
							table.cellsTable[j, rowIndex].ColumnIndex = j + 1;
					}
				}

				// A Dependent slot at the insertion point lies inside a merge that crosses it, so
				// that merge gains one column. Testing j against the primary row grows each merge
				// only once through the shared reference.
				if (columnIndex < table.cellsTable.ColumnCount)
				{
					for (int j = 0; j < rowCount; j++)
					{
						if (table.GetMergeState(columnIndex, j) == MergeState.Dependent)
						{
							int primaryColumnIndex, primaryRowIndex;
							table.GetMergePrimary(columnIndex, j, out primaryColumnIndex, out primaryRowIndex);
							if (j == primaryRowIndex)
							{
								TableCell cell = table.cellsTable[columnIndex, j];
								cell.ColumnSpan = cell.ColumnSpan + 1;
							}
						}
					}
				}

				// The new slot takes the cell on both sides when they are the same merged cell,
				// which keeps the merge contiguous. Otherwise it gets a fresh cell that is added
				// as a child.
				table.cellsTable.InsertColumn(columnIndex);
				for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
				{
					if (columnIndex > 0 &&
						columnIndex < table.cellsTable.ColumnCount - 1 &&
						table.cellsTable[columnIndex - 1, rowIndex] == table.cellsTable[columnIndex + 1, rowIndex])
					{
							table.cellsTable[columnIndex, rowIndex] = table.cellsTable[columnIndex - 1, rowIndex];
					}
					else
						table.CreateCell(columnIndex, rowIndex);
				}
			}

			/// <summary>
			/// Mirrors InsertItem: removing a fixed column shrinks the fixed part, and removing a
			/// dynamic column removes the matching column from every ring.
			/// </summary>
			protected override void RemoveItem(int columnIndex)
			{
				if (!updatingDynamicColumns && table.Type == TableType.MultiRing)
				{
					if (columnIndex < table.FixedColumnCount)
						table.fixedColumnCount--;
					else
					{
						updatingDynamicColumns = true;

						int shift = 0;
						// GetRingColumns returns ascending positions, and each removal moves the
						// later ones left by one, hence the subtraction. Example: with 0|1,2|3,4,
						// removing 4 gives positions 2 and 4, which are removed as 2 and then 3,
						// leaving 0|1|3.
						foreach (int ringColumnIndex in table.GetRingColumns(columnIndex))
						{
							RemoveItem(ringColumnIndex - shift);
							shift++;
						}

						table.dynamicColumnCount--;
						updatingDynamicColumns = false;
						return;
					}
				}

				// Merge states must be read before the grid slot goes, because they come from
				// neighbouring references. A cell confined to this column (unmerged, or merged
				// only vertically from here) is dropped as a child, and a merge that extends past
				// this column loses one column of span, counted once at its primary row.
				for (int rowIndex = 0; rowIndex < table.cellsTable.RowCount; rowIndex++)
				{
					MergeState mergeState = table.GetMergeState(columnIndex, rowIndex);
					if (mergeState == MergeState.None)
						table.RemoveChild(table.cellsTable[columnIndex, rowIndex]);
					else if (mergeState == MergeState.Primary && table.cellsTable[columnIndex, rowIndex].ColumnSpan == 1)
						table.RemoveChild(table.cellsTable[columnIndex, rowIndex]);
					else
					{
						int primaryColumnIndex, primaryRowIndex;
						table.GetMergePrimary(columnIndex, rowIndex, out primaryColumnIndex, out primaryRowIndex);
						if (rowIndex == primaryRowIndex)
						{
							TableCell cell = table.cellsTable[columnIndex, rowIndex];
							cell.ColumnSpan = cell.ColumnSpan - 1;
						}
					}
				}

				// Once the slot is gone, the cells from columnIndex onward are renumbered to their
				// new positions, and base.RemoveItem runs last.
				table.cellsTable.RemoveColumnAt(columnIndex);
				for (int rowIndex = 0; rowIndex < table.cellsTable.RowCount; rowIndex++)
				{
					for (int j = columnIndex; j < table.cellsTable.ColumnCount; j++)
					{
						if (table.GetMergeState(j, rowIndex) != MergeState.Dependent)
							table.cellsTable[j, rowIndex].ColumnIndex = j;
					}
				}

				base.RemoveItem(columnIndex);
			}

			/// <summary>
			/// Removes the last ringCount rings as one trailing range, with the flag set so any
			/// RemoveItem calls take the plain path. Example: fixed 1, dynamic 2, three rings (7
			/// columns), and ringCount 1 removes columns 5 and 6.
			/// </summary>
			public void RemoveRings(int ringCount)
			{
				updatingDynamicColumns = true;

				int removeColumnsCount = table.dynamicColumnCount * ringCount;
				RemoveRange(table.ColumnCount - removeColumnsCount, removeColumnsCount);

				updatingDynamicColumns = false;
			}
		}

		/// <summary>
		/// Row list that keeps the cell grid, the row indices and the vertical merge spans in step,
		/// with no ring logic.
		/// </summary>
		private class RowCollection: RangeCollection<TableRow>
		{
			private Table table;

			public RowCollection(Table table)
			{
				this.table = table;
			}

			public int Count
			{
				get
				{
					return base.Count;
				}
				set
				{
					if (value < 0)
						throw new System.ArgumentOutOfRangeException();

                    int currCount = Count;
                    if (value == currCount)
                        return;

                    if (value < currCount)
                        RemoveRange(value, currCount - value);
                    else
                    {
                        for (int i = 0; i < value - currCount; i++)
                            Add(new TableRow());
                    }
				}
			}	
			
			/// <summary>
			/// Same scheme as the column insert along the other axis: renumber the later cells,
			/// grow any vertical merge crossing the insertion row, then add the grid row and fill
			/// each slot with the merged cell above and below or with a new cell.
			/// </summary>
			protected override void InsertItem(int rowIndex, TableRow item)
			{
				item.Table = table;
				base.InsertItem(rowIndex, item);

				int columnCount = table.cellsTable.ColumnCount;

				for (int j = rowIndex; j < table.cellsTable.RowCount; j++)
				{
					for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
					{
						if (table.GetMergeState(columnIndex, j) != MergeState.Dependent)
							table.cellsTable[columnIndex, j].RowIndex = j + 1;
					}
				}

				if (rowIndex < table.cellsTable.RowCount)
				{
					for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
					{
						if (table.GetMergeState(columnIndex, rowIndex) == MergeState.Dependent)
						{
							int primaryColumnIndex, primaryRowIndex;
							table.GetMergePrimary(columnIndex, rowIndex, out primaryColumnIndex, out primaryRowIndex);
							if (columnIndex == primaryColumnIndex)
								table.cellsTable[columnIndex, rowIndex].RowSpan++;
						}
					}
				}

				table.cellsTable.InsertRow(rowIndex);
				for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
				{
					if (rowIndex > 0 &&
						rowIndex < table.cellsTable.RowCount - 1 &&
						table.cellsTable[columnIndex, rowIndex - 1] == table.cellsTable[columnIndex, rowIndex + 1])
					{
						table.cellsTable[columnIndex, rowIndex] = table.cellsTable[columnIndex, rowIndex - 1];
					}
					else
						table.CreateCell(columnIndex, rowIndex);
				}

				// Passes the table's Section to Section.CoerceHeight once the row is in place;
				// Section is null when the parent is not a Section.
				Section.CoerceHeight(table.Section);
			}

			/// <summary>
			/// Mirrors the column removal: cells confined to this row are dropped, merges extending
			/// past it lose one row of span, and then the grid row is removed and the later cells
			/// are renumbered.
			/// </summary>
			protected override void RemoveItem(int rowIndex)
			{
				for (int columnIndex = 0; columnIndex < table.cellsTable.ColumnCount; columnIndex++)
				{
					MergeState mergeState = table.GetMergeState(columnIndex, rowIndex);
					if (mergeState == MergeState.None)
						table.RemoveChild(table.cellsTable[columnIndex, rowIndex]);
					else if (mergeState == MergeState.Primary && table.cellsTable[columnIndex, rowIndex].RowSpan == 1)
						table.RemoveChild(table.cellsTable[columnIndex, rowIndex]);
					else
					{
						int primaryColumnIndex, primaryRowIndex;
						table.GetMergePrimary(columnIndex, rowIndex, out primaryColumnIndex, out primaryRowIndex);
						if (columnIndex == primaryColumnIndex)
							table.cellsTable[columnIndex, rowIndex].RowSpan--;
					}
				}

				table.cellsTable.RemoveRowAt(rowIndex);
				for (int j = rowIndex; j < table.cellsTable.RowCount; j++)
				{
					for (int columnIndex = 0; columnIndex < table.cellsTable.ColumnCount; columnIndex++)
					{
						if (table.GetMergeState(columnIndex, j) != MergeState.Dependent)
							table.cellsTable[columnIndex, j].RowIndex = j;
					}
				}

				base.RemoveItem(rowIndex);
			}

		}

		/// <summary>
		/// Registered in the static constructor with defaults null, false and Orientation.Vertical.
		/// </summary>
		public static readonly ReportProperty AlternatingStyleProperty;
		public static readonly ReportProperty AutoSizeRowsProperty;
		public static readonly ReportProperty OrientationProperty;


		public Table()
		{
			Columns = new ColumnCollection(this);
			Rows = new RowCollection(this);
		}

		static Table()
		{
			Type ownerType = typeof(Table);
			AlternatingStyleProperty = ReportProperty.Register("AlternatingStyle", typeof(string), ownerType, null);
			AutoSizeRowsProperty = ReportProperty.Register("AutoSizeRows", typeof(bool), ownerType, false);
			OrientationProperty = ReportProperty.Register("Orientation", typeof(Orientation), ownerType, Orientation.Vertical);
		}

		/// <summary>
		/// Backing grid in which a merged range shares one cell reference. Snapshot.RestoreState
		/// can replace it wholesale.
		/// </summary>
		private Table<TableCell> cellsTable = new Table<TableCell>();

		/// <summary>
		/// Bounds are checked against the grid, and a slot inside a merge returns the shared
		/// primary cell.
		/// </summary>
		public TableCell this[int columnIndex, int rowIndex]
		{
			get
			{
				checkColumnIndex(columnIndex);
				checkRowIndex(rowIndex);
				return cellsTable[columnIndex, rowIndex];
			}
		}

		private void checkColumnIndex(int columnIndex)
		{
			if (columnIndex < 0 || columnIndex >= cellsTable.ColumnCount)
				throw new System.ArgumentOutOfRangeException("columnIndex");
		}

		private void checkRowIndex(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex >= cellsTable.RowCount)
				throw new System.ArgumentOutOfRangeException("rowIndex");
		}

		public int ColumnCount
		{
			get
			{
				return Columns.Count;
			}
			set
			{
				if (type == TableType.MultiRing)
					throw new System.InvalidOperationException("Cannot set ColumnCount directly for Multi-Ring table. Use FixedColumnCount, DynamicColumnCount and RingCount properties instead");
				((ColumnCollection)Columns).Count = value; 
			}
		}

		public ObservableCollection<TableColumn> Columns { get; private set; }

		public string AlternatingStyle
		{
			get
			{
				return (string)GetValue(AlternatingStyleProperty);
			}
			set
			{
				SetValue(AlternatingStyleProperty, value);
			}
		}

		public bool AutoSizeRows
		{
			get
			{
				return (bool)GetValue(AutoSizeRowsProperty);
			}
			set
			{
				SetValue(AutoSizeRowsProperty, value);
			}
		}

		/// <summary>
		/// Starts at 1, and the setter refuses values below 1, which keeps the division in
		/// RingCount defined.
		/// </summary>
		private int dynamicColumnCount = 1;
		public int DynamicColumnCount
		{
			get
			{
				return dynamicColumnCount;
			}
			set
			{
				if (type == TableType.General)
					throw new System.InvalidOperationException("Cannot set DynamicColumnCount for General type table. Use ColumnCount instead");
				if (value < 1)
					throw new ArgumentOutOfRangeException("DynamicColumnCount must be greater than zero");
				if (dynamicColumnCount == value)
					return;

				// Shrinking removes the trailing columns of the first ring. Growing with no rings
				// only records the new width; with rings it inserts at the end of the first ring
				// through the ring-aware InsertItem, whose increment of dynamicColumnCount ends
				// the loop.
				if (value < dynamicColumnCount)
					((ColumnCollection)Columns).RemoveRange(fixedColumnCount + value, dynamicColumnCount - value);
				else
				{
					if (RingCount > 0)
					{
						int indent = fixedColumnCount + dynamicColumnCount;
						while (dynamicColumnCount < value)
						{
							Columns.Insert(indent, new TableColumn());
						}
					}
				}
            
				dynamicColumnCount = value;
			}
		}

		private int fixedColumnCount = 0;
		public int FixedColumnCount
		{
			get
			{
				return fixedColumnCount;
			}
			set
			{
				if (type == TableType.General)
					throw new System.InvalidOperationException("Cannot set FixedColumnCount for General type table. Use ColumnCount instead");
				if (fixedColumnCount == value)
					return;

				// Each Insert lands at the fixed boundary, where the column collection's MultiRing
				// path increments fixedColumnCount, which ends the loop; nothing here assigns the
				// field directly.
				if (value < fixedColumnCount)
					((ColumnCollection)Columns).RemoveRange(value, fixedColumnCount - value);
				else
				{
					while (fixedColumnCount < value)
						Columns.Insert(fixedColumnCount, new TableColumn());
				}
			}
		}

		public int Left
		{
			get
			{
				return (int)GetValue(FloatingElement.LeftProperty);
			}
			set
			{
				SetValue(FloatingElement.LeftProperty, value); 
			}
		}

        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

		public int RingCount
		{
			get
			{
				// Integer division of the columns after the fixed part by the ring width. Example:
				// 7 columns, fixed 1, dynamic 3 gives 2, and with fixed 0 and dynamic 1 it equals
				// ColumnCount.
				return (ColumnCount - FixedColumnCount) / DynamicColumnCount; 
			}
			set
			{
				if (type == TableType.General)
					throw new System.InvalidOperationException("Cannot set RingCount for General type table. Use ColumnCount instead");
				int currValue = RingCount;
				if (currValue == value)
					return;

				// Rings are only added or removed at the end.
				if (value < currValue)
					((ColumnCollection)Columns).RemoveRings(currValue - value);
				else
				{
					for (int i = 0; i < value - currValue; i++)
						((ColumnCollection)Columns).AddRing();
				}
			}
		}

		public int RowCount
		{
			get
			{
				return Rows.Count;
			}
			set
			{
				((RowCollection)Rows).Count = value;
			}
		}

		public ObservableCollection<TableRow> Rows { get; private set; }

		public Section Section
		{
			get
			{
				return Parent as Section;
			}
		}

		private TableType type;
		public TableType Type
		{
			get
			{
				return type;
			}
			set
			{
				if (type == value)
					return;

				// Switching to MultiRing makes every existing column fixed, so no rings exist
				// until some are added. Example: 4 columns give fixedColumnCount 4 and, with
				// dynamic 1, RingCount (4-4)/1 = 0.
				type = value;
				if (type == TableType.MultiRing)
					fixedColumnCount = ColumnCount;
			}
		}

		public int Top
		{
			get
			{
				return (int)GetValue(FloatingElement.TopProperty);
			}
			set
			{
				SetValue(FloatingElement.TopProperty, value);
			}
		}

		/// <summary>
		/// Checks that the whole range fits, then clears whatever merge owns the top-left slot and
		/// any merge overlapping the rest of the range. It then points every slot of the range at
		/// one cell and recreates cells for slots left empty outside the range.
		/// </summary>
		public void MergeCells(int columnIndex, int rowIndex, int columnSpan, int rowSpan)
		{		
			checkColumnIndex(columnIndex);
			checkRowIndex(rowIndex);
			if (columnSpan < 1 || columnIndex + columnSpan > ColumnCount)
				throw new System.ArgumentOutOfRangeException("columnSpan");
			if (rowSpan < 1 || rowIndex + rowSpan > RowCount)
				throw new System.ArgumentOutOfRangeException("rowSpan");

			TableCell primaryCell = this[columnIndex, rowIndex];
			// A Dependent top-left slot belongs to another merge. That merge is split back so its
			// primary stands alone, the freed slots are refilled, and the cell now at
			// (columnIndex, rowIndex) becomes the new primary.
			if (GetMergeState(columnIndex, rowIndex) == MergeState.Dependent)
			{
				int primaryColumnIndex;
				int primaryRowIndex;
				GetMergePrimary(columnIndex, rowIndex, out primaryColumnIndex, out primaryRowIndex);
				setMergedRangeToNulls(primaryColumnIndex, primaryRowIndex, false);
				CreateCells(0,0);
			}
			else
				setMergedRangeToNulls(columnIndex, rowIndex, false);
			
			primaryCell = this[columnIndex, rowIndex];

			for (int j = rowIndex; j < rowIndex + rowSpan; j++)
			{
				for (int i = columnIndex; i < columnIndex + columnSpan; i++)
				{
					// Every other slot of the range has its own merge undone and its cell removed
					// before it is overwritten. Example: merging a 2x2 range at (1,1) over a
					// horizontal pair at (2,2)-(3,2) removes that pair, and (3,2) stays empty
					// until CreateCells refills it.
					if (i != columnIndex || j != rowIndex)
						setMergedRangeToNulls(i, j, true);
					cellsTable[i, j] = primaryCell;
				}
			}
			primaryCell.ColumnSpan = columnSpan;
			primaryCell.RowSpan = rowSpan;
			CreateCells(0, 0);
		}

		/// <summary>
		/// With includingPrimary false, the cell at the given slot stays but shrinks to one slot,
		/// and the rest of its range is removed and emptied. With true, the slot's cell goes along
		/// with its whole range, and a Dependent slot first has its owning merge split back to a
		/// lone primary. An already empty slot is skipped, which covers slots cleared earlier in
		/// the same MergeCells pass.
		/// </summary>
		private void setMergedRangeToNulls(int columnIndex, int rowIndex, bool includingPrimary)
		{
			TableCell cell = this[columnIndex, rowIndex];

			if (cell == null)
				return;

			if (includingPrimary && GetMergeState(columnIndex, rowIndex) == MergeState.Dependent)
			{
				int primaryColumnIndex;
				int primaryRowIndex;
				GetMergePrimary(columnIndex, rowIndex, out primaryColumnIndex, out primaryRowIndex);
				setMergedRangeToNulls(primaryColumnIndex, primaryRowIndex, false);
				cellsTable[primaryColumnIndex, primaryRowIndex].ColumnSpan = 1;
				cellsTable[primaryColumnIndex, primaryRowIndex].RowSpan = 1;
			}			
			
			for (int j = rowIndex; j < rowIndex + cell.RowSpan; j++)
			{
				for (int i = columnIndex; i < columnIndex + cell.ColumnSpan; i++)
				{
					if (includingPrimary || j != rowIndex || i != columnIndex)
					{
						if (cellsTable[i, j] != null && (includingPrimary || cellsTable[i, j] != cell))
							RemoveCell(i, j);
						cellsTable[i, j] = null;
					}
				}
			}
			cell.ColumnSpan = 1;
			cell.RowSpan = 1;
		}

		/// <summary>
		/// Returns, for every ring, the position with the same offset inside its ring as
		/// columnIndex, in ascending order. Example: fixed 1, dynamic 2, two rings, columnIndex 4
		/// has offset (4-1)%2 = 1 and gives [2, 4]. With no rings the array is empty.
		/// </summary>
		internal int[] GetRingColumns(int columnIndex)
		{
			int ringCount = RingCount;
			int[] ret = new int[ringCount];

			int ringColumnIndex = fixedColumnCount + (columnIndex - fixedColumnCount) % dynamicColumnCount;
			for (int j = 0; j < ringCount; j++) {
				ret[j] = ringColumnIndex;
				ringColumnIndex += dynamicColumnCount;
			}
			return ret;
		}

		private void CreateCell(int columnIndex, int rowIndex)
		{
			TableCell cell = new TableCell();
			cell.ColumnIndex = columnIndex;
			cell.RowIndex = rowIndex;
			AddChild(cell);
			cellsTable[columnIndex, rowIndex] = cell;
		}

		private void CreateCells(int fromColumnIndex, int fromRowIndex)
		{
			for (int j = fromRowIndex; j < cellsTable.RowCount; j++)
			{
				for (int i = fromColumnIndex; i < cellsTable.ColumnCount; i++)
				{
					if (cellsTable[i, j] == null)
						CreateCell(i, j);
				}
			}
		}

		/// <summary>
		/// Slots are compared by reference, null included. Checking left and above first makes
		/// every slot of a merged range Dependent except the top-left, which is Primary when its
		/// right or lower neighbour shares the cell.
		/// </summary>
		public MergeState GetMergeState(int columnIndex, int rowIndex)
		{
			if (columnIndex > 0 && cellsTable[columnIndex - 1,rowIndex] == cellsTable[columnIndex,rowIndex])
				return MergeState.Dependent;

			if (rowIndex > 0 && cellsTable[columnIndex,rowIndex - 1] == cellsTable[columnIndex,rowIndex])
				return MergeState.Dependent;

			if (columnIndex < cellsTable.ColumnCount - 1 && cellsTable[columnIndex + 1,rowIndex] == cellsTable[columnIndex,rowIndex])
				return MergeState.Primary;

			if (rowIndex < cellsTable.RowCount - 1 && cellsTable[columnIndex,rowIndex + 1] == cellsTable[columnIndex,rowIndex])
				return MergeState.Primary;

			return MergeState.None;
		}

		/// <summary>
		/// Walks left along the row, then up the column, while the neighbour holds the same cell.
		/// Example: for a 2x2 merge at (1,1), starting at (2,2) moves to (1,2) and then to (1,1).
		/// </summary>
		internal void GetMergePrimary(int columnIndex, int rowIndex, out int primaryColumnIndex, out int primaryRowIndex)
		{
			while (columnIndex > 0 && cellsTable[columnIndex - 1, rowIndex] == cellsTable[columnIndex, rowIndex])
				columnIndex--;
			while (rowIndex > 0 && cellsTable[columnIndex, rowIndex - 1] == cellsTable[columnIndex, rowIndex])
				rowIndex--;

			primaryColumnIndex = columnIndex;
			primaryRowIndex = rowIndex;
		}

		/// <summary>
		/// Visits every slot from the given corner to the last row and column, so a merged cell is
		/// passed to RemoveChild once per slot it covers.
		/// </summary>
		private void RemoveCells(int fromColumnIndex, int fromRowIndex)
		{
			for (int j = fromRowIndex; j < cellsTable.RowCount; j++)
			{
				for (int i = fromColumnIndex; i < cellsTable.ColumnCount; i++)
				{
					RemoveCell(i, j);
				}
			}
		}

		/// <summary>
		/// Only detaches the cell from the children, and the slot still holds it, so callers that
		/// drop a cell also set its slot to null.
		/// </summary>
		private void RemoveCell(int columnIndex, int rowIndex)
		{
			TableCell cell = cellsTable[columnIndex, rowIndex];
			RemoveChild(cell);
		}

		/// <summary>
		/// Row-major walk that yields each distinct cell once, at its top-left slot, by skipping
		/// Dependent slots.
		/// </summary>
		public IEnumerator<TableCell> GetEnumerator()
		{
			for (int rowIndex = 0; rowIndex < cellsTable.RowCount; rowIndex++)
			{
				for (int columnIndex = 0; columnIndex < cellsTable.ColumnCount; columnIndex++)
				{
					if (GetMergeState(columnIndex, rowIndex) != MergeState.Dependent)
						yield return cellsTable[columnIndex, rowIndex];
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Type is set first because the fixed, dynamic and ring setters refuse a General table.
		/// FixedColumnCount and then DynamicColumnCount are applied while the copy has no rings, so
		/// the later RingCount builds whole rings through AddRing.
		/// </summary>
		public override ReportElement Clone()
		{
			Table copy = new Table();
			copy.BeginInit();
			copy.Type = Type;
			if (copy.Type == TableType.MultiRing)
			{
				copy.FixedColumnCount = FixedColumnCount;
				copy.DynamicColumnCount = DynamicColumnCount;
				copy.RingCount = RingCount;
			}
			else
				copy.ColumnCount = ColumnCount;
			copy.RowCount = RowCount;

			for (int rowIndex = 0; rowIndex < RowCount; rowIndex++)
			{
				TableRow row = Rows[rowIndex];
				copy.Rows[rowIndex].CopyFrom(row, null);
			}

			for (int columnIndex = 0; columnIndex < ColumnCount; columnIndex++)
			{
				TableColumn column = copy.Columns[columnIndex];
				column.BeginInit();
				column.CopyFrom(Columns[columnIndex], null);
				column.EndInit();
			}

			// Every column, including each ring of a MultiRing copy, is merged and copied from
			// the source here.
			int _columnCount = ColumnCount;

			// Each merge is rebuilt from its primary's spans before the content is copied, so the
			// content lands on the cell that ends up as the primary.
			for (int rowIndex = 0; rowIndex < RowCount; rowIndex++)
			{
				for (int columnIndex = 0; columnIndex < _columnCount; columnIndex++)
				{
					MergeState mergeState = GetMergeState(columnIndex, rowIndex);
					if (mergeState != MergeState.Dependent)
					{
						TableCell cell = this[columnIndex, rowIndex];
						int columnSpan = cell.ColumnSpan;
						int rowSpan = cell.RowSpan;
						if (columnSpan > 1 || rowSpan > 1)
							copy.MergeCells(columnIndex, rowIndex, columnSpan, rowSpan);
						copy[columnIndex, rowIndex].CopyFrom(cell, null);
					}
				}
			}

			// Table-level values are copied after the structure is built.
			copy.CopyFrom(this, null);
			copy.EndInit();
			return copy;
		}

		/// <summary>
		/// Captures what structural edits change, so that RestoreState can return the table to this
		/// point: each distinct cell with its indices and spans, the column and row objects, a grid
		/// copy and the ring counts.
		/// </summary>
		public class Snapshot
		{
			private class TableCellState
			{
				public TableCell Cell;
				public int ColumnIndex;
				public int RowIndex;
				public int ColumnSpan;
				public int RowSpan;
			}

			private Table table;
			private Table<TableCell> cellsTable;
			private int fixedColumnCount;
			private int dynamicColumnCount;
			private List<TableCellState> cellsState = new List<TableCellState>();
			private List<TableColumn> columns = new List<TableColumn>();
			private List<TableRow> rows = new List<TableRow>();

			public Snapshot(Table table)
			{
				this.table = table;
				foreach (TableCell cell in table)
					cellsState.Add(new TableCellState
					{
						Cell = cell,
						ColumnIndex = cell.ColumnIndex,
						RowIndex = cell.RowIndex,
						ColumnSpan = cell.ColumnSpan,
						RowSpan = cell.RowSpan
					});
				columns.AddRange(table.Columns);
				rows.AddRange(table.Rows);
				// The clone has its own row lists, so later inserts and removals on the live grid
				// leave it unchanged, while its slots still point at the same cell objects.
				cellsTable = (Table<TableCell>)table.cellsTable.Clone();
				fixedColumnCount = table.fixedColumnCount;
				dynamicColumnCount = table.dynamicColumnCount;
			}

			/// <summary>
			/// The counts are written straight to the fields, which bypasses the setters and their
			/// column edits.
			/// </summary>
			public void RestoreState(object dummy)
			{
				table.cellsTable = cellsTable;
				((ColumnCollection)table.Columns).SetItems(columns);
				((RowCollection)table.Rows).SetItems(rows);
				table.ClearChildren();
				foreach (TableCellState cellState in cellsState)
				{
					cellState.Cell.ColumnIndex = cellState.ColumnIndex;
					cellState.Cell.RowIndex = cellState.RowIndex;
					cellState.Cell.ColumnSpan = cellState.ColumnSpan;
					cellState.Cell.RowSpan = cellState.RowSpan;
					table.AddChild(cellState.Cell);
				}
				table.fixedColumnCount = fixedColumnCount;
				table.dynamicColumnCount = dynamicColumnCount;
			}
		}
	}

	/// <summary>
	/// Rectangular grid stored as a list of rows, each holding ColumnCount slots; the indexer takes
	/// the column first but reads rows[rowIndex][columnIndex]. New slots hold default(T), which is
	/// null for the TableCell grid.
	/// </summary>
	public class Table<T> : ICloneable
	{
		private List<List<T>> rows = new List<List<T>>();

		/// <summary>
		/// Kept apart from the rows so that a grid with no rows still has a width, and InsertColumn
		/// and RemoveColumnAt change it even then.
		/// </summary>
		private int columnCount;

		public T this[int columnIndex, int rowIndex]
		{
			get
			{
				return rows[rowIndex][columnIndex];
			}
			set
			{
				rows[rowIndex][columnIndex] = value;
			}
		}

		public int ColumnCount
		{
			get
			{
				return columnCount;
			}
			set
			{
				if (columnCount == value)
					return;

				// Every row is cut or padded to the new width.
				for (int i = 0; i < RowCount; i++)
				{
					if (value < columnCount)
						rows[i].RemoveRange(value, columnCount - value);
					else
					{
						while (rows[i].Count < value)
							rows[i].Add(default(T));
					}
				}
				columnCount = value;
			}
		}

		public int RowCount
		{
			get
			{
				return rows.Count;
			}
			set
			{
				if (rows.Count == value)
					return;

				// New rows are filled to the current width.
				if (rows.Count < value)
				{
					while (rows.Count < value)
					{
						List<T> newRow = new List<T>(columnCount);
						for (int i = 0; i < columnCount; i++)
							newRow.Add(default(T));
						rows.Add(newRow);
					}
				}
				else
					rows.RemoveRange(value, rows.Count - value);
			}
		}

		public void InsertColumn(int columnIndex)
		{
			foreach (List<T> row in rows)
				row.Insert(columnIndex, default(T));
			columnCount++;
		}

		/// <summary>
		/// No count needs updating, because RowCount is the number of row lists.
		/// </summary>
		public void InsertRow(int rowIndex)
		{
			List<T> newRow = new List<T>();
			for (int i = 0; i < columnCount; i++)
				newRow.Add(default(T));
			rows.Insert(rowIndex, newRow);
		}

		public void RemoveColumnAt(int columnIndex)
		{
			foreach (List<T> row in rows)
				row.RemoveAt(columnIndex);
			columnCount--;
		}

		public void RemoveRowAt(int rowIndex)
		{
			rows.RemoveAt(rowIndex);
		}

		/// <summary>
		/// MemberwiseClone carries columnCount, and the row lists are rebuilt so the copy's shape
		/// is independent; items are copied by assignment, so reference-type items are shared.
		/// </summary>
		public object Clone()
		{
			Table<T> copy = (Table<T>)this.MemberwiseClone();
			copy.rows = new List<List<T>>(rows.Count);
			foreach (List<T> row in rows)
			{
				List<T> rowCopy = new List<T>();
				foreach (T cell in row)
					rowCopy.Add(cell);
				copy.rows.Add(rowCopy);
			}
			return copy;
		}
	}
}
