/*
 * Attached behavior that, when switched on for a DataGrid, drives row selection through a view
 * model implementing ISupportAdvancedSelection instead of the grid's own selection. Mouse down
 * handles plain, Ctrl and Shift clicks and, for a plain click, records an anchor cell and starts a
 * drag. Mouse move while dragging reselects the row range from that anchor to the pointer, and
 * mouse up makes the pointer row current and clears the drag state. Key handling moves
 * CurrentRowIndex with the arrows, pages with Page Up/Down and passes Tab, Left and Right to the
 * helpers. Each change is sent as a list of item keys plus a SelectionOperation to
 * UpdateSelection, and the handlers share IsDraggingSelection, LastSelectionIndex,
 * CurrentSelectionIndex and CurrentRowIndex on the view model.
 */
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using System.Windows.Threading;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal static class DataGridMultiSelectionBehavior
	{
		#region IsEnabled Property
		/// <summary>
		/// Defaults to false, and the callback runs only when the value changes, so a true-to-false
		/// change unwires exactly the four handlers that a false-to-true change wired.
		/// </summary>
		static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
		  "IsEnabled", typeof(bool), typeof(DataGridMultiSelectionBehavior),
		  new PropertyMetadata(false, OnIsEnabledPropertyChanged));

		internal static void SetIsEnabled(DependencyObject dp, bool value)
		{
			dp.SetValue(IsEnabledProperty, value);
		}
		internal static bool GetIsEnabled(DependencyObject dp)
		{
			return (bool)dp.GetValue(IsEnabledProperty);
		}

		private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
		{
			var dataGrid = dp as DataGrid;

			if (dataGrid == null)
				return;

			if (e.NewValue is bool && (bool)e.NewValue == true)
			{
				dataGrid.PreviewMouseLeftButtonDown += DataGrid_PreviewMouseDown;
				dataGrid.PreviewMouseMove += DataGrid_PreviewMouseMove;
				dataGrid.PreviewMouseLeftButtonUp += DataGrid_PreviewMouseUp;
				dataGrid.PreviewKeyDown += DataGrid_PreviewKeyDown;

				// Focus handling needs the view model, so if DataContext is not set yet the hookup
				// waits for DataContextChanged.
				if (dataGrid.DataContext != null)
				{
					DataGridMultiSelectionBehaviorHelpers.HookupFocusHandling(dataGrid);
				}
				else
				{
					dataGrid.DataContextChanged += DataGridMultiSelectionBehaviorHelpers.HandleDataContextChangedForFocusHandling;
				}
			}
			else
			{
				dataGrid.PreviewMouseLeftButtonDown -= DataGrid_PreviewMouseDown;
				dataGrid.PreviewMouseMove -= DataGrid_PreviewMouseMove;
				dataGrid.PreviewMouseLeftButtonUp -= DataGrid_PreviewMouseUp;
				dataGrid.PreviewKeyDown -= DataGrid_PreviewKeyDown;

				// GotFocus is unhooked only when the view model implements both selection and
				// highlighting interfaces.
				if (dataGrid.DataContext is ISupportAdvancedSelection viewModel && viewModel is ISupportItemHighlighting)
				{
					dataGrid.GotFocus -= DataGridMultiSelectionBehaviorHelpers.HandleDataGridGotFocus;
				}
			}
		}
		#endregion
	
		private static void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (sender is DataGrid datagrid && datagrid.DataContext is ISupportAdvancedSelection viewModel)
			{
				List<object> allItems = viewModel.AllItems;

				// Any key press cancels a mouse drag in progress and forgets its anchor and
				// pointer cells before the key itself is handled.
				viewModel.IsDraggingSelection = false;
				viewModel.LastSelectionIndex = (null, null);
				viewModel.CurrentSelectionIndex = (null, null);

				if (e.Key == Key.A && KeyboardHelpers.IsControlDown())
				{
					e.Handled = true;
					viewModel.SelectAll();
					return;
				}

				// Shift+Arrow keys for range selection
				if ((e.Key == Key.Up || e.Key == Key.Down) && KeyboardHelpers.IsShiftDown())
				{
					e.Handled = true;
					// The key is marked handled even when this guard fails, so Shift+Up/Down never
					// reaches the grid's default handling. The index is moved before the second
					// bounds check and is not restored, so Shift+Up on row 0 leaves
					// CurrentRowIndex at -1 and later arrow presses fail this guard.
					if (viewModel.CurrentRowIndex >= 0 && viewModel.CurrentRowIndex < allItems.Count && viewModel.ShowAllRecords && allItems[viewModel.CurrentRowIndex] is ISupportSelection current)
					{
						// Both the row being left and the row entered are added with AddSelection,
						// so the range only grows: going down from 3 to 5 adds rows 3, 4 and 5,
						// and then going back up adds nothing.
						List<object> keysToSelect = new List<object> { current.Key };
						// Move the row index up or down based on the key
						if (e.Key == Key.Up)
						{
							viewModel.CurrentRowIndex--;
						}
						else
						{
							viewModel.CurrentRowIndex++;
						}

						if (viewModel.CurrentRowIndex >= 0 && viewModel.CurrentRowIndex < allItems.Count && allItems[viewModel.CurrentRowIndex] is ISupportSelection newCurrent)
						{
							keysToSelect.Add(newCurrent.Key);

							viewModel.UpdateSelection(keysToSelect, SelectionOperation.AddSelection);

							// Scroll the new current selection into view
							datagrid.ScrollIntoView(newCurrent);

							// The highlight moves only when the old highlighted item and the new
							// row both support property highlighting; otherwise the highlight
							// stays where it was.
							if (datagrid.DataContext is ISupportItemHighlighting viewModelWithHighlighting &&
								viewModelWithHighlighting.CurrentHighlightedItem is ISupportPropertyHighlighting oldProperty &&
								allItems[viewModel.CurrentRowIndex] is ISupportPropertyHighlighting newProperty)
							{
								e.Handled = true;
								DataGridMultiSelectionBehaviorHelpers.HandleHighlightingTransition(
									viewModelWithHighlighting,
									oldProperty,
									newProperty
								);
							}
						}
					}
					// Returning here keeps the plain-arrow branch below from acting on the same
					// key press.
					return;
				}

				// Ctrl+Up/Down Arrow keys for inverse single selection
				if ((e.Key == Key.Up || e.Key == Key.Down) && KeyboardHelpers.IsControlDown())
				{
					e.Handled = true;
					if (viewModel.CurrentRowIndex >= 0 && viewModel.CurrentRowIndex < allItems.Count && viewModel.ShowAllRecords && allItems[viewModel.CurrentRowIndex] is ISupportSelection currentSelection)
					{

						List<object> keysToInverse = new List<object> { };

						// Move the row index up or down based on the key
						if (e.Key == Key.Up)
						{
							viewModel.CurrentRowIndex--;
						}
						else
						{
							viewModel.CurrentRowIndex++;
						}

						if (viewModel.CurrentRowIndex >= 0 && viewModel.CurrentRowIndex < allItems.Count && allItems[viewModel.CurrentRowIndex] is ISupportSelection newCurrentSelection)
						{
							keysToInverse.Add(newCurrentSelection.Key);

							// Only the destination row's key is passed with InvertSelection; the
							// row being left is not included.
							viewModel.UpdateSelection(keysToInverse, SelectionOperation.InvertSelection);

							// Scroll the new current selection into view
							datagrid.ScrollIntoView(newCurrentSelection);

							if (datagrid.DataContext is ISupportItemHighlighting viewModelWithHighlighting &&
								viewModelWithHighlighting.CurrentHighlightedItem is ISupportPropertyHighlighting oldProperty &&
								allItems[viewModel.CurrentRowIndex] is ISupportPropertyHighlighting newProperty)
							{
								e.Handled = true;
								DataGridMultiSelectionBehaviorHelpers.HandleHighlightingTransition(
									viewModelWithHighlighting,
									oldProperty,
									newProperty
								);
							}
						}
					}

				}

				// Normal Up/Down Arrow keys for single selection
				if ((e.Key == Key.Up || e.Key == Key.Down) && (!KeyboardHelpers.IsShiftDown() && !KeyboardHelpers.IsControlDown()))
				{
					// Neither modifier is down here, so this branch never runs for a press already
					// handled by the Ctrl branch above, which has no return.
					e.Handled = true;
					if (viewModel.CurrentRowIndex >= 0 && viewModel.CurrentRowIndex < allItems.Count && viewModel.ShowAllRecords && allItems[viewModel.CurrentRowIndex] is ISupportSelection currentSelection)
					{
						List<object> newSelection = new List<object> { };

						// Move the row index up or down based on the key
						if (e.Key == Key.Up)
						{
							viewModel.CurrentRowIndex--;
						}
						else
						{
							viewModel.CurrentRowIndex++;
						}

						if (viewModel.CurrentRowIndex >= 0 && viewModel.CurrentRowIndex < allItems.Count && allItems[viewModel.CurrentRowIndex] is ISupportSelection newCurrentSelection)
						{
							newSelection.Add(newCurrentSelection.Key);

							// NewSelection with a single key makes the destination row the whole
							// selection, as in a plain arrow move.
							viewModel.UpdateSelection(newSelection, SelectionOperation.NewSelection);

							// Scroll the new current selection into view
							datagrid.ScrollIntoView(newCurrentSelection);

							if (datagrid.DataContext is ISupportItemHighlighting viewModelWithHighlighting &&
								viewModelWithHighlighting.CurrentHighlightedItem is ISupportPropertyHighlighting oldProperty &&
								allItems[viewModel.CurrentRowIndex] is ISupportPropertyHighlighting newProperty)
							{
								e.Handled = true;
								DataGridMultiSelectionBehaviorHelpers.HandleHighlightingTransition(
									viewModelWithHighlighting,
									oldProperty,
									newProperty
								);
							}
						}
					}

				}

				// Handle Tab key
				if (e.Key == Key.Tab && KeyboardNavigation.GetTabNavigation(datagrid) == KeyboardNavigationMode.Cycle)
				{
					bool isShiftTab = KeyboardHelpers.IsShiftDown();
					if (datagrid.DataContext is ISupportAdvancedSelection dataGridViewModel)
					{
						e.Handled = true;
						DataGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(datagrid, dataGridViewModel, !isShiftTab);
					}
				}
				// Handle Left and Right Key
				else if (e.Key == Key.Left || e.Key == Key.Right)
				{ 
					// Left and Right are always marked handled, so the grid never moves between
					// cells on its own.
					if (datagrid.DataContext is ISupportAdvancedSelection dataGridViewModel)
					{
						e.Handled = true;
						DataGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(datagrid, dataGridViewModel, e.Key == Key.Right);
					}
					else
					{
						e.Handled = true;
					}
                }
				// Handle Page Up
				else if (e.Key == Key.PageUp)
				{
					// If no ScrollViewer is found, Page Up is not marked handled and falls through
					// to the grid's default handling.
					ScrollViewer scrollViewer = datagrid.FindVisualChild<ScrollViewer>();
					if (scrollViewer != null)
					{
						scrollViewer.PageUp();

						// The visible rows are read in a callback at Loaded priority so that the
						// query runs after the scroll has been laid out, not on the pre-scroll
						// viewport.
						datagrid.Dispatcher.BeginInvoke(() =>
						{
							if (datagrid.DataContext is ISupportAdvancedSelection dataGridViewModel)
							{
								var visibleItems = datagrid.GetVisibleItems();
								if (visibleItems.Count > 0)
								{
									// After Page Up the first visible row becomes the new current
									// row. IndexOf returns -1 if that row is not in AllItems, and
									// no range is then selected.
									int anchorIndex = dataGridViewModel.AllItems.IndexOf(visibleItems[0]);
									if (anchorIndex >= 0 && KeyboardHelpers.IsShiftDown())
									{
										List<object> keysToUpdate = new();

										// With no current row, the range runs from the anchor to
										// the last item and replaces the selection. Otherwise it
										// runs to the current row and is added: anchor 10 and
										// current row 30 add rows 10 to 30.
										SelectionOperation operation = SelectionOperation.NewSelection;
										int rangeEnd = dataGridViewModel.AllItems.Count - 1;
										if (dataGridViewModel.CurrentRowIndex >= 0) { 
											operation = SelectionOperation.AddSelection;
											rangeEnd = Math.Min(dataGridViewModel.CurrentRowIndex, rangeEnd);
										}

										// The range end is exclusive, hence the +1 so both the
										// anchor and rangeEnd rows are included.
										keysToUpdate.AddRange(
											dataGridViewModel
											.AllItems[Math.Min(anchorIndex, rangeEnd)..(Math.Max(anchorIndex, rangeEnd) + 1)]
											.OfType<ISupportSelection>()
											.Select(s => s.Key)
										);

										if (keysToUpdate.Any())
										{
											viewModel.UpdateSelection(keysToUpdate, operation);
										}
									}
									// The first visible row becomes current whether or not Shift
									// is held, and -1 is stored if that row is not in AllItems.
									dataGridViewModel.CurrentRowIndex = anchorIndex;
								}
							}
						}, DispatcherPriority.Loaded);
					}
				}
				// Handle Page Down
				else if (e.Key == Key.PageDown)
				{
					ScrollViewer scrollViewer = datagrid.FindVisualChild<ScrollViewer>();
					if (scrollViewer != null)
					{
						scrollViewer.PageDown();

						datagrid.Dispatcher.BeginInvoke(() =>
						{
							if (datagrid.DataContext is ISupportAdvancedSelection dataGridViewModel)
							{
								var visibleItems = datagrid.GetVisibleItems();
								if (visibleItems.Count > 0)
								{
									// Page Down anchors on the last visible row, so the range runs
									// from the current row, or from 0 when there is none, down to
									// it: current row 5 and anchor 40 add rows 5 to 40.
									int anchorIndex = dataGridViewModel.AllItems.IndexOf(visibleItems[^1]);
									if (anchorIndex >= 0 && KeyboardHelpers.IsShiftDown())
									{
										List<object> keysToUpdate = new();

										SelectionOperation operation = SelectionOperation.NewSelection;
										int rangeStart = 0;
										if (dataGridViewModel.CurrentRowIndex >= 0)
										{
											operation = SelectionOperation.AddSelection;
											rangeStart = Math.Min(dataGridViewModel.CurrentRowIndex, dataGridViewModel.AllItems.Count - 1);
										}

										keysToUpdate.AddRange(
											dataGridViewModel
											.AllItems[Math.Min(rangeStart, anchorIndex)..(Math.Max(rangeStart, anchorIndex) + 1)]
											.OfType<ISupportSelection>()
											.Select(s => s.Key)
										);

										if (keysToUpdate.Any())
										{
											viewModel.UpdateSelection(keysToUpdate, operation);
										}
									}
									dataGridViewModel.CurrentRowIndex = anchorIndex;
								}
							}

						}, DispatcherPriority.Loaded);
					}
				}
			}

		}
		/// <summary>
		/// Clicks are handled only when ShowAllRecords is true, which matches the guard on every
		/// arrow-key branch.
		/// </summary>
		private static void DataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (sender is DataGrid dataGrid && dataGrid.DataContext is ISupportAdvancedSelection viewModel && viewModel.ShowAllRecords)
			{
				// Focus is taken first so the following key presses reach the PreviewKeyDown
				// handler.
				dataGrid.Focus();
				object? item = null;
				int rowIndex = 0, columnIndex = 0;
				// Range selection filters these records by their Index values, not by their
				// positions in AllItems.
				var records = viewModel.AllItems.OfType<ISupportItemIndex>().ToList();

				// A click on a row header selects the whole row and leaves columnIndex at 0. A
				// click that hits neither a header nor a cell leaves item null, so the event is
				// not handled and the grid processes it normally.
				var rowHeader = (e.OriginalSource as DependencyObject).FindVisualParent<DataGridRowHeader>();
				if (rowHeader is not null)
				{
					var clickedRow = rowHeader.FindVisualParent<DataGridRow>();
					if (clickedRow is not null)
					{
						item = rowHeader.DataContext;
						if (item is ISupportItemIndex rowItem)
						{
							// Index is treated as one-based, so Index 7 gives row 6, the same
							// scale as CurrentRowIndex.
							rowIndex = rowItem.Index - 1;
						}
					}
				}
				else
				{
					var clickedCell = (e.OriginalSource as DependencyObject).FindVisualParent<DataGridCell>();
					if (clickedCell is not null)
					{
						item = clickedCell.DataContext;
						columnIndex = clickedCell.Column.DisplayIndex;
						if (item is ISupportItemIndex cellItem)
						{
							rowIndex = cellItem.Index - 1;
						}
					}
				}

				if (item is ISupportSelection clickedItem)
				{
					e.Handled = true;

					// Only a plain click starts a drag; its anchor and pointer both start at the
					// clicked cell.
					if (!KeyboardHelpers.IsControlDown() && !KeyboardHelpers.IsShiftDown())
					{
						viewModel.IsDraggingSelection = true;
						viewModel.LastSelectionIndex = (rowIndex, columnIndex);
						viewModel.CurrentSelectionIndex = (rowIndex, columnIndex);
					}
					else
					{
						viewModel.IsDraggingSelection = false;
						viewModel.LastSelectionIndex = (null, null);
						viewModel.CurrentSelectionIndex = (null, null);
					}

					SelectionOperation operation = SelectionOperation.NewSelection;
					var keysToUpdate = new List<object>();

					if (KeyboardHelpers.IsControlDown())
					{

						keysToUpdate.Add(clickedItem.Key);
						// Ctrl-click toggles the clicked row on its own and makes it current.
						operation = clickedItem.IsSelected ? SelectionOperation.RemoveSelection : SelectionOperation.AddSelection;
						viewModel.CurrentRowIndex = rowIndex;
					}
					else if (KeyboardHelpers.IsShiftDown())
					{
						// Shift-click keeps NewSelection, so the range replaces the selection:
						// current row 2 and a click on row 5 select rows 2 to 5. With no current
						// row only the clicked row is selected.
						if (viewModel.CurrentRowIndex >= 0)
						{
							var startIndex = viewModel.CurrentRowIndex;
							var endIndex = rowIndex;
							int minIndex = Math.Min(startIndex, endIndex);
							int maxIndex = Math.Max(startIndex, endIndex);

							// Select items between startIndex and endIndex
							keysToUpdate.AddRange(
								records.Where(c => c.Index - 1 >= minIndex && c.Index - 1 <= maxIndex)
								.Select(r => ((ISupportSelection)r).Key)
							);
						}
						else
						{
							if (viewModel.CurrentRowIndex < 0 && clickedItem != null)
							{
								keysToUpdate.Add(clickedItem.Key);
							}
						}
						// Update current index row
						viewModel.CurrentRowIndex = rowIndex;
					}
					else
					{
						keysToUpdate.Add(clickedItem.Key);
						// Update current index row
						viewModel.CurrentRowIndex = rowIndex;
					}
					if (keysToUpdate.Any())
					{
						viewModel.UpdateSelection(keysToUpdate, operation);
					}
				}
			}
		}

		private static void DataGrid_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			// Moves are ignored unless a plain click started a drag that no key press or mouse up
			// has ended.
			if (sender is DataGrid dataGrid && dataGrid.DataContext is ISupportAdvancedSelection viewModel && viewModel.ShowAllRecords && viewModel.IsDraggingSelection)
			{
				object? item = null;
				int rowIndex = 0;
				int columnIndex = 0;
				var records = viewModel.AllItems.OfType<ISupportItemIndex>().ToList();

				var rowHeader = (e.OriginalSource as DependencyObject).FindVisualParent<DataGridRowHeader>();
				if (rowHeader is not null)
				{
					var clickedRow = rowHeader.FindVisualParent<DataGridRow>();
					if (clickedRow is not null)
					{
						item = rowHeader.DataContext;
						if (item is ISupportItemIndex rowItem)
						{
							rowIndex = rowItem.Index - 1;
						}
					}
				}
				else
				{
					var clickedCell = (e.OriginalSource as DependencyObject).FindVisualParent<DataGridCell>();
					if (clickedCell is not null)
					{
						item = clickedCell.DataContext;
						columnIndex = clickedCell.Column.DisplayIndex;
						if (item is ISupportItemIndex cellItem)
						{
							rowIndex = cellItem.Index - 1;
						}
					}
				}

				// Nothing happens until the pointer enters a row other than the current one, so
				// moving within a row or across columns sends no update.
				if (item is ISupportSelection && viewModel.CurrentRowIndex != rowIndex)
				{
					viewModel.CurrentSelectionIndex = (rowIndex, columnIndex);
					viewModel.CurrentRowIndex = rowIndex;

					var keysToSelect = new List<object>();
					var (lastRow, lastColumn) = viewModel.LastSelectionIndex;

					if (lastRow != null || lastColumn != null)
					{
						// Only rows
						int startIndex = Math.Min(lastRow.Value, rowIndex);
						int endIndex = Math.Max(lastRow.Value, rowIndex);
						keysToSelect.AddRange(
							records.Where(c => c.Index - 1 >= startIndex && c.Index - 1 <= endIndex)
							.Select(r => ((ISupportSelection)r).Key)
						);


						// The range is re-sent with NewSelection on each row change, so dragging
						// from row 3 to 7 selects rows 3 to 7 and then moving back to 5 shrinks
						// the selection to rows 3 to 5.
						viewModel.UpdateSelection(keysToSelect, SelectionOperation.NewSelection);
					}
				}
			}
		}

		/// <summary>
		/// Unlike the other mouse handlers, this does not check ShowAllRecords, so drag state is
		/// cleared on every release.
		/// </summary>
		private static void DataGrid_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (sender is DataGrid dataGrid && dataGrid.DataContext is ISupportAdvancedSelection viewModel)
			{
				var (row, column) = viewModel.CurrentSelectionIndex;

				// After a Ctrl or Shift click the pointer cell is already cleared, so
				// CurrentRowIndex keeps the value set on mouse down.
				if (row != null || column != null)
				{ 
					viewModel.CurrentRowIndex = row.Value;
				}

				viewModel.IsDraggingSelection = false;
				viewModel.LastSelectionIndex = (null, null);
				viewModel.CurrentSelectionIndex = (null, null);
			}
		}
	}
}
