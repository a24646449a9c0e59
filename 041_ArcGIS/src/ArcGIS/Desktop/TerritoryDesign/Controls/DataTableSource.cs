/*
 * Serves a table to WPF bindings, with a full row collection plus a derived view of the rows that
 * the IList members read and write. The view is a filtered and sorted copy of Rows, or the Rows
 * instance itself when neither is set. Setting Filter, SortComparer or Rows rebuilds the view
 * through _ApplyFilter and raises a Reset on the UI dispatcher. Assigning Columns reshapes every
 * row's items to match the head columns' RowBinding slots, then copies those bindings to linked
 * columns. Swapping the view and mutating it go through _collectionLockObject, which the
 * constructor registers for collection synchronization; the column list has its own lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    public class DataTableSource : PropertyChangedBase, IList, INotifyCollectionChanged
    {
        /// <summary>
        /// Starts as true from the constructor; nothing here sets it back to false.
        /// </summary>
        public bool IsInvalid { get; set; }

        /// <summary>
        /// Get the IsInvalid state of the columns
        /// </summary>
        public bool HasInvalidColumns
        {
            get
            {
                // Scans under the column lock and stops at the first invalid column; an empty
                // column list yields false.
                lock (_columnsCollectionLockObject)
                {
                    foreach (var column in _columns)
                    {
                        if (column.IsInvalid)
                            return true;
                    }

                    return false;
                }
            }
        }

        // The original Rows.
        private ObservableCollection<DataTableSourceRow> _origianlRows = new ObservableCollection<DataTableSourceRow>();
        // The display collection of Rows if either Sorting or Filtering was applied.
        // Otherwise this collection will equal the _rows collection
        // Access to this collection should be thread Safe.
        private ObservableCollection<DataTableSourceRow> _filteredRows;
		
		private DataTableSourceColumns _columns = new DataTableSourceColumns();
        private object _columnsCollectionLockObject = new object();
		
        /// <summary>
        /// The same object is returned by SyncRoot and handed to the binding helper, so UI reads
        /// and the locked writers below share one lock.
        /// </summary>
        private object _collectionLockObject = new object();

        // Filtering and Sorting
        private IComparer<DataTableSourceRow> _comparer = null;
        /// <summary>
        /// For sorting of the current rows
        /// </summary>
        public IComparer<DataTableSourceRow> SortComparer { get { return _comparer; } set { if (SetProperty(ref _comparer, value)) { _ApplyFilter(); NotifyCollectionChanged(); } } }

        private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

        public DataTableSource()
        {
            // Until a filter or comparer is applied, view and Rows are one instance, so IList
            // edits land directly in Rows.
            this._filteredRows = this._origianlRows; // for internal use synchronous
            this._collectionBindingHelper.EnableCollectionSynchronization((IEnumerable)this, this._collectionLockObject);
            this.IsInvalid = true;
        }

        public DataTableSourceColumns Columns
        {
            get
            {
                lock (_columnsCollectionLockObject)
                {
                    return _columns;
                }
            }
            set
            {
                // hasChange becomes true only on the branch that reshapes existing rows, and only
                // then is the view rebuilt.
                DataTableSourceColumns newColumnsList = value;
				DataTableSourceColumns headColumns = newColumnsList.HeadColumns;
                bool hasChange = false;

                // Update rows and column bindings
                if (_origianlRows.Count() == 0)
                {
                    // No rows, just update the binding
                    for (var i = 0; i < headColumns.Count; i++)
                    {
                        // With no rows there is nothing to reshape, so head columns get sequential
                        // slots 0..n-1 and any RowBinding they already had is replaced.
                        headColumns[i].RowBinding = i;
                    }
                }
                else
                {
                    // Add or Remove row entries as necessary
                    lock (this._collectionLockObject)
                    {
                        // The view is pointed back at the original rows while their items are
                        // reshaped; _ApplyFilter rebuilds it further down.
                        this._filteredRows = _origianlRows;
                    }

                    var numColumns = headColumns.Count;
                    // Row width is read from the first row only, so every row is expected to hold
                    // the same number of items.
                    var numRowItems = _origianlRows[0].Count;

                    // Padding example: rows holding 3 items and 5 head columns give two null items
                    // appended to each row.
                    if (numRowItems < numColumns)
                    {
                        // Pad the items in each row
                        var newColumns = Enumerable.Repeat<object>(null, numColumns - numRowItems).ToList();
                        foreach (var row in _origianlRows)
                        {
                            row.AddRange(newColumns);
                        }
                    }

                    // Update bindings
                    var bindingOrder = Enumerable.Repeat<int>(-1, _origianlRows[0].Count).ToList();

                    // First pass, check the overrided bindings
                    var hasUnboundColumns = false;
                    // First pass: each column with an explicit RowBinding claims that slot, so
                    // bindingOrder[slot] holds the column index; an explicit binding must be below
                    // the row width.
                    for (var j = 0; j < headColumns.Count; j++)
                    {
                        if (headColumns[j].RowBinding >= 0)
                            bindingOrder[headColumns[j].RowBinding] = j;
                        else
                            hasUnboundColumns = true;
                    }

                    if (hasUnboundColumns)
                    {
                        for (var j = 0; j < headColumns.Count; j++)
                        {
                            if (headColumns[j].RowBinding < 0)
                            {
                                // Unbound columns take the lowest unclaimed slot, in column order;
                                // e.g. slots [0,-1,-1] give the first unbound column slot 1 and
                                // the next slot 2.
                                var newBinding = bindingOrder.IndexOf(-1);
                                headColumns[j].RowBinding = newBinding;
                                bindingOrder[newBinding] = j;
                            }
                        }
                    }

                    // Second pass, if there are any extra columns, remove them
                    var removeIndex = bindingOrder.IndexOf(-1);
                    // Removes every unclaimed slot from all rows. Trace: bindingOrder [0,-1,1,-1]
                    // drops index 1, the column bound to 2 shifts to 1, giving [0,1,-1]; then
                    // index 2 goes, leaving [0,1].
                    while (removeIndex >= 0)
                    {
                        foreach (var row in _origianlRows)
                        {
                            row.RemoveAt(removeIndex);
                        }

                        bindingOrder.RemoveAt(removeIndex);

                        foreach (var column in headColumns)
                        {
                            // Keeps bindings aligned with the row items that moved left after the
                            // removal.
                            if (column.RowBinding > removeIndex)
                                column.RowBinding--;
                        }
                        removeIndex = bindingOrder.IndexOf(-1);
                    }

                    hasChange = true; 
                }

                // Update linking now that the binding is known
                foreach (var column in newColumnsList)
                {
                    // A linked column takes its head column's final slot, so both display the same
                    // row item.
                    if (column.IsHeadColumn && column.LinkedColumns != null)
                    {
                        foreach (var linkedGuid in column.LinkedColumns)
                        {
                            var linkedColumn = newColumnsList.Find(c => c.ColumnGUID.Equals(linkedGuid));
                            linkedColumn.RowBinding = column.RowBinding;
                        }
                    }
                }

                // notify the change to the rows before updating the columns, to allow for an added a new column
                if (hasChange)
                {
                    // _ApplyFilter does not raise CollectionChanged; only the Columns property
                    // change below is notified.
                    this._ApplyFilter();
                }

                lock (_columnsCollectionLockObject)
                {
                    _columns = newColumnsList;
                }
                NotifyPropertyChanged(nameof(Columns));
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        /// <summary>
        /// Raises a Reset on the UI thread; from another thread Dispatcher.Invoke is synchronous,
        /// so the caller waits until the handlers have run.
        /// </summary>
        public void NotifyCollectionChanged()
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                });
            }
        }


        #region Custom Sortable/Filterable methods
        /// <summary>
        /// Filters first, then sorts the survivors with a stable OrderBy, always starting from the
        /// original rows. Each step builds a new collection, and with neither set the view becomes
        /// the Rows instance again. Only the final swap is locked, and no notification is raised,
        /// so callers follow with NotifyCollectionChanged.
        /// </summary>
        public void _ApplyFilter()
        {
            var filteredRows = _origianlRows; // Always apply filter or sort to the original rows
            if (_filter != null)
            {
                filteredRows = new ObservableCollection<DataTableSourceRow>(filteredRows.Where(_filter).ToList());
            }

            if (_comparer != null)
            {
                filteredRows = new ObservableCollection<DataTableSourceRow>(filteredRows.OrderBy(x => x, _comparer).ToList());
            }

            lock (_collectionLockObject)
            {
                _filteredRows = filteredRows;
            }
        }


        /// <summary>
        /// For filtering of the rows
        /// </summary>
        public Func<DataTableSourceRow, bool> Filter { get { return _filter; } set { if (SetProperty(ref _filter, value)) { _ApplyFilter(); NotifyCollectionChanged(); } } }
        private Func<DataTableSourceRow, bool> _filter = null;

        /// <summary>
        /// Re-evaluates the current Filter and SortComparer and raises Reset, for when their
        /// results change without the delegates being replaced.
        /// </summary>
        public void FilterUpdated()
        {
            this._ApplyFilter();
            this.NotifyCollectionChanged();
        }

        /// <summary>
        /// This method is only required when a row was changed. RemoveAt and Insert methods will automatically raise this event.
        /// </summary>
        public void NotifyRowsChanged()
        {
            NotifyPropertyChanged(nameof(Rows));
            // With a filter the view is rebuilt; otherwise only Reset is raised, which covers the
            // case where the view and Rows are the same instance.
            if (_filter != null)
            {
                FilterUpdated();
            }
            else
            {
                this.NotifyCollectionChanged();
            }
        }
        #endregion

        /// <summary>
        /// Rows of the table
        /// </summary>
        public ObservableCollection<DataTableSourceRow> Rows
        {
            // Returns the unfiltered rows, not the view that the IList members expose.
            get { return _origianlRows; }
            set
            {
                var success = false;
                lock (this._collectionLockObject)
                {
                    // The swap uses the view lock because the view may still be the previous Rows
                    // instance.
                    success = SetProperty(ref _origianlRows, value);
                }

                // SetProperty reports no change when the same instance is assigned, so then the
                // view is neither rebuilt nor notified.
                if (success)
                {
                    if (_filter != null)
                    {
                        FilterUpdated();
                    }
                    else
                    {
                        this.FilterUpdated();
                    }
                }
            }
        }


        /// <summary>
        /// All IList members act on the current view: the Rows instance when no filter or comparer
        /// is set, otherwise a separate collection that the next _ApplyFilter replaces, so edits
        /// made through it then do not reach Rows.
        /// </summary>
        public bool IsReadOnly => ((IList)this._filteredRows).IsReadOnly;

        public bool IsFixedSize => ((IList)this._filteredRows).IsFixedSize;

        public int Add(object? value)
        {
            lock (this._collectionLockObject)
            {
                return ((IList)this._filteredRows).Add(value);
            }
        }

        public bool Contains(object? value)
        {
            return ((IList)this._filteredRows).Contains(value);
        }

        public void Clear()
        {
            lock (this._collectionLockObject)
            {
                ((IList)this._filteredRows).Clear();
            }
        }

        public int IndexOf(object? value)
        {
            return ((IList)this._filteredRows).IndexOf(value);
        }

        public void Insert(int index, object? value)
        {
            lock (this._collectionLockObject)
            {
                ((IList)this._filteredRows).Insert(index, value);
            }
        }

        public void Remove(object? value)
        {
            lock (this._collectionLockObject)
            {
                ((IList)this._filteredRows).Remove(value);
            }
        }

        public void RemoveAt(int index)
        {
            lock (this._collectionLockObject)
            {
                ((IList)this._filteredRows).RemoveAt(index);
            }
        }

        public int Count => ((ICollection)this._filteredRows).Count;

        /// <summary>
        /// Exposes the lock that guards the view so that external code can synchronize with the
        /// writers here.
        /// </summary>
        public object SyncRoot => this._collectionLockObject;

        public bool IsSynchronized => true;

        public void CopyTo(Array array, int index)
        {
            ((ICollection)this._filteredRows).CopyTo(array, index);
        }

        public object? this[int index]
        {
			get
            {
                return ((IList)this._filteredRows)[index]; // Access to this usually needs to be done synchronously or will lead to exceptions when the list changes.
            }
            set
            {
                // Writes to the view under the same lock used by Add, Insert and Remove.
                lock (this._collectionLockObject)
                {
                    ((IList)this._filteredRows)[index] = value;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Enumerates the view that is current at the time of the call; a later swap by
            // _ApplyFilter does not redirect an enumeration already in progress.
            return _filteredRows.AsEnumerable().GetEnumerator();
        }
    }
}
