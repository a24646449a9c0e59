/*
 * Attached behavior that, once IsEnabled is set true on a ProFlexGrid, takes over left mouse-up
 * and key handling to drive cell focus, row selection, editing, Tab navigation and a keyboard
 * context menu. Handlers go through interfaces on the grid's DataContext: focus lives in
 * ISupportAdvancedDataGridFocus.CurrentFocusIndex, and selection in
 * ISupportAdvancedSelection.CurrentSelectionIndex and UpdateSelection. Each handler reads the
 * current indices, computes new ones from the key or hit-test, and writes them back. Keyboard
 * moves that change focus then scroll to the focused cell, set the cursor and refresh the grid.
 * Most moves first commit an open editor through FinishEditing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using C1.WPF.Grid;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ComponentModel = System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Keeps no per-grid state: every handler is static and gets the grid from the event sender, so
	/// one set of delegates serves any number of grids.
	/// </summary>
	internal static class ProFlexGridSelectionAndFocusBehavior
	{
		/// <summary>
		/// Defaults to false; OnIsEnabledChanged runs only when the value actually changes, so
		/// handlers are added once per false-to-true change and removed on true-to-false.
		/// </summary>
		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ProFlexGridSelectionAndFocusBehavior), new PropertyMetadata(false, OnIsEnabledChanged));

		public static bool GetIsEnabled(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsEnabledProperty);
		}

		public static void SetIsEnabled(DependencyObject obj, bool value)
		{
			obj.SetValue(IsEnabledProperty, value);
		}

		/// <summary>
		/// Only ProFlexGrid targets are wired; setting the property on any other element has no
		/// effect.
		/// </summary>
		private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ProFlexGrid grid)
			{
				if (e.NewValue is bool && (bool)e.NewValue)
				{
					grid.PreviewMouseLeftButtonUp += Grid_PreviewMouseLeftButtonUp;
					grid.PreviewKeyDown += Grid_PreviewKeyDown;
					grid.PreviewKeyUp += Grid_PreviewKeyUp;
				}
				else
				{
					grid.PreviewMouseLeftButtonUp -= Grid_PreviewMouseLeftButtonUp;
					grid.PreviewKeyDown -= Grid_PreviewKeyDown;
					grid.PreviewKeyUp -= Grid_PreviewKeyUp;
				}
			}
		}

		/// <summary>
		/// The key-down handler marks Apps as handled, and the menu is opened here on release
		/// instead.
		/// </summary>
		private static void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
			var grid = sender as ProFlexGrid;
			if (grid == null || grid.DataContext is not ISupportAdvancedDataGridFocus focus || !grid.Rows.Any())
            {
				return;
            }

			if(e.Key == Key.Apps)
            {
				e.Handled = ShowContextMenu(grid);
            }
        }

		/// <summary>
		/// Returns true when a menu is opened. Returns false when there is no focus context or
		/// rows, the row lookup throws, or the helper supplies no menu. It also returns true when
		/// the focus index fails validation or the DataContext is not an IContextMenuHelper.
		/// </summary>
		private static bool ShowContextMenu(ProFlexGrid grid)
        {
			if (grid == null || grid.DataContext is not ISupportAdvancedDataGridFocus focus || !grid.Rows.Any())
			{
				return false;
			}

			var (currentFocusRow, currentFocusColumn) = focus.CurrentFocusIndex;

			if (Utilities.ValidateRowColumnIndex(grid, currentFocusRow, currentFocusColumn))
			{
				var border = Utilities.GetCellView(grid, currentFocusRow.Value, currentFocusColumn.Value);

				if (grid.DataContext is IContextMenuHelper helper)
				{
					ContextMenu contextMenu = null;
					UIElement oldTarget;
					PlacementMode oldPlacement;
					double oldHOffSet;
					double oldVOffSet;

					// An out-of-range focused row makes the Rows indexer throw; the helper item is
					// cleared and no menu is shown.
					try
					{
						helper.ContextMenuItem = grid.Rows[currentFocusRow.Value].DataItem;
					}

					catch
					{
						helper.ContextMenuItem = null;
						return false;
					}
					helper.ContextMenuItemColumn = currentFocusColumn.Value;
					helper.ContextMenuItemRow = currentFocusRow.Value;
					helper.UpdateContextMenuItemStates();

					// With advanced selection, the menu targets the focused row, so that row's
					// cell in column 0 is selected before the menu opens.
					if(grid.DataContext is ISupportAdvancedSelection)
					{
						helper.UpdateSelection();

						Utilities.SelectCell(grid, currentFocusRow.Value, 0, currentFocusRow.Value, 0);
					}

					contextMenu = helper.GetCellContextMenu();

					if (contextMenu != null)
					{
						// The menu is reused across openings, so its placement settings are saved
						// here and restored by the Closed handler below.
						oldTarget = contextMenu.PlacementTarget;
						oldPlacement = contextMenu.Placement;
						oldHOffSet = contextMenu.HorizontalOffset;
						oldVOffSet = contextMenu.VerticalOffset;

						contextMenu.DataContext = helper.ContextMenuItem;
						contextMenu.PlacementTarget = border;
						contextMenu.Placement = PlacementMode.Right;
						contextMenu.VerticalOffset = 10;
						contextMenu.HorizontalOffset = 10;
						contextMenu.Closed += ContextMenu_Closed;
						// StaysOpen is forced true while the keyboard-opened menu is shown and
						// reset to false on close.
						contextMenu.StaysOpen = true;

						contextMenu.IsOpen = true;

						// Local handler captures the saved values and unsubscribes itself, so it
						// runs once per opening and does not build up across openings.
						void ContextMenu_Closed(object sender, RoutedEventArgs e)
						{
							contextMenu.DataContext = null;
							contextMenu.Closed -= ContextMenu_Closed;
							contextMenu.PlacementTarget = oldTarget;
							contextMenu.Placement = oldPlacement;
							contextMenu.HorizontalOffset = oldHOffSet;
							contextMenu.VerticalOffset = oldVOffSet;
							contextMenu.StaysOpen = false;
						}

						return true;
					}

					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Handles modifier keys in three independent blocks: Ctrl, Shift, and neither. Ctrl+Shift
		/// runs both the Ctrl and the Shift cases for the same key.
		/// </summary>
		private static void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			var grid = sender as ProFlexGrid;
			if (grid == null || grid.DataContext is not ISupportAdvancedDataGridFocus focus || !grid.Rows.Any())
			{
				// Without a focus context or rows, any key moves keyboard focus to the next
				// element, or the previous one with Shift. The event stays unhandled only when
				// focus lands on a C1ScrollViewer.
				if(sender is UIElement frameworkElement)
                {
					if(frameworkElement.MoveFocus(new TraversalRequest(KeyboardHelpers.IsShiftDown() ? FocusNavigationDirection.Previous: FocusNavigationDirection.Next))
						&& Keyboard.FocusedElement is C1.WPF.Core.C1ScrollViewer) // Let tab key will move cursor to C1ScrollViewer if we are at the beginning or end of the grid
                    {
						e.Handled = false;
						return;
                    }
					e.Handled = true;
				}

				return;
			}

			// An open editor blocks most navigation, so arrow, Home and End keys reach the editor
			// instead.
			var hasEditor = grid.ActiveEditor != null;
			// Set when focus moves; together with e.Handled it triggers the scroll, cursor and
			// refresh step at the end.
			var dirty = false;

			if (KeyboardHelpers.IsControlDown())
			{
				switch (e.Key)
				{
					case Key.Up:
					case Key.Down:
						var up = (e.Key == Key.Up);
						if (!hasEditor)
						{
							var column = focus.CurrentFocusIndex.Item2;
							if (column.HasValue)
							{
								// Ctrl+Up jumps to row 0 and Ctrl+Down to the last row in the same
								// column; with 20 rows, Ctrl+Down focuses row 19.
								var row = up ? 0 : grid.Rows.Count - 1;
								focus.UpdateFocus(row, column.Value);
								if (grid.DataContext is ISupportAdvancedSelection focus2)
                                {
									focus2.CurrentSelectionIndex = (row, column.Value);
                                }
								e.Handled = true;
								dirty = true;
							}
						}
						break;

					case Key.Left:
					case Key.Right:
						var left = (e.Key == Key.Left);
						if (!hasEditor)
						{
							var row = focus.CurrentFocusIndex.Item1;
							if(row.HasValue)
                            {
								// Ctrl+Left/Right jump to column 0 or the last column. The key is
								// consumed even when no row is focused.
								focus.UpdateFocus(row.Value, left ? 0 : grid.Columns.Count - 1);
								dirty = true;
							}
							e.Handled = true;
						}
						break;

					case Key.Home:
					case Key.End:
						var home = (e.Key == Key.Home);
						if (!hasEditor)
						{
							// Ctrl+Home focuses (0,0) and Ctrl+End the bottom-right cell; with 5
							// rows and 3 columns, Ctrl+End focuses (4,2).
							focus.UpdateFocus(home ? 0 : grid.Rows.Count - 1, home ? 0 : grid.Columns.Count - 1);
							dirty = true;
							e.Handled = true;
						}
						break;

					// Ctrl+Space toggles the focused row's item in or out of the selection, with
					// the selection column defaulting to 0.
					case Key.Space: //Toggle selection
						if (!hasEditor)
						{
							var (currentFocusRow, currentFocusColumn) = focus.CurrentFocusIndex;

							if (Utilities.ValidateRowColumnIndex(grid, currentFocusRow, currentFocusColumn))
							{
								if (grid.DataContext is ISupportAdvancedSelection focusContext)
								{
									var gridRow = grid.Rows[currentFocusRow.Value].DataItem as ISupportSelection;
									if (gridRow != null)
									{
										focusContext.UpdateSelection([gridRow], gridRow.IsSelected ? SelectionOperation.RemoveSelection : SelectionOperation.AddSelection);
										focusContext.CurrentSelectionIndex = (currentFocusRow.Value, currentFocusColumn ?? 0);
									}
								}
							}

							e.Handled = true;
							dirty = true;
						}

						break;

					case Key.Enter: // Open Hyperlink
						// Looks for a link first in the cell's value (an InstanceProperty with a
						// hyperlink), then in the rendered HyperlinkTextBlock text. The event is
						// not marked handled.
						if (!hasEditor && focus != null && focus.CurrentFocusIndex.Item1.HasValue && focus != null && focus.CurrentFocusIndex.Item2.HasValue)
						{

							if (grid[focus.CurrentFocusIndex.Item1.Value, focus.CurrentFocusIndex.Item2.Value] is InstanceProperty proFlexGridCellView && proFlexGridCellView.HasHyperlink)
							{
								HyperlinkHelper.OnNavigate(proFlexGridCellView.Hyperlink);
							}
							else if (Utilities.GetCellView(grid, focus.CurrentFocusIndex.Item1.Value, focus.CurrentFocusIndex.Item2.Value).Content is HyperlinkTextBlock hyperlinkTextBlock && Utilities.IsTextNavigatable(hyperlinkTextBlock.BindingText, out var uri))
							{
								HyperlinkHelper.OnNavigate(uri);
							}
						}
						break;
				}
			}
			if (KeyboardHelpers.IsShiftDown())
			{

				// Shift+Tab moves backward; TabNavigation supplies both the handled and dirty
				// flags.
				if (e.Key == Key.Tab)
				{
					(e.Handled, dirty) = TabNavigation(false, grid);
				}

				switch (e.Key)
				{
					case Key.Up:
					case Key.Down:
						var up = (e.Key == Key.Up);

						// While editing, Shift+Up/Down commits the edit and moves one row, but
						// only within 0 to Rows.Count-1.
						if (hasEditor)
						{
							FinishEditing(grid);
							var (newCurrentRow, newCurrentColumn) = focus.CurrentFocusIndex;
							if (newCurrentRow.HasValue && newCurrentColumn.HasValue)
							{
								var row = up ? newCurrentRow.Value - 1 : newCurrentRow.Value + 1;
								var column = newCurrentColumn.Value;
								if (row >= 0 && row < grid.Rows.Count)
								{
									focus.UpdateFocus(row, column);
									e.Handled = true;
									dirty = true;

								}
							}
						}
						// Add the current and the next row to the selection
						else
						{
							// Without an editor, Shift+Up/Down extends the selection from an
							// anchor: CurrentSelectionIndex, or the focus index when no selection
							// row is set. From anchor row 3, Shift+Down adds rows 3 and 4 and
							// moves the selection index to (4, column). Focus itself is not moved.
							if (grid.DataContext is ISupportAdvancedSelection selectionContext)
							{
								var (row, column) = selectionContext.CurrentSelectionIndex;

								if (!row.HasValue)
								{
									(row, column) = focus.CurrentFocusIndex;
								}
								else
								{
									column ??= 0;
								}

								if (row.HasValue && row.Value >= 0 && row.Value < grid.Rows.Count)
								{
									var items = new List<object>();
									var gridRowIndex = up ? row.Value - 1 : row.Value + 1;

									var gridRow = grid.Rows[row.Value].DataItem as ISupportSelection;
									var gridRowNext = gridRowIndex >= 0 && gridRowIndex < grid.Rows.Count ? grid.Rows[gridRowIndex].DataItem as ISupportSelection : null;

									if (gridRow != null)
									{
										items.Add(gridRow);
										selectionContext.CurrentSelectionIndex = (row.Value, column.Value);
									}

									if (gridRowNext != null)
									{
										items.Add(gridRowNext);
										selectionContext.CurrentSelectionIndex = (gridRowIndex, column.Value);
									}

									e.Handled = true;
									dirty = true;
									selectionContext.UpdateSelection(items, SelectionOperation.AddSelection);
								}
							}
						}

						break;

					// Shift+Enter commits the edit and moves focus up one row unless it is on row
					// 0. e.Handled is not set, so the final scroll step does not run.
					case Key.Enter:
						if (hasEditor)
						{
							FinishEditing(grid);
						}

						var (currentFocusRow, currentFocusColumn) = focus.CurrentFocusIndex;
						if (currentFocusRow.HasValue && currentFocusRow.Value != 0)
						{
							focus.UpdateFocus(currentFocusRow.Value - 1, currentFocusColumn);
							dirty = true;
						}
						break;

					case Key.F10:
					// With Shift held, F10 can arrive as Key.System carrying F10 in SystemKey, so
					// both forms open the menu.
					case Key.System when e.SystemKey == Key.F10: // Show context menu

						if (!hasEditor)
						{
							e.Handled = ShowContextMenu(grid);
						}						
						break;
				}
			}
			if (!KeyboardHelpers.IsControlDown() && !KeyboardHelpers.IsShiftDown())
			{

				// Plain Tab moves forward through TabNavigation.
				if (e.Key == Key.Tab)
				{
					(e.Handled, dirty) = TabNavigation(true, grid);
				}

				switch (e.Key)
				{
					case Key.Up:
					case Key.Down:
						if (!hasEditor)
						{
							var up = (e.Key == Key.Up);
							var (currentFocusRow, currentFocusColumn) = focus.CurrentFocusIndex;

							if (currentFocusRow.HasValue)
							{
								// Moves one row; at the first or last row the move is skipped and
								// the key stays unhandled.
								var row = up ? currentFocusRow.Value - 1 : currentFocusRow.Value + 1;
								var column = currentFocusColumn.Value;
								if (row >= 0 && row < grid.Rows.Count)
								{
									focus.UpdateFocus(row, column);


									if (grid.DataContext is ISupportAdvancedSelection selectionContext)
                                    {
										selectionContext.CurrentSelectionIndex = (row, column);
									}

									dirty = true;
									e.Handled = true;
								}
							}
						}
						break;

					case Key.Left:
					case Key.Right:
						if (!hasEditor)
						{
							var left = (e.Key == Key.Left);
							var (currentFocusRow, currentFocusColumn) = focus.CurrentFocusIndex;

							if (currentFocusColumn.HasValue)
							{
								var row = currentFocusRow.Value;
								// Moves one column if ValidateRowColumnIndex accepts the new pair;
								// otherwise the key stays unhandled.
								var column = left ? currentFocusColumn.Value - 1 : currentFocusColumn.Value + 1;
								if (Utilities.ValidateRowColumnIndex(grid, row, column))
								{
									focus.UpdateFocus(row, column);
									dirty = true;
									e.Handled = true;
								}
							}
						}
						break;

					// Consumed on press; Grid_PreviewKeyUp opens the menu on release.
					case Key.Apps:
						e.Handled = true;
						break;

					case Key.Home:
					case Key.End:
						if (!hasEditor)
						{
							var home = (e.Key == Key.Home);

							// Home/End are consumed even when the focus index fails validation.
							e.Handled = true;
							dirty = true;

							var (currentFocusRow, currentFocusColumn) = focus.CurrentFocusIndex;

							if (Utilities.ValidateRowColumnIndex(grid, currentFocusRow, currentFocusColumn))
							{
								focus.UpdateFocus(currentFocusRow, home ? 0 : grid.Columns.Count - 1);
							}
						}
						break;
				}
			}
			// Only handled keys that changed focus reach this step. Scrolling and the cursor
			// follow the focus index, while Refresh runs even when that index is invalid.
			if (e.Handled && dirty)
			{
				var (currentFocusRow, currentFocusColumn) = focus.CurrentFocusIndex;

				if (Utilities.ValidateRowColumnIndex(grid, currentFocusRow, currentFocusColumn))
				{
					grid.ScrollIntoView(currentFocusRow.Value, currentFocusColumn.Value);
					grid.SetCursor(currentFocusRow.Value, currentFocusColumn.Value);
				}

				grid.Refresh();
			}
		}

		/// <summary>
		/// Returns (handled, dirty). dirty is true on every path past the editor checks, even when
		/// no target cell is found.
		/// </summary>
		private static (bool, bool) TabNavigation(bool tabForward, ProFlexGrid grid)
        {
			if (grid == null || grid.DataContext is not ISupportAdvancedDataGridFocus focus || !grid.Rows.Any())
			{
				return (false, false);
			}

			if (grid.ActiveEditor != null)
			{
				// The cell factory may consume Tab inside its editor; in that case nothing is
				// handled and the key goes to the editor.
				if (grid.CellFactory is BaseDetailsViewGridCellFactory detailsViewGridCellFactory)
				{
					grid.ApplyTemplate();

					if(detailsViewGridCellFactory.HandleTab(grid.ActiveEditor))
                    {
						return (false, false);
                    }
				}

				FinishEditing(grid);
			}
			var handled = false;
			// Start as -1 so a target is used only when MoveForward/MoveBackward set both and also
			// set stopProcessing.
			var row = -1;
			var column = -1;
			var maxColumn = grid.Columns.Count - 1;
			var stopProcessing = false;
			var (currentFocusRow, currentFocusColumn) = focus.CurrentFocusIndex;

			if (grid.DataContext is ITabNavigation navigationContext)
			{
				if (tabForward)
                {
					// Column is passed before row, and a missing focus part becomes 0.
					navigationContext.MoveForward(grid, ref row, ref column, maxColumn, ref stopProcessing, currentFocusColumn ?? 0, currentFocusRow ?? 0);
				}
				else
                {
					navigationContext.MoveBackward(grid, ref row, ref column, maxColumn, ref stopProcessing, currentFocusColumn ?? 0, currentFocusRow ?? 0);
				}

				if (stopProcessing && row != -1 && column != -1)
				{
					focus.UpdateFocus(row, column);

					if (grid.DataContext is ISupportAdvancedSelection selectionContext)
					{
						selectionContext.CurrentSelectionIndex = (row, column);
					}

					handled = true;
					// Closes the named editor popup, if it exists in the grid's visual tree,
					// before editing starts in the new cell.
					var analysisPopup = Utilities.VisualLogicalTreeHelper.FindVisualChildByName<Popup>(grid, "_provenance_StringEditorPopup");
					if (analysisPopup != null)
					{
						analysisPopup.IsOpen = false;
					}
					grid.SetCursor(row, column);
					grid.StartEditing(row, column);
				}
			}

			return (handled, true);
		}

		/// <summary>
		/// Commits only when the DataContext is a DetailsViewPageBase; with any other type the
		/// editor stays open. FinishEdit is flipped rather than assigned, so its value changes on
		/// every call.
		/// </summary>
		private static void FinishEditing(ProFlexGrid pfg)
		{
			if (pfg != null && pfg.ActiveEditor != null)
			{
				if (pfg.DataContext is DetailsViewPageBase dataContext)
				{
					dataContext.FinishEdit = !dataContext.FinishEdit;
					pfg.FinishEditing(false);
				}
			}
		}

		private static void Grid_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			var grid = sender as ProFlexGrid;
			if (grid == null || grid.DataContext is not ISupportAdvancedDataGridFocus focus)
			{
				return;
			}

			var hasEditor = grid.ActiveEditor != null;
			var currentFocusRow = -1;
			var currentFocusColumn = -1;
			var SelectRow = false;
			var isRowHeader = false;
			var isFromButton = false;

			// A click on a hyperlink is mapped to its cell through the GridCellView's
			// TableGridCellInfo tag.
			if (e.OriginalSource is Hyperlink hyperlink && hyperlink.DataContext is IHyperlinkHelper helper && helper.HasHyperlink && hyperlink.Parent is TextBlock textBlock)
			{
				var cell = Utilities.VisualLogicalTreeHelper.FindVisualParent<GridCellView>(textBlock);
				if (cell?.Tag is TableGridCellInfo cellInfo)
				{
					currentFocusRow = cellInfo.Range.Row;
					currentFocusColumn = cellInfo.Range.Column;
					SelectRow = false;
					isRowHeader = true;
				}
			}
			else if (e.OriginalSource is FrameworkElement fe && Utilities.VisualLogicalTreeHelper.FindVisualParent<ComboBoxItem>(fe) != null)
			{
				e.Handled = false;
				return;
			}		
			else
            {
				// Other clicks are hit-tested, with -1 when nothing is hit. isRowHeader is true
				// for a hit on a data cell, and SelectRow for a hit on a row header.
				isFromButton = e.OriginalSource is Button;
				var hit = grid.HitTest(e);
				currentFocusRow = hit?.Row ?? -1;
				currentFocusColumn = hit?.Column ?? -1;
				SelectRow = hit?.CellType == GridCellType.RowHeader;
				isRowHeader = hit?.CellType == GridCellType.Cell;
			}

			var dirty = false;

			if (KeyboardHelpers.IsControlDown())
			{
				// Ctrl-click uses the clicked column for a cell, the focused column for a row
				// header, and otherwise -1, which goes to validation as is.
				int? gridCurrentFocusColumn = -1;

				if (isRowHeader)
				{
					gridCurrentFocusColumn = currentFocusColumn;
				}
				else if (SelectRow)
				{
					gridCurrentFocusColumn = focus.CurrentFocusIndex.Item2;
				}

				if (hasEditor)
				{
					FinishEditing(grid);
				}

				if (grid.DataContext is ISupportAdvancedSelection selectionContext)
				{
					if (Utilities.ValidateRowColumnIndex(grid, currentFocusRow, gridCurrentFocusColumn))
					{
						var gridRow = grid.Rows[currentFocusRow].DataItem as ISupportSelection;

						if (gridRow != null)
						{
							selectionContext.UpdateSelection([gridRow], gridRow.IsSelected ? SelectionOperation.RemoveSelection : SelectionOperation.AddSelection);
							selectionContext.CurrentSelectionIndex = (currentFocusRow, gridCurrentFocusColumn ?? 0);
							focus.UpdateFocus(currentFocusRow, gridCurrentFocusColumn ?? 0);
						}
					}
				}
			}

			if (KeyboardHelpers.IsShiftDown() && currentFocusRow >= 0)
			{
				// fromCol holds the focused row, Item1. With focus on row 2, a click on row 5
				// selects rows 2 to 5 and a click on row 1 selects rows 1 to 2. With no focused
				// row the range starts at 0.
				var (fromCol, _) = focus.CurrentFocusIndex;
				var currentFirstFocusrow = -1;
				var currentLastFocusRow = -1;

				if (currentFocusRow < fromCol)
				{
					currentFirstFocusrow = currentFocusRow;
					currentLastFocusRow = fromCol.Value;
				}
				else
				{
					currentFirstFocusrow = fromCol ?? 0;
					currentLastFocusRow = currentFocusRow;
				}

				var items = new List<ISupportSelection>();
				var selectionContext = grid.DataContext as ISupportAdvancedSelection;
				for (var i = currentFirstFocusrow; i <= currentLastFocusRow; i++)
				{
					if (selectionContext is not null)
					{
						var gridRow = grid.Rows[i].DataItem as ISupportSelection;
						// A row whose DataItem is not ISupportSelection adds null to the list.
						items.Add(gridRow);
					}
				}

				if(grid.DataContext is ISupportAdvancedSelection selectionContext2)
				{
					// Shift-click replaces the whole selection with the range and moves focus to
					// the clicked cell.
					selectionContext2.UpdateSelection(items.ToList<object>(), SelectionOperation.NewSelection);
					selectionContext2.CurrentSelectionIndex = (currentFocusRow, currentFocusColumn);
					focus.UpdateFocus(currentFocusRow, currentFocusColumn);
				}
			}
			if (!KeyboardHelpers.IsControlDown() && !KeyboardHelpers.IsShiftDown())
			{
				if (isRowHeader)
				{
					// A second click on the already focused cell starts editing and, for
					// IEditableObject items, calls BeginEdit.
					if (currentFocusRow == focus.CurrentFocusIndex.Item1 && currentFocusColumn == focus.CurrentFocusIndex.Item2)
					{
						if (!hasEditor)
						{
							grid.StartEditing(currentFocusRow, currentFocusColumn);

							if (grid.Rows[currentFocusRow].DataItem is ComponentModel.IEditableObject editable)
							{
								editable.BeginEdit();
							}
						}
					}
					else
					{
						if (hasEditor)
						{
							// A click that belongs to the editor's open popup is left to the
							// editor; any other click commits the edit first.
							if (HandleClickByEditor(grid, e) == true)
							{
								return;
							}

							FinishEditing(grid);

						}

						// Moves focus to the clicked cell and makes its row the only selection.
						// The column is then re-read from the focus just set.
						focus.UpdateFocus(currentFocusRow, currentFocusColumn);

						if (grid.DataContext is ISupportAdvancedSelection selectionContext)
                        {
							selectionContext.CurrentSelectionIndex = (currentFocusRow, currentFocusColumn);
						}
						dirty = true;

						if (grid.DataContext is ISupportAdvancedSelection focusContext)
						{
							var gridRow = grid.Rows[currentFocusRow].DataItem as ISupportSelection;

							if (gridRow is not null)
							{
								focusContext.UpdateSelection([gridRow], SelectionOperation.NewSelection);

								var (row, column) = focus.CurrentFocusIndex;
								focusContext.CurrentSelectionIndex = (currentFocusRow, column ?? 0);
								focus.UpdateFocus(currentFocusRow, column ?? 0);

								// A click on a Button runs the button's command instead of
								// starting an edit.
								if (!isFromButton)
								{
									grid.StartEditing(currentFocusRow, currentFocusColumn);
								}
								else
								{
									if (e.OriginalSource as Button is { } invokedButton)
									{
										invokedButton.Command?.Execute(invokedButton.CommandParameter);
									}
								}
							}
						}
					}
				}

				else if (SelectRow)
				{
					if (hasEditor)
					{
						FinishEditing(grid);
					}

					if (grid.DataContext is ISupportAdvancedSelection focusContext)
					{
						var gridRow = grid.Rows[currentFocusRow].DataItem as ISupportSelection;

						if (gridRow is not null)
						{
							focusContext.UpdateSelection([gridRow], SelectionOperation.NewSelection);

							var (row, column) = focus.CurrentFocusIndex;

							focusContext.CurrentSelectionIndex = (currentFocusRow, column ?? 0);
							focus.UpdateFocus(currentFocusRow, column ?? 0);

						}
					}
				}
			}

			// Only the plain click on a different cell sets dirty, so only that path refreshes the
			// grid.
			if (dirty)
			{
				grid.Refresh();
			}
		}

		/// <summary>
		/// Returns true only when the ContentControl editor holds a "dateEditor" DateTimePicker
		/// whose "dtpPopup" has mouse capture within it, or, with no such picker, a
		/// "domainCodedValueComboBox" whose first Popup is open. The date picker check wins
		/// whenever that picker is present.
		/// </summary>
		private static bool HandleClickByEditor(ProFlexGrid grid, MouseButtonEventArgs e)
        {
			if(grid == null || grid.DataContext is not ISupportAdvancedDataGridFocus focus || !grid.Rows.Any())
            {
				return false;
            }

			if(grid.ActiveEditor != null)
            {
				if(grid.ActiveEditor is ContentControl editorContainer)
                {
					var dtPicker = Utilities.VisualLogicalTreeHelper.FindVisualChildByName<DateTimePicker>(editorContainer, "dateEditor");
                    if (dtPicker != null)
                    {
						var dtPopup = Utilities.VisualLogicalTreeHelper.FindVisualChildByName<Popup>(editorContainer, "dtpPopup");
						return dtPopup?.IsMouseCaptureWithin ?? false;
					}

                    var domainPicker = Utilities.VisualLogicalTreeHelper.FindVisualChildByName<ExtendedComboBox>(editorContainer, "domainCodedValueComboBox");
					if (domainPicker != null)
                    {
                        var popup = Utilities.VisualLogicalTreeHelper.FindVisualChild<Popup>(editorContainer);
						return popup.IsOpen;
                    }
                }
            }

			return false;
        }
	}
}
