/*
 * Exposes the selected rows of a paged list as a read-only, observable list for WPF binding. It
 * holds the paged list only through a weak reference, so it does not keep that list alive. Once
 * the list is gone, Count is 0, enumeration yields nothing and the indexer throws. UpdateSelection
 * asks the item manager to turn the list's selected IDs into row indices, stores them, and then
 * raises a Reset notification. Items are fetched lazily from the paged list by those indices when
 * they are read.
 */
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
    class SelectedItems<T> : IReadOnlyList<T>, INotifyCollectionChanged where T : IListItem
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        WeakReference<PagedList<T>> _refList = null;
        IItemManager _itemManager;
        System.Windows.Threading.Dispatcher _dispatcher;

        internal SelectedItems(PagedList<T> pagedList, IItemManager itemManager, System.Windows.Threading.Dispatcher dispatcher)
        {
            if (pagedList == null)
            {
                throw new ArgumentNullException("pagedList");
            }

            if (itemManager == null)
            {
                throw new ArgumentNullException("itemManager");
            }

            _refList = new WeakReference<PagedList<T>>(pagedList);
            _itemManager = itemManager;
            // The dispatcher may be null; FireCollectionChanged then raises the event on the
            // calling thread.
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Row indices of the selected items, in the order GetIndicesAsync returns them; each
        /// UpdateSelection rebuilds this list from scratch.
        /// </summary>
        List<int> _selectionList = new List<int>();

        public T this[int index]
        {
            get
            {
                PagedList<T> refList = null;
                _refList.TryGetTarget(out refList);
                if (refList == null)
                {
                    throw new IndexOutOfRangeException();
                }

                // An index outside the selection returns default(T) instead of throwing, and so
                // does any exception from GetItem.
                if (index < 0 || index >= _selectionList.Count)
                {
                    return default(T);
                }

                try
                {
                    return refList.GetItem(_selectionList[index]);
                }
                catch (Exception) { }

                return default(T);
            }
        }

        public int Count
        {
            // Count reports 0 whenever the paged list is gone or empty, even if indices are still
            // stored.
            get
            {
                PagedList<T> refList = null;
                _refList.TryGetTarget(out refList);
                if (refList == null)
                {
                    return 0;
                }
                else if (refList.Count <= 0)
                {
                    return 0;
                }

                return _selectionList.Count();
            }
        }
        
        public IEnumerator<T> GetEnumerator()
        {
            PagedList<T> refList = null;
            _refList.TryGetTarget(out refList);
            if (refList != null && refList.Count > 0)
            {
                for (int i = 0; i < _selectionList.Count; i++)
                {
                    // Each element is read through the indexer, so an item that fails to load
                    // yields default(T) and the enumeration carries on.
                    yield return this[i];
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal async Task UpdateSelection()
        {
            // The old indices are cleared first. If the list is gone, nothing is selected or the
            // lookup fails, the selection ends up empty and listeners still get a Reset.
            _selectionList.Clear();
            PagedList<T> refList = null;
            _refList.TryGetTarget(out refList);
            if (refList != null)
            {
                var selectionList = refList.SelectedIDs.ToList();
                if (selectionList != null && 0 < selectionList.Count)
                {
                    try
                    {
                        // The indices arrive asynchronously, so readers see an empty selection
                        // until the await completes.
                        var resultList = await _itemManager.GetIndicesAsync(selectionList);
                        if (resultList != null)
                        {
                            _selectionList.InsertRange(0, resultList);
                        }
                    }
                    catch (Exception) { }
                }
            }

            FireCollectionChanged();
        }

        void FireCollectionChanged()
        {
            if (_dispatcher != null)
            {
                // On the dispatcher thread the Reset event is raised directly.
                if(_dispatcher.CheckAccess())
                {
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    return;
                }

                // Off the dispatcher thread, Invoke runs the handlers on the dispatcher and blocks
                // until they finish. In test mode this path raises no event at all.
                if (!FrameworkApplication.TestMode)
                {
                    _dispatcher.Invoke(
                        new System.Action(() => {
                            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                            return;
                        }));
                    return;
                }
            }
            else
            {
                // doesn't have a dispatcher
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
