/*
 * Moves keyboard-driven property highlighting across the rows of a ProFlexGrid and keeps the view
 * model's selection in step with it. Once a grid receives a data context, focus handling is wired,
 * but only if that context supports both advanced selection and item highlighting. Tabbing into
 * the grid then selects and highlights the first row, or the last row with Shift+Tab.
 * HandleItemSelectionAndHighlighting first lets the selected row move its own highlight; when the
 * row cannot move it, selection steps to the next or previous row, or focus leaves the grid at
 * either end. The view model's selection and CurrentHighlightedItem are the state these methods
 * share.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Helper class that is designed to be used by the ProFlexGridMultiSelectionBehavior.
    /// </summary>
    internal static class ProFlexGridMultiSelectionBehaviorHelpers
    {
        /// <summary>
        /// Meant to be subscribed to DataContextChanged. It removes itself once a non-null data
        /// context arrives, so focus handling is hooked once per subscription. A null context
        /// leaves the subscription in place for a later change.
        /// </summary>
        internal static void HandleDataContextChangedForFocusHandling(object sender, DependencyPropertyChangedEventArgs e)
        {
            var grid = sender as ProFlexGrid;
            if (grid != null && grid.DataContext != null)
            {
                // only handle it once
                grid.DataContextChanged -= HandleDataContextChangedForFocusHandling;
                HookupFocusHandling(grid);
            }
        }

        /// <summary>
        /// GotFocus is wired only when the context implements ISupportAdvancedSelection and
        /// ISupportItemHighlighting. Calling this again adds the handler a second time.
        /// </summary>
        internal static void HookupFocusHandling(ProFlexGrid proFlexGrid)
        {
            var viewModel = proFlexGrid.DataContext as ISupportAdvancedSelection;
            if (viewModel != null && viewModel is ISupportItemHighlighting)
            {
                proFlexGrid.GotFocus += HandleProFlexGridGotFocus;
            }
        }

        /// <summary>
        /// Does nothing unless the view model shows all records and the grid has a selection. The
        /// row index comes from Selection.Row, and moveForward picks the direction for both the
        /// in-row move and the row step.
        /// </summary>
        internal static void HandleItemSelectionAndHighlighting(ProFlexGrid dataGrid, ISupportAdvancedSelection viewModel, bool moveForward)
        {
            if (viewModel != null && dataGrid.Selection != null && viewModel.ShowAllRecords)
            {
                var rowViewModel = dataGrid.Rows[dataGrid.Selection.Row].DataItem as ISupportPropertyHighlighting;
                if (rowViewModel != null)
                {
                    bool notMoved = false;
                    if (moveForward)
                        notMoved = !rowViewModel.MoveHighlightingForward();
                    else
                        notMoved = !rowViewModel.MoveHighlightingBackward();

                    if (notMoved)
                    {
                        // we need to move to another row
                        var itemsToSelect = new List<object>();
                        // Example: with 5 rows and row 4 selected, moving forward gives nextRow 5,
                        // so no row is selected and focus leaves the grid below. Moving backward
                        // from row 0 gives -1 and sends focus to the previous control.
                        int nextRow = dataGrid.Selection.Row;
                        if (moveForward)
                            nextRow++;
                        else
                            nextRow--;

                        if (nextRow >= 0 && nextRow < dataGrid.Rows.Count)
                        {
                            var newViewModel = dataGrid.Rows[nextRow].DataItem as ISupportSelection;
                            if (newViewModel != null)
                            {
                                itemsToSelect.Add(newViewModel.Key);
                                // The view model's selection is replaced first, then the grid
                                // selection is set to column 0 of the new row and scrolled into
                                // view, so both agree on one row.
                                viewModel.UpdateSelection(itemsToSelect, SelectionOperation.NewSelection);

                                dataGrid.Selection = new C1.WPF.Grid.GridCellRange(nextRow, 0);
                                dataGrid.ScrollIntoView(nextRow, 0);

                                var isih = viewModel as ISupportItemHighlighting;
                                if (isih != null)
                                {
                                    var ipsh = newViewModel as ISupportPropertyHighlighting;
                                    if (ipsh != null)
                                    {
                                        // The new row becomes the highlighted item, and its
                                        // highlight is moved once in the same direction as the
                                        // step.
                                        isih.CurrentHighlightedItem = ipsh;
                                        if (moveForward)
                                            ipsh.MoveHighlightingForward();
                                        else
                                            ipsh.MoveHighlightingBackward();
                                    }
                                }
                            }
                        }

                        // Tab navigation is set to None while MoveFocus runs so the request leaves
                        // the grid instead of landing on another cell, then it is restored.
                        // Clearing CurrentHighlightedItem ends highlighting once focus is outside.
                        if (nextRow == dataGrid.Rows.Count)
                        {
                            // we need to move focus to next control in the window
                            KeyboardNavigation.SetTabNavigation(dataGrid, KeyboardNavigationMode.None);
                            dataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            KeyboardNavigation.SetTabNavigation(dataGrid, KeyboardNavigationMode.Continue);

                            var isih = viewModel as ISupportItemHighlighting;
                            if (isih != null)
                                isih.CurrentHighlightedItem = null;
                        }
                        else if (nextRow < 0)
                        {
                            // we need to move focus to the previous control in hte window
                            KeyboardNavigation.SetTabNavigation(dataGrid, KeyboardNavigationMode.None);
                            dataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                            KeyboardNavigation.SetTabNavigation(dataGrid, KeyboardNavigationMode.Continue);

                            var isih = viewModel as ISupportItemHighlighting;
                            if (isih != null)
                                isih.CurrentHighlightedItem = null;
                        }
                    }
                    else
                    {
                        // The highlight moved inside the same row, so that row stays the current
                        // highlighted item.
                        var isih = viewModel as ISupportItemHighlighting;
                        if (isih != null)
                            isih.CurrentHighlightedItem = rowViewModel;
                    }
                }
            }
        }

        /// <summary>
        /// Requires all three arguments to be non-null. The new item copies the current item's
        /// highlight state before it becomes current.
        /// </summary>
        internal static void HandleHighlightingTransition(ISupportItemHighlighting itemHighlighter, ISupportPropertyHighlighting currentPropertyHighlighter, ISupportPropertyHighlighting newPropertyHighlighter)
        {
            if (itemHighlighter != null && currentPropertyHighlighter != null && newPropertyHighlighter != null)
            {
                newPropertyHighlighter.SynchronizeHighlighting(currentPropertyHighlighter);
                itemHighlighter.CurrentHighlightedItem = newPropertyHighlighter;
            }
        }

        internal static void HandleProFlexGridGotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            var proFlexGrid = sender as ProFlexGrid;
            // Always update the current selection when the device is a keyboard and when using the tab key
            if (proFlexGrid != null && InputManager.Current.MostRecentInputDevice is KeyboardDevice)
            {
                var viewModel = proFlexGrid.DataContext as ISupportAdvancedSelection;
                // Selection is reset only when focus arrives by keyboard with Tab held and the
                // grid has rows; other focus changes keep the existing selection.
                if (viewModel != null && Keyboard.IsKeyDown(Key.Tab) && proFlexGrid.Rows.Count > 0)
                {
                    bool focusingFromShiftTab = KeyboardHelpers.IsShiftDown();
                    var itemsToSelect = new List<object>();
                    // When the key down is shiftTab, we want to update the selection with the last row in the grid.
                    // Otherwise we want to use the first row.
                    int row = 0;
                    // Example: with 3 rows, Shift+Tab selects row 2 and plain Tab selects row 0.
                    if (!focusingFromShiftTab)
                        row = 0;
                    else
                        row = proFlexGrid.Rows.Count - 1;

                    var newViewModel = proFlexGrid.Rows[row].DataItem as ISupportSelection;
                    if (newViewModel != null)
                    {
                        itemsToSelect.Add(newViewModel.Key);
                        viewModel.UpdateSelection(itemsToSelect, SelectionOperation.NewSelection);

                        proFlexGrid.Selection = new C1.WPF.Grid.GridCellRange(row, 0);
                        proFlexGrid.ScrollIntoView(row, 0);

                        var isih = proFlexGrid.DataContext as ISupportItemHighlighting;
                        if (isih != null)
                        {
                            var ipsh = newViewModel as ISupportPropertyHighlighting;
                            if (ipsh != null)
                            {
                                isih.CurrentHighlightedItem = ipsh;
                                // The highlight moves forward for Tab and backward for Shift+Tab,
                                // matching the direction focus came from.
                                if (!focusingFromShiftTab)
                                    ipsh.MoveHighlightingForward();
                                else
                                    ipsh.MoveHighlightingBackward();
                            }
                        }
                    }
                }
            }
        }
    }
}
