/*
 * Reverses the order in which clicking a data grid column header cycles sort directions. The
 * IsEnabled attached property subscribes to or unsubscribes from the grid's Sorting event. The
 * handler moves the column from unsorted to descending, to ascending, and back to unsorted.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static class DataGridReverseSortBehavior
    {
        #region Fields

        private static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled",
            typeof(bool),
            typeof(DataGridReverseSortBehavior),
            new PropertyMetadata(false,
                new PropertyChangedCallback(OnIsEnabledPropertyChanged)));

        #endregion

        #region Event Handling

        internal static void SetIsEnabled(DependencyObject dp, bool value)
        {
            dp.SetValue(IsEnabledProperty, value);
        }

        internal static bool GetIsEnabled(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// Dependency property callbacks fire only on an actual value change, so setting true twice
        /// does not subscribe twice.
        /// </summary>
        private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = dp as DataGrid;
            if (dataGrid != null)
            {
                object newValue = e.NewValue;
                if (newValue is bool)
                {
                    bool isEnabled = (bool)newValue;
                    if (isEnabled)
                    {
                        dataGrid.Sorting += DataGrid_Sorting;
                    }
                    else
                    {
                        dataGrid.Sorting -= DataGrid_Sorting;
                    }
                }
            }
        }

        /// <summary>
        /// The column's current direction selects the next one. None becomes Descending, Descending
        /// becomes Ascending, and Ascending becomes None.
        /// </summary>
        private static void DataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            ListSortDirection? currentDirection = e.Column.SortDirection;
            if (currentDirection == null)
            {
                // Now it should be descending using this reverse sort behavior.
                e.Column.SortDirection = ListSortDirection.Descending;
            }
            else if (currentDirection == ListSortDirection.Ascending)
            {
                // Back to original order set by DataGrid sorting implementation
                e.Column.SortDirection = null;
            }
            else
            {
                // Now it should be ascending using this reverse sort behavior.
                e.Column.SortDirection = ListSortDirection.Ascending;
            }

            // Marking the event handled stops the DataGrid's built-in sort, so this handler
            // changes only the column's SortDirection.
            e.Handled = true;
        }

        #endregion
    }
}
