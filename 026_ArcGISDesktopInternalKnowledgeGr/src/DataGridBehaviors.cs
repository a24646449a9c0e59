using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    #region DataGridCustomSortBehavior

    /// <summary>
    /// Provides support for custom sorting logic when using DataGrid controls.
    /// </summary>
    internal class DataGridCustomSortBehavior : Behavior<DataGrid>
    {
        #region Dependency Properties

        /// <summary>
        /// Gets or sets a comma separated list of column indexes that should be excluded from custom sorting.
        /// </summary>
        public string ExcludedColumns { get; set; } = string.Empty;

        /// <summary>
        /// Identifies the ExcludeColumns dependency property.
        /// </summary>
        private static readonly DependencyProperty ExcludeColumnsProperty = DependencyProperty.RegisterAttached("ExcludeColumns", typeof(bool), typeof(DataGridCustomSortBehavior),
            new PropertyMetadata(false)
            );

        /// <summary>
        /// Identifies the SortInfo property.
        /// </summary>
        private static readonly DependencyProperty SortInfoProperty = DependencyProperty.RegisterAttached("SortInfo", typeof(ListSortInfo), typeof(DataGridCustomSortBehavior),
            new PropertyMetadata(null, OnSortInfoPropertyChanged));

        #endregion //Dependency Properties

        #region Member Vars

        /// <summary>
        /// Filled once in OnAttached from ExcludedColumns, so a change to that string made after
        /// attaching is not picked up.
        /// </summary>
        private List<int> _excludedColumns = new List<int>();

        #endregion //Member Vars

        #region Overrides

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>Override this to hook up functionality to the AssociatedObject.</remarks>
        protected override void OnAttached()
        {
            // The exclusion list is parsed here, at attach time, so ExcludedColumns has to be set
            // before the behavior is attached.
            base.OnAttached();
            AssociatedObject.PreviewMouseLeftButtonDown += DataGrid_PreviewMouseDown;
            GenerateColumnExclusionList();
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        /// <remarks>Override this to unhook functionality from the AssociatedObject.</remarks>
        protected override void OnDetaching()
        {
            // Unhooks the same handler that OnAttached added, so a detached behavior no longer
            // sorts the grid or keeps a reference to it.
            AssociatedObject.PreviewMouseLeftButtonDown -= DataGrid_PreviewMouseDown;
            base.OnDetaching();
        }

        #endregion //Overrides
        #region Properties

        /// <summary>
        /// Exclusions only apply while this flag is true. If it is false, every sortable column is
        /// custom sorted, whatever ExcludedColumns lists.
        /// </summary>
        public bool ExcludeColumns
        {
            get { return ((bool)(GetValue(ExcludeColumnsProperty))); }
            set { SetValue(ExcludeColumnsProperty, value); }
        }

        /// <summary>
        /// Setting this from the view model only updates the sort arrows on the headers. It does
        /// not sort the data.
        /// </summary>
        public ListSortInfo SortInfo
        {
            get { return ((ListSortInfo)(GetValue(SortInfoProperty))); }
            set { SetValue(SortInfoProperty, value); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Called when [sort information property changed].
        /// </summary>
        /// <param name="dp">The dependency property object that raised the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnSortInfoPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            // This callback is static, so the sender is checked to be the behavior before
            // AssociatedObject is used.
            if (dp is DataGridCustomSortBehavior behavior)
            {
                // A value that is null or not a ListSortInfo clears the arrows on every column.
                if (e.NewValue is ListSortInfo info)
                {
                    // iterate through the columns and force the appropriate column sorting.
                    foreach (var column in behavior.AssociatedObject.Columns)
                    {
                        // Columns are matched by SortMemberPath, so two columns that share a path
                        // both show the arrow.
                        if (column.SortMemberPath == info.SortMember)
                            column.SortDirection = info.SortDirection;
                        else
                            column.SortDirection = null;
                    }
                }
                else
                {
                    // Same clearing as in the other branch, so no column keeps a stale arrow.
                    foreach (var column in behavior.AssociatedObject.Columns)
                    {
                        column.SortDirection = null;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the PreviewMouseLeftButtonDown event of the DataGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private async void DataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // if the grid is using ISupportCustomSort
            if (AssociatedObject.DataContext is ISupportCustomSort sortableGrid)
            {
                // check the event source
                if (Utilities.VisualLogicalTreeHelper.FindVisualParent<Thumb>(e.OriginalSource as DependencyObject) == null)
                {
                    // find the column header of the originating event
                    var headers = Utilities.VisualLogicalTreeHelper.FindVisualParent<DataGridColumnHeader>(e.OriginalSource as DependencyObject);
                    // Header presses that miss a real column, such as the grid's filler header,
                    // give -1 here and are ignored.
                    if (headers != null && headers.DisplayIndex >= 0)
                    {
                        // if column exclusions are enabled and this column index is not listed
                        if (!ExcludeColumns || !_excludedColumns.Contains(AssociatedObject.Columns.IndexOf(headers.Column)))
                        {
                            // get the column from the header
                            var dataColumn = headers.Column; if (dataColumn != null && dataColumn.CanUserSort && !string.IsNullOrEmpty(dataColumn.SortMemberPath))
                            {
                                // prevent the default sorting within the DataGrid.  We know we will be handling sorting within the DataGrid from now on
                                e.Handled = true;
                                // turn off sorting for all columns
                                foreach (var column in AssociatedObject.Columns)
                                {
                                    // The target column keeps its direction so the view model can
                                    // toggle from the current state.
                                    if (column != dataColumn) column.SortDirection = null;
                                }
                                // A pending row edit is committed before the collection is
                                // reordered underneath it.
                                if (AssociatedObject.IsEditing())
                                {
                                    // The header press is already marked handled, so the grid's
                                    // built-in commit-on-sort does not run and has to be done
                                    // here.
                                    AssociatedObject.CommitEdit(DataGridEditingUnit.Row, true);
                                }
                                // sort the column we intend
                                dataColumn.SortDirection = await sortableGrid.PerformSortAsync(dataColumn.SortMemberPath, !KeyboardHelpers.IsShiftDown());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles string based list of columns to exclude from sorting.
        /// </summary>
        private void GenerateColumnExclusionList()
        {
            // Entries that are not whole numbers are skipped, and duplicates are added only once.
            // For example, "0, 3,,x,3" gives [0, 3].
            if (!string.IsNullOrEmpty(ExcludedColumns))
            {
                foreach (var item in ExcludedColumns.Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    if (int.TryParse(item, out int index))
                    {
                        if (!_excludedColumns.Contains(index)) _excludedColumns.Add(index);
                    }
                }
            }
        }

        #endregion //Methods
    }

    #endregion // DataGridCustomSortBehavior

    /// <summary>
    /// Reads the grid's non-public items panel by reflection. Any failure is traced and gives the
    /// default result instead of an exception.
    /// </summary>
    public static class DataGridExtensions
    {
        /// <summary>
        /// Gets the visible items.
        /// </summary>
        /// <param name="dataGrid">The data grid.</param>
        public static List<object> GetVisibleItems(this DataGrid dataGrid)
        {
            // An empty list is returned when the panel cannot be reached, has no rows, or there is
            // no ScrollViewer.
            List<object> results = new List<object>();
            try
            {
                // InternalItemsHost is not public, so a null PropertyInfo just means an empty
                // result.
                PropertyInfo itemsHostProperty = dataGrid.GetType().GetProperty("InternalItemsHost",
                    BindingFlags.NonPublic | BindingFlags.Instance);
                if (itemsHostProperty != null)
                {
                    if ((itemsHostProperty.GetValue(dataGrid) is Panel itemsHost))
                    {
                        var rowCollection = itemsHost.Children;
                        if (rowCollection != null && rowCollection.Count > 0)
                        {
                            var scrollViewer = Utilities.VisualLogicalTreeHelper.FindVisualChild<ScrollViewer>(dataGrid);
                            if (scrollViewer != null)
                            {
                                var visibleRows = itemsHost.Children.OfType<DataGridRow>().ToList();
                                // Only the last realized row is checked for being cut off at the
                                // bottom, so a partly hidden first row is still returned.
                                if (((visibleRows.Count > 0) && !IsRowFullyVisible(scrollViewer, visibleRows.Last())))
                                {
                                    // remove last row
                                    visibleRows = visibleRows.Slice(0, visibleRows.Count - 1);
                                }
                                // The row data items are returned, not the DataGridRow containers.
                                results = (visibleRows.Select(dgr => dgr.DataContext)).ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The error is only traced, so callers cannot tell a failure from an empty grid.
                Trace.WriteLine("DataGrid Extensions - " + exc.Message);
            }
            return results;
        }

        /// <summary>
        /// Determines whether the grid is currently having a cell in edit or add state.
        /// </summary>
        /// <param name="dataGrid">The data grid.</param>
        public static bool IsEditing(this DataGrid dataGrid)
        {
            // Only realized rows are checked, so an edit in a virtualized row that is off screen
            // is not detected.
            bool result = false;
            try
            {
                PropertyInfo itemsHostProperty = dataGrid.GetType().GetProperty("InternalItemsHost", BindingFlags.NonPublic | BindingFlags.Instance);
                if (itemsHostProperty != null)
                {
                    if ((itemsHostProperty.GetValue(dataGrid) is Panel itemsHost))
                    {
                        var rowCollection = itemsHost.Children;
                        if (rowCollection != null && rowCollection.Count > 0)
                        {
                            var scrollViewer = Utilities.VisualLogicalTreeHelper.FindVisualChild<ScrollViewer>(dataGrid);
                            if (scrollViewer != null)
                            {
                                // The ScrollViewer found above is not used here. When it is
                                // missing, the result is always false.
                                result = itemsHost.Children.OfType<DataGridRow>().Any(row => row.IsEditing);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine("DataGrid Extensions - " + exc.Message);
            }
            return result;
        }

        /// <summary>
        /// Determines whether [is row fully visible] [the specified scroll viewer].
        /// </summary>
        /// <param name="scrollViewer">The scroll viewer.</param>
        /// <param name="targetRow">The target row.</param>
        /// <returns>
        ///   <c>true</c> if [is row fully visible] [the specified scroll viewer]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsRowFullyVisible(ScrollViewer scrollViewer, DataGridRow targetRow)
        {
            // The row's position is taken relative to the ScrollViewer. For example, a top of 40
            // with a height of 20 gives a bottom of 60, which is checked against the range
            // 0..ActualHeight of the ScrollViewer.
            var topLeft = targetRow.TransformToAncestor(scrollViewer).Transform(new System.Windows.Point(0, 0));
            var topPosition = topLeft.Y;
            var bottomPosition = topLeft.Y + targetRow.ActualHeight;

            var viewportTop = 0.0;
            var viewportBottom = scrollViewer.ActualHeight;

            return topPosition >= viewportTop && bottomPosition <= viewportBottom;
        }
    }

    #region DataGridForceCellEditBehavior

    /// <summary>
    /// Puts a chosen cell into edit mode when IsEditing becomes true. CurrentItem and ColumnIndex
    /// must be set before that.
    /// </summary>
    public class DataGridForceCellEditBehavior : Behavior<DataGrid>
    {
        #region Dependency Properties

        /// <summary>
        /// Only a change to true does anything. Setting true again while already true raises no
        /// change, so the flag has to go back to false before the next edit.
        /// </summary>
        public static DependencyProperty IsEditingProperty = DependencyProperty.RegisterAttached(
            "IsEditing", typeof(bool), typeof(DataGridForceCellEditBehavior),
            new PropertyMetadata(false, OnIsEditingPropertyChanged)
            );

        /// <summary>
        /// This may be a single item or an IList. For a list, only its first element is edited.
        /// </summary>
        public static DependencyProperty CurrentItemProperty = DependencyProperty.RegisterAttached(
            "CurrentItem", typeof(object), typeof(DataGridForceCellEditBehavior), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The default of -1 turns the behavior off until a real column index is set.
        /// </summary>
        public static DependencyProperty ColumnIndexProperty = DependencyProperty.RegisterAttached(
            "ColumnIndex", typeof(int), typeof(DataGridForceCellEditBehavior), new FrameworkPropertyMetadata(-1));

        #endregion //Dependency Properties

        #region Properties

        public bool IsEditing
        {
            get { return ((bool)GetValue(IsEditingProperty)); }
            set { SetValue(IsEditingProperty, value); }
        }

        private static void OnIsEditingPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // This callback is static, so the sender is checked to be the behavior before its
                // state is used.
                if (dp is DataGridForceCellEditBehavior behavior)
                {
                    // Nothing happens until both the target item and the column are known.
                    if (behavior.CurrentItem != null && behavior.ColumnIndex >= 0)
                    {
                        var newValue = e.NewValue;
                        if ((newValue is bool boolValue) && (boolValue))
                        {
                            object dataToEdit = behavior.CurrentItem;  // assume that current item is the item to edit
                            if (behavior.CurrentItem is IList currentItems && currentItems.Count > 0)    // if current item is actually a list of items
                            {
                                dataToEdit = currentItems[0];                        // then only get the first one
                            }
                            // This gives null when the row is virtualized away, and the request is
                            // then silently dropped.
                            DataGridRow currentRow = behavior.AssociatedObject.ItemContainerGenerator.ContainerFromItem(dataToEdit) as DataGridRow;
                            if (currentRow != null)
                            {
                                var dataGridCellToEdit = behavior.GetCellFromRow(currentRow, behavior.ColumnIndex);
                                if (dataGridCellToEdit != null)
                                {
                                    // The cell is focused before it becomes current so BeginEdit
                                    // acts on a cell that has keyboard focus.
                                    if (!dataGridCellToEdit.IsFocused) dataGridCellToEdit.Focus();
                                    // mark it as the current cell so it goes into edit mode
                                    behavior.AssociatedObject.CurrentCell = new DataGridCellInfo(dataGridCellToEdit);
                                    // This comes after CurrentCell is set because BeginEdit edits
                                    // the grid's current cell.
                                    behavior.AssociatedObject.BeginEdit();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures during the edit request are only traced and never reach the binding
                // that set IsEditing.
                Trace.WriteLine("Processing is editing property exception - " + exc.Message);
            }
        }

        public object CurrentItem
        {
            get { return GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }

        public int ColumnIndex
        {
            get { return (int)GetValue(ColumnIndexProperty); }
            set { SetValue(ColumnIndexProperty, value); }
        }

        #endregion Properties

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>Override this to hook up functionality to the AssociatedObject.</remarks>
        protected override void OnAttached()
        {
            base.OnAttached();
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        /// <remarks>Override this to unhook functionality from the AssociatedObject.</remarks>
        protected override void OnDetaching()
        {
            base.OnDetaching();
        }

        #region Methods

        /// <summary>
        /// The row is searched for its own cells presenter. It can still return null if the cell
        /// cannot be realized after scrolling.
        /// </summary>
        private DataGridCell GetCellFromRow(DataGridRow row, int columnIndex = 0)
        {
            DataGridCell result = null;
            if (row != null)
            {
                // get the DataGridCell cells presenter for this row
                var cellsPresenter = Utilities.VisualLogicalTreeHelper.FindVisualChild<DataGridCellsPresenter>(row, true, false);
                if (cellsPresenter != null)
                {
                    // The index is used as a position in the cells presenter.
                    result = cellsPresenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
                    if (result == null)
                    {
                        // if the cell is still not available, force the virtualization to bring it into view
                        AssociatedObject.ScrollIntoView(row.Item, AssociatedObject.Columns[columnIndex]);
                        // A second try after ScrollIntoView, in case scrolling realized the cell.
                        result = cellsPresenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
                    }
                }
            }
            return result;
        }

        #endregion // Methods
    }

    #endregion // DataGridForceCellEditBehavior
}
