/*
 * Tab and Shift+Tab navigation for a data grid whose view model supports both row selection and
 * per-item property highlighting. A one-shot DataContext handler waits until the grid has a data
 * context. It then subscribes to GotFocus, but only when the view model implements both selection
 * and highlighting interfaces. When focus arrives by Tab, the first or last row is selected and
 * highlighted. HandleItemSelectionAndHighlighting steps the highlight through the current row's
 * properties, moves to the neighbouring row when a row runs out, and sends focus out of the grid
 * past either end. All navigation state lives in the view model's CurrentRowIndex, AllItems and
 * CurrentHighlightedItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static class DataGridMultiSelectionBehaviorHelpers
    {
        #region DataGridMultiSelectionTabNavigationBehavior helper methods

        /// <summary>
        /// Waits for a non-null DataContext, because HookupFocusHandling can only test the view
        /// model's interfaces once one exists. Calls for other senders, or with a null context, are
        /// ignored and the handler stays subscribed.
        /// </summary>
        internal static void HandleDataContextChangedForFocusHandling(object sender, DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null && dataGrid.DataContext != null)
            {
                // The handler unsubscribes itself before hooking up, so later DataContext changes
                // never add another GotFocus subscription through this path.
                dataGrid.DataContextChanged -= HandleDataContextChangedForFocusHandling;

                HookupFocusHandling(dataGrid);
            }
        }

        /// <summary>
        /// Subscribes HandleDataGridGotFocus only when the current DataContext implements both
        /// ISupportAdvancedSelection and ISupportItemHighlighting. With any other context the grid
        /// gets no focus handling.
        /// </summary>
        internal static void HookupFocusHandling(DataGrid dataGrid)
        {
            ISupportAdvancedSelection viewModel = dataGrid.DataContext as ISupportAdvancedSelection;
            if (viewModel != null && viewModel is ISupportItemHighlighting)
            {
                dataGrid.GotFocus += HandleDataGridGotFocus;
            }
        }

        /// <summary>
        /// Handles item selection and item highlighting while KeyUp event is raised after Tab or Shift+Tab is pressed from other controls.
        /// </summary>
        /// <param name="dataGrid">DataGrid control.</param>
        /// <param name="viewModel">ISupportAdvancedSelection view model containing data.</param>
        /// <param name="moveForward">Indicate whether the item should be highlighted forward or backward.</param>
        internal static void HandleItemSelectionAndHighlighting(DataGrid dataGrid, ISupportAdvancedSelection viewModel, bool moveForward)
        {
            // Runs only when the view model is showing all records and CurrentRowIndex points at
            // an existing item. For example, with 3 items, indices 0 to 2 pass and -1 or 3 cause
            // an immediate return.
            if (viewModel != null && viewModel.CurrentRowIndex >= 0 && viewModel.ShowAllRecords && viewModel.AllItems.Count > viewModel.CurrentRowIndex)
            {
                ISupportPropertyHighlighting currentSelectedItem = viewModel.AllItems[viewModel.CurrentRowIndex] as ISupportPropertyHighlighting;
                if (currentSelectedItem != null)
                {
                    List<object> allItems = viewModel.AllItems;
                    bool setFocusOnHeaderOrFooter = false;

                    if (moveForward)
                    {
                        // The Move methods report whether the highlight could still move inside
                        // the current item. False means the item's first or last property was
                        // passed, so the selection must leave this row.
                        setFocusOnHeaderOrFooter = !currentSelectedItem.MoveHighlightingForward();
                    }
                    else
                    {
                        setFocusOnHeaderOrFooter = !currentSelectedItem.MoveHighlightingBackward();
                    }

                    if (setFocusOnHeaderOrFooter)
                    {
                        // The neighbour is one row after or before the current one. For example,
                        // moving forward from row 2 of 3 gives 3, which is past the end and is
                        // handled by the focus-leaving branch below.
                        List<object> keys = new List<object>();
                        int newCurrentRowIndex = viewModel.CurrentRowIndex;

                        if (moveForward)
                        {
                            newCurrentRowIndex += 1;
                        }
                        else
                        {
                            newCurrentRowIndex -= 1;
                        }

                        // An in-range neighbour replaces the selection with its single key and
                        // becomes the current row. It is scrolled into view and made the
                        // highlighted item, then its highlight is moved once in the same direction
                        // so it starts at its first property going forward or its last going
                        // backward.
                        if (newCurrentRowIndex >= 0 && newCurrentRowIndex < allItems.Count && allItems.Count > newCurrentRowIndex)
                        {
                            ISupportSelection newSelectedItem = allItems[newCurrentRowIndex] as ISupportSelection;
                            if (newSelectedItem != null)
                            {
                                keys.Add(newSelectedItem.Key);
                                // NewSelection with a one-key list replaces any existing
                                // multi-selection, so Tab always leaves exactly one row selected.
                                viewModel.UpdateSelection(keys, SelectionOperation.NewSelection);
                                viewModel.CurrentRowIndex = newCurrentRowIndex;
                                dataGrid.ScrollIntoView(newSelectedItem);

                                ISupportItemHighlighting viewModelItemHighlighter = viewModel as ISupportItemHighlighting;
                                if (viewModelItemHighlighter != null)
                                {
                                    ISupportPropertyHighlighting newTargetItemHighlighter = newSelectedItem as ISupportPropertyHighlighting;
                                    if (newTargetItemHighlighter != null)
                                    {
                                        viewModelItemHighlighter.CurrentHighlightedItem = newTargetItemHighlighter;
                                        if (moveForward)
                                        {
                                            newTargetItemHighlighter.MoveHighlightingForward();
                                        }
                                        else
                                        {
                                            newTargetItemHighlighter.MoveHighlightingBackward();
                                        }
                                    }
                                }
                            }
                        }

                        // Stepping past the last row leaves the selection and CurrentRowIndex
                        // unchanged, moves focus out of the grid and clears the highlighted item.
                        if (newCurrentRowIndex == allItems.Count)
                        {
                            // Tab navigation is set to None only for the MoveFocus call, so
                            // traversal skips the grid's own cells and leaves the grid. It is then
                            // restored to Continue so Tab can enter the grid again later.
                            KeyboardNavigation.SetTabNavigation(dataGrid, KeyboardNavigationMode.None);
                            dataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            KeyboardNavigation.SetTabNavigation(dataGrid, KeyboardNavigationMode.Continue);

                            ISupportItemHighlighting viewModelItemHighlighter = viewModel as ISupportItemHighlighting;
                            if (viewModelItemHighlighter != null)
                            {
                                viewModelItemHighlighter.CurrentHighlightedItem = null;
                            }
                        }
                        else if (newCurrentRowIndex < 0)
                        {
                            KeyboardNavigation.SetTabNavigation(dataGrid, KeyboardNavigationMode.None);
                            dataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                            KeyboardNavigation.SetTabNavigation(dataGrid, KeyboardNavigationMode.Continue);

                            ISupportItemHighlighting viewModelItemHighlighter = viewModel as ISupportItemHighlighting;
                            if (viewModelItemHighlighter != null)
                            {
                                viewModelItemHighlighter.CurrentHighlightedItem = null;
                            }
                        }
                    }
                    else
                    {
                        // Update the viewModel with the current highlighted item.
                        ISupportItemHighlighting viewModelItemHighlighter = viewModel as ISupportItemHighlighting;
                        // The highlight moved inside the current item, so the view model only
                        // needs to record that item as the highlighted one.
                        if (viewModelItemHighlighter != null)
                        {
                            viewModelItemHighlighter.CurrentHighlightedItem = currentSelectedItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Synchronizes highlighting from one item to another.<br/>
        /// This method is called when an item containing highlighted items
        /// should be replaced by another one in which the property highlighting should be synchronized.
        /// </summary>
        /// <param name="itemHighlighter">The ISupportItemHighlighting object for which to update the highlighted property.</param>
        /// <param name="currentPropertyHighlighter">ISupportPropertyHighlighting instance wherefrom the highlighting should be fetched.</param>
        /// <param name="newPropertyHighlighter">ISupportPropertyHighlighting instance wherefrom the highlighting should be synchronized.</param>
        internal static void HandleHighlightingTransition(ISupportItemHighlighting itemHighlighter, ISupportPropertyHighlighting currentPropertyHighlighter, ISupportPropertyHighlighting newPropertyHighlighter)
        {
            // Does nothing unless all three arguments are non-null. Otherwise the new item first
            // copies the current item's highlighting, and only then becomes the view model's
            // highlighted item, so the view model never points at an unsynchronised item.
            if (itemHighlighter != null && currentPropertyHighlighter != null && newPropertyHighlighter != null)
            {
                newPropertyHighlighter.SynchronizeHighlighting(currentPropertyHighlighter);

                // Update the viewModel with the current highlighted item.
                itemHighlighter.CurrentHighlightedItem = newPropertyHighlighter;
            }
        }

        internal static void HandleDataGridGotFocus(object sender, RoutedEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                // Focus is treated as Tab navigation only when the most recent input came from the
                // keyboard and Tab is still down. Focus gained by mouse click or code leaves
                // selection untouched.
                KeyboardDevice keyboardDevice = InputManager.Current.MostRecentInputDevice as KeyboardDevice;
                // Check if on keyboard focus
                if (keyboardDevice != null)
                {
                    // Ensure the data grid have data loaded.
                    ISupportAdvancedSelection viewModel = dataGrid.DataContext as ISupportAdvancedSelection;
                    if (viewModel != null)
                    {
                        if (Keyboard.IsKeyDown(Key.Tab))
                        {
                            bool shiftUsed = KeyboardHelpers.IsShiftDown();

                            List<object> keys = new List<object>();
                            int newCurrentRowIndex = 0;
                            List<object> allItems = viewModel.AllItems;
                            // Plain Tab starts at row 0 and Shift+Tab at the last row. For
                            // example, with 5 items Shift+Tab selects index 4.
                            if (!shiftUsed)
                            {
                                // Tabbing in from outside controls moves to details grid and
                                // should show the first property returned by relationship query.
                                newCurrentRowIndex = 0;
                            }
                            else
                            {
                                // Tabbing in from outside controls from behind moves to details grid and
                                // should show the last property returned by relationship query.
                                newCurrentRowIndex = allItems.Count - 1;
                            }
                            // With an empty list, Tab gives index 0 and Shift+Tab gives -1, and
                            // both fail this check, so nothing is selected.
                            if (newCurrentRowIndex >= 0 && allItems.Count > newCurrentRowIndex)
                            {
                                ISupportSelection newSelectedItem = allItems[newCurrentRowIndex] as ISupportSelection;
                                if (newSelectedItem != null)
                                {
                                    keys.Add(newSelectedItem.Key);
                                    viewModel.UpdateSelection(keys, SelectionOperation.NewSelection);
                                    viewModel.CurrentRowIndex = newCurrentRowIndex;
                                    dataGrid.ScrollIntoView(newSelectedItem);

                                    ISupportItemHighlighting viewModelItemHighlighter = viewModel as ISupportItemHighlighting;
                                    if (viewModelItemHighlighter != null)
                                    {
                                        ISupportPropertyHighlighting newTargetItemHighlighter = newSelectedItem as ISupportPropertyHighlighting;
                                        if (newTargetItemHighlighter != null)
                                        {
                                            viewModelItemHighlighter.CurrentHighlightedItem = newTargetItemHighlighter;
                                            // The highlight is moved once in the entry direction,
                                            // so it begins on the first property for Tab and on
                                            // the last property for Shift+Tab.
                                            if (!shiftUsed)
                                            {
                                                newTargetItemHighlighter.MoveHighlightingForward();
                                            }
                                            else
                                            {
                                                newTargetItemHighlighter.MoveHighlightingBackward();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
