using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// An observable collection that adds and removes ranges of items.
    /// </summary>
    public class RangeCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Removes count items starting at index, last first.
        /// </summary>
        public void RemoveRange(int index, int count)
        {
            if (index < 0 || count < 0 || index + count > Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            for (int i = index + count - 1; i >= index; i--)
            {
                RemoveAt(i);
            }
        }

        /// <summary>
        /// Replaces all items at once, without the per-item insert and remove steps of derived
        /// collections, and raises a single reset.
        /// </summary>
        public void SetItems(IEnumerable<T> items)
        {
            CheckReentrancy();
            Items.Clear();
            foreach (T item in items)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }
    }

    /// <summary>
    /// A collection of child elements: each item added becomes a child of the owner, so it
    /// inherits the owner's values; each item removed is detached.
    /// </summary>
    public class ChildCollection<T> : RangeCollection<T> where T : ReportElement
    {
        private readonly ReportElement owner;

        public ChildCollection(ReportElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            owner.AddChild(item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            owner.RemoveChild(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                owner.RemoveChild(item);
            }
            base.ClearItems();
        }

        protected override void SetItem(int index, T item)
        {
            owner.RemoveChild(this[index]);
            owner.AddChild(item);
            base.SetItem(index, item);
        }
    }
}
