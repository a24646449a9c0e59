/*
 * Lets XAML bind a DataGrid's columns to a ReadOnlyObservableCollection of DataGridColumn through
 * the attached BindableColumns property. When that value changes, the change callback unhooks the
 * handler kept for the old collection, clears the grid's columns, copies in the new collection's
 * columns and subscribes a fresh handler to its CollectionChanged. The handler is stored in a
 * private attached property on the same grid so the next change can find and remove it.
 * HandleCollectionChanged then replays each Add, Remove, Move, Replace or Reset onto the grid's
 * own Columns.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
    internal class DataGridColumnsBehavior
    {
        /// <summary>
        /// Registered with a change callback, so every set, clear or binding update of the value
        /// runs BindableColumnsPropertyChanged with the old and new collections.
        /// </summary>
        public static readonly DependencyProperty BindableColumnsProperty = DependencyProperty.RegisterAttached("BindableColumns", typeof(ReadOnlyObservableCollection<DataGridColumn>), typeof(DataGridColumnsBehavior), new UIPropertyMetadata(BindableColumnsPropertyChanged));

        /// <summary>
        /// Holds, per grid, the delegate subscribed to the current collection; a new lambda is
        /// built for each collection, so without storing it the old subscription could not be
        /// removed and the old collection would keep editing the grid.
        /// </summary>
        private static readonly DependencyProperty ColumnsChangedHandlerProperty = DependencyProperty.RegisterAttached("ColumnsChangedHandler", typeof(NotifyCollectionChangedEventHandler), typeof(DataGridColumnsBehavior));

        private static void BindableColumnsPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (!(source is DataGrid dataGrid)) return;

            // Unsubscribing first stops a replaced collection from changing the grid once the new
            // one is attached.
            if (e.OldValue is INotifyCollectionChanged oldColumns && dataGrid.GetValue(ColumnsChangedHandlerProperty) is NotifyCollectionChangedEventHandler oldHandler)
            {
                oldColumns.CollectionChanged -= oldHandler;
            }
            dataGrid.ClearValue(ColumnsChangedHandlerProperty);
            // Columns are cleared even when the new value is null, so setting the property to null
            // leaves the grid with no columns.
            dataGrid.Columns.Clear();
            if (!(e.NewValue is ReadOnlyObservableCollection<DataGridColumn> columns)) return;

            // The grid is filled with the collection's current contents before subscribing; later
            // changes arrive only as deltas.
            foreach (var dataGridColumn in columns)
            {
                dataGrid.Columns.Add(dataGridColumn);
            }
            // The lambda captures the grid so the handler knows which grid to update; the sender,
            // which is the collection, is not used.
            NotifyCollectionChangedEventHandler handler = (sender, e2) => HandleCollectionChanged(dataGrid, e2);
            dataGrid.SetValue(ColumnsChangedHandlerProperty, handler);
            ((INotifyCollectionChanged)columns).CollectionChanged += handler;

        }

        public static void SetBindableColumns(DependencyObject element, ReadOnlyObservableCollection<DataGridColumn> value)
        {
            element.SetValue(BindableColumnsProperty, value);
        }

        public static ReadOnlyObservableCollection<DataGridColumn> GetBindableColumns(DependencyObject element)
        {
            return element.GetValue(BindableColumnsProperty) as ReadOnlyObservableCollection<DataGridColumn>;
        }

        private static void HandleCollectionChanged(DataGrid dataGrid, NotifyCollectionChangedEventArgs changedArgs)
        {
            if (dataGrid == null || changedArgs == null) return;
            switch (changedArgs.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    // Reset only clears the grid; the collection is not read again here, so the
                    // grid stays empty until later Add events arrive.
                    dataGrid.Columns.Clear();
                    break;
                case NotifyCollectionChangedAction.Add:
                    foreach (DataGridColumn c in changedArgs.NewItems)
                    {
                        dataGrid.Columns.Add(c);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // Collection indices are applied directly to the grid, which relies on both
                    // keeping the same column order; moving index 0 to 2 in the collection moves
                    // the grid's first column to third place.
                    dataGrid.Columns.Move(changedArgs.OldStartingIndex, changedArgs.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (DataGridColumn c in changedArgs.OldItems)
                    {
                        dataGrid.Columns.Remove(c);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Only the first new item is written, at NewStartingIndex, under the same
                    // matching-order assumption.
                    dataGrid.Columns[changedArgs.NewStartingIndex] = changedArgs.NewItems[0] as DataGridColumn;
                    break;

                // All five NotifyCollectionChangedAction values are handled above, so this branch
                // is reached only for values outside the enum.
                default:
                    break;
            }
        }
    }
}
