using C1.WPF.DataGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Editing;
using System.Windows.Shapes;
using ArcGIS.Core.Internal.CIM;

#nullable enable

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// Extensions methods to promote code readability by making it slightly more descriptive.
	/// </summary>
	internal static class C1Extensions
	{
		#region C1DataGrid Helpers

		/// <summary>
		/// Interrogates DataGridLength to determine DataGridUnitType, and constructs a new C1.WPF.DataGrid.DataGridGridLength object
		/// </summary>
		/// <param name="msLength"></param>
		/// <returns></returns>
		public static DataGridLength ToC1DataGridLength( this System.Windows.Controls.DataGridLength msLength )
		{
			switch ( msLength.UnitType )
			{
				case System.Windows.Controls.DataGridLengthUnitType.Pixel:
					return new DataGridLength( msLength.Value, DataGridUnitType.Pixel );
				case System.Windows.Controls.DataGridLengthUnitType.Star:
					return new DataGridLength( msLength.Value, DataGridUnitType.Star );
				case System.Windows.Controls.DataGridLengthUnitType.Auto:
					return new DataGridLength( msLength.Value, DataGridUnitType.Auto );
				default:
					// Any unit type not matched above, such as the size-to-header units, falls
					// back to SizeToCells.
					return new DataGridLength( msLength.Value, DataGridUnitType.SizeToCells );
			}
		}

		/// <summary>
		/// Converts the Nullable&lt;System.ComponentModel.ListSortDirection&gt; to an appropriate C1.WPF.DataGrid.DataGridSortDirection
		/// </summary>
		/// <param name="sortDirection"></param>
		/// <returns></returns>
		public static DataGridSortDirection ToC1SortDirection( this ListSortDirection? sortDirection )
		{
			if (!sortDirection.HasValue)
			{
				return DataGridSortDirection.None;
			}

			return sortDirection.Value.ToC1SortDirection();
		}

		/// <summary>
		/// Converts the System.ComponentModel.ListSortDirection to an appropriate C1.WPF.DataGrid.DataGridSortDirection
		/// </summary>
		/// <param name="listSortDirection"></param>
		/// <returns></returns>
		public static DataGridSortDirection ToC1SortDirection( this ListSortDirection listSortDirection )
		{
			switch ( listSortDirection )
			{
				case System.ComponentModel.ListSortDirection.Ascending:
					return DataGridSortDirection.Ascending;
				case System.ComponentModel.ListSortDirection.Descending:
					return DataGridSortDirection.Descending;
				default:
					return DataGridSortDirection.None;
			}
		}

		/// <summary>
		/// Builds and defines an appropriate C1.WPF.DataGrid.DataGridColumn for the table field
		/// </summary>
		/// <param name="field"></param>
		/// <param name="cellTemplateOverride"></param>
		/// <returns></returns>
		public static DataGridColumn? CreateC1GridColumn(this TablePaneField field, Tuple<DataTemplate, TableCellBindingTarget> cellTemplateOverride)
		{
			// Fields that have no description, no field or no binding path produce no column, and
			// callers get null.
			if(field?.FieldDescription == null || field?.Field == null || string.IsNullOrEmpty(field.BindingPath))
				return null;

			var dgc = TableTemplateColumn.Create(field, cellTemplateOverride);
			if (dgc != null)
			{
				dgc.Name = field.SafeFieldName;
				dgc.Header = field.DisplayName;
				dgc.Binding = new Binding(field.BindingPath);
				dgc.IsReadOnly = !field.IsEditable;
				dgc.Width = field.GetCreateFieldWidth();
				var fieldName = field.Field?.Name ?? "";
				// Hidden field names are compared in upper case, so the HiddenFields set is
				// expected to hold upper-case names. A null controller or set hides nothing.
				bool visibility = field.IsVisible && field.TableController?.HiddenFields?.Contains(fieldName.ToUpper()) != true;
				dgc.Visibility = (visibility) ? Visibility.Visible : Visibility.Collapsed;
				dgc.Tag = field;
			}

			return dgc;
        }

		/// <summary>
		/// Gets the appropriate CellTemplates for the field.Field.Type defined using TablePaneField
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
		public static (DataTemplate? cellTemplateRead, DataTemplate? cellTemplateEdit) GetCellTemplates(this TablePaneField field)
		{
			DataTemplate? cellTemplateRead = null;
			DataTemplate? cellTemplateEdit = null;
			
			if(field != null)
			{
				var type = field.Field.Type;

				// Every field type gets the same templates for now; the type that was read is not
				// used.
				cellTemplateRead = TableResources.ReadOnlyCellTemplate;
				cellTemplateEdit = TableResources.GenericEditingCellTemplate;
			}

			return (cellTemplateRead, cellTemplateEdit);
		}

		/// <summary>
		/// Gets the Field's width to create a column with.
		/// </summary>
		/// <param name="field">Target field</param>
		/// <returns>Width for column to be created with</returns>
		public static DataGridLength GetCreateFieldWidth(this TablePaneField field)
		{
			if(field?.Field != null)
			{
				// -1 means no saved width. Otherwise the saved width for the field name is passed
				// to GetDefaultWidth.
				double width = -1;
				var defaultWidth = field.TableController?.ColumnWidthsByFieldName;
				if (defaultWidth?.ContainsKey(field.Field.Name) == true)
					width = defaultWidth[field.Field.Name];
				return field.GetDefaultWidth(field.ShowFieldAlias, width).ToC1DataGridLength();
			}
			// Without a field, the column is sized to its cells.
			return new DataGridLength(1d, DataGridUnitType.SizeToCells);
		}

		/// <summary>
		/// Casts the C1DataGrid.CurrentColumn to a TableTemplateColumn cast
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static TableTemplateColumn? CurrentTableColumn(this C1DataGrid dataGrid)
        {
			return dataGrid?.CurrentColumn as TableTemplateColumn;
        }

		/// <summary>
		/// Updates the DataGridColumn.HeaderPresenter's ToolTip with the TablePaneField.ToolTip value
		/// </summary>
		/// <param name="column"></param>
		public static void UpdateToolTip(this DataGridColumn column)
		{
			if(column == null)
			{
				return;
			}

			object? topTip = null;
            if (column.Tag is TablePaneField tf)
            {
				topTip = tf.ToolTip;
            }

            System.Windows.Controls.ToolTipService.SetToolTip(column.HeaderPresenter, topTip);
		}

		#endregion

		#region Table Field Helpers

		/// <summary>
		/// Access the header's Column.Tag as TablePaneField value
		/// </summary>
		/// <param name="header">DataGridColumnHeaderPresenter instance to target</param>
		/// <returns>TablePaneField value if applicable, null otherwise.</returns>
		public static TablePaneField? GetTableField(this DataGridColumnHeaderPresenter header)
		{
			return header?.Column?.Tag as TablePaneField;
		}

		/// <summary>
		/// Access the column.Tag as TablePaneField value
		/// </summary>
		/// <param name="column">DataGridColumn instance to target</param>
		/// <returns>TablePaneField value if applicable, null otherwise.</returns>
		public static TablePaneField? GetTableField(this DataGridColumn column)
        {
			return column?.Tag as TablePaneField;
		}

		#endregion

		#region Column/Row Detection Helpers

		/// <summary>
		/// Gets the DataGridColumnHeaderPresenter that is the element itself or contains it.
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static DataGridColumnHeaderPresenter? FindColumnHeaderPresenter(this C1DataGrid dataGrid, UIElement? uiElement)
		{
			if( dataGrid != null && uiElement != null )
			{
                DataGridColumnHeaderPresenter? fe = uiElement as DataGridColumnHeaderPresenter;
                if(fe == null)
				{
					fe = TableGridHelper.FindVisualParent<DataGridColumnHeaderPresenter>(uiElement);
				}
				return fe;
			}
			return null;
		}

		/// <summary>
		/// Gets the current DataGridColumnHeaderPresenter that is positioned under the mouse.
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static DataGridColumnHeaderPresenter? GetColumnHeaderPresenterUnderMouse(this C1DataGrid dataGrid)
		{
			if(Mouse.DirectlyOver is UIElement current)
			{
				return dataGrid.FindColumnHeaderPresenter(current);
			}
			return null;
        }

		/// <summary>
		/// Gets the DataGridColumn whose header is positioned under the mouse.
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static DataGridColumn? GetColumnUnderMouse(this C1DataGrid dataGrid)
		{
			return dataGrid.GetColumnHeaderPresenterUnderMouse()?.Column;
        }

		/// <summary>
		/// Determines if the mouse is over the DataGridColumnHeaderPresenter specific Resize portion.
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static bool IsOverColumnResize(this C1DataGrid dataGrid)
		{
			// Depends on the header template naming its resize grip rectangle "Resize".
			return ((Mouse.DirectlyOver as Rectangle)?.Name == "Resize");
        }

		/// <summary>
		/// Gets a sorted collection of DataGridColumn's from the provided DataGridColumnCollection collection
		/// </summary>
		/// <param name="columns"></param>
		/// <param name="fromColumnIndex"></param>
		/// <param name="direction"></param>
		/// <returns></returns>
		public static IEnumerable<DataGridColumn>? GetVisibleSelectableColumnsFromIndex(this DataGridColumnCollection columns, int fromColumnIndex, GeneratorDirection direction)
		{
			if(columns == null)
            {
				return null;
            }

			return columns.GetVisibleColumnsFromIndex(fromColumnIndex, direction).Where(c => c.IsSelectable);
        }

		/// <summary>
		/// Gets a sorted collection of DataGridColumn's from the provided DataGridColumnCollection collection
		/// </summary>
		/// <param name="columns"></param>
		/// <param name="fromColumnIndex"></param>
		/// <param name="direction"></param>
		/// <returns></returns>
		public static IEnumerable<DataGridColumn>? GetVisibleEditableColumnsFromIndex(this DataGridColumnCollection columns, int fromColumnIndex, GeneratorDirection direction)
		{
			if(columns == null)
            {
				return null;
            }

			return columns.GetVisibleColumnsFromIndex(fromColumnIndex, direction).Where(c => c.IsEditable && c.IsSelectable);
		}

		/// <summary>
		/// Gets the data index property for a row from a DataGridRow
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public static int GetDataIndex(this DataGridRow? row)
		{
			// Returns -1 for rows that are not data items. Virtual items report their own Index,
			// which can differ from the row's position in the grid; other items fall back to their
			// position in the parent collection.
			if(row?.ParentCollection == null || row.Type != DataGridRowType.Item || row.DataItem == null)
			{
				return -1;
			}
			else if(row.DataItem is VirtualItem<TableGridRow> item)
            {
				return item.Index;
            }

			return row.ParentCollection.IndexOf(row.DataItem);
		}

		/// <summary>
		/// Gets the DataItem as a VirtualItem type for a DataGridRow with an Item type. This identifies if the row is an item row and not a new row, group row, etc...
		/// </summary>
		/// <param name="row">The row to evaluate</param>
		/// <returns>The row's DataItem if it can be cast to VirtualItem, otherwise null</returns>
		public static VirtualItem<TableGridRow>? GetVirtualItem(this DataGridRow? row)
		{
			if(row?.ParentCollection != null)
            {
				// New rows are included here, unlike GetDataIndex, so callers can check IsNewRow
				// on the item.
				if(row.Type == DataGridRowType.Item || row.Type == DataGridRowType.NewRow)
                {
					return row.DataItem as VirtualItem<TableGridRow>;
                }
            }
			return null;
        }

		#endregion

		#region Get actual row with null checks

		/// <summary>
		/// Gets the DataGridRow from the collection where it is also a null safe operation.
		/// </summary>
		/// <param name="rows"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public static DataGridRow? GetRowSafe(this DataGridRowCollection rows, int index)
		{
			if(index < 0 || rows == null || index >= rows.Count)
            {
				return null;
            }

			return rows[index];
        }

		/// <summary>
		/// Uses the TopRows and BottomRows count to determine the last item row (because of group rows and everything else fun)
		/// </summary>
		/// <param name="rows"></param>
		/// <returns></returns>
		public static DataGridRow? GetBottomVisibleItemRow(this DataGridRowCollection rows)
        {
            if (rows is null)
                return null;

            return rows.GetVisibleRowsFromBottom(false)?.FirstOrDefault((row) => row.IsEditable && row.Type == DataGridRowType.Item);
        }

        #endregion

        #region SetCurrentCell Helpers

        /// <summary>
        /// Safely sets the C1DataGrid.CurrentCell with extra checking/error handling.
        /// </summary>
        /// <param name="rowIndex">Target row index</param>
        /// <param name="colIndex">Target column index</param>
        /// <param name="scrollIntoView">To force scroll into view for target cell</param>
        public static void SetCurrentCell(this C1DataGrid dataGrid, int rowIndex, int colIndex, bool scrollIntoView)
        {
			if(dataGrid == null)
			{
				return;
			}

			DataGridCell? cell = null;
			// Indexes that are out of range give a null cell. The overload below then returns
			// without changing anything, so invalid input does nothing rather than throwing.
			if (rowIndex > -1 && rowIndex < dataGrid.Rows.Count && colIndex > -1 && colIndex < dataGrid.Columns.Count)
            {
				cell = dataGrid[rowIndex, colIndex];
            }

			dataGrid.SetCurrentCell(cell, scrollIntoView);
		}

		/// <summary>
		/// Safely sets the C1DataGrid.CurrentCell with extra checking/error handling.
		/// </summary>
		/// <param name="row">Target row to get cell to focus</param>
		/// <param name="col">Target cell to choose</param>
		/// <param name="scrollIntoView">To force scroll into view for target cell</param>
		public static void SetCurrentCell(this C1DataGrid dataGrid, DataGridRow row, DataGridColumn col, bool scrollIntoView)
        {
			if (dataGrid is null || row is null || col is null)
			{
				return;
			}

			dataGrid.SetCurrentCell(dataGrid[row, col], scrollIntoView);
		}

		/// <summary>
		/// Safely sets the C1DataGrid.CurrentCell with extra checking/error handling.
		/// </summary>
		/// <param name="cell">Target cell from DataGrid</param>
		/// <param name="scrollIntoView">To force scroll into view for target cell</param>
		public static void SetCurrentCell(this C1DataGrid dataGrid, DataGridCell? cell, bool scrollIntoView)
        {
			// A cell that belongs to a different grid is ignored, so a stale cell from another
			// table cannot become current here.
			if(dataGrid == null || cell == null || dataGrid != cell.DataGrid)
            {
				return;
            }

			// Any exception thrown while changing selection or scrolling is swallowed, and the
			// grid is left in whatever state it had reached at that point.
			EditUtil.BlindCatchHandler(() =>
			{
				// The scroll offsets are captured before anything changes, because clearing the
				// selection and setting CurrentCell can scroll the viewport. They are restored at
				// the end when scrollIntoView is false.
				var offsets = dataGrid.Viewport.GetScrollOffsets();
				double? hOffset = offsets.hoffset;
				double? vOffset = offsets.voffset;

				// Clear selection and set current cell to clear out any previous edits
				dataGrid.Selection.Clear();
				dataGrid.CurrentCell = cell;
				// Setting CurrentCell can leave the grid on a different cell, so the cell actually
				// made current is the one that gets selected.
				if(dataGrid.CurrentCell != null && dataGrid.CurrentCell != cell)
				{
					// The current cell changed while it was being set, follow it
					cell = dataGrid.CurrentCell;
				}
				
				// The cell is selected only if the grid ended on it. If CurrentCell is null
				// afterwards, the selection stays empty.
				if (dataGrid.CurrentCell == cell)
				{
					dataGrid.Selection.Add(cell);
				}

				if (scrollIntoView)
				{
					dataGrid.ScrollIntoView();
				}
				else
				{
					dataGrid.Viewport.SetScrollOffsets(hOffset, vOffset);
				}
			});
        }

		/// <summary>
		/// Select the entire column
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <param name="column"></param>
		/// <param name="addToSelection"></param>
		/// <param name="scrollIntoView"></param>
		public static void SelectColumn(this C1DataGrid dataGrid, DataGridColumn column, bool addToSelection, bool scrollIntoView)
		{
			if(dataGrid == null || column == null)
            {
				return;
            }

			var row = dataGrid.CurrentRow;
			if (row == null)
			{
				return;
			}

			if (!addToSelection)
			{
				dataGrid.SetCurrentCell(row, column, scrollIntoView);
			}
            else
			{
				// Default row selection should apply for the headers on the other axis
				column.HeaderPresenter.IsSelected = true;
			}
		}

        #endregion

        #region Keyboard Tab/Shift-Tab/Arrow Helpers

        /// <summary>
        /// Safely moves the <see cref="C1DataGrid.CurrentCell"/> only in the DataGrid, not making the choice to edit a cell.
        /// This is done to implement Excel-like keyboard shortcuts that allow the user to remain outside an editor as to not mess
        /// up edits and data modifications they may not have intended to do.
        /// </summary>
        /// <param name="isNext">Whether we should traverse to the next column or previous</param>
        /// <param name="restoreFocusable">Forcing focus to be restored to the dataGrid when tabbing away</param>
        /// <returns></returns>
        public static bool MoveCurrentCell(this C1DataGrid dataGrid, bool isNext, bool restoreFocusable)
        {
			if(dataGrid == null || dataGrid.Columns.Count == 0)
			{
				return false;
			}

			// Only acts when a cell is current and not in edit mode. While editing, this returns
			// false so the editor can handle Tab itself.
			DataGridCell cell = dataGrid.CurrentCell;
			if (cell != null && !cell.IsEditing)
			{
				// If we get a new cell, set it to the CurrentCell
				DataGridCell? newCell = null;

				int rowIndex = cell.Row.Index;
				var numRows = dataGrid.Rows.Count;
				if(numRows == 0)
                {
					return false;
                }

				if (isNext)
				{
                    // The new row is treated as its own case. When it sits at the top, moving next
                    // leaves the grid entirely rather than wrapping into the item rows.
                    if (cell.Row.Type == DataGridRowType.NewRow)
                    {
                        if(dataGrid.NewRowVisibility == DataGridNewRowVisibility.Top)
                        {
							((UIElement)dataGrid).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
							// MoveFocus can leave the grid non-focusable. Focusable is turned back
							// on only when the caller asks for it, so that focus can return to the
							// grid later.
							if(restoreFocusable && !((UIElement)dataGrid).Focusable)
                            {
								((UIElement)dataGrid).Focusable = true;
                            }
							
							return true;
						}

                        if (numRows > 1)
                        {
							var colFirst = dataGrid.Columns.GetFirstVisibleColumn();
							if(colFirst != null)
                            {
								// Moving next from a new row at the bottom goes to the following
								// row index, in the first visible column.
								newCell = dataGrid[rowIndex + 1, colFirst.Index];
							}
						}
                    }
                    else
                    {
                        // The search uses DisplayIndex, so columns that were reordered are visited
                        // in their on-screen order. The cell is then addressed by its underlying
                        // column Index.
                        var col = dataGrid.Columns.GetVisibleSelectableColumnsFromIndex(cell.Column.DisplayIndex + 1, GeneratorDirection.Forward)?.FirstOrDefault();

						if(col == null)
                        {
							// Past the last selectable column of the last item row, focus leaves
							// the grid; on any other row it wraps to the next row's first visible
							// column.
							if (dataGrid.Rows.IsLastItemRow(rowIndex))
							{
								((UIElement)dataGrid).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
								if (restoreFocusable && !((UIElement)dataGrid).Focusable)
								{
									((UIElement)dataGrid).Focusable = true;
								}

								return true;
							}
                            
							if(numRows > 1)
                            {
								var colFirst = dataGrid.Columns.GetFirstVisibleColumn();
								if (colFirst != null)
								{
									// The first visible column is not filtered for IsSelectable,
									// unlike the search within a row.
									newCell = dataGrid[rowIndex + 1, colFirst.Index];
								}
							}
						}
                        else
                        {
							newCell = dataGrid[rowIndex, col.Index];
                        }
                    }
				}
                else
                {
                    if (cell.Row.Type == DataGridRowType.NewRow)
                    {
                        if (dataGrid.NewRowVisibility == DataGridNewRowVisibility.Bottom)
                        {
                            ((UIElement)dataGrid).MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                            if (restoreFocusable && !((UIElement)dataGrid).Focusable)
                            {
                                ((UIElement)dataGrid).Focusable = true;
                            }

                            return true;
                        }

                        if (numRows > 1)
                        {
							var colLast = dataGrid.Columns.GetLastVisibleColumn();
							if(colLast != null)
                            {
								newCell = dataGrid[rowIndex - 1, colLast.Index];
							}
						}
                    }
                    else
                    {
                        var col = dataGrid.Columns.GetVisibleSelectableColumnsFromIndex(cell.Column.DisplayIndex - 1, GeneratorDirection.Backward)?.FirstOrDefault();

						if (col == null)
						{
							// Moving back past the first column of the first item row leaves the
							// grid; on any other row it wraps to the previous row's last visible
							// column.
							if (dataGrid.Rows.IsFirstItemRow(rowIndex))
							{
								((UIElement)dataGrid).MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
								if (restoreFocusable && !((UIElement)dataGrid).Focusable)
								{
									((UIElement)dataGrid).Focusable = true;
								}

								return true;
							}

							if (numRows > 1)
							{
								var colLast = dataGrid.Columns.GetLastVisibleColumn();
								if (colLast != null)
								{
									newCell = dataGrid[rowIndex - 1, colLast.Index];
								}
							}
						}
						else
						{
							newCell = dataGrid[rowIndex, col.Index];
						}
					}
				}

				if (newCell != null)
                {
					// Scrolling into view is forced so the user can see where keyboard navigation
					// landed.
					dataGrid.SetCurrentCell(newCell, true);
					return true;
				}
			}

			return false;
        }

		/// <summary>
		/// Commits the row being edited and moves the current cell up or down one row in the same
		/// column. Returns false, and leaves the row where it is, when nothing was edited, the
		/// commit fails, or there is no row to move to.
		/// </summary>
		public static bool MoveFromEditRow(this C1DataGrid dataGrid, bool isDown, bool isEnter)
        {
			if (dataGrid == null || dataGrid.Columns.Count == 0)
			{
				return false;
			}

			DataGridCell cell = dataGrid.CurrentCell;
			if (cell != null && cell.IsEditing)
			{
				var numRows = dataGrid.Rows.Count;
				if (numRows == 0)
				{
					return false;
				}

				// Edit row.CanCommit if a DataGridNewRow, ignore in the case
				bool isNewRow = false;
				// On a new row, an arrow key that points away from the item rows is refused. Enter
				// is accepted, committing the row without moving.
				if (cell.Row.Type == DataGridRowType.NewRow)
				{
					if (isDown)
					{
						if (dataGrid.NewRowVisibility == DataGridNewRowVisibility.Top)
						{
							if (isEnter)
							{
								isNewRow = true;
							}
							else
							{
								return false;
							}
						}
					}
					else
					{
						if (dataGrid.NewRowVisibility == DataGridNewRowVisibility.Bottom)
						{
							if (isEnter)
							{
								isNewRow = true;
							}
							else
							{
								return false;
							}
						}
					}
				}

				// EndEditRow(true) commits the row first. If it refuses, for example because
				// validation fails, the current cell stays on the row being edited.
				if (dataGrid.EndEditRow(true))
				{
					DataGridCell? newCell = null;

					int rowIndex = cell.Row.Index;
					int colIndex = cell.Column.Index;

					if (isDown)
					{
						// After a new row has been committed through Enter, the cell deliberately
						// does not move.
						if (isNewRow || dataGrid.Rows.IsLastItemRow(rowIndex))
						{
							// NOT for New Row
							return false;
						}
						else if (numRows > 1)
						{
							newCell = dataGrid[rowIndex + 1, colIndex];
						}
					} else
					{
						if (isNewRow || dataGrid.Rows.IsFirstItemRow(rowIndex))
						{
							// NOT for New Row
							return false;
						}
						else if (numRows > 1)
						{
							newCell = dataGrid[rowIndex - 1, colIndex];
						}
					}

					if (newCell != null)
					{
						dataGrid.SetCurrentCell(newCell, true);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Mirrors the checks in MoveFromEditRow without committing anything. It always returns
		/// false on a new row that is at the edge pointing away from the items, because it has no
		/// Enter parameter. It may return true even though the commit MoveFromEditRow performs
		/// later could still fail.
		/// </summary>
		public static bool CanMoveFromEditRow(this C1DataGrid dataGrid, bool isDown)
		{
			if (dataGrid == null || dataGrid.Columns.Count == 0)
			{
				return false;
			}

			DataGridCell cell = dataGrid.CurrentCell;
			if (cell != null && cell.IsEditing)
			{
				var numRows = dataGrid.Rows.Count;
				if (numRows == 0)
				{
					return false;
				}

				// Edit row.CanCommit if a DataGridNewRow, ignore in the case
				if (cell.Row.Type == DataGridRowType.NewRow)
				{
					if (isDown)
					{
						if (dataGrid.NewRowVisibility == DataGridNewRowVisibility.Top)
						{
							return false;
						}
					}
					else
					{
						if (dataGrid.NewRowVisibility == DataGridNewRowVisibility.Bottom)
						{
							return false;
						}
					}
				}

				int rowIndex = cell.Row.Index;
				if (isDown)
				{
					if (dataGrid.Rows.IsLastItemRow(rowIndex))
					{
						return false;
					}
					return (numRows > 1);
				}

				if (dataGrid.Rows.IsFirstItemRow(rowIndex))
				{
					return false;
				}
				return (numRows > 1);
			}

			return false;
		}

		/// <summary>
		/// Move current cell to a column that was clicked on the header
		/// </summary>
		/// <param name="column">Targeted column</param>
		/// <param name="scrollIntoView">Should the scroll move cell into view or not.</param>
		public static void MoveCurrentCellToColumn(this C1DataGrid dataGrid, DataGridColumn column, bool scrollIntoView)
		{
			if (dataGrid is null || column is null)
			{
				return;
			}
			// With no current cell, row 0 is used. That can be a top or header row rather than an
			// item row.
			var rowIndex = dataGrid.CurrentCell?.Row is null ? 0 : dataGrid.CurrentCell.Row.Index;
			dataGrid.SetCurrentCell(rowIndex, column.Index, scrollIntoView);
		}

		/// <summary>
		/// Gets the next(previous ) column that's editable
		/// </summary>
		/// <param name="isNext"></param>
		/// <returns></returns>
		public static DataGridCell? GetNextTabToEditCell(this C1DataGrid dataGrid, bool isNext)
		{
			if (dataGrid == null || dataGrid.Columns.Count == 0)
			{
				return null;
			}

			DataGridCell cell = dataGrid.CurrentCell;
			if (cell != null && cell.IsEditing)
			{
				if (isNext)
				{
					// The search uses DisplayIndex, so columns that were reordered are visited
					// in their on-screen order. The cell is then addressed by its underlying
					// column Index.
					var col = dataGrid.Columns.GetVisibleEditableColumnsFromIndex(cell.Column.DisplayIndex + 1, GeneratorDirection.Forward)?.FirstOrDefault();
					if (col != null)
					{
						return dataGrid[cell.Row.Index, col.Index];
					}
				}
				else
				{
					var col = dataGrid.Columns.GetVisibleEditableColumnsFromIndex(cell.Column.DisplayIndex - 1, GeneratorDirection.Backward)?.FirstOrDefault();
					if (col != null)
					{
						return dataGrid[cell.Row.Index, col.Index];
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Tab to next column, set the CellEditor to edit
		/// </summary>
		/// <param name="isNext"></param>
		/// <returns></returns>
		public static bool TabToNextEditCell(this C1DataGrid dataGrid, bool isNext)
        {
			DataGridCell? cell = dataGrid.GetNextTabToEditCell(isNext);
			if (cell != null)
			{
				dataGrid.SetCurrentCell(cell, true);
				// BeginEdit runs only after the cell has been made current, so that it opens the
				// editor on the new cell.
				dataGrid.BeginEdit();
				return true;
			}

			return false;
        }

		/// <summary>
		/// Queries to see if it can tab to next cell
		/// </summary>
		/// <param name="isNext"></param>
		/// <returns></returns>
		public static bool CanTabToNextEditCell(this C1DataGrid dataGrid, bool isNext)
        {
			return (dataGrid.GetNextTabToEditCell(isNext) != null) ;
		}

        #endregion

        #region Item Row Query Helpers

        /// <summary>
        /// Determines if the row index is the first editable item row
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="rowIndex"></param>
        /// <returns>True if the row is the first item row, false otherwise.</returns>
        public static bool IsFirstItemRow(this DataGridRowCollection rows, int rowIndex)
        {
			if((rows?.Count ?? 0) > 0)
            {
				int topRows = rows.TopRows?.Count ?? 0;
				// The first item row comes right after the fixed top rows, such as a top new row.
				// Example: with 1 top row it is index 1.
				return (rowIndex == topRows );
            }
			return false;
        }

		/// <summary>
		/// Determines if the row index is the last editable item row
		/// </summary>
		/// <param name="rows"></param>
		/// <param name="rowIndex"></param>
		/// <returns>True if the row is the last item row, false otherwise.</returns>
		public static bool IsLastItemRow(this DataGridRowCollection rows, int rowIndex)
		{
			int rowCount = rows?.Count ?? 0;
			if (rowCount > 0)
			{
				int bottomRows = rows.BottomRows?.Count ?? 0;
				// The last item row is the one just before the fixed bottom rows. Example: with 10
				// rows and 1 bottom row it is index 8.
				return (rowIndex == rowCount - bottomRows - 1);
			}
			return false;
		}

		#endregion

		#region DataGrid Edit Mode Queries

		/// <summary>
		/// Finds if the DataGrid is in CurrentCell or Row editing
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static bool IsEditingAny(this C1DataGrid dataGrid)
		{
			return (dataGrid.IsEditingCell() || dataGrid.IsEditingRow());
		}

		/// <summary>
		/// Queries the DataGrid to see if it is editing a cell
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static bool IsEditingCell(this C1DataGrid dataGrid)
		{
			return dataGrid?.CurrentCell?.IsEditing ?? false;
		}

		/// <summary>
		/// Queries the DataGrid to see if it is editing a row
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static bool IsEditingRow(this C1DataGrid dataGrid)
		{
			return dataGrid?.CurrentRow?.IsEditing ?? false;
		}

		#endregion

		#region Methods for showing hyperlink in row header for rows we are editing

		/// <summary>
		/// Determines if the mouse is over a row header
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <param name="ignoreNewRow"></param>
		/// <returns></returns>
		public static bool IsMouseOverRowHeader(this C1DataGrid dataGrid, bool ignoreNewRow = true)
		{
			return (dataGrid.GetRowHeaderUnderMouse(ignoreNewRow) != null);
		}

		/// <summary>
		/// Gets the row presenter for it
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <param name="ignoreNewRow"></param>
		/// <returns></returns>
		public static DataGridRowHeaderPresenter? GetRowHeaderUnderMouse(this C1DataGrid dataGrid, bool ignoreNewRow = true)
		{
			var result = TableGridHelper.FindVisualParent<DataGridRowHeaderPresenter>(Mouse.DirectlyOver as UIElement);
			// Row headers that belong to another grid, such as a nested one, are ignored.
			if(result?.Row?.DataGrid != null && result.Row.DataGrid == dataGrid )
            {
				if (ignoreNewRow && result.Row.GetVirtualItem()?.IsNewRow() == true)
				{
					// This is a new row, nothing to see here...
					return null;
				}

				return result;
			}

			return null;
        }

		/// <summary>
		/// For hatch-mark on left when editing a row. Used to make selection clearer.  
		/// Gets row to display hatch mark next to, if we are dragging around, don't report bottom must be contiguous
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static DataGridRow? FindRowHeaderNearMouse(this C1DataGrid dataGrid, bool ignoreNewRow = true)
		{
			var result = dataGrid.GetRowHeaderUnderMouse(ignoreNewRow);
			if (result == null)
			{
				// Try hit testing
				if(dataGrid?.Viewport?.Rows != null )
				{
					int numRows = dataGrid.Viewport.Rows.Count();
					// When the mouse is not over any header, rows are scanned from the bottom up
					// to find the one whose vertical band contains the mouse Y. This lets dragging
					// past a header still resolve to a row.
					for (int rowIndex = numRows - 1; rowIndex >= 0; rowIndex--)
					{
						DataGridRow? rowHit = dataGrid.Viewport.Rows[rowIndex];
						if (rowHit?.HeaderPresenter != null)
						{
							var posMouse = Mouse.GetPosition(rowHit.HeaderPresenter);
							var posRowHit = new Rect(new System.Windows.Point(), rowHit.HeaderPresenter.RenderSize);
							if (posMouse.Y >= posRowHit.Top && posMouse.Y <= posRowHit.Bottom)
							{
								if ( ignoreNewRow && rowHit.GetVirtualItem()?.IsNewRow() == true )
								{
									// New row, nothing to do
									rowHit = null;
								}
								return rowHit;
							}
							else if (rowIndex == numRows - 1 && posMouse.Y > posRowHit.Bottom)
							{
								// When the mouse is below the last realized row, the row just
								// after the visible range is returned. GetRowSafe gives null when
								// there is no such row.
								return dataGrid.Rows.GetRowSafe(dataGrid.Viewport.LastVisibleRow + 1);
							}
							else if (rowIndex == 0 && posMouse.Y < posRowHit.Top)
							{
								// When the mouse is above the first realized row, the row just
								// before the visible range is returned, or null when there is
								// none.
								return dataGrid.Rows.GetRowSafe(dataGrid.Viewport.FirstVisibleRow - 1);
							}
						}
					}
                }
			}

			return result?.Row;
		}

		#endregion

		#region Getting a first visible column

		/// <summary>
		/// Gets the first user visible column
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static DataGridColumn? GetFirstUserVisibleColumn(this C1DataGrid dataGrid)
		{
			if(dataGrid?.Viewport != null)
            {
				if(dataGrid.Columns?.Count > 0)
                {
					int first = dataGrid.Viewport.FirstVisibleColumn;
					// Starts from the first column in the viewport, so that columns scrolled out
					// to the left are skipped.
					return dataGrid.Columns.GetVisibleSelectableColumnsFromIndex(first, GeneratorDirection.Forward)?.FirstOrDefault();
                }
            }

			return null;
        }

		#endregion

		#region Selection Setter/Helpers

		/// <summary>
		/// Safely gets all selected columns from the provided DataGrid. 
		/// Optionally allow for passing in a controller which decides per TablePaneField
		/// whether the DataGridColumn is selected
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <param name="controller">If supplied, the controller decides which fields are selected</param>
		/// <returns>Returns a non null List&lt;DataGridColumn&gt; containing all DataGridColumn's that should be considered "selected"</returns>
		public static List<DataGridColumn> GetSelectedColumns(this C1DataGrid dataGrid, ITableController? controller)
        {
			List<DataGridColumn> columns;
			if(controller != null)
            {
				columns = new List<DataGridColumn>();
				dataGrid.Columns.ForEach((col) =>
				{
					TablePaneField? field = col.GetTableField();
					// A column without a TablePaneField tag passes null to IsSelectedField.
					if(controller.IsSelectedField(field))
                    {
						columns.Add(col);
                    }
				});
				return columns;
			}

			// Without a controller, a column counts as selected when its header presenter is
			// selected. Columns whose header has not been created count as unselected.
			return dataGrid.Columns.Where(col => (col.HeaderPresenter?.IsSelected ?? false)).ToList();
		}

		#endregion

		/// <summary>
		/// Gets the corner button from the C1DataGrid
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static System.Windows.Controls.Button? FindTopLeftButton(this C1DataGrid dataGrid)
        {
			return TableGridHelper.FindVisualChild<System.Windows.Controls.Button>(dataGrid, "TopLeftCorner");
        }

		#region Keyboard Processing, need to determine which control had focus...

		/// <summary>
		/// Gets the DataGridCellPresenter if the mouse is over the DataGrid's cell surface area
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static DataGridCellPresenter? GetCellPresenterUnderMouse(this C1DataGrid dataGrid)
        {
			if(dataGrid == null)
			{
				return null;
			}

			var cell = TableGridHelper.FindVisualParent<DataGridCellPresenter>(Mouse.DirectlyOver as UIElement);
			if (cell?.DataGrid != dataGrid)
			{
				return null;
			}

			return cell;
		}

		/// <summary>
		/// Get the DataGridCell when the mouse is over the DataGridCellPresenter for the specified dataGrid
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static DataGridCell? GetCellUnderMouse(this C1DataGrid dataGrid)
		{
			return dataGrid.GetCellPresenterUnderMouse()?.Cell;
		}

		/// <summary>
		/// Determines if the mouse is over the cell surface area of the dataGrid
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static bool IsMouseOverCell(this C1DataGrid dataGrid)
        {
			return dataGrid.GetCellUnderMouse() != null;
		}

		/// <summary>
		/// Performs a check whether the dataGrid's Parent has the keyboard focus within.
		/// This is useful for determing if the dataGrid is contained in a control that has keyboard focus but keyboard is not directly on the dataGrid or one of it's children elements.
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static bool IsKeyboardFocusWithinParent(this C1DataGrid dataGrid)
        {
			return (dataGrid?.Parent as UIElement)?.IsKeyboardFocusWithin ?? false;
        }

		/// <summary>
		/// Performs a check and see if the dataGrid, any of its children, or cell presenters and/or editors have the keyboard focus within.
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static bool IsKeyboardFocusWithinSelfOrChild(this C1DataGrid dataGrid)
        {
			if(dataGrid != null)
			{
				if (dataGrid.IsKeyboardFocusWithin)
				{
					return true;
				}

				if (dataGrid.IsParentOf(Keyboard.FocusedElement as UIElement))
				{
					return true;
				}

				// The focused element may be hosted outside the grid's logical tree, such as an
				// editor popup. It is walked up visually to its cell presenter to check which grid
				// owns it.
				var cell = TableGridHelper.FindVisualParent<DataGridCellPresenter>(Keyboard.FocusedElement as UIElement, true);
				if (cell?.DataGrid == dataGrid)
				{
					return true;
				}
			}

			return false;
        }

		/// <summary>
		/// Gets the DataGridNewRowPresenter if and only if the mouse is over the New "New Row"
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static DataGridNewRowPresenter? GetNewRowPresenterUnderMouse(this C1DataGrid dataGrid)
		{
			if(dataGrid == null)
            {
				return null;
            }

			var newRow = TableGridHelper.FindVisualParent<DataGridNewRowPresenter>(Mouse.DirectlyOver as UIElement);
			if (newRow?.DataGrid != dataGrid)
			{
				return null;
			}

			return newRow;
		}

		/// <summary>
		/// Gets the DataGridNewRow if the mouse is over a DataGridNewRowPresenter for the specified dataGrid
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static DataGridNewRow? GetNewRowUnderMouse(this C1DataGrid dataGrid)
		{
			return dataGrid.GetNewRowPresenterUnderMouse()?.Row as DataGridNewRow;
		}

		/// <summary>
		/// Determines if the mouse is over a DataGridNewRowPresenter
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns></returns>
		public static bool IsMouseOverNewRow(this C1DataGrid dataGrid)
		{
			return (dataGrid.GetNewRowUnderMouse() != null);
		}

		/// <summary>
		/// Gets the appropriate cell from a mouse position for the new row presenter. Method will change the selected column 
		/// if the mouse is over a different column header
		/// </summary>
		/// <param name="dataGrid"></param>
		/// <returns>The cell to edit and whether the column under the mouse is editable</returns>
		public static (DataGridCell? cell, bool isEditableColumn) FindCellForNewRowEdit(this C1DataGrid dataGrid)
		{
			bool isEditableColumn = false;
			DataGridCell? cell = null;

			// New Row (at bottom)
			var newRowPresenter = dataGrid?.GetNewRowUnderMouse();
			if (newRowPresenter != null)
			{
				// see if the target column is editable
				var column = dataGrid.Viewport.Columns.FirstOrDefault((col) =>
				{
					var posMouse = Mouse.GetPosition(col.HeaderPresenter);
					var posColHeader = new Rect(new System.Windows.Point(), col.HeaderPresenter.RenderSize);
					return (posMouse.X >= posColHeader.Left && posMouse.X <= posColHeader.Right);
				});

				isEditableColumn = column?.IsEditable ?? false;
				// When the column under the mouse is not editable, the first visible editable
				// column is used instead. The returned flag still reports the column that was
				// actually under the mouse.
				if (column == null || !column.IsEditable)
				{
					// Find a first visible column that is editable
					column = dataGrid.Columns.GetVisibleEditableColumnsFromIndex(0, GeneratorDirection.Forward)?.FirstOrDefault();
				}

				if (column != null)
				{
					// The row index of the new row presenter is used together with the column
					// index to address the cell.
					cell = dataGrid[newRowPresenter.Index, column.Index];
				}
			}

			return (cell, isEditableColumn);
		}

		public static Uri? GetCurrentCellHyperlink(this C1DataGrid dataGrid)
		{
			var cell = dataGrid?.CurrentCell;
			if (cell?.Column != null && cell?.Row != null)
			{
				var item = cell.Row.GetVirtualItem()?.Data;
                if (item != null)
                {
                    return item.GetHyperlink(cell.Column.GetTableField());
                }
			}

			return null;
		}

        #endregion

        #region Save/Restore scroll offsets

        /// <summary>
		/// Find the current scroll offsets for a viewport
		/// </summary>
		/// <param name="viewport"></param>
		/// <returns></returns>
		public static (double? hoffset, double? voffset) GetScrollOffsets(this DataGridViewport viewport)
		{
			double? hoffset = null;
			double? voffset = null;
			if(viewport != null)
            {
				hoffset = viewport.HorizontalOffset;
				voffset = viewport.VerticalOffset;
            }
			return (hoffset, voffset);
		}

		/// <summary>
		/// Restores the scroll offsets for the viewport, for each offset that is not null
		/// </summary>
		/// <param name="viewport">The viewport to target</param>
		/// <param name="horizontOffset">Horizontal offset to attempt to restore to</param>
		/// <param name="verticalOffset">Vertical offset to attempt to restore to</param>
		public static void SetScrollOffsets(this DataGridViewport viewport, double? horizontOffset, double? verticalOffset)
		{
			if (viewport != null)
			{
				if (horizontOffset.HasValue)
				{
					viewport.ScrollToHorizontalOffset(horizontOffset.Value);
				}
				if (verticalOffset.HasValue)
				{
					viewport.ScrollToVerticalOffset(verticalOffset.Value);
				}
			}
		}

		#endregion

		#region Clipboard Formatting

		public static string GetClipboardText(this C1DataGrid c1DataGrid)
        {
			if(c1DataGrid == null)
			{
				return string.Empty;
			}
			// Flag tests on the copy mode: each header kind is included only when its bit is set
			// in ClipboardCopyMode.
			bool copyRowHeaders = (c1DataGrid.ClipboardCopyMode & DataGridClipboardCopyMode.IncludeRowHeaders) == DataGridClipboardCopyMode.IncludeRowHeaders;
			bool copyColumnHeaders = (c1DataGrid.ClipboardCopyMode & DataGridClipboardCopyMode.IncludeColumnHeaders) == DataGridClipboardCopyMode.IncludeColumnHeaders;
			// Tab-separated columns and CRLF-separated lines give the plain-text layout
			// spreadsheets accept on paste. Group text is always included.
			return c1DataGrid.GetFormmatedTextForSelection("\t", "\r\n", copyRowHeaders, copyColumnHeaders, true);
		}

		#endregion
		#region From Extension Methods File

		/// <summary>
		/// Get a string format of the selected regions.
		/// </summary>
		/// <param name="c1DataGrid">The grid from which to get formatted text</param>
		/// <param name="separator">String to separate columns on same row.  Can be empty string.</param>
		/// <param name="lineSeparator">String to separate content on each row</param>
		/// <param name="copyRowHeaders">Optionally include a leading row header column</param>
		/// <param name="copyColumnHeaders">Optionally include the column header information (if any text in columnheaderpresenter.Content).</param>
		/// <param name="copyIndentGroupsColumns">Copy group header text in indent columns, one per grouped column.</param>
		/// <returns>String representation of selected cells and other information like column headers and group headers</returns>
		public static string GetFormmatedTextForSelection(this C1DataGrid c1DataGrid, string separator, string lineSeparator, bool copyRowHeaders, bool copyColumnHeaders, bool copyIndentGroupsColumns)
		{
			if (c1DataGrid == null)
			{
				return string.Empty;
			}

			StringBuilder sb = new StringBuilder();
			bool isFirstRow = true;
			bool isFirstCol = true;

			int groupCols = copyIndentGroupsColumns ? c1DataGrid.GroupedColumns.Count() : 0;

			// Row index -1 is a synthetic header row that is emitted only when column headers are
			// copied; rows 0..n-1 come from Selection.SelectedRows in selection order, not display
			// order. Example: 3 selected rows with headers gives 4 output lines joined by the line
			// separator.
			for (int r = (copyColumnHeaders) ? -1 : 0; r < c1DataGrid.Selection.SelectedRows.Count; r++)
			{
				DataGridRow? row = null;
				if (r >= 0)
				{
					row = c1DataGrid.Selection.SelectedRows[r];
				}

				if (!isFirstRow)
				{
					sb.Append(lineSeparator);
				}

				isFirstCol = true;
				// Column indexes start negative so extra leading columns come before the selected
				// ones: one per grouped column, plus one more for the row header when requested.
				// Example: 2 grouped columns with row headers start at c = -3, giving columns -3,
				// -2, -1, then 0..n-1.
				for (int c = ((copyRowHeaders) ? -1 : 0) - groupCols; c < c1DataGrid.Selection.SelectedColumns.Count; c++)
				{
					DataGridColumn? col = null;
					if (c >= 0)
					{
						col = c1DataGrid.Selection.SelectedColumns[c];
					}

					if (!isFirstCol)
					{
						sb.Append(separator);
					}

					// Negative columns never read a cell. They only carry group text on group
					// rows, and stay empty on item rows and on the header row, so every line keeps
					// the same number of separators.
					if (c < 0)
					{
						// Copy row headers
						if (row != null && row.Type == DataGridRowType.Group)
						{
							var gr = row as DataGridGroupRow;
							// c + groupCols maps the leading columns onto group levels 0, 1, 2 and
							// so on, so each group row writes its text only in the column for its
							// own level. Example: with 2 grouped columns and no row headers, c =
							// -2 is level 0 and c = -1 is level 1. When row headers are included,
							// the first of these columns gives a negative level, so no group text
							// is written there.
							if (gr.Level == (c + groupCols)) // Only see the groups that matter since we are not expanding the rows
							{
								sb.Append(gr.GetGroupText());
							}
						}
					}
					else if (r == -1) // Copy column headers
					{
						var colContent = col.GetColumnText();
						sb.Append(colContent);
					}
					else
					{
						// Copy as editor -or- presenter
						var activeCell = c1DataGrid[row, col];
						// A selected row and a selected column can cross at a cell that is not
						// itself selected. Such cells add nothing, but their separator is still
						// written, which keeps the grid rectangular.
						if (c1DataGrid.Selection.SelectedCells.Contains(activeCell))
						{
							// Carriage returns become spaces, because the line separator contains
							// "\r" and a multi-line value would otherwise break the row structure
							// of the pasted text. A null cell text is written as empty.
							sb.Append((activeCell.Text ?? "").Replace("\r", " "));
						}
					}
					isFirstCol = false;
				}

				isFirstRow = false;
			}

			return sb.ToString();
		}

		#endregion
	}
}
