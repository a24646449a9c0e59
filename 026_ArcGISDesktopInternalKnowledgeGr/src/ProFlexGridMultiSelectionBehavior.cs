using ArcGIS.Desktop.Internal.Framework.Controls;
using C1.WPF.Grid;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Input = System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// A dependency property that indicates whether to handle the multi-selection
	/// behaviors for a ProFlexGrid instance.
	/// </summary>
	internal static class ProFlexGridMultiSelectionBehavior
	{
		#region Bindings

		/// <summary>
		///  Indicates whether multi-selection is enabled (or not).
		/// </summary>
		private static readonly DependencyProperty IsEnabledProperty;

		#endregion

		#region Constructors

		/// <summary>
		/// Registers the attached IsEnabled property with a default of false, so grids get none of
		/// these handlers until it is set to true.
		/// </summary>
		static ProFlexGridMultiSelectionBehavior()
		{
			IsEnabledProperty =
				DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ProFlexGridMultiSelectionBehavior),
				new PropertyMetadata(false, OnIsEnabledPropertyChanged));
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Takes over keyboard selection. Ctrl+A selects all rows, Shift+arrow extends the
		/// selection, Ctrl+arrow toggles the neighbour row, a plain arrow replaces the selection,
		/// Tab moves between cells and Left/Right move selection and highlighting.
		/// </summary>
		private static void ProFlexGrid_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			ProFlexGrid dataGrid = sender as ProFlexGrid;
			if (dataGrid == null)
				return;

			ISupportAdvancedSelection dataContext = dataGrid.DataContext as ISupportAdvancedSelection;
			if (dataContext == null)
				return;

			// we're doing stuff based on explicit key presses, so stop dragging regardless
			dataContext.IsDraggingSelection = false;
			// Clears the drag anchor and current cell so a later mouse-up does not re-select a
			// stale cell left over from an earlier drag.
			dataContext.LastSelectionIndex = new(null, null);
			dataContext.CurrentSelectionIndex = new(null, null);

			if (e.Key == Input.Key.A && KeyboardHelpers.IsControlDown())
			{
				// only catch CTRL+A so that it highlights all rows instead of highlighting all rows AND its text
				// only catch CTRL+A if not editing so CTRL+A still allows for autocompletion while editing
				var gridEditingMode = dataGrid.ActiveEditor;
				if (gridEditingMode is null)
				{
					e.Handled = true;
					dataContext.SelectAll();
				}
			}
			else if ((e.Key == Input.Key.Up || e.Key == Input.Key.Down) && KeyboardHelpers.IsShiftDown())
			{
				// handle SHIFT+UP and SHIFT+DOWN
				e.Handled = true;

				// Keyboard row selection only applies when all records are shown and the grid has
				// a current selection. The key is still marked handled, so the grid does not move
				// on its own.
				if (dataGrid.Selection is null || !dataContext.ShowAllRecords)
					return;

				if (dataGrid.Rows[dataGrid.Selection.Row].DataItem is not ISupportSelection itemAtRow)
					return;

				// The current row's key is sent together with the neighbour's, so Shift+Down from
				// an unselected row 3 adds both rows 3 and 4.
				List<object> keys = [itemAtRow.Key];

				int nextSelectedRow = dataGrid.Selection.Row;
				if (e.Key == Input.Key.Up)
					nextSelectedRow -= 1;
				else
					nextSelectedRow += 1;

				// don't select outside of bounds of grid
				if (nextSelectedRow < 0 || nextSelectedRow >= dataGrid.Rows.Count)
					return;

				if (dataGrid.Rows[nextSelectedRow].DataItem is not ISupportSelection itemAtNextRow)
					return;

				// add neighbor to selection
				keys.Add(itemAtNextRow.Key);
				dataContext.UpdateSelection(keys, SelectionOperation.AddSelection);

				// The grid cursor moves to column 0 of the new row, so the next Shift+arrow
				// extends from there.
				dataGrid.Selection = new(nextSelectedRow, 0);
				dataGrid.ScrollIntoView(nextSelectedRow, 0, 8, false);

				// if there's highlighting, keep it across up/down and don't re-select the highlighted item
				if (dataContext is not ISupportItemHighlighting highlightingDataContext)
					return;

				if (highlightingDataContext.CurrentHighlightedItem is not ISupportPropertyHighlighting prevHighlighted)
					return;

				if (dataGrid.Rows[nextSelectedRow].DataItem is not ISupportPropertyHighlighting nextHighlighted)
					return;

				e.Handled = true;

				// update highlighting
				ProFlexGridMultiSelectionBehaviorHelpers.HandleHighlightingTransition(highlightingDataContext, prevHighlighted, nextHighlighted);
			}
			else if ((e.Key == Input.Key.Up || e.Key == Input.Key.Down) && KeyboardHelpers.IsControlDown())
			{
				// handle CTRL+UP and CTRL+DOWN
				e.Handled = true;

				if (dataGrid.Selection is null || !dataContext.ShowAllRecords)
					return;

				if (dataGrid.Rows[dataGrid.Selection.Row].DataItem is not ISupportSelection)
					return;

				List<object> keys = [];

				int nextSelectedRow = dataGrid.Selection.Row;
				if (e.Key == Input.Key.Up)
					nextSelectedRow -= 1;
				else
					nextSelectedRow += 1;

				// don't select outside of bounds of grid
				if (nextSelectedRow < 0 || nextSelectedRow >= dataGrid.Rows.Count)
					return;

				if (dataGrid.Rows[nextSelectedRow].DataItem is not ISupportSelection itemAtNextRow)
					return;

				// move the cursor to the neighbor
				keys.Add(itemAtNextRow.Key);

				// InvertSelection toggles only the neighbour row and leaves every other selected
				// row as it is. This lets Ctrl+arrow move the cursor and flip rows one at a time.
				dataContext.UpdateSelection(keys, SelectionOperation.InvertSelection);

				dataGrid.Selection = new(nextSelectedRow, 0);
				dataGrid.ScrollIntoView(nextSelectedRow, 0, 8, false);

				// if there's highlighting, keep it across up/down and don't re-select the highlighted item
				if (dataContext is not ISupportItemHighlighting highlightingDataContext)
					return;

				if (highlightingDataContext.CurrentHighlightedItem is not ISupportPropertyHighlighting prevHighlighted)
					return;

				if (dataGrid.Rows[nextSelectedRow].DataItem is not ISupportPropertyHighlighting nextHighlighted)
					return;

				e.Handled = true;

				// update highlighting
				ProFlexGridMultiSelectionBehaviorHelpers.HandleHighlightingTransition(highlightingDataContext, prevHighlighted, nextHighlighted);
			}
			else if ((e.Key == Input.Key.Up || e.Key == Input.Key.Down) && !KeyboardHelpers.IsShiftDown() && !KeyboardHelpers.IsControlDown())
			{
				// only catch UP and DOWN when not editing
				var gridEditingMode = dataGrid.ActiveEditor;
				// While a cell editor is open, plain Up/Down go to the editor and the selection
				// stays the same.
				if (gridEditingMode is null)
					e.Handled = true;
				else
					return; // do nothing when editing

				if (dataGrid.Selection is null || !dataContext.ShowAllRecords)
					return;

				if (dataGrid.Rows[dataGrid.Selection.Row].DataItem is not ISupportSelection)
					return;

				List<object> keys = [];

				int nextSelectedRow = dataGrid.Selection.Row;
				if (e.Key == Input.Key.Up)
					nextSelectedRow -= 1;
				else
					nextSelectedRow += 1;

				// don't select outside of bounds of grid
				if (nextSelectedRow < 0 || nextSelectedRow >= dataGrid.Rows.Count)
					return;

				if (dataGrid.Rows[nextSelectedRow].DataItem is not ISupportSelection itemAtNextRow)
					return;

				keys.Add(itemAtNextRow.Key);
				// NewSelection replaces the whole selection with the single neighbour row.
				dataContext.UpdateSelection(keys, SelectionOperation.NewSelection);

				dataGrid.Selection = new(nextSelectedRow, 0);
				dataGrid.ScrollIntoView(nextSelectedRow, 0, 8, false);

				// if there's highlighting, keep it across up/down and don't re-select the highlighted item
				if (dataContext is not ISupportItemHighlighting highlightingDataContext)
					return;

				if (highlightingDataContext.CurrentHighlightedItem is not ISupportPropertyHighlighting prevHighlighted)
					return;

				if (dataGrid.Rows[nextSelectedRow].DataItem is not ISupportPropertyHighlighting nextHighlighted)
					return;

				e.Handled = true;

				// update highlighting
				ProFlexGridMultiSelectionBehaviorHelpers.HandleHighlightingTransition(highlightingDataContext, prevHighlighted, nextHighlighted);
			}
			else if (e.Key == Input.Key.Tab && dataGrid.KeyActionTab == GridTabAction.Cell)
			{
				// handle TAB and SHIFT+TAB movement
				bool isShiftDown = KeyboardHelpers.IsShiftDown();

				// let the cell factory handle tabbing within the active editor first
				if (dataGrid.ActiveEditor is not null)
				{
					if (dataGrid.CellFactory is BaseDetailsViewGridCellFactory baseCellFactory && baseCellFactory.HandleTab(dataGrid.ActiveEditor))
					{
						e.Handled = true;

						return;
					}
				}

				// force commit of data changes even when editing a popup or editable col so that the grid data is updated before moving with tab
				if (dataGrid.DataContext is DetailsViewPageBase detailsViewPageBase)
					detailsViewPageBase.FinishEdit = !detailsViewPageBase.FinishEdit;

				// Editing is finished before the next cell is worked out, so the value being
				// tabbed away from reaches the grid data first.
				dataGrid.FinishEditing(false);

				// Both values start at 0 and are only changed by the navigation call. Without an
				// ITabNavigation data context, tabStopFound stays false and the cursor is not
				// moved.
				int nextRow = 0;
				int nextColumn = 0;

				int maxColumn = dataGrid.Columns.Count - 1;
				bool tabStopFound = false;

				int startingColumn = dataGrid.CursorRange?.Column ?? 0;
				int startingRow = dataGrid.CursorRange?.Row ?? 0;

				// do nothing when not rows in grid
				if (!dataGrid.Rows.Any())
					return;

				if (isShiftDown)
				{
					// handle SHIFT+TAB
					if (dataGrid.DataContext is ITabNavigation tabNavigation)
						tabNavigation.MoveBackward(dataGrid, ref nextRow, ref nextColumn, maxColumn, ref tabStopFound, startingColumn, startingRow);
				}
				else
				{
					// handle TAB
					if (dataGrid.DataContext is ITabNavigation tabNavigation)
						tabNavigation.MoveForward(dataGrid, ref nextRow, ref nextColumn, maxColumn, ref tabStopFound, startingColumn, startingRow);
				}

				// The navigation call signals that there is no next cell by returning -1 for the
				// row or column. In that case the default Tab handling is not blocked.
				if (tabStopFound && nextRow != -1 && nextColumn != -1)
				{
					// stop default behavior between tabbing from columns only
					e.Handled = true;

					// close popup if one exists before StartEditing which could potentially open another popup
					Popup popup = Utilities.VisualLogicalTreeHelper.FindVisualChildByName<Popup>(dataGrid, "_provenance_StringEditorPopup", true, false);
					if (popup is not null)
						popup.IsOpen = false;

					dataGrid.SetCursor(nextRow, nextColumn);
					dataGrid.StartEditing(nextRow, nextColumn, true, true, false);

					// update selection
					if (nextRow != startingRow)
					{
						if (dataGrid.Rows[nextRow].DataItem is ISupportSelection item)
							dataContext.UpdateSelection([item.Key], SelectionOperation.NewSelection);
					}
				}

				// update highlight and selection from the newly selected cell
				if (dataGrid.DataContext is ISupportAdvancedSelection booleanFlagsGridAllRecordsSelectionVM)
				{
					e.Handled = true;
					// The last argument is true for forward movement (Tab) and false for backward
					// movement (Shift+Tab).
					ProFlexGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(dataGrid, booleanFlagsGridAllRecordsSelectionVM, !isShiftDown);
				}
			}
			else if (e.Key == Input.Key.Right || e.Key == Input.Key.Left)
			{
				if (dataGrid.DataContext is ISupportAdvancedSelection dataContextSelectionAndHighlighting)
				{
					e.Handled = true;

					// Right moves forward and Left moves backward. With advanced selection the key
					// is always handled, even while editing.
					ProFlexGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(dataGrid, dataContextSelectionAndHighlighting, e.Key == Input.Key.Right);
				}
				else
				{
					// only catch RIGHT and LEFT when not editing
					var gridEditingMode = dataGrid.ActiveEditor;
					if (gridEditingMode is null)
						e.Handled = true;
				}
			}
		}

		private static void ProFlexGrid_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProFlexGrid dataGrid = sender as ProFlexGrid;
			if (dataGrid == null)
				return;

			ISupportAdvancedSelection dataContext = dataGrid.DataContext as ISupportAdvancedSelection;
			if (dataContext == null || !dataContext.ShowAllRecords)
				return;

			GridHitTestInfo hitInfo = dataGrid.HitTest(e);
			if (hitInfo == null || (hitInfo.CellType != GridCellType.Cell && hitInfo.CellType != GridCellType.RowHeader))
				return;

			// The hit cell's value must itself support selection. Clicks on any other cell leave
			// both the selection and the drag state unchanged.
			ISupportSelection dataItem = dataGrid.Cells[hitInfo.Row, hitInfo.Column] as ISupportSelection;
			if (dataItem == null)
				return;

			// A plain click sets the drag anchor. A Ctrl- or Shift-click clears it, so moving the
			// mouse afterwards does not drag-select.
			if (!KeyboardHelpers.IsControlDown() && !KeyboardHelpers.IsShiftDown())
			{
				dataContext.IsDraggingSelection = true;
				dataContext.LastSelectionIndex = new(hitInfo.Row, hitInfo.Column);
				dataContext.CurrentSelectionIndex = new(hitInfo.Row, hitInfo.Column);
			}
			else
			{
				dataContext.IsDraggingSelection = false;
				dataContext.LastSelectionIndex = new(null, null);
				dataContext.CurrentSelectionIndex = new(null, null);
			}

			SelectionOperation op = SelectionOperation.NewSelection;
			List<object> keys = [];

			if (KeyboardHelpers.IsControlDown())
			{
				keys.Add(dataItem.Key);

				// A Ctrl-click toggles the row: it is removed if already selected and added
				// otherwise.
				op = dataItem.IsSelected ? SelectionOperation.RemoveSelection : SelectionOperation.AddSelection;

				dataGrid.Select(hitInfo.Row, hitInfo.Column, true, false);
			}
			else if (KeyboardHelpers.IsShiftDown())
			{
				// special case to check if nothing is selected at all, then only select current item
				if (dataGrid.Selection != null)
				{
					// The anchor row is read before Select moves the cursor to the clicked cell.
					// For example, anchor 2 and a click on 6 select rows 2 through 6, and a click
					// on 0 selects rows 0 through 2.
					int origRow = dataGrid.Selection.Row;
					int startIndex = Math.Min(origRow, hitInfo.Row);
					int endIndex = Math.Max(origRow, hitInfo.Row);

					// add everything in between the original row to the last one clicked
					keys.AddRange(dataGrid.Rows.Where(r => r.Index >= startIndex && r.Index <= endIndex).Select(r => ((ISupportSelection)r.DataItem).Key));
				}
				else
				{
					keys.Add(dataItem.Key);
				}

				dataGrid.Select(hitInfo.Row, hitInfo.Column, true, false);
			}
			else
			{
				keys.Add(dataItem.Key);

				dataGrid.Select(hitInfo.Row, hitInfo.Column, true, false);

				// match old behavior where single left-click selects a cell and also begins editing
				try
				{
					GridColumn col = dataGrid.Columns[hitInfo.Column];

					if (!col.IsReadOnly)
					{
						// force pending edits to be committed before editing the clicked cell
						if (dataGrid.DataContext is ProvenanceDetailsPage provenanceDetailsPage)
							provenanceDetailsPage.FinishEdits();

						dataGrid.StartEditing(hitInfo.Row, hitInfo.Column, true, true, false);
					}
				}
				catch (Exception)
				{
					Trace.WriteLine($"Exception dataGrid.StartEditing({hitInfo.Row}, {hitInfo.Column})");
				}
			}

			if (keys.Any())
				dataContext.UpdateSelection(keys, op);
		}

		private static void ProFlexGrid_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			ProFlexGrid dataGrid = sender as ProFlexGrid;
			if (dataGrid == null)
				return;

			ISupportAdvancedSelection dataContext = dataGrid.DataContext as ISupportAdvancedSelection;
			if (dataContext == null || !dataContext.ShowAllRecords || !dataContext.IsDraggingSelection)
				return;

			GridHitTestInfo hitInfo = dataGrid.HitTest(e);
			if (hitInfo == null || (hitInfo.CellType != GridCellType.Cell && hitInfo.CellType != GridCellType.RowHeader))
				return;

			ISupportSelection dataItem = dataGrid.Cells[hitInfo.Row, hitInfo.Column] as ISupportSelection;
			if (dataItem == null)
				return;

			// The drag range always spans from the anchor row to the hovered row and replaces the
			// selection. With anchor 2, hovering row 5 selects rows 2 through 5, and moving back
			// to row 3 shrinks the selection to rows 2 and 3.
			dataContext.CurrentSelectionIndex = new(hitInfo.Row, hitInfo.Column);

			dataGrid.Select(hitInfo.Row, hitInfo.Column, true, false);

			List<object> keys = [];
			if (dataContext.LastSelectionIndex.Item1 != null || dataContext.LastSelectionIndex.Item2 != null)
			{
				int startIndex = Math.Min(dataContext.LastSelectionIndex.Item1.Value, hitInfo.Row);
				int endIndex = Math.Max(dataContext.LastSelectionIndex.Item1.Value, hitInfo.Row);

				keys.AddRange(dataGrid.Rows.Where(r => r.Index >= startIndex && r.Index <= endIndex).Select(r => ((ISupportSelection)r.DataItem).Key));

				dataContext.UpdateSelection(keys, SelectionOperation.NewSelection);
			}
		}

		private static void ProFlexGrid_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			ProFlexGrid dataGrid = sender as ProFlexGrid;
			if (dataGrid == null)
				return;

			ISupportAdvancedSelection dataContext = dataGrid.DataContext as ISupportAdvancedSelection;
			if (dataContext == null)
				return;

			// On release, the grid cursor is put back on the last cell reached during the drag.
			// Then the drag state is cleared.
			if (dataContext.CurrentSelectionIndex.Item1 != null || dataContext.CurrentSelectionIndex.Item2 != null)
				dataGrid.Select(dataContext.CurrentSelectionIndex.Item1.Value, dataContext.CurrentSelectionIndex.Item2.Value, true, false);

			dataContext.IsDraggingSelection = false;
			dataContext.LastSelectionIndex = new(null, null);
			dataContext.CurrentSelectionIndex = new(null, null);
		}

		#endregion

		#region Methods

		internal static void SetIsEnabled(DependencyObject dp, bool value)
		{
			dp.SetValue(IsEnabledProperty, value);
		}

		internal static bool GetIsEnabled(DependencyObject dp)
		{
			return (bool)dp.GetValue(IsEnabledProperty);
		}

		/// <summary>
		/// Turning the property on subscribes the mouse and key handlers, and turning it off
		/// removes them again. Only grids receive them, and a non-bool value is ignored.
		/// </summary>
		private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
		{
			if (dp is not ProFlexGrid dataGrid)
				return;

			if (e.NewValue is bool enabled)
			{

				if (enabled)
				{
					// A grid that is enabled twice without being disabled in between would get
					// each handler twice, because each true value adds the handlers again.
					dataGrid.MouseLeftButtonDown += ProFlexGrid_MouseDown;

					dataGrid.PreviewMouseMove += ProFlexGrid_PreviewMouseMove;

					dataGrid.PreviewMouseLeftButtonUp += ProFlexGrid_PreviewMouseUp;

					dataGrid.PreviewKeyDown += ProFlexGrid_PreviewKeyDown;

					// Focus handling needs the data context, so when there is none yet it is
					// hooked up once the DataContextChanged event fires.
					if (dataGrid.DataContext != null)
					{
						// auto-select first item after layout has updated and subsequent title bar update has rendered
						ProFlexGridMultiSelectionBehaviorHelpers.HookupFocusHandling(dataGrid);
					}
					else
					{
						// auto-select first item after layout has updated and subsequent title bar update has rendered
						dataGrid.DataContextChanged += ProFlexGridMultiSelectionBehaviorHelpers.HandleDataContextChangedForFocusHandling;
					}
				}
				else
				{
					dataGrid.MouseLeftButtonDown -= ProFlexGrid_MouseDown;

					dataGrid.PreviewMouseMove -= ProFlexGrid_PreviewMouseMove;

					dataGrid.PreviewMouseLeftButtonUp -= ProFlexGrid_PreviewMouseUp;

					dataGrid.PreviewKeyDown -= ProFlexGrid_PreviewKeyDown;

					// The GotFocus handler is only removed when the data context supports both
					// advanced selection and item highlighting.
					if (dataGrid.DataContext is not ISupportAdvancedSelection booleanFlagsGridAllRecordsSelectionVM)
						return;

					if (booleanFlagsGridAllRecordsSelectionVM is not ISupportItemHighlighting)
						return;

					dataGrid.GotFocus -= ProFlexGridMultiSelectionBehaviorHelpers.HandleProFlexGridGotFocus;
				}
			}
		}

		#endregion
	}
}
