using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// An attached property that lets the S key sort the column of the highlighted cell. Shift
    /// sorts the other way.
    /// </summary>
    internal static class DataGridKeyboardSortBehavior
    {
        /// <summary>
        /// Identifies the IsEnabled dependency property.
        /// </summary>
        private static readonly DependencyProperty IsEnabledProperty;

        /// <summary>
        /// Initializes static members of the <see cref="DataGridKeyboardSortBehavior"/> class.
        /// </summary>
        static DataGridKeyboardSortBehavior()
        {
            // Registered in a static constructor so the field is set before SetIsEnabled or
            // GetIsEnabled can touch it.
            IsEnabledProperty = DependencyProperty.RegisterAttached(
                 "IsEnabled",
                 typeof(bool),
                 typeof(DataGridKeyboardSortBehavior),
                 new PropertyMetadata(false, OnIsEnabledPropertyChanged)
                 );
        }

        /// <summary>
        /// Sets the is enabled.
        /// </summary>
        /// <param name="dp">The dependency object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        internal static void SetIsEnabled(DependencyObject dp, bool value)
        {
            dp.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <param name="dp">The dependency object.</param>
        /// <returns>
        ///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </returns>
        internal static bool GetIsEnabled(DependencyObject dp)
        {
            return ((bool)(dp.GetValue(IsEnabledProperty)));
        }

        /// <summary>
        /// Called when [enabled in dependency property changed].
        /// </summary>
        /// <param name="dp">The dependency property object that raised the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            if (dp is DataGrid grid)
            {
                if (e.NewValue is bool enabled)
                {
                    if (enabled)
                    {
                        // Setting true twice adds the handler twice. Unsubscribing only happens
                        // when the value goes back to false.
                        grid.PreviewKeyDown += DataGrid_PreviewKeyDown;
                    }
                    else
                    {
                        grid.PreviewKeyDown -= DataGrid_PreviewKeyDown;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the PreviewKeyDown event of the DataGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private static async void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // ignore if not able to cast
            if (sender is DataGrid dataGrid)
            {
                if (dataGrid.DataContext is ISupportCustomSort sortableGrid)
                {
                    if (e.Key == Key.S)
                    {
                        // Sorting by keyboard needs the view model to provide a highlighted cell
                        // as well as custom sort.
                        if (sortableGrid is ISupportItemHighlighting)
                        {
                            var highlightedItem = (sortableGrid as ISupportItemHighlighting).CurrentHighlightedItem;
                            if (highlightedItem is ISupportPropertyHighlighting hilited)
                            {
                                var index = hilited.GetHighlightedItemIndex();
                                // A value of -1 means no column is highlighted.
                                if (index > -1)
                                {
                                    // The highlighted index is used directly as a position in
                                    // Columns.
                                    var dataColumn = dataGrid.Columns[index];
                                    if ((dataColumn != null) && (dataColumn.CanUserSort) && (!string.IsNullOrEmpty(dataColumn.SortMemberPath)))
                                    {
                                        // The key is marked handled only when a sort runs, and
                                        // before the await, while the event is still routing.
                                        // Otherwise S goes on to the grid as normal.
                                        e.Handled = true;
                                        await sortableGrid.PerformSortAsync(dataColumn.SortMemberPath, !KeyboardHelpers.IsShiftDown());
                                        // since the collection was reordered, put the highlighted item back into view
                                        if ((dataGrid.DataContext is ISupportAdvancedSelection sel) && (sel.CurrentRowIndex >= 0))
                                        {
                                            // Finds the highlighted row again after the sort by
                                            // reference, since its position may have changed.
                                            var formerRow = sel.AllItems.FirstOrDefault(row => row is ISupportPropertyHighlighting test && test == hilited);
                                            if ((formerRow != null) && (formerRow is ISupportItemIndex indexedRow))
                                            {
                                                // One is subtracted from Index before storing it as
                                                // CurrentRowIndex. For example, Index 5 gives row
                                                // index 4.
                                                int newCurrent = indexedRow.Index - 1;
                                                sel.CurrentRowIndex = newCurrent;
                                                // Scrolling is queued at Loaded priority so it runs
                                                // after the grid has laid out the reordered rows.
                                                dataGrid.Dispatcher.InvokeAsync(() =>
                                                {
                                                    dataGrid.ScrollIntoView(formerRow);
                                                },System.Windows.Threading.DispatcherPriority.Loaded);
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
    }
}
