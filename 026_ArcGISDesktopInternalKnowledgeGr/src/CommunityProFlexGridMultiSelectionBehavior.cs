/*
 * Drives row selection in a ProFlexGrid from mouse and keyboard input, but only when the grid's
 * DataContext implements ISupportAdvancedSelection. Setting the attached IsEnabled flag hooks four
 * static handlers onto the grid, and clearing it unhooks them. A plain left click records an
 * anchor cell and sets IsDraggingSelection. Mouse moves then replace the selection with every row
 * between the anchor and the hovered row, and mouse up selects the last hovered cell and clears
 * the drag state. Key presses reset that drag state, then handle Ctrl+A, arrow moves with Shift or
 * Ctrl, and Tab, Left and Right navigation. The handlers keep all drag state on the DataContext
 * and none on this static class, so one set of handlers serves every grid.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using C1.WPF.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static class CommunityProFlexGridMultiSelectionBehavior
    {
        /// <summary>
        /// The three mouse handlers return at once when the event starts inside an ItemsControl
        /// whose Tag equals one of these strings, so those embedded lists handle their own clicks
        /// and drags.
        /// </summary>
        private const string EntitySelectionTag = "EntitySelection";
        private const string EntityTypeSelectionTag = "EntityTypeSelection";
        /// <summary>
        /// Defaults to false. WPF calls the change callback only when the value actually changes,
        /// so setting true twice in a row subscribes the handlers once, and setting false on a grid
        /// that was never enabled does nothing.
        /// </summary>
        private static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool),
                typeof(CommunityProFlexGridMultiSelectionBehavior), new PropertyMetadata(false, OnIsEnabledPropertyChanged));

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
            if (dp is ProFlexGrid grid)
            {
                if (e.NewValue is bool isEnabled)
                {
                    if (isEnabled)
                    {
                        // MouseLeftButtonDown is the bubbling event, while the other three are
                        // preview (tunnelling) events that reach the grid before its children.
                        grid.MouseLeftButtonDown += ProFlexGrid_MouseDown;
                        grid.PreviewMouseMove += ProFlexGrid_PreviewMouseMove;
                        grid.PreviewMouseLeftButtonUp += ProFlexGrid_PreviewMouseUp;
                        grid.PreviewKeyDown += ProFlexGrid_PreviewKeyDown;

                        // The focus handling needs a DataContext, so if none is set yet, the
                        // hookup is deferred to the DataContextChanged handler.
                        if (grid.DataContext != null)
                        {
                            ProFlexGridMultiSelectionBehaviorHelpers.HookupFocusHandling(grid);
                        }
                        else
                        {
                            grid.DataContextChanged += ProFlexGridMultiSelectionBehaviorHelpers.HandleDataContextChangedForFocusHandling;
                        }
                    }
                    else
                    {
                        grid.MouseLeftButtonDown -= ProFlexGrid_MouseDown;
                        grid.PreviewMouseMove -= ProFlexGrid_PreviewMouseMove;
                        grid.PreviewMouseLeftButtonUp -= ProFlexGrid_PreviewMouseUp;
                        grid.PreviewKeyDown -= ProFlexGrid_PreviewKeyDown;

                        if (grid.DataContext is ISupportAdvancedSelection selection && selection is ISupportItemHighlighting)
                        {
                            grid.GotFocus -= ProFlexGridMultiSelectionBehaviorHelpers.HandleProFlexGridGotFocus;
                        }
                    }
                }
            }
        }

        private static void ProFlexGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is ProFlexGrid grid)
            {
                if (grid.DataContext is ISupportAdvancedSelection selection)
                {
                    // Any key press ends a pending drag and clears both indices, so a later mouse
                    // move cannot extend an old range without a fresh click.
                    selection.IsDraggingSelection = false;
                    selection.LastSelectionIndex = (null, null);
                    selection.CurrentSelectionIndex = (null, null);

                    // Ctrl+A is consumed and forwarded to SelectAll whether or not ShowAllRecords
                    // is set.
                    if (e.Key == Key.A && KeyboardHelpers.IsControlDown())
                    {
                        e.Handled = true;
                        selection.SelectAll();
                    }
                    else if (e.Key == Key.Down || e.Key == Key.Up)
                    {
                        // Shift+Up/Down extends the selection. The current row's key and the
                        // neighbouring row's key are both added with AddSelection. For example,
                        // with the cursor on row 3, Shift+Up adds rows 3 and 2 and moves the
                        // cursor to row 2.
                        if (KeyboardHelpers.IsShiftDown())
                        {
                            // Handled is set before the bounds check, so at the first or last row
                            // the key is swallowed and nothing moves.
                            e.Handled = true;
                            if (grid.Selection != null && selection.ShowAllRecords)
                            {
                                if (grid.Rows[grid.Selection.Row].DataItem is ISupportSelection item)
                                {
                                    List<Object> selectedItems = new List<object>() { item.Key };
                                    int startRow = grid.Selection.Row;
                                    if (e.Key == Key.Up)
                                    {
                                        startRow--;
                                    }
                                    else
                                    {
                                        startRow++;
                                    }

                                    if (startRow < 0 || startRow >= grid.Rows.Count)
                                    {
                                        return;
                                    }

                                    if (grid.Rows[startRow].DataItem is ISupportSelection startItem)
                                    {
                                        selectedItems.Add(startItem.Key);
                                        selection.UpdateSelection(selectedItems, SelectionOperation.AddSelection);

                                        // Moves the grid cursor to column 0 of the new row, so the
                                        // next arrow press steps on from there.
                                        grid.Selection = new GridCellRange(startRow, 0);
                                        grid.ScrollIntoView(startRow, 0, 8, false);

                                        // The highlight follows the cursor only when an item is
                                        // currently highlighted and the new row's data item
                                        // supports property highlighting. Otherwise the highlight
                                        // stays where it was.
                                        if (grid.DataContext is ISupportItemHighlighting highlighting)
                                        {
                                            if (highlighting.CurrentHighlightedItem is ISupportPropertyHighlighting current)
                                            {
                                                if (grid.Rows[startRow].DataItem is ISupportPropertyHighlighting next)
                                                {
                                                    e.Handled = true;
                                                    ProFlexGridMultiSelectionBehaviorHelpers.HandleHighlightingTransition(highlighting, current, next);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (KeyboardHelpers.IsControlDown())
                        {
                            // Ctrl+Up/Down flips only the neighbouring row with InvertSelection
                            // and leaves the origin row unchanged. For example, Ctrl+Down on row 4
                            // toggles row 5 and moves the cursor there.
                            e.Handled = true;
                            if (grid.Selection != null && selection.ShowAllRecords && grid.Rows[grid.Selection.Row].DataItem is ISupportSelection)
                            {
                                List<Object> selectedItems = new List<object>();
                                int startRow = grid.Selection.Row;
                                if (e.Key == Key.Up)
                                {
                                    startRow--;
                                }
                                else
                                {
                                    startRow++;
                                }

                                if (startRow < 0 || startRow >= grid.Rows.Count)
                                {
                                    return;
                                }

                                if (grid.Rows[startRow].DataItem is ISupportSelection startItem)
                                {
                                    selectedItems.Add(startItem.Key);
                                    selection.UpdateSelection(selectedItems, SelectionOperation.InvertSelection);
                                            
                                    grid.Selection = new GridCellRange(startRow, 0);
                                    grid.ScrollIntoView(startRow, 0, 8, false);

                                    if (grid.DataContext is ISupportItemHighlighting highlighting)
                                    {
                                        if (highlighting.CurrentHighlightedItem is ISupportPropertyHighlighting current)
                                        {
                                            if (grid.Rows[startRow].DataItem is ISupportPropertyHighlighting next)
                                            {
                                                e.Handled = true;
                                                ProFlexGridMultiSelectionBehaviorHelpers.HandleHighlightingTransition(highlighting, current, next);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (!KeyboardHelpers.IsShiftDown() && !KeyboardHelpers.IsControlDown())
                        {
                            // With no modifier, the neighbouring row alone replaces the whole
                            // selection through NewSelection.
                            e.Handled = true;
                            if (grid.Selection != null && selection.ShowAllRecords && grid.Rows[grid.Selection.Row].DataItem is ISupportSelection)
                            {
                                List<Object> selectedItems = new List<object>();
                                int startRow = grid.Selection.Row;
                                if (e.Key == Key.Up)
                                {
                                    startRow--;
                                }
                                else
                                {
                                    startRow++;
                                }

                                if (startRow < 0 || startRow >= grid.Rows.Count)
                                {
                                    return;
                                }

                                if (grid.Rows[startRow].DataItem is ISupportSelection startItem)
                                {
                                    selectedItems.Add(startItem.Key);
                                    selection.UpdateSelection(selectedItems, SelectionOperation.NewSelection);

                                    grid.Selection = new GridCellRange(startRow, 0);
                                    grid.ScrollIntoView(startRow, 0, 8, false);

                                    if (grid.DataContext is ISupportItemHighlighting highlighting)
                                    {
                                        if (highlighting.CurrentHighlightedItem is ISupportPropertyHighlighting current)
                                        {
                                            if (grid.Rows[startRow].DataItem is ISupportPropertyHighlighting next)
                                            {
                                                e.Handled = true;
                                                ProFlexGridMultiSelectionBehaviorHelpers.HandleHighlightingTransition(highlighting, current, next);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (e.Key == Key.Tab)
                    {
                        bool isShiftDown = KeyboardHelpers.IsShiftDown();
                        if (grid.DataContext is ISupportAdvancedSelection n)
                        {
                            e.Handled = true;
                            // Passes true for Tab and false for Shift+Tab.
                            ProFlexGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(grid, n, !isShiftDown);
                        }
                    }
                    else if (e.Key == Key.Left || e.Key == Key.Right)
                    {
                        if (grid.DataContext is ISupportAdvancedSelection n)
                        {
                            e.Handled = true;

                            // Passes true for Right and false for Left.
                            ProFlexGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(grid, n, e.Key == Key.Right);
                        }
                        else
                        {
                            if (grid.ActiveEditor == null)
                            {
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        private static void ProFlexGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Looks up the clicked element's ancestors, which are needed for the filter below.
            ItemsControl sourceParent = VisualLogicalTreeHelper.FindVisualParent<ItemsControl>(e.OriginalSource as DependencyObject);
            ToggleButton sourceToggleButton = VisualLogicalTreeHelper.FindVisualParent<ToggleButton>(e.OriginalSource as DependencyObject);

            // Clicks inside the tagged selection lists, or anywhere inside a ToggleButton, are
            // left to those controls.
            if ((sourceParent?.Tag as string != null && ((sourceParent?.Tag as string == EntitySelectionTag) || (sourceParent?.Tag as string == EntityTypeSelectionTag))) || (sourceToggleButton != null))
            {
                return;
            }

            if (sender is ProFlexGrid grid)
            {
                if (grid.DataContext is ISupportAdvancedSelection selection)
                {
                    // Mouse selection applies only while ShowAllRecords is set, matching the
                    // arrow-key paths.
                    if (selection.ShowAllRecords)
                    {
                        GridHitTestInfo hitTestInfo = grid.HitTest(e);

                        if (hitTestInfo != null && (hitTestInfo.CellType == GridCellType.Cell || hitTestInfo.CellType == GridCellType.RowHeader))
                        {
                            // This test uses the clicked cell's value. The range branches below
                            // instead read the Key from each row's DataItem.
                            if (grid.Cells[hitTestInfo.Row, hitTestInfo.Column] is ISupportSelection item)
                            {
                                // A plain click starts a drag anchored at the clicked cell. A
                                // click with Ctrl or Shift cancels any drag, so moving afterwards
                                // does not rebuild a range.
                                if (!KeyboardHelpers.IsControlDown() && !KeyboardHelpers.IsShiftDown())
                                {
                                    selection.IsDraggingSelection = true;
                                    selection.LastSelectionIndex = (hitTestInfo.Row, hitTestInfo.Column);
                                    selection.CurrentSelectionIndex = (hitTestInfo.Row, hitTestInfo.Column);
                                }
                                else
                                {
                                    selection.IsDraggingSelection = false;
                                    selection.LastSelectionIndex = (null, null);
                                    selection.CurrentSelectionIndex = (null, null);
                                }

                                SelectionOperation operation = SelectionOperation.NewSelection;
                                List<Object> selectedItems = new List<object>();
                                if (KeyboardHelpers.IsControlDown())
                                {
                                    selectedItems.Add(item.Key);
                                    // Ctrl+click toggles the clicked item: it removes the item
                                    // when it is already selected and adds it otherwise.
                                    if (item.IsSelected)
                                    {
                                        operation = SelectionOperation.ClearSelection;
                                    }
                                    else
                                    {
                                        operation = SelectionOperation.AddSelection;
                                    }
                                    grid.Select(hitTestInfo.Row, hitTestInfo.Column, true);
                                }
                                else if (KeyboardHelpers.IsShiftDown())
                                {
                                    // Shift+click selects every row from the current cursor row to
                                    // the clicked row, inclusive. The operation stays
                                    // NewSelection, so the range replaces the selection. For
                                    // example, with the cursor on row 5, clicking row 2 yields the
                                    // keys of rows 2, 3, 4 and 5. With no cursor, only the clicked
                                    // item is selected.
                                    if (grid.Selection != null)
                                    {
                                        int startIndex = grid.Selection.Row;
                                        int endIndex = hitTestInfo.Row;

                                        int minIndex = Math.Min(startIndex, endIndex);
                                        int maxIndex = Math.Max(startIndex, endIndex);

                                        selectedItems.AddRange(grid.Rows.Where(r => r.Index >= minIndex && r.Index <= maxIndex).Select(r => (r.DataItem as ISupportSelection).Key));
                                    }
                                    else
                                    {
                                        selectedItems.Add(item.Key);
                                    }

                                    // The cursor moves only after grid.Selection.Row has been read
                                    // above, so the range is anchored on the old cursor. Selecting
                                    // first would shrink the range to the clicked row alone.
                                    grid.Select(hitTestInfo.Row, hitTestInfo.Column, true);
                                }
                                else
                                {
                                    selectedItems.Add(item.Key);
                                    grid.Select(hitTestInfo.Row, hitTestInfo.Column, true);
                                }

                                // Every click ends in exactly one UpdateSelection call, using the
                                // operation chosen above.
                                selection.UpdateSelection(selectedItems, operation);
                            }
                        }
                    }
                }
            }
        }

        private static void ProFlexGrid_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Applies the same filter as the mouse-down handler, so drags over the tagged lists or
            // toggle buttons are ignored.
            ItemsControl sourceParent = VisualLogicalTreeHelper.FindVisualParent<ItemsControl>(e.OriginalSource as DependencyObject);
            ToggleButton sourceToggleButton = VisualLogicalTreeHelper.FindVisualParent<ToggleButton>(e.OriginalSource as DependencyObject);

            if ((sourceParent?.Tag as string != null && ((sourceParent?.Tag as string == EntitySelectionTag) || (sourceParent?.Tag as string == EntityTypeSelectionTag))) || (sourceToggleButton != null))
            {
                return;
            }

            if (sender is ProFlexGrid grid)
            {
                if (grid.DataContext is ISupportAdvancedSelection selection)
                {
                    // Moves count only during a drag started by a plain click, since
                    // IsDraggingSelection is set only there.
                    if (selection.ShowAllRecords && selection.IsDraggingSelection)
                    {
                        GridHitTestInfo hitTestInfo = grid.HitTest(e);

                        if (hitTestInfo != null && (hitTestInfo.CellType == GridCellType.Cell || hitTestInfo.CellType == GridCellType.RowHeader))
                        {
                            if (grid.Cells[hitTestInfo.Row, hitTestInfo.Column] is ISupportSelection itemToSelect)
                            {
                                List<Object> selectedItems = new List<object>();

                                // Records the hovered cell so that mouse up can select it again.
                                selection.CurrentSelectionIndex = (hitTestInfo.Row, hitTestInfo.Column);
                                grid.Select(hitTestInfo.Row, hitTestInfo.Column, true);

                                if (selection.LastSelectionIndex.RowIndex != null || selection.LastSelectionIndex.ColumnIndex != null)
                                {
                                    // The range runs from the anchor row to the hovered row in
                                    // either direction. Each move replaces the selection, so the
                                    // range can also shrink. For example, anchor 4 and hover 7
                                    // select rows 4 to 7; moving back to row 5 leaves rows 4 and
                                    // 5.
                                    int startIndex = Math.Min(selection.LastSelectionIndex.RowIndex.Value, hitTestInfo.Row);
                                    int endIndex = Math.Max(selection.LastSelectionIndex.RowIndex.Value, hitTestInfo.Row);
                                    selectedItems.AddRange(grid.Rows.Where(r => r.Index >= startIndex && r.Index <= endIndex).Select(r => (r.DataItem as ISupportSelection).Key));

                                    selection.UpdateSelection(selectedItems, SelectionOperation.NewSelection);
                                }
                            }
                        }
                    }
                }
            }
        }

        private static void ProFlexGrid_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            ItemsControl sourceParent = VisualLogicalTreeHelper.FindVisualParent<ItemsControl>(e.OriginalSource as DependencyObject);
            ToggleButton sourceToggleButton = VisualLogicalTreeHelper.FindVisualParent<ToggleButton>(e.OriginalSource as DependencyObject);

            if ((sourceParent?.Tag as string != null && ((sourceParent?.Tag as string == EntitySelectionTag) || (sourceParent?.Tag as string == EntityTypeSelectionTag))) || (sourceToggleButton != null))
            {
                return;
            }

            if (sender is ProFlexGrid grid)
            {
                if (grid.DataContext is ISupportAdvancedSelection selection)
                {
                    // Selects the last hovered cell again after a drag, so later Shift-click or
                    // Shift-arrow ranges start from it.
                    if (selection.CurrentSelectionIndex.RowIndex != null || selection.CurrentSelectionIndex.ColumnIndex != null)
                    {
                        grid.Select(selection.CurrentSelectionIndex.RowIndex.Value, selection.CurrentSelectionIndex.ColumnIndex.Value, true);
                    }

                    // Clears the drag state on every left-button release, even when no drag was in
                    // progress.
                    selection.IsDraggingSelection = false;
                    selection.LastSelectionIndex = (null, null);
                    selection.CurrentSelectionIndex = (null, null);
                }
            }
        }
    }
}
