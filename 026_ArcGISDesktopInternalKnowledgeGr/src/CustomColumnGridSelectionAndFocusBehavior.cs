using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Attached behavior for the column setup list that routes mouse and keyboard input to the view
    /// model's selection, focus and sort logic.
    /// </summary>
    internal static class CustomColumnGridSelectionAndFocusBehavior
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(CustomColumnGridSelectionAndFocusBehavior),
                                                new PropertyMetadata(false, OnIsEnabledChanged));

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Handlers are only ever added; setting IsEnabled back to false leaves them attached, and
        /// enabling twice attaches them twice.
        /// </summary>
        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Get host Listview
            if (d is ListView dListview)
            {
                if (e.NewValue is bool isEnabled)
                {
                    if (isEnabled)
                    {
                        dListview.PreviewMouseLeftButtonDown += Lv_PreviewMouseLeftorRightButtonDown;
                        dListview.PreviewMouseRightButtonDown += Lv_PreviewMouseLeftorRightButtonDown;
                        dListview.PreviewKeyDown += Lv_PreviewKeyDown;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the container's current position, which follows the displayed order after
        /// sorting, not the source order.
        /// </summary>
        private static int FindRowIndex(ListViewItem row)
        {
            var itemsControl = ItemsControl.ItemsControlFromItemContainer(row) as ListView;

            // Return -1 if row not in listview
            if (itemsControl == null)
                return -1;

            // Get index from row
            // Index may change if sorting
            return itemsControl.ItemContainerGenerator.IndexFromContainer(row);
        }

        /// <summary>
        /// Returns null for a negative index, an index the view model cannot resolve, or an element
        /// that is not a CustomColumnDataHolder.
        /// </summary>
        private static CustomColumnDataHolder GetRowDataContextFromIndex(ListView lv, int index)
        {
            if (lv == null || index < 0)
                return null;

            // Try to get row data from index
            var row = GetRowFromIndex(lv, index);
            if (row != null)
            {
                ListViewItem itemRow = row as ListViewItem;
                if (itemRow != null)
                {
                    var rowDataContext = itemRow.DataContext as CustomColumnDataHolder;
                    if (rowDataContext != null)
                        return rowDataContext;
                }
            }

            // If the list is not utilizing default item containers/row, need special handling
            // Try to get data holder directly
            // Has to be the same model that host listview binded to
            if (lv != null)
            {
                // The view model returns the data item itself, not a container, so this branch is
                // the one that normally yields the row.
                if (row is CustomColumnDataHolder customColumnDataHolder)
                {
                    return customColumnDataHolder;
                }
            }

            return null;
        }

        /// <summary>
        /// Any exception from the view model, including a wrong data context type or an out of
        /// range index, becomes null.
        /// </summary>
        private static object GetRowFromIndex(ListView lv, int index)
        {
            // Return null if list view or index is invalid
            if (index < 0 || lv == null)
                return null;

            try
            {
                return (lv.DataContext as ConfigureColumnsManagerViewModel).GetElementAt(index);
            }
            catch { }

            return null;
        }


        #region Listview events
        private static void Lv_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is ListView lv)
            {
                if (lv.DataContext is ConfigureColumnsManagerViewModel configureColumnsManagerViewModel)
                {
                    // Keeps keyboard focus on the list so later keys keep arriving here.
                    Keyboard.Focus(lv);
                    // Shift is compared exactly, so Shift combined with other modifiers does not
                    // count as reverse.
                    bool reverse = Keyboard.Modifiers == ModifierKeys.Shift;

                    //Header handling
                    if (e.OriginalSource is GridViewColumnHeader header)
                    {
                        ConfigureColumnsManagerView columnsView = Utilities.VisualLogicalTreeHelper.FindVisualParent<ConfigureColumnsManagerView>(e.OriginalSource as DependencyObject);
                        if (columnsView != null)
                        {
                            //Sort
                            if (e.Key == Key.Space || e.Key == Key.Enter)
                            {
                                columnsView.HandleHeaderSort(header);
                                header.Focus();
                                e.Handled = true;
                            }
                            //Move left or right
                            if ((e.Key == Key.Left || e.Key == Key.Right))
                            {
                                e.Handled = columnsView.MoveBetweenColumns(header, e.Key);
                            }
                            //Tab navigation
                            if (e.Key == Key.Tab)
                            {
                                lv.MoveFocus(new TraversalRequest(reverse ? FocusNavigationDirection.Previous : FocusNavigationDirection.Next));
                                return;
                            }
                        }
                        // Every key on a header stops here, so header keys never reach row
                        // selection below.
                        return;
                    }
                    else if (e.OriginalSource is CheckBox visibleCheckbox)
                    {
                        //Handle checkbox select all
                        if (e.Key == Key.Space)
                        {
                            configureColumnsManagerViewModel.AllVisibleChecked = !configureColumnsManagerViewModel.AllVisibleChecked;
                            visibleCheckbox.Focus();
                            e.Handled = true;
                        }
                        else if (e.Key == Key.Left)
                        {
                            // Left and Right both move focus to the first header found in the
                            // list, leaving the checkbox for the header row.
                            var child = Utilities.VisualLogicalTreeHelper.FindVisualChild<GridViewColumnHeader>(lv);
                            if (child is GridViewColumnHeader firstHeader)
                                firstHeader.Focus();
                            else
                                return;

                            e.Handled = true;
                        }
                        else if (e.Key == Key.Right)
                        {
                            var child = Utilities.VisualLogicalTreeHelper.FindVisualChild<GridViewColumnHeader>(lv);
                            if (child is GridViewColumnHeader firstHeader)
                                firstHeader.Focus();
                            else
                                return;

                            e.Handled = true;
                        }
                    }

                    // Exact comparison, so Ctrl+Shift does not count as Control.
                    bool isControlDown = Keyboard.Modifiers == ModifierKeys.Control;
                    if (e.Key == Key.Space && isControlDown)
                    {
                        // Handle ctrl+space to toggle the selection of the current item
                        // If no item is being selected or selection index not changed, just return
                        if (!configureColumnsManagerViewModel.CurrentSelectionIndex.ColumnIndex.HasValue &&
                            !configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.HasValue)
                            return;

                        // Just use first row index (that's the row contained if the click row) to get row (or rows) to select
                        if (configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.Value < 0) return;
                        // Ctrl+Space toggles membership of the current row without touching other
                        // selected rows.
                        var lastRow = GetRowDataContextFromIndex(lv, configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.Value);

                        if (lastRow != null)
                        {
                            configureColumnsManagerViewModel?.UpdateSelection(new List<object>(1) { lastRow }, lastRow.IsSelected ? SelectionOperation.Remove : SelectionOperation.AddSelection);
                            return;
                        }
                    }
                    else if (e.Key == Key.Up || e.Key == Key.Down)
                    {
                        bool moveUp = e.Key == Key.Up;
                        // If no item is being selected or selection index not changed, just return
                        if (!configureColumnsManagerViewModel.CurrentSelectionIndex.ColumnIndex.HasValue &&
                            !configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.HasValue)
                            return;

                        // Just use first row index (that's the row contained if the click row) to get row (or rows) to select
                        if (configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.Value < 0) return;

                        int targetRowIndex;

                        if (!moveUp)
                        {
                            //Move down
                            if (configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.Value + 1 <= lv.Items.Count - 1)
                            {
                                targetRowIndex = configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.Value + 1;
                            }
                            else
                            {
                                targetRowIndex = lv.Items.Count - 1;
                            }
                        }
                        else
                        {
                            //Move Up
                            if (configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.Value - 1 >= 0)
                            {
                                targetRowIndex = configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.Value - 1;
                            }
                            else
                            {
                                targetRowIndex = 0;
                            }
                        }

                        var row = GetRowDataContextFromIndex(lv, targetRowIndex);

                        if (row != null)
                        {
                            // The current index is updated only when the target row resolves; the
                            // column part is always reset to 0.
                            configureColumnsManagerViewModel.CurrentSelectionIndex = new ValueTuple<int?, int?>(targetRowIndex, 0);
                            // Ctrl+Up or Ctrl+Down moves focus only, leaving the selection as it
                            // is; Shift adds the row to the selection.
                            if (isControlDown)
                            {
                                configureColumnsManagerViewModel?.UpdateFocusedItem(row);
                            }
                            else
                            {
                                configureColumnsManagerViewModel?.UpdateSelection(new List<object>(1) { row }, reverse ? SelectionOperation.AddSelection: SelectionOperation.NewSelection);
                            }
                            e.Handled = true;
                            return;
                        }
                    }
                    else if (e.Key == Key.C)
                    {
                        // Toggle the visibility of the current item
                        // If no item is being selected or selection index not changed, just return
                        if (!configureColumnsManagerViewModel.CurrentSelectionIndex.ColumnIndex.HasValue &&
                            !configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.HasValue)
                            return;

                        // Just use first row index (that's the row contained if the click row) to get row (or rows) to select
                        if (configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.Value < 0) return;
                        var row = GetRowDataContextFromIndex(lv, configureColumnsManagerViewModel.CurrentSelectionIndex.RowIndex.Value);

                        if (row != null)
                        {
                            configureColumnsManagerViewModel?.UpdateIsVisibleOfSelection(row);
                        }
                    }
                }
            }
            return;

        }

        /// <summary>
        /// Handles both buttons; right click keeps an existing selection so a context menu acts on
        /// it.
        /// </summary>
        private static void Lv_PreviewMouseLeftorRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Get list view instance
            if (sender is ListView lv)
            {
                // Validation
                if (lv.DataContext is not ISupportAdvancedSelection isAdvancedSelectionVM)
                    return;

                // Focus
                Keyboard.Focus(lv);

                // Get the row that is clicked on if its binded to ListViewItem
                ListViewItem row = Utilities.VisualLogicalTreeHelper.FindVisualParent<ListViewItem>(e.OriginalSource as DependencyObject);

                if (row != null)
                {
                    // Find which row was clicked
                    int rowIndex = FindRowIndex(row);
                    var sender_LVI_DataContext = row.DataContext as CustomColumnDataHolder;
                    if (sender_LVI_DataContext != null)
                    {
                        SelectionOperation op = SelectionOperation.NewSelection;

                        // Newly selected rows to be processed
                        List<object> rows = new List<object>();

                        // Change selection logic here
                        bool isRightClicked = e.ChangedButton == MouseButton.Right;

                        // Selection logics
                        if (Keyboard.Modifiers == ModifierKeys.Control)
                        {
                            // Selection should be toggled and focused row should be marked
                            if (isRightClicked)
                            {
                                // Ctrl+right-click on a row that is already selected does nothing,
                                // so the selection is not toggled off.
                                if (!sender_LVI_DataContext.IsSelected)
                                {
                                    op = SelectionOperation.AddSelection;
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                op = sender_LVI_DataContext.IsSelected ? SelectionOperation.Remove : SelectionOperation.AddSelection;
                            }

                            // Both indices move to the clicked row, so it becomes the anchor for a
                            // later Shift click.
                            isAdvancedSelectionVM.CurrentSelectionIndex = new ValueTuple<int?, int?>(rowIndex, 0);
                            isAdvancedSelectionVM.LastSelectionIndex = new ValueTuple<int?, int?>(rowIndex, 0);
                            rows.Add(sender_LVI_DataContext);

                        }
                        else if (Keyboard.Modifiers == ModifierKeys.Shift)
                        {
                            // Block Scenario: Multi-row selection should be enabled with the shift key
                            // If any row is being selected => Mark all rows between given row & clicked row
                            int firstRow = Math.Min(rowIndex, (isAdvancedSelectionVM.LastSelectionIndex.RowIndex ?? -1));
                            if (firstRow < 0) firstRow = 0;
                            int lastRow = Math.Max(rowIndex, (isAdvancedSelectionVM.LastSelectionIndex.RowIndex ?? -1));
                            for (var i = firstRow; i <= lastRow; i++)
                            {
                                var rowDataContext = GetRowDataContextFromIndex(lv, i);

                                if (rowDataContext != null)
                                {
                                    rows.Add(rowDataContext);
                                }
                            }

                        }
                        else
                        {
                            // If right clicking row that has been selected, don't clear previous selection
                            if (isRightClicked && sender_LVI_DataContext.IsSelected)
                                return;

                            // No control, or shift or anything, single or more rows could be selected
                            // In this case remove previous element and just add this single element
                            isAdvancedSelectionVM.CurrentSelectionIndex = new ValueTuple<int?, int?>(rowIndex, 0);
                            // The anchor is updated before the already-selected check, so clicking
                            // a selected row still moves the anchor without changing the
                            // selection.
                            isAdvancedSelectionVM.LastSelectionIndex = new ValueTuple<int?, int?>(rowIndex, 0);

                            if (sender_LVI_DataContext.IsSelected)
                            {
                                return;
                            }
                            rows.Add(sender_LVI_DataContext);
                        }

                        // Add currently selected rows to be processed
                        // All the logics above should only be used to find selected rows
                        // Other operation handled by view model

                        // Select or Deselect
                        if (isAdvancedSelectionVM != null)
                        {
                            // Shift uses NewSelection, so the range replaces the previous
                            // selection rather than adding to it.
                            isAdvancedSelectionVM.UpdateSelection(rows, op);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Clears the view model's focus markers when the pointer leaves the list.
        /// </summary>
        private static void Lv_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is ListView listView)
            {
                if (listView.DataContext is ISupportAdvancedDataGridFocus focusItem)
                    focusItem.UpdateFocus(null, null);

            }
        }
        #endregion
    }
}
